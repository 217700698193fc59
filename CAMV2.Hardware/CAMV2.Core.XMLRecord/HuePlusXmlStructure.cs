/*
 * Defines the record that XmlSerializer reads and writes under a root element named File. It holds
 * a device's identity, per-mode preset lists, custom per-LED colour sets and audio smart-lighting
 * state. The types carry no logic, and every member is a public get/set property so the serializer
 * can round-trip it. Each class relies on its implicit parameterless constructor, which the
 * serializer needs.
 */
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CAMV2.Core.XMLRecord
{
    [XmlRoot("File"), XmlType("File")]
    public class HuePlusXmlStructure
    {
        public string DeviceID { get; set; }
        public string DeviceFwNumber { get; set; }
        /// <summary>
        /// XmlSerializer writes each array as a wrapper element with one child per entry, so the
        /// array lengths are whatever was saved; nothing here checks them.
        /// </summary>
        public bool[] IfChannelsSettingWork { get; set; }
        public int[] ChannelModeProfileIndex { get; set; }
        public string[] SelectedModeName { get; set; }
        public string WhichPage { get; set; }
        /// <summary>
        /// On/off states are plain strings, so any text is accepted and round-tripped, and callers
        /// must agree on the values.
        /// </summary>
        public string PowerOnOff { get; set; }
        public string Channel1OnOff { get; set; }
        public string Channel2OnOff { get; set; }
        /// <summary>
        /// A null list is left out of the XML and comes back as null.
        /// </summary>
        public List<PresetSettings> Fixed { get; set; }
        public List<PresetSettings> Breathing { get; set; }
        public List<PresetSettings> Fading { get; set; }
        public List<PresetSettings> Marquee { get; set; }
        public List<PresetSettings> CoveringMarquee { get; set; }
        public List<PresetSettings> Pulse { get; set; }
        public List<PresetSettings> SpectrumWave { get; set; }
        public List<PresetSettings> Alternating { get; set; }
        public List<PresetSettings> Candle { get; set; }
        public List<AudioSettings> Audio { get; set; }
        public List<PresetSettings> SmartModeGpuTemp { get; set; }
        public List<PresetSettings> SmartModeCpuTemp { get; set; }
        public List<PresetSettings> SmartModeFps { get; set; }
        public List<HuePlusCustom> Custom { get; set; }
        public SmartLighting AudioSmartLighting { get; set; }
        /// <summary>
        /// Stored as text, so no date format is enforced.
        /// </summary>
        public string UpdateDate { get; set; }
        public LightingGameStructure GameMode { get; set; }
        public List<PresetSettings> Wings { get; set; }
        public List<PresetSettings> RPM { get; set; }
    }
    public class AudioSettings
    {
        public string ProfileName { get; set; }
        public string PatternMode { get; set; }
        public List<ColorRGB> ColorThList { get; set; }
    }
    public class HuePlusCustom
    {
        public string ProfileName { get; set; }
        public string PatternMode { get; set; }
        public byte Speed { get; set; }
        public List<HuePlusCustomSet> ColorThSets { get; set; }
    }
    public class HuePlusCustomSet
    {
        /// <summary>
        /// XmlSerializer writes byte arrays as base64 text, not as one element per value.
        /// </summary>
        public byte[] LedThR { get; set; }
        public byte[] LedThG { get; set; }
        public byte[] LedThB { get; set; }
    }
    public class SmartLighting
    {
        public bool IfEnable { get; set; }
        public string ModeName { get; set; }
        public int ProfileIndex { get; set; }
        public string OriginalSettingModeName { get; set; }
        public int OriginalSettingProfileIndex { get; set; }
        public bool OriginalSettingIfSyncChannel { get; set; }
    }
}
