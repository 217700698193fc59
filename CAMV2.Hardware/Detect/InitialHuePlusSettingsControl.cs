/*
 * Builds a new lighting page filled with default settings for each tab, for callers that have no
 * saved record to start from. InitialLightingPage is the only public entry. It creates two empty
 * channel modes, has the private builders make the preset, smart, custom and audio tabs, and then
 * copies the preset tab's current mode into both channels. InitialDefaultProfile supplies the
 * single-profile color list for each preset and smart mode by name, and builds a new list on every
 * call. Errors inside the list builders are posted to GlobalMessageQueue, and the caller gets an
 * empty or partly filled list instead of an exception.
 */
using System;
using System.Collections.Generic;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Has no fields, so one instance can build any number of independent default pages, and calls
    /// do not affect each other.
    /// </summary>
    public class InitialHuePlusSettingsControl
    {
        #region ***** Initial Mthods *****
        /// <summary>
        /// The tab builders run inside the object initializer before InitialDefaultCurrentChannel.
        /// The channel step reads PresetTab, so it must stay after the initializer. WhichTabSelect
        /// "PRESET" matches the SelectTab that both channels receive below, so the page opens on
        /// the tab its channels point to.
        /// </summary>
        public LightingStucture InitialLightingPage()
        {
            // LogoLed and RingLed start as bare LightingChannelMode objects. Their name, index,
            // list and tab come only from the call after this initializer.
            LightingStucture huePlusLighting = new LightingStucture()
            {
                Channels = new LightingAllChannelMode()
                {
                    LogoLed = new LightingChannelMode(),
                    RingLed = new LightingChannelMode()
                },
                PresetTab = InitialDefaultPrestTab(),
                SmartTab = InitialDefaultSmartTab(),
                CustomTab = InitialDefaultCustomTab(),
                AudioTab = InitialDefaultAudioTab(),
                GameTab = new LightingGameStructure(true),
                WhichTabSelect = "PRESET"
            };

            // Both LogoLed and RingLed end up with name FIXED, profile index 0 and the very same
            // list object as PresetTab.CurrentSelectMode. A profile changed through one channel is
            // therefore seen by the other channel and by the preset tab's current mode. It is not
            // seen by AllPrestMode.Fixed, whose list was built by a separate call.
            InitialDefaultCurrentChannel(huePlusLighting.Channels, huePlusLighting.PresetTab);

            return huePlusLighting;
        }

        /// <summary>
        /// by Preset Or Smart And other Mode Information 
        /// </summary>
        private List<PresetSettings> InitialDefaultProfile(string whichMode)
        {
            // Returns a list with one profile named Default at speed 2, whose colors depend on
            // whichMode. The name is compared exactly, so a lower-case or misspelled name gets the
            // default colors rather than an error.
            List<PresetSettings> massWriteFix = new List<PresetSettings>();

            // The profile is added to the list only after its colors are complete. If anything
            // throws, the caller therefore receives an empty list, and the stack trace is posted
            // instead of the exception escaping.
            try
            {
                PresetSettings allmassflash = new PresetSettings()
                {
                    ProfileName = "Default",
                    Speed = 2,
                    ColorThList = new List<ColorRGB>()
                };

                // Names with no case here fall to default and get one entry of 0,0,255.
                // InitialDefaultPrestTab passes four such names: FIXED, BREATHING, SPECTRUM WAVE
                // and WINGS.
                switch (whichMode)
                {
                    // Three entries, 255,0,0 then 0,255,0 then 0,0,255, so FADING has the longest
                    // list among the preset modes.
                    case "FADING":
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 255, B = 0 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        break;
                    // Two entries. COVERING MARQUEE uses 0,0,255 then 0,255,0, while MARQUEE below
                    // pairs 0,0,255 with all zeros.
                    case "COVERING MARQUEE":
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 255, B = 0 });
                        break;
                    case "MARQUEE":
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 0 });
                        break;
                    // PULSE and CANDLE each get a single entry, like the default case, but with
                    // their own values.
                    case "PULSE":
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        break;
                    case "ALTERNATING":
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        break;
                    // Nine entries in three runs of three: 0,0,255, then 170,0,255, then 255,0,0.
                    // CPU TEMP and RPM below repeat exactly this sequence, each built from new
                    // ColorRGB objects, so editing one mode's colors leaves the others alone.
                    case "GPU TEMP":
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        break;
                    case "CPU TEMP":
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        break;
                    // FPS also has nine entries, but with the runs reversed and resized: two of
                    // 255,0,0, two of 170,0,255, then five of 0,0,255.
                    case "FPS":
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        break;
                    case "RPM":
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 170, G = 0, B = 255 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        allmassflash.ColorThList.Add(new ColorRGB { R = 255, G = 0, B = 0 });
                        break;
                    case "CANDLE":
                        allmassflash.ColorThList.Add(new ColorRGB { R = 228, G = 60, B = 0 });
                        break;
                    default:
                        allmassflash.ColorThList.Add(new ColorRGB { R = 0, G = 0, B = 255 });
                        break;
                }

                massWriteFix.Add(allmassflash);

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }

            return massWriteFix;
        }

        /// <summary>
        /// Gives each of the ten preset modes its own name, profile index 0 and separately built
        /// default list, then sets the current mode to FIXED. CurrentSelectMode is a distinct
        /// PresetChannelInfo with its own freshly built list, not the Fixed entry itself. A change
        /// to one of them does not show in the other.
        /// </summary>
        private LightingPresetStructure InitialDefaultPrestTab()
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
                        ProfileInfoList = InitialDefaultProfile("FIXED")
                    },
                    Breathing = new PresetChannelInfo()
                    {
                        Name = "BREATHING",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("BREATHING")
                    },
                    Fading = new PresetChannelInfo()
                    {
                        Name = "FADING",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("FADING")
                    },
                    Marquee = new PresetChannelInfo()
                    {
                        Name = "MARQUEE",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("MARQUEE")
                    },
                    CoveringMarquee = new PresetChannelInfo()
                    {
                        Name = "COVERING MARQUEE",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("COVERING MARQUEE")
                    },
                    Pulse = new PresetChannelInfo()
                    {
                        Name = "PULSE",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("PULSE")
                    },
                    SpectrumWave = new PresetChannelInfo()
                    {
                        Name = "SPECTRUM WAVE",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("SPECTRUM WAVE")
                    },
                    Alternating = new PresetChannelInfo()
                    {
                        Name = "ALTERNATING",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("ALTERNATING")
                    },
                    Wings = new PresetChannelInfo()
                    {
                        Name = "WINGS",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("WINGS")
                    },
                    Candle = new PresetChannelInfo()
                    {
                        Name = "CANDLE",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("CANDLE")
                    }
                },
                CurrentSelectMode = new PresetChannelInfo()
                {
                    Name = "FIXED",
                    ProfileIndex = 0,
                    ProfileInfoList = InitialDefaultProfile("FIXED")
                }
            };

            return defaultPresetTab;
        }

        /// <summary>
        /// Builds the four smart modes the same way, each with index 0 and its own list. The
        /// current mode is GPU TEMP, again as a separate object with a separate nine-entry list
        /// rather than a reference to AllSmartMode.GpuTemp.
        /// </summary>
        private LightingSmartStructure InitialDefaultSmartTab()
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
                        ProfileInfoList = InitialDefaultProfile("GPU TEMP")
                    },
                    CpuTemp = new PresetChannelInfo()
                    {
                        Name = "CPU TEMP",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("CPU TEMP")
                    },
                    FpsMode = new PresetChannelInfo()
                    {
                        Name = "FPS",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("FPS")
                    },
                    RpmMode = new PresetChannelInfo()
                    {
                        Name = "RPM",
                        ProfileIndex = 0,
                        ProfileInfoList = InitialDefaultProfile("RPM")
                    }
                },
                CurrentSelectMode = new PresetChannelInfo()
                {
                    Name = "GPU TEMP",
                    ProfileIndex = 0,
                    ProfileInfoList = InitialDefaultProfile("GPU TEMP")
                }
            };

            return defaultSmartTab;
        }

        /// <summary>
        /// The custom tab holds only a current mode named CUSTOM, with one profile at speed 2 whose
        /// forty colors come from InitialCustomDefaultColorList. There is no all-modes collection
        /// here, unlike the preset and smart tabs.
        /// </summary>
        private LightingCustomStructure InitialDefaultCustomTab()
        {
            LightingCustomStructure defaultCustomTab = new LightingCustomStructure()
            {
                CurrentSelectMode = new LightingPatternChannelInfo()
                {
                    Name = "CUSTOM",
                    ProfileIndex = 0,
                    ProfileInfoList = new List<LightingPatternSettings>
                    {
                        new LightingPatternSettings()
                        {
                            // PatternMode is a separate field from the mode Name. Here the pattern
                            // is FIXED while the mode is CUSTOM.
                            PatternMode = "FIXED",
                            ProfileName = "Default",
                            Speed = 2,
                            ColorThList = InitialCustomDefaultColorList()
                        }
                    }
                }
            };

            return defaultCustomTab;
        }

        /// <summary>
        /// Creates a new ColorRGB of 0,0,255 for each of forty entries. Changing the loop bound
        /// changes how many colors the default custom profile starts with.
        /// </summary>
        private List<ColorRGB> InitialCustomDefaultColorList()
        {
            List<ColorRGB> defaultColorRGB = new List<ColorRGB>();

            // If an exception is thrown, the entries added so far are returned and the stack trace
            // is posted.
            try
            {
                for (int i = 0; i < 40; i++)
                {
                    ColorRGB colorSet = new ColorRGB()
                    {
                        R = 0,
                        G = 0,
                        B = 255
                    };

                    defaultColorRGB.Add(colorSet);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }

            return defaultColorRGB;
        }

        /// <summary>
        /// The audio tab's current mode is AUDIO, with one profile using the LEVEL pattern and
        /// eight colors. Speed is not set here, so it keeps whatever default
        /// LightingPatternSettings gives it, unlike the preset, smart and custom defaults, which
        /// all set speed 2.
        /// </summary>
        private LightingAudioStructure InitialDefaultAudioTab()
        {
            // Create default Audio data
            LightingAudioStructure defaultAudio = new LightingAudioStructure()
            {
                CurrentSelectMode = new LightingPatternChannelInfo()
                {
                    Name = "AUDIO",
                    ProfileIndex = 0,
                    ProfileInfoList = new List<LightingPatternSettings>()
                    {
                        new LightingPatternSettings()
                        {
                            PatternMode = "LEVEL",
                            ProfileName = "Default",
                            ColorThList = new List<ColorRGB>()
                            {
                                new ColorRGB()
                                {
                                    // Each of the eight colors is its own new object in a fixed
                                    // order, from 255,0,0 first to 200,0,255 last. Reordering them
                                    // changes the order in which the profile lists them.
                                    R = 255,
                                    G = 0,
                                    B = 0
                                },
                                new ColorRGB()
                                {
                                    R = 255,
                                    G = 162,
                                    B = 0
                                },
                                new ColorRGB()
                                {
                                    R = 255,
                                    G = 255,
                                    B = 0
                                },
                                new ColorRGB()
                                {
                                    R = 0,
                                    G = 255,
                                    B = 0
                                },
                                new ColorRGB()
                                {
                                    R = 0,
                                    G = 255,
                                    B = 255
                                },
                                new ColorRGB()
                                {
                                    R = 0,
                                    G = 0,
                                    B = 255
                                },
                                new ColorRGB()
                                {
                                    R = 150,
                                    G = 0,
                                    B = 255
                                },
                                new ColorRGB()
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

            return defaultAudio;
        }

        /// <summary>
        /// Copies name, profile index and profile list from the preset tab's current mode into both
        /// channels and marks both as on the PRESET tab. defaulPrestInfo.CurrentSelectMode and both
        /// channel objects must already exist. There is no try block here, so a
        /// NullReferenceException would propagate out of InitialLightingPage.
        /// </summary>
        private void InitialDefaultCurrentChannel(LightingAllChannelMode currentChannel, LightingPresetStructure defaulPrestInfo)
        {
            // Set the Default Channels Mode 
            //Include Mode name 、ProfileIndex 、List For Profile Setting、TabPage Select

            currentChannel.LogoLed.Name = currentChannel.RingLed.Name = defaulPrestInfo.CurrentSelectMode.Name;
            currentChannel.LogoLed.ProfileIndex = currentChannel.RingLed.ProfileIndex = defaulPrestInfo.CurrentSelectMode.ProfileIndex;
            // The chained assignment gives both channels the same reference. Both therefore hold
            // one shared list, not two copies.
            currentChannel.LogoLed.ProfileInfoList = currentChannel.RingLed.ProfileInfoList = defaulPrestInfo.CurrentSelectMode.ProfileInfoList;
            currentChannel.LogoLed.SelectTab = currentChannel.RingLed.SelectTab = "PRESET";
        }
        #endregion
    }
}
