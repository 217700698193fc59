/*
 * Drives a first-run tutorial overlay in two forms: an older four-page slideshow paged by ellipse
 * clicks or the mouse wheel, and a newer step-by-step walkthrough that switches the main window's
 * tabs as it advances. StartTutorial picks the form by checking for a tutorial XML file and the
 * stored TutorialVersion, then writes "2.5" into the shared settings root and saves it so neither
 * form opens again. The walkthrough's position is kept in NewIndex, which Next and Back change and
 * then use to toggle the NewStep panels; Clear puts every panel back to its starting visibility.
 * Along the way the page collects a PC nickname and an accent color and applies them to
 * SetMultipleServer.CamPageRoot, to several MainWindow controls and to application-wide brushes in
 * App.Current.Resources. Most handlers catch exceptions and post only the stack trace to
 * GlobalMessageQueue.
 */
namespace CAMV2.V2_UserControl
{
    #region Using Directives

    using System;

    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    using CAM;
    using CAMV2.Core.XMLRecord;
    using CAMV2.Data.HardwareStructure;
    using CAMV2.Hardware.Detect;
    using CAMV2.V2_Class;

    using static CAMV2.SetGraph2;
    using CAMV2.V2_UserControl;

    #endregion

    /// <summary>
    /// TutorialPage.xaml 的互動邏輯
    /// </summary>
    public partial class TutorialPage : UserControl
    {
        /// <summary>
        /// Relative file name passed to SaveXMLRecord whenever SetMultipleServer.CamPageRoot is
        /// saved, both when the tutorial version is recorded and when a chosen accent color is
        /// stored.
        /// </summary>
        public const string CamPageXMLPath = "V2CamPageSaving.xml";

        public const string CamPageXMLPathDamaged = "V2CamPageSavingDamaged.xml";

        /// <summary>
        /// Checked with File.Exists as a relative path, so it is resolved against the process's
        /// current directory; its presence selects the old tutorial branch in StartTutorial, which
        /// deletes it once that tutorial has been shown.
        /// </summary>
        private const string _tutorialXMLPath = "TutorialSaving.xml";

        /// <summary>
        /// Current step of the new walkthrough, meaningful from 1 to 8; StartTutorial sets it to 1
        /// or 2, Next and Back move it by one, and Clear leaves it unchanged.
        /// </summary>
        public int NewIndex = 1;

        /// <summary>
        /// Current page of the old slideshow, kept between 1 and 4 by OldTutorialSwitchPage and the
        /// mouse-wheel handler.
        /// </summary>
        public int OldIndex = 1;

        private AllWindowProcess _processXML = new AllWindowProcess();

        /// <summary>
        /// Counts UpdateSpec calls; the check runs before the increment, so calls 1 through 11
        /// refresh the labels (count goes 0→11) and from the 12th call on the method returns at
        /// once.
        /// </summary>
        private int UpdateCount = 0;

        /// <summary>
        /// Last swatch color picked on the color step; only R, G and B are used later, when
        /// NEXT_MouseLeftButtonDown copies them into the saved settings.
        /// </summary>
        private Color _colorSample = new Color();

        /// <summary>
        /// Set by either swatch handler and never cleared here; while false,
        /// NEXT_MouseLeftButtonDown leaves the stored accent color untouched.
        /// </summary>
        private bool _isSelectColor = false;

