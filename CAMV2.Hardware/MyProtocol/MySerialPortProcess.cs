using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using CAMV2.Hardware.Detect;

namespace MyProtocol
{
    /// <summary>
    /// GARVANOR devices on serial ports (Hue+, Grid+): finds which device answers on which port
    /// and baud rate, and sends commands to them.
    /// </summary>
    public static class MySerialPortProcess
    {
        /// <summary>
        /// Probe threads add to this list under a lock on the list itself; the counting and lookup
        /// methods take the same lock.
        /// </summary>
        public static List<DevicePort> DevicePortList = new List<DevicePort>();
        public static List<DevicePort> PreviDevicePortList = new List<DevicePort>();
        public static List<string> SerialPortList = new List<string>();
        /// <summary>
        /// Raised by one per listed port on every DetectAllPorts call, whether the port was skipped
        /// or probed. This class never resets it.
        /// </summary>
        public static int WaitingCount = 0;
        /// <summary>
        /// Set by the firmware exchanges. While it is true, ReadWriteCommand returns false without
        /// touching any port.
        /// </summary>
        public static bool IfUpdatingFirmware = false;

        /// <summary>
        /// Opens the stream that carries the bytes to and from the device on a port; a test may put its own here.
        /// </summary>
        public static Func<DevicePort, Stream> OpenPortStream = OpenSerialPort;

        /// <summary>
        /// One open stream per port name. Every exchange on that port shares it until ClosePort
        /// removes and disposes it.
        /// </summary>
        private static readonly Dictionary<string, Stream> _openStreams = new Dictionary<string, Stream>();

        // handshake byte 0xC0: the reply names the device at that baud rate
        private static readonly Dictionary<int, Dictionary<byte, string>> _handshakeReplies = new Dictionary<int, Dictionary<byte, string>>()
        {
            { 4800, new Dictionary<byte, string> { { 0x21, "GridRev2" } } },
            { 9600, new Dictionary<byte, string> { { 0x01, "Grid" } } },
            { 256000, new Dictionary<byte, string> { { 0x01, "HuePlus" } } },
        };

        public static void Initialize()
        {
            InitialDetectPort();
        }

        /// <summary>
        /// Names of the serial ports a USB device made (Windows: every COM port).
        /// </summary>
        public static List<object> GetPortFriendlyName()
        {
            // On Windows every port name is kept. Elsewhere only names containing ttyUSB or ttyACM
            // pass.
            return SerialPort.GetPortNames()
                .Where(name => Environment.OSVersion.Platform == PlatformID.Win32NT || name.Contains("ttyUSB") || name.Contains("ttyACM"))
                .Cast<object>().ToList();
        }

        public static void InitialDetectPort()
        {
            SerialPortList = GetPortFriendlyName().Cast<string>().ToList();
        }

        /// <summary>
        /// Asks every port (the list is read anew) not yet known to hold a device whether a device answers at this baud rate.
        /// Each port's probe counts up WaitingCount when it ends.
        /// </summary>
        public static void DetectAllPorts(int baudRate)
        {
            // Re-reads the port list so that ports plugged in since the last call are probed too.
            InitialDetectPort();
            lock (DevicePortList)
            {
                // Devices found earlier at this baud rate are forgotten and must answer again.
                // Devices at other rates stay, and their ports are skipped below.
                DevicePortList.RemoveAll(d => d.BaudRate == baudRate);
            }
            foreach (string portName in SerialPortList.ToList())
            {
                if (DevicePortList.Any(d => d.PortName == portName))
                {
                    // A skipped port still counts, so a caller waiting on WaitingCount sees one
                    // increment per listed port.
                    Interlocked.Increment(ref WaitingCount);
                    continue;
                }
                // One background thread per port, so a silent port's read timeout does not hold up
                // the others. Background threads do not keep the process alive.
                new Thread(() => ProbePort(portName, baudRate)) { IsBackground = true }.Start();
            }
        }

