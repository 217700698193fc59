/*
 * Finds the USB coolers of one vendor and product id, sizes the detector's cooler entries and the
 * saved tuning and notification lists to their count, then writes lighting and fan-duty reports to
 * each device and reads back its status report. DetectDevice must run first, because it sizes the
 * per-device caches _lastLighting and _lastFanPercent. The other methods index those caches by
 * device number, along with HidHelper._deviceDriver and the detector's KrakenCooler array.
 * SetLightingToDevice and SetFanToDevice write only when their computed value differs from the
 * cached one. GetKrakenData fills the WaterTemperature that SetFanToDevice falls back on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using Newtonsoft.Json;

namespace CAMV2.Hardware.Detect.GarvanorComponents
{
    /// <summary>
    /// First-generation Kraken coolers (Asetek USB, vendor 0x2433 product 0xB200): logo colours,
    /// fan duty from a temperature curve, and the status (fan and pump rpm, liquid temperature).
    /// </summary>
    public class KrakenControl
    {
        /// <summary>
        /// Holds the opened device drivers; its _deviceCount bounds each of the three device loops
        /// here.
        /// </summary>
        public HidConnentHelper HidHelper;
        HardwareDetector.Computer _detector;
        /// <summary>
        /// Per device: the serialized mode plus on/off flag last sent; empty until DetectDevice
        /// sizes it.
        /// </summary>
        string[] _lastLighting = new string[0];
        /// <summary>
        /// Per device: the last duty written successfully; DetectDevice fills it with -1 so that a
        /// first duty of 0 still differs and is written.
        /// </summary>
        int[] _lastFanPercent = new int[0];

        public KrakenControl(HardwareDetector.Computer hd)
        {
            _detector = hd;
            HidHelper = new HidConnentHelper(hd);
        }

        public void DetectDevice(ref TuningSettingStructure tuningSettings, ref NotificationStructure notification)
        {
            try
            {
                // Reopens the HID streams only when the device set changed; _deviceCount then
                // holds how many streams opened.
                HidHelper.InitialUsbPort(0x2433, 0xB200);
                int count = HidHelper._deviceCount;
                // Returns early when the detector already has one cooler entry per device, so an
                // unchanged count leaves caches and saved settings alone; with no entries and no
                // devices it also returns here.
                if ((_detector._aComputer.KrakenCooler?.Length ?? 0) == count) return;
                _detector.BuildKraken((uint)count);
                _lastLighting = new string[count];
                // The -1 entries make the next SetFanToDevice call write every device.
                _lastFanPercent = Enumerable.Repeat(-1, count).ToArray();
                if (count == 0) return;

                if (tuningSettings == null) tuningSettings = new TuningSettingStructure();
                if (tuningSettings.KrakenSettingsList == null) tuningSettings.KrakenSettingsList = new List<KrakenSettingStructure>();
                // Adds defaults only for indices past the saved list, keeping known devices'
                // settings; e.g. 1 saved and 3 found adds entries 1 and 2.
                while (tuningSettings.KrakenSettingsList.Count < count)
                {
                    KrakenSettingStructure krakenSetting = new KrakenSettingStructure();
                    krakenSetting.InitialKrakenSettings(new DateTime(), tuningSettings.KrakenSettingsList.Count);
                    tuningSettings.KrakenSettingsList.Add(krakenSetting);
                }
                // Rewritten on every count change that reaches here, even when no entry was added.
                XMLProcessHelper.SaveJsonRecord(tuningSettings, "TuningSettings.json");

                // A null notification or null list is left as is; only a list shorter than the
                // device count is padded and saved.
                if (notification != null && notification.KrakenSetting != null && notification.KrakenSetting.Count < count)
                {
                    while (notification.KrakenSetting.Count < count)
                        notification.KrakenSetting.Add(new KrakenNotificationStructure { NameAndPort = "Kraken", FanRpmLowerLimit = 400, PumpRpmLowerLimit = 400, WaterTempNotify = true, WaterTempUpperLimit = 60 });
                    XMLProcessHelper.SaveJsonRecord(notification, "Notification.xml");
                }
                GlobalMessageQueue.PostMessage("Detect Kraken Counts: " + count, MessageType.Normal, 5);
            }
            catch (Exception ex)
            {
                // Any failure in detection or saving is posted with its stack trace, and the
                // method returns normally.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// 0x10, colour 1, colour 2, alert colour, alert temperature, interval 1, interval 2,
        /// not blinking, fading, blinking, enable (0 when the LED is switched off), 0x00, 0x01: sent when the lighting setting changed.
        /// </summary>
        public void SetLightingToDevice(TuningSettingStructure tuningSettings)
        {
            try
            {
                // Stops at the smaller of the opened device count and the settings count, and runs
                // no pass when the settings or their list is null.
                for (int i = 0; i < HidHelper._deviceCount && tuningSettings?.KrakenSettingsList != null && i < tuningSettings.KrakenSettingsList.Count; i++)
                {
                    PresetChannelInfo mode = tuningSettings.KrakenSettingsList[i].LightingPage.PresetTab.CurrentSelectMode;
                    // IsLedOnOff 0 means on; any other value sends the enable byte as 0.
                    bool enable = tuningSettings.KrakenSettingsList[i].LightingPage.Channels.LogoLed.IsLedOnOff == 0; // 1: switched off on the lighting page
                    // The change key joins the mode's JSON and the on/off flag, so toggling the
                    // LED resends even with an unchanged mode.
                    string json = JsonConvert.SerializeObject(mode) + enable;
                    if (json == _lastLighting[i]) continue;
                    // Stored before the write, so a failed write is not retried until the setting
                    // changes again.
                    _lastLighting[i] = json;

                    // ProfileIndex must lie inside ProfileInfoList and the profile needs a colour;
                    // otherwise the exception ends the loop in the catch and later devices get
                    // nothing.
                    PresetSettings setting = mode.ProfileInfoList[mode.ProfileIndex];
                    ColorRGB first = setting.ColorThList[0];
                    // A one-colour profile repeats its colour in the second slot.
                    ColorRGB second = setting.ColorThList.Count > 1 ? setting.ColorThList[1] : first;
                    // Speed 0 is raised to 1; e.g. Speed 3 sends 3 in both interval bytes.
                    byte interval = (byte)Math.Max(1, (int)setting.Speed);
                    // Names compare exactly; any name other than these two sends not-blinking 1,
                    // fading 0, blinking 0.
                    bool fading = mode.Name == "FADING", blinking = mode.Name == "BREATHING";
                    byte[] package = new byte[]
                    {
                        0x10, first.R, first.G, first.B, second.R, second.G, second.B, 0xFF, 0x00, 0x00, 0x3C,
                        interval, interval, (byte)(blinking ? 0 : 1), (byte)(fading ? 1 : 0), (byte)(blinking ? 1 : 0), (byte)(enable ? 1 : 0), 0x00, 0x01
                    };
                    // Device i gets setting i, so both lists must describe the same cooler at each
                    // index.
                    HidHelper._deviceDriver[i].Write(package);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Fan duty (0x12, percent) from the cooling setting: manual, silent, performance or a custom curve
        /// over the CPU, GPU or liquid temperature.
        /// </summary>
        public void SetFanToDevice(TuningSettingStructure tuningSettings, Hysteresis cpuHysteresis, Hysteresis gpuHysteresis)
        {
            try
            {
                for (int i = 0; i < HidHelper._deviceCount && tuningSettings?.KrakenSettingsList != null && i < tuningSettings.KrakenSettingsList.Count; i++)
                {
                    // Only the first cooling page entry is used.
                    CoolingStucture cooling = tuningSettings.KrakenSettingsList[i].CoolingPage[0];
                    // DetectDevice built this array with one entry per device.
                    Kraken cooler = _detector._aComputer.KrakenCooler[i];
                    double temperature = cooler.WaterTemperature;
                    // SpeedChangeWith 0 follows the CPU, 1 the GPU; any other value keeps the
                    // liquid temperature from the last GetKrakenData.
                    Hysteresis source = cooling.SpeedChangeWith == 0 ? cpuHysteresis : cooling.SpeedChangeWith == 1 ? gpuHysteresis : null;
                    // IsHysteresis is a static switch: when set, the source's LastValue is used,
                    // otherwise its Value.
                    if (source != null) temperature = Hysteresis.IsHysteresis ? source.LastValue : source.Value;

                    int percent;
                    // Mode 0 is the manual speed, 1 and 2 the built-in level tables, 3 and up
                    // custom profile Mode - 3; e.g. Mode 4 reads CustomProfile[1].
                    if (cooling.Mode == 0) percent = cooling.ManualSpeed;
                    else if (cooling.Mode == 1) percent = Common.CalculateSlopeValue(temperature, ConstStrings.KrakenSilentSpeedLevels);
                    else if (cooling.Mode == 2) percent = Common.CalculateSlopeValue(temperature, ConstStrings.KrakenPerformanceSpeedLevels);
                    else percent = Common.CalculateSlopeValue(temperature, cooling.CustomProfile[cooling.Mode - 3].SpeedTempCurve);

                    // The target is recorded on the cooler each pass, even when nothing is
                    // written.
                    cooler.SetSpeedPercent = percent;
                    if (percent == _lastFanPercent[i]) continue;
                    // The cast sends only the low byte of percent; the cache changes only after a
                    // successful write, so a failed write is retried on the next call.
                    if (HidHelper._deviceDriver[i].Write(new byte[] { 0x12, (byte)percent })) _lastFanPercent[i] = percent;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// The status the cooler reports after each command: fan rpm (bytes 0-1), pump rpm (8-9), liquid temperature (10, tenths in 14).
        /// </summary>
        public void GetKrakenData()
        {
            try
            {
                for (int i = 0; i < HidHelper._deviceCount; i++)
                {
                    // Null means a timeout or a driver that closed itself; short reports are
                    // skipped and keep the previous values.
                    byte[] status = HidHelper._deviceDriver[i].Read();
                    if (status == null || status.Length < 15) continue;
                    Kraken cooler = _detector._aComputer.KrakenCooler[i];
                    // Rpm values are big-endian 16-bit; e.g. bytes 0x03, 0xE8 give 1000.
                    cooler.FanSpeed = status[0] << 8 | status[1];
                    cooler.PumpSpeed = status[8] << 8 | status[9];
                    // Whole degrees plus tenths; e.g. 30 and 5 give 30.5.
                    cooler.WaterTemperature = status[10] + status[14] / 10.0;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
    }
}
