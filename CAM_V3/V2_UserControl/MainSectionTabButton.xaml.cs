/*
 * Switches the main window between four full-page sections (DashBoard, Specs, Fps, Tuning), driven
 * either by a row of wide header tabs or by a compact ComboBox shown when space is short. Header
 * mouse clicks and ComboBox item selections all route into TabClick. TabClick hides the section
 * named in _preTab through PreviousTab, records the new name, then shows the new section and its
 * highlighted tab. TabSwitch steps to the next section based on whichever full page is visible,
 * while ChangeLanguage and HeaderChange restyle tab labels and borders. StartRecordSpendTime
 * reports tab visibility changes to the main window's _CamTracker while an account is logged in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl {
    /// <summary>
    /// Interaction logic for MainSectionTabButton.xaml
    /// </summary>
    public partial class MainSectionTabButton : UserControl {
        public MainSectionTabButton() {
            InitializeComponent();
        }

        /// <summary>
        /// The default selection is applied only after Events has attached the handlers, so it
        /// reaches the Selected handlers. Any resulting TabClick for the tab already held in
        /// _preTab returns at once.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            Events();
            MainTabMin.SelectedIndex = 0; //default
        }

        /// <summary>
        /// Every handler is removed before it is added back, so a second Loaded event leaves each
        /// event with exactly one subscription instead of running TabClick twice per click.
        /// </summary>
        private void Events() {
            DashBoardTab.MouseLeftButtonDown -= DashBoardTabClick;
            SpecsTab.MouseLeftButtonDown -= SpecsTabClick;
            FpsTab.MouseLeftButtonDown -= FpsTabClick;
            TuningTab.MouseLeftButtonDown -= TuningTabClick;

            DashBoardItem.Selected -= DashBoardItem_Selected;
            SpecsItem.Selected -= SpecsItem_Selected;
            FpsItem.Selected -= FpsItem_Selected;
            TuningItem.Selected -= TuningItem_Selected;
            GridItem.Selected -= GridItem_Selected;
            HuePlusItem.Selected -= HuePlusItem_Selected;


            DashBoardTab.MouseLeftButtonDown += DashBoardTabClick;
            SpecsTab.MouseLeftButtonDown += SpecsTabClick;
            FpsTab.MouseLeftButtonDown += FpsTabClick;
            TuningItem.Selected += TuningItem_Selected;
            TuningTab.MouseLeftButtonDown += TuningTabClick;

            DashBoardItem.Selected += DashBoardItem_Selected;
            SpecsItem.Selected += SpecsItem_Selected;
            FpsItem.Selected += FpsItem_Selected;
            GridItem.Selected += GridItem_Selected;
            HuePlusItem.Selected += HuePlusItem_Selected;
        }

        /// <summary>
        /// Advances to the next section from the currently visible full page: DashBoard to Specs,
        /// Specs to Fps, Fps to Tuning, and Tuning back to DashBoard. Fps or Tuning is replaced by
        /// DashBoard when its tab is unavailable. If none of the four pages is visible, nothing
        /// changes.
        /// </summary>
        public void TabSwitch() {
            if (SetGraph2.MainWindow.DashboardFullPage.Visibility == Visibility.Visible)
                TabClick("Specs");
            else if (SetGraph2.MainWindow.SpecsFullPage.Visibility == Visibility.Visible) {
                // The two availability tests differ. Fps counts as available unless its tab is
                // Collapsed, so a Hidden Fps tab still takes part, whereas the Tuning tab must be
                // Visible.
                if (FpsTab.Visibility != Visibility.Collapsed)
                    TabClick("Fps");
                else
                    TabClick("DashBoard");
            }
            else if (SetGraph2.MainWindow.FpsFullPage.Visibility == Visibility.Visible) {
                if (TuningTab.Visibility == Visibility.Visible)
                    TabClick("Tuning");
                else
                    TabClick("DashBoard");
            }
            else if (SetGraph2.MainWindow.TuningFullPage.Visibility == Visibility.Visible) {
                TabClick("DashBoard");
            }
        }
        /// <summary>
        /// Name of the section currently shown. It starts as "DashBoard" to match the default page,
        /// and PreviousTab uses it to know what to hide.
        /// </summary>
        private string _preTab = "DashBoard";
        private V2_Class.TabClick tc = new V2_Class.TabClick();

        /// <summary>
        /// Shows the named section and hides the previous one. Names are compared case-sensitively
        /// against the switch labels, so they must match exactly.
        /// </summary>
        public void TabClick(string tab) {
            try {
                // This guard skips redundant work and also stops re-entry. Setting a ComboBox
                // item's IsSelected below raises its Selected event, which calls TabClick again
                // with the same name.
                if (tab == _preTab) return;

                // PreviousTab must run before _preTab is overwritten, because it needs the old
                // name. _preTab must also be updated before any IsSelected assignment, or the
                // re-entrant call from the Selected handler would pass the guard and run the
                // switch a second time.
                PreviousTab(_preTab);
                _preTab = tab;

                switch (tab) {
                    case "DashBoard":
                        // Each tab has a Black and a Blue variant. The Black one is made visible
                        // for the active tab and the Blue one for inactive tabs, the reverse of
                        // what PreviousTab sets.
                        DashboardBlack.Visibility = Visibility.Visible;
                        DashboardBlue.Visibility = Visibility.Collapsed;
                        DashBoardItem.IsSelected = true; //MainTab 最小化 ComboBox雖有連動 但過於機緣偶合 (要是沒連動會有錯) >>改在這添加連動
                        SetGraph2.MainWindow.DashboardFullPage.Visibility = Visibility.Visible;
                        break;
                    case "Specs":
                        SpecsBlack.Visibility = Visibility.Visible;
                        SpecsBlue.Visibility = Visibility.Collapsed;
                        SpecsItem.IsSelected = true;
                        SetGraph2.MainWindow.SpecsFullPage.Visibility = Visibility.Visible;

                        // Entering Specs resets its view: the default panel is shown, the login
                        // mask and More panel are hidden, and any open edit view is closed.
                        SetGraph2.MainWindow.SpecAllView.DefaultView.Visibility = Visibility.Visible;
                        SetGraph2.MainWindow.SpecAllView.LoginMask.Visibility = Visibility.Collapsed;
                        SetGraph2.MainWindow.SpecAllView.MorePanel.Visibility = Visibility.Collapsed;
                        SetGraph2.MainWindow.SpecAllView.CloseEditView();
                        break;
                    case "Fps":
                        FpsBlack.Visibility = Visibility.Visible;
                        FpsBlue.Visibility = Visibility.Collapsed;
                        FpsItem.IsSelected = true;
                        SetGraph2.MainWindow.FpsFullPage.Visibility = Visibility.Visible;

                        // The login mask is only shown here when no account is logged in. This
                        // method never hides it when one is.
                        if(!SetMultipleServer.IsAnyAccountLogin)
                        SetGraph2.MainWindow.FpsPage.LoginMask.Visibility = Visibility.Visible;
                        break;

                    case "Tuning":
                        TuningBlack.Visibility = Visibility.Visible;
                        TuningBlue.Visibility = Visibility.Collapsed;
                        TuningItem.IsSelected = true;
                        SetGraph2.MainWindow.TuningFullPage.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch(Exception ex) {
                // Failures post the stack trace to the global queue as an error. By then
                // PreviousTab may already have hidden the old page and _preTab may already name
                // the new tab.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Reverses the active styling of the named tab: it collapses the Black variant, shows the
        /// Blue one, deselects the ComboBox item and collapses the full page. Setting IsSelected to
        /// false raises Unselected rather than Selected, so it triggers no TabClick. Names matching
        /// no case do nothing.
        /// </summary>
        private void PreviousTab(string preTab) {
            try {
                switch (preTab) {
                    case "DashBoard":
                        DashboardBlack.Visibility = Visibility.Collapsed;
                        DashboardBlue.Visibility = Visibility.Visible;
                        DashBoardItem.IsSelected = false;
                        SetGraph2.MainWindow.DashboardFullPage.Visibility = Visibility.Collapsed;
                        break;
                    case "Specs":
                        SpecsBlack.Visibility = Visibility.Collapsed;
                        SpecsBlue.Visibility = Visibility.Visible;
                        SpecsItem.IsSelected = false;
                        SetGraph2.MainWindow.SpecsFullPage.Visibility = Visibility.Collapsed;
                        break;
                    case "Fps":
                        FpsBlack.Visibility = Visibility.Collapsed;
                        FpsBlue.Visibility = Visibility.Visible;
                        FpsItem.IsSelected = false;
                        SetGraph2.MainWindow.FpsFullPage.Visibility = Visibility.Collapsed;
                        break;

                    case "Tuning":
                        TuningBlack.Visibility = Visibility.Collapsed;
                        TuningBlue.Visibility = Visibility.Visible;
                        TuningItem.IsSelected = false;
                        SetGraph2.MainWindow.TuningFullPage.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            catch(Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Header clicks and the ComboBox selections below call TabClick with the same names. Both
        /// paths therefore share its duplicate guard, and the header and ComboBox stay in step.
        /// </summary>
        private void DashBoardTabClick(object sender, MouseButtonEventArgs e) {
            TabClick("DashBoard");
        }

        private void SpecsTabClick(object sender, MouseButtonEventArgs e) {
            TabClick("Specs");
        }

        private void FpsTabClick(object sender, MouseButtonEventArgs e) {
            TabClick("Fps");
        }

        private void TuningTabClick(object sender, MouseButtonEventArgs e) {
            TabClick("Tuning");
        }

        private void KrakenTabClick(object sender, MouseButtonEventArgs e) {
            TabClick("Kraken");
        }

        private void GridTabClick(object sender, MouseButtonEventArgs e) {
            TabClick("Grid");
        }


        //導覽列MIN ComboBox
        private void DashBoardItem_Selected(object sender, RoutedEventArgs e) {
            TabClick("DashBoard");
        }

        private void SpecsItem_Selected(object sender, RoutedEventArgs e) {
            TabClick("Specs");
        }

        private void FpsItem_Selected(object sender, RoutedEventArgs e) {
            TabClick("Fps");
        }

        private void TuningItem_Selected(object sender, RoutedEventArgs e) {
            TabClick("Tuning");
        }

        private void KrakenItem_Selected(object sender, RoutedEventArgs e) {
            TabClick("Kraken");
        }

        private void GridItem_Selected(object sender, RoutedEventArgs e) {
            TabClick("Grid");
        }
        private void HuePlusItem_Selected(object sender, RoutedEventArgs e) {
            TabClick("HuePlus");
        }

        //Main Tab
        private void MainTab_SizeChanged(object sender, SizeChangedEventArgs e) {
            try {
                // Switches to the compact ComboBox when the new width is less than MainTabMax's
                // current ActualWidth. For example, a new width of 600 against a 720-wide header
                // shows MainTabMin, while 800 shows the full header.
                if (e.NewSize.Width < MainTabMax.ActualWidth) {
                    MainTabMax.Visibility = Visibility.Collapsed;
                    MainTabMin.Visibility = Visibility.Visible;
                }
                else {
                    MainTabMax.Visibility = Visibility.Visible;
                    MainTabMin.Visibility = Visibility.Collapsed;
                }
            }
            catch(Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Reloads tab labels from the main window's resource manager for its current culture, so
        /// call it again after the culture changes. Each tab has three labels (Black, Blue and
        /// ComboBox item) that take the same key, with Specs using "BUILD" and Fps using "GAMES".
        /// </summary>
        public void ChangeLanguage() {
            DashboardBlackText.Text = MainWindow.MyresourceManager.GetString("DASHBOARD", MainWindow.MycultureInfo);
            DashboardBlueText.Text = MainWindow.MyresourceManager.GetString("DASHBOARD", MainWindow.MycultureInfo);
            DashBoardItemText.Text = MainWindow.MyresourceManager.GetString("DASHBOARD", MainWindow.MycultureInfo);
            SpecsBlackText.Text = MainWindow.MyresourceManager.GetString("BUILD", MainWindow.MycultureInfo);
            SpecsBlueText.Text = MainWindow.MyresourceManager.GetString("BUILD", MainWindow.MycultureInfo);
            SpecsItemText.Text = MainWindow.MyresourceManager.GetString("BUILD", MainWindow.MycultureInfo);
            TuningBlackText.Text = MainWindow.MyresourceManager.GetString("TUNING", MainWindow.MycultureInfo);
            TuningBlueText.Text = MainWindow.MyresourceManager.GetString("TUNING", MainWindow.MycultureInfo);
            TuningItemText.Text = MainWindow.MyresourceManager.GetString("TUNING", MainWindow.MycultureInfo);
            FpsBlackText.Text = MainWindow.MyresourceManager.GetString("GAMES", MainWindow.MycultureInfo);
            FpsBlueText.Text = MainWindow.MyresourceManager.GetString("GAMES", MainWindow.MycultureInfo);
            FpsItemText.Text = MainWindow.MyresourceManager.GetString("GAMES", MainWindow.MycultureInfo);
        }
        /// <summary>
        /// 改變Header>>藍色型態
        /// </summary>
        /// <param name="isHeader">是否現在處與Header>>藍色型態</param>
        public void HeaderChange(bool isHeader) {
            try {
                // Only the DashBoard and Specs Blue borders change: their thickness is 1 outside
                // header mode and 0 inside it.
                if (!isHeader) {
                    DashboardBlueBorder.BorderThickness = new Thickness(1);
                    SpecsBlueBorder.BorderThickness = new Thickness(1);
                }
                else {
                    DashboardBlueBorder.BorderThickness = new Thickness(0);
                    SpecsBlueBorder.BorderThickness = new Thickness(0);
                }
            }
            catch(Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// 得知Fps是否是前一個頁面
        /// </summary>
        /// <returns>Fps是否是前一個頁面</returns>
        public bool IfPreviPressedFps() {
            // TabClick sets _preTab to the tab being shown. This therefore returns true when "Fps"
            // was the name most recently accepted by TabClick.
            if (_preTab == "Fps")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Maps a tab's Black StackPanel name to its tracker action index; for example, "FpsBlack"
        /// gives CAMTrackerActionIndex.GameTab. Any other name, including "DashboardBlack", yields
        /// -1.
        /// </summary>
        private int GetRecordIndex(string Name) {
            int index = 0;
            try {
                switch (Name) {
                    case "SpecsBlack":
                        index = CAMTrackerActionIndex.BuildTab;
                        break;
                    case "FpsBlack":
                        index = CAMTrackerActionIndex.GameTab;
                        break;
                    case "TuningBlack":
                        index = CAMTrackerActionIndex.TuningTab;
                        break;
                    case "KrakenBlack":
                        index = CAMTrackerActionIndex.KrakenTab;
                        break;
                    case "GridBlack":
                        index = CAMTrackerActionIndex.GridTab;
                        break;
                    case "HuePlusBlack":
                        index = CAMTrackerActionIndex.HueTab;
                        break;
                    default:
                        index = -1;
                        break;
                }
            }
            catch(Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return index;
        }
        /// <summary>
        /// Visibility-change handler for the Black StackPanels. When a panel appears, the tracker's
        /// previous action is closed first (unless preActionIndex is -1) and timing then starts for
        /// the panel's index. When a panel disappears, timing for it stops. Nothing is recorded
        /// unless an account is logged in and the main window is visible.
        /// </summary>
        private void StartRecordSpendTime(object sender, DependencyPropertyChangedEventArgs e) {
            try {
                if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible) {
                    // The sender must be a StackPanel. Any other sender throws
                    // InvalidCastException, which the catch below reports.
                    StackPanel sp = (StackPanel)sender;
                    int index = GetRecordIndex(sp.Name);

                    // The decision uses the panel's current Visibility property rather than the
                    // event's new value.
                    if (sp.Visibility == Visibility.Visible) {
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex != -1) {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                        }
                        SetGraph2.MainWindow._CamTracker.RecordTimeAction(index, true);
                    }
                    else {
                        if (index != CAMTrackerActionIndex.TuningTab)//tuning沒有登入頁面
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(index, false);
                    }
                }
            }
            catch(Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
    }
}