        private static void ProbePort(string portName, int baudRate)
        {
            try
            {
                var port = new DevicePort { PortName = portName, BaudRate = baudRate };
                byte[] reply = new byte[1];
                // Drops any stream already open on this port, so the probe opens it again at this
                // baud rate.
                ClosePort(portName);
                // Handshake 0xC0 with a one-byte reply. A baud rate missing from _handshakeReplies
                // throws here, and the catch below posts it.
                if (ReadWriteCommand(new byte[] { 0xC0 }, port, reply) &&
                    _handshakeReplies[baudRate].TryGetValue(reply[0], out string device))
                {
                    port.Device = device;
                    lock (DevicePortList) DevicePortList.Add(port);
                    GlobalMessageQueue.PostMessage(device + " found at " + portName, MessageType.Normal, 5);
                }
                else
                {
                    // No known reply, so the port is not left open at this rate.
                    ClosePort(portName);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            finally
            {
                // Counted on success, on no answer and on exception alike.
                Interlocked.Increment(ref WaitingCount);
            }
        }

        /// <summary>
        /// Matches on port name and device name only; the baud rate is not compared.
        /// </summary>
        public static bool IfDevicePortExists(List<DevicePort> list, DevicePort port)
        {
            return list.Any(d => d.PortName == port.PortName && d.Device == port.Device);
        }

        /// <summary>
        /// How many devices whose name starts with this product name were found.
        /// </summary>
        public static int ProductCounter(string product)
        {
            // StartsWith, so a short name also matches longer ones: "Grid" counts both "Grid" and
            // "GridRev2".
            lock (DevicePortList) return DevicePortList.Count(d => d.Device.StartsWith(product));
        }

        /// <summary>
        /// The which-th (from 1) device of this product, or null.
        /// </summary>
        public static DevicePort ProductInListFinder(string product, int which)
        {
            // Ordered by port name so the numbering does not depend on which probe finished first.
            // which = 1 gives the first match; 0, a negative value or one past the count gives
            // null.
            lock (DevicePortList)
                return DevicePortList.Where(d => d.Device.StartsWith(product)).OrderBy(d => d.PortName).ElementAtOrDefault(which - 1);
        }

        /// <summary>
        /// Writes the command to the device and reads its reply into reply; false when the device does not answer.
        /// </summary>
        public static bool ReadWriteCommand(byte[] command, DevicePort product, byte[] reply)
        {
            // No exchange while a firmware update has set the flag, and none for a null device.
            if (IfUpdatingFirmware || product == null) return false;
            return Exchange(command, product, reply, 1000);
        }

        public static bool ReadWriteCommandForFirmware1(byte[] command, DevicePort product, byte[] reply)
        {
            IfUpdatingFirmware = true;
            // Sets the flag before sending, so ordinary commands are refused from now on. The read
            // timeout is 3 s.
            return Exchange(command, product, reply, 3000);
        }

        /// <summary>
        /// The last firmware command: the chip answers once it has taken the firmware (minutes).
        /// </summary>
        public static bool ReadWriteCommandForFirmwareStop(byte[] command, DevicePort product, byte[] reply)
        {
            IfUpdatingFirmware = true;
            // 8 * 60 * 1000 = 480000 ms, an eight-minute read timeout.
            return Exchange(command, product, reply, 8 * 60 * 1000);
        }

        private static bool Exchange(byte[] command, DevicePort product, byte[] reply, int timeout)
        {
            Stream stream;
            // Looked up and opened under the dictionary lock, so two threads cannot open the same
            // port twice.
            lock (_openStreams)
            {
                if (!_openStreams.TryGetValue(product.PortName, out stream))
                {
                    stream = OpenPortStream(product);
                    _openStreams[product.PortName] = stream;
                }
            }
            // Locking on the stream keeps one command and its reply at a time on a port, while
            // other ports run in parallel.
            lock (stream)
            {
                try
                {
                    // Set on every call, because exchanges with different timeouts share the same
                    // stream.
                    if (stream.CanTimeout) stream.ReadTimeout = timeout;
                    stream.Write(command, 0, command.Length);
                    int count = 0;
                    // Read may return fewer bytes than asked for. Loop until the reply is full or
                    // the stream reports no more data.
                    while (count < reply.Length)
                    {
                        int read = stream.Read(reply, count, reply.Length - count);
                        if (read <= 0) break;
                        count += read;
                    }
                    // A short reply counts as no answer.
                    return count == reply.Length;
                }
                catch (Exception)
                {
                    // A read timeout or any other stream error is returned as false, not thrown.
                    return false;
                }
            }
        }

        private static Stream OpenSerialPort(DevicePort product)
        {
            // 8 data bits, no parity, one stop bit.
            var port = new SerialPort(product.PortName, product.BaudRate, Parity.None, 8, StopBits.One);
            port.Open();
            return port.BaseStream;
        }

        public static void ClosePort(string portName)
        {
            lock (_openStreams)
            {
                if (_openStreams.TryGetValue(portName, out Stream stream))
                {
                    // Removed before disposing, under the same lock, so no later exchange picks up
                    // the disposed stream.
                    _openStreams.Remove(portName);
                    // An error while disposing is ignored; the entry is already gone.
                    try { stream.Dispose(); } catch (Exception) { }
                }
            }
        }
    }
}
