/*
 * Builds the default lighting and cooling settings for a device as new object graphs.
 * InitialLightingPage puts together the preset, smart and audio tabs from private builders. The
 * preset and smart tabs take their colour lists from InitialDefaultProfile. The method then copies
 * the preset tab's selected mode into both the logo and ring channels. InitialCoolingPage returns
 * a single fan entry on its own. Several builders catch exceptions, post the stack trace to
 * GlobalMessageQueue and return what they had built so far; the class has no fields, so calls
 * share no state.
 */
using System;
using System.Collections.Generic;

namespace CAMV2.Hardware.Detect.GarvanorComponentSetting
{
    /// <summary>
    /// Each public method can be called alone and in any order, since nothing is cached between
    /// calls.
    /// </summary>
    public class InitialKrakenSettingsControl
    {
        /// <summary>
        /// Initialize lighting setting
        /// </summary>
        public LightingStucture InitialLightingPage()
        {
            // The tabs are built before the channels are filled, because
            // InitialDefaultCurrentChannel reads PresetTab.CurrentSelectMode from this object.
            var ls = new LightingStucture
            {
                Channels = new LightingAllChannelMode
                {
                    LogoLed = new LightingChannelMode(),
                    RingLed = new LightingChannelMode()
                },
                PresetTab = InitialDefaultPrestTab(),
                SmartTab = InitialDefaultSmartTab(),
                AudioTab = InitialDefaultAudioTab(),
                GameTab = new LightingGameStructure(true),
                WhichTabSelect = "PRESET"
            };
            // This must run after the initializer above; called earlier, ls.PresetTab would not
            // exist yet.
            InitialDefaultCurrentChannel(ls.Channels, ls.PresetTab);
            return ls;
        }

        #region InitialCurrentChannel

        /// <summary>
        /// Makes both LED channels start on the preset tab's current mode, so a new page shows
        /// FIXED with its single blue profile on logo and ring alike.
        /// </summary>
        private void InitialDefaultCurrentChannel(LightingAllChannelMode currentChannel, LightingPresetStructure defaulPrestInfo)
        {
            try
            {
                // The chained assignments give logo and ring the same values from one read of
                // CurrentSelectMode.
                currentChannel.LogoLed.Name = currentChannel.RingLed.Name = defaulPrestInfo.CurrentSelectMode.Name;
                currentChannel.LogoLed.ProfileIndex = currentChannel.RingLed.ProfileIndex = defaulPrestInfo.CurrentSelectMode.ProfileIndex;
                // This assigns a reference, not a copy: logo, ring and the preset tab's
                // CurrentSelectMode all hold the same list instance, so a change made through one
                // channel's ProfileInfoList is seen through the others.
                currentChannel.LogoLed.ProfileInfoList = currentChannel.RingLed.ProfileInfoList = defaulPrestInfo.CurrentSelectMode.ProfileInfoList;
                // The tab name matches WhichTabSelect set in InitialLightingPage, so channels and
                // page agree on the active tab.
                currentChannel.LogoLed.SelectTab = currentChannel.RingLed.SelectTab = "PRESET";
            }
            catch (Exception ex)
            {
                // On failure, for example a null CurrentSelectMode, the error is only posted and
                // the method returns normally; channels assigned before the throw keep their
                // values and the rest stay unset.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        #endregion InitialCurrentChannel

        /// <summary>
        /// Initialize cooling setting
        /// </summary>
        public List<CoolingStucture> InitialCoolingPage()
        {
            // The list is created before the try, so the caller always gets a list, even when
            // adding the entry fails.
            var coolingList = new List<CoolingStucture>();
            try
            {
                // The default cooling setup is one entry named Fan with Mode 1, SpeedChangeWith 2,
                // ManualSpeed 40 and an empty custom profile list that callers can add points to.
                coolingList.Add(new CoolingStucture
                {
                    Name = "Fan",
                    Mode = 1,
                    SpeedChangeWith = 2,
                    ManualSpeed = 40,
                    CustomProfile = new List<CustomProfileList>()
                });
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            // Holds one entry on success, or none if the Add above threw.
            return coolingList;
        }

        #region PresetTab

        /// <summary>
        /// Default colours for the custom tab: 40 separate ColorRGB objects, each with R 0, G 0 and
        /// B 255, so changing one entry leaves the other 39 unchanged.
        /// </summary>
        private List<ColorRGB> InitialCustomDefaultColorList()
        {
            var customList = new List<ColorRGB>();
            try
            {
                // The count of 40 is fixed here and does not depend on any parameter.
                for (var i = 0; i < 40; i++)
                {
                    var color = new ColorRGB
                    {
                        R = 0,
                        G = 0,
                        B = 255
                    };
                    customList.Add(color);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            return customList;
        }

        /// <summary>
        /// Returns a list holding one profile named Default with Speed 2, whose colours depend on
        /// whichMode. The match is on exact, case-sensitive strings, so "Fading" falls to the
        /// default case and gets one blue colour, where "FADING" gets three.
        /// </summary>
        private List<PresetSettings> InitialDefaultProfile(string whichMode)
        {
            // Each call creates new list and profile objects, so two calls with the same mode
            // return equal contents but independent instances.
            var psList = new List<PresetSettings>();
            var ps = new PresetSettings
            {
                ProfileName = "Default",
                Speed = 2,
                ColorThList = new List<ColorRGB>()
            };
            try
            {
                // Modes with no case of their own, such as FIXED, BREATHING, MARQUEE, SPECTRUM
                // WAVE, WATER COOLER, LOADING, WINGS and RPM, all get the default single blue
                // colour.
                switch (whichMode)
                {
                    // Three colours in order: red (255,0,0), green (0,255,0), blue (0,0,255).
                    case "FADING":
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 255,
                            B = 0
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        break;
                    // Two colours: blue, then green.
                    case "COVERING MARQUEE":
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 255,
                            B = 0
                        });
                        break;
                    // A single red colour.
                    case "PULSE":
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        break;
                    // Two colours: blue, then red; TAI CHI below uses the same pair in the same
                    // order.
                    case "ALTERNATING":
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        break;
                    // Nine colours in three groups of three: blue (0,0,255), then (170,0,255),
                    // then red (255,0,0).
                    case "GPU TEMP":
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        // Second group of three, each (170,0,255).
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 170,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 170,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 170,
                            G = 0,
                            B = 255
                        });
                        // Final group of three reds, which brings GPU TEMP to nine entries.
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        break;
                    // The same nine colours in the same order as GPU TEMP: three blue, three
                    // (170,0,255), three red.
                    case "CPU TEMP":
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 170,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 170,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 170,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        break;
                    // Nine colours running the other way from the temperature modes: two red, two
                    // (170,0,255), then five blue.
                    case "FPS":
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 170,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 170,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        break;
                    // Two colours: blue, then red.
                    case "TAI CHI":
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 255,
                            G = 0,
                            B = 0
                        });
                        break;
                    // Fallback for every other mode string, including null and empty: one blue
                    // colour.
                    default:
                        ps.ColorThList.Add(new ColorRGB
                        {
                            R = 0,
                            G = 0,
                            B = 255
                        });
                        break;
                }
                // The profile is added only after its colours are filled, so a throw inside the
                // switch leaves psList empty instead of holding a half-built profile.
                psList.Add(ps);
            }
            catch (Exception ex)
            {
                // Errors are posted and swallowed; the caller then gets an empty list, with no
                // profile at position 0.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }

            // On success the list always holds exactly one profile.
            return psList;
        }

