/*
 * Drives one or more USB HID liquid coolers through HidConnentHelper. DetectDevice opens the port,
 * reconciles the saved tuning and notification records with the connected device count, pushes
 * each device's lighting, and registers fan, pump and liquid-temperature alerts the first time a
 * device is seen. Lighting goes out as 65-byte packets, either once for a preset or repeatedly
 * from background loops for smart and audio modes. Those loops stop when per-device flags on
 * HidHelper are cleared, and HidHelper's per-device lock objects keep them from overlapping.
 * SendFanSpeed works out fan and pump duty from temperature and mode and writes only changed
 * values, while the three check methods run as notification callbacks over the detector's live
 * cooler readings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using CAMV2.Hardware.Detect;
using CAMV2.Data;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect.GarvanorComponents;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using DataXMLRecord;
using System.Threading.Tasks;

namespace KrakenX_Backend
{
    /// <summary>
    /// Holds the connection helper, the last sent cooling values and the alert state for every
    /// connected cooler, and is indexed throughout by the device's position in HidHelper's device
    /// list.
    /// </summary>
    public class KrakenX_Control
    {
        /// <summary>
        /// GARVANOR HID連線函式
        /// </summary>
        public HidConnentHelper HidHelper;
        /// <summary>
        /// CPU and GPU temperature sources supplied by UpdateHysteresis; while either is null,
        /// SendFanSpeed falls back to the cooler's own liquid temperature for that source.
        /// </summary>
        private Hysteresis _cpuHysteresis = null;
        private Hysteresis _gpuHysteresis = null;
        /// <summary>
        /// Serializes SendFanSpeed so the temperature read, the speed calculation and the
        /// comparison with the previous speed happen as one step per call.
        /// </summary>
        private readonly object _lockCooling = new object();
        /// <summary>
        /// Last fan and pump duty written per cooler, used to skip writes when nothing changed;
        /// allocated lazily in SendFanSpeed, sized to the cooler array.
        /// </summary>
        private int[] _preFanSpeed;
        private int[] _prePumpSpeed;
        /// <summary>
        /// Passed by ref to HidHelper.SetDeviceNumber during detection, which may update it.
        /// </summary>
        public int NewDeviceNumber = 0;
        /// <summary>
        /// Notification settings filtered to entries whose NameAndPort is "KrakenX", indexed in the
        /// same order as the detector's cooler array by the check methods.
        /// </summary>
        public List<KrakenXNotificationStructure> KrakenNotifySettingList;
        private readonly LightingCommonBackend colorCalculate = new LightingCommonBackend();
        private NotificationXMLRecord _notification = new NotificationXMLRecord();
        /// <summary>
        /// Warm-up counters for FanCheck and PumpCheck: they rise to 7 and stop there, and alerts
        /// are only evaluated once a counter exceeds 4.
        /// </summary>
        private int FanCheckCounter = 0;
        private int PumpCheckCounter = 0;
        private CAMV2.Hardware.Detect.HardwareDetector.Computer _detector = null;
        /// <summary>
        /// Ensures AddKrakenNotification runs only on the first detection that finds at least one
        /// device.
        /// </summary>
        private bool _isNotificationFirstRun = true;
        /// <summary>
        /// Single volume and bass detectors shared by every device's audio loop, since they are
        /// fields rather than per-loop objects.
        /// </summary>
        private NewVolumeDetector volumeDetector = new NewVolumeDetector();
        private CAMV2.Hardware.Detect.AudioBassDetect.BassDetector bassDetector = new CAMV2.Hardware.Detect.AudioBassDetect.BassDetector();

        /// <summary>
        /// The same hardware detector feeds both the notification checks (through _detector) and
        /// the HID helper, which exposes it again as HidHelper._detector.
        /// </summary>
        public KrakenX_Control(CAMV2.Hardware.Detect.HardwareDetector.Computer hd)
        {
            _detector = hd;
            HidHelper = new HidConnentHelper(hd);
        }

        /// <summary>
        /// Both parameters are ref because tuningSettings may be replaced by a new instance and
        /// both records are changed in place. Every exception is caught and its stack trace posted,
        /// so a failed detection returns quietly with the settings partly updated.
        /// </summary>
        public void DetectDevice(ref TuningSettingStructure tuningSettings, ref NotificationStructure notification)
        {
            try
            {
                // Taken before the port opens so the alert checks have a list even if no device is
                // found.
                KrakenNotifySettingList = notification.KrakenXSetting.Where(x => x.NameAndPort == "KrakenX").ToList();

                // The two numbers are passed unchanged to the helper, which picks the HID device
                // to open from them.
                HidHelper.InitialUsbPort(7793, 5902);
                HidHelper.SetDeviceNumber(ref NewDeviceNumber);
                
                // Nothing below runs unless the helper reports an open port, so with no device
                // neither settings file is touched.
                if (HidHelper._isUsbOpened)
                {
                    #region Check KrakenXSettings's data
                    // The else-if chain means the pump minimum below is only enforced when a
                    // non-empty list was already loaded; a fresh or missing list is filled by
                    // CheckKrakeXCounts instead.
                    if (tuningSettings == null)
                    {
                        tuningSettings = new TuningSettingStructure();
                        tuningSettings.KrakenXSettingsList = new List<KrakenXSettingStructure>();
                    }
                    else if (tuningSettings.KrakenXSettingsList == null)
                    {
                        tuningSettings.KrakenXSettingsList = new List<KrakenXSettingStructure>();
                    }
                    else if (tuningSettings.KrakenXSettingsList != null && tuningSettings.KrakenXSettingsList.Count > 0)
                    {
                        for (int i = 0; i < tuningSettings.KrakenXSettingsList.Count; i++)
                        {
                            // CoolingPage[1] is the pump page (SendFanSpeed writes PumpSpeed from
                            // it), so a saved manual pump speed of 40 is raised to 60 here.
                            if (tuningSettings.KrakenXSettingsList[i].CoolingPage[1].ManualSpeed < 60)
                            {
                                tuningSettings.KrakenXSettingsList[i].CoolingPage[1].ManualSpeed = 60;
                                XMLProcessHelper.SaveJsonRecord<NotificationStructure>(notification, "Notification.xml");
                                
                            }
                        }
                    }
                    #endregion


                    #region Check TuningSettings.xml's KrakenCount
                    // Must run before the send loop, which indexes KrakenXSettingsList by device
                    // position and needs one entry per device.
                    CheckKrakeXCounts(ref tuningSettings);
                    
                    #endregion

                    #region Send Setting Of All KrakenX
                    // Each call clears that device's loop flags and may start a background smart
                    // or audio loop, so a device's old lighting loop is replaced rather than
                    // duplicated.
                    for (int count = 0; count < HidHelper._deviceCount; count++)
                    {
                        SendLightingSettingToDriver(tuningSettings.KrakenXSettingsList, count);
                        GlobalMessageQueue.PostMessage("Send krakenX " + (count + 1) + " settings to device", MessageType.Normal, 5);
                    }
                    #endregion

                    /* Create Notification data of new krakenX*/
                    int krakenCountInNotification = notification.KrakenXSetting.Where(x => x.NameAndPort == "KrakenX").Count();

                    // Only adds entries: with more notification entries than devices the while
                    // loop does not run, but the filtered list is still refreshed below.
                    if (krakenCountInNotification != HidHelper._deviceCount)
                    {
                        bool hasNewKraken = false;
                        // Pads with default entries, e.g. 1 saved entry and 3 devices adds 2
                        // entries with 400 RPM fan and pump limits and a 60 degree liquid limit,
                        // fan and pump alerts off.
                        while (krakenCountInNotification < HidHelper._deviceCount)
                        {
                            notification.KrakenXSetting.Add(new KrakenXNotificationStructure
                            {
                                FanNotify = false,
                                FanRpmLowerLimit = 400,
                                NameAndPort = "KrakenX",
                                PumpNotify = false,
                                PumpRpmLowerLimit = 400,
                                WaterTempNotify = true,
                                WaterTempUpperLimit = 60,
                            });

                            krakenCountInNotification++;
                            hasNewKraken = true;
                        }

                        // The record is saved only when something was appended, so an unchanged
                        // count causes no write.
                        if (hasNewKraken) XMLProcessHelper.SaveJsonRecord<NotificationStructure>(notification, "Notification.xml");
                        // Re-filtered after padding so the check methods see one entry per device
                        // in order.
                        KrakenNotifySettingList = notification.KrakenXSetting.Where(x => x.NameAndPort == "KrakenX").ToList();

                    }

                    // Registers the callbacks once per instance; later detections reuse them and
                    // only refresh KrakenNotifySettingList.
                    if (_isNotificationFirstRun && HidHelper._deviceCount > 0)
                    {
                        AddKrakenNotification();
                        _isNotificationFirstRun = false;
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        #region
        /// <summary>
        /// Makes the saved list line up with the connected devices and repairs RPM profiles,
        /// writing TuningSettings.json only when something changed. Example: 2 saved entries and 3
        /// devices discards both and builds 3 defaults; 3 saved and 2 devices keeps only the
        /// entries that match connected device numbers.
        /// </summary>
        private void CheckKrakeXCounts(ref TuningSettingStructure tunningSetting)
        {
            try
            {
                var isWritingXml = false;
                if (tunningSetting.KrakenXSettingsList.Count < HidHelper._deviceCount) //KrakenX數量與tunningSetting的項目數量不相同
                {
                    // Fewer entries than devices rebuilds the whole list rather than appending, so
                    // all existing per-device settings are replaced by defaults.
                    tunningSetting.KrakenXSettingsList.Clear();
                    // new DateTime() is the default DateTime value, and it is used as the
                    // timestamp for every rebuilt entry and for UpdateDate.
                    DateTime nowDateTime = new DateTime();

                    for (int count = 0; count < HidHelper._deviceCount; count++)
                    {
                        KrakenXSettingStructure krakenSetting = new KrakenXSettingStructure();
                        // Each default is tied to the device number at the same position, which
                        // DeleteSurplusKrakenXSettings later matches on.
                        krakenSetting.InitialKrakenXSettings(nowDateTime, HidHelper.AllDeviceNumeber[count]);
                        tunningSetting.KrakenXSettingsList.Add(krakenSetting);
                    }

                    // Index 0 exists here because this branch only runs when the device count is
                    // greater than the list count, which is at least zero.
                    tunningSetting.InitialSyncSettings(nowDateTime, tunningSetting.KrakenXSettingsList[0].LightingPage);
                    tunningSetting.UpdateDate = nowDateTime;
                    isWritingXml = true;
                }
                else if (tunningSetting.KrakenXSettingsList.Count > HidHelper._deviceCount)
                {
                    DeleteSurplusKrakenXSettings(ref tunningSetting);
                    tunningSetting.UpdateDate = DateTime.UtcNow;
                    isWritingXml = true;
                }

                // Runs for every entry after the count reconciliation, whether or not the list was
                // rebuilt.
                for (int i = 0; i < tunningSetting.KrakenXSettingsList.Count; i++)
                {
                    // An RPM profile whose first entry has exactly one color threshold has its
                    // whole ProfileInfoList replaced with the defaults for that device number;
                    // other settings in the entry are kept.
                    if (tunningSetting.KrakenXSettingsList[i].LightingPage.SmartTab.AllSmartMode.RpmMode.ProfileInfoList[0].ColorThList.Count == 1)
                    {
                        KrakenXSettingStructure krakenSetting = new KrakenXSettingStructure();
                        krakenSetting.InitialKrakenXSettings(new DateTime(), tunningSetting.KrakenXSettingsList[i].DeviceNumber);
                        tunningSetting.KrakenXSettingsList[i].LightingPage.SmartTab.AllSmartMode.RpmMode.ProfileInfoList = krakenSetting.LightingPage.SmartTab.AllSmartMode.RpmMode.ProfileInfoList;
                        isWritingXml = true;
                    }
                }

                if (isWritingXml)
                    XMLProcessHelper.SaveJsonRecord<TuningSettingStructure>(tunningSetting, "TuningSettings.json");
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }

        }


        /// <summary>
        /// Rebuilds the list in connected-device order, keeping for each device the first saved
        /// entry with the same DeviceNumber. Example: saved entries for devices [A, B, C] with
        /// devices [C, A] connected becomes [C, A]. A device with no saved entry gets nothing, so
        /// the list can end up shorter than the device count.
        /// </summary>
        public void DeleteSurplusKrakenXSettings(ref TuningSettingStructure tunningSetting)
        {
            try
            {
                List<KrakenXSettingStructure> krakenXSettingList = new List<KrakenXSettingStructure>();
                
                
                for (int i = 0; i < HidHelper._deviceCount; i++)
                {
                    for (int count = 0; count < tunningSetting.KrakenXSettingsList.Count; count++)
                    {
                        if (HidHelper.AllDeviceNumeber[i] == tunningSetting.KrakenXSettingsList[count].DeviceNumber)
                        {
                            krakenXSettingList.Add(tunningSetting.KrakenXSettingsList[count]);
                            break;
                        }
                    }
                }
                // The new list is assigned only at the end, so an exception part way through
                // leaves the original list in place.
                tunningSetting.KrakenXSettingsList = krakenXSettingList;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }



        #endregion

        /// <summary>
        /// Stores references rather than values; SendFanSpeed reads Value or LastValue from them on
        /// each call, so later changes to these objects are seen without calling this again.
        /// </summary>
        public void UpdateHysteresis(Hysteresis CPUHysteresis, Hysteresis GPUHysteresis)
        {            
            _cpuHysteresis = CPUHysteresis;
            _gpuHysteresis = GPUHysteresis;
        }




        #region 輸出風扇控制訊號
        /// <summary>
        /// 輸出krakenX的轉速模式
        /// </summary>
        public void SendFanSettingToDriver(List<KrakenXSettingStructure> KrakenXSettingsList, int whichKraken)
        {
            // Passes straight through to SendFanSpeed with the same list and device index.
            SendFanSpeed(KrakenXSettingsList, whichKraken);
        }

        /// <summary>
        /// 關閉krakenX的轉速控制
        /// </summary>
        public void CloseKrakenXCooling(int whichKraken)
        {
            // Sends a single zero level with isSave set: SendFanControlToDriver builds one packet
            // with byte 2 equal to 128 (1 * 128 + 0 * 64 + 0) and byte 4 equal to 0.
            SendFanControlToDriver(whichKraken, 1, 0, new byte[1], 0);
        }
        #endregion

        #region Lighting Page
        /// <summary>
        /// 輸出krakenX的色彩與轉速控制訊號
        /// </summary>
        public void SendLightingSettingToDriver(List<KrakenXSettingStructure> KrakenXSettingsList, int whichKraken)
        {
            // Clearing the flags first makes any running smart or audio loop for this device exit
            // after its current pass; the lock below then waits until that loop has released it.
            // The per-channel flags are cleared too, but their loops use other locks, so this
            // method does not wait for them.
            HidHelper.IsDetectLoopStart[whichKraken] = false;
            HidHelper.IsDetectSeparatelyLoopStart[whichKraken, 0] = false;
            HidHelper.IsDetectSeparatelyLoopStart[whichKraken, 1] = false;
            // Smart and audio loops started below take this same lock on their own thread, so they
            // only begin once this method has released it.
            lock (HidHelper.LockDetectLoop[whichKraken])
            {
                try
                {
                    var LightingPageSetting = KrakenXSettingsList[whichKraken].LightingPage;
                    int whichChannel = KrakenXSettingsList[whichKraken].WhichChannelSelect;
                    // Channel 0 means one mode for the whole device; the audio tab always forces
                    // that path, whatever channel is selected.
                    if (whichChannel == 0 || KrakenXSettingsList[whichKraken].LightingPage.WhichTabSelect == "AUDIO")
                    {
                        // A tab string matching none of the three cases sends nothing, and any
                        // loop stopped above stays stopped.
                        switch (KrakenXSettingsList[whichKraken].LightingPage.WhichTabSelect)
                        {
                            case "PRESET":
                                PresetChannelInfo presetSelectMode = LightingPageSetting.PresetTab.CurrentSelectMode;
                                var presetProfileIndex = presetSelectMode.ProfileIndex;
                                // Preset mode is a one-shot write; no loop is started and the
                                // cleared flags stay false.
                                SendLedToDriver(whichKraken, presetSelectMode.ProfileInfoList[presetProfileIndex], whichChannel, presetSelectMode.Name, LightingPageSetting.Channels);
                                break;
                            case "SMART":
                                var smartSelectMode = LightingPageSetting.SmartTab.CurrentSelectMode;
                                var smartProfileIndex = smartSelectMode.ProfileIndex;
                                Task.Run(() =>
                                    RunSmartMode(whichKraken, smartSelectMode.ProfileInfoList[smartProfileIndex], whichChannel, smartSelectMode.Name, LightingPageSetting.Channels, false));                              
                                break;
                            case "AUDIO":
                                var audioSelectMode = LightingPageSetting.AudioTab.CurrentSelectMode;
                                // Audio always drives the whole device as channel 0; the lambda
                                // captures the variable after this assignment.
                                whichChannel = 0;
                                var audioProfileIndex = audioSelectMode.ProfileIndex;
                                Task.Run(() =>
                                    RunAudioMode(whichKraken, audioSelectMode.ProfileInfoList[audioProfileIndex], whichChannel, audioSelectMode.Name, LightingPageSetting.Channels));
                                break;
                        }
                    }
                    else
                    {
                        // Logo and ring are sent as channels 1 and 2, each following its own
                        // selected tab.
                        SendSeparatelyChannel(LightingPageSetting.Channels.LogoLed, whichKraken, 1, LightingPageSetting.Channels);
                        SendSeparatelyChannel(LightingPageSetting.Channels.RingLed, whichKraken, 2, LightingPageSetting.Channels);
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                }
            }
        }

        /// <summary>
        /// whichChannel is 1 for the logo or 2 for the ring, and whichChannel - 1 indexes the
        /// per-channel lock and flag arrays. Tabs other than PRESET and SMART send nothing.
        /// </summary>
        private void SendSeparatelyChannel(LightingChannelMode channel , int whichKraken, int whichChannel, LightingAllChannelMode Channels)
        {
            try {
                switch (channel.SelectTab)
                {
                    case "PRESET":
                        SendLedToDriver(whichKraken, channel.ProfileInfoList[channel.ProfileIndex], whichChannel, channel.Name, Channels);
                        break;
                    case "SMART":
                        // This lock is held only while the task is queued; the task itself takes
                        // the same lock in RunSmartMode before it loops, so it waits for any
                        // previous loop on this channel to finish.
                        lock (HidHelper.LockSeparatelyDetectLoop[whichKraken, whichChannel - 1])
                        {
                            Task.Run(() => RunSmartMode(whichKraken, channel.ProfileInfoList[channel.ProfileIndex], whichChannel, channel.Name, Channels, true));
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Loops until the matching flag is cleared elsewhere. Each pass takes about 1.5 seconds
        /// because SendSmartToDriver sleeps in its finally block, so a stop request takes up to one
        /// pass to be seen.
        /// </summary>
        private void RunSmartMode(int whichKraken, PresetSettings lightingSetting, int whichChannel, string mode, LightingAllChannelMode Channels , bool isSeparately)
        {
            try
            {
                if (isSeparately)
                {
                    var whichChannelModified = whichChannel - 1;
                    lock (HidHelper.LockSeparatelyDetectLoop[whichKraken, whichChannelModified])
                    {
                        // Set only after the lock is taken, so the loop keeps running until a
                        // later request clears the flag.
                        HidHelper.IsDetectSeparatelyLoopStart[whichKraken, whichChannelModified] = true;
                        while (HidHelper.IsDetectSeparatelyLoopStart[whichKraken, whichChannelModified])
                        {
                            SendSmartToDriver(whichKraken, whichChannel, mode, Channels, lightingSetting);
                        }
                    }
                }
                else
                {
                    lock (HidHelper.LockDetectLoop[whichKraken])
                    {
                        HidHelper.IsDetectLoopStart[whichKraken] = true;
                        while (HidHelper.IsDetectLoopStart[whichKraken])
                        {
                            SendSmartToDriver(whichKraken, whichChannel, mode, Channels, lightingSetting);
                        }
                    }
                    // The whole-device flag is reset after the loop leaves, and this reset is
                    // skipped if an exception escapes the lock.
                    HidHelper.IsDetectLoopStart[whichKraken] = false;
                }           
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }
            

        }

        /// <summary>
        /// Turns a live reading into colors and sends them once. Example in RPM mode: a value of 50
        /// gives Speed 220 - 100 = 120; with no cooler array the default value of 20 is kept,
        /// giving Speed 180. The finally sleep also paces the loop when the send fails.
        /// </summary>
        private void SendSmartToDriver(int whichKraken, int whichChannel, string mode, LightingAllChannelMode Channels, PresetSettings lightingSetting)
        {
            try
            {
                double addPercentage = 10;
                double value = 20;
                // Every mode other than RPM is sent as "FIXED", so the device shows the computed
                // color without its own animation.
                string newMode = "FIXED";
                if (mode == "RPM")
                {
                    // The RPM reading is taken from the cooler at the same index as the device;
                    // without any cooler entries the value stays at 20.
                    if (HidHelper._detector._aComputer.KrakenX_Cooler != null && HidHelper._detector._aComputer.KrakenX_Cooler.Length > 0)
                        value = colorCalculate.GetRpmToPercentage(HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].FanRPM);
                    newMode = "RPM";

                }
                else
                {
                    // Any other mode name is handed to colorCalculate together with the detector,
                    // which supplies the current reading for that mode.
                    value = colorCalculate.GetSmartCurrentValue(mode, HidHelper._detector);
                }
                PresetSettings newSettings = colorCalculate.GetLayeredColor(lightingSetting.ColorThList, value, 2, addPercentage);
                if (mode == "RPM")
                {
                    // Speed falls as the value rises: 0 gives 220 and 100 gives 20.
                    double pack = 220 - (2 * value);
                    newSettings.Speed = (byte)pack;
                }
                SendLedToDriver(whichKraken, newSettings, whichChannel, newMode, Channels);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            finally
            {
                System.Threading.Thread.Sleep(1500);
            }

        }

        /// <summary>
        /// Runs about every 50 ms until the device's loop flag is cleared, under the device's lock.
        /// A BASS pattern initializes the bass detector on entry, and Stop is called on it whenever
        /// the loop ends normally, whatever the pattern.
        /// </summary>
        private void RunAudioMode(int whichKraken, LightingPatternSettings lightingPatternSettings, int whichChannel, string mode, LightingAllChannelMode Channels)
        {
            try
            {
                lock (HidHelper.LockDetectLoop[whichKraken])
                {
                    HidHelper.IsDetectLoopStart[whichKraken] = true;              
                    if (lightingPatternSettings.PatternMode == "BASS") bassDetector.InitializeBass();
                    while (HidHelper.IsDetectLoopStart[whichKraken] )
                    {
                        // 12.5 stays the band width only for BASS; other patterns divide 100 by
                        // their color count, e.g. 4 colors gives 25.
                        double valueRange = 12.5; // 100 / 8
                        // Fresh settings each pass, so colors from the previous pass never carry
                        // over.
                        PresetSettings ledLayeredSetting = new PresetSettings
                        {
                            ProfileName = "Default",
                            Speed = 2,
                            ColorThList = new List<CAMV2.Hardware.Detect.GarvanorComponentSetting.ColorRGB>()
                        };
                        PresetSettings ringSetting = new PresetSettings
                        {
                            ProfileName = "Default",
                            Speed = 2,
                            ColorThList = new List<CAMV2.Hardware.Detect.GarvanorComponentSetting.ColorRGB>()
                        };

                        // The detectors are shared fields, so one reading feeds whichever device's
                        // loop asks for it.
                        double realTimeValue = colorCalculate.GetAudioSetValue(lightingPatternSettings.PatternMode, volumeDetector, bassDetector);

                        if (lightingPatternSettings.PatternMode != "BASS")
                        {
                            valueRange = 100d / lightingPatternSettings.ColorThList.Count;
                            // A reading of exactly 0 sends black instead of a computed color.
                            if (realTimeValue != 0 && lightingPatternSettings.PatternMode != "BASS")
                                ledLayeredSetting = colorCalculate.GetLayeredColor(lightingPatternSettings.ColorThList, realTimeValue, 0, valueRange);
                            else
                                ledLayeredSetting.ColorThList.Add(new CAMV2.Hardware.Detect.GarvanorComponentSetting.ColorRGB { R = 0, G = 0, B = 0 });

                        }

                        switch (lightingPatternSettings.PatternMode)
                        {
                            case "LEVEL":
                                // Number of ring positions lit fully. Example: reading 60 and band
                                // 25 gives 2, so positions 0 and 1 take colors for 25 and 50,
                                // position 2 takes the live layered color, and positions 3 to 7
                                // stay black.
                                int levelProcess = (int)(realTimeValue / valueRange);
                                // Always builds eight ring entries, one for each cycle-color slot
                                // SendDiferenceChannelToDriver fills.
                                for (int i = 0; i < 8; i++)
                                {
                                    CAMV2.Hardware.Detect.GarvanorComponentSetting.ColorRGB pColor = new CAMV2.Hardware.Detect.GarvanorComponentSetting.ColorRGB
                                    {
                                        R = 0,
                                        G = 0,
                                        B = 0
                                    };

                                    if (i < levelProcess)
                                    {
                                        PresetSettings pHSV = colorCalculate.GetAudioColor(lightingPatternSettings.ColorThList, (i + 1) * valueRange, valueRange);
                                        pColor = pHSV.ColorThList[0];
                                    }
                                    else if (i == levelProcess)
                                    {
                                        pColor = ledLayeredSetting.ColorThList[0];
                                    }
                                    ringSetting.ColorThList.Add(pColor);
                                }
                                // Logo gets the live layered color while the ring shows the level
                                // bar, sent as FIXED.
                                SendDiferenceChannelToDriver(whichKraken, ledLayeredSetting, ringSetting, whichChannel, "FIXED", Channels);
                                break;
                            case "SYNC":
                                SendLedToDriver(whichKraken, ledLayeredSetting, whichChannel, "FIXED", Channels);
                                break;
                            case "BASS":
                                // BASS uses only the first configured color and lets
                                // colorCalculate scale it by the reading.
                                PresetSettings bassColor = colorCalculate.GetBassColor(lightingPatternSettings.ColorThList[0], realTimeValue);
                                SendLedToDriver(whichKraken, bassColor, whichChannel, "FIXED", Channels);
                                break;
                        }
                        System.Threading.Thread.Sleep(50);
                    }
                    bassDetector.Stop();
                   
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }
            // Runs even after an exception, so a failed audio loop leaves the flag clear and a
            // later smart or audio start is not blocked by a stale true.
            HidHelper.IsDetectLoopStart[whichKraken] = false;

        }

        /// <summary>
        /// Writes one 65-byte packet per color in ColorThList, so an empty list sends nothing.
        /// Every packet starts with 0x02 and 0x4C and carries the color both in bytes 5 to 7 and in
        /// all eight cycle-color slots. An unknown mode name maps to mode index 0.
        /// </summary>
        private void SendLedToDriver(int whichKraken, PresetSettings lightingSetting, int channelIndex, string mode, LightingAllChannelMode Channels)
        {
            try
            {
                int modeIndex = 0;

                if (USB_ConstValue.allModeDic.ContainsKey(mode))
                {
                    modeIndex = USB_ConstValue.allModeDic[mode];
                }

                for (int i = 0; i < lightingSetting.ColorThList.Count; i++)
                {
                    byte[] writeToDevicePackage = new byte[65];

                    writeToDevicePackage[0] = 0x02;
                    writeToDevicePackage[1] = 0x4C;

                    // Packs Direction into the high nibble, OptionByte into bit 3 and the channel
                    // into the low bits, e.g. Direction 1, OptionByte 0, channel 2 gives 0x12.
                    writeToDevicePackage[2] = (byte)((byte)lightingSetting.Direction << 4 | ((byte)lightingSetting.OptionByte << 3) | (byte)channelIndex);
                    // With the logo channel and "COVERING MARQUEE" the mode byte is forced to 0;
                    // every other combination uses the looked-up index.
                    writeToDevicePackage[3] = ((channelIndex == 1) && (mode == "COVERING MARQUEE")) ? (byte)0 : (byte)modeIndex;
                    // Packs the color index at bit 5, the group size at bit 3 and the speed in the
                    // low bits, e.g. index 2, group size 0, speed 2 gives 0x42. The final byte
                    // cast keeps only the low eight bits, so only color indexes 0 to 7 are
                    // encoded.
                    writeToDevicePackage[4] = (byte)(((byte)i << 5) | (byte)lightingSetting.LedGroupSize << 3 | (byte)lightingSetting.Speed);
                    // Bytes 5, 6 and 7 hold green, red and blue in that order.
                    writeToDevicePackage[6] = lightingSetting.ColorThList[i].R;
                    writeToDevicePackage[5] = lightingSetting.ColorThList[i].G;
                    writeToDevicePackage[7] = lightingSetting.ColorThList[i].B;

                    // Relies on each of the three index tables having at least eight entries.
                    for (int j = 0; j < 8; j++)
                    {
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_R[j]] = lightingSetting.ColorThList[i].R;
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_G[j]] = lightingSetting.ColorThList[i].G;
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_B[j]] = lightingSetting.ColorThList[i].B;
                    }

                    // May zero color bytes, rewrite byte 2 or the mode byte, send an extra packet,
                    // or replace the whole array, depending on the two channels' IsLedOnOff flags;
                    // hence the ref.
                    CheckIsLedOnOff(whichKraken, channelIndex, Channels, ref writeToDevicePackage, (byte)modeIndex, (byte)lightingSetting.Direction, (byte)lightingSetting.OptionByte);

                    HidHelper._deviceDriver[whichKraken].Write(writeToDevicePackage);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }

            

        }

        /// <summary>
        /// Adjusts an outgoing packet by the logo and ring IsLedOnOff pair. When both are 0 the
        /// packet is unchanged. For mode indexes 1, 2 and 9 it also writes its own packet
        /// immediately, before the caller's write.
        /// </summary>
        private void CheckIsLedOnOff(int whichKraken,int iWhichChannel, LightingAllChannelMode Channels, ref byte[] writeToDevicePackage, byte modeIndex, byte direction, byte optionByte)
        {
            try
            {
                // Ring flag 1 with logo flag 0 zeroes every cycle-color slot and keeps the logo
                // bytes.
                if (Channels.LogoLed.IsLedOnOff == 0 && Channels.RingLed.IsLedOnOff == 1)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_R[j]] = 0;
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_G[j]] = 0;
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_B[j]] = 0;

                    }

                    // For these three modes the packet is re-addressed to channel 1 and a blank
                    // packet with byte 2 equal to 2 is written first; if the caller was sending
                    // the ring channel, the caller then writes that blank packet instead of its
                    // own.
                    if (modeIndex == 1 || modeIndex == 2 || modeIndex == 9)
                    {
                        writeToDevicePackage[2] = (byte)((byte)direction << 4 | ((byte)optionByte << 3) | 0x1);
                        byte[] package = new byte[65];
                        package[0] = 0x02;
                        package[1] = 0x4C;
                        package[2] = 2;
                        HidHelper._deviceDriver[whichKraken].Write(package);

                        if (iWhichChannel == 2)
                            writeToDevicePackage = package;
                    }
                }
                else if (Channels.LogoLed.IsLedOnOff == 1 && Channels.RingLed.IsLedOnOff == 0)
                {
                    writeToDevicePackage[6] = 0;
                    writeToDevicePackage[5] = 0;
                    writeToDevicePackage[7] = 0;

                    // Mirror of the case above: re-addressed to channel 2, a blank packet with
                    // byte 2 equal to 1 is written first, and a logo-channel caller sends that
                    // blank packet instead.
                    if (modeIndex == 1 || modeIndex == 2 || modeIndex == 9)
                    {
                        writeToDevicePackage[2] = (byte)((byte)direction << 4 | ((byte)optionByte << 3) | 0x2);
                        byte[] package = new byte[65];
                        package[0] = 0x02;
                        package[1] = 0x4C;
                        package[2] = 1;
                        HidHelper._deviceDriver[whichKraken].Write(package);
                        if (iWhichChannel == 1)
                            writeToDevicePackage = package;
                    }
                }
                else if (Channels.LogoLed.IsLedOnOff == 1 && Channels.RingLed.IsLedOnOff == 1)
                {
                    writeToDevicePackage[6] = 0;
                    writeToDevicePackage[5] = 0;
                    writeToDevicePackage[7] = 0;

                    for (int j = 0; j < 8; j++)
                    {
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_R[j]] = 0;
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_G[j]] = 0;
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_B[j]] = 0;

                    }
                    if (modeIndex == 1 || modeIndex == 2 || modeIndex == 9)
                    {
                        writeToDevicePackage[2] = (byte)((byte)direction << 4 | ((byte)optionByte << 3));
                        writeToDevicePackage[3] = 0;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }

        }

        /// <summary>
        /// Same packet layout as SendLedToDriver, but the logo bytes come from logoSetting and each
        /// ring slot takes its own entry from ringSetting by position, so one packet can carry a
        /// per-slot ring pattern. One packet is written per logo color.
        /// </summary>
        private void SendDiferenceChannelToDriver(int whichKraken, PresetSettings logoSetting, PresetSettings ringSetting, int channelIndex, 
            string mode, LightingAllChannelMode Channels)
        {
            try
            {
                int modeIndex = 0;

                if (USB_ConstValue.allModeDic.ContainsKey(mode))
                {
                    modeIndex = USB_ConstValue.allModeDic[mode];
                }

                for (int i = 0; i < logoSetting.ColorThList.Count; i++)
                {
                    byte[] writeToDevicePackage = new byte[65];

                    writeToDevicePackage[0] = 0x02;
                    writeToDevicePackage[1] = 0x4C;

                    writeToDevicePackage[2] = (byte)((byte)logoSetting.Direction << 4 | ((byte)logoSetting.OptionByte << 3) | (byte)channelIndex);
                    // Unlike SendLedToDriver there is no special mode-byte case for the logo
                    // channel.
                    writeToDevicePackage[3] = (byte)modeIndex;
                    writeToDevicePackage[4] = (byte)(((byte)i << 5) | (byte)logoSetting.LedGroupSize << 3 | (byte)logoSetting.Speed);
                    writeToDevicePackage[6] = logoSetting.ColorThList[i].R;
                    writeToDevicePackage[5] = logoSetting.ColorThList[i].G;
                    writeToDevicePackage[7] = logoSetting.ColorThList[i].B;

                    // Fills as many slots as ringSetting has entries; the level meter always
                    // supplies eight.
                    for (int j = 0; j < ringSetting.ColorThList.Count; j++)
                    {
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_R[j]] = ringSetting.ColorThList[j].R;
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_G[j]] = ringSetting.ColorThList[j].G;
                        writeToDevicePackage[USB_ConstValue.Write_KrakenXSettings_CycleColor_B[j]] = ringSetting.ColorThList[j].B;
                    }

                    // Direction and option are passed as 0 here, so if CheckIsLedOnOff rewrites
                    // byte 2 those fields end up 0.
                    CheckIsLedOnOff(whichKraken, channelIndex, Channels, ref writeToDevicePackage, (byte)modeIndex, 0, 0);
                    HidHelper._deviceDriver[whichKraken].Write(writeToDevicePackage);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }

        }
        #endregion



        /// <summary>
        /// Picks a temperature source and mode per cooler, stores the resulting fan and pump duty
        /// on the detector's cooler object, and writes to the device only when a value differs from
        /// the last one recorded. The recorded values start at 0, so the first call writes any
        /// non-zero duty.
        /// </summary>
        public void SendFanSpeed(List<KrakenXSettingStructure> KrakenXSettingsList, int whichKraken)
        {            
            // Allocated outside _lockCooling and only while either array is still null; later
            // changes in cooler count do not resize them.
            if (HidHelper._detector._aComputer.KrakenX_Cooler != null && HidHelper._detector._aComputer.KrakenX_Cooler.Length > 0 && (_preFanSpeed == null || _prePumpSpeed == null))
            {
                _preFanSpeed = new int[HidHelper._detector._aComputer.KrakenX_Cooler.Length];
                _prePumpSpeed = new int[HidHelper._detector._aComputer.KrakenX_Cooler.Length];
            }

            double fanChangeTempVal, pumpChangeTempVal;
            lock (_lockCooling)
            {
                try
                {
                    // Both fan and pump start from the cooler's liquid temperature; the branches
                    // below only replace it when a CPU or GPU source is selected and available.
                    fanChangeTempVal = HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].LiquidTemperature;
                    pumpChangeTempVal = HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].LiquidTemperature;
                    if (KrakenXSettingsList != null && KrakenXSettingsList.Count > 0)
                    {
                        // SpeedChangeWith 0 selects CPU and 1 selects GPU; the GPU source also
                        // needs the detector to report at least one GPU. The static
                        // Hysteresis.IsHysteresis chooses between the held LastValue and the live
                        // Value.
                        if (KrakenXSettingsList[whichKraken].CoolingPage[0].SpeedChangeWith == 0 && _cpuHysteresis != null)
                        {
                            fanChangeTempVal = Hysteresis.IsHysteresis ? _cpuHysteresis.LastValue : _cpuHysteresis.Value;
                        }
                        else if (KrakenXSettingsList[whichKraken].CoolingPage[0].SpeedChangeWith == 1)
                        {
                            if (HidHelper._detector._aComputer.GPUs != null && HidHelper._detector._aComputer.GPUs.Length > 0 && _gpuHysteresis != null)
                            {
                                fanChangeTempVal = Hysteresis.IsHysteresis ? _gpuHysteresis.LastValue : _gpuHysteresis.Value;
                            }
                        }

                        if (KrakenXSettingsList[whichKraken].CoolingPage[1].SpeedChangeWith == 0 && _cpuHysteresis != null)
                        {
                            pumpChangeTempVal = Hysteresis.IsHysteresis ? _cpuHysteresis.LastValue : _cpuHysteresis.Value;
                        }
                        else if (KrakenXSettingsList[whichKraken].CoolingPage[1].SpeedChangeWith == 1)
                        {
                            if (HidHelper._detector._aComputer.GPUs != null && HidHelper._detector._aComputer.GPUs.Length > 0 && _gpuHysteresis != null)
                            {
                                pumpChangeTempVal = Hysteresis.IsHysteresis ? _gpuHysteresis.LastValue : _gpuHysteresis.Value;
                            }
                        }

                        // CoolingPage[0] drives the fan: mode 0 is the manual speed, 1 and 2
                        // follow the fixed silent and performance curves, and 3 or higher indexes
                        // CustomProfile by Mode - 3, so mode 3 uses CustomProfile[0].
                        if (KrakenXSettingsList[whichKraken].CoolingPage[0].Mode == 0)
                            HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].FanSpeed = KrakenXSettingsList[whichKraken].CoolingPage[0].ManualSpeed;
                        else if (KrakenXSettingsList[whichKraken].CoolingPage[0].Mode == 1)
                            HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].FanSpeed = Common.CalculateSlopeValue(fanChangeTempVal, ConstStrings.KrakenXFanSilentSpeedLevels);
                        else if (KrakenXSettingsList[whichKraken].CoolingPage[0].Mode == 2)
                            HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].FanSpeed = Common.CalculateSlopeValue(fanChangeTempVal, ConstStrings.KrakenXFanPerformanceSpeedLevels);
                        else
                            HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].FanSpeed = Common.CalculateSlopeValue(fanChangeTempVal, KrakenXSettingsList[whichKraken].CoolingPage[0].CustomProfile[KrakenXSettingsList[whichKraken].CoolingPage[0].Mode - 3].SpeedTempCurve);

                        // CoolingPage[1] drives the pump with the same mode numbering and its own
                        // pump curves.
                        if (KrakenXSettingsList[whichKraken].CoolingPage[1].Mode == 0)
                            HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].PumpSpeed = KrakenXSettingsList[whichKraken].CoolingPage[1].ManualSpeed;

                        else if (KrakenXSettingsList[whichKraken].CoolingPage[1].Mode == 1)
                            HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].PumpSpeed = Common.CalculateSlopeValue(pumpChangeTempVal, ConstStrings.KrakenXPumpSilentSpeedLevels);
                        else if (KrakenXSettingsList[whichKraken].CoolingPage[1].Mode == 2)
                            HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].PumpSpeed = Common.CalculateSlopeValue(pumpChangeTempVal, ConstStrings.KrakenXPumpPerformanceSpeedLevels);
                        else
                            HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].PumpSpeed = Common.CalculateSlopeValue(pumpChangeTempVal, KrakenXSettingsList[whichKraken].CoolingPage[1].CustomProfile[KrakenXSettingsList[whichKraken].CoolingPage[1].Mode - 3].SpeedTempCurve);

                        // Fan and pump are sent separately with fanOrpump 0 and 1; each duty is
                        // cast to byte, so values above 255 wrap.
                        if (_preFanSpeed[whichKraken] != HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].FanSpeed)
                            SendFanControlToDriver(whichKraken, 0, 0, new byte[] { (byte)HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].FanSpeed }, 0);
                        if (_prePumpSpeed[whichKraken] != HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].PumpSpeed)
                            SendFanControlToDriver(whichKraken, 0, 1, new byte[] { (byte)HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].PumpSpeed }, 0);

                        // Recorded even when no write happened, so equal values on the next call
                        // are skipped again.
                        _prePumpSpeed[whichKraken] = HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].PumpSpeed;
                        _preFanSpeed[whichKraken] = HidHelper._detector._aComputer.KrakenX_Cooler[whichKraken].FanSpeed;
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                }
            }
            
        }

        //Fan Arguments
        public void SendFanControlToDriver(int whichKraken,int isSave, int fanOrpump, byte[] pumpLevel, int interval)
        {
            try
            {
                for (int i = 0; i < pumpLevel.Length; i++)
                {
                    byte[] writeToDevicePackage = new byte[65];

                    writeToDevicePackage[0] = 0x02;
                    writeToDevicePackage[1] = 0x4D;
                    writeToDevicePackage[2] = (byte)((isSave * 128) + (fanOrpump * 64) + i);
                    writeToDevicePackage[3] = (byte)(i * interval);
                    writeToDevicePackage[4] = pumpLevel[i];

                    HidHelper._deviceDriver[whichKraken].Write(writeToDevicePackage);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }

        }

        #region Notification
        /// <summary>
        /// Callback for the Fan alert; other keys are ignored. Once warmed up, each cooler's
        /// settings entry refreshes the Fan limit through UpdateAlertLimit, a notification is
        /// raised only when FanNotify is set, and the cooler's in-limit state is stored for the
        /// next call.
        /// </summary>
        private void FanCheck(KeyValuePair<AlertType, AlertLimit> _storeItem)
        {
            try
            {
                if (_storeItem.Key == AlertType.Fan)
                {
                    string _coolerName = null;
                    // Stops counting at 7 so the counter cannot overflow; the check begins on the
                    // fifth call after AddKrakenNotification reset it.
                    if (FanCheckCounter < 7) FanCheckCounter++;
                    if (FanCheckCounter > 4)  // To avoid showing up the message at the very beginning
                    {
                        // Created once, sized to the cooler count and set to all true, so the
                        // first evaluated reading is compared against an in-limit previous state.
                        if (_storeItem.Value.IfPreviStatusInLimitArray == null)
                        {
                            _storeItem.Value.IfPreviStatusInLimitArray = new bool[_detector._aComputer.KrakenX_Cooler.Length];
                            _notification.SetBoolArrayTrue(_storeItem.Value.IfPreviStatusInLimitArray);
                        }


                        int whichIsTrue = 0;
                        foreach (KrakenX cooler in _detector._aComputer.KrakenX_Cooler)
                        {
                            #region

                            // The settings index only advances after a cooler is checked, so once
                            // it reaches the list's length every remaining cooler is skipped.
                            if (KrakenNotifySettingList == null || KrakenNotifySettingList.Count <= whichIsTrue || KrakenNotifySettingList[whichIsTrue].NameAndPort != "KrakenX") continue;

                            _notification.UpdateAlertLimit(AlertType.Fan,
                                 new AlertLimit
                                 {
                                     UpperAlertValue = 100000,
                                     LowerAlertValue = KrakenNotifySettingList[whichIsTrue].FanRpmLowerLimit,
                                     IfPreviStatusInLimit = true
                                 });

                            _coolerName = cooler.Name;

                            if (KrakenNotifySettingList[whichIsTrue].FanNotify)
                            {
                                _notification.Notifications(this, new AlertChangeArgs
                                {
                                    Type = AlertType.Fan,
                                    Name = _coolerName,
                                    Value = cooler.FanRPM,
                                    Limit = new AlertLimit
                                    {
                                        UpperAlertValue = _storeItem.Value.UpperAlertValue,
                                        LowerAlertValue = _storeItem.Value.LowerAlertValue,
                                        IfPreviStatusInLimit = _storeItem.Value.IfPreviStatusInLimitArray[whichIsTrue]
                                    }
                                });
                            }


                            // Example: with a lower limit of 400, a reading of 350 stores false
                            // and 450 stores true; a reading equal to the limit counts as out of
                            // limit.
                            if (cooler.FanRPM > _storeItem.Value.LowerAlertValue)
                                _storeItem.Value.IfPreviStatusInLimitArray[whichIsTrue] = true;
                            else
                                _storeItem.Value.IfPreviStatusInLimitArray[whichIsTrue] = false;

                            whichIsTrue++;

                            #endregion                          
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Same flow as FanCheck with the Pump key, PumpNotify, PumpRpmLowerLimit and the cooler's
        /// pump RPM, using its own warm-up counter.
        /// </summary>
        private void PumpCheck(KeyValuePair<AlertType, AlertLimit> _storeItem)
        {
            try {
                if (_storeItem.Key == AlertType.Pump)
                {
                    string _coolerName = null;
                    if (PumpCheckCounter < 7) PumpCheckCounter++;
                    if (PumpCheckCounter > 4)  // To avoid showing up the message at the very beginning
                    {
                        if (_storeItem.Value.IfPreviStatusInLimitArray == null)
                        {
                            _storeItem.Value.IfPreviStatusInLimitArray = new bool[_detector._aComputer.KrakenX_Cooler.Length];
                            _notification.SetBoolArrayTrue(_storeItem.Value.IfPreviStatusInLimitArray);
                        }


                        int whichIsTrue = 0;
                        foreach (KrakenX cooler in _detector._aComputer.KrakenX_Cooler)
                        {
                            #region

                            if (KrakenNotifySettingList == null || KrakenNotifySettingList.Count <= whichIsTrue || KrakenNotifySettingList[whichIsTrue].NameAndPort != "KrakenX") continue;
                            
                            _notification.UpdateAlertLimit(AlertType.Pump,
                                    new AlertLimit
                                    {
                                        UpperAlertValue = 100000,
                                        LowerAlertValue = KrakenNotifySettingList[whichIsTrue].PumpRpmLowerLimit,
                                        IfPreviStatusInLimit = true
                                    });                          

                            _coolerName = cooler.Name;

                            if (KrakenNotifySettingList[whichIsTrue].PumpNotify)
                            {
                                _notification.Notifications(this, new AlertChangeArgs
                                {
                                    Type = AlertType.Pump,
                                    Name = _coolerName,
                                    Value = cooler.PumpRPM,
                                    Limit = new AlertLimit
                                    {
                                        UpperAlertValue = _storeItem.Value.UpperAlertValue,
                                        LowerAlertValue = _storeItem.Value.LowerAlertValue,
                                        IfPreviStatusInLimit = _storeItem.Value.IfPreviStatusInLimitArray[whichIsTrue]
                                    }
                                });
                            }

                            // A pump reading equal to the lower limit is stored as out of limit,
                            // as in FanCheck.
                            if (cooler.PumpRPM > _storeItem.Value.LowerAlertValue)
                                _storeItem.Value.IfPreviStatusInLimitArray[whichIsTrue] = true;
                            else
                                _storeItem.Value.IfPreviStatusInLimitArray[whichIsTrue] = false;

                            whichIsTrue++;
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Same per-cooler flow for the Water key, with no warm-up counter, so it is evaluated on
        /// every call. The limit is an upper bound on liquid temperature taken from each entry's
        /// WaterTempUpperLimit.
        /// </summary>
        private void WaterTempCheck(KeyValuePair<AlertType, AlertLimit> _storeItem)
        {
            try
            {
                if (_storeItem.Key == AlertType.Water)
                {
                    if (_storeItem.Value.IfPreviStatusInLimitArray == null)
                    {
                        _storeItem.Value.IfPreviStatusInLimitArray = new bool[_detector._aComputer.KrakenX_Cooler.Length];
                        _notification.SetBoolArrayTrue(_storeItem.Value.IfPreviStatusInLimitArray);
                    }

                    int whichIsTrue = 0;
                    string _coolerName = null;
                    foreach (KrakenX cooler in _detector._aComputer.KrakenX_Cooler)
                    {
                        #region
                        if (KrakenNotifySettingList == null || KrakenNotifySettingList.Count <= whichIsTrue || KrakenNotifySettingList[whichIsTrue].NameAndPort != "KrakenX") continue;


                        _notification.UpdateAlertLimit(AlertType.Water,
                                     new AlertLimit
                                     {
                                         UpperAlertValue = KrakenNotifySettingList[whichIsTrue].WaterTempUpperLimit,                                     
                                         LowerAlertValue = 0
                                     });

                        _coolerName = cooler.Name;

                        if (KrakenNotifySettingList[whichIsTrue].WaterTempNotify)
                        {
                            _notification.Notifications(this, new AlertChangeArgs
                            {
                                Type = AlertType.Water,
                                Name = _coolerName,
                                Value = cooler.LiquidTemperature,
                                Limit = new AlertLimit
                                {
                                    UpperAlertValue = _storeItem.Value.UpperAlertValue,
                                    LowerAlertValue = _storeItem.Value.LowerAlertValue,
                                    IfPreviStatusInLimit = _storeItem.Value.IfPreviStatusInLimitArray[whichIsTrue]
                                }
                            });
                        }

                        // Example: with an upper limit of 60, a reading of 59 stores true and 62
                        // stores false; a reading equal to the limit counts as out of limit.
                        if (cooler.LiquidTemperature < _storeItem.Value.UpperAlertValue)
                            _storeItem.Value.IfPreviStatusInLimitArray[whichIsTrue] = true;
                        else
                            _storeItem.Value.IfPreviStatusInLimitArray[whichIsTrue] = false;

                        whichIsTrue++;
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }


        /// <summary>
        /// Sets the Fan key's starting limit and hands FanCheck to _notification under that key;
        /// the per-device values replace the limit through UpdateAlertLimit on each check.
        /// </summary>
        public void AddFanNotification(int fanLowerLimit)
        {
            try {
                _notification.SetAlertLimit(AlertType.Fan, new AlertLimit { UpperAlertValue = 100000, LowerAlertValue = fanLowerLimit, IfPreviStatusInLimit = true });
                _notification.AddCofResposity(AlertType.Fan, FanCheck);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Pump counterpart of AddFanNotification, handing PumpCheck to _notification.
        /// </summary>
        public void AddPumpNotification(int pumpLowerLimit)
        {
            try
            {
                _notification.SetAlertLimit(AlertType.Pump, new AlertLimit { UpperAlertValue = 100000, LowerAlertValue = pumpLowerLimit, IfPreviStatusInLimit = true });
                _notification.AddCofResposity(AlertType.Pump, PumpCheck);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Water counterpart, with an upper limit and a lower limit of 0, handing WaterTempCheck to
        /// _notification.
        /// </summary>
        public void AddWaterTempNotification(double waterTempUpperLimit)
        {
            try
            {
                _notification.SetAlertLimit(AlertType.Water, new AlertLimit { UpperAlertValue = waterTempUpperLimit,  LowerAlertValue = 0, IfPreviStatusInLimit = true });
                _notification.AddCofResposity(AlertType.Water, WaterTempCheck);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Resets both warm-up counters so fan and pump alerts are held back again for four calls,
        /// then registers all three checks with starting limits of 400 RPM and 40 degrees. Each
        /// check then calls UpdateAlertLimit with the per-device values from
        /// KrakenNotifySettingList.
        /// </summary>
        public void AddKrakenNotification()
        {
            FanCheckCounter = 0;
            PumpCheckCounter = 0;
            AddPumpNotification(400);
            AddWaterTempNotification(40);
            AddFanNotification(400);
        }
        #endregion
    }
}
