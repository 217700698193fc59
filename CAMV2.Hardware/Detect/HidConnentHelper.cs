/*
 * Enumerates the HID devices of one vendor and product id and opens a stream to each. Each stream
 * is wrapped in a HidDeviceDriver, which serializes writes and turns read timeouts into null.
 * OpenDevices replaces the whole device set at once: it resizes the per-device flag and lock
 * arrays and has the detector build entries for the two product ids it handles. For those ids, one
 * background thread per device reads status reports until that driver closes. InitialUsbPort can
 * be called repeatedly; it keeps the current set unless the count changed or a driver closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using HidSharp;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// GARVANOR USB HID devices of one kind (vendor/product id): finds them, opens their streams
    /// and keeps the per-device loop flags and locks the lighting controls use.
    /// </summary>
    public class HidConnentHelper
    {
        public HardwareDetector.Computer _detector;
        public bool _isUsbOpened = false;
        /// <summary>
        /// Counts streams opened, not devices found; a device that fails to open is left out.
        /// </summary>
        public int _deviceCount = 0;
        /// <summary>
        /// Numbers 0 to count - 1, in serial order.
        /// </summary>
        public List<byte> AllDeviceNumeber = new List<byte>();
        public List<string> AllSerialNumber = new List<string>();
        public HidDeviceDriver[] _deviceDriver = new HidDeviceDriver[0];
        /// <summary>
        /// Per-device flags and locks for callers' loops; each OpenDevices recreates them as false
        /// flags and fresh lock objects.
        /// </summary>
        public bool[] IsDetectLoopStart = new bool[0];
        public bool[,] IsDetectSeparatelyLoopStart = new bool[0, 2];
        public object[] LockDetectLoop = new object[0];
        public object[,] LockSeparatelyDetectLoop = new object[0, 2];
        /// <summary>
        /// Set by OpenDevices; decides what ReadStatusLoop parses.
        /// </summary>
        private int _productId;

        public HidConnentHelper(HardwareDetector.Computer detector)
        {
            _detector = detector;
        }

        /// <summary>
        /// Opens every HID device with this vendor and product id (the serial number orders them).
        /// </summary>
        public void InitialUsbPort(int vid, int pid)
        {
            try
            {
                // Sorting by serial keeps device numbers in a stable order across calls; an
                // unreadable serial sorts as an empty string.
                var devices = DeviceList.Local.GetHidDevices(vid, pid).OrderBy(SerialOf).ToList();
                // devices.Count counts devices found while _deviceCount counts streams opened, so
                // a device found but not opened makes each call reopen.
                if (_isUsbOpened && devices.Count == _deviceCount && _deviceDriver.All(d => !d.IsClosed)) return;
                var streams = new List<Stream>();
                var serials = new List<string>();
                foreach (var device in devices)
                {
                    // A failed open adds to neither list, keeping serials aligned with streams.
                    if (device.TryOpen(out HidStream stream))
                    {
                        streams.Add(stream);
                        serials.Add(SerialOf(device));
                    }
                }
                // Also runs when nothing opened, which clears the old set.
                OpenDevices(pid, streams, serials);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        private static string SerialOf(HidDevice device)
        {
            // Any exception while reading the serial yields an empty string.
            try { return device.GetSerialNumber(); } catch { return ""; }
        }

        /// <summary>
        /// Takes the opened device streams: numbers the devices, builds their data entries and
        /// starts reading their status reports.
        /// </summary>
        public void OpenDevices(int pid, List<Stream> streams, List<string> serials)
        {
            _productId = pid;
            // Old drivers are closed first; each old status thread leaves its loop at its next
            // IsClosed check.
            foreach (var driver in _deviceDriver) driver.Close();
            _deviceCount = streams.Count;
            _deviceDriver = streams.Select(s => new HidDeviceDriver(s)).ToArray();
            AllSerialNumber = serials;
            // e.g. three devices give 0, 1, 2.
            AllDeviceNumeber = Enumerable.Range(0, _deviceCount).Select(i => (byte)i).ToList();
            IsDetectLoopStart = new bool[_deviceCount];
            IsDetectSeparatelyLoopStart = new bool[_deviceCount, 2];
            LockDetectLoop = new object[_deviceCount];
            LockSeparatelyDetectLoop = new object[_deviceCount, 2];
            for (int i = 0; i < _deviceCount; i++)
            {
                LockDetectLoop[i] = new object();
                LockSeparatelyDetectLoop[i, 0] = new object();
                LockSeparatelyDetectLoop[i, 1] = new object();
            }
            // With no streams this stays false, so the next InitialUsbPort enumerates and reopens.
            _isUsbOpened = _deviceCount > 0;
            // Entries and status threads exist only for these two product ids; any other id gets
            // drivers alone.
            if (_productId == 5902) _detector.BuildKrakenX(AllDeviceNumeber, AllSerialNumber);
            else if (_productId == 5906) _detector.BuildLumiH7(AllDeviceNumeber, AllSerialNumber);
            for (int i = 0; i < _deviceCount && (_productId == 5902 || _productId == 5906); i++)
            {
                // Copies i so each thread keeps its own index instead of the shared loop variable.
                int which = i;
                // Background threads don't keep the process alive.
                new Thread(() => ReadStatusLoop(which)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// The device number a newly found device gets: the next one after the known devices.
        /// </summary>
        public void SetDeviceNumber(ref int newDeviceNumber)
        {
            // With numbers 0 to n - 1, the count is the next free number; e.g. two devices give 2.
            newDeviceNumber = AllDeviceNumeber.Count;
        }

        // Kraken X status report: liquid temperature, fan and pump rpm, firmware version.
        private void ReadStatusLoop(int which)
        {
            // Taken once, so a later OpenDevices replacing the array leaves this thread on its own
            // driver.
            var driver = _deviceDriver[which];
            while (!driver.IsClosed)
            {
                byte[] report = driver.Read();
                // Null means a timeout or a closed driver; the pause keeps a failing device from
                // spinning, and the loop ends once IsClosed is set.
                if (report == null) { Thread.Sleep(1000); continue; }
                // Needs at least 15 bytes and a detector entry at this index.
                if (_productId == 5902 && report.Length > 14 && _detector._aComputer.KrakenX_Cooler != null && which < _detector._aComputer.KrakenX_Cooler.Length)
                {
                    var cooler = _detector._aComputer.KrakenX_Cooler[which];
                    // Whole degrees plus tenths; fan and pump rpm below are big-endian 16-bit.
                    cooler.LiquidTemperature = report[1] + report[2] / 10.0;
                    cooler.FanRPM = report[3] << 8 | report[4];
                    cooler.PumpRPM = report[5] << 8 | report[6];
                    // Byte 11, bytes 12-13 big-endian and byte 14; e.g. 1, 0x00 0x05, 2 gives
                    // "1.5.2".
                    cooler.FirmwareVersion = report[0x0b] + "." + (report[0x0c] << 8 | report[0x0d]) + "." + report[0x0e];
                    cooler.DataUpdateDate = DateTime.Now;
                }
                else if (_productId == 5906 && _detector._aComputer.LumiH7_Cooler != null && which < _detector._aComputer.LumiH7_Cooler.Length)
                {
                    // For the other product only the update time is refreshed.
                    _detector._aComputer.LumiH7_Cooler[which].DataUpdateDate = DateTime.Now;
                }
            }
        }
    }

    /// <summary>
    /// One opened HID device: the reports written to it leave through its stream.
    /// </summary>
    public class HidDeviceDriver
    {
        public Stream Stream { get; private set; }
        public bool IsClosed { get; private set; }

        public HidDeviceDriver(Stream stream)
        {
            Stream = stream;
            // Reads give up after 2000 ms on streams that support timeouts; Read turns that into
            // null.
            if (stream.CanTimeout) stream.ReadTimeout = 2000;
        }

        public bool Write(byte[] report)
        {
            try
            {
                // Locking on the driver keeps writes from different threads from interleaving.
                lock (this) Stream.Write(report, 0, report.Length);
                return true;
            }
            catch (Exception ex)
            {
                // A failure is posted and reported as false, not thrown.
                GlobalMessageQueue.PostMessage(ex.Message, MessageType.Error, -1);
                return false;
            }
        }

        /// <summary>
        /// One input report, or null when none came (timeout, closed).
        /// </summary>
        public byte[] Read()
        {
            try
            {
                // Sized to the device's largest input report, or 65 bytes for other streams.
                byte[] report = new byte[Stream is HidStream hid ? hid.Device.GetMaxInputReportLength() : 65];
                int count = Stream.Read(report, 0, report.Length);
                // The buffer keeps its full length even when fewer bytes arrived.
                return count > 0 ? report : null;
            }
            catch (TimeoutException)
            {
                return null;
            }
            catch (Exception)
            {
                // Any other error closes the driver, which ends its status thread and makes the
                // next InitialUsbPort reopen.
                Close();
                return null;
            }
        }

        public void Close()
        {
            // The flag is set before disposing so that loops stop at their next check.
            IsClosed = true;
            Stream.Dispose();
        }
    }
}