        /// <summary>
        /// Builds the preset tab: twelve named modes, each with ProfileIndex 0 and a one-profile
        /// list from InitialDefaultProfile, plus a current selection of FIXED.
        /// </summary>
        private LightingPresetStructure InitialDefaultPrestTab()
        {
            // CurrentSelectMode is built by its own call to InitialDefaultProfile("FIXED"), so it
            // is a separate object from AllPrestMode.Fixed with equal contents; editing one does
            // not change the other.
            var lpsTab = new LightingPresetStructure()
            {
                AllPrestMode = new KrakenXPresetAllMode
                {
                    Fixed = new PresetChannelInfo
                    {
                        Name = "FIXED",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("FIXED")
                    },
                    Breathing = new PresetChannelInfo
                    {
                        Name = "BREATHING",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("BREATHING")
                    },
                    Fading = new PresetChannelInfo
                    {
                        Name = "FADING",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("FADING")
                    },
                    Marquee = new PresetChannelInfo
                    {
                        Name = "MARQUEE",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("MARQUEE")
                    },
                    CoveringMarquee = new PresetChannelInfo
                    {
                        Name = "COVERING MARQUEE",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("COVERING MARQUEE")
                    },
                    Pulse = new PresetChannelInfo
                    {
                        Name = "PULSE",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("PULSE")
                    },
                    SpectrumWave = new PresetChannelInfo
                    {
                        Name = "SPECTRUM WAVE",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("SPECTRUM WAVE")
                    },
                    Alternating = new PresetChannelInfo
                    {
                        Name = "ALTERNATING",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("ALTERNATING")
                    },
                    TaiChi = new PresetChannelInfo
                    {
                        Name = "TAI CHI",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("TAI CHI")
                    },
                    WaterCooler = new PresetChannelInfo
                    {
                        Name = "WATER COOLER",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("WATER COOLER")
                    },
                    Loading = new PresetChannelInfo
                    {
                        Name = "LOADING",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("LOADING")
                    },
                    Wings = new PresetChannelInfo
                    {
                        Name = "WINGS",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("WINGS")
                    }
                },
                CurrentSelectMode = new PresetChannelInfo
                {
                    Name = "FIXED",
                    ProfileIndex = 0,
                    ProfileInfoList = InitialDefaultProfile("FIXED")
                }
            };
            // The name strings set here are the same ones passed to InitialDefaultProfile, so each
            // mode's name and default colours stay in step.
            return lpsTab;
        }

