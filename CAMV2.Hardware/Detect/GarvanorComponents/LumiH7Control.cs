/*
 * Drives one or more HID lighting devices. DetectDevice opens the USB port, reconciles the saved
 * per-device settings with the detected device count, then pushes each device's settings.
 * SendLightingSettingToDriver reads the selected tab and either writes preset packets at once or
 * starts a background loop that keeps writing until the device's flag in HidHelper is cleared.
 * Smart loops repeat every 1.5 s and audio loops every 50 ms. Each loop is guarded by a per-device
 * lock and flag, with a second pair per channel when logo and ring run separately, so new settings
 * must clear the flags before taking over the lock. CheckIsLedOnOff can rewrite or replace every
 * packet, depending on the two channels' IsLedOnOff values.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect.AudioBassDetect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using static CAMV2.Hardware.Detect.HardwareDetector;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Diagnostics;

namespace CAMV2.Hardware.Detect.GarvanorComponents
{
    public class LumiH7Control
    {
        /// <summary>
        /// Holds the device handles, device count, device numbers, and the per-device and
        /// per-channel lock objects and loop flags that the methods here read and set.
        /// </summary>
        public HidConnentHelper HidHelper;

        /// <summary>
        /// Starts at 0 and is filled through ref by HidHelper.SetDeviceNumber during DetectDevice.
        /// </summary>
        public int NewDeviceNumber = 0;

        /// <summary>
        /// One calculator and one pair of audio detectors per controller, shared by every loop this
        /// controller starts across all of its devices.
        /// </summary>
        LightingCommonBackend colorCalculate = new LightingCommonBackend();

        NewVolumeDetector volumeDetector = new NewVolumeDetector();
        BassDetector bassDetector = new BassDetector();

        public LumiH7Control(Computer hd)
        {
            HidHelper = new HidConnentHelper(hd);
        }

        /// <summary>
        /// tuningSettings is passed by ref so that a structure created here when it was null
        /// reaches the caller. Nothing is sent if the port is not reported open, and any exception
        /// is posted as an error message instead of being thrown.
        /// </summary>
        public void DetectDevice(ref TuningSettingStructure tuningSettings)
        {
            // Opening the port comes first, because the _isUsbOpened check and _deviceCount read
            // below follow from it.
            HidHelper.InitialUsbPort(7793, 5906);
            HidHelper.SetDeviceNumber(ref NewDeviceNumber);

            try
            {
                if (HidHelper._isUsbOpened)
                {
                    if (tuningSettings == null)
                    {
                        tuningSettings = new TuningSettingStructure();
                        tuningSettings.LumiH7SettingsList = new List<LumiH7SettingStructure>();
                    }
                    else if (tuningSettings.LumiH7SettingsList == null)
                    {
                        tuningSettings.LumiH7SettingsList = new List<LumiH7SettingStructure>();
                    }

                    // Brings the list to one entry per detected device before the loop below
                    // indexes it by device position.
                    CheckLumiH7Counts(ref tuningSettings);

                    for (int i = 0; i < HidHelper._deviceCount; i++)
                    {
                        SendLightingSettingToDriver(tuningSettings.LumiH7SettingsList, i);
                        GlobalMessageQueue.PostMessage("Send LumiH7 " + (i + 1).ToString() + " settings to device", MessageType.Normal, 5);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Repairs the saved list in place and writes TuningSettings.json only when a count
        /// mismatch or a per-entry repair changed something.
        /// </summary>
        private void CheckLumiH7Counts(ref TuningSettingStructure tunningSetting)
        {
            try
            {
                bool isSave = false;
                if (tunningSetting.LumiH7SettingsList.Count < HidHelper._deviceCount)
                {
                    // Clear 舊的 Settings 並多加新的 Setting
                    tunningSetting.LumiH7SettingsList.Clear();

                    // Default DateTime value. It stamps every rebuilt entry and UpdateDate,
                    // whereas the trimming branch stamps the current UTC time.
                    DateTime minDateTime = new DateTime();
                    for (int i = 0; i < HidHelper._deviceCount; i++)
                    {
                        LumiH7SettingStructure newDeviceSetting = new LumiH7SettingStructure();
                        newDeviceSetting.InitialLumiH7Settings(minDateTime, HidHelper.AllDeviceNumeber[i]);
                        tunningSetting.LumiH7SettingsList.Add(newDeviceSetting);
                    }
                    // Sync settings are seeded from the first rebuilt entry. _deviceCount is at
                    // least 1 here because the saved count was below it.
                    tunningSetting.InitialSyncSettings(minDateTime, tunningSetting.LumiH7SettingsList[0].LightingPage);
                    tunningSetting.UpdateDate = minDateTime;
                    isSave = true;
                }
                else if (tunningSetting.LumiH7SettingsList.Count > HidHelper._deviceCount)
                {
                    // 多舊的 Setting 裁減掉
                    DeleteSurplusLumiH7Settings(ref tunningSetting);
                    tunningSetting.UpdateDate = DateTime.UtcNow;
                    isSave = true;
                }

                for (int i = 0; i < tunningSetting.LumiH7SettingsList.Count; i++)
                {
                    // An RPM mode whose first profile holds exactly one color is replaced
                    // wholesale by the default RPM mode. A throwaway default structure, built for
                    // the same device number, supplies that mode.
                    if (tunningSetting.LumiH7SettingsList[i].LightingPage.SmartTab.AllSmartMode.RpmMode.ProfileInfoList[0].ColorThList.Count == 1)
                    {
                        LumiH7SettingStructure initialDevice = new LumiH7SettingStructure();
                        initialDevice.InitialLumiH7Settings(new DateTime(), tunningSetting.LumiH7SettingsList[i].DeviceNumber);
                        tunningSetting.LumiH7SettingsList[i].LightingPage.SmartTab.AllSmartMode.RpmMode = initialDevice.LightingPage.SmartTab.AllSmartMode.RpmMode;
                        isSave = true;
                    }

                    // A missing Wings preset is filled the same way, from a fresh default
                    // structure for this device number.
                    if (tunningSetting.LumiH7SettingsList[i].LightingPage.PresetTab.AllPrestMode.Wings == null)
                    {
                        LumiH7SettingStructure initialDevice = new LumiH7SettingStructure();
                        initialDevice.InitialLumiH7Settings(new DateTime(), tunningSetting.LumiH7SettingsList[i].DeviceNumber);
                        tunningSetting.LumiH7SettingsList[i].LightingPage.PresetTab.AllPrestMode.Wings = initialDevice.LightingPage.PresetTab.AllPrestMode.Wings;
                        isSave = true;
                    }

                }

                if (isSave)
                    XMLProcessHelper.SaveJsonRecord(tunningSetting, "TuningSettings.json");
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Rebuilds the list in detected-device order, taking for each detected number the first
        /// saved entry with the same DeviceNumber, or a new default entry if none matches. Saved
        /// entries for numbers not detected are dropped. For example, devices [3, 5] with saved [5,
        /// 7, 3] yields [entry 3, entry 5].
        /// </summary>
        public void DeleteSurplusLumiH7Settings(ref TuningSettingStructure tunningSetting)
        {
            try
            {
                List<LumiH7SettingStructure> deviceSettingsList = new List<LumiH7SettingStructure>();
                for (int i = 0; i < HidHelper._deviceCount; i++)
                {
                    bool isFound = false;
                    for (int j = 0; j < tunningSetting.LumiH7SettingsList.Count; j++)
                    {
                        if (HidHelper.AllDeviceNumeber[i] == tunningSetting.LumiH7SettingsList[j].DeviceNumber)
                        {
                            deviceSettingsList.Add(tunningSetting.LumiH7SettingsList[j]);
                            isFound = true;
                            break;
                        }
                    }
                    if (!isFound)
                    {
                        LumiH7SettingStructure newDeviceSetting = new LumiH7SettingStructure();
                        newDeviceSetting.InitialLumiH7Settings(new DateTime(), HidHelper.AllDeviceNumeber[i]);
                        deviceSettingsList.Add(newDeviceSetting);
                    }
                }
                // Assigned only after matching ends, so an exception while matching leaves the
                // saved list as it was.
                tunningSetting.LumiH7SettingsList = deviceSettingsList;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Stops whatever loop is running for this device, then applies the device's currently
        /// selected tab.
        /// </summary>
        public void SendLightingSettingToDriver(List<LumiH7SettingStructure> LumiH7SettingsList, int whichDevice)
        {
            // Clearing the flags first lets a running smart or audio loop leave its while loop and
            // release LockDetectLoop. Without this, the lock below would wait forever.
            HidHelper.IsDetectLoopStart[whichDevice] = false;
            HidHelper.IsDetectSeparatelyLoopStart[whichDevice, 0] = false;
            HidHelper.IsDetectSeparatelyLoopStart[whichDevice, 1] = false;

            // Waits here until any earlier non-separate loop for this device has finished its
            // current pass, which can take up to 1.5 s.
            lock (HidHelper.LockDetectLoop[whichDevice])
            {
                try
                {
                    LightingStucture LightingPageSetting = LumiH7SettingsList[whichDevice].LightingPage;

                    int whichChannel = LumiH7SettingsList[whichDevice].WhichChannelSelect;

                    // Channel 0, or the AUDIO tab, drives both LEDs from one profile. Any other
                    // channel value drives logo and ring from their own profiles.
                    if (whichChannel == 0 || LumiH7SettingsList[whichDevice].LightingPage.WhichTabSelect == "AUDIO")
                    {
                        string whichTab = LumiH7SettingsList[whichDevice].LightingPage.WhichTabSelect;
                        switch (whichTab)
                        {
                            case "PRESET":
                                var presetSelectMode = LightingPageSetting.PresetTab.CurrentSelectMode;
                                var presetProfileIndex = presetSelectMode.ProfileIndex;
                                SendLedToDriver(whichDevice, presetSelectMode.ProfileInfoList[presetProfileIndex], whichChannel, presetSelectMode.Name, LightingPageSetting.Channels);
                                break;
                            case "SMART":
                                var smartSelectMode = LightingPageSetting.SmartTab.CurrentSelectMode;
                                var smartProfileIndex = smartSelectMode.ProfileIndex;
                                // The task blocks on LockDetectLoop until this method releases it,
                                // so its loop starts only after this call returns.
                                Task.Run(() => RunSmartMode(whichDevice, smartSelectMode.ProfileInfoList[smartProfileIndex], whichChannel, smartSelectMode.Name, LightingPageSetting.Channels, false));
                                break;
                            case "AUDIO":
                                var audioSelectMode = LightingPageSetting.AudioTab.CurrentSelectMode;
                                // Audio always runs on channel 0. The value is set before the
                                // lambda captures it.
                                whichChannel = 0;
                                var audioProfileIndex = audioSelectMode.ProfileIndex;
                                Task.Run(() => RunAudioMode(whichDevice, audioSelectMode.ProfileInfoList[audioProfileIndex], whichChannel, audioSelectMode.Name, LightingPageSetting.Channels));
                                break;
                        }
                    }
                    else
                    {
                        // Logo is channel 1 and ring is channel 2. The separate-loop flags and
                        // locks index them as 0 and 1.
                        SendSeparatelyChannel(LightingPageSetting.Channels.LogoLed, whichDevice, 1, LightingPageSetting.Channels);
                        SendSeparatelyChannel(LightingPageSetting.Channels.RingLed, whichDevice, 2, LightingPageSetting.Channels);
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                }
            }
        }

        /// <summary>
        /// Writes one 65-byte packet per color in ColorThList, with k, the color's position, packed
        /// into byte 4. A mode name missing from allModeDic is sent as mode 0.
        /// </summary>
        private void SendLedToDriver(int whichDevice, PresetSettings lightingSetting, int channelIndex, string mode, LightingAllChannelMode Channels)
        {
            try
            {
                int modeInt = 0;
                if (USB_ConstValue.allModeDic.ContainsKey(mode))
                {
                    modeInt = USB_ConstValue.allModeDic[mode];
                }

                for (int k = 0; k < lightingSetting.ColorThList.Count; k++)
                {
                    byte[] writeToDevicePackage = new byte[65];
                    writeToDevicePackage[0] = 2;
                    writeToDevicePackage[1] = 76;
                    // Bits from high to low are direction, option flag, channel. Direction 1,
                    // option 0 and channel 2 give 16 | 0 | 2 = 18.
                    writeToDevicePackage[2] = (byte)((lightingSetting.Direction << 4) | (lightingSetting.OptionByte << 3) | channelIndex);

                    writeToDevicePackage[3] = (byte)modeInt;

                    // Color position in bits 5 and up, group size from bit 3, speed in the low
                    // bits. k = 1, group size 1 and speed 2 give 32 | 8 | 2 = 42.
                    writeToDevicePackage[4] = (byte)((k << 5) | (lightingSetting.LedGroupSize << 3) | lightingSetting.Speed);

                    // The same color goes into all five slots of both channel color tables, whose
                    // byte offsets come from USB_ConstValue.
                    for (int l = 0; l < 5; l++)
                    {
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel1Color_R[l]] = lightingSetting.ColorThList[k].R;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel1Color_G[l]] = lightingSetting.ColorThList[k].G;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel1Color_B[l]] = lightingSetting.ColorThList[k].B;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel2Color_R[l]] = lightingSetting.ColorThList[k].R;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel2Color_G[l]] = lightingSetting.ColorThList[k].G;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel2Color_B[l]] = lightingSetting.ColorThList[k].B;
                    }

                    // May rewrite byte 2, zero the packet, or swap in a different packet before
                    // the write below.
                    CheckIsLedOnOff(whichDevice, channelIndex, Channels, ref writeToDevicePackage, (byte)modeInt, lightingSetting.Direction, lightingSetting.OptionByte);
                    HidHelper._deviceDriver[whichDevice].Write(writeToDevicePackage);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }


        /// <summary>
        /// Adjusts the packet by ref according to the two IsLedOnOff values. With logo 0 and ring
        /// 1, or logo 1 and ring 0, it first writes a separate header-only packet naming the other
        /// channel. It also points the caller's packet at that header-only packet when the caller's
        /// channel is that other one. With both at 1, it zeroes channel, mode and every color. Any
        /// other pair leaves the packet unchanged.
        /// </summary>
        private void CheckIsLedOnOff(int whichDevice, int iWhichChannel, LightingAllChannelMode Channels, ref byte[] writeToDevicePackage, byte modeIndex, byte direction, byte optionByte)
        {
            try
            {
                byte[] writeToDevicePackageTemp = new byte[65];
                writeToDevicePackageTemp[0] = 2;
                writeToDevicePackageTemp[1] = 76;

                if (Channels.LogoLed.IsLedOnOff == 0 && Channels.RingLed.IsLedOnOff == 1)
                {
                    writeToDevicePackage[2] = (byte)((direction << 4) | (optionByte << 3) | 1);
                    // The header-only packet carries just the two header bytes and channel 2, and
                    // every other byte stays zero.
                    writeToDevicePackageTemp[2] = 2;
                    HidHelper._deviceDriver[whichDevice].Write(writeToDevicePackageTemp);
                    // For a ring-channel call, the caller then writes this header-only packet
                    // again in place of its own.
                    if (iWhichChannel == 2)
                        writeToDevicePackage = writeToDevicePackageTemp;
                }
                else if (Channels.LogoLed.IsLedOnOff == 1 && Channels.RingLed.IsLedOnOff == 0)
                {
                    // The mirror case: the main packet is retargeted to channel 2, and a
                    // header-only packet for channel 1 is written and substituted when the
                    // caller's channel is 1.
                    writeToDevicePackage[2] = (byte)((direction << 4) | (optionByte << 3) | 2);
                    writeToDevicePackageTemp[2] = 1;
                    HidHelper._deviceDriver[whichDevice].Write(writeToDevicePackageTemp);

                    if (iWhichChannel == 1)
                        writeToDevicePackage = writeToDevicePackageTemp;
                }
                else if (Channels.LogoLed.IsLedOnOff == 1 && Channels.RingLed.IsLedOnOff == 1)
                {
                    // Byte 4 (color position, group size and speed) is kept, while channel, mode
                    // and all ten color slots are cleared.
                    writeToDevicePackage[2] = 0;
                    writeToDevicePackage[3] = 0;

                    for (int l = 0; l < 5; l++)
                    {
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel1Color_R[l]] = 0;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel1Color_G[l]] = 0;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel1Color_B[l]] = 0;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel2Color_R[l]] = 0;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel2Color_G[l]] = 0;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel2Color_B[l]] = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        // ****************************************************************************************************
        // *************************************  Separate Profile Control  *************************************
        // ****************************************************************************************************
        private void SendSeparatelyChannel(LightingChannelMode channel, int whichDevice, int whichChannel, LightingAllChannelMode Channels)
        {
            try
            {
                // Only PRESET and SMART tabs send anything. Any other SelectTab value leaves the
                // channel untouched.
                switch (channel.SelectTab)
                {
                    case "PRESET":
                        SendLedToDriver(whichDevice, channel.ProfileInfoList[channel.ProfileIndex], whichChannel, channel.Name, Channels);
                        break;
                    case "SMART":
                        // The lock is held only while the task is scheduled. The task itself takes
                        // the same lock in RunSmartMode, so it waits for any earlier loop on this
                        // channel to finish.
                        lock (HidHelper.LockSeparatelyDetectLoop[whichDevice, whichChannel - 1])
                        {
                            Task.Run(() => RunSmartMode(whichDevice, channel.ProfileInfoList[channel.ProfileIndex], whichChannel, channel.Name, Channels, true));
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        // ****************************************************************************************************
        // *****************************************  Smart Control  ********************************************
        // ****************************************************************************************************
        private void RunSmartMode(int whichDevice, PresetSettings lightingSetting, int whichChannel, string mode, LightingAllChannelMode Channels, bool isSeparately)
        {
            try
            {
                // A separate run uses the per-channel lock and flag, and a joint run uses the
                // per-device pair. Each loop repeats until another call clears its flag.
                if (isSeparately)
                {
                    // Channel 1 maps to index 0 and channel 2 to index 1.
                    int whichChannelIndex = whichChannel - 1;
                    lock (HidHelper.LockSeparatelyDetectLoop[whichDevice, whichChannelIndex])
                    {
                        HidHelper.IsDetectSeparatelyLoopStart[whichDevice, whichChannelIndex] = true;
                        // Each pass takes at least 1.5 s because of the sleep in
                        // SendSmartToDriver, which bounds how long a stop request waits.
                        while (HidHelper.IsDetectSeparatelyLoopStart[whichDevice, whichChannelIndex])
                        {
                            SendSmartToDriver(whichDevice, whichChannel, mode, Channels, lightingSetting);
                        }
                    }
                }
                else
                {
                    lock (HidHelper.LockDetectLoop[whichDevice])
                    {
                        HidHelper.IsDetectLoopStart[whichDevice] = true;
                        while (HidHelper.IsDetectLoopStart[whichDevice])
                        {
                            SendSmartToDriver(whichDevice, whichChannel, mode, Channels, lightingSetting);
                        }
                    }
                    // Reset after the lock is released, outside the loop, for the joint case only.
                    HidHelper.IsDetectLoopStart[whichDevice] = false;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Reads the current sensor value, turns it into one layered color, and writes it as a
        /// fixed or RPM-mode packet.
        /// </summary>
        private void SendSmartToDriver(int whichDevice, int whichChannel, string mode, LightingAllChannelMode Channels, PresetSettings lightingSetting)
        {
            try
            {
                // Fallback values: 20 is used when no CPU fan data exists, and FIXED is the packet
                // mode for every non-RPM mode.
                double ledGroupSize = 10;
                double currentValue = 20;
                string staticMode = "FIXED";

                if (mode == "RPM")
                {
                    // Only the first fan of the first CPU is read, converted to a percentage by
                    // colorCalculate.
                    if (HidHelper._detector._aComputer.CPUs != null && HidHelper._detector._aComputer.CPUs.Length > 0 &&
                        HidHelper._detector._aComputer.CPUs[0].Fans != null)
                        currentValue = colorCalculate.GetRpmToPercentage((int)HidHelper._detector._aComputer.CPUs[0].Fans[0].Speed);

                    staticMode = "RPM";
                }
                else
                {
                    // Other mode names are resolved to a current value by colorCalculate from the
                    // detector's readings.
                    currentValue = colorCalculate.GetSmartCurrentValue(mode, HidHelper._detector);
                }

                PresetSettings presetSetting = colorCalculate.GetLayeredColor(lightingSetting.ColorThList, currentValue, 2, ledGroupSize);

                if (mode == "RPM")
                {
                    // Higher fan percentage means a lower speed byte. For example, 50 gives 220 −
                    // 100 = 120, and the fallback 20 gives 180.
                    double speedTemp = (220 - 2 * currentValue);
                    presetSetting.Speed = (byte)speedTemp;
                }

                SendLedToDriver(whichDevice, presetSetting, whichChannel, staticMode, Channels);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            finally
            {
                // Runs even after an exception, so a failing loop still writes at most once every
                // 1.5 s.
                Thread.Sleep(1500);
            }
        }

        // ****************************************************************************************************
        // *****************************************  Audio Control  ********************************************
        // ****************************************************************************************************
        private void RunAudioMode(int whichDevice, LightingPatternSettings lightingPatternSettings, int whichChannel, string mode, LightingAllChannelMode Channels)
        {
            // Holds the device lock for the whole audio loop, so a new setting for this device
            // waits until the flag is cleared and the current frame ends.
            lock (HidHelper.LockDetectLoop[whichDevice])
            {
                try
                {
                    HidHelper.IsDetectLoopStart[whichDevice] = true;

                    // The bass detector is set up only for BASS; the other patterns read audio
                    // through volumeDetector or the pattern name.
                    if (lightingPatternSettings.PatternMode == "BASS")
                        bassDetector.InitializeBass();

                    while (HidHelper.IsDetectLoopStart[whichDevice])
                    {
                        // 12.5 stays only for BASS. Otherwise each configured color covers an
                        // equal share of 0–100.
                        double shareValue = 12.5;
                        PresetSettings logoSetting = new PresetSettings { ProfileName = "Default", Speed = 2, ColorThList = new List<ColorRGB>() };
                        PresetSettings ringSetting = new PresetSettings { ProfileName = "Default", Speed = 2, ColorThList = new List<ColorRGB>() };
                        double currentAudioValue = colorCalculate.GetAudioSetValue(lightingPatternSettings.PatternMode, volumeDetector, bassDetector);
                        if (lightingPatternSettings.PatternMode != "BASS")
                        {
                            // Four colors give 25 per color, so a value of 60 falls inside the
                            // third color's band.
                            shareValue = 100.0 / lightingPatternSettings.ColorThList.Count;
                            // Silence sends a single black color instead of a layered one.
                            if (currentAudioValue != 0)
                                logoSetting = colorCalculate.GetLayeredColor(lightingPatternSettings.ColorThList, currentAudioValue, 0, shareValue);
                            else
                                logoSetting.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 0 });
                        }

                        switch (lightingPatternSettings.PatternMode)
                        {
                            case "LEVEL":
                                // Lights the first bottomLedIndex ring positions with the color at
                                // the top of each band, the next position with the logo color, and
                                // the rest black. With value 60 and share 25, positions 0 and 1
                                // take the colors at 25 and 50, position 2 takes the logo color,
                                // and positions 3 and 4 stay black.
                                int bottomLedIndex = (int)(currentAudioValue / shareValue);

                                for (int i = 0; i < 5; i++)
                                {
                                    ColorRGB bottomColor = new ColorRGB { R = 0, G = 0, B = 0 };

                                    if (i < bottomLedIndex)
                                    {
                                        PresetSettings bottomColors = colorCalculate.GetAudioColor(lightingPatternSettings.ColorThList, ((i + 1) * shareValue), shareValue);
                                        bottomColor = bottomColors.ColorThList[0];
                                    }
                                    else if (i == bottomLedIndex)
                                    {
                                        bottomColor = logoSetting.ColorThList[0];
                                    }

                                    ringSetting.ColorThList.Add(bottomColor);
                                }
                                // The logo gets the layered color, and the ring gets the five
                                // per-position colors built above.
                                SendDiferenceChannelToDriver(whichDevice, logoSetting, ringSetting, whichChannel, "FIXED", Channels);
                                break;
                            case "SYNC":
                                SendLedToDriver(whichDevice, logoSetting, whichChannel, "FIXED", Channels);
                                break;
                            case "BASS":
                                PresetSettings bassColor = colorCalculate.GetBassColor(lightingPatternSettings.ColorThList[0], currentAudioValue);
                                SendLedToDriver(whichDevice, bassColor, whichChannel, "FIXED", Channels);
                                break;
                        }
                        // Sets the audio refresh to roughly 20 frames per second.
                        Thread.Sleep(50);
                    }
                    bassDetector.Stop();
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                }
            }
            // Cleared after the lock is released, once the loop has ended or failed.
            HidHelper.IsDetectLoopStart[whichDevice] = false;
        }

        /// <summary>
        /// Like SendLedToDriver, but channel 1's five slots take the logo color for packet k while
        /// channel 2's slots take ring colors by slot position. ringSetting therefore needs at
        /// least five colors.
        /// </summary>
        private void SendDiferenceChannelToDriver(int whichDevice, PresetSettings logoSetting, PresetSettings ringSetting, int channelIndex, string mode, LightingAllChannelMode Channels)
        {
            try
            {
                int modeInt = 0;
                if (USB_ConstValue.allModeDic.ContainsKey(mode))
                {
                    modeInt = USB_ConstValue.allModeDic[mode];
                }

                for (int k = 0; k < logoSetting.ColorThList.Count; k++)
                {
                    byte[] writeToDevicePackage = new byte[65];
                    writeToDevicePackage[0] = 2;
                    writeToDevicePackage[1] = 76;
                    writeToDevicePackage[2] = (byte)((logoSetting.Direction << 4) | (logoSetting.OptionByte << 3) | channelIndex);

                    writeToDevicePackage[3] = (byte)modeInt;

                    writeToDevicePackage[4] = (byte)((k << 5) | (logoSetting.LedGroupSize << 3) | logoSetting.Speed);

                    for (int l = 0; l < 5; l++)
                    {
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel1Color_R[l]] = logoSetting.ColorThList[k].R;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel1Color_G[l]] = logoSetting.ColorThList[k].G;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel1Color_B[l]] = logoSetting.ColorThList[k].B;
                        // Indexed by l rather than k, so each ring slot keeps its own color in
                        // every packet.
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel2Color_R[l]] = ringSetting.ColorThList[l].R;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel2Color_G[l]] = ringSetting.ColorThList[l].G;
                        writeToDevicePackage[USB_ConstValue.Write_Settings_LumiH7Channel2Color_B[l]] = ringSetting.ColorThList[l].B;
                    }

                    // Direction and option are passed as 0, so a retargeted byte 2 carries only
                    // the channel number.
                    CheckIsLedOnOff(whichDevice, channelIndex, Channels, ref writeToDevicePackage, (byte)modeInt, 0, 0);
                    HidHelper._deviceDriver[whichDevice].Write(writeToDevicePackage);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
    }
}
