/*
 * Builds the localized "mode - profile" captions shown for the two lighting channels.
 * UpdateModeName and GetModeNameInfo choose a source: with whichChannel 0, the currently selected
 * mode of one tab applies to both channels (GetSynModeInfo); otherwise each channel is read on its
 * own, LogoLed for 1 and RingLed for 2 (GetEachModeInfo). The resulting two-string pair is passed
 * through TranslateModeLanguage and TranslateDefaultProfileLanguage, which use MainWindow's shared
 * resource manager and culture. Each method catches exceptions, posts the stack trace to
 * GlobalMessageQueue as an error, and returns a fallback instead of throwing.
 */
using System;

namespace CAMV2.V2_Class {
   /// <summary>
   /// Groups a lighting structure with a selected channel number and a timestamp so they can be
   /// passed around as one unit of page state.
   /// </summary>
   public class LightingPageUiInfo {
      public CAMV2.Hardware.Detect.LightingStucture LightingPage { get; set; }
      public int WhichChannelSelect { get; set; }
      public DateTime UpdateDate { get; set; }
   }

   public class LightingCommon {

      // Translate mode to meet language pattern
      public string TranslateModeLanguage(string modeName) {
         try {
            // Matching is exact and case-sensitive. Most resource keys equal the mode name, but
            // some differ: "COVERING MARQUEE" uses COVERING_MARQUEE, "CANDLE" uses CANDLELIGHT and
            // "LOADING" uses LOADING2. A null name matches no case and falls through.
            switch (modeName) {
               case "FIXED":
                   return MainWindow.MyresourceManager.GetString("FIXED", MainWindow.MycultureInfo);
               case "BREATHING":
                   return MainWindow.MyresourceManager.GetString("BREATHING", MainWindow.MycultureInfo);
               case "FADING":
                   return MainWindow.MyresourceManager.GetString("FADING", MainWindow.MycultureInfo);
               case "MARQUEE":
                   return MainWindow.MyresourceManager.GetString("MARQUEE", MainWindow.MycultureInfo);
               case "COVERING MARQUEE":
                   return MainWindow.MyresourceManager.GetString("COVERING_MARQUEE", MainWindow.MycultureInfo);
               case "PULSE":
                   return MainWindow.MyresourceManager.GetString("PULSE", MainWindow.MycultureInfo);
               case "SPECTRUM WAVE":
                   return MainWindow.MyresourceManager.GetString("SPECTRUMWAVE", MainWindow.MycultureInfo);
               case "ALTERNATING":
                   return MainWindow.MyresourceManager.GetString("ALTERNATING", MainWindow.MycultureInfo);
               case "CANDLE":
                   return MainWindow.MyresourceManager.GetString("CANDLELIGHT", MainWindow.MycultureInfo);
               // GPU TEMP, CPU TEMP, FPS and RPM are returned untranslated.
               case "GPU TEMP":
                  return modeName;
               case "CPU TEMP":
                  return modeName;
               case "FPS":
                  return modeName;
               case "CUSTOM":
                  return MainWindow.MyresourceManager.GetString("CUSTOM", MainWindow.MycultureInfo);
               case "AUDIO":
                  return MainWindow.MyresourceManager.GetString("AUDIO", MainWindow.MycultureInfo);
               case "RPM":
                  return modeName;
               case "WINGS":
                   return MainWindow.MyresourceManager.GetString("WINGS", MainWindow.MycultureInfo);
               case "BLINKING":
                  return MainWindow.MyresourceManager.GetString("BLINKING", MainWindow.MycultureInfo);
               case "TAI CHI":
                   return MainWindow.MyresourceManager.GetString("TAICHI", MainWindow.MycultureInfo);
               case "WATER COOLER":
                  return MainWindow.MyresourceManager.GetString("WATERCOOLER", MainWindow.MycultureInfo);
               case "LOADING":
                  return MainWindow.MyresourceManager.GetString("LOADING2", MainWindow.MycultureInfo);
            }
         } catch (Exception ex) {
            CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Error);
         }
         // Returned for any unmatched name and after a caught exception, so callers always get a
         // string from this path.
         return "Not Found...";
      }