        #endregion PresetTab

        #region SmartTab

        /// <summary>
        /// Builds the smart tab with four modes. GPU TEMP, CPU TEMP and FPS get nine-colour lists,
        /// while RPM has no case of its own and gets the single blue default.
        /// </summary>
        private LightingSmartStructure InitialDefaultSmartTab()
        {
            // As in the preset tab, the current selection (GPU TEMP) is a separate instance from
            // AllSmartMode.GpuTemp, built by a second call.
            var lssTab = new LightingSmartStructure()
            {
                AllSmartMode = new SmartAllMode
                {
                    GpuTemp = new PresetChannelInfo
                    {
                        Name = "GPU TEMP",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("GPU TEMP")
                    },
                    CpuTemp = new PresetChannelInfo
                    {
                        Name = "CPU TEMP",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("CPU TEMP")
                    },
                    FpsMode = new PresetChannelInfo
                    {
                        Name = "FPS",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("FPS")
                    },
                    RpmMode = new PresetChannelInfo
                    {
                        Name = "RPM",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("RPM")
                    }
                },
                CurrentSelectMode = new PresetChannelInfo
                {
                    Name = "GPU TEMP",
                    ProfileIndex = 0,
                    ProfileInfoList = InitialDefaultProfile("GPU TEMP")
                }
            };
            // ProfileIndex is 0 for every mode and every ProfileInfoList holds one entry.
            return lssTab;
        }

        #endregion SmartTab

        #region CustomTab

        /// <summary>
        /// Builds a custom tab named CUSTOM with one FIXED pattern whose colour list is the 40 blue
        /// entries from InitialCustomDefaultColorList. InitialLightingPage does not set a custom
        /// tab.
        /// </summary>
        private LightingCustomStructure InitialDefaultCustomTab()
        {
            var lcsTab = new LightingCustomStructure()
            {
                CurrentSelectMode = new LightingPatternChannelInfo
                {
                    Name = "CUSTOM",
                    ProfileIndex = 0,
                    ProfileInfoList = new List<LightingPatternSettings>
                    {
                        new LightingPatternSettings
                        {
                            // PatternMode names the pattern inside a LightingPatternSettings,
                            // separate from the channel Name CUSTOM above.
                            PatternMode = "FIXED",
                            ProfileName = "Default",
                            Speed = 2,
                            ColorThList = InitialCustomDefaultColorList()
                        }
                    }
                }
            };
            // Returned with ProfileIndex 0 and a single pattern in ProfileInfoList.
            return lcsTab;
        }

        #endregion CustomTab

        #region AudioTab

        /// <summary>
        /// Builds the audio tab with one LEVEL pattern of eight fixed colours. Unlike the other
        /// profiles, it sets no Speed, so Speed keeps the default that LightingPatternSettings
        /// gives it.
        /// </summary>
        private LightingAudioStructure InitialDefaultAudioTab()
        {
            var lasTab = new LightingAudioStructure()
            {
                CurrentSelectMode = new LightingPatternChannelInfo
                {
                    Name = "AUDIO",
                    ProfileIndex = 0,
                    ProfileInfoList = new List<LightingPatternSettings>
                    {
                        new LightingPatternSettings
                        {
                            // PatternMode LEVEL takes a list written inline here, not one from
                            // InitialDefaultProfile, so this tab does not depend on the mode
                            // switch.
                            PatternMode = "LEVEL",
                            ProfileName = "Default",
                            ColorThList = new List<ColorRGB>
                            {
                                new ColorRGB
                                {
                                    // Eight colours in order: red, (255,162,0), yellow
                                    // (255,255,0), green, cyan (0,255,255), blue, (150,0,255) and
                                    // (200,0,255).
                                    R = 255,
                                    G = 0,
                                    B = 0
                                },
                                new ColorRGB
                                {
                                    R = 255,
                                    G = 162,
                                    B = 0
                                },
                                new ColorRGB
                                {
                                    R = 255,
                                    G = 255,
                                    B = 0
                                },
                                new ColorRGB
                                {
                                    R = 0,
                                    G = 255,
                                    B = 0
                                },
                                new ColorRGB
                                {
                                    R = 0,
                                    G = 255,
                                    B = 255
                                },
                                new ColorRGB
                                {
                                    R = 0,
                                    G = 0,
                                    B = 255
                                },
                                new ColorRGB
                                {
                                    R = 150,
                                    G = 0,
                                    B = 255
                                },
                                new ColorRGB
                                {
                                    R = 200,
                                    G = 0,
                                    B = 255
                                }
                            }
                        }
                    }
                }
            };
            // There is no try/catch here, so an exception while building would pass up through
            // InitialLightingPage to its caller.
            return lasTab;
        }

        #endregion AudioTab
    }
}
