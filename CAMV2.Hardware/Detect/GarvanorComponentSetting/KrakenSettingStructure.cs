/*
 * Holds one device's lighting page, cooling list, device number and update time. It can be filled
 * with defaults from InitialKrakenSettingsControl in two ways: all pages, or the lighting page
 * alone.
 */
using System;
using System.Collections.Generic;

namespace CAMV2.Hardware.Detect.GarvanorComponentSetting
{
    public class KrakenSettingStructure
    {
        public LightingStucture LightingPage { get; set; }
        public List<CoolingStucture> CoolingPage { get; set; }
        public int DeviceNumber { get; set; }
        public DateTime UpdateDate { get; set; }

        // Method to initialize Kraken Settings
        public void InitialKrakenSettings(DateTime updateDate, int deviceNumber)
        {
            // A new control is made for each call; it has no state, so reusing one would give the
            // same results.
            InitialKrakenSettingsControl krakenControl = new InitialKrakenSettingsControl();
            LightingPage = krakenControl.InitialLightingPage();
            CoolingPage = krakenControl.InitialCoolingPage();

            DeviceNumber = deviceNumber;
            UpdateDate = updateDate;
        }

        // Method to initialize Kraken Lighting Settings only
        public void InitialKrakenLightingSettings(DateTime updateDate, int deviceNumber)
        {
            InitialKrakenSettingsControl krakenControl = new InitialKrakenSettingsControl();
            // Only lighting is rebuilt here. CoolingPage keeps its current value, which is null on
            // an instance that never ran InitialKrakenSettings.
            LightingPage = krakenControl.InitialLightingPage();

            DeviceNumber = deviceNumber;
            UpdateDate = updateDate;
        }
    }
}
