/*
 * Drives the fan hubs that the serial-port layer counts under "Grid". DetectDevice runs first and
 * again on every check. When the count changes, it rebuilds the hub data, stores each port and
 * adds default settings for hubs not yet known. GetGridData polls rpm, voltage and current of
 * channels 1 to 6 into the hub data. SetFanToDevice turns each channel's cooling setting and the
 * CPU or GPU temperature into a percent, then writes a voltage only when that percent changes. The
 * hub index i is shared by _allGrids, GridFanHub and the settings lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using MyProtocol;

namespace CAMV2.Hardware.Detect.GarvanorComponents
{
    /// <summary>
    /// Grid+ fan hubs on serial ports: six fan channels, read (rpm, voltage, current) and driven by voltage.
    /// Grid+ V2 ("GridRev2") takes a setting per channel; the first Grid one setting for all channels.
    /// </summary>
    public class GridControl
    {
        HardwareDetector.Computer _detector;
        /// <summary>
        /// One port per detected hub, in detection order; index i matches GridFanHub[i].
        /// </summary>
        DevicePort[] _allGrids = new DevicePort[0];
        /// <summary>
        /// The hub count last acted on; DetectDevice does nothing while the detected count stays
        /// equal.
        /// </summary>
        int _gridCounts = 0;
        /// <summary>
        /// Request buffer of command and channel, filled by SetReadBytes and reused for every read.
        /// </summary>
        byte[] _readBytes = new byte[2];
        /// <summary>
        /// Every read overwrites this reply buffer, so each value must be taken from it before the
        /// next ReadReply.
        /// </summary>
        byte[] _readReply = new byte[5];
        byte[] _writeReply = new byte[1];

        public GridControl(HardwareDetector.Computer hd)
        {
            _detector = hd;
        }

        public void DetectDevice(ref TuningSettingStructure tuningSettings)
        {
            try
            {
                int detectGridCounts = MySerialPortProcess.ProductCounter("Grid");
                // Only a change in count triggers a rebuild; swapping one hub for another on a
                // different port while the count stays the same goes unnoticed.
                if (detectGridCounts == _gridCounts) return;
                GlobalMessageQueue.PostMessage("Detect Grid Counts: " + detectGridCounts, MessageType.Normal, 5);
                // Runs before the loop below, because the loop writes into GridFanHub[i].
                _detector.BuildGridPlus(detectGridCounts);
                _allGrids = new DevicePort[detectGridCounts];
                if (tuningSettings == null) tuningSettings = new TuningSettingStructure();
                if (tuningSettings.GridSettingsList == null) tuningSettings.GridSettingsList = new List<GridSettingStructure>();
                bool isNewSetting = false;
                for (int i = 0; i < detectGridCounts; i++)
                {
                    // The finder's index is 1-based, so the i-th hub is looked up as i + 1.
                    _allGrids[i] = MySerialPortProcess.ProductInListFinder("Grid", i + 1);
                    // Example name: "GridRev2(COM3)" for a device reported as GridRev2 on COM3.
                    // This name is also the settings key.
                    string name = _allGrids[i].Device + "(" + _allGrids[i].PortName + ")";
                    _detector._aComputer.GridFanHub[i].Name = name;
                    _detector._aComputer.GridFanHub[i].PortName = _allGrids[i].PortName;
                    // Settings are matched by name, so a hub moved to another port gets a new
                    // default setting, and the old one stays in the list.
                    if (!tuningSettings.GridSettingsList.Any(x => x.DeviceNumber == name))
                    {
                        GridSettingStructure gridSetting = new GridSettingStructure();
                        gridSetting.InitialGridSettings(new DateTime(), name);
                        tuningSettings.GridSettingsList.Add(gridSetting);
                        isNewSetting = true;
                    }
                }
                _gridCounts = detectGridCounts;
                // The file is saved only when a setting was added.
                if (isNewSetting) XMLProcessHelper.SaveJsonRecord(tuningSettings, "TuningSettings.json");
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Reads rpm (0x8A), voltage (0x84) and current (0x85) of every channel; Watt[0] is the hub's total.
        /// </summary>
        public void GetGridData(TuningSettingStructure tuningSettings)
        {
            try
            {
                for (int i = 0; i < _gridCounts; i++)
                {
                    GridPlus grid = _detector._aComputer.GridFanHub[i];
                    // Index 0 is not a channel; it accumulates the hub's total watts over channels
                    // 1 to 6.
                    grid.Watt[0] = 0;
                    for (byte channel = 1; channel < 7; channel++)
                    {
                        // Example: reply bytes 3 and 4 of 0x04 and 0xB0 give 4·256 + 176 = 1200
                        // rpm. A failed read records 0.
                        grid.RPM[channel] = ReadReply(i, 0x8A, channel) ? _readReply[3] * 256 + _readReply[4] : 0;
                        // Example: bytes 12 and 5 give 12.05 V.
                        grid.ChannelDCVoltage[channel] = ReadReply(i, 0x84, channel) ? _readReply[3] + _readReply[4] / 100.0 : 0;
                        grid.DCAmpere[channel] = ReadReply(i, 0x85, channel) ? _readReply[3] + _readReply[4] / 100.0 : 0;
                        grid.Watt[channel] = grid.ChannelDCVoltage[channel] * grid.DCAmpere[channel];
                        // A channel counts as connected when it reports any rpm or current, so a
                        // stopped fan that still draws current is included.
                        grid.IsChannelConnected[channel] = grid.RPM[channel] > 0 || grid.DCAmpere[channel] > 0;
                        grid.Watt[0] += grid.Watt[channel];
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the polling of the remaining channels and hubs for this call.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        // the value is in reply bytes 3 and 4 (rpm: high, low byte; volts and amperes: whole, hundredths)
        private bool ReadReply(int whichGrid, byte command, byte channel)
        {
            MyProtocolBytesTransfer.SetReadBytes(_readBytes, command, channel);
            return MySerialPortProcess.ReadWriteCommand(_readBytes, _allGrids[whichGrid], _readReply);
        }

        public void SetFanToDevice(ref MyComputer data, TuningSettingStructure tuningSettings, Hysteresis cpuHysteresis, Hysteresis gpuHysteresis)
        {
            try
            {
                for (int i = 0; i < _gridCounts; i++)
                {
                    string name = data.GridFanHub[i].Name;
                    GridSettingStructure setting = tuningSettings.GridSettingsList.FirstOrDefault(x => x.DeviceNumber == name);
                    // Hubs without a matching setting are left as they are.
                    if (setting == null) continue;
                    bool isRev2 = name.Contains("GridRev2");
                    for (byte channel = 1; channel < 7; channel++)
                    {
                        // GridRev2 hubs read CoolingPage[0..5], one entry per channel. Other hubs
                        // apply CoolingPage[0] to all six channels.
                        CoolingStucture cooling = setting.CoolingPage[isRev2 ? channel - 1 : 0];
                        int percent = GetSpeedPercent(cooling, cpuHysteresis, gpuHysteresis, data);
                        // On non-Rev2 hubs the single percent is also kept as the hub-wide value.
                        if (!isRev2) data.GridFanHub[i].SetFanSpeedPercent = percent;
                        // Writes only on change: an unchanged percent sends nothing to the hub.
                        if (data.GridFanHub[i].SetFanSpeedPercentOfChannel[channel] == percent) continue;
                        data.GridFanHub[i].SetFanSpeedPercentOfChannel[channel] = percent;
                        SetChannelVoltage(i, channel, percent);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private static int GetSpeedPercent(CoolingStucture cooling, Hysteresis cpuHysteresis, Hysteresis gpuHysteresis, MyComputer data)
        {
            // The GPU reading is used only when SpeedChangeWith is 1 and at least one GPU exists;
            // otherwise the CPU reading is used.
            Hysteresis source = cooling.SpeedChangeWith == 1 && data.GPUs != null && data.GPUs.Length > 0 ? gpuHysteresis : cpuHysteresis;
            // IsHysteresis is static on Hysteresis, so one flag decides between LastValue and
            // Value for both sources.
            double temperature = Hysteresis.IsHysteresis ? source.LastValue : source.Value;
            switch (cooling.Mode)
            {
                case 0: return cooling.ManualSpeed;
                case 1: return Common.CalculateSlopeValue(temperature, ConstStrings.GridSilentSpeedLevels);
                case 2: return Common.CalculateSlopeValue(temperature, ConstStrings.GridPerformanceSpeedLevels);
                // Modes from 3 up pick a custom profile by Mode − 3: Mode 3 uses CustomProfile[0].
                // Example: a curve with 50 at 40 °C and 60 at 45 °C gives 54 % at 42 °C.
                default: return Common.CalculateSlopeValue(temperature, cooling.CustomProfile[cooling.Mode - 3].SpeedTempCurve);
            }
        }

        /// <summary>
        /// 0x44 channel 0xC0 0x00 0x00 volts centivolts: 0 % stops the fan, 1-100 % give 4-12 V.
        /// </summary>
        private void SetChannelVoltage(int whichGrid, byte channel, int percent)
        {
            // Example: 40 % gives 4 + 8·0.4 = 7.2 V. Values above 100 % are capped at 12 V, and 0
            // % or less gives 0 V.
            double volts = percent <= 0 ? 0 : 4 + 8 * Math.Min(percent, 100) / 100.0;
            int centiVolts = (int)Math.Round(volts * 100);
            // 7.2 V is 720 centivolts, sent as the bytes 7 and 20.
            byte[] writeToDevicePackage = new byte[] { 0x44, channel, 0xC0, 0x00, 0x00, (byte)(centiVolts / 100), (byte)(centiVolts % 100) };
            MySerialPortProcess.ReadWriteCommand(writeToDevicePackage, _allGrids[whichGrid], _writeReply);
        }
    }
}
