/*
 * A WPF control that shows live readings for six fan channels and lets the user edit one
 * fan-control mode: manual speed, silent, performance, or a custom temperature-to-speed curve.
 * UpdateSettingUI deep-clones the stored CoolingPage.GridSettings[SettingIndex] into
 * TemporarySettings, and every edit changes only that copy. IsChanged compares the copy with the
 * stored entry and drives the Save/Cancel buttons. Save clones the copy back and, when connected,
 * sends all grid settings to the server. A custom curve is dragged in three steps:
 * Ellipse_MouseDown picks a point, CustomChart_MouseMove snaps its speed, and mouse-up or
 * mouse-leave commits it through CustomChartChanged. Init must run before UpdateSettingUI, and
 * IsFirstRun keeps the button and summary updates inactive until the first UpdateSettingUI
 * finishes.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.V2_Class;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Serialization;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Interaction logic for CoolingGridV1.xaml
    /// </summary>
    public partial class CoolingGridV1 : UserControl
    {
        /// <summary>
        /// Raised by the IsChannelNameChanged setter only when the flag is set to true; Init
        /// subscribes SaveChannelName to it.
        /// </summary>
        public event Action ChannelNameChange;

        /// <summary>
        /// Kept from the most recent UpdateDataUI call and used by Save and SaveChannelName to push
        /// settings; it stays null until the first data update arrives.
        /// </summary>
        private ServerConnection _connection;
        private DataTemplate _resources;

        private DataTemplate _trackBallStyle;
        private DataTemplate _trackBallStyle2;

        /// <summary>
        /// The trackball line and info styles are filled in by LoadBallStyle and shared by every
        /// chart built with BuildChart.
        /// </summary>
        private Style _trackBallLineStyle = new Style() { TargetType = typeof(Polyline) };
        private Style _trackBallInfoStyle = new Style() { TargetType = typeof(TrackBallInfoControl) };
        /// <summary>
        /// This template has no visual tree, so the chart's own trackball info box draws nothing.
        /// Hover values appear in the HoverCustomInfo labels instead.
        /// </summary>
        private ControlTemplate _trackBallInfoValue = new ControlTemplate() { TargetType = typeof(TrackBallInfoControl) };

        /// <summary>
        /// EditChart holds the manual, silent and performance lines and carries the hover
        /// trackball. CustomChart holds the two custom-curve lines and handles dragging; both are
        /// placed in EditChartPanel.
        /// </summary>
        public RadCartesianChart EditChart = new RadCartesianChart();
        public RadCartesianChart CustomChart = new RadCartesianChart();

        /// <summary>
        /// CustomLineData backs the draggable CustomLine and CustomLineDataFake backs
        /// CustomLineFake. The values a drag commits into the saved curve are read from
        /// CustomLineFake.
        /// </summary>
        public List<V2_Class.CustomLinePlotInfo> CustomLineData;
        public List<V2_Class.CustomLinePlotInfo> CustomLineDataFake;

        public LineSeries ManualLine = new LineSeries();
        /// <summary>
        /// CustomLine shows only the draggable points for indices 6 to 15, with its stroke
        /// transparent. CustomLineFake draws the full 21-point curve that is written back to the
        /// profile.
        /// </summary>
        public LineSeries CustomLine = new LineSeries();
        public LineSeries CustomLineFake = new LineSeries();
        public LineSeries SilentLine = new LineSeries();
        public LineSeries PerformanceLine = new LineSeries();

        /// <summary>
        /// The working copy of this control's grid settings. Only CoolingPage[0] holds the mode,
        /// speed source and custom profiles; entries 0 to 5 supply the channel names.
        /// </summary>
        public Hardware.Detect.GarvanorComponentSetting.GridSettingStructure TemporarySettings = new Hardware.Detect.GarvanorComponentSetting.GridSettingStructure();
        /// <summary>
        /// Set while a custom point is being dragged and null otherwise. A null value makes
        /// CustomChart_MouseMove and CustomChartChanged do nothing.
        /// </summary>
        public V2_Class.CustomLinePlotInfo CustomDraggedItem;
        public V2_Class.CustomLinePlotInfo CustomDraggedItemFake;

        /// <summary>
        /// Index into CoolingPage.GridSettings that this control reads, compares and saves.
        /// </summary>
        public int SettingIndex = 0;

        /// <summary>
        /// Stays true until the first UpdateSettingUI completes. While true, IsChanged returns
        /// false, and DisableButton, RefreshView and the slider handler return early.
        /// </summary>
        public bool IsFirstRun = true;
        /// <summary>
        /// True while manual mode is selected, so UpdateDataUI leaves FanSpeedValue1 showing the
        /// slider value instead of the live reported speed.
        /// </summary>
        public bool IsManualModeShowing = false;
        private bool _isChannelNameChanged = false;

        public CoolingGridV1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting this to true raises ChannelNameChange, which saves the names. Setting it to
        /// false, as SaveChannelName does, raises nothing, so the save does not re-trigger itself.
        /// </summary>
        public bool IsChannelNameChanged
        {
            get { return _isChannelNameChanged; }
            set
            {
                _isChannelNameChanged = value;
                if (ChannelNameChange != null && _isChannelNameChanged)
                    ChannelNameChange();
            }
        }

        /// <summary>
        /// Builds both charts and their lines, fills the fixed curves, binds the custom curves and
        /// registers the theme callbacks. UpdateSettingUI relies on these lines holding 21 data
        /// points each.
        /// </summary>
        public void Init()
        {
            try
            {
                ComponentIcon.Fan.Height = 23;
                ComponentIcon.Fan.Width = 23;

                // Runs first because BuildChart assigns the trackball styles and BuildChartLine
                // uses _trackBallStyle2, both set up here.
                LoadBallStyle();

                // Both charts are added to EditChartPanel, with the custom chart added after the
                // edit chart.
                BuildChart(EditChartPanel, ref EditChart);
                BuildCustomChart(EditChartPanel, ref CustomChart);
                // The order of series on each chart is fixed here. CustomLineFake is added to
                // CustomChart before CustomLine.
                BuildChartLine(ref EditChart, ref ManualLine);
                BuildChartLine(ref CustomChart, ref CustomLineFake);
                BuildChartLine(ref CustomChart, ref CustomLine);
                BuildChartLine(ref EditChart, ref SilentLine);
                BuildChartLine(ref EditChart, ref PerformanceLine);

                // Each constant array must hold at least 21 values, because PrintLine indexes 0 to
                // 20.
                PrintLine(ref ManualLine, ConstStrings.DefaultManualSpeedLevels);
                PrintLine(ref SilentLine, ConstStrings.GridSilentSpeedLevels);
                PrintLine(ref PerformanceLine, ConstStrings.GridPerformanceSpeedLevels);
                // The lists built here back the custom lines through the Temp (category) and
                // Percentage (value) bindings set below.
                CustomLineData = CustomLinePlotInfo.SetLine(ConstStrings.DefaultCustomSpeedLevelsCommon);
                CustomLineDataFake = CustomLinePlotInfo.SetLine(ConstStrings.DefaultCustomSpeedLevelsCommonFake);

                // Binding by property name means the drag code can move a point by setting
                // Percentage on its CustomLinePlotInfo item.
                CustomLineFake.CategoryBinding = new PropertyNameDataPointBinding
                {
                    PropertyName = "Temp"
                };

                CustomLineFake.ValueBinding = new PropertyNameDataPointBinding
                {
                    PropertyName = "Percentage"
                };

                CustomLineFake.ItemsSource = CustomLineDataFake;

                CustomLine.CategoryBinding = new PropertyNameDataPointBinding
                {
                    PropertyName = "Temp"
                };

                CustomLine.ValueBinding = new PropertyNameDataPointBinding
                {
                    PropertyName = "Percentage"
                };

                // This replaces the _trackBallStyle2 point template set in BuildChartLine;
                // Ellipse_MouseDown expects its sender to be an Ellipse from this template.
                CustomLine.PointTemplate = this.Resources["EllipsePointTemplate"] as DataTemplate;

                CustomLine.ItemsSource = CustomLineData;
                // Only the point markers of CustomLine show; the line between them is drawn by
                // CustomLineFake.
                CustomLine.Stroke = Brushes.Transparent;
                CustomLine.UpdateLayout();

                // Lets any code that sets IsChannelNameChanged to true trigger a save of all six
                // channel names.
                ChannelNameChange += () => { SaveChannelName(); };
                // Registered callback that reapplies the Cancel style to both temperature buttons,
                // then Selected to the one matching SpeedChangeWith. When the value is neither 0
                // nor 1, both stay unselected.
                DarkModeActionBucket.PushAction(this, () =>
                {
                    EditCpuButton.Style = (Style)Resources["Cancel"];
                    EditGpuButton.Style = (Style)Resources["Cancel"];
                    if (TemporarySettings.CoolingPage[0].SpeedChangeWith == 0)
                    {
                        EditCpuButton.Style = (Style)Resources["Selected"];
                    }
                    else if (TemporarySettings.CoolingPage[0].SpeedChangeWith == 1)
                    {
                        EditGpuButton.Style = (Style)Resources["Selected"];
                    }
                });

                // Re-running the temperature button handler reapplies the button styles and the
                // temperature label. Any nonzero SpeedChangeWith goes to the GPU button, whose
                // handler sets the value to 1.
                AccentColorActionBucket.PushAction(this, () =>
                {
                    if (TemporarySettings.CoolingPage[0].SpeedChangeWith == 0)
                    {
                        TemperatureButton_MouseLeftButtonDown(EditCpuButton, null);
                    }
                    else
                    {
                        TemperatureButton_MouseLeftButtonDown(EditGpuButton, null);
                    }
                });
            }
            catch (Exception e)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Copies live readings into the six channel views and the summary labels. Index 0 of the
        /// Watt array is the total; indices 1 to 6 belong to the channels.
        /// </summary>
        public void UpdateDataUI(Data.GridPlus data, ServerConnection connection)
        {
            _connection = connection;
            try
            {
                // ViewChannelPanel must hold at least six CoolingGridV1ViewChannel children in
                // channel order, and RPM and Watt need at least seven entries.
                for (int i = 0; i < 6; i++)
                {
                    ((CoolingGridV1ViewChannel)ViewChannelPanel.Children[i]).RPMValue.Content = data.RPM[i + 1].ToString();
                    ((CoolingGridV1ViewChannel)ViewChannelPanel.Children[i]).WattValue.Content = Math.Round(data.Watt[i + 1], 1).ToString() + " W";
                }
                // In manual mode the label keeps the slider's value set by the selection and
                // slider handlers.
                if (!IsManualModeShowing)
                    FanSpeedValue1.Content = data.SetFanSpeedPercent + " %";

                // One decimal, for example 12.34 becomes "12.3 W".
                WattageValue1.Content = Math.Round(data.Watt[0], 1).ToString() + " W";
            }
            catch (Exception e)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Reloads the editor from a settings entry. It resets the working copy, rebuilds the
        /// custom-profile items in ModeComboBox, reselects the stored mode and redraws the manual
        /// line. Cancel also uses it to discard edits.
        /// </summary>
        public void UpdateSettingUI(Hardware.Detect.GarvanorComponentSetting.GridSettingStructure data)
        {
            try
            {
                // Moves the selection off any custom-profile item before those items are removed
                // below, landing on the silent entry.
                if (ModeComboBox.SelectedIndex > 2)
                    ModeComboBox.SelectedIndex = 1;

                // Working on a deep copy keeps edits out of CoolingPage.GridSettings until Save
                // clones them back.
                TemporarySettings = DeepCloneHelper.DeepClone(data);

                // A null profile list is replaced in both the copy and the stored entry. IsChanged
                // and the combo rebuild can then read Count on each without a null check.
                if (TemporarySettings.CoolingPage[0].CustomProfile == null)
                {
                    TemporarySettings.CoolingPage[0].CustomProfile = new List<Hardware.Detect.GarvanorComponentSetting.CustomProfileList>();
                    CoolingPage.GridSettings[SettingIndex].CoolingPage[0].CustomProfile = new List<Hardware.Detect.GarvanorComponentSetting.CustomProfileList>();
                }
                // Re-applies the stored speed source so the temperature buttons and label match
                // it. A value of 2 falls to the CPU branch, which sets SpeedChangeWith to 0.
                if (TemporarySettings.CoolingPage[0].SpeedChangeWith == 1)
                    TemperatureButton_MouseLeftButtonDown(EditGpuButton, null);
                else
                    TemperatureButton_MouseLeftButtonDown(EditCpuButton, null);

                // Names are taken from the incoming data for both the read-only label and the edit
                // box of each channel.
                for (int i = 0; i < 6; i++)
                {
                    ((CoolingGridV1ViewChannel)ViewChannelPanel.Children[i]).ChannelName.Content = data.CoolingPage[i].Name;
                    ((CoolingGridV1ViewChannel)ViewChannelPanel.Children[i]).ChannelNameTextBox.Text = data.CoolingPage[i].Name;
                }

                // Removes custom-profile items at index 3 until four items remain: the three fixed
                // modes and the final new-profile item.
                while (ModeComboBox.Items.Count > 4)
                    ModeComboBox.Items.RemoveAt(3);

                // Each profile goes just before the last item, so profile i lands at combo index i
                // + 3; that offset is used everywhere SelectedIndex - 3 appears. The "Cb" name
                // sends it to the default branch of ModeComboBox_SelectionChanged.
                for (int i = 0; i < TemporarySettings.CoolingPage[0].CustomProfile.Count; i++)
                {
                    ModeComboBox.Items.Insert(ModeComboBox.Items.Count - 1, new ComboBoxItem() { Content = TemporarySettings.CoolingPage[0].CustomProfile[i].Name, Name = "Cb" + i.ToString() });
                }

                // Four fixed items plus three profiles make seven, so the new-profile entry is
                // hidden once three custom profiles exist.
                if (ModeComboBox.Items.Count > 6)
                    CustomMode.Visibility = Visibility.Hidden;
                else
                    CustomMode.Visibility = Visibility.Visible;
                // Clearing the selection first makes the next assignment raise SelectionChanged
                // even when Mode equals the current index; the handler ignores -1.
                ModeComboBox.SelectedIndex = -1;
                ModeComboBox.SelectedIndex = TemporarySettings.CoolingPage[0].Mode;

                // On later calls this raises ManualSlider_ValueChanged, which writes the same
                // speed back into TemporarySettings. On the first call the handler returns early,
                // so the line is drawn explicitly below.
                ManualSlider.Value = data.CoolingPage[0].ManualSpeed;

                // A flat 21-point line at the rounded slider value, for example 42.6 becomes 43 at
                // every temperature.
                byte Value2 = (byte)Math.Round(ManualSlider.Value, 0);
                PrintLine(ref ManualLine, new byte[] {
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2,
                                Value2
                });

                // From here on IsChanged, DisableButton and RefreshView act. The selection handler
                // above has already run with button updates suppressed.
                IsFirstRun = false;

                RefreshView();
            }
            catch (Exception e)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Switches this control from the summary view to the editor after asking CoolingPage to
        /// hide the other pages.
        /// </summary>
        private void EditButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CoolingPage.HideAllPage();
            SetGraph2.MainWindow.TuningPage.CoolingPage.BackToViewButton.Visibility = Visibility.Visible;
            // Height for the editor layout.
            this.Panel.Height = 490;
            this.ViewGrid.Visibility = Visibility.Hidden;
            this.EditGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns to the page showing every component through CoolingPage.
        /// </summary>
        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CoolingPage.ViewAllPage();
        }

        /// <summary>
        /// Shows the line and panels for the chosen mode and records the choice in
        /// TemporarySettings. Mode stores the combo index: 0 manual, 1 silent, 2 performance, 3 or
        /// more the custom profile at Mode - 3.
        /// </summary>
        private void ModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection of -1 is set on purpose by UpdateSettingUI and can occur while items are
            // removed, so nothing is done for it.
            if (ModeComboBox.SelectedIndex == -1)
                return;
            // The branch is chosen by the item's Name, not its index. Loaded profiles ("Cb…") and
            // newly created ones ("C…") both fall to the default branch.
            string ModeIndex = ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Name;
            // Everything mode-specific is hidden first, so each branch only needs to show its own
            // parts.
            ManualPanel.Visibility =
            ManualLine.Visibility = SilentLine.Visibility = PerformanceLine.Visibility =
            CustomChart.Visibility = NameCustomProfile.Visibility =
            DeleteCustomButton.Visibility = HoverCustomInfo.Visibility = Visibility.Hidden;
            IsManualModeShowing = false;
            try
            {
                switch (ModeIndex)
                {
                    case "ManualMode":
                        {
                            ManualPanel.Visibility = ManualLine.Visibility = Visibility.Visible;
                            // Restores the stored working speed; if this changes the slider,
                            // ManualSlider_ValueChanged redraws the manual line.
                            ManualSlider.Value = TemporarySettings.CoolingPage[0].ManualSpeed;
                            TemporarySettings.CoolingPage[0].Mode = ModeComboBox.SelectedIndex;
                            FanSpeedValue1.Content = TemporarySettings.CoolingPage[0].ManualSpeed.ToString() + " %";
                            IsManualModeShowing = true;
                            break;
                        }
                    // The silent and performance curves were drawn once in Init and only their
                    // visibility changes here.
                    case "SilentMode":
                        {
                            SilentLine.Visibility = Visibility.Visible;
                            TemporarySettings.CoolingPage[0].Mode = ModeComboBox.SelectedIndex;
                            break;
                        }
                    case "PerformanceMode":
                        {
                            PerformanceLine.Visibility = Visibility.Visible;
                            TemporarySettings.CoolingPage[0].Mode = ModeComboBox.SelectedIndex;
                            break;
                        }
                    // Adds a new profile entry and selects it, which re-enters this handler
                    // through the default branch. That branch then creates the profile data.
                    case "CustomMode":
                        {
                            CustomChart.Visibility = Visibility.Visible;
                            // With four base items and no profiles this gives 1, so the first new
                            // entry is labelled with suffix 1 and named "C1".
                            int i = ModeComboBox.Items.Count - 3;

                            ModeComboBox.Items.Insert(ModeComboBox.Items.Count - 1, new ComboBoxItem() { Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + i.ToString(), Name = "C" + i.ToString() });
                            CustomNameTextBox.Text = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + i.ToString();
                            if (ModeComboBox.Items.Count > 6)
                                CustomMode.Visibility = Visibility.Hidden;
                            // After the insert the new entry sits just before the last item;
                            // selecting it runs the default branch. There, CustomProfile.Count is
                            // not greater than SelectedIndex - 3, so the else path appends a
                            // profile with the default curve.
                            ModeComboBox.SelectedIndex = ModeComboBox.Items.Count - 2;
                            break;
                        }
                    // A custom profile is selected; its curve is drawn on both custom lines, or a
                    // new profile is appended when none exists yet at SelectedIndex - 3.
                    default:
                        {
                            CustomChart.Visibility = Visibility.Visible;
                            NameCustomProfile.Visibility = DeleteCustomButton.Visibility = Visibility.Visible;
                            CustomNameTextBox.Text = ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Content.ToString();

                            // True when a profile already exists for this combo entry, as for
                            // profiles loaded by UpdateSettingUI.
                            if (TemporarySettings.CoolingPage[0].CustomProfile.Count > (ModeComboBox.SelectedIndex - 3))
                            {
                                if (TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name != CustomNameTextBox.Text.ToString())
                                {
                                    PrintLine(ref CustomLineFake, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                                    PrintCustomLine(ref CustomLine, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);

                                    TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name = TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name;
                                    TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve =
                                        TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve
                                        .ToArray();
                                }
                                else
                                {
                                    PrintLine(ref CustomLineFake, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                                    PrintCustomLine(ref CustomLine, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                                }
                            }
                            else if (TemporarySettings.CoolingPage[0].CustomProfile.Count > 0 
                                && TemporarySettings.CoolingPage[0].CustomProfile.Count > ModeComboBox.SelectedIndex - 3
                                && TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name != null)
                            {
                                // Reached only when the first condition failed, so this branch and
                                // the one above share the same drawing.
                                PrintLine(ref CustomLineFake, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                                PrintCustomLine(ref CustomLine, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                            }
                            else
                            {
                                // A new profile takes the text box name and a copy of the default
                                // curve, so later edits do not change
                                // ConstStrings.DefaultCustomSpeedLevels.
                                TemporarySettings.CoolingPage[0].CustomProfile.Add(new Hardware.Detect.GarvanorComponentSetting.CustomProfileList()
                                {
                                    Name = CustomNameTextBox.Text.ToString(),
                                    SpeedTempCurve = ConstStrings.DefaultCustomSpeedLevels.ToArray()
                                });
                                PrintLine(ref CustomLineFake, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                                PrintCustomLine(ref CustomLine, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                            }
                            // Recorded after any profile was appended, so Mode always points at an
                            // existing entry in CustomProfile.
                            TemporarySettings.CoolingPage[0].Mode = ModeComboBox.SelectedIndex;
                            break;
                        }
                }
                // Every branch updates Save and Cancel from a fresh comparison with the stored
                // settings.
                DisableButton(IsChanged());
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        #region "Chart"

        /// <summary>
        /// Prepares the shared trackball styles and reads the templates from this control's XAML
        /// resources. Init calls it before any chart is built.
        /// </summary>
        private void LoadBallStyle()
        {
            // A thin black vertical line follows the pointer on charts built by BuildChart.
            _trackBallLineStyle.Setters.Add(new Setter { Property = Shape.StrokeProperty, Value = Brushes.Black });
            _trackBallLineStyle.Setters.Add(new Setter { Property = Shape.VisibilityProperty, Value = Visibility.Visible });
            _trackBallLineStyle.Setters.Add(new Setter { Property = Shape.StrokeThicknessProperty, Value = 1d });

            // Templates from the control's resources; _trackBallStyle2 becomes the point template
            // of each line built by BuildChartLine.
            _trackBallStyle = this.Resources["trackBallTemplate"] as DataTemplate;
            _trackBallStyle2 = this.Resources["trackBallTemplate2"] as DataTemplate;

            // The info control gets the empty template, hiding the chart's own tooltip box.
            _trackBallInfoStyle.Setters.Add(new Setter { Property = TrackBallInfoControl.TemplateProperty, Value = _trackBallInfoValue });

            _resources = this.Resources["TextBlockResource"] as DataTemplate;
        }


        /// <summary>
        /// Builds a chart with a trackball that reports hovered points to Chart_TrackInfoUpdated.
        /// The chart is wrapped in a bordered frame sized to the grid, and the frame is added to
        /// the grid.
        /// </summary>
        public void BuildChart(Grid grid, ref RadCartesianChart chart)
        {
            try
            {
                ChartTrackBallBehavior tractBall = new ChartTrackBallBehavior()
                {
                    ShowTrackInfo = true
                };

                // Intersection points let TrackInfoUpdated report the data point under the
                // trackball, from which the hover labels are filled.
                tractBall.ShowIntersectionPoints = true;
                // Removing before adding keeps a handler from being attached twice.
                tractBall.TrackInfoUpdated -= Chart_TrackInfoUpdated;
                tractBall.TrackInfoUpdated += Chart_TrackInfoUpdated;

                chart.FocusVisualStyle = null;

                // A range of -0.5 to 102 fits 0 to 100 percent with a small margin. Values below
                // -0.5, such as the -1 and -10 placeholders, fall outside the visible range.
                chart.VerticalAxis = new LinearAxis()
                {
                    Minimum = -0.5,
                    Maximum = 102,
                    Visibility = Visibility.Hidden,
                    TickThickness = 0,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };

                // Categories come from the data points' order, so index i of a 21-point line
                // stands for i × 5 °C.
                chart.HorizontalAxis = new CategoricalAxis()
                {
                    TickThickness = 0,
                    Visibility = Visibility.Hidden,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };

                chart.HorizontalAlignment = HorizontalAlignment.Left;
                chart.VerticalAlignment = VerticalAlignment.Bottom;
                // The grid's Width and Height must be set explicitly; DrawAxis copies these
                // minimums to the border.
                chart.MinWidth = grid.Width;
                chart.MinHeight = grid.Height;

                chart.Behaviors.Add(tractBall);
                chart.TrackBallLineStyle = _trackBallLineStyle;
                chart.TrackBallInfoStyle = _trackBallInfoStyle;

                chart.MouseLeave -= ChartGrid_MouseLeave;
                chart.MouseLeave += ChartGrid_MouseLeave;

                // The border's left and bottom edges stand in for the hidden axes.
                Border AxisBorder = new Border();

                DrawAxis(chart, AxisBorder);

                AxisBorder.Child = chart;

                grid.Children.Add(AxisBorder);
            }
            catch (Exception e)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Builds the same axes and frame as BuildChart but without a trackball. It attaches the
        /// mouse handlers used for dragging custom points instead.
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
                    Visibility = Visibility.Hidden,
                    TickThickness = 0,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAxis = new CategoricalAxis()
                {
                    TickThickness = 0,
                    Visibility = Visibility.Hidden,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAlignment = HorizontalAlignment.Left;
                chart.VerticalAlignment = VerticalAlignment.Bottom;
                chart.MinWidth = grid.Width;
                chart.MinHeight = grid.Height;

                // Detach-then-attach keeps each handler registered once on this chart.
                chart.MouseMove -= CustomChart_MouseMove;
                chart.MouseUp -= CustomChart_MouseUp;
                chart.MouseLeave -= CustomChart_MouseLeave;

                chart.MouseMove += CustomChart_MouseMove;
                chart.MouseUp += CustomChart_MouseUp;
                chart.MouseLeave += CustomChart_MouseLeave;

                Border AxisBorder = new Border();

                DrawAxis(chart, AxisBorder);

                AxisBorder.Child = chart;

                grid.Children.Add(AxisBorder);
            }
            catch (Exception e)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Adds the line to the chart with the accent brush and 21 placeholder points at -1.
        /// PrintLine and PrintCustomLine later overwrite those points by index.
        /// </summary>
        private void BuildChartLine(ref RadCartesianChart chart, ref LineSeries line)
        {
            try
            {
                line.Stroke = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                line.StrokeThickness = 1;

                chart.Series.Add(line);
                // 21 points cover 0 °C to 100 °C in steps of 5.
                for (int i = 0; i < 21; i++)
                {
                    line.DataPoints.Add(new CategoricalDataPoint()
                    {
                        Value = -1
                    });

                    // This property belongs to the whole series, and the condition holds for i
                    // from 6 to 15. So every line built here ends with _trackBallStyle2 as its
                    // point template.
                    if (i > 5 && i < 16)
                        line.PointTemplate = this._trackBallStyle2;
                }
            }
            catch (Exception e)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Matches the border to the chart's minimum size and draws only its left and bottom edges
        /// in grey.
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

        #endregion

        /// <summary>
        /// Writes the first 21 values into an existing 21-point line. The array needs at least 21
        /// entries, and the line must come from BuildChartLine.
        /// </summary>
        public void PrintLine(ref LineSeries line, byte[] points)
        {
            for (int i = 0; i < 21; i++)
            {
                line.DataPoints[i].Value = points[i];
            }
        }

        /// <summary>
        /// Same as the byte overload, for curves kept as int arrays.
        /// </summary>
        public void PrintLine(ref LineSeries line, int[] points)
        {
            for (int i = 0; i < 21; i++)
            {
                line.DataPoints[i].Value = points[i];
            }
        }

        /// <summary>
        /// Plots only the editable range, indices 6 to 15 (30 °C to 75 °C). Every other point gets
        /// -10, below the axis minimum, so only ten markers show.
        /// </summary>
        public void PrintCustomLine(ref LineSeries line, byte[] points)
        {
            for (int i = 0; i < 21; i++)
            {
                if (i >= 6 && i <= 15)
                    line.DataPoints[i].Value = points[i];
                else
                    line.DataPoints[i].Value = -10;
            }
        }

        /// <summary>
        /// Fills the hover labels from the point under the trackball, choosing the line by the
        /// selected mode. The point's index gives the temperature.
        /// </summary>
        private void Chart_TrackInfoUpdated(object sender, TrackBallInfoEventArgs e)
        {
            int lData = 0;
            try
            {
                var headers = e.Context.DataPointInfos;

                // If several points are reported, the index of the last one is used; with none,
                // lData stays 0.
                foreach (DataPointInfo header in headers)
                {
                    header.DisplayHeader = (object)header.DataPoint.Label.ToString();
                    lData = header.DataPoint.Index;
                }
                HoverCustomInfo.Visibility = Visibility.Visible;
                // Indices 0 to 2 are the fixed modes; any other selection reads CustomLine.
                // Outside 6 to 15 that line holds the -10 placeholders.
                switch (ModeComboBox.SelectedIndex)
                {
                    case 0: HoverFanSpeedValue.Content = ((CategoricalDataPoint)ManualLine.DataPoints[lData]).Value + "%"; break;
                    case 1: HoverFanSpeedValue.Content = ((CategoricalDataPoint)SilentLine.DataPoints[lData]).Value + "%"; break;
                    case 2: HoverFanSpeedValue.Content = ((CategoricalDataPoint)PerformanceLine.DataPoints[lData]).Value + "%"; break;
                    default: HoverFanSpeedValue.Content = ((CategoricalDataPoint)CustomLine.DataPoints[lData]).Value + "%"; break;
                }

                // Index to temperature: point 9 shows "45°C".
                HoverTemperatureValue.Content = (lData * 5).ToString() + "°C";
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Clears the hover panel when the pointer leaves a chart built by BuildChart.
        /// </summary>
        private void ChartGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            this.HoverCustomInfo.Visibility = Visibility.Hidden;
            this.HoverFanSpeedValue.Content = "";
            this.HoverTemperatureValue.Content = "";
        }

        /// <summary>
        /// Sets the speed source from whichever temperature button was clicked: 0 for CPU, 1 for
        /// GPU. Other code calls it directly with a button as sender and null arguments.
        /// </summary>
        private void TemperatureButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Label Button = (Label)sender;
            try
            {
                // The choice is made by the control's Name, so a sender with any other name
                // changes nothing apart from the button update below.
                if (Button.Name == "EditCpuButton")
                {
                    TemporarySettings.CoolingPage[0].SpeedChangeWith = 0;
                    SelectTempTextButton(EditCpuButton);
                }
                else if (Button.Name == "EditGpuButton")
                {
                    TemporarySettings.CoolingPage[0].SpeedChangeWith = 1;
                    SelectTempTextButton(EditGpuButton);
                }
                // Called even during the first load, when DisableButton returns without effect.
                DisableButton(IsChanged());
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }

        }

        /// <summary>
        /// Updates the temperature label from the current speed source and marks the given button
        /// as the only selected one.
        /// </summary>
        public void SelectTempTextButton(Label enableTextBox)
        {
            this.TemperatureLabel2.Content = GetSpeedWithString(TemporarySettings.CoolingPage[0].SpeedChangeWith) + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            EditCpuButton.Style = (Style)Resources["Cancel"];
            EditGpuButton.Style = (Style)Resources["Cancel"];
            enableTextBox.Style = (Style)Resources["Selected"];
        }

        /// <summary>
        /// Keeps the selected custom profile's name, at most 20 characters, in step with the text
        /// box and its combo item.
        /// </summary>
        private void CustomNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Names up to 20 characters are stored as typed.
                if (CustomNameTextBox.Text.ToString().Length < 21)
                {
                    TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name = CustomNameTextBox.Text.ToString();
                }
                else
                {
                    // Cuts longer text to its first 20 characters, for example 23 typed characters
                    // keep the first 20. The caret is moved to the end so typing continues there.
                    string TruncatedTypeString = (CustomNameTextBox.Text.ToString()).Remove(20);
                    CustomNameTextBox.Text = TruncatedTypeString;
                    TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name = TruncatedTypeString;
                    // Relies on a custom profile being selected, since SelectedIndex - 3 indexes
                    // CustomProfile; otherwise the exception is logged.
                    CustomNameTextBox.Select(TruncatedTypeString.Length, 0);
                }
                ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Content = TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name;
                DisableButton(IsChanged());
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Sets the summary mode label from the stored settings, not the working copy, so it shows
        /// what was last saved.
        /// </summary>
        public void RefreshView()
        {
            try
            {
                // Before the first settings load the stored entry may not be ready, so nothing is
                // shown.
                if (IsFirstRun) return;
                switch (CoolingPage.GridSettings[SettingIndex].CoolingPage[0].Mode)
                {
                    case 0: this.ComponentMode.Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo); break;
                    case 1: this.ComponentMode.Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo); break;
                    case 2: this.ComponentMode.Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo); break;
                    // A saved custom mode is labelled with the currently selected combo item's
                    // text.
                    default: this.ComponentMode.Content = ((ComboBoxItem)ModeComboBox.Items[ModeComboBox.SelectedIndex]).Content.ToString(); break;
                }
            }
            catch (Exception e)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// True shows the enabled Save style and the Cancel button. False shows the disabled style
        /// and hides Cancel.
        /// </summary>
        public void DisableButton(bool isEnable)
        {
            if (IsFirstRun) return;

            SaveChangeButton.Style = isEnable ? (Style)Resources["EnableButton"] : (Style)Resources["DisableButton"];
            CancelButton.Visibility = isEnable ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Reports whether the working copy differs from the stored entry in mode, manual speed,
        /// speed source, profile count, or any profile name or curve value. Errors are logged and
        /// count as unchanged.
        /// </summary>
        public bool IsChanged()
        {
            try
            {
                // Nothing counts as changed before the first settings load.
                if (IsFirstRun) return false;
                if (CoolingPage.GridSettings[SettingIndex].CoolingPage[0].Mode != TemporarySettings.CoolingPage[0].Mode)
                    return true;
                if (CoolingPage.GridSettings[SettingIndex].CoolingPage[0].ManualSpeed != TemporarySettings.CoolingPage[0].ManualSpeed)
                    return true;
                if (CoolingPage.GridSettings[SettingIndex].CoolingPage[0].SpeedChangeWith != TemporarySettings.CoolingPage[0].SpeedChangeWith)
                    return true;
                // The count check comes first, so the loop below can index both lists with the
                // same i.
                if (CoolingPage.GridSettings[SettingIndex].CoolingPage[0].CustomProfile.Count != TemporarySettings.CoolingPage[0].CustomProfile.Count)
                    return true;
                for (int i = 0; i < TemporarySettings.CoolingPage[0].CustomProfile.Count; i++)
                {
                    if (CoolingPage.GridSettings[SettingIndex].CoolingPage[0].CustomProfile[i].Name != TemporarySettings.CoolingPage[0].CustomProfile[i].Name)
                        return true;
                    // Each curve must hold at least 21 values, as written by CustomChartChanged.
                    for (int x = 0; x < 21; x++)
                    {
                        if (CoolingPage.GridSettings[SettingIndex].CoolingPage[0].CustomProfile[i].SpeedTempCurve[x] != TemporarySettings.CoolingPage[0].CustomProfile[i].SpeedTempCurve[x])
                            return true;
                    }
                }
            }
            catch (Exception e)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
            return false;
        }

        /// <summary>
        /// Saves the working copy into the stored settings, refreshes the menus that list grid
        /// modes, and sends all grid settings to the server when connected.
        /// </summary>
        private void SaveChangeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A Save button showing the arrow cursor is treated as inactive, so the click does
                // nothing.
                if (SaveChangeButton.Cursor == Cursors.Arrow)
                    return;
                HoverCustomInfo.Visibility = Visibility.Hidden;
                // Storing a clone keeps further edits to TemporarySettings from changing the saved
                // entry.
                CoolingPage.GridSettings[SettingIndex] = DeepCloneHelper.DeepClone(TemporarySettings);
                CoolingPage.SetGridAllUpdateDateInSettings();

                SetGraph2.MainWindow.DashBoardComponentPage.GridPlusComponent.RefreshModeMenu();
                SetGraph2.MainWindow.MinCAMScreen._gridComponent.RefreshGridModeMenu();
                // Requires UpdateDataUI to have supplied a connection before a save while
                // connected.
                if (MainWindow.IfConnectingToRealtimeServer)
                    _connection.Invoke("UpdateServerGridSetting", new object[] { CoolingPage.GridSettings });

                RefreshView();

                // After the save the two copies match, so Save goes back to disabled and Cancel is
                // hidden.
                DisableButton(IsChanged());
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Discards edits by reloading the stored entry through UpdateSettingUI.
        /// </summary>
        private void CancelButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UpdateSettingUI(CoolingPage.GridSettings[SettingIndex]);
            DisableButton(IsChanged());
        }

        /// <summary>
        /// Applies the current culture's strings to every fixed label and to the channel views.
        /// </summary>
        public void ChangeLanguage()
        {
            this.ManualMode.Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
            this.SilentMode.Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
            this.PerformanceMode.Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
            this.CustomMode.Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";
            RefreshView();

            FanRPMStringText2.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            FanSpeedString1.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            WattageString1.Content = MainWindow.MyresourceManager.GetString("TOTALWATTAGE", MainWindow.MycultureInfo);

            this.NameProfileLB.Content = MainWindow.MyresourceManager.GetString("NameProfile", MainWindow.MycultureInfo);

            this.HoverFanSpeedString.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            this.HoverTemperatureString.Content = MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);

            this.SaveChangeButton.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);
            this.CancelButton.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);

            for (int i = 0; i < 6; i++)
            {
                ((CoolingGridV1ViewChannel)ViewChannelPanel.Children[i]).WattString.Content = MainWindow.MyresourceManager.GetString("Watts", MainWindow.MycultureInfo);
            }

            this.EditButton.Content = MainWindow.MyresourceManager.GetString("EditFans", MainWindow.MycultureInfo);
            this.ControlMode.Content = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("ControlMode", MainWindow.MycultureInfo);
            this.TempControlLabel.Content = MainWindow.MyresourceManager.GetString("TempControl", MainWindow.MycultureInfo);
            // Settings may not be loaded yet when this runs, so the temperature label is only
            // rebuilt once CoolingPage has entries.
            if(TemporarySettings.CoolingPage!=null && TemporarySettings.CoolingPage.Count > 0)
            {
                this.TemperatureLabel2.Content = GetSpeedWithString(TemporarySettings.CoolingPage[0].SpeedChangeWith) + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            }
        }

        /// <summary>
        /// Removes the selected custom profile from the working copy and from the combo. It then
        /// selects manual mode, which refreshes Save and Cancel through the selection handler.
        /// </summary>
        private void DeleteCustomButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The delete button is shown only for the default branch, so the selection is a custom
            // profile at SelectedIndex - 3.
            TemporarySettings.CoolingPage[0].CustomProfile.RemoveAt(this.ModeComboBox.SelectedIndex - 3);
            ModeComboBox.Items.Remove(this.ModeComboBox.Items[ModeComboBox.SelectedIndex]);
            if (ModeComboBox.Items.Count > 6)
                CustomMode.Visibility = Visibility.Hidden;
            else
                CustomMode.Visibility = Visibility.Visible;
            // Moves the selection to index 0 (manual mode).
            ModeComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Draws a flat manual line at the rounded slider value and stores that value as
        /// ManualSpeed in the working copy.
        /// </summary>
        private void ManualSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Skipped during the first load, when UpdateSettingUI draws the manual line
                // itself.
                if (IsFirstRun)
                    return;

                // The cast to byte keeps only the low 8 bits, so the slider range must stay within
                // 0 to 255 for the line to match ManualSpeed.
                byte Value = (byte)Math.Round(ManualSlider.Value, 0);
                PrintLine(ref ManualLine, new byte[] {
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value,
                                Value
                            });

                // Rounded the same way as the plotted value, for example 57.5 becomes 58 by
                // banker's rounding.
                TemporarySettings.CoolingPage[0].ManualSpeed = (int)Math.Round(ManualSlider.Value, 0);
                FanSpeedValue1.Content = TemporarySettings.CoolingPage[0].ManualSpeed.ToString() + " %";
                DisableButton(IsChanged());
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// While a point is held, turns the pointer's height into a speed in steps of 10, limited
        /// to 30 to 100. It applies that speed to the dragged item and its CustomLineFake twin and
        /// shows it in the hover panel.
        /// </summary>
        private void CustomChart_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Ellipse_MouseDown sets the dragged item; without it, movement only moves the
                // pointer.
                if (CustomDraggedItem != null)
                {
                    RadCartesianChart chart = (RadCartesianChart)sender;
                    // Converts the pointer position to chart data: FirstValue is the category
                    // (temperature) and SecondValue the speed.
                    Telerik.Charting.DataTuple current = chart.ConvertPointToData(e.GetPosition(chart));
                    double percentage = (double)current.SecondValue;
                    // Positions whose remainder modulo 10 is below 5 leave the point where it is.
                    // For example 52 gives 2 and returns, and negative values always return.
                    if (((double)current.SecondValue % 10) < 5)
                    {
                        return;
                    }
                    else
                    {
                        // Rounds up to the next whole number, then to the nearest ten. For example
                        // 47.3 becomes 48, then 4.8 rounds to 5, giving 50; 45.2 becomes 46, then
                        // 4.6 rounds to 5, giving 50.
                        percentage = Math.Round(Math.Ceiling(percentage) / 10) * 10;
                    }
                    // Limits the speed to 30 to 100, so a drag above the top gives 100 and one
                    // near the bottom gives 30.
                    if (percentage > 100)
                    {
                        percentage = 100;
                        CustomDraggedItem.Percentage = 100;
                        CustomDraggedItemFake.Percentage = 100;
                    }
                    else if (percentage < 30)
                    {
                        percentage = 30;
                        CustomDraggedItem.Percentage = 30;
                        CustomDraggedItemFake.Percentage = 30;
                    }
                    else
                    {
                        CustomDraggedItem.Percentage = percentage;
                        CustomDraggedItemFake.Percentage = percentage;
                    }
                    // The temperature shown is the category under the pointer, not the category of
                    // the dragged point.
                    this.HoverCustomInfo.Visibility = Visibility.Visible;
                    this.HoverFanSpeedValue.Content = percentage + "%";
                    this.HoverTemperatureValue.Content = current.FirstValue + "°C";
                }
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Ends a drag. It makes the editable range non-decreasing, copies the 30 °C value down to
        /// the lower points, and writes all 21 CustomLineFake values into the selected profile's
        /// curve. It then clears the drag state.
        /// </summary>
        private void CustomChartChanged()
        {
            try
            {
                if (CustomDraggedItem != null)
                {
                    // A single forward pass over indices 6 to 15. Each point lower than the one
                    // before is raised to match it on both lines, for example 40, 60, 50 becomes
                    // 40, 60, 60.
                    var j = 6;
                    for (; j < 15; j++)
                    {
                        // Values are compared as nullable doubles, so a pair with a null value is
                        // left unchanged.
                        if (((double?)((CategoricalDataPoint)CustomLine.DataPoints[j]).Value) > ((double?)((CategoricalDataPoint)CustomLine.DataPoints[j + 1]).Value))
                        {
                            ((CategoricalDataPoint)CustomLine.DataPoints[j + 1]).Value = ((CategoricalDataPoint)CustomLine.DataPoints[j]).Value;
                            ((CategoricalDataPoint)CustomLineFake.DataPoints[j + 1]).Value = ((CategoricalDataPoint)CustomLineFake.DataPoints[j]).Value;
                        }
                    }
                    // Copies point 6 (30 °C) of CustomLineFake into points 5 down to 0, so the
                    // curve is flat below 30 °C.
                    j = 6;
                    for (; j > 0; j--)
                    {
                        ((CategoricalDataPoint)CustomLineFake.DataPoints[j - 1]).Value = ((CategoricalDataPoint)CustomLineFake.DataPoints[j]).Value;
                        ((CategoricalDataPoint)CustomLineFake.DataPoints[j - 1]).Value = ((CategoricalDataPoint)CustomLineFake.DataPoints[j]).Value;
                    }
                    // A new 21-byte array replaces the curve, so the stored settings, whose curve
                    // Save cloned earlier, do not change with it.
                    TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve = new byte[21];
                    TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name = CustomNameTextBox.Text.ToString();
                    // Each CustomLineFake value is cast to byte, so the curve holds whole
                    // percentages 0 to 100.
                    for (j = 0; j < 21; j++)
                    {
                        TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve[j] = (byte)((CategoricalDataPoint)CustomLineFake.DataPoints[j]).Value;
                    }
                    // Clearing the drag items keeps the later mouse-leave or mouse-up from
                    // committing again.
                    CustomDraggedItem = null;
                    CustomDraggedItemFake = null;
                    DisableButton(IsChanged());
                }
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Mouse-up and mouse-leave both end a drag, so dragging past the chart edge still commits
        /// the curve.
        /// </summary>
        private void CustomChart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CustomChartChanged();
        }

        private void CustomChart_MouseLeave(object sender, MouseEventArgs e)
        {
            CustomChartChanged();
        }

        /// <summary>
        /// Starts a drag when a point marker between 30 °C and 75 °C is pressed, and fills the
        /// hover panel with the pressed position.
        /// </summary>
        private void Ellipse_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                RadCartesianChart chart = (RadCartesianChart)this.CustomChart;
                Telerik.Charting.DataTuple current = chart.ConvertPointToData(e.GetPosition(chart));
                // Rounds to the nearest 5 for display only: 47.2 becomes 48, then 9.6 rounds to
                // 10, giving 50.
                double percentage = Math.Round(Math.Ceiling((double)current.SecondValue) / 5) * 5;

                // Only categories 30 to 75 can be dragged, matching the ten markers plotted by
                // PrintCustomLine.
                if (((int)current.FirstValue) < 30 || ((int)current.FirstValue) > 75)
                {
                    CustomDraggedItem = null;
                    CustomDraggedItemFake = null;
                }
                else
                {
                    CustomDraggedItem = ((sender as Ellipse).DataContext as CategoricalDataPoint).DataItem as CAMV2.V2_Class.CustomLinePlotInfo;
                    // The twin point on CustomLineFake is found by temperature / 5, for example 45
                    // °C gives index 9.
                    CustomDraggedItemFake = ((CategoricalDataPoint)CustomLineFake.DataPoints[(int)current.FirstValue / 5]).DataItem as CAMV2.V2_Class.CustomLinePlotInfo;
                }
                this.HoverCustomInfo.Visibility = Visibility.Visible;
                this.HoverFanSpeedValue.Content = percentage + "%";
                this.HoverTemperatureValue.Content = current.FirstValue + "°C";
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Writes the six channel names into the stored settings directly, leaving the working copy
        /// alone. It closes the edit boxes, refreshes menus and sends all grid settings to the
        /// server when connected.
        /// </summary>
        public void SaveChannelName()
        {
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    // Names come from each channel's label content, so each view must already have
                    // copied its edited text into the label.
                    CoolingPage.GridSettings[SettingIndex].CoolingPage[i].Name = ((CoolingGridV1ViewChannel)ViewChannelPanel.Children[i]).ChannelName.Content.ToString();

                    ((CoolingGridV1ViewChannel)ViewChannelPanel.Children[i]).HideEditName();
                }
                CoolingPage.SetGridAllUpdateDateInSettings();
                SetGraph2.MainWindow.DashBoardComponentPage.GridPlusComponent.RefreshModeMenu();
                SetGraph2.MainWindow.MinCAMScreen._gridComponent.RefreshGridModeMenu();

                if (MainWindow.IfConnectingToRealtimeServer)
                    _connection.Invoke("UpdateServerGridSetting", new object[] { CoolingPage.GridSettings });
                // Resetting the flag to false does not raise ChannelNameChange, so this does not
                // call itself again.
                IsChannelNameChanged = false;
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }

        /// <summary>
        /// Returns the temperature source label: 2 is liquid, 1 is GPU, and any other value is CPU.
        /// </summary>
        public string GetSpeedWithString(int index)
        {
            if (index == 2)
                return MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            else if (index == 1)
                return "GPU " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            else
                return "CPU " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
        }

        /// <summary>
        /// When the editor's visibility changes while an account is logged in and the main window
        /// is visible, records a timed action in the usage tracker.
        /// </summary>
        private void EditGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Nothing is recorded when no account is logged in or the main window is hidden.
                if (V2_Class.SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible)
                {
                    if (CoolingPage.IsEditPageOpen)
                    {
                        // A pending cooling-tab action is closed first by recording it with false.
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.CoolingTab)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.CoolingTab, false);
                        }

                        // preActionIndex is read again here, so this check sees any change made by
                        // the call above; -1 starts the GridV1 cooling-edit entry with true.
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.GridV1CoolingEdit, true);
                        }
                        else
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.ERROR);
            }
        }
    }
}
