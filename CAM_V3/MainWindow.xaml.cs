/*
 * Hosts the main monitoring window. It builds the secondary windows, colors and banner, then on
 * load shows the login window, opens a hub connection to localhost on port 9143 and adds a tray
 * icon with a context menu. The page controls are registered as data and notification handlers on
 * a ServerConnection, or on a CloudConnection when a remote host is chosen but does not answer its
 * lifetime probe. Static flags such as IfConnectingToRealtimeServer, IfCloudDataOK and
 * WhichCAMSize are shared with background tasks and other windows. SetGraph2.MainWindow must point
 * at this instance before the load handler runs, and UI changes from worker threads go through the
 * Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Diagnostics;
using System.Drawing;
using Microsoft.AspNet.SignalR.Client;
using System.Threading;
using Newtonsoft.Json;
using CAMV2.Hardware.Detect;
using RestSharp;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using CAMV2.V2_Class;
using Microsoft.AspNet.SignalR.Client.Transports;
using System.Windows.Media.Media3D;
using CAMV2.Core;
using CAMV2.Data;
using System.Security.Principal;
using CAMV2.V2_UserControl;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using System.Windows.Input;
using System.ComponentModel;
using System.Management;
using Ionic.Zip;
using CAMV2.Core.XMLRecord;
using CAMV2.V2_UserControl;

namespace CAMV2
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Resource lookups throughout this window pass MycultureInfo, so the text shown depends on
        /// the culture that field holds; it starts as en-US.
        /// </summary>
        public static System.Resources.ResourceManager MyresourceManager = new System.Resources.ResourceManager("CAMV2.Properties.Resources", typeof(MainWindow).Assembly);
        public static System.Globalization.CultureInfo MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
        /// <summary>
        /// LoadAccentColor fills this from the DefaultGray application resource, and
        /// GetInterfaceColor returns it as the fallback background color, so it must be set before
        /// GetInterfaceColor is first called.
        /// </summary>
        public ColorRGB _defaultBackColor = new ColorRGB();
        #region Component
        /// <summary>
        /// Shared with background tasks. True means the selected host answered as a live realtime
        /// server; false sends ConnectionStart(bool) down the cloud sync path.
        /// </summary>
        public static bool IfConnectingToRealtimeServer = true;
        ServerConnection _conn;
        //cloud connection
        CAMV2.V2_Class.CloudConnection _cloudConn;
        public V2_UserControl.LoginWindow LoginWindow = null;
        public SetMultipleServer SetMultipleServer = null;
        public ResizeFullPage ResizeFullPage = new ResizeFullPage();
        public AdvancedPopoutWindow ExpandPopoutWindow = null;
        public ManagePC ManagePCWindows = null;
        public AboutCAM AboutCAMWindows = null;
        public System.Windows.Forms.NotifyIcon _trayIcon = null;
        #endregion
        #region Other component

        public bool IfShowHosts = false;
        /// <summary>
        /// Index into SetMultipleServer.LinkPcData. In ChangeServerFlow, 0 selects the local server
        /// and any other value connects to that entry's ips.
        /// </summary>
        public int ChangeHostComboBoxIndex = 0;
        public MinCAMWindow MinCAMScreen = null;
        public ScreenShot ScreenShotWindows = null;
        /// <summary>
        /// Records whether the last balloon tip was a notification, so clicking it opens the
        /// mailbox only in that case.
        /// </summary>
        private bool _isNotifyAlert = false;

        public SettingWindows SettingWindows = null;
        public InstallComponentWindows InstallComponentWindows = null;
        public CropBannerWindows CropBannerWindows = null;
        public FullScreenWindow FullScreenWindowView = null;
        public ColorEditorWindows ColorEditorWindows = null;
        /// <summary>
        /// Set by MainWin_PreviewKeyDown when Alt+F4 is pressed and cleared by MainWin_Closing,
        /// which then hides the window instead of shutting down.
        /// </summary>
        private bool ALT_F4 = false;
        public Stopwatch StopWatch = new Stopwatch();
        public CAMTrackerHelper _CamTracker = new CAMTrackerHelper();
        /// <summary>
        /// SyncingCloudUI polls this to end its progress animation early; it is reset to false each
        /// time a cloud sync starts.
        /// </summary>
        public static bool IfCloudDataOK = false;
        /// <summary>
        /// Records which view size (normal, mini or full) the tray icon and balloon tip should
        /// restore.
        /// </summary>
        public static SizeOfCAM WhichCAMSize = SizeOfCAM.Normal;
        public static string IsSameServer = "";
        /// <summary>
        /// Set just before the login window's exit button closes everything, so LoginWindow_Closed
        /// skips finishing the loading bar.
        /// </summary>
        private bool _isClickLoginExit = false;
        public bool IsAutoStartHide = false;
        #endregion
        /// <summary>
        /// The secondary windows are created before InitializeComponent. LoadAccentColor also runs
        /// first, so the accent, banner and DefaultWhite brushes already hold the saved colors when
        /// the XAML is built, and _defaultBackColor is filled before GetInterfaceColor reads it.
        /// UpdateBanner and the handlers below use named elements, so they come after
        /// InitializeComponent. Any exception stops the remaining steps, and only its stack trace
        /// is posted.
        /// </summary>
        public MainWindow()
        {
            try
            {
                SetMultipleServer = new SetMultipleServer();
                ExpandPopoutWindow = new AdvancedPopoutWindow();
                ManagePCWindows = new ManagePC();
                AboutCAMWindows = new AboutCAM();
                
                MinCAMScreen = new MinCAMWindow();
  
                ScreenShotWindows = new ScreenShot();
   
                SettingWindows = new SettingWindows();
  
                InstallComponentWindows = new InstallComponentWindows();
  
                CropBannerWindows = new CropBannerWindows();

                FullScreenWindowView = new FullScreenWindow();
 
                StopWatch.Start();
                LoadAccentColor();
                InitializeComponent();
                InitializeMainWindowEvent();
    
                InitialSettings();

                // GetInterfaceColor returns the default gray unless light mode uses a non-default
                // accent, so the banner is tinted toward that color only in that case.
                ColorRGB myColor = GetInterfaceColor(SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor);
                UpdateBanner(System.Drawing.Color.FromArgb((int)myColor.R, (int)myColor.G, (int)myColor.B));
                // temperature default
                CAMRemoteObject.OverlaySettings.TemperatureUnit = SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit ? "F" : "C";

                // Other windows and this class's own handlers reach the window through
                // SetGraph2.MainWindow, and Window_Loaded calls through it first, so it must be
                // assigned here.
                SetGraph2.MainWindow = this;
                // While the spec question panel is open, a mouse press anywhere outside it closes
                // the panel and swallows the press.
                PreviewMouseDown += (s, args) =>
                {
                    if (SpecAllView.ConfigureSpecSection.QuestionPanel.Visibility == Visibility.Visible)
                    {
                        TrackMouseButton(args, "QuestionPanel", () =>
                        {
                            SpecAllView.ConfigureSpecSection.ExitButton_MouseLeftButtonDown(this, null);
                        });
                    }
                };
                MainWinToolbar.BtnTutorial.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Both toggles do nothing until InitializeConnection has created _conn. The value is sent
        /// to the server hub by method name.
        /// </summary>
        public void EnableHDDDetection(bool value)
        {
            if (_conn != null)
                _conn.Invoke("SetHDDDetectionOption", value);
        }
        public void EnableKrakenDetection(bool value)
        {
            if (_conn != null)
                _conn.Invoke("SetKrakenDetectionOption", value);
        }

        /// <summary>
        /// Walks the visual tree upward from the parent of the element under the mouse and collects
        /// each ancestor's Name once; unnamed ancestors add a single empty entry. If none of the
        /// names is trackItemName, the press came from outside that element, so the action runs and
        /// the event is marked handled so nothing else processes it. Example: pressing a button
        /// inside QuestionPanel finds QuestionPanel among the ancestors and does nothing, while
        /// pressing the dashboard runs the action.
        /// </summary>
        public void TrackMouseButton(MouseButtonEventArgs args, string trackItemName, Action action)
        {
            try
            {
                // Presses where DirectlyOver is null or not a DependencyObject are ignored.
                if (args.MouseDevice.DirectlyOver is DependencyObject direct)
                {
                    DependencyObject parent = VisualTreeHelper.GetParent((DependencyObject)args.MouseDevice.DirectlyOver);
                    List<string> nameTree = new List<string>();
                    while (parent != null)
                    {
                        if (parent is FrameworkElement parent2)
                        {
                            if (!nameTree.Contains(parent2.Name))
                                nameTree.Add(parent2.Name);
                        }
                        parent = VisualTreeHelper.GetParent(parent);
                    }
                    if (!nameTree.Contains(trackItemName))
                    {
                        action.Invoke();
                        args.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        
        /// <summary>
        /// Startup order: select the basic dashboard tab, keep the host name label in sync, hide
        /// this window while the login window is shown, load settings, then build and start the
        /// local connection. The design-time check keeps the designer from opening windows and
        /// connections.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SetGraph2.MainWindow.BasicLabel_MouseLeftButtonDown(null, null);
                // The handler calls SetCurrentHostText, which marshals to the UI thread itself, so
                // the event may fire from any thread.
                LoginAccountAPI.HostNicknameChange += () => SetCurrentHostText(LoginAccountAPI.HostNickname);
                
                if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    this.Visibility = System.Windows.Visibility.Hidden;
                    InitializeLoginWindow(true);
                    LoadCAMSetting();
                    ResizeFullPage.GetWin(this);

                    InitializeConnection("localhost");
                    ConnectionStart();
                    // The tray icon is created only once, even if the window loads again.
                    // LoginWindow_Closed replaces its menu later.
                    if (_trayIcon == null)
                    {
                        _trayIcon = new System.Windows.Forms.NotifyIcon();
                        _trayIcon.Icon = new Icon("Icon\\CAMV3.ico");
                        _trayIcon.Visible = true;
                        _trayIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(TrayIcon_MouseDown);
                        _trayIcon.BalloonTipClicked += new EventHandler(_trayIcon_BalloonTipClicked);
                        _trayIcon.ContextMenu = InitializeTrayIconMenu();
                    }
                    // After about 500 ms the size limits and size are applied on the UI thread.
                    // The window then opens at 704 by 887, which is also its maximum, and can
                    // shrink to 395 by 200.
                    Task.Run(() =>
                    {
                        GlobalMessageQueue.PostMessage("resize window");
                        Thread.Sleep(500);
                        this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    this.MaxHeight = 887;
                                    this.MaxWidth = 704;
                                    this.MinHeight = 200;
                                    this.MinWidth = 395;
                                    this.Height = 887;
                                    this.Width = 704;
                                }
                                catch (Exception ex)
                                {
                                    GlobalMessageQueue.PostExceptionMessage("resize window fail", ex);
                                }
                            }));
                    });
                }
                // Reached only when no step above threw.
                CAMV2.Data.Remoting.TestEnviormentState.IsReadyForTest = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Relabels the existing tray menu on the UI thread. It relies on the item order built by
        /// InitializeTrayIconMenu: 0 about, 2 settings, 5 log in/out, 6 exit; the separators and
        /// the version item keep their text. Item 5 reads LogOut or LogIn depending on whether any
        /// account is logged in.
        /// </summary>
        public async void ChangeTryIconLanguage(System.Windows.Forms.ContextMenu menu)
        {
            await Dispatcher.BeginInvoke((Action)(() => {
                try
                {
                    menu.MenuItems[0].Text = MyresourceManager.GetString("AboutCAM", MycultureInfo);
                    menu.MenuItems[2].Text = MyresourceManager.GetString("Settings2", MycultureInfo);
                    if (SetMultipleServer.IsAnyAccountLogin)
                        menu.MenuItems[5].Text =  MyresourceManager.GetString("LogOut", MycultureInfo);
                    else
                        menu.MenuItems[5].Text = MyresourceManager.GetString("LogIn", MycultureInfo);
                    menu.MenuItems[6].Text = MyresourceManager.GetString("EXIT", MycultureInfo);
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                }
            }));
            
        }

        /// <summary>
        /// Builds the seven-item tray menu: about, separator, settings, separator, a fixed version
        /// label with no handler, log in/out, and exit. The click handlers forward to the same
        /// toolbar handlers the window's buttons use. Settings and log in/out stay disabled until
        /// the login flow is done; LoginWindow_Closed builds a new menu once it finishes. If an
        /// exception occurs, the partly built menu is still returned.
        /// </summary>
        public System.Windows.Forms.ContextMenu InitializeTrayIconMenu()
        {
            System.Windows.Forms.ContextMenu menu = new System.Windows.Forms.ContextMenu();
            try
            {
                menu.MenuItems.Add(new System.Windows.Forms.MenuItem(MyresourceManager.GetString("AboutCAM", MycultureInfo)));
                menu.MenuItems[0].Click += (s, args) =>
                {
                    MainWinToolbar.BtnAboutCAM_MouseLeftButtonDown(this, null);
                };
                menu.MenuItems.Add("-");
                menu.MenuItems.Add(new System.Windows.Forms.MenuItem(MyresourceManager.GetString("Settings2", MycultureInfo)));
                menu.MenuItems[2].Click += (s, args) =>
                {
                    SetGraph2.MainWindow.MainWinToolbar.BtnSettings_MouseLeftButtonDown(null,null);
                };
                menu.MenuItems.Add("-");
                menu.MenuItems.Add(new System.Windows.Forms.MenuItem("CAM 3.3.5"));
                if (SetMultipleServer.IsAnyAccountLogin)
                    menu.MenuItems.Add(new System.Windows.Forms.MenuItem(MyresourceManager.GetString("LogOut", MycultureInfo)));
                else
                    menu.MenuItems.Add(new System.Windows.Forms.MenuItem(MyresourceManager.GetString("LogIn", MycultureInfo)));
                menu.MenuItems[5].Click += (s, args) =>
                {
                    // The toolbar handler decides between log in and log out from the sender's
                    // content, so a throwaway Label carries the item's current text.
                    Label LoginBtn = new Label();
                    LoginBtn.Content = menu.MenuItems[5].Text;
                    MainWinToolbar.BtnLogInOut_MouseLeftButtonDown(LoginBtn, null);
                };
                menu.MenuItems.Add(new System.Windows.Forms.MenuItem(MyresourceManager.GetString("EXIT", MycultureInfo)));
                menu.MenuItems[6].Click += (s, args) =>
                {
                    HideTrayIcon();
                    MainWin.Close();
                    Application.Current.Shutdown();
                };
                if (!V2_UserControl.LoginWindow.IsFlowDone)
                {
                    menu.MenuItems[2].Enabled = false;
                    menu.MenuItems[5].Enabled = false;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return menu;
        }
        /// <summary>
        /// Example: 42 shows "Syncing cloud data ... 42%" and sets the bar to 42. It touches
        /// controls, so call it on the UI thread.
        /// </summary>
        public void SetSyncCloudPercent(int percent)
        {
            SyncingCloudDataLabel.Content = "Syncing cloud data ... " + percent + "%";
            SyncingDataProgressBar.Value = percent;
        }
        private bool TraceLifetime(string baseaddress)
        {
            HttpClient client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(1);
            try
            {
                HttpResponseMessage response = client.GetAsync(baseaddress + "/lifetime").Result;
                string clientMessage = response.Content.ReadAsStringAsync().Result;
                if (clientMessage == "alive")
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                return false;
            }
        }
        /// <summary>
        /// Runs on a worker thread. It polls every 100 ms until EntryPoint.ServerIsRun, marks the
        /// connection realtime, starts it, then pushes the saved top-app and HDD detection options
        /// to the hub. InitializeConnection must have built _conn first. Any failure is treated as
        /// fatal and goes to the crash handler.
        /// </summary>
        public void ConnectionStart()
        {
            Task.Run(async () => {
                try
                {
                    GlobalMessageQueue.PostMessage("post initialize server");
                    while (!EntryPoint.ServerIsRun)
                    {
                        Thread.Sleep(100);
                    }
                    _conn.IfThisServerRealtimeconnected = true;
                    IfConnectingToRealtimeServer = true;
                    await _conn.Start();

                    _conn.Invoke("SetTopAppDetectionOption", SetMultipleServer.CamPageRoot.CAMSetting.TopApp);
                    _conn.Invoke("SetHDDDetectionOption", SetMultipleServer.CamPageRoot.CAMSetting.HddDetection);
                    GlobalMessageQueue.PostMessage("post initialize server done");
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("post initialize server fail", ex);
                    CriticalCrashContext.CrashHandler.Invoke("post initialize server fail");
                }
            });
            
        }

        /// <summary>
        /// Used after switching hosts. A realtime host just gets its connection started, and the
        /// startup stopwatch stops once loading has finished. Otherwise, when ifCheckRealtime is
        /// true, the hub connection is stopped, the sync overlay appears at 10%, a cloud connection
        /// for the selected host name is built and started on the UI thread, and SyncingCloudUI
        /// animates the progress. If both flags are false, nothing starts.
        /// </summary>
        public void ConnectionStart(bool ifCheckRealtime)
        {
   
            Task.Run(async () =>
            {
                try
                {
                    while (!EntryPoint.ServerIsRun)
                    {
                        Thread.Sleep(100);
                    }
                    if (IfConnectingToRealtimeServer)
                    {
                        await _conn.Start();
                        
                        if(LoginWindow.IsLoadingFinished)
                            StopWatch.Stop();
                    }
                    else if (ifCheckRealtime)
                    {
                        
                        await Dispatcher.BeginInvoke((Action)(async () =>
                        {
                            _conn.Stop();
                            SyncingCloudDataGrid.Visibility = Visibility.Visible;

                            SetSyncCloudPercent(10);
                            Task.Run(async () =>
                            {
                                // Cleared before the cloud connection starts, so a value left from
                                // an earlier sync cannot end the new progress animation at once.
                                IfCloudDataOK = false;
                                await Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    InitializeCloudConnection();
                                    _cloudConn.Start(SetMultipleServer.ConnectToHostName);
                                }));
                            });
                            SyncingCloudUI();
                        }));
                    }
                    
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                }
            });
        }
 
        /// <summary>
        /// Runs three phases on a worker thread. Each percent is set through the Dispatcher and
        /// awaited, so the loop value is read before it changes. Phase one counts 11 to 94 at 100
        /// ms each (about 8.4 s) and stops early once IfCloudDataOK is true. Phase two checks every
        /// 200 ms until the data is ready or tempIndex passes 600 (602 sleeps, about 120 s). Phase
        /// three counts 95 to 99 at 50 ms each. The overlay is then hidden and the stopwatch
        /// stopped, whether the data arrived or the wait timed out; 100% is never shown.
        /// </summary>
        private void SyncingCloudUI()
        {
            Task.Run(async () =>
            {
                try
                {
                    for (int i = 11; i < 95; i++)
                    {
                        Thread.Sleep(100);
                        await Dispatcher.BeginInvoke((Action)(() =>
                           {
                               SetSyncCloudPercent(i);
                           }));
                        if (IfCloudDataOK)
                            break;
                    }
                 
                    int tempIndex = 0;
                    while (true)
                    {
                        Thread.Sleep(200);
                        if (IfCloudDataOK || tempIndex>600)
                        {  
                            break;
                        }
                        tempIndex++;
                    }
                    for (int i = 95; i < 100; i++)
                    {
                        Thread.Sleep(50);
                        await Dispatcher.BeginInvoke((Action)(() =>
                           {
                               SetSyncCloudPercent(i);
                           }));
                    }
                    Thread.Sleep(100);
                    await Dispatcher.BeginInvoke((Action)(() =>
                       {
                           SyncingCloudDataGrid.Visibility = Visibility.Hidden;
                           SetGraph2.MainWindow.StopWatch.Stop();
                       }));
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                }
            });
        }
        /// <summary>
        /// Creates the cloud connection for the logged-in account and registers its data handlers.
        /// Compared with InitializeConnection, this list leaves out SettingsGeneral, TuningPage,
        /// CoolingPage and LightingPage, and adds no tuning or notification handlers. Failure is
        /// treated as fatal.
        /// </summary>
        private void InitializeCloudConnection()
        {
            try
            {
                GlobalMessageQueue.PostMessage("initialzie cloud connection");
                _cloudConn = new CloudConnection(SetMultipleServer.CamPageRoot.LoginWindowRoot.UserAccount);
                _cloudConn.ComputerDataHandlers.Clear();
                _cloudConn.HuePlusDataHandlers.Clear();
  
                _cloudConn.ComputerDataHandlers.Add(DashBoardComponentPage);
                _cloudConn.ComputerDataHandlers.Add(DashboardAdvancedPanel);
                _cloudConn.ComputerDataHandlers.Add(DashboardAdvancedPanel2);
                _cloudConn.ComputerDataHandlers.Add(FpsPage);
                _cloudConn.ComputerDataHandlers.Add(LoginWindow);
                _cloudConn.ComputerDataHandlers.Add(SpecAllView);
                _cloudConn.ComputerDataHandlers.Add(MainWinToolbar);
                _cloudConn.ComputerDataHandlers.Add(MinCAMScreen.MinCAMToolbar);
                _cloudConn.ComputerDataHandlers.Add(FullScreenWindowView.FullScreenCAMToolbar);
                _cloudConn.ComputerDataHandlers.Add(MinCAMScreen);
                _cloudConn.ComputerDataHandlers.Add(FullScreenWindowView);
                _cloudConn.ComputerDataHandlers.Add(ExpandPopoutWindow);
                _cloudConn.ComputerDataHandlers.Add(TuningPage.OverClockPage);
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("initialize cloud connection fail", ex);
                CriticalCrashContext.CrashHandler.Invoke("initialize cloud connection fail");
            }
            
        }

        private void InitializeConnection(string ipAddress)
        {
            try
            {
                GlobalMessageQueue.PostMessage("initialize server", MessageType.Info);
                if (_conn != null)
                {
                    _conn.Stop();
                    Thread.Sleep(100);
                }
                _conn = new ServerConnection("http://" + ipAddress + ":9143/");
                _conn.BuildAuthenticatedConnection(
                    SetMultipleServer.CamPageRoot.LoginWindowRoot.UserAccount,
                    SetMultipleServer.AuthenticateToken);
                _conn.ComputerDataHandlers.Clear();
                _conn.NotificationHandlers.Clear();
                _conn.HuePlusDataHandlers.Clear();
                
                _conn.ComputerDataHandlers.Add(DashBoardComponentPage);
                _conn.ComputerDataHandlers.Add(DashboardAdvancedPanel);
                _conn.ComputerDataHandlers.Add(DashboardAdvancedPanel2);
                _conn.ComputerDataHandlers.Add(FpsPage);
                _conn.ComputerDataHandlers.Add(LoginWindow);
                _conn.ComputerDataHandlers.Add(SpecAllView);
                _conn.ComputerDataHandlers.Add(MainWinToolbar);
                _conn.ComputerDataHandlers.Add(MinCAMScreen.MinCAMToolbar);
                _conn.ComputerDataHandlers.Add(FullScreenWindowView.FullScreenCAMToolbar);
                _conn.ComputerDataHandlers.Add(MinCAMScreen);
                _conn.ComputerDataHandlers.Add(FullScreenWindowView);
                _conn.ComputerDataHandlers.Add(ExpandPopoutWindow);
                _conn.ComputerDataHandlers.Add(TuningPage.OverClockPage);
                _conn.ComputerDataHandlers.Add(SettingWindows.SettingsGeneral);
                _conn.ComputerDataHandlers.Add(TuningPage);
                _conn.ComputerDataHandlers.Add(TuningPage.CoolingPage);
                _conn.ComputerDataHandlers.Add(TuningPage.LightingPage);

                _conn.TuningDataHandlers.Add(TuningPage);

                // The notification settings page is reached through SetGraph2.MainWindow, so that
                // field must already point at this window.
                _conn.NotificationHandlers.Add(SetGraph2.MainWindow.DashBoardComponentPage.NotificationSettingPage);
                _conn.NotificationHandlers.Add(MainWinToolbar);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("initialize server fail", ex);
                CriticalCrashContext.CrashHandler.Invoke("initialize server fail");
            }

        }

        private void InitializeMainWindowEvent()
        {
            InitializeWindowResizeEvent();
            InitializeToolbarEvent();
        }

        /// <summary>
        /// Wires the toolbar's close, maximize and minimize buttons to the toolbar handlers, with
        /// this window as the target.
        /// </summary>
        private void InitializeToolbarEvent()
        {
            // remove existing click event
            MainWinToolbar.CloseBtn.MouseLeftButtonDown -= (sender, e) => MainWinToolbar.CloseBtn_Click(sender, e, MainWin);
            MainWinToolbar.MaxWindowBtn.MouseLeftButtonDown -= (sender, e) => MainWinToolbar.MaxWindowBtn_Click(sender, e, MainWin);
            MainWinToolbar.MinWindowBtn.MouseLeftButtonDown -= (sender, e) => MainWinToolbar.MinWindowBtn_Click(sender, e, MainWin);

            // add click event
            MainWinToolbar.CloseBtn.MouseLeftButtonDown += (sender, e) => MainWinToolbar.CloseBtn_Click(sender, e, MainWin);
            MainWinToolbar.MaxWindowBtn.MouseLeftButtonDown += (sender, e) => MainWinToolbar.MaxWindowBtn_Click(sender, e, MainWin);
            MainWinToolbar.MinWindowBtn.MouseLeftButtonDown += (sender, e) => MainWinToolbar.MinWindowBtn_Click(sender, e, MainWin);
        }
        /// <summary>
        /// All eight edge and corner strips share one handler, which works out the resize direction
        /// from the strip pressed. The SourceInitialized hook runs once the window handle exists.
        /// </summary>
        private void InitializeWindowResizeEvent()
        {
            SourceInitialized += new EventHandler(ResizeWindow.MainWindow_SourceInitialized);
            ResizeBottom.PreviewMouseLeftButtonDown += ResizeWindow.SelectWhichDirection_Resize;
            ResizeLeft.PreviewMouseLeftButtonDown += ResizeWindow.SelectWhichDirection_Resize;
            ResizeRight.PreviewMouseLeftButtonDown += ResizeWindow.SelectWhichDirection_Resize;
            ResizeTop.PreviewMouseLeftButtonDown += ResizeWindow.SelectWhichDirection_Resize;
            ResizeTopLeft.PreviewMouseLeftButtonDown += ResizeWindow.SelectWhichDirection_Resize;
            ResizeTopRight.PreviewMouseLeftButtonDown += ResizeWindow.SelectWhichDirection_Resize;
            ResizeBottomLeft.PreviewMouseLeftButtonDown += ResizeWindow.SelectWhichDirection_Resize;
            ResizeBottomRight.PreviewMouseLeftButtonDown += ResizeWindow.SelectWhichDirection_Resize;
        }

        /// <summary>
        /// Each call creates and shows a new login window and stores it in LoginWindow. With
        /// isFirstLoad false (re-login from the main window), the remember box is pre-checked if
        /// that preference was saved, and the toolbar's stored connection is handed over. Failure
        /// is fatal.
        /// </summary>
        public void InitializeLoginWindow(bool isFirstLoad)
        {
            try
            {
                GlobalMessageQueue.PostMessage("initialize login window", MessageType.Info);
                LoginWindow = new V2_UserControl.LoginWindow(isFirstLoad);
                LoginWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                LoginWindow.Show();
                LoginWindow.Closed -= LoginWindow_Closed;
                LoginWindow.Closed += LoginWindow_Closed;
                LoginWindow.ExitButton.MouseLeftButtonDown -= LoginExitButton_MouseLeftButtonDown;
                LoginWindow.ExitButton.MouseLeftButtonDown += LoginExitButton_MouseLeftButtonDown;
                if (!isFirstLoad)
                {
                    // auto log in
                    if (SetMultipleServer.CamPageRoot.LoginWindowRoot.IsRememberPreference)
                        LoginWindow.RememberIsCheck.IsChecked = true;

                    // changed from main window
                    LoginWindow.Connection = V2_UserControl.MainToolbar._reLoginConnection;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("initialize login window fail", ex);
                CriticalCrashContext.CrashHandler.Invoke("initialize login window fail");
            }
        }
        
        /// <summary>
        /// When the app starts hidden by auto start with a remembered login or offline mode, the
        /// login window just shown by InitializeLoginWindow is hidden again. This relies on being
        /// called after InitializeLoginWindow.
        /// </summary>
        private void LoadCAMSetting()
        {
            GlobalMessageQueue.PostMessage("load CAM settings", MessageType.Info);
            try
            {
                SettingsGeneral.EnsureServiceSetting();

                if (IsAutoStartHide && (SetMultipleServer.CamPageRoot.LoginWindowRoot.IsRememberPreference || SetMultipleServer.CamPageRoot.LoginWindowRoot.IsOffLine))
                    LoginWindow.Hide();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("load CAM setting fail", ex);
            }
        }

        /// <summary>
        /// Reads the default gray into _defaultBackColor and sets both accent brushes to the saved
        /// accent color. It then sets the three banner brushes to the color GetInterfaceColor
        /// picks, which also rewrites the DefaultWhite and DefaultGreen2 brushes.
        /// </summary>
        private void LoadAccentColor()
        {
            SolidColorBrush myColor = (SolidColorBrush)Application.Current.Resources["DefaultGray"];
            _defaultBackColor.R = myColor.Color.R;
            _defaultBackColor.G = myColor.Color.G;
            _defaultBackColor.B = myColor.Color.B;
            Application.Current.Resources["AccentColorBrush"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B));
            Application.Current.Resources["AccentColorBrush2"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B));
            ColorRGB banner = GetInterfaceColor(new ColorRGB()
            {
                R = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R,
                G = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G,
                B = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B
            });
            Application.Current.Resources["BannerColorBrush"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(banner.R, banner.G, banner.B));
            Application.Current.Resources["BannerColorBrush2"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(banner.R, banner.G, banner.B));
            Application.Current.Resources["BannerColorBrush3"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(banner.R, banner.G, banner.B));
        }


        /// <summary>
        /// Recolors Icon\Default_Banner.png by shifting every pixel by the difference between the
        /// chosen color and the image's top-left pixel, clamping each channel to 0..255. Example: a
        /// top-left pixel of (40,40,40) and a chosen color of (210,222,42) give shifts of
        /// (170,182,2), so a pixel (100,90,250) becomes (255,255,252). The result goes to the main
        /// banner, the popout banner and the settings preview, unless a picture banner is in use.
        /// </summary>
        public void UpdateBanner(System.Drawing.Color selectColor)
        {
            try
            {
                BitmapImage bi2 = new BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "Icon\\Default_Banner.png"));
                // For this one color name the untinted image is used as is and the pixel loop is
                // skipped.
                if (selectColor.Name == "ff393939")
                {
                    if (!SettingsGeneral.IsPictureBanner)
                    {
                        MainWinBanner.Background = new ImageBrush(bi2);
                        ExpandPopoutWindow.SettingBanner.Background = new ImageBrush(bi2);
                        if(SettingWindows!=null)
                            SettingWindows.SettingsGeneral.PictureBackground.Background = new ImageBrush(bi2);
                    }

                    return;
                }

                // Get a bmp equivalent of the bi
                Bitmap colorImg;
                BitmapEncoder enc;


                // The WPF image is re-encoded as BMP into memory so System.Drawing can read its
                // pixels.
                using (MemoryStream outStream = new MemoryStream())
                {
                    enc = new BmpBitmapEncoder();
                    enc.Frames.Add(BitmapFrame.Create(bi2));
                    enc.Save(outStream);
                    colorImg = new System.Drawing.Bitmap(outStream);
                }
                Bitmap bitmap = new Bitmap(colorImg.Width, colorImg.Height);
                // The top-left pixel is the reference color; each channel's shift makes that pixel
                // land exactly on the chosen color.
                System.Drawing.Color pixColor1 = colorImg.GetPixel(0, 0);
                int colorModifyR = selectColor.R - pixColor1.R;
                int colorModifyG = selectColor.G - pixColor1.G;
                int colorModifyB = selectColor.B - pixColor1.B;
                for (int i = 0; i < colorImg.Width; i++)
                {
                    for (int j = 0; j < colorImg.Height; j++)
                    {
                        System.Drawing.Color pixColor = colorImg.GetPixel(i, j);
                        int r = pixColor.R + colorModifyR < 0 ? 0 : pixColor.R + colorModifyR > 255 ? 255 : pixColor.R + colorModifyR;
                        int g = pixColor.G + colorModifyG < 0 ? 0 : pixColor.G + colorModifyG > 255 ? 255 : pixColor.G + colorModifyG;
                        int b = pixColor.B + colorModifyB < 0 ? 0 : pixColor.B + colorModifyB > 255 ? 255 : pixColor.B + colorModifyB;
                        System.Drawing.Color result = System.Drawing.Color.FromArgb(r, g, b);
                        bitmap.SetPixel(i, j, result);
                    }
                }
                BitmapSource source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bitmap.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());


                ImageBrush newWallpaper = new ImageBrush(source);
                newWallpaper.Stretch = Stretch.UniformToFill;
                newWallpaper.AlignmentX = AlignmentX.Left;
                newWallpaper.AlignmentY = AlignmentY.Top;

                if (!SettingsGeneral.IsPictureBanner)
                {
                    MainWinBanner.Background = newWallpaper;
                    ExpandPopoutWindow.SettingBanner.Background = newWallpaper;
                    if (SettingWindows != null)
                        SettingWindows.SettingsGeneral.PictureBackground.Background = newWallpaper;
                }

                // Frozen images can be shared across threads and can no longer be changed.
                bi2.Freeze();
                source.Freeze();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("update banner fail", ex);
            }
        }



        /// <summary>
        /// Each page takes the window width, and the window's actual height minus 93 pixels for the
        /// area above the pages (887 becomes 794). A window of 93 pixels or less leaves the heights
        /// unchanged. TuningFullPage gets only its height here.
        /// </summary>
        public void MainWin_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            DashboardFullPage.Width = SetGraph2.MainWindow.Width;
            SpecsFullPage.Width = SetGraph2.MainWindow.Width;
            FpsFullPage.Width = SetGraph2.MainWindow.Width;
            double height = SetGraph2.MainWindow.ActualHeight - 93;
            if (height > 0)
            {
                DashboardFullPage.Height = height;
                SpecsFullPage.Height = height;
                FpsFullPage.Height = height;
                TuningFullPage.Height = height;
            }
        }

        /// <summary>
        /// Sets _isClickLoginExit first so that LoginWindow_Closed, raised by Close, knows this is
        /// an exit. It then closes this window and shuts down.
        /// </summary>
        public void LoginExitButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isClickLoginExit = true;
            LoginWindow.Close();
            this.Close();
            Application.Current.Shutdown();
        }
        /// <summary>
        /// After the login window closes, this finishes its loading bar unless the user exited.
        /// Once someone is logged in or offline mode is on, it marks the login flow done and
        /// rebuilds the tray menu so settings and log in/out become enabled.
        /// </summary>
        private void LoginWindow_Closed(object sender, EventArgs e)
        {
            if (V2_UserControl.LoginWindow.IsLoadingFinished && !_isClickLoginExit)
            {
                LoginWindow.LoadingBarDone();
            }
            if (SetMultipleServer.IsAnyAccountLogin || LoginWindow.IsOffLine)
            {
                V2_UserControl.LoginWindow.IsFlowDone = true;
                _trayIcon.ContextMenu = SetGraph2.MainWindow.InitializeTrayIconMenu();
            }
            
        }

        /// <summary>
        /// DragMove blocks until the mouse button is released, so _isCAMMoving stays true for the
        /// whole drag. The final position is stored as strings that MainWin_StateChanged later
        /// parses. The press is marked handled so it does not reach other handlers. Requires _conn.
        /// </summary>
        private void DragArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            _conn._isCAMMoving = true;
            MainWin.DragMove();
            _conn._isCAMMoving = false;
            SetMultipleServer.CamPageRoot.WindowsSetting.Top = Top.ToString();
            SetMultipleServer.CamPageRoot.WindowsSetting.Left = Left.ToString();
        }

        #region Window change size

        /// <summary>
        /// Shows a balloon only when the pop-up option is checked on the notification settings
        /// page. A notification's title is "CAM " plus the Notification string without its last
        /// character; otherwise the still-running string is the title. An empty text becomes
        /// "Message lost".
        /// </summary>
        public void ShowBalloonTip(string notifyText,bool isNotify)
        {
            if (SetGraph2.MainWindow.DashBoardComponentPage.NotificationSettingPage.PopUpCheck.IsChecked == true)
            {
                _isNotifyAlert = isNotify;
                string title;
                if (isNotify)
                {
                    title = MyresourceManager.GetString("Notification", MycultureInfo).Remove(MyresourceManager.GetString("Notification", MycultureInfo).Length - 1);
                    title = "CAM " + title;
                }
                else
                    title = MyresourceManager.GetString("CamStillRunning", MycultureInfo);
                if (String.IsNullOrEmpty(notifyText))
                    notifyText = "Message lost";
                _trayIcon.ShowBalloonTip(5, title, notifyText, System.Windows.Forms.ToolTipIcon.Info);
            }
        }

        /// <summary>
        /// Does nothing for the still-running balloon. For a notification in normal size, it
        /// restores the normal view and opens its mailbox. For mini and full sizes, it shows the
        /// mini view and opens the mailbox on both the mini and full-screen toolbars.
        /// </summary>
        private void _trayIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            try
            {
                if (!_isNotifyAlert)
                    return;
                if (WhichCAMSize == SizeOfCAM.Normal)
                {
                    SetGraph2.MainWindow.MainWinToolbar.ShowNormalSizeCAM();
                    SetGraph2.MainWindow.MainWinToolbar.MailBox_PreviewMouseUp(null, null);
                }
                else
                {
                    SetGraph2.MainWindow.MainWinToolbar.ShowMinSizeCAM();
                    SetGraph2.MainWindow.MinCAMScreen.MinCAMToolbar.MailBox_PreviewMouseUp(null, null);
                    SetGraph2.MainWindow.FullScreenWindowView.FullScreenCAMToolbar.MailBox_PreviewMouseUp(null, null);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            
        }

        /// <summary>
        /// Before the login flow is done, a click can only reveal the login window (when starting
        /// minimized) and nothing else happens. Right and middle clicks are also ignored. A double
        /// click restores the last used size; a single click shows a balloon for the first unread
        /// notification.
        /// </summary>
        private void TrayIcon_MouseDown(object sender, System.Windows.Forms.MouseEventArgs args)
        {
            try
            {
                if (!V2_UserControl.LoginWindow.IsFlowDone && V2_Class.SetMultipleServer.CamPageRoot.CAMSetting.StartMinimized)
                    LoginWindow.Show();
                if (!V2_UserControl.LoginWindow.IsFlowDone || args.Button != System.Windows.Forms.MouseButtons.Left)
                    return;
                if (args.Clicks >= 2)
                {
                    if (WhichCAMSize == SizeOfCAM.Full)
                        MainWinToolbar.ShowFullScreenCAM();
                    else if (WhichCAMSize == SizeOfCAM.Mini)
                        MainWinToolbar.ShowMinSizeCAM();
                    else
                        MainWinToolbar.ShowNormalSizeCAM();
                }
                else
                {
                    UnreadNotifyAlert(MainWinToolbar._notifyHistory);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Only the first record whose isRead is exactly "NO" is shown; the break stops after one
        /// balloon. Nothing shows if every record is read or the list is empty.
        /// </summary>
        private void UnreadNotifyAlert(List<NotificationRecordStructure> notifications)
        {
            try
            {
                foreach (NotificationRecordStructure record in notifications.Where(a => a.isRead == "NO"))
                {
                    string notifyText = MainWinToolbar.SetNotificationText(record);
                    ShowBalloonTip(notifyText, true);
                    break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            
        }
        public void HideTrayIcon()
        {
            _trayIcon.Visible = false;
        }

        /// <summary>
        /// Downloads or refreshes each linked PC's image in parallel on a worker thread, so network
        /// calls do not block the press. If the flag says the host list is showing but its menu has
        /// already closed, the flag is cleared so the following mouse-up reopens the menu rather
        /// than closing it.
        /// </summary>
        private void ShowCurrentHost_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LoginAccountAPI.IfAnyAccountLogin)
            {

                Task.Run(() => {
                    try
                    {
                        Parallel.ForEach(SetMultipleServer.LinkPcData, (a) => CheckPCImageDownloaded(a.hostname));
                    }
                    catch (Exception ex)
                    {
                        GlobalMessageQueue.PostExceptionMessage("image download fail", ex);
                    }
                });
                
                if (ChangeHostList.IfHostListVisible && !ChangeHostList.HostListMenu.IsOpen)
                    ChangeHostList.IfHostListVisible = false;
            }
        }

        /// <summary>
        /// Keeps .\pcimages\{hostname}Pic.bmp in step with the cloud copy. It lists blobs whose
        /// names start with {hostname}Pic.zip in the account's container and compares only the
        /// first blob's lastmodified time with the local file's creation time. When they differ or
        /// the file is missing, it downloads the zip, extracts every entry into one memory stream,
        /// writes that to the file and sets the file's creation time to the blob time. Example:
        /// host "Desk" uses DeskPic.zip and .\pcimages\DeskPic.bmp. If no blobs are found, nothing
        /// happens.
        /// </summary>
        public void CheckPCImageDownloaded(string hostname)
        {
            try
            {
                string fileName = $".\\pcimages\\{hostname}Pic.bmp";
                var storageAccount = "CAM_DATA_US_USER";
                var containerName = AzureCloud.ReName(SetMultipleServer.CamPageRoot.LoginWindowRoot.UserAccount);
                Dictionary<string, string> nameValueCollection = new Dictionary<string, string>()
                        {
                            { "storage",storageAccount },
                            { "container",containerName },
                            { "prefix",hostname+"Pic.zip"}
                        };
                string postResult = AzureCloud.AzureStorage_API(nameValueCollection, "https://api.example/v1/blob/list", AzureCloud.getToken());
                List<AzureCloud.AzureBlob> blobs = JsonConvert.DeserializeObject<List<AzureCloud.AzureBlob>>(postResult);
                if (blobs != null && blobs.Count > 0)
                {
                    // A matching creation time means the file already holds this blob's version,
                    // so the download is skipped.
                    if (File.Exists(fileName))
                    {
                        if (File.GetCreationTimeUtc(fileName) == blobs[0].lastmodified)
                            return;
                    }
                    nameValueCollection = new Dictionary<string, string>() {
                                { "storage",storageAccount },
                                { "container",containerName },
                                { "blob",blobs[0].name}
                            };
                    using (MemoryStream downloadPicStream = new MemoryStream(AzureCloud.AzureStorage_API_Download(nameValueCollection, "https://api.example/v1/blob/download", AzureCloud.getToken())))
                    {
                        Directory.CreateDirectory("pcimages");
                        downloadPicStream.Position = 0;
                        using (ZipFile zip = ZipFile.Read(downloadPicStream))
                        {
                            using (MemoryStream memoryStreamOut = new MemoryStream())
                            {

                                // All entries are written back to back into one stream, so the
                                // file holds a single image only when the archive has one entry.
                                foreach (ZipEntry entry in zip)
                                {
                                    entry.Extract(memoryStreamOut);
                                }

                                memoryStreamOut.Position = 0;
                                Directory.CreateDirectory("pcimages");
                                FileStream s_FileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                                memoryStreamOut.WriteTo(s_FileStream);
                                s_FileStream.Close();
                            }
                        }
                        File.SetCreationTime(fileName, blobs[0].lastmodified);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("pc image download fail", ex);
            }
        }

        /// <summary>
        /// Toggles the host list menu. When it opens, StaysOpen is false so a click elsewhere
        /// closes it; when it closes, StaysOpen is set back to true.
        /// </summary>
        private void ShowCurrentHost_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ChangeHostList.IfHostListVisible)
            {
                ChangeHostList.HostListMenu.IsOpen = false;
                ChangeHostList.HostListMenu.StaysOpen = true;
                ChangeHostList.IfHostListVisible = false;
            }
            else
            {
                ChangeHostList.HostListMenu.IsOpen = true;
                ChangeHostList.HostListMenu.StaysOpen = false;
                ChangeHostList.IfHostListVisible = true;
            }
        }

        /// <summary>
        /// Switches the displayed host. First-run flags and cached panels are reset so pages reload
        /// with the new data, and a fresh popout window is created. Index 0 connects to localhost
        /// and is always treated as realtime; any other index connects to that PC's address and is
        /// realtime only if its lifetime probe answers within about a second. ConnectionStart(true)
        /// then starts the hub or falls back to cloud sync, and the dashboard tab is shown.
        /// </summary>
        public void ChangeServerFlow()
        {
            // set component default
            Dashboard_AllPage.IsFirstRun = true;
            Dashboard_AllPage.IsGpuFirstRun = true;
            Spec_AllPage.IsFirstRun = true;
            TuningPage.OverClockPage.GpuOverClockPage.IsFirstRun = true;
            TuningPage.OverClockPage.GpuOverClockPage.PreviousMobileGPU = string.Empty;
            MinCAMScreen.Clear();
            DashboardAdvancedPanel.OpenFirstLoad();
            DashboardAdvancedPanel2.OpenFirstLoad();
            ExpandPopoutWindow = new AdvancedPopoutWindow();
            if (ChangeHostComboBoxIndex == 0)
            {
                InitializeConnection("localhost");
                _conn.IfThisServerRealtimeconnected = IfConnectingToRealtimeServer = true;
            }
            else
            {
                InitializeConnection(SetMultipleServer.LinkPcData[ChangeHostComboBoxIndex].ips);
                _conn.IfThisServerRealtimeconnected = IfConnectingToRealtimeServer = TraceLifetime("http://" + SetMultipleServer.LinkPcData[ChangeHostComboBoxIndex].ips + ":9143");
            }
            // reset for check current host and select host not same situation
            if (V2_Class.CloudConnection.CurrentSyncServer != SetMultipleServer.ConnectToHostName)
                V2_Class.CloudConnection.CurrentSyncServer = "";
            ConnectionStart(true);
            // go to dashboard page
            SetGraph2.MainWindow.MainSectionSwitch.TabClick("DashBoard");
        }


        /// <summary>
        /// Marshals to the UI thread, so callers may be on any thread. The two labels are written
        /// both before and after the spec view fields, with a 10 ms pause on the UI thread in
        /// between.
        /// </summary>
        public void SetCurrentHostText(string hostName)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                ShowCurrentHost.Content = hostName;
                ChangeHostList.HostNow.Content = hostName;
                Thread.Sleep(10);
                SetGraph2.MainWindow.SpecAllView.YourComputerText.Text = hostName;
                SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.NickNameTextBox.Text = hostName;
                ShowCurrentHost.Content = hostName;
                ChangeHostList.HostNow.Content = hostName;
            }));
        }
        /// <summary>
        /// Show and hide use BeginInvoke so they can be called from worker threads. Because they
        /// are async void, callers cannot await the change.
        /// </summary>
        public async void ShowChangingHostGrid()
        {
            await Dispatcher.BeginInvoke((Action)(() => { ChangeHostGrid.Visibility = Visibility.Visible; }));
        }
        public async void HideChangingHostGrid()
        {
            await Dispatcher.BeginInvoke((Action)(() => { ChangeHostGrid.Visibility = Visibility.Collapsed; }));
        }
        #endregion

        /// <summary>
        /// Window preferences are saved first in either case. An Alt+F4 close is cancelled and
        /// handled like the toolbar close button, then the window hides and the flag is reset. Any
        /// other close tells the popout window the main window is closing, closes the serial port
        /// on the server, records the close for a logged-in account and shuts down with code 0. If
        /// anything throws, the application still shuts down.
        /// </summary>
        private void MainWin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                MainWinToolbar.SaveWindows(MainWin); //save Window preference
                if (ALT_F4)
                {
                    e.Cancel = true;
                    ALT_F4 = false;
                    MainWinToolbar.CloseBtn_Click(null, null, MainWin);
                    this.Hide();
                }
                else
                {
                    AdvancedPopoutWindow.IsMainWinClosing = true;
                    _conn.Invoke("CloseSerialPort");
                    if (V2_Class.SetMultipleServer.IsAnyAccountLogin)
                        V2_Class.UserEventTrackingHelper.RecordClose(V2_Class.SetMultipleServer.CamPageRoot.LoginWindowRoot.UserAccount);
                    Application.Current.Shutdown(0);
                }
            }
            catch (Exception ex)
            {                
                GlobalMessageQueue.PostExceptionMessage("application shutdown fail", ex);
                Application.Current.Shutdown();
            }
        }
        #region Right page tab control
        /// <summary>
        /// Puts all three tab headers in the disabled style and hides both content areas. The tab
        /// handlers call this before showing their own page.
        /// </summary>
        public void ReSetTab()
        {
            ExpandTab.Style = (Style)this.Resources["DisableButton"];
            BasicTab.Style = (Style)this.Resources["DisableButton"];
            AdvancedTab.Style = (Style)this.Resources["DisableButton"];
            DashBoardComponentPage.Visibility = System.Windows.Visibility.Hidden;
            AdvancedGrid.Visibility = System.Windows.Visibility.Hidden;
        }
        public void BasicLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ReSetTab();
            DashBoardComponentPage.Visibility = System.Windows.Visibility.Visible;
            BasicTab.Style = (Style)this.Resources["EnableButton"];
        }

        /// <summary>
        /// The loading overlay shows only until the advanced panel has completed its first run.
        /// </summary>
        public void AdvancedLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AdvancedPanelDashboard.IsClicked = true;
            if (AdvancedPanelDashboard.IsFirstRun)
                AdvancedLoading.Visibility = System.Windows.Visibility.Visible;
            else
                AdvancedLoading.Visibility = System.Windows.Visibility.Collapsed;
            ReSetTab();
            AdvancedGrid.Visibility = System.Windows.Visibility.Visible;
            AdvancedTab.Style = (Style)this.Resources["EnableButton"];
        }
        #endregion
        /// <summary>
        /// Relabels the tabs and the manage button from the resources using MycultureInfo, then
        /// lets both temperature pop-ups relabel themselves.
        /// </summary>
        public void ChangeLanguage()
        {
            BasicTab.Content = MyresourceManager.GetString("BASIC", MycultureInfo);
            AdvancedTab.Content = MyresourceManager.GetString("Advanced", MycultureInfo);
            ExpandTab.Content = MyresourceManager.GetString("EXPANDED", MycultureInfo);
            ChangeHostList.ManagePcBtn.Content = MyresourceManager.GetString("ManageComputers2", MycultureInfo);
            CpuTempPopup.ChangeLanguage();
            GpuTempPopup.ChangeLanguage();
        }
        public void InitialSettings()
        {
            SettingWindows.OverlaySetting.Load();
        }

        /// <summary>
        /// Picks the banner base color and updates the shared color brushes. In light mode, a color
        /// other than the default green (210,222,42) is returned and the DefaultWhite brushes
        /// become white; the default green returns _defaultBackColor with those brushes in that
        /// gray. Dark mode always returns _defaultBackColor and sets the brushes to white,
        /// (57,57,57) and (102,102,102). DefaultGreen2 is white for any non-default color and the
        /// green otherwise. Example: dark mode with (255,0,0) returns the gray and sets
        /// DefaultGreen2 to white.
        /// </summary>
        public ColorRGB GetInterfaceColor(ColorRGB currentColor)
        {
            ColorRGB BackColorCam = _defaultBackColor;
            ColorRGB defaultCamGreen = new ColorRGB()
            {
                R = 210,
                G = 222,
                B = 42,
            };

            if (!SetMultipleServer.CamPageRoot.CAMSetting.IsDarkMode)
            {
                if (defaultCamGreen.R != currentColor.R || defaultCamGreen.G != currentColor.G || defaultCamGreen.B != currentColor.B)
                {
                    BackColorCam = currentColor;
                    Application.Current.Resources["DefaultWhite"] = new SolidColorBrush(System.Windows.Media.Colors.White);
                    Application.Current.Resources["DefaultWhite2"] = new SolidColorBrush(System.Windows.Media.Colors.White);
                    Application.Current.Resources["DefaultWhite3"] = new SolidColorBrush(System.Windows.Media.Colors.White);
                }
                else
                {
                    Application.Current.Resources["DefaultWhite"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(_defaultBackColor.R, _defaultBackColor.G, _defaultBackColor.B));
                    Application.Current.Resources["DefaultWhite2"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(_defaultBackColor.R, _defaultBackColor.G, _defaultBackColor.B));
                    Application.Current.Resources["DefaultWhite3"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(_defaultBackColor.R, _defaultBackColor.G, _defaultBackColor.B));
                }
            }
            else
            {
                //update resource
                Application.Current.Resources["DefaultWhite"] = new SolidColorBrush(System.Windows.Media.Colors.White);
                Application.Current.Resources["DefaultWhite2"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(57, 57, 57));
                Application.Current.Resources["DefaultWhite3"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 102, 102));
            }

            if (defaultCamGreen.R != currentColor.R || defaultCamGreen.G != currentColor.G || defaultCamGreen.B != currentColor.B)
            {
                //Modify line color
                Application.Current.Resources["DefaultGreen2"] = new SolidColorBrush(System.Windows.Media.Colors.White);
            }
            else
            {
                Application.Current.Resources["DefaultGreen2"] = new SolidColorBrush(System.Windows.Media.Color.FromRgb(210, 222, 42));
            }
            return BackColorCam;
        }
        /// <summary>
        /// With Alt held, Windows reports F4 through SystemKey rather than Key, so that field is
        /// checked. The flag only marks the next close as Alt+F4 for MainWin_Closing. Tab switches
        /// the main section without marking the key handled.
        /// </summary>
        private void MainWin_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.F4)
                ALT_F4 = true;

            if (e.Key == Key.Tab)
                MainSectionSwitch.TabSwitch();
        }

        /// <summary>
        /// Setting Topmost brings the popout to the front. It is opened 90 and 50 pixels from this
        /// window's top-left corner, but only if not already open. After about 10 ms on a worker
        /// thread, Topmost is cleared on the UI thread so the popout does not stay above other
        /// windows.
        /// </summary>
        private void ExpandLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ExpandPopoutWindow.Topmost = true;
            if (!ExpandPopoutWindow._isThisOpen)
            {
                ExpandPopoutWindow._isThisOpen = true;
                ExpandPopoutWindow.Left = Left + 90;
                ExpandPopoutWindow.Top = Top + 50;
                ExpandPopoutWindow.Show();
            }
            Task.Run(async () => {
                await Task.Run(async () => {
                    await Task.Delay(10);
                });
                this.Dispatcher.BeginInvoke((Action)(() => {
                    ExpandPopoutWindow.Topmost = false;
                }));

            });
        }
        // deal with window bug
        private void MainWin_StateChanged(object sender, EventArgs e)
        {
            // Maximizing is not allowed. The state goes back to Normal, the position saved by
            // DragArea_MouseLeftButtonDown is restored when both values exist, and the full-screen
            // view is shown instead. Normal and Minimized only call RecordTimeAction for the
            // previous action; minimizing also starts a new timing period.
            if (WindowState == WindowState.Maximized)
            { 
                WindowState = WindowState.Normal;
                if (SetMultipleServer.CamPageRoot.WindowsSetting.Top != null && SetMultipleServer.CamPageRoot.WindowsSetting.Top != "" &&
                    SetMultipleServer.CamPageRoot.WindowsSetting.Left != null && SetMultipleServer.CamPageRoot.WindowsSetting.Left != "")
                {
                    Top = double.Parse(SetMultipleServer.CamPageRoot.WindowsSetting.Top);
                    Left = double.Parse(SetMultipleServer.CamPageRoot.WindowsSetting.Left);
                }
                else
                    WindowStartupLocation = WindowStartupLocation.CenterScreen;
                
                MainWinToolbar.ShowFullScreenCAM();
            }
            else if (WindowState == WindowState.Normal)
            {
                _CamTracker.RecordTimeAction(_CamTracker.preActionIndex, true);
            }
            else if (WindowState == WindowState.Minimized)
            {
                _CamTracker.RecordTimeAction(_CamTracker.preActionIndex, true);
                _CamTracker.InitialStartTime();
            }
        }

        /// <summary>
        /// When the window becomes active with a single border style, it is reset to borderless at
        /// idle priority, after pending layout and input work.
        /// </summary>
        private void MainWin_Activated(object sender, EventArgs e)
        {
            if (WindowStyle == WindowStyle.SingleBorderWindow)
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => WindowStyle = WindowStyle.None));
        }

        /// <summary>
        /// Opens a new centered about window only when one exists and is hidden; a visible one is
        /// left alone.
        /// </summary>
        private void CamIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SetGraph2.MainWindow.AboutCAMWindows != null && !SetGraph2.MainWindow.AboutCAMWindows.IsVisible)
            {
                SetGraph2.MainWindow.AboutCAMWindows = new AboutCAM();
                SetGraph2.MainWindow.AboutCAMWindows.ChangeLanguage();
                SetGraph2.MainWindow.AboutCAMWindows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                SetGraph2.MainWindow.AboutCAMWindows.Show();
            }
        }


        /// <summary>
        /// Builds an image brush from the stream under GetCloudData.Lock. OnLoad caching reads the
        /// whole stream at EndInit, which sits in finally so initialization always ends, and Freeze
        /// then makes the image usable from other threads. A non-banner image goes to the spec,
        /// configure spec and full-screen backgrounds. A banner image goes to the main banner and
        /// sets IsPictureBanner, which makes UpdateBanner leave the banner alone. Errors are only
        /// posted.
        /// </summary>
        public void SetPictureBackground(MemoryStream cloudPicStream,bool isBanner)
        {
            lock (V2_Class.GetCloudData.Lock)
            {
                try
                {
                    BitmapImage i = new BitmapImage();
                    i.BeginInit();
                    try
                    {
                        i.CacheOption = BitmapCacheOption.OnLoad;
                        i.StreamSource = cloudPicStream;
                        ImageBrush newWallpaper = new ImageBrush(i);
                        newWallpaper.Stretch = Stretch.UniformToFill;
                        newWallpaper.AlignmentX = AlignmentX.Left;
                        newWallpaper.AlignmentY = AlignmentY.Top;
                        if (!isBanner)
                        {
                            SetGraph2.MainWindow.SpecAllView.PictureBackground.Background = newWallpaper;
                            SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.PictureBackground.Background = newWallpaper;
                            SetGraph2.MainWindow.FullScreenWindowView.PictureBackground.Background = newWallpaper;
                        }
                        else
                        {
                            SetGraph2.MainWindow.MainWinBanner.Background = newWallpaper;
                            SettingsGeneral.PreBackground = newWallpaper;
                            SettingsGeneral.IsPictureBanner = true;
                        }
                    }
                    finally
                    {
                        i.EndInit();
                        i.Freeze();
                    }
                }
                catch (Exception exception)
                {
                    GlobalMessageQueue.PostExceptionMessage("set pc image fail", exception);
                }
            }
        }

        /// <summary>
        /// Tracking runs only for a logged-in account after a start time exists. Showing the window
        /// records the previous action; hiding it records that action and starts a new timing
        /// period.
        /// </summary>
        private void MainWin_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (CAMV2.V2_Class.SetMultipleServer.IsAnyAccountLogin && _CamTracker.ActionStartTime != DateTime.MinValue)
            {
                if (this.Visibility == System.Windows.Visibility.Visible)
                {
                    _CamTracker.RecordTimeAction(_CamTracker.preActionIndex, true);
                }
                else
                {
                    _CamTracker.RecordTimeAction(_CamTracker.preActionIndex, false);
                    _CamTracker.InitialStartTime();
                }
            }
        }
    }
}
