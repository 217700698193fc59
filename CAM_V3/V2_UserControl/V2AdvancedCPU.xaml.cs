/*
 * Drives a CPU detail panel that can sit in either of two side bars. Four period tabs (minute,
 * hour, day, week) switch which chart scroll view is visible, restyle the tabs, and write the
 * chosen period into shared TraceGraphPointV2 state. When the big chart is open, they also redraw
 * it through SetGraphBigChart. IndexOfThis picks which set of shared statics an instance reads and
 * writes: CpuPeriodIndex, CpuBigChartOpen and CpuBigChartIndex, or their "2" counterparts. Every
 * tab switch also runs CheckSecSelected, which inspects both side bars' CPU parts to open or close
 * the per-second CPU collections. UpdateAdvancedCpuData refreshes the temperature and status
 * labels from a MyComputer snapshot, and ChangeLanguage reloads every label text.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Visibility = System.Windows.Visibility;
using SetGraph2 = CAMV2.SetGraph2;
using GlobalMessageQueue = CAMV2.Hardware.Detect.GlobalMessageQueue;
using Detect = CAMV2.Hardware.Detect;
using Telerik.Charting;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// V2AdvancedCPU.xaml 的互動邏輯
    /// </summary>
    public partial class V2AdvancedCPU : UserControl
    {
        /// <summary>
        /// Shared by every instance. It is true while the minute view of the CPU part in the first
        /// side bar is visible, as last computed by CheckSecSelected.
        /// </summary>
        public static bool IsSecSelected1 = true;
        /// <summary>
        /// Same as IsSecSelected1, but for the CPU part hosted in the second side bar;
        /// CheckSecSelected sets both flags on each run.
        /// </summary>
        public static bool IsSecSelected2 = true;

        public int IndexOfThis = 1;//靠在哪個側欄上(給第一個側欄用的就是1，第二個側欄用的就是2)
        /// <summary>
        /// Key for the tab foreground actions pushed to AccentColorActionBucket. The border actions
        /// use this instance as their key, so the two kinds of action are pushed under different
        /// keys.
        /// </summary>
        object _obj = new object();

        public V2AdvancedCPU()
        {
            InitializeComponent();
            // This call must come after InitializeComponent because it styles and shows named
            // elements. The handler ignores sender and args, so passing nulls is enough to make
            // minute the starting tab. IndexOfThis still holds its initial 1 here, so this call
            // writes the first side bar's CpuPeriodIndex and checks the first side bar's
            // CpuBigChartOpen.
            LabelButtonMinute_MouseLeftButtonDown(null, null);

            // Restyles each tab from whether its own scroll view is visible right now, not from
            // which tab was last clicked. A theme switch therefore reapplies the selected and
            // unselected looks using the new resource brushes.
            Action action = () =>
            {
                try
                {
                    if (ScrollViewMinute.Visibility != Visibility.Visible)
                    {
                        LabelButtonMinute.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];
                        LabelButtonMinute.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99));
                        LabelButtonMinute.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                    }
                    else
                    {
                        LabelButtonMinute.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                        LabelButtonMinute.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                        LabelButtonMinute.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                    }

                    if (ScrollViewHour.Visibility != Visibility.Visible)
                    {
                        LabelButtonHour.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];
                        LabelButtonHour.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99));
                        LabelButtonHour.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                    }
                    else
                    {
                        LabelButtonHour.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                        LabelButtonHour.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                        LabelButtonHour.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                    }

                    if (ScrollViewDay.Visibility != Visibility.Visible)
                    {
                        LabelButtonDay.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];
                        LabelButtonDay.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99));
                        LabelButtonDay.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                    }
                    else
                    {
                        LabelButtonDay.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                        LabelButtonDay.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                        LabelButtonDay.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                    }

                    if (ScrollViewWeek.Visibility != Visibility.Visible)
                    {
                        LabelButtonWeek.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];
                        LabelButtonWeek.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99));
                        LabelButtonWeek.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                    }
                    else
                    {
                        LabelButtonWeek.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                        LabelButtonWeek.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                        LabelButtonWeek.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                    }
                }
                catch (Exception ex)
                {
                    // Only the stack trace is posted. If one resource lookup or cast fails, the
                    // tabs after it in this block keep their old colors.
                    GlobalMessageQueue.PostMessage(ex.StackTrace, Detect.MessageType.Error);
                }
            };
            // Registered under this instance, so each CPU panel contributes its own restyling
            // action to the dark-mode bucket.
            V2_Class.DarkModeActionBucket.PushAction(this, action);
        }

        /// <summary>
        /// MINUTE點選鈕禁止顯示
        /// </summary>
        public void DisableMinuteChartOption()
        {
            // Switching to hour first moves the visible chart, period index and highlight off
            // minute, so the selection is not left on the tab that is about to disappear.
            LabelButtonHour_MouseLeftButtonDown(null, null);
            // Collapsed rather than Hidden, so the button also gives up its layout space in the
            // tab row.
            LabelButtonMinute.Visibility = Visibility.Collapsed;
        }

        #region 動態出現的CPU細節控制項

        /// <summary>
        /// 設定這個controls大圖表的顯示與否
        /// Index為0或1時顯示連續線性折線圖，其餘則為Histogram
        /// </summary>
        /// <param name="Index"></param>
        public void SetGridForSingleBigChartVisivility(int Index)
        {
            try
            {
                // The indices match the period tabs: 0 (minute) and 1 (hour) show the line chart
                // grid, and any other value shows the bar series grid. For example, 3 (week) hides
                // GridForSingleBigChart and shows GridForSingleBigChartBarSeries. An out-of-range
                // value such as 7 also lands on the bar grid.
                if (Index == 0 || Index == 1)
                {
                    GridForSingleBigChart.Visibility = Visibility.Visible;//透過index確認要顯示哪一個繪圖控制項
                    GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                }
                else
                {
                    GridForSingleBigChart.Visibility = Visibility.Hidden;//透過index確認要顯示哪一個繪圖控制項
                    GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                }//透過index確認要顯示哪一個繪圖控制項
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Detect.MessageType.Error);
            }
        }

        /// <summary>
        /// 按下來返回CPU大圖表頁
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BackToMultiChartLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hides the detail grid and both big chart grids together, whichever one was showing.
            DetailDataGrid.Visibility = Visibility.Hidden;
            GridForSingleBigChart.Visibility = Visibility.Hidden;//打開的關閉--大圖表
            GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
            try
            {
                // Any value other than 2 counts as the first side bar. Once the flag is cleared,
                // later tab clicks in this panel only update the period index and no longer redraw
                // the big chart.
                if (IndexOfThis != 2)
                    TraceGraphPointV2.CpuBigChartOpen = false;
                else
                    TraceGraphPointV2.CpuBigChartOpen2 = false;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Detect.MessageType.Error);
            }
        }
        #endregion
        #region Button點擊顏色
        /// <summary>
        /// 初始化時段調整按鍵顏色
        /// </summary>
        void InitializeLabelButtonColor()
        {//初始化按鍵顏色
            // Puts all four tabs in the unselected look: tab background, grey 0x99 text, and a
            // border matching the panel background. Every period handler calls this first and then
            // restyles only its own tab.
            LabelButtonMinute.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];
            LabelButtonMinute.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99));
            LabelButtonMinute.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

            LabelButtonHour.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];
            LabelButtonHour.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99));
            LabelButtonHour.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

            LabelButtonDay.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];
            LabelButtonDay.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99));
            LabelButtonDay.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

            LabelButtonWeek.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];
            LabelButtonWeek.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99));
            LabelButtonWeek.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
        }

        /// <summary>
        /// 檢查秒餵數據源選擇狀況，彈性開啟秒為數據源
        /// </summary> 
        public void CheckSecSelected()
        {
            try
            {
                // Without a main window, nothing is opened or closed, and both static flags keep
                // their previous values.
                if (SetGraph2.MainWindow == null)
                    return;


                // Reads the CPU part hosted in each side bar rather than this instance. A click in
                // one panel therefore re-evaluates both panels.
                if (SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.ScrollViewMinute.Visibility == Visibility.Visible)
                {
                    IsSecSelected1 = true;
                    // When both side bars show minute, OpenCollection1 is called twice in the same
                    // pass with the same pair of collections.
                    SetGraphRealTime.OpenCollection1(SetGraph2.SetAndCleanCharts.CollectionCpuSecH, SetGraph2.SetAndCleanCharts.CollectionCpuSecL);
                }
                else
                {
                    IsSecSelected1 = false;
                }

                if (SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.ScrollViewMinute.Visibility == Visibility.Visible)
                {
                    IsSecSelected2 = true;
                    SetGraphRealTime.OpenCollection1(SetGraph2.SetAndCleanCharts.CollectionCpuSecH, SetGraph2.SetAndCleanCharts.CollectionCpuSecL);
                }
                else
                {
                    IsSecSelected2 = false;
                }

                // The per-second collections are closed only when neither side bar shows the
                // minute view. For example, panel 1 on hour and panel 2 on minute keeps them open.
                if (!IsSecSelected1 && !IsSecSelected2)
                {
                    SetGraphRealTime.CloseCollection1(SetGraph2.SetAndCleanCharts.CollectionCpuSecH, SetGraph2.SetAndCleanCharts.CollectionCpuSecL);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Detect.MessageType.Error);
            }
        }

        /// <summary>
        /// 切換呈現的時段，分鐘
        /// </summary>
        public void LabelButtonMinute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Resets all tabs first, so the highlight that follows is the only selected style
                // left.
                InitializeLabelButtonColor();
                LabelButtonMinute.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                // Pushed to AccentColorActionBucket, so this tab's foreground can be reapplied
                // from the current resources when that bucket runs. A new push happens on every
                // click.
                Action action = () =>
                {
                    LabelButtonMinute.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                };
                AccentColorActionBucket.PushAction(_obj, action);

                LabelButtonMinute.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                LabelButtonMinute.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];


                Action action2 = () =>
                {
                    LabelButtonMinute.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                };
                AccentColorActionBucket.PushAction(this, action2);

                // Leaves exactly one of the four scroll views visible. CheckSecSelected must run
                // after these assignments because it reads ScrollViewMinute's visibility.
                ScrollViewMinute.Visibility = Visibility.Visible;//圖示的呈現/隱藏
                ScrollViewHour.Visibility = Visibility.Hidden;
                ScrollViewDay.Visibility = Visibility.Hidden;
                ScrollViewWeek.Visibility = Visibility.Hidden;
                // Minute data is shown without an account, so the login mask is removed. This is
                // the only tab handler that also closes MorePanel.
                LoginMask.Visibility = Visibility.Hidden;
                MorePanel.Visibility = Visibility.Hidden;
                CheckSecSelected();

                // Period index 0 is stored for this side bar. The big chart is redrawn, and
                // switched to the line grid, only when this side bar's big chart is open.
                if (IndexOfThis != 2)
                {
                    TraceGraphPointV2.CpuPeriodIndex = 0;
                    if (TraceGraphPointV2.CpuBigChartOpen)
                    {//如果現在在大圖表
                        SetGraphBigChart.PrintV2BigChart();
                        GridForSingleBigChart.Visibility = Visibility.Visible;//透過index確認要顯示哪一個繪圖控制項
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    TraceGraphPointV2.CpuPeriodIndex2 = 0;
                    if (TraceGraphPointV2.CpuBigChartOpen2)
                    {//如果現在在大圖表
                        SetGraphBigChart.PrintV2BigChart2();
                        GridForSingleBigChart.Visibility = Visibility.Visible;//透過index確認要顯示哪一個繪圖控制項
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Detect.MessageType.Error);
            }
        }
        /// <summary>
        /// 切換呈現的時段，小時
        /// </summary>
        void LabelButtonHour_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same sequence as the minute handler with period index 1, except that MorePanel
                // keeps its current visibility.
                InitializeLabelButtonColor();
                LabelButtonHour.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                Action action = () =>
                {
                    LabelButtonHour.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                };
                AccentColorActionBucket.PushAction(_obj, action);

                LabelButtonHour.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                LabelButtonHour.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];

                Action action2 = () =>
                {
                    LabelButtonHour.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                };
                AccentColorActionBucket.PushAction(this, action2);

                ScrollViewMinute.Visibility = Visibility.Hidden;//圖示的呈現/隱藏
                ScrollViewHour.Visibility = Visibility.Visible;
                ScrollViewDay.Visibility = Visibility.Hidden;
                ScrollViewWeek.Visibility = Visibility.Hidden;
                // Hour data, like minute, hides the login mask regardless of login state.
                LoginMask.Visibility = Visibility.Hidden;

                CheckSecSelected();

                if (IndexOfThis != 2)
                {
                    // Index 1 keeps the big chart on the line series grid, matching
                    // SetGridForSingleBigChartVisivility.
                    TraceGraphPointV2.CpuPeriodIndex = 1;
                    if (TraceGraphPointV2.CpuBigChartOpen)
                    {//如果現在在大圖表
                        SetGraphBigChart.PrintV2BigChart();
                        GridForSingleBigChart.Visibility = Visibility.Visible;//透過index確認要顯示哪一個繪圖控制項
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    TraceGraphPointV2.CpuPeriodIndex2 = 1;
                    if (TraceGraphPointV2.CpuBigChartOpen2)
                    {//如果現在在大圖表
                        SetGraphBigChart.PrintV2BigChart2();
                        GridForSingleBigChart.Visibility = Visibility.Visible;//透過index確認要顯示哪一個繪圖控制項
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Detect.MessageType.Error);
            }
        }
        /// <summary>
        /// 切換呈現的時段，日
        /// </summary>
        void LabelButtonDay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same restyling sequence as the other tabs; this handler stores period index 2.
                InitializeLabelButtonColor();
                LabelButtonDay.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                Action action = () =>
                {
                    LabelButtonDay.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                };
                AccentColorActionBucket.PushAction(_obj, action);

                LabelButtonDay.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                LabelButtonDay.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];

                Action action2 = () =>
                {
                    LabelButtonDay.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                };
                AccentColorActionBucket.PushAction(this, action2);

                ScrollViewMinute.Visibility = Visibility.Hidden;//圖示的呈現/隱藏
                ScrollViewHour.Visibility = Visibility.Hidden;
                ScrollViewDay.Visibility = Visibility.Visible;
                ScrollViewWeek.Visibility = Visibility.Hidden;
                CheckSecSelected();

                // Day data depends on an account. When nobody is logged in, the mask covers the
                // chart. This handler only ever shows the mask; within this file, only the minute
                // and hour handlers hide it.
                if (!SetMultipleServer.IsAnyAccountLogin)
                    LoginMask.Visibility = Visibility.Visible;

                if (IndexOfThis != 2)
                {
                    TraceGraphPointV2.CpuPeriodIndex = 2;
                    // Day and week redraw into the bar series grid, consistent with
                    // SetGridForSingleBigChartVisivility for index 2 and above.
                    if (TraceGraphPointV2.CpuBigChartOpen)
                    {//如果現在在大圖表
                        SetGraphBigChart.PrintV2BigChart();
                        GridForSingleBigChart.Visibility = Visibility.Hidden;//透過index確認要顯示哪一個繪圖控制項
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    TraceGraphPointV2.CpuPeriodIndex2 = 2;
                    if (TraceGraphPointV2.CpuBigChartOpen2)
                    {//如果現在在大圖表
                        SetGraphBigChart.PrintV2BigChart2();
                        GridForSingleBigChart.Visibility = Visibility.Hidden;//透過index確認要顯示哪一個繪圖控制項
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Detect.MessageType.Error);
            }
        }
        /// <summary>
        /// 切換呈現的時段，週
        /// </summary>
        void LabelButtonWeek_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same restyling sequence as the other tabs; this handler stores period index 3.
                InitializeLabelButtonColor();

                LabelButtonWeek.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                Action action = () =>
                {
                    LabelButtonWeek.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                };
                AccentColorActionBucket.PushAction(_obj, action);

                LabelButtonWeek.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                LabelButtonWeek.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];

                Action action2 = () =>
                {
                    LabelButtonWeek.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                };
                AccentColorActionBucket.PushAction(this, action2);

                ScrollViewMinute.Visibility = Visibility.Hidden;//圖示的呈現/隱藏
                ScrollViewHour.Visibility = Visibility.Hidden;
                ScrollViewDay.Visibility = Visibility.Hidden;
                ScrollViewWeek.Visibility = Visibility.Visible;
                CheckSecSelected();

                // Week, like day, shows the login mask when no account is logged in.
                if (!SetMultipleServer.IsAnyAccountLogin)
                    LoginMask.Visibility = Visibility.Visible;

                if (IndexOfThis != 2)
                {
                    // Index 3 is read by SetGraphBigChart when redrawing the first side bar's big
                    // chart.
                    TraceGraphPointV2.CpuPeriodIndex = 3;
                    if (TraceGraphPointV2.CpuBigChartOpen)
                    {//如果現在在大圖表
                        SetGraphBigChart.PrintV2BigChart();
                        GridForSingleBigChart.Visibility = Visibility.Hidden;//透過index確認要顯示哪一個繪圖控制項
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    TraceGraphPointV2.CpuPeriodIndex2 = 3;
                    if (TraceGraphPointV2.CpuBigChartOpen2)
                    {//如果現在在大圖表
                        SetGraphBigChart.PrintV2BigChart2();
                        GridForSingleBigChart.Visibility = Visibility.Hidden;//透過index確認要顯示哪一個繪圖控制項
                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Detect.MessageType.Error);
            }
        }

        void ScrollView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // A sender that is not a ScrollViewer yields null here, and the resulting
                // exception is posted by the catch.
                ScrollViewer scroll = sender as ScrollViewer;
                // Turns the vertical wheel into horizontal scrolling: a positive Delta scrolls one
                // line left and a negative or zero Delta one line right. Although e.Handled shares
                // the else line, it is a separate statement, so it runs in both cases and keeps
                // the wheel from also scrolling vertically.
                if (e.Delta > 0)
                    scroll.LineLeft();
                else
                    scroll.LineRight(); e.Handled = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Detect.MessageType.Error);
            }
        }
        #endregion


        /// <summary>
        /// 打印CPU狀態
        /// </summary>
        public void PrintCpuStatus(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            // Only the first CPU and its first fan are shown. An empty CPUs or Fans list throws,
            // and with no try/catch here the exception reaches the caller. The clock is rounded to
            // 2 decimals using Math.Round's default to-even midpoint rule.
            CoreClock.Content = Math.Round(data.CPUs[0].Clock, 2) + " MHz";
            BusSpeed.Content = data.CPUs[0].BusSpeed + " MHz";
            Multiplier.Content = data.CPUs[0].Multiplier.ToString();
            Voltage.Content = data.CPUs[0].CoreVoltage + " V";
            // The speed is rounded to a whole number before the text replacement. A sensor value
            // of -1 therefore becomes "N/A RPM", while 1499.6 becomes "1500 RPM".
            FanRPM.Content = Math.Round(data.CPUs[0].Fans[0].Speed, 0).ToString().Replace("-1","N/A") + " RPM";
        }

        /// <summary>
        /// 打印CPU最大與最小溫度
        /// </summary>
        public void PrintCPUMaxMinTemp()
        {
            try
            {
                // When the big chart is open, the labels show that one CPU's extremes at the
                // chosen CpuBigChartIndex; otherwise they show the extremes across every CPU.
                if (IndexOfThis != 2)
                {
                    if (TraceGraphPointV2.CpuBigChartOpen)
                    {
                        MaxTemp.Content = V2_Class.CommonMethod.DegreeString(Math.Round(
                            GetMaxMinReadings.MaxMinPerRound.Cpu[TraceGraphPointV2.CpuBigChartIndex].Temperature.Max, 1));
                        MinTemp.Content = V2_Class.CommonMethod.DegreeString(Math.Round(
                            GetMaxMinReadings.MaxMinPerRound.Cpu[TraceGraphPointV2.CpuBigChartIndex].Temperature.Min, 1));
                    }
                    else
                    {
                        // The seeds 0 and 100 take part in the comparisons, so the shown maximum
                        // is never below 0 and the shown minimum never above 100. An empty Cpu
                        // array leaves the labels at 0 and 100. Example: maxima 65.27 and 71.84
                        // with minima 32.1 and 29.96 round to 71.8 and 30 before DegreeString.
                        double max = 0;
                        double min = 100;
                        for (int i = 0; i < GetMaxMinReadings.MaxMinPerRound.Cpu.Length; i++)
                        {
                            if (max < GetMaxMinReadings.MaxMinPerRound.Cpu[i].Temperature.Max)
                                max = GetMaxMinReadings.MaxMinPerRound.Cpu[i].Temperature.Max;
                            if (min > GetMaxMinReadings.MaxMinPerRound.Cpu[i].Temperature.Min)
                                min = GetMaxMinReadings.MaxMinPerRound.Cpu[i].Temperature.Min;
                        }
                        MaxTemp.Content = V2_Class.CommonMethod.DegreeString(Math.Round(max, 1));
                        MinTemp.Content = V2_Class.CommonMethod.DegreeString(Math.Round(min, 1));
                    }
                }
                else
                {
                    // Same logic, but driven by the second side bar's flag and CpuBigChartIndex2.
                    // The aggregate branch is identical for both panels.
                    if (TraceGraphPointV2.CpuBigChartOpen2)
                    {
                        MaxTemp.Content = V2_Class.CommonMethod.DegreeString(Math.Round(
                            GetMaxMinReadings.MaxMinPerRound.Cpu[TraceGraphPointV2.CpuBigChartIndex2].Temperature.Max, 1));
                        MinTemp.Content = V2_Class.CommonMethod.DegreeString(Math.Round(
                            GetMaxMinReadings.MaxMinPerRound.Cpu[TraceGraphPointV2.CpuBigChartIndex2].Temperature.Min, 1));
                    }
                    else
                    {
                        double max = 0;
                        double min = 100;
                        for (int i = 0; i < GetMaxMinReadings.MaxMinPerRound.Cpu.Length; i++)
                        {
                            if (max < GetMaxMinReadings.MaxMinPerRound.Cpu[i].Temperature.Max)
                                max = GetMaxMinReadings.MaxMinPerRound.Cpu[i].Temperature.Max;
                            if (min > GetMaxMinReadings.MaxMinPerRound.Cpu[i].Temperature.Min)
                                min = GetMaxMinReadings.MaxMinPerRound.Cpu[i].Temperature.Min;
                        }
                        MaxTemp.Content = V2_Class.CommonMethod.DegreeString(Math.Round(max, 1));
                        MinTemp.Content = V2_Class.CommonMethod.DegreeString(Math.Round(min, 1));
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, Detect.MessageType.Error);
            }
        }

        /// <summary>
        /// 更新畫面
        /// </summary>
        public void UpdateAdvancedCpuData(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            // Temperatures are printed first inside their own try/catch. A failure in
            // PrintCpuStatus afterwards does not undo them.
            PrintCPUMaxMinTemp();
            PrintCpuStatus(data);
        }        

        public void ChangeLanguage()
        {
            // Every string is looked up in MainWindow.MyresourceManager for
            // MainWindow.MycultureInfo. The labels only change language when this method runs
            // again after the culture changes.
            MoreBtn.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            LearnMoreTB.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            LoinToContinueText.Content = MainWindow.MyresourceManager.GetString("PleaseLogInToContinue", MainWindow.MycultureInfo);
            // The title is built from the CPU, Temperature, Load and Graphs strings joined with
            // spaces and a literal "&". The word order is fixed here for every language.
            CpuTitleText.Content = MainWindow.MyresourceManager.GetString("CPU", MainWindow.MycultureInfo) + " "
                + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo) + " & "
                + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo) + " "
                + MainWindow.MyresourceManager.GetString("Graphs", MainWindow.MycultureInfo);
            // The tab captions are plain text, so a caption change does not touch the selected-tab
            // styling.
            LabelButtonMinute.Content = MainWindow.MyresourceManager.GetString("MINUTE2", MainWindow.MycultureInfo);
            LabelButtonHour.Content = MainWindow.MyresourceManager.GetString("HOUR", MainWindow.MycultureInfo);
            LabelButtonDay.Content = MainWindow.MyresourceManager.GetString("DAY", MainWindow.MycultureInfo);
            LabelButtonWeek.Content = MainWindow.MyresourceManager.GetString("WEEK", MainWindow.MycultureInfo);
            MinText.Content = MainWindow.MyresourceManager.GetString("Min1", MainWindow.MycultureInfo);
            MaxText.Content = MainWindow.MyresourceManager.GetString("Max1", MainWindow.MycultureInfo);
            CpuStatusText.Content = MainWindow.MyresourceManager.GetString("CPU", MainWindow.MycultureInfo) + " "
                + MainWindow.MyresourceManager.GetString("Status", MainWindow.MycultureInfo);
            CoreClockText.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo);
            BusSpeedText.Content = MainWindow.MyresourceManager.GetString("BusSpeed", MainWindow.MycultureInfo);
            MultiplierText.Content = MainWindow.MyresourceManager.GetString("Multiplier", MainWindow.MycultureInfo);
            VoltageText.Content = MainWindow.MyresourceManager.GetString("Voltage", MainWindow.MycultureInfo);
            BackText.Content = MainWindow.MyresourceManager.GetString("Back2", MainWindow.MycultureInfo);

            TempWording.Content = MainWindow.MyresourceManager.GetString("TEMP", MainWindow.MycultureInfo);
            LoadWording.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);
            LoginText.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            LoginText2.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);

            // The two resource strings are joined with no separator, so any space between them
            // must be part of the resource text.
            OfflineDescribeTB.Text = MainWindow.MyresourceManager.GetString("DayAndWeekChartWithAnOnlineAccount", MainWindow.MycultureInfo) + MainWindow.MyresourceManager.GetString("CamCanCaptureAndStoreYourDataToTheCloud", MainWindow.MycultureInfo);

        }

        /// <summary>
        /// Works on sender, so one handler can serve any tab. A tab whose background's string form
        /// equals the BackgroundColor brush is the selected one, because the period handlers give
        /// it that background, and it keeps its accent border. Other tabs get a translucent grey
        /// border (alpha 153) while hovered. Comparing string forms matches equal colors even
        /// across different brush objects.
        /// </summary>
        private void LabelButtonMinute_MouseEnter(object sender, MouseEventArgs e)
        {
            if ((System.Windows.Controls.Control)sender != null)
                if (((System.Windows.Controls.Control)sender).Background.ToString() != ((SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"]).ToString())
                    ((System.Windows.Controls.Control)sender).BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(153, 153, 153, 153));
        }
        /// <summary>
        /// Puts an unselected tab's border back to the panel background color, the same look
        /// InitializeLabelButtonColor gives it. The selected tab's accent border is left untouched.
        /// </summary>
        private void LabelButtonMinute_MouseLeave(object sender, MouseEventArgs e)
        {
            if ((System.Windows.Controls.Control)sender != null)
                if (((System.Windows.Controls.Control)sender).Background.ToString() != ((SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"]).ToString())
                    ((System.Windows.Controls.Control)sender).BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
        }

        /// <summary>
        /// MorePanel is hidden again by the exit button, by the login button, or by selecting the
        /// minute tab.
        /// </summary>
        private void MoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Visible;
        }

        private void ExitMoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Closes the panel before calling the main window toolbar's login/logout handler directly,
        /// with a null sender and null args. SetGraph2.MainWindow must already be set, since a null
        /// here throws and this handler has no try/catch.
        /// </summary>
        private void LoginEnter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Hidden;
            SetGraph2.MainWindow.MainWinToolbar.BtnLogInOut_MouseLeftButtonDown(null,null);
        }
    }
}
