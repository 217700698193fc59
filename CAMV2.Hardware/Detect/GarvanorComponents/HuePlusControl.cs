/*
 * Drives HuePlus lighting controllers reached through MySerialPortProcess. It counts the connected
 * ports, gives each device a unique ID, and reads its firmware and per-channel item counts. It
 * then reconciles the saved TuningSettingStructure with the detected devices and sends lighting
 * frames in a short or long format chosen by firmware number. DetectDevice is the entry point and
 * calls InitialHuePlus, CheckHuePlusCounts, SendDevicePowerOnOff and SendLightingSettingToDriver
 * in that order. One device index must line up across allHusPlus, _version, the count lists, the
 * lock arrays, _detector._aComputer.HuePlusLed and the settings list. Smart and audio effects run
 * as background loops that hold a per-device lock, while SetCsgoLed drives game-state colours on
 * the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect.AudioBassDetect;

namespace CAMV2.Hardware.Detect.GarvanorComponents
{
    /// <summary>
    /// Holds the per-device state for every detected controller. It is built around a
    /// HardwareDetector.Computer whose _aComputer.HuePlusLed entries receive the detected IDs,
    /// names, port names, firmware strings and channel types.
    /// </summary>
    public class HuePlusControl
    {
        HardwareDetector.Computer _detector;
        /// <summary>
        /// Number of devices set up by the last complete InitialHuePlus. DetectDevice redoes
        /// everything only when the port count differs from it, and it is written only after every
        /// device in the loop has been handled.
        /// </summary>
        public int _huePlusCounts = 0;

        /// <summary>
        /// Command and reply buffers reused by every read and write. A reply's bytes stay valid
        /// only until the next command that writes into the same array; the ID, firmware and
        /// channel readers use _readReply indexes 0 to 4.
        /// </summary>
        byte[] _setReadBytes = new byte[2];
        byte[] _readReply = new byte[5];
        byte[] _setWriteBytes = new byte[7];
        byte[] _writeReply = new byte[1];
        /// <summary>
        /// Firmware number per device index, built by ReadHuePlusFirmwareVersion (V4.2.8 gives
        /// 428). Below 0x1a9 (425) selects the short frames and the Candle mode table, 302 and
        /// below skips the power frame, and 428 and above makes audio frames use AUDIO mode.
        /// </summary>
        ulong[] _version;

        /// <summary>
        /// One int[3] per device in detection order: index 1 and 2 hold each channel's LED count
        /// and index 0 the larger of the two. ReadChannelStripeCounts fills it, and every
        /// re-initialisation clears it first.
        /// </summary>
        private List<int[]> allChannelLedCounts = new List<int[]>();
        /// <summary>
        /// Same layout as allChannelLedCounts but holding the number of items per channel, with
        /// index 0 the larger.
        /// </summary>
        private List<int[]> allChannelItemCounts = new List<int[]>();
        /// <summary>
        /// Supplies the levels and colours computed for smart, RPM and audio effects from the
        /// detector, the fan speed and the two audio sources.
        /// </summary>
        LightingCommonBackend colorCalculate = new LightingCommonBackend();
        /// <summary>
        /// Loop flags and lock objects, one per device; the two-dimensional ones have a column per
        /// channel (column 0 for channel 1, column 1 for channel 2). A running smart or audio loop
        /// holds its lock for its whole life and spins while its flag is true, so clearing the flag
        /// is how a new setting stops it.
        /// </summary>
        private bool[] IsDetectLoopStart;
        private object[] LockDetectLoop;
        private bool[,] IsDetectSeparatelyLoopStart;
        private object[,] LockSeparatelyDetectLoop;
        /// <summary>
        /// Port handles indexed by device; slot i holds the (i + 1)th HuePlus port returned by
        /// ProductInListFinder.
        /// </summary>
        private MyProtocol.DevicePort[] allHusPlus;
        /// <summary>
        /// Set by SetCsgoLed. The smart and audio loops break out while _csGoDetector reports
        /// IsCsgoRunning, leaving the LEDs to the game handlers.
        /// </summary>
        CsGoStructure _gameInfo = null;
        CsGoDetector _csGoDetector = null;
        /// <summary>
        /// Set after the first full detect-and-send pass in DetectDevice; nothing in this class
        /// resets it.
        /// </summary>
        public bool InitialDone = false;

        /// <summary>
        /// Audio sources shared by every device's audio loop; GetAudioSetValue reads them on each
        /// tick.
        /// </summary>
        private NewVolumeDetector volumeDetector = new NewVolumeDetector();
        private BassDetector bassDetector = new BassDetector();

        /// <summary>
        /// Maps mode names to mode bytes for firmware below 0x1a9. Names missing here, such as RPM,
        /// WINGS or AUDIO, fall back to 0x00 in SendLedToDriver, and ALERT shares FIXED's byte
        /// 0xC0.
        /// </summary>
        private Dictionary<string, byte> CandleVersionModeCode = new Dictionary<string, byte>()
        { {"FIXED", 0xC0}, {"BREATHING", 0xCA}, {"FADING", 0xC1}, {"MARQUEE", 0xC4}, {"COVERING MARQUEE", 0xC6},
            {"PULSE", 0xC9}, {"SPECTRUM WAVE", 0xC2}, {"ALTERNATING", 0xC8}, {"CANDLE", 0xCC}, {"ALERT", 0xC0} };

        /// <summary>
        /// Maps mode names to mode bytes for firmware 0x1a9 and above and is used for both preset
        /// and custom frames. WriteNewPackage treats 0x03 (MARQUEE) and 0x0B (RPM) specially.
        /// </summary>
        private Dictionary<string, byte> AerVersionModeCode = new Dictionary<string, byte>()
        { {"FIXED", 0x00}, {"BREATHING", 0x07}, {"FADING", 0x01}, {"MARQUEE", 0x03}, {"COVERING MARQUEE", 0x04},
            {"PULSE", 0x06}, {"SPECTRUM WAVE", 0x02}, {"ALTERNATING", 0x05}, {"CANDLE", 0x09}, {"WINGS", 0x0C},
            {"WAVE", 0x0D}, {"ALERT", 0x08}, {"AUDIO", 0x0E}, {"RPM", 0x0B}};

        /// <summary>
        /// Only stores the detector. The per-device arrays stay null until DetectDevice has run
        /// InitialHuePlus, so no send works before that.
        /// </summary>
        public HuePlusControl(HardwareDetector.Computer hd)
        {
            _detector = hd;
        }
        /// <summary>
        /// Reads the HuePlus port count and does nothing unless it differs from _huePlusCounts. On
        /// a change it re-initialises every device, creates the settings object or list if missing
        /// (the ref returns a new object to the caller), reconciles the list, and sends power and
        /// then each device's lighting. Example: going from 1 to 2 ports re-initialises both
        /// devices, not only the new one.
        /// </summary>
        public void DetectDevice(ref GarvanorComponentSetting.TuningSettingStructure tuningSettings)
        {
            try
            {
                int detectHueCounts = MyProtocol.MySerialPortProcess.ProductCounter("HuePlus");
                if (detectHueCounts != _huePlusCounts)
                {
                    GlobalMessageQueue.PostMessage("Detect HUE+ Counts: " + detectHueCounts, MessageType.Normal, 5);
                    InitialHuePlus(detectHueCounts);
                    if (tuningSettings == null)
                    {
                        tuningSettings = new GarvanorComponentSetting.TuningSettingStructure()
                        {
                            HuePlusSettingsList = new List<HuePlusSettingStructure>()
                        };
                    }
                    else
                    {
                        if (tuningSettings.HuePlusSettingsList == null)
                        {
                            tuningSettings.HuePlusSettingsList = new List<HuePlusSettingStructure>();
                        }
                    }
                    // Must follow InitialHuePlus, because it reads _huePlusCounts and the IDs and
                    // firmware strings just written to _detector._aComputer.HuePlusLed.
                    CheckHuePlusCounts(ref tuningSettings);
                    // Power frames go out before lighting frames. Both index allHusPlus and
                    // _version by list position, so the list must already be in device order.
                    SendDevicePowerOnOff(tuningSettings.HuePlusSettingsList);
                    for (int i = 0; i < tuningSettings.HuePlusSettingsList.Count; i++)
                    {
                        SendLightingSettingToDriver(tuningSettings.HuePlusSettingsList, i);
                        GlobalMessageQueue.PostMessage("Send HUE+ " + (i + 1) + " settings to device", MessageType.Normal, 5);
                    }
                    InitialDone = true;
                }
            }
            catch (Exception ex)
            {
                // This catch-and-log pattern recurs throughout: only the stack trace is posted and
                // the exception is swallowed, so callers never see a failure.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Rebuilds every per-device structure for the given count and probes each device in turn.
        /// Firmware must be read before SetChannelOff, because SendLedToDriver picks the frame
        /// format from _version. SetChannelOff runs while allChannelItemCounts holds exactly i
        /// entries, so WriteNewPackage uses its defaults of 40 LEDs and item count 0. Channel
        /// counts are read last, after a 200 ms pause, and appended as entry i.
        /// </summary>
        private void InitialHuePlus(int detectHueCounts)
        {
            try
            {
                allHusPlus = new MyProtocol.DevicePort[detectHueCounts];
                // Cleared here because ReadChannelStripeCounts appends and the list position
                // serves as the device index.
                allChannelLedCounts.Clear();
                allChannelItemCounts.Clear();
                InitialDevice(detectHueCounts);
                // Runs before the loop, which then writes into _detector._aComputer.HuePlusLed[i]
                // for each device.
                _detector.BuildPrismLed(detectHueCounts);
                for (int i = 0; i < detectHueCounts; i++)
                {
                    LockDetectLoop[i] = new object();
                    LockSeparatelyDetectLoop[i, 0] = new object();
                    LockSeparatelyDetectLoop[i, 1] = new object();
                    // The ordinal is 1-based, so device index 0 maps to the first HuePlus port
                    // found.
                    allHusPlus[i] = MyProtocol.MySerialPortProcess.ProductInListFinder("HuePlus", (i + 1));
                    ReadHuePlusDeviceID(allHusPlus[i], ref _detector._aComputer, i);
                    ReadHuePlusFirmwareVersion(allHusPlus[i], ref _detector._aComputer, i);
                    SetChannelOff(0x00, i);
                    Thread.Sleep(200);
                    ReadChannelStripeCounts(allHusPlus[i], ref _detector._aComputer, i);
                }
                // Updated only after the loop finishes. If an exception escapes the loop, the old
                // count stays and the next DetectDevice call retries the whole set-up.
                _huePlusCounts = detectHueCounts;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Allocates the flag, lock and version arrays to the device count; InitialHuePlus must
        /// call it before its loop fills the lock slots. All flags start false and all versions
        /// start at 0.
        /// </summary>
        private void InitialDevice(int detectHueCounts)
        {
            IsDetectLoopStart = new bool[detectHueCounts];
            LockDetectLoop = new object[detectHueCounts];
            LockSeparatelyDetectLoop = new object[detectHueCounts, 2];
            IsDetectSeparatelyLoopStart = new bool[detectHueCounts, 2];
            _version = new ulong[detectHueCounts];
        }

        /// <summary>
        /// Reads the 16-bit ID (reply bytes 1 and 2, high then low) and stores it with the display
        /// name and port name in HuePlusLed[which]. A device reporting 0 gets a random unused ID
        /// written and read back, and so does a device whose ID matches another entry with a
        /// different Name. Example: 1234 is written as 1234 / 256 = 4 and 1234 % 256 = 210, then
        /// read back as 4 * 256 + 210 = 1234.
        /// </summary>
        public void ReadHuePlusDeviceID(MyProtocol.DevicePort product, ref MyComputer _data, int which)
        {
            try
            {
                int randomNumber = 0;
                MyProtocol.MyProtocolBytesTransfer.SetReadBytes(_setReadBytes, 0x8d, 0x01);
                MyProtocol.MySerialPortProcess.ReadWriteCommand(_setReadBytes, product, _readReply);
                // Both ID bytes being zero marks a device that has no ID yet.
                if (_readReply[1] == 0 && _readReply[2] == 0)
                {
                    // write new id to hue+
                    randomNumber = GenerateRandomID();
                    // Rolls again until no HuePlusLed entry holds the candidate, comparing as
                    // decimal strings.
                    while (IfThisIDAlreadyExists(_data, randomNumber))
                    {
                        randomNumber = GenerateRandomID();
                    }
                    MyProtocol.MyProtocolBytesTransfer.SetWriteDeviceIdBytes(_setWriteBytes, 0x4d, (byte)(randomNumber / 256), (byte)(randomNumber % 256));
                    MyProtocol.MySerialPortProcess.ReadWriteCommand(_setWriteBytes, product, _readReply);
                    MyProtocol.MyProtocolBytesTransfer.SetReadBytes(_setReadBytes, 0x8d, 0x01);
                    MyProtocol.MySerialPortProcess.ReadWriteCommand(_setReadBytes, product, _readReply);
                }
                // The stored ID is whatever the device returned after the last read, not the
                // generated number itself.
                _data.HuePlusLed[which].DeviceID = ((_readReply[1] * 256) + _readReply[2]).ToString();
                _data.HuePlusLed[which].Name = product.Device + "(" + product.PortName + ")";
                _data.HuePlusLed[which].PortName = product.PortName;
                // The name-aware overload skips this device's own entry, so only a collision with
                // a different device triggers a new ID.
                if (IfThisIDAlreadyExists(_data, _data.HuePlusLed[which].DeviceID, _data.HuePlusLed[which].Name))
                {
                    randomNumber = GenerateRandomID();
                    while (IfThisIDAlreadyExists(_data, randomNumber))
                    {
                        randomNumber = GenerateRandomID();
                    }
                    MyProtocol.MyProtocolBytesTransfer.SetWriteDeviceIdBytes(_setWriteBytes, 0x4d, (byte)(randomNumber / 256), (byte)(randomNumber % 256));
                    MyProtocol.MySerialPortProcess.ReadWriteCommand(_setWriteBytes, product, _readReply);
                    MyProtocol.MyProtocolBytesTransfer.SetReadBytes(_setReadBytes, 0x8d, 0x01);
                    MyProtocol.MySerialPortProcess.ReadWriteCommand(_setReadBytes, product, _readReply);
                    _data.HuePlusLed[which].DeviceID = ((_readReply[1] * 256) + _readReply[2]).ToString();
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Returns a value from 300 to 59999, because the upper bound of Next is exclusive. Every
        /// such value fits in the two bytes that ReadHuePlusDeviceID writes.
        /// </summary>
        public int GenerateRandomID()
        {
            Random random = new Random();
            return random.Next(300, 60000);
        }

        /// <summary>
        /// True when any HuePlusLed entry, including the one being set up, already holds idNum as
        /// its DeviceID string. An error while walking the array is logged and gives false.
        /// </summary>
        public bool IfThisIDAlreadyExists(MyComputer _data, int idNum)
        {
            try
            {
                foreach (HuePlus hue in _data.HuePlusLed)
                {
                    if (hue.DeviceID == idNum.ToString()) return true;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return false;
        }

        /// <summary>
        /// Like the integer overload, but entries whose Name equals name are skipped so a device
        /// never collides with itself. It returns true at the first other entry holding the same
        /// DeviceID string.
        /// </summary>
        public bool IfThisIDAlreadyExists(MyComputer _data, string id, string name)
        {
            try
            {
                foreach (HuePlus hue in _data.HuePlusLed)
                {
                    if (hue.Name == name)
                    {
                        continue;
                    }
                    else if (hue.DeviceID == id) return true;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return false;
        }

        /// <summary>
        /// Builds the version string from the reply: byte 4 as a character prefix, byte 0 minus
        /// 0xC0 as the first part, then bytes 2 and 3. Example: 'V', 0xC4, 2 and 8 give V4.2.8, and
        /// stripping V and the dots stores 428 in _version. A result that UInt64.Parse rejects is
        /// logged, and _version[which] keeps its initial 0.
        /// </summary>
        public void ReadHuePlusFirmwareVersion(MyProtocol.DevicePort product, ref MyComputer _data, int which)
        {
            try
            {
                MyProtocol.MyProtocolBytesTransfer.SetReadBytes(_setReadBytes, 0x8c, 0x00);
                MyProtocol.MySerialPortProcess.ReadWriteCommand(_setReadBytes, product, _readReply);
                string verChar = ((char)_readReply[4]).ToString();
                _data.HuePlusLed[which].FirmwareVersion = verChar + (_readReply[0] - 0xC0) + "." +
                        _readReply[2] + "." + _readReply[3];
                _version[which] = UInt64.Parse(_data.HuePlusLed[which].FirmwareVersion.Replace("V", "").Replace(".", ""));
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Sends one black colour in FIXED mode to channel 0 with freshly constructed channel
        /// modes. InitialHuePlus uses it to blank each device before its channels are queried.
        /// </summary>
        public void SetChannelOff(byte channel, int whichDevice)
        {
            try
            {
                PresetSettings lightingSetting = new PresetSettings()//set the settings which will be sending to driver
                {
                    ColorThList = new List<GarvanorComponentSetting.ColorRGB>()
                        {
                            new GarvanorComponentSetting.ColorRGB()
                            {
                                R = 0x00,
                                G = 0x00,
                                B = 0x00,
                            }
                        },
                };
                LightingAllChannelMode channelsMode = new LightingAllChannelMode()
                {
                    LogoLed = new LightingChannelMode(),
                    RingLed = new LightingChannelMode()
                };
                SendLedToDriver(allHusPlus[whichDevice], lightingSetting, channelsMode, whichDevice, 0, "FIXED");
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Converts an item count into an LED count: 8 per Aer item, 10 per HuePlus item and 0 for
        /// any other type. Example: 3 Aer items give 24. ReadChannelStripeCounts applies the same
        /// factors inline.
        /// </summary>
        private int GetLedCount(string Type, int Counts)
        {
            int ledCount = 0;
            try
            {
                switch (Type)
                {
                    case "Aer":
                        ledCount = Counts * 8;
                        break;
                    case "HuePlus":
                        ledCount = Counts * 10;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return ledCount;
        }

        /// <summary>
        /// Queries channels 1 and 2 with command 0x8d plus the channel number. Reply byte 3 equal
        /// to 1 marks Aer items (8 LEDs each, count valid up to 5), otherwise HuePlus items (10
        /// each, valid up to 4), and byte 4 is the item count. Counts over the limit are stored as
        /// 0 in the channel status, but the LED and item arrays keep the raw byte. Example: 3 Aer
        /// on channel 1 and 4 strips on channel 2 give LED counts [40, 24, 40] and items [4, 3, 4].
        /// </summary>
        public void ReadChannelStripeCounts(MyProtocol.DevicePort product, ref MyComputer _data, int whichDevice)
        {
            int[] TempChannelUseableLedCounts = new int[3];
            int[] TempChannelItemCounts = new int[3];
            // Created before the try, so the channel status object exists even if a read fails.
            _data.HuePlusLed[whichDevice].AllChannelStatus = new ChannelType();
            try
            {
                // Get GroupCount in each channel
                for (int i = 0x01; i < 0x03; i++)
                {
                    // i takes only the values 1 and 2; slot 0 of both temporary arrays is kept for
                    // the device-wide maximum.
                    MyProtocol.MyProtocolBytesTransfer.SetReadBytes(_setReadBytes, 0x8d, (byte)(i));
                    MyProtocol.MySerialPortProcess.ReadWriteCommand(_setReadBytes, product, _readReply);
                    _data.HuePlusLed[whichDevice].StripeCountsInChannel[i] = _readReply[4];
                    if (_readReply[3] == 1)
                    {
                        if (i == 1)
                        {
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel1 = new LedType();
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel1.Type = "Aer";
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel1.Counts =
                                    _readReply[4] <= 5 ? _readReply[4] : 0x00;
                            TempChannelUseableLedCounts[i] = _readReply[4] * 8;
                        }
                        else
                        {
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel2 = new LedType();
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel2.Type = "Aer";
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel2.Counts =
                                    _readReply[4] <= 5 ? _readReply[4] : 0x00;
                            TempChannelUseableLedCounts[i] = _readReply[4] * 8;
                        }
                    }
                    else
                    {
                        if (i == 1)
                        {
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel1 = new LedType();
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel1.Type = "HuePlus";
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel1.Counts =
                                    _readReply[4] <= 4 ? _readReply[4] : 0x00;
                            TempChannelUseableLedCounts[i] = _readReply[4] * 10;
                        }
                        else
                        {
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel2 = new LedType();
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel2.Type = "HuePlus";
                            _data.HuePlusLed[whichDevice].AllChannelStatus.Channel2.Counts =
                                    _readReply[4] <= 4 ? _readReply[4] : 0x00;
                            TempChannelUseableLedCounts[i] = _readReply[4] * 10;
                        }
                    }
                    TempChannelItemCounts[i] = _readReply[4];
                    // Slot 0 keeps the larger channel, so a channel-0 send sizes itself to the
                    // longer run; it starts at 0 from the array allocation.
                    TempChannelItemCounts[0] = TempChannelItemCounts[0] > _readReply[4] ? TempChannelItemCounts[0] : _readReply[4];
                    TempChannelUseableLedCounts[0] = TempChannelUseableLedCounts[i] > TempChannelUseableLedCounts[0] ? TempChannelUseableLedCounts[i] : TempChannelUseableLedCounts[0];
                }
                // Appended, not indexed: the entry's position equals whichDevice only because
                // InitialHuePlus clears the lists and probes the devices in order.
                allChannelLedCounts.Add(TempChannelUseableLedCounts);
                allChannelItemCounts.Add(TempChannelItemCounts);
                GlobalMessageQueue.PostMessage("Initial HUE+ CHANNEL 1, Channel Counts: " +
                    _data.HuePlusLed[whichDevice].AllChannelStatus.Channel1.Counts + " Type: " +
                    _data.HuePlusLed[whichDevice].AllChannelStatus.Channel1.Type, MessageType.Normal);
                GlobalMessageQueue.PostMessage("Initial HUE+ CHANNEL 2, Channel Counts: " +
                    _data.HuePlusLed[whichDevice].AllChannelStatus.Channel2.Counts + " Type: " +
                    _data.HuePlusLed[whichDevice].AllChannelStatus.Channel2.Type, MessageType.Normal);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Reconciles the saved list with the detected devices and saves TuningSettings.json only
        /// if something changed. A list shorter than the device count is discarded and rebuilt from
        /// defaults. A longer one keeps the entries whose DeviceID matches a device, in device
        /// order, and equal counts leave the saved order. Each entry's firmware string is then
        /// refreshed, and an entry whose first RPM profile has exactly one colour gets default RPM
        /// profiles.
        /// </summary>
        private void CheckHuePlusCounts(ref TuningSettingStructure tunningSetting)
        {
            try
            {
                bool updateSettingFile = false;
                if (tunningSetting.HuePlusSettingsList.Count < _huePlusCounts)
                {
                    tunningSetting.HuePlusSettingsList.Clear();
                    // new DateTime() is the default DateTime value. It stamps the rebuilt defaults
                    // and sync settings, while the other paths use DateTime.UtcNow.
                    DateTime currentDateTime = new DateTime();
                    for (int i = 0; i < _huePlusCounts; i++)
                    {
                        HuePlusSettingStructure hp = new HuePlusSettingStructure();
                        hp.InitialHuePlusSettings(currentDateTime, _detector._aComputer.HuePlusLed[i].DeviceID,
                                        _detector._aComputer.HuePlusLed[i].FirmwareVersion);
                        tunningSetting.HuePlusSettingsList.Add(hp);
                    }
                    // Sync settings are seeded from device 0's lighting page. This branch runs
                    // only when _huePlusCounts exceeds the list count, so at least one entry
                    // exists here.
                    tunningSetting.InitialSyncSettings(currentDateTime, tunningSetting.HuePlusSettingsList[0].LightingPage);
                    tunningSetting.UpdateDate = currentDateTime;
                    updateSettingFile = true;
                }
                else if (tunningSetting.HuePlusSettingsList.Count > _huePlusCounts)
                {
                    DeleteSurplusHuePlusSettings(ref tunningSetting);
                    tunningSetting.UpdateDate = DateTime.UtcNow;
                    updateSettingFile = true;
                }
                // Loops over the detected array and indexes the settings list with the same i.
                // This relies on the steps above having made the list at least that long.
                for (int i = 0; i < _detector._aComputer.HuePlusLed.Length; i++)
                {
                    if (tunningSetting.HuePlusSettingsList[i].DeviceFwNumber != _detector._aComputer.HuePlusLed[i].FirmwareVersion)
                    {
                        tunningSetting.HuePlusSettingsList[i].DeviceFwNumber = _detector._aComputer.HuePlusLed[i].FirmwareVersion;
                        tunningSetting.UpdateDate = DateTime.UtcNow;
                        updateSettingFile = true;
                    }
                }
                for (int i = 0; i < tunningSetting.HuePlusSettingsList.Count; i++)
                {
                    // A single colour in the first RPM profile is the condition for replacing all
                    // RPM profiles with those of a freshly initialised HuePlusSettingStructure.
                    if (tunningSetting.HuePlusSettingsList[i].LightingPage.SmartTab.AllSmartMode.RpmMode.ProfileInfoList[0].ColorThList.Count == 1)
                    {
                        HuePlusSettingStructure hp = new HuePlusSettingStructure();
                        hp.InitialHuePlusSettings(new DateTime(), _detector._aComputer.HuePlusLed[i].DeviceID,
                            _detector._aComputer.HuePlusLed[i].FirmwareVersion);
                        tunningSetting.HuePlusSettingsList[i].LightingPage.SmartTab.AllSmartMode.RpmMode.ProfileInfoList = hp.LightingPage.SmartTab.AllSmartMode.RpmMode.ProfileInfoList;
                        updateSettingFile = true;
                    }
                }
                if (updateSettingFile) XMLProcessHelper.SaveJsonRecord<GarvanorComponentSetting.TuningSettingStructure>(tunningSetting, "TuningSettings.json");
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Builds a list of exactly _huePlusCounts entries in detected-device order. Each device
        /// takes the first saved entry with its DeviceID, or a new default entry when none matches,
        /// and saved entries for absent devices are dropped. Example: saved IDs A, B, C with
        /// detected devices B, D give [B, default for D].
        /// </summary>
        public void DeleteSurplusHuePlusSettings(ref TuningSettingStructure tunningSetting)
        {
            try
            {
                List<HuePlusSettingStructure> listTemp = new List<HuePlusSettingStructure>();
                for (int i = 0; i < _huePlusCounts; i++)
                {
                    bool found = false;
                    for (int j = 0; j < tunningSetting.HuePlusSettingsList.Count; j++)
                    {
                        if (_detector._aComputer.HuePlusLed[i].DeviceID ==
                            tunningSetting.HuePlusSettingsList[j].DeviceID)
                        {
                            listTemp.Add(tunningSetting.HuePlusSettingsList[j]);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        HuePlusSettingStructure hp = new HuePlusSettingStructure();
                        hp.InitialHuePlusSettings(new DateTime(), _detector._aComputer.HuePlusLed[i].DeviceID,
                            _detector._aComputer.HuePlusLed[i].FirmwareVersion);
                        listTemp.Add(hp);
                    }
                }
                tunningSetting.HuePlusSettingsList = listTemp;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// For each settings entry whose firmware number is above 302, sends a seven-byte power
        /// frame ending in two complementary bytes. DeviceLedOnfOff 0 gives 0x00, 0xFF and any
        /// other value gives 0xFF, 0x00. Settings index i addresses _version[i] and allHusPlus[i],
        /// and older devices get no frame.
        /// </summary>
        public void SendDevicePowerOnOff(List<HuePlusSettingStructure> HuePlusSettingsList)
        {
            try
            {
                for (int i = 0; i < HuePlusSettingsList.Count; i++)
                {
                    if (_version[i] > 302)
                    {
                        byte[] writeToDevicePackage = new byte[]
                        {
                            0x46, 0x00, 0xc0, 0x00, 0x00, (byte)0x000, (byte)0x0ff
                        };
                        writeToDevicePackage[5] = HuePlusSettingsList[i].DeviceLedOnfOff == 0x00 ? (byte)0x000 : (byte)0x0ff;
                        writeToDevicePackage[6] = HuePlusSettingsList[i].DeviceLedOnfOff == 0x00 ? (byte)0x0ff : (byte)0x000;
                        MyProtocol.MySerialPortProcess.ReadWriteCommand(writeToDevicePackage, allHusPlus[i], _writeReply);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Stops any loop running for this device, then sends its selected setting. Flags are
        /// cleared before taking LockDetectLoop: a running whole-device smart or audio loop holds
        /// that lock, and clearing first lets it exit and release the lock. Channel 0 or the AUDIO
        /// tab takes the whole-device path, and any other selection sends channel 1 (LogoLed) and
        /// channel 2 (RingLed) separately. PRESET and CUSTOM write at once, while SMART and AUDIO
        /// start tasks that wait for this lock.
        /// </summary>
        public void SendLightingSettingToDriver(List<HuePlusSettingStructure> HuePlusSettingsList, int whichDevice)
        {
            try
            {
                IsDetectLoopStart[whichDevice] = false;
                // Per-channel smart loops hold their own locks, not LockDetectLoop, so they are
                // not waited for here. With their flags cleared they stop after the current
                // iteration.
                IsDetectSeparatelyLoopStart[whichDevice, 0] = false;
                IsDetectSeparatelyLoopStart[whichDevice, 1] = false;
                lock (LockDetectLoop[whichDevice])
                {
                    LightingStucture LightingPageSetting = HuePlusSettingsList[whichDevice].LightingPage;
                    int whichChannel = HuePlusSettingsList[whichDevice].WhichChannelSelect;
                    // AUDIO overrides the channel selection, so audio always runs as one
                    // whole-device loop.
                    if (whichChannel == 0x00 || HuePlusSettingsList[whichDevice].LightingPage.WhichTabSelect == "AUDIO")
                    {//Down send message to all controller in stripe
                        switch (LightingPageSetting.WhichTabSelect)
                        {
                            case "PRESET":
                                PresetChannelInfo PresetSelectMode = LightingPageSetting.PresetTab.CurrentSelectMode;
                                int PresetProfileIndex = PresetSelectMode.ProfileIndex;
                                SendLedToDriver(allHusPlus[whichDevice],
                                    PresetSelectMode.ProfileInfoList[PresetProfileIndex], LightingPageSetting.Channels, whichDevice, whichChannel,
                                    PresetSelectMode.Name);
                                break;
                            case "SMART":
                                PresetChannelInfo smartSelectMode = LightingPageSetting.SmartTab.CurrentSelectMode;
                                int smartProfileIndex = smartSelectMode.ProfileIndex;
                                // The task runs RunSmartMode with isSeparately false and takes
                                // LockDetectLoop, so it starts only after this method leaves the
                                // lock.
                                Task.Run(() => RunSmartMode(whichDevice, smartSelectMode.ProfileInfoList[smartProfileIndex], whichChannel,
                                    smartSelectMode.Name, LightingPageSetting.Channels, false));
                                break;
                            case "AUDIO":
                                LightingPatternChannelInfo audioSelectMode = LightingPageSetting.AudioTab.CurrentSelectMode;
                                // Audio always starts from channel 0 here, and the lambda captures
                                // the variable after this reset. RunAudioMode itself addresses
                                // channels 1 and 2 for GAIN, SYNC and the default pattern.
                                whichChannel = 0;
                                int audioProfileIndex = audioSelectMode.ProfileIndex;
                                Task.Run(() => RunAudioMode(whichDevice, audioSelectMode.ProfileInfoList[audioProfileIndex], whichChannel,
                                    audioSelectMode.Name, LightingPageSetting.Channels));
                                break;
                            case "CUSTOM":
                                LightingPatternChannelInfo customLightinSetting = LightingPageSetting.CustomTab.CurrentSelectMode;
                                SendCustomLedToDriver(allHusPlus[whichDevice], 
                                    customLightinSetting, LightingPageSetting.Channels, whichDevice, whichChannel);
                                break;
                        }
                    }
                    else
                    {//channel sync mode down send each channel parameter respectively
                        SendSeparatelyChannel(whichDevice, LightingPageSetting.Channels.LogoLed, 0x01, LightingPageSetting);
                        SendSeparatelyChannel(whichDevice, LightingPageSetting.Channels.RingLed, 0x02, LightingPageSetting);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Maps the mode name using the table that matches the firmware: below 0x1a9 the Candle
        /// table with short frames, otherwise the Aer table with 125-byte frames; unknown names
        /// give 0x00. For MARQUEE or COVERING MARQUEE on channel 0 with both IsLedOnOff values 0,
        /// the frame is also sent to channels 1 and 2 after the channel-0 frame.
        /// </summary>
        private void SendLedToDriver(MyProtocol.DevicePort product, PresetSettings lightingSetting,
            LightingAllChannelMode channelsMode, int whichDevice, int channelIndex, string mode)
        {
            try
            {
                int modeToNum = 0x00;
                if (_version[whichDevice] < 0x1a9)
                {
                    if (CandleVersionModeCode.ContainsKey(mode)) { modeToNum = CandleVersionModeCode[mode]; }
                    WritrOldPackage(product, lightingSetting, channelsMode, whichDevice, channelIndex, modeToNum);
                }
                else
                {
                    if (AerVersionModeCode.ContainsKey(mode)) { modeToNum = AerVersionModeCode[mode]; }
                    WriteNewPackage(product, lightingSetting, channelsMode, whichDevice, channelIndex, modeToNum);
                    if (channelIndex == 0 && (mode == "COVERING MARQUEE" || mode == "MARQUEE") &&
                        channelsMode.LogoLed.IsLedOnOff == 0 && channelsMode.RingLed.IsLedOnOff == 0)
                    {
                        WriteNewPackage(product, lightingSetting, channelsMode, whichDevice, 1, modeToNum);
                        WriteNewPackage(product, lightingSetting, channelsMode, whichDevice, 2, modeToNum);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); 
            }
        }

        /// <summary>
        /// Sends one 125-byte frame per colour, with every LED of a frame set to that colour in G,
        /// R, B order after five header bytes. Byte 3 packs Direction at bit 4, OptionByte at bit 3
        /// and items minus one in the low bits, except RPM mode 0x0B, where it carries OptionByte
        /// alone. Byte 4 packs the colour index from bit 5, LedGroupSize from bit 3 and Speed. Mode
        /// 0x03 stops after the first colour.
        /// </summary>
        private void WriteNewPackage(MyProtocol.DevicePort product, PresetSettings lightingSetting,
            LightingAllChannelMode channelsMode, int whichDevice, int channelIndex, int modeIndex)
        {
            try
            {
                // During InitialHuePlus the list holds exactly whichDevice entries because this
                // device's counts are not read yet. The item count then falls back to 0 and the
                // LED count to 40.
                int ItemCounts = allChannelItemCounts.Count == whichDevice ? 0 : allChannelItemCounts[whichDevice][channelIndex];
                // The device field takes the item count minus one, clamped at 0. Example: 4 items
                // are sent as 3, and 0 or 1 items both as 0.
                ItemCounts = ItemCounts > 0 ? ItemCounts - 1 : 0;
                int ledCounts = (byte)(allChannelLedCounts.Count != whichDevice ? allChannelLedCounts[whichDevice][channelIndex] : 40);
                // Clamped to 40 because 5 header bytes plus 40 * 3 colour bytes fill the 125-byte
                // frame exactly.
                ledCounts = ledCounts > 40 ? 40 : ledCounts;
                for (int j = 0; j < lightingSetting.ColorThList.Count; j++)
                {
                    byte[] writeToDevicePackage = new byte[125];
                    writeToDevicePackage[0] = 0x4b;
                    writeToDevicePackage[1] = (byte)channelIndex; //head part
                    writeToDevicePackage[2] = (byte)modeIndex;
                    writeToDevicePackage[3] = modeIndex == 0x0b ? lightingSetting.OptionByte : (byte)((lightingSetting.Direction << 4) | (lightingSetting.OptionByte << 3) | ItemCounts);
                    writeToDevicePackage[4] = (byte)(((byte)j << 5) | (lightingSetting.LedGroupSize << 3) | lightingSetting.Speed);
                    int ledCounter = 5;
                    for (int i = 0; i < ledCounts; i++)
                    {//fill 40Led*3byte color
                        // Keeps ledCounter + 2 inside the array; with 40 LEDs the last write lands
                        // at index 124.
                        if (writeToDevicePackage.Length > (ledCounter + 2))
                        {
                            writeToDevicePackage[ledCounter] = lightingSetting.ColorThList[j].G;
                            writeToDevicePackage[ledCounter + 1] = lightingSetting.ColorThList[j].R;
                            writeToDevicePackage[ledCounter + 2] = lightingSetting.ColorThList[j].B;
                            ledCounter += 3;
                        }
                    }
                    // May retarget or replace the frame through the ref parameter according to the
                    // channel on/off flags, so the frame sent can differ from the one built above.
                    CheckIsLedOnOff(product, channelsMode, whichDevice, channelIndex, ref writeToDevicePackage, fixeModeIndex: 0x00);
                    MyProtocol.MySerialPortProcess.ReadWriteCommand(writeToDevicePackage, product, _writeReply);
                    if (modeIndex == 0x03) { break; }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Short frame for firmware below 0x1a9: seven bytes per colour, header then R, G, B in
        /// that order, unlike the G, R, B of the long frames. The packed last byte holds OptionByte
        /// at bit 7, Direction at bit 6, colour index from bit 5, LedGroupSize from bit 3 and Speed
        /// in the low bits. Example: OptionByte 0, Direction 1, colour 0, group size 0 and speed 2
        /// give 0x40 | 2 = 0x42.
        /// </summary>
        private void WritrOldPackage(MyProtocol.DevicePort product, PresetSettings lightingSetting,
            LightingAllChannelMode channelsMode, int whichDevice, int channelIndex, int modeIndex)
        {
            try
            {
                for (int i = 0; i < lightingSetting.ColorThList.Count; i++)
                {
                    byte[] writeToDevicePackage = new byte[]
                    {
                            0x4b, (byte)channelIndex, (byte)modeIndex, //head part
                            lightingSetting.ColorThList[i].R, //color part
                            lightingSetting.ColorThList[i].G,
                            lightingSetting.ColorThList[i].B,
                            (byte)((lightingSetting.OptionByte << 7) | (lightingSetting.Direction << 6) | ((byte)i << 5) | (lightingSetting.LedGroupSize << 3) | lightingSetting.Speed)
                    };
                    
                    // 0xC0 is FIXED in the Candle table, so the blank frame built by
                    // CheckIsLedOnOff uses the short-frame fixed mode.
                    CheckIsLedOnOff(product, channelsMode, whichDevice, channelIndex, ref writeToDevicePackage, fixeModeIndex: 0xC0);
                    MyProtocol.MySerialPortProcess.ReadWriteCommand(writeToDevicePackage, product, _writeReply);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Reads mode, speed and the per-LED colour list from the selected profile and sends them
        /// in the frame style matching the firmware. The LED count is this channel's stored count
        /// (index 0 is the larger channel) capped at 40, or 40 when no counts are stored yet. The
        /// colour list must hold at least that many entries, or the writer's indexing throws and is
        /// logged. Short-frame firmware gets the mode name itself, and the rest gets the Aer-table
        /// byte.
        /// </summary>
        private void SendCustomLedToDriver(MyProtocol.DevicePort product, LightingPatternChannelInfo customLightinSetting,
            LightingAllChannelMode channelsMode, int whichDevice, int channelIndex)
        {
            try
            {
                int modeToNum = 0x00;
                int ledCounts = (byte)(allChannelLedCounts.Count != 0 ? allChannelLedCounts[whichDevice][channelIndex] : 40);
                ledCounts = ledCounts > 40 ? 40 : ledCounts;
                string mode = customLightinSetting.ProfileInfoList
                    [customLightinSetting.ProfileIndex].PatternMode;
                byte speed = customLightinSetting.ProfileInfoList
                    [customLightinSetting.ProfileIndex].Speed;
                List<GarvanorComponentSetting.ColorRGB> colorList = customLightinSetting.ProfileInfoList
                    [customLightinSetting.ProfileIndex].ColorThList;
                if (_version[whichDevice] < 0x1a9)
                {
                    WriteOldCustomPackage(product, customLightinSetting, channelsMode, colorList,
                        whichDevice, channelIndex, mode, speed, ledCounts);
                }
                else
                {
                    int itemCounts = (int)(allChannelItemCounts.Count == 0 ? 0 : allChannelItemCounts[whichDevice][channelIndex]);
                    if (AerVersionModeCode.ContainsKey(mode)) { modeToNum = AerVersionModeCode[mode]; }
                    WriteNewCustomPackage(product, customLightinSetting, channelsMode, colorList,
                        whichDevice, channelIndex, modeToNum, speed, ledCounts);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Sends a single 125-byte frame with one colour per LED, in G, R, B order from byte 5.
        /// Byte 3 carries the raw item count (not minus one as in WriteNewPackage) and byte 4 the
        /// speed as given. The caller caps channelLedCounts at 40, so the writes stay inside the
        /// frame. Example: 24 LEDs fill bytes 5 to 76 and leave the rest zero.
        /// </summary>
        private void WriteNewCustomPackage(MyProtocol.DevicePort product, LightingPatternChannelInfo customLightinSetting,
            LightingAllChannelMode channelsMode, List<GarvanorComponentSetting.ColorRGB> colorList,
            int whichDevice, int channelIndex, int modeIndex, int speed, int channelLedCounts)
        {
            try
            {
                byte[] writeToDevicePackage = new byte[125];
                int itemCounts = allChannelItemCounts.Count == 0 ? 0 : allChannelItemCounts[whichDevice][channelIndex];
                writeToDevicePackage[0] = 0x4b;
                writeToDevicePackage[1] = (byte)channelIndex; //head part
                writeToDevicePackage[2] = (byte)modeIndex;
                writeToDevicePackage[3] = (byte)itemCounts;
                writeToDevicePackage[4] = (byte)speed;
                int ledCounter = 5;
                for (int i = 0; i < channelLedCounts; i++)
                {//fill 40Led * 3byte color
                    writeToDevicePackage[ledCounter] = colorList[i].G;
                    writeToDevicePackage[ledCounter + 1] = colorList[i].R;
                    writeToDevicePackage[ledCounter + 2] = colorList[i].B;
                    ledCounter += 3;
                }
                CheckIsLedOnOff(product, channelsMode, whichDevice, channelIndex,
                    ref writeToDevicePackage, fixeModeIndex: 0x00);
                MyProtocol.MySerialPortProcess.ReadWriteCommand(writeToDevicePackage, product, _writeReply);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Sends 125-byte frames with mode byte 0xFF for firmware below 0x1a9. Channel 0 is
        /// expanded into separate frames for channels 1 and 2. BREATHING sets option byte 3 to 1
        /// and sends two frames per channel: the colours first, then one with k = 1 at bit 3 of
        /// byte 4 and no colour data. Example: channel 0 with BREATHING sends channel 1 colours,
        /// channel 1 k = 1, channel 2 colours, channel 2 k = 1.
        /// </summary>
        private void WriteOldCustomPackage(MyProtocol.DevicePort product, LightingPatternChannelInfo customLightinSetting,
            LightingAllChannelMode channelsMode, List<GarvanorComponentSetting.ColorRGB> colorList,
            int whichDevice, int channelIndex, string mode, int speed, int channelLedCounts)
        {
            try
            {
                int a = channelIndex == 0x00 ? 2 : 1,
                    b = mode == "BREATHING" ? 2 : 1,
                    c = mode == "BREATHING" ? 1 : 0;
                for (int j = 0; j < a; j++)
                {
                    for (int k = 0; k < b; k++)
                    {
                        byte[] writeToDevicePackage = new byte[125];
                        writeToDevicePackage[0] = 0x4b;
                        writeToDevicePackage[1] = a == 2 ? (byte)(j + 1) : (byte)channelIndex; //byte1, which channel
                        writeToDevicePackage[2] = 0xff;
                        writeToDevicePackage[3] = (byte)c; // option byte, use for breathing mode
                        writeToDevicePackage[4] = (byte)(((byte)k << 3) | (byte)speed); // in this case, k is 0 or 1, to send fixed color to set close off breathing mode
                        int ledCounter = 5;
                        for (int i = 0; i < channelLedCounts; i++)
                        {//fill 40Led * 3byte color
                            if (k == 0x00)
                            {
                                writeToDevicePackage[ledCounter] = colorList[i].G;
                                writeToDevicePackage[ledCounter + 1] = colorList[i].R;
                                writeToDevicePackage[ledCounter + 2] = colorList[i].B;
                                ledCounter += 3;
                            }
                        }
                        // Receives the caller's channelIndex, not the expanded j + 1, so the
                        // on/off handling sees the same channel for every frame of the call.
                        CheckIsLedOnOff(product, channelsMode, whichDevice, channelIndex, ref writeToDevicePackage, fixeModeIndex: 0xC0);
                        MyProtocol.MySerialPortProcess.ReadWriteCommand(writeToDevicePackage, product, _writeReply);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Applies the per-channel on/off flags to a frame about to be sent, where a flag of 1
        /// blanks that channel. The blank copy has the frame's length, header 0x4b, the given
        /// fixed-mode byte and all colour bytes zero. Logo 0 with Ring 1 sends a blank to channel 2
        /// and retargets the frame to channel 1; Logo 1 with Ring 0 is the mirror image. A call
        /// aimed at the blanked channel gets the blank copy instead. Both 1 gives a blank channel-0
        /// frame; both 0 changes nothing.
        /// </summary>
        private void CheckIsLedOnOff(MyProtocol.DevicePort product, LightingAllChannelMode channelsMode, 
            int whichDevice, int iWhichChannel, ref byte[] writeToDevicePackage, byte fixeModeIndex)
        {
            try
            {
                byte[] writeToDevicePackageCopy = new byte[writeToDevicePackage.Length];
                writeToDevicePackageCopy[0] = 0x4b;
                writeToDevicePackageCopy[2] = fixeModeIndex;
                if (channelsMode.LogoLed.IsLedOnOff == 0 && channelsMode.RingLed.IsLedOnOff == 1)
                {
                    writeToDevicePackageCopy[1] = 0x02;
                    MyProtocol.MySerialPortProcess.ReadWriteCommand(writeToDevicePackageCopy, product, _writeReply);
                    writeToDevicePackage[1] = 0x01;
                    if (iWhichChannel == 0x02) writeToDevicePackage = writeToDevicePackageCopy;
                }
                else if (channelsMode.LogoLed.IsLedOnOff == 1 && channelsMode.RingLed.IsLedOnOff == 0)
                {
                    writeToDevicePackageCopy[1] = 0x01;
                    MyProtocol.MySerialPortProcess.ReadWriteCommand(writeToDevicePackageCopy, product, _writeReply);
                    writeToDevicePackage[1] = 0x02;
                    if (iWhichChannel == 0x01) writeToDevicePackage = writeToDevicePackageCopy;
                }
                else if (channelsMode.LogoLed.IsLedOnOff == 1 && channelsMode.RingLed.IsLedOnOff == 1)
                {
                    writeToDevicePackage = writeToDevicePackageCopy;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Background loop for SMART settings. Whole-device mode holds LockDetectLoop, and
        /// per-channel mode holds the channel's LockSeparatelyDetectLoop at index whichChannel - 1,
        /// for the loop's whole life. Each iteration calls SendSmartToDriver, which sleeps 1.5 s,
        /// so a cleared flag is noticed within about one iteration. The loop also ends while the
        /// game detector reports a running game, and only the whole-device path resets its flag
        /// afterwards.
        /// </summary>
        private void RunSmartMode(int whichDevice, PresetSettings lightingSetting, int whichChannel, string mode,
            LightingAllChannelMode Channels, bool isSeparately)
        {
            try
            {
                if (isSeparately)
                {
                    int index = whichChannel - 1;
                    lock (LockSeparatelyDetectLoop[whichDevice, index])
                    {
                        IsDetectSeparatelyLoopStart[whichDevice, index] = true;
                        while (IsDetectSeparatelyLoopStart[whichDevice, index])
                        {
                            if (_csGoDetector != null && _csGoDetector.IsCsgoRunning)
                            {
                                break;
                            }
                            SendSmartToDriver(whichDevice, whichChannel, mode, Channels, lightingSetting);
                        }
                    }
                }
                else
                {
                    lock (LockDetectLoop[whichDevice])
                    {
                        IsDetectLoopStart[whichDevice] = true;
                        while (IsDetectLoopStart[whichDevice])
                        {
                            if (_csGoDetector != null && _csGoDetector.IsCsgoRunning){ break; }
                            SendSmartToDriver(whichDevice, whichChannel, mode, Channels, lightingSetting);
                        }
                    }
                    IsDetectLoopStart[whichDevice] = false;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Computes a level for the smart mode and sends the colours layered by that level, in
        /// FIXED mode except for RPM. RPM takes the percentage from the first fan of the first CPU
        /// when CPU data exists and otherwise keeps 20. Other modes get their level from
        /// GetSmartCurrentValue, and minValue is fixed at 10. The finally block sleeps 1500 ms even
        /// after an error, pacing the calling loop.
        /// </summary>
        private void SendSmartToDriver(int whichDevice, int whichChannel, string mode,
                                        LightingAllChannelMode Channels, PresetSettings lightingSetting)
        {
            try
            {
                double minValue = 10;
                double maxValue = 20;
                string realMode = "FIXED";
                if (mode == "RPM")
                {
                    if (_detector._aComputer.CPUs != null && _detector._aComputer.CPUs.Length != 0 &&
                        _detector._aComputer.CPUs[0].Fans != null)
                        maxValue = colorCalculate.GetRpmToPercentage((int)_detector._aComputer.CPUs[0].Fans[0].Speed);
                    realMode = "RPM";
                }
                else
                {
                    maxValue = colorCalculate.GetSmartCurrentValue(mode, _detector);
                }
                PresetSettings layeredSetting = colorCalculate.GetLayeredColor(lightingSetting.ColorThList, maxValue, 2, minValue);
                // RPM also puts 275 - 2.5 * level into OptionByte, which WriteNewPackage sends raw
                // in byte 3 for mode 0x0B. Example: level 50 gives 150, level 100 gives 25 and
                // level 10 gives 250. RPM is not in the Candle table, so short-frame firmware gets
                // mode 0x00.
                if (mode == "RPM") { double speed = 275 - 2.5 * maxValue; layeredSetting.OptionByte = (byte)speed; }
                SendLedToDriver(allHusPlus[whichDevice], layeredSetting, Channels, whichDevice, whichChannel, realMode);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            finally
            {
                Thread.Sleep(1500);
            }
        }

        /// <summary>
        /// Background audio loop holding LockDetectLoop for its whole life. Every 80 ms it reads a
        /// value from GetAudioSetValue and redraws: GAIN, SYNC and the default pattern draw
        /// channels 1 and 2 from their stored LED counts, and BASS draws channel 0. The bass
        /// detector starts only for BASS but is stopped after any normal exit. The loop ends when
        /// the flag is cleared or a game is reported running, and the flag is reset after the lock
        /// is released.
        /// </summary>
        private void RunAudioMode(int whichDevice, LightingPatternSettings lightingPatternSettings, 
            int channelIndex, string mode, LightingAllChannelMode Channels)
        {
            lock (LockDetectLoop[whichDevice])
            {
                try
                {
                    IsDetectLoopStart[whichDevice] = true;
                    if (lightingPatternSettings.PatternMode == "BASS") bassDetector.InitializeBass();
                    while (IsDetectLoopStart[whichDevice])
                    {
                        if (_csGoDetector != null && _csGoDetector.IsCsgoRunning) { break; }
                        double currentSetValue = colorCalculate.GetAudioSetValue(
                            lightingPatternSettings.PatternMode, volumeDetector, bassDetector);
                        switch (lightingPatternSettings.PatternMode)
                        {
                            case "GAIN":
                                // Each channel uses its own LED count, so a channel of Aer items
                                // and one of strips draw meters of different lengths.
                                SetAudioGainMode(whichDevice, currentSetValue, allChannelLedCounts[whichDevice][1],
                                lightingPatternSettings, 1, Channels);
                                SetAudioGainMode(whichDevice, currentSetValue, allChannelLedCounts[whichDevice][2],
                                lightingPatternSettings, 2, Channels);
                                break;
                            case "SYNC":
                                SetAudioSynMode(whichDevice, currentSetValue, allChannelLedCounts[whichDevice][1],
                                allChannelItemCounts[whichDevice][1], lightingPatternSettings, 1, Channels);
                                SetAudioSynMode(whichDevice, currentSetValue, allChannelLedCounts[whichDevice][2],
                                allChannelItemCounts[whichDevice][2], lightingPatternSettings, 2, Channels);
                                break;
                            case "BASS":
                                SetAuidoBassMode(whichDevice, currentSetValue,
                                lightingPatternSettings, 0, Channels);
                                break;
                            default:
                                SetAudioLevelMode(whichDevice, currentSetValue, allChannelLedCounts[whichDevice][1],
                                lightingPatternSettings, 1, Channels);
                                SetAudioLevelMode(whichDevice, currentSetValue, allChannelLedCounts[whichDevice][2],
                                lightingPatternSettings, 2, Channels);
                                break;
                        }
                        Thread.Sleep(80);
                    }
                    bassDetector.Stop();
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                }
            }
            IsDetectLoopStart[whichDevice] = false;
        }
        
        /// <summary>
        /// Builds one colour per LED for a level meter. The first round(total * volumeColor / 100)
        /// LEDs are lit, LED i taking the gradient colour at (i + 1) * 100 / total percent. The
        /// last lit LED is scaled by intervalPercent and floored, and the rest stay black. Example:
        /// 40 LEDs at 45 light 18, with LEDs 0 to 16 at full colour and LED 17 dimmed. The pattern
        /// mode is AUDIO for firmware 428 and above, otherwise FIXED.
        /// </summary>
        private LightingPatternSettings GetAudioVolumeColorList(int whichDevice, double volumeColor,
            double intervalPercent, List<GarvanorComponentSetting.ColorRGB> colorThList, int totalLedCounts)
        {
            LightingPatternChannelInfo lightingPatternChannelInfo = new LightingPatternChannelInfo()
            {
                ProfileIndex = 0,
                ProfileInfoList = new List<LightingPatternSettings>(),
            };
            LightingPatternSettings lightingPatternSettings = _version[whichDevice] >= Convert.ToUInt64("428") ?
                new LightingPatternSettings(){ColorThList = new List<ColorRGB>(), PatternMode = "AUDIO", Speed = 0x00 } :
                new LightingPatternSettings() { ColorThList = new List<ColorRGB>(), PatternMode = "FIXED", Speed = 0x00 };
            double currentPercent = volumeColor;
            double IntervalPercent = currentPercent / 100;
            // Math.Round rounds halves to even by default, so 17.5 becomes 18 and 16.5 becomes 16.
            double previousLedCounts = Math.Round(totalLedCounts* IntervalPercent, 0);
            double spitInterval = 100d / totalLedCounts;
            double colorInterval = 100d / colorThList.Count;
            for(int i = 0; i < totalLedCounts; i++)
            {
                ColorRGB tempColor = new ColorRGB { R = 0x00, G = 0x00, B = 0x00 };
                // Covers only the LEDs before the last lit one. When the lit count is 0 neither
                // branch matches and every LED stays black.
                if (i < (previousLedCounts  - 1))
                {
                    PresetSettings tempSettings = colorCalculate.GetAudioColor(colorThList, (i + 1) * spitInterval, colorInterval);
                    tempColor = tempSettings.ColorThList[0];
                }
                if (i == (previousLedCounts - 1))
                {
                    PresetSettings tempSettings = colorCalculate.GetAudioColor(colorThList, (i + 1) * spitInterval, colorInterval);
                    tempColor = tempSettings.ColorThList[0];
                    
                    byte r = (byte)(Math.Floor(tempSettings.ColorThList[0].R * intervalPercent));
                    byte g = (byte)(Math.Floor(tempSettings.ColorThList[0].G * intervalPercent));
                    byte b = (byte)(Math.Floor(tempSettings.ColorThList[0].B * intervalPercent));
                    tempColor = new ColorRGB { R = r, G = g, B = b, };
                }
                lightingPatternSettings.ColorThList.Add(tempColor);
            }
            return lightingPatternSettings;
        }

        /// <summary>
        /// Scales only the first colour by volumeColor / 100 and repeats it on 40 LEDs, the most
        /// one frame holds. Example: R 200 at level 50 gives 100, and the byte cast drops any
        /// fraction.
        /// </summary>
        private LightingPatternSettings GetAudioBassColorList(int whichDevice, double volumeColor,
            List<GarvanorComponentSetting.ColorRGB> colorThList)
        {
            LightingPatternChannelInfo lightingPatternChannelInfo = new LightingPatternChannelInfo()
            {
                ProfileIndex = 0,
                ProfileInfoList = new List<LightingPatternSettings>(),
            };
            LightingPatternSettings lightingPatternSettings = _version[whichDevice] >= Convert.ToUInt64("428") ?
                new LightingPatternSettings() { ColorThList = new List<ColorRGB>(), PatternMode = "AUDIO", Speed = 0x00 } :
                new LightingPatternSettings() { ColorThList = new List<ColorRGB>(), PatternMode = "FIXED", Speed = 0x00 };
            byte r = (byte)(colorThList[0].R* volumeColor / 100);
            byte g = (byte)(colorThList[0].G* volumeColor / 100);
            byte b = (byte)(colorThList[0].B* volumeColor / 100);
            for (int i = 0; i < 40; i++)
            {
                ColorRGB tempColor = new ColorRGB { R = r, G = g, B = b,};
                lightingPatternSettings.ColorThList.Add(tempColor);
            }
            return lightingPatternSettings;
        }

        /// <summary>
        /// Rounds the level up to the next colour boundary and lights that share of the channel.
        /// With N colours each band is 100 / N wide, and the last lit LED's factor is (boundary -
        /// level) / 12.5, rounded to two places. Example: 4 colours at level 60 give band 25, index
        /// ceil(2.4) = 3, boundary 75 and factor 15 / 12.5 = 1.2, so 75 % of the LEDs are lit. A
        /// channel with no LEDs is skipped.
        /// </summary>
        private void SetAudioLevelMode(int whichDevice, double currentSetValue, int totalLedCounts,
            LightingPatternSettings lightingPatternSettings, int channelIndex, LightingAllChannelMode Channels)
        {
            if (totalLedCounts == 0) return;
            double colorIntervalPercent = 100 / (double)lightingPatternSettings.ColorThList.Count;
            int colorIndex = (int)Math.Ceiling(currentSetValue / colorIntervalPercent);
            double upColorPercent = colorIntervalPercent * colorIndex;
            double currentVoulumeLight = Math.Round((upColorPercent - currentSetValue) / 12.5, 2);
            LightingPatternChannelInfo lightingPatternChannelInfo = new LightingPatternChannelInfo()
            {
                ProfileIndex = 0,
                ProfileInfoList = new List<LightingPatternSettings>(),
            };
            LightingPatternSettings tempLightingGroup = GetAudioVolumeColorList(
                whichDevice, upColorPercent, currentVoulumeLight, lightingPatternSettings.ColorThList, totalLedCounts);
            lightingPatternChannelInfo.ProfileInfoList.Add(tempLightingGroup);
            SendCustomLedToDriver(allHusPlus[whichDevice], lightingPatternChannelInfo, Channels,
                whichDevice, channelIndex);
        }

        /// <summary>
        /// Draws one meter per item and repeats it so every item shows the same level. Each item
        /// gets total / items LEDs by integer division. The last lit LED is dimmed by (level % 10)
        /// / 10, or kept at full when the remainder is 0. Example: 30 LEDs over 3 items give 10
        /// each, and level 47 lights round(4.7) = 5 per item with the fifth at 0.7. The 0-LED
        /// return also keeps the division from seeing 0 items, since LED counts are items times 8
        /// or 10.
        /// </summary>
        private void SetAudioSynMode(int whichDevice, double currentSetValue, int totalLedCounts,
            int channelItemCounts, LightingPatternSettings lightingPatternSettings,
            int channelIndex, LightingAllChannelMode Channels)
        {//Number of items sync type
            if (totalLedCounts == 0) return;
            int singleCounts = totalLedCounts / channelItemCounts;
            LightingPatternChannelInfo lightingPatternChannelInfo = new LightingPatternChannelInfo()
            {
                ProfileIndex = 0,
                ProfileInfoList = new List<LightingPatternSettings>(),
            };
            double deciamlPart = (currentSetValue % 10) == 0 ? 1 : (currentSetValue % 10) / 10;
            LightingPatternSettings tempLightingGroup = GetAudioVolumeColorList(
                whichDevice, currentSetValue, deciamlPart, lightingPatternSettings.ColorThList, singleCounts);
            List<GarvanorComponentSetting.ColorRGB> ColorRGBs = new List<GarvanorComponentSetting.ColorRGB>();
            for (int i = 0; i < channelItemCounts; i++)
            {
                ColorRGBs.AddRange(tempLightingGroup.ColorThList);
            }
            tempLightingGroup.ColorThList = ColorRGBs;
            lightingPatternChannelInfo.ProfileInfoList.Add(tempLightingGroup);
            SendCustomLedToDriver(allHusPlus[whichDevice], lightingPatternChannelInfo, Channels,
                whichDevice, channelIndex);
        }

        /// <summary>
        /// Uses the same fractional dimming as SetAudioSynMode but draws one meter across the whole
        /// channel. Example: 40 LEDs at level 47 light round(18.8) = 19, with the 19th at 0.7.
        /// </summary>
        private void SetAudioGainMode(int whichDevice, double currentSetValue, int totalLedCounts,
            LightingPatternSettings lightingPatternSettings, int channelIndex, LightingAllChannelMode Channels)
        {
            if (totalLedCounts == 0) return;
            LightingPatternChannelInfo lightingPatternChannelInfo = new LightingPatternChannelInfo()
            {
                ProfileIndex = 0,
                ProfileInfoList = new List<LightingPatternSettings>(),
            };
            double deciamlPart = (currentSetValue % 10) == 0 ? 1 : (currentSetValue % 10) / 10;
            LightingPatternSettings tempLightingGroup = GetAudioVolumeColorList(
                whichDevice, currentSetValue, deciamlPart, lightingPatternSettings.ColorThList, totalLedCounts);
            lightingPatternChannelInfo.ProfileInfoList.Add(tempLightingGroup);
            SendCustomLedToDriver(allHusPlus[whichDevice], lightingPatternChannelInfo, Channels,
               whichDevice, channelIndex);
        }

        /// <summary>
        /// Fills a channel-0 frame with the first colour scaled by the bass level.
        /// GetAudioBassColorList always yields 40 entries and SendCustomLedToDriver sends at most
        /// 40, so no LED-count check is made.
        /// </summary>
        private void SetAuidoBassMode(int whichDevice, double currentSetValue, 
            LightingPatternSettings lightingPatternSettings, int channelIndex, LightingAllChannelMode Channels)
        {
            LightingPatternChannelInfo lightingPatternChannelInfo = new LightingPatternChannelInfo()
            {
                ProfileIndex = 0,
                ProfileInfoList = new List<LightingPatternSettings>(),
            };
            LightingPatternSettings tempLightingGroup = GetAudioBassColorList(
                whichDevice, currentSetValue, lightingPatternSettings.ColorThList);
            lightingPatternChannelInfo.ProfileInfoList.Add(tempLightingGroup);
            SendCustomLedToDriver(allHusPlus[whichDevice], lightingPatternChannelInfo, Channels,
               whichDevice, channelIndex);
        }

        /// <summary>
        /// Sends one channel (1 = LogoLed, 2 = RingLed) from its own tab selection; tabs other than
        /// PRESET, SMART and CUSTOM send nothing. The SMART case holds the channel's lock only
        /// while starting the task. RunSmartMode then takes that lock on another thread once this
        /// brief hold and any older loop on the channel have released it.
        /// </summary>
        private void SendSeparatelyChannel(int whichDevice, LightingChannelMode currentMode, int whichChannel, LightingStucture lighitngPage)
        {
            switch (currentMode.SelectTab)
            {
                case "PRESET":
                    SendLedToDriver(allHusPlus[whichDevice], currentMode.ProfileInfoList[currentMode.ProfileIndex],
                       lighitngPage.Channels, whichDevice, whichChannel, currentMode.Name);
                    break;
                case "SMART":
                    lock (LockSeparatelyDetectLoop[whichDevice, whichChannel - 1])
                    {
                        Action TT = () => RunSmartMode(whichDevice, currentMode.ProfileInfoList[currentMode.ProfileIndex], whichChannel,
                            currentMode.Name, lighitngPage.Channels, true);
                        Task.Run(TT);
                    }
                    break;
                case "CUSTOM":
                    LightingPatternChannelInfo currentChannelMode = GetSeparatelyCustomProfile(currentMode);
                    SendCustomLedToDriver(allHusPlus[whichDevice], 
                        currentChannelMode, lighitngPage.Channels, whichDevice, whichChannel);
                    break;
            }
        }

        /// <summary>
        /// Wraps a channel's selected profile as a one-entry custom pattern, so
        /// SendCustomLedToDriver can send it like a CUSTOM tab selection. The channel's Name
        /// becomes the pattern mode, and the profile name, speed and colours are taken from its
        /// selected profile.
        /// </summary>
        private LightingPatternChannelInfo GetSeparatelyCustomProfile(LightingChannelMode channel)
        {
            LightingPatternChannelInfo PatternChannelInfo = new LightingPatternChannelInfo()
            {
                Name = "CUSTOM",
                ProfileIndex = 0,
                ProfileInfoList = new List<LightingPatternSettings>()
            };
            LightingPatternSettings tempSeparatelyDataList = new LightingPatternSettings();
            tempSeparatelyDataList.PatternMode = channel.Name;
            tempSeparatelyDataList.ProfileName = channel.ProfileInfoList[channel.ProfileIndex].ProfileName;
            tempSeparatelyDataList.Speed = channel.ProfileInfoList[channel.ProfileIndex].Speed;
            tempSeparatelyDataList.ColorThList = channel.ProfileInfoList[channel.ProfileIndex].ColorThList;
            PatternChannelInfo.ProfileInfoList.Add(tempSeparatelyDataList);
            return PatternChannelInfo;
        }

        /// <summary>
        /// Entry for game-state lighting, running on the caller's thread. It stores the detector so
        /// the background loops yield while a game runs, and sends only when the account ID equals
        /// the player's ID and the activity is playing. A newly set-up bomb runs the bomb sequence
        /// once, guarded by IsHuePlusStartRunC4, and blocks until its delays pass. Without a bomb,
        /// each applied device shows the grenade or health colour; with a sequence already running,
        /// nothing is sent.
        /// </summary>
        public void SetCsgoLed(CsGoDetector csGoDetector, List<HuePlusSettingStructure> huePlusSettingList)
        {
            _gameInfo = csGoDetector.CsGoInfo;
            _csGoDetector = csGoDetector;
            if (_gameInfo.AccountSteamID == _gameInfo.PlayerData.SteamId && _gameInfo.PlayerData.Activity == "playing")
            {
                if (_gameInfo.IsC4BombSetup && !_gameInfo.IsHuePlusStartRunC4)
                {
                    // Set before the device loop, so calls arriving while the sequence runs skip
                    // this branch.
                    _gameInfo.IsHuePlusStartRunC4 = true;
                    for (int i = 0; i < huePlusSettingList.Count; i++)
                    {
                        if (huePlusSettingList[i].LightingPage.GameTab.CsGoSetting.IsApply)
                        {
                            SetC4BombEffectToHuePlusDevice(huePlusSettingList[i], i);
                        }
                    }
                }
                else  if (!_gameInfo.IsC4BombSetup)
                {
                    SetGameInfoToHuePlusDevice(huePlusSettingList);
                }
            }
        }

        /// <summary>
        /// Maps health to a colour index from 0 to 9, with higher health giving a lower index: the
        /// tens value t gives 10 - t, and t of 0 or 1 gives 9. Examples: 100 gives 0, 20 gives 8,
        /// and 15 and 0 both give 9. The health colour list must hold at least 10 colours.
        /// </summary>
        private int SetHealthColor(int health)
        {
            int index = 0;
            index = health / 10; // 95 / 10 = 9, 99 / 10 = 9, 70 / 10 = 7, 90 / 10 = 9
            index = index <= 1 ? 9 : 10 - index;
            return index;
        }

        /// <summary>
        /// Shows the health colour from colour set 1 of the device's game settings as a FIXED
        /// colour on channel 0, with freshly constructed channel modes.
        /// </summary>
        private void SetHealthColorToHuePlusDevice(HuePlusSettingStructure huePlusSetting, int whichDevice)
        {
            int index = SetHealthColor(_gameInfo.PlayerData.Health);
            byte r = huePlusSetting.LightingPage.GameTab.CsGoSetting.ColorInfo[1].ColorThList[index].R;
            byte g = huePlusSetting.LightingPage.GameTab.CsGoSetting.ColorInfo[1].ColorThList[index].G;
            byte b = huePlusSetting.LightingPage.GameTab.CsGoSetting.ColorInfo[1].ColorThList[index].B;
            PresetSettings lightingSetting = new PresetSettings()
            {
                ColorThList = new List<GarvanorComponentSetting.ColorRGB>()
                    {
                        new GarvanorComponentSetting.ColorRGB()
                        {
                            R = r,
                            G = g,
                            B = b,
                        }
                    },
            };//set the settings which will be sending to driver
            LightingAllChannelMode channelsMode = new LightingAllChannelMode()
            {
                LogoLed = new LightingChannelMode(),
                RingLed = new LightingChannelMode()
            };
            SendLedToDriver(allHusPlus[whichDevice], lightingSetting, channelsMode, whichDevice, 0, "FIXED");
        }

        /// <summary>
        /// WhichGrenadeEffect returns two values: the first picks the colour in set 2, and the
        /// second becomes a brightness factor through GetGrenadeEffectPercentage. Each component is
        /// multiplied by that factor and truncated to a byte before a FIXED send on channel 0.
        /// </summary>
        private void SetGrenadeEffectToHuePlusDevice(HuePlusSettingStructure huePlusSetting, int whichDevice)
        {
            List<int> grenadeAndPercentageList = _gameInfo.WhichGrenadeEffect(
                    _gameInfo.PlayerData.Flashed, _gameInfo.PlayerData.Burning, _gameInfo.PlayerData.Smoked);
            double grenadeEffectPercentage = _gameInfo.GetGrenadeEffectPercentage(grenadeAndPercentageList[1]);
            double r = huePlusSetting.LightingPage.GameTab.CsGoSetting.ColorInfo
                    [2].ColorThList[grenadeAndPercentageList[0]].R * grenadeEffectPercentage;
            double g = huePlusSetting.LightingPage.GameTab.CsGoSetting.ColorInfo
                    [2].ColorThList[grenadeAndPercentageList[0]].G * grenadeEffectPercentage;
            double b = huePlusSetting.LightingPage.GameTab.CsGoSetting.ColorInfo
                    [2].ColorThList[grenadeAndPercentageList[0]].B * grenadeEffectPercentage;
            PresetSettings lightingSetting = new PresetSettings()
            {
                ColorThList = new List<GarvanorComponentSetting.ColorRGB>()
                    {
                        new GarvanorComponentSetting.ColorRGB()
                        {
                            R = (byte)r,
                            G = (byte)g,
                            B = (byte)b,
                        },
                    },
            };//set the settings which will be sending to driver
            LightingAllChannelMode channelsMode = new LightingAllChannelMode()
            {
                LogoLed = new LightingChannelMode(),
                RingLed = new LightingChannelMode()
            };
            SendLedToDriver(allHusPlus[whichDevice], lightingSetting, channelsMode, whichDevice, 0, "FIXED");
        }

        /// <summary>
        /// Sends one colour in the given mode with ledFrequencyTime as the speed byte, then blocks
        /// the calling thread for delayTime milliseconds, which paces the bomb sequence.
        /// </summary>
        private void SetC4BombAlertToHuePlusLED(int whichDevice, byte RValue, byte GValue, byte BValue,
            int delayTime, int ledFrequencyTime, string mode)
        {
            PresetSettings lightingSetting = new PresetSettings()//set the settings which will be sending to driver
            {
                ColorThList = new List<GarvanorComponentSetting.ColorRGB>()
                    {
                        new GarvanorComponentSetting.ColorRGB()
                        {
                            R = RValue,
                            G = GValue,
                            B = BValue,
                        }
                    },
                Speed = (byte)ledFrequencyTime,
            };
            LightingAllChannelMode channelsMode = new LightingAllChannelMode()
            {
                LogoLed = new LightingChannelMode(),
                RingLed = new LightingChannelMode()
            };
            SendLedToDriver(allHusPlus[whichDevice], lightingSetting, channelsMode, whichDevice, 0, mode);
            Thread.Sleep(delayTime);
        }

        /// <summary>
        /// For each device whose game tab is applied, the grenade colour takes priority over health
        /// while IsGrenadeOn is true. The list index doubles as the device index.
        /// </summary>
        public void SetGameInfoToHuePlusDevice(List<HuePlusSettingStructure> huePlusSettings)
        {
            for (int i = 0; i < huePlusSettings.Count; i++)
            {
                if (huePlusSettings[i].LightingPage.GameTab.CsGoSetting.IsApply)
                {
                    if (_gameInfo.PlayerData.IsGrenadeOn)
                    {
                        SetGrenadeEffectToHuePlusDevice(huePlusSettings[i], i);
                    }
                    else
                    {
                        SetHealthColorToHuePlusDevice(huePlusSettings[i], i);
                    }
                }
            }
        }

        /// <summary>
        /// Steps through the bomb delay list, taking each step's delay and speed from the game info
        /// lists at the same index. Steps 0 to 6 flash the first colour of set 0 in ALERT mode and
        /// steps 7 to 9 the second colour. Later steps show white in PULSE mode for 1500 ms at
        /// speed 0. The sequence ends early when IsHuePlusStartRunC4 is cleared or the game is no
        /// longer reported running.
        /// </summary>
        private void SetC4BombEffectToHuePlusDevice(HuePlusSettingStructure huePlusSetting, int which)
        {
            for (int i = 0; i < _gameInfo.C4BombDelayTimeList.Count; i++)
            {
                if (_gameInfo.IsHuePlusStartRunC4)
                {
                    if (_csGoDetector.IsCsgoRunning)
                    {
                        if (i < 7)
                        {
                            SetC4BombAlertToHuePlusLED(which,
                            huePlusSetting.LightingPage.GameTab.CsGoSetting.
                            ColorInfo[0].ColorThList[0].R,
                            huePlusSetting.LightingPage.GameTab.CsGoSetting.
                            ColorInfo[0].ColorThList[0].G,
                            huePlusSetting.LightingPage.GameTab.CsGoSetting.
                            ColorInfo[0].ColorThList[0].B,
                            _gameInfo.C4BombDelayTimeList[i],
                            _gameInfo.C4BombLedFrequencyTimeList[i],
                            "ALERT");
                        }
                        else if (i < 10)
                        {
                            SetC4BombAlertToHuePlusLED(which,
                            huePlusSetting.LightingPage.GameTab.CsGoSetting.
                            ColorInfo[0].ColorThList[1].R,
                            huePlusSetting.LightingPage.GameTab.CsGoSetting.
                            ColorInfo[0].ColorThList[1].G,
                            huePlusSetting.LightingPage.GameTab.CsGoSetting.
                            ColorInfo[0].ColorThList[1].B,
                            _gameInfo.C4BombDelayTimeList[i],
                            _gameInfo.C4BombLedFrequencyTimeList[i],
                            "ALERT");
                        }
                        else
                        {
                            SetC4BombAlertToHuePlusLED(which,
                            255,
                            255,
                            255,
                            1500,
                            0,
                            "PULSE");
                        }
                    }
                    else { break; }
                }
                else break;
            }
            // Cleared on every exit, so SetCsgoLed can start a new sequence the next time a bomb
            // is set up.
            _gameInfo.IsHuePlusStartRunC4 = false;
        }
    }
}
