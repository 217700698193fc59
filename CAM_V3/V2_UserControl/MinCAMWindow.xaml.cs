/*
 * Drives a compact monitoring window that shows CPU, GPU and RAM tiles plus one tile per detected
 * GRID+, KRAKEN, KRAKEN X or HUE+ device. Hardware snapshots arrive through NotifyUpdate, which
 * stores the latest MyComputer in _data and runs every UI change on the dispatcher. Tile icons are
 * drawn only while the static FirstBuild flag is true, and external tiles are created lazily the
 * first time both their device list and their settings list are present. Paging clicks on
 * multi-device tiles redraw from _data, so they show the most recent snapshot. Closing only hides
 * the window, and Clear resets the flag and the external tiles so the next update rebuilds them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CAMV2.Data.HardwareStructure;
using System.Windows.Controls;
using static CAMV2.V2_Class.CommonMethod;
using CAMV2.Hardware.Detect;
using static CAMV2.SetGraph2;
using System.ComponentModel;
using System.Resources;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// MinCAMWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MinCAMWindow : Window, IComputerDataHandler, IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// Static, so every instance shares it. While it is true, the next update redraws the CPU,
        /// GPU and RAM icons and also runs the base update even when the window is hidden.
        /// SetComponentIcon clears it and Clear sets it again.
        /// </summary>
        public static bool FirstBuild = true;
        /// <summary>
        /// Latest snapshot passed to NotifyUpdate; the GPU and external paging handlers redraw from
        /// this rather than waiting for a new snapshot.
        /// </summary>
        public MyComputer _data;

        private ServerConnection _minCAMConnection = null;

        /// <summary>
        /// Each external tile stays null until BuildExternalComponent creates it through its ref
        /// parameter; Clear sets all four back to null.
        /// </summary>
        public MiniCAMExternalComponent _krakenComponent = null;
        public MiniCAMExternalComponent _krakenXComponent = null;
        public MiniCAMExternalComponent _gridComponent = null;
        public MiniCAMExternalComponent _hueComponent = null;

        /// <summary>
        /// Number of tiles added to ExternalPanel; it sets the row count and window height in
        /// SetExternalComponentSize, and Clear resets it to zero.
        /// </summary>
        double _currentExternalCount = 0;

        private object _obj = new object();

        public MinCAMWindow()
        {
            InitializeComponent();
        
            // Hides the camera and mini-window buttons, shows the button that returns to the
            // normal-size view, and pulls the sun and moon images 30 units to the left.
            MinCAMToolbar.CameraBtn.Visibility = Visibility.Hidden;
            MinCAMToolbar.MinCAMBtn.Visibility = Visibility.Hidden;
            MinCAMToolbar.MaxWindowBtn.Visibility = Visibility.Visible;
            MinCAMToolbar.Sun.Margin = new Thickness() { Left = -30 };
            MinCAMToolbar.Moon.Margin = new Thickness() { Left = -30 };

        }
        /// <summary>
        /// Returns to the state before the first update: FirstBuild makes the next update redraw
        /// the base icons, and emptying ExternalPanel, nulling the tile fields and zeroing the
        /// count lets BuildExternalComponent create and size the external tiles again.
        /// </summary>
        public void Clear()
        {
            FirstBuild = true;
            _currentExternalCount = 0;
            ExternalPanel.Children.Clear();
            _krakenComponent = null;
            _krakenXComponent = null;
            _gridComponent = null;
            _hueComponent = null;
        }

        /// <summary>
        /// Entry point for each hardware snapshot. Work happens only if the snapshot has a real
        /// timestamp or the app is not connected to the realtime server. Base tiles refresh only
        /// when the window is visible or on the first build. External tiles are still created while
        /// the window is hidden, so they exist when it is shown, but their readings refresh only
        /// while it is visible. Any exception is posted as a fatal error with its stack trace
        /// instead of escaping this async void method.
        /// </summary>
        async void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            try
            {
                    if (data.LastUpdateTime != new DateTime() || !MainWindow.IfConnectingToRealtimeServer)
                        //2016/08/06設計ProululusCloud不會有LastUpdateTime,直接override連線狀態,讓下面繼續做事情
                    {
                        if (Visibility == Visibility.Visible || FirstBuild)//如果CAM現在顯示或是FirstBuild
                        {
                            // Stored before the dispatcher call so paging handlers redraw from
                            // this snapshot.
                            _data = data;

                            await Dispatcher.BeginInvoke(new Action(delegate
                            {
                                // Keeps the name label in step with the computer name text on the
                                // main window, assigning only when the two differ.
                                if (SetGraph2.MainWindow.SpecAllView.YourComputerText.Text != UserNameLB.Content.ToString()) UserNameLB.Content = SetGraph2.MainWindow.SpecAllView.YourComputerText.Text;

                                // Icons come first because SetComponentIcon may turn on GPU
                                // paging, and UpdateGpuData then reads the GPU tile's current
                                // SelectIndex.
                                SetComponentIcon(data);
                                UpdateCpuData(data);
                                UpdateGpuData(data, _gpuComponent.SelectIndex);
                                UpdateRamData(data);

                            }));
                        }

                            await Dispatcher.BeginInvoke(new Action(delegate
                            {
                                // A tile is built only when the device array is present and the
                                // matching settings list has entries, because
                                // BuildExternalComponent indexes into those settings.
                                if(data.GridFanHub!=null && CoolingPage.GridSettings!=null && CoolingPage.GridSettings.Count !=0)
                                {
                                    BuildExternalComponent(data, ref _gridComponent, ComponentType.GRID);
                                    if(Visibility==Visibility.Visible)
                                    UpdateGridData(data, _gridComponent._whichComponetSelect);
                                }
                                if (data.KrakenCooler != null && CoolingPage.KrakenSettings!=null && CoolingPage.KrakenSettings.Count!=0)
                                {
                                    BuildExternalComponent(data, ref _krakenComponent, ComponentType.KRAKEN);
                                    if (Visibility == Visibility.Visible)
                                    UpdateKrakenData(data, _krakenComponent._whichComponetSelect);
                                }
                                if (data.KrakenX_Cooler != null && CoolingPage.KrakenXSettings!=null && CoolingPage.KrakenXSettings.Count!=0)
                                {
                                    BuildExternalComponent(data, ref _krakenXComponent, ComponentType.KRAKENX);
                                    if (Visibility == Visibility.Visible)
                                    UpdateKrakeXData(data, _krakenXComponent._whichComponetSelect);
                                }
                                // The HUE+ tile is only built here; no readings are pushed to it
                                // on later updates.
                                if (data.HuePlusLed != null && LightingPage.HuePlusSettings!=null && LightingPage.HuePlusSettings.Count !=0)
                                {
                                    BuildExternalComponent(data, ref _hueComponent, ComponentType.HUE);

                                }
                            }));
                            
                    }
                }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.FATAL_ERROR);
            }

        }
        /// <summary>
        /// Runs the three icon setters once per build. Clearing FirstBuild afterwards stops later
        /// updates from redrawing icons, and because the flag is static this applies to every
        /// instance. If a setter throws, FirstBuild stays true and the next update tries again.
        /// </summary>
        private void SetComponentIcon(MyComputer data)
        {
            try
            {
                if (FirstBuild)
                {
                    SetCPUIcon(data);
                    SetGPUIcon(data);
                    SetRAMIcon(data);
                    FirstBuild = false;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.FATAL_ERROR);

            }
        }

        /// <summary>
        /// Replaces whatever is in the title picture with the CPU icon from a new Icon dictionary,
        /// so repeated calls never stack icons.
        /// </summary>
        private void SetCPUIcon(MyComputer data)
        {
            Icon _icon = new Icon();

            _cpuComponent.TitlePic.Children.Clear();
            _cpuComponent.TitlePic.Children.Add(_icon.IconDictionary[BrandIcon.CPU]);
            _cpuComponent.TitleText.Text = "CPU";


        }

        /// <summary>
        /// Shows the NoGPU icon for an empty GPU array and the GPU icon otherwise, and turns on
        /// paging when two or more GPUs are reported. A null GPUs array throws here and is reported
        /// through GlobalMessageQueue.
        /// </summary>
        private void SetGPUIcon(MyComputer data)
        {
            Icon _icon = new Icon();

            _gpuComponent.TitlePic.Children.Clear();

            try
            {
                if (data.GPUs.Length == 0)
                    _gpuComponent.TitlePic.Children.Add(_icon.IconDictionary[BrandIcon.NoGPU]);

                else
                {
                    _gpuComponent.TitlePic.Children.Add(_icon.IconDictionary[BrandIcon.GPU]);

                    if (data.GPUs.Length >= 2)
                        SetPluralGpu(data.GPUs.Length);
                }

                _gpuComponent.TitleText.Text = "GPU";
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.FATAL_ERROR);

            }

        }

        /// <summary>
        /// Same pattern as the CPU icon: clear the picture first, then add the RAM icon and title.
        /// </summary>
        private void SetRAMIcon(MyComputer data)
        {
            Icon _icon = new Icon();

            _ramComponent.TitlePic.Children.Clear();
            _ramComponent.TitlePic.Children.Add(_icon.IconDictionary[BrandIcon.RAM]);
            _ramComponent.TitleText.Text = "RAM";

        }

        /// <summary>
        /// Shows the switch button on the GPU tile and sets MaxIndex to the GPU count. Handlers are
        /// removed before being added, so calling this again after Clear does not attach them
        /// twice.
        /// </summary>
        private void SetPluralGpu(int maxLength)
        {
           
            _gpuComponent.MaxIndex = maxLength;
            _gpuComponent.SwitchBtn.Visibility = Visibility.Visible;

            _gpuComponent.PrePage.MouseLeftButtonDown -= PrePage_MouseLeftButtonDown;
            _gpuComponent.NextbPage.MouseLeftButtonDown -= NextbPage_MouseLeftButtonDown;

            _gpuComponent.PrePage.MouseLeftButtonDown += PrePage_MouseLeftButtonDown;
            _gpuComponent.NextbPage.MouseLeftButtonDown += NextbPage_MouseLeftButtonDown;

        }

        /// <summary>
        /// Lets the tile move its own selection first, then redraws from the stored snapshot with
        /// the new SelectIndex; in the reverse order the previous GPU would be shown.
        /// </summary>
        private void NextbPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _gpuComponent.NextbPage_MouseLeftButtonDown(sender,e);

            UpdateGpuData(_data, _gpuComponent.SelectIndex);
        }

        private void PrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _gpuComponent.PrePage_MouseLeftButtonDown(sender, e);

            UpdateGpuData(_data, _gpuComponent.SelectIndex);

        }

        /// <summary>
        /// Creates an external tile only when the field passed by ref is still null, so later
        /// updates do nothing here. Because the parameter refers to the field, the assignment below
        /// already sets _gridComponent, _krakenComponent, _krakenXComponent or _hueComponent, which
        /// is why the branches can call methods on those fields. Each new tile is added to
        /// ExternalPanel, and then the layout is recomputed.
        /// </summary>
        private void BuildExternalComponent(MyComputer data, ref MiniCAMExternalComponent component, ComponentType componentType)
        {

            if (component == null)
            {
                component = new MiniCAMExternalComponent();
                component._componentType = componentType;

                if (componentType == ComponentType.GRID)
                {
                    component.TitleText.Text = "GRID+";
                    // The combo box gets 3 fixed entries plus one per custom profile on the
                    // selected device's first cooling page; with 2 custom profiles that makes 5
                    // entries.
                    _gridComponent.SetComoboxContent(_gridComponent.ComboBoxMenu, 
                        3+CoolingPage.GridSettings[_gridComponent._whichComponetSelect].CoolingPage[0].CustomProfile.Count, _gridComponent._whichComponetSelect);//又給他一次更新Combox

                    // Paging is wired only when there are two or more hubs.
                    if (data.GridFanHub.Length >= 2)
                        SetPluralExternalEvent(component, data.GridFanHub.Length);
                }
                else if (componentType == ComponentType.KRAKEN)
                {
                    component.TitleText.Text = "KRAKEN";
                    _krakenComponent.SetComoboxContent(_krakenComponent.ComboBoxMenu,
                        3+CoolingPage.KrakenSettings[_krakenComponent._whichComponetSelect].CoolingPage[0].CustomProfile.Count, _krakenComponent._whichComponetSelect);//又給他一次更新Combox
                    if (data.KrakenCooler.Length >= 2)
                        SetPluralExternalEvent(component, data.KrakenCooler.Length);
                }
                else if (componentType == ComponentType.KRAKENX)
                {
                    // The KRAKEN X title includes the name of the selected cooler, unlike the
                    // fixed GRID+ and KRAKEN titles.
                    component.TitleText.Text = "KRAKEN " + data.KrakenX_Cooler[_krakenXComponent._whichComponetSelect].Name;
                    _krakenXComponent.SetComoboxContent(_krakenXComponent.ComboBoxMenu,
                        3+CoolingPage.KrakenXSettings[_krakenXComponent._whichComponetSelect].CoolingPage[0].CustomProfile.Count, _krakenXComponent._whichComponetSelect);//又給他一次更新Combox
                    if (data.KrakenX_Cooler.Length >= 2)
                        SetPluralExternalEvent(component, data.KrakenX_Cooler.Length);
                }
                else if (componentType == ComponentType.HUE)
                {
                    component.TitleText.Text = "HUE+";
                    // HUE+ uses its own full panel instead of the reading panel and wires its own
                    // events; the ChangeLanguage call below localises its text right after
                    // creation.
                    component.ExternalPanel.Visibility = Visibility.Hidden;
                    component.HueFullPanel.Visibility = Visibility.Visible;
                    component.InitializeEvent();

                    if (data.HuePlusLed.Length >= 2)
                        SetPluralHueEvent(component, data.HuePlusLed.Length);

                    _hueComponent.ChangeLanguage();
                }
                ExternalPanel.Children.Add(component);

                SetExternalComponentSize(component);
            }
        }

        /// <summary>
        /// Counts the new tile, then sizes the window for two tiles per row: rows = ceil(count / 2)
        /// and height = 146 + rows * 96 + 10. With 3 tiles there are 2 rows and the height is 348.
        /// Every complete pair of children in ExternalPanel is then given width 176, and a trailing
        /// odd tile keeps its own width until a partner arrives.
        /// </summary>
        private void SetExternalComponentSize(MiniCAMExternalComponent component)
        {
            _currentExternalCount++;

            int _count = Convert.ToInt16(Math.Ceiling(_currentExternalCount / 2.0));

            FullMinCAM.Height = 146 + (_count * 96 + 10);

            int _completeCount = 0;

            for (int i = 0; i < _currentExternalCount; i++)
            {

                // True at i = 1, 3, 5 and so on, so each complete pair is handled once: at i = 1
                // children 0 and 1, and at i = 3 children 2 and 3.
                if ((i + 1) % 2 == 0)
                {
                    for (int j = _completeCount; j < _completeCount + 2; j++)
                    {
                        MiniCAMExternalComponent _component = (MiniCAMExternalComponent)ExternalPanel.Children[j];
                        _component.Width = 176;

                    }
                    _completeCount += 2;
                }
            }
        }
        /// <summary>
        /// Sets the paging bound and shows the switch button. Each lambda captures the component,
        /// so the shared handlers know which tile was clicked.
        /// </summary>
        private void SetPluralExternalEvent(MiniCAMExternalComponent component, int maxLength)
        {
            component.MaxIndex = maxLength;
            component.SwitchBtn.Visibility = Visibility.Visible;

            component.PrePage.MouseLeftButtonDown -= (s, e) => ExternalPrePage_MouseLeftButtonDown(s, e,component);
            component.NextbPage.MouseLeftButtonDown -= (s, e) => ExternalNextbPage_MouseLeftButtonDown(s, e,component);

            component.PrePage.MouseLeftButtonDown += (s, e) => ExternalPrePage_MouseLeftButtonDown(s, e,component);
            component.NextbPage.MouseLeftButtonDown += (s, e) => ExternalNextbPage_MouseLeftButtonDown(s, e, component);
        }
        /// <summary>
        /// HUE+ has two sets of switch buttons, large and small; both are shown and wired to the
        /// same handlers.
        /// </summary>
        private void SetPluralHueEvent(MiniCAMExternalComponent component, int maxLength)
        {
            component.MaxIndex = maxLength;
            component.HueSwitchBtn.Visibility = Visibility.Visible;
            component.HueSmallSwitchBtn.Visibility = Visibility.Visible;

            component.HuePrePage.MouseLeftButtonDown -= (s, e) => ExternalPrePage_MouseLeftButtonDown(s, e, component);
            component.HueNextbPage.MouseLeftButtonDown -= (s, e) => ExternalNextbPage_MouseLeftButtonDown(s, e, component);

            component.HuePrePage.MouseLeftButtonDown += (s, e) => ExternalPrePage_MouseLeftButtonDown(s, e, component);
            component.HueNextbPage.MouseLeftButtonDown += (s, e) => ExternalNextbPage_MouseLeftButtonDown(s, e, component);


            component.HueSmallPrePage.MouseLeftButtonDown -= (s, e) => ExternalPrePage_MouseLeftButtonDown(s, e, component);
            component.HueSmallNextbPage.MouseLeftButtonDown -= (s, e) => ExternalNextbPage_MouseLeftButtonDown(s, e, component);

            component.HueSmallPrePage.MouseLeftButtonDown += (s, e) => ExternalPrePage_MouseLeftButtonDown(s, e, component);
            component.HueSmallNextbPage.MouseLeftButtonDown += (s, e) => ExternalNextbPage_MouseLeftButtonDown(s, e, component);
        }

        /// <summary>
        /// After the tile changes its own selection, refreshes the GRID+, KRAKEN or KRAKEN X
        /// readings from the stored snapshot; any other type, such as HUE+, gets no refresh.
        /// </summary>
        private void ExternalPrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e, MiniCAMExternalComponent component)
        {
            component.PrePage_MouseLeftButtonDown(sender, e);

            if (component._componentType == ComponentType.GRID)
                UpdateGridData(_data, component._whichComponetSelect);
            else if (component._componentType == ComponentType.KRAKEN)
                UpdateKrakenData(_data, component._whichComponetSelect);
            else if (component._componentType == ComponentType.KRAKENX)
                UpdateKrakeXData(_data, component._whichComponetSelect);
            else
            { }

        }

        /// <summary>
        /// Mirror of the previous handler for the next-page button.
        /// </summary>
        private void ExternalNextbPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e, MiniCAMExternalComponent component)
        {
            component.NextbPage_MouseLeftButtonDown(sender, e);

            if (component._componentType == ComponentType.GRID)
                UpdateGridData(_data, component._whichComponetSelect);
            else if (component._componentType == ComponentType.KRAKEN)
                UpdateKrakenData(_data, component._whichComponetSelect);
            else if (component._componentType == ComponentType.KRAKENX)
                UpdateKrakeXData(_data, component._whichComponetSelect);
            else
            { }
        }

        /// <summary>
        /// Looks for the settings entry whose DeviceNumber contains the selected hub's name. If
        /// several match, the last one wins, and if none match, GridSettingIndex keeps its earlier
        /// value. The Rev2 or V1 data path is then chosen from the hub name.
        /// </summary>
        private void UpdateGridData(MyComputer data, int _whichGridSelect)
        {
            if (_gridComponent != null && data.GridFanHub != null)
            {
                if(CoolingPage.GridSettings!=null && CoolingPage.GridSettings.Count >0)
                {
                    for (int i = 0; i < CoolingPage.GridSettings.Count; i++)
                    {
                        if(CoolingPage.GridSettings[i].DeviceNumber.Contains(data.GridFanHub[_whichGridSelect].Name))
                        {
                            _gridComponent.GridSettingIndex = i;
                        }
                    }
                }
               
                // The channel list is rebuilt only when the tile reports a switch or nothing is
                // selected yet, so a selection in progress is not reset on every update.
                if (_gridComponent.isGridSwitch||_gridComponent.Rev2ChannelSelect.SelectedIndex==-1)//避免剛好有兩台可以設定，一台正在設定極有可能會有problem
                    _gridComponent.SetGridRev2ChannelComoboxContent(data);

                // A hub whose name contains "Rev2" uses the V2 path. A null entry or a null name
                // falls back to V1.
                if (data.GridFanHub[_whichGridSelect] != null && data.GridFanHub[_whichGridSelect].Name !=null 
                    && data.GridFanHub[_whichGridSelect].Name.Contains("Rev2"))
                    _gridComponent.UpdateGridV2Data(data);
                else
                    _gridComponent.UpdateGridV1Data(data);
            }
        }

        /// <summary>
        /// Writes the pump and fan speeds for the selected KRAKEN along with localised labels, so a
        /// language change shows up on the next update; the mode name follows the combo box
        /// selection.
        /// </summary>
        private void UpdateKrakenData(MyComputer data, int whichKrakenSelect)
        {
            if (_krakenComponent != null && data.KrakenCooler != null)
            {
                _krakenComponent.LeftUpText.Text = data.KrakenCooler[whichKrakenSelect].PumpSpeed.ToString();
                _krakenComponent.LeftDownText.Text = "PUMP " + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);

                _krakenComponent.RightUpText.Text = data.KrakenCooler[whichKrakenSelect].FanSpeed.ToString();
                _krakenComponent.RightDownText.Text = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);

                _krakenComponent.ModeName.Text = _krakenComponent.GetModeName(_krakenComponent.ComboBoxMenu.SelectedIndex);               
            }
        }

        /// <summary>
        /// Same as the KRAKEN update, but reads PumpRPM and FanRPM from the KRAKEN X entries.
        /// </summary>
        private void UpdateKrakeXData(MyComputer data, int whichKrakenSelect)
        {
            if (_krakenXComponent != null && data.KrakenX_Cooler != null)
            {
                _krakenXComponent.LeftUpText.Text = data.KrakenX_Cooler[whichKrakenSelect].PumpRPM.ToString();
                _krakenXComponent.LeftDownText.Text = "PUMP " + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);

                _krakenXComponent.RightUpText.Text = data.KrakenX_Cooler[whichKrakenSelect].FanRPM.ToString();
                _krakenXComponent.RightDownText.Text = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);

                _krakenXComponent.ModeName.Text = _krakenXComponent.GetModeName(_krakenXComponent.ComboBoxMenu.SelectedIndex);

            }
        }

        /// <summary>
        /// whichGpu is zero-based. With two or more GPUs the title shows it one-based, so index 0
        /// reads GPU1. A reading of -1 means unavailable and shows N/A. Otherwise the temperature
        /// goes through DegreeString and the load gets a percent sign, both rounded to whole
        /// numbers, so 64.6 shows as 65.
        /// </summary>
        private void UpdateGpuData(MyComputer data, int whichGpu)
        {
            if (_gpuComponent != null && data.GPUs != null && data.GPUs.Length >0)
            {
                if (data.GPUs.Length >= 2)
                    _gpuComponent.TitleText.Text = "GPU" + (whichGpu+1);
                else
                    _gpuComponent.TitleText.Text = "GPU";

                _gpuComponent.UpText.Text = data.GPUs[whichGpu].Temperature != -1 ? DegreeString(Math.Round(data.GPUs[whichGpu].Temperature, 0)) : "N/A";
                _gpuComponent.DownText.Text = data.GPUs[whichGpu].CoreLoad != -1 ? Math.Round(data.GPUs[whichGpu].CoreLoad, 0) + "%" : "N/A";
            }
            else
            {
                _gpuComponent.UpText.Text = "N/A";
                _gpuComponent.DownText.Text = "N/A";
            }
        }

        /// <summary>
        /// Used memory keeps one decimal, so 7.46 becomes 7.5GB, while load is rounded to a whole
        /// percent. A null RAM object shows N/A.
        /// </summary>
        private void UpdateRamData(MyComputer data)
        {
            if (_ramComponent != null && data.RAM != null)
            {
                _ramComponent.UpText.Text = Math.Round(data.RAM.UsedMemory, 1) + "GB";
                _ramComponent.DownText.Text = Math.Round(data.RAM.Load, 0) + "%";
            }
            else
            {
                _ramComponent.UpText.Text = "N/A";
                _ramComponent.DownText.Text = "N/A";
            }
        }

        /// <summary>
        /// Averages load and temperature over all CPU entries: loads of 30 and 50 display as 40%.
        /// Temperature is also rounded to a whole number before DegreeString formats it.
        /// </summary>
        private void UpdateCpuData(MyComputer data)
        {
            double _tempLoad = 0;
            double _tempTemp = 0;
            if (_cpuComponent != null && data.CPUs != null)
            {
                for (int i = 0; i < data.CPUs.Length; i++)
                {
                    _tempLoad += data.CPUs[i].Load;
                    _tempTemp += data.CPUs[i].Temperature;
                }

                _tempLoad = _tempLoad / data.CPUs.Length;
                _tempTemp = _tempTemp / data.CPUs.Length;

                _cpuComponent.DownText.Text = Math.Round(_tempLoad, 0) + "%";
                _cpuComponent.UpText.Text = DegreeString(Math.Round(_tempTemp, 0));
            }
            else
            {
                _cpuComponent.UpText.Text = "N/A";
                _cpuComponent.DownText.Text = "N/A";
            }
        }

        /// <summary>
        /// Keeps the connection passed in when the server connection reports it is ready.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _minCAMConnection = connection;
        }

        private void MinCAM_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeToolbarEvent();

        }
        /// <summary>
        /// Removes each handler before adding it, so the toolbar handlers are attached only once
        /// even if Loaded fires more than once.
        /// </summary>
        private void InitializeToolbarEvent()
        {
            MinCAMToolbar.CloseBtn.MouseLeftButtonDown -= CloseBtn_MouseLeftButtonDown;
            MinCAMToolbar.MinWindowBtn.MouseLeftButtonDown -= MinWindowBtn_MouseLeftButtonDown;
            MinCAMToolbar.MaxWindowBtn.MouseLeftButtonDown -= MaxWindowBtn_MouseLeftButtonDown;

            MinCAMToolbar.CloseBtn.MouseLeftButtonDown += CloseBtn_MouseLeftButtonDown;
            MinCAMToolbar.MinWindowBtn.MouseLeftButtonDown += MinWindowBtn_MouseLeftButtonDown;
            MinCAMToolbar.MaxWindowBtn.MouseLeftButtonDown += MaxWindowBtn_MouseLeftButtonDown;

        }

        /// <summary>
        /// Asks the toolbar to switch to the normal-size CAM view.
        /// </summary>
        private void MaxWindowBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MinCAMToolbar.ShowNormalSizeCAM();
        }

        private void MinWindowBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Close hides rather than closes, so the same window and its tiles can be shown again.
        /// </summary>
        private void CloseBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Hide();
        }

        private void DragSpace_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }


        /// <summary>
        /// Cancelling the close keeps the window object alive. It is hidden instead, so a later
        /// Show reuses this instance.
        /// </summary>
        private void FullMinCAM_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// Only the HUE+ tile needs an explicit language refresh; the KRAKEN labels are
        /// re-localised on each update.
        /// </summary>
        public void ChangeLanguage() {
            if (_hueComponent != null)
                _hueComponent.ChangeLanguage();           
        }

        /// <summary>
        /// On show, sets the switch-back caption from the resources and starts the time record for
        /// this view. On hide, stops that record, so each show is paired with a stop.
        /// </summary>
        private void FullMinCAM_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                MinCAMToolbar.BtnSwitchCAM.Content = MainWindow.MyresourceManager.GetString("SwitchBack", MainWindow.MycultureInfo);
                SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)UserTimeTracker.TimeType.HomePageMinCAMTime, true);
            }
            else
            {
                SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)UserTimeTracker.TimeType.HomePageMinCAMTime, false);
            }
        }
    }
}
