/*
 * Builds and holds the saved settings for one lighting device. LumiH7SettingStructure pairs a
 * device number, a timestamp and the last selected channel with a lighting page that
 * InitialLumiH7SettingsControl fills with defaults. InitialLightingPage first assembles the
 * preset, smart, custom, audio and game tabs. It then copies the preset tab's current mode into
 * both LED channels, so the channels start in step with that tab. InitialDefaultProfile supplies
 * each mode's single default profile, chosen by the mode name string, while the remaining classes
 * are plain property containers for CPU and GPU overclock values and for sync settings.
 */
using System;
using System.Collections.Generic;

// debug
using System.Diagnostics;

namespace CAMV2.Hardware.Detect.GarvanorComponentSetting
{
    /// <summary>
    /// Holds one device's lighting state; a new instance has a null LightingPage until
    /// InitialLumiH7Settings or the setter assigns one.
    /// </summary>
    public class LumiH7SettingStructure
    {
        /// <summary>
        /// Light mode struction
        /// </summary>
        private LightingStucture _LightingPage;
        public LightingStucture LightingPage
        {
            get
            {
                return this._LightingPage;
            }
            set
            {
                this._LightingPage = value;
            }
        }

        /// <summary>
        /// For hold the device number to same device type
        /// </summary>
        private int _DeviceNumber;
        public int DeviceNumber
        {
            get { return this._DeviceNumber; }
            set { this._DeviceNumber = value; }
        }

        /// <summary>
        /// Updated date
        /// </summary>
        private DateTime _UpdateDate;
        public DateTime UpdateDate
        {
            get { return this._UpdateDate; }
            set { this._UpdateDate = value; }
        }

        private int _WhichChannelSelect; // last select tab select
        public int WhichChannelSelect
        {
            get { return this._WhichChannelSelect;}
            set { this._WhichChannelSelect = value; }
        }

        /// <summary>
        /// Replaces any existing lighting page with a newly built default tree, so earlier edits to
        /// LightingPage are dropped. The channel selection goes back to 0, and the given date and
        /// device number are stored as passed, with no range checks.
        /// </summary>
        public void InitialLumiH7Settings(DateTime updateDate,int deviceNumber)
        {
            InitialLumiH7SettingsControl InitControl = new InitialLumiH7SettingsControl();
            this.LightingPage = InitControl.InitialLightingPage();
            this.DeviceNumber = deviceNumber;
            this.UpdateDate = updateDate;
            this.WhichChannelSelect = 0;
        }

    }

    /// <summary>
    /// Stateless builder for the default lighting tree; every object in the tree is created fresh
    /// on each call, so pages from separate calls share no lists or colors.
    /// </summary>
    public class InitialLumiH7SettingsControl
    {
        public LightingStucture InitialLightingPage()
        {
            // Both LED channels are created empty here, and their mode fields are filled only by
            // InitialDefaultCurrentChannel below. WhichTabSelect starts at PRESET, matching the
            // SelectTab string later written into both channels.
            LightingStucture _LightingPage = new LightingStucture()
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
            // Must run after the initializer, because it reads PresetTab and writes into LogoLed
            // and RingLed, which would be null before this point. Afterwards both channels carry
            // the preset tab's FIXED mode: name FIXED, index 0, and one Default profile holding
            // one blue color.
            InitialDefaultCurrentChannel(_LightingPage.Channels,_LightingPage.PresetTab);
            return _LightingPage;
        }

