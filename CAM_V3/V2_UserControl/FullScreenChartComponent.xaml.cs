using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using System.Threading.Tasks;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Controls;
using Label = System.Windows.Controls.Label;

namespace CAMV2.V2_UserControl
{
    public partial class FullScreenChartComponent : UserControl
    {
        /// <summary>
        /// Key object for the foreground-colour delegates pushed to AccentColorActionBucket in the
        /// tab click handlers; the border-brush delegates use `this` as their key instead.
        /// </summary>
        object obj = new object();
        /// <summary>
        /// Template passed into every chart build call; InitializeChartComponent replaces it with
        /// the full-screen window's "TextBlockResource", and the `as` cast leaves it null if that
        /// resource is not a DataTemplate.
        /// </summary>
        DataTemplate _resources = new DataTemplate();
        /// <summary>
        /// One helper per control instance; its SetAndCleanCharts object holds every chart, series,
        /// legend array and the TraceGraphPointHelper state that all the print methods below read
        /// from.
        /// </summary>
        GraphChartHelper _buildChartTool = new GraphChartHelper();
        /// <summary>
        /// Compared with exact, case-sensitive literals ("CPU", "GPU", "RAM", "NET", "Fps"); while
        /// it is still empty, before InitializeChartComponent, no switch case in this class matches
        /// it.
        /// </summary>
        string _componentType = "";
        bool _isFPSFirstPrint = true;

