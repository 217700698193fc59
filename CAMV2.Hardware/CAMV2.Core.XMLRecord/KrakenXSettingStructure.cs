/*
 * Holds one device's saved settings: a lighting page, a cooling list, a device number, an update
 * time and a selected channel index. InitialKrakenXSettings replaces both pages with defaults from
 * a new InitialKrakenXSettingsControl and stamps the given number and date.
 */
using System;
using System.Collections.Generic;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.Core.XMLRecord
{
    public class KrakenXSettingStructure
    {
        public LightingStucture LightingPage { get; set; }
        public List<CoolingStucture> CoolingPage { get; set; }
        public int DeviceNumber { get; set; }
        public DateTime UpdateDate { get; set; }
        public int WhichChannelSelect { get; set; }

        // Method to initialize Kraken X Settings
        public void InitialKrakenXSettings(DateTime updateDate, int deviceNumber)
        {
            InitialKrakenXSettingsControl krakenXControl = new InitialKrakenXSettingsControl();
            LightingPage = krakenXControl.InitialLightingPage();
            CoolingPage = krakenXControl.InitialCoolingPage();

            DeviceNumber = deviceNumber;
            UpdateDate = updateDate;
            // Channel selection goes back to 0 on every initialisation, which discards any earlier
            // choice.
            WhichChannelSelect = 0;
        }
    }
}
