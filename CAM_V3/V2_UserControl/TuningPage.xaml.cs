/*
 * Shows a tuning screen whose overclocking, cooling and lighting tabs stay collapsed until
 * hardware reports reveal a device they apply to. Computer-data reports are marshalled onto the UI
 * dispatcher and decide which tabs appear, which one gets selected, and whether the main window
 * shows its tuning section at all. Tuning-setting reports are forwarded to the three child pages
 * in a fixed order. The server connection is stored when Ready is called, and the KrakenX boot
 * query uses it. Each tab handler calls ReSetTab first, so only one page is visible at a time.
 */
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using CAMV2.V2_Class;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CAMV2.V2_UserControl
{
    using static CAMV2.SetGraph2;
    public partial class TuningPage : UserControl, IComputerDataHandler, ITuningDataHandelr, IConnectionReadyNotifyHandler
    {
        public static bool IsClickTab = false;
        /// <summary>
        /// Null until Ready runs; while null, the KrakenX boot check treats the cooler as booted.
        /// </summary>
        private ServerConnection _connection;

        public TuningPage()
        {
            InitializeComponent();

            // Collapsed tabs take no space in the tab strip, while pages are only Hidden and keep
            // their layout until a tab is selected.
            OverClockTab.Visibility = Visibility.Collapsed;
            CoolingTab.Visibility = Visibility.Collapsed;
            LightingTab.Visibility = Visibility.Collapsed;

            OverClockPage.Visibility = Visibility.Hidden;
            CoolingPage.Visibility = Visibility.Hidden;
            LightingPage.Visibility = Visibility.Hidden;


        }

        /// <summary>
        /// Set by the first report with a desktop GPU, so that report is the only one that can
        /// auto-select the overclock tab.
        /// </summary>
        private bool _isOverclockFirstChecked = false;

        /// <summary>
        /// Restyles all three tabs as disabled and hides every page; the tab handlers then enable
        /// one tab and show its page.
        /// </summary>
        public void ReSetTab()
        {

            OverClockTab.Style = (Style)Resources["DisableButton"];
            CoolingTab.Style = (Style)Resources["DisableButton"];
            LightingTab.Style = (Style)Resources["DisableButton"];


            OverClockPage.Visibility = Visibility.Hidden;
            CoolingPage.Visibility = Visibility.Hidden;
            LightingPage.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// The tab handlers are also called from code with null sender and args, which they never
        /// read.
        /// </summary>
        private void OverClockTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ReSetTab();
            OverClockTab.Style = (Style)Resources["EnableButton"];
            OverClockPage.Visibility = Visibility.Visible;
        }

        public void CoolingTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ReSetTab();
            CoolingTab.Style = (Style)Resources["EnableButton"];
            CoolingPage.Visibility = Visibility.Visible;
        }

        public void LightingTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ReSetTab();
            LightingTab.Style = (Style)Resources["EnableButton"];
            LightingPage.Visibility = Visibility.Visible;
        }


        async void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            // The async lambda becomes an async void Action, so the awaited dispatcher operation
            // finishes at the lambda's first real await; the inner try/catch is what catches later
            // errors.
            await Dispatcher.BeginInvoke(new Action(async () =>
            {
                try
                {
                    // A report without any CPU is ignored entirely and changes no tab.
                    if (data != null && data.CPUs != null && data.CPUs.Length > 0)
                    {
                        //gpu
                        if (data.GPUs != null && data.GPUs.Length > 0 && data.GPUs[0].IsMobileGPU == "0")
                        {
                            // The GPU sub-tab is shown only when the first GPU's IsMobileGPU
                            // string is exactly "0"; no GPUs or any other value collapses it.
                            OverClockPage.GpuTab.Visibility = Visibility.Visible;
                            if (!_isOverclockFirstChecked)
                            {
                                if (LightingTab.Visibility == Visibility.Collapsed && CoolingTab.Visibility == Visibility.Collapsed)//如果設定為第一次，沒有cooling和lighting時，要把tab打開
                                    OverClockTab_MouseLeftButtonDown(null, null);
                            }
                            _isOverclockFirstChecked = true;
                        }
                        else
                            OverClockPage.GpuTab.Visibility = Visibility.Collapsed;


                        // The overclock tab is collapsed only when both its CPU and GPU sub-tabs
                        // are collapsed.
                        if (OverClockPage.GpuTab.Visibility == Visibility.Collapsed && OverClockPage.CpuTab.Visibility == Visibility.Collapsed)
                            OverClockTab.Visibility = Visibility.Collapsed;
                        else
                            OverClockTab.Visibility = Visibility.Visible;


                        #region "Lighting"
                        // The open flag latches, so once lighting is detected later reports never
                        // re-check or collapse this tab. A Kraken cooler counts only if
                        // CoolingPage.IfKrakenExists also returns true.
                        if (!LightingPage._isLightingPageOpen)
                        {
                            if ((data.KrakenCooler != null && data.KrakenCooler.Length > 0 && CoolingPage.IfKrakenExists(data))
                                || data.KrakenX_Cooler != null && data.KrakenX_Cooler.Length > 0
                                 || data.HuePlusLed != null && data.HuePlusLed.Length > 0
                                  || data.LumiH7_Cooler != null && data.LumiH7_Cooler.Length > 0)
                            {
                                LightingPage._isLightingPageOpen = true;
                                LightingTab.Visibility = Visibility.Visible;
                                // Lighting is auto-selected only when it is the only visible tab
                                // at this point.
                                if (OverClockTab.Visibility == Visibility.Collapsed && CoolingTab.Visibility == Visibility.Collapsed)
                                    LightingTab_MouseLeftButtonDown(null, null);
                            }
                        }
                        #endregion

                        #region "Cooling"

                        // Cooling uses its own latch and a different device set: GridFanHub
                        // counts, Hue Plus and Lumi H7 do not. It is selected unconditionally on
                        // first detection, so when cooling and lighting first appear in the same
                        // report, cooling ends up selected.
                        if (!CoolingPage.IsCoolingPageOpen)
                        {
                            if ((data.KrakenCooler != null && data.KrakenCooler.Length > 0 && CoolingPage.IfKrakenExists(data))
                                || data.KrakenX_Cooler != null && data.KrakenX_Cooler.Length > 0
                                 || data.GridFanHub != null && data.GridFanHub.Length > 0)
                            {
                                CoolingPage.IsCoolingPageOpen = true;
                                CoolingTab.Visibility = Visibility.Visible;
                                CoolingTab_MouseLeftButtonDown(null, null);
                            }

                        }

                        #endregion

                        // Each pass adds one, so the boot query runs on at most 30 reports. If it
                        // returns false the counter is set to 31, then incremented to 32, so the
                        // forced firmware dialog opens only once. Reports before Ready still count
                        // toward the 30.
                        if (_checkKrakenXIsBootCount < 30)
                        {
                            bool KrakenXIsBoot = _connection != null ? await _connection.Invoke<bool>("KrakenXIsBoots") : true;
                            if (!KrakenXIsBoot && _checkKrakenXIsBootCount < 30)
                            {
                                _checkKrakenXIsBootCount = 31;
                                FirmwareUpdateProcessor.FirmwareUpdateDialog = new FirmwareUpdateWindow();
                                FirmwareUpdateProcessor.FirmwareUpdateDialog.IsKrakenXUpdate = true;
                                FirmwareUpdateProcessor.FirmwareUpdateDialog.ForceKrakenXFWUpdate();

                            }
                            _checkKrakenXIsBootCount++;
                        }
                        // The main window's tuning tab and its blank spacer are hidden only when
                        // all three tabs here are collapsed.
                        if (OverClockTab.Visibility == Visibility.Collapsed && CoolingTab.Visibility == Visibility.Collapsed && LightingTab.Visibility == Visibility.Collapsed)
                        {
                            MainWindow.MainSectionSwitch.TuningTab.Visibility = Visibility.Collapsed;
                            MainWindow.MainSectionSwitch.TuningBlank.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            MainWindow.MainSectionSwitch.TuningTab.Visibility = Visibility.Visible;
                            MainWindow.MainSectionSwitch.TuningBlank.Visibility = Visibility.Visible;
                        }
                    }
                }

                catch (Exception e)
                {
                    // Only the stack trace is posted as an internal error; the exception is not
                    // rethrown.
                    GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.InternalError);
                }
            }
            ));
        }
        /// <summary>
        /// Null settings are ignored. Otherwise the same data goes to the cooling, lighting and
        /// overclock pages on the UI thread, in that order, and an exception in one page skips the
        /// pages after it.
        /// </summary>
        async void ITuningDataHandelr.NotifyUpdate(TuningSettingStructure data)
        {

            try
            {
                Action tempAction = null;
                if (data != null)
                {
                    await Dispatcher.BeginInvoke(tempAction = new System.Action(() =>
                    {
                        try
                        {
                            CoolingPage.NotifyUpdate(data);
                            LightingPage.NotifyUpdate(data);
                            OverClockPage.NotifyUpdate(data);
                        }

                        catch (Exception e)
                        {
                            GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.InternalError);
                        }
                    }));
                }
            }
            catch (Exception e)
            {
                // Catches failures raised by the dispatch itself rather than by the pages.
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.InternalError);
            }
        }





        /// <summary>
        /// On the first change that leaves Visibility set to Visible, selects the first visible tab
        /// in AllTabPanel order. Each child is cast to Label, so a non-Label child throws and lands
        /// in the catch.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (isFirstOpen && this.Visibility == Visibility.Visible)
                {
                    isFirstOpen = false;
                    for (int i = 0; i < AllTabPanel.Children.Count; i++)
                    {
                        Label tem = (Label)AllTabPanel.Children[i];
                        if (tem.Visibility == Visibility.Visible)
                        {
                            // The outer loop stops at the first visible child even when its name
                            // matches none of these cases.
                            switch (tem.Name) //if to switch
                            {
                                case "OverClockTab":
                                    OverClockTab_MouseLeftButtonDown(null, null);
                                    break;

                                case "CoolingTab":
                                    CoolingTab_MouseLeftButtonDown(null, null);
                                    break;

                                case "LightingTab":
                                    LightingTab_MouseLeftButtonDown(null, null);
                                    break;
                            }
                            break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.InternalError);
            }
        }

        /// <summary>
        /// Cleared by the visibility handler, so automatic tab selection happens only once unless
        /// this field is set back to true.
        /// </summary>
        public bool isFirstOpen = true;

        /// <summary>
        /// Relabels the three tabs from the resource manager in the current culture; only the
        /// cooling and lighting pages are asked to relocalize themselves.
        /// </summary>
        public void ChangeLanguage()
        {
            CoolingTab.Content = MainWindow.MyresourceManager.GetString("COOLING", MainWindow.MycultureInfo);
            LightingTab.Content = MainWindow.MyresourceManager.GetString("LIGHTING", MainWindow.MycultureInfo);
            OverClockTab.Content = MainWindow.MyresourceManager.GetString("OVERCLOCKING", MainWindow.MycultureInfo);
            CoolingPage.ChangeLanguage();
            LightingPage.ChangeLanguage();
        }

        /// <summary>
        /// Later computer-data reports use this connection for the KrakenXIsBoots query.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Counts computer-data reports that ran the KrakenX boot check, capped by the limit of 30.
        /// </summary>
        private int _checkKrakenXIsBootCount = 0;
    }
}
