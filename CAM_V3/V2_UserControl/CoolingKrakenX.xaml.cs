/*
 * Drives a WPF panel for a liquid cooler that has a fan and a pump. A view mode plots the saved
 * speed curve for one of the two, and an edit mode lets FanControl and PumpControl change the
 * mode, custom profiles and manual speed. Saved settings live in
 * CoolingPage.KrakenXSettings[SettingIndex], while edits go into TemporarySettings, a deep copy
 * made by UpdateSettingUI, and IsChanged compares the two to drive the Save and Cancel buttons.
 * Init must run first to build the Telerik chart and hook the handlers. UpdateSettingUI then
 * clears IsFirstRun, which until then makes refreshes, slider handlers and change checks return
 * early.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.IconByCode;
using CAMV2.V2_Class;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using CAMV2.Data;
using CAMV2.Hardware.Detect;
using Brushes = System.Windows.Media.Brushes;

#endregion

namespace CAMV2.V2_UserControl
{
    /// <summary>
    ///     Interaction logic for CoolingKrakenX.xaml
    /// </summary>
    public partial class CoolingKrakenX : UserControl
    {
        /// <summary>
        /// Set on every UpdateDataUI call and used only by the save handler. UpdateDataUI must have
        /// run before a save while the realtime server is connected, or the Invoke call has no
        /// connection to use.
        /// </summary>
        private ServerConnection _connection;

        #region Chart Style

        /// <summary>
        /// Style for the vertical trackball line. LoadBallStyle fills in its setters before
        /// BuildChart assigns it to the chart.
        /// </summary>
        private readonly Style _trackBallLineStyle = new Style
        {
            TargetType = typeof (Polyline)
        };

        /// <summary>
        /// Trackball info style whose only setter, added in LoadBallStyle, swaps in the empty
        /// _trackBallInfoValue template.
        /// </summary>
        private readonly Style _trackBallInfoStyle = new Style
        {
            TargetType = typeof (TrackBallInfoControl)
        };

        /// <summary>
        /// Template with no visual tree, handed to the trackball info control through
        /// _trackBallInfoStyle.
        /// </summary>
        private readonly ControlTemplate _trackBallInfoValue = new ControlTemplate
        {
            TargetType = typeof (TrackBallInfoControl)
        };

        /// <summary>
        /// DataTemplate resources looked up by key in LoadBallStyle. Each is null if the key is
        /// missing or holds another type, because the lookups use "as".
        /// </summary>
        private DataTemplate _resources;
        private DataTemplate _trackBallStyle;
        private DataTemplate _trackBallStyle2;
        #endregion

        #region Varible

        /// <summary>
        /// Chart for the view mode. BuildChart sets it up and places it inside ViewChartPanel, and
        /// both view lines are added to it.
        /// </summary>
        public RadCartesianChart ViewChart = new RadCartesianChart();
        public LineSeries FanViewLine = new LineSeries();
        public LineSeries PumpViewLine = new LineSeries();
        /// <summary>
        /// Working copy of the settings that the edit controls change. Index 0 of CoolingPage is
        /// the fan and index 1 is the pump throughout this class.
        /// </summary>
        public KrakenXSettingStructure TemporarySettings = new KrakenXSettingStructure();
        /// <summary>
        /// Index into CoolingPage.KrakenXSettings for the saved settings this control shows and
        /// saves.
        /// </summary>
        public int SettingIndex = 0;
        /// <summary>
        /// Stays true until the first UpdateSettingUI finishes. While true, RefreshView,
        /// UpdateManualLine, the slider handlers, DisableButton and IsChanged do nothing, and the
        /// change event is not raised.
        /// </summary>
        public bool IsFirstRun = true;

        /// <summary>
        /// Set by ShowSlider and cleared by HideSlider. While set, UpdateDataUI shows the manual
        /// speed from TemporarySettings in place of the live speed.
        /// </summary>
        public bool IsFanManualModeShowing = false;
        public bool IsPumpManualModeShowing = false;

        /// <summary>
        /// Either "Fan" or "Pump". It picks which curve RefreshView shows and which button is
        /// highlighted.
        /// </summary>
        public string ShowViewChartType = "Fan";

        private bool _isProfileControlChanged = false;

        /// <summary>
        /// Backing delegate for ProfileControlChanged. It is null while no handler is attached.
        /// </summary>
        private Action _action;

        /// <summary>
        /// The add and remove accessors update _action without a lock. Each reads the current
        /// delegate, builds a combined or reduced one, and swaps it in only if no other thread
        /// replaced _action meanwhile; otherwise it loops and tries again.
        /// </summary>
        public event Action ProfileControlChanged
        {
            add
            {
                // Delegate.Combine with a null first argument returns the added handler alone, so
                // the first subscription works on an empty field.
                var oldValue = _action;
                Action comparand;
                do
                {
                    comparand = oldValue;
                    var newValue = (Action) Delegate.Combine(comparand, value);
                    // CompareExchange returns the value that was in the field. If that differs
                    // from comparand, another thread changed _action and the loop repeats with the
                    // newer value.
                    oldValue = System.Threading.Interlocked.CompareExchange(ref _action, newValue, comparand);
                } while (oldValue != comparand);
            }
            remove
            {
                var oldValue = _action;
                Action comparand;
                do
                {
                    comparand = oldValue;
                    // Delegate.Remove returns null when the last handler is removed, which puts
                    // _action back to its empty state.
                    var newValue = (Action) Delegate.Remove(comparand, value);
                    oldValue = System.Threading.Interlocked.CompareExchange(ref _action, newValue, comparand);
                } while (oldValue != comparand);
            }
        }

        /// <summary>
        /// Setting this to true raises ProfileControlChanged, but only when a handler exists and
        /// the first settings load has finished. Setting it to false only stores the flag.
        /// </summary>
        public bool IsProfileControlChanged
        {
            get { return _isProfileControlChanged; }
            set
            {
                _isProfileControlChanged = value;
                if (_action != null)
                if (_isProfileControlChanged && IsFirstRun != true)
                    _action();
            }
        }
        #endregion

        #region Function

        public CoolingKrakenX()
        {
            InitializeComponent();
        }

        public void Init()
        {
            // LoadBallStyle must run before BuildChart and BuildChartLine, because those read the
            // styles and templates it fills in.
            try
            {
                LoadBallStyle();
                FanControl.FunctionType = "Fan";
                PumpControl.FunctionType = "Pump";

                Logo.PathFill.Width = 25;
                Logo.PathFill.Height = 25;

                // Each line gets 21 placeholder points at -1, and then the default speed levels
                // are drawn before any settings arrive.
                BuildChart(ViewChartPanel, ref ViewChart);
                BuildChartLine(ref ViewChart, ref FanViewLine);
                BuildChartLine(ref ViewChart, ref PumpViewLine);
                PrintLine(ref FanViewLine, ConstStrings.DefaultManualSpeedLevels);
                PrintLine(ref PumpViewLine, ConstStrings.DefaultManualSpeedLevels);

                FanControl.Init();
                PumpControl.Init();

                // Copies each control's mode, speed source and a deep clone of its custom profiles
                // into TemporarySettings. The clone keeps later edits inside the control from
                // changing the working copy in place. The handler then re-enables or disables Save
                // depending on whether anything now differs from the saved settings.
                ProfileControlChanged += () =>
                {
                    TemporarySettings.CoolingPage[0].Mode = FanControl.ModeIndex;
                    TemporarySettings.CoolingPage[0].CustomProfile =
                        DeepCloneHelper.DeepClone(FanControl.CustomProfile);
                    TemporarySettings.CoolingPage[0].SpeedChangeWith = FanControl.SpeedChangeWith;

                    TemporarySettings.CoolingPage[1].Mode = PumpControl.ModeIndex;
                    TemporarySettings.CoolingPage[1].CustomProfile =
                        DeepCloneHelper.DeepClone(PumpControl.CustomProfile);
                    TemporarySettings.CoolingPage[1].SpeedChangeWith = PumpControl.SpeedChangeWith;

                    DisableButton(IsChanged());
                };
				// Registered against this control so a theme change can restyle the two buttons.
				// It resets both to "Cancel" and then marks the one matching ShowViewChartType as
				// "Selected", because the new theme brings new style resources.
				DarkModeActionBucket.PushAction(this, () =>
                {
                    FanButton.Style = (Style) Resources["Cancel"];
                    PumpButton.Style = (Style) Resources["Cancel"];
                    if (ShowViewChartType == "Fan")
                    {
                        FanButton.Style = (Style) Resources["Selected"];
                    }
                    else if (ShowViewChartType == "Pump")
                    {
                        PumpButton.Style = (Style) Resources["Selected"];
                    }
                });
                // When the accent colour changes, this replays a click on the currently selected
                // button. That re-highlights it and redraws the view through RefreshView.
                AccentColorActionBucket.PushAction(this, () =>
                {
                    if (ShowViewChartType == "Fan")
                    {
                        ViewButton_MouseLeftButtonDown(FanButton, null);
                    }
                    else if (ShowViewChartType == "Pump")
                    {
                        ViewButton_MouseLeftButtonDown(PumpButton, null);
                    }
                });
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }
        }

        /// <summary>
        /// Fills in the live readings. Labels ending in 1 belong to the view panel and labels
        /// ending in 2 to the edit panel. Any exception is posted to GlobalMessageQueue and the
        /// remaining labels are left as they were.
        /// </summary>
        public void UpdateDataUI(KrakenX data, ServerConnection connection)
        {
            #region Update DataUI

            try
            {
                _connection = connection;
                ComponentTitle.Content = "KRAKEN " + data.Name;
                EditKrakenNameString.Content = data.Name;

                FanSpeedValue1.Content = data.FanSpeed + "%";
                FanRPMValue1.Content = data.FanRPM.ToString();
                CommonMethod.DegreeTransfer(Math.Round(data.LiquidTemperature, 0), LiquidValue1);
                PumpValue1.Content = data.PumpRPM.ToString();

                // In manual mode the edit panel shows the pending manual speed instead of the live
                // one, and a stored value of -1 appears as "N/A".
                if (IsFanManualModeShowing)
                    FanSpeedValue2.Content = string.Concat(TemporarySettings.CoolingPage[0].ManualSpeed, " %")
                        .Replace("-1", "N/A");
                else
                    FanSpeedValue2.Content = data.FanSpeed + "%";
                FanRPMValue2.Content = data.FanRPM.ToString();
                CommonMethod.DegreeTransfer(Math.Round(data.LiquidTemperature, 0), LiquidValue2);
                if (IsPumpManualModeShowing)
                    PumpSpeedValue2.Content = string.Concat(TemporarySettings.CoolingPage[1].ManualSpeed, " %")
                        .Replace("-1", "N/A");
                else
                    PumpSpeedValue2.Content = data.PumpSpeed + "%";
                PumpValue2.Content = data.PumpRPM.ToString();
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }

            #endregion
        }

        /// <summary>
        /// Loads saved settings into the control. It deep-clones them into TemporarySettings so
        /// edits do not touch the saved copy, pushes each mode and profile list to the two
        /// controls, sets the sliders and draws the manual lines. It ends by clearing IsFirstRun
        /// and refreshing the view.
        /// </summary>
        public void UpdateSettingUI(KrakenXSettingStructure data)
        {
            #region Update SetingUI

            try
            {
                TemporarySettings = DeepCloneHelper.DeepClone(data);
                // A null profile list is replaced by an empty list in both the working copy and
                // the saved copy. IsChanged and RefreshView read Count and index these lists
                // directly.
                if (TemporarySettings.CoolingPage[0].CustomProfile == null)
                {
                    TemporarySettings.CoolingPage[0].CustomProfile = new List<GarvanorComponentSetting.CustomProfileList>();
                    CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].CustomProfile =
                        new List<GarvanorComponentSetting.CustomProfileList>();
                }
                if (TemporarySettings.CoolingPage[1].CustomProfile == null)
                {
                    TemporarySettings.CoolingPage[1].CustomProfile = new List<GarvanorComponentSetting.CustomProfileList>();
                    CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].CustomProfile =
                        new List<GarvanorComponentSetting.CustomProfileList>();
                }

                FanControl.UpdateSetting(data.CoolingPage[0].Mode, data.CoolingPage[0].CustomProfile,
                    data.CoolingPage[0].SpeedChangeWith);
                PumpControl.UpdateSetting(data.CoolingPage[1].Mode, data.CoolingPage[1].CustomProfile,
                    data.CoolingPage[1].SpeedChangeWith);
                // After the first load, IsFirstRun is false, so changing a slider value here runs
                // its ValueChanged handler, which writes the rounded value back into
                // TemporarySettings.
                FanManualSlider.Value = data.CoolingPage[0].ManualSpeed;
                PumpManualSlider.Value = data.CoolingPage[1].ManualSpeed;
                var tmp = (byte) Math.Round(FanManualSlider.Value, 0);
                // A manual line is 21 points at the same speed, with every index from
                // CustomUpperLimitIndex up to 20 forced to 100. For example, a speed of 40 with a
                // limit index of 18 gives points 0 to 17 at 40 and points 18 to 20 at 100.
                var points = new[] {tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp};
                for (var i = FanControl.CustomUpperLimitIndex; i < 21; i++) points[i] = 100;
                PrintLine(ref FanControl.ManualLine, points);
                tmp = (byte) Math.Round(PumpManualSlider.Value, 0);
                points = new[] {tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp};
                for (var i = FanControl.CustomUpperLimitIndex; i < 21; i++) points[i] = 100;
                PrintLine(ref PumpControl.ManualLine, points);

                // Cleared before RefreshView, since RefreshView returns at once while this flag is
                // set.
                IsFirstRun = false;

                RefreshView();
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }

            #endregion
        }

        #region Edit Method
        /// <summary>
        /// Switches from view to edit mode. It hides every other cooling page, shows the back
        /// button, grows the panel to 655 high and swaps the two panels' visibility.
        /// </summary>
        private void EditButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CoolingPage.HideAllPage();
            SetGraph2.MainWindow.TuningPage.CoolingPage.BackToViewButton.Visibility = Visibility.Visible;
            Panel.Height = 655;
            ViewKraken.Visibility = Visibility.Hidden;
            EditKraken.Visibility = Visibility.Visible;
        }
        #endregion

        #region Set Chart

        /// <summary>
        /// Must run only once, before the styles are used. WPF seals a Style once it is applied,
        /// and adding setters to a sealed Style throws.
        /// </summary>
        private void LoadBallStyle()
        {
            _trackBallLineStyle.Setters.Add(new Setter {Property = Shape.StrokeProperty, Value = Brushes.Black});
            _trackBallLineStyle.Setters.Add(new Setter {Property = VisibilityProperty, Value = Visibility.Visible});
            _trackBallLineStyle.Setters.Add(new Setter {Property = Shape.StrokeThicknessProperty, Value = 1d});

            _trackBallStyle = Resources["trackBallTemplate"] as DataTemplate;
            _trackBallStyle2 = Resources["trackBallTemplate2"] as DataTemplate;

            _trackBallInfoStyle.Setters.Add(new Setter {Property = TemplateProperty, Value = _trackBallInfoValue});
            _resources = Resources["TextBlockResource"] as DataTemplate;
        }

        /// <summary>
        /// Builds a chart with hidden axes whose vertical range is -0.5 to 102, so values of 0 and
        /// 100 are not clipped at the edges. The visible axes come from the left and bottom edges
        /// of a Border that wraps the chart, and that Border is what gets added to the grid.
        /// </summary>
        public void BuildChart(Grid grid, ref RadCartesianChart chart)
        {
            try
            {
                chart.FocusVisualStyle = null;                 
                chart.VerticalAxis = new LinearAxis
                {
                    Minimum = -0.5, 
                    Maximum = 102, 
                    Visibility = Visibility.Collapsed, 
                    TickThickness = 0, 
                    ShowLabels = false, 
                    LineThickness = 1.1, 
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAxis = new CategoricalAxis
                {
                    TickThickness = 0,                    
                    Visibility = Visibility.Collapsed,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAlignment = HorizontalAlignment.Left;
                chart.VerticalAlignment = VerticalAlignment.Bottom;
                // The chart's minimum size is taken from the grid's Width and Height, so the grid
                // needs explicit sizes for the chart to fill it.
                chart.MinWidth = grid.Width;
                chart.MinHeight = grid.Height;
                chart.TrackBallLineStyle = _trackBallLineStyle;
                chart.TrackBallInfoStyle = _trackBallInfoStyle;
                var line = new Border();
                DrawAxis(chart, line);
                line.Child = chart;
                grid.Children.Add(line);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }
        }

        /// <summary>
        /// Colours the series with the application's AccentColorBrush and adds 21 categorical
        /// points valued -1. PrintLine later overwrites these points by index, so it depends on
        /// exactly this count.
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
                    line.DataPoints.Add(new CategoricalDataPoint {Value = -1});
                    if (i > 5 && i < 12) line.PointTemplate = _trackBallStyle2;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage( e.StackTrace);
            }
        }

        /// <summary>
        /// Gives the border the chart's size and a 1-pixel grey edge on the left and bottom only,
        /// which draws the L-shaped axis lines.
        /// </summary>
        private void DrawAxis(RadCartesianChart chart, Border axisBorder)
        {
            axisBorder.Width = chart.MinWidth;
            axisBorder.Height = chart.MinHeight;
            axisBorder.BorderThickness = new Thickness(1, 0, 0, 1);
            axisBorder.BorderBrush =
            new SolidColorBrush(Color.FromRgb(150, 150, 150));
            axisBorder.HorizontalAlignment = HorizontalAlignment.Left;
            axisBorder.VerticalAlignment = VerticalAlignment.Center;
            axisBorder.Margin = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Writes the first 21 values of points into the series by index, leaving its point objects
        /// in place. If points is shorter than 21, the exception is posted to GlobalMessageQueue
        /// after the earlier points have already changed, so the line is left partly updated.
        /// </summary>
        public void PrintLine(ref LineSeries line, byte[] points)
        {
            try
            {
                for (var i = 0; i < 21; i++)
                {
                    line.DataPoints[i].Value = points[i];
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage( e.StackTrace);
            }
        }
        #endregion

        /// <summary>
        /// Any type other than "Fan" is treated as the pump.
        /// </summary>
        public void HideSlider(string type)
        {
            #region Hide Slider

            if (type == "Fan")
            {
                FanManualPanel.Visibility = Visibility.Hidden;
                IsFanManualModeShowing = false;
            }
            else
            {
                PumpManualPanel.Visibility = Visibility.Hidden;
                IsPumpManualModeShowing = false;
            }

            #endregion
        }

        /// <summary>
        /// Shows the manual panel for one side and fills its speed label from TemporarySettings,
        /// with -1 shown as "N/A". Setting the flag keeps UpdateDataUI from overwriting that label
        /// with the live speed.
        /// </summary>
        public void ShowSlider(string type)
        {
            #region Show Slider

            if (type == "Fan")
            {
                FanManualPanel.Visibility = Visibility.Visible;
                FanSpeedValue2.Content =
                    string.Concat(TemporarySettings.CoolingPage[0].ManualSpeed, " %").Replace("-1", "N/A");
                IsFanManualModeShowing = true;
            }
            else
            {
                PumpManualPanel.Visibility = Visibility.Visible;
                PumpSpeedValue2.Content =
                    string.Concat(TemporarySettings.CoolingPage[1].ManualSpeed, " %").Replace("-1", "N/A");
                IsPumpManualModeShowing = true;
            }

            #endregion
        }

        /// <summary>
        /// Redraws one manual line from current values. The fan side reads the speed stored in
        /// TemporarySettings, and the pump side reads and rounds the pump slider. Any type other
        /// than "Fan" counts as the pump.
        /// </summary>
        public void UpdateManualLine(String type)
        {
            try
            {
                if (IsFirstRun) return;
                if (type == "Fan")
                {
                    var tmp = (byte) TemporarySettings.CoolingPage[0].ManualSpeed;
                    var points = new[] {tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp};
                    for (var i = FanControl.CustomUpperLimitIndex; i < 21; i++) points[i] = 100;
                    PrintLine(ref FanControl.ManualLine, points);
                }
                else
                {
                    var tmp = (byte) Math.Round(PumpManualSlider.Value, 0);
                    var points = new[] {tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp};
                    for (var i = PumpControl.CustomUpperLimitIndex; i < 21; i++) points[i] = 100;
                    PrintLine(ref PumpControl.ManualLine, points);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }
        }

        /// <summary>
        /// Runs on every slider move once the first load has finished. It redraws the fan's manual
        /// line, stores the rounded speed in TemporarySettings, updates the label and refreshes the
        /// Save button. For example, a slider value of 42.6 is stored as 43.
        /// </summary>
        private void FanManualSlider_ValueChanged(object sender,
            RoutedPropertyChangedEventArgs<double> e)
        {
            #region ManualSlider Event

            try
            {
                if (IsFirstRun) return;
                var tmp = (byte) Math.Round(FanManualSlider.Value, 0);
                var points = new[] {tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp};
                for (var i = FanControl.CustomUpperLimitIndex; i < 21; i++) points[i] = 100;
                PrintLine(ref FanControl.ManualLine, points);
                // This is the only place the fan's manual speed reaches TemporarySettings, so
                // IsChanged sees a slider move only after this line runs.
                TemporarySettings.CoolingPage[0].ManualSpeed = (int) Math.Round(FanManualSlider.Value, 0);
                FanSpeedValue2.Content =
                    string.Concat(TemporarySettings.CoolingPage[0].ManualSpeed, " %").Replace("-1", "N/A");
                DisableButton(IsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }

            #endregion
        }

        /// <summary>
        /// Same steps as the fan handler, but for the pump: it updates CoolingPage[1] of
        /// TemporarySettings and the pump's manual line.
        /// </summary>
        private void PumpManualSlider_ValueChanged(object sender,
            RoutedPropertyChangedEventArgs<double> e)
        {
            #region ManualSlider Event

            try
            {
                if (IsFirstRun) return;
                var tmp = (byte) Math.Round(PumpManualSlider.Value, 0);
                var points = new[] {tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp, tmp};
                for (var i = PumpControl.CustomUpperLimitIndex; i < 21; i++) points[i] = 100;
                PrintLine(ref PumpControl.ManualLine, points);
                TemporarySettings.CoolingPage[1].ManualSpeed = (int) Math.Round(PumpManualSlider.Value, 0);
                PumpSpeedValue2.Content =
                    string.Concat(TemporarySettings.CoolingPage[1].ManualSpeed, " %").Replace("-1", "N/A");
                DisableButton(IsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }

            #endregion
        }

        /// <summary>
        /// Draws the view chart from the saved settings, not from TemporarySettings, so it shows
        /// what was last saved. Both lines are recomputed, and only the one matching
        /// ShowViewChartType is made visible.
        /// </summary>
        public void RefreshView()
        {
            #region RefreshView

            try
            {
                //Update Setting
                if (IsFirstRun) return;
                // The mode index selects the curve: 0 is a flat fixed speed, 1 is the silent
                // preset, 2 is the performance preset, and 3 or more picks a custom profile at
                // index mode minus 3. For example, mode 4 draws CustomProfile[1].
                var fanIndex = CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].Mode;
                var pumpIndex = CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].Mode;
                var fanS = "";
                var pumpS = "";
                var fanTemperatureString = GetSpeedWithString(CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].SpeedChangeWith);
                var pumpTemperatureString = GetSpeedWithString(CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].SpeedChangeWith);

                if (fanIndex == 0)
                {
                    fanS = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " +
                           MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    var points = new[] {(byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed, (byte) CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed};
                    // As with the manual lines, points from CustomUpperLimitIndex to 20 are forced
                    // to 100 on the fixed fan curve.
                    for (var i = FanControl.CustomUpperLimitIndex; i < 21; i++) points[i] = 100;
                    PrintLine(ref FanViewLine, points);
                }
                else if (fanIndex == 1)
                {
                    fanS = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " +
                           MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    PrintLine(ref FanViewLine, ConstStrings.KrakenXFanSilentSpeedLevels);
                }
                else if (fanIndex == 2)
                {
                    fanS = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " +
                           MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    PrintLine(ref FanViewLine, ConstStrings.KrakenXFanPerformanceSpeedLevels);
                }
                else
                {
                    fanS = CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].CustomProfile[fanIndex - 3].Name;
                    PrintLine(ref FanViewLine,CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].CustomProfile[fanIndex - 3].SpeedTempCurve);
                }
                if (pumpIndex == 0)
                {
                    pumpS = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " +
                            MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    // The pump's fixed curve is a flat line at the stored manual speed across all
                    // 21 points.
                    PrintLine(ref PumpViewLine, new[] { (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed, (byte)CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed });
                }
                else if (pumpIndex == 1)
                {
                    pumpS = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " +
                            MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    PrintLine(ref PumpViewLine, ConstStrings.KrakenXPumpSilentSpeedLevels);
                }
                else if (pumpIndex == 2)
                {
                    pumpS = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " +
                            MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    PrintLine(ref PumpViewLine, ConstStrings.KrakenXPumpPerformanceSpeedLevels);
                }
                else
                {
                    pumpS = CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].CustomProfile[pumpIndex - 3].Name;
                    PrintLine(ref PumpViewLine, CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].CustomProfile[pumpIndex - 3].SpeedTempCurve);
                }

                // The mode name and the temperature source label follow the same selection as the
                // visible line.
                if (ShowViewChartType == "Fan")
                {
                    ComponentMode.Content = fanS;
                    TemperatureLabel1.Content = fanTemperatureString;

                    FanViewLine.Visibility = Visibility.Visible;
                    PumpViewLine.Visibility = Visibility.Hidden;
                }
                else
                {
                    ComponentMode.Content = pumpS;
                    TemperatureLabel1.Content = pumpTemperatureString;

                    FanViewLine.Visibility = Visibility.Hidden;
                    PumpViewLine.Visibility = Visibility.Visible;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }

            #endregion
        }

        /// <summary>
        /// Maps a speed-source index to a localized label. 2 means liquid temperature, 1 means GPU
        /// temperature, and any other value, including 0 or a negative number, means CPU
        /// temperature.
        /// </summary>
        public string GetSpeedWithString(int index)
        {
            if (index == 2)
                return MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo) + " " +
                       MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            return index == 1
                ? "GPU " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo)
                : "CPU " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
        }

        /// <summary>
        /// Also called from the accent colour action with null event args, so it must not read e.
        /// The sender has to be a Label, and a name other than FanButton or PumpButton still
        /// triggers a refresh without changing the selection.
        /// </summary>
        private void ViewButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            #region Button Event

            var tmp = (Label) sender;
            if (tmp.Name == "FanButton")
            {
                ShowViewChartType = "Fan";
                SelectTempTextButton(FanButton);
            }
            else if (tmp.Name == "PumpButton")
            {
                ShowViewChartType = "Pump";
                SelectTempTextButton(PumpButton);
            }
            RefreshView();
            #endregion
        }

        /// <summary>
        /// Sets the header text from ShowViewChartType, so that field must be updated before this
        /// is called. Both buttons are reset to "Cancel" before the chosen one gets "Selected",
        /// which clears any earlier highlight.
        /// </summary>
        public void SelectTempTextButton(Label enableTextBox)
        {
            #region TempText

            if (ShowViewChartType == "Fan")
            {
                FanRPMStringText1.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            }
            else
            {
                FanRPMStringText1.Content = "PUMP " +
                                            MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            }

            FanButton.Style = (Style) Resources["Cancel"];
            PumpButton.Style = (Style) Resources["Cancel"];
            enableTextBox.Style = (Style) Resources["Selected"];

            #endregion
        }

        /// <summary>
        /// True enables Save with its enabled style and shows Cancel; false disables Save and hides
        /// Cancel. Nothing changes before the first settings load.
        /// </summary>
        public void DisableButton(bool isEnable)
        {
            #region Save Button
            if (IsFirstRun) return;
            SaveChangeButton.IsEnabled = isEnable;
            SaveChangeButton.Style = isEnable ? (Style) Resources["EnableButton"] : (Style) Resources["DisableButton"];
            CancelButton.Visibility = isEnable ? Visibility.Visible : Visibility.Hidden;
            #endregion
        }

        /// <summary>
        /// Compares the saved settings with TemporarySettings for the fan, then the pump: mode,
        /// speed source, manual speed, profile count, and then each profile's name and 21 curve
        /// points. It returns true at the first difference. An exception, such as a curve shorter
        /// than 21 points, is posted and the method returns false.
        /// </summary>
        public bool IsChanged()
        {
            #region Check Change

            try
            {
                if (IsFirstRun) return false;
                if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].Mode !=
                    TemporarySettings.CoolingPage[0].Mode) return true;
                if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].SpeedChangeWith !=
                    TemporarySettings.CoolingPage[0].SpeedChangeWith) return true;
                if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].ManualSpeed !=
                    TemporarySettings.CoolingPage[0].ManualSpeed) return true;
                if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].CustomProfile.Count !=
                    TemporarySettings.CoolingPage[0].CustomProfile.Count) return true;
                for (var i = 0; i < TemporarySettings.CoolingPage[0].CustomProfile.Count; i++)
                {
                    if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].CustomProfile[i].Name !=
                        TemporarySettings.CoolingPage[0].CustomProfile[i].Name) return true;
                    for (var j = 0; j < 21; j++)
                    {
                        if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[0].CustomProfile[i].SpeedTempCurve[j] !=
                            TemporarySettings.CoolingPage[0].CustomProfile[i].SpeedTempCurve[j]) return true;
                    }
                }


                if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].Mode !=
                    TemporarySettings.CoolingPage[1].Mode) return true;
                if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].SpeedChangeWith !=
                    TemporarySettings.CoolingPage[1].SpeedChangeWith) return true;
                if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].ManualSpeed !=
                    TemporarySettings.CoolingPage[1].ManualSpeed) return true;
                if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].CustomProfile.Count !=
                    TemporarySettings.CoolingPage[1].CustomProfile.Count) return true;
                for (var i = 0; i < TemporarySettings.CoolingPage[1].CustomProfile.Count; i++)
                {
                    if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].CustomProfile[i].Name !=
                        TemporarySettings.CoolingPage[1].CustomProfile[i].Name) return true;
                    for (var j = 0; j < 21; j++)
                    {
                        if (CoolingPage.KrakenXSettings[SettingIndex].CoolingPage[1].CustomProfile[i].SpeedTempCurve[j] !=
                            TemporarySettings.CoolingPage[1].CustomProfile[i].SpeedTempCurve[j]) return true;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }

            return false;

            #endregion
        }
        #endregion

        #region Save and Cancel!

        /// <summary>
        /// A Save button with an arrow cursor is treated as inactive, and the click is ignored.
        /// </summary>
        private void SaveChangeButton_MouseLeftButtonDown(object sender,
            MouseButtonEventArgs e)
        {
            #region Save Changes

            try
            {
                if (SaveChangeButton.Cursor == Cursors.Arrow) return;
                FanControl.HoverCustomInfo2.Visibility = Visibility.Hidden;
                PumpControl.HoverCustomInfo2.Visibility = Visibility.Hidden;
                // A deep clone is stored, so later edits to TemporarySettings do not change the
                // saved copy until the next save.
                CoolingPage.KrakenXSettings[SettingIndex] = DeepCloneHelper.DeepClone(TemporarySettings);
                // The new settings are then pushed to the settings store, the dashboard menu and
                // the compact screen's menu.
                CoolingPage.SetKrakenXAllUpdateDateInSettings();

                SetGraph2.MainWindow.DashBoardComponentPage.KrakenXComponent.RefreshModeMenu();

                SetGraph2.MainWindow.MinCAMScreen._krakenXComponent.RefreshKrakenXModeMenu();

                // Realtime Server
                if (MainWindow.IfConnectingToRealtimeServer)
                    _connection.Invoke("UpdateServerKrakenXFanSetting",new object []{CoolingPage.KrakenXSettings});

                // After the save, the saved and working copies match, so IsChanged returns false
                // and the Save button is disabled again.
                RefreshView();
                DisableButton(IsChanged());
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
            #endregion
        }

        /// <summary>
        /// Discards edits by reloading the saved settings, which replaces TemporarySettings and
        /// resets both controls and sliders.
        /// </summary>
        private void CancelButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            #region Cancel Changes

            UpdateSettingUI(CoolingPage.KrakenXSettings[SettingIndex]);
            DisableButton(IsChanged());

            #endregion
        }
        #endregion

        #region Language
        /// <summary>
        /// FunctionType is set again before each control's ChangeLanguage, which may rely on it.
        /// The header is reset to the fan's text whichever chart is currently selected.
        /// </summary>
        public void ChangeLanguage()
        {
            #region Change Language
            FanControl.FunctionType = "Fan";
            PumpControl.FunctionType = "Pump";
            FanControl.ChangeLanguage();
            PumpControl.ChangeLanguage();
            RefreshView();
            FanRPMStringText1.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            FanSpeedString1.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " +
                                      MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            FanSpeedString2.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " +
                                      MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            PumpSpeedString2.Content = "PUMP  " +
                                       MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            FanRPMString1.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " RPM";
            FanRPMString2.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " RPM";
            LiquidString1.Content = MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo) + " " +
                                    MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            LiquidString2.Content = MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo) + " " +
                                    MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            SaveChangeButton.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);
            CancelButton.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
            EditButton.Content = MainWindow.MyresourceManager.GetString("EditFans", MainWindow.MycultureInfo);
            FanGraphString.Content = MainWindow.MyresourceManager.GetString("FanGraph", MainWindow.MycultureInfo);
            EditKrakenString.Content = MainWindow.MyresourceManager.GetString("EDIT", MainWindow.MycultureInfo) +" KRAKEN";
            #endregion
        }
        #endregion

        /// <summary>
        /// Records usage timing when the edit panel's visibility changes. It does nothing unless an
        /// account is logged in, the main window is visible and CoolingPage reports the edit page
        /// as open.
        /// </summary>
        private void EditKraken_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            #region CAM Tracker

            try
            {
                if (!SetMultipleServer.IsAnyAccountLogin ||
                    SetGraph2.MainWindow.Visibility != Visibility.Visible) return;
                if (!CoolingPage.IsEditPageOpen) return;
                // If the cooling tab was the last recorded action, its timing is closed with false
                // first.
                if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.CoolingTab)
                {
                    SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.CoolingTab, false);
                }

                // A preActionIndex of -1 starts timing the edit action with true. Any other value
                // closes the action that preActionIndex names with false.
                if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                {
                    SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.KrakenXCoolingEdit, true);
                }
                else
                {
                    SetGraph2.MainWindow._CamTracker.RecordTimeAction(
                        SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace);
            }

            #endregion
        }
    }
}