        /// <summary>
        /// Builds the XAML tree, selects the minute tab, and registers a dark-mode delegate that
        /// repaints the four tab labels after a theme change.
        /// </summary>
        public FullScreenChartComponent()
        {
            InitializeComponent();
            // Calling the handler directly is fine because it reads neither sender nor e; it
            // leaves ScrollViewMinute visible and PeriodIndex at 0 as the starting state.
            this.LabelButtonMinute_MouseLeftButtonDown(null, null);
            // Colours are looked up from Application resources each time the delegate runs, so a
            // theme switch takes effect; the selected tab is recognised by which scroll view is
            // Visible.
            DarkModeActionBucket.PushAction(this, delegate
            {
                // Unselected style: TabButtonBackground fill, grey text and a border equal to
                // BackgroundColor so it blends in; the else branch applies the selected style of
                // BannerColorBrush2 text, BackgroundColor fill and AccentColorBrush border.
                if (ScrollViewMinute.Visibility != Visibility.Visible)
                {
                    this.LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                    // The grey text brush is built from fixed RGB values rather than a resource,
                    // so it stays the same in both themes.
                    this.LabelButtonMinute.Foreground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
                    LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                }
                else
                {
                    this.LabelButtonMinute.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                    this.LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                    LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                }

                if (ScrollViewHour.Visibility != Visibility.Visible)
                {
                    this.LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                    this.LabelButtonHour.Foreground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
                    LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                }
                else
                {
                    this.LabelButtonHour.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                    this.LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                    LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                }

                if (ScrollViewDay.Visibility != Visibility.Visible)
                {
                    this.LabelButtonDay.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                    this.LabelButtonDay.Foreground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
                    LabelButtonDay.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                }
                else
                {
                    this.LabelButtonDay.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                    this.LabelButtonDay.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                    LabelButtonDay.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                }

                if (ScrollViewWeek.Visibility != Visibility.Visible)
                {
                    this.LabelButtonWeek.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                    this.LabelButtonWeek.Foreground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
                    LabelButtonWeek.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                }
                else
                {
                    this.LabelButtonWeek.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
                    this.LabelButtonWeek.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                    LabelButtonWeek.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                }
            });
        }
        #region PrintChart
        /// <summary>
        /// Fills the MaxTemp and MinTemp labels for CPU and GPU from
        /// GetMaxMinReadings.MaxMinPerRound. With the big chart open, only the row at BigChartIndex
        /// is shown; otherwise the extremes across all rows are used.
        /// </summary>
        public void PrintMaxMinTemp()
        {
            try
            {
                switch (_componentType)
                {
                    case "CPU":
                        // With the big chart open, a null Cpu array or a BigChartIndex outside it
                        // throws, the catch below logs it, and both labels keep their previous
                        // text.
                        if(_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartOpen)
                        {
                            MaxTemp.Content = CommonMethod.DegreeString(Math.Round(GetMaxMinReadings.MaxMinPerRound.Cpu[_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex].Temperature.Max, 1));
                            MinTemp.Content = CommonMethod.DegreeString(Math.Round(GetMaxMinReadings.MaxMinPerRound.Cpu[_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex].Temperature.Min, 1));
                            break;
                        }
                        // Seeds start at 0 and 100, so a row counts only if it beats them: maxes
                        // 72.4 and 65.0 with mins 35.1 and 40.2 give 72.4 and 35.1, while an empty
                        // array shows 0 and 100.
                        double maxCPU = 0.0, minCPU = 100.0;
                        for (int index = 0; index < GetMaxMinReadings.MaxMinPerRound.Cpu.Length; index++)
                        {
                            if (maxCPU < GetMaxMinReadings.MaxMinPerRound.Cpu[index].Temperature.Max)
                                maxCPU = GetMaxMinReadings.MaxMinPerRound.Cpu[index].Temperature.Max;
                            if (minCPU > GetMaxMinReadings.MaxMinPerRound.Cpu[index].Temperature.Min)
                                minCPU = GetMaxMinReadings.MaxMinPerRound.Cpu[index].Temperature.Min;
                        }
                        // Rounding to one decimal happens before formatting, so 72.449 is shown
                        // through DegreeString as 72.4.
                        MaxTemp.Content = CommonMethod.DegreeString(Math.Round(maxCPU, 1));
                        MinTemp.Content = CommonMethod.DegreeString(Math.Round(minCPU, 1));
                        break;

                    case "GPU":
                        // Without any GPU rows the method leaves both labels as they were rather
                        // than showing the seed values.
                        if (GetMaxMinReadings.MaxMinPerRound.Gpu == null || GetMaxMinReadings.MaxMinPerRound.Gpu.Length <= 0)
                            break;
                        if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartOpen)
                        {
                            MaxTemp.Content = CommonMethod.DegreeString(Math.Round(GetMaxMinReadings.MaxMinPerRound.Gpu[_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex].Temperature.Max, 1));
                            MinTemp.Content = CommonMethod.DegreeString(Math.Round(GetMaxMinReadings.MaxMinPerRound.Gpu[_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex].Temperature.Min, 1));
                            break;
                        }
                        // Same scan as the CPU case, with the same 0/100 seeds and the same result
                        // on an empty array.
                        double maxGPU = 0.0, minGPU = 100.0;
                        for (int index = 0; index < GetMaxMinReadings.MaxMinPerRound.Gpu.Length; index++)
                        {
                            if (maxGPU < GetMaxMinReadings.MaxMinPerRound.Gpu[index].Temperature.Max)
                                maxGPU = GetMaxMinReadings.MaxMinPerRound.Gpu[index].Temperature.Max;
                            if (minGPU > GetMaxMinReadings.MaxMinPerRound.Gpu[index].Temperature.Min)
                                minGPU = GetMaxMinReadings.MaxMinPerRound.Gpu[index].Temperature.Min;
                        }
                        MaxTemp.Content = CommonMethod.DegreeString(Math.Round(maxGPU, 1));
                        MinTemp.Content = CommonMethod.DegreeString(Math.Round(minGPU, 1));
                        break;
                    // RAM and NET leave the labels alone; SetComponentUI hides MaxMinGrid for
                    // both, and "Fps" matches no case here at all.
                    case "RAM":
                        break;
                    case "NET":
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace text is posted, not the exception message.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Per-tick entry point: CPU and GPU first update the full-screen labels and the hour line
        /// series from data, then refresh the big chart; RAM and NET only refresh the big chart;
        /// Fps redraws its two line series from FPSRecordProcessor.
        /// </summary>
        public void PrintRealTimeSec(GraphDataCache data)
        {
            try
            {
                switch (_componentType)
                {
                    case "CPU":
                        // The hour series Line60minH/L are the ones passed here, so each real-time
                        // tick also feeds the 60-minute view for CPU.
                        SetGraphRealTime.UpdateCpuHeatLoadLabelFullScreen(
                            _buildChartTool.SetAndCleanCharts,
                            _buildChartTool.SetAndCleanCharts.ChartCount,
                            data,
                            _buildChartTool.SetAndCleanCharts.Line60minH,
                            _buildChartTool.SetAndCleanCharts.Line60minL);
                        // Runs after the series update so the big chart copies the values just
                        // written.
                        PrintBigChart();
                        break;
                    case "GPU":
                        SetGraphRealTime.UpdateGpuHeatLoadLabelFullScreen(
                            _buildChartTool.SetAndCleanCharts,
                            _buildChartTool.SetAndCleanCharts.ChartCount,
                            data,
                            _buildChartTool.SetAndCleanCharts.Line60minH,
                            _buildChartTool.SetAndCleanCharts.Line60minL);
                        PrintBigChart();
                        break;
                    case "RAM":
                        // RAM and NET series are not written here; the big chart only copies what
                        // other code has already put into the row series.
                        PrintBigChart();
                        break;
                    case "NET":
                        PrintBigChart();
                        break;
                    case "Fps":
                        // Requires at least one per-second list; the [0][0] index below also needs
                        // that first list to hold a record, otherwise the throw is logged by the
                        // catch.
                        if (FPSRecordProcessor.FPSRecordListsSec != null && FPSRecordProcessor.FPSRecordListsSec.Count > 0)
                        {
                            // Only row 0 is drawn for FPS: 200 points from the first per-second
                            // list into LineSecL[0], with the game name taken from that list's
                            // first record.
                            SetGraphFPS.PrintAllFPSSecRecord(200, _buildChartTool.SetAndCleanCharts.LineSecL[0],
                                FPSRecordProcessor.FPSRecordListsSec[0],
                                FPSRecordProcessor.FPSRecordListsSec[0][0].GameName);
                            // Same game name, 180 points from the first per-minute list into
                            // Line60minL[0]; the per-minute list is indexed without a count check.
                            SetGraphFPS.PrintFPSMinRecord(180, _buildChartTool.SetAndCleanCharts.Line60minL[0],
                                FPSRecordProcessor.FPSRecordListsMin[0],
                                FPSRecordProcessor.FPSRecordListsSec[0][0].GameName);
                            PrintFPSBigChart();
                            // While no account is logged in, the FPS login mask is shown again
                            // after each print.
                            if (!SetMultipleServer.IsAnyAccountLogin)
                                FpsLoginMask.Visibility = Visibility.Visible;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Mirrors the FPS row onto the big line chart for the minute (200 points) or hour (180
        /// points) tab, then updates the FPS detail labels from position 0 of the per-second list.
        /// </summary>
        public void PrintFPSBigChart()
        {
            try
            {
                // Counts 200 and 180 match the point counts BuildGraph uses for the FPS minute and
                // hour charts; a PeriodIndex of 2 or 3 skips the copy and only updates the labels.
                if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 0)
                {
                    PrintFPSBigChartLine(_buildChartTool.SetAndCleanCharts.BigChartLineLoad, _buildChartTool.SetAndCleanCharts.LineSecL,
                        200, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                        _buildChartTool.SetAndCleanCharts.BigChartNowTime, _buildChartTool.SetAndCleanCharts.BigChartPastTime);
                }
                else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 1)
                {
                    PrintFPSBigChartLine(_buildChartTool.SetAndCleanCharts.BigChartLineLoad, _buildChartTool.SetAndCleanCharts.Line60minL,
                        180, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                        _buildChartTool.SetAndCleanCharts.BigChartNowTime, _buildChartTool.SetAndCleanCharts.BigChartPastTime);
                }
                // While the pointer is over a big chart these labels are left untouched, so this
                // refresh does not overwrite what is shown for that position.
                if (!_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.IfMouseInAnyBigChart)
                {
                    FpsTopAppName.Content = TraceGraphPointV2.GetFPSGameName();
                    // A value of -1 from the list shows as "N/A".
                    FpsDetailLoad.Content = TraceGraphPointV2.GetFPSFromSecList(0).Replace("-1", "N/A");
                    FpsDetailLabelDate.Content = TraceGraphPointV2.GetFPSDateFromSecList(0);
                    FpsDetailLabelTime.Content = TraceGraphPointV2.GetFPSTimeFromSecList(0);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Copies one row's line series into the big line series. The big series is rebuilt only
        /// when its point count differs from the source row; otherwise values are overwritten in
        /// place. Stroke and time labels are then taken from the row and the shared FPS labels.
        /// </summary>
        public static void PrintFPSBigChartLine(LineSeries bigChartLineLoad, LineSeries[] _lineLoad,
            int lineDataPointsCount, int rowIndex, int periodIndex,
            Label bigChartNowTime, Label bigChartPastTime)
        {
            try
            {
                // Example: an empty big series against a 200-point row clears and adds 200 points;
                // on later ticks the counts match and only the loop below runs. A source shorter
                // than lineDataPointsCount throws and is logged.
                if (bigChartLineLoad.DataPoints.Count != _lineLoad[rowIndex].DataPoints.Count)
                {
                    // Clearing first keeps the big series from mixing points left over from a
                    // differently sized row.
                    bigChartLineLoad.DataPoints.Clear();
                    for (int pointIndex = 0; pointIndex < lineDataPointsCount; pointIndex++)
                    {
                        bigChartLineLoad.DataPoints.Add(new CategoricalDataPoint() { Value = _lineLoad[rowIndex].DataPoints[pointIndex].Value });
                    }
                }

                // Overwrites values on existing points instead of recreating them each tick.
                for (int pointIndex = 0; pointIndex < lineDataPointsCount; pointIndex++)
                {
                    bigChartLineLoad.DataPoints[pointIndex].Value = _lineLoad[rowIndex].DataPoints[pointIndex].Value;
                }
                //node color
                bigChartLineLoad.Stroke = _lineLoad[rowIndex].Stroke;
                //label time
                bigChartNowTime.Content = SetGraph2.SetAndCleanCharts.FpsMinBigChartNowTime.Content;
                // The now-time label always comes from FpsMinBigChartNowTime; the past-time label
                // uses the minute label for period 0 and the hour label for any other period.
                if (periodIndex == 0) bigChartPastTime.Content = SetGraph2.SetAndCleanCharts.FpsMinBigChartPastTime.Content;
                else bigChartPastTime.Content = SetGraph2.SetAndCleanCharts.FpsHourBigChartPastTime.Content;
            }
            catch (Exception ex)
            {
                // A failure partway leaves the big series partly updated, since points are written
                // one by one.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Refreshes the big-chart area for the current PeriodIndex. NET only updates its legend
        /// time labels; other types redraw the big line or bar chart only while BigChartOpen is
        /// set, then switch grids and refresh the detail labels.
        /// </summary>
        void PrintBigChart()
        {
            try
            {
                // NET branch runs whether or not the big chart is open and returns early, so NET
                // never reaches the series copy or detail labels below.
                if (_componentType == "NET")
                {
                    // Exactly two legend rows are updated, so each LegendNet*Time array needs at
                    // least two entries.
                    for (int bigChartLineIndex = 0; bigChartLineIndex < 2; bigChartLineIndex++)
                    {
                        // The period number is passed straight through, so labels 0–3 match the
                        // minute, hour, 24-hour and week legends; any other PeriodIndex updates
                        // nothing.
                        if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 0)
                            SetGraphBigChart.PrintBigChartV2TimeLabel(0,
                     _buildChartTool.SetAndCleanCharts.LegendNetSecNowTime[bigChartLineIndex],
                     _buildChartTool.SetAndCleanCharts.LegendNetSecPastTime[bigChartLineIndex]);
                        else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 1)
                            SetGraphBigChart.PrintBigChartV2TimeLabel(1,
                     _buildChartTool.SetAndCleanCharts.LegendNet60minNowTime[bigChartLineIndex],
                     _buildChartTool.SetAndCleanCharts.LegendNet60minPastTime[bigChartLineIndex]);
                        else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 2)
                            SetGraphBigChart.PrintBigChartV2TimeLabel(2,
                     _buildChartTool.SetAndCleanCharts.LegendNet24hrNowTime[bigChartLineIndex],
                     _buildChartTool.SetAndCleanCharts.LegendNet24hrPastTime[bigChartLineIndex]);
                        else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 3)
                            SetGraphBigChart.PrintBigChartV2TimeLabel(3,
                     _buildChartTool.SetAndCleanCharts.LegendNetWeekNowTime[bigChartLineIndex],
                     _buildChartTool.SetAndCleanCharts.LegendNetWeekPastTime[bigChartLineIndex]);
                    }
                    return;
                }
                // With the big chart closed, non-NET types skip the redraw and the detail labels
                // entirely.
                if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartOpen)
                {
                    switch (_componentType)
                    {
                        case "CPU":
                            {
                                // Point counts 90, 60, 24 and 7 match the counts BuildGraph used
                                // for the minute, hour, day and week charts, so the big chart
                                // copies exactly one row's worth of points.
                                if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 0)
                                    SetGraphBigChart.PrintBigChartLine(_buildChartTool.SetAndCleanCharts.BigChartLineTemp, _buildChartTool.SetAndCleanCharts.BigChartLineLoad,
                                        _buildChartTool.SetAndCleanCharts.LineSecH, _buildChartTool.SetAndCleanCharts.LineSecL, 90,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTime, _buildChartTool.SetAndCleanCharts.BigChartPastTime,
                                        SetGraph2.SetAndCleanCharts.CollectionCpuSecH, SetGraph2.SetAndCleanCharts.CollectionCpuSecL);
                                else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 1)
                                    SetGraphBigChart.PrintBigChartLine(_buildChartTool.SetAndCleanCharts.BigChartLineTemp, _buildChartTool.SetAndCleanCharts.BigChartLineLoad,
                                        _buildChartTool.SetAndCleanCharts.Line60minH, _buildChartTool.SetAndCleanCharts.Line60minL, 60,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTime, _buildChartTool.SetAndCleanCharts.BigChartPastTime,
                                        SetGraph2.SetAndCleanCharts.CollectionCpuMinH, SetGraph2.SetAndCleanCharts.CollectionCpuMinL);
                                else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 2)
                                    SetGraphBigChart.PrintBigChartBar(_buildChartTool.SetAndCleanCharts.BigChartBarTemp, _buildChartTool.SetAndCleanCharts.BigChartBarLoad,
                                        _buildChartTool.SetAndCleanCharts.Bar24hrH, _buildChartTool.SetAndCleanCharts.Bar24hrL, 24,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTimeForBar, _buildChartTool.SetAndCleanCharts.BigChartPastTimeForBar);
                                else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 3)
                                    SetGraphBigChart.PrintBigChartBar(_buildChartTool.SetAndCleanCharts.BigChartBarTemp, _buildChartTool.SetAndCleanCharts.BigChartBarLoad,
                                        _buildChartTool.SetAndCleanCharts.BarWeekH, _buildChartTool.SetAndCleanCharts.BarWeekL, 7,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTimeForBar, _buildChartTool.SetAndCleanCharts.BigChartPastTimeForBar);
                            }
                            break;
                        // Same layout as CPU, but with the GPU collections from SetGraph2 for the
                        // line periods.
                        case "GPU":
                            {
                                if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 0)
                                    SetGraphBigChart.PrintBigChartLine(_buildChartTool.SetAndCleanCharts.BigChartLineTemp, _buildChartTool.SetAndCleanCharts.BigChartLineLoad,
                                        _buildChartTool.SetAndCleanCharts.LineSecH, _buildChartTool.SetAndCleanCharts.LineSecL, 90,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTime, _buildChartTool.SetAndCleanCharts.BigChartPastTime,
                                        SetGraph2.SetAndCleanCharts.CollectionGpuSecH, SetGraph2.SetAndCleanCharts.CollectionGpuSecL);
                                else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 1)
                                    SetGraphBigChart.PrintBigChartLine(_buildChartTool.SetAndCleanCharts.BigChartLineTemp, _buildChartTool.SetAndCleanCharts.BigChartLineLoad,
                                        _buildChartTool.SetAndCleanCharts.Line60minH, _buildChartTool.SetAndCleanCharts.Line60minL, 60,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTime, _buildChartTool.SetAndCleanCharts.BigChartPastTime,
                                        SetGraph2.SetAndCleanCharts.CollectionGpuMinH, SetGraph2.SetAndCleanCharts.CollectionGpuMinL);
                                else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 2)
                                    SetGraphBigChart.PrintBigChartBar(_buildChartTool.SetAndCleanCharts.BigChartBarTemp, _buildChartTool.SetAndCleanCharts.BigChartBarLoad,
                                        _buildChartTool.SetAndCleanCharts.Bar24hrH, _buildChartTool.SetAndCleanCharts.Bar24hrL, 24,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTimeForBar, _buildChartTool.SetAndCleanCharts.BigChartPastTimeForBar);
                                else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 3)
                                    SetGraphBigChart.PrintBigChartBar(_buildChartTool.SetAndCleanCharts.BigChartBarTemp, _buildChartTool.SetAndCleanCharts.BigChartBarLoad,
                                        _buildChartTool.SetAndCleanCharts.BarWeekH, _buildChartTool.SetAndCleanCharts.BarWeekL, 7,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTimeForBar, _buildChartTool.SetAndCleanCharts.BigChartPastTimeForBar);
                            }
                            break;
                        // RAM passes its single series collection together with the matching
                        // "Fake" collection in the second slot, for both the second and minute
                        // periods.
                        case "RAM":
                            {
                                if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 0)
                                    SetGraphBigChart.PrintBigChartLine(_buildChartTool.SetAndCleanCharts.BigChartLineTemp, _buildChartTool.SetAndCleanCharts.BigChartLineLoad,
                                        _buildChartTool.SetAndCleanCharts.LineSecH, _buildChartTool.SetAndCleanCharts.LineSecL, 90,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTime, _buildChartTool.SetAndCleanCharts.BigChartPastTime,
                                        SetGraph2.SetAndCleanCharts.CollectionRamSec, SetGraph2.SetAndCleanCharts.CollectionRamSecFake);
                                else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 1)
                                    SetGraphBigChart.PrintBigChartLine(_buildChartTool.SetAndCleanCharts.BigChartLineTemp, _buildChartTool.SetAndCleanCharts.BigChartLineLoad,
                                        _buildChartTool.SetAndCleanCharts.Line60minH, _buildChartTool.SetAndCleanCharts.Line60minL, 60,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTime, _buildChartTool.SetAndCleanCharts.BigChartPastTime,
                                        SetGraph2.SetAndCleanCharts.CollectionRamMin, SetGraph2.SetAndCleanCharts.CollectionRamMinFake);
                                else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 2)
                                    SetGraphBigChart.PrintBigChartBar(_buildChartTool.SetAndCleanCharts.BigChartBarTemp, _buildChartTool.SetAndCleanCharts.BigChartBarLoad,
                                        _buildChartTool.SetAndCleanCharts.Bar24hrH, _buildChartTool.SetAndCleanCharts.Bar24hrL, 24,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTimeForBar, _buildChartTool.SetAndCleanCharts.BigChartPastTimeForBar);
                                else if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex == 3)
                                    SetGraphBigChart.PrintBigChartBar(_buildChartTool.SetAndCleanCharts.BigChartBarTemp, _buildChartTool.SetAndCleanCharts.BigChartBarLoad,
                                        _buildChartTool.SetAndCleanCharts.BarWeekH, _buildChartTool.SetAndCleanCharts.BarWeekL, 7,
                                        _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex, _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex,
                                        _buildChartTool.SetAndCleanCharts.BigChartNowTimeForBar, _buildChartTool.SetAndCleanCharts.BigChartPastTimeForBar);
                            }
                            break;
                    }
                    // Picks the line grid for periods 0–1 and the bar grid otherwise, matching the
                    // series just drawn.
                    SetGridForSingleBigChartVisivility(_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex);

                    // LineSecH is allocated by SetChartCountAndUI, so this check only fails before
                    // initialisation.
                    if (_buildChartTool.SetAndCleanCharts.LineSecH != null)
                    {
                        // Detail text takes the colour of the selected row's high and low line
                        // strokes, even when a bar period is showing.
                        DetailTemperature.Foreground = _buildChartTool.SetAndCleanCharts.LineSecH[_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex].Stroke;
                        DetailLoad.Foreground = _buildChartTool.SetAndCleanCharts.LineSecL[_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartIndex].Stroke;
                    }

                    //temp bar chart & load bar chart
                    if (!_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.IfMouseInAnyBigChart)
                    {
                        //temp
                        if (_componentType == "RAM")
                        {
                            // For RAM the "temperature" slot carries a GB figure: 7.5 shows as
                            // "7.5GB" and -1 shows as "N/A".
                            double ramGBForTag = _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.GetTemperatureNow(_componentType);
                            DetailTemperature.Content = ramGBForTag == -1 ? "N/A" : ramGBForTag + "GB";
                        }
                        else
                            DetailTemperature.Content = CommonMethod.DegreeString(_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.GetTemperatureNow(_componentType));
                        //load
                        DetailLoad.Content = _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.GetLoadNow(_componentType).ToString().Replace("-1", "N/A") + "%";
                        if (DetailLoad.Content.ToString().Contains("N/A"))
                        {
                            DetailLoad.Content += "%";
                        }
                        //date and time
                        DetailLabelDate.Content = TraceGraphPointV2.GetNodeDateNow(AdvancedPanelDashboard.DataTimePerRound);
                        DetailLabelTime.Content = TraceGraphPointV2.GetNodeTimeNow(AdvancedPanelDashboard.DataTimePerRound);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Replays one minute sample into the hour line series for CPU or GPU only, with the same
        /// update call as PrintRealTimeSec but without refreshing the big chart, so bulk replays do
        /// not redraw it for every entry.
        /// </summary>
        public void Print60MinuteCharts(GraphDataCache data)
        {
            try
            {
                switch (_componentType)
                {
                    case "CPU":
                        #region 60 minute
                        SetGraphRealTime.UpdateCpuHeatLoadLabelFullScreen(
                            _buildChartTool.SetAndCleanCharts,
                            _buildChartTool.SetAndCleanCharts.ChartCount,
                            data,
                            _buildChartTool.SetAndCleanCharts.Line60minH,
                            _buildChartTool.SetAndCleanCharts.Line60minL);
                        #endregion 60 minute
                        break;
                    case "GPU":
                        #region 60 minute
                        SetGraphRealTime.UpdateGpuHeatLoadLabelFullScreen(
                            _buildChartTool.SetAndCleanCharts,
                            _buildChartTool.SetAndCleanCharts.ChartCount,
                            data,
                            _buildChartTool.SetAndCleanCharts.Line60minH,
                            _buildChartTool.SetAndCleanCharts.Line60minL);
                        #endregion 60 minute
                        break;
                    // RAM and NET have no 60-minute replay; "Fps" matches no case.
                    case "RAM":
                        break;
                    case "NET":
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Draws the day tab from hourly history records as 24 bars per row; CPU and GPU fill both
        /// the heat and load bar series and legends, while RAM and NET fill the load series only.
        /// </summary>
        public void PrintHistoryByHour(List<GraphXMLStructure> hourList, MyComputer data)
        {
            try
            {
                switch (_componentType)
                {
                    case "CPU":
                        // ChartCount rows are drawn into DayChart; data supplies hardware details
                        // to the history helper.
                        SetGraphHistory.PrintCpuBarChartHeatLoad(_buildChartTool.SetAndCleanCharts.DayChart, hourList, 24,
                            _buildChartTool.SetAndCleanCharts.ChartCount, _buildChartTool.SetAndCleanCharts.Bar24hrH, _buildChartTool.SetAndCleanCharts.Bar24hrL,
                            _buildChartTool.SetAndCleanCharts.Legend24hrHeat, _buildChartTool.SetAndCleanCharts.Legend24hrLoad, data);
                        break;
                    case "GPU":

                        SetGraphHistory.PrintGpuBarChartHeatLoad(_buildChartTool.SetAndCleanCharts.DayChart, hourList, 24,
                            _buildChartTool.SetAndCleanCharts.ChartCount, _buildChartTool.SetAndCleanCharts.Bar24hrH, _buildChartTool.SetAndCleanCharts.Bar24hrL,
                            _buildChartTool.SetAndCleanCharts.Legend24hrHeat, _buildChartTool.SetAndCleanCharts.Legend24hrLoad, data);
                        break;
                    case "RAM":
                        SetGraphHistory.PrintRamBarChartLoad(_buildChartTool.SetAndCleanCharts.DayChart, hourList, 24,
                            _buildChartTool.SetAndCleanCharts.ChartCount, _buildChartTool.SetAndCleanCharts.Bar24hrL, data);
                        break;
                    case "NET":
                        SetGraphHistory.PrintNetBarChartLoad(_buildChartTool.SetAndCleanCharts.DayChart, hourList, 24,
                            _buildChartTool.SetAndCleanCharts.ChartCount, _buildChartTool.SetAndCleanCharts.Bar24hrL, data);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Same as PrintHistoryByHour, but for the week tab: seven bars per row from daily records
        /// into WeekChart and the BarWeek series.
        /// </summary>
        public void PrintHistoryByDay(List<GraphXMLStructure> dayList, MyComputer data)
        {
            try
            {
                switch (_componentType)
                {
                    case "CPU":
                        SetGraphHistory.PrintCpuBarChartHeatLoad(_buildChartTool.SetAndCleanCharts.WeekChart, dayList, 7,
                            _buildChartTool.SetAndCleanCharts.ChartCount, _buildChartTool.SetAndCleanCharts.BarWeekH, _buildChartTool.SetAndCleanCharts.BarWeekL,
                            _buildChartTool.SetAndCleanCharts.LegendWeekHeat, _buildChartTool.SetAndCleanCharts.LegendWeekLoad, data);
                        break;
                    case "GPU":
                        SetGraphHistory.PrintGpuBarChartHeatLoad(_buildChartTool.SetAndCleanCharts.WeekChart, dayList, 7,
                            _buildChartTool.SetAndCleanCharts.ChartCount, _buildChartTool.SetAndCleanCharts.BarWeekH, _buildChartTool.SetAndCleanCharts.BarWeekL,
                            _buildChartTool.SetAndCleanCharts.LegendWeekHeat, _buildChartTool.SetAndCleanCharts.LegendWeekLoad, data);
                        break;
                    case "RAM":
                        
                        SetGraphHistory.PrintRamBarChartLoad(_buildChartTool.SetAndCleanCharts.WeekChart, dayList, 7,
                            _buildChartTool.SetAndCleanCharts.ChartCount, _buildChartTool.SetAndCleanCharts.BarWeekL, data);
                        break;
                    case "NET":
                        
                        SetGraphHistory.PrintNetBarChartLoad(_buildChartTool.SetAndCleanCharts.WeekChart, dayList, 7,
                            _buildChartTool.SetAndCleanCharts.ChartCount, _buildChartTool.SetAndCleanCharts.BarWeekL, data);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        #endregion PrintChart

        //login
        public void ReLoadLoginStatus(string type)
        {
            // Only forwards to CheckTheMaskOpen; type selects the FPS masks ("Fps") or the general
            // login mask (any other value).
            CheckTheMaskOpen(type);
        }
        /// <summary>
        /// When logged in, hides the login-related masks for the given type. When not logged in,
        /// shows a login mask only if the day or week tab is the selected one.
        /// </summary>
        private void CheckTheMaskOpen(string type)
        {
            try
            {
                // Account state is read from SetMultipleServer each time, so a caller must invoke
                // this after login or logout for the masks to follow.
                if (SetMultipleServer.IsAnyAccountLogin)
                {
                    if (type != "Fps")
                    {
                        // Hides LoginMask and MorePanel only if they are currently Visible; a
                        // Collapsed mask stays Collapsed.
                        HiddenMask(LoginMask.Visibility, LoginMask, type);
                        HiddenMask(MorePanel.Visibility, MorePanel, type);
                    }
                    else
                    {
                        // FPS has two masks: the default one and the login one; both are hidden
                        // before the record check below.
                        HiddenMask(FpsDefaultMask.Visibility, FpsDefaultMask, type);
                        HiddenMask(FpsLoginMask.Visibility, FpsLoginMask, type);
                        // With no game FPS records the default mask is shown again right after
                        // being hidden, so it stays up until records exist.
                        if (type == "Fps" && FPSRecordProcessor.GameFPSRecordList.Count == 0)
                        {
                            FpsDefaultMask.Visibility = Visibility.Visible;
                        }
                    }
                }
                else
                    VisibleMask(ScrollViewDay.Visibility == Visibility.Visible || ScrollViewWeek.Visibility == Visibility.Visible, type);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Switches a mask from Visible to Hidden, which keeps its layout space; any other state is
        /// left as is.
        /// </summary>
        private void HiddenMask(Visibility visibleType, Grid mask, string type)
        {
            if (visibleType == Visibility.Visible)
            {
                mask.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// With day or week selected, shows the general or FPS login mask by type; otherwise hides
        /// a visible FpsDefaultMask whatever the type.
        /// </summary>
        private void VisibleMask(bool isDayOrWeekSelect, string type)
        {
            if (isDayOrWeekSelect)
            {
                if (type != "Fps")
                {
                    LoginMask.Visibility = Visibility.Visible;
                }
                else
                {
                    FpsLoginMask.Visibility = Visibility.Visible;
                }
            }
            else if (FpsDefaultMask.Visibility == Visibility.Visible)
                FpsDefaultMask.Visibility = Visibility.Hidden;
        }
        //initial chart
        public void InitializeChartComponent(int chartCount, string componentType)
        {
            // Order matters: the type must be stored before SetComponentUI and BuildGraph switch
            // on it, the arrays must exist before BuildGraph fills them through ref, and the
            // panels are cleared so a second call does not stack charts on old ones. A throw skips
            // all later steps.
            try
            {
                //set component ui and data
                _componentType = componentType;
                // Needs SetGraph2.MainWindow.FullScreenWindowView to exist; if it is missing the
                // call throws and nothing below runs.
                _resources = SetGraph2.MainWindow.FullScreenWindowView.Resources["TextBlockResource"] as DataTemplate;
                //set legend tool
                _buildChartTool.SetGraph2InitTrackBall();
                //set
                SetComponentUI();
                // Allocates ChartCount charts and series per period; chartCount 2 gives arrays of
                // length 2 whose elements stay null until BuildGraph fills them.
                SetChartCountAndUI(_buildChartTool, chartCount);
                //build
                CleanFirstBuild();
                // Builds into the helper created with this control, so every later print call
                // reads the series made here.
                BuildGraph(_buildChartTool);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Sets the localised title by type, registers a language delegate that rebuilds it, and
        /// hides or shows the parts of the panel each type does not use; an unknown type changes
        /// nothing.
        /// </summary>
        private void SetComponentUI()
        {
            try
            {
                switch (_componentType)
                {
                    case "CPU":
                        Title.Text = MainWindow.MyresourceManager.GetString("CPU", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo) + " & " + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Graphs", MainWindow.MycultureInfo);
                        // The delegate rebuilds the same string as the line above, so a change to
                        // one of them needs the same change in the other.
                        LanguageActionBucket.PushAction(Title, delegate
                        {
                            Title.Text = MainWindow.MyresourceManager.GetString("CPU", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo) + " & " + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Graphs", MainWindow.MycultureInfo);
                        });
                        break;
                    case "GPU":
                        Title.Text = MainWindow.MyresourceManager.GetString("GPU", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo) + " & " + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Graphs", MainWindow.MycultureInfo);
                        LanguageActionBucket.PushAction(Title, delegate
                        {
                            Title.Text = MainWindow.MyresourceManager.GetString("GPU", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo) + " & " + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Graphs", MainWindow.MycultureInfo);
                        });
                        break;
                    case "RAM":
                        // RAM has no temperature, so the max/min block and the temperature/load
                        // wording are hidden and the single LoadWording2 label is shown instead.
                        Title.Text = MainWindow.MyresourceManager.GetString("RAM", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Graphs", MainWindow.MycultureInfo);
                        this.MaxMinGrid.Visibility = Visibility.Hidden;
                        this.LoadWording.Visibility = Visibility.Hidden;
                        this.TempWording.Visibility = Visibility.Hidden;
                        this.LoadWording2.Visibility = Visibility.Visible;
                        LanguageActionBucket.PushAction(Title, delegate
                        {
                            Title.Text = MainWindow.MyresourceManager.GetString("RAM", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Graphs", MainWindow.MycultureInfo);
                        });
                        break;
                    case "NET":
                        // NET keeps the tab wording but hides the max/min block, since
                        // PrintMaxMinTemp writes nothing for NET.
                        Title.Text = MainWindow.MyresourceManager.GetString("Network", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Information", MainWindow.MycultureInfo);
                        this.MaxMinGrid.Visibility = Visibility.Hidden;
                        LanguageActionBucket.PushAction(Title, delegate
                        {
                            Title.Text = MainWindow.MyresourceManager.GetString("Network", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Information", MainWindow.MycultureInfo);
                        });
                        break;
                    case "Fps":
                        // The "FPS " prefix is a literal and is not localised; only "STATS" comes
                        // from the resources.
                        Title.Text = "FPS " + MainWindow.MyresourceManager.GetString("STATS", MainWindow.MycultureInfo);
                        this.MaxMinGrid.Visibility = Visibility.Hidden;
                        // FPS history exists only for minute and hour, so the day and week tabs
                        // are hidden and the FPS detail panel is shown.
                        this.LabelButtonDay.Visibility = Visibility.Hidden;
                        this.LabelButtonWeek.Visibility = Visibility.Hidden;
                        this.FpsDetail.Visibility = Visibility.Visible;
                        LanguageActionBucket.PushAction(Title, delegate
                        {
                            Title.Text = "FPS " + MainWindow.MyresourceManager.GetString("STATS", MainWindow.MycultureInfo);
                        });
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Runs on a thread-pool task: waits for AdvancedPanelDashboard.IfFirstGetListDone, then on
        /// the UI thread replays every entry of DataListPerMin through Print60MinuteCharts to fill
        /// the hour charts.
        /// </summary>
        private void InitializeHourHistoryData()
        {
            //initial chart data
            Task.Run(async () =>
            {
                try
                {
                    int count = 0;
                    //wait list of first get done
                    while (!AdvancedPanelDashboard.IfFirstGetListDone)
                    {
                        // Sleep blocks the pool thread while polling every 500 ms.
                        System.Threading.Thread.Sleep(500);
                        count++;
                        // Gives up after 241 sleeps, about 120 seconds, and goes on to replay
                        // whatever the list holds at that point.
                        if (count > 240)
                        {
                            break;
                        }
                    }
                    //loading data
                    await Dispatcher.BeginInvoke(new Action(delegate
                    {
                        // Walks from the last index down to 0, so entry 0 is the last one
                        // replayed.
                        for (int index = AdvancedPanelDashboard.DataListPerMin.Count - 1; index >= 0; index--)
                        {
                            Print60MinuteCharts(AdvancedPanelDashboard.DataListPerMin[index]);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
                }
            });
        }

        #region build chart
        /// <summary>
        /// Creates every chart for the current type. Fps builds minute and hour line charts (200
        /// and 180 points); NET builds line charts (90, 60) and bar charts (24, 7) with network
        /// legends; CPU, GPU and RAM build line charts (90, 60) and the shared bar charts (24, 7).
        /// </summary>
        private void BuildGraph(GraphChartHelper buildChartTool)
        {
            try
            {
                // Sizing is computed once from the minute panel and ChartSizeInfo is reused for
                // every later build call.
                buildChartTool.BuildSizeAndType(buildChartTool.ChartSizeInfo, buildChartTool.SetAndCleanCharts.ChartCount, StackPanelMinute, _componentType);
                if (_componentType == "Fps")
                {
                    // Arrays and legends are passed by ref, so the builder can replace the arrays
                    // stored in SetAndCleanCharts and the print methods see the new ones. For Fps
                    // both collection slots receive SetGraph2's CollectionRamSecFake.
                    buildChartTool.BuildChart<LineSeries>(buildChartTool.ChartSizeInfo, StackPanelMinute, buildChartTool.SetAndCleanCharts.MinuteChart, 200
                        , buildChartTool.SetAndCleanCharts.ChartCount, ref buildChartTool.SetAndCleanCharts.LineSecH, ref buildChartTool.SetAndCleanCharts.LineSecL
                        , _resources, ref buildChartTool.SetAndCleanCharts.LegendSecName, ref buildChartTool.SetAndCleanCharts.LegendSecHeat, ref buildChartTool.SetAndCleanCharts.LegendSecLoad
                        , ref SetGraph2.SetAndCleanCharts.CollectionRamSecFake, ref SetGraph2.SetAndCleanCharts.CollectionRamSecFake);
                    // Legend names are set after each build, once the legend array for that chart
                    // exists.
                    buildChartTool.SetLegendName(buildChartTool.SetAndCleanCharts.LegendSecName, _componentType);
                    buildChartTool.BuildChart<LineSeries>(buildChartTool.ChartSizeInfo, StackPanelHour, buildChartTool.SetAndCleanCharts.HourChart, 180
                         , buildChartTool.SetAndCleanCharts.ChartCount, ref buildChartTool.SetAndCleanCharts.Line60minH, ref buildChartTool.SetAndCleanCharts.Line60minL
                        , _resources, ref buildChartTool.SetAndCleanCharts.Legend60minName, ref buildChartTool.SetAndCleanCharts.Legend60minHeat, ref buildChartTool.SetAndCleanCharts.Legend60minLoad
                        , ref SetGraph2.SetAndCleanCharts.CollectionRamSecFake, ref SetGraph2.SetAndCleanCharts.CollectionRamSecFake);
                    buildChartTool.SetLegendName(buildChartTool.SetAndCleanCharts.Legend60minName, _componentType);
                }
                else if (_componentType == "NET")
                {
                    // NET charts use only the load-side arrays; the per-legend past/now time
                    // labels filled here are the ones PrintBigChart updates for NET.
                    buildChartTool.BuildNetChart(buildChartTool.SetAndCleanCharts, buildChartTool.ChartSizeInfo, StackPanelMinute, buildChartTool.SetAndCleanCharts.MinuteChart, 90
                        , buildChartTool.SetAndCleanCharts.ChartCount, "NET", ref buildChartTool.SetAndCleanCharts.LineSecL
                        , _resources, ref buildChartTool.SetAndCleanCharts.LegendSecName, ref buildChartTool.SetAndCleanCharts.LegendNetSecPastTime, ref buildChartTool.SetAndCleanCharts.LegendNetSecNowTime
                        , ref SetGraph2.SetAndCleanCharts.CollectionNetSec);
                    // NET legends are named through SetGraph2.SetNetLegendName rather than the
                    // helper's SetLegendName used for the other types.
                    SetGraph2.SetNetLegendName(buildChartTool.SetAndCleanCharts.LegendSecName);
                    buildChartTool.BuildNetChart(buildChartTool.SetAndCleanCharts, buildChartTool.ChartSizeInfo, StackPanelHour, buildChartTool.SetAndCleanCharts.HourChart, 60
                        , buildChartTool.SetAndCleanCharts.ChartCount, "NET", ref buildChartTool.SetAndCleanCharts.Line60minL
                        , _resources, ref buildChartTool.SetAndCleanCharts.Legend60minName, ref buildChartTool.SetAndCleanCharts.LegendNet60minPastTime, ref buildChartTool.SetAndCleanCharts.LegendNet60minNowTime
                        , ref SetGraph2.SetAndCleanCharts.CollectionNetMin);
                    SetGraph2.SetNetLegendName(buildChartTool.SetAndCleanCharts.Legend60minName);
                    buildChartTool.BuildNetChartForBar(buildChartTool.SetAndCleanCharts, buildChartTool.ChartSizeInfo, StackPanelDay, buildChartTool.SetAndCleanCharts.DayChart, 24
                        , buildChartTool.SetAndCleanCharts.ChartCount, "NET", ref buildChartTool.SetAndCleanCharts.Bar24hrL
                        , _resources, ref buildChartTool.SetAndCleanCharts.Legend24hrName, ref buildChartTool.SetAndCleanCharts.LegendNet24hrPastTime, ref buildChartTool.SetAndCleanCharts.LegendNet24hrNowTime);
                    SetGraph2.SetNetLegendName(buildChartTool.SetAndCleanCharts.Legend24hrName);
                    buildChartTool.BuildNetChartForBar(buildChartTool.SetAndCleanCharts, buildChartTool.ChartSizeInfo, StackPanelWeek, buildChartTool.SetAndCleanCharts.WeekChart, 7
                        , buildChartTool.SetAndCleanCharts.ChartCount, "NET", ref buildChartTool.SetAndCleanCharts.BarWeekL
                        , _resources, ref buildChartTool.SetAndCleanCharts.LegendWeekName, ref buildChartTool.SetAndCleanCharts.LegendNetWeekPastTime, ref buildChartTool.SetAndCleanCharts.LegendNetWeekNowTime);
                    SetGraph2.SetNetLegendName(buildChartTool.SetAndCleanCharts.LegendWeekName);
                }
                else
                {
                    switch (_componentType)
                    {
                        case "CPU":
                            {
                                // Point counts here (90 and 60) must stay equal to those in
                                // PrintBigChart, which copies that many points from a row into the
                                // big chart.
                                buildChartTool.BuildChart<LineSeries>(buildChartTool.ChartSizeInfo, StackPanelMinute, buildChartTool.SetAndCleanCharts.MinuteChart, 90
                                    , buildChartTool.SetAndCleanCharts.ChartCount, ref buildChartTool.SetAndCleanCharts.LineSecH, ref buildChartTool.SetAndCleanCharts.LineSecL
                                    , _resources, ref buildChartTool.SetAndCleanCharts.LegendSecName, ref buildChartTool.SetAndCleanCharts.LegendSecHeat, ref buildChartTool.SetAndCleanCharts.LegendSecLoad
                                    , ref SetGraph2.SetAndCleanCharts.CollectionCpuSecH, ref SetGraph2.SetAndCleanCharts.CollectionCpuSecL);
                                buildChartTool.SetLegendName(buildChartTool.SetAndCleanCharts.LegendSecName, _componentType);
                                buildChartTool.BuildChart<LineSeries>(buildChartTool.ChartSizeInfo, StackPanelHour, buildChartTool.SetAndCleanCharts.HourChart, 60
                                    , buildChartTool.SetAndCleanCharts.ChartCount, ref buildChartTool.SetAndCleanCharts.Line60minH, ref buildChartTool.SetAndCleanCharts.Line60minL
                                    , _resources, ref buildChartTool.SetAndCleanCharts.Legend60minName, ref buildChartTool.SetAndCleanCharts.Legend60minHeat, ref buildChartTool.SetAndCleanCharts.Legend60minLoad
                                    , ref SetGraph2.SetAndCleanCharts.CollectionCpuMinH, ref SetGraph2.SetAndCleanCharts.CollectionCpuMinL);
                                buildChartTool.SetLegendName(buildChartTool.SetAndCleanCharts.Legend60minName, _componentType);
                            }
                            break;
                        case "GPU":
                            {
                                buildChartTool.BuildChart<LineSeries>(buildChartTool.ChartSizeInfo, StackPanelMinute, buildChartTool.SetAndCleanCharts.MinuteChart, 90
                                    , buildChartTool.SetAndCleanCharts.ChartCount, ref buildChartTool.SetAndCleanCharts.LineSecH, ref buildChartTool.SetAndCleanCharts.LineSecL
                                    , _resources, ref buildChartTool.SetAndCleanCharts.LegendSecName, ref buildChartTool.SetAndCleanCharts.LegendSecHeat, ref buildChartTool.SetAndCleanCharts.LegendSecLoad
                                    , ref SetGraph2.SetAndCleanCharts.CollectionGpuSecH, ref SetGraph2.SetAndCleanCharts.CollectionGpuSecL);
                                buildChartTool.SetLegendName(buildChartTool.SetAndCleanCharts.LegendSecName, _componentType);
                                buildChartTool.BuildChart<LineSeries>(buildChartTool.ChartSizeInfo, StackPanelHour, buildChartTool.SetAndCleanCharts.HourChart, 60
                                    , buildChartTool.SetAndCleanCharts.ChartCount, ref buildChartTool.SetAndCleanCharts.Line60minH, ref buildChartTool.SetAndCleanCharts.Line60minL
                                    , _resources, ref buildChartTool.SetAndCleanCharts.Legend60minName, ref buildChartTool.SetAndCleanCharts.Legend60minHeat, ref buildChartTool.SetAndCleanCharts.Legend60minLoad
                                    , ref SetGraph2.SetAndCleanCharts.CollectionGpuMinH, ref SetGraph2.SetAndCleanCharts.CollectionGpuMinL);
                                buildChartTool.SetLegendName(buildChartTool.SetAndCleanCharts.Legend60minName, _componentType);
                            }
                            break;
                        case "RAM":
                            {
                                // RAM is built like CPU and GPU but fed by its own collections,
                                // with the "Fake" collection in the low slot.
                                buildChartTool.BuildChart<LineSeries>(buildChartTool.ChartSizeInfo, StackPanelMinute, buildChartTool.SetAndCleanCharts.MinuteChart, 90
                                    , buildChartTool.SetAndCleanCharts.ChartCount, ref buildChartTool.SetAndCleanCharts.LineSecH, ref buildChartTool.SetAndCleanCharts.LineSecL
                                    , _resources, ref buildChartTool.SetAndCleanCharts.LegendSecName, ref buildChartTool.SetAndCleanCharts.LegendSecHeat, ref buildChartTool.SetAndCleanCharts.LegendSecLoad
                                    , ref SetGraph2.SetAndCleanCharts.CollectionRamSec, ref SetGraph2.SetAndCleanCharts.CollectionRamSecFake);
                                buildChartTool.SetLegendName(buildChartTool.SetAndCleanCharts.LegendSecName, _componentType);
                                buildChartTool.BuildChart<LineSeries>(buildChartTool.ChartSizeInfo, StackPanelHour, buildChartTool.SetAndCleanCharts.HourChart, 60
                                    , buildChartTool.SetAndCleanCharts.ChartCount, ref buildChartTool.SetAndCleanCharts.Line60minH, ref buildChartTool.SetAndCleanCharts.Line60minL
                                    , _resources, ref buildChartTool.SetAndCleanCharts.Legend60minName, ref buildChartTool.SetAndCleanCharts.Legend60minHeat, ref buildChartTool.SetAndCleanCharts.Legend60minLoad
                                    , ref SetGraph2.SetAndCleanCharts.CollectionRamMin, ref SetGraph2.SetAndCleanCharts.CollectionRamMinFake);
                                buildChartTool.SetLegendName(buildChartTool.SetAndCleanCharts.Legend60minName, _componentType);
                            }
                            break;
                    }
                    // Day and week bars are built the same way for CPU, GPU and RAM; only the
                    // history print methods decide which series get data.
                    buildChartTool.BuildChartForBar(buildChartTool.ChartSizeInfo, StackPanelDay, buildChartTool.SetAndCleanCharts.DayChart, 24
                        , buildChartTool.SetAndCleanCharts.ChartCount, ref buildChartTool.SetAndCleanCharts.Bar24hrH, ref buildChartTool.SetAndCleanCharts.Bar24hrL
                        , _resources, ref buildChartTool.SetAndCleanCharts.Legend24hrName, ref buildChartTool.SetAndCleanCharts.Legend24hrHeat, ref buildChartTool.SetAndCleanCharts.Legend24hrLoad);
                    buildChartTool.SetLegendName(buildChartTool.SetAndCleanCharts.Legend24hrName, _componentType);
                    buildChartTool.BuildChartForBar(buildChartTool.ChartSizeInfo, StackPanelWeek, buildChartTool.SetAndCleanCharts.WeekChart, 7
                        , buildChartTool.SetAndCleanCharts.ChartCount, ref buildChartTool.SetAndCleanCharts.BarWeekH, ref buildChartTool.SetAndCleanCharts.BarWeekL
                        , _resources, ref buildChartTool.SetAndCleanCharts.LegendWeekName, ref buildChartTool.SetAndCleanCharts.LegendWeekHeat, ref buildChartTool.SetAndCleanCharts.LegendWeekLoad);
                    buildChartTool.SetLegendName(buildChartTool.SetAndCleanCharts.LegendWeekName, _componentType);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        /// <summary>
        /// Removes any charts from an earlier build so InitializeChartComponent can be called again
        /// on the same control.
        /// </summary>
        private void CleanFirstBuild()
        {
            StackPanelMinute.Children.Clear();
            StackPanelHour.Children.Clear();
            StackPanelDay.Children.Clear();
            StackPanelWeek.Children.Clear();
        }
        /// <summary>
        /// Allocates per-row chart and series arrays of length chartCount for all four periods,
        /// then hands this control's big-chart grids and detail labels to SetAndCleanCharts so
        /// other code holding that object can reach them.
        /// </summary>
        private void SetChartCountAndUI(GraphChartHelper buildChartTool, int chartCount)
        {
            buildChartTool.SetAndCleanCharts.ChartCount = chartCount;
            buildChartTool.SetAndCleanCharts.MinuteChart = new RadCartesianChart[chartCount];
            buildChartTool.SetAndCleanCharts.HourChart = new RadCartesianChart[chartCount];
            buildChartTool.SetAndCleanCharts.DayChart = new RadCartesianChart[chartCount];
            buildChartTool.SetAndCleanCharts.WeekChart = new RadCartesianChart[chartCount];
            buildChartTool.SetAndCleanCharts.LineSecH = new LineSeries[chartCount];
            buildChartTool.SetAndCleanCharts.Line60minH = new LineSeries[chartCount];
            buildChartTool.SetAndCleanCharts.LineSecL = new LineSeries[chartCount];
            buildChartTool.SetAndCleanCharts.Line60minL = new LineSeries[chartCount];
            buildChartTool.SetAndCleanCharts.Bar24hrH = new BarSeries[chartCount];
            buildChartTool.SetAndCleanCharts.BarWeekH = new BarSeries[chartCount];
            buildChartTool.SetAndCleanCharts.Bar24hrL = new BarSeries[chartCount];
            buildChartTool.SetAndCleanCharts.BarWeekL = new BarSeries[chartCount];
            //two grid to switch between big chart
            buildChartTool.SetAndCleanCharts.GridForSingleBigChart = GridForSingleBigChart;
            buildChartTool.SetAndCleanCharts.DetailDataGrid = DetailDataGrid;
            buildChartTool.SetAndCleanCharts.DetailName = DetailName;
            buildChartTool.SetAndCleanCharts.GridForSingleBigChartBarSeries = GridForSingleBigChartBarSeries;
            buildChartTool.SetAndCleanCharts.BackToMultiChartLabel = BackToMultiChartLabel;
            buildChartTool.SetAndCleanCharts.DetailTemperature = DetailTemperature;
            buildChartTool.SetAndCleanCharts.DetailLoad = DetailLoad;
            buildChartTool.SetAndCleanCharts.DetailLabelDate = DetailLabelDate;
            buildChartTool.SetAndCleanCharts.DetailLabelTime = DetailLabelTime;
            buildChartTool.SetAndCleanCharts.FpsDetailLoad = FpsDetailLoad;
            buildChartTool.SetAndCleanCharts.FpsDetailLabelDate = FpsDetailLabelDate;
            buildChartTool.SetAndCleanCharts.FpsDetailLabelTime = FpsDetailLabelTime;
        }
        /// <summary>
        /// Index 0 or 1 shows the line grid; every other value, including ones outside 0–3, shows
        /// the bar grid.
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
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }

        //period select
        private void LabelButtonMinute_MouseEnter(object sender, MouseEventArgs e)
        {
            // Only unselected tabs get the hover border; a selected tab is recognised by its
            // background rendering the same colour string as the BackgroundColor resource.
            if (((Label)sender).Background.ToString() != ((SolidColorBrush)Application.Current.Resources["BackgroundColor"]).ToString())
                ((Label)sender).BorderBrush = new SolidColorBrush(Color.FromArgb(153, 153, 153, 153));
        }

        private void LabelButtonMinute_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the border to the background colour so the unselected tab blends in again.
            if (((Label)sender).Background.ToString() != ((SolidColorBrush)Application.Current.Resources["BackgroundColor"]).ToString())
                ((Label)sender).BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
        }

        /// <summary>
        /// Resets all four tabs to the unselected style; each click handler calls this before
        /// marking its own tab as selected.
        /// </summary>
        private void InitializeLabelButtonColor()
        {
            LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
            LabelButtonMinute.Foreground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
            LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];

            LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
            LabelButtonHour.Foreground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
            LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];

            LabelButtonDay.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
            LabelButtonDay.Foreground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
            LabelButtonDay.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];

            LabelButtonWeek.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
            LabelButtonWeek.Foreground = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
            LabelButtonWeek.BorderBrush = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
        }

        /// <summary>
        /// Selects the minute tab: hides the login mask (minute data needs no account), restyles
        /// the tabs, shows only ScrollViewMinute, sets PeriodIndex to 0, and redraws an open big
        /// chart as a line chart.
        /// </summary>
        private void LabelButtonMinute_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(LoginMask.Visibility == Visibility.Visible)LoginMask.Visibility = Visibility.Hidden;
            InitializeLabelButtonColor();
            //top label
            LabelButtonMinute.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
            // Registers a delegate so the selected tab's text follows later accent-colour changes;
            // another delegate keyed on `this` does the same for the border.
            AccentColorActionBucket.PushAction(obj, delegate
            {
                LabelButtonMinute.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
            });
            LabelButtonMinute.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
            LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            AccentColorActionBucket.PushAction(this, delegate
            {
                LabelButtonMinute.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            });

            ScrollViewMinute.Visibility = Visibility.Visible;
            ScrollViewHour.Visibility = Visibility.Hidden;
            ScrollViewDay.Visibility = Visibility.Hidden;
            ScrollViewWeek.Visibility = Visibility.Hidden;
            // PeriodIndex must be set before the redraw below, since PrintBigChart and
            // PrintFPSBigChart pick the series from it.
            _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex = 0;
            if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartOpen)
            {
                // FPS has its own big-chart path, and any other type goes through PrintBigChart.
                if (_componentType == "Fps") PrintFPSBigChart();
                else PrintBigChart();

                GridForSingleBigChart.Visibility = Visibility.Visible;
                GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same as the minute handler, for the hour tab with PeriodIndex 1.
        /// </summary>
        private void LabelButtonHour_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LoginMask.Visibility == Visibility.Visible) LoginMask.Visibility = Visibility.Hidden;
            InitializeLabelButtonColor();
            //top label
            LabelButtonHour.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
            AccentColorActionBucket.PushAction(obj, delegate
            {
                LabelButtonHour.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
            });
            LabelButtonHour.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
            LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            AccentColorActionBucket.PushAction(this, delegate
            {
                LabelButtonHour.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            });

            ScrollViewMinute.Visibility = Visibility.Hidden;
            ScrollViewHour.Visibility = Visibility.Visible;
            ScrollViewDay.Visibility = Visibility.Hidden;
            ScrollViewWeek.Visibility = Visibility.Hidden;
            _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex = 1;
            if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartOpen)
            {
                if (_componentType == "Fps") PrintFPSBigChart();
                else PrintBigChart();

                GridForSingleBigChart.Visibility = Visibility.Visible;
                GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Selects the day tab with PeriodIndex 2; when no account is logged in the login mask is
        /// shown, otherwise its state is left alone.
        /// </summary>
        private void LabelButtonDay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!SetMultipleServer.IsAnyAccountLogin) LoginMask.Visibility = Visibility.Visible;
            InitializeLabelButtonColor();
            //top label
            LabelButtonDay.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
            AccentColorActionBucket.PushAction(obj, delegate
            {
                LabelButtonDay.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
            });
            LabelButtonDay.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
            LabelButtonDay.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            AccentColorActionBucket.PushAction(this, delegate
            {
                LabelButtonDay.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            });

            ScrollViewMinute.Visibility = Visibility.Hidden;
            ScrollViewHour.Visibility = Visibility.Hidden;
            ScrollViewDay.Visibility = Visibility.Visible;
            ScrollViewWeek.Visibility = Visibility.Hidden;
            _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex = 2;
            if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartOpen)
            {
                // No FPS branch here, as SetComponentUI hides the day and week tabs for Fps.
                PrintBigChart();

                GridForSingleBigChart.Visibility = Visibility.Hidden;
                GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Same as the day handler, for the week tab with PeriodIndex 3.
        /// </summary>
        private void LabelButtonWeek_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!SetMultipleServer.IsAnyAccountLogin) LoginMask.Visibility = Visibility.Visible;
            InitializeLabelButtonColor();
            //top label
            LabelButtonWeek.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
            AccentColorActionBucket.PushAction(obj, delegate
            {
                LabelButtonWeek.Foreground = (SolidColorBrush)Application.Current.Resources["BannerColorBrush2"];
            });
            LabelButtonWeek.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
            LabelButtonWeek.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            AccentColorActionBucket.PushAction(this, delegate
            {
                LabelButtonWeek.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
            });

            ScrollViewMinute.Visibility = Visibility.Hidden;
            ScrollViewHour.Visibility = Visibility.Hidden;
            ScrollViewDay.Visibility = Visibility.Hidden;
            ScrollViewWeek.Visibility = Visibility.Visible;
            _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.PeriodIndex = 3;
            if (_buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartOpen)
            {
                PrintBigChart();

                GridForSingleBigChart.Visibility = Visibility.Hidden;
                GridForSingleBigChartBarSeries.Visibility = Visibility.Visible;
            }
        }

        //release big chart
        public void BackToMultiChartLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the big-chart view; clearing BigChartOpen makes later print calls skip the
            // big-chart redraw, apart from NET's legend time labels.
            DetailDataGrid.Visibility = Visibility.Hidden;
            GridForSingleBigChart.Visibility = Visibility.Hidden;
            GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
            _buildChartTool.SetAndCleanCharts.TraceGraphPointHelper.BigChartOpen = false;
        }

        //scroll view
        private void ScrollView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // The handler expects a ScrollViewer sender; any other sender yields null and the
                // throw is logged.
                ScrollViewer scrollView = sender as ScrollViewer;
                // Turns the vertical wheel into horizontal scrolling: a positive delta (wheel away
                // from the user) scrolls left, anything else scrolls right.
                if (e.Delta > 0)
                    scrollView.LineLeft();
                else
                    scrollView.LineRight();

                // Marking the preview event handled stops the matching bubbling wheel event, so
                // parent controls do not scroll vertically as well.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.EXCEPTION);
            }
        }
        #endregion build chart
        //more
        private void ExitMoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Hidden;
        }

        private void MoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Visible;
        }
        //login btn
        private void LoginEnter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Reuses the main toolbar's login/logout click handler with null arguments.
            SetGraph2.MainWindow.MainWinToolbar.BtnLogInOut_MouseLeftButtonDown(null, null);
        }



        //fps mask
        private void FpsMoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FpsMorePanel.Visibility = Visibility.Visible;
        }

        private void FpsExitMoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FpsMorePanel.Visibility = Visibility.Hidden;
        }

        private void StartGamingBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens settings first, then selects its FPS tab on SettingWindows.
            SetGraph2.MainWindow.MainWinToolbar.BtnSettings_MouseLeftButtonDown(null, null);
            SetGraph2.MainWindow.SettingWindows.FpsTab_MouseLeftButtonDown(null, null);
        }
        //language
        public void ChangeLanguage()
        {
            //login mask
            MoreBtn.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            // Re-reads the static texts from MyresourceManager under MycultureInfo; Title is left
            // out because SetComponentUI registers its own language delegate for it.
            LearnMoreTB.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            LoinToContinueText.Content = MainWindow.MyresourceManager.GetString("PleaseLogInToContinue", MainWindow.MycultureInfo);
            LoginText.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            LoginText2.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            OfflineDescribeTB.Text = MainWindow.MyresourceManager.GetString("DayAndWeekChartWithAnOnlineAccount", MainWindow.MycultureInfo)
                + MainWindow.MyresourceManager.GetString("CamCanCaptureAndStoreYourDataToTheCloud", MainWindow.MycultureInfo);
            //big chart
            LabelButtonMinute.Content = MainWindow.MyresourceManager.GetString("MINUTE2", MainWindow.MycultureInfo);
            // Tab captions and the max/min, back and temperature/load wordings of the big-chart
            // area.
            LabelButtonHour.Content = MainWindow.MyresourceManager.GetString("HOUR", MainWindow.MycultureInfo);
            LabelButtonDay.Content = MainWindow.MyresourceManager.GetString("DAY", MainWindow.MycultureInfo);
            LabelButtonWeek.Content = MainWindow.MyresourceManager.GetString("WEEK", MainWindow.MycultureInfo);
            this.MinText.Content = MainWindow.MyresourceManager.GetString("Min1", MainWindow.MycultureInfo);
            this.MaxText.Content = MainWindow.MyresourceManager.GetString("Max1", MainWindow.MycultureInfo);
            this.BackText.Content = MainWindow.MyresourceManager.GetString("Back2", MainWindow.MycultureInfo);
            this.TempWording.Content = MainWindow.MyresourceManager.GetString("TEMP", MainWindow.MycultureInfo);
            this.LoadWording.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);
            this.LoadWording2.Content = MainWindow.MyresourceManager.GetString("LOAD2", MainWindow.MycultureInfo);
            //fpsmask
            FpsTopAppText.Content = MainWindow.MyresourceManager.GetString("MostRecentGames", MainWindow.MycultureInfo);
            // FPS mask texts mirror the general login mask texts, plus the empty-state "start
            // gaming" prompt.
            FpsLoinToContinueText.Content = MainWindow.MyresourceManager.GetString("PleaseLogInToContinue", MainWindow.MycultureInfo);
            FpsLoginText.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            FpsLoginText2.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            FpsMoreBtn.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            FpsLearnMoreTB.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            FpsOfflineDescribeTB.Text = MainWindow.MyresourceManager.GetString("FpsPageRegisteredCamUserWillHaveGamePerformanceSaveToTheCloud", MainWindow.MycultureInfo);
            StartGamingText.Content = MainWindow.MyresourceManager.GetString("StartGamingToSeeYourStats", MainWindow.MycultureInfo);
            StartNowText.Text = MainWindow.MyresourceManager.GetString("StartNow", MainWindow.MycultureInfo);
            StartMoreBtn.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
        }
    }
}
