/*
 * Drives the startup login window: it replays a remembered login or offline choice, runs the
 * account/password and social sign-in flows against a server connection, and animates a loading
 * bar until startup work is reported done. A login started on the UI thread moves to a worker task
 * that polls for the connection and the shared login result, then marshals back through the
 * Dispatcher to show failure or accept success. Success and offline choices are persisted to the
 * settings XML. The static IsLoadingFinished flag decides whether a finished login closes the
 * window or reveals the loading panel. Other windows reach this one through the main window to
 * refresh language, pictures and host data.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.Hardware.Detect;
using Microsoft.AspNet.SignalR.Client;
using CAMV2.Data.HardwareStructure;
using static CAMV2.Hardware.Detect.LoginAccountAPI;
using CAMV2.V2_Class;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Windows.Controls;
using CAMV2.Core.XMLRecord;
using static CAMV2.Core.XMLRecord.FPSRecordProcessor;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Management;
using Microsoft.Win32;
using System.Collections.Specialized;
using static CAMV2.V2_Class.SetMultipleServer;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LoginWindow.xaml 的互動邏輯
    /// </summary>
    public partial class LoginWindow : Window, IComputerDataHandler, IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// Set when the loading bar reaches 100 or LoadingBarDone runs; after that a successful or
        /// offline login closes the window instead of showing the loading panel.
        /// </summary>
        public static bool IsLoadingFinished = false;
        public static bool IsFlowDone = false;
        /// <summary>
        /// Filled by IConnectionReadyNotifyHandler.Ready; the login loops poll this until it is
        /// non-null or they time out.
        /// </summary>
        public ServerConnection Connection;
        CAM.AllWindowProcess _process = new CAM.AllWindowProcess();
        private string _camPageXMLPath = "V2CamPageSaving.xml";
        public bool IsOffLine = false;
        /// <summary>
        /// Copied from the remembered-preference setting in FirstLoad; when true the saved
        /// credentials are replayed without user input.
        /// </summary>
        bool _isAutoLogin = false;
        /// <summary>
        /// Serializes the loading-bar worker tasks so two list additions cannot advance the bar at
        /// the same time.
        /// </summary>
        object _lock = new object();
        /// <summary>
        /// Static so a second window instance does not start another download while the first is
        /// still running.
        /// </summary>
        public static Task DownloadFpsRecordTask = null;
        bool _isFirstLoad = true;
        /// <summary>
        /// Starts at -1 so it can never equal a real minute (0 to 59), which makes the first
        /// DetectPCList check always sync.
        /// </summary>
        int _minSyncPCList = -1;
        /// <summary>
        /// Set once per instance so LoadingBarDone starts the PC-list sync a single time.
        /// </summary>
        Task _detectPCTask = null;
        /// <summary>
        /// Stored after the server login call so DetectPCList can repeat the login with the same
        /// account type.
        /// </summary>
        string _accountType = string.Empty;
        /// <summary>
        /// Last value written to the bar; each new animation loop resumes from here rather than
        /// from zero.
        /// </summary>
        int _loadingValue = 0;

        public LoginWindow(bool isFirstload)
        {
            InitializeComponent();
            // Only the first window instance replays remembered login and restores window size in
            // Window_Loaded.
            _isFirstLoad = isFirstload;          
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs before anything else so an autostart launch comes up minimized before
                // panels are shown.
                AutoStartMinimize();
                ChangeLanguage();
                // Later instances skip the replay and show whatever panels the XAML defines.
                if (_isFirstLoad)
                    FirstLoad();
                // The social login buttons are hidden when the saved language is Simplified
                // Chinese.
                if (CamPageRoot.CAMSetting != null && CamPageRoot.CAMSetting.Language == "简体中文")
                {
                    SocialLoginPanel.Visibility = Visibility.Hidden;
                }

                // Removing first keeps a repeated Loaded event from attaching the handler twice
                // and doubling the bar animation.
                GlobalMessageQueue.LoadingProcessList.CollectionChanged -= OnCollectionChanged;
                GlobalMessageQueue.LoadingProcessList.CollectionChanged += OnCollectionChanged;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions advance the bar; each new entry raises the target by 5.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                Action updateLoading = () =>
                {
                    lock (_lock)
                    {
                        try
                        {
                            
                            // The target is five times the list size, so 20 entries reach 100.
                            // Example: with _loadingValue at 40 and 10 entries, the loop paints 40
                            // to 50, sleeping 80 ms per step, about 0.9 s.
                            for (int i = _loadingValue; i <= GlobalMessageQueue.LoadingProcessList.Count * 5; i++)
                            {
                                if (Application.Current != null)
                                {
                                    // The loop runs on a pool thread, so every control write goes
                                    // through the Dispatcher; Invoke blocks so _loadingValue is
                                    // current before the 100 check.
                                    Application.Current.Dispatcher.Invoke(() => LoadingValue.Content = i.ToString());
                                    Application.Current.Dispatcher.Invoke(() => {
                                        LoadingBar.Value = i;
                                        // Read back from the bar rather than from i, so the stored
                                        // value is whatever the bar accepted.
                                        _loadingValue = (int)LoadingBar.Value;
                                    });
                                    Thread.Sleep(80);
                                    // At 100 the window closes asynchronously; the flag is set
                                    // first so a login finishing afterwards knows loading is
                                    // complete.
                                    if (_loadingValue >= 100)
                                    {
                                        this.Dispatcher.BeginInvoke(new Action(() => {
                                            IsLoadingFinished = true;
                                            Close();
                                        }),null);
                                    }
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
                        }
                    }
                };
                // Runs off the UI thread so the 80 ms sleeps do not freeze the window.
                Task.Run(updateLoading);
            }
        }

        private void AutoStartMinimize()
        {
            try
            {
                string appdataPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                // The marker file in the user profile flags an autostart launch; deleting it means
                // only that one launch starts minimized.
                if (File.Exists(appdataPath + "\\CAM_autostart-detection.xml"))
                {
                    WindowState = WindowState.Minimized;
                    File.Delete(appdataPath + "\\CAM_autostart-detection.xml");
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }
        }

        private void FirstLoad()
        {
            try
            {
                // A missing settings root is replaced with a fresh default object so the reads
                // below do not fail.
                if (CamPageRoot == null)
                    CamPageRoot = new CamPageRootTabItem();
                _isAutoLogin = CamPageRoot.LoginWindowRoot.IsRememberPreference;
                IsOffLine = CamPageRoot.LoginWindowRoot.IsOffLine;
                // With neither remembered login nor saved offline choice, the user must type
                // credentials, so the login panel is shown.
                if (!_isAutoLogin && !IsOffLine)
                {
                    LoginPanel.Visibility = Visibility.Visible;
                    LoadingPanel.Visibility = Visibility.Hidden;
                }
                else
                {
                    if (IsOffLine)
                    {
                        LoadingPanel.Visibility = Visibility.Visible;
                        // Offline replay marks the session as guest and goes straight to loading
                        // without contacting the server.
                        type = "guest";
                        GlobalMessageQueue.PostMessage("------7.Check offline process", Hardware.Detect.MessageType.RemarkMessage, 0);
                    }
                    else
                    {
                        RememberIsCheck.IsChecked = true;
                        // The placeholder overlays are hidden because the boxes will be filled
                        // from saved values.
                        AccountBG.Visibility = Visibility.Collapsed;
                        PasswordBG.Visibility = Visibility.Collapsed;
                        // The saved external account decides the replay: "cam" decrypts the stored
                        // password and logs in directly, "facebook" and "google" reopen their
                        // sign-in windows, and any other value brings the placeholders back.
                        if (CamPageRoot.LoginWindowRoot.ExternalAccount == "cam")
                        {
                            AccountTextBox.Text = CamPageRoot.LoginWindowRoot.UserAccount;
                            PasswordTextBox.Password = RijndaelEncryption.Decrypt(CamPageRoot.LoginWindowRoot.UserPassword);
                            GarvanorLoginStart();
                        }
                        else if (CamPageRoot.LoginWindowRoot.ExternalAccount == "facebook")
                            FacebookBtn_MouseLeftButtonDown(null, null);
                        else if (CamPageRoot.LoginWindowRoot.ExternalAccount == "google")
                            GoogleBtn_MouseLeftButtonDown(null, null);
                        else
                        {
                            AccountBG.Visibility = Visibility.Visible;
                            PasswordBG.Visibility = Visibility.Visible;
                        }                                                       
                    }                    
                }

                // A zero height or width is treated as unset, so only nonzero saved sizes are
                // applied to the main window.
                if (CamPageRoot != null && CamPageRoot.WindowsSetting != null)
                {
                    if (CamPageRoot.WindowsSetting.Height != 0)
                        SetGraph2.MainWindow.Height = CamPageRoot.WindowsSetting.Height;
                    if (CamPageRoot.WindowsSetting.Width != 0)
                        SetGraph2.MainWindow.Width = CamPageRoot.WindowsSetting.Width;
                }
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }
        }

        /// <summary>
        /// Called once from LoadingBarDone. It waits 20 s after fetching mobile info, then repeats
        /// the server login with the stored account type, but only when an account is logged in and
        /// the current minute differs from the last sync.
        /// </summary>
        public async void DetectPCList()
        {
            MobileInfoList = AzureCloud.GetMobileInfo();
            await Task.Delay(20000);
            try
            {                    
                if (IsAnyAccountLogin)
                {
                    if (DateTime.Now.Minute != _minSyncPCList)
                    {
                        _minSyncPCList = DateTime.Now.Minute;
                        SetGraph2.MainWindow.SetMultipleServer.LoginAccount(Connection, _accountType);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }
        }
        
        /// <summary>
        /// Entry point for the account/password login from the button, Enter key and remembered
        /// replay. Empty fields fail at once; otherwise the UI shows the spinner and a worker waits
        /// for the connection before handing over to LoginAtStartingPage.
        /// </summary>
        public void GarvanorLoginStart()
        {
            try
            {
                // Once loading is finished the loading panel is not brought back, since a later
                // login closes the window instead.
                if(!IsLoadingFinished)
                    LoadingPanel.Visibility = Visibility.Visible;
                if (AccountTextBox.Text == "" || PasswordTextBox.Password == "")
                {
                    FailLogin();
                    return;
                }
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }
            
            int counter = 0;
            HideFailLogin();
            ShowLoginingUI();

            Task.Run(() =>
            {
                try
                {
                    // Polls every 500 ms for at most 61 rounds, about 30 s, or until a login
                    // result is already flagged.
                    while (Connection == null)
                    {
                        if (LoginHasResult || counter > 60)
                            break;
                        Thread.Sleep(500);
                        counter++;
                    }
                    // Called even when the connection is still null; LoginAtStartingPage does its
                    // own wait and shows the failure itself.
                    LoginAtStartingPage("cam");
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
                }
            });
        }

        /// <summary>
        /// The Dispatcher hop lets worker threads call this; the social loading animation is
        /// removed before the message box blocks.
        /// </summary>
        public async void ShowLoginFailMessage(string errorText)
        {
            await Dispatcher.BeginInvoke(new Action(() => {
                CloseLoadingBar();
                System.Windows.MessageBox.Show(errorText);
            }), null);
        }

        /// <summary>
        /// Works on the login window held by the main window, not necessarily this instance. A
        /// non-empty Facebook loading area means the Facebook flow was active, otherwise the Google
        /// area is cleared.
        /// </summary>
        public void CloseLoadingBar()
        {
            SetGraph2.MainWindow.LoginWindow.DisableGrid.Visibility = Visibility.Hidden;
            if(SetGraph2.MainWindow.LoginWindow.FacebookLoading.Children.Count > 0)
            {
                SetGraph2.MainWindow.LoginWindow.FacebookLoading.Children.Clear();
                SetGraph2.MainWindow.LoginWindow.FacebookAuthenticating.Visibility = Visibility.Hidden;
            }
            else
            {
                SetGraph2.MainWindow.LoginWindow.GoogleLoading.Children.Clear();
                SetGraph2.MainWindow.LoginWindow.GoogleAuthenticating.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Shared by the account and social flows. For "cam" it first copies the typed account and
        /// encrypted password into the settings on the UI thread, then waits up to about 30 s for a
        /// connection, sends the login and waits up to about 40 s for the shared result before
        /// LoginIntoCAM decides success or failure.
        /// </summary>
        public async Task LoginAtStartingPage(string accountType)
        {
            try
            {
                string AccountText = string.Empty;
                bool isGetAccount = false;
                int counter = 0;
                if (accountType == "cam")
                {

                    // Text boxes may only be read on the UI thread, and the credentials are stored
                    // here so a later save of the settings includes them.
                    await Dispatcher.BeginInvoke(new Action(() => {
                        AccountText = AccountTextBox.Text;

                        CamPageRoot.LoginWindowRoot.IsAccountFirstRun = true;

                        CamPageRoot.LoginWindowRoot.UserAccount = AccountTextBox.Text;
                        // Only the encrypted form is stored; FirstLoad decrypts it on the next
                        // start.
                        CamPageRoot.LoginWindowRoot.UserPassword = RijndaelEncryption.Encrypt(PasswordTextBox.Password);
                        CamPageRoot.LoginWindowRoot.ExternalAccount = "cam";

                        isGetAccount = true;
                    }), null);                    
                }
                else
                    isGetAccount = true;

                while (!isGetAccount || counter > 60)
                {
                    Thread.Sleep(100);
                    counter++;
                }

                counter = 0;
                // Polls every 100 ms for at most 301 rounds, about 30 s.
                while (true)
                {
                    if (Connection == null && counter <= 300)
                    {
                        Thread.Sleep(100);
                        counter++;
                    }
                    else
                        break;
                }
                // Without a connection the account flow restores the login panel with the failure
                // text, while social flows only drop their loading animation.
                if (Connection == null)
                {
                    await Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (accountType == "cam")
                        {
                            FailLogin();
                            HideLoginingUI();
                            LoginPanel.Visibility = Visibility.Visible;
                            LoadingPanel.Visibility = Visibility.Hidden;
                        }
                        else
                            CloseLoadingBar();
                    }), null);
                    return;
                }
                counter = 0;
                SetGraph2.MainWindow.SetMultipleServer.LoginAccount(Connection, accountType);
                // Recorded only after a connection exists, so DetectPCList never repeats a login
                // that was not sent.
                _accountType = accountType;
                while (true)
                {
                    // Waits up to 81 rounds of 500 ms; the shared flag is cleared on exit so the
                    // next attempt waits for a fresh result rather than this one.
                    if (LoginHasResult || counter > 80)
                    {
                        LoginHasResult = false;
                        break;
                    }
                    Thread.Sleep(500);
                    counter++;
                }
                LoginIntoCAM(accountType);
                SettingsGeneral.EnsureServiceLoginSetting();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }
        }

        /// <summary>
        /// Reads the shared authentication-fail flag set during the wait. On failure only the
        /// account flow restores its panel here; on success AuthenticateSuccess runs on the UI
        /// thread.
        /// </summary>
        public async void LoginIntoCAM(string accountType)
        {
            try
            {
                if (IsAuthenticateFail)
                {
                    await Dispatcher.BeginInvoke(new Action(() =>
                    {                  
                        if(accountType == "cam")
                        {
                            FailLogin();
                            HideLoginingUI();
                            LoginPanel.Visibility = Visibility.Visible;
                            LoadingPanel.Visibility = Visibility.Hidden;
                        }
                    }), null);
                }
                else
                {
                    GlobalMessageQueue.PostMessage("------8.Check online process", Hardware.Detect.MessageType.RemarkMessage, 0);
                    await Dispatcher.BeginInvoke(new Action(() => AuthenticateSuccess()), null);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }            
        }

        /// <summary>
        /// Finishes startup once login or offline mode is settled: pulls server settings when
        /// flagged as new, refreshes language and theme on the main window parts, starts background
        /// downloads and user tracking, then shows the saved window size.
        /// </summary>
        public async void LoadingBarDone()
        {
            try
            {
                SetGraph2.MainWindow.TutorialPage.StartTutorial();
                IsAnyAccountLogin = IfAnyAccountLogin;
                if (IsNewCAMSetting)
                {
                    // The server copy is applied only when its settings part is non-null, then
                    // saved so the local XML matches.
                    CamPageRootTabItem camPageRoot = await Connection.Invoke<CamPageRootTabItem>("DownloadCAMSetting");
                    if (camPageRoot.CAMSetting != null)
                    {
                        CamPageRoot.CAMSetting = camPageRoot.CAMSetting;
                        _process.SaveXMLRecord<CamPageRootTabItem>(CamPageRoot, _camPageXMLPath);                        
                    }             
                }

                // The host name is written only when nothing is shown yet, so an existing choice
                // is kept.
                if (SetGraph2.MainWindow.ShowCurrentHost.Content == null)
                    SetGraph2.MainWindow.ShowCurrentHost.Content = HostName;
                SetGraph2.MainWindow.SettingWindows.SettingsGeneral.InitialLanguage();
                SetGraph2.MainWindow.TutorialPage.ChangeLanguage();
                SetGraph2.MainWindow.MainWinToolbar.ChangeLanguage();
                SetGraph2.MainWindow.MinCAMScreen.MinCAMToolbar.ChangeLanguage();
                SetGraph2.MainWindow.FullScreenWindowView.FullScreenCAMToolbar.ChangeLanguage();
                SetGraph2.MainWindow.MainWinToolbar.DarkMode();
                RefreshPictureAndPCPData();
                // A new download starts only when none was started or the last one ran to
                // completion, so a running download is never doubled.
                if (DownloadFpsRecordTask == null || DownloadFpsRecordTask.Status == TaskStatus.RanToCompletion)
                    DownloadFpsRecordTask = Task.Run(() => DownloadInitFpsRecord());

                if (_detectPCTask == null && IsAnyAccountLogin)
                {
                    _detectPCTask = new Task(() => DetectPCList());
                    _detectPCTask.Start();
                }

                // start user track
                if (!IsAnyAccountLogin)
                    UserTrackerHelper.StartOfflineTrack();
                else
                    UserTrackerHelper.StartOnlineTrack(Account);

                // An autostart launch that should stay hidden skips showing any window size.
                if (!SetGraph2.MainWindow.IsAutoStartHide)
                {
                    MainWindow.WhichCAMSize = CamPageRoot.WhichCAMSize;
                    if (MainWindow.WhichCAMSize == SizeOfCAM.Normal)
                        SetGraph2.MainWindow.MainWinToolbar.ShowNormalSizeCAM();
                    else if (MainWindow.WhichCAMSize == SizeOfCAM.Mini)
                        SetGraph2.MainWindow.MainWinToolbar.ShowMinSizeCAM();
                    else if (MainWindow.WhichCAMSize == SizeOfCAM.Full)
                        SetGraph2.MainWindow.MainWinToolbar.ShowFullScreenCAM();
                }
                // Can close login window
                IsLoadingFinished = true;
                // Stopped here so it measures the time up to the end of startup loading.
                SetGraph2.MainWindow.StopWatch.Stop();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }
        }

        private async void DownloadInitFpsRecord()
        {
            try
            {
                // Downloads only when no local FPS record exists and an account is logged in.
                if(IsNoFpsRecord && LoginAccountAPI.IfAnyAccountLogin)
                {
                    bool IsSuccess = true;
                    int counter = 0;
                    while (true)
                    {
                        IsSuccess = true;
                        // The flag is reset before each try because the call reports failure
                        // through it by reference.
                        AzureCloud.DownloadFpsRecord(ref IsSuccess);
                        if (IsSuccess)
                            break;
                        else
                            Thread.Sleep(CommonMethod.RetryTime(ref counter));
                    }                    
                    // The records are loaded only after a successful download, then the history
                    // table is refreshed on the UI thread.
                    InitialLoadAllFPSRecord();                   
                    await Dispatcher.BeginInvoke(new Action(() => SetGraph2.MainWindow.FpsPage.FpsHistoryTablePart.GameItemProcess(1)), null);                    
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }
        }
        
        public void ShowLoginingUI()
        {
            // Cleared first so repeated login attempts do not stack spinners.
            SpinningGrid.Children.Clear();
            SpinningGrid.Children.Add(new LoginingUISmall2
            {
                Height = 25,
                Width = 25,
                Margin = new Thickness(0)
            });
            Authenticating.Visibility = Visibility.Visible;
            // The black panel covers the form so it cannot be used while authenticating.
            BlackPanel.Visibility = Visibility.Visible;
        }

        public void HideLoginingUI()
        {
            SpinningGrid.Children.Clear();
            Authenticating.Visibility = Visibility.Hidden;
            BlackPanel.Visibility = Visibility.Hidden;
        }

        private void FailLogin()
        {
            // The enter button is shown again so the user can retry.
            LoginEnter.Visibility = Visibility.Visible;
            Authenticating.Visibility = Visibility.Hidden;
            // A null login result means no server answer came back, so the connection error is
            // shown instead of the bad-credentials text.
            if (LoginResult == null)
                ConnectFailText.Visibility = Visibility.Visible;
            else
                LoginFailText.Visibility = Visibility.Visible;
            AccountTextBox.BorderBrush = new SolidColorBrush(Colors.Red);
            PasswordTextBox.BorderBrush = new SolidColorBrush(Colors.Red);
        }

        private void HideFailLogin()
        {
            LoginFailText.Visibility = Visibility.Hidden;
            // The login text is hidden but keeps its layout space, while the connection text is
            // collapsed and frees it.
            ConnectFailText.Visibility = Visibility.Collapsed;
            AccountTextBox.BorderBrush = new SolidColorBrush(Colors.Transparent);
            PasswordTextBox.BorderBrush = new SolidColorBrush(Colors.Transparent);
        }

        private void LoginEnter_MouseLeftButtonDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            GarvanorLoginStart();
        }

        private void LoginPanel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                GarvanorLoginStart();
            }
        }

        private void OffLineEnter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The first click opens the confirmation panel; clicking while it is open commits
                // offline mode.
                if (OffLineCheckBlack.Visibility != Visibility.Visible)
                {
                    OffLineCheckBlack.Visibility = Visibility.Visible;
                    OffLineCheckPanel.Visibility = Visibility.Visible;
                }
                else
                {
                    OffLineCheckBlack.Visibility = Visibility.Hidden;
                    OffLineCheckPanel.Visibility = Visibility.Hidden;
                    // The "don't ask again" box becomes the saved offline flag, so FirstLoad goes
                    // straight to offline on the next start.
                    CamPageRoot.LoginWindowRoot.IsOffLine = (bool)OffLineSkip.IsChecked;
                    IsOffLine = true;
                    type = "guest";
                    GlobalMessageQueue.PostMessage("------9.Check offline process", Hardware.Detect.MessageType.RemarkMessage, 0);
                    // Cleared so later steps treat the session as having no logged-in account,
                    // then the settings are saved.
                    LoginAccountAPI.IfAnyAccountLogin = false;
                    _process.SaveXMLRecord<CamPageRootTabItem>(CamPageRoot, _camPageXMLPath);
                    // Same rule as a successful login: close if loading already ended, otherwise
                    // show the loading panel.
                    if (IsLoadingFinished)
                    {
                        Close();
                    }
                    else
                    {
                        LoadingPanel.Visibility = Visibility.Visible;                       
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }
        }

        /// <summary>
        /// Clicking the dark backdrop cancels the offline confirmation without saving anything.
        /// </summary>
        private void OffLineCheckBlack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OffLineCheckBlack.Visibility = Visibility.Hidden;
            OffLineCheckPanel.Visibility = Visibility.Hidden;
        }

        public void CreateAccountLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var psi = new ProcessStartInfo("explorer.exe", " https://account.example/users/signup");
            Process.Start(psi);
        }

        public void ForgotPasswordLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var psi = new ProcessStartInfo("explorer.exe", "https://account.example/users/forgot-password");
            Process.Start(psi);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        public void ChangeLanguage()
        {                      
            // Switches the application language first, then reads each label from the main
            // window's resource manager with its culture.
            SetGraph2.MainWindow.SettingWindows.SettingsGeneral.SwitchLanguage(CamPageRoot.CAMSetting.Language);
            AuthenticatingText.Text = MainWindow.MyresourceManager.GetString("AUTHENTICATING", MainWindow.MycultureInfo);
            AccountBG.Text = MainWindow.MyresourceManager.GetString("YourEmailAddress", MainWindow.MycultureInfo);
            PasswordBG.Text = MainWindow.MyresourceManager.GetString("Password", MainWindow.MycultureInfo);
            SocialMediaText.Content = MainWindow.MyresourceManager.GetString("SocialMedia", MainWindow.MycultureInfo);
            OfflineDescribeTB.Text = MainWindow.MyresourceManager.GetString("OfflineDescribe", MainWindow.MycultureInfo);
            BeforeContinueTB.Text = MainWindow.MyresourceManager.GetString("BeforeContinue", MainWindow.MycultureInfo);
            CreateAccountLink2.Content = MainWindow.MyresourceManager.GetString("CreateAccount1", MainWindow.MycultureInfo);
            OffLineEnter2.Text = MainWindow.MyresourceManager.GetString("ContinueOffline", MainWindow.MycultureInfo);
            OffLineSkip.Content = MainWindow.MyresourceManager.GetString("DontAgain", MainWindow.MycultureInfo);
            LoginFailText.Text = MainWindow.MyresourceManager.GetString("InvalidEmailAddressOrPasswordPleaseTryAgain", MainWindow.MycultureInfo);
            RememberIsCheck.Content = " " + MainWindow.MyresourceManager.GetString("RememberMyLoginInformation", MainWindow.MycultureInfo);
            LoginText.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            SingUptext.Content = MainWindow.MyresourceManager.GetString("SignUp2", MainWindow.MycultureInfo);                     
            OffLineEnter.Text = MainWindow.MyresourceManager.GetString("OfflineMode", MainWindow.MycultureInfo);
            ForgotPasswordLink.Text = MainWindow.MyresourceManager.GetString("ForgotPassword", MainWindow.MycultureInfo) + "?";
            LoadingCamText.Text = MainWindow.MyresourceManager.GetString("Loading", MainWindow.MycultureInfo) + " CAM ...";
            AuthenticatingTextFB.Text = MainWindow.MyresourceManager.GetString("AUTHENTICATING", MainWindow.MycultureInfo);
            AuthenticatingTextGoogle.Text = MainWindow.MyresourceManager.GetString("AUTHENTICATING", MainWindow.MycultureInfo);
        }

        void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
        }

        /// <summary>
        /// Besides this window, the main toolbar gets the same connection for later re-login.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            Connection = connection;
            MainToolbar._reLoginConnection = connection;
        }

        public void IfLinkThisPc()
        {
            // The host string is trimmed by 7 characters at the start and 14 at the end; a
            // 30-character host leaves Substring(7, 9). Only a "localhost" result triggers the
            // server call.
            string hostnameMessage = Connection.Host.ToString();
            hostnameMessage = hostnameMessage.Substring(7, hostnameMessage.Length - 21);
            if (hostnameMessage == "localhost")
                Connection.Invoke("UpdateThisPcDataIfLinkThisPc");
        }

        public void ChangeHostNickname(string hostName, string hostNickname)
        {
            try
            {
                string hostnameMessage = Connection.Host.ToString();
                // Same trimming as IfLinkThisPc; nicknames are sent only when the trimmed host is
                // "localhost".
                hostnameMessage = hostnameMessage.Substring(7, hostnameMessage.Length - 21);
                if (hostnameMessage == "localhost")
                    Connection.Invoke("UpdateHostNickname", hostName, hostNickname);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
            }
        }

        public async void RefreshPictureAndPCPData()
        {
            // Pictures are tied to an account, so nothing happens offline.
            if (IsAnyAccountLogin)
            {
                await Dispatcher.BeginInvoke(new Action(() => {
                    try
                    {
                        // A default background is shown on both views first, so the view never
                        // shows a stale picture while the real one loads.
                        string defaultPicturePath = AppDomain.CurrentDomain.BaseDirectory + "Icon\\Pc_Default_Background.png";
                        BitmapImage defaultPicture = new BitmapImage(new Uri(defaultPicturePath));
                        SetGraph2.MainWindow.SpecAllView.PictureBackground.Background = new ImageBrush(defaultPicture);
                        SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.PictureBackground.Background = new ImageBrush(defaultPicture);
                        defaultPicture.Freeze();
                        // The local cached image is loaded right away; the download runs on a
                        // worker and reloads the local image on the UI thread once it finishes.
                        GetCloudData.ResetPictureDate();
                        GetCloudData.LoadLocalImage(CamPageRoot.LoginWindowRoot.UserAccount, ConnectToHostName);
                        Task.Run(() =>
                        {
                            GetCloudData.DownLoadPicture(CamPageRoot.LoginWindowRoot.UserAccount, ConnectToHostName);
                            Dispatcher.BeginInvoke(new Action(() => {
                                GetCloudData.LoadLocalImage(CamPageRoot.LoginWindowRoot.UserAccount, ConnectToHostName);
                                SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.PreBackground = SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.PictureBackground.Background;
                            }), null);
                        });
                        // Set now so the configure section holds the current background even
                        // before the download finishes; it is set again after the reload.
                        SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.PreBackground = SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.PictureBackground.Background;
                        SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.NickNameTextBox.Text = ConnectToHostNickname;
                        SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.SetPcPartPicker();
                    }
                    catch (Exception ex)
                    {
                        GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
                    }
                }), null);
            }
        }

        /// <summary>
        /// Same as RefreshPictureAndPCPData without the default picture, and the download runs
        /// directly on the UI thread before the previous background is recorded.
        /// </summary>
        public async void RefreshPicture()
        {
            if (IsAnyAccountLogin)
            {
                await Dispatcher.BeginInvoke(new Action(() => {
                    try
                    {
                        GetCloudData.LoadLocalImage(CamPageRoot.LoginWindowRoot.UserAccount, ConnectToHostName);
                        GetCloudData.DownLoadPicture(CamPageRoot.LoginWindowRoot.UserAccount, ConnectToHostName);                        
                        SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.PreBackground = SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.PictureBackground.Background;                        
                        SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.NickNameTextBox.Text = ConnectToHostNickname;                       
                    }
                    catch (Exception ex)
                    {
                        GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.Exception, -1);
                    }
                }), null);
            }
        }

        public void TestOffLineEnter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Runs the same offline logic, but any exception escaping it goes to the client
                // error log instead of the message queue.
                OffLineEnter_MouseLeftButtonDown(sender, e);
            }
            catch (Exception ex)
            {
                ErrorXMLProcess.ExceptionForClient(ex);
            }
        }

        /// <summary>
        /// The BG controls are placeholder overlays; focusing one hides it and moves focus to the
        /// real box behind it.
        /// </summary>
        private void AccountBG_GotFocus(object sender, RoutedEventArgs e)
        {
            AccountBG.Visibility = Visibility.Collapsed;
            AccountTextBox.Focus();
        }

        private void PasswordBG_GotFocus(object sender, RoutedEventArgs e)
        {
            PasswordBG.Visibility = Visibility.Collapsed;
            PasswordTextBox.Focus();
        }

        private void PasswordTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The placeholder returns only when the box is left empty.
            if (PasswordTextBox.Password.Length <= 0)
                PasswordBG.Visibility = Visibility.Visible;
        }

        private void AccountTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (AccountTextBox.Text.Length <= 0)
                AccountBG.Visibility = Visibility.Visible;
        }

        private void AccountTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            AccountBG.Visibility = Visibility.Collapsed;
        }

        private void PasswordTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            PasswordBG.Visibility = Visibility.Collapsed;
        }

        private void QQBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The social windows are shown modeless and topmost; their outcome comes back through
            // LoginAtStartingPage and CloseLoadingBar, not through this handler.
            QQLoginWindow window = new QQLoginWindow();
            window.Topmost = true;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.Show();
        }     

        private void FacebookBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FacebookLoginWindow window = new FacebookLoginWindow();
            window.Topmost = true;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.Show();
        }

        private void GoogleBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GoogleLoginWindow window = new GoogleLoginWindow();
            window.Topmost = true;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.Show();
        }

        /// <summary>
        /// Runs on the UI thread after a good login. The remember box decides whether the next
        /// start replays this login, and ticking it also clears any saved offline choice before the
        /// settings are saved.
        /// </summary>
        private void AuthenticateSuccess()
        {
            if (RememberIsCheck.IsChecked == true)
            {
                CamPageRoot.LoginWindowRoot.IsRememberPreference = true;
                CamPageRoot.LoginWindowRoot.IsOffLine = false;
            }
            else
                CamPageRoot.LoginWindowRoot.IsRememberPreference = false;
            _process.SaveXMLRecord<CamPageRootTabItem>(CamPageRoot, _camPageXMLPath);
            // If loading already finished the window simply closes; otherwise the cover is removed
            // and the loading panel shows until the bar completes.
            if (IsLoadingFinished)
            {
                Close();
            }
            else
            {
                BlackPanel.Visibility = Visibility.Hidden;
                LoadingPanel.Visibility = Visibility.Visible;
            }
            HideLoginingUI();
        }
    }
}