      // Translate profile to meet language pattern
      public string TranslateDefaultProfileLanguage(string profileName) {
         try {
            // Only the exact name "Default" is localized; user-named profiles, and null, pass
            // through unchanged.
            return profileName == "Default" ? MainWindow.MyresourceManager.GetString("Default", MainWindow.MycultureInfo) : profileName;
         } catch (Exception ex) {
            CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Error);
         }
         // Reached only when the resource lookup throws.
         return string.Empty;
      }

      // Update box which around channel image
      public void UpdateModeName(CAMV2.Hardware.Detect.LightingStucture setting, string selectTab, int whichChannel, System.Windows.Controls.Label Channel1Mode, System.Windows.Controls.Label Channel2Mode) {
         try {
            // A null setting leaves both labels showing their previous text.
            if (setting != null) {
               if (whichChannel == 0) {
                  // Synchronized mode: both labels get the same text from the selected tab. Unlike
                  // GetModeNameInfo, an "AUDIO" tab with a nonzero channel does not take this
                  // path.
                  var returnValue = GetSynModeInfo(setting, selectTab);
                  Channel1Mode.Content = $"{TranslateModeLanguage(returnValue[0])} - {TranslateDefaultProfileLanguage(returnValue[1])}";
                  Channel2Mode.Content = $"{TranslateModeLanguage(returnValue[0])} - {TranslateDefaultProfileLanguage(returnValue[1])}";
               } else {
                  // Any nonzero whichChannel, not only 1 or 2, fills both labels from their own
                  // channel data.
                  var returnValue = GetEachModeInfo(setting, 1);
                  Channel1Mode.Content = $"{TranslateModeLanguage(returnValue[0])} - {TranslateDefaultProfileLanguage(returnValue[1])}";
                  var returnValue2 = GetEachModeInfo(setting, 2);
                  Channel2Mode.Content = $"{TranslateModeLanguage(returnValue2[0])} - {TranslateDefaultProfileLanguage(returnValue2[1])}";
               }
            }
         } catch (Exception ex) {
            CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Error);
         }
      }

      // get mode info (only use in lighting page)
      public string[] GetModeNameInfo(CAMV2.Hardware.Detect.LightingStucture setting, string selectTab, int whichChannel) {
         try {
            // syn lighting or audio need update two channel image UI
            if(whichChannel == 0 || selectTab == "AUDIO") {
               return GetSynModeInfo(setting, selectTab);
            } else {
               return GetEachModeInfo(setting, whichChannel);
            }
         } catch (Exception ex) {
            CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Error);
         }
         // Reached only after an exception above; it retries the per-channel lookup, which catches
         // its own errors and returns at worst a pair of nulls.
         return GetEachModeInfo(setting, whichChannel);
      }

      // SYN lighting or Audio
      public string[] GetSynModeInfo(CAMV2.Hardware.Detect.LightingStucture setting, string selectTab) {
         // Index 0 holds the mode name and index 1 the profile name. An unrecognized tab leaves
         // both null, so TranslateModeLanguage then gives "Not Found..." and the profile part
         // prints empty.
         string[] returnValue = new string[2];
         try {
            switch (selectTab) {
               case "PRESET":
                  returnValue[0] = setting.PresetTab.CurrentSelectMode.Name;
                  // The profile comes from ProfileInfoList at ProfileIndex. An out-of-range index
                  // throws after index 0 is already set, leaving a mode name with a null profile.
                  returnValue[1] = setting.PresetTab.CurrentSelectMode.ProfileInfoList[setting.PresetTab.CurrentSelectMode.ProfileIndex].ProfileName;
                  break;
               case "SMART":
                  returnValue[0] = setting.SmartTab.CurrentSelectMode.Name;
                  returnValue[1] = setting.SmartTab.CurrentSelectMode.ProfileInfoList[setting.SmartTab.CurrentSelectMode.ProfileIndex].ProfileName;
                  break;
               case "CUSTOM":
                  returnValue[0] = setting.CustomTab.CurrentSelectMode.Name;
                  returnValue[1] = setting.CustomTab.CurrentSelectMode.ProfileInfoList[setting.CustomTab.CurrentSelectMode.ProfileIndex].ProfileName;
                  break;
               case "AUDIO":
                  returnValue[0] = setting.AudioTab.CurrentSelectMode.Name;
                  returnValue[1] = setting.AudioTab.CurrentSelectMode.ProfileInfoList[setting.AudioTab.CurrentSelectMode.ProfileIndex].ProfileName;
                  break;
            }
         } catch (Exception ex) {
            CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Error);
         }
         return returnValue;
      }
      
      // One channel each lighting
      private string[] GetEachModeInfo(CAMV2.Hardware.Detect.LightingStucture setting, int whichChannel) {
         // Channels other than 1 and 2 leave both entries null.
         string[] returnValue = new string[2];
         try {
            switch (whichChannel) {
               case 1:
                  // When the channel's SelectTab is "CUSTOM", the literal "CUSTOM" replaces the
                  // stored Name, so TranslateModeLanguage shows the CUSTOM resource whatever the
                  // Name holds.
                  returnValue[0] = setting.Channels.LogoLed.SelectTab == "CUSTOM" ? "CUSTOM" : setting.Channels.LogoLed.Name;
                  returnValue[1] = setting.Channels.LogoLed.ProfileInfoList[setting.Channels.LogoLed.ProfileIndex].ProfileName;
                  break;
               case 2:
                  // Same rule as channel 1, applied to RingLed.
                  returnValue[0] = setting.Channels.RingLed.SelectTab == "CUSTOM" ? "CUSTOM" : setting.Channels.RingLed.Name;
                  returnValue[1] = setting.Channels.RingLed.ProfileInfoList[setting.Channels.RingLed.ProfileIndex].ProfileName;
                  break;
            }
         }catch(Exception ex) {
            CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Error);
         }
         return returnValue;
      }
   }
}
