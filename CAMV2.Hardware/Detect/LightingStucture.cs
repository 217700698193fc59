/*
 * Data classes for one device's lighting settings, written through both Newtonsoft JSON and
 * XmlSerializer. A page holds the logo and ring channel state plus one structure per tab. The
 * preset and smart tabs pick a PresetChannelInfo whose ProfileIndex selects one PresetSettings;
 * the custom and audio tabs do the same with pattern settings. The set of preset modes is
 * polymorphic, with subclasses adding modes, and both serializers are told the runtime types.
 * LightingGameStructure(true) fills default game colours, while the parameterless constructor
 * leaves them null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using Newtonsoft.Json;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Lighting page of one device: the channels and the settings of each tab.
    /// </summary>
    public class LightingStucture
    {
        public LightingAllChannelMode Channels { get; set; }
        public LightingPresetStructure PresetTab { get; set; }
        public LightingSmartStructure SmartTab { get; set; }
        public LightingCustomStructure CustomTab { get; set; }
        public LightingAudioStructure AudioTab { get; set; }
        public LightingGameStructure GameTab { get; set; }
        public string WhichTabSelect { get; set; }
    }

    public class LightingAllChannelMode
    {
        public LightingChannelMode LogoLed { get; set; }
        public LightingChannelMode RingLed { get; set; }
    }

    public class LightingChannelMode
    {
        public string Name { get; set; }
        public string SelectTab { get; set; }
        public int ProfileIndex { get; set; }
        public List<PresetSettings> ProfileInfoList { get; set; }
        /// <summary>
        /// KrakenControl sends the LED as enabled only when this is 0.
        /// </summary>
        public byte IsLedOnOff { get; set; }
    }

    public class LightingPresetStructure
    {
        /// <summary>
        /// KrakenControl serializes this to spot changes and reads its Name, ProfileIndex and
        /// ProfileInfoList.
        /// </summary>
        public PresetChannelInfo CurrentSelectMode { get; set; }

        // the runtime type (Hue+, Kraken X or common) is kept through JSON
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public PresetAllMode AllPrestMode { get; set; }
    }

    /// <summary>
    /// XmlSerializer needs these to write and read a subclass held in a base-typed property.
    /// </summary>
    [XmlInclude(typeof(HuePlusPresetAllMode)), XmlInclude(typeof(KrakenXPresetAllMode)), XmlInclude(typeof(LightingPresetAllMode))]
    public class PresetAllMode
    {
        public PresetChannelInfo Fixed { get; set; }
        public PresetChannelInfo Breathing { get; set; }
        public PresetChannelInfo Fading { get; set; }
        public PresetChannelInfo Marquee { get; set; }
        public PresetChannelInfo CoveringMarquee { get; set; }
        public PresetChannelInfo Pulse { get; set; }
        public PresetChannelInfo SpectrumWave { get; set; }
        public PresetChannelInfo Alternating { get; set; }
        public PresetChannelInfo Wings { get; set; }
    }

    public class HuePlusPresetAllMode : PresetAllMode
    {
        public PresetChannelInfo Candle { get; set; }
    }

    public class KrakenXPresetAllMode : PresetAllMode
    {
        public PresetChannelInfo TaiChi { get; set; }
        public PresetChannelInfo WaterCooler { get; set; }
        public PresetChannelInfo Loading { get; set; }
    }

    /// <summary>
    /// Adds no modes; a concrete type for devices with only the base set.
    /// </summary>
    public class LightingPresetAllMode : PresetAllMode
    {
    }

    public class LightingSmartStructure
    {
        public PresetChannelInfo CurrentSelectMode { get; set; }
        public SmartAllMode AllSmartMode { get; set; }
    }

    public class SmartAllMode
    {
        public PresetChannelInfo GpuTemp { get; set; }
        public PresetChannelInfo CpuTemp { get; set; }
        public PresetChannelInfo FpsMode { get; set; }
        public PresetChannelInfo RpmMode { get; set; }
    }

    public class PresetChannelInfo
    {
        public string Name { get; set; }
        /// <summary>
        /// Must be a valid index into ProfileInfoList for the code that reads the chosen profile.
        /// </summary>
        public int ProfileIndex { get; set; }
        public List<PresetSettings> ProfileInfoList { get; set; }
    }

    public class PresetSettings
    {
        public string ProfileName { get; set; }
        /// <summary>
        /// Colours by position: KrakenControl sends the first two, and LightingCommonBackend picks
        /// one along the list from a reading.
        /// </summary>
        public List<ColorRGB> ColorThList { get; set; }
        /// <summary>
        /// KrakenControl sends this as both interval bytes, raising 0 to 1.
        /// </summary>
        public byte Speed { get; set; }
        public byte Direction { get; set; }
        public byte OptionByte { get; set; }
        public byte LedGroupSize { get; set; }
    }

    public class LightingCustomStructure
    {
        public LightingPatternChannelInfo CurrentSelectMode { get; set; }
    }

    public class LightingAudioStructure
    {
        public LightingPatternChannelInfo CurrentSelectMode { get; set; }
    }

    public class LightingPatternChannelInfo
    {
        public string Name { get; set; }
        public int ProfileIndex { get; set; }
        public List<LightingPatternSettings> ProfileInfoList { get; set; }
    }

    public class LightingPatternSettings
    {
        public string ProfileName { get; set; }
        /// <summary>
        /// LightingCommonBackend reads "BASS" as the bass level; any other value means the playback
        /// volume.
        /// </summary>
        public string PatternMode { get; set; }
        public List<ColorRGB> ColorThList { get; set; }
        public byte Speed { get; set; }
    }

    /// <summary>
    /// Game tab: CS:GO colours (C4 bomb, health, grenade).
    /// </summary>
    public class LightingGameStructure
    {
        public CsGoGameSetting CsGoSetting { get; set; }

        /// <summary>
        /// For deserializers; leaves CsGoSetting null.
        /// </summary>
        public LightingGameStructure()
        {
        }

        public LightingGameStructure(bool isInitial)
        {
            if (!isInitial) return;
            var health = new List<ColorRGB>();
            // Ten steps with integer division: i = 0 gives (0, 255, 0), i = 1 gives (28, 227, 0),
            // i = 9 gives (255, 0, 0).
            for (var i = 0; i < 10; i++)
            {
                // from green (full health) to red
                health.Add(new ColorRGB { R = (byte)(i * 255 / 9), G = (byte)(255 - i * 255 / 9), B = 0 });
            }
            // Game colours start with IsApply false.
            CsGoSetting = new CsGoGameSetting
            {
                IsApply = false,
                ColorInfo = new List<GameColorList>
                {
                    new GameColorList
                    {
                        ProfileName = "C4Mode",
                        ColorThList = new List<ColorRGB> { new ColorRGB { R = 255, G = 0, B = 0 }, new ColorRGB { R = 255, G = 255, B = 0 } }
                    },
                    new GameColorList { ProfileName = "HealthMode", ColorThList = health },
                    new GameColorList
                    {
                        ProfileName = "GrenadeMode",
                        ColorThList = new List<ColorRGB>
                        {
                            new ColorRGB { R = 255, G = 255, B = 255 },
                            new ColorRGB { R = 255, G = 80, B = 0 },
                            new ColorRGB { R = 128, G = 128, B = 128 }
                        }
                    }
                }
            };
        }
    }

    public class CsGoGameSetting
    {
        public bool IsApply { get; set; }
        public List<GameColorList> ColorInfo { get; set; }
    }

    public class GameColorList
    {
        public string ProfileName { get; set; }
        public List<ColorRGB> ColorThList { get; set; }
    }
}