        /// <summary>
        /// Returns a list holding a single profile named Default at speed 2, whose colors depend on
        /// the mode name. Names with no case, such as FIXED, BREATHING, MARQUEE, SPECTRUM WAVE and
        /// WINGS, fall to the default branch and get one blue entry, and so does a null name.
        /// Matching is exact and case-sensitive, so "fixed" or "Gpu Temp" would also get the
        /// default. Each call makes new objects, so no two modes share a profile or a color list.
        /// </summary>
        private List<PresetSettings> InitialDefaultProfile(string whichMode)
        { 
            List<PresetSettings> _CurrentProfileList = new List<PresetSettings>();
            // The name Default and speed 2 are the same for every mode; only the color list built
            // below varies.
            PresetSettings _DefaultPrestProfile = new PresetSettings()
            {
                ProfileName = "Default",
                Speed = 2,
                ColorThList = new List<ColorRGB>()
            };
            // The profile is added only as the last step inside the try block. If anything throws
            // before that, the stack trace is posted and an empty list is returned, which has no
            // entry at ProfileIndex 0.
            try
            {
                switch (whichMode)
                {
                    // Three colors in the order red, green, blue.
                    case "FADING":
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 255, B = 0 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        break;
                    // Two colors, blue then green; ALTERNATING below also gets two, but blue then
                    // red.
                    case "COVERING MARQUEE":
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 255, B = 0 });
                        break;
                    case "PULSE":
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        break;
                    case "ALTERNATING":
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        break;
                    // Nine colors in three equal bands from blue to red: entries 0 to 2 are blue,
                    // 3 to 5 are purple (170, 0, 255) and 6 to 8 are red. CPU TEMP and RPM use
                    // exactly the same list.
                    case "GPU TEMP":
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        break;
                    case "CPU TEMP":
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        break;
                    // FPS reverses the band order and changes the band sizes: two red, two purple,
                    // then five blue, which is still nine entries in total.
                    case "FPS":
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 }); 
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        break;
                    case "RPM":
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 170, G = 0, B = 255 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 }); 
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 255, G = 0, B = 0 });
                        break;
                    // A single color, R 228, G 60, B 0.
                    case "CANDLE":
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 228, G = 60, B = 0 });
                        break;
                    default:
                        _DefaultPrestProfile.ColorThList.Add(new ColorRGB() { R = 0, G = 0, B = 255 });
                        break;
                }
                _CurrentProfileList.Add(_DefaultPrestProfile);
            } catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            return _CurrentProfileList;
        }
        /// <summary>
        /// Builds the preset tab with one entry for each of the nine preset modes, every one at
        /// ProfileIndex 0 with its own default profile list. CurrentSelectMode is a separate FIXED
        /// entry made by another InitialDefaultProfile call. It starts equal to Fixed but holds
        /// distinct objects, so changing one does not change the other.
        /// </summary>
        private LightingPresetStructure InitialDefaultPrestTab()
        {
            LightingPresetStructure _DefaultPrestInfo = new LightingPresetStructure()
            {
                AllPrestMode = new LightingPresetAllMode()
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
                    }
                },
                CurrentSelectMode = new PresetChannelInfo()//FIXED
                {
                    Name = "FIXED",
                    ProfileIndex = 0,
                    ProfileInfoList = InitialDefaultProfile("FIXED")
                }
            };
            return _DefaultPrestInfo;
        }

        /// <summary>
        /// The smart tab has four modes named GPU TEMP, CPU TEMP, FPS and RPM, each with nine
        /// colors. CurrentSelectMode is an independent GPU TEMP entry, not the same object as
        /// GpuTemp.
        /// </summary>
        private LightingSmartStructure InitialDefaultSmartTab()
        {
            LightingSmartStructure _DefaultSmartInfo = new LightingSmartStructure()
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
            return _DefaultSmartInfo;
        }

        /// <summary>
        /// The custom tab keeps no collection of all modes, only a current mode named CUSTOM. That
        /// mode holds one FIXED pattern profile at speed 2 with the 40 colors from
        /// InitialCustomDefaultColorList.
        /// </summary>
        private LightingCustomStructure InitialDefaultCustomTab()
        {
            LightingCustomStructure _DefaultCustomInfo = new LightingCustomStructure()
            {
                CurrentSelectMode = new LightingPatternChannelInfo()
                {
                    Name = "CUSTOM",
                    ProfileIndex = 0,
                    ProfileInfoList = new List<LightingPatternSettings>
                    {
                        new LightingPatternSettings()
                        {
                            PatternMode = "FIXED",
                            ProfileName = "Default",
                            Speed = 2,
                            ColorThList = InitialCustomDefaultColorList()
                        }
                    }
                }
            };
            return _DefaultCustomInfo;
        }

        /// <summary>
        /// Returns 40 blue entries, each a distinct ColorRGB, so changing one slot leaves the
        /// others untouched. If an exception occurs partway through the loop, the stack trace is
        /// posted and the partly filled list is returned.
        /// </summary>
        private List<ColorRGB> InitialCustomDefaultColorList()
        {
            List<ColorRGB> _Out = new List<ColorRGB>();
            try
            {
                for(int i=0;i < 40;i++)
                {
                    ColorRGB _DefaultColor = new ColorRGB()
                    {
                        R = 0,
                        G = 0,
                        B = 255
                    };
                    _Out.Add(_DefaultColor);
                }
            } catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            return _Out;
        }
        /// <summary>
        /// The audio tab's current mode, AUDIO, holds one LEVEL pattern with eight colors running
        /// red, orange, yellow, green, cyan, blue and two purples. Unlike the custom tab, Speed is
        /// not set here, so it keeps whatever value LightingPatternSettings starts with.
        /// </summary>
        private LightingAudioStructure InitialDefaultAudioTab()
        {
            LightingAudioStructure _DefaultAudioInfo = new LightingAudioStructure()
            {
                CurrentSelectMode =  new LightingPatternChannelInfo()
                {
                    Name = "AUDIO",
                    ProfileIndex = 0,
                    ProfileInfoList = new List<LightingPatternSettings>
                    {
                        new LightingPatternSettings()
                        {
                            PatternMode = "LEVEL",
                            ProfileName = "Default",
                            ColorThList = new List<ColorRGB>
                            {
                                new ColorRGB(){R = 255 ,G = 0, B = 0},
                                new ColorRGB(){R = 255 ,G = 162, B = 0},
                                new ColorRGB(){R = 255 ,G = 255, B = 0},
                                new ColorRGB(){R = 0 ,G = 255, B = 0},
                                new ColorRGB(){R = 0 ,G = 255, B = 255},
                                new ColorRGB(){R = 0 ,G = 0, B = 255 },
                                new ColorRGB(){R = 150 ,G = 0, B = 255 },
                                new ColorRGB(){R = 200 ,G = 0, B = 255 }
                            }
                        }
                    }
                }
            };
            return _DefaultAudioInfo;
        }

        /// <summary>
        /// Copies the name, profile index and profile list from the preset tab's current mode into
        /// both LED channels and marks both as being on the PRESET tab. Each chained assignment
        /// evaluates its right side once and passes that same value to both setters. Both channels
        /// are therefore handed the very list object that the preset tab's current mode holds, not
        /// copies of it. Throws if either channel or the preset mode is null.
        /// </summary>
        private void InitialDefaultCurrentChannel(LightingAllChannelMode currentChannel, LightingPresetStructure defaulPrestInfo)
        {
            currentChannel.LogoLed.Name = currentChannel.RingLed.Name = defaulPrestInfo.CurrentSelectMode.Name;
            currentChannel.LogoLed.ProfileIndex = currentChannel.RingLed.ProfileIndex = defaulPrestInfo.CurrentSelectMode.ProfileIndex;
            currentChannel.LogoLed.ProfileInfoList = currentChannel.RingLed.ProfileInfoList = defaulPrestInfo.CurrentSelectMode.ProfileInfoList;
            currentChannel.LogoLed.SelectTab = currentChannel.RingLed.SelectTab = "PRESET";
        }
    }

    /// <summary>
    /// Groups the CPU and GPU overclock settings; both properties are null until assigned, since no
    /// defaults are built for them.
    /// </summary>
    public class OverclockStructure
    {
        private CpuOverclockStructure _CpuSetting; // cpu oc setting
        private GpuOverclockStructure _GpuSetting; // gpu oc setting

        public CpuOverclockStructure CpuSetting
        {
            get { return _CpuSetting; }
            set { _CpuSetting = value; }
        }

        public GpuOverclockStructure GpuSetting
        {
            get { return _GpuSetting;}
            set { _GpuSetting = value; }
        }

    }

    /// <summary>
    /// Plain store of CPU overclock values with no validation. ReferenceClock and CoreRatio use
    /// decimal, and CoreRatio is null until assigned.
    /// </summary>
    public class CpuOverclockStructure
    {
        private bool _IsAllowed;
        private bool _IsAutoStart;
        private int _ModeIndex;
        private decimal _ReferenceClock;
        private decimal[] _CoreRatio;
        private DateTime _UpdateDate;
        public bool IsAllowed
        {
            get { return _IsAllowed; }
            set { _IsAllowed = value; }
        }
        public bool IsAutoStart
        {
            get { return _IsAutoStart; }
            set { _IsAutoStart = value; }
        }
        public int ModeIndex
        {
            get { return _ModeIndex; }
            set { _ModeIndex = value; }
        }
        public decimal ReferenceClock
        {
            get { return _ReferenceClock; }
            set { _ReferenceClock = value; }
        }
        /// <summary>
        /// The getter returns the stored array itself, so writing an element through it changes
        /// this object's ratios.
        /// </summary>
        public decimal[] CoreRatio
        {
            get { return _CoreRatio; }
            set { _CoreRatio = value; }
        }
        public DateTime UpdateDate
        {
            get { return _UpdateDate; }
            set { _UpdateDate = value; }
        }
    }

    /// <summary>
    /// Plain store of GPU overclock values. The three lists are null until assigned, and nothing
    /// here checks ranges or keeps the per-fan lists the same length.
    /// </summary>
    public class GpuOverclockStructure
    {
        private bool _IsAllowed;
        private bool _IsAutoStart;
        private bool _IsOC;
        private bool _IsFanEnable;
        private bool _IsClockingEnable;
        private double _PowerLimit;
        private double _CoreClockOffset;
        private double _MemoryClockOffset;
        private List<int> _FanModeIndex;
        private List<int> _ManualRPMValue;
        private List<V2CustomFan> _CustomMode;
        private DateTime _UpdateDate;

        public bool IsAllowed
        {
            get { return _IsAllowed; }
            set { _IsAllowed = value; }
        }
        public bool IsAutoStart
        {
            get { return _IsAutoStart; }
            set { _IsAutoStart = value; }
        }
        public bool IsOC
        {
            get { return _IsOC; }
            set { _IsOC = value; }
        }
        public bool IsFanEnable
        {
            get { return _IsFanEnable; }
            set { _IsFanEnable = value; }
        }
        public bool IsClockingEnable 
        {
            get { return _IsClockingEnable; }
            set { _IsClockingEnable = value; }
        }
        public double PowerLimit
        {
            get { return _PowerLimit;}
            set { _PowerLimit = value; }
        }
        public double CoreClockOffset
        {
            get { return _CoreClockOffset;}
            set { _CoreClockOffset = value; }
        }
        public double MemoryClockOffset
        {
            get { return _MemoryClockOffset;}
            set { _MemoryClockOffset = value; }
        }
        /// <summary>
        /// The getters return the stored lists, so adding or removing items through them changes
        /// this object directly.
        /// </summary>
        public List<int> FanModeIndex
        {
            get { return _FanModeIndex;}
            set { _FanModeIndex = value; }
        }
        public List<int> ManualRPMValue
        {
            get { return _ManualRPMValue; }
            set { _ManualRPMValue = value; }
        }
        public List<V2CustomFan> CustomMode
        {
            get { return _CustomMode;}
            set { _CustomMode = value; }
        }
        public DateTime UpdateDate
        {
            get { return _UpdateDate; }
            set { _UpdateDate = value; }
        }
    }

    /// <summary>
    /// Pairs lighting and cooling sync settings; both are null until set.
    /// </summary>
    public class SyncModeSettingStructure
    {
        private LightingSyncStructure _LightingSync;
        private CoolingSyncStructure _CoolingSync;

        public LightingSyncStructure LightingSync
        {
            get { return _LightingSync; }
            set { _LightingSync = value; }
        }
        public CoolingSyncStructure CoolingSync
        {
            get { return _CoolingSync; }
            set { _CoolingSync = value; }
        }
    }

    /// <summary>
    /// Holds the same lighting page type as LumiH7SettingStructure, but with a sync flag in place
    /// of a device number. This class builds no default page, so LightingPage stays null until a
    /// caller assigns it.
    /// </summary>
    public class LightingSyncStructure
    {
        private LightingStucture _LightingPage;
        private DateTime _UpdateDate;
        /// <summary>
        /// False on a new instance, as for any bool field that is never assigned.
        /// </summary>
        private bool _SyncEnable;
        public LightingStucture LightingPage
        {
            get { return this._LightingPage; }
            set { this._LightingPage = value; }
        }
        public DateTime UpdateDate
        {
            get { return this._UpdateDate; }
            set { this._UpdateDate = value; }
        }
        public bool SyncEnable
        {
            get { return this._SyncEnable; }
            set { this._SyncEnable = value; }
        }
    }
}
