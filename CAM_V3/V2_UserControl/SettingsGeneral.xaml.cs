/*
 * Edits the general application settings held in SetMultipleServer.CamPageRoot.CAMSetting:
 * language, accent color, banner picture, boot options, temperature unit, fan hysteresis, HDD
 * detection and beta testing. The constructor copies the stored settings into the controls, and
 * each control handler calls IsChanged and then DisableButton, so Save and Cancel are enabled only
 * while the controls differ from the stored values. Language, accent color and reset take effect
 * across the application at once, but CAMSetting is only written by Save. Save then persists the
 * XML, uploads it through the static connection set by Ready, and updates registry and startup
 * files. Cancel rebuilds the controls and application brushes from CAMSetting and the static
 * PreBackground snapshot.
 */
using CAM;
using CAMV2.Core;
using CAMV2.V2_Class;
using CAMV2.Core.XMLRecord;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.Hardware.Detect;
using System.Diagnostics;
using CAMV2.Data.HardwareStructure;
using System.Reflection;
using static CAMV2.SetGraph2;
using System.Globalization;
using Color = System.Windows.Media.Color;
using CAMV2.Hardware;
using System.Drawing.Imaging;
using CAMV2.V2_UserControl;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// SettingsGeneral.xaml 的互動邏輯
    /// </summary>
    public partial class SettingsGeneral : UserControl, IComputerDataHandler, IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// Relative file name passed to SaveXMLRecord in Save, so it resolves against the process
        /// working directory.
        /// </summary>
        public const string CamPageXMLPath = "V2CamPageSaving.xml";
        public const string CamPageXMLPathDamaged = "V2CamPageSavingDamaged.xml";
        /// <summary>
        /// Helper whose SaveXMLRecord serializes the whole CamPageRoot in Save.
        /// </summary>
        CAM.AllWindowProcess _processXML = new CAM.AllWindowProcess();
        /// <summary>
        /// Static, so the connection from the most recent Ready call is shared by every instance;
        /// Save calls Invoke on it, so Ready has to run before the first Save.
        /// </summary>
        public static ServerConnection _connection;
        /// <summary>
        /// Labels created by BuildComboItem; their array index equals the ComboBox index and the
        /// LanguageIndex value, which lets Save read the language text back through SelectedIndex.
        /// </summary>
        private Label[] _comboBoxItem;
        /// <summary>
        /// ComboBox index of the last committed language: taken from the stored language in
        /// ComboItem and from the selection in Save. Cancel restores the selection to it.
        /// </summary>
        private int _languageCount = 0;
        /// <summary>
        /// Stays true until the constructor finishes, and DisableButton returns early while it is
        /// set, so loading values into the controls does not toggle the Save panel.
        /// </summary>
        private bool _firstLoad = true;
        /// <summary>
        /// Lets NotifyUpdate decide the hysteresis panel's visibility only once, on the first
        /// update that carries both CPU and GPU data.
        /// </summary>
        private bool _dataFirstLoad = true;
        /// <summary>
        /// Public flag read by SaveBannerImage; a banner image is written and uploaded only while
        /// it is true. RestDefaultPicture clears it.
        /// </summary>
        public bool IsPictureChange = false;
        /// <summary>
        /// Set by ColorWindowsOk when the banner shows the accent color rather than a picture; Save
        /// then takes a new PreBackground snapshot.
        /// </summary>
        public bool IsInterfaceColorChange = false;
        /// <summary>
        /// The picked image re-encoded in memory by PictureSelectButton_MouseLeftButtonDown; shown
        /// in the crop window and passed to DeletePicture by Save after a reset.
        /// </summary>
        private MemoryStream _nowOutStream = null;
        /// <summary>
        /// Set by RestDefaultPicture and cleared by Cancel. While true, Save deletes the account's
        /// cloud picture.
        /// </summary>
        private bool _isReset = false;
        /// <summary>
        /// IsPictureBanner as it was at construction or at the last Save; Cancel copies it back
        /// into IsPictureBanner.
        /// </summary>
        private bool _preIsPictureBanner = false;
        // Language.
        private Dictionary<string, int> LanguageIndex = new Dictionary<string, int>();
        // Interface color.
        public static Brush PreBackground = null;
        /// <summary>
        /// Static and shared by all instances. While true, the banner shows a picture, so the code
        /// that repaints the banner from the accent color or refreshes PreBackground skips those
        /// steps.
        /// </summary>
        public static bool IsPictureBanner = false;

        /// <summary>
        /// The order matters: Events and BuildComboItem need the XAML controls from
        /// InitializeComponent, and BuildComboItem needs CAMSetting.Language to set _languageCount.
        /// The ComboBox selection is not set here; InitialLanguage does that. If any step throws,
        /// the stack trace is posted and construction stops there, which can leave _firstLoad true.
        /// </summary>
        public SettingsGeneral()
        {
            try
            {
                InitializeComponent();
                Events();
                BuildComboItem();
                
                // Records the banner mode at load so that Cancel can return to it.
                _preIsPictureBanner = IsPictureBanner;
                //Load Current CAMSetting
                if (SetMultipleServer.CamPageRoot.CAMSetting.Language == "") SetMultipleServer.CamPageRoot.CAMSetting.Language = "ENGLISH";
                // When no accent color is stored, the default RGB 210, 222, 42 is used.
                // ResetSettings_MouseLeftButtonDown uses the same values.
                if (SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor == null)
                {
                    SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor = new CAMV2.Hardware.Detect.GarvanorComponentSetting.ColorRGB();
                    SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R = 210;
                    SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G = 222;
                    SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B = 42;
                }

                // Subscribes to login changes so the picture selector's background follows the
                // login state after construction as well.
                SetEditBtnStyle();
                // The overlay's temperature unit letter is set together with the radio button so
                // the two agree from the start.
                if (SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit)
                {
                    FahrenheitRadioButton.IsChecked = true;
                    CAMRemoteObject.OverlaySettings.TemperatureUnit = "F";
                }
                else
                {
                    CelsiusRadioButton.IsChecked = true;
                    CAMRemoteObject.OverlaySettings.TemperatureUnit = "C";
                }
                HddDetectionCheckBox.IsChecked = SetMultipleServer.CamPageRoot.CAMSetting.HddDetection;

                // Sets the picture selector's look once for the login state at construction;
                // SetEditBtnStyle keeps it updated afterwards.
                if (SetMultipleServer.IsAnyAccountLogin)
                {
                    PictureSelectBackground.Background = Brushes.Black;
                    PictureSelectBackground.Opacity = 0.3;
                }
                else
                {
                    PictureSelectBackground.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x99, 0x99, 0x99));
                    PictureSelectBackground.Opacity = 1;
                }

                // The swatch always gets full alpha. IsChanged and Save read back only its R, G
                // and B, so alpha never counts as a change.
                InterfaceColor.Background = new SolidColorBrush(Color.FromArgb(0xFF, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B));
                AutoStartCheckBox.IsChecked = SetMultipleServer.CamPageRoot.CAMSetting.AutoStart;
                StartMinCheckBox.IsChecked = SetMultipleServer.CamPageRoot.CAMSetting.StartMinimized;
                FanCheckBox.IsChecked = SetMultipleServer.CamPageRoot.CAMSetting.EnableHysteresis;
                BetaTestCheckBox.IsChecked = SetMultipleServer.CamPageRoot.CAMSetting.IsBetaTest;
                
                // A picture banner is not captured here, so PreBackground keeps whatever value was
                // stored last. Later IsChanged calls compare the banner against this snapshot.
                if (!IsPictureBanner) PreBackground = PictureBackground.Background;
                // From here on DisableButton takes effect.
                _firstLoad = false;
            }
            catch (Exception er)
            {
                GlobalMessageQueue.PostMessage(er.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Stores the connection in the static field, replacing any connection stored before.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Needs at least one CPU and one GPU. Only the first GPU's IsMobileGPU string is checked:
        /// "0" shows the hysteresis panel and any other value hides it. The UI change runs through
        /// the dispatcher, and _dataFirstLoad is cleared after that work is awaited, so every later
        /// update skips this block. Exceptions are posted as error messages.
        /// </summary>
        async void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            try
            {
                if (data != null && data.CPUs != null && data.CPUs.Length > 0 && data.GPUs != null && data.GPUs.Length > 0)
                {
                    if (_dataFirstLoad)
                    {
                        await Dispatcher.BeginInvoke((Action)(() =>
                        {
                            if (data.GPUs[0].IsMobileGPU == "0")
                            {
                                HysteresisPanel.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                HysteresisPanel.Visibility = Visibility.Collapsed;
                            }
                        }));
                        _dataFirstLoad = false;
                    }
                }
            }
            catch (Exception er)
            {
                GlobalMessageQueue.PostMessage(er.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// On every load, takes a new banner snapshot under the same rule as the constructor, so a
        /// background set after construction does not count as a pending change.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!IsPictureBanner) PreBackground = PictureBackground.Background;
              
            }
            catch (Exception er)
            {
                GlobalMessageQueue.PostMessage(er.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Adds a handler to a static event once for each call; the constructor calls it once per
        /// instance. The handler updates the UI through the dispatcher: when logged in, a black
        /// overlay at 0.3 opacity; when logged out, a grey brush with zero alpha at full opacity.
        /// </summary>
        private void SetEditBtnStyle()
        {
            SetMultipleServer.AccountLoginChanged += async (s, isLogin) =>
            {
                await Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (isLogin)
                    {
                        PictureSelectBackground.Background = Brushes.Black;
                        PictureSelectBackground.Opacity = 0.3;
                    }
                    else
                    {
                        PictureSelectBackground.Background = new SolidColorBrush(Color.FromArgb(0x00, 0x99, 0x99, 0x99));
                        PictureSelectBackground.Opacity = 1;
                    }
                }));
            };
        }

        /// <summary>
        /// Detaches each handler before attaching it again, so calling this more than once still
        /// leaves a single subscription per event. The three boot and detection checkboxes share
        /// SelectChange.
        /// </summary>
        private void Events()
        {
            LanguageComboBox.SelectionChanged -= LanguageComboBox_SelectChange;
            AutoStartCheckBox.Click -= SelectChange;
            StartMinCheckBox.Click -= SelectChange;
            InterfaceColor.MouseLeftButtonDown -= InterfaceColor_MouseLeftButtonDown;
            SaveChangeButton.MouseLeftButtonDown -= Save;
            CancelButton.MouseLeftButtonDown -= Cancel;
            PictureSelectButton.MouseLeftButtonDown -= PictureSelectButton_MouseLeftButtonDown;
            HddDetectionCheckBox.Click -= SelectChange;
            CelsiusRadioButton.Click -= TemperatureRadioButton_Click;
            FahrenheitRadioButton.Click -= TemperatureRadioButton_Click;
            FanCheckBox.Click -= FanCheckBox_Click;
            BetaTestCheckBox.Click -= BetaTestCheckBox_Click;
            LanguageComboBox.SelectionChanged += LanguageComboBox_SelectChange;
            AutoStartCheckBox.Click += SelectChange;
            StartMinCheckBox.Click += SelectChange;
            InterfaceColor.MouseLeftButtonDown += InterfaceColor_MouseLeftButtonDown;
            SaveChangeButton.MouseLeftButtonDown += Save;
            CancelButton.MouseLeftButtonDown += Cancel;
            PictureSelectButton.MouseLeftButtonDown += PictureSelectButton_MouseLeftButtonDown;
            HddDetectionCheckBox.Click += SelectChange;
            CelsiusRadioButton.Click += TemperatureRadioButton_Click;
            FahrenheitRadioButton.Click += TemperatureRadioButton_Click;
            FanCheckBox.Click += FanCheckBox_Click;
            BetaTestCheckBox.Click += BetaTestCheckBox_Click;
        }

        /// <summary>
        /// Like the other click handlers, it recomputes the pending-change state and passes it to
        /// DisableButton.
        /// </summary>
        private void BetaTestCheckBox_Click(object sender, RoutedEventArgs e)
        {
            DisableButton(IsChanged());
        }

        private void FanCheckBox_Click(object sender, RoutedEventArgs e)
        {
            DisableButton(IsChanged());
        }

        private void TopAppDetectionCheckBox_Click(object sender, RoutedEventArgs e)
        {
            DisableButton(IsChanged());
        }

        /// <summary>
        /// Shared by AutoStart, StartMinimized and HddDetection; EventArgs is enough because only
        /// the change state is recomputed.
        /// </summary>
        private void SelectChange(object sender, EventArgs e)
        {
            DisableButton(IsChanged());
        }

        /// <summary>
        /// When dark mode changes the banner background and no picture is shown, the new background
        /// becomes the snapshot, so IsChanged does not report it as an unsaved change.
        /// </summary>
        public void DarkModeSelectChange(object sender, EventArgs e)
        {
            if(!IsPictureBanner)
            {
                PreBackground = PictureBackground.Background;
            }
        }

        /// <summary>
        /// The dictionary indexer throws when the stored language is not one of the eleven label
        /// texts. Setting SelectedIndex raises SelectionChanged when the index actually changes,
        /// and that applies the language through LanguageComboBox_SelectChange.
        /// </summary>
        public void InitialLanguage()
        {
            LanguageComboBox.SelectedIndex = LanguageIndex[SetMultipleServer.CamPageRoot.CAMSetting.Language];
        }

        /// <summary>
        /// Applies the chosen language to the whole application at once, before Save.
        /// SwitchLanguage must run first because ChangeLanguage reads MainWindow.MycultureInfo. The
        /// cast assumes SelectedItem is one of the Labels from BuildComboItem.
        /// </summary>
        private void LanguageComboBox_SelectChange(object sender, EventArgs e)
        {
            Label selectLabel = (Label)LanguageComboBox.SelectedItem;
            SwitchLanguage(selectLabel.Content.ToString());
            ChangeLanguage();
          
            LanguageActionBucket.Run();
            DisableButton(IsChanged());
        }        

        /// <summary>
        /// Maps a label text from BuildComboItem to a specific culture; any text not listed falls
        /// back to en-US. For example, "Deutsch" passes "de", and CreateSpecificCulture returns the
        /// specific culture de-DE, which is the name ChangeLanguageSelf checks for.
        /// </summary>
        public void SwitchLanguage(string culture)
        {
            if (culture == "ENGLISH")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            else if (culture == "Deutsch")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("de");
            else if (culture == "Россия")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("ru");
            else if (culture == "Español")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("es");
            else if (culture == "Português")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("pt");
            else if (culture == "简体中文")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");
            else if (culture == "繁體中文")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("zh-TW");
            else if (culture == "Français")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("fr");
            else if (culture == "日本語")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("ja");
            else if (culture == "한국어")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("ko");
            else if (culture == "Italiano")
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("it");
            else
                MainWindow.MycultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
        }
        
        /// <summary>
        /// Asks each page and popup of the main window to reload its strings and then updates four
        /// texts of this control. The remaining labels here are set by ChangeLanguageSelf.
        /// </summary>
        public void ChangeLanguage()
        {
            SetGraph2.MainWindow.ChangeLanguage();
            SetGraph2.MainWindow.MainSectionSwitch.ChangeLanguage();
            SetGraph2.MainWindow.DashBoardComponentPage.ChangeLanguage();
            SetGraph2.MainWindow.DashboardAdvancedPanel.ChangeLanguage();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.ChangeLanguage();

            SetGraph2.MainWindow.FpsPage.ChangeLanguage();

            SetGraph2.MainWindow.TuningPage.OverClockPage.GpuOverClockPage.ChangeLanguage();
            SetGraph2.MainWindow.SpecAllView.ChangeLanguage();
            SetGraph2.MainWindow.SettingWindows.ChangeLanguage();

            SetGraph2.MainWindow.ManagePCWindows.ChangeLanguage();
            SetGraph2.MainWindow.AboutCAMWindows.ChangeLanguage();
            SetGraph2.MainWindow.DashBoardComponentPage.NotificationSettingPage.ChangeLanguage();

            SetGraph2.MainWindow.MainWinToolbar.ChangeLanguage();
            SetGraph2.MainWindow.MinCAMScreen.MinCAMToolbar.ChangeLanguage();

            SetGraph2.MainWindow.FullScreenWindowView.ChangeLanuage();
            SetGraph2.MainWindow.MinCAMScreen.ChangeLanguage();
            SetGraph2.MainWindow.ExpandPopoutWindow.ChangeLanguage();
            SetGraph2.MainWindow.CpuTempPopup.ChangeLanguage();
            SetGraph2.MainWindow.GpuTempPopup.ChangeLanguage();
            SetGraph2.MainWindow.TuningPage.ChangeLanguage();

            // Resource lookups use MycultureInfo, which SwitchLanguage has set just before.
            DetectionOptionText.Text = MainWindow.MyresourceManager.GetString("EnableDetection", MainWindow.MycultureInfo);
            TemperatureOptionText.Text = MainWindow.MyresourceManager.GetString("TempOptions", MainWindow.MycultureInfo);           
            CelsiusRadioButton.Content = MainWindow.MyresourceManager.GetString("Celsius", MainWindow.MycultureInfo);
            FahrenheitRadioButton.Content = MainWindow.MyresourceManager.GetString("Fahrenheit", MainWindow.MycultureInfo);
            
        }

        /// <summary>
        /// Sets this control's remaining labels from the resource manager in the current culture.
        /// Several labels join two resource strings with a space or add a trailing colon.
        /// </summary>
        public void ChangeLanguageSelf()
        {
            LoinToContinueText.Content = MainWindow.MyresourceManager.GetString("PleaseLogInToContinue", MainWindow.MycultureInfo);
            MoreBtn.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            LearnMoreTB.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            var OfflineString = MainWindow.MyresourceManager.GetString("NamingPcsLoginToYourCamAccountForAdditionalPersonalizationFeature", MainWindow.MycultureInfo);
            // Keeps only the text after the first colon of the first string and appends the second
            // string. With no colon, IndexOf returns -1, the start index becomes 0 and the whole
            // string is kept.
            OfflineDescribeTB.Text = OfflineString.Substring(OfflineString.IndexOf(":") + 1) + MainWindow.MyresourceManager.GetString("CamCanBePersonalizedWithCustomPcNamesAndBackground", MainWindow.MycultureInfo);
            ResetSettings.Content = MainWindow.MyresourceManager.GetString("Reset", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("SETTINGS", MainWindow.MycultureInfo);
            LanguageText.Content = MainWindow.MyresourceManager.GetString("Language", MainWindow.MycultureInfo) + ":";
            InterfaceText.Content = MainWindow.MyresourceManager.GetString("InterfaceAccentColor", MainWindow.MycultureInfo) + ":";
            BootOptionText.Content = MainWindow.MyresourceManager.GetString("BootOptions", MainWindow.MycultureInfo) + ":";
            AutoStartCheckBox.Content = MainWindow.MyresourceManager.GetString("AutoStartCAMWhenWindowsLaunches", MainWindow.MycultureInfo);
            StartMinCheckBox.Content = MainWindow.MyresourceManager.GetString("StartCAMMinimized", MainWindow.MycultureInfo);
            SaveChangeButton.Content = MainWindow.MyresourceManager.GetString("Save", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Change2", MainWindow.MycultureInfo);
            CancelButton.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
            LoginText.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            LoginText2.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            CAMSettingText.Text = MainWindow.MyresourceManager.GetString("General", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Settings2", MainWindow.MycultureInfo);
            BannerTitleText.Content = MainWindow.MyresourceManager.GetString("BANNER", MainWindow.MycultureInfo);
            HysteresisText.Text = MainWindow.MyresourceManager.GetString("Hysteresis", MainWindow.MycultureInfo);
            FanCheckBox.Content = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo);
            // For de-DE, which SwitchLanguage produces from "Deutsch", the word order is reversed:
            // BANNER comes before Change.
            if (MainWindow.MycultureInfo.Name == "de-DE")
                ChangeBannerText.Content = MainWindow.MyresourceManager.GetString("BANNER", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo);
            else
                ChangeBannerText.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("BANNER", MainWindow.MycultureInfo);
        }

        /// <summary>
        /// Opens a color editor seeded with the current swatch color. If an editor is already
        /// visible, it is closed and this method queues itself again with null arguments; the
        /// editor is then no longer visible, so the first branch opens a new one. Setting Topmost
        /// to true and then false brings the window to the front without keeping it on top.
        /// </summary>
        private async void InterfaceColor_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            await Dispatcher.BeginInvoke((Action)(() =>
            {
                if ((SetGraph2.MainWindow.ColorEditorWindows == null) || (SetGraph2.MainWindow.ColorEditorWindows != null && !SetGraph2.MainWindow.ColorEditorWindows.IsVisible))
                {
                    SetGraph2.MainWindow.ColorEditorWindows = new ColorEditorWindows("InterfaceColor");
                    SetGraph2.MainWindow.ColorEditorWindows.ChangeLanguage();
                    // The cast relies on the swatch background being a SolidColorBrush, which the
                    // constructor, Cancel, ColorWindowsOk and the reset handler all assign.
                    SetGraph2.MainWindow.ColorEditorWindows.InitialColor(System.Drawing.Color.FromArgb(((SolidColorBrush)InterfaceColor.Background).Color.A, ((SolidColorBrush)InterfaceColor.Background).Color.R, ((SolidColorBrush)InterfaceColor.Background).Color.G, ((SolidColorBrush)InterfaceColor.Background).Color.B));
                    SetGraph2.MainWindow.ColorEditorWindows.Show();
                    SetGraph2.MainWindow.ColorEditorWindows.Topmost = true;
                    SetGraph2.MainWindow.ColorEditorWindows.Topmost = false;
                }
                else if (SetGraph2.MainWindow.ColorEditorWindows != null && SetGraph2.MainWindow.ColorEditorWindows.IsVisible)
                {
                    SetGraph2.MainWindow.ColorEditorWindows.Close();
                    InterfaceColor_MouseLeftButtonDown(null, null);
                }
            }));
        }
        /// <summary>
        /// Previews the picked color across the application without touching CAMSetting;
        /// TempInterfaceColor holds the uncommitted value until Save, and Cancel restores it. The
        /// banner color comes from GetInterfaceColor. Light mode uses grey 153 for
        /// AccentColorBrush2 and the derived color for all three banner brushes. Dark mode uses the
        /// picked color for AccentColorBrush2 and BannerColorBrush2, white for BannerColorBrush and
        /// grey 57 for BannerColorBrush3.
        /// </summary>
        public void ColorWindowsOk(System.Drawing.Color colorSample)
        {
            InterfaceColor.Background = new SolidColorBrush(Color.FromArgb(colorSample.A, colorSample.R, colorSample.G, colorSample.B));
            Application.Current.Resources["AccentColorBrush"] = new SolidColorBrush(Color.FromRgb(colorSample.R, colorSample.G, colorSample.B));
            SetMultipleServer.TempInterfaceColor = new Hardware.Detect.GarvanorComponentSetting.ColorRGB { R = colorSample.R, B = colorSample.B, G = colorSample.G };
            var parsecolr = SetGraph2.MainWindow.GetInterfaceColor(new Hardware.Detect.GarvanorComponentSetting.ColorRGB
            {
                R = colorSample.R,
                G = colorSample.G,
                B = colorSample.B,
            });
            if (!SetMultipleServer.CamPageRoot.CAMSetting.IsDarkMode)
            {
                Application.Current.Resources["AccentColorBrush2"] = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                Application.Current.Resources["BannerColorBrush"] = new SolidColorBrush(Color.FromRgb(parsecolr.R, parsecolr.G, parsecolr.B));
                Application.Current.Resources["BannerColorBrush2"] = new SolidColorBrush(Color.FromRgb(parsecolr.R, parsecolr.G, parsecolr.B));
                Application.Current.Resources["BannerColorBrush3"] = new SolidColorBrush(Color.FromRgb(parsecolr.R, parsecolr.G, parsecolr.B));
            }
            else
            {
                Application.Current.Resources["AccentColorBrush2"] = new SolidColorBrush(Color.FromRgb(colorSample.R, colorSample.G, colorSample.B));
                Application.Current.Resources["BannerColorBrush"] = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Application.Current.Resources["BannerColorBrush2"] = new SolidColorBrush(Color.FromRgb(colorSample.R, colorSample.G, colorSample.B));
                Application.Current.Resources["BannerColorBrush3"] = new SolidColorBrush(Color.FromRgb(57, 57, 57));
            }
            
            // Only an accent-colored banner is repainted, and only then is the flag set that makes
            // Save take a new snapshot.
            if (!IsPictureBanner)
            {
                SetGraph2.MainWindow.UpdateBanner(System.Drawing.Color.FromArgb((int)parsecolr.R, (int)parsecolr.G, (int)parsecolr.B));
                IsInterfaceColorChange = true;
            }
            // Runs the registered accent-color actions before the button state is recomputed.
            AccentColorActionBucket.Run();
            DisableButton(IsChanged());
        }

        /// <summary>
        /// Creates eleven labels in a fixed order. Index 0, "ENGLISH", is the index that reset
        /// selects, and each text has to match a branch in SwitchLanguage to get its own culture.
        /// </summary>
        public void BuildComboItem()
        {
            _comboBoxItem = new Label[11];
            ComboItem("ENGLISH", 0);
            ComboItem("Deutsch", 1);
            ComboItem("Россия", 2);
            ComboItem("Español", 3);
            ComboItem("Português", 4);
            ComboItem("简体中文", 5);
            ComboItem("繁體中文", 6);
            ComboItem("Français", 7);
            ComboItem("日本語", 8);
            ComboItem("한국어", 9);
            ComboItem("Italiano", 10);
        }

        /// <summary>
        /// Adds a label to the ComboBox and its text to LanguageIndex. Dictionary.Add throws on a
        /// duplicate key, so BuildComboItem can run only once per instance. If no text equals the
        /// stored language, _languageCount stays 0.
        /// </summary>
        private void ComboItem(string item, int i)
        {
            _comboBoxItem[i] = new Label();
            _comboBoxItem[i].VerticalContentAlignment = VerticalAlignment.Center;
            _comboBoxItem[i].Content = item;
            _comboBoxItem[i].Name = "ComobBoxItem" + i;
            _comboBoxItem[i].Height = 30;
            LanguageComboBox.Items.Add(_comboBoxItem[i]);
            LanguageIndex.Add(item, i);

            if (SetMultipleServer.CamPageRoot.CAMSetting.Language == item)
                _languageCount = i;
        }

        /// <summary>
        /// Runs only when a new picture is pending and the host name differs from the
        /// "NotFindHostName" string. The local file name uses the account text before the first
        /// '@'. FileMode.Create overwrites an earlier .\pcimages file for the same name, and the
        /// crop window's UploadStream is then also uploaded.
        /// </summary>
        private void SaveBannerImage()
        {
            if(IsPictureChange && SetMultipleServer.ConnectToHostName != "NotFindHostName")
            {
                PreBackground = PictureBackground.Background;
                string accName = LoginAccountAPI.Account.Remove(LoginAccountAPI.Account.IndexOf("@"));
                    
                if (!Directory.Exists("pcimages"))
                    Directory.CreateDirectory("pcimages");

                FileStream file = new FileStream(string.Format(@".\pcimages\{0}Pic.bmp", accName), FileMode.Create, FileAccess.Write);
                SetGraph2.MainWindow.CropBannerWindows.UploadStream.WriteTo(file);
                file.Dispose();
                GetCloudData.UploadPictureToAzure(LoginAccountAPI.Account, accName, SetGraph2.MainWindow.CropBannerWindows.UploadStream);
            }
        }
        
        /// <summary>
        /// Commits the controls into CAMSetting, persists and uploads them, then applies the side
        /// effects: cloud picture deletion, hysteresis, startup files, registry, HDD detection and
        /// tray language. The Save panel is disabled first.
        /// </summary>
        private void Save(object sender, MouseButtonEventArgs e)
        {
            DisableButton(false);
            SaveBannerImage();
            if(IsInterfaceColorChange) PreBackground = PictureBackground.Background;
            // This comparison must come before IsBetaTest is overwritten below; otherwise the
            // stored and checked values would always match and the beta table would never be
            // updated.
            if (SetMultipleServer.CamPageRoot.CAMSetting.IsBetaTest != BetaTestCheckBox.IsChecked.Value)
            {
                AzureCloud.UploadBetaUserTable(BetaTestCheckBox.IsChecked.Value, LoginAccountAPI.Account, LoginAccountAPI.HostName);
            }

               
            // From here the control values become the committed baseline that IsChanged and Cancel
            // compare against.
            _preIsPictureBanner = IsPictureBanner;
            _languageCount = LanguageComboBox.SelectedIndex;
            // Stored as the label text, which is the key that LanguageIndex and SwitchLanguage
            // use.
            SetMultipleServer.CamPageRoot.CAMSetting.Language = _comboBoxItem[LanguageComboBox.SelectedIndex].Content.ToString();
            SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R = ((SolidColorBrush)InterfaceColor.Background).Color.R;
            SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G = ((SolidColorBrush)InterfaceColor.Background).Color.G;
            SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B = ((SolidColorBrush)InterfaceColor.Background).Color.B;
            SetMultipleServer.CamPageRoot.CAMSetting.AutoStart = AutoStartCheckBox.IsChecked.Value;
            SetMultipleServer.CamPageRoot.CAMSetting.StartMinimized = StartMinCheckBox.IsChecked.Value;
            SetMultipleServer.CamPageRoot.CAMSetting.HddDetection = HddDetectionCheckBox.IsChecked.Value;
            SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit = FahrenheitRadioButton.IsChecked.Value;
            SetMultipleServer.CamPageRoot.CAMSetting.IsBetaTest = BetaTestCheckBox.IsChecked.Value;
            CAMRemoteObject.OverlaySettings.TemperatureUnit = FahrenheitRadioButton.IsChecked.Value ? "F" : "C";

            SetMultipleServer.CamPageRoot.CAMSetting.EnableHysteresis = FanCheckBox.IsChecked.Value;
            // A marker file in the working directory shows the beta choice: it is written when
            // beta is on and deleted when it is off.
            if (SetMultipleServer.CamPageRoot.CAMSetting.IsBetaTest)
            {
                File.WriteAllText("betachecked.txt", "CheckBox");
            }
            else
            {
                if (File.Exists("betachecked.txt"))
                {
                    File.Delete("betachecked.txt");
                }


            }
            // The XML is written only after every CAMSetting field has been updated, and the same
            // root is then sent to the connection.
            _processXML.SaveXMLRecord<CamPageRootTabItem>(SetMultipleServer.CamPageRoot, CamPageXMLPath);
            
            _connection.Invoke("UploadCAMSetting", SetMultipleServer.CamPageRoot);
            // After a reset, takes a new snapshot and, when an account is logged in, deletes its
            // cloud picture, using the text before '@' and the last picked image stream, which is
            // still null if no image was picked.
            if (_isReset)
            {
                PreBackground = PictureBackground.Background;
                if(LoginAccountAPI.Account != null)
                {
                    string accName = LoginAccountAPI.Account;
                    accName = accName.Remove(accName.IndexOf("@"));
                    GetCloudData.DeletePicture(LoginAccountAPI.Account, accName, _nowOutStream);
                }
            
            }


            // Sends the hysteresis setting. EnsureServiceSetting and AddAutoStartToStartup both
            // read the AutoStart and StartMinimized values committed above.
            _connection.Invoke("GetHysteresis", SetMultipleServer.CamPageRoot.CAMSetting.EnableHysteresis);
            EnsureServiceSetting();
            AddAutoStartToStartup();

            SetGraph2.MainWindow.EnableHDDDetection(SetMultipleServer.CamPageRoot.CAMSetting.HddDetection);
            SetGraph2.MainWindow.MainWin.ChangeTryIconLanguage(SetGraph2.MainWindow.MainWin._trayIcon.ContextMenu);


        }

        /// <summary>
        /// Rebuilds the controls and the application brushes from the committed CAMSetting. The
        /// brush branches match ColorWindowsOk but use the stored color. Setting SelectedIndex
        /// raises SelectionChanged when the index differs, and that reapplies the committed
        /// language everywhere.
        /// </summary>
        public void Cancel(object sender, MouseButtonEventArgs e)
        {
            LanguageComboBox.SelectedIndex = _languageCount;
            InterfaceColor.Background = new SolidColorBrush(Color.FromArgb(0xFF, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B));
            AutoStartCheckBox.IsChecked = SetMultipleServer.CamPageRoot.CAMSetting.AutoStart;
            Application.Current.Resources["AccentColorBrush"] = new SolidColorBrush(Color.FromRgb(SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B));
            SetMultipleServer.TempInterfaceColor = new Hardware.Detect.GarvanorComponentSetting.ColorRGB { R = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, B = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B, G = SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G };
            StartMinCheckBox.IsChecked = SetMultipleServer.CamPageRoot.CAMSetting.StartMinimized;

            // Must be restored before the check below that decides whether the banner is repainted
            // from the accent color.
            IsPictureBanner = _preIsPictureBanner;
          
      
            var parsecolr = SetGraph2.MainWindow.GetInterfaceColor(SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor);
            if (!SetMultipleServer.CamPageRoot.CAMSetting.IsDarkMode)
            {
                Application.Current.Resources["AccentColorBrush2"] = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                Application.Current.Resources["BannerColorBrush"] = new SolidColorBrush(Color.FromRgb(parsecolr.R, parsecolr.G, parsecolr.B));
                Application.Current.Resources["BannerColorBrush2"] = new SolidColorBrush(Color.FromRgb(parsecolr.R, parsecolr.G, parsecolr.B));
                Application.Current.Resources["BannerColorBrush3"] = new SolidColorBrush(Color.FromRgb(parsecolr.R, parsecolr.G, parsecolr.B));
            }
            else
            {
                Application.Current.Resources["AccentColorBrush2"] = new SolidColorBrush(Color.FromRgb(SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B));
                Application.Current.Resources["BannerColorBrush"] = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Application.Current.Resources["BannerColorBrush2"] = new SolidColorBrush(Color.FromRgb(SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B));
                Application.Current.Resources["BannerColorBrush3"] = new SolidColorBrush(Color.FromRgb(57, 57, 57));
            }

            if (!IsPictureBanner)
            {
                SetGraph2.MainWindow.UpdateBanner(System.Drawing.Color.FromArgb((int)parsecolr.R, (int)parsecolr.G, (int)parsecolr.B));
            }

            AccentColorActionBucket.Run();

            // Putting the snapshot back on both banners makes IsChanged's first check equal again,
            // so the final DisableButton call normally disables the panel.
            PictureBackground.Background = PreBackground;
            SetGraph2.MainWindow.MainWinBanner.Background = PreBackground;

            if (SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit)
                FahrenheitRadioButton.IsChecked = true;
            else
                CelsiusRadioButton.IsChecked = true;
            HddDetectionCheckBox.IsChecked = SetMultipleServer.CamPageRoot.CAMSetting.HddDetection;
            FanCheckBox.IsChecked = SetMultipleServer.CamPageRoot.CAMSetting.EnableHysteresis;
            BetaTestCheckBox.IsChecked = SetMultipleServer.CamPageRoot.CAMSetting.IsBetaTest;
            _isReset = false;
            DisableButton(IsChanged());
        }
        
        /// <summary>
        /// A true argument enables the panel, applies the EnableButton style and shows Cancel;
        /// false reverses each of these. It does nothing while _firstLoad is set. When enabling, it
        /// also copies the main window's height into WindowsSetting.Height.
        /// </summary>
        public void DisableButton(bool isEnable)
        {
            if (_firstLoad) return;

            ChangePanel.IsEnabled = isEnable;
            SaveChangeButton.Style = isEnable ? (Style)this.Resources["EnableButton"] : (Style)this.Resources["DisableButton"];
            CancelButton.Visibility = isEnable ? Visibility.Visible : Visibility.Hidden;
            if(isEnable) SetMultipleServer.CamPageRoot.WindowsSetting.Height = SetGraph2.MainWindow.MainWin.Height;
        }

        /// <summary>
        /// Returns true at the first difference between a control and CAMSetting. The banner check
        /// compares brush references, so a new brush with the same color still counts as changed.
        /// The swatch check ignores alpha. Each checkbox is compared as a nullable bool, so a null
        /// IsChecked also counts as a change.
        /// </summary>
        public bool IsChanged()
        {
            if (PreBackground != PictureBackground.Background) return true;

            //Language.
            Label selectLabel = (Label)LanguageComboBox.SelectedItem;
            if (SetMultipleServer.CamPageRoot.CAMSetting.Language != selectLabel.Content.ToString()) return true;
            //Interface color.
            if (SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R != ((SolidColorBrush)InterfaceColor.Background).Color.R) return true;
            if (SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G != ((SolidColorBrush)InterfaceColor.Background).Color.G) return true;
            if (SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B != ((SolidColorBrush)InterfaceColor.Background).Color.B) return true;
            //Boot options.
            if (SetMultipleServer.CamPageRoot.CAMSetting.AutoStart != AutoStartCheckBox.IsChecked) return true;
            if (SetMultipleServer.CamPageRoot.CAMSetting.StartMinimized != StartMinCheckBox.IsChecked) return true;

            if (SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit != FahrenheitRadioButton.IsChecked) return true;
            if (SetMultipleServer.CamPageRoot.CAMSetting.EnableHysteresis != FanCheckBox.IsChecked) return true;
            if (SetMultipleServer.CamPageRoot.CAMSetting.HddDetection != HddDetectionCheckBox.IsChecked) return true;
            if (SetMultipleServer.CamPageRoot.CAMSetting.IsBetaTest != BetaTestCheckBox.IsChecked) return true;
            return false;
        }

        /// <summary>
        /// Runs on a thread pool task, so it returns before the registry is updated. It works on
        /// the HKLM Run key. When AutoStart is on, a value is added only if none exists, so an
        /// existing command is never replaced: it points to CAMLauncher.exe in the base directory
        /// when CAM.lnk exists in the working directory, and to the executing assembly otherwise,
        /// each followed by " -autostart". When AutoStart is off, any existing value is deleted.
        /// </summary>
        public static void AddAutoStartToStartup()
        {
            Task.Run(() =>
            {
                Microsoft.Win32.RegistryKey reg;
                if (SetMultipleServer.CamPageRoot.CAMSetting.AutoStart)
                {
                    reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                    if (File.Exists("CAM.lnk"))
                    {
                        if (reg.GetValue("CAM") == null)
                        {
                            string directory_path = System.AppDomain.CurrentDomain.BaseDirectory + @"CAMLauncher.exe";
                            reg.SetValue("CAM", directory_path + " -autostart");
                        }
                    }
                    else
                    {
                        if(reg.GetValue("CAM") == null) reg.SetValue("CAM", Assembly.GetExecutingAssembly().Location + " -autostart");
                    }
                    reg.Close();
                }
                else
                {
                    reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                    if (reg.GetValue("CAM") != null)
                        reg.DeleteValue("CAM");
                    reg.Close();
                }
            });

        }

        /// <summary>
        /// Writes setting.dat in the common documents folder: the first line is "true" or "false"
        /// from AutoStart and the second is the current directory. Both branches write the same
        /// path.
        /// </summary>
        public static void EnsureServiceSetting()
        {
            string settingFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\CAM";
            if (!Directory.Exists(settingFolder))
                Directory.CreateDirectory(settingFolder);
            string path;
            if (SetMultipleServer.CamPageRoot.CAMSetting.AutoStart)
            {
                path = settingFolder + @"\setting.dat";
                using (StreamWriter writer = new StreamWriter(path))
                {
                    writer.WriteLine("true"); ;
                    writer.WriteLine(Environment.CurrentDirectory);
                }
            }
            else
            {
                // Builds the same folder path as settingFolder and creates it again if needed.
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\CAM";
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                path += @"\setting.dat";
                using (StreamWriter writer = new StreamWriter(path))
                {
                    writer.WriteLine("false");
                    writer.WriteLine(Environment.CurrentDirectory);
                }
            }

            // autohide.dat is read before it is rewritten below, so IsAutoStartHide reflects its
            // previous content. Only a first line equal to "true" sets the flag; the "wait" this
            // method writes does not.
            string startMin = settingFolder + @"\autohide.dat";

            if (File.Exists(startMin))
            {
                using (StreamReader reader = new StreamReader(startMin))
                {
                    var set = reader.ReadLine();
                    if (set == "true")
                    {
                        SetGraph2.MainWindow.IsAutoStartHide = true;
                    }
                }
            }

            // StartMinimized writes "wait" with no line break; otherwise the file is deleted.
            if (SetMultipleServer.CamPageRoot.CAMSetting.StartMinimized)
            {
                using (StreamWriter writer = new StreamWriter(startMin))
                {
                    writer.Write("wait");
                }
            }
            else
            {
                if (File.Exists(startMin))
                    File.Delete(startMin);
            }
        }

       /// <summary>
       /// Writes "true" to logininfo.dat when ExternalAccount equals either of the two listed
       /// strings, compared case-sensitively; for any other value, including null, the file is
       /// deleted if it exists.
       /// </summary>
       public static void EnsureServiceLoginSetting()
        {
            string settingFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\CAM";

            string path = settingFolder + @"\logininfo.dat";


            if (SetMultipleServer.CamPageRoot.LoginWindowRoot.ExternalAccount == "google" || SetMultipleServer.CamPageRoot.LoginWindowRoot.ExternalAccount == "facebook")
            {

                using (StreamWriter writer = new StreamWriter(path))
                {
                    writer.Write("true");
                }

            }
            else
            {
                if (File.Exists(path))
                    File.Delete(path);
            }



        }
        
        /// <summary>
        /// Applies default values to the controls and to the application brushes right away but not
        /// to CAMSetting, so Save commits them and Cancel reverts them. Index 0 selects "ENGLISH",
        /// and the accent is 210, 222, 42, the same as the constructor default. The DefaultWhite
        /// brushes and BannerColorBrush3 become grey 57. FanCheckBox is left as it is.
        /// RestDefaultPicture also sets the reset flag that Save reads.
        /// </summary>
        private void ResetSettings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LanguageComboBox.SelectedIndex = 0;
            InterfaceColor.Background = new SolidColorBrush(Color.FromArgb(255, 210, 222, 42));
            Application.Current.Resources["AccentColorBrush"] = new SolidColorBrush(Color.FromArgb(0xFF, 210, 222, 42));
            SetMultipleServer.TempInterfaceColor = new Hardware.Detect.GarvanorComponentSetting.ColorRGB { R = 210, B = 42, G = 222};
            Application.Current.Resources["BannerColorBrush3"] = new SolidColorBrush(Color.FromArgb(255, 57, 57, 57));
            Application.Current.Resources["DefaultWhite"] = new SolidColorBrush(Color.FromArgb(255, 57, 57, 57));
            Application.Current.Resources["DefaultWhite2"] = new SolidColorBrush(Color.FromArgb(255, 57, 57, 57));
            Application.Current.Resources["DefaultWhite3"] = new SolidColorBrush(Color.FromArgb(255, 57, 57, 57));
            if (!SetMultipleServer.CamPageRoot.CAMSetting.IsDarkMode)
            {
                Application.Current.Resources["AccentColorBrush2"] = new SolidColorBrush(Color.FromArgb(255, 153, 153, 153) );
                Application.Current.Resources["BannerColorBrush"] = new SolidColorBrush(Color.FromArgb(255, 57, 57, 57));
                Application.Current.Resources["BannerColorBrush2"] = new SolidColorBrush(Color.FromArgb(255, 57, 57, 57));
            }
            else
            {
                Application.Current.Resources["AccentColorBrush2"] = new SolidColorBrush(Color.FromArgb(255, 210, 222, 42));
                Application.Current.Resources["BannerColorBrush"] = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                Application.Current.Resources["BannerColorBrush2"] = new SolidColorBrush(Color.FromArgb(255, 210, 222, 42));
            }

            SetGraph2.MainWindow.GetInterfaceColor(new Hardware.Detect.GarvanorComponentSetting.ColorRGB { R = 210, G = 222, B = 42 });
            AccentColorActionBucket.Run();
            // Boot defaults: start with Windows on, start minimized off.
            AutoStartCheckBox.IsChecked = true;
            StartMinCheckBox.IsChecked = false;

            CelsiusRadioButton.IsChecked = true;
            HddDetectionCheckBox.IsChecked = true;
            BetaTestCheckBox.IsChecked = false;
            SetGraph2.MainWindow.MainWinToolbar.DarkMode();
            RestDefaultPicture();
            DisableButton(IsChanged());
           
        }

        /// <summary>
        /// Marks a reset so that Save deletes the cloud picture, clears the picture flags and
        /// repaints the banner with the main window's default back color. The local bitmap is
        /// removed only when an account is logged in, and its name is built the same way as in
        /// SaveBannerImage.
        /// </summary>
        private void RestDefaultPicture()
        {
            _isReset = true;
            IsPictureChange = false;
                IsInterfaceColorChange = false;
            IsPictureBanner = false;
            SetGraph2.MainWindow.UpdateBanner(System.Drawing.Color.FromArgb(SetGraph2.MainWindow._defaultBackColor.R, SetGraph2.MainWindow._defaultBackColor.G, SetGraph2.MainWindow._defaultBackColor.B));
            if (LoginAccountAPI.Account == null) return;
            string accName = LoginAccountAPI.Account.Remove(LoginAccountAPI.Account.IndexOf("@"));
            string path = string.Format(@".\pcimages\{0}Pic.bmp", accName);
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>
        /// Works only while an account is logged in. The picked image's height is scaled so its
        /// width becomes 704: for example, 1408 by 400 gives rate 2 and height 200. The file is
        /// then re-encoded into _nowOutStream, and the stream is rewound so the crop window reads
        /// it from the start.
        /// </summary>
        private void PictureSelectButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SetMultipleServer.IsAnyAccountLogin)
            {
                var open = new Microsoft.Win32.OpenFileDialog();
                open.DefaultExt = ".txt";
                open.Filter = "Image files (*.jpg, *.jpeg, *.gif, *.png) | *.jpg; *.jpeg; *.gif; *.png";

                bool? result = open.ShowDialog();
                if (result == true)
                {
                    var UploadFileImage = System.Drawing.Image.FromFile(open.FileName);
                    double width = UploadFileImage.Width;
                    double height = UploadFileImage.Height;
                    double allowWidth = 704;
                    double rate = width / allowWidth;
                    double allowHeight = height / rate;
                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(open.FileName);
                    _nowOutStream = new MemoryStream();
                    bitmap.Save(_nowOutStream, GetImageFormat(open.FileName));
                    _nowOutStream.Position = 0;
                    OpenCropBanner(UploadFileImage, allowHeight);
                    UploadFileImage.Dispose();
                    bitmap.Dispose();
           
                }
            }

        }


        /// <summary>
        /// Returns JPEG for every path, so GIF and PNG files are also re-encoded as JPEG.
        /// </summary>
        private System.Drawing.Imaging.ImageFormat GetImageFormat(string path)
        {
            return ImageFormat.Jpeg;

        }

       
  
        private void TemperatureRadioButton_Click(object sender, RoutedEventArgs e)
        {
            DisableButton(IsChanged());          
        }

        /// <summary>
        /// Opens a new crop window only when none is visible. The image area gets the scaled height
        /// and the window gets 231 more: a height of 200 gives a 431 window, and CropBorder matches
        /// the window. A window that is already visible is just brought to the front and keeps its
        /// earlier image.
        /// </summary>
        private void OpenCropBanner(System.Drawing.Image img, double height)
        {
            if ((SetGraph2.MainWindow.CropBannerWindows == null) || (SetGraph2.MainWindow.CropBannerWindows != null && !SetGraph2.MainWindow.CropBannerWindows.IsVisible))
            {
                SetGraph2.MainWindow.CropBannerWindows = new CropBannerWindows();
                SetGraph2.MainWindow.CropBannerWindows.ChangeLanguage();
                SetGraph2.MainWindow.CropBannerWindows.MainImage.Background = GetCloudData.ConvertToImageBrush(_nowOutStream);
                SetGraph2.MainWindow.CropBannerWindows.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                SetGraph2.MainWindow.CropBannerWindows.Height = height + 231;
                SetGraph2.MainWindow.CropBannerWindows.MainGrid.Height = height;
                SetGraph2.MainWindow.CropBannerWindows.MainImage.Height = height;
                SetGraph2.MainWindow.CropBannerWindows.InitialMask(img, height);
                SetGraph2.MainWindow.CropBannerWindows.CropBorder.Height = SetGraph2.MainWindow.CropBannerWindows.Height;
                SetGraph2.MainWindow.CropBannerWindows.Show();
            }
            else if (SetGraph2.MainWindow.CropBannerWindows.IsVisible)
            {
                SetGraph2.MainWindow.CropBannerWindows.Topmost = true;
                SetGraph2.MainWindow.CropBannerWindows.Topmost = false;
            }
        }

        /// <summary>
        /// Shows the panel that explains the features available with a login.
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
        /// Hides the panel and then starts the toolbar's login or logout handler. Errors go to
        /// ErrorXMLProcess, not to GlobalMessageQueue.
        /// </summary>
        private void LoginEnter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                MorePanel.Visibility = Visibility.Collapsed;
                SetGraph2.MainWindow.MainWinToolbar.BtnLogInOut_MouseLeftButtonDown(null, null);
            }
            catch (Exception er)
            {
                ErrorXMLProcess.ExceptionForClient(er);
            }
        }

        /// <summary>
        /// The hysteresis explanation is visible only while the pointer is over the info element;
        /// the MouseLeave handler below hides it.
        /// </summary>
        private void HysteresisInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            HysteresisInfoPanel.Visibility = Visibility.Visible;
        }

        private void HysteresisInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            HysteresisInfoPanel.Visibility = Visibility.Collapsed;
        }
    }
}
