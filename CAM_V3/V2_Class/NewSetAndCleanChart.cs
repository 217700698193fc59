/*
 * Holds the WPF and Telerik chart controls, series, labels and grids as public fields and
 * properties, with no methods of its own. The single chart, its line and bar series and the time
 * labels are created when an instance is built, while the grids, detail labels and every array
 * start out null. Other code must assign or size those before touching them, and must also attach
 * the series to the charts.
 */
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Controls;
using System.Windows;
using System.Windows.Controls;

namespace CAMV2.V2_Class
{
    public class NewSetAndCleanChart
    {
        /// <summary>
        /// Each instance builds its own chart here. WPF controls must be created on an STA thread,
        /// so creating this object on a worker thread throws.
        /// </summary>
        public Telerik.Windows.Controls.RadCartesianChart ChartBigOne = new Telerik.Windows.Controls.RadCartesianChart();
        /// <summary>
        /// These auto-properties are null until set. Unlike the eagerly built fields, nothing here
        /// creates them.
        /// </summary>
        public Label DetailTemperature { get; set; }
        public Label DetailLoad { get; set; }
        public Label DetailLabelDate { get; set; }
        public Label DetailLabelTime { get; set; }
        public Label TopAppName { get; set; }
        public Grid BackToMultiChartLabel { get; set; }
        public Grid GridForSingleBigChartBarSeries { get; set; }
        public Label DetailName { get; set; }
        public Grid GridForSingleBigChart { get; set; }
        public Grid DetailDataGrid { get; set; }
        public Label FpsDetailLoad { get; set; }
        public Label FpsDetailLabelDate { get; set; }
        public Label FpsDetailLabelTime { get; set; }

        /// <summary>
        /// These series are created but not added to ChartBigOne's Series collection here, so they
        /// draw nothing until attached.
        /// </summary>
        public Telerik.Windows.Controls.ChartView.LineSeries BigChartLineTemp = new Telerik.Windows.Controls.ChartView.LineSeries();
        public Telerik.Windows.Controls.ChartView.LineSeries BigChartLineLoad = new Telerik.Windows.Controls.ChartView.LineSeries();
        public Label BigChartNowTime = new Label();
        public Label BigChartPastTime = new Label();

        
        /// <summary>
        /// For BigChart Series Bar
        /// </summary>
        public Telerik.Windows.Controls.RadCartesianChart ChartBigOneForBar = new Telerik.Windows.Controls.RadCartesianChart();
        /// <summary>
        /// These bar series pair with ChartBigOneForBar the same way the line series pair with
        /// ChartBigOne, and are likewise unattached here.
        /// </summary>
        public Telerik.Windows.Controls.ChartView.BarSeries BigChartBarTemp = new Telerik.Windows.Controls.ChartView.BarSeries();
        public Telerik.Windows.Controls.ChartView.BarSeries BigChartBarLoad = new Telerik.Windows.Controls.ChartView.BarSeries();
        public Label BigChartNowTimeForBar = new Label();
        public Label BigChartPastTimeForBar = new Label();

        /// <summary>
        /// ChartCount starts at 0. No code here keeps it equal to the lengths of the arrays below.
        /// </summary>
        public int ChartCount;
        /// <summary>
        /// Every array field is null until allocated, so indexing one before assignment throws
        /// NullReferenceException.
        /// </summary>
        public Grid[] GridPanel;
        public Telerik.Windows.Controls.RadCartesianChart[] MinuteChart;
        public Telerik.Windows.Controls.RadCartesianChart[] HourChart;
        public Telerik.Windows.Controls.RadCartesianChart[] DayChart;
        public Telerik.Windows.Controls.RadCartesianChart[] WeekChart;

        public Telerik.Windows.Controls.ChartView.LineSeries[] LineSecH;
        public Telerik.Windows.Controls.ChartView.LineSeries[] Line60minH;
        public Telerik.Windows.Controls.ChartView.LineSeries[] LineSecL;
        public Telerik.Windows.Controls.ChartView.LineSeries[] Line60minL;

        public Telerik.Windows.Controls.ChartView.BarSeries[] Bar24hrH;
        public Telerik.Windows.Controls.ChartView.BarSeries[] BarWeekH;
        public Telerik.Windows.Controls.ChartView.BarSeries[] Bar24hrL;
        public Telerik.Windows.Controls.ChartView.BarSeries[] BarWeekL;

        public Label[] LegendSecName;
        public Label[] Legend60minName;
        public Label[] Legend24hrName;
        public Label[] LegendWeekName;

        public Label[] LegendSecHeat;
        public Label[] Legend60minHeat;
        public Label[] Legend24hrHeat;
        public Label[] LegendWeekHeat;

        public Label[] LegendSecLoad;
        public Label[] Legend60minLoad;
        public Label[] Legend24hrLoad;
        public Label[] LegendWeekLoad;

        public Label[] LegendNetSecPastTime;
        public Label[] LegendNet60minPastTime;
        public Label[] LegendNet24hrPastTime;
        public Label[] LegendNetWeekPastTime;

        public Label[] LegendNetSecNowTime;
        public Label[] LegendNet60minNowTime;
        public Label[] LegendNet24hrNowTime;
        public Label[] LegendNetWeekNowTime;

        /// <summary>
        /// Each instance gets its own helper, created together with the object.
        /// </summary>
        public TraceGraphPointHelper1 TraceGraphPointHelper = new TraceGraphPointHelper1();
    }
}
