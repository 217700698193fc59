using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using CAMV2.V2_UserControl;
using System.Windows.Media.Effects;
using CAMV2.Hardware.Detect;
using System.Windows.Data;
using CAMV2.V2_Class;
using RadCartesianChart = Telerik.Windows.Controls.RadCartesianChart;

namespace CAMV2
{
    /// <summary>
    /// Every member is static, so the two dashboards are told apart only by which container, panel
    /// and TraceGraphPointV2 fields each method touches.
    /// </summary>
    public class SetGraph2
    {
        /// <summary>
        /// Chart, series, legend and collection slots for the first dashboard,
        /// MainWindow.DashboardAdvancedPanel. BuildNewGraph fills it. BuildNewGraph2 also passes
        /// the LineCollection arrays held here, so the line charts of both dashboards bind to the
        /// same value lists.
        /// </summary>
        public static SetAndCleanChart SetAndCleanCharts = new SetAndCleanChart();
        /// <summary>
        /// Chart, series and legend slots for the second dashboard,
        /// MainWindow.DashboardAdvancedPanel2. Its line charts read their data from the collections
        /// in SetAndCleanCharts rather than from collections of their own.
        /// </summary>
        public static SetAndCleanChart SetAndCleanCharts2 = new SetAndCleanChart();
        /// <summary>
        /// Must be assigned before any builder or handler runs, because nearly every method reaches
        /// the dashboards, the FPS page and the localized strings through it. If it is null, a
        /// NullReferenceException is raised: the try blocks catch and log it, and the builders
        /// without a try block let it propagate.
        /// </summary>
        public static MainWindow MainWindow;

        #region resources for charts
        /// <summary>
        /// Trackball line style for the small per-device charts. SetGraph2InitTrackBall gives it a
        /// Collapsed visibility setter, so no vertical tracking line is drawn on those charts.
        /// </summary>
        private static Style _trackBallLineStyle = new Style { TargetType = typeof(System.Windows.Shapes.Polyline) };
        /// <summary>
        /// Trackball line style for the enlarged charts. SetGraph2InitTrackBall makes it a visible,
        /// black, 1-px line.
        /// </summary>
        private static Style _trackBallLineStyle2 = new Style { TargetType = typeof(System.Windows.Shapes.Polyline) };
        /// <summary>
        /// Info-box style shared by every chart built here. Its only setter applies
        /// _trackBallInfoValue as the control template.
        /// </summary>
        private static Style _trackBallInfoStyle = new Style { TargetType = typeof(TrackBallInfoControl) };
        /// <summary>
        /// An empty ControlTemplate. Applied through _trackBallInfoStyle, it gives the trackball
        /// info control no visual content; the hovered values are shown in dashboard labels set by
        /// the TrackInfoUpdated handlers instead.
        /// </summary>
        private static ControlTemplate _trackBallInfoValue = new ControlTemplate { TargetType = typeof(TrackBallInfoControl) };
        /// <summary>
        /// Trackball point template taken from the dashboard's resources and used as
        /// TrackBallTemplate on the enlarged series. It stays null until SetGraph2InitTrackBall has
        /// run, so that method must be called before any enlarged chart is built.
        /// </summary>
        private static System.Windows.DataTemplate _trackBallStyle;
        /// <summary>
        /// Guards SetGraph2InitTrackBall. The static styles outlive every rebuild, and each extra
        /// pass would add a second copy of every setter to them.
        /// </summary>
        private static bool _setTrackBallOnlyOnce = true;

        #endregion

        #region Init
        /// <summary>
        /// Fills the static trackball styles used here and the matching ones held by
        /// SetGraphForBarSeries in one pass. MainWindow.DashboardAdvancedPanel must already exist,
        /// since both DataTemplates are looked up in its Resources. A missing key yields null
        /// through the as-casts rather than an exception.
        /// </summary>
        public static void SetGraph2InitTrackBall()
        {
            try
            {
                //為了處理完單一放大圖表返回時照成的resource duplicated問題，因此tackBall的style只有第一次啟動時設定
                if (_setTrackBallOnlyOnce)
                {
                    // The flag is cleared before any setter is added. If a step below throws,
                    // later calls still skip this block, and the styles stay partly filled.
                    _setTrackBallOnlyOnce = false;

                    #region TrackBullStyle
                    // Hides the tracking line on the small charts. The setter targets the
                    // Visibility property that Polyline inherits from UIElement.
                    _trackBallLineStyle.Setters.Add(new Setter(TrackBallInfoControl.VisibilityProperty, Visibility.Collapsed));
                    _trackBallLineStyle2.Setters.Add(new Setter { Property = System.Windows.Shapes.Shape.StrokeProperty, Value = System.Windows.Media.Brushes.Black });
                    _trackBallLineStyle2.Setters.Add(new Setter { Property = UIElement.VisibilityProperty, Value = System.Windows.Visibility.Visible });
                    _trackBallLineStyle2.Setters.Add(new Setter { Property = System.Windows.Shapes.Shape.StrokeThicknessProperty, Value = 1.0 });


                    // Only the first dashboard's resources are read. Charts on
                    // DashboardAdvancedPanel2 reuse this same template object.
                    _trackBallStyle = MainWindow.DashboardAdvancedPanel.Resources["trackBallTemplate"] as DataTemplate;
                    _trackBallInfoStyle.Setters.Add(new Setter { Property = TrackBallInfoControl.TemplateProperty, Value = _trackBallInfoValue });
                    #endregion

                    #region Bar TrackBallStyle
                    // Applies the same one-time setup to the bar-series styles, which are static
                    // members of SetGraphForBarSeries.
                    SetGraphForBarSeries.TrackBallLineStyle.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Collapsed));
                    SetGraphForBarSeries.TrackBallLineStyle2.Setters.Add(new Setter { Property = System.Windows.Shapes.Shape.StrokeProperty, Value = System.Windows.Media.Brushes.Black });
                    SetGraphForBarSeries.TrackBallLineStyle2.Setters.Add(new Setter { Property = UIElement.VisibilityProperty, Value = System.Windows.Visibility.Visible });
                    SetGraphForBarSeries.TrackBallLineStyle2.Setters.Add(new Setter { Property = System.Windows.Shapes.Shape.StrokeThicknessProperty, Value = 1.0 });

                    // The bar template is read from the same panel under a separate key,
                    // trackBallTemplate2.
                    SetGraphForBarSeries.TrackBallStyle = MainWindow.DashboardAdvancedPanel.Resources["trackBallTemplate2"] as DataTemplate;
                    SetGraphForBarSeries.TrackBallInfoStyle.Setters.Add(new Setter { Property = Control.TemplateProperty, Value = SetGraphForBarSeries.TrackBallInfoValue });
                    #endregion
                }
            }
            catch (Exception exp)
            {
                // Only the stack trace is posted, not the exception message. Every catch block in
                // this file follows the same pattern.
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }
        #endregion


        /// <summary>
        /// Point counts per chart period. BuildChart and BuildNetChart receive these as _pointcount
        /// and prefill that many -1 placeholders. For example, Second puts 90 points on each chart
        /// in a ...Minute panel, and Minute puts 60 on each chart in a ...Hour panel.
        /// </summary>
        public class TimeUnit
        {
            public const int Second = 90;
            public const int Minute = 60;
            public const int Hour = 24;
            public const int Week = 7;
            public const int Month = 30;
            public const int Year = 365;
        }

        /// <summary>
        /// String tags compared with == inside the builders. They decide the vertical-axis range
        /// and which dashboard part a click opens. Fan and Net get an axis starting at 0 with no
        /// maximum; the other types get a fixed range from -0.5 to 102.
        /// </summary>
        public class Type
        {
            public const string Cpu = "CPU";
            public const string Gpu = "GPU";
            public const string Ram = "RAM";
            public const string Net = "NET";
            public const string Fan = "Fan";
            public const string HddH = "HddH";
            public const string HddL = "HddL";
        }

