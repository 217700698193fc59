/*
 * Drives a WPF panel of RAM load charts that has four period tabs (minute, hour, day, week), a RAM
 * frequency readout, a login mask and a "learn more" panel. Each tab handler resets all tab
 * colours and highlights its own tab. It then shows only that tab's scroll view and calls
 * CheckSecSelected, which opens or closes the shared per-second RAM collection based on both
 * dashboard panels. Finally it writes the period index into the static TraceGraphPointV2 state and
 * redraws the big chart if one is open. IndexOfThis decides which of the two sets of
 * TraceGraphPointV2 fields and print methods an instance uses. Exceptions are caught and their
 * stack traces posted to GlobalMessageQueue instead of being rethrown.
 */
using System;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;


namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// V2AdvancedRAM.xaml 的互動邏輯
    /// </summary>
    public partial class V2AdvancedRAM : UserControl
    {
        /// <summary>
        /// Selects this instance's shared chart state: 2 uses RamPeriodIndex2, RamBigChartOpen2 and
        /// PrintV2BigChart2, and any other value (default 1) uses the unnumbered fields and
        /// PrintV2BigChart.
        /// </summary>
        public int IndexOfThis = 1;
        /// <summary>
        /// Static, so shared by every instance: true while the minute view is visible on the first
        /// (1) or second (2) dashboard panel. CheckSecSelected closes the per-second collection
        /// only when both are false.
        /// </summary>
        public static bool IsSecSelected1 = true;
        public static bool IsSecSelected2 = true;
        /// <summary>
        /// Separate key object for the foreground accent actions, so they are registered under a
        /// different key than the border actions, which use this.
        /// </summary>
        private object _obj = new object();
        public V2AdvancedRAM()
        {
            try
            {
                InitializeComponent();
                // Selects the minute tab at start-up. The handler reads neither sender nor e, so
                // null arguments are accepted.
                LabelButtonMinute_MouseLeftButtonDown(null, null);
                // Re-colours every tab when dark mode changes. The selected tab is inferred from
                // which scroll view is visible. Brushes are re-read from Application resources at
                // that moment so they pick up the new theme. The grey 153,153,153 foreground is a
                // fixed colour, not a resource.
                DarkModeActionBucket.PushAction(this, () =>                {                    if (ScrollViewMinute.Visibility != Visibility.Visible)                    {                        LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];                        LabelButtonMinute.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));                        LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];                    }                    else                    {                        LabelButtonMinute.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];                        LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];                        LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];                    }                    if (ScrollViewHour.Visibility != Visibility.Visible)                    {                        LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];                        LabelButtonHour.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));                        LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];                    }                    else                    {                        LabelButtonHour.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];                        LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];                        LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];                    }                    if (ScrollViewDay.Visibility != Visibility.Visible)                    {                        LabelButtonDay.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];                        LabelButtonDay.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));                        LabelButtonDay.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];                    }                    else                    {                        LabelButtonDay.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];                        LabelButtonDay.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];                        LabelButtonDay.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];                    }                    if (ScrollViewWeek.Visibility != Visibility.Visible)                    {                        LabelButtonWeek.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];                        LabelButtonWeek.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));                        LabelButtonWeek.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];                    }                    else                    {                        LabelButtonWeek.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];                        LabelButtonWeek.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];                        LabelButtonWeek.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];                    }                });
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted; the exception message is not included.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Switches to the hour tab before collapsing the minute button, so the minute view is not
        /// left visible with no button to leave it. The hour handler's CheckSecSelected call can
        /// then close the per-second collection.
        /// </summary>
        public void DisableMinuteChartOption()
        {
            LabelButtonHour_MouseLeftButtonDown(null, null);
            LabelButtonMinute.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Index 0 or 1 (minute, hour) shows the line-chart grid. Any other value, such as 2 or 3
        /// (day, week), shows the bar-series grid, matching what the tab handlers do when the big
        /// chart is open.
        /// </summary>
        public void SetGridForSingleBigChartVisivility(int Index)
        {
            try
            {
                if (Index == 0 || Index == 1)
                {
                    GridForSingleBigChart.Visibility = Visibility.Visible;
                    GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                }
                else
                {
                    GridForSingleBigChart.Visibility = Visibility.Hidden;
                    GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }



        /// <summary>
        /// Hides the detail grid and both big-chart grids. It then clears this instance's open
        /// flag, so later tab clicks stop redrawing the big chart.
        /// </summary>
        private void BackToMultiChartLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DetailDataGrid.Visibility = Visibility.Hidden;
            GridForSingleBigChart.Visibility = Visibility.Hidden;
            GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
            try
            {
                if (IndexOfThis != 2)
                    TraceGraphPointV2.RamBigChartOpen = false;
                else
                    TraceGraphPointV2.RamBigChartOpen2 = false;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }



        /// <summary>
        /// Puts all four tab labels into the unselected look. Every tab handler calls this first
        /// and then restyles only its own label.
        /// </summary>
        private void InitializeLabelButtonColor()
        {
            LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
            LabelButtonMinute.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];

            LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
            LabelButtonHour.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];

            LabelButtonDay.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
            LabelButtonDay.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            LabelButtonDay.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];

            LabelButtonWeek.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
            LabelButtonWeek.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            LabelButtonWeek.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
        }

        /// <summary>
        /// Works on the two dashboard panels reached through SetGraph2.MainWindow, not on this
        /// instance. The collection is opened if either panel shows its minute view and closed only
        /// when neither does. For example, panel 1 on minute and panel 2 on hour gives
        /// IsSecSelected1 true (open) and IsSecSelected2 false, with no close. With both on minute,
        /// OpenCollection2 is called twice.
        /// </summary>
        public void CheckSecSelected()
        {
            try
            {
                // Before the main window is set, nothing changes and both static flags keep their
                // previous values.
                if (SetGraph2.MainWindow == null)
                    return;
                if (SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.ScrollViewMinute.Visibility == Visibility.Visible)
                {
                    IsSecSelected1 = true;
                    SetGraphRealTime.OpenCollection2(SetGraph2.SetAndCleanCharts.CollectionRamSec);
                }
                else
                {
                    IsSecSelected1 = false;
                }
                if (SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.ScrollViewMinute.Visibility == Visibility.Visible)
                {
                    IsSecSelected2 = true;
                    SetGraphRealTime.OpenCollection2(SetGraph2.SetAndCleanCharts.CollectionRamSec);
                }
                else
                {
                    IsSecSelected2 = false;
                }
                if (!IsSecSelected1 && !IsSecSelected2)
                {
                    SetGraphRealTime.CloseCollection2(SetGraph2.SetAndCleanCharts.CollectionRamSec);
                }            }            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Public, unlike the other tab handlers, because the constructor calls it directly. It is
        /// the only tab handler that also hides MorePanel.
        /// </summary>
        public void LabelButtonMinute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                InitializeLabelButtonColor();
                LabelButtonMinute.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                // The foreground action is keyed on _obj and the border action on this, so both
                // are re-applied when the accent colour changes.
                AccentColorActionBucket.PushAction(_obj, () =>                {                    LabelButtonMinute.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];                });
                LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                AccentColorActionBucket.PushAction(this, () =>                {                    LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];                });
                // Exactly one scroll view is left visible. Visibility must be set before
                // CheckSecSelected below, because that method and the dark-mode action read the
                // selected tab from it.
                ScrollViewMinute.Visibility = Visibility.Visible;
                ScrollViewHour.Visibility = Visibility.Hidden;
                ScrollViewDay.Visibility = Visibility.Hidden;
                ScrollViewWeek.Visibility = Visibility.Hidden;
                // The minute and hour views need no login, so the mask is hidden.
                LoginMask.Visibility = Visibility.Hidden;
                MorePanel.Visibility = Visibility.Hidden;
                CheckSecSelected();
                // Period index 0 means minute. If the big chart is open it is redrawn and shown in
                // the line-chart grid.
                if (IndexOfThis != 2)
                {
                    TraceGraphPointV2.RamPeriodIndex = 0;
                    if (TraceGraphPointV2.RamBigChartOpen)
                    {
                        SetGraphBigChart.PrintV2BigChart();
                        GridForSingleBigChart.Visibility = Visibility.Visible;
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    TraceGraphPointV2.RamPeriodIndex2 = 0;
                    if (TraceGraphPointV2.RamBigChartOpen2)
                    {
                        SetGraphBigChart.PrintV2BigChart2();
                        GridForSingleBigChart.Visibility = Visibility.Visible;
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    }
                }
            }            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Same sequence as the minute handler with period index 1, but MorePanel is left as it is.
        /// </summary>
        private void LabelButtonHour_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                InitializeLabelButtonColor();
                LabelButtonHour.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                AccentColorActionBucket.PushAction(_obj, () =>                {                    LabelButtonHour.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];                });
                LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                AccentColorActionBucket.PushAction(this, () =>                {                    LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];                });
                ScrollViewMinute.Visibility = Visibility.Hidden;
                // Hour becomes the only visible view, so CheckSecSelected treats this panel as not
                // on minute.
                ScrollViewHour.Visibility = Visibility.Visible;
                ScrollViewDay.Visibility = Visibility.Hidden;
                ScrollViewWeek.Visibility = Visibility.Hidden;
                LoginMask.Visibility = Visibility.Hidden;
                CheckSecSelected();
                if (IndexOfThis != 2)
                {
                    // Hour still uses the line-chart grid, like minute.
                    TraceGraphPointV2.RamPeriodIndex = 1;
                    if (TraceGraphPointV2.RamBigChartOpen)
                    {
                        SetGraphBigChart.PrintV2BigChart();
                        GridForSingleBigChart.Visibility = Visibility.Visible;
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    TraceGraphPointV2.RamPeriodIndex2 = 1;
                    if (TraceGraphPointV2.RamBigChartOpen2)
                    {
                        SetGraphBigChart.PrintV2BigChart2();
                        GridForSingleBigChart.Visibility = Visibility.Visible;
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Same sequence with period index 2. The login mask is shown when no account is logged in,
        /// and the big chart uses the bar-series grid.
        /// </summary>
        private void LabelButtonDay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                InitializeLabelButtonColor();
                LabelButtonDay.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                AccentColorActionBucket.PushAction(_obj, () =>                {                    LabelButtonDay.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];                });
                LabelButtonDay.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                LabelButtonDay.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                AccentColorActionBucket.PushAction(this, () =>                {                    LabelButtonDay.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];                });
                ScrollViewMinute.Visibility = Visibility.Hidden;
                ScrollViewHour.Visibility = Visibility.Hidden;
                ScrollViewDay.Visibility = Visibility.Visible;
                ScrollViewWeek.Visibility = Visibility.Hidden;
                // Checked after the views switch, so leaving the minute view can close the
                // per-second collection if the other panel is not on minute either.
                CheckSecSelected();
                // This only ever shows the mask; it never hides it. A logged-in user coming from a
                // tab whose mask was visible keeps the mask until the minute or hour tab is
                // clicked.
                if (!SetMultipleServer.IsAnyAccountLogin)
                    LoginMask.Visibility = Visibility.Visible;
                if (IndexOfThis != 2)
                {
                    TraceGraphPointV2.RamPeriodIndex = 2;
                    if (TraceGraphPointV2.RamBigChartOpen)
                    {
                        SetGraphBigChart.PrintV2BigChart();
                        // Day and week draw as bars, so the grids are the reverse of the minute
                        // and hour case.
                        GridForSingleBigChart.Visibility = Visibility.Hidden;
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    TraceGraphPointV2.RamPeriodIndex2 = 2;
                    if (TraceGraphPointV2.RamBigChartOpen2)
                    {
                        SetGraphBigChart.PrintV2BigChart2();
                        GridForSingleBigChart.Visibility = Visibility.Hidden;
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Same as the day handler with period index 3: login check, then bar-series grid.
        /// </summary>
        private void LabelButtonWeek_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                InitializeLabelButtonColor();
                LabelButtonWeek.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                AccentColorActionBucket.PushAction(_obj, () =>                {                    LabelButtonWeek.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];                });
                LabelButtonWeek.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                LabelButtonWeek.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                AccentColorActionBucket.PushAction(this, () =>                {                    LabelButtonWeek.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];                });
                ScrollViewMinute.Visibility = Visibility.Hidden;
                ScrollViewHour.Visibility = Visibility.Hidden;
                ScrollViewDay.Visibility = Visibility.Hidden;
                ScrollViewWeek.Visibility = Visibility.Visible;
                CheckSecSelected();
                if (!SetMultipleServer.IsAnyAccountLogin)
                    LoginMask.Visibility = Visibility.Visible;
                if (IndexOfThis != 2)
                {
                    // Period index 3 means week for the first set of fields.
                    TraceGraphPointV2.RamPeriodIndex = 3;
                    if (TraceGraphPointV2.RamBigChartOpen)
                    {
                        SetGraphBigChart.PrintV2BigChart();
                        GridForSingleBigChart.Visibility = Visibility.Hidden;
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    TraceGraphPointV2.RamPeriodIndex2 = 3;
                    if (TraceGraphPointV2.RamBigChartOpen2)
                    {
                        SetGraphBigChart.PrintV2BigChart2();
                        GridForSingleBigChart.Visibility = Visibility.Hidden;
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Turns the vertical wheel into horizontal scrolling. A positive Delta (wheel away from
        /// the user) scrolls one line left, while zero or a negative Delta scrolls right. Setting
        /// Handled stops the ScrollViewer's default vertical scroll.
        /// </summary>
        private void ScrollView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // The sender must be a ScrollViewer; any other sender throws here and is posted as
                // an error.
                ScrollViewer scv = (ScrollViewer)sender;
                if (e.Delta > 0)
                    scv.LineLeft();
                else
                    scv.LineRight();
                e.Handled = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        

        /// <summary>
        /// Appends the unit to the raw value, so 3200 becomes "3200 MHz". There is no try block, so
        /// a null data or RAM value throws to the caller.
        /// </summary>
        public void PrintRamStatus(MyComputer data)
        {            Frequency.Content = data.RAM.Frequency + " MHz";        }
        /// <summary>
        /// Delegates entirely to PrintRamStatus.
        /// </summary>
        public void UpdateAdvancedRamData(MyComputer data)
        {
            PrintRamStatus(data);
        }



        /// <summary>
        /// Looks up every label through the main window's resource manager and current culture.
        /// Composite titles are joined with single spaces, for example the "RAM", "Load" and
        /// "Graphs" entries. MoreBtn and LearnMoreTB share one key, as do LoginText and LoginText2.
        /// </summary>
        public void ChangeLanguage()
        {
            MoreBtn.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            LearnMoreTB.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            LoinToContinueText.Content = MainWindow.MyresourceManager.GetString("PleaseLogInToContinue", MainWindow.MycultureInfo);
            RamTitleText.Content = MainWindow.MyresourceManager.GetString("RAM", MainWindow.MycultureInfo) + " "
                + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo) +" "+ MainWindow.MyresourceManager.GetString("Graphs", MainWindow.MycultureInfo);
            LabelButtonMinute.Content = MainWindow.MyresourceManager.GetString("MINUTE2", MainWindow.MycultureInfo);
            LabelButtonHour.Content = MainWindow.MyresourceManager.GetString("HOUR", MainWindow.MycultureInfo);
            LabelButtonDay.Content = MainWindow.MyresourceManager.GetString("DAY", MainWindow.MycultureInfo);
            LabelButtonWeek.Content = MainWindow.MyresourceManager.GetString("WEEK", MainWindow.MycultureInfo);
            RamStatusText.Content = MainWindow.MyresourceManager.GetString("RAM", MainWindow.MycultureInfo) + " "
                + MainWindow.MyresourceManager.GetString("Status", MainWindow.MycultureInfo);
            FrequencyText.Content = MainWindow.MyresourceManager.GetString("Frequency", MainWindow.MycultureInfo);
            BackText.Content = MainWindow.MyresourceManager.GetString("Back2", MainWindow.MycultureInfo);
            LoadWording.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);
            LoginText.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            LoginText2.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);        }

        /// <summary>
        /// Acts on whichever Label raised the event.
        /// </summary>
        private void LabelButtonMinute_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // SolidColorBrush.ToString gives the colour string, so this compares colours
                // rather than brush instances. The selected tab has the BackgroundColor
                // background, so only unselected tabs get the semi-transparent grey hover border
                // (alpha 153).
                if (((Label)sender).Background.ToString() != ((SolidColorBrush)Application.Current.Resources["BackgroundColor"]).ToString())
                    ((Label)sender).BorderBrush = new SolidColorBrush(Color.FromArgb(153, 153, 153, 153));
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Undoes the hover border on unselected tabs by restoring the BackgroundColor border. The
        /// selected tab keeps its accent border because the same background test skips it.
        /// </summary>
        private void LabelButtonMinute_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (((Label)sender).Background.ToString() != ((SolidColorBrush)Application.Current.Resources["BackgroundColor"]).ToString())
                    ((Label)sender).BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void MoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the "learn more" panel. The minute tab handler, the close button and the login
            // link hide it again.
            MorePanel.Visibility = Visibility.Visible;
        }

        private void ExitMoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Closes the "learn more" panel first, then runs the main toolbar's login/logout click
        /// handler with null arguments.
        /// </summary>
        private void LoginEnter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Hidden;
            // Throws if SetGraph2.MainWindow is null; unlike most handlers here, this one has no
            // try block.
            SetGraph2.MainWindow.MainWinToolbar.BtnLogInOut_MouseLeftButtonDown(null, null);
        }

    }
}
