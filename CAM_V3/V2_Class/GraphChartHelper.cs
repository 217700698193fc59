using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.Hardware.Detect;
using CAMV2.V2_UserControl;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace CAMV2.V2_Class
{
    /// <summary>
    /// Builds the charts of one full-screen component (CPU, GPU, RAM, NET or Fps) into its own NewSetAndCleanChart;
    /// the line charts show the real-time collections the advanced panel fills, and a click opens the single big chart.
    /// </summary>
    public class GraphChartHelper
    {
        public NewSetAndCleanChart SetAndCleanCharts = new NewSetAndCleanChart();
        public GraphChartInfo ChartSizeInfo = new GraphChartInfo();
        private string _componentType = "";
        private DataTemplate _resources;

        public void SetGraph2InitTrackBall()
        {
            SetGraph2.SetGraph2InitTrackBall();
        }

        public void BuildSizeAndType(GraphChartInfo chartSizeInfo, int count, StackPanel sp, string componentType)
        {
            // Stored for the later builds, the big chart and the trackball readout, which all
            // branch on "Fps" and "RAM".
            _componentType = componentType;
            // 1 chart gives a 900x300 chart in a 920x360 grid. 2 charts give 440x250 in 460x310. 3
            // or more give 280x200 in 300x260.
            chartSizeInfo.ChartWidth = count <= 1 ? 900 : count == 2 ? 440 : 280;
            chartSizeInfo.ChartHeight = count <= 1 ? 300 : count == 2 ? 250 : 200;
            chartSizeInfo.GridWidth = chartSizeInfo.ChartWidth + 20;
            chartSizeInfo.GridHeight = chartSizeInfo.ChartHeight + 60;
        }

        public void SetLegendName(Label[] legend, string name)
        {
            SetGraph2.SetLegendName(legend, name == "Fps" ? "FPS" : name);
        }

        /// <summary>
        /// Builds _count line charts into sp. chart, _lineTemp, _lineLoad, collectionHeat and
        /// collectionLoad must hold at least _count elements. The legend arrays are replaced by new
        /// ones of that size.
        /// </summary>
        public void BuildChart<T>(GraphChartInfo chartSizeInfo, StackPanel sp, RadCartesianChart[] chart, int _pointcount, int _count,
            ref T[] _lineTemp, ref T[] _lineLoad, DataTemplate _resources, ref Label[] nameLegend, ref Label[] dataLegendHeat, ref Label[] dataLegendLoad,
            ref LineCollection[] collectionHeat, ref LineCollection[] collectionLoad)
        {
            this._resources = _resources;
            // Replacing these drops the caller's previous legend arrays.
            nameLegend = new Label[_count];
            dataLegendHeat = new Label[_count];
            dataLegendLoad = new Label[_count];
            // The casts run before the try, so a T whose arrays are not LineSeries[] throws to the
            // caller instead of being posted to the message queue.
            LineSeries[] lineTemp = (LineSeries[])(object)_lineTemp;
            LineSeries[] lineLoad = (LineSeries[])(object)_lineLoad;
            try
            {
                for (int i = 0; i < _count; i++)
                {
                    Grid panel = NewPanel(sp, chartSizeInfo);
                    SetGraph2.BuildNameLegend(ref nameLegend[i]);
                    // FPS passes NaN as the maximum instead of the fixed 102 used by the other
                    // components. The big FPS chart uses 200.
                    RadCartesianChart small = chart[i] = NewChart(panel, chartSizeInfo, i, _componentType == "Fps" ? double.NaN : 102);
                    panel.Children.Add(nameLegend[i]);

                    Grid gridForHeatLoadLabel = new Grid();
                    SetGraph2.BuildHeatLoadLegend(ref gridForHeatLoadLabel, ref dataLegendHeat[i], true, small.MinWidth, _count);
                    SetGraph2.BuildHeatLoadLegend(ref gridForHeatLoadLabel, ref dataLegendLoad[i], false, small.MinWidth, _count);
                    panel.Children.Add(gridForHeatLoadLabel);

                    lineTemp[i] = new LineSeries { Stroke = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"], StrokeThickness = 1, TrackBallInfoTemplate = _resources };
                    lineLoad[i] = new LineSeries { Stroke = new SolidColorBrush(Color.FromRgb(153, 153, 153)), StrokeThickness = 1, TrackBallInfoTemplate = _resources };
                    if (_componentType == "Fps")
                    {
                        // the FPS lines are written point by point (SetGraphFPS)
                        lineTemp[i].Visibility = Visibility.Hidden;
                        // The FPS load line is not bound. It starts with _pointcount points of -1
                        // that are overwritten point by point.
                        for (int point = 0; point < _pointcount; point++)
                            lineLoad[i].DataPoints.Add(new CategoricalDataPoint { Value = -1 });
                    }
                    else
                    {
                        if (_componentType == "RAM")
                            lineTemp[i].Visibility = Visibility.Hidden;
                        // RAM still binds its hidden temperature line, so collectionHeat[i] is
                        // still created.
                        Bind(lineTemp[i], ref collectionHeat[i], _pointcount);
                        Bind(lineLoad[i], ref collectionLoad[i], _pointcount);
                    }
                    small.Series.Add(lineTemp[i]);
                    small.Series.Add(lineLoad[i]);
                    OpenBigChartOnClick(small, i, _count, nameLegend[i]);
                }
            }
            catch (Exception exp)
            {
                // An exception stops the loop. The panels already added to sp stay, and only the
                // stack trace is posted.
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Bar counterpart of BuildChart. Here only RAM hides the temperature series, and FPS gets
        /// the fixed 102 maximum.
        /// </summary>
        public void BuildChartForBar(GraphChartInfo chartSizeInfo, StackPanel sp, RadCartesianChart[] chart, int _pointcount, int _count,
            ref BarSeries[] _barTemp, ref BarSeries[] _barLoad, DataTemplate _resources, ref Label[] nameLegend, ref Label[] dataLegendHeat, ref Label[] dataLegendLoad)
        {
            nameLegend = new Label[_count];
            dataLegendHeat = new Label[_count];
            dataLegendLoad = new Label[_count];
            try
            {
                for (int i = 0; i < _count; i++)
                {
                    Grid panel = NewPanel(sp, chartSizeInfo);
                    SetGraph2.BuildNameLegend(ref nameLegend[i]);
                    RadCartesianChart small = chart[i] = NewChart(panel, chartSizeInfo, i, 102);
                    panel.Children.Add(nameLegend[i]);

                    Grid gridForHeatLoadLabel = new Grid();
                    SetGraph2.BuildHeatLoadLegend(ref gridForHeatLoadLabel, ref dataLegendHeat[i], true, small.MinWidth, _count);
                    SetGraph2.BuildHeatLoadLegend(ref gridForHeatLoadLabel, ref dataLegendLoad[i], false, small.MinWidth, _count);
                    panel.Children.Add(gridForHeatLoadLabel);

                    _barTemp[i] = SetGraphForBarSeries.NewBars(_pointcount, (SolidColorBrush)Application.Current.Resources["AccentColorBrush"], _resources);
                    _barLoad[i] = SetGraphForBarSeries.NewBars(_pointcount, new SolidColorBrush(Color.FromRgb(153, 153, 153)), _resources);
                    if (_componentType == "RAM")
                        _barTemp[i].Visibility = Visibility.Hidden;
                    small.Series.Add(_barTemp[i]);
                    small.Series.Add(_barLoad[i]);
                    OpenBigChartOnClick(small, i, _count, nameLegend[i]);
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// NET charts have a single load line with past and now time labels in place of the
        /// heat/load legend. They never open a big chart on click.
        /// </summary>
        public void BuildNetChart(NewSetAndCleanChart setAndCleanCharts, GraphChartInfo chartSizeInfo, StackPanel sp, RadCartesianChart[] chart, int _pointcount,
            int _count, string type, ref LineSeries[] _lineLoad, DataTemplate _resources, ref Label[] nameLegend, ref Label[] legendPastTime, ref Label[] legendNowTime,
            ref LineCollection[] netCollection)
        {
            nameLegend = new Label[_count];
            legendPastTime = new Label[_count];
            legendNowTime = new Label[_count];
            try
            {
                for (int i = 0; i < _count; i++)
                {
                    Grid panel = NewPanel(sp, chartSizeInfo);
                    SetGraph2.BuildNameLegend(ref nameLegend[i]);
                    chart[i] = NewChart(panel, chartSizeInfo, i, double.NaN);
                    panel.Children.Add(nameLegend[i]);
                    SetGraphForBarSeries.AddTimeLabels(panel, out legendNowTime[i], out legendPastTime[i]);

                    _lineLoad[i] = new LineSeries { Stroke = new SolidColorBrush(Color.FromRgb(153, 153, 153)), StrokeThickness = 1, TrackBallInfoTemplate = _resources };
                    // Creates netCollection[i] when it is null, as in Bind.
                    Bind(_lineLoad[i], ref netCollection[i], _pointcount);
                    chart[i].Series.Add(_lineLoad[i]);
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        public void BuildNetChartForBar(NewSetAndCleanChart setAndCleanCharts, GraphChartInfo chartSizeInfo, StackPanel sp, RadCartesianChart[] chart, int _pointcount,
            int _count, string type, ref BarSeries[] _barLoad, DataTemplate _resources, ref Label[] nameLegend, ref Label[] legendPastTime, ref Label[] legendNowTime)
        {
            nameLegend = new Label[_count];
            legendPastTime = new Label[_count];
            legendNowTime = new Label[_count];
            try
            {
                for (int i = 0; i < _count; i++)
                {
                    Grid panel = NewPanel(sp, chartSizeInfo);
                    SetGraph2.BuildNameLegend(ref nameLegend[i]);
                    chart[i] = NewChart(panel, chartSizeInfo, i, double.NaN);
                    panel.Children.Add(nameLegend[i]);
                    SetGraphForBarSeries.AddTimeLabels(panel, out legendNowTime[i], out legendPastTime[i]);

                    _barLoad[i] = SetGraphForBarSeries.NewBars(_pointcount, new SolidColorBrush(Color.FromRgb(153, 153, 153)), _resources);
                    chart[i].Series.Add(_barLoad[i]);
                }
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Each panel is appended to sp in build order, with a 10 gap on the right.
        /// </summary>
        private static Grid NewPanel(StackPanel sp, GraphChartInfo chartSizeInfo)
        {
            Grid panel = new Grid { Width = chartSizeInfo.GridWidth, Height = chartSizeInfo.GridHeight, Margin = new Thickness { Right = 10 } };
            sp.Children.Add(panel);
            return panel;
        }

        /// <summary>
        /// The chart size travels to SetGraphForBarSeries.NewChart through a fresh AllCount.
        /// </summary>
        private static RadCartesianChart NewChart(Grid panel, GraphChartInfo chartSizeInfo, int index, double maximum)
        {
            AllCount size = new AllCount();
            size.GraphCount.ChartWidth = chartSizeInfo.ChartWidth;
            size.GraphCount.ChartHeight = chartSizeInfo.ChartHeight;
            RadCartesianChart chart = SetGraphForBarSeries.NewChart(size, index, maximum);
            SetGraphForBarSeries.AddChart(panel, chart);
            return chart;
        }

        /// <summary>The line shows the collection the advanced panel fills (created, -1 per point, when missing).</summary>
        private static void Bind(LineSeries line, ref LineCollection collection, int _pointcount)
        {
            if (collection == null)
                collection = new LineCollection();
            if (collection.ValueList == null)
                collection.ValueList = new UIObservableCollection<double>();
            // Pre-fills with -1 only when the list is empty, so readings already collected by the
            // advanced panel are kept.
            if (collection.ValueList.Count == 0)
                for (int point = 0; point < _pointcount; point++)
                    collection.ValueList.Add(-1);
            // Binds to the collection object with the path ValueList, not to the list itself.
            line.SetBinding(CartesianSeries.ItemsSourceProperty, new Binding { Source = collection, Path = new PropertyPath("ValueList") });
        }

        private void OpenBigChartOnClick(RadCartesianChart small, int index, int count, Label nameLegend)
        {
            small.MouseLeftButtonDown += (sender, args) => OpenBigChart(index, count, nameLegend);
            // With several charts a click picks one. A lone chart opens its big chart as soon as
            // it loads, and again on every later Loaded event.
            if (count > 1)
                small.Cursor = Cursors.Hand;
            else
                small.Loaded += (sender, args) => OpenBigChart(index, count, nameLegend);
        }

        /// <summary>Opens the single big chart (line and bar) of one part; FullScreenChartComponent.PrintBigChart fills it every second.</summary>
        private void OpenBigChart(int index, int count, Label nameLegend)
        {
            try
            {
                NewSetAndCleanChart s = SetAndCleanCharts;
                // BigChartIndex and RowIndex both take the chart index.
                s.TraceGraphPointHelper.BigChartOpen = true;
                s.TraceGraphPointHelper.BigChartIndex = index;
                s.TraceGraphPointHelper.RowIndex = index;
                if (_componentType != "Fps")
                    s.DetailDataGrid.Visibility = Visibility.Visible;
                s.DetailName.Content = nameLegend.Content?.ToString();
                // The way back to the chart list is offered only when there is more than one
                // chart.
                s.BackToMultiChartLabel.Visibility = count > 1 ? Visibility.Visible : Visibility.Hidden;

                s.ChartBigOne = NewBigChart(s.GridForSingleBigChart, s.BigChartNowTime, s.BigChartPastTime);
                // If LineSecH/LineSecL or its element at index is null, the stroke is null.
                s.BigChartLineTemp = new LineSeries { StrokeThickness = 1, TrackBallInfoTemplate = _resources, Stroke = s.LineSecH?[index]?.Stroke };
                s.BigChartLineLoad = new LineSeries { StrokeThickness = 1, TrackBallInfoTemplate = _resources, Stroke = s.LineSecL?[index]?.Stroke };
                // The big temperature line is hidden for RAM and FPS. The big temperature bars are
                // hidden only for RAM.
                if (_componentType == "RAM" || _componentType == "Fps")
                    s.BigChartLineTemp.Visibility = Visibility.Hidden;
                s.ChartBigOne.Series.Add(s.BigChartLineTemp);
                s.ChartBigOne.Series.Add(s.BigChartLineLoad);

                s.ChartBigOneForBar = NewBigChart(s.GridForSingleBigChartBarSeries, s.BigChartNowTimeForBar, s.BigChartPastTimeForBar);
                s.BigChartBarTemp = new BarSeries { TrackBallInfoTemplate = _resources };
                s.BigChartBarLoad = new BarSeries { TrackBallInfoTemplate = _resources };
                if (_componentType == "RAM")
                    s.BigChartBarTemp.Visibility = Visibility.Hidden;
                s.ChartBigOneForBar.Series.Add(s.BigChartBarTemp);
                s.ChartBigOneForBar.Series.Add(s.BigChartBarLoad);

                // PeriodIndex 0 and 1 show the big line chart. Any higher period shows the big bar
                // chart instead, and both are rebuilt on every open.
                bool bars = s.TraceGraphPointHelper.PeriodIndex > 1;
                s.GridForSingleBigChart.Visibility = bars ? Visibility.Hidden : Visibility.Visible;
                s.GridForSingleBigChartBarSeries.Visibility = bars ? Visibility.Visible : Visibility.Hidden;
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Builds the big chart into gridForBigChart with a trackball readout. Its vertical axis
        /// runs from -0.5 to 102, or to 200 for FPS.
        /// </summary>
        private RadCartesianChart NewBigChart(Grid gridForBigChart, Label nowTime, Label pastTime)
        {
            // Clearing first is required because nowTime and pastTime are re-added below, and a
            // WPF element already in the grid cannot be added a second time.
            gridForBigChart.Children.Clear();
            ChartTrackBallBehavior trackBallBehavior = new ChartTrackBallBehavior { ShowTrackInfo = true, ShowIntersectionPoints = true };
            trackBallBehavior.TrackInfoUpdated += BigChart_TrackInfoUpdated;
            RadCartesianChart chart = new RadCartesianChart
            {
                VerticalAxis = new LinearAxis { Minimum = -0.5, Maximum = _componentType == "Fps" ? 200 : 102, TickThickness = 0, ShowLabels = true, LabelInterval = 10, FontSize = 13, LineThickness = 1.1, LineStroke = Brushes.Gray, Foreground = Brushes.Gray },
                HorizontalAxis = new CategoricalAxis { TickThickness = 0, ShowLabels = false, LineThickness = 1.1, LineStroke = Brushes.Gray },
                Margin = new Thickness(0, 0, 0, 30),
                TrackBallLineStyle = SetGraphForBarSeries.TrackBallLineStyle2,
                TrackBallInfoStyle = SetGraphForBarSeries.TrackBallInfoStyle,
            };
            chart.Behaviors.Add(trackBallBehavior);
            // Records whether the mouse is over either big chart.
            chart.MouseEnter += (sender, args) => SetAndCleanCharts.TraceGraphPointHelper.IfMouseInAnyBigChart = true;
            chart.MouseLeave += (sender, args) => SetAndCleanCharts.TraceGraphPointHelper.IfMouseInAnyBigChart = false;
            gridForBigChart.Children.Add(chart);
            SetGraph2.BuildSingleBigChartTimeLabels(nowTime, "right");
            SetGraph2.BuildSingleBigChartTimeLabels(pastTime, "left");
            gridForBigChart.Children.Add(nowTime);
            gridForBigChart.Children.Add(pastTime);
            return chart;
        }

        /// <summary>The trackball readout: the readings of the point under the mouse in the detail labels.</summary>
        private void BigChart_TrackInfoUpdated(object sender, TrackBallInfoEventArgs e)
        {
            try
            {
                TraceGraphPointHelper1 helper = SetAndCleanCharts.TraceGraphPointHelper;
                // NodeIndex ends as the index of the last point info in the context. A point with
                // a null Label throws here, and the readout is then left unchanged.
                foreach (DataPointInfo info in e.Context.DataPointInfos)
                {
                    info.DisplayHeader = info.DataPoint.Label.ToString();
                    helper.NodeIndex = info.DataPoint.Index;
                }

                if (_componentType == "Fps")
                {
                    SetGraphFPS.ChartIndex = helper.NodeIndex;
                    // PeriodIndex 0 reads from the per-second list. Every other period reads from
                    // the per-minute list.
                    if (helper.PeriodIndex == 0)
                    {
                        SetGraphFPS.TransferMinChartIndexToListIndex();
                        // A -1 reading means no value and is shown as N/A.
                        SetAndCleanCharts.FpsDetailLoad.Content = TraceGraphPointV2.GetFPSFromSecList(SetGraphFPS.ListNodeIndexSec).Replace("-1", "N/A");
                        SetAndCleanCharts.FpsDetailLabelDate.Content = TraceGraphPointV2.GetFPSDateFromSecList(SetGraphFPS.ListNodeIndexSec);
                        SetAndCleanCharts.FpsDetailLabelTime.Content = TraceGraphPointV2.GetFPSTimeFromSecList(SetGraphFPS.ListNodeIndexSec);
                    }
                    else
                    {
                        // The minute list counts from the other end of the chart. Chart index 0
                        // gives list index 179, and 179 gives 0.
                        SetGraphFPS.ListNodeIndexMin = 179 - SetGraphFPS.ChartIndex;
                        SetAndCleanCharts.FpsDetailLoad.Content = TraceGraphPointV2.GetFPSFromMinList(SetGraphFPS.ListNodeIndexMin).Replace("-1", "N/A");
                        SetAndCleanCharts.FpsDetailLabelDate.Content = TraceGraphPointV2.GetFPSDateFromMinList(SetGraphFPS.ListNodeIndexMin);
                        SetAndCleanCharts.FpsDetailLabelTime.Content = TraceGraphPointV2.GetFPSTimeFromMinList(SetGraphFPS.ListNodeIndexMin);
                    }
                    // FPS has no temperature or load reading, so it stops after its own labels.
                    return;
                }

                double temperature = helper.GetTemperature(_componentType, helper.NodeIndex);
                if (_componentType == "RAM")
                    SetAndCleanCharts.DetailTemperature.Content = temperature == -1 ? "N/A" : temperature + "GB";
                else
                    SetAndCleanCharts.DetailTemperature.Content = CommonMethod.DegreeString(temperature);
                SetAndCleanCharts.DetailLoad.Content = helper.GetLoad(_componentType, helper.NodeIndex).ToString().Replace("-1", "N/A") + "%";
                // Date and time come from the dashboard's per-minute and per-round timestamps,
                // chosen by PeriodIndex.
                SetAndCleanCharts.DetailLabelDate.Content = TraceGraphPointV2.GetNodeDate(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, helper.PeriodIndex, helper.NodeIndex);
                SetAndCleanCharts.DetailLabelTime.Content = TraceGraphPointV2.GetNodeTime(AdvancedPanelDashboard.DataTimePerMin, AdvancedPanelDashboard.DataTimePerRound, helper.PeriodIndex, helper.NodeIndex);
            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.Error);
            }
        }
    }
}
