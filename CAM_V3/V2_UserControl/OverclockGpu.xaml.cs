/*
 * Runs a WPF GPU tuning panel: it shows live clocks, temperature and voltage or fan speed for one
 * GPU or a pair of GPUs, lets the user edit power limit, core and memory clock offsets and a
 * per-GPU fan mode, and sends the result through the SignalR ServerConnection. NotifyUpdate stores
 * settings in OverclockPage.GpuOverclokSettings and a deep copy in _tempSetting. Edits change only
 * the copy and the controls, and OcIsChanged compares the two to enable saving. InitialUI finishes
 * setup only once _tempSetting exists, and then clears IsFirstRun. Fan curves are eleven-point
 * Telerik line series, one point per ten degrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.AspNet.SignalR.Client;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Charting;
using System.Management;
using CAMV2.V2_Class;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Interaction logic for OverclockGpu.xaml
    /// </summary>
    public partial class OverclockGpu : UserControl
    {
        /// <summary>
        /// Assigned on the first InitialUI call. Save, SetToDefaultButton_MouseLeftButtonDown,
        /// OnOffButton_MouseLeftButtonDown and NEXT_MouseLeftButtonDown push settings through its
        /// Invoke, so those handlers depend on InitialUI having run.
        /// </summary>
        public ServerConnection _connection;
        /// <summary>
        /// Stays true until InitialUI gets through with GPU data and a non-null _tempSetting. While
        /// it is true, OcIsChanged returns false, OcDisableButton returns at once and
        /// ManualSlider_ValueChanged ignores changes. InitialUI also accepts another attempt while
        /// it is true. As a result, selections made by NotifyUpdate before setup do not light the
        /// save button.
        /// </summary>
        public bool IsFirstRun = true;
        /// <summary>
        /// Working copy of the settings being edited, filled by UpdateSetting from the committed
        /// OverclockPage.GpuOverclokSettings. UpdateSetting replaces the object rather than
        /// changing it, so do not hold on to an older reference. It is null until NotifyUpdate
        /// runs; InitialUI, GetModeName and NEXT_MouseLeftButtonDown check for that.
        /// </summary>
        private GpuOverclockStructure _tempSetting = null;
        /// <summary>
        /// Last hardware snapshot given to UpdateView. The view and fan-profile page buttons redraw
        /// from it and read its GPU count, and ModeComboBox_SelectionChanged and ChangeLanguage
        /// pass it to UpdateViewFanProfile.
        /// </summary>
        private CAMV2.Data.HardwareStructure.MyComputer _previousData = null;
        /// <summary>
        /// Index of the left GPU in the two-panel view; the right panel shows _viewIndex + 1.
        /// ViewNextbPage_MouseLeftButtonDown keeps _viewIndex + 2 within the GPU count, so both
        /// panels stay in range.
        /// </summary>
        private int _viewIndex = 0;
        /// <summary>
        /// Selects which GPU's entry in FanModeIndex and ManualRPMValue the fan controls read and
        /// write. The fan-profile page buttons move it between 0 and the GPU count minus one.
        /// </summary>
        private int _fanProfileIndex = 0;

        /// <summary>
        /// PreViewChart draws the current mode's curve in the preview view. DefaultChart,
        /// ManualChart and CustomChart back the three edit grids that ModeComboBox_SelectionChanged
        /// switches between. Each line series gets eleven placeholder points from BuildChart or
        /// BuildChartLine, and the Print methods then index those points from 0 to 10.
        /// </summary>
        public RadCartesianChart PreViewChart = new RadCartesianChart();
        public RadCartesianChart DefaultChart = new RadCartesianChart();
        public RadCartesianChart ManualChart = new RadCartesianChart();
        public RadCartesianChart CustomChart = new RadCartesianChart();
        public LineSeries PreViewlLine = new LineSeries();
        public LineSeries DefaultLine = new LineSeries();
        public LineSeries ManualLine = new LineSeries();
        public LineSeries CustomLine = new LineSeries();
        /// <summary>
        /// Items source of CustomLine, built in IniCustomChart; its CustomLinePlotInfo objects are
        /// what Ellipse_MouseDown picks up as CustomDraggedItem.
        /// </summary>
        public List<CustomLinePlotInfo> CustomLineData;
        /// <summary>
        /// Items source of CustomLineFake, the drawn curve whose values CustomChartChanged copies
        /// into the custom profile.
        /// </summary>
        public List<CustomLinePlotInfo> CustomLineDataFake;
        /// <summary>
        /// Non-null only while a point on the custom chart is being dragged. Ellipse_MouseDown sets
        /// both dragged items, CustomChart_MouseMove writes the new Percentage into both, and
        /// CustomChartChanged clears them when the drag ends.
        /// </summary>
        public CustomLinePlotInfo CustomDraggedItem;
        public CustomLinePlotInfo CustomDraggedItemFake;
        /// <summary>
        /// The trackball line and info styles get their setters in LoadBallStyle and are then
        /// assigned to each chart that BuildChart creates.
        /// </summary>
        private Style _trackBallLineStyle = new Style() { TargetType = typeof(Polyline) };
        private Style _trackBallInfoStyle = new Style() { TargetType = typeof(TrackBallInfoControl) };
        private ControlTemplate _trackBallInfoValue = new ControlTemplate() { TargetType = typeof(TrackBallInfoControl) };
        /// <summary>
        /// The three templates are read from this control's resources in LoadBallStyle;
        /// _trackBallStyle2 becomes the point template of the line series.
        /// </summary>
        private DataTemplate _resources;
        private DataTemplate _trackBallStyle;
        private DataTemplate _trackBallStyle2;
        /// <summary>
        /// -1 means no default clock is known yet. ClockVariety skips the percentage label while
        /// the value is -1, and InitialUI loads the real values from the first GPU.
        /// </summary>
        private double _defaultCoreClock = -1;
        private double _defaultMemoryClock = -1;

        /// <summary>
        /// Last IsMobileGPU string seen by InitialUI. A call carrying the same string returns at
        /// once, and the field is updated only when setup goes through.
        /// </summary>
        public string PreviousMobileGPU = String.Empty;
        /// <summary>
        /// Set by InitialUI once it has GPU data with a non-null, new IsMobileGPU value, even if
        /// setup then stops because _tempSetting is still null.
        /// </summary>
        public bool IsGpuComputerDataReady = false;
        /// <summary>
        /// Visible line of the custom chart; CustomLine sits on it with a transparent stroke and
        /// shows only point markers.
        /// </summary>
        public LineSeries CustomLineFake = new LineSeries();
        /// <summary>
        /// Index and category of the last draggable custom point. PrintCustomLine pushes points
        /// after index 8 below the axis, and PrintCustomLineFake sets them to 100.
        /// CustomChartChanged's forward pass stops at this index. Ellipse_MouseDown refuses
        /// categories above 80 and below 20, which at ten degrees per index means indices 2 to 8.
        /// </summary>
        public int CustomUpperLimitIndex = 8;
        public int CustomUpperLimitValue = 80;
        /// <summary>
        /// Mirrors the last argument given to OcDisableButton after IsFirstRun cleared; Save does
        /// nothing while it is false.
        /// </summary>
        private bool _isSaveEnable = false;
        /// <summary>
        /// WPF can raise Loaded more than once as the control enters the visual tree again, so this
        /// flag keeps the charts and handlers from being built twice.
        /// </summary>
        private bool _isFirstLoaded = true;

        public OverclockGpu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the charts on first load. LoadBallStyle must run first because BuildChart and
        /// BuildChartLine copy its styles and templates. The series also need their eleven points
        /// before the PrintLine and IniCustomChart calls below set values.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_isFirstLoaded)
                {
                    _isFirstLoaded = false;
                    LoadBallStyle();
                    // Removing each handler before adding it keeps a single subscription on the
                    // page buttons of both switches.
                    MultipleViewSwitch.PrePage.MouseLeftButtonDown -= ViewPrePage_MouseLeftButtonDown;
                    MultipleViewSwitch.NextbPage.MouseLeftButtonDown -= ViewNextbPage_MouseLeftButtonDown;
                    MultipleViewSwitch.PrePage.MouseLeftButtonDown += ViewPrePage_MouseLeftButtonDown;
                    MultipleViewSwitch.NextbPage.MouseLeftButtonDown += ViewNextbPage_MouseLeftButtonDown;

                    FanProfileSwitch.PrePage.MouseLeftButtonDown -= FanProfilePrePage_MouseLeftButtonDown;
                    FanProfileSwitch.NextbPage.MouseLeftButtonDown -= FanProfileNextbPage_MouseLeftButtonDown;
                    FanProfileSwitch.PrePage.MouseLeftButtonDown += FanProfilePrePage_MouseLeftButtonDown;
                    FanProfileSwitch.NextbPage.MouseLeftButtonDown += FanProfileNextbPage_MouseLeftButtonDown;

                    // BuildChart hosts each chart in a border inside the given grid. The custom
                    // chart uses BuildCustomChart for its drag handlers and then gets two series,
                    // with CustomLineFake added before CustomLine.
                    BuildChart(ViewChart, ref PreViewChart, ref PreViewlLine);
                    BuildChart(DefaultChartGrid, ref DefaultChart, ref DefaultLine);
                    BuildChart(ManualChartGrid, ref ManualChart, ref ManualLine);
                    BuildCustomChart(CustomChartGrid, ref CustomChart);
                    BuildChartLine(ref CustomChart, ref CustomLineFake);
                    BuildChartLine(ref CustomChart, ref CustomLine);

                    // Preview and standard charts start on ConstStrings.DefaultOCSpeedLevels, and
                    // the fixed chart on a flat 40 at every point, until a mode is selected.
                    PrintLine(ref PreViewlLine, ConstStrings.DefaultOCSpeedLevels);
                    PrintLine(ref DefaultLine, ConstStrings.DefaultOCSpeedLevels);
                    PrintLine(ref ManualLine, new byte[] { 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40 });

                    IniCustomChart();

                }
            }
            catch (Exception ex)
            {
                // As in most methods here, an exception is caught and only its stack trace is
                // posted to GlobalMessageQueue. A failing step therefore leaves the work done
                // before it in place, and nothing reaches the caller.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }
        /// <summary>
        /// Binds both custom series to CustomLinePlotInfo lists, with Temp as the category and
        /// Percentage as the value. Each data point then carries the DataItem that
        /// Ellipse_MouseDown picks up and the drag handlers edit.
        /// </summary>
        private void IniCustomChart()
        {
            CustomLineDataFake = CustomLinePlotInfo.SetLine(ConstStrings.DefaultOCSpeedLevels);
            CustomLineFake.CategoryBinding = new PropertyNameDataPointBinding() { PropertyName = "Temp" };
            CustomLineFake.ValueBinding = new PropertyNameDataPointBinding() { PropertyName = "Percentage" };
            CustomLineFake.ItemsSource = CustomLineDataFake;

            // -10 at indices 0, 1, 9 and 10 lies below the vertical minimum of -0.5. That leaves
            // points 2 to 8 as the visible, draggable ones, the same split PrintCustomLine applies
            // later.
            CustomLineData = CustomLinePlotInfo.SetLine(new int[] { -10, -10, 40, 40, 40, 40, 50, 60, 80, -10, -10});
            CustomLine.CategoryBinding = new PropertyNameDataPointBinding() { PropertyName = "Temp" };
            CustomLine.ValueBinding = new PropertyNameDataPointBinding() { PropertyName = "Percentage" };
            // Points use the EllipsePointTemplate resource and the stroke is transparent, so this
            // series shows only markers on top of the drawn CustomLineFake curve.
            CustomLine.PointTemplate = this.Resources["EllipsePointTemplate"] as DataTemplate;
            CustomLine.ItemsSource = CustomLineData;
            CustomLine.Stroke = Brushes.Transparent;

        }
        /// <summary>
        /// Adds the line to the chart with the orange stroke and eleven placeholder points valued
        /// -1. PointTemplate belongs to the whole series, so the assignment inside the loop gives
        /// every point _trackBallStyle2.
        /// </summary>
        private void BuildChartLine(ref RadCartesianChart chart, ref LineSeries line)
        {
            try
            {
                line.Stroke = new SolidColorBrush(Color.FromRgb(254, 159, 34));
                line.StrokeThickness = 1;
                line.StrokeThickness = 1;
                chart.Series.Add(line);

                for (int index = 0; index < 11; index++)
                {
                    line.DataPoints.Add(new CategoricalDataPoint() { Value = -1 });
                    if (index > 5 && index < 12) line.PointTemplate = _trackBallStyle2;

                }

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Sets up the editable custom chart: the same hidden axes as BuildChart but no trackball
        /// behaviour. It is sized from the grid's Width and Height and wired to the mouse events
        /// that drive dragging.
        /// </summary>
        public void BuildCustomChart(Grid grid, ref RadCartesianChart chart)
        {
            try
            {
                chart.FocusVisualStyle = null;
                chart.VerticalAxis = new LinearAxis() { Minimum = -0.5, Maximum = 102, Visibility = Visibility.Collapsed, TickThickness = 0, ShowLabels = false, LineThickness = 1.1, LineStroke = Brushes.Black };
                chart.HorizontalAxis = new CategoricalAxis() { TickThickness = 0, Visibility = Visibility.Collapsed, ShowLabels = false, LineThickness = 1.1, LineStroke = Brushes.Black };


                chart.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                chart.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;

                chart.MinWidth = grid.Width;
                chart.MinHeight = grid.Height;

                // Unsubscribing first keeps one handler per event if this is called again for the
                // same chart.
                chart.MouseMove -= CustomChart_MouseMove;
                chart.MouseUp -= CustomChart_MouseUp;
                chart.MouseLeave -= CustomChart_MouseLeave;
                chart.MouseMove += CustomChart_MouseMove;
                chart.MouseUp += CustomChart_MouseUp;
                chart.MouseLeave += CustomChart_MouseLeave;

                // With both chart axes collapsed, DrawAxis gives the wrapping border a grey left
                // and bottom edge that serve as the visible axes. DrawAxis reads MinWidth and
                // MinHeight, so those are set above first.
                Border axisBorder = new Border();
                DrawAxis(chart, axisBorder);
                axisBorder.Child = chart;
                grid.Children.Add(axisBorder);

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Commits a finished drag. A forward pass over points 2 to CustomUpperLimitIndex raises
        /// any point lower than its left neighbour in both series, so the curve does not fall as
        /// temperature rises. Example with points 2..8 at 40,40,70,50,50,60,80: i=4 lifts point 5
        /// to 70, then points 6 and 7 follow to 70, and 80 stays, giving 40,40,70,70,70,70,80.
        /// </summary>
        private void CustomChartChanged()
        {
            try
            {
                if (CustomDraggedItem != null)
                {
                    for (int i = 2; i < CustomUpperLimitIndex; i++)
                    {
                        double? currentPoint = CustomLine.DataPoints[i].Value;
                        double? nextPoint = CustomLine.DataPoints[i + 1].Value;
                        if (currentPoint > nextPoint && currentPoint.HasValue && nextPoint.HasValue)
                        {
                            CustomLine.DataPoints[i + 1].Value = CustomLine.DataPoints[i].Value;
                            CustomLineFake.DataPoints[i + 1].Value = CustomLineFake.DataPoints[i].Value;
                        }
                    }

                    // Copies point 2 of the drawn curve back into points 1 and 0, so the curve is
                    // flat up to the first editable temperature.
                    for (int i = 2; i > 0; i--)
                    {
                        CustomLineFake.DataPoints[i - 1].Value = CustomLineFake.DataPoints[i].Value;
                        CustomLineFake.DataPoints[i - 1].Value = CustomLineFake.DataPoints[i].Value;
                    }

                    // Combo items 0 and 1 are the standard and fixed modes, so custom profile k
                    // sits at combo index k+2. All eleven drawn values replace that profile's
                    // curve, including the 100 that PrintCustomLineFake put at indices 9 and 10.
                    // The name in the text box is stored with them.
                    _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].SpeedTempCurve = new byte[11];
                    _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].Name = CustomNameTextBox.Text.ToString();
                    for (int i = 0; i < 11; i++)
                    {
                        _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].SpeedTempCurve[i] = (byte)CustomLineFake.DataPoints[i].Value;
                    }
                    TemperatureValue2.Visibility = Visibility.Hidden;
                    FanSpeedValue2.Visibility = Visibility.Hidden;
                    // Clearing both dragged items ends the drag. Later mouse moves and the next
                    // MouseUp or MouseLeave then do nothing until Ellipse_MouseDown starts another
                    // drag.
                    CustomDraggedItem = null;
                    CustomDraggedItemFake = null;
                    OcDisableButton(OcIsChanged());

                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }
        /// <summary>
        /// Leaving the chart commits the drag just as releasing the button does.
        /// </summary>
        private void CustomChart_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                CustomChartChanged();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        private void CustomChart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CustomChartChanged();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }
        /// <summary>
        /// Tracks a drag. It converts the pointer to chart data, where SecondValue is the vertical
        /// value, and returns unless that value is at least 3 above a multiple of 5. It then takes
        /// the next multiple of 5: 48.4 gives ceiling 49, and 49/5 = 9.8 rounds to 10, so 50.
        /// Negative values return early because their remainder is negative.
        /// </summary>
        private void CustomChart_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (CustomDraggedItem != null)
                {
                    RadCartesianChart chart = (RadCartesianChart)sender;
                    DataTuple dataPosition = chart.ConvertPointToData(e.GetPosition(chart));
                    double temperature = (double)dataPosition.SecondValue;
                    if ((double)dataPosition.SecondValue % 5 < 3)
                    {
                        return;
                    }
                    temperature = Math.Round(Math.Ceiling(temperature) / 5) * 5;

                    // Values above 100 clamp to 100 and values under 40 drop to 0, so a point can
                    // be 0 or 40 to 100. For example, 33.2 becomes 35 and then 0, while 38.0
                    // becomes 40 and stays.
                    if (temperature > 100)
                    {
                        temperature = 100;
                        CustomDraggedItem.Percentage = 100;
                        CustomDraggedItemFake.Percentage = 100;
                    }
                    else if (temperature < 40)
                    {
                        temperature = 0;
                        CustomDraggedItem.Percentage = 0;
                        CustomDraggedItemFake.Percentage = 0;

                    }
                    else
                    {
                        CustomDraggedItem.Percentage = temperature;
                        CustomDraggedItemFake.Percentage = temperature;
                    }

                    // Places the hover labels: 30 pixels per ten-degree category horizontally and
                    // 14 pixels per five-percent step vertically. Category 60 and value 50 give
                    // Left 34 + 6*30 = 214 and Top 117 - 10*14 = -23.
                    TemperatureValue2.Visibility = System.Windows.Visibility.Visible;
                    FanSpeedValue2.Visibility = System.Windows.Visibility.Visible;
                    TemperatureValue2.Margin = new Thickness()
                    {
                        Top = 140,
                        Left = 34 + (int)dataPosition.FirstValue / 10 * 30
                    };
                    CommonMethod.DegreeTransfer(100, TemperatureValue2);
                    FanSpeedValue2.Margin = new Thickness()
                    {
                        Left = 6,
                        Top = 117 - (temperature / 5) * 14
                    };
                    FanSpeedValue2.Content = temperature + "%";
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Builds the shared trackball styles: a black 1-pixel line that stays visible, and an info
        /// control whose template is the empty ControlTemplate created with the field.
        /// Chart_TrackInfoUpdated writes the values into separate labels instead. This must run
        /// before the charts are built.
        /// </summary>
        private void LoadBallStyle()
        {
            try
            {
                #region spper chart
                _trackBallLineStyle.Setters.Add(new Setter() { Property = Polyline.StrokeProperty, Value = System.Windows.Media.Brushes.Black });
                _trackBallLineStyle.Setters.Add(new Setter() { Property = Polyline.VisibilityProperty, Value = System.Windows.Visibility.Visible });
                _trackBallLineStyle.Setters.Add(new Setter() { Property = Polyline.StrokeThicknessProperty, Value = 1.0 });

                _trackBallStyle = Resources["trackBallTemplate"] as DataTemplate;
                _trackBallStyle2 = Resources["trackBallTemplate2"] as DataTemplate;
                _trackBallInfoStyle.Setters.Add(new Setter() { Property = TrackBallInfoControl.TemplateProperty, Value = _trackBallInfoValue });

                _resources = Resources["TextBlockResource"] as DataTemplate;
                #endregion
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Rounds to one decimal with Math.Round's default to-even midpoint rule: 12.345 gives 12.3
        /// and 0.25 gives 0.2.
        /// </summary>
        private double Remainder1(double value)
        {
            value = Math.Round(value, 1);
            return value;
        }

        /// <summary>
        /// The slider holds 100 plus the offset. For Value 107.46, the text box gets Round(7.5) =
        /// 8, the set value 107% and the percent label 7.5%. OcIsChanged later compares that
        /// percent label, without its last character, to the stored PowerLimit. The null check
        /// skips calls made before the named text box field is assigned.
        /// </summary>
        private void PowerLimitSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (PowerLimitSliderNumber == null)
                    return;
                PowerLimitSliderNumber.Text = (Math.Round(Remainder1(PowerLimitSlider.Value - 100), 0)).ToString();
                PowerLimitSetValue.Content = Math.Round(PowerLimitSlider.Value, 0) + "%";
                PowerLimitPercent.Content = Remainder1(PowerLimitSlider.Value - 100) + "%";
                OcDisableButton(OcIsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Shows the offset rounded to whole MHz and the resulting clock as default plus offset.
        /// ClockVariety gets -1 for the memory side, so only the core percent label is touched.
        /// Before InitialUI loads the default, the set value reads offset - 1.
        /// </summary>
        private void CoreClockOffsetSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (CoreClockOffsetSliderNumber == null)
                    return;
                CoreClockOffsetSliderNumber.Text = (Math.Round(Remainder1(CoreClockOffsetSlider.Value), 0)).ToString();
                CoreClockSetValue.Content = Math.Round(_defaultCoreClock + CoreClockOffsetSlider.Value, 0) + "MHz";
                ClockVariety((int)Remainder1(CoreClockOffsetSlider.Value), -1);
                OcDisableButton(OcIsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Memory counterpart of the core handler: ClockVariety gets -1 for the core side, so only
        /// the memory percent label changes.
        /// </summary>
        private void MemoryClockOffsetSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (MemoryClockOffsetSliderNumber == null)
                    return;
                MemoryClockOffsetSliderNumber.Text = (Math.Round(Remainder1(MemoryClockOffsetSlider.Value), 0)).ToString();
                MemorySetValue.Content = Math.Round(_defaultMemoryClock + MemoryClockOffsetSlider.Value, 0) + "MHz";
                ClockVariety(-1, (int)Remainder1(MemoryClockOffsetSlider.Value));
                OcDisableButton(OcIsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Decimal.TryParse with the current culture; an empty string gives false.
        /// </summary>
        public bool IsNumeric(string strNumber)
        {
            decimal decimalNumber = new decimal(0);
            return Decimal.TryParse(strNumber, out decimalNumber);
        }

        /// <summary>
        /// Computes the percent change of default + offset over default, rounded to one decimal,
        /// with a plus sign for zero and above. Default 1500 MHz and offset 75 give 1575/1500 =
        /// 1.05, shown as +5%; offset -150 gives -10%. Either side is skipped when its argument or
        /// its default is -1.
        /// </summary>
        private void ClockVariety(int coreValue, int memoryValue)
        {
            try
            {
                Double value;
                string str;

                if (coreValue != -1 && _defaultCoreClock != -1)
                {
                    value = Math.Round((((_defaultCoreClock + coreValue) / _defaultCoreClock) - 1) * 100, 1);
                    str = value >= 0 ? "+" : "";
                    CoreClockOffsetPercent.Content = str + value.ToString() + "%";
                }
                if (memoryValue != -1 && _defaultMemoryClock != -1)
                {
                    value = Math.Round((((_defaultMemoryClock + memoryValue) / _defaultMemoryClock) - 1) * 100, 1);
                    str = value >= 0 ? "+" : "";
                    MemoryClockOffsetPercent.Content = str + value.ToString() + "%";
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Cuts the text to at most one digit after the first '.', parses it, and writes the parsed
        /// number back. 12.345 becomes 12.3, and 5. parses as 5 so the box then reads 5. When
        /// parsing fails, the text stays and 0 is returned.
        /// </summary>
        private double CheckValue(TextBox SliderNumber)
        {
            double returnValue = 0.0;
            try
            {
                string value = SliderNumber.Text;
                int index = value.IndexOf(".");
                if (index != -1)
                {
                    value = value.Substring(0, Math.Min(index + 2, value.Length));
                    returnValue = double.Parse(value);
                }
                else
                {
                    returnValue = double.Parse(value);
                }
                SliderNumber.Text = returnValue.ToString();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
            return returnValue;
        }

        /// <summary>
        /// Strips the percent signs and returns default times percent/100, rounded to one decimal:
        /// 100% and 7.5% give 7.5. Returns 0 if either text fails to convert.
        /// </summary>
        private string CaculateAddValue(string defaultText, string currentPercentageText)
        {
            string returnText = "0";
            try
            {
                double defaultValue = Convert.ToDouble(defaultText.Replace("%", ""));
                Double currentValue1 = Convert.ToDouble(currentPercentageText.Replace("%", "")) / 100;
                returnText = Math.Round(defaultValue * currentValue1, 1).ToString();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
            return returnText;
        }

        /// <summary>
        /// The text box shows the offset from sildeBaseValue while the slider holds text + base.
        /// Numbers that reach the slider's ends clamp both controls: with base 100, maximum 110 and
        /// text 20, the slider becomes 110 and the text 10. Values in range go through CheckValue.
        /// Non-numeric text becomes 0 after Backspace and otherwise goes back to preTextBoxText.
        /// Setting the slider fires its ValueChanged handler, which rewrites the same text box.
        /// </summary>
        private void UpdateSlideUI(Slider currentSlider, TextBox currentTextBox, KeyEventArgs keyAction, double sildeBaseValue, string preTextBoxText)
        {
            try
            {
                if (keyAction.Key == Key.Space)
                    currentTextBox.Text = currentTextBox.Text.Replace(" ", "");

                if (IsNumeric(currentTextBox.Text))
                {
                    if (double.Parse(currentTextBox.Text) + sildeBaseValue >= currentSlider.Maximum)
                    {
                        currentSlider.Value = currentSlider.Maximum;
                        currentTextBox.Text = (currentSlider.Maximum - sildeBaseValue).ToString();
                    }
                    else
                    {
                        if (double.Parse(currentTextBox.Text) + sildeBaseValue >= currentSlider.Minimum)
                        {
                            currentSlider.Value = CheckValue(currentTextBox) + sildeBaseValue;
                        }
                        else
                        {
                            currentSlider.Value = currentSlider.Minimum;
                            currentTextBox.Text = (currentSlider.Minimum - sildeBaseValue).ToString();
                        }
                    }
                }
                else
                {
                    if (keyAction.Key == Key.Back)
                        currentTextBox.Text = "0";
                    else
                        currentTextBox.Text = preTextBoxText;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Base 100 matches the power slider's 100-plus-offset scale; the fallback text comes from
        /// the percent labels via CaculateAddValue.
        /// </summary>
        private void PowerLimitSliderNumber_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                string value = CaculateAddValue(PowerLimitDefault.Content.ToString(), PowerLimitPercent.Content.ToString());
                UpdateSlideUI(PowerLimitSlider, PowerLimitSliderNumber, e, 100, value);
                OcDisableButton(OcIsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// The core and memory sliders hold the offset itself, so the base is 0 and the current
        /// slider value is the fallback text.
        /// </summary>
        private void CoreClockOffsetSliderNumber_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                string value = Math.Round(CoreClockOffsetSlider.Value, 1).ToString();
                UpdateSlideUI(CoreClockOffsetSlider, CoreClockOffsetSliderNumber, e, 0, value);
                OcDisableButton(OcIsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        private void MemoryClockOffsetSliderNumber_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                string value = Math.Round(MemoryClockOffsetSlider.Value, 1).ToString();
                UpdateSlideUI(MemoryClockOffsetSlider, MemoryClockOffsetSliderNumber, e, 0, value);
                OcDisableButton(OcIsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Only re-evaluates the save button; OcIsChanged and Save read the checkbox state.
        /// </summary>
        private void AutoStartCheckbox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OcDisableButton(OcIsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// A true argument enables the save button: hand cursor, EnableButton style, and
        /// _isSaveEnable set so Save proceeds. BiosDefaultSettingMask is shown when both the
        /// working copy and the committed settings have IsFanEnable false, and hidden otherwise.
        /// </summary>
        public void OcDisableButton(bool isEnable)
        {
            try
            {
                if (IsFirstRun)
                    return;
                if (_tempSetting.IsFanEnable || OverclockPage.GpuOverclokSettings.IsFanEnable)
                    BiosDefaultSettingMask.Visibility = Visibility.Hidden;
                else if (!OverclockPage.GpuOverclokSettings.IsFanEnable)
                    BiosDefaultSettingMask.Visibility = Visibility.Visible;

                _isSaveEnable = isEnable;
                SaveChangeButton.Cursor = isEnable ? System.Windows.Input.Cursors.Hand : System.Windows.Input.Cursors.Arrow;
                SaveChangeButton.Style = isEnable ? this.Resources["EnableButton"] as Style : this.Resources["DisableButton"] as Style;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Checks, in order, IsOC in the working copy, then the checkbox, power limit label and
        /// sliders against the committed settings, then the current GPU's fan mode and manual
        /// value, then each custom profile's name and eleven curve bytes. It returns true at the
        /// first difference. IsFanEnable and IsClockingEnable are not compared. Offsets compare
        /// exactly, so a slider at 75.04 against a stored 75 counts as a change.
        /// </summary>
        public bool OcIsChanged()
        {
            try
            {
                if (IsFirstRun)
                    return false;

                if (OverclockPage.GpuOverclokSettings.IsOC != _tempSetting.IsOC)
                    return true;
                if (OverclockPage.GpuOverclokSettings.IsAutoStart != AutoStartCheckbox.IsChecked)
                    return true;
                // String comparison: a stored PowerLimit of 7.5 matches the label 7.5% once its
                // last character is removed.
                if (OverclockPage.GpuOverclokSettings.PowerLimit.ToString() != PowerLimitPercent.Content.ToString().Substring(0, PowerLimitPercent.Content.ToString().Length - 1))
                    return true;
                if (OverclockPage.GpuOverclokSettings.CoreClockOffset != CoreClockOffsetSlider.Value)
                    return true;
                if (OverclockPage.GpuOverclokSettings.MemoryClockOffset != MemoryClockOffsetSlider.Value)
                    return true;
                if (OverclockPage.GpuOverclokSettings.FanModeIndex[_fanProfileIndex] != ModeComboBox.SelectedIndex)
                    return true;
                if (OverclockPage.GpuOverclokSettings.ManualRPMValue[_fanProfileIndex] != ManualSlider.Value)
                    return true;
                // The equal count checked here means both profile lists can be indexed with the
                // same i below.
                if (OverclockPage.GpuOverclokSettings.CustomMode.Count != _tempSetting.CustomMode.Count)
                    return true;

                for (int i = 0; i < _tempSetting.CustomMode.Count; i++)
                {
                    if (OverclockPage.GpuOverclokSettings.CustomMode[i].Name != _tempSetting.CustomMode[i].Name)
                        return true;

                    for (int j = 0; j < 11; j++)
                    {
                        if (OverclockPage.GpuOverclokSettings.CustomMode[i].SpeedTempCurve[j] != _tempSetting.CustomMode[i].SpeedTempCurve[j])
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
            return false;
        }

        /// <summary>
        /// Commits the edits. The working copy first replaces the committed settings, and then
        /// IsOC, auto start and the rounded slider values overwrite them. The rounded values are
        /// written back to the sliders so they match what is stored: 107.46 becomes PowerLimit 7.5
        /// and slider 107.5.
        /// </summary>
        private void Save(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!_isSaveEnable) return;
                SetGraph2.MainWindow._CamTracker.RecordSingleAction(CAMTrackerActionIndex.TunningSave);
                UpdateSetting(ref OverclockPage.GpuOverclokSettings, _tempSetting);

                OverclockPage.GpuOverclokSettings.IsOC = true;
                OverclockPage.GpuOverclokSettings.IsAutoStart = (bool)AutoStartCheckbox.IsChecked;
                OverclockPage.GpuOverclokSettings.PowerLimit = Math.Round(PowerLimitSlider.Value - 100,1);
                OverclockPage.GpuOverclokSettings.CoreClockOffset = Math.Round(CoreClockOffsetSlider.Value, 1);
                OverclockPage.GpuOverclokSettings.MemoryClockOffset = Math.Round(MemoryClockOffsetSlider.Value, 1);

                PowerLimitSlider.Value = 100 + OverclockPage.GpuOverclokSettings.PowerLimit;
                CoreClockOffsetSlider.Value = OverclockPage.GpuOverclokSettings.CoreClockOffset;
                MemoryClockOffsetSlider.Value = OverclockPage.GpuOverclokSettings.MemoryClockOffset;
                BackToPreview();
                FanModeLabel.Content = ModeComboBox.Text;
                ManualSlider.Value = _tempSetting.ManualRPMValue[_fanProfileIndex];
                // Resetting the combo to -1 before the stored index makes SelectionChanged fire
                // even when the index did not change, which redraws the charts for the saved mode.
                ModeComboBox.SelectedIndex = -1;
                ModeComboBox.SelectedIndex = _tempSetting.FanModeIndex[_fanProfileIndex];

                // UpdateDate is stamped in UTC before the committed settings are copied back into
                // _tempSetting. Both copies then match, so OcIsChanged turns the save button off
                // before the settings are sent as SetOverClock.
                OverclockPage.GpuOverclokSettings.UpdateDate = DateTime.UtcNow;
                UpdateSetting(ref _tempSetting, OverclockPage.GpuOverclokSettings);
                OcDisableButton(OcIsChanged());
                _connection.Invoke("SetOverClock", OverclockPage.GpuOverclokSettings);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Clears the committed flags and offsets, resets the controls, and sets each GPU's fan
        /// mode to 0; custom profiles and manual values are left as they are. The Cancel handler
        /// then rebuilds the working copy and combo from these settings before they are sent as
        /// SetOCDefault.
        /// </summary>
        private void SetToDefaultButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                OverclockPage.GpuOverclokSettings.IsAutoStart = false;
                OverclockPage.GpuOverclokSettings.IsOC = false;
                OverclockPage.GpuOverclokSettings.IsFanEnable = false;
                OverclockPage.GpuOverclokSettings.PowerLimit = 0;
                OverclockPage.GpuOverclokSettings.CoreClockOffset = 0;
                OverclockPage.GpuOverclokSettings.MemoryClockOffset = 0;
                AutoStartCheckbox.IsChecked = false;
                PowerLimitSlider.Value = 100;
                CoreClockOffsetSlider.Value = 0;
                MemoryClockOffsetSlider.Value = 0;
                for (int i = 0; i < OverclockPage.GpuOverclokSettings.FanModeIndex.Count; i++)
                    OverclockPage.GpuOverclokSettings.FanModeIndex[i] = 0;
                // Selecting index 0 writes mode 0 into the working copy through SelectionChanged;
                // the Cancel call right after replaces the working copy anyway.
                ModeComboBox.SelectedIndex = 0;
                CancelButton_MouseLeftButtonUp(null, null);
                FanModeLabel.Content = ModeComboBox.Text;
                BiosDefaultSettingMask.Visibility = Visibility.Visible;
                OcDisableButton(OcIsChanged());

                _connection.Invoke("SetOCDefault", OverclockPage.GpuOverclokSettings);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Takes in a settings object, which becomes the committed settings as is, while a deep
        /// copy becomes the working copy. The disclaimer, fan mask and on/off state follow its
        /// flags. The sliders, combo entries and selected fan mode are then loaded from it.
        /// </summary>
        public void NotifyUpdate(GpuOverclockStructure data)
        {
            try
            {
                OverclockPage.GpuOverclokSettings = data;
                UpdateSetting(ref _tempSetting, data);

                if (OverclockPage.GpuOverclokSettings.IsAllowed)
                {
                    DisclaimerMask.Visibility = Visibility.Hidden;
                    DisclaimerPanel.Visibility = Visibility.Hidden;
                }

                if (OverclockPage.GpuOverclokSettings.IsFanEnable)
                    BiosDefaultSettingMask.Visibility = Visibility.Hidden;

                // The on/off switch is set by calling its own grid handlers with null arguments.
                if (data.IsClockingEnable)
                {
                    OnOffButton.OffGrid_MouseLeftButtonDown(null, null);
                    OverclockingEnabledLabel.Content = "Overclocking is currently enabled";
                    OverclockingOffSettingMask.Visibility = Visibility.Hidden;
                }
                else
                {
                    OnOffButton.OnGrid_MouseLeftButtonDown(null, null);
                    OverclockingEnabledLabel.Content = "Overclocking is currently disabled";
                    OverclockingOffSettingMask.Visibility = Visibility.Visible;
                }
                AutoStartCheckbox.IsChecked = OverclockPage.GpuOverclokSettings.IsAutoStart;
                
                PowerLimitSlider.Value = OverclockPage.GpuOverclokSettings.PowerLimit + 100;
                CoreClockOffsetSlider.Value = OverclockPage.GpuOverclokSettings.CoreClockOffset;
                MemoryClockOffsetSlider.Value = OverclockPage.GpuOverclokSettings.MemoryClockOffset;
                ManualSlider.Value = OverclockPage.GpuOverclokSettings.ManualRPMValue[_fanProfileIndex];
                // Custom profile names go in before the last combo item. This keeps the order
                // standard, fixed, custom profiles, then the add-profile entry, which gives combo
                // index k+2 for CustomMode[k].
                for (int i = 0; i < OverclockPage.GpuOverclokSettings.CustomMode.Count; i++)
                    ModeComboBox.Items.Insert(ModeComboBox.Items.Count - 1, new ComboBoxItem() { Content = OverclockPage.GpuOverclokSettings.CustomMode[i].Name });
                ModeComboBox.SelectedIndex = OverclockPage.GpuOverclokSettings.FanModeIndex[_fanProfileIndex];
                FanModeLabel.Content = ModeComboBox.Text;
                
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Replaces the caller's reference with a new object. Scalar fields are copied, and
        /// CustomMode, FanModeIndex and ManualRPMValue are deep-cloned through DeepCloneHelper, so
        /// editing the new object's lists leaves the source untouched. If anything throws, the
        /// reference is left as it was.
        /// </summary>
        public void UpdateSetting(ref GpuOverclockStructure setting, GpuOverclockStructure data)
        {
            try
            {
                setting = new GpuOverclockStructure()
                {
                    IsAllowed = data.IsAllowed,
                    IsAutoStart = data.IsAutoStart,
                    CoreClockOffset = data.CoreClockOffset,
                    MemoryClockOffset = data.MemoryClockOffset,
                    PowerLimit = data.PowerLimit,
                    IsOC = data.IsOC,
                    IsClockingEnable = data.IsClockingEnable,
                    IsFanEnable = data.IsFanEnable,
                    CustomMode = CAMV2.Core.XMLRecord.DeepCloneHelper.DeepClone(data.CustomMode),
                    FanModeIndex = CAMV2.Core.XMLRecord.DeepCloneHelper.DeepClone(data.FanModeIndex),
                    ManualRPMValue = CAMV2.Core.XMLRecord.DeepCloneHelper.DeepClone(data.ManualRPMValue),
                    UpdateDate = data.UpdateDate
                };

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// One-time setup from hardware data. It stores the connection, then returns without setup
        /// when the first GPU's IsMobileGPU is null or equals the last value seen. Setup also needs
        /// a non-empty GPU array and a non-null _tempSetting. If _tempSetting is still null,
        /// IsFirstRun stays true and a later call can try again.
        /// </summary>
        public void InitialUI(CAMV2.Data.HardwareStructure.MyComputer data, ServerConnection connection)
        {
            try
            {
                if (!IsFirstRun)
                    return;
                _connection = connection;
                if (PreviousMobileGPU == data.GPUs[0].IsMobileGPU || data.GPUs[0].IsMobileGPU == null)
                    return;

                IsGpuComputerDataReady = true;
                if (data.GPUs != null && data.GPUs.Length > 0 && _tempSetting != null)
                {
                    PreviousMobileGPU = data.GPUs[0].IsMobileGPU;
                    if (data.GPUs[0].IsNvidia)
                    {
                        // A first GPU with IsNvidia set raises the power slider's maximum to 110,
                        // which allows an offset of up to +10.
                        PowerLimitSlider.Maximum = 110;
                        PowerLimitMaximum.Content = "110%";
                    }

                    // With two or more GPUs, the paired view and the fan-profile switch are shown.
                    // The view page switch appears only from three GPUs on, since two fit in one
                    // page.
                    if (data.GPUs.Length > 1)
                    {
                        SingleGpu.Visibility = Visibility.Hidden;
                        MultipleGpu.Visibility = Visibility.Visible;
                        MultipleViewSwitch.Visibility = Visibility.Hidden;
                        FanProfileSwitch.Visibility = Visibility.Visible;

                        if (data.GPUs.Length == 1)  // if Gpus only has one gpu in the computer, the comboBox is not visiable.
                        {
                            FanProfileSwitch.Visibility = Visibility.Hidden;
                        }
                        if (data.GPUs.Length > 2)  // if only has 2 gpus in the computer, view1vsview2 switch button is not visiable.
                        {
                            MultipleViewSwitch.Visibility = Visibility.Visible;
                        }
                    }

                    // Defaults come from the first GPU's maximum clocks; the set values and
                    // percent labels are recomputed now that they are known.
                    _defaultCoreClock = data.GPUs[0].MaxCoreClock;
                    CoreClockDefault.Content = data.GPUs[0].MaxCoreClock.ToString() + " MHz";
                    CoreClockSetValue.Content = Math.Round(_defaultCoreClock + CoreClockOffsetSlider.Value, 0) + "MHz";
                    _defaultMemoryClock = data.GPUs[0].MaxMemoryCock;
                    MemoryClockDefault.Content = data.GPUs[0].MaxMemoryCock.ToString() + " MHz";
                    MemorySetValue.Content = Math.Round(_defaultMemoryClock + MemoryClockOffsetSlider.Value, 0) + "MHz";
                    ClockVariety((int)Remainder1(CoreClockOffsetSlider.Value), -1);
                    ClockVariety(-1, (int)Remainder1(MemoryClockOffsetSlider.Value));
                    UpdateViewFanProfile(data);
                    // IsFirstRun is cleared before OcDisableButton so the call is not ignored and
                    // the save button starts disabled.
                    IsFirstRun = false;
                    OcDisableButton(false);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Maps the stored fan mode of the given GPU to a display name. 0 gives the localized
        /// STANDARD text, 1 gives FIXED, and n &gt;= 2 gives the name of CustomMode[n - 2], so
        /// FanModeIndex 3 shows CustomMode[1].Name. Returns an empty string while _tempSetting is
        /// null.
        /// </summary>
        private string GetModeName(int index)
        {
            try
            {
                if (_tempSetting == null)
                    return "";
                if (_tempSetting.FanModeIndex[index] == 0)
                    return MainWindow.MyresourceManager.GetString("STANDARD", MainWindow.MycultureInfo);
                if (_tempSetting.FanModeIndex[index] == 1)
                    return MainWindow.MyresourceManager.GetString("FIXED", MainWindow.MycultureInfo);
                return _tempSetting.CustomMode[_tempSetting.FanModeIndex[index] - 2].Name;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
            return _tempSetting.CustomMode[_tempSetting.FanModeIndex[index] - 2].Name;
        }


        /// <summary>
        /// Refreshes the live readings and remembers data for the page buttons. With more than one
        /// GPU, it fills the two panels from GPUs[_viewIndex] and GPUs[_viewIndex + 1]. With one
        /// GPU, it shows the single panel and hides both switches.
        /// </summary>
        public void UpdateView(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                CommonMethod.DegreeTransfer(0, Degree0Label);
                CommonMethod.DegreeTransfer(100, Degree100Label);
                CommonMethod.DegreeTransfer(0, Degree0Label1);
                CommonMethod.DegreeTransfer(100, Degree100Label1);
                UpdateViewFanProfile(data);

                _previousData = data;

                if (data.GPUs.Length > 1)
                {
                    for (int i = 0; i < data.GPUs.Length; i++)
                    {
                        MultipleCoreClockValue1.Content = Math.Round(data.GPUs[_viewIndex].CoreClock, 0).ToString();
                        MultipleMemoryClockValue1.Content = Math.Round(data.GPUs[_viewIndex].MemoryClock, 0).ToString();
                        MultipleGpuTempValue1.Content = Math.Round(data.GPUs[_viewIndex].Temperature, 0).ToString() + "°C";
                        // A voltage of -1 marks no reading; the slot then shows GpuFan[0].Speed
                        // with the RPM unit, or N/A when that is also -1. 1.0625 V is shown as
                        // 1.06V.
                        if (Math.Round(data.GPUs[_viewIndex].Voltage, 2).ToString() != "-1")
                        {
                            MultipleVoltageString1.Content = "VOLTAGE";
                            MultipleVoltageRPM1.Visibility = Visibility.Hidden;
                            MultipleVoltageValue1.Content = Math.Round(data.GPUs[_viewIndex].Voltage, 2).ToString() + "V";
                        }
                        else
                        {
                            MultipleVoltageString1.Content = "Fan Speed";
                            MultipleVoltageRPM1.Visibility = Visibility.Visible;
                            MultipleVoltageValue1.Content = Math.Round(data.GPUs[_viewIndex].GpuFan[0].Speed, 2).ToString() != "-1" ? Math.Round(data.GPUs[_viewIndex].GpuFan[0].Speed, 2).ToString() : "N/A";
                        }

                        MultipleCoreClockValue2.Content = Math.Round(data.GPUs[_viewIndex + 1].CoreClock, 0).ToString();
                        MultipleMemoryClockValue2.Content = Math.Round(data.GPUs[_viewIndex + 1].MemoryClock, 0).ToString();
                        MultipleGpuTempValue2.Content = Math.Round(data.GPUs[_viewIndex + 1].Temperature, 0).ToString() + "°C";

                        if (Math.Round(data.GPUs[_viewIndex + 1].Voltage, 2).ToString() != "-1")
                        {
                            MultipleVoltageString2.Content = "VOLTAGE";
                            MultipleVoltageRPM2.Visibility = Visibility.Hidden;
                            MultipleVoltageValue2.Content = Math.Round(data.GPUs[_viewIndex + 1].Voltage, 2).ToString() + "V";
                        }
                        else
                        {
                            MultipleVoltageString2.Content = "Fan Speed";
                            MultipleVoltageRPM2.Visibility = Visibility.Visible;
                            MultipleVoltageValue2.Content = Math.Round(data.GPUs[_viewIndex + 1].GpuFan[0].Speed, 2).ToString() != "-1" ? Math.Round(data.GPUs[_viewIndex + 1].GpuFan[0].Speed, 2).ToString() : "N/A";
                        }
                    }
                }
                else
                {
                    SingleGpu.Visibility = Visibility.Visible;
                    MultipleGpu.Visibility = Visibility.Hidden;
                    MultipleViewSwitch.Visibility = Visibility.Hidden;
                    FanProfileSwitch.Visibility = Visibility.Hidden;
                    SingleCoreClockValue.Content = Math.Round(data.GPUs[0].CoreClock, 0).ToString();
                    SingleMemoryClockValue.Content = Math.Round(data.GPUs[0].MemoryClock, 0).ToString();
                    CommonMethod.DegreeTransfer(Math.Round(data.GPUs[0].Temperature, 0), SingleGpuTempValue);
                    // Makes the same voltage-or-fan choice as the paired view, with localized
                    // captions; ChangeLanguage reads SingleGpuVoltageRPM's visibility to repeat
                    // the choice.
                    if (Math.Round(data.GPUs[0].Voltage, 2).ToString() != "-1")
                    {
                        GpuVoltageString.Content = MainWindow.MyresourceManager.GetString("Voltage", MainWindow.MycultureInfo);
                        SingleGpuVoltageRPM.Visibility = Visibility.Hidden;
                        SingleGpuVoltageValue.Content = Math.Round(data.GPUs[0].Voltage, 2).ToString() + "V";
                    }
                    else
                    {
                        GpuVoltageString.Content = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed3", MainWindow.MycultureInfo);
                        SingleGpuVoltageRPM.Visibility = Visibility.Visible;
                        SingleGpuVoltageValue.Content = Math.Round(data.GPUs[0].GpuFan[0].Speed, 2).ToString();
                    }

                   
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Writes the fan mode names into the readings panel, using _viewIndex (and _viewIndex + 1
        /// for the pair) as the FanModeIndex slot. Does nothing unless data has at least one CPU
        /// and one GPU.
        /// </summary>
        private void UpdateViewFanProfile(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                if (data != null && data.CPUs != null && data.CPUs.Length > 0 && data.GPUs != null && data.GPUs.Length > 0)
                {
                    if (data.GPUs.Length > 1)
                    {
                        for (int i = 0; i < data.GPUs.Length; i++)
                        {
                            MultipleGpuFan1.Content = GetModeName(_viewIndex);
                            MultipleGpuFan2.Content = GetModeName(_viewIndex + 1);
                        }
                    }
                    else
                    {
                        SingleGpuFan.Content = GetModeName(_viewIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Steps the pair view one GPU left, stopping at 0, and redraws from the stored snapshot.
        /// </summary>
        public void ViewPrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // _previousData comes from UpdateView; before the first UpdateView it is null, and
                // the click ends in the catch.
                if (_previousData.GPUs != null && _previousData.GPUs.Length > 0)
                {
                    if (_viewIndex > 0)
                    {
                        _viewIndex--;
                        UpdateView(_previousData);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Steps right while _viewIndex + 2 &lt; GPU count. With three GPUs, 0 moves to 1 but 1
        /// does not move further, so the pairs shown are (0,1) and (1,2).
        /// </summary>
        public void ViewNextbPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_previousData.GPUs != null && _previousData.GPUs.Length > 0)
                {
                    if (_viewIndex + 2 < _previousData.GPUs.Length)
                    {
                        _viewIndex++;
                        UpdateView(_previousData);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Moves to the previous GPU's fan profile. The combo is set to -1 before the stored index
        /// so SelectionChanged fires even when both GPUs use the same mode, which redraws the
        /// charts for this GPU.
        /// </summary>
        public void FanProfilePrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_previousData.GPUs != null && _previousData.GPUs.Length > 0)
                {
                    if (_fanProfileIndex > 0)
                    {
                        _fanProfileIndex--;
                        FanProfileString.Content = "GPU " + (_fanProfileIndex + 1).ToString() + " Fan Profile";

                        ModeComboBox.SelectedIndex = -1;
                        ModeComboBox.SelectedIndex = _tempSetting.FanModeIndex[_fanProfileIndex];
                        FanModeLabel.Content = ModeComboBox.Text;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Moves to the next GPU's profile while one exists: with two GPUs, the index goes from 0
        /// to 1 and no further.
        /// </summary>
        public void FanProfileNextbPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_previousData.GPUs != null && _previousData.GPUs.Length > 0)
                {
                    if (_fanProfileIndex + 1 < _previousData.GPUs.Length)
                    {
                        _fanProfileIndex++;
                        FanProfileString.Content = "GPU " + (_fanProfileIndex + 1).ToString() + " Fan Profile";

                        ModeComboBox.SelectedIndex = -1;
                        ModeComboBox.SelectedIndex = _tempSetting.FanModeIndex[_fanProfileIndex];
                        FanModeLabel.Content = ModeComboBox.Text;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Snaps the fixed fan speed: values between 20 and 40 jump to 40, and values of 20 or less
        /// drop to 0. So 30 becomes 40, 15 becomes 0 and 55 stays. Setting Value here raises
        /// ValueChanged again. The 20-40 case returns and lets that nested call do the work, while
        /// the 0 case carries on and repeats it.
        /// </summary>
        private void ManualSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (IsFirstRun)
                    return;
                if (ManualSlider.Value < 40 && ManualSlider.Value > 20)
                {
                    ManualSlider.Value = 40;
                    return;
                }
                else if (ManualSlider.Value <= 20)
                {
                    ManualSlider.Value = 0;
                }
                // Fixed mode is a flat curve, so all eleven points of the fixed and preview lines
                // get the same value, which is also stored for the current GPU.
                SliderValue.Content = Math.Round(ManualSlider.Value, 0).ToString() + "%";
                byte value = (byte)Math.Round(ManualSlider.Value, 0);
                PrintLine(ref ManualLine, new byte[] { value, value, value, value, value, value, value, value, value, value, value });
                PrintLine(ref PreViewlLine, new byte[] { value, value, value, value, value, value, value, value, value, value, value });
                _tempSetting.ManualRPMValue[_fanProfileIndex] = (int)Math.Round(ManualSlider.Value, 0);
                OcDisableButton(OcIsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Chooses the edit chart by the selected item's Name: DefaultMode, ManualMode, the
        /// CustomMode add-profile entry, or anything else. Anything else is an existing custom
        /// profile at CustomMode[SelectedIndex - 2]. Index -1 is ignored, which is what lets
        /// callers force a reselect.
        /// </summary>
        private void ModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (ModeComboBox.SelectedIndex == -1)
                    return;
                string tag = ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Name;
                if (tag == "DefaultMode")
                {
                    ManualController.Visibility = Visibility.Collapsed;
                    CustomControler.Visibility = Visibility.Collapsed;
                    ManualChartGrid.Visibility = Visibility.Hidden;
                    CustomChartGrid.Visibility = Visibility.Hidden;
                    DefaultChartGrid.Visibility = Visibility.Visible;
                    _tempSetting.FanModeIndex[_fanProfileIndex] = 0;
                    PrintLine(ref PreViewlLine, ConstStrings.DefaultOCSpeedLevels);
                }
                else if (tag == "ManualMode")
                {
                    ManualController.Visibility = Visibility.Visible;
                    CustomControler.Visibility = Visibility.Collapsed;
                    ManualChartGrid.Visibility = Visibility.Visible;
                    CustomChartGrid.Visibility = Visibility.Hidden;
                    DefaultChartGrid.Visibility = Visibility.Hidden;
                    // Fixed mode is stored as 1. Setting ManualSlider.Value runs
                    // ManualSlider_ValueChanged, which may snap the stored value and redraws both
                    // lines.
                    _tempSetting.FanModeIndex[_fanProfileIndex] = 1;

                    byte value = (byte)_tempSetting.ManualRPMValue[_fanProfileIndex];
                    SliderValue.Content = _tempSetting.ManualRPMValue[_fanProfileIndex].ToString();
                    ManualSlider.Value = _tempSetting.ManualRPMValue[_fanProfileIndex];
                    PrintLine(ref ManualLine, new byte[] { value, value, value, value, value, value, value, value, value, value, value });
                    PrintLine(ref PreViewlLine, new byte[] { value, value, value, value, value, value, value, value, value, value, value });
                }
                else if (tag == "CustomMode")
                {
                    ManualController.Visibility = Visibility.Collapsed;
                    CustomControler.Visibility = Visibility.Visible;
                    ManualChartGrid.Visibility = Visibility.Hidden;
                    CustomChartGrid.Visibility = Visibility.Visible;
                    DefaultChartGrid.Visibility = Visibility.Hidden;
                    // Items are standard, fixed, N profiles and the add entry, so Count - 3 is N
                    // and the new profile is numbered N. With no profiles yet, it is numbered 0
                    // and given the Name C0. After insertion, more than five items means three
                    // profiles, and the add entry is hidden.
                    int id = ModeComboBox.Items.Count - 3;
                    ModeComboBox.Items.Insert(ModeComboBox.Items.Count - 1, new ComboBoxItem() { Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + id, Name = "C" + id});

                    CustomNameTextBox.Text = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + id;

                    if (ModeComboBox.Items.Count > 5) CustomMode.Visibility = Visibility.Collapsed;
                    PrintLine(ref PreViewlLine, ConstStrings.DefaultOCSpeedLevels);
                    // The new profile starts on a copy of DefaultOCSpeedLevels. Selecting Count -
                    // 2, the new item, runs this handler again through the last branch, which
                    // records the mode index and draws the curve.
                    _tempSetting.CustomMode.Add(new V2CustomFan() { Name = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo)+ " " + id, SpeedTempCurve = ConstStrings.DefaultOCSpeedLevels.ToArray() });
                    ModeComboBox.SelectedIndex = ModeComboBox.Items.Count - 2;
                    PrintCustomLineFake(ref CustomLineFake, _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].SpeedTempCurve);
                    PrintCustomLine(ref CustomLine, _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].SpeedTempCurve);
                }
                else
                {
                    // Handles an existing custom profile. FanModeIndex stores the combo index
                    // itself, so values of 2 and up mean custom. The preview gets the stored
                    // curve, the drawn custom line gets all of it with 100 past index 8, and the
                    // point series gets only points 2 to 8.
                    ManualController.Visibility = Visibility.Collapsed;
                    CustomControler.Visibility = Visibility.Visible;
                    ManualChartGrid.Visibility = Visibility.Hidden;
                    CustomChartGrid.Visibility = Visibility.Visible;
                    DefaultChartGrid.Visibility = Visibility.Hidden;
                    CustomNameTextBox.Text = _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].Name;
                    _tempSetting.FanModeIndex[_fanProfileIndex] = ModeComboBox.SelectedIndex;
                    PrintLine(ref PreViewlLine, _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].SpeedTempCurve);

                    PrintCustomLineFake(ref CustomLineFake, _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].SpeedTempCurve);
                    PrintCustomLine(ref CustomLine, _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].SpeedTempCurve);
                }
                // Refreshes the mode names in the readings panel and recomputes the save button
                // after any branch.
                UpdateViewFanProfile(_previousData);
                OcDisableButton(OcIsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }
        /// <summary>
        /// Points 0 to CustomUpperLimitIndex take the profile's bytes, and the rest are drawn at
        /// 100. A curve of 70, 80, 90, 95 at indices 7 to 10 is drawn as 70, 80, 100, 100.
        /// </summary>
        public void PrintCustomLineFake(ref LineSeries line, byte[] points)
        {
            try
            {
                for (int i = 0; i < 11; i++)
                {
                    if (i <= CustomUpperLimitIndex)
                        line.DataPoints[i].Value = (double)points[i];
                    else
                        line.DataPoints[i].Value = 100;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }
        /// <summary>
        /// Points 0, 1 and those after CustomUpperLimitIndex go to -10, below the axis minimum, so
        /// only points 2 to 8 take profile values. That matches the 20 to 80 range
        /// Ellipse_MouseDown accepts for dragging.
        /// </summary>
        public void PrintCustomLine(ref LineSeries line, byte[] points)
        {
            try
            {
                for (int i = 0; i < 11; i++)
                {
                    if (i < 2 || i > CustomUpperLimitIndex)
                        line.DataPoints[i].Value = -10;
                    else
                        line.DataPoints[i].Value = (double)points[i];
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }
        // set chart style
        public void BuildChart(Grid grid, ref RadCartesianChart chart, ref LineSeries line)
        {
            // Builds a read-only chart inside the grid. It uses collapsed axes with a vertical
            // range of -0.5 to 102, a trackball behaviour whose TrackInfoUpdated drives the hover
            // labels, and the shared trackball styles. The chart sits in a border with drawn axes
            // and gets one line with eleven placeholder points valued -1.
            try
            {
                // Set chart behavior
                ChartTrackBallBehavior chartBehavior = new ChartTrackBallBehavior()
                {
                    ShowTrackInfo = true,
                };

                // Intersection points and the hover handler are added only for grids other than
                // CustomChartGrid, the same test that guards adding the behaviour below.
                if (grid.Name != "CustomChartGrid")
                {
                    chartBehavior.ShowIntersectionPoints = true;
                    chartBehavior.TrackInfoUpdated -= Chart_TrackInfoUpdated;
                    chartBehavior.TrackInfoUpdated += Chart_TrackInfoUpdated;
                }
                chart.FocusVisualStyle = null;
                chart.VerticalAxis = new LinearAxis() { Minimum = -0.5, Maximum = 102, Visibility = Visibility.Collapsed, TickThickness = 0, ShowLabels = false, LineThickness = 1.1, LineStroke = Brushes.Black };
                chart.HorizontalAxis = new CategoricalAxis() { TickThickness = 0, Visibility = Visibility.Collapsed, ShowLabels = false, LineThickness = 1.1, LineStroke = Brushes.Black };


                chart.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                chart.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;

                // The preview chart is 185 pixels high and the edit charts are 150, all at least
                // 300 wide; DrawAxis copies these sizes to the border.
                if (grid.Name == "ViewChart")
                {
                    chart.MinHeight = 185;
                }
                else
                {
                    chart.MinHeight = 150;
                }
                chart.MinWidth = 300;

                // Set chart behavior 
                if (grid.Name != "CustomChartGrid") chart.Behaviors.Add(chartBehavior);

                chart.TrackBallLineStyle = _trackBallLineStyle;
                chart.TrackBallInfoStyle = _trackBallInfoStyle;

                chart.MouseLeave -= Chart_MouseLeave;
                chart.MouseLeave += Chart_MouseLeave;
                Border axisBorder = new Border();
                DrawAxis(chart, axisBorder);
                axisBorder.Child = chart;
                grid.Children.Add(axisBorder);

                line.Stroke = new SolidColorBrush(Color.FromRgb(254, 159, 34));
                line.StrokeThickness = 1;
                chart.Series.Add(line);
                chart.Name = "C0";
                // Eleven points, indices 0 to 10, are what PrintLine and Chart_TrackInfoUpdated
                // index.
                for (int index = 0; index < 11; index++)
                {
                    line.DataPoints.Add(new CategoricalDataPoint() { Value = -1 });
                    if(index > 1 && index < 9) line.PointTemplate = _trackBallStyle2;

                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }


        /// <summary>
        /// Sizes the border to the chart's MinWidth and MinHeight and draws a 1-pixel grey left and
        /// bottom edge.
        /// </summary>
        private void DrawAxis(RadCartesianChart chart, Border axisBorder)
        {
            axisBorder.Width = chart.MinWidth;
            axisBorder.Height = chart.MinHeight;
            axisBorder.BorderThickness = new Thickness(1, 0, 0, 1);
            axisBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(150, 150, 150));
            axisBorder.HorizontalAlignment = HorizontalAlignment.Left;
            axisBorder.VerticalAlignment = VerticalAlignment.Center;
            axisBorder.Margin = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Repositions the hover labels when the trackball moves. The last hovered point's index
        /// gives the temperature label (index 6 shows 60), and its preview value divided by ten,
        /// floored, gives the vertical step. Index 6 with value 55 yields step 5: TemperatureValue1
        /// Left 30 + 6*28 = 198 and FanSpeedValue1 Top 172 - 5*35 = -3.
        /// </summary>
        private void Chart_TrackInfoUpdated(object sender, TrackBallInfoEventArgs e)
        {
            int doubleDataIndex = 0;
            int doubleDataIndex1 = 0;
            try
            {
                foreach (DataPointInfo info in e.Context.DataPointInfos)
                {
                    info.DisplayHeader = info.DataPoint.Label.ToString();
                    doubleDataIndex = info.DataPoint.Index;
                }

                doubleDataIndex1 = (int)Math.Floor((double)PreViewlLine.DataPoints[doubleDataIndex].Value.Value / 10);
                TemperatureValue1.Visibility = Visibility.Visible;
                FanSpeedValue1.Visibility = Visibility.Visible;
                TemperatureValue1.Margin = new Thickness()
                {
                    Top = 212,
                    Left = 30 + (doubleDataIndex) * 28
                };

                CommonMethod.DegreeTransfer(doubleDataIndex * 10, TemperatureValue1);


                
                FanSpeedValue1.Margin = new Thickness()
                {
                    Left = 0,
                    Top = 172 - doubleDataIndex1 * 35,
                };
                FanSpeedValue1.Content = PreViewlLine.DataPoints[doubleDataIndex].Value.ToString() + "%";

                // In standard or fixed mode, the edit chart gets a second label pair at 28 pixels
                // per step, reading DefaultLine or ManualLine at the same index. Custom mode uses
                // the drag labels instead.
                if (_tempSetting.FanModeIndex[_fanProfileIndex] == 0 || _tempSetting.FanModeIndex[_fanProfileIndex] == 1)
                {
                    TemperatureValue2.Visibility = Visibility.Visible;
                    FanSpeedValue2.Visibility = Visibility.Visible;

                    TemperatureValue2.Margin = new Thickness()
                    {
                        Top = 140,
                        Left = 34 + (doubleDataIndex) * 28
                    };

                    CommonMethod.DegreeTransfer(doubleDataIndex * 10, TemperatureValue2);
                    
                    FanSpeedValue2.Margin = new Thickness()
                    {
                        Left = 6,
                        Top = 117 - (doubleDataIndex1) * 28
                    };
                    FanSpeedValue2.Content = _tempSetting.FanModeIndex[_fanProfileIndex] == 0 ? DefaultLine.DataPoints[doubleDataIndex].Value.ToString() + "%" : ManualLine.DataPoints[doubleDataIndex].Value.ToString() + "%";
                }
               

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Copies the first eleven bytes into the line's points. A shorter array throws partway,
        /// and the points already written keep their new values.
        /// </summary>
        public void PrintLine(ref LineSeries line, byte[] points)
        {
            try
            {
                for (int i = 0; i < 11; i++)
                {
                    line.DataPoints[i].Value = (double)points[i];
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Opens edit mode and enables saving without a comparison. If BiosDefaultSettingMask is
        /// showing, the working copy gets IsFanEnable true and the mask is hidden, so a later Save
        /// stores IsFanEnable true through UpdateSetting.
        /// </summary>
        private void ChangeModeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OcDisableButton(true);
            Preview.Visibility = Visibility.Hidden;
            ViewChartGrid.Visibility = Visibility.Hidden;
            ControlView.Visibility = Visibility.Visible;
            ChartGrid.Visibility = Visibility.Visible;
            SavePanel.Visibility = Visibility.Visible;
            if (BiosDefaultSettingMask.Visibility == Visibility.Visible)
            {
                _tempSetting.IsFanEnable = true;
                BiosDefaultSettingMask.Visibility = Visibility.Hidden;
            }
            DefaultPanel.Margin = new Thickness() { Top = 40, Bottom = 36 };
        }

        /// <summary>
        /// Returns the layout to the preview: readings and preview chart shown, and edit controls,
        /// charts and save panel hidden.
        /// </summary>
        private void BackToPreview()
        {
            Preview.Visibility = Visibility.Visible;
            ViewChartGrid.Visibility = Visibility.Visible;
            ControlView.Visibility = Visibility.Hidden;
            ChartGrid.Visibility = Visibility.Hidden;
            SavePanel.Visibility = Visibility.Hidden;
            DefaultPanel.Margin = new Thickness() { Top = 40, Bottom = 0 };
        }

        /// <summary>
        /// Discards edits. OcIsChanged runs before UpdateSetting copies the committed settings over
        /// the working copy, because afterwards the copy would match. Only when something differed
        /// are the custom combo entries rebuilt from the committed profiles. The -1 reselect then
        /// redraws the current GPU's stored mode.
        /// </summary>
        private void CancelButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                BackToPreview();
                bool IsOcChanged = OcIsChanged();
                UpdateSetting(ref _tempSetting, OverclockPage.GpuOverclokSettings);

                if (IsOcChanged)
                {
                    // Removes each item other than the three fixed ones; i-- keeps the loop on the
                    // item that slid into the removed slot.
                    for (int i = 0; i < ModeComboBox.Items.Count; i++)
                    {
                        if (((ComboBoxItem)ModeComboBox.Items[i]).Name != "DefaultMode"
                            && ((ComboBoxItem)ModeComboBox.Items[i]).Name != "ManualMode"
                            && ((ComboBoxItem)ModeComboBox.Items[i]).Name != "CustomMode")
                        {
                            ModeComboBox.Items.Remove(ModeComboBox.Items[i]);
                            i--;
                        }
                    }
                    for (int i = 0; i < _tempSetting.CustomMode.Count; i++)
                        ModeComboBox.Items.Insert(ModeComboBox.Items.Count - 1, new ComboBoxItem() { Content = _tempSetting.CustomMode[i].Name });

                    // The add entry stays visible only while there are at most five items, which
                    // means up to two custom profiles.
                    if (ModeComboBox.Items.Count > 5) CustomMode.Visibility = Visibility.Collapsed;
                    else CustomMode.Visibility = Visibility.Visible;
                }
                ModeComboBox.SelectedIndex = -1;
                ModeComboBox.SelectedIndex = _tempSetting.FanModeIndex[_fanProfileIndex];
                FanModeLabel.Content = ModeComboBox.Text;
                OcDisableButton(OcIsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Deletes the selected custom profile from the working copy and the combo at matching
        /// positions: profile SelectedIndex - 2 and item SelectedIndex. It restores the add entry
        /// if there is room and selects the standard mode, which sets the current GPU's mode to 0.
        /// Does nothing for the three fixed items.
        /// </summary>
        private void DeleteCustomButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Name != "DefaultMode"
                            && ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Name != "ManualMode"
                            && ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Name != "CustomMode")
                {
                    _tempSetting.CustomMode.RemoveAt(ModeComboBox.SelectedIndex - 2);
                    ModeComboBox.Items.Remove(ModeComboBox.Items[ModeComboBox.SelectedIndex]);
                    if (ModeComboBox.Items.Count > 5) CustomMode.Visibility = Visibility.Collapsed;
                    else CustomMode.Visibility = Visibility.Visible;
                    ModeComboBox.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Forward pass from index 2 that raises each point to at least its left neighbour; points
        /// 1 to 3 at 30, 20, 50 become 30, 30, 50. Points with no value are left alone.
        /// </summary>
        public void AdjustLineNextPointMustBigger(ref LineSeries line)
        {
            try
            {
                for (int i = 2; i < line.DataPoints.Count; i++)
                {
                    double? currentPoint = line.DataPoints[i].Value;
                    double? previousPoint = line.DataPoints[i - 1].Value;
                    if (currentPoint < previousPoint && currentPoint.HasValue && previousPoint.HasValue)
                        line.DataPoints[i].Value = line.DataPoints[i - 1].Value;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Keeps custom profile names to 20 characters. Longer text is cut to its first 20, the
        /// caret moves to the end, and the combo item shows the new name at once. Expects a custom
        /// profile to be selected, since it indexes CustomMode at SelectedIndex - 2.
        /// </summary>
        private void CustomNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (CustomNameTextBox.Text.ToString().Length < 21)
                    _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].Name = CustomNameTextBox.Text.ToString();
                else
                {
                    string text = CustomNameTextBox.Text.ToString().Remove(20);
                    CustomNameTextBox.Text = text;
                    _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].Name = text;
                    CustomNameTextBox.Select(text.Length, 0);
                }
                ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Content = _tempSetting.CustomMode[ModeComboBox.SelectedIndex - 2].Name;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Hides both hover label pairs when the pointer leaves a read-only chart.
        /// </summary>
        private void Chart_MouseLeave(object sender, MouseEventArgs e)
        {
            TemperatureValue1.Visibility = Visibility.Hidden;
            FanSpeedValue1.Visibility = Visibility.Hidden;
            TemperatureValue2.Visibility = Visibility.Hidden;
            FanSpeedValue2.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// This and the following handler pairs show a help panel while the pointer is over its
        /// info icon.
        /// </summary>
        private void PowerLimitDetailInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            PowerLimitInfo.Visibility = Visibility.Visible;
        }

        private void PowerLimitDetailInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            PowerLimitInfo.Visibility = Visibility.Hidden;
        }

        private void MemoryClockOffsetDetailInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            MemoryClockInfo.Visibility = Visibility.Visible;
        }

        private void MemoryClockOffsetDetailInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            MemoryClockInfo.Visibility = Visibility.Hidden;
        }

        private void CoreClockOffsetDetailInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            CoreClockInfo.Visibility = Visibility.Visible;
        }

        private void CoreClockOffsetDetailInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            CoreClockInfo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Records acceptance of the disclaimer. IsAllowed is set on both copies and sent as
        /// SetOverClock, and the disclaimer is hidden at once. A background task records the
        /// acceptance in the Disclaimers table unless a row already exists. Does nothing while
        /// _tempSetting is null.
        /// </summary>
        private void NEXT_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_tempSetting != null)
                {
                    _tempSetting.IsAllowed = true;
                    OverclockPage.GpuOverclokSettings.IsAllowed = true;
                    _connection.Invoke("SetOverClock", OverclockPage.GpuOverclokSettings);
                    // Task.Run keeps the storage calls off the UI thread. Errors there go to
                    // ErrorXMLProcess instead of the message queue, and the UI does not wait for
                    // them.
                    Task.Run(() =>
                    {
                        try
                        {
                            string DisclaimersSave_JsonString;
                            var tableEntity = new Microsoft.WindowsAzure.Storage.Table.TableEntity();
                            // The row is keyed by the guest ID or the signed-in account as
                            // partition, and by the host name as row.
                            tableEntity.PartitionKey = GuestService.IsGuest ? GuestService.GetGuestUniqueID() : LoginAccountAPI.Account;
                            tableEntity.RowKey = LoginAccountAPI.HostName;

                            {
                                String storageAccountName = "CAM_APP_DATA_USER";
                                String tableName = "Disclaimers";

                                // Single quotes are doubled because the keys sit inside quoted
                                // OData filter literals: ab'c becomes ab''c.
                                string partitionFilterKey = (tableEntity.PartitionKey ?? string.Empty).Replace("'", "''");
                                string rowFilterKey = (tableEntity.RowKey ?? string.Empty).Replace("'", "''");

                                var logRequest = new Dictionary<string, string>
                                {
                                    {"storage",storageAccountName},
                                    {"table",tableName},
                                    {"filter",$"PartitionKey eq '{partitionFilterKey}' and RowKey eq '{rowFilterKey}'"}
                                };
                                DisclaimersSave_JsonString = AzureCloud.AzureStorage_API(logRequest, "https://api.example/v1/table/query", AzureCloud.getToken());

                                var userData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Microsoft.WindowsAzure.Storage.Table.TableEntity>>(DisclaimersSave_JsonString);


                                // A null or empty list parsed from the query result means no row
                                // exists yet, so one is inserted with the same keys and no
                                // properties.
                                if (userData == null || userData.Count == 0)
                                {


                                    logRequest = new Dictionary<string, string>()
                                    {
                                        {"storage",storageAccountName},
                                        {"table",tableName},
                                        {"partitiokey", tableEntity.PartitionKey },
                                        {"rowkey",  tableEntity.RowKey},
                                        {"properties",  string.Empty},
                                        {"action",  "insert"}
                                    };

                                    DisclaimersSave_JsonString = AzureCloud.AzureStorage_API(logRequest, "https://api.example/v1/table/insert", AzureCloud.getToken());
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            ErrorXMLProcess.ExceptionForClient(ex);
                        }

                    });

                    DisclaimerMask.Visibility = Visibility.Hidden;
                    DisclaimerPanel.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// NEXT is enabled and given the accent brush only while the checkbox is checked; otherwise
        /// it is disabled with the dark brush.
        /// </summary>
        private void DisclaimerCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DisclaimerCheck.IsChecked.Value)
                {
                    NEXT.IsEnabled = true;
                    NEXT.Background = Application.Current.Resources["AccentColorBrush"] as SolidColorBrush;
                }
                else
                {
                    NEXT.IsEnabled = false;
                    NEXT.Background = Application.Current.Resources["ColorDark204"] as SolidColorBrush;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }

        /// <summary>
        /// Reloads the panel's captions from MainWindow.MyresourceManager for
        /// MainWindow.MycultureInfo. Button texts are trimmed by FontOverSize, and the mode names
        /// are refreshed at the end through UpdateViewFanProfile.
        /// </summary>
        public void ChangeLanguage()
        {
            DisclaimerTitle.Content = MainWindow.MyresourceManager.GetString("Disclaimer", MainWindow.MycultureInfo);
            PowerLimitTitleString.Content = MainWindow.MyresourceManager.GetString("PowerLimit", MainWindow.MycultureInfo);
            PowerLimitOffsetString.Content = MainWindow.MyresourceManager.GetString("Offset", MainWindow.MycultureInfo);
            CoreClockOffsetString.Content = MainWindow.MyresourceManager.GetString("Offset", MainWindow.MycultureInfo);
            MemoryOffsetString.Content = MainWindow.MyresourceManager.GetString("Offset", MainWindow.MycultureInfo);

            PowerLimitInfoString.Text = MainWindow.MyresourceManager.GetString("AllowsYouToDrawMoreWattsForYourGPU", MainWindow.MycultureInfo);
            CoreClockInfoString.Text = MainWindow.MyresourceManager.GetString("AllowsYouToAdjustTheBaseClockOnYourGPU", MainWindow.MycultureInfo);
            MemoryClockInfoString.Text = MainWindow.MyresourceManager.GetString("AllowsYouToAdjustTheMemoryFrequencyOnYourGPU", MainWindow.MycultureInfo);

            DisclaimerContent.Text = MainWindow.MyresourceManager.GetString("TheCAMTuningFeatureForGPUsIsCurrentlyInBetaMode", MainWindow.MycultureInfo);
            DisclaimerCheckContect.Text = MainWindow.MyresourceManager.GetString("IHaveReadTheDisclaimerAndWishToUseTheCAMGPUOverclockingFeature", MainWindow.MycultureInfo);
            DisclaimerContent.Text = MainWindow.MyresourceManager.GetString("TheCAMTuningFeatureForGPUsIsCurrentlyInBetaMode", MainWindow.MycultureInfo);
            NEXT.Content = MainWindow.MyresourceManager.GetString("NEXT", MainWindow.MycultureInfo);

            PowerLimitDefaultString.Content = MainWindow.MyresourceManager.GetString("DEFAULT2", MainWindow.MycultureInfo);
            CoreClockDefaultString.Content = MainWindow.MyresourceManager.GetString("DEFAULT2", MainWindow.MycultureInfo);
            MemoryDefaultString.Content = MainWindow.MyresourceManager.GetString("DEFAULT2", MainWindow.MycultureInfo);
            SingleCoreClockString.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo);
            CoreClockTitleString.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo);

            SetToDefaultButton.Content = MainWindow.MyresourceManager.GetString("Reset", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("SETTINGS", MainWindow.MycultureInfo);
            SaveChangeButton.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);

            // Button captions longer than 14 and 13 characters are shortened, with a tooltip
            // holding the full text.
            FontOverSize(SetToDefaultButton, 14);
            FontOverSize(SaveChangeButton, 13);

            ChangeModeButton.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("MODE2", MainWindow.MycultureInfo);
            TemperatureLabel1.Content = MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            TemperatureLabel2.Content = MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            FanRPMStringText1.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            FanRPMStringText2.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            SingleCoreClockString.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo);
            MultipleCoreClockString1.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo);
            MultipleCoreClockString2.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo);
            GpuTempString.Content = "GPU " + MainWindow.MyresourceManager.GetString("TEMP", MainWindow.MycultureInfo);
            MultipleGpuTempString1.Content = "GPU " + MainWindow.MyresourceManager.GetString("TEMP", MainWindow.MycultureInfo);
            MultipleGpuTempString2.Content = "GPU "  +  MainWindow.MyresourceManager.GetString("TEMP", MainWindow.MycultureInfo);

            // Follows UpdateView's choice: a visible RPM unit means the slot shows fan speed;
            // otherwise it shows voltage.
            if (SingleGpuVoltageRPM.Visibility == Visibility.Visible)
                GpuVoltageString.Content = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed3", MainWindow.MycultureInfo);
            else
                GpuVoltageString.Content = MainWindow.MyresourceManager.GetString("Voltage", MainWindow.MycultureInfo);

            FanRPMStringText1.Content = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed3", MainWindow.MycultureInfo);
            FanRPMStringText2.Content = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed3", MainWindow.MycultureInfo);
            CancelButton.Text = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);

            DefaultMode.Content = MainWindow.MyresourceManager.GetString("STANDARD", MainWindow.MycultureInfo);
            ManualMode.Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo);
            CustomMode.Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";

            ApplyTuningLabel.Text = MainWindow.MyresourceManager.GetString("ApplyTuningWhenStart", MainWindow.MycultureInfo);

            MemoryClockString.Content = MainWindow.MyresourceManager.GetString("MemoryClock", MainWindow.MycultureInfo);

            UpdateViewFanProfile(_previousData);
        }

        /// <summary>
        /// Records tab timing with the tracker only while an account is logged in and the main
        /// window is visible. It does not read e.NewValue, so showing and hiding the control run
        /// the same branches.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == System.Windows.Visibility.Visible)
            {
                if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.TuningTab)
                {
                    SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.TuningTab, false);
                }
                if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                {
                    SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.OverClockingTab, true);
                }
                else
                {
                    SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                }
            }
        }

        /// <summary>
        /// Treats a visible OnGrid as switching on. The committed settings get IsClockingEnable,
        /// the working copy is refreshed from them, which drops unsaved edits, and they are sent.
        /// Switching off runs the full reset, which sends SetOCDefault.
        /// </summary>
        private void OnOffButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (OnOffButton.OnGrid.Visibility == Visibility.Visible)
            {
                OverclockingEnabledLabel.Content = "Overclocking is currently enabled";
                OverclockingOffSettingMask.Visibility = Visibility.Hidden;
                OverclockPage.GpuOverclokSettings.IsClockingEnable = true;
                UpdateSetting(ref _tempSetting, OverclockPage.GpuOverclokSettings);
                _connection.Invoke("SetOverClock", OverclockPage.GpuOverclokSettings);
            }
            else
            {
                OverclockingEnabledLabel.Content = "Overclocking is currently disabled";
                OverclockingOffSettingMask.Visibility = Visibility.Visible;
                OverclockPage.GpuOverclokSettings.IsClockingEnable = false;
                SetToDefaultButton_MouseLeftButtonDown(null, null);
            }
        }
        /// <summary>
        /// Starts a drag on the custom chart. A click whose category is below 20 or above
        /// CustomUpperLimitValue leaves nothing selected. Otherwise it takes the item behind the
        /// clicked ellipse and the drawn curve's item at category/10 (60 gives index 6), and shows
        /// the labels. The value is rounded up to a multiple of 5 with no remainder filter, so 47.3
        /// shows 50.
        /// </summary>
        private void Ellipse_MouseDown(object sender, MouseButtonEventArgs e)
        {

            DataTuple dataPosition = CustomChart.ConvertPointToData(e.GetPosition(CustomChart));
            double temperature = Math.Round(Math.Ceiling((double)dataPosition.SecondValue) / 5) * 5;
            if ((int)dataPosition.FirstValue < 20 || (int)dataPosition.FirstValue > CustomUpperLimitValue)
            {
                CustomDraggedItem = null;
                CustomDraggedItemFake = null;
            }
            else
            {
                CustomDraggedItem = ((sender as Ellipse).DataContext as CategoricalDataPoint).DataItem as CustomLinePlotInfo;
                CustomDraggedItemFake = CustomLineFake.DataPoints[(int)dataPosition.FirstValue / 10].DataItem as CustomLinePlotInfo;
                TemperatureValue2.Visibility = System.Windows.Visibility.Visible;
                FanSpeedValue2.Visibility = System.Windows.Visibility.Visible;
                TemperatureValue2.Margin = new Thickness()
                {
                    Top = 140,
                    Left = 34 + (int)dataPosition.FirstValue / 10 * 30
                };
                CommonMethod.DegreeTransfer((double)dataPosition.FirstValue, TemperatureValue2);
                FanSpeedValue2.Margin = new Thickness()
                {
                    Left = 6,
                    Top = 117 - (temperature / 5) * 14
                };
                FanSpeedValue2.Content = temperature + "%";
            }
        }

        /// <summary>
        /// Cuts the label to limit characters plus ... and puts the full text in the tooltip, or
        /// clears the tooltip when it fits. With limit 13, Save All Changes becomes Save All
        /// Chan...
        /// </summary>
        private void FontOverSize(Label target, int limit)
        {
            if (target.Content.ToString().Length > limit)
            {
                target.ToolTip = target.Content.ToString();
                target.Content = target.Content.ToString().Remove(limit, target.Content.ToString().Length - limit) + "...";
            }
            else target.ToolTip = null;
        }
    }
}
