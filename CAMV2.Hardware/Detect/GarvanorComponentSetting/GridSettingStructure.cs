/*
 * Builds default fan-cooling settings for a device. InitialGridSettings asks
 * InitialGridSettingsControl for a fresh list of fan entries, then stamps the device number and
 * update date onto the structure.
 */
using System;
using System.Collections.Generic;

namespace CAMV2.Hardware.Detect.GarvanorComponentSetting
{
    public class GridSettingStructure
    {
        /// <summary>
        /// Not assigned by InitialGridSettings, so it keeps its existing value, which is null on a
        /// new instance.
        /// </summary>
        public LightingStucture LightingPage { get; set; }
        public List<CoolingStucture> CoolingPage { get; set; }
        public string DeviceNumber { get; set; }
        public DateTime UpdateDate { get; set; }

        public void InitialGridSettings(DateTime updateDate, string deviceNumber)
        {
            InitialGridSettingsControl control = new InitialGridSettingsControl();
            CoolingPage = control.InitialCoolingPage();
            DeviceNumber = deviceNumber;
            UpdateDate = updateDate;
        }
    }

    public class InitialGridSettingsControl
    {
        public List<CoolingStucture> InitialCoolingPage()
        {
            List<CoolingStucture> initCoolingPage = new List<CoolingStucture>();
            try
            {
                // i runs from 1 to 6, giving six entries named Fan 1 to Fan 6. Each starts in
                // zero-RPM mode, follows CPU, uses normal manual speed and has an empty custom
                // profile.
                for (var i = 1; i < 7; i++)
                {
                    initCoolingPage.Add(
                        new CoolingStucture()
                        {
                            Name = "Fan " + i.ToString(),
                            Mode = (int)Gate.Supervisor.Grid.DetailCoolingMode.Zero_RPM,
                            SpeedChangeWith = (int)Gate.Supervisor.Grid.Controller.AffectType.CPU,
                            ManualSpeed = (int)Gate.Supervisor.Grid.Controller.DefaultSpeed.NormalSpeed,
                            CustomProfile = new List<CustomProfileList>()
                        }
                    );
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted, and the entries added before the failure are
                // still returned, so the list can hold fewer than six.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return initCoolingPage;
        }
    }
}
