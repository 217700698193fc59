/*
 * Drives a WPF page that shows game FPS history as a table and a chart. The page is fed by
 * IComputerDataHandler.NotifyUpdate, which shows or hides the FPS tab depending on whether the
 * reporting host is the local host. The first time all three FPSRecordProcessor lists hold data,
 * FirstRunOnce builds the table and graph and records the newest per-second record as a baseline.
 * Later updates compare that baseline's InstanceID and RecordTime to choose between rebuilding the
 * whole table and refreshing only its latest row. ChangeLanguage relabels the text, Ready stores
 * the server connection, and the mouse handlers open panels, login or settings.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using System;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using CAMV2.Core;
using static CAMV2.Core.CAMRemoteObject;
using System.ServiceModel.Web;

using System.Management;
using System.Speech.Synthesis;

using System.Diagnostics;
using System.Windows.Interop;
using Microsoft.Win32;
using Facebook;
using System.Dynamic;
using System.IO.Compression;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.Windows.Threading;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Management.Instrumentation;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Shell;
using System.Windows.Documents.Serialization;
using System.Windows.Markup;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Windows.Ink;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Interop;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Interaction logic for FpsRecordPage.xaml
    /// </summary>
    public partial class FpsRecordPage : System.Windows.Controls.UserControl, IComputerDataHandler, IConnectionReadyNotifyHandler
    {
        #region public variables

        /// <summary>
        /// Assigned in Ready when the connection-ready notification arrives.
        /// </summary>
        public ServerConnection _connection;
        /// <summary>
        /// Looked up in the constructor and passed to SetGraph2.BuildFpsGraph on the first
        /// successful run; the as-cast leaves it null if the resource is not a DataTemplate.
        /// </summary>
        private DataTemplate _resources;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first snapshot with any other LastUpdateTime passes
        /// the change check in NotifyUpdate; repeated snapshots with the same time are skipped.
        /// </summary>
        private DateTime _lastUpdateTime = DateTime.MinValue;
        private DateTime _lastUpdateMin = new DateTime();

        //For latest table
        private DateTime _fpsLastUpdateTime = new DateTime();
        /// <summary>
        /// Stays true until FirstRunOnce completes its initial build, so that build is retried on
        /// every processed update; it is public, so code outside this class can also set it.
        /// </summary>
        public Boolean FirstRun = true; 

        //For Table
        private string _firstRecordID = ""; 
        #endregion

        #region Initialize constructor

        public FpsRecordPage()
        {
            this.InitializeComponent();
            // Read after InitializeComponent so that the resources declared in XAML are already
            // loaded.
            this._resources = base.Resources["TextBlockResource"] as System.Windows.DataTemplate;
        }
        #endregion


        /// <summary>
        /// Does nothing unless FirstRun is set and the game list, per-second lists and per-minute
        /// lists are all non-empty, so a call made before data exists is simply repeated on the
        /// next update.
        /// </summary>
        private void FirstRunOnce()
        {
            try
            {
                if (FirstRun)
                {
                    if ((FPSRecordProcessor.GameFPSRecordList.Count != 0) && (FPSRecordProcessor.FPSRecordListsSec.Count != 0) && (FPSRecordProcessor.FPSRecordListsMin.Count != 0))
                    {
                        FpsHistoryTablePart.InitializeAllTableData(FPSRecordProcessor.GameFPSRecordList);
                        SetGraph2.BuildFpsGraph(_resources);
                        // Saving the newest record's InstanceID and RecordTime as the baseline
                        // stops NotifyUpdate from treating data already drawn here as new; if
                        // FPSRecordListsSec[0] is itself empty this indexing throws, FirstRun
                        // stays true and the catch below handles it.
                        _firstRecordID = FPSRecordProcessor.FPSRecordListsSec[0][0].InstanceID;
                        _fpsLastUpdateTime = FPSRecordProcessor.FPSRecordListsSec[0][0].RecordTime;
                        FirstRun = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted; the exception message is not included.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.ERROR);
            }
        }

        #region Update Data
        /// <summary>
        /// An async void interface handler, so callers cannot await it; each await on BeginInvoke
        /// waits until the dispatcher has run that UI action before the next step.
        /// </summary>
        async void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            try
            {
                // Needs non-null data with at least one CPU and a logged-in account; anything else
                // falls through to the default-background branch.
                if ((data != null) && (data.CPUs != null) && (data.CPUs.Length > 0) && SetMultipleServer.IsAnyAccountLogin)
                {
                    // Data from another host hides every FPS element, first switching to the
                    // DashBoard tab if IfPreviPressedFps reports the FPS tab, so that the hidden
                    // tab is not left selected.
                    if (data.NetStatus.HostName != SetMultipleServer.CamPageRoot.LocalHostName)
                    {
                        await Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (SetGraph2.MainWindow.MainSectionSwitch.IfPreviPressedFps()) SetGraph2.MainWindow.MainSectionSwitch.TabClick("DashBoard");
                            SetGraph2.MainWindow.FpsPage.Visibility = Visibility.Collapsed;
                            SetGraph2.MainWindow.MainSectionSwitch.FpsTab.Visibility = Visibility.Collapsed;
                            SetGraph2.MainWindow.MainSectionSwitch.FpsItem.Visibility = Visibility.Collapsed;
                            SetGraph2.MainWindow.MainSectionSwitch.FpsBlank.Visibility = Visibility.Collapsed;
                        }));
                    }
                    else if(SetGraph2.MainWindow.MainSectionSwitch.FpsTab.Visibility == Visibility.Collapsed)
                    {
                        // The local host is reporting but the FPS tab is still collapsed, so all
                        // four FPS elements are shown again.
                        await Dispatcher.BeginInvoke(new Action(() =>
                        {
                            SetGraph2.MainWindow.FpsPage.Visibility = Visibility.Visible;
                            SetGraph2.MainWindow.MainSectionSwitch.FpsTab.Visibility = Visibility.Visible;
                            SetGraph2.MainWindow.MainSectionSwitch.FpsItem.Visibility = Visibility.Visible;
                            SetGraph2.MainWindow.MainSectionSwitch.FpsBlank.Visibility = Visibility.Visible;                               
                        }));
                    }

                    // Processes only snapshots with a new LastUpdateTime while connected to the
                    // local host; the time is stored before dispatching, so a snapshot whose UI
                    // work throws is not retried.
                    if (this._lastUpdateTime != data.LastUpdateTime && SetMultipleServer.ConnectToHostName == SetMultipleServer.CamPageRoot.LocalHostName)
                    {
                        this._lastUpdateTime = data.LastUpdateTime;

                        await Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                // With the overlay enabled the FPS elements are made visible again
                                // here, because the checks above run before this dispatched
                                // action.
                                if (OverlaySettings.Enabled)
                                {
                                    if (data.NetStatus.HostName == SetMultipleServer.CamPageRoot.LocalHostName && SetGraph2.MainWindow.MainSectionSwitch.FpsTab.Visibility != Visibility.Visible)
                                    {
                                        SetGraph2.MainWindow.FpsPage.Visibility = Visibility.Visible;
                                        SetGraph2.MainWindow.MainSectionSwitch.FpsTab.Visibility = Visibility.Visible;
                                        SetGraph2.MainWindow.MainSectionSwitch.FpsItem.Visibility = Visibility.Visible;
                                        SetGraph2.MainWindow.MainSectionSwitch.FpsBlank.Visibility = Visibility.Visible;
                                    }
                                }

                                // Called on each processed update; after the first successful
                                // build it returns immediately because FirstRun is false.
                                FirstRunOnce();

                                // Table and chart updates run only when GameIndex is 0 and at
                                // least one per-second list exists.
                                if (FPSRecordProcessor.GameIndex == 0 && FPSRecordProcessor.FPSRecordListsSec != null && FPSRecordProcessor.FPSRecordListsSec.Count > 0)
                                {
                                    // A changed RecordTime on the newest record means new data has
                                    // arrived since the last refresh.
                                    if (this._fpsLastUpdateTime != FPSRecordProcessor.FPSRecordListsSec[0][0].RecordTime)
                                    {
                                        // Example: the baseline is ID A at time t1. An update with
                                        // ID A at t2 takes the else branch and refreshes only the
                                        // latest row. A later update with ID B rebuilds the whole
                                        // table and makes B the new baseline.
                                        if (this._firstRecordID != FPSRecordProcessor.FPSRecordListsSec[0][0].InstanceID)
                                        {
                                            FpsHistoryTablePart.InitializeAllTableData(FPSRecordProcessor.GameFPSRecordList);
                                            this._firstRecordID = FPSRecordProcessor.FPSRecordListsSec[0][0].InstanceID;
                                        }
                                        else
                                        {
                                            FpsHistoryTablePart.UpdateLatestTableData(FPSRecordProcessor.GameFPSRecordList[0]);
                                        }
                                        // The chart is checked against the newest per-second and
                                        // per-minute lists together.
                                        SetGraphFPS.CheckIfPrintFPSChart(FPSRecordProcessor.FPSRecordListsSec[0], FPSRecordProcessor.FPSRecordListsMin[0]);
                                        // The baseline time is updated only after the table and
                                        // chart steps, so an exception in them leaves it unchanged
                                        // and the same record is handled again on a later update.
                                        this._fpsLastUpdateTime = FPSRecordProcessor.FPSRecordListsSec[0][0].RecordTime;
                                    }
                                }

                            }
                            catch (Exception e)
                            {
                                // Exceptions inside the dispatched action are reported here, not
                                // by the outer catch of NotifyUpdate.
                                ErrorXMLProcess.ExceptionForClient(e);
                            }
                        }));

                    }
                }
                else
                {
                    // This branch is reached when data is missing or no account is logged in; the
                    // background and mask are turned on only when neither is visible and no
                    // account is logged in, so missing data with a logged-in user changes nothing.
                    await Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (DefaultBackground.Visibility != Visibility.Visible && DefaultMask.Visibility != Visibility.Visible && !SetMultipleServer.IsAnyAccountLogin)
                        {
                            DefaultBackground.Visibility = Visibility.Visible;
                            DefaultMask.Visibility = Visibility.Visible;
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.ERROR);
            }
        }
        #endregion


        #region Change Language
        /// <summary>
        /// Every label is read from MainWindow.MyresourceManager for MainWindow.MycultureInfo, and
        /// the history table headers are upper-cased with that culture's TextInfo.
        /// </summary>
        public void ChangeLanguage()
        {
            System.Globalization.TextInfo textInfo = MainWindow.MycultureInfo.TextInfo;

            // The two resource strings are joined with no separator, so any spacing has to come
            // from the resources themselves.
            OfflineDescribeTB.Text = MainWindow.MyresourceManager.GetString("FpsPageRegisteredCamUserWillHaveGamePerformanceSaveToTheCloud", MainWindow.MycultureInfo) + MainWindow.MyresourceManager.GetString("CamCanCaptureAndSaveGamePerformanceToTheCloudToProvideYouInsighOnPerformance", MainWindow.MycultureInfo);
            LoinToContinueText.Content = MainWindow.MyresourceManager.GetString("PleaseLogInToContinue", MainWindow.MycultureInfo);
            StartGamingText.Content = MainWindow.MyresourceManager.GetString("StartGamingToSeeYourStats", MainWindow.MycultureInfo);
            StartNowText.Text = MainWindow.MyresourceManager.GetString("StartNow", MainWindow.MycultureInfo);
            MoreBtn.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            LearnMoreTB.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            this.RecentSessionLabel.Content = MainWindow.MyresourceManager.GetString("MostRecentSession", MainWindow.MycultureInfo);
            this.RecentGameLabel.Content = MainWindow.MyresourceManager.GetString("MostRecentGames", MainWindow.MycultureInfo);
            
            //FPS Chart
            FpsChartPart.GameText.Content = MainWindow.MyresourceManager.GetString("Game", MainWindow.MycultureInfo);
            FpsChartPart.LabelButtonMinute.Content = MainWindow.MyresourceManager.GetString("MINUTE2", MainWindow.MycultureInfo);
            FpsChartPart.LabelButtonHour.Content = MainWindow.MyresourceManager.GetString("HOUR", MainWindow.MycultureInfo);
            //FPS History Table
            FpsHistoryTablePart.Duration.Content = textInfo.ToUpper(MainWindow.MyresourceManager.GetString("Duration", MainWindow.MycultureInfo));
            FpsHistoryTablePart.StartTime.Content = textInfo.ToUpper(MainWindow.MyresourceManager.GetString("StartTime", MainWindow.MycultureInfo));
            FpsHistoryTablePart.GameTitle.Content = textInfo.ToUpper(MainWindow.MyresourceManager.GetString("GameTitle", MainWindow.MycultureInfo));
            // The Min, Max and Avg headers get a fixed " FPS" suffix that is not localized.
            FpsHistoryTablePart.MinFps.Content = textInfo.ToUpper(MainWindow.MyresourceManager.GetString("Min1", MainWindow.MycultureInfo)) + " FPS";
            FpsHistoryTablePart.MaxFps.Content = textInfo.ToUpper(MainWindow.MyresourceManager.GetString("Max1", MainWindow.MycultureInfo)) + " FPS";
            FpsHistoryTablePart.AvgFps.Content = textInfo.ToUpper(textInfo.ToUpper(MainWindow.MyresourceManager.GetString("Avg", MainWindow.MycultureInfo))) + " FPS";

            LoginText.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            LoginText2.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
        }
        #endregion

        #region Ready
        /// <summary>
        /// Only stores the connection; nothing else in this class runs when it becomes ready.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            this._connection = connection;
        }
        #endregion

        #region Functions
        /// <summary>
        /// Shows the "learn more" panel; ExitMoreBtn_MouseLeftButtonDown hides it again.
        /// </summary>
        private void MoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Visible;
        }

        private void ExitMoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Closes the panel first, then runs the toolbar's login/logout handler directly with null
        /// arguments.
        /// </summary>
        private void LoginEnter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Collapsed;
            SetGraph2.MainWindow.MainWinToolbar.BtnLogInOut_MouseLeftButtonDown(null, null);
        }

        /// <summary>
        /// Opens the settings window before selecting its FPS tab, both inside one dispatched
        /// action so they run in that order.
        /// </summary>
        private async void StartGamingBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            await Dispatcher.BeginInvoke(new System.Action(() =>
            {
                SetGraph2.MainWindow.MainWinToolbar.BtnSettings_MouseLeftButtonDown(null, null);
                SetGraph2.MainWindow.SettingWindows.FpsTab_MouseLeftButtonDown(null, null);
            }));
        }

        /// <summary>
        /// A count above zero hides both the background and the mask; zero or less shows the
        /// background and shows the mask only while SetMultipleServer._isAnyAccountLogin is true.
        /// </summary>
        public void CheckDefaultBackground(int count)
        {
            try
            {
                if (count > 0)
                {
                    DefaultBackground.Visibility = Visibility.Collapsed;
                    DefaultMask.Visibility = Visibility.Collapsed;
                }
                else
                {
                    DefaultBackground.Visibility = Visibility.Visible;
                    if (SetMultipleServer._isAnyAccountLogin) DefaultMask.Visibility = Visibility.Visible;
                    else DefaultMask.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.ERROR);
            }
        }
        #endregion

    }
}