        public TutorialPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Decides whether a tutorial is shown at all and which one; in both branches the settings
        /// root is saved with version "2.5" right after the overlay is made visible, so the check
        /// fails on every later start.
        /// </summary>
        public void StartTutorial()
        {
            try
            {
                // Resets every panel first so the branch below starts from a known state: overlay
                // hidden and only NewStep1 marked visible inside NewTutorial.
                this.Clear();

                if (System.IO.File.Exists(_tutorialXMLPath))
                {//舊版教學
                    // A null version counts as "not yet shown", the same as any value other than
                    // "2.5".
                    if (SetMultipleServer.CamPageRoot.CAMSetting.TutorialVersion == null || SetMultipleServer.CamPageRoot.CAMSetting.TutorialVersion != "2.5")
                    {
                        // MainWindow.TutorialPage is the host's instance of this control; it must
                        // be made visible as well as the inner mask and panel.
                        MainWindow.TutorialPage.Visibility = Visibility.Visible;
                        this.TutorialMask.Visibility = Visibility.Visible;
                        this.OldTutorial.Visibility = Visibility.Visible;

                        // The version is recorded before the file is deleted, so on the next start
                        // the file is gone, the new-tutorial branch runs, finds "2.5" and shows
                        // nothing.
                        SetMultipleServer.CamPageRoot.CAMSetting.TutorialVersion = "2.5";
                        _processXML.SaveXMLRecord<CamPageRootTabItem>(SetMultipleServer.CamPageRoot, CamPageXMLPath);

                        // If SaveXMLRecord throws, this line is skipped by the catch and the file
                        // stays, so the old tutorial is offered again on the next start.
                        System.IO.File.Delete(_tutorialXMLPath);
                    }
                }
                else
                {//新版教學
                    // Without the tutorial file only the version decides; a stored "2.5" means the
                    // walkthrough was already shown.
                    if (SetMultipleServer.CamPageRoot.CAMSetting.TutorialVersion != "2.5")
                    {
                        MainWindow.TutorialPage.Visibility = Visibility.Visible;
                        this.NewTutorial.Visibility = Visibility.Visible;
                        this.TutorialMask.Visibility = Visibility.Visible;
                        // Fills every localized text, including those that embed the nickname
                        // currently shown in MainWindow.ShowCurrentHost.
                        this.ChangeLanguage();

                        // Step 1 is shown only when an account is logged in; otherwise the
                        // walkthrough opens at step 2 and NewIndex is set to match so the first
                        // Next goes to step 3.
                        if (SetMultipleServer.IsAnyAccountLogin)
                        {
                            this.NewStep1.Visibility = Visibility.Visible;
                            this.NewIndex = 1;
                        }
                        else
                        {
                            this.NewStep1.Visibility = Visibility.Collapsed;
                            this.NewStep2.Visibility = Visibility.Visible;
                            this.NewIndex = 2;
                        }

                        SetMultipleServer.CamPageRoot.CAMSetting.TutorialVersion = "2.5";
                        _processXML.SaveXMLRecord<CamPageRootTabItem>(SetMultipleServer.CamPageRoot, CamPageXMLPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted, not the exception message.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Fills the step-2 hardware summary from a detected MyComputer snapshot; the labels are
        /// set in order CPU, GPUs, RAM, mainboard, so an exception part way leaves the later labels
        /// as they were for that call.
        /// </summary>
        public void UpdateSpec(MyComputer data)
        {
            try
            {
                // Caps refreshes so repeated hardware updates stop rebuilding the panel after the
                // first eleven calls.
                if (UpdateCount > 10)
                    return;

                UpdateCount++;
                // Takes only the first CPU; an empty or null CPUs array throws here, the catch
                // posts it, and nothing else is updated in that call.
                Step2Cpu.Content = data.CPUs[0].Name;
                // Cleared before rebuilding so repeated calls don't stack duplicate GPU labels.
                Step2Gpu.Children.Clear();
                // With a null GPUs array the panel stays empty, without even the "GPU" title.
                if (data.GPUs != null)
                {
                    Label GpuTitle = new Label();
                    GpuTitle.Content = "GPU";
                    GpuTitle.Padding = new Thickness(0);
                    // Font comes from the application's V2Fonts resource folder through a pack
                    // URI, with the family name given as "#Source Sans Pro".
                    GpuTitle.FontFamily = new FontFamily(new Uri("pack://application:,,,/V2Fonts/"), "#Source Sans Pro");
                    // The title is gray; the per-GPU labels below keep the default foreground but
                    // use font size 14.
                    GpuTitle.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                    this.Step2Gpu.Children.Add(GpuTitle);
                    for (int i = 0; i < data.GPUs.Length; i++)
                    {
                        Label Gpu = new Label();
                        Gpu.Content = data.GPUs[i].Name;
                        Gpu.Padding = new Thickness(0);
                        Gpu.FontSize = 14;
                        Gpu.FontFamily = new FontFamily(new Uri("pack://application:,,,/V2Fonts/"), "#Source Sans Pro");
                        this.Step2Gpu.Children.Add(Gpu);
                    }
                }

                // Shows the manufacturer of the first RAM slot only; an empty RamSlot array throws
                // and the last two labels keep their old values.
                Step2Ram1.Content = data.RAM.RamSlot[0].Manufacturer;
                // Capacity text is produced by the dashboard page's RamUI so both places format it
                // the same way.
                Step2Ram2.Content = MainWindow.DashBoardComponentPage.RamUI.GetVolumeInfo(data);
                Step2Mainboard.Content = data.MainBoard.Name;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Sets every text on the page from MainWindow.MyresourceManager for
        /// MainWindow.MycultureInfo; it has no catch of its own, so failures propagate to
        /// StartTutorial or NamePC_MouseLeftButtonDown, both of which catch and post them.
        /// </summary>
        public void ChangeLanguage()
        {
            this.SeparatedText.Text = MainWindow.MyresourceManager.GetString("WeveSeperatedAdvancedFromBasic", MainWindow.MycultureInfo);
            this.NewFpsText.Text = MainWindow.MyresourceManager.GetString("NewFpsSection", MainWindow.MycultureInfo);
            this.FpsContentText.Text = MainWindow.MyresourceManager.GetString("TheFpsTabNowTakesYouToAPageFullOfGamePlaayingInformation", MainWindow.MycultureInfo);
            this.FullModeText.Text = MainWindow.MyresourceManager.GetString("FullscreenMode", MainWindow.MycultureInfo);
            this.ModeContentText.Text = MainWindow.MyresourceManager.GetString("ForThoseCravingAnImpressiveCommandCenterForTheirPcsVitals", MainWindow.MycultureInfo);
            this.CompareText.Text = MainWindow.MyresourceManager.GetString("CompareYourTempsWithOthers", MainWindow.MycultureInfo);
            this.CompareContentText.Text = MainWindow.MyresourceManager.GetString("HoverOverYourCpuOrGpusInfoIconToSeeTheTotalAverageTemps", MainWindow.MycultureInfo);

            // The nickname is read back from the host label, so it must be refreshed after
            // NamePC_MouseLeftButtonDown sets ShowCurrentHost.Content; that is why that method
            // calls this one again.
            var nickname = MainWindow.ShowCurrentHost.Content.ToString();
            this.NickNameBG.Text = nickname;
            // This title is built by concatenation with a trailing period, while the following
            // texts pass the nickname to string.Format as argument {0}.
            this.Step2Title.Text = MainWindow.MyresourceManager.GetString("LookinGood", MainWindow.MycultureInfo) + " " + nickname + ".";
            this.Step2Describe.Text = string.Format(MainWindow.MyresourceManager.GetString("WelcomeToTheFamily", MainWindow.MycultureInfo), nickname);
            this.Step5Title.Text = string.Format(MainWindow.MyresourceManager.GetString("ViewSpecsHere", MainWindow.MycultureInfo), nickname);
            this.Step5Describe.Text = string.Format(MainWindow.MyresourceManager.GetString("SeeAllOfSpecIncludingAdvancedSpecsHere", MainWindow.MycultureInfo), nickname);
            // The same nickname is also placed into the placeholder NickNameBG above, which sits
            // over the empty nickname box.
            this.Step6Describe.Text = string.Format(MainWindow.MyresourceManager.GetString("YouCanSeeFpsStatsForTheLastGameSession", MainWindow.MycultureInfo), nickname);

            this.DiveInText.Content = MainWindow.MyresourceManager.GetString("DIVERIGHTIN", MainWindow.MycultureInfo);
            this.YouCanMonitorText.Text = MainWindow.MyresourceManager.GetString("YouCanMonitorYourPcsVitalsQuicklyAndEasilyHere", MainWindow.MycultureInfo);
            this.DisMiss3.Text = MainWindow.MyresourceManager.GetString("ILLEXPLORECAMMYSELF", MainWindow.MycultureInfo);
            this.SwitchBetweenText.Text = MainWindow.MyresourceManager.GetString("SwitchBetweenBasicAndAdvancedDashboards", MainWindow.MycultureInfo);
            this.DashboardDisplayText.Text = MainWindow.MyresourceManager.GetString("ThisDashboardDisplaysTheEssentialsButSometimesYouNeedMore", MainWindow.MycultureInfo);
            this.DisMiss2.Text = MainWindow.MyresourceManager.GetString("DISMISS", MainWindow.MycultureInfo);
            this.DisMiss5.Text = MainWindow.MyresourceManager.GetString("DISMISS", MainWindow.MycultureInfo);
            this.DisMiss6.Text = MainWindow.MyresourceManager.GetString("DISMISS", MainWindow.MycultureInfo);

            this.WelcomeCAMText.Content = MainWindow.MyresourceManager.GetString("WelcomeToCAM", MainWindow.MycultureInfo);
            this.CongratulationsText.Text = MainWindow.MyresourceManager.GetString("CongratulationsOnInstallingCAM", MainWindow.MycultureInfo);
            this.WhtsPcNameText.Content = MainWindow.MyresourceManager.GetString("WhatsYourPcsName", MainWindow.MycultureInfo);
            this.YorPcPrideText.Text = MainWindow.MyresourceManager.GetString("YourPcIsYourPrideAndJoy", MainWindow.MycultureInfo);

            this.WhtsInterfaceColorText.Content = MainWindow.MyresourceManager.GetString("WhatsYourFavoriteColor", MainWindow.MycultureInfo);
            this.YourInterfaceColorText.Text = MainWindow.MyresourceManager.GetString("ChooseAColorToPersonalizeYourAppOrSkipAndUseOurDefaultCAMGreen", MainWindow.MycultureInfo);
            this.StartExploringText.Content = MainWindow.MyresourceManager.GetString("StartExploring", MainWindow.MycultureInfo);
            this.MoreFanText.Text = MainWindow.MyresourceManager.GetString("TheresMoreFunToBeHadInStoreForYou", MainWindow.MycultureInfo);
            this.NextBtn8.Content = MainWindow.MyresourceManager.GetString("DIVEIN", MainWindow.MycultureInfo);
            this.SeeMoreText.Text = MainWindow.MyresourceManager.GetString("YoullSeeMoreOfItInABit", MainWindow.MycultureInfo);
            this.DiveBtn.Content = MainWindow.MyresourceManager.GetString("LETSDIVEIN", MainWindow.MycultureInfo);

            this.YourDashboardText.Content = MainWindow.MyresourceManager.GetString("ThisIsYourDashboard", MainWindow.MycultureInfo);
            // Next buttons get a trailing " »" and Back buttons a leading "« " around the same
            // localized word.
            this.NextBtn3.Content = MainWindow.MyresourceManager.GetString("NEXT", MainWindow.MycultureInfo) + " »";

            this.NextBtn4.Content = MainWindow.MyresourceManager.GetString("NEXT", MainWindow.MycultureInfo) + " »";
            this.NextBtn5.Content = MainWindow.MyresourceManager.GetString("NEXT", MainWindow.MycultureInfo) + " »";
            this.NextBtn6.Content = MainWindow.MyresourceManager.GetString("NEXT", MainWindow.MycultureInfo) + " »";
            this.NextBtn7.Content = MainWindow.MyresourceManager.GetString("NEXT", MainWindow.MycultureInfo) + " »";

            this.BackBtn4.Content = "« " + MainWindow.MyresourceManager.GetString("Back2", MainWindow.MycultureInfo);
            this.BackBtn5.Content = "« " + MainWindow.MyresourceManager.GetString("Back2", MainWindow.MycultureInfo);
            this.BackBtn6.Content = "« " + MainWindow.MyresourceManager.GetString("Back2", MainWindow.MycultureInfo);
            this.BackBtn7.Content = "« " + MainWindow.MyresourceManager.GetString("Back2", MainWindow.MycultureInfo);

            this.SeeFpsText.Text = MainWindow.MyresourceManager.GetString("SeeYourFpsStatsHere", MainWindow.MycultureInfo);

            // The NEXT control gets the bare localized word without an arrow.
            this.NEXT.Content = MainWindow.MyresourceManager.GetString("NEXT", MainWindow.MycultureInfo);
            this.ControlHardwareText.Text = MainWindow.MyresourceManager.GetString("ControlYourHardware", MainWindow.MycultureInfo);
            // Joins two separate resource strings with one space.
            this.Step7Describe.Text = MainWindow.MyresourceManager.GetString("ControlYourCAMUnderTuning", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("YouCanAlsoOverClockGpu", MainWindow.MycultureInfo);
        }

        /// <summary>
        /// NickNameBG is a placeholder laid over the text box; it is hidden while the box has focus
        /// so typing isn't covered.
        /// </summary>
        private void NickNameTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.NickNameBG.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The placeholder returns only when the box was left empty, so typed text stays visible.
        /// </summary>
        private void NickNameTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.NickNameTextBox.Text.Length <= 0)
                this.NickNameBG.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Clicking the placeholder hides it and forwards focus to the real text box.
        /// </summary>
        private void NickNameBG_GotFocus(object sender, RoutedEventArgs e)
        {
            this.NickNameBG.Visibility = Visibility.Hidden;
            this.NickNameTextBox.Focus();
        }

        /// <summary>
        /// Hides the host overlay and resets the panels; NewIndex and OldIndex keep their values.
        /// </summary>
        private void DisMiss_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainWindow.TutorialPage.Visibility = Visibility.Collapsed;
            this.Clear();
        }

        /// <summary>
        /// Applies the nickname typed on the walkthrough; called by NEXT_MouseLeftButtonDown, not
        /// wired as a handler (it takes no arguments).
        /// </summary>
        private void NamePC_MouseLeftButtonDown()
        {
            try
            {
                string hostNickname = "";
                // An empty box falls back to SetMultipleServer.ConnectToHostName for display, e.g.
                // no text shows the host name everywhere below.
                if (this.NickNameTextBox.Text.ToString() == "")
                    hostNickname = SetMultipleServer.ConnectToHostName;
                else
                    hostNickname = this.NickNameTextBox.Text.ToString();
                // The settings field gets the raw box text, which can be empty even when the host
                // name is displayed.
                SetMultipleServer.CamPageRoot.LocalHostNickname = this.NickNameTextBox.Text.ToString();
                MainWindow.SpecAllView.YourComputerText.Text = hostNickname;
                MainWindow.ShowCurrentHost.Content = hostNickname;
                MainWindow.MinCAMScreen.UserNameLB.Content = hostNickname;
                // The host list is updated only while its grid is visible, at SelectedIndex, and
                // with the raw box text rather than the fallback.
                if (MainWindow.ChangeHostGrid.Visibility == Visibility.Visible)
                    ((Label)MainWindow.ChangeHostList.HostListStackPanel.Children[MainWindow.ChangeHostList.SelectedIndex]).Content = this.NickNameTextBox.Text.ToString();
                // Passes the connected host name together with the stored nickname so the login
                // window can rename its entry.
                MainWindow.LoginWindow.ChangeHostNickname(SetMultipleServer.ConnectToHostName, SetMultipleServer.CamPageRoot.LocalHostNickname);

                // Rebuilds the texts that embed the nickname, which now reads the new
                // ShowCurrentHost.Content.
                this.ChangeLanguage();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void NextBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Next();
        }

        /// <summary>
        /// Advances first, then applies the nickname and the chosen color;
        /// NamePC_MouseLeftButtonDown catches its own errors, so a naming failure doesn't stop the
        /// color from being saved.
        /// </summary>
        private void NEXT_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.Next();
                this.NamePC_MouseLeftButtonDown();

                // Only runs after a swatch was clicked; otherwise the accent already stored in
                // settings stays.
                if (_isSelectColor)
                {
                    // Copies R, G and B into the settings root and saves the whole root to
                    // CamPageXMLPath; alpha isn't stored.
                    SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R = _colorSample.R;
                    SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G = _colorSample.G;
                    SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B = _colorSample.B;
                    _processXML.SaveXMLRecord<CamPageRootTabItem>(SetMultipleServer.CamPageRoot, CamPageXMLPath);
                    // The settings window may not exist yet; when it does, its general page gets
                    // the same color with alpha 255.
                    if (MainWindow.SettingWindows != null)
                    {
                        MainWindow.SettingWindows.SettingsGeneral.ColorWindowsOk(System.Drawing.Color.FromArgb(255, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.R, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.G, SetMultipleServer.CamPageRoot.CAMSetting.InterfaceAccentColor.B));
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void BackBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Back();
        }

        /// <summary>
        /// 往前一步
        /// </summary>
        public void Next()
        {
            // Increments before choosing the case, and hides the mask every time; only case 2
            // shows it again.
            this.NewIndex++;
            this.TutorialMask.Visibility = Visibility.Collapsed;
            // Step 7 is skipped when the tuning tab is hidden: from 6, Next yields 7, which
            // becomes 8, so the final panel follows the FPS panel directly.
            if (this.NewIndex == 7 && MainWindow.MainSectionSwitch.TuningTab.Visibility != Visibility.Visible)
                this.NewIndex = 8;
            // Each case first switches the main window to the tab the step describes, then swaps
            // panels; values above 8 match no case, so NewIndex keeps growing while the display
            // stays as is.
            switch (this.NewIndex)
            {
                case 2:
                    MainWindow.MainSectionSwitch.TabClick("DashBoard");
                    this.TutorialMask.Visibility = Visibility.Visible;
                    this.NewStep1.Visibility = Visibility.Collapsed;
                    this.NewStep2.Visibility = Visibility.Visible;
                    break;
                case 3:
                    MainWindow.MainSectionSwitch.TabClick("DashBoard");
                    this.NewStep2.Visibility = Visibility.Collapsed;
                    this.NewStep3.Visibility = Visibility.Visible;
                    break;
                case 4:
                    MainWindow.MainSectionSwitch.TabClick("DashBoard");
                    this.NewStep3.Visibility = Visibility.Collapsed;
                    this.NewStep4.Visibility = Visibility.Visible;
                    break;
                case 5:
                    MainWindow.MainSectionSwitch.TabClick("Specs");
                    this.NewStep4.Visibility = Visibility.Collapsed;
                    this.NewStep5.Visibility = Visibility.Visible;
                    break;
                case 6:
                    MainWindow.MainSectionSwitch.TabClick("Fps");
                    this.NewStep5.Visibility = Visibility.Collapsed;
                    this.NewStep6.Visibility = Visibility.Visible;
                    break;
                case 7:
                    MainWindow.MainSectionSwitch.TabClick("Tuning");

                    this.NewStep6.Visibility = Visibility.Collapsed;
                    this.NewStep7.Visibility = Visibility.Visible;
                    break;
                case 8:
                    MainWindow.MainSectionSwitch.TabClick("DashBoard");
                    // Both are collapsed because step 8 can be reached from step 6 (tuning
                    // skipped) or from step 7.
                    this.NewStep6.Visibility = Visibility.Collapsed;
                    this.NewStep7.Visibility = Visibility.Collapsed;
                    this.NewStep8.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// 往後一步
        /// </summary>
        public void Back()
        {
            try
            {
                // Decrements first; only targets 3 through 6 change panels, so any other value
                // leaves the display as is while NewIndex still moves, and the mask is never
                // touched here.
                this.NewIndex--;
                switch (this.NewIndex)
                {
                    case 3:
                        MainWindow.MainSectionSwitch.TabClick("DashBoard");
                        this.NewStep3.Visibility = Visibility.Visible;
                        this.NewStep4.Visibility = Visibility.Collapsed;
                        break;
                    case 4:
                        MainWindow.MainSectionSwitch.TabClick("DashBoard");
                        this.NewStep4.Visibility = Visibility.Visible;
                        this.NewStep5.Visibility = Visibility.Collapsed;
                        break;
                    case 5:
                        MainWindow.MainSectionSwitch.TabClick("Specs");
                        this.NewStep5.Visibility = Visibility.Visible;
                        this.NewStep6.Visibility = Visibility.Collapsed;
                        break;
                    case 6:
                        MainWindow.MainSectionSwitch.TabClick("Fps");
                        this.NewStep6.Visibility = Visibility.Visible;
                        // Going back from step 7 collapses NewStep7 and restores the FPS step.
                        this.NewStep7.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// 清除教學頁顯示
        /// </summary>
        public void Clear()
        {
            // Hides both tutorials and the mask, and makes NewStep1 the only visible walkthrough
            // panel; StartTutorial collapses it again when no account is logged in.
            this.OldTutorial.Visibility = Visibility.Collapsed;
            this.NewTutorial.Visibility = Visibility.Collapsed;
            this.TutorialMask.Visibility = Visibility.Collapsed;
            this.NewStep1.Visibility = Visibility.Visible;
            this.NewStep2.Visibility = Visibility.Collapsed;
            this.NewStep3.Visibility = Visibility.Collapsed;
            this.NewStep4.Visibility = Visibility.Collapsed;
            this.NewStep5.Visibility = Visibility.Collapsed;
            this.NewStep6.Visibility = Visibility.Collapsed;
            this.NewStep7.Visibility = Visibility.Collapsed;
            this.NewStep8.Visibility = Visibility.Collapsed;
        }

        ///////////////////////////以下是舊教學用的Method///////////////////////////
        private void OldEllipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The page number is the ellipse's name after its first ten characters, e.g.
            // "OldEllipse3" → "3" → 3; a name not ending in digits after that prefix makes
            // int.Parse throw, and this handler has no catch.
            var elllipse = (Ellipse)sender;
            int index = int.Parse(elllipse.Name.Remove(0, 10));

            this.OldTutorialSwitchPage(index);
        }


        /// <summary>
        /// 切換頁面
        /// </summary>
        /// <param name="index">頁碼</param>
        public void OldTutorialSwitchPage(int index)
        {
            // All four ellipses are reset to gray and all images and descriptions hidden before
            // one page is highlighted; an index outside 1–4 leaves everything hidden and OldIndex
            // unchanged.
            this.OldEllipse1.Fill = new SolidColorBrush(Color.FromRgb(204, 204, 204));
            this.OldEllipse2.Fill = new SolidColorBrush(Color.FromRgb(204, 204, 204));
            this.OldEllipse3.Fill = new SolidColorBrush(Color.FromRgb(204, 204, 204));
            this.OldEllipse4.Fill = new SolidColorBrush(Color.FromRgb(204, 204, 204));
            this.OldImage1.Visibility = Visibility.Collapsed;
            this.OldImage2.Visibility = Visibility.Collapsed;
            this.OldImage3.Visibility = Visibility.Collapsed;
            this.OldImage4.Visibility = Visibility.Collapsed;
            this.OldDescribe1.Visibility = Visibility.Collapsed;
            this.OldDescribe2.Visibility = Visibility.Collapsed;
            this.OldDescribe3.Visibility = Visibility.Collapsed;
            this.OldDescribe4.Visibility = Visibility.Collapsed;

            try
            {
                switch (index)
                {
                    case 1:
                        // Uses the current AccentColorBrush resource, so a color picked from the
                        // swatches also shows on the page indicator.
                        this.OldEllipse1.Fill = (SolidColorBrush)App.Current.Resources["AccentColorBrush"];
                        this.OldImage1.Visibility = Visibility.Visible;
                        this.OldDescribe1.Visibility = Visibility.Visible;
                        this.OldIndex = 1;
                        break;
                    case 2:
                        this.OldEllipse2.Fill = (SolidColorBrush)App.Current.Resources["AccentColorBrush"];
                        this.OldImage2.Visibility = Visibility.Visible;
                        this.OldDescribe2.Visibility = Visibility.Visible;
                        this.OldIndex = 2;
                        break;
                    case 3:
                        this.OldEllipse3.Fill = (SolidColorBrush)App.Current.Resources["AccentColorBrush"];
                        this.OldImage3.Visibility = Visibility.Visible;
                        this.OldDescribe3.Visibility = Visibility.Visible;
                        this.OldIndex = 3;
                        break;
                    case 4:
                        this.OldEllipse4.Fill = (SolidColorBrush)App.Current.Resources["AccentColorBrush"];
                        this.OldImage4.Visibility = Visibility.Visible;
                        this.OldDescribe4.Visibility = Visibility.Visible;
                        this.OldIndex = 4;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void OldTutorial_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                // A downward wheel (negative delta beyond 50) moves forward and an upward one
                // back, clamped to 1–4; e.g. on page 4 a wheel-down keeps page 4, and a delta
                // between -50 and 50 only redraws the current page.
                if (e.Delta < -50)
                {
                    if (OldIndex < 4)
                        OldIndex++;
                }
                else if (e.Delta > 50)
                {
                    if (OldIndex > 1)
                        OldIndex--;
                }
                OldTutorialSwitchPage(OldIndex);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void NickNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string hostName = this.NickNameTextBox.Text.ToString();
                // Limits nicknames to 30 characters: text of 31 or more is cut to the first 30;
                // setting Text raises this handler again, but then the length is 30 and nothing
                // changes.
                if (hostName.Length >= 31)
                {
                    hostName = hostName.Remove(30);
                    this.NickNameTextBox.Text = hostName;
                    // Puts the caret at the end, since replacing Text would otherwise move it.
                    this.NickNameTextBox.Select(hostName.Length, 0);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void DragArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Marking the event handled keeps it from bubbling to parent elements; DragMove
                // throws if the left button isn't pressed, which the catch posts.
                e.Handled = true;
                MainWindow.DragMove();
                MainWindow.WindowState = WindowState.Normal;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Applies _colorSample live as the accent brush and a banner brush derived from it by
        /// MainWindow.GetInterfaceColor; replacing the resource entries updates controls that
        /// reference them dynamically, but nothing is saved until the NEXT step.
        /// </summary>
        private void RunInterfaceColor()
        {
            try
            {
                App.Current.Resources["AccentColorBrush"] = new SolidColorBrush(Color.FromRgb(_colorSample.R, _colorSample.G, _colorSample.B));
                var accessoryColor = MainWindow.GetInterfaceColor(new GarvanorComponentSetting.ColorRGB()
                {
                    R = _colorSample.R,
                    G = _colorSample.G,
                    B = _colorSample.B
                });
                App.Current.Resources["BannerColorBrush"] = new SolidColorBrush(Color.FromRgb(accessoryColor.R, accessoryColor.G, accessoryColor.B));

                // The banner is repainted only when it isn't a picture banner, so a banner image
                // stays in place.
                if (SettingsGeneral.IsPictureBanner == false)
                {
                    MainWindow.UpdateBanner(System.Drawing.Color.FromArgb(accessoryColor.R, accessoryColor.G, accessoryColor.B));
                }

                // Runs after both brushes are in place so the actions see the new values.
                AccentColorActionBucket.Run();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Handler for the first swatch: unlike the other swatches it sets fixed accent and banner
        /// RGB values directly, draws the banner from MainWindow._defaultBackColor without checking
        /// IsPictureBanner, and runs the accent actions before repainting the banner.
        /// </summary>
        private void DefaultColor0_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _isSelectColor = true;
                ResetBorder();

                // A 2-pixel border marks the selected swatch; ResetBorder has just cleared all
                // others.
                DefaultColor0.BorderThickness = new Thickness()
                {
                    Top = 2,
                    Bottom = 2,
                    Left = 2,
                    Right = 2
                };

                App.Current.Resources["AccentColorBrush"] = new SolidColorBrush(Color.FromRgb(210, 222, 42));
                App.Current.Resources["BannerColorBrush"] = new SolidColorBrush(Color.FromRgb(52, 59, 63));
                AccentColorActionBucket.Run();
                var accessoryColor = MainWindow.GetInterfaceColor(MainWindow._defaultBackColor);
                MainWindow.UpdateBanner(System.Drawing.Color.FromArgb(accessoryColor.R, accessoryColor.G, accessoryColor.B));
                // Stored last with the same RGB as the accent brush so NEXT_MouseLeftButtonDown
                // saves the color that is now shown.
                _colorSample = Color.FromRgb(210, 222, 42);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Shared handler for the other swatches: the color is read from the clicked Border's
        /// background, which must be a SolidColorBrush or the cast throws and the catch posts it.
        /// </summary>
        private void DefaultColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _isSelectColor = true;
                ResetBorder();
                ((Border)sender).BorderThickness = new Thickness()
                {
                    Top = 2,
                    Bottom = 2,
                    Left = 2,
                    Right = 2
                };

                var border = (Border)sender;
                // Only R, G and B are copied, so any transparency in the swatch brush is dropped.
                _colorSample = Color.FromRgb(((SolidColorBrush)border.Background).Color.R, ((SolidColorBrush)border.Background).Color.G, ((SolidColorBrush)border.Background).Color.B);
                RunInterfaceColor();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Zeroes the border of swatches DefaultColor0 through DefaultColor26 (27 in all) so that,
        /// after a click handler sets one border, at most one swatch appears selected.
        /// </summary>
        private void ResetBorder()
        {
            DefaultColor0.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor1.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor2.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor3.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor4.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor5.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor6.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor7.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor8.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor9.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor10.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor11.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor12.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor13.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor14.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor15.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor16.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor17.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor18.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor19.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor20.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor21.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor22.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor23.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor24.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor25.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
            DefaultColor26.BorderThickness = new Thickness()
            {
                Top = 0,
                Bottom = 0,
                Left = 0,
                Right = 0
            };
        }
    }
}
