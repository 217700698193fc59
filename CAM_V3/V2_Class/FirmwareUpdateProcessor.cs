/*
 * Compares firmware files in the application's ComponentFW folder with the firmware versions
 * reported by detected Kraken X coolers and Hue+ LED controllers. When a file is newer, it fills
 * in one shared update window and schedules that window to appear. Both check methods hold the
 * same lock. Whichever check finds an update first creates FirmwareUpdateDialog and starts the
 * timer; a later finding only adds its own version label and release notes to that window.
 * Timer_Elapsed then shows the window on the UI thread, while the two Reset methods each replace
 * the status or result window with a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CAMV2;
using System.Timers;
using CAMV2.V2_UserControl;
using CAMV2.Hardware;
using CAMV2.Hardware.Detect;
using System.Threading;
using CAMV2.Core.XMLRecord;
using Microsoft.Win32.TaskScheduler;
using Facebook;
using CAMV2.Data;
using Telerik.Windows.Controls;
using System.IO;
using System.Windows;
using System.Windows.Shell;
using System.Windows.Controls;

namespace CAMV2.V2_Class
{
    public class FirmwareUpdateProcessor
    {
        /// <summary>
        /// The Hue flag is set as soon as its check begins. The Kraken X flag is set only once a
        /// cooler reporting a firmware version meets a KrakenXFirmware file, so the Kraken check
        /// repeats on later calls until that happens.
        /// </summary>
        public static bool IfHueCheckOnceDone = false;
        public static bool IfKrakenXCheckOnceDone = false;

        /// <summary>
        /// Each of these windows is replaced as a whole by ResetStatusDialog or ResetResultDialog.
        /// </summary>
        public static CAMV2.V2_UserControl.FirmwareUpdateStatusWindow FwUpdateStatusDialog = null;
        public static CAMV2.V2_UserControl.FirmwareUpdateResultWindow FwUpdateResultDialog = null;

        static double _sendingPercent = 0;

        /// <summary>
        /// Hue and Kraken X paths hold the full path of the greatest-named matching file found by
        /// the last check, and are set even when no update is offered.
        /// </summary>
        public static string HueFirmwareFilePath = "";
        public static string KrakenXFirmwareFilePath = "";
        public static string KrakenFirmwareFilePath = "";

        /// <summary>
        /// Assigned only by the Kraken X check, and only when it finds a newer file.
        /// </summary>
        public static ServerConnection Connection;


        /// <summary>
        /// Delay timer that reveals FirmwareUpdateDialog; it is created by whichever check first
        /// builds the dialog.
        /// </summary>
        private static System.Timers.Timer _timer = null;
        public static CAMV2.V2_UserControl.FirmwareUpdateWindow FirmwareUpdateDialog = null;
        /// <summary>
        /// Set once the dialog has been shown; nothing here clears it, and later ticks that see it
        /// set do nothing.
        /// </summary>
        static bool _isTimerTriggered = false;

        /// <summary>
        /// Serializes the two check methods, which share the dialog, the timer and the file path
        /// fields.
        /// </summary>
        static object _lock = new object();

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the window work is queued
        /// to the WPF dispatcher; touching the window directly here would raise a cross-thread
        /// exception.
        /// </summary>
        static void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (!_isTimerTriggered)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        FirmwareUpdateDialog.Show();
                        // Setting Topmost and then clearing it brings the window to the front
                        // without leaving it pinned above other windows.
                        FirmwareUpdateDialog.Topmost = true;
                        FirmwareUpdateDialog.Topmost = false;
                        _isTimerTriggered = true;
                        // Unhooking the handler stops later ticks from reaching this method,
                        // although the timer itself stays enabled.
                        _timer.Elapsed -= Timer_Elapsed;
                    }));
                }
            }
            catch (Exception ex)
            {
                // The try covers only queuing the action; exceptions thrown later inside the
                // action on the UI thread do not reach this catch.
                GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
            }
        }

        /// <summary>
        /// Compares each Kraken X cooler's reported version with the version embedded in the
        /// greatest-named KrakenXFirmware file and prepares the update window if the file is newer.
        /// Any exception, including a parse failure or a null cooler array, is logged as a stack
        /// trace and ends the check.
        /// </summary>
        public static void CheckFirmwareUpdateForAllKrakenX(CAMV2.Data.HardwareStructure.MyComputer data, ServerConnection connection)
        {
            lock (_lock)
            {
                try
                {
                    if (!IfKrakenXCheckOnceDone)
                    {
                        /* Check Kraken Firmware Version */
                        if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "ComponentFW\\"))
                            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "ComponentFW\\");

                        // Creating the folder first lets GetFiles run on a fresh install; it then
                        // returns an empty array and nothing matches.
                        string[] fileArray = null;
                        ulong fwVersion = 0;
                        ulong serverVersion = 0;
                        fileArray = System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "ComponentFW\\");

                        // sort file name by descending
                        Array.Sort(fileArray);
                        // Sorting and then reversing gives descending name order. The first file
                        // containing "KrakenXFirmware" is therefore the greatest by name, and the
                        // break below means only that file is compared.
                        Array.Reverse(fileArray);
                        foreach (var file in fileArray)
                        {
                            if (file.Contains("KrakenXFirmware"))
                            {
                                KrakenXFirmwareFilePath = file;
                                for (int i = 0; i < data.KrakenX_Cooler.Length; i++)
                                {
                                    if (data.KrakenX_Cooler[i].FirmwareVersion == null) continue;
                                    // The flag is set before parsing, so any cooler that reports a
                                    // version ends repeated checks, even if the parse below
                                    // throws.
                                    IfKrakenXCheckOnceDone = true;
                                    // Device digits: "V1.2.3" becomes 123. File digits: the base
                                    // directory, folder name, backslashes, prefix, dots and V are
                                    // stripped, so ...\ComponentFW\KrakenXFirmwareV1.2.4 becomes
                                    // 124. Any other leftover character makes ulong.Parse throw.
                                    serverVersion = ulong.Parse(data.KrakenX_Cooler[i].FirmwareVersion.Replace("V", "").Replace(".", ""));
                                    fwVersion = ulong.Parse(file.Replace(AppDomain.CurrentDomain.BaseDirectory, "").Replace("ComponentFW", "").Replace("\\", "").
                                        Replace("KrakenXFirmware", "").Replace(".", "").Replace("V", ""));
                                    // With 123 < 124 the update is offered; an equal or higher
                                    // device version leaves the dialog untouched.
                                    if (serverVersion < fwVersion)
                                    {
                                        FirmwareUpdateProcessor.Connection = connection;

                                        if (IfKrakenXCheckOnceDone)
                                        {
                                            // The label shows the bare file name with its prefix,
                                            // for example KrakenXFirmwareV1.2.4.
                                            FirmwareUpdateWindow.KrakenXNewVersionNumber = file.Replace(AppDomain.CurrentDomain.BaseDirectory, "").Replace("ComponentFW", "").Replace("\\", "");

                                            // The first check to find an update builds the window
                                            // and starts the timer. If the Hue check already built
                                            // the window, only the Kraken X parts are set and no
                                            // second timer is created.
                                            if (FirmwareUpdateDialog == null)
                                            {
                                                FirmwareUpdateDialog = new FirmwareUpdateWindow();
                                                FirmwareUpdateDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                                FirmwareUpdateDialog.KrakenVersionLabel.Text = FirmwareUpdateWindow.KrakenXNewVersionNumber;
                                                FirmwareUpdateDialog.KrakenXReleaseNotes.Visibility = Visibility.Visible;
                                                FirmwareUpdateDialog.IsKrakenXUpdate = true;

                                                // The window appears through Timer_Elapsed 30 s
                                                // later, not immediately.
                                                _timer = new System.Timers.Timer(30 * 1000); //30s
                                                _timer.Elapsed += Timer_Elapsed;
                                                _timer.Enabled = true;
                                            }
                                            else
                                            {
                                                FirmwareUpdateDialog.KrakenVersionLabel.Text = FirmwareUpdateWindow.KrakenXNewVersionNumber;
                                                FirmwareUpdateDialog.KrakenXReleaseNotes.Visibility = Visibility.Visible;
                                                FirmwareUpdateDialog.IsKrakenXUpdate = true;
                                            }
                                        }

                                    }

                                }
                                // Stops after the first matching file, whether or not any cooler
                                // was compared.
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
                }
            }
        }

        /// <summary>
        /// Runs the same scan for HuePlusFirmware files. It differs in three ways: it compares only
        /// the first three digits of each controller's version, it does not record a connection,
        /// and it uses a 15 s delay.
        /// </summary>
        public static void CheckFirmwareUpdateForAllHue(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            lock (_lock)
            {
                try
                {
                    if (!IfHueCheckOnceDone)
                    {
                        // The flag is set before any work, so this check runs once until something
                        // clears this public flag, even if nothing matches or an exception is
                        // thrown.
                        IfHueCheckOnceDone = true;

                        /* Check Hue Firmware Version */
                        if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "ComponentFW\\"))
                            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "ComponentFW\\");

                        string[] fileArray = null;
                        int hueVersion = 0;
                        ulong serverVersion = 0;
                        fileArray = System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "ComponentFW\\");

                        // sort file name by descending
                        Array.Sort(fileArray);
                        Array.Reverse(fileArray);
                        foreach (var file in fileArray)
                        {
                            if (file.Contains("HuePlusFirmware"))
                            {
                                HueFirmwareFilePath = file;
                                for (int i = 0; i < data.HuePlusLed.Length; i++)
                                {
                                    if (data.HuePlusLed[i].FirmwareVersion == null) continue;
                                    serverVersion = ulong.Parse(data.HuePlusLed[i].FirmwareVersion.Replace("V", "").Replace(".", ""));
                                    hueVersion = int.Parse(file.Replace(AppDomain.CurrentDomain.BaseDirectory, "").Replace("ComponentFW", "").Replace("\\", "").
                                        Replace("HuePlusFirmware", "").Replace(".", "").Replace("V", ""));
                                    int localVersion = 0;
                                    if (serverVersion.ToString().Length > 3)
                                        localVersion = int.Parse(serverVersion.ToString().Remove(3));
                                    else
                                        localVersion = int.Parse(serverVersion.ToString());
                                    if (localVersion < hueVersion)
                                    {
                                        if (IfHueCheckOnceDone)
                                        {
                                            FirmwareUpdateWindow.HueNewVersionNumber = file.Replace(AppDomain.CurrentDomain.BaseDirectory, "").Replace("ComponentFW", "").Replace("\\", "");

                                            if (FirmwareUpdateDialog == null)
                                            {
                                                FirmwareUpdateDialog = new FirmwareUpdateWindow();
                                                FirmwareUpdateDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                                FirmwareUpdateDialog.HueVersionLabel.Text = FirmwareUpdateWindow.HueNewVersionNumber;
                                                FirmwareUpdateDialog.HueReleaseNotes.Visibility = Visibility.Visible;
                                                FirmwareUpdateDialog.IsHueUpdate = true;

                                                // When Hue is the first to find an update, the
                                                // window appears after 15 s instead of 30 s.
                                                _timer = new System.Timers.Timer(15000);//15s
                                                _timer.Elapsed += Timer_Elapsed;
                                                _timer.Enabled = true;
                                            }
                                            else
                                            {
                                                FirmwareUpdateDialog.HueVersionLabel.Text = FirmwareUpdateWindow.HueNewVersionNumber;
                                                FirmwareUpdateDialog.HueReleaseNotes.Visibility = Visibility.Visible;
                                                FirmwareUpdateDialog.IsHueUpdate = true;
                                            }

                                        }

                                    }
                                }
                                break;

                            }
                        }


                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
                }
            }
        }

        /// <summary>
        /// Closes any previous status window and shows a fresh, centred one. A WPF window must be
        /// closed on the thread that created it, so this belongs on the UI thread.
        /// </summary>
        public static void ResetStatusDialog()
        {
            try
            {
                if (FwUpdateStatusDialog != null)
                {
                    FwUpdateStatusDialog.Close();
                    FwUpdateStatusDialog = null;
                }
                FwUpdateStatusDialog = new CAMV2.V2_UserControl.FirmwareUpdateStatusWindow();
                FwUpdateStatusDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                FwUpdateStatusDialog.Show();
                // Same bring-to-front toggle as in Timer_Elapsed.
                FwUpdateStatusDialog.Topmost = true;
                FwUpdateStatusDialog.Topmost = false;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
            }
        }

        /// <summary>
        /// Same replacement as ResetStatusDialog, applied to the result window.
        /// </summary>
        public static void ResetResultDialog()
        {
            try
            {
                if (FwUpdateResultDialog != null)
                {
                    FwUpdateResultDialog.Close();
                    FwUpdateResultDialog = null;
                }
                FwUpdateResultDialog = new CAMV2.V2_UserControl.FirmwareUpdateResultWindow();
                FwUpdateResultDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                FwUpdateResultDialog.Show();
                // Topmost is left true here, so the result window stays above other windows until
                // something changes it.
                FwUpdateResultDialog.Topmost = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Status);
            }
        }
    }
}
