/*
 * Edits a fan or pump speed-versus-temperature profile on two Telerik charts that share the
 * EditChartPanel grid. Init draws the fixed manual, silent and performance lines on EditChart,
 * whose trackball fills the hover labels. Custom curves go on CustomChart, where a point is picked
 * in Ellipse_MouseDown, snapped and clamped in a MouseMove handler, and committed to CustomProfile
 * by CustomChartChanged on mouse up or leave. ModeComboBox holds the three fixed modes at indexes
 * 0–2, then the custom profiles (item k+3 maps to CustomProfile[k]), then a last "new profile"
 * item. FunctionType and PageIndex must be set before Init, because Init picks fan or pump data
 * and handlers from FunctionType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using CAMV2.Hardware;
using CAMV2.Core;
using CAMV2;
using CAMV2.Hardware.Detect;
using CAMV2.Core.XMLRecord;
using CAMV2.V2_Class;
using System.Data;
using System.Linq.Expressions;
using System.Timers;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Charting;

namespace CAMV2.V2_UserControl
{
    public partial class CoolingKrakenXProfileControl : UserControl
    {
        /// <summary>
        /// Builds both charts and their lines, fills them and registers theme callbacks. The order
        /// matters: LoadBallStyle fills the styles and the template that BuildChart and
        /// BuildChartLine read, the charts must exist before lines are added to their Series, and
        /// BuildChartLine creates the 21 points that PrintLine writes by index. An exception is
        /// posted as a background verbose message and skips the remaining steps.
        /// </summary>
        public void Init()
        {
            try
            {
                LoadBallStyle();
                BuildChart(EditChartPanel, ref EditChart);
                // Both charts go into the same grid, each inside its own border; CustomChart is
                // added second, so it sits above EditChart in the grid.
                BuildCustomChart(EditChartPanel, ref CustomChart);

                // ManualLine, SilentLine and PerformanceLine live on EditChart, and CustomLineFake
                // and CustomLine on CustomChart; each starts with 21 points at -1.
                BuildChartLine(ref EditChart, ref ManualLine);
                BuildChartLine(ref CustomChart, ref CustomLineFake);
                BuildChartLine(ref CustomChart, ref CustomLine);

                BuildChartLine(ref EditChart, ref SilentLine);
                BuildChartLine(ref EditChart, ref PerformanceLine);

                // Every level array passed to PrintLine needs at least 21 entries, because it
                // reads indexes 0 to 20.
                PrintLine(ref ManualLine, ConstStrings.DefaultManualSpeedLevels);
                if (FunctionType  == "Fan")
                {
                    PrintLine(ref SilentLine, ConstStrings.KrakenXFanSilentSpeedLevels);
                    PrintLine(ref PerformanceLine, ConstStrings.KrakenXFanPerformanceSpeedLevels);

                    // CustomLineData feeds the draggable markers and CustomLineDataFake feeds the
                    // drawn curve; for a fan the drawn curve starts from the silent levels.
                    CustomLineData = CustomLinePlotInfo.SetLine(ConstStrings.DefaultCustomSpeedLevelsKrakenFan);
                    CustomLineDataFake = CustomLinePlotInfo.SetLine(ConstStrings.KrakenXFanSilentSpeedLevels);
                }
                else
                {
                    PrintLine(ref SilentLine, ConstStrings.KrakenXPumpSilentSpeedLevels);
                    PrintLine(ref PerformanceLine, ConstStrings.KrakenXPumpPerformanceSpeedLevels);

                    CustomLineData = CustomLinePlotInfo.SetLine(ConstStrings.DefaultCustomSpeedLevelsKrakenPump);
                    CustomLineDataFake = CustomLinePlotInfo.SetLine(ConstStrings.DefaultCustomSpeedLevelsKrakenPumpFake);
                }
                // Temp is the category (x) and Percentage the value (y); the drag handlers write
                // Percentage on these items to move the points.
                CustomLineFake.CategoryBinding = new PropertyNameDataPointBinding() { PropertyName = "Temp" };
                CustomLineFake.ValueBinding = new PropertyNameDataPointBinding() { PropertyName = "Percentage" };
                CustomLineFake.ItemsSource = CustomLineDataFake;

                CustomLine.CategoryBinding = new PropertyNameDataPointBinding() { PropertyName = "Temp" };
                CustomLine.ValueBinding = new PropertyNameDataPointBinding() { PropertyName = "Percentage" };
                // Ellipse_MouseDown expects its sender to be an Ellipse whose DataContext is a
                // CategoricalDataPoint, so this template is the grab target for dragging.
                CustomLine.PointTemplate = this.Resources["EllipsePointTemplate"] as DataTemplate;

                CustomLine.ItemsSource = CustomLineData;
                // CustomLine's stroke is transparent, so only its markers show; the visible curve
                // is CustomLineFake's stroke.
                CustomLine.Stroke = Brushes.Transparent;

                // The pushed action sets Cancel on all three temperature buttons, then Selected on
                // the one that matches SpeedChangeWith (2 liquid, 0 CPU, 1 GPU). Any other value
                // leaves all three in Cancel.
                DarkModeActionBucket.PushAction(this, () =>
                {
                    this.EditLiquidButton.Style = (Style)this.Resources["Cancel"];
                    this.EditCpuButton.Style = (Style)this.Resources["Cancel"];
                    this.EditGpuButton.Style = (Style)this.Resources["Cancel"];

                    if(SpeedChangeWith == 2)
                    {
                        this.EditLiquidButton.Style = (Style)this.Resources["Selected"];
                    }
                    else if(SpeedChangeWith == 0)
                    {
                        this.EditCpuButton.Style = (Style)this.Resources["Selected"];
                    }
                    else if(SpeedChangeWith == 1)
                    {
                        this.EditGpuButton.Style = (Style)this.Resources["Selected"];
                    }
                });
                // Replays the click on the current temperature button, which restyles the buttons
                // and redraws the custom curve. Unlike the dark-mode action, any value other than
                // 2 or 1 falls through to CPU.
                AccentColorActionBucket.PushAction(this, () =>
                {
                    if (SpeedChangeWith == 2)
                    {
                        TemperatureButton_MouseLeftButtonDown(EditLiquidButton, null);
                    }
                    else if (SpeedChangeWith == 1)
                    {
                        TemperatureButton_MouseLeftButtonDown(EditGpuButton, null);
                    }
                    else
                    {
                        TemperatureButton_MouseLeftButtonDown(EditCpuButton, null);
                    }
                });
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.BackgroundVerbose);
            }
        }
        #region variable

        /// <summary>
        /// Trackball line style; LoadBallStyle adds a black, visible, 1-pixel stroke to it.
        /// </summary>
        private Style _trackBallLineStyle = new Style
        {
            TargetType = typeof(Polyline)
        };
        /// <summary>
        /// LoadBallStyle sets the track info control to use _trackBallInfoValue. That template has
        /// no visual tree, so the chart's own info box has nothing to draw; Chart_TrackInfoUpdated
        /// shows the values in HoverCustomInfo instead.
        /// </summary>
        private Style _trackBallInfoStyle = new Style
        {
            TargetType = typeof(TrackBallInfoControl)
        };
        private ControlTemplate _trackBallInfoValue = new ControlTemplate()
        {
            TargetType = typeof(TrackBallInfoControl)
        };

        private DataTemplate _resources;
        private DataTemplate _trackBallStyle;
        /// <summary>
        /// Read from resources in LoadBallStyle; BuildChartLine assigns _trackBallStyle2 as the
        /// point template of every line it builds.
        /// </summary>
        private DataTemplate _trackBallStyle2;

        /// <summary>
        /// The charts are passed by ref to the Build methods but are never replaced, so these
        /// instances stay the ones on screen.
        /// </summary>
        public RadCartesianChart EditChart = new RadCartesianChart();
        public RadCartesianChart CustomChart = new RadCartesianChart();

        /// <summary>
        /// Each line has 21 points, and point i stands for i*5 °C (index 8 is 40 °C), as
        /// Chart_TrackInfoUpdated and Ellipse_MouseDown assume.
        /// </summary>
        public LineSeries ManualLine = new LineSeries();
        public LineSeries CustomLine = new LineSeries();
        public LineSeries CustomLineFake = new LineSeries();
        public LineSeries SilentLine = new LineSeries();
        public LineSeries PerformanceLine = new LineSeries();

        /// <summary>
        /// "Fan" selects the fan levels and the 25% drag floor; any other value takes the pump
        /// branch with a 60% floor.
        /// </summary>
        public string FunctionType = "";

        public List<CustomLinePlotInfo> CustomLineData;
        public List<CustomLinePlotInfo> CustomLineDataFake;
        /// <summary>
        /// Set only by Ellipse_MouseDown and cleared by CustomChartChanged. While it is non-null a
        /// drag is active, and the MouseMove handlers act only in that state.
        /// </summary>
        public CustomLinePlotInfo CustomDraggedItem;
        public CustomLinePlotInfo CustomDraggedItemFake;

        /// <summary>
        /// ModeComboBox index of the active mode: 0 manual, 1 silent, 2 performance, 3 and up a
        /// custom profile at CustomProfile[ModeIndex - 3].
        /// </summary>
        public int ModeIndex = 0;

        /// <summary>
        /// A deep copy made in UpdateSetting, so edits here do not touch the caller's list. Entry k
        /// is shown as combobox item k+3.
        /// </summary>
        public List<GarvanorComponentSetting.CustomProfileList> CustomProfile = null;

        /// <summary>
        /// Temperature source for the curve: 2 liquid, 0 CPU, 1 GPU.
        /// </summary>
        public int SpeedChangeWith = 2;

        /// <summary>
        /// Index into CoolingPage.KrakenXPage of the page that hosts this control; handlers use it
        /// to set IsProfileControlChanged and to drive the slider and manual line.
        /// </summary>
        public int PageIndex = 0;

        /// <summary>
        /// Last editable point and its temperature (11*5 = 55 °C for liquid, 15*5 = 75 °C for CPU
        /// or GPU). Points past the index are drawn at 100 on the fake line and hidden on the
        /// marker line, and clicks above the value are not dragged.
        /// </summary>
        public int CustomUpperLimitIndex = 11;
        public int CustomUpperLimitValue = 55;
        #endregion

        public CoolingKrakenXProfileControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads a mode, a custom profile list and a temperature source, then rebuilds the custom
        /// items in the combobox. It finishes by forcing a SelectionChanged so the matching line or
        /// chart is shown.
        /// </summary>
        public void UpdateSetting(int mode, List<GarvanorComponentSetting.CustomProfileList> custom,int speedwith)
        {
            try
            {
                // Moves a custom selection to index 1 before the custom items are removed below.
                // This also keeps the custom-curve refresh inside
                // TemperatureButton_MouseLeftButtonDown from running, since that refresh needs
                // SelectedIndex ≥ 3.
                if (ModeComboBox.SelectedIndex > 2)
                    ModeComboBox.SelectedIndex = 1;
                ModeIndex = mode;
                CustomProfile = DeepCloneHelper.DeepClone(custom);
                SpeedChangeWith = speedwith;
                // Replays the button click so SpeedChangeWith, the button styles and
                // CustomUpperLimitIndex/Value match the new source.
                if (SpeedChangeWith == 2)
                    TemperatureButton_MouseLeftButtonDown(EditLiquidButton, null);
                else if (SpeedChangeWith == 1)
                    TemperatureButton_MouseLeftButtonDown(EditGpuButton, null);
                else
                    TemperatureButton_MouseLeftButtonDown(EditCpuButton, null);
                // Keeps the three fixed modes and the last "new profile" item by removing from
                // index 3. With 6 items, two are removed.
                while (ModeComboBox.Items.Count > 4)
                    ModeComboBox.Items.RemoveAt(3);
                for (int i = 0; i < CustomProfile.Count; i++)
                {
                    // Inserting at Count - 1 keeps the "new profile" item last. Names Cb0, Cb1…
                    // match none of the fixed names, so SelectionChanged takes its custom branch
                    // for them.
                    ModeComboBox.Items.Insert(ModeComboBox.Items.Count - 1, new ComboBoxItem()
                    {
                        Content = CustomProfile[i].Name,
                        Name = "Cb" + i
                    });
                }
                // More than 6 items means three custom profiles (3 fixed + 3 + 1), so the add-new
                // entry is hidden; this caps custom profiles at three.
                if (ModeComboBox.Items.Count > 6)
                    CustomMode.Visibility = Visibility.Collapsed;
                else
                    CustomMode.Visibility = Visibility.Visible;
                // Clearing to -1 first makes the next assignment raise SelectionChanged even when
                // ModeIndex equals the current index; the handler returns at once on -1.
                ModeComboBox.SelectedIndex = -1;
                ModeComboBox.SelectedIndex = ModeIndex;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Fills the trackball styles and reads the templates from this control's resources, so it
        /// must run before BuildChart and BuildChartLine use them.
        /// </summary>
        private void LoadBallStyle()
        {
            _trackBallLineStyle.Setters.Add(new Setter
            {
                Property = Shape.StrokeProperty,
                Value = Brushes.Black
            });
            _trackBallLineStyle.Setters.Add(new Setter
            {
                Property = Shape.VisibilityProperty,
                Value = Visibility.Visible
            });
            _trackBallLineStyle.Setters.Add(new Setter
            {
                Property = Shape.StrokeThicknessProperty,
                Value = 1.0
            });
            _trackBallStyle = this.Resources["trackBallTemplate"] as DataTemplate;
            _trackBallStyle2 = this.Resources["trackBallTemplate2"] as DataTemplate;
            _trackBallInfoStyle.Setters.Add(new Setter
            {
                Property = TrackBallInfoControl.TemplateProperty,
                Value = _trackBallInfoValue
            });
            _resources = this.Resources["TextBlockResource"] as DataTemplate;
        }

        /// <summary>
        /// Moves the grabbed fan point to the pointer, snapped to a multiple of 5 and clamped to
        /// 25–100. Both the marker item and the fake-line item get the same Percentage, so the
        /// visible curve follows the marker.
        /// </summary>
        private void FanCustomChart_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (CustomDraggedItem != null)
                {
                    RadCartesianChart areaChart = (RadCartesianChart)sender;
                    DataTuple dataPoints = areaChart.ConvertPointToData(e.GetPosition(areaChart));
                    double FanSpeed = (double)dataPoints.SecondValue;
                    // Only pointer values with remainder 3 or more from a multiple of 5 are used.
                    // For example, 51 gives remainder 1 and is ignored, while 48.2 gives 3.2 and
                    // is used. Negative values give a negative remainder, so they are ignored too.
                    if ((double)dataPoints.SecondValue % 5 < 3)
                    {
                        return;
                    }
                    // Ceiling, then /5, round and *5 goes to the next multiple of 5. For 48.2:
                    // ceiling is 49, 49/5 = 9.8, rounded to 10, so 50. Inputs that pass the check
                    // above never produce a .5 to round.
                    FanSpeed = Math.Round(Math.Ceiling(FanSpeed) / 5) * 5;
                    if (FanSpeed > 100)
                    {
                        FanSpeed = 100;
                        CustomDraggedItem.Percentage = 100;
                        CustomDraggedItemFake.Percentage = 100;
                    }
                    else if (FanSpeed < 25)
                    {
                        FanSpeed = 25;
                        CustomDraggedItem.Percentage = 25;
                        CustomDraggedItemFake.Percentage = 25;
                    }
                    else
                    {
                        CustomDraggedItem.Percentage = FanSpeed;
                        CustomDraggedItemFake.Percentage = FanSpeed;
                    }
                    HoverFanSpeedValue2.Content = FanSpeed + "%";
                }
            }
            catch (Exception e2)
            {
                GlobalMessageQueue.PostMessage(e2.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Same snapping as the fan handler, but the pump curve is clamped to 60–100%.
        /// </summary>
        private void PumpCustomChart_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (CustomDraggedItem != null)
                {
                    RadCartesianChart areaChart = (RadCartesianChart)sender;
                    DataTuple dataPoints = areaChart.ConvertPointToData(e.GetPosition(areaChart));
                    double FanSpeed = (double)dataPoints.SecondValue;
                    if ((double)dataPoints.SecondValue % 5 < 3)
                    {
                        return;
                    }
                    FanSpeed = Math.Round(Math.Ceiling(FanSpeed) / 5) * 5;
                    if (FanSpeed > 100)
                    {
                        FanSpeed = 100;
                        CustomDraggedItem.Percentage = 100;
                        CustomDraggedItemFake.Percentage = 100;
                    }
                    else if (FanSpeed < 60)
                    {
                        FanSpeed = 60;
                        CustomDraggedItem.Percentage = 60;
                        CustomDraggedItemFake.Percentage = 60;
                    }
                    else
                    {
                        CustomDraggedItem.Percentage = FanSpeed;
                        CustomDraggedItemFake.Percentage = FanSpeed;
                    }
                    HoverFanSpeedValue2.Content = FanSpeed + "%";
                }
            }
            catch (Exception e2)
            {
                GlobalMessageQueue.PostMessage(e2.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Starts a drag on a custom marker and shows the hover box with the point's temperature
        /// and rounded speed.
        /// </summary>
        private void Ellipse_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataTuple dataPoints = CustomChart.ConvertPointToData(e.GetPosition(CustomChart));
                // FirstValue is the temperature category under the pointer. Points above the
                // current upper limit (55 or 75 °C) get no drag item, so the MouseMove handlers
                // ignore them.
                if ((int)dataPoints.FirstValue > CustomUpperLimitValue)
                {
                    CustomDraggedItem = null;
                    CustomDraggedItemFake = null;
                }
                else
                {
                    CustomDraggedItem = ((sender as Ellipse).DataContext as CategoricalDataPoint).DataItem as CustomLinePlotInfo;
                    // The matching fake-line item is found by position: temperature / 5, so 40 °C
                    // is index 8.
                    CustomDraggedItemFake = CustomLineFake.DataPoints[(int)dataPoints.FirstValue / 5].DataItem as CustomLinePlotInfo;
                }
                HoverCustomInfo2.Visibility = Visibility.Visible;

                // Rounds the pointer speed to the nearest multiple of 5 via ceiling. For example,
                // 42.3 becomes 43, 43/5 = 8.6, rounded to 9, so 45%.
                HoverFanSpeedValue2.Content = Math.Round(Math.Ceiling((double)dataPoints.SecondValue) / 5) * 5 + "%";
                HoverTemperatureValue2.Content = (int)dataPoints.FirstValue + "°C";
            }
            catch (Exception e2)
            {
                GlobalMessageQueue.PostMessage(e2.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Commits a finished drag. It makes the curve non-decreasing up to CustomUpperLimitIndex,
        /// then stores all 21 fake-line values and the typed name into the selected custom profile.
        /// Without an active drag it does nothing.
        /// </summary>
        private void CustomChartChanged()
        {
            try
            {
                if (CustomDraggedItem != null)
                {
                    // A single forward pass raises each point to at least its left neighbour.
                    // Because each step uses the already raised value, a dip carries forward: 40,
                    // 60, 50, 45 becomes 40, 60, 60, 60. Both lines are raised separately.
                    for (int i = 0; i < CustomUpperLimitIndex; i++)
                        if (CustomLine.DataPoints[i].Value > CustomLine.DataPoints[i + 1].Value)
                        {
                            CustomLine.DataPoints[i + 1].Value = CustomLine.DataPoints[i].Value;
                            CustomLineFake.DataPoints[i + 1].Value = CustomLineFake.DataPoints[i].Value;
                        }
                    // A fresh 21-byte array is filled from the fake line, so indexes beyond the
                    // limit store the 100 that PrintCustomLineFake wrote. The byte cast drops any
                    // fraction.
                    CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve = new byte[21];
                    CustomProfile[ModeComboBox.SelectedIndex - 3].Name = CustomNameTextBox.Text.ToString();
                    for (int i = 0; i < 21; i++)
                        CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve[i] = (byte)CustomLineFake.DataPoints[i].Value;
                    CoolingPage.KrakenXPage[PageIndex].IsProfileControlChanged  = true;
                    CustomDraggedItem = null;
                    CustomDraggedItemFake = null;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Commits the drag when the button is released over the chart.
        /// </summary>
        private void CustomChart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CustomChartChanged();
        }

        /// <summary>
        /// Also commits when the pointer leaves the chart, so a drag released outside it is still
        /// saved and cleared.
        /// </summary>
        private void CustomChart_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            CustomChartChanged();
        }

        /// <summary>
        /// Sets up EditChart: collapsed axes, a trackball that reports data to
        /// Chart_TrackInfoUpdated, and a bordered wrapper added to the grid.
        /// </summary>
        public void BuildChart(Grid grid, ref RadCartesianChart chart)
        {
            try
            {
                ChartTrackBallBehavior behaviors = new ChartTrackBallBehavior
                {
                    ShowTrackInfo = true
                };
                behaviors.ShowIntersectionPoints = true;
                // Removing each handler before adding it keeps repeated builds of the same chart
                // from subscribing twice.
                behaviors.TrackInfoUpdated -= Chart_TrackInfoUpdated;
                behaviors.TrackInfoUpdated += Chart_TrackInfoUpdated;
                chart.FocusVisualStyle = null;
                // A range of -0.5 to 102 leaves a little room around the 0 and 100 levels. Points
                // at -1 or -10 fall below the range, so they do not show.
                chart.VerticalAxis = new LinearAxis()
                {
                    Minimum = -0.5,
                    Maximum = 102,
                    Visibility = Visibility.Collapsed,
                    TickThickness = 0,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAxis = new CategoricalAxis()
                {
                    TickThickness = 0,
                    Visibility = Visibility.Collapsed,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                chart.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                // MinWidth and MinHeight come from the grid's explicit size. If the grid has none,
                // Width is NaN, which MinWidth rejects; the catch then posts the error and the
                // chart is not added.
                chart.MinWidth = grid.Width;
                chart.MinHeight = grid.Height;

                chart.Behaviors.Add(behaviors);
                chart.TrackBallLineStyle = this._trackBallLineStyle;
                chart.TrackBallInfoStyle = this._trackBallInfoStyle;
                chart.MouseLeave -= ChartGrid_MouseLeave;
                chart.MouseLeave += ChartGrid_MouseLeave;
                // The chart sits inside a border whose left and bottom edges are drawn as the axis
                // lines; DrawAxis copies MinWidth and MinHeight, so it must run after they are
                // set.
                Border axisBorder = new Border();
                DrawAxis(chart, axisBorder);
                axisBorder.Child = chart;
                grid.Children.Add(axisBorder);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Sets up CustomChart like EditChart but without a trackball, and wires the drag handlers
        /// instead.
        /// </summary>
        public void BuildCustomChart(Grid grid, ref RadCartesianChart chart)
        {
            try
            {
                chart.FocusVisualStyle = null;
                chart.VerticalAxis = new LinearAxis()
                {
                    Minimum = -0.5,
                    Maximum = 102,
                    Visibility = Visibility.Collapsed,
                    TickThickness = 0,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAxis = new CategoricalAxis()
                {
                    TickThickness = 0,
                    Visibility = Visibility.Collapsed,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                chart.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                chart.MinWidth = grid.Width;
                chart.MinHeight = grid.Height;
                // The fan or pump move handler is chosen once, at build time, so FunctionType must
                // already be set when Init runs.
                if (FunctionType == "Fan")
                {
                    chart.MouseMove -= FanCustomChart_MouseMove;
                    chart.MouseMove += FanCustomChart_MouseMove;
                }
                else
                {
                    chart.MouseMove -= PumpCustomChart_MouseMove;
                    chart.MouseMove += PumpCustomChart_MouseMove;
                }
                chart.MouseUp -= CustomChart_MouseUp;
                chart.MouseLeave -= CustomChart_MouseLeave;
                chart.MouseUp += CustomChart_MouseUp;
                chart.MouseLeave += CustomChart_MouseLeave;
                
                Border axisBorder = new Border();
                DrawAxis(chart, axisBorder);
                axisBorder.Child = chart;
                grid.Children.Add(axisBorder);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Gives the line the accent brush, adds it to the chart and fills it with 21 placeholder
        /// points at -1, which sit below the axis minimum of -0.5 until a Print method writes real
        /// values.
        /// </summary>
        private void BuildChartLine(ref RadCartesianChart chart, ref LineSeries line)
        {
            try
            {
                line.Stroke = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                line.StrokeThickness = 1;
                chart.Series.Add(line);
                for (var i = 0; i < 21; i++)
                {
                    line.DataPoints.Add(new CategoricalDataPoint()
                    {
                        Value = -1
                    });
                    // PointTemplate belongs to the whole series, so setting it for any i from 6 to
                    // 11 applies _trackBallStyle2 to all points of the line.
                    if (i > 5 && i < 12)
                        line.PointTemplate =_trackBallStyle2;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Sizes the border to the chart and draws only a 1-pixel gray left and bottom edge.
        /// </summary>
        private void DrawAxis(RadCartesianChart chart, Border axisBorder)
        {
            axisBorder.Width = chart.MinWidth;
            axisBorder.Height = chart.MinHeight;
            axisBorder.BorderThickness = new Thickness(1, 0, 0, 1);
            axisBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(150, 150, 150));
            axisBorder.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            axisBorder.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            axisBorder.Margin = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Copies 21 levels onto the line, one per 5 °C. It has no catch of its own, so an array
        /// shorter than 21 throws to the caller.
        /// </summary>
        public void PrintLine(ref LineSeries line, byte[] points)
        {
            for (int i = 0; i < 21; i++)
            {
                line.DataPoints[i].Value = (double)points[i];
            }
        }

        /// <summary>
        /// Draws the visible custom curve. Points up to and including CustomUpperLimitIndex take
        /// the stored levels and later points are forced to 100. For liquid (limit 11), 0–55 °C
        /// follow the profile and 60–100 °C show 100%.
        /// </summary>
        public void PrintCustomLineFake(ref LineSeries line, byte[] points)
        {
            try
            {
                for (int i = 0; i < 21; i++)
                {
                    if (i <= CustomUpperLimitIndex)
                        line.DataPoints[i].Value = (double)points[i];
                    else
                        line.DataPoints[i].Value = 100;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Shows markers only from index 5 to CustomUpperLimitIndex; other points go to -10, below
        /// the axis minimum, so they are neither seen nor grabbed. For liquid, only 25–55 °C can be
        /// dragged.
        /// </summary>
        public void PrintCustomLine(ref LineSeries line, byte[] points)
        {
            try
            {
                for (int i = 0; i < 21; i++)
                {
                    if (i > CustomUpperLimitIndex || i < 5)
                    {
                        line.DataPoints[i].Value = -10;
                    }
                    else
                        line.DataPoints[i].Value = (double)points[i];
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Fills the hover box on EditChart. The point index comes from the last reported data
        /// point, and its speed is read from the line that matches the combobox index.
        /// </summary>
        private void Chart_TrackInfoUpdated(object sender, TrackBallInfoEventArgs e)
        {
            try
            {
                int index = 0;
                foreach (DataPointInfo info in e.Context.DataPointInfos)
                {
                    // Each header is the point's label; a missing label throws, and the catch
                    // posts it.
                    info.DisplayHeader = info.DataPoint.Label.ToString();
                    index = info.DataPoint.Index;
                }
                HoverCustomInfo.Visibility = Visibility.Visible;
                int tempmode = ModeComboBox.SelectedIndex;
                if (tempmode == 0)
                {
                    HoverFanSpeedValue.Content = ManualLine.DataPoints[index].Value + "%";
                }
                else if (tempmode == 1)
                {
                    HoverFanSpeedValue.Content = SilentLine.DataPoints[index].Value + "%";
                }
                else if (tempmode == 2)
                {
                    HoverFanSpeedValue.Content = PerformanceLine.DataPoints[index].Value + "%";
                }
                else
                {
                    // Any index of 3 or more reads the speed from CustomLine.
                    HoverFanSpeedValue.Content = CustomLine.DataPoints[index].Value + "%";
                }
                // Temperature is index * 5, so index 8 shows 40 °C.
                HoverTemperatureValue.Content = index * 5 + "°C";
            }
            catch (Exception e2)
            {
                GlobalMessageQueue.PostMessage(e2.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Clears and hides the hover box when the pointer leaves EditChart.
        /// </summary>
        private void ChartGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            HoverCustomInfo.Visibility = Visibility.Hidden;
            HoverFanSpeedValue.Content = "";
            HoverTemperatureValue.Content = "";
        }

        /// <summary>
        /// Shows the line or chart for the chosen mode and keeps ModeIndex in step with it. Items
        /// are told apart by Name: the three fixed names, "CustomMode" for the add-new entry, and
        /// anything else for a saved custom profile.
        /// </summary>
        private void ModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // -1 is set on purpose by UpdateSetting and can follow an item removal, so it must
                // not be treated as a mode.
                if (ModeComboBox.SelectedIndex == -1)
                    return;
                string SelectedString = ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Name;
                ManualLine.Visibility = Visibility.Hidden;
                SilentLine.Visibility = Visibility.Hidden;
                PerformanceLine.Visibility = Visibility.Hidden;
                CustomChart.Visibility = Visibility.Hidden;
                NameCustomProfile.Visibility = Visibility.Hidden;
                DeleteCustomButton.Visibility = Visibility.Hidden;
                HoverCustomInfo2.Visibility = Visibility.Hidden;
                // Everything is hidden first, so exactly the selected mode's parts end up visible;
                // only the manual mode shows the page slider again.
                CoolingPage.KrakenXPage[PageIndex].HideSlider(FunctionType);
                if (SelectedString == "ManualMode")
                {
                    CoolingPage.KrakenXPage[PageIndex].ShowSlider(FunctionType);
                    ManualLine.Visibility = Visibility.Visible;
                    ModeIndex = ModeComboBox.SelectedIndex;
                }
                else if (SelectedString == "SilentMode")
                {
                    SilentLine.Visibility = Visibility.Visible;
                    ModeIndex = ModeComboBox.SelectedIndex;
                }
                else if (SelectedString == "PerformanceMode")
                {
                    PerformanceLine.Visibility = Visibility.Visible;
                    ModeIndex = ModeComboBox.SelectedIndex;
                }
                else if (SelectedString == "CustomMode")
                {
                    CustomChart.Visibility = Visibility.Visible;
                    // Number for the new profile's default name. With 4 items (no custom profiles
                    // yet) it is 1, so the default name ends in " 1".
                    int index = ModeComboBox.Items.Count - 3;
                    ModeComboBox.Items.Insert(ModeComboBox.Items.Count - 1, new ComboBoxItem()
                    {
                        Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + index,
                        Name = "C" + index
                    });
                    CustomNameTextBox.Text = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + index;
                    if (ModeComboBox.Items.Count > 6)
                        CustomMode.Visibility = Visibility.Collapsed;
                    // Selects the item just inserted (Count - 2). This re-enters the handler in
                    // the custom branch, which adds the matching CustomProfile entry and sets
                    // ModeIndex.
                    ModeComboBox.SelectedIndex = ModeComboBox.Items.Count - 2;
                }
                else
                {
                    CustomChart.Visibility = Visibility.Visible;
                    NameCustomProfile.Visibility = Visibility.Visible;
                    DeleteCustomButton.Visibility = Visibility.Visible;
                    CustomNameTextBox.Text = ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Content.ToString();
                    // True when a stored profile exists at this position. When its name differs
                    // from the combobox text, the curve is still drawn, and the profile gets its
                    // own copy of the curve array.
                    if (CustomProfile.Count > ModeComboBox.SelectedIndex - 3)
                    {
                        if (CustomProfile[ModeComboBox.SelectedIndex - 3].Name != (string)CustomNameTextBox.Text.ToString())
                        {
                            PrintCustomLineFake(ref CustomLineFake, CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                            PrintCustomLine(ref CustomLine, CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                            CustomProfile[ModeComboBox.SelectedIndex - 3].Name = CustomProfile[ModeComboBox.SelectedIndex - 3].Name;
                            CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve = CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve.ToArray();
                        }
                        else
                        {
                            PrintCustomLineFake(ref CustomLineFake, CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                            PrintCustomLine(ref CustomLine, CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                        }
                    }
                    else if (CustomProfile.Count > 0 && CustomProfile.Count>ModeComboBox.SelectedIndex-3 && CustomProfile[ModeComboBox.SelectedIndex - 3].Name!=null)
                    {
                        PrintCustomLineFake(ref CustomLineFake, CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                        PrintCustomLine(ref CustomLine, CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                    }
                    else
                    {
                        // A new profile starts from the fan silent levels or the pump default
                        // curve, each copied with ToArray so the shared arrays are not changed by
                        // later edits.
                        if (FunctionType == "Fan")
                        {
                            CustomProfile.Add(new GarvanorComponentSetting.CustomProfileList()
                            {
                                Name = CustomNameTextBox.Text.ToString(),
                                SpeedTempCurve = ConstStrings.KrakenXFanSilentSpeedLevels.ToArray()
                            });
                        }
                        else
                        {
                            CustomProfile.Add(new GarvanorComponentSetting.CustomProfileList()
                            {
                                Name = CustomNameTextBox.Text.ToString(),
                                SpeedTempCurve = ConstStrings.DefaultCustomSpeedLevelsKrakenPumpFake.ToArray()
                            });
                        }
                        PrintCustomLineFake(ref CustomLineFake, CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                        PrintCustomLine(ref CustomLine, CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                    }
                    ModeIndex = ModeComboBox.SelectedIndex;
                }
                CoolingPage.KrakenXPage[PageIndex].IsProfileControlChanged  = true;
            }
            catch (Exception e2)
            {
                GlobalMessageQueue.PostMessage(e2.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Renames the selected custom profile as the user types, limited to 20 characters, and
        /// mirrors the name into the combobox item.
        /// </summary>
        private void CustomNameTextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (CustomNameTextBox.Text.ToString().Length < 21)
                    CustomProfile[ModeComboBox.SelectedIndex - 3].Name = CustomNameTextBox.Text.ToString();
                else
                {
                    // Longer text is cut back to 20 characters and the caret is put back at the
                    // end, so typing continues in place.
                    string s = CustomNameTextBox.Text.ToString().Remove(20);
                    CustomNameTextBox.Text = s;
                    CustomProfile[ModeComboBox.SelectedIndex - 3].Name = s;
                    CustomNameTextBox.Select(s.Length, 0);
                }
                ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Content = CustomProfile[ModeComboBox.SelectedIndex - 3].Name;
                CoolingPage.KrakenXPage[PageIndex].IsProfileControlChanged  = true;
            }
            catch (Exception e2)
            {
                GlobalMessageQueue.PostMessage(e2.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Deletes the selected custom profile and its combobox item, then selects silent mode
        /// (index 1).
        /// </summary>
        private void DeleteCustomButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The profile is removed using SelectedIndex before the item is removed, because
                // removing the selected item changes the selection.
                CustomProfile.RemoveAt(ModeComboBox.SelectedIndex - 3);
                ModeComboBox.Items.Remove(ModeComboBox.Items[ModeComboBox.SelectedIndex]);
                // After a delete there are at most two custom profiles, so the add-new entry is
                // shown again.
                if (ModeComboBox.Items.Count > 6)
                    CustomMode.Visibility = Visibility.Collapsed;
                else
                    CustomMode.Visibility = Visibility.Visible;
                ModeComboBox.SelectedIndex = 1;
                CoolingPage.KrakenXPage[PageIndex].IsProfileControlChanged  = true;
            }
            catch (Exception e2)
            {
                GlobalMessageQueue.PostMessage(e2.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Switches the temperature source. The sender must be a Label, and the event args are not
        /// read, so callers pass null. Liquid limits editing to index 11 (55 °C), and CPU or GPU to
        /// index 15 (75 °C).
        /// </summary>
        private void TemperatureButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Label enableTextBox = (Label)sender;
                if (enableTextBox.Name == "EditLiquidButton")
                {
                    SpeedChangeWith = 2;
                    SelectTempTextButton(EditLiquidButton);

                    CustomUpperLimitIndex = 11;
                    CustomUpperLimitValue = 55;
                }
                else if (enableTextBox.Name == "EditCpuButton")
                {
                    SpeedChangeWith = 0;
                    SelectTempTextButton(EditCpuButton);

                    CustomUpperLimitIndex = 15;
                    CustomUpperLimitValue = 75;
                }
                else if (enableTextBox.Name == "EditGpuButton")
                {
                    SpeedChangeWith = 1;
                    SelectTempTextButton(EditGpuButton);

                    CustomUpperLimitIndex = 15;
                    CustomUpperLimitValue = 75;
                }
                // The host page redraws its manual line for fan or pump; any FunctionType other
                // than "Fan" counts as pump.
                if (FunctionType == "Fan")
                {
                    CoolingPage.KrakenXPage[PageIndex].UpdateManualLine("Fan");
                }
                else
                {
                    CoolingPage.KrakenXPage[PageIndex].UpdateManualLine("Pump");
                }

                // Redraws a selected custom curve under the new limit and writes the fake line
                // back into the profile. Points past the limit are stored as 100, so going from
                // CPU to liquid turns 60–75 °C into 100%.
                if (CustomChart.Visibility == Visibility.Visible && ModeComboBox.SelectedIndex != -1 && ModeComboBox.SelectedIndex - 3>=0)
                {
                    PrintCustomLineFake(ref CustomLineFake, CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                    PrintCustomLine(ref CustomLine, CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);

                    for (int i = 0; i < 21; i++)
                        CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve[i] = (byte)CustomLineFake.DataPoints[i].Value.Value;
                }
                CoolingPage.KrakenXPage[PageIndex].IsProfileControlChanged  = true;
            }
            catch (Exception e2)
            {
                GlobalMessageQueue.PostMessage(e2.StackTrace, MessageType.BackgroundVerbose);
            }
        }
        /// <summary>
        /// Labels the temperature axis and marks the given button as selected. SpeedChangeWith must
        /// already hold the new source, because the label text is taken from it.
        /// </summary>
        public void SelectTempTextButton(Label enableTextBox)
        {
            try
            {
                string temp = "";
                if (SpeedChangeWith == 2)
                    temp = MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo);
                else if (SpeedChangeWith == 1)
                    temp = "GPU";
                else
                    temp = "CPU";
                TemperatureLabel2.Content = temp + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);

                EditLiquidButton.Style = (Style)this.Resources["Cancel"];
                EditCpuButton.Style = (Style)this.Resources["Cancel"];
                EditGpuButton.Style = (Style)this.Resources["Cancel"];
                enableTextBox.Style = (Style)this.Resources["Selected"];
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.BackgroundVerbose);
            }
        }

        /// <summary>
        /// Sets all visible texts from MainWindow's resource manager and culture. The pump title
        /// and speed labels use fixed English words around the looked-up parts.
        /// </summary>
        public void ChangeLanguage()
        {
            if (FunctionType == "Fan")
            {
                Title.Content = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("ControlMode", MainWindow.MycultureInfo);
                FanRPMStringText2.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
                HoverFanSpeedString.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
                HoverFanSpeedString2.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            }
            else
            {
                Title.Content = "Pump " + MainWindow.MyresourceManager.GetString("ControlMode", MainWindow.MycultureInfo);
                FanRPMStringText2.Content = "PUMP" + " " + MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
                HoverFanSpeedString.Content = "PUMP" + " " + MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
                HoverFanSpeedString2.Content = "PUMP" + " " + MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            }
            string temp = "";
            // Uses the same source mapping as SelectTempTextButton, so the label matches the
            // selected temperature button.
            if (SpeedChangeWith == 2)
                temp = MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo);
            else if (SpeedChangeWith == 1)
                temp = "GPU";
            else
                temp = "CPU";
            TemperatureLabel2.Content = temp + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);

            ManualMode.Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
            SilentMode.Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
            PerformanceMode.Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);

            CustomMode.Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";
            NameProfileLB.Content = MainWindow.MyresourceManager.GetString("NameProfile", MainWindow.MycultureInfo);
            HoverTemperatureString.Content = MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            EditLiquidButton.Content = MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo);

            TempControlLabel.Content= MainWindow.MyresourceManager.GetString("TempControl", MainWindow.MycultureInfo);
        }
    }
}
