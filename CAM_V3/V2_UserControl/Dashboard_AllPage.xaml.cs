/*
 * Shows live hardware readings on the dashboard and builds the optional cooling and lighting
 * device panels that sit in the main window's component menu. Snapshots arrive through
 * IComputerDataHandler.NotifyUpdate and are handed to the UI dispatcher. The first snapshot, or
 * one arriving after CheckIfReBuild has set _ifReBuild, triggers a full rebuild: the menu parts
 * are cleared, the four component fields are reset to null, then ReBuildComponents,
 * SetComponentMenu and UpdateDashboardData run in that order. Later snapshots are skipped when
 * their LastUpdateTime has not changed; otherwise they refresh readings and popups, create any
 * newly possible components and check tracker uploads. The window height switches between two
 * fixed sizes depending on whether the component menu is visible.
 */
using CAMV2.V2_Class;
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Dashboard_AllPage.xaml 的互動邏輯
    /// </summary>
    public partial class Dashboard_AllPage : UserControl, IComputerDataHandler, IConnectionReadyNotifyHandler
    {
        ServerConnection _connection;
        /// <summary>
        /// The four device panels are null until ReBuildComponents creates them. The full-rebuild
        /// path in NotifyUpdate sets all four back to null so they are created again.
        /// </summary>
        public Dashboard_KRAKEN KrakenComponent = null;
        public Dashboard_KrakenX KrakenXComponent = null;
        public Dashboard_GridPlus GridPlusComponent = null;
        public Dashboard_HuePlus HuePlusComponent = null;
        /// <summary>
        /// These flags are static, so they are shared by every instance. NotifyUpdate clears
        /// IsFirstRun on the first full build, and ComponentPage_SizeChanged does nothing until
        /// then.
        /// </summary>
        public static bool IsFirstRun = true;
        /// <summary>
        /// Cleared by InitialGpuView once it has laid out the GPU tile. It stays true while no
        /// snapshot has a named GPU, so the layout is retried on later snapshots.
        /// </summary>
        public static bool IsGpuFirstRun = true;
        /// <summary>
        /// Starts at MinValue, so the first snapshot on the incremental path never matches it. A
        /// snapshot whose LastUpdateTime equals this value is ignored.
        /// </summary>
        private DateTime _lastUpdateTime = DateTime.MinValue;
        /// <summary>
        /// Holds a deep clone that CheckIfReBuild replaces only when it flags a rebuild. Its
        /// comparisons are therefore against the snapshot that last triggered a rebuild, not
        /// against the most recent snapshot.
        /// </summary>
        private MyComputer _previousData = null;
        /// <summary>
        /// Makes the GPU popup's UpdateData call run only once; after the first GPU snapshot only
        /// UpdateGpuHeatLoadByIndex refreshes the tile.
        /// </summary>
        private bool _isGpuCompareDataLoad = false;

        public SettingsNotifications NotificationSettingPage = new SettingsNotifications();
        /// <summary>
        /// Set by CheckIfReBuild and cleared only inside the full-rebuild branch of NotifyUpdate.
        /// </summary>
        bool _ifReBuild = false;
        /// <summary>
        /// Incremented when the Kraken, Grid or Hue panel is built and reset to zero on a full
        /// rebuild. The KrakenX branch does not increment it.
        /// </summary>
        int _componentCount = 0;

        public Dashboard_AllPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree. Removing each handler
        /// before adding it keeps exactly one subscription. The removal matches even though it uses
        /// a new delegate instance, because delegates compare by target and method.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            CpuUI.DetailInfo.MouseEnter -= new System.Windows.Input.MouseEventHandler(CpuDetailInfo_MouseEnter);
            CpuUI.DetailInfo.MouseEnter += new System.Windows.Input.MouseEventHandler(CpuDetailInfo_MouseEnter);

            CpuUI.DetailInfo.MouseLeave -= new System.Windows.Input.MouseEventHandler(CpuDetailInfo_Mouseleave);
            CpuUI.DetailInfo.MouseLeave += new System.Windows.Input.MouseEventHandler(CpuDetailInfo_Mouseleave);

            GpuUI.DetailInfo.MouseEnter -= new System.Windows.Input.MouseEventHandler(GpuDetailInfo_MouseEnter);
            GpuUI.DetailInfo.MouseEnter += new System.Windows.Input.MouseEventHandler(GpuDetailInfo_MouseEnter);

            GpuUI.DetailInfo.MouseLeave -= new System.Windows.Input.MouseEventHandler(GpuDetailInfo_MouseLeave);
            GpuUI.DetailInfo.MouseLeave += new System.Windows.Input.MouseEventHandler(GpuDetailInfo_MouseLeave);
        }

        /// <summary>
        /// Hovering shows the popup and leaving hides it. Only the leave handler records a single
        /// tracker action, so one hover counts once.
        /// </summary>
        private void CpuDetailInfo_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetGraph2.MainWindow.CpuTempPopup.Visibility = Visibility.Visible;
        }

        private void CpuDetailInfo_Mouseleave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetGraph2.MainWindow.CpuTempPopup.Visibility = Visibility.Hidden;

            SetGraph2.MainWindow._CamTracker.RecordSingleAction(CAMTrackerActionIndex.CommunityCpu);
        }

        private void GpuDetailInfo_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetGraph2.MainWindow.GpuTempPopup.Visibility = Visibility.Visible;
        }

        private void GpuDetailInfo_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetGraph2.MainWindow.GpuTempPopup.Visibility = Visibility.Hidden;

            SetGraph2.MainWindow._CamTracker.RecordSingleAction(CAMTrackerActionIndex.CommunityGpu);
        }

        /// <summary>
        /// Flags a rebuild when the GridFanHub or KrakenCooler array appears (the stored snapshot
        /// is null or had none) or changes length. For example, a stored snapshot with one hub
        /// followed by one with two hubs sets the flag. An array that disappears (the new value is
        /// null) does not set it. This method only ever sets the flag; NotifyUpdate clears it.
        /// Exceptions are posted to the message queue, not thrown.
        /// </summary>
        public void CheckIfReBuild(MyComputer data)
        {
            try
            {
                if (data.GridFanHub != null && (_previousData == null || _previousData.GridFanHub == null))
                    _ifReBuild = true;

                if (data.GridFanHub != null && _previousData != null && _previousData.GridFanHub != null && data.GridFanHub.Length != _previousData.GridFanHub.Length)
                    _ifReBuild = true;

                if (data.KrakenCooler != null && (_previousData == null || _previousData.KrakenCooler == null))
                    _ifReBuild = true;

                if (data.KrakenCooler != null && _previousData != null && _previousData.KrakenCooler != null && data.KrakenCooler.Length != _previousData.KrakenCooler.Length)
                    _ifReBuild = true;

                if (_ifReBuild == true)
                    _previousData = DeepCloneHelper.DeepClone(data);
            }
            catch (Exception crEx)
            {
                GlobalMessageQueue.PostMessage(crEx.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// async void, so exceptions inside the awaited dispatcher work are caught only by the
        /// try/catch here. A snapshot that is null or has no CPUs is dropped entirely. GPUType is
        /// set from whether any GPU reports IsNvidia, before any UI work is queued.
        /// </summary>
        async void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            try
            {
                if (data != null && data.CPUs != null && data.CPUs.Length > 0)
                {
                    if (data.GPUs != null && data.GPUs.Where(a => a.IsNvidia).FirstOrDefault() != null)
                        ContextGlobalHelper.GPUType = "NVIDIA";
                    else
                        ContextGlobalHelper.GPUType = "AMD";

                    // Marshals the work onto the UI thread. Awaiting the operation means this
                    // method resumes only after the delegate has run.
                    await Dispatcher.BeginInvoke((Action)(() =>
                    {
                        //Initial
                        if (IsFirstRun || _ifReBuild)
                        {
                            // The full build is queued again from a pool thread at SystemIdle
                            // priority, so it runs after pending UI work. The flags are checked a
                            // second time because an earlier queued build may already have cleared
                            // them. In that case only ReBuildComponents runs, and it creates just
                            // the components that are still missing.
                            Task.Run(async () =>
                            {
                                await Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    if (IsFirstRun || _ifReBuild)
                                    {
                                        GlobalMessageQueue.PostMessage("------6.Initialize dashboard UI", MessageType.Message, 0);

                                        // Both flags are cleared before building so that any build
                                        // queued by another snapshot takes the else branch instead
                                        // of wiping the components again.
                                        IsFirstRun = false;
                                        _ifReBuild = false;

                                        // The KrakenX part is not cleared here; ReBuildComponents
                                        // clears it just before adding a new KrakenX panel.
                                        // Collapsing the menu makes SetComponentPageHeight pick
                                        // the short height until SetComponentMenu shows the menu
                                        // again.
                                        SetGraph2.MainWindow.ComponentMenuPage.KrakenPart.Children.Clear();
                                        SetGraph2.MainWindow.ComponentMenuPage.GridPart.Children.Clear();
                                        SetGraph2.MainWindow.ComponentMenuPage.HuePart.Children.Clear();
                                        SetGraph2.MainWindow.ComponentMenuPage.Visibility = Visibility.Collapsed;
                                        KrakenXComponent = null;
                                        KrakenComponent = null;
                                        GridPlusComponent = null;
                                        HuePlusComponent = null;
                                        _componentCount = 0;

                                        SetComponentPageHeight();
                                        ReBuildComponents(data);
                                        UpdateDashboardData(data);

                                        MainWindow.IfCloudDataOK = true;
                                    }
                                    else
                                        ReBuildComponents(data);
                                }), DispatcherPriority.SystemIdle);
                            });
                        }
                        else
                        {
                            // An unchanged LastUpdateTime means the readings have not changed.
                            // This return leaves only the dispatcher lambda.
                            if (_lastUpdateTime == data.LastUpdateTime)
                            {
                                return;
                            }

                            // The first snapshot takes the full-build branch, so the GPU layout is
                            // decided on the first incremental update.
                            InitialGpuView(data);

                            _lastUpdateTime = data.LastUpdateTime;

                            //Update All Data
                            UpdateDashboardData(data);

                            //Get game spec
                            SetGraph2.MainWindow.TutorialPage.UpdateSpec(data);

                            // Runs on every update so that a device whose settings or hardware
                            // show up later still gets a panel. Existing panels are kept except
                            // when the Kraken page is missing or the Grid hub count changes.
                            ReBuildComponents(data);

                            // Checked on every update, but an upload happens only once its
                            // scheduled time has passed.
                            UploadCAMTrackData();

                            //Cpu popup
                            SetGraph2.MainWindow.CpuTempPopup.UpdateDataWithout(data, "Cpu");

                            //GPU popup
                            SetGraph2.MainWindow.GpuTempPopup.UpdateDataWithout(data, "Gpu");
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Makes two independent checks, one for timed data and one for single actions. Each needs
        /// the tracker's need-upload flag, a logged-in account, and local time past the matching
        /// next-upload time. Exceptions are posted, not thrown.
        /// </summary>
        void UploadCAMTrackData()
        {
            try
            {
                if (SetGraph2.MainWindow._CamTracker.IsNeedUpload && SetMultipleServer.IsAnyAccountLogin)
                {
                    DateTime now = DateTime.Now;
                    //CAMTracker Upload
                    if (now > SetGraph2.MainWindow._CamTracker.NextUploadTime)
                    {
                        SetGraph2.MainWindow._CamTracker.UploadTimeTrackDataToAzrueTable();
                    }
                }

                if (SetGraph2.MainWindow._CamTracker.IsSingleActionNeedUpload && SetMultipleServer.IsAnyAccountLogin)
                {
                    DateTime now = DateTime.Now;
                    if (now > SetGraph2.MainWindow._CamTracker.NextUploadSingleActionTime)
                    {
                        SetGraph2.MainWindow._CamTracker.UploadSingleDataToAzrueTable();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Chooses the GPU tile layout once. The dual layout is used only when CheckGpuNameIsSame
        /// is true, meaning two or more GPUs with identical names. The single layout is used for
        /// one GPU or for GPUs with different names. If the first GPU has no name, nothing changes
        /// and IsGpuFirstRun stays true.
        /// </summary>
        void InitialGpuView(MyComputer data)
        {
            try
            {
                if (!IsGpuFirstRun)
                    return;

                if (data.GPUs != null && data.GPUs.Length > 0 && data.GPUs[0].Name != null)
                {
                    if (!CheckGpuNameIsSame(data))
                    {
                        // Single layout: hides the per-GPU tags, the first load reading and the
                        // second temperature. The remaining temperature and load are shifted into
                        // one column, and the load uses font size 34.
                        GpuUI.IsTwoGpuUi = false;
                        GpuUI.ComponentTag1.Visibility = Visibility.Hidden;
                        GpuUI.ComponentTag2.Visibility = Visibility.Hidden;
                        GpuUI.ComponentTag.Visibility = Visibility.Visible;
                        GpuUI.LoadLabel1.Visibility = Visibility.Hidden;
                        GpuUI.LoadReadings1.Visibility = Visibility.Hidden;
                        GpuUI.TempLabel1.Margin = new Thickness { Top = -40 };
                        GpuUI.HeatReadings1.Margin = new Thickness { Top = 10 };
                        GpuUI.TempLabel2.Visibility = Visibility.Hidden;
                        GpuUI.HeatReadings2.Visibility = Visibility.Hidden;
                        GpuUI.LoadLabel2.Margin = new Thickness { Top = -40 };
                        GpuUI.LoadReadings2.Margin = new Thickness { Top = 10 };
                        GpuUI.LoadReadings2.FontSize = 34;
                    }
                    else
                    {
                        // Dual layout: shows both temperature and load pairs with their tags,
                        // stacked by negative and positive top margins. The load font shrinks to
                        // 18 to fit both.
                        GpuUI.IsTwoGpuUi = true;
                        GpuUI.ComponentTag1.Visibility = Visibility.Visible;
                        GpuUI.ComponentTag2.Visibility = Visibility.Visible;
                        GpuUI.ComponentTag.Visibility = Visibility.Collapsed;
                        GpuUI.LoadLabel1.Visibility = Visibility.Visible;
                        GpuUI.LoadReadings1.Visibility = Visibility.Visible;
                        GpuUI.TempLabel1.Margin = new Thickness { Top = -80 };
                        GpuUI.HeatReadings1.Margin = new Thickness { Top = -30 };
                        GpuUI.LoadLabel1.Margin = new Thickness { Top = 30 };
                        GpuUI.LoadReadings1.Margin = new Thickness { Top = 65 };
                        GpuUI.TempLabel2.Visibility = Visibility.Visible;
                        GpuUI.HeatReadings2.Visibility = Visibility.Visible;
                        GpuUI.TempLabel2.Margin = new Thickness { Top = -80 };
                        GpuUI.HeatReadings2.Margin = new Thickness { Top = -30 };
                        GpuUI.LoadLabel2.Margin = new Thickness { Top = 30 };
                        GpuUI.LoadReadings2.Margin = new Thickness { Top = 65 };
                        GpuUI.LoadReadings2.FontSize = 18;
                    }

                    IsGpuFirstRun = false;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Returns true only when there are at least two GPUs and every Name equals the first one's
        /// under case-sensitive ordinal ==. For example, two cards both named "X" give true; a
        /// single GPU gives false. An exception also yields false.
        /// </summary>
        bool CheckGpuNameIsSame(MyComputer data)
        {
            try
            {
                if (data.GPUs != null && data.GPUs.Length > 0 && data.GPUs.Length > 1)
                {
                    string gpuName = data.GPUs[0].Name;

                    foreach (GPU gData in data.GPUs)
                    {
                        if (gData.Name != gpuName)
                            return false;
                    }

                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return false;
        }

        /// <summary>
        /// For each panel that exists but whose menu part is still empty, this shows the menu and
        /// that item, calls ResetItem, and adds the panel to its part. It then switches the panel
        /// to its menu-mode layout and recomputes the window height. The empty-part check lets
        /// ReBuildComponents call this on every update without adding a panel twice.
        /// </summary>
        public void SetComponentMenu()
        {
            try
            {
                if (KrakenXComponent != null && SetGraph2.MainWindow.ComponentMenuPage.KrakenXPart.Children.Count == 0)
                {
                    SetGraph2.MainWindow.ComponentMenuPage.Visibility = Visibility.Visible;
                    SetGraph2.MainWindow.ComponentMenuPage.KrakenXItem.Visibility = Visibility.Visible;
                    SetGraph2.MainWindow.ComponentMenuPage.ResetItem();
                    SetGraph2.MainWindow.ComponentMenuPage.KrakenXPart.Children.Add(KrakenXComponent);

                    SetComponentPageHeight();
                }

                if (KrakenComponent != null && SetGraph2.MainWindow.ComponentMenuPage.KrakenPart.Children.Count == 0)
                {
                    SetGraph2.MainWindow.ComponentMenuPage.Visibility = Visibility.Visible;
                    SetGraph2.MainWindow.ComponentMenuPage.KrakenItem.Visibility = Visibility.Visible;
                    SetGraph2.MainWindow.ComponentMenuPage.ResetItem();
                    SetGraph2.MainWindow.ComponentMenuPage.KrakenPart.Children.Add(KrakenComponent);
                    // Menu mode for the Kraken panel: the big view at a fixed 147 height, larger
                    // value text, fixed widths for the mode selector, no border, and every row
                    // pulled up by a 15-pixel negative top margin.
                    KrakenComponent.IsMenuMode = true;
                    KrakenComponent.FullKraken.Height = 147;
                    KrakenComponent.BigKraken.Visibility = Visibility.Visible;
                    KrakenComponent.SmallKraken.Visibility = Visibility.Hidden;
                    KrakenComponent.KrakenRpmPanel.HorizontalAlignment = HorizontalAlignment.Right;
                    KrakenComponent.BigTemperatureText.FontSize = 34;
                    KrakenComponent.BigFanPackageText.FontSize = 34;
                    KrakenComponent.ModeChoosePanel.Width = 108;
                    KrakenComponent.BigComboBox.Width = 108;
                    KrakenComponent.BigKrakenBorder.Visibility = Visibility.Hidden;
                    KrakenComponent.ModePanel.Margin = new Thickness { Top = -15 };
                    KrakenComponent.BigModeMenu.Margin = new Thickness { Top = -15 };
                    KrakenComponent.LuquidTemperaturePanel.Margin = new Thickness { Top = -15 };
                    KrakenComponent.FanSpeedPanel.Margin = new Thickness { Top = -15 };
                    KrakenComponent.KrakenRpmPanel.Margin = new Thickness { Top = -15 };

                    SetComponentPageHeight();
                }

                if (GridPlusComponent != null && SetGraph2.MainWindow.ComponentMenuPage.GridPart.Children.Count == 0)
                {
                    SetGraph2.MainWindow.ComponentMenuPage.Visibility = Visibility.Visible;
                    SetGraph2.MainWindow.ComponentMenuPage.GridItem.Visibility = Visibility.Visible;
                    SetGraph2.MainWindow.ComponentMenuPage.ResetItem();
                    SetGraph2.MainWindow.ComponentMenuPage.GridPart.Children.Add(GridPlusComponent);
                    // Menu mode for the Grid panel, using the same pattern as Kraken: the big view
                    // at 147 height, font 34 readings, fixed widths for the mode controls, and
                    // rows pulled up by 15 pixels.
                    GridPlusComponent.IsMenuMode = true;
                    GridPlusComponent.FullGrid.Height = 147;
                    GridPlusComponent.BigGrid.Visibility = Visibility.Visible;
                    GridPlusComponent.SmallGrid.Visibility = Visibility.Hidden;
                    GridPlusComponent.BigWattageText.FontSize = 34;
                    GridPlusComponent.BigFanSpeedText.FontSize = 34;
                    GridPlusComponent.ModeChoosePanel.Width = 154;
                    GridPlusComponent.BigComboBox.Width = 150;
                    GridPlusComponent.BigModeSave.Width = 45;
                    GridPlusComponent.BigModeCancel.Width = 62;
                    GridPlusComponent.ModeChoosePanel.Width = 120;
                    GridPlusComponent.BigGridBorder.Visibility = Visibility.Hidden;
                    GridPlusComponent.ModePanel.Margin = new Thickness { Top = -15 };
                    GridPlusComponent.BigModeMenu.Margin = new Thickness { Top = -15 };
                    GridPlusComponent.WattagePanel.Margin = new Thickness { Top = -15 };
                    GridPlusComponent.FanSpeedPanel.Margin = new Thickness { Top = -15 };

                    SetComponentPageHeight();
                }

                if (HuePlusComponent != null && SetGraph2.MainWindow.ComponentMenuPage.HuePart.Children.Count == 0)
                {
                    SetGraph2.MainWindow.ComponentMenuPage.Visibility = Visibility.Visible;
                    SetGraph2.MainWindow.ComponentMenuPage.HueItem.Visibility = Visibility.Visible;
                    SetGraph2.MainWindow.ComponentMenuPage.ResetItem();
                    SetGraph2.MainWindow.ComponentMenuPage.HuePart.Children.Add(HuePlusComponent);
                    // The Hue panel only switches from its small view to its long view. The
                    // toolbar's Hue font colour is refreshed once the panel is in the menu.
                    HuePlusComponent.IsMenuMode = true;
                    HuePlusComponent.SmallHue.Visibility = Visibility.Hidden;
                    HuePlusComponent.LongHue.Visibility = Visibility.Visible;
                    SetGraph2.MainWindow.MainWinToolbar.SetHueFontColor();
                    SetComponentPageHeight();
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Creates missing device panels from the snapshot, hands them to SetComponentMenu for
        /// placement, then localizes all labels. Each device has its own creation rule, and an
        /// exception in any step stops the remaining ones and is posted.
        /// </summary>
        public void ReBuildComponents(MyComputer data)
        {
            try
            {
                //Kraken
                if (CoolingPage.KrakenSettings.Count > 0 && ((CoolingPage.IfKrakenExists(data) && KrakenComponent == null) || (CoolingPage.IfKrakenExists(data) && CoolingPage.KrakenPage == null)))
                {
                    // Reached when Kraken settings exist, IfKrakenExists is true, and either the
                    // panel is null or CoolingPage.KrakenPage is null. A missing KrakenPage
                    // therefore forces a new panel even when one already exists. The menu part is
                    // cleared first, so the old panel is replaced, not stacked.
                    if (data.KrakenCooler != null && CoolingPage.IfKrakenExists(data))
                    {
                        SetGraph2.MainWindow.ComponentMenuPage.KrakenPart.Children.Clear();
                        KrakenComponent = new Dashboard_KRAKEN(data.KrakenCooler.Length);
                        KrakenComponent.SetData(data);
                        KrakenComponent.PrePage_MouseLeftButtonDown(null, null);
                        KrakenComponent.NextbPage_MouseLeftButtonDown(null, null);

                        // Counts coolers that report WaterTemperature -1, then hides the switch
                        // buttons when at most one cooler has a real reading. For example, Length
                        // 2 with one -1 gives 2 - 1 = 1, so the buttons are hidden; two valid
                        // readings give 2, so they stay.
                        int count = 0;
                        for (int i = 0; i < data.KrakenCooler.Length; i++)
                        {
                            if (data.KrakenCooler[i].WaterTemperature == -1)
                                count += 1;

                        }
                        if((data.KrakenCooler.Length - count) <= 1)
                        {
                            KrakenComponent.BigSwithBtn.Visibility = Visibility.Hidden;
                            KrakenComponent.SmallSwithBtn.Visibility = Visibility.Hidden;
                        }


                        NotificationSettingPage.InsertKrakenNotifyComponent(data);

                        _componentCount += 1;
                    }
                    else
                        KrakenComponent = null;
                }

                //krakenX
                if (CoolingPage.KrakenXSettings.Count > 0 && KrakenXComponent == null)
                {
                    // KrakenX is built once, when settings exist and the panel is null, and is not
                    // rebuilt when the cooler count changes. Its switch button is hidden only for
                    // an empty cooler array.
                    if (data.KrakenX_Cooler != null)
                    {
                        SetGraph2.MainWindow.ComponentMenuPage.KrakenXPart.Children.Clear();
                        KrakenXComponent = new Dashboard_KrakenX(data.KrakenX_Cooler.Length);
                        KrakenXComponent.SetData(data);
                        KrakenXComponent.PrePage_MouseLeftButtonDown(null, null);
                        KrakenXComponent.NextbPage_MouseLeftButtonDown(null, null);

                        if (data.KrakenX_Cooler.Length < 1)
                        {
                            KrakenXComponent.BigSwithBtn.Visibility = Visibility.Hidden;
                        }

                        NotificationSettingPage.InsertKrakenNotifyComponent(data);

                        AboutCAM.data = data;
                    }
                }

                //grid+
                if (CoolingPage.GridSettings != null && CoolingPage.GridSettings.Count > 0 && data.GridFanHub != null && GridPlusComponent == null || (data.GridFanHub != null && GridPlusComponent != null && data.GridFanHub.Length != GridPlusComponent.GridLength))
                {
                    // && binds tighter than ||. The test is therefore either (settings non-empty,
                    // hubs present, no panel) or (hubs present, panel exists, hub count differs
                    // from GridLength). The second case rebuilds without checking settings: a
                    // panel built for 1 hub is replaced when 2 arrive. The snapshot goes to the
                    // constructor, not to SetData.
                    if (data.GridFanHub != null)
                    {
                        SetGraph2.MainWindow.ComponentMenuPage.GridPart.Children.Clear();
                        GridPlusComponent = new Dashboard_GridPlus(data.GridFanHub.Length, data);
                        _componentCount += 1;
                    }
                    else
                        GridPlusComponent = null;
                }

                //hue+
                if (LightingPage.HuePlusSettings != null && LightingPage.HuePlusSettings.Count > 0 && ((data.HuePlusLed != null && HuePlusComponent == null)))
                {
                    // Built once, when Hue settings exist and HuePlusLed is present. The toolbar
                    // colour and AboutCAM.data are updated whenever this branch runs.
                    if (data.HuePlusLed != null)
                    {
                        SetGraph2.MainWindow.ComponentMenuPage.HuePart.Children.Clear();
                        HuePlusComponent = new Dashboard_HuePlus();

                        _componentCount += 1;
                    }
                    else
                        HuePlusComponent = null;

                    SetGraph2.MainWindow.MainWinToolbar.SetHueFontColor();
                    AboutCAM.data = data;
                }

                // Placement and localization run on every call, including calls that built
                // nothing. They cover new panels as well as existing ones.
                SetComponentMenu();

                ChangeLanguage();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Pushes one snapshot into every tile and into each device panel that exists. A failure
        /// part-way stops the remaining tiles for this snapshot and is posted.
        /// </summary>
        private void UpdateDashboardData(MyComputer data)
        {
            try
            {
                //CPU
                if (data.CPUs != null)
                {
                    // Reset before summing, because the averages are stored on the tile and would
                    // otherwise build up across snapshots. Each sum is divided by the CPU count
                    // and rounded to whole numbers with Math.Round's default to-even rule:
                    // temperatures 40 and 45 give 42.5, which rounds to 42. NotifyUpdate only
                    // calls this with at least one CPU.
                    CpuUI.AverageTemp = 0;
                    CpuUI.AverageLoad = 0;

                    foreach (CPU cpu in data.CPUs)
                    {
                        CpuUI.AverageTemp += cpu.Temperature;
                        CpuUI.AverageLoad += cpu.Load;
                    }

                    CpuUI.AverageTemp = Math.Round(CpuUI.AverageTemp / data.CPUs.Length, 0);
                    CpuUI.AverageLoad = Math.Round(CpuUI.AverageLoad / data.CPUs.Length, 0);

                    CpuUI.UpdateHeatLoad(CpuUI.AverageTemp, CpuUI.AverageLoad.ToString(), "CPU", data.CPUs[0].Name);

                    // The popup gets an unrounded average formatted with N0: no decimals, with
                    // group separators.
                    SetGraph2.MainWindow.CpuTempPopup.UpdateData(data.CPUs[0].Name, "Cpu", data.CPUs.Average(a => a.Temperature).ToString("N0"));
                }
                else
                {
                    // -1 and "N/A" stand for a missing reading on the CPU tile, and the GPU tile
                    // uses the same pair.
                    CpuUI.UpdateHeatLoad(-1, null, "CPU", "N/A");
                }

                //GPU
                if (data.GPUs != null && data.GPUs.Length > 0 && data.GPUs[0].Name != null)
                {
                    GpuUI.UpdateGpuHeatLoadByIndex(data);

                    //gpu popup
                    if (!_isGpuCompareDataLoad)
                    {
                        SetGraph2.MainWindow.GpuTempPopup.UpdateData(data.GPUs[0].Name, "Gpu", data.CPUs.Average(a => a.Temperature).ToString("N0"));

                        _isGpuCompareDataLoad = true;
                    }
                }
                else
                {
                    GpuUI.UpdateHeatLoad(-1, null, "GPU", "N/A");
                }

                //fan
                if (data.CPUs != null && data.CPUs.Length > 0 && data.CPUs[0].Fans != null && data.CPUs[0].Fans.Length > 0)
                {
                    // Shown only when the first CPU reports at least one fan. The first KrakenX
                    // cooler's FanRPM takes priority when present; otherwise the first CPU fan's
                    // Speed is used. Both are rounded to whole numbers before formatting.
                    if (data.KrakenX_Cooler != null && data.KrakenX_Cooler.Length > 0)
                        FanUI.UpdateCpuFanRPM(CommonMethod.ValueString(Math.Round((double)data.KrakenX_Cooler[0].FanRPM, 0)));
                    else
                        FanUI.UpdateCpuFanRPM(CommonMethod.ValueString(Math.Round(data.CPUs[0].Fans[0].Speed, 0)));
                }
                else
                    FanUI.UpdateCpuFanRPM( "N/A");

                FanUI.UpdateGpuFanByIndex(data);


                //DISK
                if (data.Disks != null && data.Disks.Length > 0)
                {
                    // With two or more disks, two small tiles are shown. If both point at the same
                    // index, they are reset to 0 and 1 so they show different disks. With exactly
                    // one disk, only the big tile is shown. With none, the big tile is made
                    // visible but gets no new data.
                    if (data.Disks.Length > 1)
                    {
                        DiskSetUI2.Visibility = Visibility.Visible;
                        DiskBigSetUI.Visibility = Visibility.Hidden;

                        if (DiskSetUI1.Index == DiskSetUI2.Index)
                        {
                            DiskSetUI1.Index = 0;
                            DiskSetUI2.Index = 1;
                        }
                        DiskSetUI1.UpdateDiskData(data);
                        DiskSetUI2.UpdateDiskData(data);
                    }
                    else
                    {
                        DiskSetUI2.Visibility = Visibility.Hidden;
                        DiskSetUI1.Visibility = Visibility.Hidden;
                        DiskBigSetUI.Visibility = Visibility.Visible;
                        DiskBigSetUI.UpdateDiskData(data);
                    }
                }
                else
                {
                    DiskBigSetUI.Visibility = Visibility.Visible;
                }

                //RAM
                if (data.RAM != null && data.RAM.RamSlot != null)
                    RamUI.UpdateRam(data);

                //Kraken
                if (KrakenComponent != null)
                {
                    // The device panels are refreshed after the tiles, and only those already
                    // created by ReBuildComponents.
                    KrakenComponent.UpdateData(data);
                }

                //krakenX
                if (KrakenXComponent != null)
                {
                    KrakenXComponent.UpdateData(data);
                }

                //grid+
                if (GridPlusComponent != null)
                    GridPlusComponent.UpdateData(data);
                
                //hue+
                if(HuePlusComponent != null)
                    HuePlusComponent.UpdateData(data);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            // Only stores the connection; nothing else in this class uses it.
            _connection = connection;
        }

        /// <summary>
        /// Reads each label from MainWindow's shared resource manager for its current culture. The
        /// "LOAD2", "TEMP", "Used", "Free" and "Drive" keys are reused across tiles. Each device
        /// panel that exists then localizes itself, so this must run after the panels are built,
        /// which ReBuildComponents does.
        /// </summary>
        public void ChangeLanguage()
        {
            CpuUI.LoadLabel2.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);
            CpuUI.TempLabel1.Content = MainWindow.MyresourceManager.GetString("TEMP", MainWindow.MycultureInfo);

            GpuUI.LoadLabel1.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);
            GpuUI.LoadLabel2.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);
            GpuUI.TempLabel1.Content = MainWindow.MyresourceManager.GetString("TEMP", MainWindow.MycultureInfo);
            GpuUI.TempLabel2.Content = MainWindow.MyresourceManager.GetString("TEMP", MainWindow.MycultureInfo);

            RamUI.LoadLabel.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);

            DiskSetUI1.UsedTitle.Content = MainWindow.MyresourceManager.GetString("Used", MainWindow.MycultureInfo);
            DiskSetUI1.FreeTitle.Content = MainWindow.MyresourceManager.GetString("Free", MainWindow.MycultureInfo);
            DiskSetUI1.DriveLabel.Content = MainWindow.MyresourceManager.GetString("Drive", MainWindow.MycultureInfo);

            DiskSetUI2.UsedTitle.Content = MainWindow.MyresourceManager.GetString("Used", MainWindow.MycultureInfo);
            DiskSetUI2.FreeTitle.Content = MainWindow.MyresourceManager.GetString("Free", MainWindow.MycultureInfo);
            DiskSetUI2.DriveLabel.Content = MainWindow.MyresourceManager.GetString("Drive", MainWindow.MycultureInfo);

            DiskBigSetUI.UsedTitle.Content = MainWindow.MyresourceManager.GetString("Used", MainWindow.MycultureInfo);
            DiskBigSetUI.FreeTitle.Content = MainWindow.MyresourceManager.GetString("Free", MainWindow.MycultureInfo);
            DiskBigSetUI.DriveLabel.Content = MainWindow.MyresourceManager.GetString("Drive", MainWindow.MycultureInfo);

            if (GridPlusComponent != null)
                GridPlusComponent.ChangeLanguage();
            if (KrakenComponent != null)
                KrakenComponent.ChangeLanguage();
            if (KrakenXComponent != null)
                KrakenXComponent.ChangeLanguage();
            if (HuePlusComponent != null)
                HuePlusComponent.ChangeLanguage();
        }

        public void ComponentPage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resizing is ignored until the first full build has run, because the menu's
            // visibility is not settled before then.
            if (IsFirstRun == false)
                SetComponentPageHeight();
        }

        void SetComponentPageHeight()
        {
            // The menu visibility picks one of two fixed sizes: 887 with the menu visible (the
            // spec container gets 787), 712 without it. MaxHeight and Height are set together so
            // the window matches that size exactly.
            if (SetGraph2.MainWindow.ComponentMenuPage.Visibility == Visibility.Visible)
            {
                SetGraph2.MainWindow.SpecAllView.SpecContainer.Height = 787;
                ResizeFullPage.MaxHeight = 887;
                SetGraph2.MainWindow.MaxHeight = 887;
                SetGraph2.MainWindow.Height = 887;
            }
            else
            {
                ResizeFullPage.MaxHeight = 712;
                SetGraph2.MainWindow.MaxHeight = 712;
                SetGraph2.MainWindow.Height = 712;
            }
        }

        /// <summary>
        /// Keeps the tracker's timed actions in step with dashboard visibility, but only while an
        /// account is logged in and the main window is visible. When this page and
        /// DashboardFullPage are both visible, any running action is stopped (-1 means none) and
        /// DashboardTab timing starts. Otherwise the action held in preActionIndex is stopped.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                //7.CAM - Set - Dashboard
                if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible)
                {
                    if (Visibility == Visibility.Visible && SetGraph2.MainWindow.DashboardFullPage.Visibility == Visibility.Visible)
                    {
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex != -1)
                        {
                            //stop pre action
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                        }

                        SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.DashboardTab, true);
                    }
                    else
                    {
                        SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
    }
}