        /// <summary>
        /// Writes the chart and grid dimensions into _graphCount.GraphCount, chosen by how many
        /// devices sit side by side. One device gets 308x165 charts in 322x199 grids, two get
        /// 230x120 in 240x170, and three or more get 100x100 in 110x150. A count of zero or less
        /// matches no branch and leaves the previous group's sizes in place. The values are
        /// therefore only meaningful for the group built right after this call.
        /// </summary>
        public static void BuildSize(AllCount _graphCount, int count)
        {
            try
            {
                // A single device gets the same 308x165 chart size that BuildSingleBigChart uses
                // for the enlarged view.
                if (count == 1)
                {
                    _graphCount.GraphCount.ChartWidth = 308;
                    _graphCount.GraphCount.ChartHeight = 165;
                    _graphCount.GraphCount.GridWidth = 322;
                    _graphCount.GraphCount.GridHeight = 199;
                }
                else if (count == 2)
                {
                    _graphCount.GraphCount.ChartWidth = 230;
                    _graphCount.GraphCount.ChartHeight = 120;
                    _graphCount.GraphCount.GridWidth = 240;
                    _graphCount.GraphCount.GridHeight = 170;
                }
                else if (count >= 3)
                {
                    _graphCount.GraphCount.ChartWidth = 100;
                    _graphCount.GraphCount.ChartHeight = 100;
                    _graphCount.GraphCount.GridWidth = 110;
                    _graphCount.GraphCount.GridHeight = 150;
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Fixed sizes for network charts, 210x106 charts in 240x176 grids, whatever NetCount is.
        /// It overwrites whatever BuildSize stored last.
        /// </summary>
        public static void BuildNetChartSize(AllCount _graphCount)
        {
            _graphCount.GraphCount.ChartWidth = 210;
            _graphCount.GraphCount.ChartHeight = 106;
            _graphCount.GraphCount.GridWidth = 240;
            _graphCount.GraphCount.GridHeight = 176;
        }

        /// <summary>
        /// Rebuilds the two FPS page charts: 200 placeholder points in GridForMinBigChart and 180
        /// in GridForHourBigChart. The 179 - index mapping in FpsChart_TrackInfoUpdated depends on
        /// the 180.
        /// </summary>
        public static void BuildFpsGraph(System.Windows.DataTemplate _resources)
        {
            // The chart and line fields are passed by ref, so BuildFPSSingleBigChart replaces them
            // in SetAndCleanCharts with the newly created objects.
            BuildFPSSingleBigChart(ref SetAndCleanCharts.ChartFpsBigOneMin, MainWindow.FpsPage.FpsChartPart.GridForMinBigChart,
               ref SetAndCleanCharts.FpsBigChartLineMin, _resources, SetAndCleanCharts.FpsMinBigChartNowTime, SetAndCleanCharts.FpsMinBigChartPastTime, 200);

            BuildFPSSingleBigChart(ref SetAndCleanCharts.ChartFpsBigOneHour, MainWindow.FpsPage.FpsChartPart.GridForHourBigChart,
                ref SetAndCleanCharts.FpsBigChartLineHour, _resources, SetAndCleanCharts.FpsHourBigChartNowTime, SetAndCleanCharts.FpsHourBigChartPastTime, 180);
        }

        #region BuildMainWindow Charts
        /// <summary>
        /// Builds every chart of the first dashboard, group by group. Each BuildSize or
        /// BuildNetChartSize call must come before the builders of its group, because they read the
        /// dimensions it writes into the shared _graphCount. Each line-chart builder is followed by
        /// SetLegendName or SetNetLegendName, since the builders create the name labels empty and
        /// the labels exist only once the builder returns.
        /// </summary>
        public static void BuildNewGraph(AllCount _graphCount, System.Windows.DataTemplate _resources)
        {
            #region CPU
            // For example, a CpuCount of 2 sets 230x120 charts, which the four CPU builders below
            // then read.
            BuildSize(_graphCount, _graphCount.GraphCount.CpuCount);
            // Per-second panel with 90 points per device. SetLegendName then names the devices
            // "CPU 1", "CPU 2" and so on, or just "CPU" when there is only one.
            BuildChart(_graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUMinute, SetAndCleanCharts.ChartCpuSecHeatLoad, TimeUnit.Second, _graphCount.GraphCount.CpuCount, Type.Cpu,
                ref SetAndCleanCharts.LineCpuSecH, ref SetAndCleanCharts.LineCpuSecL, _resources, ref SetAndCleanCharts.LegendCpuSecName, ref SetAndCleanCharts.LegendCpuSecHeat,
                ref SetAndCleanCharts.LegendCpuSecLoad, ref SetAndCleanCharts.CollectionCpuSecH, ref SetAndCleanCharts.CollectionCpuSecL); SetLegendName(SetAndCleanCharts.LegendCpuSecName, "CPU");

            // Hour panel with 60 points per device, bound to the CpuMin collections instead of the
            // CpuSec ones.
            BuildChart(_graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUHour, SetAndCleanCharts.ChartCpu60minHeatLoad, TimeUnit.Minute, _graphCount.GraphCount.CpuCount, Type.Cpu,
                ref SetAndCleanCharts.LineCpu60minH, ref SetAndCleanCharts.LineCpu60minL, _resources, ref SetAndCleanCharts.LegendCpu60minName, ref SetAndCleanCharts.LegendCpu60minHeat,
                ref SetAndCleanCharts.LegendCpu60minLoad, ref SetAndCleanCharts.CollectionCpuMinH, ref SetAndCleanCharts.CollectionCpuMinL); SetLegendName(SetAndCleanCharts.LegendCpu60minName, "CPU");

            #region Bar
            // The 24-hour and week periods are drawn as bars by SetGraphForBarSeries, which
            // receives the same container and the size settings just written.
            SetGraphForBarSeries.BuildChartForBar(SetAndCleanCharts, _graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUDay, ref SetAndCleanCharts.ChartCpu24hrHeatLoad, TimeUnit.Hour, _graphCount.GraphCount.CpuCount, Type.Cpu,
                ref SetAndCleanCharts.BarCpu24hrH, ref SetAndCleanCharts.BarCpu24hrL, _resources, ref SetAndCleanCharts.LegendCpu24hrName, ref SetAndCleanCharts.LegendCpu24hrHeat,
                ref SetAndCleanCharts.LegendCpu24hrLoad); SetLegendName(SetAndCleanCharts.LegendCpu24hrName, "CPU");

            SetGraphForBarSeries.BuildChartForBar(SetAndCleanCharts, _graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUWeek, ref SetAndCleanCharts.ChartCpuWeekHeatLoad, TimeUnit.Week, _graphCount.GraphCount.CpuCount, Type.Cpu,
                ref SetAndCleanCharts.BarCpuWeekH, ref SetAndCleanCharts.BarCpuWeekL, _resources, ref SetAndCleanCharts.LegendCpuWeekName, ref SetAndCleanCharts.LegendCpuWeekHeat,
                ref SetAndCleanCharts.LegendCpuWeekLoad); SetLegendName(SetAndCleanCharts.LegendCpuWeekName, "CPU");
            #endregion
            #endregion

            #region GPU
            // GPU sizes are set from GpuCount and replace the CPU values, so the CPU builders
            // above must already have read theirs.
            BuildSize(_graphCount, _graphCount.GraphCount.GpuCount);

            BuildChart(_graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUMinute, SetAndCleanCharts.ChartGpuSecHeatLoad, TimeUnit.Second, _graphCount.GraphCount.GpuCount, Type.Gpu,
                ref SetAndCleanCharts.LineGpuSecH, ref SetAndCleanCharts.LineGpuSecL, _resources, ref SetAndCleanCharts.LegendGpuSecName, ref SetAndCleanCharts.LegendGpuSecHeat,
                ref SetAndCleanCharts.LegendGpuSecLoad, ref SetAndCleanCharts.CollectionGpuSecH, ref SetAndCleanCharts.CollectionGpuSecL); SetLegendName(SetAndCleanCharts.LegendGpuSecName, "GPU");

            BuildChart(_graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUHour, SetAndCleanCharts.ChartGpu60minHeatLoad, TimeUnit.Minute, _graphCount.GraphCount.GpuCount, Type.Gpu,
                ref SetAndCleanCharts.LineGpu60minH, ref SetAndCleanCharts.LineGpu60minL, _resources, ref SetAndCleanCharts.LegendGpu60minName, ref SetAndCleanCharts.LegendGpu60minHeat,
                ref SetAndCleanCharts.LegendGpu60minLoad, ref SetAndCleanCharts.CollectionGpuMinH, ref SetAndCleanCharts.CollectionGpuMinL); SetLegendName(SetAndCleanCharts.LegendGpu60minName, "GPU");

            #region Bar
            // The GPU day and week bars follow the CPU pattern, with their own chart, bar and
            // legend slots.
            SetGraphForBarSeries.BuildChartForBar(SetAndCleanCharts, _graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUDay, ref SetAndCleanCharts.ChartGpu24hrHeatLoad, TimeUnit.Hour, _graphCount.GraphCount.GpuCount, Type.Gpu,
                ref SetAndCleanCharts.BarGpu24hrH, ref SetAndCleanCharts.BarGpu24hrL, _resources, ref SetAndCleanCharts.LegendGpu24hrName, ref SetAndCleanCharts.LegendGpu24hrHeat,
                ref SetAndCleanCharts.LegendGpu24hrLoad); SetLegendName(SetAndCleanCharts.LegendGpu24hrName, "GPU");

            SetGraphForBarSeries.BuildChartForBar(SetAndCleanCharts, _graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUWeek, ref SetAndCleanCharts.ChartGpuWeekHeatLoad, TimeUnit.Week, _graphCount.GraphCount.GpuCount, Type.Gpu,
                ref SetAndCleanCharts.BarGpuWeekH, ref SetAndCleanCharts.BarGpuWeekL, _resources, ref SetAndCleanCharts.LegendGpuWeekName, ref SetAndCleanCharts.LegendGpuWeekHeat,
                ref SetAndCleanCharts.LegendGpuWeekLoad); SetLegendName(SetAndCleanCharts.LegendGpuWeekName, "GPU");
            #endregion
            #endregion

            #region RAM
            // RAM sizing uses RamCount, so RAM charts can have a different layout from the CPU and
            // GPU groups.
            BuildSize(_graphCount, _graphCount.GraphCount.RamCount);

            // RAM reuses the two-series layout: the FakeHeat series and collection fill the
            // temperature slot, and the RAM series and collection fill the load slot.
            BuildChart(_graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMMinute, SetAndCleanCharts.ChartRamSecLoad, TimeUnit.Second, _graphCount.GraphCount.RamCount, Type.Ram,
                ref SetAndCleanCharts.LineRamSecFakeHeat, ref SetAndCleanCharts.LineRamSec, _resources, ref SetAndCleanCharts.LegendRamSecName, ref SetAndCleanCharts.LegendRamSecHeat,
                ref SetAndCleanCharts.LegendRamSecLoad, ref SetAndCleanCharts.CollectionRamSecFake, ref SetAndCleanCharts.CollectionRamSec); SetLegendName(SetAndCleanCharts.LegendRamSecName, "RAM");

            BuildChart(_graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMHour, SetAndCleanCharts.ChartRam60minLoad, TimeUnit.Minute, _graphCount.GraphCount.RamCount, Type.Ram,
                ref SetAndCleanCharts.LineRam60minFakeHeat, ref SetAndCleanCharts.LineRam60min, _resources, ref SetAndCleanCharts.LegendRam60minName, ref SetAndCleanCharts.LegendRam60minHeat,
                ref SetAndCleanCharts.LegendRam60minLoad, ref SetAndCleanCharts.CollectionRamMinFake, ref SetAndCleanCharts.CollectionRamMin); SetLegendName(SetAndCleanCharts.LegendRam60minName, "RAM");

            #region Bar
            // The RAM bars likewise receive BarRam24hrFakeHeat in the temperature slot and
            // BarRam24hr in the load slot.
            SetGraphForBarSeries.BuildChartForBar(SetAndCleanCharts, _graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMDay, ref SetAndCleanCharts.ChartRam24hrLoad, TimeUnit.Hour, _graphCount.GraphCount.RamCount, Type.Ram,
                ref SetAndCleanCharts.BarRam24hrFakeHeat, ref SetAndCleanCharts.BarRam24hr, _resources, ref SetAndCleanCharts.LegendRam24hrName, ref SetAndCleanCharts.LegendRam24hrHeat,
                ref SetAndCleanCharts.LegendRam24hrLoad); SetLegendName(SetAndCleanCharts.LegendRam24hrName, "RAM");

            SetGraphForBarSeries.BuildChartForBar(SetAndCleanCharts, _graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMWeek, ref SetAndCleanCharts.ChartRamWeekLoad, TimeUnit.Week, _graphCount.GraphCount.RamCount, Type.Ram,
                ref SetAndCleanCharts.BarRamWeekFakeHeat, ref SetAndCleanCharts.BarRamWeek, _resources, ref SetAndCleanCharts.LegendRamWeekName, ref SetAndCleanCharts.LegendRamWeekHeat,
                ref SetAndCleanCharts.LegendRamWeekLoad); SetLegendName(SetAndCleanCharts.LegendRamWeekName, "RAM");
            #endregion
            #endregion

            #region NET
            // Net charts skip BuildSize. This fixed size is what the line and bar builders below
            // read.
            BuildNetChartSize(_graphCount);

            #region Line       
            // NetCount decides how many net charts are built. SetNetLegendName then names the
            // chart at index 0 "Upload" and every later one "Download".
            BuildNetChart(SetAndCleanCharts, _graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedNetPart.StackPanelNETMinute, SetAndCleanCharts.ChartNetSec, TimeUnit.Second, _graphCount.GraphCount.NetCount, Type.Net,
                ref SetAndCleanCharts.LineNetSec, _resources, ref SetAndCleanCharts.LegendNetSecName, ref SetAndCleanCharts.LegendNetSecPastTime,
                ref SetAndCleanCharts.LegendNetSecNowTime, ref SetAndCleanCharts.CollectionNetSec); SetNetLegendName(SetAndCleanCharts.LegendNetSecName);

            BuildNetChart(SetAndCleanCharts, _graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedNetPart.StackPanelNETHour, SetAndCleanCharts.ChartNet60min, TimeUnit.Minute, _graphCount.GraphCount.NetCount, Type.Net,
                ref SetAndCleanCharts.LineNet60min, _resources, ref SetAndCleanCharts.LegendNet60minName, ref SetAndCleanCharts.LegendNet60minPastTime,
                ref SetAndCleanCharts.LegendNet60minNowTime, ref SetAndCleanCharts.CollectionNetMin); SetNetLegendName(SetAndCleanCharts.LegendNet60minName);
            #endregion

            #region Bar
            // Net bars use SetGraphForBarSeries.BuildNetChartForBar, a different builder from the
            // CPU, GPU and RAM bars, with past and now time labels instead of heat and load
            // legends.
            SetGraphForBarSeries.BuildNetChartForBar(SetAndCleanCharts, _graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedNetPart.StackPanelNETDay, SetAndCleanCharts.ChartNet24hr,
                TimeUnit.Hour, _graphCount.GraphCount.NetCount, Type.Net, ref SetAndCleanCharts.BarNet24hr, _resources, ref SetAndCleanCharts.LegendNet24hrName,
                ref SetAndCleanCharts.LegendNet24hrPastTime, ref SetAndCleanCharts.LegendNet24hrNowTime); SetNetLegendName(SetAndCleanCharts.LegendNet24hrName);
            SetGraphForBarSeries.BuildNetChartForBar(SetAndCleanCharts, _graphCount, MainWindow.DashboardAdvancedPanel.V2AdvancedNetPart.StackPanelNETWeek, SetAndCleanCharts.ChartNetWeek,
                TimeUnit.Week, _graphCount.GraphCount.NetCount, Type.Net, ref SetAndCleanCharts.BarNetWeek, _resources, ref SetAndCleanCharts.LegendNetWeekName,
                ref SetAndCleanCharts.LegendNetWeekPastTime, ref SetAndCleanCharts.LegendNetWeekNowTime); SetNetLegendName(SetAndCleanCharts.LegendNetWeekName);
            #endregion

            #endregion
        }
        #endregion

        #region BuildFan Charts
        /// <summary>
        /// Counterpart of BuildNewGraph for the second dashboard. Charts, series and legends go
        /// into SetAndCleanCharts2 and DashboardAdvancedPanel2, but the line charts bind to the
        /// LineCollection arrays in SetAndCleanCharts. BuildChart2 creates no collections, so
        /// BuildNewGraph must have filled those arrays first. An empty slot makes SetLineSeries2
        /// throw, and the exception is only logged.
        /// </summary>
        public static void BuildNewGraph2(AllCount _graphCount, System.Windows.DataTemplate _resources)
        {
            #region CPU
            BuildSize(_graphCount, _graphCount.GraphCount.CpuCount);
            // Passes SetAndCleanCharts.CollectionCpuSecH and CollectionCpuSecL, so this chart
            // draws the same values as the first dashboard's per-second CPU chart.
            BuildChart2(_graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.StackPanelCPUMinute, SetAndCleanCharts2.ChartCpuSecHeatLoad, TimeUnit.Second, _graphCount.GraphCount.CpuCount, Type.Cpu,
                ref SetAndCleanCharts2.LineCpuSecH, ref SetAndCleanCharts2.LineCpuSecL, _resources, ref SetAndCleanCharts2.LegendCpuSecName, ref SetAndCleanCharts2.LegendCpuSecHeat,
                ref SetAndCleanCharts2.LegendCpuSecLoad, ref SetAndCleanCharts.CollectionCpuSecH, ref SetAndCleanCharts.CollectionCpuSecL); SetLegendName(SetAndCleanCharts2.LegendCpuSecName, "CPU");

            BuildChart2(_graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.StackPanelCPUHour, SetAndCleanCharts2.ChartCpu60minHeatLoad, TimeUnit.Minute, _graphCount.GraphCount.CpuCount, Type.Cpu,
                ref SetAndCleanCharts2.LineCpu60minH, ref SetAndCleanCharts2.LineCpu60minL, _resources, ref SetAndCleanCharts2.LegendCpu60minName, ref SetAndCleanCharts2.LegendCpu60minHeat,
                ref SetAndCleanCharts2.LegendCpu60minLoad, ref SetAndCleanCharts.CollectionCpuMinH, ref SetAndCleanCharts.CollectionCpuMinL); SetLegendName(SetAndCleanCharts2.LegendCpu60minName, "CPU");

            #region Bar
            // The bars use BuildChartForBar2, the second-dashboard variant, with
            // SetAndCleanCharts2 as their container.
            SetGraphForBarSeries.BuildChartForBar2(SetAndCleanCharts2, _graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.StackPanelCPUDay, ref SetAndCleanCharts2.ChartCpu24hrHeatLoad, TimeUnit.Hour, _graphCount.GraphCount.CpuCount, Type.Cpu,
                ref SetAndCleanCharts2.BarCpu24hrH, ref SetAndCleanCharts2.BarCpu24hrL, _resources, ref SetAndCleanCharts2.LegendCpu24hrName, ref SetAndCleanCharts2.LegendCpu24hrHeat,
                ref SetAndCleanCharts2.LegendCpu24hrLoad); SetLegendName(SetAndCleanCharts2.LegendCpu24hrName, "CPU");

            SetGraphForBarSeries.BuildChartForBar2(SetAndCleanCharts2, _graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.StackPanelCPUWeek, ref SetAndCleanCharts2.ChartCpuWeekHeatLoad, TimeUnit.Week, _graphCount.GraphCount.CpuCount, Type.Cpu,
                ref SetAndCleanCharts2.BarCpuWeekH, ref SetAndCleanCharts2.BarCpuWeekL, _resources, ref SetAndCleanCharts2.LegendCpuWeekName, ref SetAndCleanCharts2.LegendCpuWeekHeat,
                ref SetAndCleanCharts2.LegendCpuWeekLoad); SetLegendName(SetAndCleanCharts2.LegendCpuWeekName, "CPU");
            #endregion
            #endregion

            #region GPU
            BuildSize(_graphCount, _graphCount.GraphCount.GpuCount);

            BuildChart2(_graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.StackPanelGPUMinute, SetAndCleanCharts2.ChartGpuSecHeatLoad, TimeUnit.Second, _graphCount.GraphCount.GpuCount, Type.Gpu,
                ref SetAndCleanCharts2.LineGpuSecH, ref SetAndCleanCharts2.LineGpuSecL, _resources, ref SetAndCleanCharts2.LegendGpuSecName, ref SetAndCleanCharts2.LegendGpuSecHeat,
                ref SetAndCleanCharts2.LegendGpuSecLoad, ref SetAndCleanCharts.CollectionGpuSecH, ref SetAndCleanCharts.CollectionGpuSecL); SetLegendName(SetAndCleanCharts2.LegendGpuSecName, "GPU");

            BuildChart2(_graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.StackPanelGPUHour, SetAndCleanCharts2.ChartGpu60minHeatLoad, TimeUnit.Minute, _graphCount.GraphCount.GpuCount, Type.Gpu,
                ref SetAndCleanCharts2.LineGpu60minH, ref SetAndCleanCharts2.LineGpu60minL, _resources, ref SetAndCleanCharts2.LegendGpu60minName, ref SetAndCleanCharts2.LegendGpu60minHeat,
                ref SetAndCleanCharts2.LegendGpu60minLoad, ref SetAndCleanCharts.CollectionGpuMinH, ref SetAndCleanCharts.CollectionGpuMinL); SetLegendName(SetAndCleanCharts2.LegendGpu60minName, "GPU");

            #region Bar
            SetGraphForBarSeries.BuildChartForBar2(SetAndCleanCharts2, _graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.StackPanelGPUDay, ref SetAndCleanCharts2.ChartGpu24hrHeatLoad, TimeUnit.Hour, _graphCount.GraphCount.GpuCount, Type.Gpu,
                ref SetAndCleanCharts2.BarGpu24hrH, ref SetAndCleanCharts2.BarGpu24hrL, _resources, ref SetAndCleanCharts2.LegendGpu24hrName, ref SetAndCleanCharts2.LegendGpu24hrHeat,
                ref SetAndCleanCharts2.LegendGpu24hrLoad); SetLegendName(SetAndCleanCharts2.LegendGpu24hrName, "GPU");

            SetGraphForBarSeries.BuildChartForBar2(SetAndCleanCharts2, _graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.StackPanelGPUWeek, ref SetAndCleanCharts2.ChartGpuWeekHeatLoad, TimeUnit.Week, _graphCount.GraphCount.GpuCount, Type.Gpu,
                ref SetAndCleanCharts2.BarGpuWeekH, ref SetAndCleanCharts2.BarGpuWeekL, _resources, ref SetAndCleanCharts2.LegendGpuWeekName, ref SetAndCleanCharts2.LegendGpuWeekHeat,
                ref SetAndCleanCharts2.LegendGpuWeekLoad); SetLegendName(SetAndCleanCharts2.LegendGpuWeekName, "GPU");
            #endregion
            #endregion

            #region RAM
            BuildSize(_graphCount, _graphCount.GraphCount.RamCount);

            // The RAM collections also come from the first container: CollectionRamSecFake and
            // CollectionRamSec.
            BuildChart2(_graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.StackPanelRAMMinute, SetAndCleanCharts2.ChartRamSecLoad, TimeUnit.Second, _graphCount.GraphCount.RamCount, Type.Ram,
                ref SetAndCleanCharts2.LineRamSecFakeHeat, ref SetAndCleanCharts2.LineRamSec, _resources, ref SetAndCleanCharts2.LegendRamSecName, ref SetAndCleanCharts2.LegendRamSecHeat,
                ref SetAndCleanCharts2.LegendRamSecLoad, ref SetAndCleanCharts.CollectionRamSecFake, ref SetAndCleanCharts.CollectionRamSec); SetLegendName(SetAndCleanCharts2.LegendRamSecName, "RAM");

            BuildChart2(_graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.StackPanelRAMHour, SetAndCleanCharts2.ChartRam60minLoad, TimeUnit.Minute, _graphCount.GraphCount.RamCount, Type.Ram,
                ref SetAndCleanCharts2.LineRam60minFakeHeat, ref SetAndCleanCharts2.LineRam60min, _resources, ref SetAndCleanCharts2.LegendRam60minName, ref SetAndCleanCharts2.LegendRam60minHeat,
                ref SetAndCleanCharts2.LegendRam60minLoad, ref SetAndCleanCharts.CollectionRamMinFake, ref SetAndCleanCharts.CollectionRamMin); SetLegendName(SetAndCleanCharts2.LegendRam60minName, "RAM");

            #region Bar
            SetGraphForBarSeries.BuildChartForBar2(SetAndCleanCharts2, _graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.StackPanelRAMDay, ref SetAndCleanCharts2.ChartRam24hrLoad,
                TimeUnit.Hour, _graphCount.GraphCount.RamCount, Type.Ram, ref SetAndCleanCharts2.BarRam24hrFakeHeat, ref SetAndCleanCharts2.BarRam24hr, _resources, ref SetAndCleanCharts2.LegendRam24hrName,
                ref SetAndCleanCharts2.LegendRam24hrHeat, ref SetAndCleanCharts2.LegendRam24hrLoad); SetLegendName(SetAndCleanCharts2.LegendRam24hrName, "RAM");

            SetGraphForBarSeries.BuildChartForBar2(SetAndCleanCharts2, _graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.StackPanelRAMWeek, ref SetAndCleanCharts2.ChartRamWeekLoad,
                TimeUnit.Week, _graphCount.GraphCount.RamCount, Type.Ram, ref SetAndCleanCharts2.BarRamWeekFakeHeat, ref SetAndCleanCharts2.BarRamWeek, _resources, ref SetAndCleanCharts2.LegendRamWeekName,
                ref SetAndCleanCharts2.LegendRamWeekHeat, ref SetAndCleanCharts2.LegendRamWeekLoad); SetLegendName(SetAndCleanCharts2.LegendRamWeekName, "RAM");
            #endregion
            #endregion

            #region NET
            BuildNetChartSize(_graphCount);

            #region Line
            // BuildNetChart serves both dashboards and takes the container to fill as its first
            // argument. The collection again comes from SetAndCleanCharts, so both dashboards plot
            // the same net values.
            BuildNetChart(SetAndCleanCharts2, _graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedNetPart.StackPanelNETMinute, SetAndCleanCharts2.ChartNetSec, TimeUnit.Second, _graphCount.GraphCount.NetCount, Type.Net,
                ref SetAndCleanCharts2.LineNetSec, _resources, ref SetAndCleanCharts2.LegendNetSecName, ref SetAndCleanCharts2.LegendNetSecPastTime,
                ref SetAndCleanCharts2.LegendNetSecNowTime, ref SetAndCleanCharts.CollectionNetSec); SetNetLegendName(SetAndCleanCharts2.LegendNetSecName);

            BuildNetChart(SetAndCleanCharts2, _graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedNetPart.StackPanelNETHour, SetAndCleanCharts2.ChartNet60min, TimeUnit.Minute, _graphCount.GraphCount.NetCount, Type.Net,
                ref SetAndCleanCharts2.LineNet60min, _resources, ref SetAndCleanCharts2.LegendNet60minName, ref SetAndCleanCharts2.LegendNet60minPastTime,
                ref SetAndCleanCharts2.LegendNet60minNowTime, ref SetAndCleanCharts.CollectionNetMin); SetNetLegendName(SetAndCleanCharts2.LegendNet60minName);
            #endregion

            #region Bar
            // The net bar builder is shared with the first dashboard and is told which container
            // to fill.
            SetGraphForBarSeries.BuildNetChartForBar(SetAndCleanCharts2, _graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedNetPart.StackPanelNETDay, SetAndCleanCharts2.ChartNet24hr,
                TimeUnit.Hour, _graphCount.GraphCount.NetCount, Type.Net, ref SetAndCleanCharts2.BarNet24hr, _resources, ref SetAndCleanCharts2.LegendNet24hrName,
                ref SetAndCleanCharts2.LegendNet24hrPastTime, ref SetAndCleanCharts2.LegendNet24hrNowTime); SetNetLegendName(SetAndCleanCharts2.LegendNet24hrName);
            SetGraphForBarSeries.BuildNetChartForBar(SetAndCleanCharts2, _graphCount, MainWindow.DashboardAdvancedPanel2.V2AdvancedNetPart.StackPanelNETWeek, SetAndCleanCharts2.ChartNetWeek,
                TimeUnit.Week, _graphCount.GraphCount.NetCount, Type.Net, ref SetAndCleanCharts2.BarNetWeek, _resources, ref SetAndCleanCharts2.LegendNetWeekName,
                ref SetAndCleanCharts2.LegendNetWeekPastTime, ref SetAndCleanCharts2.LegendNetWeekNowTime); SetNetLegendName(SetAndCleanCharts2.LegendNetWeekName);
            #endregion
            #endregion
        }
        #endregion

        #region Legend
        /// <summary>
        /// Creates a new name label and stores it through ref into the caller's array slot, which
        /// is null until then. The text is left empty for SetLegendName or SetNetLegendName to
        /// fill. The font is loaded from the application's V2Fonts pack folder.
        /// </summary>
        public static void BuildNameLegend(ref System.Windows.Controls.Label nameLegendTh)
        {
            nameLegendTh = new System.Windows.Controls.Label();
            nameLegendTh.Height = 25;
            nameLegendTh.Padding = new System.Windows.Thickness(0, 0, 0, 0);
            nameLegendTh.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            nameLegendTh.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            // Fixed grey-toned foreground. Unlike the chart backgrounds, it is not registered with
            // any theme bucket, so it does not change with the theme.
            nameLegendTh.Foreground = new SolidColorBrush(Color.FromRgb(109, 110, 113));
            nameLegendTh.FontSize = 12;
            nameLegendTh.Margin = new System.Windows.Thickness(5, 5, 0, 0);
            nameLegendTh.FontFamily = new System.Windows.Media.FontFamily(new System.Uri("pack://application:,,,/V2Fonts/"), "#Gotham Medium");
        }

        /// <summary>
        /// Adds one value label to a shared legend grid. It is called twice on the same grid, first
        /// with ifHeat true and then false, so the grid ends up holding a divider, the heat label
        /// and the load label. Width and margin depend on chartCounts, with three or more devices
        /// using the narrower 99-px grid. The grid passed by ref is never replaced, only configured
        /// again by the second call. The label is created here and returned through legend.
        /// </summary>
        public static void BuildHeatLoadLegend(ref System.Windows.Controls.Grid gridForHeatLoadLabelTh, ref System.Windows.Controls.Label legend, bool ifHeat, double chartWidth, int chartCounts)
        {
            try
            {
                // Both calls set the same width, height and margin, so the second call leaves the
                // grid as the first left it.
                if (chartCounts >= 3)
                    gridForHeatLoadLabelTh.Width = 99;
                else
                    gridForHeatLoadLabelTh.Width = 120;

                gridForHeatLoadLabelTh.Height = 25;
                gridForHeatLoadLabelTh.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                gridForHeatLoadLabelTh.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

                if (chartCounts >= 3)
                    gridForHeatLoadLabelTh.Margin = new System.Windows.Thickness(0, 0, 0, 0);
                else
                    gridForHeatLoadLabelTh.Margin = new Thickness(10, 0, 0, 0);

                // Only the heat call adds the 1-px divider, which then separates the heat value
                // from the load value added by the second call.
                if (ifHeat)
                {
                    //from v2.0.10.0 chnage the line to grid to produce shadow need the help of the graphic design
                    System.Windows.Controls.Grid line = new Grid();
                    line.Height = 18;
                    line.Width = 1;
                    line.Background = new SolidColorBrush(Color.FromRgb(238, 238, 238));
                    line.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    line.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

                    // With one or two devices the divider is pulled 18 px left of centre; with
                    // three or more it sits 2 px right of centre, matching the narrower grid.
                    if (chartCounts < 3)
                        line.Margin = new System.Windows.Thickness(-18, 0, 0, 0);
                    else
                        line.Margin = new System.Windows.Thickness(2, 0, 0, 0);

                    gridForHeatLoadLabelTh.Children.Add(line);
                }

                // The label is created here rather than taken from the caller, so the slot in
                // dataLegendHeat or dataLegendLoad only becomes non-null after this runs.
                legend = new System.Windows.Controls.Label();
                legend.Height = 25;
                legend.Width = 52;
                legend.Padding = new System.Windows.Thickness(0, 0, 0, 0);
                legend.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                legend.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                legend.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                // The font shrinks as the device count grows, through SetFontSize: 24 for one
                // device, 20 for two, 15 for three or more.
                legend.FontSize = SetFontSize(chartCounts);
                // The heat label is right-aligned and pulled left by a negative margin. The load
                // label starts 57 px in and is left-aligned. This places the two values on either
                // side of the divider.
                if (ifHeat)
                {
                    if (chartCounts >= 3)
                        legend.Margin = new System.Windows.Thickness(-10, 0, 0, 0);
                    else
                        legend.Margin = new System.Windows.Thickness(-5, 0, 0, 0);

                    legend.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                }
                else
                {
                    if (chartCounts >= 3)
                        legend.Margin = new System.Windows.Thickness(57, 0, 0, 0);
                    else
                        legend.Margin = new System.Windows.Thickness(57, 0, 0, 0);

                    legend.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                }
                // Value labels use bold Source Sans Pro; the name label above uses Gotham Medium.
                legend.FontFamily = new System.Windows.Media.FontFamily(new System.Uri("pack://application:,,,/V2Fonts/"), "#Source Sans Pro");
                legend.FontWeight = FontWeights.Bold;
                gridForHeatLoadLabelTh.Children.Add(legend);
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }
        #endregion

        #region Normal charts
        /// <summary>
        /// Builds one bordered chart per device for a line period on the first dashboard. For each
        /// index it creates the device Grid, adds it to sp, sets the axes, trackball and hover
        /// handlers, adds the name and heat/load legends, and then has SetLineSeries create and
        /// bind the two series. nameLegend, dataLegendHeat and dataLegendLoad are reallocated with
        /// _count slots. collectionHeat and collectionLoad must already have at least _count slots,
        /// since only their elements are replaced.
        /// </summary>
        public static void BuildChart<T>(AllCount _graphCount, System.Windows.Controls.StackPanel sp, RadCartesianChart[] chart,
            int _pointcount, int _count, string type, ref T[] _lineTemp, ref T[] _lineLoad, System.Windows.DataTemplate _resources, ref Label[] nameLegend,
            ref Label[] dataLegendHeat, ref Label[] dataLegendLoad, ref LineCollection[] collectionHeat, ref LineCollection[] collectionLoad)
        {
            // These allocations happen before the try block. If the loop fails part-way, later
            // slots stay null and the failure is only logged.
            SetAndCleanCharts.GridPanel = new Grid[_count];
            nameLegend = new Label[_count];
            dataLegendHeat = new Label[_count];
            dataLegendLoad = new Label[_count];
            // The legend grids live only in this local array; after the call they are reachable
            // only through each device Grid's children.
            Grid[] gridForHeatLoadLabelTh = new Grid[_count];

            try
            {
                for (int devicecounts = 0; devicecounts < _count; devicecounts++)
                {
                    //must new when use multiple cpu sensor
                    collectionHeat[devicecounts] = new LineCollection();
                    // A new LineCollection has a null ValueList, so SetLineSeries creates the
                    // lists and prefills _pointcount -1 values. Any values held by the collections
                    // these slots held before are no longer reached from here.
                    collectionLoad[devicecounts] = new LineCollection();

                    // SetAndCleanCharts.GridPanel is replaced on every builder call, so after
                    // BuildNewGraph it holds only the grids of the last builder that ran.
                    SetAndCleanCharts.GridPanel[devicecounts] = new Grid();
                    SetAndCleanCharts.GridPanel[devicecounts].Width = _graphCount.GraphCount.GridWidth;
                    SetAndCleanCharts.GridPanel[devicecounts].Height = _graphCount.GraphCount.GridHeight;
                    // With three or more devices, the grids get a 10-px right margin between them.
                    if (_count > 2)
                        SetAndCleanCharts.GridPanel[devicecounts].Margin = new System.Windows.Thickness() { Right = 10 };

                    gridForHeatLoadLabelTh[devicecounts] = new Grid();
                    BuildNameLegend(ref nameLegend[devicecounts]);

                    #region TrackBall
                    // Each chart gets its own behavior instance. ShowIntersectionPoints is off on
                    // small charts and on in the enlarged ones.
                    ChartTrackBallBehavior trackBallBehavior = new ChartTrackBallBehavior { ShowTrackInfo = true };
                    trackBallBehavior.ShowIntersectionPoints = false;
                    #endregion

                    #region Build Chart
                    // The grid is added to sp before its chart exists. The hover handlers later
                    // find it as sp.Children[n] for a chart named Cn, which works only if sp held
                    // no other children before the loop.
                    sp.Children.Add(SetAndCleanCharts.GridPanel[devicecounts]);

                    // The horizontal axis is categorical and collapsed. The Border made by
                    // DrawAxis draws the visible left and bottom axis lines instead.
                    chart[devicecounts] = new RadCartesianChart()
                    {
                        FocusVisualStyle = null,
                        HorizontalAxis = new Telerik.Windows.Controls.ChartView.CategoricalAxis { TickThickness = 0, Visibility = System.Windows.Visibility.Collapsed, ShowLabels = false, LineThickness = 1.1, LineStroke = System.Windows.Media.Brushes.Black },
                        TrackBallLineStyle = _trackBallLineStyle,
                        TrackBallInfoStyle = _trackBallInfoStyle,
                    };

                    // Fan and Net values have no fixed ceiling, so their vertical axis starts at 0
                    // and finds its maximum automatically. The other types get a fixed range from
                    // -0.5 to 102, slightly wider than 0 to 100.
                    if (type == Type.Fan || type == Type.Net)
                    {
                        chart[devicecounts].VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis { Minimum = 0, TickThickness = 0, Visibility = System.Windows.Visibility.Collapsed, ShowLabels = false, LineThickness = 1.1, LineStroke = System.Windows.Media.Brushes.Black };
                    }
                    else
                    {
                        // A lone device gets labels every 10 units; with several devices the
                        // labels are off. _count of 0 never reaches this point, because the loop
                        // does not run.
                        if (_count > 1)
                            chart[devicecounts].VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis { Minimum = -0.5, Maximum = 102, Visibility = System.Windows.Visibility.Collapsed, TickThickness = 0, ShowLabels = false, LineThickness = 1.1, LineStroke = System.Windows.Media.Brushes.Black };
                        else if (_count == 1)
                            chart[devicecounts].VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis { Minimum = -0.5, Maximum = 102, Visibility = System.Windows.Visibility.Collapsed, TickThickness = 0, ShowLabels = true, LabelInterval = 10, FontSize = 13, LineThickness = 1.1, LineStroke = System.Windows.Media.Brushes.Black };
                    }

                    chart[devicecounts].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    chart[devicecounts].VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                    // The builder sets MinWidth and MinHeight rather than Width and Height.
                    // DrawAxis sizes the surrounding border from these two values.
                    chart[devicecounts].MinWidth = _graphCount.GraphCount.ChartWidth;
                    chart[devicecounts].MinHeight = _graphCount.GraphCount.ChartHeight;

                    chart[devicecounts].Behaviors.Add(trackBallBehavior);

                    // When T is LineSeries, Convert.ChangeType returns the same array object. The
                    // series SetLineSeries stores into _lineTempTmp and _lineLoadTmp therefore
                    // land in the caller's SetAndCleanCharts arrays. For any other T the
                    // conversion throws InvalidCastException, which is logged.
                    LineSeries[] _lineTempTmp = new LineSeries[_lineTemp.Length];
                    _lineTempTmp = (LineSeries[])Convert.ChangeType(_lineTemp, typeof(LineSeries[]));

                    LineSeries[] _lineLoadTmp = new LineSeries[_lineLoad.Length];
                    _lineLoadTmp = (LineSeries[])Convert.ChangeType(_lineLoad, typeof(LineSeries[]));

                    //MouseEnter/Leave
                    chart[devicecounts].MouseEnter -= new MouseEventHandler(SetGraph_MouseEnter);
                    chart[devicecounts].MouseEnter += new MouseEventHandler(SetGraph_MouseEnter);
                    chart[devicecounts].MouseLeave -= new MouseEventHandler(SetGraph_MouseLeave);
                    chart[devicecounts].MouseLeave += new MouseEventHandler(SetGraph_MouseLeave);
                    // The hand cursor appears only when several devices are shown. With one
                    // device, SetLineSeries opens the enlarged view at once.
                    if (_count > 1)
                        chart[devicecounts].Cursor = System.Windows.Input.Cursors.Hand;

                    //Draw Axis
                    Border border = new Border();
                    // DrawAxis reads the chart's MinWidth and MinHeight, so it has to run after
                    // those are set above.
                    DrawAxis(chart[devicecounts], border);
                    border.Child = chart[devicecounts];
                    // The Border, not the chart, is the grid's child. The chart reaches the visual
                    // tree only through border.Child.
                    SetAndCleanCharts.GridPanel[devicecounts].Children.Add(border);
                    #endregion

                    #region Build Grid for HeatLoad Legend
                    // The name label goes into the same grid cell as the chart. Its top-left
                    // margin from BuildNameLegend keeps it in the corner.
                    SetAndCleanCharts.GridPanel[devicecounts].Children.Add(nameLegend[devicecounts]);

                    // Both calls fill the same grid: the heat call adds the divider and the heat
                    // label, and the load call adds the load label.
                    BuildHeatLoadLegend(ref gridForHeatLoadLabelTh[devicecounts], ref dataLegendHeat[devicecounts], true, chart[devicecounts].MinWidth, _count);
                    BuildHeatLoadLegend(ref gridForHeatLoadLabelTh[devicecounts], ref dataLegendLoad[devicecounts], false, chart[devicecounts].MinWidth, _count);

                    SetAndCleanCharts.GridPanel[devicecounts].Children.Add(gridForHeatLoadLabelTh[devicecounts]);

                    // With one device, the heat/load readout under the chart is hidden; the labels
                    // still exist, so the arrays contain no null entries.
                    if (_count == 1)
                    {
                        gridForHeatLoadLabelTh[devicecounts].Visibility = Visibility.Hidden;
                        dataLegendHeat[devicecounts].Visibility = Visibility.Hidden;
                        dataLegendLoad[devicecounts].Visibility = Visibility.Hidden;
                    }
                    #endregion

                    #region SetLineSeries
                    // The whole chart array is passed, not just this chart, because SetLineSeries
                    // uses chart.Length to detect the single-device case.
                    SetLineSeries(chart, _lineTempTmp, _lineLoadTmp, _pointcount, devicecounts, _resources, type, nameLegend[devicecounts], ref collectionHeat[devicecounts], ref collectionLoad[devicecounts]);
                    #endregion

                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }
        #endregion

        #region V3 charts
        /// <summary>
        /// Second-dashboard version of BuildChart with the same layout. Grids go to
        /// SetAndCleanCharts2.GridPanel, hover uses the handlers ending in 2, and the chart keeps
        /// its default FocusVisualStyle. It never creates LineCollection objects, so collectionHeat
        /// and collectionLoad must already hold them. When called from BuildNewGraph2, these are
        /// the first dashboard's arrays.
        /// </summary>
        public static void BuildChart2<T>(AllCount _graphCount, System.Windows.Controls.StackPanel sp, RadCartesianChart[] chart,
            int _pointcount, int _count, string type, ref T[] _lineTemp, ref T[] _lineLoad, System.Windows.DataTemplate _resources, ref Label[] nameLegend,
            ref Label[] dataLegendHeat, ref Label[] dataLegendLoad, ref LineCollection[] collectionHeat, ref LineCollection[] collectionLoad)
        {
            SetAndCleanCharts2.GridPanel = new Grid[_count];
            nameLegend = new Label[_count];
            dataLegendHeat = new Label[_count];
            dataLegendLoad = new Label[_count];
            Grid[] gridForHeatLoadLabelTh = new Grid[_count];

            try
            {
                // Apart from the missing collection creation, each pass builds the same grid,
                // chart, border and legend set as BuildChart.
                for (int devicecounts = 0; devicecounts < _count; devicecounts++)
                {
                    #region Build Chart
                    SetAndCleanCharts2.GridPanel[devicecounts] = new Grid();
                    SetAndCleanCharts2.GridPanel[devicecounts].Width = _graphCount.GraphCount.GridWidth;
                    SetAndCleanCharts2.GridPanel[devicecounts].Height = _graphCount.GraphCount.GridHeight;
                    if (_count > 2)
                        SetAndCleanCharts2.GridPanel[devicecounts].Margin = new System.Windows.Thickness() { Right = 10 };

                    gridForHeatLoadLabelTh[devicecounts] = new Grid();
                    BuildNameLegend(ref nameLegend[devicecounts]);

                    #region TrackBall
                    ChartTrackBallBehavior trackBallBehavior = new ChartTrackBallBehavior { ShowTrackInfo = true };
                    trackBallBehavior.ShowIntersectionPoints = false;
                    #endregion

                    // The same ordering rule applies as in BuildChart: the n-th child of sp must
                    // be the grid of chart Cn for the hover handlers to find it.
                    sp.Children.Add(SetAndCleanCharts2.GridPanel[devicecounts]);

                    chart[devicecounts] = new RadCartesianChart()
                    {
                        HorizontalAxis = new Telerik.Windows.Controls.ChartView.CategoricalAxis { TickThickness = 0, Visibility = System.Windows.Visibility.Collapsed, ShowLabels = false, LineThickness = 1.1, LineStroke = System.Windows.Media.Brushes.Black },
                        TrackBallLineStyle = _trackBallLineStyle,
                        TrackBallInfoStyle = _trackBallInfoStyle,
                    };

                    if (type == Type.Fan || type == Type.Net)
                    {
                        chart[devicecounts].VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis { Minimum = 0, TickThickness = 0, Visibility = System.Windows.Visibility.Collapsed, ShowLabels = false, LineThickness = 1.1, LineStroke = System.Windows.Media.Brushes.Black };
                    }
                    else
                    {
                        if (_count > 1)
                            chart[devicecounts].VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis { Minimum = -0.5, Maximum = 102, Visibility = System.Windows.Visibility.Collapsed, TickThickness = 0, ShowLabels = false, LineThickness = 1.1, LineStroke = System.Windows.Media.Brushes.Black };
                        else if (_count == 1)
                            chart[devicecounts].VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis { Minimum = -0.5, Maximum = 102, Visibility = System.Windows.Visibility.Collapsed, TickThickness = 0, ShowLabels = true, LabelInterval = 10, FontSize = 13, LineThickness = 1.1, LineStroke = System.Windows.Media.Brushes.Black };
                    }

                    chart[devicecounts].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    chart[devicecounts].VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                    chart[devicecounts].MinWidth = _graphCount.GraphCount.ChartWidth;
                    chart[devicecounts].MinHeight = _graphCount.GraphCount.ChartHeight;

                    chart[devicecounts].Behaviors.Add(trackBallBehavior);

                    // As in BuildChart, this conversion passes the caller's arrays straight
                    // through when T is LineSeries.
                    LineSeries[] _lineTempTmp = new LineSeries[_lineTemp.Length];
                    _lineTempTmp = (LineSeries[])Convert.ChangeType(_lineTemp, typeof(LineSeries[]));

                    LineSeries[] _lineLoadTmp = new LineSeries[_lineLoad.Length];
                    _lineLoadTmp = (LineSeries[])Convert.ChangeType(_lineLoad, typeof(LineSeries[]));

                    //MouseEnter/Leave
                    chart[devicecounts].MouseEnter -= new MouseEventHandler(SetGraph_MouseEnter2);
                    chart[devicecounts].MouseEnter += new MouseEventHandler(SetGraph_MouseEnter2);
                    chart[devicecounts].MouseLeave -= new MouseEventHandler(SetGraph_MouseLeave2);
                    chart[devicecounts].MouseLeave += new MouseEventHandler(SetGraph_MouseLeave2);
                    if (_count > 1)
                        chart[devicecounts].Cursor = System.Windows.Input.Cursors.Hand;

                    //Draw Axis
                    Border border = new Border();
                    DrawAxis(chart[devicecounts], border);
                    border.Child = chart[devicecounts];
                    SetAndCleanCharts2.GridPanel[devicecounts].Children.Add(border);
                    #endregion

                    #region Build Grid for HeatLoad Legend
                    SetAndCleanCharts2.GridPanel[devicecounts].Children.Add(nameLegend[devicecounts]);

                    // The heat label first, then the load label, on the shared legend grid, just
                    // as in BuildChart.
                    BuildHeatLoadLegend(ref gridForHeatLoadLabelTh[devicecounts], ref dataLegendHeat[devicecounts], true, chart[devicecounts].MinWidth, _count);
                    BuildHeatLoadLegend(ref gridForHeatLoadLabelTh[devicecounts], ref dataLegendLoad[devicecounts], false, chart[devicecounts].MinWidth, _count);

                    SetAndCleanCharts2.GridPanel[devicecounts].Children.Add(gridForHeatLoadLabelTh[devicecounts]);

                    if (_count == 1)
                    {
                        gridForHeatLoadLabelTh[devicecounts].Visibility = Visibility.Hidden;
                        dataLegendHeat[devicecounts].Visibility = Visibility.Hidden;
                        dataLegendLoad[devicecounts].Visibility = Visibility.Hidden;
                    }
                    #endregion

                    #region SetLineSeries
                    // SetLineSeries2 reuses the existing collections. If their ValueList already
                    // holds values, no placeholders are added and the new series show the current
                    // data.
                    SetLineSeries2(chart, _lineTempTmp, _lineLoadTmp, _pointcount, devicecounts, _resources, type, nameLegend[devicecounts], ref collectionHeat[devicecounts], ref collectionLoad[devicecounts]);
                    #endregion

                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }
        #endregion

        #region NET charts
        /// <summary>
        /// Builds one chart per net series for whichever dashboard setAndCleanCharts belongs to.
        /// Unlike BuildChart it keeps existing data: a LineCollection is created only when its slot
        /// is null, and filled with _pointcount -1 values only when it is empty. Rebuilding the
        /// charts therefore keeps the net history. Each chart gets a single grey line, a name label
        /// and past/now time labels, but no hover or click handlers.
        /// </summary>
        public static void BuildNetChart(SetAndCleanChart setAndCleanCharts, AllCount _graphCount, System.Windows.Controls.StackPanel sp, RadCartesianChart[] chart,
            int _pointcount, int _count, string type, ref LineSeries[] _lineLoad, System.Windows.DataTemplate _resources, ref Label[] nameLegend,
            ref Label[] legendPastTime, ref Label[] legendNowTime, ref LineCollection[] netCollection)
        {
            // Only GridPanel and the three label arrays are reallocated. netCollection and
            // _lineLoad must already have at least _count slots.
            setAndCleanCharts.GridPanel = new Grid[_count];
            nameLegend = new Label[_count];
            legendPastTime = new Label[_count];
            legendNowTime = new Label[_count];
            try
            {
                // No Fan or Net check is made here. The vertical axis below always starts at 0
                // with an automatic maximum.
                for (int devicecounts = 0; devicecounts < _count; devicecounts++)
                {
                    if (netCollection[devicecounts] == null)
                    {
                        netCollection[devicecounts] = new LineCollection();
                        netCollection[devicecounts].ValueList = new UIObservableCollection<double>();
                    }
                    setAndCleanCharts.GridPanel[devicecounts] = new Grid();
                    setAndCleanCharts.GridPanel[devicecounts].Width = _graphCount.GraphCount.GridWidth;
                    setAndCleanCharts.GridPanel[devicecounts].Height = _graphCount.GraphCount.GridHeight;

                    BuildNameLegend(ref nameLegend[devicecounts]);
                    // Replaces BuildNameLegend's 5-px left margin, so the net name sits at the
                    // left edge, 5 px down.
                    nameLegend[devicecounts].Margin = new System.Windows.Thickness(0, 5, 0, 0);
                    #region TrackBall
                    ChartTrackBallBehavior trackBallBehavior = new ChartTrackBallBehavior { ShowTrackInfo = true };
                    trackBallBehavior.ShowIntersectionPoints = false;
                    #endregion

                    sp.Children.Add(setAndCleanCharts.GridPanel[devicecounts]);

                    chart[devicecounts] = new RadCartesianChart()
                    {
                        HorizontalAxis = new Telerik.Windows.Controls.ChartView.CategoricalAxis { TickThickness = 0, Visibility = System.Windows.Visibility.Collapsed, ShowLabels = false, LineThickness = 1.1, LineStroke = System.Windows.Media.Brushes.White },

                        TrackBallInfoStyle = _trackBallInfoStyle,
                        TrackBallLineStyle = _trackBallLineStyle,
                    };
                    // Labels are switched off and the axis is collapsed, so LabelInterval and
                    // FontSize have no visible effect here.
                    chart[devicecounts].VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis
                    {
                        Minimum = 0,
                        Visibility = System.Windows.Visibility.Collapsed,
                        TickThickness = 0,
                        ShowLabels = false,
                        LabelInterval = 10,
                        FontSize = 13,
                        LineThickness = 1.1,
                        LineStroke = System.Windows.Media.Brushes.White,
                        Foreground = System.Windows.Media.Brushes.Gray,
                    };

                    chart[devicecounts].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    chart[devicecounts].VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                    chart[devicecounts].MinWidth = _graphCount.GraphCount.ChartWidth;
                    chart[devicecounts].MinHeight = _graphCount.GraphCount.ChartHeight;
                    chart[devicecounts].Behaviors.Add(trackBallBehavior);


                    //DrawAxis
                    Border border = new Border();
                    DrawAxis(chart[devicecounts], border);
                    border.Child = chart[devicecounts];
                    setAndCleanCharts.GridPanel[devicecounts].Children.Add(border);
                    // Set after DrawAxis, so it replaces the 5-px left margin DrawAxis gave the
                    // border and also lifts the border 4 px off the bottom.
                    border.Margin = new System.Windows.Thickness(4, 0, 0, 4);

                    setAndCleanCharts.GridPanel[devicecounts].Children.Add(nameLegend[devicecounts]);
                    legendPastTime[devicecounts] = new Label();
                    legendNowTime[devicecounts] = new Label();
                    // BuildSingleBigChartTimeLabels sets the alignment and a default margin. The
                    // margins assigned just after replace those defaults and lift both labels 20
                    // px from the bottom.
                    BuildSingleBigChartTimeLabels(legendNowTime[devicecounts], "right");
                    BuildSingleBigChartTimeLabels(legendPastTime[devicecounts], "left");
                    setAndCleanCharts.GridPanel[devicecounts].Children.Add(legendNowTime[devicecounts]);
                    setAndCleanCharts.GridPanel[devicecounts].Children.Add(legendPastTime[devicecounts]);
                    legendNowTime[devicecounts].Margin = new System.Windows.Thickness(0, 0, 0, 20);
                    legendPastTime[devicecounts].Margin = new System.Windows.Thickness(25, 0, 0, 20);

                    // The series is always new, while the collection behind it may be an old one.
                    // Old history therefore reappears in the rebuilt chart.
                    _lineLoad[devicecounts] = new LineSeries();
                    _lineLoad[devicecounts].Stroke = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                    _lineLoad[devicecounts].StrokeThickness = 1;
                    _lineLoad[devicecounts].TrackBallInfoTemplate = _resources;

                    // The name "C" plus the index follows the same scheme as the CPU, GPU and RAM
                    // charts; no handler here reads it.
                    chart[devicecounts].Name = "C" + devicecounts.ToString();
                    // For example, with TimeUnit.Second a new or emptied list gets 90 entries of
                    // -1, while a list that already has values keeps them unchanged.
                    if (netCollection[devicecounts].ValueList.Count == 0)
                    {
                        for (int i = 0; i < _pointcount; i++)
                        {
                            netCollection[devicecounts].ValueList.Add(-1);
                        }
                    }

                    #region DataBinding
                    // The series reads its points from netCollection through a binding on the
                    // ValueList path. The chart therefore draws whatever list that property holds,
                    // rather than a copy.
                    Binding b = new Binding { Source = netCollection[devicecounts], Path = new System.Windows.PropertyPath("ValueList") };
                    _lineLoad[devicecounts].SetBinding(LineSeries.ItemsSourceProperty, b);
                    #endregion

                    #region AddChart
                    // Add the series to every cartesian chart element
                    chart[devicecounts].Series.Add(_lineLoad[devicecounts]);
                    #endregion
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }
        #endregion

        #region SingleBigChart
        /// <summary>
        /// Recreates one FPS chart inside gridForBigChart with lineNodesCount -1 points added
        /// straight to DataPoints, with no binding. _bigChart must be non-null on entry, because
        /// its old series and behaviors are cleared before it is replaced. There is no try/catch
        /// here, so any failure propagates to BuildFpsGraph's caller.
        /// </summary>
        private static void BuildFPSSingleBigChart(ref RadCartesianChart _bigChart, Grid gridForBigChart, ref LineSeries bigChartLine,
            DataTemplate _resources, Label bigChartNowTime, Label bigChartPastTime, int lineNodesCount)
        {
            #region TrackBallEvent
            ChartTrackBallBehavior trackBallBehavior = new ChartTrackBallBehavior { ShowTrackInfo = true };
            trackBallBehavior.TrackInfoUpdated -= FpsChart_TrackInfoUpdated;
            trackBallBehavior.TrackInfoUpdated += FpsChart_TrackInfoUpdated;
            // Intersection points are shown on the enlarged charts and turned off on the small
            // ones.
            trackBallBehavior.ShowIntersectionPoints = true;
            #endregion

            #region Remove duplicate Event
            // Clearing the grid also detaches the two time labels the caller reuses on every call.
            // A label still parented to the grid could not be added again at the end.
            gridForBigChart.Children.Clear();
            _bigChart.Series.Clear();
            _bigChart.Behaviors.Clear();
            #endregion

            #region BuildBigChart
            // From here on the ref parameter points at the new chart, so the SetAndCleanCharts
            // field the caller passed is updated too.
            _bigChart = new RadCartesianChart()
            {
                FocusVisualStyle = null
            };

            // The vertical axis has a fixed minimum of -0.5 and no maximum, so it scales to the
            // largest FPS value present.
            _bigChart.VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis
            {
                Visibility = System.Windows.Visibility.Collapsed,
                Minimum = -0.5,
                TickThickness = 0,
                ShowLabels = true,
                LabelInterval = 10,
                FontSize = 13,
                FontFamily = new System.Windows.Media.FontFamily(new System.Uri("pack://application:,,,/"), "./Fonts/#Futura Std Book"),
                LineThickness = 1.1,
                LineStroke = System.Windows.Media.Brushes.Gray,
                Foreground = System.Windows.Media.Brushes.Gray,

            };
            _bigChart.HorizontalAxis = new Telerik.Windows.Controls.ChartView.CategoricalAxis
            {
                Visibility = System.Windows.Visibility.Collapsed,
                TickThickness = 0,
                ShowLabels = false,
                LineThickness = 1.1,
                LineStroke = System.Windows.Media.Brushes.Gray
            };

            // Width and MinWidth are both 300, so DrawAxis, which reads MinWidth and MinHeight,
            // makes a 302x210 border.
            _bigChart.Width = 300;
            _bigChart.Height = 210;
            _bigChart.MinWidth = 300;
            _bigChart.MinHeight = 210;
            _bigChart.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            _bigChart.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            _bigChart.TrackBallLineStyle = _trackBallLineStyle2;
            _bigChart.TrackBallInfoStyle = _trackBallInfoStyle;

            // Hovering sets or clears SetGraphFPS.IfMouseInFpsChart through the two handlers
            // below.
            _bigChart.MouseEnter -= new MouseEventHandler(FpsChart_MouseEnter);
            _bigChart.MouseEnter += new MouseEventHandler(FpsChart_MouseEnter);
            _bigChart.MouseLeave -= new MouseEventHandler(FpsChart_MouseLeave);
            _bigChart.MouseLeave += new MouseEventHandler(FpsChart_MouseLeave);

            // The border is top-aligned here instead of centred as DrawAxis sets it, so the chart
            // lines up with the right-aligned labels in the grid.
            Border border = new Border();
            DrawAxis(_bigChart, border);
            border.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            border.Child = _bigChart;

            gridForBigChart.Children.Add(border);

            // The trackball is added after the chart is inside the border; its TrackInfoUpdated
            // handler is FpsChart_TrackInfoUpdated.
            _bigChart.Behaviors.Add(trackBallBehavior);

            // No ItemsSource is bound. The points live in DataPoints, and the series is returned
            // to the caller through ref.
            bigChartLine = new LineSeries() { TrackBallTemplate = _trackBallStyle };
            bigChartLine.StrokeThickness = 1;
            bigChartLine.TrackBallInfoTemplate = _resources;
            bigChartLine.Stroke = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            bigChartLine.DataPoints.Clear();

            // -1 is the empty marker that the FPS readout renders as "N/A". For example, the hour
            // chart starts as 180 such points.
            for (int i = 0; i < lineNodesCount; i++)
            {
                bigChartLine.DataPoints.Add(new CategoricalDataPoint() { Value = -1 });
            }

            _bigChart.Series.Add(bigChartLine);

            BuildSingleBigChartTimeLabels(bigChartNowTime, "right");
            // Replaces the right margin BuildSingleBigChartTimeLabels just set, so the now label
            // sits at the grid's right edge.
            bigChartNowTime.Margin = new Thickness(0, 0, 0, 0);
            BuildSingleBigChartTimeLabels(bigChartPastTime, "left");
            bigChartPastTime.Margin = new Thickness(27, 0, 0, 0);
            #endregion

            // The time labels are added after the border, so they draw over the chart's lower
            // corners.
            gridForBigChart.Children.Add(bigChartNowTime);
            gridForBigChart.Children.Add(bigChartPastTime);
        }

        private static void FpsChart_MouseLeave(object sender, MouseEventArgs e)
        {
            V2_Class.SetGraphFPS.IfMouseInFpsChart = false;
        }

        private static void FpsChart_MouseEnter(object sender, MouseEventArgs e)
        {
            V2_Class.SetGraphFPS.IfMouseInFpsChart = true;
        }

        /// <summary>
        /// Wraps a chart in a Border whose left and bottom edges act as axis lines. The width is
        /// the chart's MinWidth plus 2 (308 becomes 310), and the height equals MinHeight. MinWidth
        /// and MinHeight must be set before the call; at their default of 0 the border would be 2
        /// px by 0 px.
        /// </summary>
        public static void DrawAxis(RadCartesianChart chart, Border axisBorder)
        {
            axisBorder.Width = chart.MinWidth + 2;
            axisBorder.Height = chart.MinHeight;
            // The left edge is 1 px and the bottom edge 0.7 px; the top and right edges are 0, so
            // only two axis lines show.
            axisBorder.BorderThickness = new System.Windows.Thickness(1, 0, 0, 0.7);
            axisBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            axisBorder.HorizontalAlignment = HorizontalAlignment.Right;
            axisBorder.VerticalAlignment = VerticalAlignment.Center;
            axisBorder.Margin = new System.Windows.Thickness(5, 0, 0, 0);
        }

        /// <summary>
        /// Maps a component number and a period number to the matching StackPanel of the given
        /// dashboard. Component 0 is CPU, 1 is GPU and 3 is RAM; period 0 to 3 picks the Minute,
        /// Hour, Day or Week panel. Any other pair, including component 2 or period 4, falls
        /// through to the CPU Minute panel.
        /// </summary>
        public static StackPanel ChooseStackPanel(int componentTh, int panelTh, AdvancedPanelDashboard dashboardAdvancedPanel)
        {
            try
            {
                if (componentTh == 0)
                {
                    if (panelTh == 0)
                        return dashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUMinute;
                    else if (panelTh == 1)
                        return dashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUHour;
                    else if (panelTh == 2)
                        return dashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUDay;
                    else if (panelTh == 3)
                        return dashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUWeek;
                }
                else if (componentTh == 1)
                {
                    if (panelTh == 0)
                        return dashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUMinute;
                    else if (panelTh == 1)
                        return dashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUHour;
                    else if (panelTh == 2)
                        return dashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUDay;
                    else if (panelTh == 3)
                        return dashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUWeek;
                }
                else if (componentTh == 3)
                {
                    if (panelTh == 0)
                        return dashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMMinute;
                    else if (panelTh == 1)
                        return dashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMHour;
                    else if (panelTh == 2)
                        return dashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMDay;
                    else if (panelTh == 3)
                        return dashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMWeek;
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
            // This fallback is also what a caught exception leads to, so callers cannot tell a
            // real CPU Minute panel from a failed lookup.
            return dashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUMinute;
        }

        /// <summary>
        /// Highlights the hovered device grid on the first dashboard. When the current CPU or GPU
        /// period panel holds more than one grid, n is read from the chart's name Cn and
        /// sp.Children[n] gets the ChartColor238 brush; for example C2 colours the third grid. With
        /// a single grid, nothing is highlighted and CpuBigChartOpen or GpuBigChartOpen is set
        /// instead. Components other than 0 and 1 are ignored.
        /// </summary>
        private static void SetGraph_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                int ind;
                if (TraceGraphPointV2.ComponentIndex == 0)
                {
                    // The panel is chosen from the current period index, not from the sender, so
                    // the hovered chart must belong to the period now shown.
                    if (ChooseStackPanel(0, TraceGraphPointV2.CpuPeriodIndex, MainWindow.DashboardAdvancedPanel).Children.Count > 1)
                    {
                        // Replace removes every "C" in the name, leaving only the digits for
                        // int.Parse.
                        ind = int.Parse(((RadCartesianChart)sender).Name.Replace("C", ""));
                        ((Grid)ChooseStackPanel(0, TraceGraphPointV2.CpuPeriodIndex, MainWindow.DashboardAdvancedPanel).Children[ind]).Background = (SolidColorBrush)Application.Current.Resources["ChartColor238"];
                    }
                    else
                    {
                        TraceGraphPointV2.CpuBigChartOpen = true;
                    }
                }
                else if (TraceGraphPointV2.ComponentIndex == 1)
                {
                    if (ChooseStackPanel(1, TraceGraphPointV2.GpuPeriodIndex, MainWindow.DashboardAdvancedPanel).Children.Count > 1)
                    {
                        ind = int.Parse(((RadCartesianChart)sender).Name.Replace("C", ""));
                        ((Grid)ChooseStackPanel(1, TraceGraphPointV2.GpuPeriodIndex, MainWindow.DashboardAdvancedPanel).Children[ind]).Background = (SolidColorBrush)Application.Current.Resources["ChartColor238"];
                    }
                    else
                    {
                        TraceGraphPointV2.GpuBigChartOpen = true;
                    }
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same logic as SetGraph_MouseEnter for the second dashboard. It reads ComponentIndex2 and
        /// the period indexes ending in 2, and sets CpuBigChartOpen2 or GpuBigChartOpen2.
        /// </summary>
        private static void SetGraph_MouseEnter2(object sender, MouseEventArgs e)
        {
            try
            {
                int ind;
                if (TraceGraphPointV2.ComponentIndex2 == 0)
                {
                    if (ChooseStackPanel(0, TraceGraphPointV2.CpuPeriodIndex2, MainWindow.DashboardAdvancedPanel2).Children.Count > 1)
                    {
                        ind = int.Parse(((RadCartesianChart)sender).Name.Replace("C", ""));
                        ((Grid)ChooseStackPanel(0, TraceGraphPointV2.CpuPeriodIndex2, MainWindow.DashboardAdvancedPanel2).Children[ind]).Background = (SolidColorBrush)Application.Current.Resources["ChartColor238"];
                    }
                    else
                    {
                        TraceGraphPointV2.CpuBigChartOpen2 = true;
                    }
                }
                else if (TraceGraphPointV2.ComponentIndex2 == 1)
                {
                    if (ChooseStackPanel(1, TraceGraphPointV2.GpuPeriodIndex2, MainWindow.DashboardAdvancedPanel2).Children.Count > 1)
                    {
                        ind = int.Parse(((RadCartesianChart)sender).Name.Replace("C", ""));
                        ((Grid)ChooseStackPanel(1, TraceGraphPointV2.GpuPeriodIndex2, MainWindow.DashboardAdvancedPanel2).Children[ind]).Background = (SolidColorBrush)Application.Current.Resources["ChartColor238"];
                    }
                    else
                    {
                        TraceGraphPointV2.GpuBigChartOpen2 = true;
                    }
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Removes the hover highlight by restoring the BackgroundColor resource on the grid. It
        /// then registers a lambda with DarkModeActionBucket that applies that resource to the same
        /// grid again. Unlike MouseEnter, it leaves the big-chart-open flags alone when there is
        /// only one grid.
        /// </summary>
        private static void SetGraph_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                int ind;
                if (TraceGraphPointV2.ComponentIndex == 0)
                {
                    if (ChooseStackPanel(0, TraceGraphPointV2.CpuPeriodIndex, MainWindow.DashboardAdvancedPanel).Children.Count > 1)
                    {
                        Grid chartGrid;
                        ind = int.Parse(((RadCartesianChart)sender).Name.Replace("C", ""));
                        ((Grid)ChooseStackPanel(0, TraceGraphPointV2.CpuPeriodIndex, MainWindow.DashboardAdvancedPanel).Children[ind]).Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        // The grid is looked up again to be captured by the lambda. The lambda
                        // reads the resource each time it runs instead of keeping today's brush.
                        chartGrid = ((Grid)ChooseStackPanel(0, TraceGraphPointV2.CpuPeriodIndex, MainWindow.DashboardAdvancedPanel).Children[ind]);
                        DarkModeActionBucket.PushAction(chartGrid, () => chartGrid.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"]);
                    }
                }
                else if (TraceGraphPointV2.ComponentIndex == 1)
                {
                    if (ChooseStackPanel(1, TraceGraphPointV2.GpuPeriodIndex, MainWindow.DashboardAdvancedPanel).Children.Count > 1)
                    {
                        Grid chartGrid;
                        ind = int.Parse(((RadCartesianChart)sender).Name.Replace("C", ""));
                        ((Grid)ChooseStackPanel(1, TraceGraphPointV2.GpuPeriodIndex, MainWindow.DashboardAdvancedPanel).Children[ind]).Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        chartGrid = ((Grid)ChooseStackPanel(1, TraceGraphPointV2.GpuPeriodIndex, MainWindow.DashboardAdvancedPanel).Children[ind]);
                        DarkModeActionBucket.PushAction(chartGrid, () => chartGrid.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"]);
                    }
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Second-dashboard version of SetGraph_MouseLeave, reading ComponentIndex2 and the period
        /// indexes ending in 2 and using DashboardAdvancedPanel2.
        /// </summary>
        private static void SetGraph_MouseLeave2(object sender, MouseEventArgs e)
        {
            try
            {
                int ind;
                if (TraceGraphPointV2.ComponentIndex2 == 0)
                {
                    if (ChooseStackPanel(0, TraceGraphPointV2.CpuPeriodIndex2, MainWindow.DashboardAdvancedPanel2).Children.Count > 1)
                    {
                        Grid chartGrid;
                        ind = int.Parse(((RadCartesianChart)sender).Name.Replace("C", ""));
                        ((Grid)ChooseStackPanel(0, TraceGraphPointV2.CpuPeriodIndex2, MainWindow.DashboardAdvancedPanel2).Children[ind]).Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        chartGrid = ((Grid)ChooseStackPanel(0, TraceGraphPointV2.CpuPeriodIndex2, MainWindow.DashboardAdvancedPanel2).Children[ind]);
                        DarkModeActionBucket.PushAction(chartGrid, () => chartGrid.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"]);
                    }
                }
                else if (TraceGraphPointV2.ComponentIndex2 == 1)
                {
                    if (ChooseStackPanel(1, TraceGraphPointV2.GpuPeriodIndex2, MainWindow.DashboardAdvancedPanel2).Children.Count > 1)
                    {
                        Grid chartGrid;
                        ind = int.Parse(((RadCartesianChart)sender).Name.Replace("C", ""));
                        ((Grid)ChooseStackPanel(1, TraceGraphPointV2.GpuPeriodIndex2, MainWindow.DashboardAdvancedPanel2).Children[ind]).Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        chartGrid = ((Grid)ChooseStackPanel(1, TraceGraphPointV2.GpuPeriodIndex2, MainWindow.DashboardAdvancedPanel2).Children[ind]);
                        DarkModeActionBucket.PushAction(chartGrid, () => chartGrid.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"]);
                    }
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Creates the temperature and load LineSeries for chart i, binds them to heatCollection
        /// and loadCollection, adds them to the chart, and wires the click that opens the enlarged
        /// view for CPU, GPU or RAM on the first dashboard. Both series arrays are written at index
        /// i, so they need at least i+1 slots. When chart.Length is 1, the enlarged view opens at
        /// once and the back-to-multi link is hidden; otherwise the link is shown.
        /// </summary>
        private static void SetLineSeries(RadCartesianChart[] chart, LineSeries[] _lineTemp, LineSeries[] _lineLoad,
            int _pointcount, int i, System.Windows.DataTemplate _resources, string type, Label nameLegendTh, ref LineCollection heatCollection, ref LineCollection loadCollection)
        {
            try
            {
                #region Load
                // A missing list is created and an existing one kept, so values already in a
                // reused collection survive.
                if (loadCollection.ValueList == null)
                {
                    loadCollection.ValueList = new UIObservableCollection<double>();
                }

                // The load line uses a fixed grey; the temperature line below uses the theme
                // accent colour.
                _lineLoad[i] = new LineSeries();
                _lineLoad[i].Stroke = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                _lineLoad[i].StrokeThickness = 1;
                _lineLoad[i].TrackBallInfoTemplate = _resources;
                #endregion

                #region Temp
                if (heatCollection.ValueList == null)
                {
                    heatCollection.ValueList = new UIObservableCollection<double>();
                }

                _lineTemp[i] = new LineSeries();
                // The accent brush is read once now. The lambda given to AccentColorActionBucket
                // reads AccentColorBrush again whenever it is invoked, so the temperature line can
                // follow a changed accent.
                _lineTemp[i].Stroke = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"]; AccentColorActionBucket.PushAction(_lineTemp[i], () => _lineTemp[i].Stroke = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"]);
                _lineTemp[i].StrokeThickness = 1;
                _lineTemp[i].TrackBallInfoTemplate = _resources;
                #endregion

                // The name "C" plus i is how every handler later recovers the device index; for
                // example, C0 is the first device.
                chart[i].Name = "C" + i.ToString();
                // Placeholders are added only when the temperature list is empty. Both lists then
                // get _pointcount values of -1 together, for example 60 each for TimeUnit.Minute.
                // -1 is the value the detail readouts show as "N/A".
                if (heatCollection.ValueList.Count == 0)
                {
                    for (int point = 0; point < _pointcount; point++)
                    {
                        heatCollection.ValueList.Add(-1);
                        // The load list is filled in the same loop, so it only gets placeholders
                        // when the temperature list was empty. A non-empty temperature list paired
                        // with an empty load list is left as it is.
                        loadCollection.ValueList.Add(-1);
                    }
                }
                #region DataBinding
                // Binding through the ValueList path means each series shows whatever list that
                // property holds on its collection.
                Binding b = new Binding { Source = heatCollection, Path = new System.Windows.PropertyPath("ValueList") };
                _lineTemp[i].SetBinding(LineSeries.ItemsSourceProperty, b);

                Binding c = new Binding { Source = loadCollection, Path = new System.Windows.PropertyPath("ValueList") };
                _lineLoad[i].SetBinding(LineSeries.ItemsSourceProperty, c);
                #endregion

                #region AddChart
                // Add the series to every cartesian chart element
                chart[i].Series.Add(_lineTemp[i]);
                // The temperature series is added first, so it is Series[0] and the load series is
                // Series[1] on every small chart.
                chart[i].Series.Add(_lineLoad[i]);

                //big chart
                if (type == Type.Cpu)
                {
                    chart[i].MouseLeftButtonDown -= (sender, args) =>
                    {
                        BuildSingleBigChart(sender, args, ref SetAndCleanCharts.ChartCpuBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailDataGrid, ref SetAndCleanCharts.CpuBigChartLineTemp, ref SetAndCleanCharts.CpuBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailName, SetAndCleanCharts.CpuBigChartNowTime, SetAndCleanCharts.CpuBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries(sender, args, ref SetAndCleanCharts.ChartCpuBigOneForBar, ref SetAndCleanCharts.BarCpu24hrH, ref SetAndCleanCharts.BarCpu24hrL, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailDataGrid, ref SetAndCleanCharts.CpuBigChartBarTemp, ref SetAndCleanCharts.CpuBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailName, SetAndCleanCharts.CpuBigChartNowTimeForBar, SetAndCleanCharts.CpuBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };
                    // Clicking a CPU chart rebuilds the enlarged line chart from it, with the
                    // chart's name selecting the device. It also rebuilds the enlarged bar chart
                    // from the 24-hour bar series, then hides the bar grid so the line view shows
                    // first.
                    chart[i].MouseLeftButtonDown += (sender, args) =>
                    {
                        BuildSingleBigChart(sender, args, ref SetAndCleanCharts.ChartCpuBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailDataGrid, ref SetAndCleanCharts.CpuBigChartLineTemp, ref SetAndCleanCharts.CpuBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailName, SetAndCleanCharts.CpuBigChartNowTime, SetAndCleanCharts.CpuBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries(sender, args, ref SetAndCleanCharts.ChartCpuBigOneForBar, ref SetAndCleanCharts.BarCpu24hrH, ref SetAndCleanCharts.BarCpu24hrL, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailDataGrid, ref SetAndCleanCharts.CpuBigChartBarTemp, ref SetAndCleanCharts.CpuBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailName, SetAndCleanCharts.CpuBigChartNowTimeForBar, SetAndCleanCharts.CpuBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };

                    // Inside this branch i is 0, the only device. The enlarged chart is built at
                    // once with chart[i] as the sender, its name C0 selecting device 0, and the
                    // back link is hidden.
                    if (chart.Length == 1)
                    {
                        #region Single chart
                        MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.BackToMultiChartLabel.Visibility = Visibility.Hidden;

                        // BuildSingleBigChart copies nameLegendTh.Content.ToString() into
                        // DetailName. The content must therefore be set now, before SetLegendName
                        // runs after the builder returns; a null Content would throw there.
                        nameLegendTh.Content = "CPU";
                        BuildSingleBigChart(chart[i], null, ref SetAndCleanCharts.ChartCpuBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailDataGrid, ref SetAndCleanCharts.CpuBigChartLineTemp, ref SetAndCleanCharts.CpuBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailName, SetAndCleanCharts.CpuBigChartNowTime, SetAndCleanCharts.CpuBigChartPastTime, chart.Length);

                        // The bar version is built only when the 24-hour bar array exists and its
                        // first series is set. Indexing [0] also requires the array to be
                        // non-empty.
                        if (SetAndCleanCharts.BarCpu24hrH != null && SetAndCleanCharts.BarCpu24hrH[0] != null)
                        {
                            SetGraphForBarSeries.BuildSingleBigChartBarSeries(chart[i], null, ref SetAndCleanCharts.ChartCpuBigOneForBar, ref SetAndCleanCharts.BarCpu24hrH, ref SetAndCleanCharts.BarCpu24hrL, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailDataGrid, ref SetAndCleanCharts.CpuBigChartBarTemp, ref SetAndCleanCharts.CpuBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailName, SetAndCleanCharts.CpuBigChartNowTimeForBar, SetAndCleanCharts.CpuBigChartPastTimeForBar, chart.Length);

                        }

                        // Hidden in both cases, so the line chart is the view that shows.
                        MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                        #endregion
                    }
                    else
                    {
                        // With several CPUs the back link is shown, so the user can return from an
                        // enlarged chart to the row of small ones.
                        MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.BackToMultiChartLabel.Visibility = Visibility.Visible;
                    }
                }

                // GPU follows the same wiring as CPU, using the GPU part's grids, labels,
                // big-chart slots and 24-hour bar series.
                if (type == Type.Gpu)
                {
                    chart[i].MouseLeftButtonDown -= (sender, args) =>
                    {
                        BuildSingleBigChart(sender, args, ref SetAndCleanCharts.ChartGpuBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts.GpuBigChartLineTemp, ref SetAndCleanCharts.GpuBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailName, SetAndCleanCharts.GpuBigChartNowTime, SetAndCleanCharts.GpuBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries(sender, args, ref SetAndCleanCharts.ChartGpuBigOneForBar, ref SetAndCleanCharts.BarGpu24hrH, ref SetAndCleanCharts.BarGpu24hrL, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts.GpuBigChartBarTemp, ref SetAndCleanCharts.GpuBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailName, SetAndCleanCharts.GpuBigChartNowTimeForBar, SetAndCleanCharts.GpuBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };
                    chart[i].MouseLeftButtonDown += (sender, args) =>
                    {
                        BuildSingleBigChart(sender, args, ref SetAndCleanCharts.ChartGpuBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts.GpuBigChartLineTemp, ref SetAndCleanCharts.GpuBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailName, SetAndCleanCharts.GpuBigChartNowTime, SetAndCleanCharts.GpuBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries(sender, args, ref SetAndCleanCharts.ChartGpuBigOneForBar, ref SetAndCleanCharts.BarGpu24hrH, ref SetAndCleanCharts.BarGpu24hrL, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts.GpuBigChartBarTemp, ref SetAndCleanCharts.GpuBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailName, SetAndCleanCharts.GpuBigChartNowTimeForBar, SetAndCleanCharts.GpuBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };

                    if (chart.Length == 1)
                    {
                        #region Single chart
                        MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.BackToMultiChartLabel.Visibility = Visibility.Hidden;

                        nameLegendTh.Content = "GPU";
                        BuildSingleBigChart(chart[i], null, ref SetAndCleanCharts.ChartGpuBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts.GpuBigChartLineTemp, ref SetAndCleanCharts.GpuBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailName, SetAndCleanCharts.GpuBigChartNowTime, SetAndCleanCharts.GpuBigChartPastTime, chart.Length);

                        if (SetAndCleanCharts.BarGpu24hrH != null && SetAndCleanCharts.BarGpu24hrH[0] != null)
                        {
                            SetGraphForBarSeries.BuildSingleBigChartBarSeries(chart[i], null, ref SetAndCleanCharts.ChartGpuBigOneForBar, ref SetAndCleanCharts.BarGpu24hrH, ref SetAndCleanCharts.BarGpu24hrL, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts.GpuBigChartBarTemp, ref SetAndCleanCharts.GpuBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailName, SetAndCleanCharts.GpuBigChartNowTimeForBar, SetAndCleanCharts.GpuBigChartPastTimeForBar, chart.Length);
                        }

                        MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;

                        #endregion
                    }
                    else
                    {
                        MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.BackToMultiChartLabel.Visibility = Visibility.Visible;
                    }
                }

                // RAM passes the FakeHeat and RAM series in the temperature and load slots. Its
                // bar chart gets BarRam24hrFakeHeat and BarRam24hr.
                if (type == Type.Ram)
                {
                    chart[i].MouseLeftButtonDown -= (sender, args) =>
                    {
                        BuildSingleBigChart(sender, args, ref SetAndCleanCharts.ChartRamBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailDataGrid, ref SetAndCleanCharts.RamBigChartLineTemp, ref SetAndCleanCharts.RamBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailName, SetAndCleanCharts.RamBigChartNowTime, SetAndCleanCharts.RamBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries(sender, args, ref SetAndCleanCharts.ChartRamBigOneForBar, ref SetAndCleanCharts.BarRam24hrFakeHeat, ref SetAndCleanCharts.BarRam24hr, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts.RamBigChartBarTemp, ref SetAndCleanCharts.RamBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailName, SetAndCleanCharts.RamBigChartNowTimeForBar, SetAndCleanCharts.RamBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };
                    chart[i].MouseLeftButtonDown += (sender, args) =>
                    {
                        BuildSingleBigChart(sender, args, ref SetAndCleanCharts.ChartRamBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailDataGrid, ref SetAndCleanCharts.RamBigChartLineTemp, ref SetAndCleanCharts.RamBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailName, SetAndCleanCharts.RamBigChartNowTime, SetAndCleanCharts.RamBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries(sender, args, ref SetAndCleanCharts.ChartRamBigOneForBar, ref SetAndCleanCharts.BarRam24hrFakeHeat, ref SetAndCleanCharts.BarRam24hr, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts.RamBigChartBarTemp, ref SetAndCleanCharts.RamBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailName, SetAndCleanCharts.RamBigChartNowTimeForBar, SetAndCleanCharts.RamBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };

                    if (chart.Length == 1)
                    {
                        #region Single chart
                        MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.BackToMultiChartLabel.Visibility = Visibility.Hidden;

                        nameLegendTh.Content = "RAM";
                        BuildSingleBigChart(chart[i], null, ref SetAndCleanCharts.ChartRamBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailDataGrid, ref SetAndCleanCharts.RamBigChartLineTemp, ref SetAndCleanCharts.RamBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailName, SetAndCleanCharts.RamBigChartNowTime, SetAndCleanCharts.RamBigChartPastTime, chart.Length);


                        // The guard checks the FakeHeat bar array, the one passed in the
                        // temperature slot.
                        if (SetAndCleanCharts.BarRam24hrFakeHeat != null && SetAndCleanCharts.BarRam24hrFakeHeat[0] != null)
                        {
                            SetGraphForBarSeries.BuildSingleBigChartBarSeries(chart[i], null, ref SetAndCleanCharts.ChartRamBigOneForBar, ref SetAndCleanCharts.BarRam24hrFakeHeat, ref SetAndCleanCharts.BarRam24hr, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts.RamBigChartBarTemp, ref SetAndCleanCharts.RamBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailName, SetAndCleanCharts.RamBigChartNowTimeForBar, SetAndCleanCharts.RamBigChartPastTimeForBar, chart.Length);
                        }

                        MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                        // In the single-device RAM case, the enlarged temperature-slot line is
                        // hidden, leaving only the load line visible.
                        SetAndCleanCharts.RamBigChartLineTemp.Visibility = Visibility.Hidden;
                        #endregion
                    }
                    else
                        MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.BackToMultiChartLabel.Visibility = Visibility.Visible;
                }
                #endregion
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Second-dashboard version of SetLineSeries, with the same series creation and binding.
        /// Clicks rebuild the enlarged charts in DashboardAdvancedPanel2 using SetAndCleanCharts2
        /// slots. There is no single-device branch, so the enlarged view opens only on a click and
        /// the back link keeps its current state.
        /// </summary>
        private static void SetLineSeries2(RadCartesianChart[] chart, LineSeries[] _lineTemp, LineSeries[] _lineLoad,
            int _pointcount, int i, System.Windows.DataTemplate _resources, string type, Label nameLegendTh, ref LineCollection heatCollection, ref LineCollection loadCollection)
        {
            try
            {
                #region Load
                if (loadCollection.ValueList == null)
                {
                    loadCollection.ValueList = new UIObservableCollection<double>();
                }

                _lineLoad[i] = new LineSeries();
                _lineLoad[i].Stroke = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                _lineLoad[i].StrokeThickness = 1;
                _lineLoad[i].TrackBallInfoTemplate = _resources;
                #endregion

                #region Temp
                if (heatCollection.ValueList == null)
                {
                    heatCollection.ValueList = new UIObservableCollection<double>();
                }

                _lineTemp[i] = new LineSeries();
                _lineTemp[i].Stroke = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"]; AccentColorActionBucket.PushAction(_lineTemp[i], () => _lineTemp[i].Stroke = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"]);
                _lineTemp[i].StrokeThickness = 1;
                _lineTemp[i].TrackBallInfoTemplate = _resources;
                #endregion

                chart[i].Name = "C" + i.ToString();

                // When the shared collections already hold values, this step adds nothing and the
                // new series show the existing values.
                if (heatCollection.ValueList.Count == 0)
                {
                    for (int point = 0; point < _pointcount; point++)
                    {
                        heatCollection.ValueList.Add(-1);
                        loadCollection.ValueList.Add(-1);
                    }
                }
                #region DataBinding
                Binding b = new Binding { Source = heatCollection, Path = new System.Windows.PropertyPath("ValueList") };
                _lineTemp[i].SetBinding(LineSeries.ItemsSourceProperty, b);

                Binding c = new Binding { Source = loadCollection, Path = new System.Windows.PropertyPath("ValueList") };
                _lineLoad[i].SetBinding(LineSeries.ItemsSourceProperty, c);
                #endregion

                #region AddChart
                // Add the series to every cartesian chart element
                chart[i].Series.Add(_lineTemp[i]);
                chart[i].Series.Add(_lineLoad[i]);

                //big chart
                if (type == Type.Cpu)
                {
                    chart[i].MouseLeftButtonDown -= (sender, args) =>
                    {
                        BuildSingleBigChart2(sender, args, ref SetAndCleanCharts2.ChartCpuBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailDataGrid, ref SetAndCleanCharts2.CpuBigChartLineTemp, ref SetAndCleanCharts2.CpuBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailName, SetAndCleanCharts2.CpuBigChartNowTime, SetAndCleanCharts2.CpuBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries2(chart[i], null, ref SetAndCleanCharts2.ChartCpuBigOneForBar, ref SetAndCleanCharts2.BarCpu24hrH, ref SetAndCleanCharts2.BarCpu24hrL, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailDataGrid, ref SetAndCleanCharts2.CpuBigChartBarTemp, ref SetAndCleanCharts2.CpuBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailName, SetAndCleanCharts2.CpuBigChartNowTimeForBar, SetAndCleanCharts2.CpuBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };
                    // A click rebuilds both the enlarged line chart and the enlarged bar chart of
                    // the second dashboard's CPU part, then hides the bar grid.
                    chart[i].MouseLeftButtonDown += (sender, args) =>
                    {
                        BuildSingleBigChart2(sender, args, ref SetAndCleanCharts2.ChartCpuBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailDataGrid, ref SetAndCleanCharts2.CpuBigChartLineTemp, ref SetAndCleanCharts2.CpuBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailName, SetAndCleanCharts2.CpuBigChartNowTime, SetAndCleanCharts2.CpuBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries2(chart[i], null, ref SetAndCleanCharts2.ChartCpuBigOneForBar, ref SetAndCleanCharts2.BarCpu24hrH, ref SetAndCleanCharts2.BarCpu24hrL, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailDataGrid, ref SetAndCleanCharts2.CpuBigChartBarTemp, ref SetAndCleanCharts2.CpuBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailName, SetAndCleanCharts2.CpuBigChartNowTimeForBar, SetAndCleanCharts2.CpuBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };
                }

                if (type == Type.Gpu)
                {
                    chart[i].MouseLeftButtonDown -= (sender, args) =>
                    {
                        BuildSingleBigChart2(sender, args, ref SetAndCleanCharts2.ChartGpuBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts2.GpuBigChartLineTemp, ref SetAndCleanCharts2.GpuBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailName, SetAndCleanCharts2.GpuBigChartNowTime, SetAndCleanCharts2.GpuBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries2(sender, args, ref SetAndCleanCharts2.ChartGpuBigOneForBar, ref SetAndCleanCharts2.BarGpu24hrH, ref SetAndCleanCharts2.BarGpu24hrL, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts2.GpuBigChartBarTemp, ref SetAndCleanCharts2.GpuBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailName, SetAndCleanCharts2.GpuBigChartNowTimeForBar, SetAndCleanCharts2.GpuBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };
                    // GPU clicks pass the clicked chart on to both enlarged builders, so the
                    // chart's name chooses the device.
                    chart[i].MouseLeftButtonDown += (sender, args) =>
                    {
                        BuildSingleBigChart2(sender, args, ref SetAndCleanCharts2.ChartGpuBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts2.GpuBigChartLineTemp, ref SetAndCleanCharts2.GpuBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailName, SetAndCleanCharts2.GpuBigChartNowTime, SetAndCleanCharts2.GpuBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries2(sender, args, ref SetAndCleanCharts2.ChartGpuBigOneForBar, ref SetAndCleanCharts2.BarGpu24hrH, ref SetAndCleanCharts2.BarGpu24hrL, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailDataGrid, ref SetAndCleanCharts2.GpuBigChartBarTemp, ref SetAndCleanCharts2.GpuBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailName, SetAndCleanCharts2.GpuBigChartNowTimeForBar, SetAndCleanCharts2.GpuBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };
                }

                if (type == Type.Ram)
                {
                    chart[i].MouseLeftButtonDown -= (sender, args) =>
                    {
                        BuildSingleBigChart2(sender, args, ref SetAndCleanCharts2.ChartRamBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailDataGrid, ref SetAndCleanCharts2.RamBigChartLineTemp, ref SetAndCleanCharts2.RamBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailName, SetAndCleanCharts2.RamBigChartNowTime, SetAndCleanCharts2.RamBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries2(sender, args, ref SetAndCleanCharts2.ChartRamBigOneForBar, ref SetAndCleanCharts2.BarRam24hrFakeHeat, ref SetAndCleanCharts2.BarRam24hr, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailDataGrid, ref SetAndCleanCharts2.RamBigChartBarTemp, ref SetAndCleanCharts2.RamBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailName, SetAndCleanCharts2.RamBigChartNowTimeForBar, SetAndCleanCharts2.RamBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };
                    // RAM clicks use the RAM part's own grids throughout, and the FakeHeat and RAM
                    // bar series for the bar view.
                    chart[i].MouseLeftButtonDown += (sender, args) =>
                    {
                        BuildSingleBigChart2(sender, args, ref SetAndCleanCharts2.ChartRamBigOne, ref _lineTemp, ref _lineLoad, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.GridForSingleBigChart,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailDataGrid, ref SetAndCleanCharts2.RamBigChartLineTemp, ref SetAndCleanCharts2.RamBigChartLineLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailName, SetAndCleanCharts2.RamBigChartNowTime, SetAndCleanCharts2.RamBigChartPastTime, chart.Length);
                        SetGraphForBarSeries.BuildSingleBigChartBarSeries2(sender, args, ref SetAndCleanCharts2.ChartRamBigOneForBar, ref SetAndCleanCharts2.BarRam24hrFakeHeat, ref SetAndCleanCharts2.BarRam24hr, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.GridForSingleBigChartBarSeries,
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailDataGrid, ref SetAndCleanCharts2.RamBigChartBarTemp, ref SetAndCleanCharts2.RamBigChartBarLoad,
                            _resources, type, nameLegendTh, MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailName, SetAndCleanCharts2.RamBigChartNowTimeForBar, SetAndCleanCharts2.RamBigChartPastTimeForBar, chart.Length);
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.GridForSingleBigChartBarSeries.Visibility = Visibility.Hidden;
                    };
                }
                #endregion
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Styles a time label for a chart's lower edge: size 12, grey, Source Sans Pro,
        /// bottom-aligned, 25 px high. "right" aligns it right with a 17-px right margin. Any other
        /// string, not only "left", aligns it left with a 34-px left margin. Every caller in this
        /// file then sets its own Margin, replacing these defaults.
        /// </summary>
        public static void BuildSingleBigChartTimeLabels(Label bigChartTimeLabel, string location)
        {
            //Setting
            bigChartTimeLabel.FontSize = 12;
            bigChartTimeLabel.Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153));
            bigChartTimeLabel.FontFamily = new System.Windows.Media.FontFamily(new System.Uri("pack://application:,,,/V2Fonts/"), "#Source Sans Pro");

            try
            {
                // An ordinal string comparison, so "Right" or "RIGHT" would take the left branch.
                if (location == "right")
                {
                    bigChartTimeLabel.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    bigChartTimeLabel.Margin = new System.Windows.Thickness(0, 0, 17, 0);
                }
                else
                {
                    bigChartTimeLabel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    bigChartTimeLabel.Margin = new System.Windows.Thickness(34, 0, 0, 0);
                }

                bigChartTimeLabel.Padding = new System.Windows.Thickness(0, 2, 0, 0);
                bigChartTimeLabel.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                bigChartTimeLabel.VerticalContentAlignment = System.Windows.VerticalAlignment.Bottom;
                bigChartTimeLabel.Height = 25;
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Opens the enlarged view of the clicked chart on the first dashboard. It shows the
        /// big-chart and detail grids, clears the old big chart, and reads the device index from
        /// the sender's name (C3 gives 3). It records that index in TraceGraphPointV2 with the
        /// matching open flag, builds a new 308x165 chart with labelled axes, and copies the
        /// device's series into it through BuildLineSeries. The new chart is written back through
        /// ref, and the event args are never read, so callers may pass null.
        /// </summary>
        public static void BuildSingleBigChart<T>(object sender, MouseButtonEventArgs e, ref RadCartesianChart _bigChart, ref T[] _lineTemp, ref T[] _lineLoad, Grid gridForBigChart, Grid gridForDetailData, ref LineSeries bigChartLineTemp,
            ref LineSeries bigChartLineLoad, DataTemplate _resources, string type, Label nameLegendTh, Label detailName, Label bigChartNowTime, Label bigChartPastTime, int multiChartCount)
        {
            try
            {
                ChartTrackBallBehavior trackBallBehavior = new ChartTrackBallBehavior { ShowTrackInfo = true };
                trackBallBehavior.TrackInfoUpdated -= SetGraph_TrackInfoUpdated;
                trackBallBehavior.TrackInfoUpdated += SetGraph_TrackInfoUpdated;
                trackBallBehavior.ShowIntersectionPoints = true;

                #region make sure the BigChart Visibility is visible
                // Both grids are made visible on every call, including the automatic single-device
                // call from SetLineSeries.
                gridForBigChart.Visibility = Visibility.Visible;
                gridForDetailData.Visibility = Visibility.Visible;
                #endregion
                // Clearing the grid also detaches the reused time labels, which are added again at
                // the end; a label still in the grid could not be added a second time.
                gridForBigChart.Children.Clear();
                // _bigChart must not be null here. A null slot throws, and the catch logs it
                // without building the chart.
                _bigChart.Series.Clear();
                _bigChart.Behaviors.Clear();

                // The sender is used only to read its name; the variable is then pointed at a
                // brand-new chart.
                _bigChart = (RadCartesianChart)sender;
                // Remove(0, 1) drops the leading "C"; for example, C1 leaves "1", which parses to
                // index 1.
                string tempCpu2 = _bigChart.Name.Remove(0, 1);
                int index = int.Parse(tempCpu2);
                _bigChart = new RadCartesianChart();

                // RowIndex is set for every type; the component-specific index and open flag are
                // set only for CPU, GPU and RAM.
                TraceGraphPointV2.RowIndex = index;
                if (type == Type.Cpu)
                {
                    TraceGraphPointV2.CpuBigChartOpen = true;
                    TraceGraphPointV2.CpuBigChartIndex = index;
                    // The right-click return to the multi-chart view is wired only when there are
                    // several charts. RAM never gets it here.
                    if (multiChartCount > 1)
                    {
                        _bigChart.MouseRightButtonDown -= CpuBigChart_MouseRightButtonDown;
                        _bigChart.MouseRightButtonDown += CpuBigChart_MouseRightButtonDown;
                    }
                }
                else if (type == Type.Gpu)
                {
                    TraceGraphPointV2.GpuBigChartOpen = true;
                    TraceGraphPointV2.GpuBigChartIndex = index;
                    if (multiChartCount > 1)
                    {
                        _bigChart.MouseRightButtonDown -= GpuBigChart_MouseRightButtonDown;
                        _bigChart.MouseRightButtonDown += GpuBigChart_MouseRightButtonDown;
                    }
                }
                else if (type == Type.Ram)
                {
                    TraceGraphPointV2.RamBigChartOpen = true;
                    TraceGraphPointV2.RamBigChartIndex = index;
                }

                // Unlike the small charts, this axis is visible, labelled every 10 units and fixed
                // from -0.5 to 102.
                _bigChart.VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis
                {
                    Minimum = -0.5,
                    Maximum = 102,
                    TickThickness = 0,
                    ShowLabels = true,
                    LabelInterval = 10,
                    FontSize = 13,
                    FontFamily = new System.Windows.Media.FontFamily(new System.Uri("pack://application:,,,/"), "./Fonts/#Futura Std Book"),
                    LineThickness = 1.1,
                    LineStroke = System.Windows.Media.Brushes.Gray,
                    Foreground = System.Windows.Media.Brushes.Gray,
                };
                _bigChart.HorizontalAxis = new Telerik.Windows.Controls.ChartView.CategoricalAxis
                {
                    TickThickness = 0,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = System.Windows.Media.Brushes.Gray
                };

                // The size is fixed at 308x165 and, unlike the small charts, is not taken from
                // _graphCount.
                _bigChart.Width = 308;
                _bigChart.Height = 165;
                _bigChart.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                _bigChart.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                // Uses the visible black tracking line instead of the collapsed one the small
                // charts use.
                _bigChart.TrackBallLineStyle = _trackBallLineStyle2;
                _bigChart.TrackBallInfoStyle = _trackBallInfoStyle;

                // Hovering toggles TraceGraphPointV2.IfMouseInAnyBigChart through
                // ChartTestBigOne_MouseEnter and ChartTestBigOne_MouseLeave.
                _bigChart.MouseEnter -= new MouseEventHandler(ChartTestBigOne_MouseEnter);
                _bigChart.MouseEnter += new MouseEventHandler(ChartTestBigOne_MouseEnter);
                _bigChart.MouseLeave -= new MouseEventHandler(ChartTestBigOne_MouseLeave);
                _bigChart.MouseLeave += new MouseEventHandler(ChartTestBigOne_MouseLeave);

                // For a lone device, SetLineSeries sets the content before calling; otherwise
                // SetLegendName has already named the label, for example "GPU 2".
                detailName.Content = nameLegendTh.Content.ToString();

                gridForBigChart.Children.Add(_bigChart);

                // The behavior is attached after the chart joins the grid. Its TrackInfoUpdated
                // handler is SetGraph_TrackInfoUpdated.
                _bigChart.Behaviors.Add(trackBallBehavior);

                // index selects which device's series are copied, so it must be a valid slot in
                // both series arrays.
                BuildLineSeries(_bigChart, ref bigChartLineTemp, ref bigChartLineLoad, _resources, ref _lineTemp, ref _lineLoad, index);

                BuildSingleBigChartTimeLabels(bigChartNowTime, "right");
                BuildSingleBigChartTimeLabels(bigChartPastTime, "left");
                // Replaces the defaults BuildSingleBigChartTimeLabels just set: 15 px from the
                // right edge and 34 px from the left.
                bigChartNowTime.Margin = new Thickness(0, 0, 15, 0);
                bigChartPastTime.Margin = new Thickness(34, 0, 0, 0);

                gridForBigChart.Children.Add(bigChartNowTime);
                gridForBigChart.Children.Add(bigChartPastTime);
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Second-dashboard version of BuildSingleBigChart with the same steps. It writes
        /// RowIndex2, the open flags and index values ending in 2, and hooks the trackball, hover
        /// and right-click handlers ending in 2, which all refer to DashboardAdvancedPanel2.
        /// </summary>
        public static void BuildSingleBigChart2<T>(object sender, MouseButtonEventArgs e, ref RadCartesianChart _bigChart, ref T[] _lineTemp, ref T[] _lineLoad, Grid gridForBigChart, Grid gridForDetailData, ref LineSeries bigChartLineTemp,
            ref LineSeries bigChartLineLoad, DataTemplate _resources, string type, Label nameLegendTh, Label detailName, Label bigChartNowTime, Label bigChartPastTime, int multiChartCount)
        {
            try
            {
                // SetGraph_TrackInfoUpdated2 fills the second dashboard's detail labels from
                // NodeIndex2.
                ChartTrackBallBehavior trackBallBehavior = new ChartTrackBallBehavior { ShowTrackInfo = true };
                trackBallBehavior.TrackInfoUpdated -= SetGraph_TrackInfoUpdated2;
                trackBallBehavior.TrackInfoUpdated += SetGraph_TrackInfoUpdated2;
                trackBallBehavior.ShowIntersectionPoints = true;
                #region make sure the BigChart Visibility is visible
                gridForBigChart.Visibility = Visibility.Visible;
                gridForDetailData.Visibility = Visibility.Visible;
                #endregion
                gridForBigChart.Children.Clear();
                _bigChart.Series.Clear();
                _bigChart.Behaviors.Clear();

                _bigChart = (RadCartesianChart)sender;
                string tempCpu2 = _bigChart.Name.Remove(0, 1);
                int index = int.Parse(tempCpu2);
                _bigChart = new RadCartesianChart();

                TraceGraphPointV2.RowIndex2 = index;
                if (type == Type.Cpu)
                {
                    TraceGraphPointV2.CpuBigChartOpen2 = true;
                    TraceGraphPointV2.CpuBigChartIndex2 = index;
                    if (multiChartCount > 1)
                    {
                        _bigChart.MouseRightButtonDown -= CpuBigChart_MouseRightButtonDown2;
                        _bigChart.MouseRightButtonDown += CpuBigChart_MouseRightButtonDown2;
                    }
                }
                else if (type == Type.Gpu)
                {
                    TraceGraphPointV2.GpuBigChartOpen2 = true;
                    TraceGraphPointV2.GpuBigChartIndex2 = index;
                    if (multiChartCount > 1)
                    {
                        _bigChart.MouseRightButtonDown -= GpuBigChart_MouseRightButtonDown2;
                        _bigChart.MouseRightButtonDown += GpuBigChart_MouseRightButtonDown2;
                    }
                }
                else if (type == Type.Ram)
                {
                    TraceGraphPointV2.RamBigChartOpen2 = true;
                    TraceGraphPointV2.RamBigChartIndex2 = index;
                }

                _bigChart.VerticalAxis = new Telerik.Windows.Controls.ChartView.LinearAxis
                {
                    Minimum = -0.5,
                    Maximum = 102,
                    TickThickness = 0,
                    ShowLabels = true,
                    LabelInterval = 10,
                    FontSize = 13,
                    FontFamily = new System.Windows.Media.FontFamily(new System.Uri("pack://application:,,,/"), "./Fonts/#Futura Std Book"),
                    LineThickness = 1.1,
                    LineStroke = System.Windows.Media.Brushes.Gray,
                    Foreground = System.Windows.Media.Brushes.Gray,
                };
                _bigChart.HorizontalAxis = new Telerik.Windows.Controls.ChartView.CategoricalAxis
                {
                    TickThickness = 0,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = System.Windows.Media.Brushes.Gray
                };

                _bigChart.Width = 308;
                _bigChart.Height = 165;
                _bigChart.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                _bigChart.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                _bigChart.TrackBallLineStyle = _trackBallLineStyle2;
                _bigChart.TrackBallInfoStyle = _trackBallInfoStyle;

                _bigChart.MouseEnter -= new MouseEventHandler(ChartTestBigOne_MouseEnter2);
                _bigChart.MouseEnter += new MouseEventHandler(ChartTestBigOne_MouseEnter2);
                _bigChart.MouseLeave -= new MouseEventHandler(ChartTestBigOne_MouseLeave2);
                _bigChart.MouseLeave += new MouseEventHandler(ChartTestBigOne_MouseLeave2);

                detailName.Content = nameLegendTh.Content.ToString();

                gridForBigChart.Children.Add(_bigChart);

                _bigChart.Behaviors.Add(trackBallBehavior);

                BuildLineSeries(_bigChart, ref bigChartLineTemp, ref bigChartLineLoad, _resources, ref _lineTemp, ref _lineLoad, index);

                BuildSingleBigChartTimeLabels(bigChartNowTime, "right");
                BuildSingleBigChartTimeLabels(bigChartPastTime, "left");
                bigChartNowTime.Margin = new Thickness(0, 0, 15, 0);
                bigChartPastTime.Margin = new Thickness(34, 0, 0, 0);
                gridForBigChart.Children.Add(bigChartNowTime);
                gridForBigChart.Children.Add(bigChartPastTime);
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }
        #endregion

        #region SingleBigChart Event      
        /// <summary>
        /// Right-clicking an enlarged CPU chart calls the back-link click handler with null
        /// arguments, so that handler must not read its sender or event args.
        /// </summary>
        public static void CpuBigChart_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.BackToMultiChartLabel_MouseLeftButtonDown(null, null);
        }
        /// <summary>
        /// Same as above, for the second dashboard's CPU part.
        /// </summary>
        public static void CpuBigChart_MouseRightButtonDown2(object sender, MouseButtonEventArgs e)
        {
            MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.BackToMultiChartLabel_MouseLeftButtonDown(null, null);
        }
        /// <summary>
        /// GPU version. RAM has no right-click handler, because BuildSingleBigChart wires
        /// right-click only for CPU and GPU.
        /// </summary>
        public static void GpuBigChart_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.BackToMultiChartLabel_MouseLeftButtonDown(null, null);
        }
        public static void GpuBigChart_MouseRightButtonDown2(object sender, MouseButtonEventArgs e)
        {
            MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.BackToMultiChartLabel_MouseLeftButtonDown(null, null);
        }

        /// <summary>
        /// Leaving or entering an enlarged chart sets IfMouseInAnyBigChart for the first dashboard,
        /// or IfMouseInAnyBigChart2 for the second.
        /// </summary>
        public static void ChartTestBigOne_MouseLeave(object sender, MouseEventArgs e)
        {
            TraceGraphPointV2.IfMouseInAnyBigChart = false;
        }
        public static void ChartTestBigOne_MouseLeave2(object sender, MouseEventArgs e)
        {
            TraceGraphPointV2.IfMouseInAnyBigChart2 = false;
        }

        public static void ChartTestBigOne_MouseEnter(object sender, MouseEventArgs e)
        {
            TraceGraphPointV2.IfMouseInAnyBigChart = true;
        }
        public static void ChartTestBigOne_MouseEnter2(object sender, MouseEventArgs e)
        {
            TraceGraphPointV2.IfMouseInAnyBigChart2 = true;
        }

        /// <summary>
        /// Fills the first dashboard's detail readouts as the trackball moves over an enlarged
        /// chart. Each point's header becomes its label, and NodeIndex takes its index; with
        /// several series the last point wins. ComponentIndex picks the component (0 CPU, 1 GPU, 3
        /// RAM), which is updated only while its big chart is open. The value, date and time at
        /// NodeIndex are looked up through TraceGraphPointV2 for the current period.
        /// </summary>
        public static void SetGraph_TrackInfoUpdated(object sender, TrackBallInfoEventArgs e)
        {
            try
            {
                foreach (DataPointInfo info in e.Context.DataPointInfos)
                {
                    // A point whose Label is null throws here, and the catch then skips the whole
                    // readout update for that move.
                    info.DisplayHeader = info.DataPoint.Label.ToString();
                    TraceGraphPointV2.NodeIndex = info.DataPoint.Index;
                }

                if (TraceGraphPointV2.ComponentIndex == 0)
                {
                    if (TraceGraphPointV2.CpuBigChartOpen)
                    {
                        MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailTemperature.Content = V2_Class.CommonMethod.DegreeString(TraceGraphPointV2.GetTemperature(0, TraceGraphPointV2.NodeIndex));
                        // GetLoad returns -1 for a missing sample, which becomes "N/A"; any other
                        // value gets "%" appended, so 45 shows as "45%".
                        MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLoad.Content = TraceGraphPointV2.GetLoad(0, TraceGraphPointV2.NodeIndex).ToString().Replace("-1", "N/A");
                        if (!MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLoad.Content.ToString().Contains("N/A"))
                            MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLoad.Content += "%";
                        // The date and time come from the node index together with the dashboard's
                        // per-minute and per-round timing values, not from the chart point itself.
                        MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDate(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.CpuPeriodIndex, TraceGraphPointV2.NodeIndex);
                        MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTime(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.CpuPeriodIndex, TraceGraphPointV2.NodeIndex);
                    }
                }
                else if (TraceGraphPointV2.ComponentIndex == 1)
                {
                    if (TraceGraphPointV2.GpuBigChartOpen)
                    {
                        MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailTemperature.Content = V2_Class.CommonMethod.DegreeString(TraceGraphPointV2.GetTemperature(1, TraceGraphPointV2.NodeIndex));
                        MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLoad.Content = TraceGraphPointV2.GetLoad(1, TraceGraphPointV2.NodeIndex).ToString().Replace("-1", "N/A");
                        if (!MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLoad.Content.ToString().Contains("N/A"))
                            MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLoad.Content += "%";
                        MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDate(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.GpuPeriodIndex, TraceGraphPointV2.NodeIndex);
                        MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTime(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.GpuPeriodIndex, TraceGraphPointV2.NodeIndex);
                    }
                }
                else if (TraceGraphPointV2.ComponentIndex == 3)
                {
                    // RAM shows load and used size but no temperature, in line with the FakeHeat
                    // series taking its temperature slot.
                    if (TraceGraphPointV2.RamBigChartOpen)
                    {
                        MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoad.Content = TraceGraphPointV2.GetLoad(3, TraceGraphPointV2.NodeIndex).ToString().Replace("-1", "N/A");
                        // For RAM the unit sits in its own label. It is blanked when the value is
                        // N/A, so no "%" is left beside it.
                        if (MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoad.Content.ToString().Contains("N/A"))
                            MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LoadUnit.Content = "";
                        else
                            MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LoadUnit.Content = "%";

                        MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoadGB.Content = TraceGraphPointV2.GetRamUsedSize(TraceGraphPointV2.NodeIndex).ToString().Replace("-1", "N/A");
                        // The same rule for gigabytes: "GB" is shown only beside a real value.
                        if (MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLoadGB.Content.ToString().Contains("N/A"))
                            MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LoadGBUnit.Content = "";
                        else
                            MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.LoadGBUnit.Content = "GB";

                        MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDate(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.RamPeriodIndex, TraceGraphPointV2.NodeIndex);
                        MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTime(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.RamPeriodIndex, TraceGraphPointV2.NodeIndex);
                    }
                }

            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }

        }

        /// <summary>
        /// Second-dashboard version. It uses NodeIndex2, ComponentIndex2, the open flags ending in
        /// 2 and the GetTemperature2, GetLoad2 and GetRamUsedSize2 lookups. Dates and times still
        /// come from the shared GetNodeDate and GetNodeTime, with the period indexes ending in 2.
        /// </summary>
        public static void SetGraph_TrackInfoUpdated2(object sender, TrackBallInfoEventArgs e)
        {
            try
            {
                foreach (DataPointInfo info in e.Context.DataPointInfos)
                {
                    info.DisplayHeader = info.DataPoint.Label.ToString();
                    TraceGraphPointV2.NodeIndex2 = info.DataPoint.Index;
                }

                if (TraceGraphPointV2.ComponentIndex2 == 0)
                {
                    if (TraceGraphPointV2.CpuBigChartOpen2)
                    {
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailTemperature.Content = V2_Class.CommonMethod.DegreeString(TraceGraphPointV2.GetTemperature2(0, TraceGraphPointV2.NodeIndex2));
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLoad.Content = TraceGraphPointV2.GetLoad2(0, TraceGraphPointV2.NodeIndex2).ToString().Replace("-1", "N/A");
                        if (!MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLoad.Content.ToString().Contains("N/A"))
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLoad.Content += "%";
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDate(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.CpuPeriodIndex2, TraceGraphPointV2.NodeIndex2);
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTime(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.CpuPeriodIndex2, TraceGraphPointV2.NodeIndex2);
                    }
                }
                else if (TraceGraphPointV2.ComponentIndex2 == 1)
                {
                    if (TraceGraphPointV2.GpuBigChartOpen2)
                    {
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailTemperature.Content = V2_Class.CommonMethod.DegreeString(TraceGraphPointV2.GetTemperature2(1, TraceGraphPointV2.NodeIndex2));
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLoad.Content = TraceGraphPointV2.GetLoad2(1, TraceGraphPointV2.NodeIndex2).ToString().Replace("-1", "N/A");
                        if (!MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLoad.Content.ToString().Contains("N/A"))
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLoad.Content += "%";
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDate(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.GpuPeriodIndex2, TraceGraphPointV2.NodeIndex2);
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTime(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.GpuPeriodIndex2, TraceGraphPointV2.NodeIndex2);
                    }
                }
                else if (TraceGraphPointV2.ComponentIndex2 == 3)
                {
                    if (TraceGraphPointV2.RamBigChartOpen2)
                    {
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoad.Content = TraceGraphPointV2.GetLoad2(3, TraceGraphPointV2.NodeIndex2).ToString().Replace("-1", "N/A");
                        if (MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoad.Content.ToString().Contains("N/A"))
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LoadUnit.Content = "";
                        else
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LoadUnit.Content = "%";

                        MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoadGB.Content = TraceGraphPointV2.GetRamUsedSize2(TraceGraphPointV2.NodeIndex2).ToString().Replace("-1", "N/A");
                        if (MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLoadGB.Content.ToString().Contains("N/A"))
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LoadGBUnit.Content = "";
                        else
                            MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.LoadGBUnit.Content = "GB";
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDate(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.RamPeriodIndex2, TraceGraphPointV2.NodeIndex2);
                        MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTime(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, TraceGraphPointV2.RamPeriodIndex2, TraceGraphPointV2.NodeIndex2);
                    }
                }

            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }

        }

        /// <summary>
        /// Updates the FPS page readout for the hovered point; ChartIndex takes the point's index.
        /// For FpsPeriodIndex 0, SetGraphFPS.TransferMinChartIndexToListIndex converts that index.
        /// For FpsPeriodIndex 1, the list index is 179 - ChartIndex, so the rightmost of the 180
        /// points (179) maps to 0 and the leftmost (0) maps to 179. The game name is refreshed for
        /// either period.
        /// </summary>
        private static void FpsChart_TrackInfoUpdated(object sender, TrackBallInfoEventArgs e)
        {
            try
            {
                foreach (DataPointInfo info in e.Context.DataPointInfos)
                {
                    info.DisplayHeader = info.DataPoint.Label.ToString();
                    V2_Class.SetGraphFPS.ChartIndex = info.DataPoint.Index;
                }

                if (TraceGraphPointV2.FpsPeriodIndex == 0)
                {
                    V2_Class.SetGraphFPS.TransferMinChartIndexToListIndex();
                    // The FPS value arrives as a string, and a "-1" in it is shown as "N/A",
                    // matching the -1 placeholders BuildFPSSingleBigChart seeds.
                    MainWindow.FpsPage.FpsChartPart.DetailFPS.Content = TraceGraphPointV2.GetFPSFromSecList(V2_Class.SetGraphFPS.ListNodeIndexSec).Replace("-1", "N/A");
                    MainWindow.FpsPage.FpsChartPart.DetailLabelDate.Content = TraceGraphPointV2.GetFPSDateFromSecList(V2_Class.SetGraphFPS.ListNodeIndexSec);
                    MainWindow.FpsPage.FpsChartPart.DetailLabelTime.Content = TraceGraphPointV2.GetFPSTimeFromSecList(V2_Class.SetGraphFPS.ListNodeIndexSec);
                }
                else if (TraceGraphPointV2.FpsPeriodIndex == 1)
                {
                    // The minuend 179 is the last index of the 180-point hour chart built in
                    // BuildFpsGraph. Changing that point count requires changing this number too.
                    V2_Class.SetGraphFPS.ListNodeIndexMin = 179 - V2_Class.SetGraphFPS.ChartIndex;
                    MainWindow.FpsPage.FpsChartPart.DetailFPS.Content = TraceGraphPointV2.GetFPSFromMinList(V2_Class.SetGraphFPS.ListNodeIndexMin).Replace("-1", "N/A");
                    MainWindow.FpsPage.FpsChartPart.DetailLabelDate.Content = TraceGraphPointV2.GetFPSDateFromMinList(V2_Class.SetGraphFPS.ListNodeIndexMin);
                    MainWindow.FpsPage.FpsChartPart.DetailLabelTime.Content = TraceGraphPointV2.GetFPSTimeFromMinList(V2_Class.SetGraphFPS.ListNodeIndexMin);
                }
                // The game name is set for any FpsPeriodIndex, including values that matched
                // neither branch above.
                MainWindow.FpsPage.FpsChartPart.GameName.Content = TraceGraphPointV2.GetFPSGameName();
            }

            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }

        }

        /// <summary>
        /// Copies device c's two small-chart series into the enlarged chart. It creates two new
        /// series with the trackball template, adds them to _bigChart, copies each source stroke,
        /// then copies every point's Value into new CategoricalDataPoints. This is a one-time
        /// snapshot; nothing here binds the new series to the collections.
        /// </summary>
        private static void BuildLineSeries<T>(RadCartesianChart _bigChart, ref LineSeries bigChartLineTemp, ref LineSeries bigChartLineLoad, DataTemplate _resources, ref T[] _lineTemp, ref T[] _lineLoad, int c)
        {
            try
            {
                bigChartLineTemp = new LineSeries() { TrackBallTemplate = _trackBallStyle };
                bigChartLineTemp.StrokeThickness = 1;
                _bigChart.Series.Add(bigChartLineTemp);
                bigChartLineTemp.TrackBallInfoTemplate = _resources;

                bigChartLineLoad = new LineSeries() { TrackBallTemplate = _trackBallStyle };
                bigChartLineLoad.StrokeThickness = 1;
                _bigChart.Series.Add(bigChartLineLoad);
                bigChartLineLoad.TrackBallInfoTemplate = _resources;

                LineSeries[] _lineTempTmp;
                _lineTempTmp = new LineSeries[_lineTemp.Length];
                // As in BuildChart, when T is LineSeries this returns the caller's array itself.
                // The source series are read from it without being copied.
                _lineTempTmp = (LineSeries[])Convert.ChangeType(_lineTemp, typeof(LineSeries[]));

                LineSeries[] _lineLoadTmp;
                _lineLoadTmp = new LineSeries[_lineLoad.Length];
                _lineLoadTmp = (LineSeries[])Convert.ChangeType(_lineLoad, typeof(LineSeries[]));

                // Copying Stroke gives the enlarged lines the accent colour and the grey of the
                // small chart. The accent line here is not registered with
                // AccentColorActionBucket.
                bigChartLineTemp.Stroke = _lineTempTmp[c].Stroke;
                bigChartLineLoad.Stroke = _lineLoadTmp[c].Stroke;

                #region Temp
                bigChartLineTemp.DataPoints.Clear();
                bigChartLineLoad.DataPoints.Clear();

                // The loop runs over the temperature series' point count and indexes the load
                // series with the same number, so the load series needs at least as many points.
                for (int point = 0; point < _lineTempTmp[c].DataPoints.Count; point++)
                {
                    bigChartLineTemp.DataPoints.Add(new CategoricalDataPoint() { Value = _lineTempTmp[c].DataPoints[point].Value });
                    bigChartLineLoad.DataPoints.Add(new CategoricalDataPoint() { Value = _lineLoadTmp[c].DataPoints[point].Value });
                }
                #endregion
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }
        #endregion

        #region Legend - Name, Unit, Data
        /// <summary>
        /// Value-label font size by device count: 15 for three or more, 20 for two, and 24 for one,
        /// zero or a negative count.
        /// </summary>
        static double SetFontSize(int counts)
        {
            try
            {
                if (counts >= 3) return 15;
                else if (counts > 1) return 20;
                else return 24;
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
                return 24;
            }
        }

        /// <summary>
        /// Returns 12 whatever the count.
        /// </summary>
        static double SetLegendNameFontSize(int counts)
        {
            return 12;
        }

        /// <summary>
        /// Names each label after its device. Several labels become "name 1", "name 2" and so on,
        /// counting from 1; a single label is just "name". A null array or null slot throws
        /// NullReferenceException, which is caught and logged, and labels named before the failure
        /// keep their text.
        /// </summary>
        public static void SetLegendName(Label[] Legend, string name)
        {
            try
            {
                for (int i = 0; i < Legend.Length; i++)
                {
                    if (Legend.Length > 1)
                        Legend[i].Content = name + " " + (i + 1);
                    else
                        Legend[i].Content = name;

                    // Every name label gets the same size 12, whatever the number of devices.
                    Legend[i].FontSize = SetLegendNameFontSize(Legend.Length);
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Gives net charts localized names from MainWindow.MyresourceManager: the first label gets
        /// "Upload" and every later one "Download". A null array is skipped, so this can be called
        /// before the charts exist.
        /// </summary>
        public static void SetNetLegendName(Label[] Legend)
        {
            try
            {
                if (Legend != null)
                {
                    for (int i = 0; i < Legend.Length; i++)
                    {
                        if (i == 0)
                            Legend[i].Content = MainWindow.MyresourceManager.GetString("Upload", MainWindow.MycultureInfo);
                        else
                            Legend[i].Content = MainWindow.MyresourceManager.GetString("Download", MainWindow.MycultureInfo);

                        // Net name labels get size 12 like SetLegendName's, but set directly
                        // rather than through SetLegendNameFontSize.
                        Legend[i].FontSize = 12;
                    }
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }
        #endregion

        /// <summary>
        /// Reloads the Upload and Download strings for every net period on both dashboards, so the
        /// legends use the current MainWindow.MycultureInfo. Periods not built yet are skipped by
        /// SetNetLegendName's null check.
        /// </summary>
        public static void UpdateNetLegendName()
        {
            SetNetLegendName(SetAndCleanCharts.LegendNetSecName);
            SetNetLegendName(SetAndCleanCharts.LegendNet60minName);
            SetNetLegendName(SetAndCleanCharts.LegendNet24hrName);
            SetNetLegendName(SetAndCleanCharts.LegendNetWeekName);

            SetNetLegendName(SetAndCleanCharts2.LegendNetSecName);
            SetNetLegendName(SetAndCleanCharts2.LegendNet60minName);
            SetNetLegendName(SetAndCleanCharts2.LegendNet24hrName);
            SetNetLegendName(SetAndCleanCharts2.LegendNetWeekName);
        }
    }
}
