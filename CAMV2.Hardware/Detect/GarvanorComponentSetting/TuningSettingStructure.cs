/*
 * Holds the tuning settings saved as TuningSettings.json: per-device lists for each device family,
 * a sync block and an overclock block. Nested enums name the numeric modes and temperature
 * sources. InitialSyncSettings resets the lighting sync from a deep copy of one lighting page, so
 * later edits to that page do not reach the sync settings.
 */
using System;
using System.Collections.Generic;
using CAMV2.Core.XMLRecord;

namespace CAMV2.Hardware.Detect.GarvanorComponentSetting
{
    /// <summary>
    /// All tuning settings (TuningSettings.json): cooling and lighting of every device, sync and overclock.
    /// </summary>
    public class TuningSettingStructure
    {
        public DateTime UpdateDate { get; set; }
        public List<GridSettingStructure> GridSettingsList { get; set; }
        public List<KrakenSettingStructure> KrakenSettingsList { get; set; }
        public List<KrakenXSettingStructure> KrakenXSettingsList { get; set; }
        public List<HuePlusSettingStructure> HuePlusSettingsList { get; set; }
        public List<LumiH7SettingStructure> LumiH7SettingsList { get; set; }
        public SyncModeSettingStructure AllComponentSyncSettings { get; set; }
        public OverclockStructure OverclockSetting { get; set; }

        /// <summary>
        /// Sync lighting starts from the lighting page of the first device.
        /// </summary>
        public void InitialSyncSettings(DateTime updateDate, LightingStucture lightingPage)
        {
            // An existing sync block is kept, and only its LightingSync is replaced.
            if (AllComponentSyncSettings == null) AllComponentSyncSettings = new SyncModeSettingStructure();
            // Each call replaces the whole lighting sync and turns sync off.
            AllComponentSyncSettings.LightingSync = new LightingSyncStructure
            {
                LightingPage = DeepCloneHelper.DeepClone(lightingPage),
                UpdateDate = updateDate,
                SyncEnable = false
            };
        }
    }

    public class Gate
    {
        public class Supervisor
        {
            public class Grid
            {
                public enum DetailCoolingMode
                {
                    Manual = 0,
                    Zero_RPM = 1,
                    Performance = 2
                }

                public class Controller
                {
                    /// <summary>
                    /// GridControl treats SpeedChangeWith 1 as the GPU reading, matching GPU = 1.
                    /// Every other value, Liquid included, uses the CPU reading there.
                    /// </summary>
                    public enum AffectType
                    {
                        CPU = 0,
                        GPU = 1,
                        Liquid = 2
                    }

                    public enum DefaultSpeed
                    {
                        NormalSpeed = 40
                    }
                }
            }
        }
    }
}
