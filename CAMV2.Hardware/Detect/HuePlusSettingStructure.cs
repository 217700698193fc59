/*
 * Holds a device's lighting page together with its identity, firmware number and channel
 * selection. InitialHuePlusSettings fills in defaults through InitialHuePlusSettingsControl, while
 * TransformOldToNewSettings rebuilds only the lighting page from an older XML-record structure.
 */
using CAMV2.Core.XMLRecord;
using System;

namespace CAMV2.Hardware.Detect
{
    public class HuePlusSettingStructure
    {
        public LightingStucture LightingPage { get; set; }
        public string DeviceID { get; set; }
        public string DeviceFwNumber { get; set; }

        public DateTime UpdateDate { get; set; }
        public int WhichChannelSelect { get; set; }
        public byte DeviceLedOnfOff { get; set; }

        public void InitialHuePlusSettings(DateTime updateDate, string deviceId, string fw)
        {
            InitialHuePlusSettingsControl control = new InitialHuePlusSettingsControl();
            LightingPage = control.InitialLightingPage();
            DeviceID = deviceId;
            DeviceFwNumber = fw;
            UpdateDate = updateDate;
            // Every initialisation resets the selected channel and the LED byte to 0.
            WhichChannelSelect = 0;
            DeviceLedOnfOff = 0;
        }

        /// <summary>
        /// Passes the current WhichChannelSelect as the channel to convert, so that value must be
        /// set before the call. All other properties stay unchanged.
        /// </summary>
        internal void TransformOldToNewSettings(HuePlusXmlStructure oldHuePlusSetting)
        {
            TransformOldToNewSettingsControl control = new TransformOldToNewSettingsControl();
            LightingPage = control.TransformLightingPage(oldHuePlusSetting, WhichChannelSelect);
        }
    }
}
