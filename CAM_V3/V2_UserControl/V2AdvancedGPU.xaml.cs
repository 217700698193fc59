/*
 * Drives the GPU section of an advanced dashboard panel: status labels for one selected GPU,
 * minimum and maximum temperatures, and a row of Minute, Hour, Day and Week tabs that swap which
 * chart scroll view is visible. Two instances are reached through the main window
 * (DashboardAdvancedPanel and DashboardAdvancedPanel2). When IndexOfThis is 2, an instance uses
 * the second set of static chart state in TraceGraphPointV2; any other value uses the first set.
 * Each tab handler restyles the buttons, records a period index, lets CheckSecSelected open or
 * close the per-second data collections, and redraws the big chart if one is open.
 * UpdateAdvancedGpuData is the entry point for fresh readings; it keeps the MyComputer snapshot,
 * which the previous and next buttons use to cycle the static SelectedGpuTh shared by every
 * instance.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CAMV2.V2_Class;
using CAMV2.Hardware.Detect;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// V2AdvancedGPU.xaml 的互動邏輯
    /// </summary>
    public partial class V2AdvancedGPU : UserControl
    {
        /// <summary>
        /// Used only as the key under which the tab handlers register their foreground-colour
        /// delegates with AccentColorActionBucket; the border delegates are registered under this
        /// instance instead.
        /// </summary>
        object _obj = new object();
        /// <summary>
        /// Latest MyComputer snapshot, set by SetLocalData and by every PrintGpuStatus call. The
        /// previous/next buttons read its GPU count to wrap SelectedGpuTh, and ChangeLanguage reads
        /// it to choose the header format.
        /// </summary>
        MyComputer _localData = null;

        /// <summary>
        /// Zero-based index of the GPU whose clocks, fan and memory load are shown. Because it is
        /// static, every instance shares it, so cycling GPUs in one panel also changes the GPU the
        /// other panel prints on its next update.
        /// </summary>
        public static int SelectedGpuTh = 0;
        /// <summary>
        /// Set by CheckSecSelected to whether the first dashboard panel's minute scroll view is
        /// visible.
        /// </summary>
        public static bool IsSecSelected1 = true;
        /// <summary>
        /// Same as IsSecSelected1 but for DashboardAdvancedPanel2; the per-second collections are
        /// closed only when both flags are false.
        /// </summary>
        public static bool IsSecSelected2 = true;

        /// <summary>
        /// Builds the control with the Minute tab selected by calling the minute handler directly
        /// with a null sender and null args, which that handler never reads. It then registers a
        /// dark-mode delegate with DarkModeActionBucket that restyles each of the four tab buttons
        /// according to whether its scroll view is visible. Exceptions are posted to
        /// GlobalMessageQueue rather than thrown.
        /// </summary>
        public V2AdvancedGPU()
        {
            try
            {
                this.InitializeComponent();

                LabelButtonMinute_MouseLeftButtonDown(null, null);

                DarkModeActionBucket.PushAction(this, delegate
                {
                    try
                    {
                        // The selected tab is identified by which scroll view is visible rather
                        // than by a stored index. The visible one gets the banner foreground, the
                        // background colour and the accent border; the others get the tab
                        // background, grey 153,153,153 text and a border matching the background.
                        if (ScrollViewMinute.Visibility != Visibility.Visible)
                        {
                            LabelButtonMinute.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];

                            LabelButtonMinute.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(153, 153, 153));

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

                            LabelButtonHour.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(153,
                                153, 153));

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

                            LabelButtonDay.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(153,
                                153, 153));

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

                            LabelButtonWeek.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(153,
                                153, 153));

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
                        GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                    }
                });
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Only stores the snapshot; UpdateAdvancedGpuData calls it when the control first gets GPU
        /// data or while its header still reads exactly "GPU".
        /// </summary>
        private void SetLocalData(MyComputer data)
        {
            _localData = data;
        }


        /// <summary>
        /// Which dashboard panel this instance belongs to. A value of 2 selects GpuPeriodIndex2,
        /// GpuBigChartOpen2, GpuBigChartIndex2 and PrintV2BigChart2; 1 or any other value selects
        /// their unsuffixed counterparts.
        /// </summary>
        public int IndexOfThis = 1;

        /// <summary>
        /// Selects the Hour tab before collapsing the Minute button, so the control is not left
        /// showing a selected tab that can no longer be seen. Exceptions are logged through
        /// ErrorXMLProcess as well as posted to the queue.
        /// </summary>
        public void DisableMinuteChartOption()
        {
            try
            {
                LabelButtonHour_MouseLeftButtonDown(null, null);

                LabelButtonMinute.Visibility = Visibility.Collapsed;
            }
            catch (Exception exc)
            {
                ErrorXMLProcess.ExceptionForClient(exc);
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Chooses which big-chart grid is visible for a period index. Index 0 (minute) and 1
        /// (hour) show the line-chart grid GridForSingleBigChart; every other value, such as 2 for
        /// day or 3 for week, shows GridForSingleBigChartBarSeries. After this call exactly one of
        /// the two grids is visible.
        /// </summary>
        public void SetGridForSingleBigChartVisivility(int Index)
        {
            if (Index == 0 || Index == 1)
            {
                GridForSingleBigChart.Visibility = Visibility.Visible;
                GridForSingleBigChartBarSeries.Visibility = Visibility.Collapsed;
            }
            else
            {
                GridForSingleBigChart.Visibility = Visibility.Collapsed;
                GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Returns from the single big chart to the multi-chart view by hiding the detail grid and
        /// both big-chart grids. It then clears the open flag for this instance's panel, so later
        /// tab clicks and PrintGPUMaxMinTemp no longer treat a big chart as shown.
        /// </summary>
        public void BackToMultiChartLabel_MouseLeftButtonDown
            (object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DetailDataGrid.Visibility = Visibility.Collapsed;

            GridForSingleBigChart.Visibility = Visibility.Collapsed;

            GridForSingleBigChartBarSeries.Visibility = Visibility.Collapsed;

            try
            {
                // IndexOfThis of 2 clears the second panel's flag; any other value clears the
                // first panel's.
                if (!(IndexOfThis == 2))
                    TraceGraphPointV2.GpuBigChartOpen = false;
                else
                    TraceGraphPointV2.GpuBigChartOpen2 = false;
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Resets all four tab buttons to the unselected look: tab background, grey 153,153,153
        /// text, and a border in the background colour. Every tab handler calls this first and then
        /// paints only its own button as selected.
        /// </summary>
        private void InitializeLabelButtonColor()
        {
            LabelButtonMinute.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];

            LabelButtonMinute.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(153,
                153, 153));

            LabelButtonMinute.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

            LabelButtonHour.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];

            LabelButtonHour.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(153,
                153, 153));

            LabelButtonHour.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

            LabelButtonDay.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];

            LabelButtonDay.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(153,
                153, 153));

            LabelButtonDay.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

            LabelButtonWeek.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["TabButtonBackground"];

            LabelButtonWeek.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(153,
                153, 153));

            LabelButtonWeek.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
        }


        #region 按下時間選項

        /// <summary>
        /// Decides whether the per-second GPU collections (CollectionGpuSecH and CollectionGpuSecL)
        /// are opened or closed. It checks the minute scroll view of both dashboard panels on the
        /// main window, not only this instance. OpenCollection1 is called once for each panel
        /// showing its minute view, so twice if both do; CloseCollection1 runs only when neither
        /// does. Example: panel 1 on Minute and panel 2 on Day leave IsSecSelected1 true and
        /// IsSecSelected2 false, so the collections stay open.
        /// </summary>
        public void CheckSecSelected()
        {
            try
            {
                // Returns before touching either panel while SetGraph2.MainWindow is still null,
                // which leaves both IsSecSelected flags unchanged.
                if (SetGraph2.MainWindow == null) return;
                if (SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.ScrollViewMinute.Visibility == Visibility.Visible)
                {
                    IsSecSelected1 = true;

                    SetGraphRealTime.OpenCollection1(SetGraph2.SetAndCleanCharts.CollectionGpuSecH,
                        SetGraph2.SetAndCleanCharts.CollectionGpuSecL);
                }
                else
                {
                    IsSecSelected1 = false;
                }

                if (SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.ScrollViewMinute.Visibility == Visibility.Visible)
                {
                    IsSecSelected2 = true;

                    SetGraphRealTime.OpenCollection1(SetGraph2.SetAndCleanCharts.CollectionGpuSecH,
                        SetGraph2.SetAndCleanCharts.CollectionGpuSecL);
                }
                else
                {
                    IsSecSelected2 = false;
                }

                if (!IsSecSelected1 && !IsSecSelected2)
                {
                    SetGraphRealTime.CloseCollection1(SetGraph2.SetAndCleanCharts.CollectionGpuSecH,
                        SetGraph2.SetAndCleanCharts.CollectionGpuSecL);
                }
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Selects the Minute tab. The order matters: ScrollViewMinute must be made visible before
        /// CheckSecSelected runs, because that method reads the scroll views' visibility to decide
        /// about the per-second collections. It records period index 0 for this panel and, when a
        /// big chart is open, redraws it in the line-chart grid. The login mask and the More panel
        /// are both collapsed here.
        /// </summary>
        public void LabelButtonMinute_MouseLeftButtonDown
            (object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                InitializeLabelButtonColor();

                LabelButtonMinute.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];

                // This delegate is registered under _obj and the border delegate below under this,
                // so the foreground and border registrations use different keys.
                AccentColorActionBucket.PushAction(_obj, delegate
                {
                    LabelButtonMinute.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                });

                LabelButtonMinute.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

                LabelButtonMinute.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];

                AccentColorActionBucket.PushAction(this, delegate
                {
                    LabelButtonMinute.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                });

                // Exactly one scroll view is made visible; CheckSecSelected and the dark-mode
                // delegate both work out the selected tab from this.
                ScrollViewMinute.Visibility = Visibility.Visible;

                ScrollViewHour.Visibility = Visibility.Collapsed;

                ScrollViewDay.Visibility = Visibility.Collapsed;

                ScrollViewWeek.Visibility = Visibility.Collapsed;

                LoginMask.Visibility = Visibility.Collapsed;

                MorePanel.Visibility = Visibility.Collapsed;

                CheckSecSelected();

                if (!(IndexOfThis == 2))
                {
                    TraceGraphPointV2.GpuPeriodIndex = 0;

                    // With a big chart open for this panel, it is redrawn for the new period and
                    // shown in the line-chart grid, as SetGridForSingleBigChartVisivility does for
                    // index 0.
                    if (TraceGraphPointV2.GpuBigChartOpen)
                    {
                        SetGraphBigChart.PrintV2BigChart();

                        GridForSingleBigChart.Visibility = Visibility.Visible;

                        GridForSingleBigChartBarSeries.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    TraceGraphPointV2.GpuPeriodIndex2 = 0;

                    if (TraceGraphPointV2.GpuBigChartOpen2)
                    {
                        SetGraphBigChart.PrintV2BigChart2();

                        GridForSingleBigChart.Visibility = Visibility.Visible;

                        GridForSingleBigChartBarSeries.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Selects the Hour tab with the same steps as the minute handler, recording period index 1
        /// and redrawing an open big chart in the line-chart grid. It collapses the login mask but
        /// leaves MorePanel as it is. DisableMinuteChartOption also calls it with null arguments.
        /// </summary>
        private void LabelButtonHour_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                InitializeLabelButtonColor();

                LabelButtonHour.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];

                AccentColorActionBucket.PushAction(_obj, delegate
                {
                    LabelButtonHour.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                });

                LabelButtonHour.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

                LabelButtonHour.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];

                AccentColorActionBucket.PushAction(this, delegate
                {
                    LabelButtonHour.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                });

                ScrollViewMinute.Visibility = Visibility.Collapsed;

                ScrollViewHour.Visibility = Visibility.Visible;

                ScrollViewDay.Visibility = Visibility.Collapsed;

                ScrollViewWeek.Visibility = Visibility.Collapsed;

                LoginMask.Visibility = Visibility.Collapsed;

                // ScrollViewMinute has just been collapsed, so this call closes the per-second
                // collections if the other panel is not on Minute either.
                CheckSecSelected();

                if (!(IndexOfThis == 2))
                {
                    TraceGraphPointV2.GpuPeriodIndex = 1;

                    if (TraceGraphPointV2.GpuBigChartOpen)
                    {
                        SetGraphBigChart.PrintV2BigChart();

                        GridForSingleBigChart.Visibility = Visibility.Visible;

                        GridForSingleBigChartBarSeries.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    TraceGraphPointV2.GpuPeriodIndex2 = 1;

                    if (TraceGraphPointV2.GpuBigChartOpen2)
                    {
                        SetGraphBigChart.PrintV2BigChart2();

                        GridForSingleBigChart.Visibility = Visibility.Visible;

                        GridForSingleBigChartBarSeries.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Selects the Day tab and records period index 2. An open big chart is redrawn in the
        /// bar-series grid instead of the line-chart grid.
        /// </summary>
        private void LabelButtonDay_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                InitializeLabelButtonColor();

                LabelButtonDay.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];

                AccentColorActionBucket.PushAction(_obj, delegate
                {
                    LabelButtonDay.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                });

                LabelButtonDay.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

                LabelButtonDay.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];

                AccentColorActionBucket.PushAction(this, delegate
                {
                    LabelButtonDay.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                });

                ScrollViewMinute.Visibility = Visibility.Collapsed;

                ScrollViewHour.Visibility = Visibility.Collapsed;

                ScrollViewDay.Visibility = Visibility.Visible;

                ScrollViewWeek.Visibility = Visibility.Collapsed;

                CheckSecSelected();

                // When SetMultipleServer reports that no account is logged in, the login mask is
                // shown over the Day view; the Minute and Hour handlers collapse it again.
                if (!SetMultipleServer.IsAnyAccountLogin)
                    LoginMask.Visibility = Visibility.Visible;

                if (!(IndexOfThis == 2))
                {
                    TraceGraphPointV2.GpuPeriodIndex = 2;

                    if (TraceGraphPointV2.GpuBigChartOpen)
                    {
                        SetGraphBigChart.PrintV2BigChart();

                        GridForSingleBigChart.Visibility = Visibility.Collapsed;

                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    TraceGraphPointV2.GpuPeriodIndex2 = 2;

                    if (TraceGraphPointV2.GpuBigChartOpen2)
                    {
                        SetGraphBigChart.PrintV2BigChart2();

                        GridForSingleBigChart.Visibility = Visibility.Collapsed;

                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Selects the Week tab and records period index 3. Like the day handler, it uses the
        /// bar-series grid and shows the login mask when no account is logged in.
        /// </summary>
        private void LabelButtonWeek_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                InitializeLabelButtonColor();

                LabelButtonWeek.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];

                AccentColorActionBucket.PushAction(_obj, delegate
                {
                    LabelButtonWeek.Foreground = (SolidColorBrush)System.Windows.Application.Current.Resources["BannerColorBrush2"];
                });

                LabelButtonWeek.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];

                LabelButtonWeek.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];

                AccentColorActionBucket.PushAction(this, delegate
                {
                    LabelButtonWeek.BorderBrush = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                });

                ScrollViewMinute.Visibility = Visibility.Collapsed;

                ScrollViewHour.Visibility = Visibility.Collapsed;

                ScrollViewDay.Visibility = Visibility.Collapsed;

                ScrollViewWeek.Visibility = Visibility.Visible;

                CheckSecSelected();

                if (!SetMultipleServer.IsAnyAccountLogin)
                    LoginMask.Visibility = Visibility.Visible;

                if (!(IndexOfThis == 2))
                {
                    TraceGraphPointV2.GpuPeriodIndex = 3;

                    if (TraceGraphPointV2.GpuBigChartOpen)
                    {
                        SetGraphBigChart.PrintV2BigChart();

                        GridForSingleBigChart.Visibility = Visibility.Collapsed;

                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    TraceGraphPointV2.GpuPeriodIndex2 = 3;

                    if (TraceGraphPointV2.GpuBigChartOpen2)
                    {
                        SetGraphBigChart.PrintV2BigChart2();

                        GridForSingleBigChart.Visibility = Visibility.Collapsed;

                        GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }

        #endregion


        /// <summary>
        /// Turns vertical wheel motion into horizontal scrolling of the chart strip. A positive
        /// Delta (wheel away from the user) scrolls one line left; zero or negative scrolls one
        /// line right. Marking the preview event handled stops it from routing on and scrolling an
        /// enclosing container. The sender is cast to ScrollViewer.
        /// </summary>
        private void ScrollView_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                ScrollViewer scrollView = sender as ScrollViewer;

                if (e.Delta > 0)
                    scrollView.LineLeft();
                else
                    scrollView.LineRight();

                e.Handled = true;
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }



        /// <summary>
        /// Fills the Max and Min temperature labels, rounded to one decimal place and formatted by
        /// DegreeString. With a big chart open for this panel, it shows only the GPU at the
        /// big-chart index. Otherwise it combines every GPU in MaxMinPerRound.Gpu, taking the
        /// highest maximum and the lowest minimum.
        /// </summary>
        public void PrintGPUMaxMinTemp()
        {
            try
            {
                if (!(IndexOfThis == 2))
                {
                    if (TraceGraphPointV2.GpuBigChartOpen)
                    {
                        MaxTemp.Content =
                            CAMV2.V2_Class.CommonMethod.DegreeString(Math.Round(GetMaxMinReadings.MaxMinPerRound.Gpu[TraceGraphPointV2.GpuBigChartIndex].Temperature.Max, 1));

                        MinTemp.Content =
                            CAMV2.V2_Class.CommonMethod.DegreeString(Math.Round(GetMaxMinReadings.MaxMinPerRound.Gpu[TraceGraphPointV2.GpuBigChartIndex].Temperature.Min, 1));
                    }
                    else
                    {
                        // Running extremes start at 0 and 100. Example: two GPUs with maxima 65.3
                        // and 71.84 and minima 40.1 and 38.26 leave Max at 71.84 and Min at 38.26,
                        // shown as 71.8 and 38.3. With an empty Gpu array the labels show 0 and
                        // 100.
                        double Max = 0;

                        double Min = 100;

                        for (int i = 0; i < GetMaxMinReadings.MaxMinPerRound.Gpu.Length; i++)
                        {
                            if (Max < GetMaxMinReadings.MaxMinPerRound.Gpu[i].Temperature.Max)
                                Max = GetMaxMinReadings.MaxMinPerRound.Gpu[i].Temperature.Max;

                            if (Min > GetMaxMinReadings.MaxMinPerRound.Gpu[i].Temperature.Min)
                                Min = GetMaxMinReadings.MaxMinPerRound.Gpu[i].Temperature.Min;
                        }

                        MaxTemp.Content = CAMV2.V2_Class.CommonMethod.DegreeString(Math.Round(Max, 1));

                        MinTemp.Content = CAMV2.V2_Class.CommonMethod.DegreeString(Math.Round(Min, 1));
                    }
                }
                else
                {
                    // Second panel: the same logic, gated by GpuBigChartOpen2 and indexed by
                    // GpuBigChartIndex2.
                    if (TraceGraphPointV2.GpuBigChartOpen2)
                    {
                        MaxTemp.Content =
                            CAMV2.V2_Class.CommonMethod.DegreeString(Math.Round(GetMaxMinReadings.MaxMinPerRound.Gpu[TraceGraphPointV2.GpuBigChartIndex2].Temperature.Max, 1));

                        MinTemp.Content =
                            CAMV2.V2_Class.CommonMethod.DegreeString(Math.Round(GetMaxMinReadings.MaxMinPerRound.Gpu[TraceGraphPointV2.GpuBigChartIndex2].Temperature.Min, 1));
                    }
                    else
                    {
                        double Max = 0;

                        double Min = 100;

                        for (int i = 0; i < GetMaxMinReadings.MaxMinPerRound.Gpu.Length; i++)
                        {
                            if (Max < GetMaxMinReadings.MaxMinPerRound.Gpu[i].Temperature.Max)
                                Max = GetMaxMinReadings.MaxMinPerRound.Gpu[i].Temperature.Max;

                            if (Min > GetMaxMinReadings.MaxMinPerRound.Gpu[i].Temperature.Min)
                                Min = GetMaxMinReadings.MaxMinPerRound.Gpu[i].Temperature.Min;
                        }

                        MaxTemp.Content = CAMV2.V2_Class.CommonMethod.DegreeString(Math.Round(Max, 1));

                        MinTemp.Content = CAMV2.V2_Class.CommonMethod.DegreeString(Math.Round(Min, 1));
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Shows the status of the GPU at SelectedGpuTh: core and memory clocks rounded to two
        /// decimals with " MHz", and the first fan's speed with " RPM", each passed through
        /// IsDataExist. It also stores data as _localData, so the previous/next buttons cycle over
        /// the most recent snapshot.
        /// </summary>
        public void PrintGpuStatus(MyComputer data)
        {
            try
            {
                _localData = data;

                CoreClock.Content = CAMV2.V2_Class.CommonMethod.IsDataExist(Math.Round(data.GPUs[SelectedGpuTh].CoreClock, 2), " MHz");

                Memory.Content = CAMV2.V2_Class.CommonMethod.IsDataExist(Math.Round(data.GPUs[SelectedGpuTh].MemoryClock, 2), " MHz");

                FanRPM.Content = CAMV2.V2_Class.CommonMethod.IsDataExist(data.GPUs[SelectedGpuTh].GpuFan[0].Speed, " RPM");

                // A MemoryLoad of -1 hides the memory load value and its caption; any other value
                // shows both.
                if (data.GPUs[SelectedGpuTh].MemoryLoad != -1)
                {
                    if (!(MemoryLoad.Visibility == Visibility.Visible))
                    {
                        MemoryLoad.Visibility = Visibility.Visible;

                        MemoryLoadText.Visibility = Visibility.Visible;
                    }

                    // Used memory is MemorySize times the load percentage, divided by 100. For
                    // example, MemorySize 8 and MemoryLoad 25 give 2, shown as "2 GB".
                    double Load = (data.GPUs[SelectedGpuTh].MemorySize * data.GPUs[SelectedGpuTh].MemoryLoad) / 100;

                    MemoryLoad.Content = Math.Round(Load, 2).ToString() + " GB";
                }
                else
                {
                    MemoryLoad.Visibility = Visibility.Collapsed;

                    MemoryLoadText.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Steps to the previous GPU, wrapping from the first to the last: with three GPUs, index 0
        /// becomes 2. The header then shows the one-based number, here "GPU3", followed by the
        /// localized Status text, and the status is reprinted for the new index.
        /// </summary>
        private void PrePage_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                SelectedGpuTh = (SelectedGpuTh - 1) < 0 ? (_localData.GPUs.Length - 1) : (SelectedGpuTh - 1);

                GpuStatus.Content = "GPU" + (SelectedGpuTh + 1) + " " +
                                    MainWindow.MyresourceManager.GetString("Status", MainWindow.MycultureInfo);

                if (_localData != null)
                    PrintGpuStatus(_localData);
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Steps to the next GPU, wrapping from the last back to the first: with three GPUs, index
        /// 2 becomes 0 and the header reads "GPU1" plus the localized Status text.
        /// </summary>
        private void NextbPage_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                SelectedGpuTh = (SelectedGpuTh + 1) > (_localData.GPUs.Length - 1) ? 0 : SelectedGpuTh + 1;

                GpuStatus.Content = "GPU" + (SelectedGpuTh + 1) + " " +
                                    MainWindow.MyresourceManager.GetString("Status", MainWindow.MycultureInfo);

                if (_localData != null)
                    PrintGpuStatus(_localData);
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Entry point for each new reading; nothing happens when GPUs is null or empty. It always
        /// reprints the status and the max/min temperatures. On the first data, or while the header
        /// still reads exactly "GPU", it first stores the snapshot and sets up the header. With
        /// more than one GPU it shows the previous/next buttons and a numbered header such as
        /// "GPU1" plus the localized Status text; with one GPU it hides the buttons and leaves out
        /// the number.
        /// </summary>
        public void UpdateAdvancedGpuData(MyComputer data)
        {
            try
            {
                if (data.GPUs != null && data.GPUs.Length > 0)
                {
                    // Once the header carries other text this block is skipped, so later readings
                    // only reprint values and leave the header and switch buttons as they are.
                    if (_localData == null || GpuStatus.Content.ToString() == "GPU")
                    {
                        SetLocalData(data);

                        if (data.GPUs.Length > 1)
                        {
                            SwitchButtonPanel.Visibility = Visibility.Visible;

                            GpuStatus.Content = "GPU" + (SelectedGpuTh + 1) + " " +
                                                MainWindow.MyresourceManager.GetString("Status", MainWindow.MycultureInfo);
                        }
                        else
                        {
                            SwitchButtonPanel.Visibility = Visibility.Collapsed;

                            GpuStatus.Content = "GPU " + MainWindow.MyresourceManager.GetString("Status", MainWindow.MycultureInfo);
                        }
                    }

                    PrintGpuStatus(data);

                    PrintGPUMaxMinTemp();
                }
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Reloads every caption from MainWindow.MyresourceManager for the current MycultureInfo.
        /// The status header keeps its GPU number only when the stored snapshot has more than one
        /// GPU; otherwise it uses the localized GPU word followed by Status.
        /// </summary>
        public void ChangeLanguage()
        {
            MoreBtn.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);

            LearnMoreTB.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);

            LoinToContinueText.Content =
                MainWindow.MyresourceManager.GetString("PleaseLogInToContinue", MainWindow.MycultureInfo);

            GpuTitleText.Content =
                MainWindow.MyresourceManager.GetString("GPU", MainWindow.MycultureInfo) + " "
                + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo) + " & "
                + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo) + " "
                + MainWindow.MyresourceManager.GetString("Graphs", MainWindow.MycultureInfo);

            LabelButtonMinute.Content = MainWindow.MyresourceManager.GetString("MINUTE2", MainWindow.MycultureInfo);

            LabelButtonHour.Content = MainWindow.MyresourceManager.GetString("HOUR", MainWindow.MycultureInfo);

            LabelButtonDay.Content = MainWindow.MyresourceManager.GetString("DAY", MainWindow.MycultureInfo);

            LabelButtonWeek.Content = MainWindow.MyresourceManager.GetString("WEEK", MainWindow.MycultureInfo);

            if (_localData != null && _localData.GPUs.Length > 1)
            {
                GpuStatus.Content = "GPU" + (SelectedGpuTh + 1) + " " +
                                    MainWindow.MyresourceManager.GetString("Status", MainWindow.MycultureInfo);

            }
            else
                GpuStatus.Content = MainWindow.MyresourceManager.GetString("GPU", MainWindow.MycultureInfo) + " "
                                    + MainWindow.MyresourceManager.GetString("Status", MainWindow.MycultureInfo);

            CoreClockText.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo);

            MemoryText.Content = MainWindow.MyresourceManager.GetString("Memory", MainWindow.MycultureInfo);

            MemoryLoadText.Content = MainWindow.MyresourceManager.GetString("Memory", MainWindow.MycultureInfo) + " "
                                     + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo);

            // The Fan and RPM strings are joined with no space, so any spacing has to come from
            // the resource text itself.
            FanRpmText.Content = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo)
                                 + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);

            BackText.Content = MainWindow.MyresourceManager.GetString("Back2", MainWindow.MycultureInfo);

            TempWording.Content = MainWindow.MyresourceManager.GetString("TEMP", MainWindow.MycultureInfo);

            LoadWording.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);

            MinText.Content = MainWindow.MyresourceManager.GetString("Min1", MainWindow.MycultureInfo);

            MaxText.Content = MainWindow.MyresourceManager.GetString("Max1", MainWindow.MycultureInfo);

            LoginText.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);

            LoginText2.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
        }


        /// <summary>
        /// Hover effect for the tab buttons. An unselected tab, whose background differs from the
        /// BackgroundColor resource, gets a grey border with alpha 153 out of 255. The selected
        /// tab, whose background is BackgroundColor, keeps its accent border. Brushes are compared
        /// by their string form, which for a solid brush is its colour value.
        /// </summary>
        private void LabelButtonMinute_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (((Label)sender).Background.ToString() != ((SolidColorBrush)System.Windows.
                    Application.Current.Resources["BackgroundColor"]).ToString())
                    ((Label)sender).BorderBrush = new SolidColorBrush(System.Windows.Media.Color.
                        FromArgb(153, 153, 153, 153));
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Puts the border of an unselected tab back to BackgroundColor; the selected tab is
        /// skipped, so its accent border stays when the mouse leaves.
        /// </summary>
        private void LabelButtonMinute_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (((Label)sender).Background.ToString() != ((SolidColorBrush)System.Windows.
                    Application.Current.Resources["BackgroundColor"]).ToString())
                    ((Label)sender).BorderBrush = (SolidColorBrush)System.Windows.
                        Application.Current.Resources["BackgroundColor"];
            }
            catch (Exception exc)
            {
                GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Opens the learn-more panel; ExitMoreBtn, LoginEnter and the Minute tab handler close it.
        /// </summary>
        private void MoreBtn_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Visible;
        }

        private void ExitMoreBtn_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Closes the learn-more panel and hands off to the main window toolbar's login/logout
        /// handler, passing a null sender and null args.
        /// </summary>
        private void LoginEnter_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Collapsed;

            SetGraph2.MainWindow.MainWinToolbar.BtnLogInOut_MouseLeftButtonDown(null, null);
        }
    }
}
