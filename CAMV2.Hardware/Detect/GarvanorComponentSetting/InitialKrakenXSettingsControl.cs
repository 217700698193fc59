/*
 * Builds the default Kraken X cooling page: a fan and a pump channel, both in Mode 1 following
 * source 2, with manual speeds of 40 % and 60 % and no custom profiles. Lighting defaults come
 * from the base class.
 */
using System;
using System.Collections.Generic;

namespace CAMV2.Hardware.Detect.GarvanorComponentSetting
{
    /// <summary>
    /// Kraken X defaults: the Kraken lighting page, and a fan and a pump channel.
    /// </summary>
    public class InitialKrakenXSettingsControl : InitialKrakenSettingsControl
    {
        /// <summary>
        /// The new modifier hides the base method only for calls made through this type; a call
        /// through an InitialKrakenSettingsControl reference runs the base version.
        /// </summary>
        public new List<CoolingStucture> InitialCoolingPage()
        {
            var coolingList = new List<CoolingStucture>();
            try
            {
                coolingList.Add(new CoolingStucture { Name = "Fan", Mode = 1, SpeedChangeWith = 2, ManualSpeed = 40, CustomProfile = new List<CustomProfileList>() });
                coolingList.Add(new CoolingStucture { Name = "Pump", Mode = 1, SpeedChangeWith = 2, ManualSpeed = 60, CustomProfile = new List<CustomProfileList>() });
            }
            catch (Exception ex)
            {
                // After an error, the list built so far is still returned.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            return coolingList;
        }
    }
}
