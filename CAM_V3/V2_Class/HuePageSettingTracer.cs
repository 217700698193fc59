/*
 * Captures the Hue page's channel, mode, profile and pattern choices from a HuePlusXmlStructure
 * and later writes them back into one. This lets a temporary settings copy return to the page
 * state captured earlier. SetFirstLoadTracer reads the choices and
 * ResumeTempSettingAsLastPageSetting writes them; both log and stop at the first exception.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using System;

namespace CAMV2.V2_Class
{
    public class HuePageSettingTracer
    {
        /// <summary>
        /// Channel 0 means both channels share one setting; SetFirstLoadTracer stores only 0 or 1.
        /// </summary>
        public int ChannelSelection = 0;
        public string ModeSelection = "";
        public int ProfileSelection = 0;
        /// <summary>
        /// Meaningful only when ModeSelection is CUSTOM or AUDIO; other modes leave it holding its
        /// previous value.
        /// </summary>
        public string PatternSelection = "";

        /// <summary>
        /// Only index 0 of IfChannelsSettingWork is written, and the other channel flags are left
        /// as they were. Mode and profile go into the ChannelSelection slot. Before
        /// SetFirstLoadTracer runs, the defaults write an empty mode name and profile 0 into slot
        /// 0.
        /// </summary>
        public void ResumeTempSettingAsLastPageSetting(HuePlusXmlStructure temporarySettings)
        {
            try
            {
                /* Check if Channel 1 or Channel 2 is being used or Channel 0 for Both Channel is being used */
                if (ChannelSelection == 0)
                    temporarySettings.IfChannelsSettingWork[0] = true;
                else
                    temporarySettings.IfChannelsSettingWork[0] = false;

                /*  Mode */
                temporarySettings.SelectedModeName[ChannelSelection] = ModeSelection;

                /* Profile */
                temporarySettings.ChannelModeProfileIndex[ChannelSelection] = ProfileSelection;

                /* Pattern Mode */
                if (ModeSelection == "CUSTOM")
                {
                    // A ProfileSelection beyond the Custom or Audio list throws here, and the
                    // exception is logged.
                    temporarySettings.Custom[ProfileSelection].PatternMode = PatternSelection;
                }

                if (ModeSelection == "AUDIO")
                {
                    temporarySettings.Audio[ProfileSelection].PatternMode = PatternSelection;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
            }
        }

        /// <summary>
        /// A set index-0 flag selects channel 0, otherwise channel 1, and that slot's mode and
        /// profile index are read.
        /// </summary>
        public void SetFirstLoadTracer(HuePlusXmlStructure temporarySettings)
        {
            try
            {
                /* Check if Channel 1 or Channel 2 is being used or Channel 0 for Both Channel is being used */
                if(temporarySettings.IfChannelsSettingWork[0]) ChannelSelection = 0; else ChannelSelection = 1;

                /*  Mode */
                ModeSelection = temporarySettings.SelectedModeName[ChannelSelection];

                /* Profile */
                ProfileSelection =  temporarySettings.ChannelModeProfileIndex[ChannelSelection];

                /* Pattern Mode */
                if (ModeSelection == "CUSTOM")
                {
                    PatternSelection = temporarySettings.Custom[ProfileSelection].PatternMode;
                }

                if (ModeSelection == "AUDIO")
                {
                    PatternSelection = temporarySettings.Audio[ProfileSelection].PatternMode;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
            }
        }
    }
}
