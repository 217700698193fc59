/*
 * Shows one machine's hardware readings in a pop-out window with two pages: a live status page and
 * a specification page. Each page holds one expandable component per hardware category. The
 * component set is built once, from the first accepted data snapshot, and each later snapshot
 * refreshes it in place. HDD components are added on a later update, once HDD data carries a name,
 * and are then shown or hidden by the HDD detection setting. Closing a visible window only hides
 * it, and each show or hide is passed on to the main window's action timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using CAMV2.Data.HardwareStructure;
using CAMV2.V2_Class;
using CAMV2.Hardware.Detect;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Interaction logic for AdvancedPopoutWindow.xaml
    /// </summary>
    public partial class AdvancedPopoutWindow : Window, IComputerDataHandler, IConnectionReadyNotifyHandler
    {
        private ServerConnection _connection;
        /// <summary>
        /// Status-page components, each built with third argument 0 and added to StatusPage; the
        /// second argument pairs 0 with CPU, 1 with GPU, 2 with MB, 3 with RAM, 4 with HDD and 5
        /// with Net.
        /// </summary>
        private ExpandComponent CpuComponent = null;
        /// <summary>
        /// One entry per GPU, sized from the GPU count at build time; the update loops index it by
        /// each new snapshot's GPU count, so that count is expected to stay the same.
        /// </summary>
        private ExpandComponent[] GpuComponent = null;
        private ExpandComponent MBComponent = null;
        private ExpandComponent RamComponent = null;
        private ExpandComponent HddComponent = null;
        private ExpandComponent NetComponent = null;
        /// <summary>
        /// Specification-page components, built with third argument 1 and added to SpecPage; there
        /// is no Net entry on this page.
        /// </summary>
        private ExpandComponent CpuSpec = null;
        private ExpandComponent[] GpuSpec = null;
        private ExpandComponent MBSpec = null;
        private ExpandComponent RamSpec = null;
        /// <summary>
        /// One entry per HDD, created together with HddComponent by ReBuildHDDComponent rather than
        /// in the first build.
        /// </summary>
        private ExpandComponent[] HddSpec = null;

        /// <summary>
        /// Latest accepted snapshot; the Build methods read from it, so it must be assigned before
        /// BuildAllComponent runs.
        /// </summary>
        public MyComputer _rebuildData = new MyComputer();
        /// <summary>
        /// Stays true until BuildAllComponent finishes, which lets NotifyUpdate accept data for the
        /// first build even while the window is not open.
        /// </summary>
        public bool _isFirstBuild = true; 
        /// <summary>
        /// Set only here, so a snapshot is accepted only if its LastUpdateTime is later than the
        /// moment this window was created.
        /// </summary>
        private DateTime _preUpdateTime = DateTime.Now;
        public bool _isThisOpen = false;
        public static bool IsMainWinClosing = false;
        /// <summary>
        /// Tracker action that was current when the window was last shown; it is restored when the
        /// window hides while ExpandedPage is still current.
        /// </summary>
        private int preActionIndex = -1;

        public AdvancedPopoutWindow()
        {
            InitializeComponent();
            // The tab handlers are wired before the first ChangeBtnStyle call, which passes
            // StatusTab as sender so the status page opens selected; the null event args are never
            // read.
            InitializeBtnStyleEvent();
            InitializeWindowResizeEvent();
            ChangeBtnStyle(StatusTab, null);

            // On a dark mode change, both tabs return to the default colours and then the tab
            // whose scroll view is visible gets the highlight again, so the selection survives the
            // theme switch.
            DarkModeActionBucket.PushAction(this, () =>
            {
                StatusTab.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                StatusTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];

                SpecTab.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                SpecTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                try
                {
                    if (StatusScrollView.Visibility == Visibility.Visible)
                    {
                        StatusTab.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        StatusTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["DefaultWhite"];
                    }
                    else if (SpecScrollView.Visibility == Visibility.Visible)
                    {
                        SpecTab.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        SpecTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["DefaultWhite"];

                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error_Icon, -1);
                }
            });
        }

        /// <summary>
        /// Drops the snapshot unless it has CPU data, is newer than the window's creation time, and
        /// the window is either not yet built or currently open. Example: after the first build,
        /// once the window is hidden, _isThisOpen is false and every update is skipped.
        /// </summary>
        async void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            if (data != null && data.CPUs != null && data.LastUpdateTime > _preUpdateTime && (_isFirstBuild || _isThisOpen))
            {// If Cam does not receive data -> Don't update 
                try
                {
                    _rebuildData = data;
                    // Building and updating touch WPF elements, so both run on the window's
                    // dispatcher thread. Building comes first because UpdatePopupWindowData does
                    // nothing while StatusPage has no children.
                    await Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (_isFirstBuild) BuildAllComponent();
                        UpdatePopupWindowData(_rebuildData);
                    }));
                }
                catch (Exception ex)
                {
                    CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error_Icon, -1);
                }
            }
        }

        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Make The Sub Window Resizeable 
        /// </summary>
        private void InitializeWindowResizeEvent()
        {
            // Resizing is handled by ResizeWindow: it hooks the window source once it exists, and
            // a press on the top or bottom strip starts a resize in that direction.
            SourceInitialized += new EventHandler(ResizeWindow.PopWindow_SourceInitialized);
            ResizeBottom.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ResizeWindow.PopSelectWhichDirection_Resize);
            ResizeTop.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ResizeWindow.PopSelectWhichDirection_Resize);
        }


        #region -----------Window Operation Function --------------
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        private void CloseBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Goes through Window_Closing, which turns this into a hide while the window is
            // visible.
            Close();
        }
        private void MinWindowBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        #endregion -----------------------------------------------------



        #region --------------- Tab Behavior ---------------
        private void InitializeBtnStyleEvent()
        {
            StatusTab.MouseLeftButtonDown += new MouseButtonEventHandler(ChangeBtnStyle);
            SpecTab.MouseLeftButtonDown += new MouseButtonEventHandler(ChangeBtnStyle);
        }
        /// <summary>
        /// The sender must be a Label named StatusTab or SpecTab. Both tabs are reset first and
        /// then only the sender is highlighted and its page shown.
        /// </summary>
        public void ChangeBtnStyle(object sender, MouseButtonEventArgs e)
        {
            SetTabStyleToDefault();
            SelectWhichPage(sender);
        }
        private void SetTabStyleToDefault()
        {

            // Both pages are collapsed here so that SelectWhichPage makes exactly the one chosen
            // page visible.
            StatusScrollView.Visibility = Visibility.Collapsed;
            SpecScrollView.Visibility = Visibility.Collapsed;
            StatusTab.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
            StatusTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            SpecTab.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
            SpecTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];

        }
        private void SelectWhichPage(object sender)
        {
            Label recieveBtn = (Label)sender;
            recieveBtn.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            // Registers colours to apply again when the accent colour changes; the captured
            // recieveBtn is the tab clicked at this moment, so the highlight follows the current
            // selection.
            AccentColorActionBucket.PushAction(this, () =>
            {
                StatusTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                 SpecTab.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                recieveBtn.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                recieveBtn.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["DefaultWhite"];
            });
         

            recieveBtn.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["DefaultWhite"];


            string sendBtn = recieveBtn.Name.ToString();

            // Matches on the Label's Name; a sender with any other name leaves both pages
            // collapsed.
            if (sendBtn == "StatusTab")
                StatusScrollView.Visibility = Visibility.Visible;
            else if (sendBtn == "SpecTab")
                SpecScrollView.Visibility = Visibility.Visible;

        }
        #endregion -----------------------------------------------------



        #region ------------------- Window Component Function -------------------------
       
        /// <summary>
        /// The flag is cleared even if a builder failed, because each builder catches and posts its
        /// own exceptions, so a failed build is not retried.
        /// </summary>
        public void BuildAllComponent()
        {
            BuildStatusComponent();
            BuildSpecComponent();
             _isFirstBuild = false;
        }

        /// <summary>
        /// Create Expand Components in Status Page
        /// </summary>
        private void BuildStatusComponent()
        {
            try
            {
                // Children are added in this order, so the status page lists CPU, the GPUs, MB,
                // RAM and Net; the HDD component is added later and therefore sits after Net.
                CpuComponent = new ExpandComponent(_rebuildData, 0, 0);
                StatusPage.Children.Add(CpuComponent);

                // Build All GPU 
                GpuComponent = new ExpandComponent[_rebuildData.GPUs.Length];
                for (int i = 0; i < GpuComponent.Length; i++)
                {
                    GpuComponent[i] = new ExpandComponent(_rebuildData, 1, 0);
                    StatusPage.Children.Add(GpuComponent[i]);
                    // A number is appended only when there is more than one GPU; for example, with
                    // two GPUs the labels become the component name followed by " 1" and " 2".
                    if (GpuComponent.Length > 1)
                    {
                        Label t = GpuComponent[i].MaxComponentName;
                        t.Content = t.Content + " " + (i + 1);
                    }

                }
                MBComponent = new ExpandComponent(_rebuildData, 2, 0);
                StatusPage.Children.Add(MBComponent);

                RamComponent = new ExpandComponent(_rebuildData, 3, 0);
                StatusPage.Children.Add(RamComponent);

                NetComponent = new ExpandComponent(_rebuildData, 5, 0);
                StatusPage.Children.Add(NetComponent);

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error_Icon, -1);
            }
        }
        private void ReBuildHDDComponent()
        {
            try
            {

                // Adds one HDD status component after Net, and one spec component per HDD after
                // the RAM spec; with more than one HDD, each name gets a 1-based suffix as with
                // GPUs.
                HddComponent = new ExpandComponent(_rebuildData, 4, 0);
                StatusPage.Children.Add(HddComponent);

                HddSpec = new ExpandComponent[_rebuildData.HDDs.Length];
                for (int i = 0; i < HddSpec.Length; i++)
                {
                    HddSpec[i] = new ExpandComponent(_rebuildData, 4, 1);
                    SpecPage.Children.Add(HddSpec[i]);
                    if (HddSpec.Length > 1)
                    {
                        Label t = HddSpec[i].MaxComponentName;
                        t.Content = t.Content + " " + (i + 1);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error_Icon, -1);
            }
        }

        /// <summary>
        /// Create Expand Components in Specification Page
        /// </summary>
        private void BuildSpecComponent()
        {
            try
            {
                CpuSpec = new ExpandComponent(_rebuildData, 0, 1);
                SpecPage.Children.Add(CpuSpec);
                GpuSpec = new ExpandComponent[_rebuildData.GPUs.Length];
                for (int i = 0; i < GpuSpec.Length; i++)
                {
                    GpuSpec[i] = new ExpandComponent(_rebuildData, 1, 1);
                    SpecPage.Children.Add(GpuSpec[i]);
                    if (GpuSpec.Length > 1)
                    {
                        Label t = GpuSpec[i].MaxComponentName;
                        t.Content = t.Content + " " + (i + 1);
                    }
                }
                MBSpec = new ExpandComponent(_rebuildData, 2, 1);
                SpecPage.Children.Add(MBSpec);

                RamSpec = new ExpandComponent(_rebuildData, 3, 1);
                SpecPage.Children.Add(RamSpec);

                
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error_Icon, -1);
            }
        }
        #endregion ---------------------------------------------------------------------------------------------


        #region ---------------Update Data -------------
        /// <summary>
        /// Update the built components with the current data
        /// </summary>
        /// <param name="data"></param>
        public void UpdatePopupWindowData(MyComputer data)
        {
            try
            {
                // A non-empty StatusPage is used as the sign that the components were built;
                // before that, updates are ignored.
                if (StatusPage.Children.Count != 0) // If component ever be Build -> Update It 
                {
                    UpdateStatusData(data);
                    UpdateSepcData(data);
                    // HDD data can arrive later than the rest, so HDD handling runs only once
                    // data.HDDs is present.
                    if (data.HDDs != null) UpdateHddAllComponent(data);

                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error_Icon, -1);
            }
        }


        /// <summary>
        /// HDD Components are built once HDD data is available, then updated
        /// and shown or hidden depending on the HDD detection setting
        /// </summary>
        /// <param name="data"></param>
        private void UpdateHddAllComponent(MyComputer data)
        {
            try
            {
                // The HDD components are built when the first HDD has a name and none exist yet;
                // that call only builds them, so their data is first filled on the next update. An
                // empty HDDs array makes data.HDDs[0] throw, and the catch below posts the error.
                if (data.HDDs[0].Name != null && HddComponent == null && HddSpec == null)
                    ReBuildHDDComponent();
                else if (HddComponent != null && HddSpec != null)
                {
                    #region ------Update the Hdd Component ----
                    HddComponent.UpdateHddData(data);
                    // Indexed by the snapshot's HDD count, which is expected to match the number
                    // of HddSpec entries built.
                    for (int i = 0; i < data.HDDs.Length; i++)
                        HddSpec[i].UpdateHddSpecData(data, i);
                        #endregion 

                    // Visibility changes only when the setting disagrees with the current state.
                    // Hidden, not Collapsed, is used on the way out, so the HDD components keep
                    // their layout space.
                    if (SetMultipleServer.CamPageRoot.CAMSetting.HddDetection == true & HddComponent.Visibility != Visibility.Visible)
                    {
                        HddComponent.Visibility = Visibility.Visible;
                        for (int i = 0; i < HddSpec.Length; i++)
                            HddSpec[i].Visibility = Visibility.Visible;
                    }
                    else if (!SetMultipleServer.CamPageRoot.CAMSetting.HddDetection && HddComponent.Visibility == Visibility.Visible)
                    {
                        HddComponent.Visibility = Visibility.Hidden;
                        for (int i = 0; i < HddSpec.Length; i++)
                            HddSpec[i].Visibility = Visibility.Hidden;
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error_Icon, -1);
            }

   
        }
        /// <summary>
        /// Update All The ExpandComponent Using Current Data
        /// </summary>
        /// 
        private void UpdateStatusData(MyComputer data)
        {
            try
            {
                if (StatusPage.Children.Count != 0)// IF BUILD
                {
                    CpuComponent.UpdateCpuData(data);
                    for (int i = 0; i < data.GPUs.Length; i++)
                        GpuComponent[i].UpdateGpuData(data, i);
                    MBComponent.UpdatMbData(data);
                    RamComponent.UpdateRamData(data);
                    NetComponent.UpdateNetData(data);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error_Icon, -1);
            }
        }
        /// <summary>
        /// Has no built check of its own and relies on UpdatePopupWindowData calling it only after
        /// the components exist.
        /// </summary>
        private void UpdateSepcData(MyComputer data)
        {
            try
            {
                CpuSpec.UpdateCpuSpecData(data);
                for (int i = 0; i < data.GPUs.Length; i++)
                    GpuSpec[i].UpdateGpuSpecData(data, i);
                MBSpec.UpdateMbSpecData(data);
                RamSpec.UpdateRamSpecData(data);

            }
            catch (Exception ex)
            {

                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error_Icon, -1);
            }
         
        }
        #endregion ---------------------------------

        private void ResetBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // HDD is the only component checked for null because it is built later than the
                // others. A click before the first build throws on CpuComponent, and the catch
                // below posts the error.
                CpuComponent.ResetMaxAndMinValue();
                for (int i = 0; i < GpuComponent.Length; i++)
                    GpuComponent[i].ResetMaxAndMinValue();
                MBComponent.ResetMaxAndMinValue();
                RamComponent.ResetMaxAndMinValue();
                if (HddComponent != null)
                    HddComponent.ResetMaxAndMinValue();
                NetComponent.ResetMaxAndMinValue();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error_Icon, -1);
            }
    
        }

        public void ChangeLanguage()
        {
            // Each label text is looked up by resource key through the main window's resource
            // manager, using its current culture.
            StatusTab.Content = MainWindow.MyresourceManager.GetString("STATS", MainWindow.MycultureInfo);
            AdvancedTitleText.Content = MainWindow.MyresourceManager.GetString("CAMExpandedView", MainWindow.MycultureInfo);
            ResetBtn.Content = MainWindow.MyresourceManager.GetString("ResetStats", MainWindow.MycultureInfo);
            SpecTab.Content = MainWindow.MyresourceManager.GetString("SPECS", MainWindow.MycultureInfo);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While the window is visible, closing is cancelled and the window is hidden, so it
            // and its built components are reused on the next show; if it is already hidden, the
            // close goes ahead.
            if (this.Visibility == System.Windows.Visibility.Visible)
            {
                e.Cancel = true;
                this.Hide();
                _isThisOpen = false;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On show, the tracker's current action is saved and passed to RecordTimeAction with
            // false, and ExpandedPage is passed with true.
            if (this.Visibility == Visibility.Visible)
            {
                preActionIndex = SetGraph2.MainWindow._CamTracker.preActionIndex;
                SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.ExpandedPage, true);
            }
            else
            {
                // On hide, the saved action is restored only if ExpandedPage is still the
                // tracker's current action, so an action that became current in the meantime is
                // not overwritten.
                if(SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.ExpandedPage)
                {
                    SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.ExpandedPage, false);
                    SetGraph2.MainWindow._CamTracker.RecordTimeAction(preActionIndex, true);
                }
            }
        }
    }
}
