/*
 * Copies the values of small per-row chart series into an enlarged chart for CPU, GPU or RAM on
 * one of two advanced dashboard panels, and refreshes the detail labels next to it.
 * PrintV2BigChart serves the first panel and PrintV2BigChart2 the second. Each reads static
 * selection state from TraceGraphPointV2 (component, open flag, period index, row index, mouse
 * flag), picks the matching source arrays from SetGraph2's chart holders, and calls
 * PrintBigChartLine for periods 0 and 1 or PrintBigChartBar for periods 2 and 3. Both of those end
 * in PrintBigChartV2TimeLabel, which writes the start and end labels of the time axis. Every
 * method catches its own exceptions and posts the stack trace to GlobalMessageQueue instead of
 * throwing.
 */
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using CAMV2.V2_UserControl;
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

namespace CAMV2
{
    /// <summary>
    /// Has only static methods and no fields. Everything it draws comes from static members of
    /// TraceGraphPointV2 and SetGraph2, and it writes straight into WPF and Telerik controls, so,
    /// as with any WPF element, the calls must run on the thread that owns those controls.
    /// </summary>
    public class SetGraphBigChart
    {
        /// <summary>
        /// Chooses between the line-chart grid and the bar-chart grid for a period index. Values 0
        /// and 1 show the first grid and hide the second; every other value, including 2, 3,
        /// negatives and anything above 3, shows the bar grid. Hidden, unlike Collapsed, keeps the
        /// hidden grid's layout space.
        /// </summary>
        public static void SetGridForSingleBigChartVisivility(int Index, Grid GridForSingleBigChart, Grid GridForSingleBigChartBarSeries)
        {
            try
            {
                if (Index == 0 || Index == 1)
                {
                    GridForSingleBigChart.Visibility = System.Windows.Visibility.Visible;
                    GridForSingleBigChartBarSeries.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    GridForSingleBigChart.Visibility = System.Windows.Visibility.Hidden;
                    GridForSingleBigChartBarSeries.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }
        #region BigChart
        /// <summary>
        /// Refreshes the enlarged charts of the first advanced panel. The CPU and GPU blocks run
        /// only when ComponentIndex selects them (0 or 1) and their open flag is set. The RAM block
        /// depends only on RamBigChartOpen, so it can run in the same call as either of the others.
        /// All three blocks share one try block, so an exception in the CPU or GPU block skips the
        /// RAM block for that call.
        /// </summary>
        public static void PrintV2BigChart()
        {
            try
            {
                // ComponentIndex 0 is the CPU block; it uses the Cpu members of SetAndCleanCharts
                // and the CPU part of DashboardAdvancedPanel.
                if (TraceGraphPointV2.ComponentIndex == 0)
                {
                    if (TraceGraphPointV2.CpuBigChartOpen == true)
                    {
                        // The period index picks both source and shape. Period 0 draws 90 line
                        // points from the Sec arrays, 1 draws 60 from the 60min arrays, 2 draws 24
                        // bars from the 24hr arrays, and 3 draws 7 bars from the Week arrays;
                        // CpuBigChartIndex picks the row inside them. Any other period value
                        // redraws nothing, but the grid selection below still runs with that
                        // value.
                        if (TraceGraphPointV2.CpuPeriodIndex == 0)
                            PrintBigChartLine(SetGraph2.SetAndCleanCharts.CpuBigChartLineTemp, SetGraph2.SetAndCleanCharts.CpuBigChartLineLoad, SetGraph2.SetAndCleanCharts.LineCpuSecH, SetGraph2.SetAndCleanCharts.LineCpuSecL, 90, TraceGraphPointV2.CpuBigChartIndex, TraceGraphPointV2.CpuPeriodIndex, SetGraph2.SetAndCleanCharts.CpuBigChartNowTime, SetGraph2.SetAndCleanCharts.CpuBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionCpuSecH, SetGraph2.SetAndCleanCharts.CollectionCpuSecL);
                        else if (TraceGraphPointV2.CpuPeriodIndex == 1)
                            PrintBigChartLine(SetGraph2.SetAndCleanCharts.CpuBigChartLineTemp, SetGraph2.SetAndCleanCharts.CpuBigChartLineLoad, SetGraph2.SetAndCleanCharts.LineCpu60minH, SetGraph2.SetAndCleanCharts.LineCpu60minL, 60, TraceGraphPointV2.CpuBigChartIndex, TraceGraphPointV2.CpuPeriodIndex, SetGraph2.SetAndCleanCharts.CpuBigChartNowTime, SetGraph2.SetAndCleanCharts.CpuBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionCpuMinH, SetGraph2.SetAndCleanCharts.CollectionCpuMinL);
                        else if (TraceGraphPointV2.CpuPeriodIndex == 2)
                            PrintBigChartBar(SetGraph2.SetAndCleanCharts.CpuBigChartBarTemp, SetGraph2.SetAndCleanCharts.CpuBigChartBarLoad, SetGraph2.SetAndCleanCharts.BarCpu24hrH, SetGraph2.SetAndCleanCharts.BarCpu24hrL, 24, TraceGraphPointV2.CpuBigChartIndex, TraceGraphPointV2.CpuPeriodIndex, SetGraph2.SetAndCleanCharts.CpuBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts.CpuBigChartPastTimeForBar);
                        else if (TraceGraphPointV2.CpuPeriodIndex == 3)
                            PrintBigChartBar(SetGraph2.SetAndCleanCharts.CpuBigChartBarTemp, SetGraph2.SetAndCleanCharts.CpuBigChartBarLoad, SetGraph2.SetAndCleanCharts.BarCpuWeekH, SetGraph2.SetAndCleanCharts.BarCpuWeekL, 7, TraceGraphPointV2.CpuBigChartIndex, TraceGraphPointV2.CpuPeriodIndex, SetGraph2.SetAndCleanCharts.CpuBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts.CpuBigChartPastTimeForBar);

                        //Select Page
                        SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.SetGridForSingleBigChartVisivility(TraceGraphPointV2.CpuPeriodIndex);

                        // The label colours always come from the Sec arrays at the selected row,
                        // whatever period is shown. The temperature text takes the stroke of the
                        // series passed as heat, and the load text the stroke of the series passed
                        // as load.
                        if (SetGraph2.SetAndCleanCharts.LineCpuSecH != null)
                        {
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailTemperature.Foreground = SetGraph2.SetAndCleanCharts.LineCpuSecH[TraceGraphPointV2.CpuBigChartIndex].Stroke;
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLoad.Foreground = SetGraph2.SetAndCleanCharts.LineCpuSecL[TraceGraphPointV2.CpuBigChartIndex].Stroke;
                        }
                        // While the mouse is over any big chart, these labels keep whatever they
                        // show. Otherwise they get the current values, plus the date and time from
                        // GetNodeDateNow and GetNodeTimeNow with
                        // AdvancedPanelDashboard.DataTimePerRound.
                        if (TraceGraphPointV2.IfMouseInAnyBigChart == false)
                        {
                            // CommonMethod.DegreeString formats the temperature; GetTemperatureNow
                            // receives ComponentIndex, which is 0 in this block.
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailTemperature.Content = V2_Class.CommonMethod.DegreeString(TraceGraphPointV2.GetTemperatureNow(TraceGraphPointV2.ComponentIndex));
                            // A load of -1 becomes the text N/A and then gets no percent sign; any
                            // other value gets % appended, so 42 turns into 42%. The check below
                            // reads the label's Content back as a string after the replacement.
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLoad.Content = TraceGraphPointV2.GetLoadNow(TraceGraphPointV2.ComponentIndex).ToString().Replace("-1", "N/A");
                            if (!SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLoad.Content.ToString().Contains("N/A"))
                                SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLoad.Content += "%";

                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDateNow(AdvancedPanelDashboard.DataTimePerRound);
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTimeNow(AdvancedPanelDashboard.DataTimePerRound);
                        }
                    }
                }
                // ComponentIndex 1 is the GPU block. It is built like the CPU block but uses the
                // Gpu members, GpuBigChartIndex, GpuPeriodIndex and the GPU part of the panel.
                if (TraceGraphPointV2.ComponentIndex == 1)
                {
                    if (TraceGraphPointV2.GpuBigChartOpen == true)
                    {
                        // Same period mapping as the CPU block: 90 and 60 line points for periods
                        // 0 and 1, then 24 and 7 bars for periods 2 and 3.
                        if (TraceGraphPointV2.GpuPeriodIndex == 0)
                            PrintBigChartLine(SetGraph2.SetAndCleanCharts.GpuBigChartLineTemp, SetGraph2.SetAndCleanCharts.GpuBigChartLineLoad, SetGraph2.SetAndCleanCharts.LineGpuSecH, SetGraph2.SetAndCleanCharts.LineGpuSecL, 90, TraceGraphPointV2.GpuBigChartIndex, TraceGraphPointV2.GpuPeriodIndex, SetGraph2.SetAndCleanCharts.GpuBigChartNowTime, SetGraph2.SetAndCleanCharts.GpuBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionGpuSecH, SetGraph2.SetAndCleanCharts.CollectionGpuSecL);
                        else if (TraceGraphPointV2.GpuPeriodIndex == 1)
                            PrintBigChartLine(SetGraph2.SetAndCleanCharts.GpuBigChartLineTemp, SetGraph2.SetAndCleanCharts.GpuBigChartLineLoad, SetGraph2.SetAndCleanCharts.LineGpu60minH, SetGraph2.SetAndCleanCharts.LineGpu60minL, 60, TraceGraphPointV2.GpuBigChartIndex, TraceGraphPointV2.GpuPeriodIndex, SetGraph2.SetAndCleanCharts.GpuBigChartNowTime, SetGraph2.SetAndCleanCharts.GpuBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionGpuMinH, SetGraph2.SetAndCleanCharts.CollectionGpuMinL);
                        else if (TraceGraphPointV2.GpuPeriodIndex == 2)
                            PrintBigChartBar(SetGraph2.SetAndCleanCharts.GpuBigChartBarTemp, SetGraph2.SetAndCleanCharts.GpuBigChartBarLoad, SetGraph2.SetAndCleanCharts.BarGpu24hrH, SetGraph2.SetAndCleanCharts.BarGpu24hrL, 24, TraceGraphPointV2.GpuBigChartIndex, TraceGraphPointV2.GpuPeriodIndex, SetGraph2.SetAndCleanCharts.GpuBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts.GpuBigChartPastTimeForBar);
                        else if (TraceGraphPointV2.GpuPeriodIndex == 3)
                            PrintBigChartBar(SetGraph2.SetAndCleanCharts.GpuBigChartBarTemp, SetGraph2.SetAndCleanCharts.GpuBigChartBarLoad, SetGraph2.SetAndCleanCharts.BarGpuWeekH, SetGraph2.SetAndCleanCharts.BarGpuWeekL, 7, TraceGraphPointV2.GpuBigChartIndex, TraceGraphPointV2.GpuPeriodIndex, SetGraph2.SetAndCleanCharts.GpuBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts.GpuBigChartPastTimeForBar);

                        //Select Page
                        SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.SetGridForSingleBigChartVisivility(TraceGraphPointV2.GpuPeriodIndex);

                        // Colours again come only from the Sec arrays at GpuBigChartIndex, behind
                        // a null test on LineGpuSecH.
                        if (SetGraph2.SetAndCleanCharts.LineGpuSecH != null)
                        {
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailTemperature.Foreground = SetGraph2.SetAndCleanCharts.LineGpuSecH[TraceGraphPointV2.GpuBigChartIndex].Stroke;
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLoad.Foreground = SetGraph2.SetAndCleanCharts.LineGpuSecL[TraceGraphPointV2.GpuBigChartIndex].Stroke;
                        }
                        // Skipped while the mouse is over any big chart, so the GPU labels keep
                        // what they show.
                        if (TraceGraphPointV2.IfMouseInAnyBigChart == false)
                        {
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailTemperature.Content = V2_Class.CommonMethod.DegreeString(TraceGraphPointV2.GetTemperatureNow(TraceGraphPointV2.ComponentIndex));
                            // Same -1 to N/A rule as the CPU load label; only a real number gets
                            // the % suffix.
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLoad.Content = TraceGraphPointV2.GetLoadNow(TraceGraphPointV2.ComponentIndex).ToString().Replace("-1", "N/A");
                            if (!SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLoad.Content.ToString().Contains("N/A"))
                                SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLoad.Content += "%";

                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDateNow(AdvancedPanelDashboard.DataTimePerRound);
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTimeNow(AdvancedPanelDashboard.DataTimePerRound);
                        }
                    }
                }
                // RAM has no ComponentIndex test, only its open flag. It has no temperature
                // source: the FakeHeat arrays and collections fill the heat slot of the line and
                // bar calls, and the plain RAM arrays fill the load slot.
                if (TraceGraphPointV2.RamBigChartOpen == true)
                {
                    // Same period mapping for RAM: Sec with 90 points, 60min with 60, 24hr with 24
                    // bars and Week with 7.
                    if (TraceGraphPointV2.RamPeriodIndex == 0)
                        PrintBigChartLine(SetGraph2.SetAndCleanCharts.RamBigChartLineTemp, SetGraph2.SetAndCleanCharts.RamBigChartLineLoad, SetGraph2.SetAndCleanCharts.LineRamSecFakeHeat, SetGraph2.SetAndCleanCharts.LineRamSec, 90, TraceGraphPointV2.RamBigChartIndex, TraceGraphPointV2.RamPeriodIndex, SetGraph2.SetAndCleanCharts.RamBigChartNowTime, SetGraph2.SetAndCleanCharts.RamBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionRamSecFake, SetGraph2.SetAndCleanCharts.CollectionRamSec);
                    else if (TraceGraphPointV2.RamPeriodIndex == 1)
                        PrintBigChartLine(SetGraph2.SetAndCleanCharts.RamBigChartLineTemp, SetGraph2.SetAndCleanCharts.RamBigChartLineLoad, SetGraph2.SetAndCleanCharts.LineRam60minFakeHeat, SetGraph2.SetAndCleanCharts.LineRam60min, 60, TraceGraphPointV2.RamBigChartIndex, TraceGraphPointV2.RamPeriodIndex, SetGraph2.SetAndCleanCharts.RamBigChartNowTime, SetGraph2.SetAndCleanCharts.RamBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionRamMinFake, SetGraph2.SetAndCleanCharts.CollectionRamMin);
                    else if (TraceGraphPointV2.RamPeriodIndex == 2)
                        PrintBigChartBar(SetGraph2.SetAndCleanCharts.RamBigChartBarTemp, SetGraph2.SetAndCleanCharts.RamBigChartBarLoad, SetGraph2.SetAndCleanCharts.BarRam24hrFakeHeat, SetGraph2.SetAndCleanCharts.BarRam24hr, 24, TraceGraphPointV2.RamBigChartIndex, TraceGraphPointV2.RamPeriodIndex, SetGraph2.SetAndCleanCharts.RamBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts.RamBigChartPastTimeForBar);
                    else if (TraceGraphPointV2.RamPeriodIndex == 3)
                        PrintBigChartBar(SetGraph2.SetAndCleanCharts.RamBigChartBarTemp, SetGraph2.SetAndCleanCharts.RamBigChartBarLoad, SetGraph2.SetAndCleanCharts.BarRamWeekFakeHeat, SetGraph2.SetAndCleanCharts.BarRamWeek, 7, TraceGraphPointV2.RamBigChartIndex, TraceGraphPointV2.RamPeriodIndex, SetGraph2.SetAndCleanCharts.RamBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts.RamBigChartPastTimeForBar);

                    //Select Page
                    SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.SetGridForSingleBigChartVisivility(TraceGraphPointV2.RamPeriodIndex);

                    // The block runs only when LineRamSecFakeHeat is not null. The colour is taken
                    // from LineRamSec at RamBigChartIndex, and the unit label, the gigabyte label
                    // and its unit label all copy DetailLoad's brush, so the four match.
                    if (SetGraph2.SetAndCleanCharts.LineRamSecFakeHeat != null)
                    {
                        SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoad.Foreground = SetGraph2.SetAndCleanCharts.LineRamSec[TraceGraphPointV2.RamBigChartIndex].Stroke;
                        SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LoadUnit.Foreground = SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoad.Foreground;
                        SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoadGB.Foreground = SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoad.Foreground;
                        SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LoadGBUnit.Foreground = SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoad.Foreground;
                    }
                    // Unlike CPU and GPU, RAM keeps its units in separate labels. A value of -1
                    // shows N/A with an empty unit; any other value keeps its number and puts % or
                    // GB in the unit label.
                    if (TraceGraphPointV2.IfMouseInAnyBigChart == false)
                    {
                        // GetLoadNow gets the fixed argument 3 here, not ComponentIndex.
                        SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoad.Content = TraceGraphPointV2.GetLoadNow(3).ToString().Replace("-1", "N/A");
                        if (SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoad.Content.ToString().Contains("N/A"))
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LoadUnit.Content = "";
                        else
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LoadUnit.Content = "%";

                        // The used size goes through the same -1 to N/A replacement; GB appears in
                        // LoadGBUnit only when a number is present.
                        SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoadGB.Content = TraceGraphPointV2.GetRamUsedSizeNow().ToString().Replace("-1", "N/A");
                        if (SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoadGB.Content.ToString().Contains("N/A"))
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LoadGBUnit.Content = "";
                        else
                            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LoadGBUnit.Content = "GB";

                        SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDateNow(AdvancedPanelDashboard.DataTimePerRound);
                        SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTimeNow(AdvancedPanelDashboard.DataTimePerRound);
                    }
                }
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Does the same work as PrintV2BigChart for the second advanced panel. It is driven by the
        /// members of TraceGraphPointV2 that end in 2, the series, labels and stroke sources of
        /// SetAndCleanCharts2, and the parts of DashboardAdvancedPanel2. The value collections
        /// passed to PrintBigChartLine still come from SetAndCleanCharts, the same ones the first
        /// panel reads, while the bar calls copy from the bar arrays of SetAndCleanCharts2. One try
        /// block again covers all three components.
        /// </summary>
        public static void PrintV2BigChart2()
        {
            try
            {
                // ComponentIndex2 equal to 0 selects the CPU block of the second panel, gated by
                // CpuBigChartOpen2.
                if (TraceGraphPointV2.ComponentIndex2 == 0)
                {
                    if (TraceGraphPointV2.CpuBigChartOpen2 == true)
                    {
                        // Period mapping matches the first panel: 0 and 1 are line charts of 90
                        // and 60 points, 2 and 3 are bar charts of 24 and 7. The last two
                        // arguments of the line calls come from SetAndCleanCharts.
                        if (TraceGraphPointV2.CpuPeriodIndex2 == 0)
                            PrintBigChartLine(SetGraph2.SetAndCleanCharts2.CpuBigChartLineTemp, SetGraph2.SetAndCleanCharts2.CpuBigChartLineLoad, SetGraph2.SetAndCleanCharts2.LineCpuSecH, SetGraph2.SetAndCleanCharts2.LineCpuSecL, 90, TraceGraphPointV2.CpuBigChartIndex2, TraceGraphPointV2.CpuPeriodIndex2, SetGraph2.SetAndCleanCharts2.CpuBigChartNowTime, SetGraph2.SetAndCleanCharts2.CpuBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionCpuSecH, SetGraph2.SetAndCleanCharts.CollectionCpuSecL);
                        else if (TraceGraphPointV2.CpuPeriodIndex2 == 1)
                            PrintBigChartLine(SetGraph2.SetAndCleanCharts2.CpuBigChartLineTemp, SetGraph2.SetAndCleanCharts2.CpuBigChartLineLoad, SetGraph2.SetAndCleanCharts2.LineCpu60minH, SetGraph2.SetAndCleanCharts2.LineCpu60minL, 60, TraceGraphPointV2.CpuBigChartIndex2, TraceGraphPointV2.CpuPeriodIndex2, SetGraph2.SetAndCleanCharts2.CpuBigChartNowTime, SetGraph2.SetAndCleanCharts2.CpuBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionCpuMinH, SetGraph2.SetAndCleanCharts.CollectionCpuMinL);
                        else if (TraceGraphPointV2.CpuPeriodIndex2 == 2)
                            PrintBigChartBar(SetGraph2.SetAndCleanCharts2.CpuBigChartBarTemp, SetGraph2.SetAndCleanCharts2.CpuBigChartBarLoad, SetGraph2.SetAndCleanCharts2.BarCpu24hrH, SetGraph2.SetAndCleanCharts2.BarCpu24hrL, 24, TraceGraphPointV2.CpuBigChartIndex2, TraceGraphPointV2.CpuPeriodIndex2, SetGraph2.SetAndCleanCharts2.CpuBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts2.CpuBigChartPastTimeForBar);
                        else if (TraceGraphPointV2.CpuPeriodIndex2 == 3)
                            PrintBigChartBar(SetGraph2.SetAndCleanCharts2.CpuBigChartBarTemp, SetGraph2.SetAndCleanCharts2.CpuBigChartBarLoad, SetGraph2.SetAndCleanCharts2.BarCpuWeekH, SetGraph2.SetAndCleanCharts2.BarCpuWeekL, 7, TraceGraphPointV2.CpuBigChartIndex2, TraceGraphPointV2.CpuPeriodIndex2, SetGraph2.SetAndCleanCharts2.CpuBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts2.CpuBigChartPastTimeForBar);

                        //Select Page
                        SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.SetGridForSingleBigChartVisivility(TraceGraphPointV2.CpuPeriodIndex2);

                        // Colours come from the Sec arrays of SetAndCleanCharts2 at
                        // CpuBigChartIndex2, whatever period is shown.
                        if (SetGraph2.SetAndCleanCharts2.LineCpuSecH != null)
                        {
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailTemperature.Foreground = SetGraph2.SetAndCleanCharts2.LineCpuSecH[TraceGraphPointV2.CpuBigChartIndex2].Stroke;
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLoad.Foreground = SetGraph2.SetAndCleanCharts2.LineCpuSecL[TraceGraphPointV2.CpuBigChartIndex2].Stroke;
                        }
                        // Gated by IfMouseInAnyBigChart2, the second panel's own mouse flag.
                        // Values come from GetTemperatureNow2 and GetLoadNow2, while date and time
                        // use the same GetNodeDateNow and GetNodeTimeNow calls as the first panel.
                        if (TraceGraphPointV2.IfMouseInAnyBigChart2 == false)
                        {
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailTemperature.Content = V2_Class.CommonMethod.DegreeString(TraceGraphPointV2.GetTemperatureNow2(TraceGraphPointV2.ComponentIndex2));
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLoad.Content = TraceGraphPointV2.GetLoadNow2(TraceGraphPointV2.ComponentIndex2).ToString().Replace("-1", "N/A");
                            if (!SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLoad.Content.ToString().Contains("N/A"))
                                SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLoad.Content += "%";

                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDateNow(AdvancedPanelDashboard.DataTimePerRound);
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTimeNow(AdvancedPanelDashboard.DataTimePerRound);
                        }
                    }
                }
                // GPU block of the second panel, matching the CPU block above with the Gpu members
                // that end in 2.
                if (TraceGraphPointV2.ComponentIndex2 == 1)
                {
                    if (TraceGraphPointV2.GpuBigChartOpen2 == true)
                    {
                        // Line calls again take their value collections from SetAndCleanCharts;
                        // the bar calls read the bar arrays of SetAndCleanCharts2.
                        if (TraceGraphPointV2.GpuPeriodIndex2 == 0)
                            PrintBigChartLine(SetGraph2.SetAndCleanCharts2.GpuBigChartLineTemp, SetGraph2.SetAndCleanCharts2.GpuBigChartLineLoad, SetGraph2.SetAndCleanCharts2.LineGpuSecH, SetGraph2.SetAndCleanCharts2.LineGpuSecL, 90, TraceGraphPointV2.GpuBigChartIndex2, TraceGraphPointV2.GpuPeriodIndex2, SetGraph2.SetAndCleanCharts2.GpuBigChartNowTime, SetGraph2.SetAndCleanCharts2.GpuBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionGpuSecH, SetGraph2.SetAndCleanCharts.CollectionGpuSecL);
                        else if (TraceGraphPointV2.GpuPeriodIndex2 == 1)
                            PrintBigChartLine(SetGraph2.SetAndCleanCharts2.GpuBigChartLineTemp, SetGraph2.SetAndCleanCharts2.GpuBigChartLineLoad, SetGraph2.SetAndCleanCharts2.LineGpu60minH, SetGraph2.SetAndCleanCharts2.LineGpu60minL, 60, TraceGraphPointV2.GpuBigChartIndex2, TraceGraphPointV2.GpuPeriodIndex2, SetGraph2.SetAndCleanCharts2.GpuBigChartNowTime, SetGraph2.SetAndCleanCharts2.GpuBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionGpuMinH, SetGraph2.SetAndCleanCharts.CollectionGpuMinL);
                        else if (TraceGraphPointV2.GpuPeriodIndex2 == 2)
                            PrintBigChartBar(SetGraph2.SetAndCleanCharts2.GpuBigChartBarTemp, SetGraph2.SetAndCleanCharts2.GpuBigChartBarLoad, SetGraph2.SetAndCleanCharts2.BarGpu24hrH, SetGraph2.SetAndCleanCharts2.BarGpu24hrL, 24, TraceGraphPointV2.GpuBigChartIndex2, TraceGraphPointV2.GpuPeriodIndex2, SetGraph2.SetAndCleanCharts2.GpuBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts2.GpuBigChartPastTimeForBar);
                        else if (TraceGraphPointV2.GpuPeriodIndex2 == 3)
                            PrintBigChartBar(SetGraph2.SetAndCleanCharts2.GpuBigChartBarTemp, SetGraph2.SetAndCleanCharts2.GpuBigChartBarLoad, SetGraph2.SetAndCleanCharts2.BarGpuWeekH, SetGraph2.SetAndCleanCharts2.BarGpuWeekL, 7, TraceGraphPointV2.GpuBigChartIndex2, TraceGraphPointV2.GpuPeriodIndex2, SetGraph2.SetAndCleanCharts2.GpuBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts2.GpuBigChartPastTimeForBar);

                        //Select Page
                        SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.SetGridForSingleBigChartVisivility(TraceGraphPointV2.GpuPeriodIndex2);

                        if (SetGraph2.SetAndCleanCharts2.LineGpuSecH != null)
                        {
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailTemperature.Foreground = SetGraph2.SetAndCleanCharts2.LineGpuSecH[TraceGraphPointV2.GpuBigChartIndex2].Stroke;
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLoad.Foreground = SetGraph2.SetAndCleanCharts2.LineGpuSecL[TraceGraphPointV2.GpuBigChartIndex2].Stroke;
                        }
                        // Same N/A and % handling as the second panel's CPU labels, using
                        // GetTemperatureNow2 and GetLoadNow2 with ComponentIndex2.
                        if (TraceGraphPointV2.IfMouseInAnyBigChart2 == false)
                        {
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailTemperature.Content = V2_Class.CommonMethod.DegreeString(TraceGraphPointV2.GetTemperatureNow2(TraceGraphPointV2.ComponentIndex2));
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLoad.Content = TraceGraphPointV2.GetLoadNow2(TraceGraphPointV2.ComponentIndex2).ToString().Replace("-1", "N/A");
                            if (!SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLoad.Content.ToString().Contains("N/A"))
                                SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLoad.Content += "%";

                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDateNow(AdvancedPanelDashboard.DataTimePerRound);
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTimeNow(AdvancedPanelDashboard.DataTimePerRound);
                        }
                    }
                }
                // RAM block of the second panel, gated only by RamBigChartOpen2, with the FakeHeat
                // series in the heat slot as in the first panel.
                if (TraceGraphPointV2.RamBigChartOpen2 == true)
                {
                    if (TraceGraphPointV2.RamPeriodIndex2 == 0)
                        PrintBigChartLine(SetGraph2.SetAndCleanCharts2.RamBigChartLineTemp, SetGraph2.SetAndCleanCharts2.RamBigChartLineLoad, SetGraph2.SetAndCleanCharts2.LineRamSecFakeHeat, SetGraph2.SetAndCleanCharts2.LineRamSec, 90, TraceGraphPointV2.RamBigChartIndex2, TraceGraphPointV2.RamPeriodIndex2, SetGraph2.SetAndCleanCharts2.RamBigChartNowTime, SetGraph2.SetAndCleanCharts2.RamBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionRamSecFake, SetGraph2.SetAndCleanCharts.CollectionRamSec);
                    else if (TraceGraphPointV2.RamPeriodIndex2 == 1)
                        PrintBigChartLine(SetGraph2.SetAndCleanCharts2.RamBigChartLineTemp, SetGraph2.SetAndCleanCharts2.RamBigChartLineLoad, SetGraph2.SetAndCleanCharts2.LineRam60minFakeHeat, SetGraph2.SetAndCleanCharts2.LineRam60min, 60, TraceGraphPointV2.RamBigChartIndex2, TraceGraphPointV2.RamPeriodIndex2, SetGraph2.SetAndCleanCharts2.RamBigChartNowTime, SetGraph2.SetAndCleanCharts2.RamBigChartPastTime, SetGraph2.SetAndCleanCharts.CollectionRamMinFake, SetGraph2.SetAndCleanCharts.CollectionRamMin);
                    else if (TraceGraphPointV2.RamPeriodIndex2 == 2)
                        PrintBigChartBar(SetGraph2.SetAndCleanCharts2.RamBigChartBarTemp, SetGraph2.SetAndCleanCharts2.RamBigChartBarLoad, SetGraph2.SetAndCleanCharts2.BarRam24hrFakeHeat, SetGraph2.SetAndCleanCharts2.BarRam24hr, 24, TraceGraphPointV2.RamBigChartIndex2, TraceGraphPointV2.RamPeriodIndex2, SetGraph2.SetAndCleanCharts2.RamBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts2.RamBigChartPastTimeForBar);
                    else if (TraceGraphPointV2.RamPeriodIndex2 == 3)
                        PrintBigChartBar(SetGraph2.SetAndCleanCharts2.RamBigChartBarTemp, SetGraph2.SetAndCleanCharts2.RamBigChartBarLoad, SetGraph2.SetAndCleanCharts2.BarRamWeekFakeHeat, SetGraph2.SetAndCleanCharts2.BarRamWeek, 7, TraceGraphPointV2.RamBigChartIndex2, TraceGraphPointV2.RamPeriodIndex2, SetGraph2.SetAndCleanCharts2.RamBigChartNowTimeForBar, SetGraph2.SetAndCleanCharts2.RamBigChartPastTimeForBar);

                    //Select Page
                    SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.SetGridForSingleBigChartVisivility(TraceGraphPointV2.RamPeriodIndex2);

                    // The null test is on LineRamSecFakeHeat of SetAndCleanCharts2, and all four
                    // RAM labels copy the brush of LineRamSec at RamBigChartIndex2.
                    if (SetGraph2.SetAndCleanCharts2.LineRamSecFakeHeat != null)
                    {
                        SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoad.Foreground = SetGraph2.SetAndCleanCharts2.LineRamSec[TraceGraphPointV2.RamBigChartIndex2].Stroke;
                        SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LoadUnit.Foreground = SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoad.Foreground;
                        SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoadGB.Foreground = SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoad.Foreground;
                        SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LoadGBUnit.Foreground = SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoad.Foreground;
                    }
                    if (TraceGraphPointV2.IfMouseInAnyBigChart2 == false)
                    {
                        // Load uses GetLoadNow2 with the fixed argument 3. The used size below
                        // calls the same GetRamUsedSizeNow as the first panel.
                        SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoad.Content = TraceGraphPointV2.GetLoadNow2(3).ToString().Replace("-1", "N/A");
                        if (SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoad.Content.ToString().Contains("N/A"))
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LoadUnit.Content = "";
                        else
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LoadUnit.Content = "%";

                        SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoadGB.Content = TraceGraphPointV2.GetRamUsedSizeNow().ToString().Replace("-1", "N/A");
                        if (SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoadGB.Content.ToString().Contains("N/A"))
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LoadGBUnit.Content = "";
                        else
                            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LoadGBUnit.Content = "GB";

                        SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDateNow(AdvancedPanelDashboard.DataTimePerRound);
                        SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTimeNow(AdvancedPanelDashboard.DataTimePerRound);
                    }
                }
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }
        #endregion

        #region Common
        /// <summary>
        /// Writes the end (now) and start (past) labels of the time axis for a period index; any
        /// index other than 0 to 3 leaves both labels untouched. Hours come from the 24-hour Hour
        /// property, and every field is padded to two digits.
        /// </summary>
        public static void PrintBigChartV2TimeLabel(int periodIndex, Label nowTimelabel, Label pastTimelabel)
        {
            // now is read once, so both labels of a period come from the same instant.
            DateTime now = DateTime.Now;
            TimeSpan stepDayS = new TimeSpan(24, 0, 0);
            DateTime stepDay = DateTime.Now - stepDayS;

            try
            {
                if (periodIndex == 0)
                {
                    // Period 0 shows clock times: at 14:05 the now label reads 14:05, and the past
                    // label, two minutes earlier, reads 14:03.
                    nowTimelabel.Content = now.Hour.ToString().PadLeft(2, '0') + ":" + now.Minute.ToString().PadLeft(2, '0');
                    TimeSpan stepMinuteS = new TimeSpan(0, 2, 0); //Add 2 because i delete last data
                    now -= stepMinuteS;
                    pastTimelabel.Content = now.Hour.ToString().PadLeft(2, '0') + ":" + now.Minute.ToString().PadLeft(2, '0');
                }
                else if (periodIndex == 1)
                {
                    nowTimelabel.Content = now.Hour.ToString().PadLeft(2, '0') + ":" + now.Minute.ToString().PadLeft(2, '0');
                    // At 14:05 the past label becomes 13:06. At 00:30 it crosses midnight and
                    // becomes 23:31 of the day before, which this hour and minute format does not
                    // show.
                    TimeSpan stepMinuteS = new TimeSpan(0, 59, 0); //minus dataCount (60 - 1)
                    now -= stepMinuteS;
                    pastTimelabel.Content = now.Hour.ToString().PadLeft(2, '0') + ":" + now.Minute.ToString().PadLeft(2, '0');
                }
                else if (periodIndex == 2)
                {
                    // Period 2 shows dates as MM/dd. The now label is the date one hour back, so
                    // just after midnight it shows the previous day: at 03/10 00:30, stepDay is
                    // 03/09 23:30 and the label reads 03/09.
                    TimeSpan MinusS = new TimeSpan(1, 0, 0); //Add 1 because i delete last data
                    stepDay = now - MinusS;
                    nowTimelabel.Content = stepDay.Month.ToString().PadLeft(2, '0') + "/" + stepDay.Day.ToString().PadLeft(2, '0');
                    // From that point, 23 h 59 min earlier is 03/08 23:31, so the past label reads
                    // 03/08. At 03/10 12:00 the two steps land on 03/10 11:00 and 03/09 11:01,
                    // giving 03/10 and 03/09.
                    TimeSpan MinusM = new TimeSpan(23, 59, 0); //minus dataCount (24 - 1)
                    stepDay -= MinusM;
                    pastTimelabel.Content = stepDay.Month.ToString().PadLeft(2, '0') + "/" + stepDay.Day.ToString().PadLeft(2, '0');
                }
                else if (periodIndex == 3)
                {
                    // Period 3: the now label is the date one full day back, and the past label is
                    // measured from now, not from that date. At 03/10 the labels read 03/09 and
                    // 03/03.
                    TimeSpan MinusS = new TimeSpan(24, 0, 0);
                    stepDay = now - MinusS;
                    nowTimelabel.Content = stepDay.Month.ToString().PadLeft(2, '0') + "/" + stepDay.Day.ToString().PadLeft(2, '0');
                    TimeSpan MinusM = new TimeSpan(7, 0, 0, 0);
                    stepDay = now - MinusM;
                    pastTimelabel.Content = stepDay.Month.ToString().PadLeft(2, '0') + "/" + stepDay.Day.ToString().PadLeft(2, '0');
                }
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        //Public Line
        public static void PrintBigChartLine(LineSeries bigChartLineHeat, LineSeries bigChartLineLoad, LineSeries[] _lineHeat, LineSeries[] _lineLoad, int lineDataPointsCount, int rowIndex, int periodIndex, Label bigChartNowTime, Label bigChartPastTime, LineCollection[] heatCollection, LineCollection[] loadCollection)
        {
            // Mirrors one row of the small line charts into the big line chart. Values come from
            // heatCollection and loadCollection at rowIndex, and colours from _lineHeat and
            // _lineLoad at the same row; then the time labels are rewritten. An exception, such as
            // a row or value index out of range, is logged and ends the call, leaving the strokes
            // and labels as they were.
            try
            {
                // Both point sets are rebuilt when either big series holds a different number of
                // points than its collection's ValueList; otherwise the existing points keep their
                // objects and only their values change. The rebuild adds exactly
                // lineDataPointsCount points, so the counts line up afterwards only when ValueList
                // holds that many values. With any other length, every call takes the rebuild
                // path.
                if (bigChartLineLoad.DataPoints.Count != loadCollection[rowIndex].ValueList.Count || bigChartLineHeat.DataPoints.Count != heatCollection[rowIndex].ValueList.Count)
                {
                    //Refresh LineData
                    bigChartLineLoad.DataPoints.Clear();
                    // Both series are cleared even when only one count differs, so load and heat
                    // are rebuilt together, point by point.
                    bigChartLineHeat.DataPoints.Clear();
                    // ValueList[j] is read for every j below lineDataPointsCount (90 or 60 from
                    // the callers), so each collection needs at least that many values. Otherwise
                    // the loop throws partway, and the series keep the points added so far.
                    for (int j = 0; j < lineDataPointsCount; j++)
                    {
                        bigChartLineLoad.DataPoints.Add(new CategoricalDataPoint() { Value = loadCollection[rowIndex].ValueList[j] });
                        bigChartLineHeat.DataPoints.Add(new CategoricalDataPoint() { Value = heatCollection[rowIndex].ValueList[j] });
                    }
                }
                else
                {
                    // With equal counts, the existing CategoricalDataPoint objects are reused, and
                    // only Value is overwritten for j from 0 to lineDataPointsCount - 1.
                    for (int j = 0; j < lineDataPointsCount; j++)
                    {
                        bigChartLineLoad.DataPoints[j].Value = loadCollection[rowIndex].ValueList[j];
                        bigChartLineHeat.DataPoints[j].Value = heatCollection[rowIndex].ValueList[j];
                    }
                }
                // Strokes are copied after the values, so the big chart takes the row's current
                // line colours on every call.
                bigChartLineLoad.Stroke = _lineLoad[rowIndex].Stroke;
                bigChartLineHeat.Stroke = _lineHeat[rowIndex].Stroke;
                // The labels are computed from the clock, not from the data, and are rewritten on
                // every call.
                PrintBigChartV2TimeLabel(periodIndex, bigChartNowTime, bigChartPastTime);
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        //Public Bar
        public static void PrintBigChartBar(BarSeries bigChartBarHeat, BarSeries bigChartBarLoad, BarSeries[] barHeat, BarSeries[] barLoad, int lineDataPointsCount, int rowIndex, int periodIndex, Label bigChartNowTime, Label bigChartPastTime)
        {
            // Mirrors one row of the small bar charts into the big bar chart. The source is the
            // point lists of barHeat and barLoad at rowIndex, copied value by value, and styling
            // comes from DefaultVisualStyle rather than a stroke. An exception is logged and ends
            // the call before the style and labels are set.
            try
            {
                // The rebuild rule is as in PrintBigChartLine, but the counts are compared with
                // the source bar series' own points. Once the big series has been rebuilt from a
                // source of exactly lineDataPointsCount bars, later calls only overwrite values.
                if (bigChartBarLoad.DataPoints.Count != barLoad[rowIndex].DataPoints.Count || bigChartBarHeat.DataPoints.Count != barHeat[rowIndex].DataPoints.Count)
                {
                    //Refresh LineData
                    bigChartBarLoad.DataPoints.Clear();
                    bigChartBarHeat.DataPoints.Clear();
                    // lineDataPointsCount is 24 or 7 from the callers, and each source series
                    // needs at least that many points. Only Value is carried into the new
                    // CategoricalDataPoint objects.
                    for (int j = 0; j < lineDataPointsCount; j++)
                    {
                        bigChartBarLoad.DataPoints.Add(new CategoricalDataPoint() { Value = barLoad[rowIndex].DataPoints[j].Value });
                        bigChartBarHeat.DataPoints.Add(new CategoricalDataPoint() { Value = barHeat[rowIndex].DataPoints[j].Value });
                    }
                }
                else
                {
                    // With equal counts, each existing big-chart bar gets the value of the source
                    // bar at the same position.
                    for (int j = 0; j < lineDataPointsCount; j++)
                    {
                        bigChartBarLoad.DataPoints[j].Value = barLoad[rowIndex].DataPoints[j].Value;
                        bigChartBarHeat.DataPoints[j].Value = barHeat[rowIndex].DataPoints[j].Value;
                    }
                }
                // Copying the source row's DefaultVisualStyle gives the big bars the same look as
                // that row's small bars.
                bigChartBarHeat.DefaultVisualStyle = barHeat[rowIndex].DefaultVisualStyle;
                bigChartBarLoad.DefaultVisualStyle = barLoad[rowIndex].DefaultVisualStyle;
                // Same time labels as the line path, for period 2 or 3 when called from the
                // methods above.
                PrintBigChartV2TimeLabel(periodIndex, bigChartNowTime, bigChartPastTime);
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }
        #endregion
    }
}
