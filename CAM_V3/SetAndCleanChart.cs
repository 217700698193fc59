/*
 * Holds the WPF and Telerik chart objects for a hardware dashboard that shows CPU, GPU, RAM and
 * network readings over four time spans, along with the settings that size them. SetChartCounts
 * reads the per-device counts from an AllCount's GraphSetting and creates one array slot per
 * device for each series, collection and chart, so index i in every CPU array refers to the same
 * CPU. The slots start as null, and callers build and store the controls themselves.
 * CleanFirstBuild and CleanFirstBuild2 empty the stack panels of two dashboard panels reached
 * through SetGraph2.MainWindow. A fixed set of enlarged popup charts is created with each
 * instance.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CAMV2.Core;
using CAMV2.Hardware;
using CAMV2.Data;
using CAMV2.V2_Class;
using CAMV2.Properties;

namespace CAMV2
{
    /// <summary>
    /// Shared holder of chart parts. Almost every field is a public array that callers both fill
    /// and read, so the only thing keeping the groups aligned is SetChartCounts sizing them
    /// together.
    /// </summary>
    public class SetAndCleanChart
    {
        /// <summary>
        /// SetChartCounts does not size this array, so it stays null until a caller assigns one.
        /// </summary>
        public System.Windows.Controls.Grid[] GridPanel;

        /// <summary>
        /// CPU series for four spans: the second and 60-minute spans are line series, and the
        /// 24-hour and week spans are bar series. The H and L arrays are both sized by CpuCount, so
        /// each CPU index has one of each.
        /// </summary>
        public LineSeries[] LineCpuSecH;
        public LineSeries[] LineCpu60minH;
        public BarSeries[] BarCpu24hrH;
        public BarSeries[] BarCpuWeekH;

        public LineSeries[] LineCpuSecL;
        public LineSeries[] LineCpu60minL;
        public BarSeries[] BarCpu24hrL;
        public BarSeries[] BarCpuWeekL;

        /// <summary>
        /// GPU counterpart of the CPU series, with every array sized by GpuCount.
        /// </summary>
        public LineSeries[] LineGpuSecH;
        public LineSeries[] LineGpu60minH;
        public BarSeries[] BarGpu24hrH;
        public BarSeries[] BarGpuWeekH;

        public LineSeries[] LineGpuSecL;
        public LineSeries[] LineGpu60minL;
        public BarSeries[] BarGpu24hrL;
        public BarSeries[] BarGpuWeekL;

        /// <summary>
        /// RAM series sized by RamCount. The FakeHeat arrays below use the same count, so one RAM
        /// index selects matching entries in both groups.
        /// </summary>
        public LineSeries[] LineRamSec;
        public LineSeries[] LineRam60min;
        public BarSeries[] BarRam24hr;
        public BarSeries[] BarRamWeek;

        public LineSeries[] LineRamSecFakeHeat;
        public LineSeries[] LineRam60minFakeHeat;
        public BarSeries[] BarRam24hrFakeHeat;
        public BarSeries[] BarRamWeekFakeHeat;

        /// <summary>
        /// Network series sized by NetCount, using the same line-then-bar split across the four
        /// spans.
        /// </summary>
        public LineSeries[] LineNetSec;
        public LineSeries[] LineNet60min;
        public BarSeries[] BarNet24hr;
        public BarSeries[] BarNetWeek;

        /// <summary>
        /// One chart per device per time span. Each chart array has the same length as the series
        /// arrays of its group, so chart i and series i refer to the same device.
        /// </summary>
        public RadCartesianChart[] ChartCpuSecHeatLoad;
        public RadCartesianChart[] ChartCpu60minHeatLoad;
        public RadCartesianChart[] ChartCpu24hrHeatLoad;
        public RadCartesianChart[] ChartCpuWeekHeatLoad;

        public RadCartesianChart[] ChartGpuSecHeatLoad;
        public RadCartesianChart[] ChartGpu60minHeatLoad;
        public RadCartesianChart[] ChartGpu24hrHeatLoad;
        public RadCartesianChart[] ChartGpuWeekHeatLoad;

        public RadCartesianChart[] ChartRamSecLoad;
        public RadCartesianChart[] ChartRam60minLoad;
        public RadCartesianChart[] ChartRam24hrLoad;
        public RadCartesianChart[] ChartRamWeekLoad;

        public RadCartesianChart[] ChartNetSec;
        public RadCartesianChart[] ChartNet60min;
        public RadCartesianChart[] ChartNet24hr;
        public RadCartesianChart[] ChartNetWeek;


        /// <summary>
        /// SetChartCounts leaves every legend label array untouched, so these stay null until a
        /// caller assigns them. Their lengths are not tied to the device counts by this class.
        /// </summary>
        public Label[] LegendCpuSecName;
        public Label[] LegendCpu60minName;
        public Label[] LegendCpu24hrName;
        public Label[] LegendCpuWeekName;

        public Label[] LegendCpuSecHeat;
        public Label[] LegendCpuSecLoad;
        public Label[] LegendCpu60minHeat;
        public Label[] LegendCpu60minLoad;
        public Label[] LegendCpu24hrHeat;
        public Label[] LegendCpu24hrLoad;
        public Label[] LegendCpuWeekHeat;
        public Label[] LegendCpuWeekLoad;


        public Label[] LegendGpuSecName;
        public Label[] LegendGpu60minName;
        public Label[] LegendGpu24hrName;
        public Label[] LegendGpuWeekName;

        public Label[] LegendGpuSecHeat;
        public Label[] LegendGpuSecLoad;
        public Label[] LegendGpu60minHeat;
        public Label[] LegendGpu60minLoad;
        public Label[] LegendGpu24hrHeat;
        public Label[] LegendGpu24hrLoad;
        public Label[] LegendGpuWeekHeat;
        public Label[] LegendGpuWeekLoad;


        public Label[] LegendRamSecName;
        public Label[] LegendRam60minName;
        public Label[] LegendRam24hrName;
        public Label[] LegendRamWeekName;

        public Label[] LegendRamSecHeat;
        public Label[] LegendRamSecLoad;
        public Label[] LegendRam60minHeat;
        public Label[] LegendRam60minLoad;
        public Label[] LegendRam24hrHeat;
        public Label[] LegendRam24hrLoad;
        public Label[] LegendRamWeekHeat;
        public Label[] LegendRamWeekLoad;


        public Label[] LegendNetSecName;
        public Label[] LegendNet60minName;
        public Label[] LegendNet24hrName;
        public Label[] LegendNetWeekName;

        /// <summary>
        /// Network legends have a past-time and a now-time label per span in place of the heat and
        /// load labels used by the other groups.
        /// </summary>
        public Label[] LegendNetSecPastTime;
        public Label[] LegendNet60minPastTime;
        public Label[] LegendNet24hrPastTime;
        public Label[] LegendNetWeekPastTime;
        public Label[] LegendNetSecNowTime;
        public Label[] LegendNet60minNowTime;
        public Label[] LegendNet24hrNowTime;
        public Label[] LegendNetWeekNowTime;


        /// <summary>
        /// SetChartCounts sizes these per device. Only second and minute collections exist; the
        /// 24-hour and week spans have none.
        /// </summary>
        public LineCollection[] CollectionCpuSecH;
        public LineCollection[] CollectionCpuSecL;
        public LineCollection[] CollectionCpuMinH;
        public LineCollection[] CollectionCpuMinL;
        public LineCollection[] CollectionGpuSecH;
        public LineCollection[] CollectionGpuSecL;
        public LineCollection[] CollectionGpuMinH;
        public LineCollection[] CollectionGpuMinL;
        public LineCollection[] CollectionRamSec;
        public LineCollection[] CollectionRamSecFake;
        public LineCollection[] CollectionRamMin;
        public LineCollection[] CollectionRamMinFake;

        public LineCollection[] CollectionNetSec;
        public LineCollection[] CollectionNetMin;

        /// <summary>
        /// Replaces every series, collection and chart array with a new one sized from
        /// _graphCount.GraphCount. For example, CpuCount 2, GpuCount 1, RamCount 1 and NetCount 3
        /// give CPU arrays of length 2, GPU and RAM arrays of length 1 and network arrays of length
        /// 3, with every slot null. A count of 0 gives empty arrays. A negative count makes array
        /// creation throw OverflowException, and a null _graphCount or GraphCount throws
        /// NullReferenceException. Calling it again drops this class's references to earlier
        /// series, but charts already placed in panels stay there until the CleanFirstBuild methods
        /// clear them.
        /// </summary>
        public void SetChartCounts(AllCount _graphCount)
        {
            // Each CPU device gets four collections (Sec and Min for both H and L) plus the four
            // span series for each of H and L.
            CollectionCpuSecH = new LineCollection[_graphCount.GraphCount.CpuCount];
            CollectionCpuMinH = new LineCollection[_graphCount.GraphCount.CpuCount];
            LineCpuSecH = new LineSeries[_graphCount.GraphCount.CpuCount];
            LineCpu60minH = new LineSeries[_graphCount.GraphCount.CpuCount];
            BarCpu24hrH = new BarSeries[_graphCount.GraphCount.CpuCount];
            BarCpuWeekH = new BarSeries[_graphCount.GraphCount.CpuCount];

            CollectionCpuSecL = new LineCollection[_graphCount.GraphCount.CpuCount];
            CollectionCpuMinL = new LineCollection[_graphCount.GraphCount.CpuCount];
            LineCpuSecL = new LineSeries[_graphCount.GraphCount.CpuCount];
            LineCpu60minL = new LineSeries[_graphCount.GraphCount.CpuCount];
            BarCpu24hrL = new BarSeries[_graphCount.GraphCount.CpuCount];
            BarCpuWeekL = new BarSeries[_graphCount.GraphCount.CpuCount];

            CollectionGpuSecH = new LineCollection[_graphCount.GraphCount.GpuCount];
            CollectionGpuMinH = new LineCollection[_graphCount.GraphCount.GpuCount];
            LineGpuSecH = new LineSeries[_graphCount.GraphCount.GpuCount];
            LineGpu60minH = new LineSeries[_graphCount.GraphCount.GpuCount];
            BarGpu24hrH = new BarSeries[_graphCount.GraphCount.GpuCount];
            BarGpuWeekH = new BarSeries[_graphCount.GraphCount.GpuCount];

            CollectionGpuSecL = new LineCollection[_graphCount.GraphCount.GpuCount];
            CollectionGpuMinL = new LineCollection[_graphCount.GraphCount.GpuCount];
            LineGpuSecL = new LineSeries[_graphCount.GraphCount.GpuCount];
            LineGpu60minL = new LineSeries[_graphCount.GraphCount.GpuCount];
            BarGpu24hrL = new BarSeries[_graphCount.GraphCount.GpuCount];
            BarGpuWeekL = new BarSeries[_graphCount.GraphCount.GpuCount];

            CollectionRamSec = new LineCollection[_graphCount.GraphCount.RamCount];
            CollectionRamSecFake = new LineCollection[_graphCount.GraphCount.RamCount];
            CollectionRamMin = new LineCollection[_graphCount.GraphCount.RamCount];
            CollectionRamMinFake = new LineCollection[_graphCount.GraphCount.RamCount];
            LineRamSec = new LineSeries[_graphCount.GraphCount.RamCount];
            LineRam60min = new LineSeries[_graphCount.GraphCount.RamCount];
            BarRam24hr = new BarSeries[_graphCount.GraphCount.RamCount];
            BarRamWeek = new BarSeries[_graphCount.GraphCount.RamCount];


            // FakeHeat series also use RamCount, so they line up index for index with the RAM
            // series and charts.
            LineRamSecFakeHeat = new LineSeries[_graphCount.GraphCount.RamCount];
            LineRam60minFakeHeat = new LineSeries[_graphCount.GraphCount.RamCount];
            BarRam24hrFakeHeat = new BarSeries[_graphCount.GraphCount.RamCount];
            BarRamWeekFakeHeat = new BarSeries[_graphCount.GraphCount.RamCount];


            CollectionNetSec = new LineCollection[_graphCount.GraphCount.NetCount];
            CollectionNetMin = new LineCollection[_graphCount.GraphCount.NetCount];
            LineNetSec = new LineSeries[_graphCount.GraphCount.NetCount];
            LineNet60min = new LineSeries[_graphCount.GraphCount.NetCount];
            BarNet24hr = new BarSeries[_graphCount.GraphCount.NetCount];
            BarNetWeek = new BarSeries[_graphCount.GraphCount.NetCount];


            // Chart arrays come last, four per group (one per span), each with the same length as
            // that group's series arrays.
            ChartCpuSecHeatLoad = new RadCartesianChart[_graphCount.GraphCount.CpuCount];
            ChartCpu60minHeatLoad = new RadCartesianChart[_graphCount.GraphCount.CpuCount];
            ChartCpu24hrHeatLoad = new RadCartesianChart[_graphCount.GraphCount.CpuCount];
            ChartCpuWeekHeatLoad = new RadCartesianChart[_graphCount.GraphCount.CpuCount];

            ChartGpuSecHeatLoad = new RadCartesianChart[_graphCount.GraphCount.GpuCount];
            ChartGpu60minHeatLoad = new RadCartesianChart[_graphCount.GraphCount.GpuCount];
            ChartGpu24hrHeatLoad = new RadCartesianChart[_graphCount.GraphCount.GpuCount];
            ChartGpuWeekHeatLoad = new RadCartesianChart[_graphCount.GraphCount.GpuCount];

            ChartRamSecLoad = new RadCartesianChart[_graphCount.GraphCount.RamCount];
            ChartRam60minLoad = new RadCartesianChart[_graphCount.GraphCount.RamCount];
            ChartRam24hrLoad = new RadCartesianChart[_graphCount.GraphCount.RamCount];
            ChartRamWeekLoad = new RadCartesianChart[_graphCount.GraphCount.RamCount];

            ChartNetSec = new RadCartesianChart[_graphCount.GraphCount.NetCount];
            ChartNet60min = new RadCartesianChart[_graphCount.GraphCount.NetCount];
            ChartNet24hr = new RadCartesianChart[_graphCount.GraphCount.NetCount];
            ChartNetWeek = new RadCartesianChart[_graphCount.GraphCount.NetCount];
        }

        /// <summary>
        /// Removes all child elements from the sixteen stack panels of DashboardAdvancedPanel:
        /// minute, hour, day and week for each of CPU, GPU, RAM and network. The arrays in this
        /// class are not touched, so they still reference the removed charts. Like any change to
        /// WPF elements, this must run on the UI thread, and a null MainWindow or panel anywhere in
        /// the chain throws NullReferenceException.
        /// </summary>
        public void CleanFirstBuild()
        {
            // Clear only detaches the children. The panels themselves stay in place and can be
            // filled again.
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUMinute.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUHour.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUDay.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedCpuPart.StackPanelCPUWeek.Children.Clear();

            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUMinute.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUHour.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUDay.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedGpuPart.StackPanelGPUWeek.Children.Clear();

            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMMinute.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMHour.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMDay.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedRamPart.StackPanelRAMWeek.Children.Clear();

            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedNetPart.StackPanelNETMinute.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedNetPart.StackPanelNETHour.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedNetPart.StackPanelNETDay.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.V2AdvancedNetPart.StackPanelNETWeek.Children.Clear();
        }

        /// <summary>
        /// Does the same clearing as CleanFirstBuild on DashboardAdvancedPanel2 instead. Calling
        /// either method leaves the other panel's charts in place.
        /// </summary>
        public void CleanFirstBuild2()
        {
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.StackPanelCPUMinute.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.StackPanelCPUHour.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.StackPanelCPUDay.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedCpuPart.StackPanelCPUWeek.Children.Clear();

            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.StackPanelGPUMinute.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.StackPanelGPUHour.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.StackPanelGPUDay.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedGpuPart.StackPanelGPUWeek.Children.Clear();

            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.StackPanelRAMMinute.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.StackPanelRAMHour.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.StackPanelRAMDay.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedRamPart.StackPanelRAMWeek.Children.Clear();

            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedNetPart.StackPanelNETMinute.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedNetPart.StackPanelNETHour.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedNetPart.StackPanelNETDay.Children.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.V2AdvancedNetPart.StackPanelNETWeek.Children.Clear();
        }


        #region CanvasPopup
        /// <summary>
        /// The popup charts are created in field initializers, so constructing this class creates
        /// WPF controls and must happen on an STA thread. Each control exists once per instance,
        /// and a WPF element can have only one parent, so a popup chart must be removed from one
        /// container before it is added to another.
        /// </summary>
        public RadCartesianChart ChartCpuBigOne = new RadCartesianChart();
        public LineSeries CpuBigChartLineTemp = new LineSeries();
        public LineSeries CpuBigChartLineLoad = new LineSeries();
        public Label CpuBigChartNowTime = new Label();
        public Label CpuBigChartPastTime = new Label();

        /// <summary>
        /// The bar version of the CPU popup is a separate chart with its own temperature and load
        /// bars and its own time labels, kept alongside the line version above.
        /// </summary>
        public RadCartesianChart ChartCpuBigOneForBar = new RadCartesianChart();
        public BarSeries CpuBigChartBarTemp = new BarSeries();
        public BarSeries CpuBigChartBarLoad = new BarSeries();
        public Label CpuBigChartNowTimeForBar = new Label();
        public Label CpuBigChartPastTimeForBar = new Label();


        /// <summary>
        /// The GPU popups repeat the CPU layout: a line chart and a bar chart, each with a
        /// temperature series, a load series and now/past time labels.
        /// </summary>
        public RadCartesianChart ChartGpuBigOne = new RadCartesianChart();
        public LineSeries GpuBigChartLineTemp = new LineSeries();
        public LineSeries GpuBigChartLineLoad = new LineSeries();
        public Label GpuBigChartNowTime = new Label();
        public Label GpuBigChartPastTime = new Label();

        public RadCartesianChart ChartGpuBigOneForBar = new RadCartesianChart();
        public BarSeries GpuBigChartBarTemp = new BarSeries();
        public BarSeries GpuBigChartBarLoad = new BarSeries();
        public Label GpuBigChartNowTimeForBar = new Label();
        public Label GpuBigChartPastTimeForBar = new Label();



        /// <summary>
        /// The RAM popups follow the same line-and-bar layout, with their own Temp and Load series.
        /// </summary>
        public RadCartesianChart ChartRamBigOne = new RadCartesianChart();
        public LineSeries RamBigChartLineTemp = new LineSeries();
        public LineSeries RamBigChartLineLoad = new LineSeries();
        public Label RamBigChartNowTime = new Label();
        public Label RamBigChartPastTime = new Label();

        public RadCartesianChart ChartRamBigOneForBar = new RadCartesianChart();
        public BarSeries RamBigChartBarTemp = new BarSeries();
        public BarSeries RamBigChartBarLoad = new BarSeries();
        public Label RamBigChartNowTimeForBar = new Label();
        public Label RamBigChartPastTimeForBar = new Label();




        /// <summary>
        /// Each FPS popup has a single line series, with separate minute and hour charts, rather
        /// than the Temp/Load pair used by the CPU, GPU and RAM popups.
        /// </summary>
        public RadCartesianChart ChartFpsBigOneMin = new RadCartesianChart();
        public LineSeries FpsBigChartLineMin = new LineSeries();
        public Label FpsMinBigChartNowTime = new Label();
        public Label FpsMinBigChartPastTime = new Label();

        public RadCartesianChart ChartFpsBigOneHour = new RadCartesianChart();
        public LineSeries FpsBigChartLineHour = new LineSeries();
        public Label FpsHourBigChartNowTime = new Label();
        public Label FpsHourBigChartPastTime = new Label();

        #endregion
    }


    /// <summary>
    /// Groups three settings objects, all created together with the AllCount. GraphCount is
    /// therefore non-null unless a caller replaces the public field.
    /// </summary>
    public class AllCount
    {
        public GraphSetting GraphCount = new GraphSetting();
        public SpecsSetting2 SpecsCount = new SpecsSetting2();
        public DeviceSetting DeviceCount = new DeviceSetting();
    }

    /// <summary>
    /// A plain mutable set of layout sizes and device counts. Each property just forwards to its
    /// field with no range checks, every value starts at 0, and negative counts are accepted here
    /// and only fail when SetChartCounts allocates arrays.
    /// </summary>
    public class GraphSetting
    {
        private int chartWidth;
        private int chartHeight;
        private int gridWidth;
        private int gridHeight;
        private int time;
        private int cpuCount;
        private int gpuCount;
        private int ramCount;
        private int netCount;
        private int hddCount;
        

        private int hddDiskCount;
        private int fanCpuCount;
        private int fanGpuCount;
        private int fanMainboardCount;
        private int fanCpuAndGpu;


        /// <summary>
        /// SetChartCounts does not read ChartWidth, ChartHeight, GridWidth or GridHeight. Only the
        /// CPU, GPU, RAM and network counts set its array sizes.
        /// </summary>
        public int ChartWidth { get => chartWidth; set => chartWidth = value; }
        public int ChartHeight { get => chartHeight; set => chartHeight = value; }
        public int GridWidth { get => gridWidth; set => gridWidth = value; }
        public int GridHeight { get => gridHeight; set => gridHeight = value; }
        public int Time { get => time; set => time = value; }
        /// <summary>
        /// Each of these four counts sets array lengths in SetChartCounts, so it must be zero or
        /// more when that method runs. For example, RamCount 2 gives two RAM charts per span, eight
        /// RAM chart slots in all.
        /// </summary>
        public int CpuCount { get => cpuCount; set => cpuCount = value; }
        public int GpuCount { get => gpuCount; set => gpuCount = value; }
        public int RamCount { get => ramCount; set => ramCount = value; }
        public int NetCount { get => netCount; set => netCount = value; }
        public int HddCount { get => hddCount; set => hddCount = value; }
        public int HddDiskCount { get => hddDiskCount; set => hddDiskCount = value; }
        public int FanCpuCount { get => fanCpuCount; set => fanCpuCount = value; }
        public int FanGpuCount { get => fanGpuCount; set => fanGpuCount = value; }
        public int FanMainboardCount { get => fanMainboardCount; set => fanMainboardCount = value; }
        public int FanCpuAndGpu { get => fanCpuAndGpu; set => fanCpuAndGpu = value; }
    }




}
