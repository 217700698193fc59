using System.Collections.Generic;
using System.Linq;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.Core
{
    /// <summary>
    /// Builds the lighting page used when all lighting devices are synchronised: only what every ready device
    /// can show, keeping the selections of the previous sync page; and writes a sync page into one device's page.
    /// </summary>
    public class InitailSyncLighingHelper
    {
        /// <summary>
        /// This is the sync page from before and may be null. Its selections win over those of the
        /// devices.
        /// </summary>
        private readonly LightingStucture _preSyncPage;

        public InitailSyncLighingHelper(LightingStucture preSyncPage)
        {
            _preSyncPage = preSyncPage;
        }

        /// <summary>
        /// Kinds are checked in the order Kraken X, Lumi H7, Hue+, and null pages are dropped. A
        /// kind is ready when its name is a key of readyComponents; the counts are never read.
        /// </summary>
        private static List<LightingStucture> ReadyPages(Dictionary<string, int> readyComponents, TuningSettingStructure settings)
        {
            var pages = new List<LightingStucture>();
            if (readyComponents.ContainsKey("KrakenX") && settings.KrakenXSettingsList != null) pages.AddRange(settings.KrakenXSettingsList.Select(a => a.LightingPage));
            if (readyComponents.ContainsKey("LumiH7") && settings.LumiH7SettingsList != null) pages.AddRange(settings.LumiH7SettingsList.Select(a => a.LightingPage));
            if (readyComponents.ContainsKey("HuePlus") && settings.HuePlusSettingsList != null) pages.AddRange(settings.HuePlusSettingsList.Select(a => a.LightingPage));
            return pages.Where(a => a != null).ToList();
        }

        // the modes every device has are those of the base PresetAllMode.
        public PresetAllMode GetTotalComponentsPreset(Dictionary<string, int> readyComponents, TuningSettingStructure settings)
        {
            // The previous sync page wins. Otherwise the first ready device page that has modes is
            // used. The result is null when neither has any.
            PresetAllMode from = _preSyncPage?.PresetTab?.AllPrestMode ?? ReadyPages(readyComponents, settings).Select(a => a.PresetTab?.AllPrestMode).FirstOrDefault(a => a != null);
            if (from == null) return null;
            // Only the nine listed modes are carried into the new LightingPresetAllMode.
            return new LightingPresetAllMode()
            {
                Fixed = from.Fixed, Breathing = from.Breathing, Fading = from.Fading, Marquee = from.Marquee, CoveringMarquee = from.CoveringMarquee,
                Pulse = from.Pulse, SpectrumWave = from.SpectrumWave, Alternating = from.Alternating, Wings = from.Wings
            };
        }

        public LightingPresetStructure GetSyncPreset(PresetAllMode allMode)
        {
            return new LightingPresetStructure()
            {
                AllPrestMode = allMode,
                CurrentSelectMode = _preSyncPage?.PresetTab?.CurrentSelectMode ?? allMode?.Fixed
            };
        }

        // the RPM mode follows the Kraken X fan: only when Kraken X is the only kind of device.
        public SmartAllMode GetTotalComponentsSmart(Dictionary<string, int> readyComponents, TuningSettingStructure settings)
        {
            SmartAllMode from = _preSyncPage?.SmartTab?.AllSmartMode ?? ReadyPages(readyComponents, settings).Select(a => a.SmartTab?.AllSmartMode).FirstOrDefault(a => a != null);
            if (from == null) return null;
            // All is true for an empty key set, so with no ready components the RPM mode is kept.
            bool onlyKrakenX = readyComponents.Keys.All(a => a == "KrakenX");
            return new SmartAllMode() { CpuTemp = from.CpuTemp, GpuTemp = from.GpuTemp, FpsMode = from.FpsMode, RpmMode = onlyKrakenX ? from.RpmMode : null };
        }

        public LightingSmartStructure GetSyncSmart(SmartAllMode allMode)
        {
            return new LightingSmartStructure()
            {
                AllSmartMode = allMode,
                CurrentSelectMode = _preSyncPage?.SmartTab?.CurrentSelectMode ?? allMode?.CpuTemp
            };
        }

        public LightingPatternChannelInfo GetTotalComponentsAudio(Dictionary<string, int> readyComponents, TuningSettingStructure settings)
        {
            // Only the selected audio pattern is taken, because the audio tab holds no list of
            // modes.
            return _preSyncPage?.AudioTab?.CurrentSelectMode ?? ReadyPages(readyComponents, settings).Select(a => a.AudioTab?.CurrentSelectMode).FirstOrDefault(a => a != null);
        }

        public LightingAudioStructure GetSyncAudio(LightingPatternChannelInfo audioMode)
        {
            return new LightingAudioStructure() { CurrentSelectMode = audioMode };
        }

        public LightingAllChannelMode GetSyncChannelInfo(byte isLedOnOff, string selectTab, PresetChannelInfo selectMode)
        {
            // Logo and ring LEDs get two separate channel objects with the same values, and both
            // take the selection's ProfileInfoList as it is.
            return new LightingAllChannelMode()
            {
                LogoLed = NewChannel(isLedOnOff, selectTab, selectMode),
                RingLed = NewChannel(isLedOnOff, selectTab, selectMode)
            };
        }

        private static LightingChannelMode NewChannel(byte isLedOnOff, string selectTab, PresetChannelInfo selectMode)
        {
            return new LightingChannelMode()
            {
                Name = selectMode?.Name,
                SelectTab = selectTab,
                ProfileIndex = selectMode != null ? selectMode.ProfileIndex : 0,
                ProfileInfoList = selectMode?.ProfileInfoList,
                IsLedOnOff = isLedOnOff
            };
        }

        // the device keeps its own modes and LED on/off; the selection comes from the sync page.
        public LightingStucture UpdateSyncSettings(LightingStucture syncPage, LightingStucture componentPage, int index, string componentType)
        {
            // Work is done on a deep copy, so componentPage is left unchanged.
            var result = DeepCloneHelper.DeepClone(componentPage);
            result.WhichTabSelect = syncPage.WhichTabSelect;
            // A tab missing on either page keeps the device's own selection.
            if (syncPage.PresetTab != null && result.PresetTab != null) result.PresetTab.CurrentSelectMode = syncPage.PresetTab.CurrentSelectMode;
            if (syncPage.SmartTab != null && result.SmartTab != null) result.SmartTab.CurrentSelectMode = syncPage.SmartTab.CurrentSelectMode;
            if (syncPage.AudioTab != null && result.AudioTab != null) result.AudioTab.CurrentSelectMode = syncPage.AudioTab.CurrentSelectMode;
            if (syncPage.Channels != null && result.Channels != null)
            {
                // LED on/off is read before the channels are replaced and is written back after.
                // Without this, the sync page would switch the device's LEDs.
                byte logo = result.Channels.LogoLed.IsLedOnOff, ring = result.Channels.RingLed.IsLedOnOff;
                result.Channels = DeepCloneHelper.DeepClone(syncPage.Channels);
                result.Channels.LogoLed.IsLedOnOff = logo;
                result.Channels.RingLed.IsLedOnOff = ring;
            }
            return result;
        }
    }
}
