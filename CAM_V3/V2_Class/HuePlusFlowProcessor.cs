/*
 * Reads per-channel mode and profile data from a HuePlusXmlStructure and turns mode and profile
 * names into display text through MainWindow's resource manager and culture. The channel getters
 * give index 0 precedence, so when that flag is set every channel reports the shared entry.
 * GetChannelProfileName takes a mode name and profile index, such as those the getters return, and
 * looks up the profile list for that mode. Failures are logged and answered with an empty string
 * or 0 rather than an exception.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.V2_UserControl;
using System;
using System.Text;

namespace CAMV2.V2_Class
{
    public class HuePlusFlowProcessor
    {
        /// <summary>
        /// Holds the last result of GetChannelProfileName and is cleared at the start of each call.
        /// </summary>
        public static string ProfileName = "";
       
        /// <summary>
        /// With flag 0 set, channel 2 returns SelectedModeName[0]; with flag 0 clear and flag 2
        /// set, it returns SelectedModeName[2]; with both clear, it returns "". A channel past the
        /// array end throws only when flag 0 is clear, and the catch then yields "".
        /// </summary>
        public static string GetChannelModeName(HuePlusXmlStructure settings, int channel)
        {
            try
            {
                if (settings.IfChannelsSettingWork[0])
                {
                    return settings.SelectedModeName[0];
                }
                else if (settings.IfChannelsSettingWork[channel])
                {
                    return settings.SelectedModeName[channel];
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
            }
            // Reached when neither flag is set or when an exception was logged.
            return "";
        }

        /// <summary>
        /// Uses the same precedence as GetChannelModeName, but reads ChannelModeProfileIndex.
        /// </summary>
        public static int GetChannelProfileIndex(HuePlusXmlStructure settings, int channel)
        {
            try
            {
                if (settings.IfChannelsSettingWork[0])
                {
                    return settings.ChannelModeProfileIndex[0];
                }
                else if (settings.IfChannelsSettingWork[channel])
                {
                    return settings.ChannelModeProfileIndex[channel];
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
            }
            // 0 is returned for no active setting and for a failure alike, so callers see the same
            // value as a real first profile.
            return 0; //Default
        }

        /// <summary>
        /// Each mode string selects its own profile array, which profileIndex then indexes. String
        /// matching is exact and case-sensitive, and a name matching no case leaves the result "".
        /// </summary>
        public static string GetChannelProfileName(HuePlusXmlStructure settings, string modeName, int profileIndex)
        {
            ProfileName = "";
            try
            {
                // These labels include spaces, as in "COVERING MARQUEE", "SPECTRUM WAVE", "GPU
                // TEMP" and "CPU TEMP", so an underscored or lower-case variant falls through
                // every case.
                switch (modeName)
                {
                    case "FIXED":
                        {
                            ProfileName = settings.Fixed[profileIndex].ProfileName;
                            break;
                        }
                    case "BREATHING":
                        {
                            ProfileName = settings.Breathing[profileIndex].ProfileName;
                            break;
                        }
                    case "FADING":
                        {
                            ProfileName = settings.Fading[profileIndex].ProfileName;
                            break;
                        }
                    case "MARQUEE":
                        {
                            ProfileName = settings.Marquee[profileIndex].ProfileName;
                            break;
                        }
                    case "COVERING MARQUEE":
                        {
                            ProfileName = settings.CoveringMarquee[profileIndex].ProfileName;
                            break;
                        }
                    case "PULSE":
                        {
                            ProfileName = settings.Pulse[profileIndex].ProfileName;
                            break;
                        }
                    case "SPECTRUM WAVE":
                        {
                            ProfileName = settings.SpectrumWave[profileIndex].ProfileName;
                            break;
                        }
                    case "ALTERNATING":
                        {
                            ProfileName = settings.Alternating[profileIndex].ProfileName;
                            break;
                        }
                    case "CANDLE":
                        {
                            ProfileName = settings.Candle[profileIndex].ProfileName;
                            break;
                        }
                    case "GPU TEMP":
                        {
                            ProfileName = settings.SmartModeGpuTemp[profileIndex].ProfileName;
                            break;
                        }
                    case "CPU TEMP":
                        {
                            ProfileName = settings.SmartModeCpuTemp[profileIndex].ProfileName;
                            break;
                        }
                    case "FPS":
                        {
                            ProfileName = settings.SmartModeFps[profileIndex].ProfileName;
                            break;
                        }
                    case "CUSTOM":
                    {
                        ProfileName = settings.Custom[profileIndex].ProfileName;
                        break;
                    }
                    case "AUDIO":
                    {
                        ProfileName = settings.Audio[profileIndex].ProfileName;
                        break;
                    }
                    case "RPM":
                    {
                        ProfileName = settings.RPM[profileIndex].ProfileName;
                        break;
                    }
                    case "WINGS":
                    {
                        ProfileName = settings.Wings[profileIndex].ProfileName;
                        break;
                    }
                }
                /* Language Translate for the Default Profile Name */
                if(ProfileName == "Default") ProfileName = MainWindow.MyresourceManager.GetString("Default", MainWindow.MycultureInfo);;
                return ProfileName;
            }
            catch (Exception ex)
            {
                // An out-of-range profileIndex throws before assignment, so the cleared "" is
                // returned; a failure in the translation step leaves "Default".
                GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
            }

            return ProfileName;
        }

        /* For Translate and not to change the string in HuePage.cs  level */
        public static string TranslateModeLanguage(string modeName)
        {
            try
            {
                // Several resource keys differ from the mode text: "COVERING MARQUEE" uses
                // COVERING_MARQUEE, "SPECTRUM WAVE" uses SPECTRUMWAVE and "CANDLE" uses
                // CANDLELIGHT.
                switch (modeName)
                {
                    case "FIXED":
                        {
                            return MainWindow.MyresourceManager.GetString("FIXED", MainWindow.MycultureInfo);
                        }
                    case "BREATHING":
                        {
                            return MainWindow.MyresourceManager.GetString("BREATHING", MainWindow.MycultureInfo);
                        }
                    case "FADING":
                        {
                            return MainWindow.MyresourceManager.GetString("FADING", MainWindow.MycultureInfo);
                        }
                    case "MARQUEE":
                        {
                            return MainWindow.MyresourceManager.GetString("MARQUEE", MainWindow.MycultureInfo);
                        }
                    case "COVERING MARQUEE":
                        {
                            return MainWindow.MyresourceManager.GetString("COVERING_MARQUEE", MainWindow.MycultureInfo);
                        }
                    case "PULSE":
                        {
                            return MainWindow.MyresourceManager.GetString("PULSE", MainWindow.MycultureInfo);
                        }
                    case "SPECTRUM WAVE":
                        {
                            return MainWindow.MyresourceManager.GetString("SPECTRUMWAVE", MainWindow.MycultureInfo);
                        }
                    case "ALTERNATING":
                        {
                            return MainWindow.MyresourceManager.GetString("ALTERNATING", MainWindow.MycultureInfo);
                        }
                    case "CANDLE":
                        {
                            return MainWindow.MyresourceManager.GetString("CANDLELIGHT", MainWindow.MycultureInfo);
                        }
                    // The GPU TEMP, CPU TEMP, FPS, RPM and WINGS modes skip the resource lookup
                    // and come back unchanged.
                    case "GPU TEMP":
                        {
                            return modeName;
                        }
                    case "CPU TEMP":
                        {
                            return modeName;
                        }
                    case "FPS":
                        {
                            return modeName;
                        }
                    case "CUSTOM":
                        {
                            return MainWindow.MyresourceManager.GetString("CUSTOM", MainWindow.MycultureInfo);
                        }
                    case "AUDIO":
                        {
                            return MainWindow.MyresourceManager.GetString("AUDIO", MainWindow.MycultureInfo);
                        }
                    case "RPM":
                        {
                            return modeName;
                        }
                    case "WINGS":
                        {
                            return modeName;
                        }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
            }

            // Unknown mode names and logged failures both yield "".
            return "";
        }
    }
}
