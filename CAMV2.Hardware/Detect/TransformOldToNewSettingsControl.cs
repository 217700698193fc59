/*
 * Converts a HuePlusXmlStructure record into the LightingStucture that the lighting page uses.
 * TransformLightingPage first builds both channel modes from the record's selected mode names,
 * then builds the preset and smart tabs. Each tab reads back one channel to choose its current
 * mode, and the field WhichChannelSelect, set while the channels are built, tells the tab builders
 * which channel to read. Preset and smart profile lists are taken from the record without being
 * rebuilt, while audio and custom profiles are converted into new PresetSettings lists. Failures
 * are posted to GlobalMessageQueue, and whatever part of the page was filled is returned.
 */
using System;
using System.Collections.Generic;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;


namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Keeps WhichChannelSelect in a field between the steps of one transform, so two transforms on
    /// the same instance at the same time would overwrite each other's choice.
    /// </summary>
    public class TransformOldToNewSettingsControl
    {
        #region ***** Instance Settings Mthods *****
        /// <summary>
        /// Written by TransformLightingPage and then again by SetCurrentSelectData: 0 when both
        /// channels share one mode, 1 when they differ. Read by the preset and smart builders,
        /// where 2 selects RingLed and any other value selects LogoLed.
        /// </summary>
        int WhichChannelSelect = 0;
        #endregion

        #region
        /// <summary>
        /// SetCurrentSelectData must run first because both tab builders read
        /// lightingPage.Channels. Only Channels, WhichTabSelect, PresetTab and SmartTab are
        /// assigned here. CustomTab, AudioTab and GameTab keep whatever the LightingStucture
        /// constructor gives them.
        /// </summary>
        public LightingStucture TransformLightingPage(HuePlusXmlStructure oldHuePlusSetting, int whichChannelSelect)
        {
            WhichChannelSelect = whichChannelSelect;
            LightingStucture huePlusLighting = new LightingStucture();
            // Exceptions thrown in the tab builders' object initializers, for example when
            // settings is null, are outside those builders' own try blocks and land here. Any tab
            // after the failing step then stays unassigned in the returned page.
            try
            {
                SetCurrentSelectData(oldHuePlusSetting, huePlusLighting);
                huePlusLighting.PresetTab = TransformToPresetStructure(oldHuePlusSetting, huePlusLighting);
                // The smart builder reads only the record and lightingPage.Channels, not
                // PresetTab. Its position after the preset builder is therefore not required by
                // any data it uses.
                huePlusLighting.SmartTab = TransformToSmartStructure(oldHuePlusSetting, huePlusLighting);

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            return huePlusLighting;
        }

        /// <summary>
        /// Channels is replaced before anything is read from settings. Even if a later read throws,
        /// LogoLed and RingLed both exist as empty modes, which the tab builders then read without
        /// a null error.
        /// </summary>
        private void SetCurrentSelectData(HuePlusXmlStructure settings, LightingStucture lightingPage)
        {
            try
            {
                lightingPage.Channels = new LightingAllChannelMode()
                {
                    LogoLed = new LightingChannelMode(),
                    RingLed = new LightingChannelMode()
                };

                lightingPage.WhichTabSelect = settings.WhichPage;


                // When the first flag is set, both channels are built from entry 0 of the name and
                // index arrays. Each call returns its own LightingChannelMode, but for preset and
                // smart names both objects point at the same profile list from the record.
                if (settings.IfChannelsSettingWork[0])
                {
                    WhichChannelSelect = 0;
                    lightingPage.Channels.LogoLed = TransformCurrentSelect(settings.SelectedModeName[0], settings.ChannelModeProfileIndex[0], settings);
                    lightingPage.Channels.RingLed = TransformCurrentSelect(settings.SelectedModeName[0], settings.ChannelModeProfileIndex[0], settings);
                }
                else
                {
                    // Otherwise LogoLed uses entry 1 and RingLed entry 2, so these arrays need at
                    // least three entries. A shorter array throws IndexOutOfRangeException, which
                    // is logged, and the channel not yet built stays empty. Example: names
                    // {"FIXED","PULSE","CPU TEMP"} with the flag off give LogoLed PULSE on the
                    // PRESET tab and RingLed CPU TEMP on the SMART tab.
                    WhichChannelSelect = 1;
                    lightingPage.Channels.LogoLed = TransformCurrentSelect(settings.SelectedModeName[1], settings.ChannelModeProfileIndex[1], settings);
                    lightingPage.Channels.RingLed = TransformCurrentSelect(settings.SelectedModeName[2], settings.ChannelModeProfileIndex[2], settings);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Maps a mode name to the tab it belongs to and the profile list that goes with it.
        /// profileIndex is copied as given. Each case sets SelectTab, which is what
        /// SetCurrentTabsMode later compares.
        /// </summary>
        private LightingChannelMode TransformCurrentSelect(string selectMode, int profileIndex, HuePlusXmlStructure settings)
        {
            LightingChannelMode cuurentSelect = new LightingChannelMode();

            try
            {
                switch (selectMode)
                {
                    // The ten preset names take the record's list for their mode directly, without
                    // building a new list, and all of them set SelectTab to PRESET.
                    case "FIXED":
                        cuurentSelect.SelectTab = "PRESET";
                        cuurentSelect.ProfileInfoList = settings.Fixed;
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        break;
                    case "BREATHING":
                        cuurentSelect.SelectTab = "PRESET";
                        cuurentSelect.ProfileInfoList = settings.Breathing;
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        break;
                    case "FADING":
                        cuurentSelect.SelectTab = "PRESET";
                        cuurentSelect.ProfileInfoList = settings.Fading;
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        break;
                    case "MARQUEE":
                        cuurentSelect.SelectTab = "PRESET";
                        cuurentSelect.ProfileInfoList = settings.Marquee;
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        break;
                    case "COVERING MARQUEE":
                        cuurentSelect.SelectTab = "PRESET";
                        cuurentSelect.ProfileInfoList = settings.CoveringMarquee;
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        break;
                    case "PULSE":
                        cuurentSelect.SelectTab = "PRESET";
                        cuurentSelect.ProfileInfoList = settings.Pulse;
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        break;
                    case "SPECTRUM WAVE":
                        cuurentSelect.SelectTab = "PRESET";
                        cuurentSelect.ProfileInfoList = settings.SpectrumWave;
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        break;
                    case "ALTERNATING":
                        cuurentSelect.SelectTab = "PRESET";
                        cuurentSelect.ProfileInfoList = settings.Alternating;
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        break;
                    case "CANDLE":
                        cuurentSelect.SelectTab = "PRESET";
                        cuurentSelect.ProfileInfoList = settings.Candle;
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        break;
                    case "WINGS":
                        cuurentSelect.SelectTab = "PRESET";
                        cuurentSelect.ProfileInfoList = settings.Wings;
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        break;
                    // AUDIO and CUSTOM are the only cases that build a new list, through the
                    // converters below, and each sets its own tab name.
                    case "AUDIO":
                        cuurentSelect.SelectTab = "AUDIO";
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        cuurentSelect.ProfileInfoList = TransformAudioProfile(settings);
                        break;
                    case "CUSTOM":
                        cuurentSelect.SelectTab = "CUSTOM";
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        cuurentSelect.ProfileInfoList = TransformCustomProfile(settings);
                        break;
                    // Any other name lands on the SMART tab, including null, since a switch on a
                    // null string goes to default, and including a misspelled name. Only the four
                    // smart names receive a list. For any other name ProfileInfoList keeps
                    // whatever value LightingChannelMode starts with.
                    default:
                        cuurentSelect.SelectTab = "SMART";
                        cuurentSelect.ProfileIndex = profileIndex;
                        cuurentSelect.Name = selectMode;
                        switch (cuurentSelect.Name)
                        {
                            case "GPU TEMP":
                                cuurentSelect.ProfileInfoList = settings.SmartModeGpuTemp;
                                break;
                            case "CPU TEMP":
                                cuurentSelect.ProfileInfoList = settings.SmartModeCpuTemp;
                                break;
                            case "FPS":
                                cuurentSelect.ProfileInfoList = settings.SmartModeFps;
                                break;
                            case "RPM":
                                cuurentSelect.ProfileInfoList = settings.RPM;
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            return cuurentSelect;
        }

        /// <summary>
        /// Wraps each audio profile as a PresetSettings carrying its name and color list. The color
        /// list is assigned rather than duplicated, and Speed is not copied, so it keeps the
        /// PresetSettings default.
        /// </summary>
        private List<PresetSettings> TransformAudioProfile(HuePlusXmlStructure settings)
        {
           List<PresetSettings> massAudioSettings = new List<PresetSettings>();
            try
            {
                // A null Audio collection throws at the foreach. The error is logged, and the
                // returned list holds only the profiles added before the failure, which in that
                // case is none.
                foreach (AudioSettings mass in settings.Audio)
                {
                    PresetSettings allmassflash = new PresetSettings();
                    allmassflash.ProfileName = mass.ProfileName;
                    allmassflash.ColorThList = mass.ColorThList;
                    massAudioSettings.Add(allmassflash);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            return massAudioSettings;
        }

        /// <summary>
        /// Flattens each custom profile's color sets into one ColorThList and keeps the profile's
        /// name and speed, so every profile becomes a single list of colors.
        /// </summary>
        private List<PresetSettings> TransformCustomProfile(HuePlusXmlStructure settings)
        {
            List<PresetSettings> massCusSettings = new List<PresetSettings>();
            try
            {
                foreach (HuePlusCustom mass in settings.Custom)
                {
                    PresetSettings allmassflash = new PresetSettings();
                    allmassflash.ProfileName = mass.ProfileName;
                    allmassflash.Speed = mass.Speed;
                    allmassflash.ColorThList = new List<ColorRGB>();
                    // Sets are walked in order, and within each set the LED positions are walked
                    // by index, reading R, G and B from three parallel arrays. Example: two sets
                    // of three LEDs give six colors, set 0's three followed by set 1's three.
                    foreach (HuePlusCustomSet temp in mass.ColorThSets)
                    {
                        // LedThR's length drives the loop, so LedThG and LedThB must be at least
                        // as long. If either is shorter, IndexOutOfRangeException is thrown.
                        // Because a profile is added only after all its sets are read, the
                        // half-built profile is dropped, and the profiles already finished are
                        // returned.
                        for (int i = 0; i < temp.LedThR.Length; i++)
                        {
                            var colorSet = new ColorRGB();
                            colorSet.R = temp.LedThR[i];
                            colorSet.G = temp.LedThG[i];
                            colorSet.B = temp.LedThB[i];
                            allmassflash.ColorThList.Add(colorSet);
                        }
                    }
                    massCusSettings.Add(allmassflash);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            return massCusSettings;
        }
        #endregion

        #region
        /// <summary>
        /// Builds all ten preset modes from the record's lists with profile index 0. It then takes
        /// the current mode from the chosen channel, but only if that channel is on the PRESET tab.
        /// </summary>
        private LightingPresetStructure TransformToPresetStructure(HuePlusXmlStructure settings, LightingStucture lightingPage)
        {
            // Create default preset and AllMode data
            LightingPresetStructure defaultPresetTab = new LightingPresetStructure()
            {
                AllPrestMode = new HuePlusPresetAllMode()
                {
                    Fixed = new PresetChannelInfo()
                    {
                        Name = "FIXED",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.Fixed
                    },
                    Breathing = new PresetChannelInfo()
                    {
                        Name = "BREATHING",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.Breathing
                    },
                    Fading = new PresetChannelInfo()
                    {
                        Name = "FADING",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.Fading
                    },
                    Marquee = new PresetChannelInfo()
                    {
                        Name = "MARQUEE",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.Marquee
                    },
                    CoveringMarquee = new PresetChannelInfo()
                    {
                        Name = "COVERING MARQUEE",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.CoveringMarquee
                    },
                    Pulse = new PresetChannelInfo()
                    {
                        Name = "PULSE",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.Pulse
                    },
                    SpectrumWave = new PresetChannelInfo()
                    {
                        Name = "SPECTRUM WAVE",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.SpectrumWave
                    },
                    Alternating = new PresetChannelInfo()
                    {
                        Name = "ALTERNATING",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.Alternating
                    },
                    Candle = new PresetChannelInfo()
                    {
                        Name = "CANDLE",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.Candle
                    },
                    Wings = new PresetChannelInfo()
                    {
                        Name = "WINGS",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.Wings
                    }
                },
                CurrentSelectMode = new PresetChannelInfo()
            };

            try
            {
                switch (WhichChannelSelect)
                {
                    case 2:
                        SetCurrentTabsMode(defaultPresetTab.CurrentSelectMode, lightingPage.Channels.RingLed, "PRESET");
                        break;
                    default:
                        SetCurrentTabsMode(defaultPresetTab.CurrentSelectMode, lightingPage.Channels.LogoLed, "PRESET");
                        break;
                }

                // A non-null name means SetCurrentTabsMode copied the channel, and that mode's
                // slot in AllPrestMode is then replaced so it carries the channel's profile index.
                // Example: LogoLed on PRESET as PULSE with index 3 makes AllPrestMode.Pulse the
                // current mode with index 3, while the other nine keep index 0.
                if (defaultPresetTab.CurrentSelectMode.Name != null)
                    UpdateAllPresetModeInfo(defaultPresetTab.CurrentSelectMode, defaultPresetTab.AllPrestMode);
                else
                {
                    // When no name was copied, the current mode falls back to the name PRESET with
                    // index 0 and the Fixed entry's list. AllPrestMode is left exactly as built
                    // from the record.
                    defaultPresetTab.CurrentSelectMode.Name = "PRESET";
                    defaultPresetTab.CurrentSelectMode.ProfileIndex = 0;
                    defaultPresetTab.CurrentSelectMode.ProfileInfoList = defaultPresetTab.AllPrestMode.Fixed.ProfileInfoList;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }

            return defaultPresetTab;
        }

        /// <summary>
        /// Copies name, index and list from the channel only when its SelectTab equals
        /// currentSelectTab. C# string equality is ordinal and case-sensitive, so "preset" would
        /// not match. In every other case, including a null channel, whose exception is logged,
        /// currentUi is left unchanged.
        /// </summary>
        private void SetCurrentTabsMode(PresetChannelInfo currentUi, LightingChannelMode huePlusChannel, String currentSelectTab)
        {
            try
            {
                if (huePlusChannel.SelectTab == currentSelectTab)
                {
                    currentUi.Name = huePlusChannel.Name;
                    currentUi.ProfileIndex = huePlusChannel.ProfileIndex;
                    currentUi.ProfileInfoList = huePlusChannel.ProfileInfoList;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Puts the selected mode into the AllPrestMode slot with the same name, replacing the
        /// entry built from the record. A name that matches no case, such as the fallback PRESET,
        /// changes nothing.
        /// </summary>
        private void UpdateAllPresetModeInfo(PresetChannelInfo selectMode, PresetAllMode allPreMode)
        {
            try
            {
                switch (selectMode.Name)
                {
                    case "FIXED":
                        allPreMode.Fixed = selectMode;
                        break;
                    case "BREATHING":
                        allPreMode.Breathing = selectMode;
                        break;
                    case "FADING":
                        allPreMode.Fading = selectMode;
                        break;
                    case "MARQUEE":
                        allPreMode.Marquee = selectMode;
                        break;
                    case "COVERING MARQUEE":
                        allPreMode.CoveringMarquee = selectMode;
                        break;
                    case "PULSE":
                        allPreMode.Pulse = selectMode;
                        break;
                    case "SPECTRUM WAVE":
                        allPreMode.SpectrumWave = selectMode;
                        break;
                    case "ALTERNATING":
                        allPreMode.Alternating = selectMode;
                        break;
                    case "CANDLE":
                        // Candle is reached only through HuePlusPresetAllMode. For any other
                        // PresetAllMode, a CANDLE selection leaves the container unchanged.
                        if(allPreMode is HuePlusPresetAllMode)
                            (allPreMode as HuePlusPresetAllMode).Candle = selectMode;
                        break;
                    case "WINGS":
                        allPreMode.Wings = selectMode;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        /// <summary>
        /// Follows the same steps as the preset builder for the four smart modes. Lists come from
        /// the record with index 0, and the current mode comes from the chosen channel only if that
        /// channel is on the SMART tab.
        /// </summary>
        private LightingSmartStructure TransformToSmartStructure(HuePlusXmlStructure settings, LightingStucture lightingPage)
        {
            // Create default smart and AllMode data
            LightingSmartStructure defaultSmartTab = new LightingSmartStructure()
            {
                AllSmartMode = new SmartAllMode()
                {
                    GpuTemp = new PresetChannelInfo()
                    {
                        Name = "GPU TEMP",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.SmartModeGpuTemp
                    },
                    CpuTemp = new PresetChannelInfo()
                    {
                        Name = "CPU TEMP",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.SmartModeCpuTemp,
                    },
                    FpsMode = new PresetChannelInfo()
                    {
                        Name = "FPS",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.SmartModeFps
                    },
                    RpmMode = new PresetChannelInfo()
                    {
                        Name = "RPM",
                        ProfileIndex = 0,
                        ProfileInfoList = settings.RPM
                    }
                },
                CurrentSelectMode = new PresetChannelInfo()
            };

            try
            {
                switch (WhichChannelSelect)
                {
                    case 2:
                        SetCurrentTabsMode(defaultSmartTab.CurrentSelectMode, lightingPage.Channels.RingLed, "SMART");
                        break;
                    default:
                        SetCurrentTabsMode(defaultSmartTab.CurrentSelectMode, lightingPage.Channels.LogoLed, "SMART");
                        break;
                }

                // A copied name replaces the matching smart slot, so that slot keeps the channel's
                // profile index. Without a copied name, the fallback uses the name SMART with
                // index 0 and the GPU TEMP list.
                if (defaultSmartTab.CurrentSelectMode.Name != null)
                    UpdateAllSmartModeInfo(defaultSmartTab.CurrentSelectMode, defaultSmartTab.AllSmartMode);
                else
                {
                    defaultSmartTab.CurrentSelectMode.Name = "SMART";
                    defaultSmartTab.CurrentSelectMode.ProfileIndex = 0;
                    defaultSmartTab.CurrentSelectMode.ProfileInfoList = defaultSmartTab.AllSmartMode.GpuTemp.ProfileInfoList;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }

            return defaultSmartTab;
        }

        /// <summary>
        /// Only the four smart mode names replace a slot. Any other name, including the fallback
        /// SMART, leaves every slot as it was built.
        /// </summary>
        private void UpdateAllSmartModeInfo(PresetChannelInfo selectMode, SmartAllMode allPreMode)
        {
            try
            {
                switch (selectMode.Name)
                {
                    case "GPU TEMP":
                        allPreMode.GpuTemp = selectMode;
                        break;
                    case "CPU TEMP":
                        allPreMode.CpuTemp = selectMode;
                        break;
                    case "FPS":
                        allPreMode.FpsMode = selectMode;
                        break;
                    case "RPM":
                        allPreMode.RpmMode = selectMode;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        #endregion

        #region Now not use
        private LightingCustomStructure TransformToCustomStructure(HuePlusXmlStructure settings, LightingStucture uiSetting)
        {
            LightingCustomStructure defaultCustomTab = new LightingCustomStructure()
            {
                CurrentSelectMode = new LightingPatternChannelInfo()
                {
                    ProfileInfoList = new List<LightingPatternSettings>()
                }
            };

            return defaultCustomTab;
        }
        #endregion
    }
}
