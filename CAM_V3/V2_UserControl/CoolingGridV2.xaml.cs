/*
 * Edits and displays fan settings for six Grid+ channels. UpdateDataUI pushes live readings into
 * the view panels. UpdateSettingUI deep-clones a saved GridSettings entry into TemporarySettings,
 * which the edit handlers change until Save copies it back or Cancel re-clones it. ModeComboBox
 * indices encode the mode: 0 fixed, 1 silent, 2 performance, 3 and up custom profiles, which are
 * stored only on channel 0, followed by a trailing 'new profile' entry. Two overlaid charts show
 * 21 points each, one per 5 degrees from 0 to 100. Init must run before the update calls, and
 * IsFirstRun holds most handlers back until the first UpdateSettingUI finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CAMV2.Data;
using CAMV2.Hardware.Detect;
using CAMV2.Core.XMLRecord;
using System.Windows.Media;
using CAMV2.Hardware;
using System.Windows.Documents;
using Telerik.Windows.Controls.ChartView;
using CAMV2.V2_Class;
using System.Windows.Shapes;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Charting;

namespace CAMV2.V2_UserControl
{
    public partial class CoolingGridV2 : UserControl
    {
        /// <summary>
        /// Server link stored by each UpdateDataUI call. Save and SaveChannelName use it to push
        /// GridSettings while the realtime server is connected, so it stays null until data has
        /// arrived at least once.
        /// </summary>
        ServerConnection _connection;

        /// <summary>
        /// Template read from the TextBlockResource entry of this control's resources in
        /// LoadBallStyle.
        /// </summary>
        DataTemplate _resources;

        /// <summary>
        /// Point templates read from resources in LoadBallStyle. BuildChartLine gives the second
        /// one to each series as its PointTemplate, so LoadBallStyle has to run first.
        /// </summary>
        DataTemplate _trackBallStyle;
        DataTemplate _trackBallStyle2;

        /// <summary>
        /// Items bound to CustomLine. After PrintCustomLine only indices 6 to 15 carry visible
        /// handles, and dragging a handle edits that item's Percentage.
        /// </summary>
        public List<CustomLinePlotInfo> CustomLineData;
        /// <summary>
        /// Items bound to CustomLineFake, the stroked series that draws the full 21-point custom
        /// curve under the handles.
        /// </summary>
        public List<CustomLinePlotInfo> CustomLineDataFake;

        /// <summary>
        /// Set by Ellipse_MouseDown for a press between 30 and 75 degrees and cleared by the next
        /// mouse up or leave. CustomChart_MouseMove and CustomChartChanged act only while it is
        /// non-null.
        /// </summary>
        public CustomLinePlotInfo CustomDraggedItem;
        /// <summary>
        /// The CustomLineFake item at the same index as the dragged handle, updated together with
        /// it so the drawn curve follows the handle.
        /// </summary>
        public CustomLinePlotInfo CustomDraggedItemFake;

        /// <summary>
        /// Raised by the IsChannelNameChanged setter. Init subscribes SaveChannelName to it, so
        /// raising it saves all channel names.
        /// </summary>
        public event Action ChannelNameChange;

        public CoolingGridV2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Track-ball line shown as a thin black polyline. LoadBallStyle adds the setters and
        /// BuildChart assigns the style to the chart.
        /// </summary>
        Style _trackBallLineStyle = new Style() { TargetType = typeof(Polyline) };

        /// <summary>
        /// LoadBallStyle sets this style's template to _trackBallInfoValue, an empty
        /// ControlTemplate with no visual tree, so the chart's own info box draws nothing. Hover
        /// values appear in the HoverCustomInfo labels instead.
        /// </summary>
        Style _trackBallInfoStyle = new Style() { TargetType = typeof(TrackBallInfoControl) };

        ControlTemplate _trackBallInfoValue = new ControlTemplate() { TargetType = typeof(TrackBallInfoControl) };

        /// <summary>
        /// Chart for the fixed, silent and performance curves. It carries the track-ball behaviour
        /// that drives the hover read-out.
        /// </summary>
        public RadCartesianChart EditChart = new RadCartesianChart();

        /// <summary>
        /// Chart for the custom curve. It has no track-ball and handles mouse move, up and leave
        /// for dragging instead. Both charts are placed in EditChartPanel, and this one is added
        /// second.
        /// </summary>
        public RadCartesianChart CustomChart = new RadCartesianChart();

        public LineSeries ManualLine = new LineSeries();

        /// <summary>
        /// Handle series. Init makes its stroke transparent, so only its ellipses are seen, and the
        /// connecting line comes from CustomLineFake.
        /// </summary>
        public LineSeries CustomLine = new LineSeries();

        public LineSeries CustomLineFake = new LineSeries();

        public LineSeries SilentLine = new LineSeries();

        public LineSeries PerformanceLine = new LineSeries();

        /// <summary>
        /// Working copy of CoolingPage.GridSettings[SettingIndex]. The edit handlers change it,
        /// IsChanged compares it with the saved entry, and Save or Cancel reconcile the two.
        /// </summary>
        public GarvanorComponentSetting.GridSettingStructure TemporarySettings = new GarvanorComponentSetting.GridSettingStructure();

        /// <summary>
        /// Index into CoolingPage.GridSettings of the entry this control shows and edits.
        /// </summary>
        public int SettingIndex = 0;

        /// <summary>
        /// True until the first UpdateSettingUI completes. While it is set, DisableButton,
        /// IsChanged, SelectTempTextButton and the temperature-button and slider handlers return
        /// early, because TemporarySettings is not yet loaded.
        /// </summary>
        public bool IsFirstRun = true;

        /// <summary>
        /// Set while the fixed mode is selected. UpdateDataUI then leaves FanSpeedValue1 showing
        /// the slider value instead of overwriting it with the live percentage.
        /// </summary>
        public bool IsManualModeShowing = false;

        /// <summary>
        /// Channel whose settings the edit panel shows and edits. With several channels selected,
        /// Save copies this channel's mode, sensor and manual speed to all of them.
        /// </summary>
        int _firstIndex = 0;

        private bool _isChannelNameChanged = false;
        public bool IsChannelNameChanged
        {
            get
            {
                return _isChannelNameChanged;
            }
            set
            {
                _isChannelNameChanged = value;
                // The event fires only when the flag becomes true, so assigning false does nothing
                // further. SaveChannelName clears the backing field directly.
                if (ChannelNameChange != null && _isChannelNameChanged)
                    ChannelNameChange();
            }
        }

        /// <summary>
        /// Builds both charts and their series, seeds the curves from constant tables, initialises
        /// the six view and edit channel controls and registers theme callbacks. It must run before
        /// UpdateSettingUI or UpdateDataUI, because those index into the series points and channel
        /// panels created here.
        /// </summary>
        public void Init()
        {
            try
            {
                ComponentIcon.Fan.Height = 23;
                ComponentIcon.Fan.Width = 23;

                //Grid Line Chart 
                LoadBallStyle();
                // Both charts go into the same panel. CustomChart is added second, so it lies over
                // EditChart.
                BuildChart(EditChartPanel, ref EditChart);
                BuildCustomChart(EditChartPanel, ref CustomChart);

                // Each series gets 21 placeholder points. CustomLineFake is added before
                // CustomLine, so the handles are drawn above the curve they sit on.
                BuildChartLine(ref EditChart, ref ManualLine);
                BuildChartLine(ref CustomChart, ref CustomLineFake);
                BuildChartLine(ref CustomChart, ref CustomLine);
                BuildChartLine(ref EditChart, ref SilentLine);
                BuildChartLine(ref EditChart, ref PerformanceLine);
                // Preset curves are written from constant tables of 21 values each, one value per
                // 5-degree step.
                PrintLine(ref ManualLine, ConstStrings.DefaultManualSpeedLevels);
                PrintLine(ref SilentLine, ConstStrings.GridSilentSpeedLevels);
                PrintLine(ref PerformanceLine, ConstStrings.GridPerformanceSpeedLevels);
                
                // The fake series binds its category to Temp and its value to Percentage, so edits
                // to an item's Percentage move the matching chart point.
                CustomLineDataFake = CustomLinePlotInfo.SetLine(ConstStrings.DefaultCustomSpeedLevelsCommonFake);
                CustomLineFake.CategoryBinding = new PropertyNameDataPointBinding() { PropertyName = "Temp" };
                CustomLineFake.ValueBinding = new PropertyNameDataPointBinding() { PropertyName = "Percentage", };

                CustomLineFake.ItemsSource = CustomLineDataFake;

                // Init CustomLine's data
                CustomLineData = CustomLinePlotInfo.SetLine(ConstStrings.DefaultCustomSpeedLevelsCommon);

                CustomLine.CategoryBinding = new PropertyNameDataPointBinding() { PropertyName = "Temp" };
                CustomLine.ValueBinding = new PropertyNameDataPointBinding() { PropertyName = "Percentage" };
                CustomLine.PointTemplate = this.Resources["EllipsePointTemplate"] as DataTemplate;  // these ellipses can't be customized in xaml. Always set here.
                CustomLine.ItemsSource = CustomLineData;
                // With a transparent stroke, CustomLine shows only its point ellipses.
                CustomLine.Stroke = Brushes.Transparent;
                CustomLine.UpdateLayout();  // Refresh series line!
                // Init ChannelPanel
                for (int i = 0; i < 6; i++)
                {
                    (ViewChannelPanel.Children[i] as CoolingGridV2ViewChannel).Init();

                    // Each edit channel starts unselected, so the edit panel stays hidden until a
                    // channel is picked.
                    CoolingGridV2EditChannel channels = EditChannelPanel.Children[i] as CoolingGridV2EditChannel;
                    channels.UnSelected();
                }
                EditPanel.Visibility = Visibility.Hidden;
                // Set ChannelName Change logic
                ChannelNameChange += delegate
                {
                    // Because of this subscription, setting IsChannelNameChanged to true saves the
                    // names at once.
                    SaveChannelName();
                }; // call save()
                // Dark-mode callback registered for this control. It resets both sensor buttons to
                // the Cancel style, then marks the one matching the first channel's
                // SpeedChangeWith (0 CPU, 1 GPU). For any other value neither button is marked.
                DarkModeActionBucket.PushAction(this, delegate
                {
                    EditCpuButton.Style = this.Resources["Cancel"] as Style;
                    EditGpuButton.Style = this.Resources["Cancel"] as Style;

                    if (TemporarySettings.CoolingPage[_firstIndex].SpeedChangeWith == 0)
                    {
                        EditCpuButton.Style = this.Resources["Selected"] as Style;
                    }
                    else if (TemporarySettings.CoolingPage[_firstIndex].SpeedChangeWith == 1)
                    {
                        EditGpuButton.Style = this.Resources["Selected"] as Style;
                    }
                }); // Init CoolingGridV2 GridEdit Btn
                // Accent-colour callback. It goes through SelectTempTextButton, which picks the
                // GPU label for 1 and the CPU label for any other value.
                AccentColorActionBucket.PushAction(this, delegate
                {
                    if (TemporarySettings.CoolingPage[_firstIndex].SpeedChangeWith == 1)
                        SelectTempTextButton(EditGpuButton);
                    else
                        SelectTempTextButton(EditCpuButton);
                }); // Init CoolingGridV2 GridEdit Btn
            }
            catch (Exception e)
            {
                // Failures are reported by posting only the stack trace to the global message
                // queue, and the same pattern is repeated in most methods below.
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }


        /// <summary>
        /// Prepares the shared track-ball styles and loads templates from this control's resources.
        /// Init calls it before BuildChart and BuildChartLine, because those assign these styles
        /// and _trackBallStyle2.
        /// </summary>
        private void LoadBallStyle()
        {
            // Track the mouse
            _trackBallLineStyle.Setters.Add(new Setter() { Property = Polyline.StrokeProperty, Value = Brushes.Black });
            _trackBallLineStyle.Setters.Add(new Setter() { Property = Polyline.VisibilityProperty, Value = Visibility.Visible });
            _trackBallLineStyle.Setters.Add(new Setter() { Property = Polyline.StrokeThicknessProperty, Value = 1d });
            // The data marks
            _trackBallStyle = this.Resources["trackBallTemplate"] as DataTemplate;
            _trackBallStyle2 = this.Resources["trackBallTemplate2"] as DataTemplate;
            // Infomation Template
            _trackBallInfoStyle.Setters.Add(new Setter { Property = TrackBallInfoControl.TemplateProperty, Value = _trackBallInfoValue });
            _resources = this.Resources["TextBlockResource"] as DataTemplate;
        }
    #region UpdateData and Setting
        /// <summary>
        /// Called with fresh hardware data. The connection passed here is kept for later server
        /// pushes.
        /// </summary>
        public void UpdateDataUI(GridPlus data, ServerConnection connection)
        {
            _connection = connection;
            // Watt[0] is shown as the total, rounded to one decimal, so 123.456 is shown as 123.5.
            ComponentWattVAlue.Content = Math.Round(data.Watt[0], 1).ToString(); // Update Total Watt Value

            try // If Update UI in nonUi-Thread
            {
                // The chart's end labels are passed through DegreeTransfer for 0 and 100 degrees.
                CommonMethod.DegreeTransfer(0, Degree0Label);
                CommonMethod.DegreeTransfer(100, Degree100Label);

                for (int i = 0; i < 6; i++)
                { (ViewChannelPanel.Children[i] as CoolingGridV2ViewChannel).UpdateDataView(data, i); }
                if (!IsManualModeShowing)
                    FanSpeedValue1.Content = data.SetFanSpeedPercentOfChannel[_firstIndex + 1] + " %";
                WattageValue1.Content = Math.Round(data.Watt[0], 1).ToString() + " W";
            }
            catch(Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Reloads the editor from a saved entry. It clones the entry, fills null custom lists,
        /// rebuilds the custom combo entries, selects the first channel's mode, refreshes captions
        /// and hands the working copy to each channel control.
        /// </summary>
        public void UpdateSettingUI(GarvanorComponentSetting.GridSettingStructure data)
        {
            try
            {
                
                // Moves the selection off any custom entry, index 3 and up, before those entries
                // are removed below.
                if (ModeComboBox.SelectedIndex > 2)
                    ModeComboBox.SelectedIndex = 1;
                // A deep clone keeps edits away from the saved object until Save writes them back.
                TemporarySettings = DeepCloneHelper.DeepClone(data);

                for (int i = 0; i < TemporarySettings.CoolingPage.Count; i++)
                {
                    // A null list is replaced in both the working copy and the saved entry, so
                    // IsChanged and Save can read Count on either.
                    if (TemporarySettings.CoolingPage[i].CustomProfile == null)
                    {
                        TemporarySettings.CoolingPage[i].CustomProfile = new List<GarvanorComponentSetting.CustomProfileList>();
                        CoolingPage.GridSettings[SettingIndex].CoolingPage[i].CustomProfile = new List<GarvanorComponentSetting.CustomProfileList>();
                    }
                }
                // On the first call IsFirstRun is still true, so SelectTempTextButton returns at
                // once and this has no visible effect.
                if (TemporarySettings.CoolingPage[_firstIndex].SpeedChangeWith == 1)
                    SelectTempTextButton(EditGpuButton);
                else
                    SelectTempTextButton(EditCpuButton);
                // The combo box holds three presets, then the custom entries, then the trailing
                // 'new profile' entry. Removing index 3 until 4 items remain keeps the presets and
                // the trailing entry.
                while (ModeComboBox.Items.Count > 4) // Remove previous custom items
                    ModeComboBox.Items.RemoveAt(3);

                // Profile i is inserted just before the trailing entry, so it lands at combo index
                // i + 3, which is the Mode value that selects it.
                for (int i = 0; i < TemporarySettings.CoolingPage[0].CustomProfile.Count; i++)
                {
                    ModeComboBox.Items.Insert(ModeComboBox.Items.Count - 1, new ComboBoxItem() { Content = TemporarySettings.CoolingPage[0].CustomProfile[i].Name, Name = "Cb" + i.ToString() });
                }
                // More than 6 items means three custom profiles, so the 'new profile' entry is
                // collapsed and no fourth profile can be created.
                if (ModeComboBox.Items.Count > 6)
                    CustomMode.Visibility = Visibility.Collapsed;
                else
                    CustomMode.Visibility = Visibility.Visible;

                // Resetting to -1 first makes SelectionChanged fire even when the mode equals the
                // current index. The handler ignores -1.
                ModeComboBox.SelectedIndex = -1;
                ModeComboBox.SelectedIndex = TemporarySettings.CoolingPage[_firstIndex].Mode; // first update graph

                RefreshView();

                // Channel Panel Update Mode
                for (int i = 0; i < 6; i++)
                {
                    // Fall back to the first mode if the channel's custom profile no longer exists
                    int tmpMode = data.CoolingPage[i].Mode;
                    // Custom mode m refers to profile m - 3, so m - 2 > Count holds exactly when
                    // that profile is missing. With 2 profiles, mode 5 falls back to 0 while mode
                    // 4 stays. The check reads data but resets the working copy.
                    if (tmpMode - 2 > data.CoolingPage[0].CustomProfile.Count)
                        TemporarySettings.CoolingPage[i].Mode = 0;

                    (EditChannelPanel.Children[i] as CoolingGridV2EditChannel).UpdateSettingView(TemporarySettings, i);
                    (ViewChannelPanel.Children[i] as CoolingGridV2ViewChannel).UpdateSettingView(TemporarySettings, i);
                }
                // Clearing the flag lets the guarded handlers act on later calls.
                IsFirstRun = false;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }
    #endregion

    #region Edit Button & Mode ComboBox events
        /// <summary>
        /// Switches to edit mode: the other cooling pages are hidden, the back button is shown and
        /// the panel is set to 700 high.
        /// </summary>
        private void EditButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) // Hide View Mode and show Edit Mode!
        {
            CoolingPage.HideAllPage();
            SetGraph2.MainWindow.TuningPage.CoolingPage.BackToViewButton.Visibility = Visibility.Visible; // Back Button show!
            Panel.Height = 700;
            ViewGrid.Visibility = Visibility.Hidden;
            EditGrid.Visibility = Visibility.Visible;
        }

        private void BackButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) // Hide Edit Mode. View Mode show.
        {
            CoolingPage.ViewAllPage();
        }

        /// <summary>
        /// Shows the curve for the chosen mode and stores the combo index as the first channel's
        /// Mode. Choosing the 'new profile' entry inserts a new entry and selects it, which
        /// re-enters this handler through the custom-profile branch.
        /// </summary>
        private void ModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // -1 comes from the reset-then-select pattern used before reselecting. Nothing is
                // shown for it.
                if (ModeComboBox.SelectedIndex == -1) return;

                string SelectedItemName = (ModeComboBox.Items[ModeComboBox.SelectedIndex] as ComboBoxItem).Name;

                // Every mode-specific element is hidden first, so only the chosen mode's elements
                // end up visible.
                ManualPanel.Visibility = Visibility.Hidden;
                ManualLine.Visibility = Visibility.Hidden;
                SilentLine.Visibility = Visibility.Hidden;
                PerformanceLine.Visibility = Visibility.Hidden;

                CustomChart.Visibility = Visibility.Hidden;
                NameCustomProfile.Visibility = Visibility.Hidden;
                DeleteCustomButton.Visibility = Visibility.Hidden;
                HoverCustomInfo.Visibility = Visibility.Hidden;
                IsManualModeShowing = false;

                if (SelectedItemName == "ManualMode") // Manual
                {
                    GlobalMessageQueue.PostMessage("CoolingGridV2: select to ManualMode", MessageType.UI, 10);
                    ManualPanel.Visibility = Visibility.Visible;
                    ManualLine.Visibility = Visibility.Visible;
                    // Setting the slider raises ManualSlider_ValueChanged, which redraws
                    // ManualLine and stores the speed unless IsFirstRun is still true.
                    this.ManualSlider.Value = TemporarySettings.CoolingPage[_firstIndex].ManualSpeed;
                    TemporarySettings.CoolingPage[_firstIndex].Mode = ModeComboBox.SelectedIndex;
                    FanSpeedValue1.Content = TemporarySettings.CoolingPage[_firstIndex].ManualSpeed.ToString() + " %";
                    IsManualModeShowing = true;
                }
                else if (SelectedItemName == "SilentMode") // Silent
                {
                    GlobalMessageQueue.PostMessage("CoolingGridV2: select to SilentMode", MessageType.UI, 10);
                    SilentLine.Visibility = Visibility.Visible;
                    TemporarySettings.CoolingPage[_firstIndex].Mode = ModeComboBox.SelectedIndex;
                }
                else if (SelectedItemName == "PerformanceMode") // Performance
                {
                    GlobalMessageQueue.PostMessage("CoolingGridV2: select to PerformanceMode", MessageType.UI, 10);
                    PerformanceLine.Visibility = Visibility.Visible;
                    TemporarySettings.CoolingPage[_firstIndex].Mode = ModeComboBox.SelectedIndex;
                }
                else if (SelectedItemName == "CustomMode") // Custom
                {
                    GlobalMessageQueue.PostMessage("CoolingGridV2: select to CustomMode", MessageType.UI, 10);
                    CustomChart.Visibility = Visibility.Visible;
                    // With only the four fixed entries, nameNum is 1. The new entry named C1 goes
                    // to index 3, the count becomes 5, and selecting Count - 2 selects it.
                    int nameNum = ModeComboBox.Items.Count - 3;
                    ModeComboBox.Items.Insert(ModeComboBox.Items.Count - 1, new ComboBoxItem() { Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + nameNum.ToString(), Name = "C" + nameNum.ToString() });
                    CustomNameTextBox.Text = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + nameNum.ToString();

                    // A third profile makes 7 items, so the creator entry is collapsed.
                    if (ModeComboBox.Items.Count > 6)
                        CustomMode.Visibility = Visibility.Collapsed;
                    // This selection re-enters the handler. The new entry's name matches none of
                    // the four fixed names, so the custom branch below creates its profile.
                    ModeComboBox.SelectedIndex = ModeComboBox.Items.Count - 2;
                }
                else // Custom files
                {
                    GlobalMessageQueue.PostMessage("CoolingGridV2: select to Other", MessageType.UI, 3);
                    CustomChart.Visibility = Visibility.Visible;
                    NameCustomProfile.Visibility = Visibility.Visible;
                    DeleteCustomButton.Visibility = Visibility.Visible;
                    // Combo index minus 3 is the profile index on channel 0 for every lookup
                    // below.
                    CustomNameTextBox.Text = (ModeComboBox.Items[ModeComboBox.SelectedIndex] as ComboBoxItem).Content.ToString();
                    // When the profile exists, both series are drawn from its stored curve.
                    // CustomLineFake gets all 21 points, and PrintCustomLine hides all but the
                    // handle range.
                    if (TemporarySettings.CoolingPage[0].CustomProfile.Count > ModeComboBox.SelectedIndex - 3)
                    {
                        if (TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name != CustomNameTextBox.Text.ToString()) // To keep data after language changes
                        {
                            PrintLine(ref CustomLineFake, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                            PrintCustomLine(ref CustomLine, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);

                            TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name = TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name;
                            TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve = TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve.ToArray();
                        }
                        else
                        {
                            PrintLine(ref CustomLineFake, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                            PrintCustomLine(ref CustomLine, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                        }
                    }
                    else if (TemporarySettings.CoolingPage[0].CustomProfile.Count > 0 && TemporarySettings.CoolingPage[0].CustomProfile.Count > ModeComboBox.SelectedIndex - 3 && TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name != null) // MainWindwos import and SelectedItemName is gone
                    {
                        PrintLine(ref CustomLineFake, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                        PrintCustomLine(ref CustomLine, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                    }
                    else // drag chart to modify custom curve before clicking SaveCahges button
                    {
                        // A freshly inserted entry has no profile yet, so one is appended with the
                        // default curve and the name from the text box. It lives only in the
                        // working copy until Save.
                        TemporarySettings.CoolingPage[0].CustomProfile.Add(new GarvanorComponentSetting.CustomProfileList() { Name = CustomNameTextBox.Text.ToString(), SpeedTempCurve = ConstStrings.DefaultCustomSpeedLevels.ToArray() });
                        PrintLine(ref CustomLineFake, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                        PrintCustomLine(ref CustomLine, TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve);
                    }

                    // For custom modes, Mode stores the combo index, not the profile index.
                    TemporarySettings.CoolingPage[_firstIndex].Mode = ModeComboBox.SelectedIndex;
                }
                // Recomputes whether the working copy differs from the saved settings and styles
                // Save and Cancel to match.
                DisableButton(IsChanged());
            }
            catch (Exception e1)
            {
                GlobalMessageQueue.PostMessage(e1.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Copies the text box into the selected profile's name on each key release and relabels
        /// its combo entry. It indexes profiles by SelectedIndex - 3, so it expects a custom entry
        /// to be selected.
        /// </summary>
        private void CustomNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Names are capped at 20 characters. A 23-character entry is cut to its first 20
                // characters, written back to the box and stored.
                if (CustomNameTextBox.Text.ToString().Length < 21)
                    TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name = CustomNameTextBox.Text.ToString();
                else
                {
                    string CbText = CustomNameTextBox.Text.ToString().Remove(20);
                    CustomNameTextBox.Text = CbText;
                    TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name = CbText;
                    // Replacing Text moves the caret, so it is placed after the last kept
                    // character.
                    CustomNameTextBox.Select(CbText.Length,0); // Correctly move cursor to the last index
                }
                (ModeComboBox.Items[ModeComboBox.SelectedIndex] as ComboBoxItem).Content = TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name;
                DisableButton(IsChanged());
            }
            catch (Exception e1)
            {
                GlobalMessageQueue.PostMessage(e1.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Sets the mode caption of each view and edit channel from the saved settings rather than
        /// the working copy. Custom captions are read from the combo entry at that mode index, so
        /// the custom entries must already be in the combo box.
        /// </summary>
        public void RefreshView()
        {
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    int mode = CoolingPage.GridSettings[SettingIndex].CoolingPage[i].Mode;
                    if (mode == 0)
                    {
                        (ViewChannelPanel.Children[i] as CoolingGridV2ViewChannel).ChannelMode.Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                        (EditChannelPanel.Children[i] as CoolingGridV2EditChannel).ChannelMode.Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    }
                    else if (mode == 1)
                    {
                        (ViewChannelPanel.Children[i] as CoolingGridV2ViewChannel).ChannelMode.Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                        (EditChannelPanel.Children[i] as CoolingGridV2EditChannel).ChannelMode.Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    }
                    else if (mode == 2)
                    {
                        (ViewChannelPanel.Children[i] as CoolingGridV2ViewChannel).ChannelMode.Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                        (EditChannelPanel.Children[i] as CoolingGridV2EditChannel).ChannelMode.Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    }
                    else
                    {
                        (ViewChannelPanel.Children[i] as CoolingGridV2ViewChannel).ChannelMode.Content = (ModeComboBox.Items[mode] as ComboBoxItem).Content.ToString();
                        (EditChannelPanel.Children[i] as CoolingGridV2EditChannel).ChannelMode.Content = (ModeComboBox.Items[mode] as ComboBoxItem).Content.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// True gives Save the enabled style and shows Cancel. False gives the disabled style and
        /// hides Cancel. Nothing changes during the first run.
        /// </summary>
        public void DisableButton(bool isEnable)
        {
            try
            {
                if (IsFirstRun)
                    return;
                SaveChangeButton.Style = isEnable ? this.Resources["EnableButton"] as Style : this.Resources["DisableButton"] as Style;
                CancelButton.Visibility = isEnable ? Visibility.Visible : Visibility.Hidden;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Returns true at the first difference between the saved and working settings. It checks
        /// manual speed, mode and sensor on all six channels, then channel 0's profile count, names
        /// and 21 curve points. Any exception yields false.
        /// </summary>
        private bool IsChanged()
        {
            try
            {
                // Not to break if GridSettings is not loaded yet
                if (IsFirstRun)
                    return false;

                for (int i = 0; i < 6; i++)
                {
                    if(CoolingPage.GridSettings[SettingIndex].CoolingPage[i].ManualSpeed != TemporarySettings.CoolingPage[i].ManualSpeed)
                        return true;
                }
                for (int i = 0; i < 6; i++)
                {
                    if (CoolingPage.GridSettings[SettingIndex].CoolingPage[i].Mode != TemporarySettings.CoolingPage[i].Mode)
                        return true;
                    if (CoolingPage.GridSettings[SettingIndex].CoolingPage[i].SpeedChangeWith != TemporarySettings.CoolingPage[i].SpeedChangeWith)
                        return true;
                }
                // Custom Temperature and Percentage
                if (CoolingPage.GridSettings[SettingIndex].CoolingPage[0].CustomProfile.Count != TemporarySettings.CoolingPage[0].CustomProfile.Count)
                    return true;
                // The counts were equal at this point, so indexing the saved list over the working
                // list's range stays in bounds.
                for (int i = 0; i < TemporarySettings.CoolingPage[0].CustomProfile.Count; i++)
                {
                    if (CoolingPage.GridSettings[SettingIndex].CoolingPage[0].CustomProfile[i].Name != TemporarySettings.CoolingPage[0].CustomProfile[i].Name)
                        return true;
                    // Each curve is compared over exactly 21 points, one per 5 degrees.
                    for(int j = 0; j < 21; j++)
                    {
                        if (CoolingPage.GridSettings[SettingIndex].CoolingPage[0].CustomProfile[i].SpeedTempCurve[j] != TemporarySettings.CoolingPage[0].CustomProfile[i].SpeedTempCurve[j])
                            return true;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
            return false;
        }
    #endregion

    #region Temperature change events (Both Mode use it)
        /// <summary>
        /// Handles clicks on the CPU and GPU labels by the sender's control name. It stores 0 or 1
        /// as the first channel's sensor, then restyles the labels.
        /// </summary>
        private void TemperatureButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IsFirstRun)
                    return;
                Label enableTextBox = (Label)sender;
                if (enableTextBox.Name == "EditCpuButton")
                {
                    TemporarySettings.CoolingPage[_firstIndex].SpeedChangeWith = 0;
                    SelectTempTextButton(EditCpuButton);
                }
                else if (enableTextBox.Name == "EditGpuButton")
                {
                    TemporarySettings.CoolingPage[_firstIndex].SpeedChangeWith = 1;
                    SelectTempTextButton(EditGpuButton);
                }
                DisableButton(IsChanged());
            }
            catch (Exception e1)
            {
                GlobalMessageQueue.PostMessage(e1.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Rebuilds the temperature caption from the stored SpeedChangeWith and styles only the
        /// given label as selected. The caption follows the stored value, not the label passed in.
        /// </summary>
        public void SelectTempTextButton(Label enableTextBox)
        {
            if (IsFirstRun)
                return;

            TemperatureLabel2.Content = GetSpeedWithString(TemporarySettings.CoolingPage[_firstIndex].SpeedChangeWith) + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            
            EditCpuButton.Style = this.Resources["Cancel"] as Style;
            EditGpuButton.Style = this.Resources["Cancel"] as Style;

            enableTextBox.Style = this.Resources["Selected"] as Style;
        }

        /// <summary>
        /// Removes the selected custom profile and renumbers channel modes, because the combo
        /// indices after it shift down by one. With profiles at 3, 4 and 5, deleting 4 moves a
        /// channel on 5 to 4 and sends a channel on 4 back to 0.
        /// </summary>
        private void DeleteCustomButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                int deletedMode = ModeComboBox.SelectedIndex;
                // SelectedIndex - 3 is the profile's position in channel 0's list.
                TemporarySettings.CoolingPage[0].CustomProfile.RemoveAt(deletedMode - 3);
                for (int i = 0; i < 6; i++)
                {
                    if (TemporarySettings.CoolingPage[i].Mode > deletedMode)
                        TemporarySettings.CoolingPage[i].Mode--;
                    else if (TemporarySettings.CoolingPage[i].Mode == deletedMode)
                        TemporarySettings.CoolingPage[i].Mode = 0;
                }
                // With at most three profiles, the list has at most 6 items after a removal, so
                // the else branch shows the creator entry again.
                ModeComboBox.Items.Remove(ModeComboBox.Items[ModeComboBox.SelectedIndex]);
                if (ModeComboBox.Items.Count > 6)
                    CustomMode.Visibility = Visibility.Collapsed;
                else
                    CustomMode.Visibility = Visibility.Visible;
                // Selecting index 0 re-enters SelectionChanged in fixed mode.
                ModeComboBox.SelectedIndex = 0;
            }
            catch(Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.ERROR);
            }
        }

        #endregion
    #region  LineChart Control
        /// <summary>
        /// Build Chart view and line
        /// </summary>
        /// <param name="grid">Panel that receives the chart and gives it its size</param>
        /// <param name="chart">Chart to initialize</param>
        public void BuildChart(Grid grid, ref RadCartesianChart chart)
        {
            try
            {
                // The track-ball reports hovered points through Chart_TrackInfoUpdated.
                // Unsubscribing first keeps a single handler if the same chart is built twice.
                ChartTrackBallBehavior trackBallBehavior = new ChartTrackBallBehavior() { ShowTrackInfo = true };
                trackBallBehavior.ShowIntersectionPoints = true;
                trackBallBehavior.TrackInfoUpdated -= new EventHandler<TrackBallInfoEventArgs>(Chart_TrackInfoUpdated);
                trackBallBehavior.TrackInfoUpdated += new EventHandler<TrackBallInfoEventArgs>(Chart_TrackInfoUpdated);
                chart.FocusVisualStyle = null;
                // The vertical range of -0.5 to 102 keeps 0% and 100% points inside the plot.
                // Placeholder values of -1 or -10 fall below it. The axes themselves are hidden,
                // and the border draws the visible axis lines.
                chart.VerticalAxis = new LinearAxis()
                {
                    Minimum = -0.5,
                    Maximum = 102,
                    Visibility = System.Windows.Visibility.Collapsed,
                    TickThickness = 0,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                // On a categorical axis each of the 21 points is one category, so the horizontal
                // position is the point index, not a numeric temperature.
                chart.HorizontalAxis = new CategoricalAxis()
                {
                    TickThickness = 0,
                    Visibility = System.Windows.Visibility.Collapsed,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAlignment = HorizontalAlignment.Left;
                chart.VerticalAlignment = VerticalAlignment.Bottom;
                // The minimum size comes from the grid's Width and Height, so those must be set on
                // the panel. DrawAxis then sizes the border to match.
                chart.MinWidth = grid.Width;
                chart.MinHeight = grid.Height;

                chart.Behaviors.Add(trackBallBehavior);
                chart.TrackBallLineStyle = _trackBallLineStyle;
                chart.TrackBallInfoStyle = _trackBallInfoStyle;
                chart.MouseLeave -= new MouseEventHandler(ChartGrid_MouseLeave);
                chart.MouseLeave += new MouseEventHandler(ChartGrid_MouseLeave);


              
                // The chart is wrapped in a border whose left and bottom edges serve as the
                // visible axes.
                Border axisBorder = new Border(); // Border
                DrawAxis(chart, axisBorder);

                axisBorder.Child = chart;

                grid.Children.Add(axisBorder); 
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Build Custom Chart view and line
        /// </summary>
        /// <param name="grid">Panel that receives the chart and gives it its size</param>
        /// <param name="chart">Chart to initialize</param>
        public void BuildCustomChart(Grid grid, ref RadCartesianChart chart)
        {
            try
            {
                chart.FocusVisualStyle = null;
                chart.VerticalAxis = new LinearAxis()
                {
                    Minimum = -0.5,
                    Maximum = 102,
                    Visibility = System.Windows.Visibility.Collapsed,
                    TickThickness = 0,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAxis = new CategoricalAxis()
                {
                    TickThickness = 0,
                    Visibility = System.Windows.Visibility.Collapsed,
                    ShowLabels = false,
                    LineThickness = 1.1,
                    LineStroke = Brushes.Black
                };
                chart.HorizontalAlignment = HorizontalAlignment.Left;
                chart.VerticalAlignment = VerticalAlignment.Bottom;
                chart.MinWidth = grid.Width;
                chart.MinHeight = grid.Height;

                // Drag handlers use the same unsubscribe-then-subscribe pattern, so building twice
                // leaves one handler each.
                chart.MouseMove -= new MouseEventHandler(CustomChart_MouseMove);
                chart.MouseUp -= new MouseButtonEventHandler(CustomChart_MouseUp);
                chart.MouseLeave -= new MouseEventHandler(CustomChart_MouseLeave);
                chart.MouseMove += new MouseEventHandler(CustomChart_MouseMove);
                chart.MouseUp += new MouseButtonEventHandler(CustomChart_MouseUp);
                chart.MouseLeave += new MouseEventHandler(CustomChart_MouseLeave);


                Border axisBorder = new Border();
                DrawAxis(chart, axisBorder);

                axisBorder.Child = chart;

                grid.Children.Add(axisBorder);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Adds the series to the chart with the accent brush. It also adds 21 points at -1, below
        /// the vertical minimum, which stay there until a print method writes real values.
        /// </summary>
        private void BuildChartLine(ref RadCartesianChart chart, ref LineSeries line)
        {
            try
            {
                line.Stroke = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                line.StrokeThickness = 1;
                chart.Series.Add(line);
                for (int i = 0; i < 21; i++)
                {
                    line.DataPoints.Add(new CategoricalDataPoint() { Value = -1 });
                    // PointTemplate is one property of the whole series, so this simply gives the
                    // series _trackBallStyle2. Init later replaces it for CustomLine.
                    if (i > 5 && i < 16)
                        line.PointTemplate = _trackBallStyle2;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Sizes the border to the chart's minimum size and draws a grey one-pixel line on the left
        /// and bottom only.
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
        /// Copies the first 21 bytes into the series points by index. A shorter array throws
        /// partway through, which is only logged, and the later points keep their old values.
        /// </summary>
        public void PrintLine(ref LineSeries line, byte[] points)
        {
            try
            {
                for (int i = 0; i < 21; i++)
                {
                    line.DataPoints[i].Value = points[i];
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Writes only indices 6 to 15 (30 to 75 degrees) and parks the rest at -10, below the
        /// axis, so only those ten handles can be seen and grabbed.
        /// </summary>
        public void PrintCustomLine(ref LineSeries line, byte[] points)
        {
            try
            {
                for (int i = 0; i < 21; i++)
                {
                    if(i < 6 || i > 15) // first 6 and last 5 ellipse asset
                        line.DataPoints[i].Value = -10;
                    else
                        line.DataPoints[i].Value = points[i];
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        // For Silent and Performance resource use
        public void PrintLine(ref LineSeries line, int[] points)
        {
            // Same 21-point copy as the byte overload, used for the int tables of the silent and
            // performance curves.
            try
            {
                for (int i = 0; i < 21; i++)
                {
                    line.DataPoints[i].Value = points[i];
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        // Mouse enter to display the grid data info
        private void Chart_TrackInfoUpdated(object sender, TrackBallInfoEventArgs e)
        {
            // The index of the last data point in the context is kept. The series share the same
            // 21 indices, so it also locates the value in whichever series is read below.
            int index = 0;
            try
            {
                foreach (var info in e.Context.DataPointInfos)
                {
                    info.DisplayHeader = info.DataPoint.Label.ToString();
                    index = info.DataPoint.Index;
                }
                HoverCustomInfo.Visibility = Visibility.Visible;
                // The series is chosen by combo index: 0, 1 or 2 for the presets, anything else
                // for the custom curve.
                int Mode = ModeComboBox.SelectedIndex;
                
                if(Mode == 0)
                {
                    HoverFanSpeedValue.Content = ManualLine.DataPoints[index].Value + "%";
                }
                else if (Mode == 1)
                {
                    HoverFanSpeedValue.Content = SilentLine.DataPoints[index].Value + "%";
                }
                else if (Mode == 2)
                {
                    HoverFanSpeedValue.Content = PerformanceLine.DataPoints[index].Value + "%";
                }
                else
                {
                    HoverFanSpeedValue.Content = CustomLine.DataPoints[index].Value + "%";
                }
          
                // Point index times 5 gives the temperature, so index 9 is 45 degrees.
                CommonMethod.DegreeTransfer(index * 5, HoverTemperatureValue);
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Clears the hover read-out when the pointer leaves the edit chart.
        /// </summary>
        private void ChartGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            HoverCustomInfo.Visibility = Visibility.Hidden;
            HoverFanSpeedValue.Content = string.Empty;
            HoverTemperatureValue.Content = string.Empty;
        }

        /// <summary>
        /// Turns the slider value into a flat manual curve, stores it as the first channel's manual
        /// speed and refreshes Save and Cancel.
        /// </summary>
        private void ManualSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (IsFirstRun)
                    return;
                byte ManualSpeedValue = (byte)Math.Round(this.ManualSlider.Value, 0);
                // Speeds from 1 to 19 are rejected. The slider jumps to 0, which raises this
                // handler again with 0, and that second call does the drawing and storing.
                if (ManualSpeedValue < 20 && ManualSpeedValue != 0) // Slider can't save limit
                {
                    this.ManualSlider.Value = 0;
                    return;
                }

                // The same value at all 21 points gives a horizontal line.
                PrintLine(ref ManualLine, new byte[] { ManualSpeedValue, ManualSpeedValue, ManualSpeedValue, ManualSpeedValue, ManualSpeedValue, ManualSpeedValue, ManualSpeedValue,
                                                               ManualSpeedValue,ManualSpeedValue, ManualSpeedValue, ManualSpeedValue,ManualSpeedValue,ManualSpeedValue,ManualSpeedValue,
                                                               ManualSpeedValue,ManualSpeedValue,ManualSpeedValue,ManualSpeedValue,ManualSpeedValue,ManualSpeedValue,ManualSpeedValue});
                TemporarySettings.CoolingPage[_firstIndex].ManualSpeed = (int)Math.Round(this.ManualSlider.Value, 0);
                FanSpeedValue1.Content = TemporarySettings.CoolingPage[_firstIndex].ManualSpeed.ToString() + " %";
                DisableButton(IsChanged());
            }
            catch (Exception e1)
            {
                GlobalMessageQueue.PostMessage(e1.StackTrace, MessageType.ERROR);
            }
        }
        #endregion

    #region CustomChart Drag
        /// <summary>
        /// While a handle is dragged, maps the pointer height to a percentage snapped to tens and
        /// writes it into both bound items.
        /// </summary>
        private void CustomChart_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (CustomDraggedItem != null)
                {
                    RadCartesianChart chart = (RadCartesianChart)sender;

                    DataTuple d = chart.ConvertPointToData(e.GetPosition(chart));

                    double roundedDegree = (double)d.SecondValue;

                    // Only pointer values in the upper half of each ten-step move the point. A
                    // value of 63 is ignored, while 67.3 gives ceiling 68, then 6.8, which rounds
                    // to 7, giving 70.
                    if ((double)d.SecondValue % 10 < 5)
                    {
                        return; // not to change
                    }
                    roundedDegree = Math.Round(Math.Ceiling((double)d.SecondValue) / 10) * 10;
                    // Above 100 becomes 100, and 10 or below becomes 0. For example, 5.2 gives
                    // ceiling 6, then 0.6, which rounds to 1, giving 10 and therefore 0. A value
                    // of 15 gives 1.5, which Math.Round takes to 2, giving 20.
                    if (roundedDegree > 100)
                    {
                        roundedDegree = 100;
                        CustomDraggedItem.Percentage = 100;
                        CustomDraggedItemFake.Percentage = 100;
                    }
                    else if (roundedDegree < 20 && roundedDegree > 10)
                    {
                        roundedDegree = 20;
                        CustomDraggedItem.Percentage = 20;
                        CustomDraggedItemFake.Percentage = 20;
                    }
                    else if (roundedDegree <= 10)
                    {
                        roundedDegree = 0;
                        CustomDraggedItem.Percentage = 0;
                        CustomDraggedItemFake.Percentage = 0;
                    }
                    else
                    {
                        CustomDraggedItem.Percentage = roundedDegree;
                        CustomDraggedItemFake.Percentage = roundedDegree;
                    }
                    HoverCustomInfo.Visibility = Visibility.Visible;
                    HoverFanSpeedValue.Content = roundedDegree + "%";
                    // The temperature read-out uses the pointer's category value.
                    CommonMethod.DegreeTransfer((double)d.FirstValue, HoverTemperatureValue);
                }
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Finishes a drag. It keeps the curve non-decreasing over the handle range, extends the
        /// 30-degree value down to 0 degrees, and writes all 21 points of CustomLineFake into the
        /// selected profile.
        /// </summary>
        private void CustomChartChanged()
        {
            try
            {
                if (CustomDraggedItem != null)
                {
                    // A single left-to-right pass raises each point that is lower than its left
                    // neighbour. Raising index 6 to 60 over neighbours of 40 and 50 lifts both of
                    // them to 60.
                    for (int i = 6; i < 15; i++)
                    {
                        if (CustomLine.DataPoints[i].Value > CustomLine.DataPoints[i + 1].Value && CustomLine.DataPoints[i].Value != null && CustomLine.DataPoints[i + 1].Value != null)
                        {
                            CustomLine.DataPoints[i + 1].Value = CustomLine.DataPoints[i].Value;
                            CustomLineFake.DataPoints[i + 1].Value = CustomLineFake.DataPoints[i].Value;
                        }
                    }
                    // Copies index 6 backwards, so indices 0 to 5 all take the 30-degree value.
                    for(int i = 6; i > 0; i--)
                    {
                        CustomLineFake.DataPoints[i - 1].Value = CustomLineFake.DataPoints[i].Value;
                        CustomLineFake.DataPoints[i - 1].Value = CustomLineFake.DataPoints[i].Value;
                    }
                    // The stored curve is built from CustomLineFake rather than CustomLine,
                    // because only the fake series holds real values at all 21 indices.
                    TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve = new byte[21];
                    TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].Name = CustomNameTextBox.Text.ToString();
                    for (int i = 0; i < 21; i++) // Update MainWindow datagrid Line
                    {
                        TemporarySettings.CoolingPage[0].CustomProfile[ModeComboBox.SelectedIndex - 3].SpeedTempCurve[i] = (byte)CustomLineFake.DataPoints[i].Value;
                    }
                    // Clearing both references ends the drag, so later mouse moves change nothing.
                    CustomDraggedItem = null;
                    CustomDraggedItemFake = null;
                    DisableButton(IsChanged());
                }
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Releasing the mouse commits the dragged curve.
        /// </summary>
        private void CustomChart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CustomChartChanged();
        }

        /// <summary>
        /// Leaving the chart mid-drag commits the curve as well.
        /// </summary>
        private void CustomChart_MouseLeave(object sender, MouseEventArgs e)
        {
            CustomChartChanged();
        }

        /// <summary>
        /// Starts a drag when a handle ellipse is pressed. A press between 30 and 75 degrees makes
        /// the pressed item and the fake item at index temperature / 5 the drag targets, so 45
        /// degrees gives index 9.
        /// </summary>
        private void Ellipse_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DataTuple d = CustomChart.ConvertPointToData(e.GetPosition(CustomChart));
            try
            {
                // The read-out value is rounded up to the nearest 5 percent.
                double roundedDegree = Math.Round(Math.Ceiling((double)d.SecondValue) / 5) * 5;
                if (d == null) // for testing
                {
                    GlobalMessageQueue.PostMessage(string.Format("in CoolingGridV2.Ellipse_MouseDown, data is null"), MessageType.NOTIFY);
                    return;
                }
                else if ((int)d.FirstValue < 30 || (int)d.FirstValue > 75) // idle with show infomation
                {
                    // Outside the handle range, any earlier drag target is cleared, but the
                    // read-out is still shown.
                    CustomDraggedItem = null;
                    CustomDraggedItemFake = null;
                }
                else
                {
                    GlobalMessageQueue.PostMessage(string.Format("in CoolingGridV2.Ellipse_MouseDown, data.FirstValue {0}", d.FirstValue), MessageType.NOTIFY);
                    CustomDraggedItem = ((sender as Ellipse).DataContext as CategoricalDataPoint).DataItem as CustomLinePlotInfo;
                    CustomDraggedItemFake = (CustomLineFake.DataPoints[(int)d.FirstValue / 5]).DataItem as CustomLinePlotInfo;
                }
                HoverCustomInfo.Visibility = Visibility.Visible;
                HoverFanSpeedValue.Content = roundedDegree + "%";
                CommonMethod.DegreeTransfer((double)d.FirstValue, HoverTemperatureValue);
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.ERROR);
            }
        }

        #endregion

    #region Edit Multiple Channel
        /// <summary>
        /// Handles a click on an edit channel, or a null sender from SelectAll_Click. Ctrl adds the
        /// clicked channel to the selection, and a plain click selects only it. Afterwards the
        /// count, first channel and edit panel are recomputed.
        /// </summary>
        private void ChannelDataSmall_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // if selected item > 1, firstIndex changed.
                if (sender != null)
                {
                    CoolingGridV2EditChannel SelectChannel = (CoolingGridV2EditChannel)sender;
                    // Click+command to selected
                    if (Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftCtrl))
                    {
                        // A Ctrl-clicked channel becomes first only when nothing was selected yet,
                        // which the hidden edit panel shows.
                        if (EditPanel.Visibility == Visibility.Hidden)
                            SelectChannel.IsFirst = true;
                        SelectChannel.Selected();
                    }
                    else
                    {
                        SingleClick(SelectChannel);
                    }
                }
              
                // With no channel selected the edit panel is hidden and the first index is left
                // unchanged.
                int selectAmount = SelectedChannelCount();
                SelectedCount.Content = selectAmount.ToString();
                if (selectAmount == 0)
                    EditPanel.Visibility = Visibility.Hidden;
                else
                {
                    int preSelectIndex = _firstIndex;
                    _firstIndex = FirstIndex();
                    // When the first channel changes during multi-selection, its edits pass to the
                    // new first channel and the other channels revert to their saved values.
                    if (selectAmount > 1 && preSelectIndex != _firstIndex)
                    {
                        PassingTemporarySettings(preSelectIndex, _firstIndex);
                        ReSetOtherChannelSetting(_firstIndex);
                    }
                    UpdateChannelSetting(_firstIndex);
              
                    // With several channels selected, Save and Cancel are shown enabled whatever
                    // IsChanged reports.
                    if(selectAmount > 1)
                        DisableButton(true);
                }
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.ERROR);
            }
        }

       /// <summary>
       /// Click on channel datagrid panel and select single channel.
       /// If other channels selected just before, they will be unselected.
       /// </summary>
        private void SingleClick(CoolingGridV2EditChannel selectChannel)
        {
            try
            {
                // The selection count is taken before any channel is unselected below.
                bool isMultiSelected = false;
                if (SelectedChannelCount() > 1)
                    isMultiSelected = true;
                for (int i = 0; i < 6; i++)
                {
                    selectChannel.MultipleMask.Visibility = Visibility.Hidden;
                    // The clicked channel becomes first and selected, and each other channel is
                    // unselected. When several were selected, the clicked channel is unselected
                    // before being selected again.
                    if ((EditChannelPanel.Children[i] as CoolingGridV2EditChannel) == selectChannel)
                    {
                        selectChannel.IsFirst = true;
                        if (isMultiSelected)
                            selectChannel.UnSelected();
                        selectChannel.Selected();
                    }
                    else (EditChannelPanel.Children[i] as CoolingGridV2EditChannel).UnSelected();
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Counts IsSelected over the six edit channels. If an exception occurs, the count reached
        /// so far is returned.
        /// </summary>
        private int SelectedChannelCount()
        {
            int count = 0;
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    CoolingGridV2EditChannel channel = (CoolingGridV2EditChannel)EditChannelPanel.Children[i];
                    //Selected fan counting."Select 1~6 Fans To Edit"
                    if (channel.IsSelected)
                        count++;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
            return count;
        }

        /// <summary>
        /// Returns the index of the channel flagged first. Failing that, it flags and returns the
        /// first selected channel, and failing that it returns 0.
        /// </summary>
        private int FirstIndex()
        {
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    CoolingGridV2EditChannel channel = (CoolingGridV2EditChannel)EditChannelPanel.Children[i];
                    if (channel.IsFirst)
                        return i;
                }
                // something wrong you get here, just return fisrt selected channel
                for (int i = 0; i < 6; i++)
                {
                    CoolingGridV2EditChannel channel = (CoolingGridV2EditChannel)EditChannelPanel.Children[i];
                    if (channel.IsSelected)
                    {
                        channel.IsFirst = true;
                        channel.MultipleMask.Visibility = Visibility.Hidden;

                        return i;
                    }
                }

            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
            return 0; // Nothing selected, return index 0 for you.
        }

        /// <summary>
        /// Only mode, sensor and manual speed are per channel. Custom profiles live on channel 0
        /// and need no copying.
        /// </summary>
        private void PassingTemporarySettings(int preIndex, int index)
        {
            TemporarySettings.CoolingPage[index].Mode = TemporarySettings.CoolingPage[preIndex].Mode;
            TemporarySettings.CoolingPage[index].SpeedChangeWith = TemporarySettings.CoolingPage[preIndex].SpeedChangeWith;
            TemporarySettings.CoolingPage[index].ManualSpeed = TemporarySettings.CoolingPage[preIndex].ManualSpeed;
        }

        /// <summary>
        /// Every channel except index reverts its mode, sensor and manual speed to the saved
        /// values, while index keeps its working values.
        /// </summary>
        private void ReSetOtherChannelSetting(int index)
        {
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    ////Update someother channel mode. (Because focus index are restarted, we need to clean other channel mode if single edit updated is success)
                    if (i == index)
                    {
                    }
                    else
                    {
                        TemporarySettings.CoolingPage[i].Mode = CoolingPage.GridSettings[SettingIndex].CoolingPage[i].Mode;
                        TemporarySettings.CoolingPage[i].SpeedChangeWith = CoolingPage.GridSettings[SettingIndex].CoolingPage[i].SpeedChangeWith;
                        TemporarySettings.CoolingPage[i].ManualSpeed = CoolingPage.GridSettings[SettingIndex].CoolingPage[i].ManualSpeed;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Shows the edit panel and loads the channel's mode and sensor. The -1 reset makes
        /// SelectionChanged redraw the curve even when the index is unchanged.
        /// </summary>
        private void UpdateChannelSetting(int index)
        {
            try
            {
                EditPanel.Visibility = Visibility.Visible;
                ModeComboBox.SelectedIndex = -1;                                // refresh suffer mode from
                ModeComboBox.SelectedIndex = TemporarySettings.CoolingPage[index].Mode;
                if (TemporarySettings.CoolingPage[index].SpeedChangeWith == 1)
                    SelectTempTextButton(EditGpuButton);
                else
                    SelectTempTextButton(EditCpuButton);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }
        #endregion

    #region Save Changes And Cancel
        /// <summary>
        /// Commits the working copy: it applies the first channel's settings to all selected
        /// channels, writes all six back, refreshes the other views, pushes to the server when
        /// connected and reloads this control.
        /// </summary>
        private void SaveChangeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A disabled save button shows the arrow cursor
                if (SaveChangeButton.Cursor == Cursors.Arrow)
                    return;

                HoverCustomInfo.Visibility = Visibility.Hidden; // if u don't hover channel icon, there will be remain visible.

                // The working profile list is assigned by reference. UpdateSettingUI at the end
                // deep-clones again, so later edits go to a new copy.
                CoolingPage.GridSettings[SettingIndex].CoolingPage[0].CustomProfile = TemporarySettings.CoolingPage[0].CustomProfile;

                // Save temporary setting to MainSetting In the end, Set UI to this setting
                for (int i = 0; i < 6; i++)
                {
                    CoolingGridV2EditChannel channel = EditChannelPanel.Children[i] as CoolingGridV2EditChannel;
                    // Each selected channel takes the first channel's manual speed, mode and
                    // sensor.
                    if (channel.IsSelected)
                    {
                        TemporarySettings.CoolingPage[i].ManualSpeed = TemporarySettings.CoolingPage[_firstIndex].ManualSpeed;
                        TemporarySettings.CoolingPage[i].Mode = TemporarySettings.CoolingPage[_firstIndex].Mode;
                        TemporarySettings.CoolingPage[i].SpeedChangeWith = TemporarySettings.CoolingPage[_firstIndex].SpeedChangeWith;
                    }
                    // All six channels are written back, including unselected ones whose working
                    // values ReSetOtherChannelSetting may have reverted.
                    CoolingPage.GridSettings[SettingIndex].CoolingPage[i].ManualSpeed = TemporarySettings.CoolingPage[i].ManualSpeed;
                    CoolingPage.GridSettings[SettingIndex].CoolingPage[i].Mode = TemporarySettings.CoolingPage[i].Mode;
                    CoolingPage.GridSettings[SettingIndex].CoolingPage[i].SpeedChangeWith = TemporarySettings.CoolingPage[i].SpeedChangeWith;
                    channel.UnSelected();
                }
             
                // Other views of the same settings are refreshed after the write.
                CoolingPage.SetGridAllUpdateDateInSettings(); // show green grids +

                SetGraph2.MainWindow.DashBoardComponentPage.GridPlusComponent.RefreshModeMenu();
                SetGraph2.MainWindow.MinCAMScreen._gridComponent.RefreshGridModeMenu();

                // The whole GridSettings list is sent, not just this entry.
                if (MainWindow.IfConnectingToRealtimeServer)
                    _connection.Invoke("UpdateServerGridSetting", CoolingPage.GridSettings);
                // Reloading re-clones TemporarySettings and rebuilds the combo box from the saved
                // entry.
                UpdateSettingUI(CoolingPage.GridSettings[SettingIndex]);
                EditPanel.Visibility = Visibility.Hidden;
                SelectAll.IsChecked = false;

                // The settings now match, so Save takes the disabled style and Cancel is hidden.
                DisableButton(IsChanged());
            }
            catch (Exception e1)
            {
                GlobalMessageQueue.PostMessage(e1.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Discards edits by unselecting every channel, hiding the edit panel and re-cloning the
        /// saved entry into the working copy.
        /// </summary>
        private void CancelButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    CoolingGridV2EditChannel channel = EditChannelPanel.Children[i] as CoolingGridV2EditChannel;
                    channel.UnSelected();
                }
                EditPanel.Visibility = Visibility.Hidden;
                // A fresh deep clone replaces the working copy, so IsChanged then compares equal
                // values.
                TemporarySettings = DeepCloneHelper.DeepClone(CoolingPage.GridSettings[SettingIndex]);

                DisableButton(IsChanged());
            }
            catch (Exception e1)
            {
                GlobalMessageQueue.PostMessage(e1.StackTrace, MessageType.ERROR);
            }
        }

    #endregion

        /// <summary>
        /// Update when language change or initialized
        /// </summary>
        public void ChangeLanguage()
        {
            // Mode captions and the temperature caption read the loaded settings, so they are
            // refreshed only after the first run.
            if (!IsFirstRun)
            {
                RefreshView();
                TemperatureLabel2.Content = GetSpeedWithString(TemporarySettings.CoolingPage[_firstIndex].SpeedChangeWith) + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            }
            // The remaining captions are plain resource strings for the current culture and are
            // set on every call.
            ComponentWattString.Content = MainWindow.MyresourceManager.GetString("TOTALWATTAGE", MainWindow.MycultureInfo);
            ManualMode.Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
            SilentMode.Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
            PerformanceMode.Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
            CustomMode.Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";
            FanRPMStringText2.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            FanSpeedString1.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            WattageString1.Content = MainWindow.MyresourceManager.GetString("TOTALWATTAGE", MainWindow.MycultureInfo);
            NameProfileLB.Content = MainWindow.MyresourceManager.GetString("NameProfile", MainWindow.MycultureInfo);
            HoverFanSpeedString.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            HoverTemperatureString.Content = MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);

            // Update Button content
            SaveChangeButton.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);
            CancelButton.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
            // Update viewgrid
            for (int i = 0; i < 6; i++)
            {
                (ViewChannelPanel.Children[i] as CoolingGridV2ViewChannel).WattString.Content = MainWindow.MyresourceManager.GetString("Watts", MainWindow.MycultureInfo);
            }
            EditButton.Content = MainWindow.MyresourceManager.GetString("EditFans", MainWindow.MycultureInfo);
            EditGridString.Content = MainWindow.MyresourceManager.GetString("EDIT", MainWindow.MycultureInfo) + " GRID+ " + MainWindow.MyresourceManager.GetString("FANS1", MainWindow.MycultureInfo);
            Description.Content = MainWindow.MyresourceManager.GetString("FirstSelectFan2Edit", MainWindow.MycultureInfo);
            SelectAll.Content = MainWindow.MyresourceManager.GetString("SelectAllFans", MainWindow.MycultureInfo);
            TempControlLabel.Content = MainWindow.MyresourceManager.GetString("TempControl", MainWindow.MycultureInfo);
            SelectedCountString.Content = MainWindow.MyresourceManager.GetString("FanSelect", MainWindow.MycultureInfo);
        }

        /// <summary>
        /// Takes each name shown on the view channels, stores it in the saved settings, mirrors it
        /// to the edit channel, hides the name editor, refreshes other views and pushes to the
        /// server when connected.
        /// </summary>
        public void SaveChannelName() // save ViewChannelName and refresh EditChannelName
        {
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    // The view channel's label is the source of the name, and the saved entry is
                    // written directly, not the working copy.
                    CoolingPage.GridSettings[SettingIndex].CoolingPage[i].Name = (ViewChannelPanel.Children[i] as CoolingGridV2ViewChannel).ChannelName.Content.ToString();
                    (EditChannelPanel.Children[i] as CoolingGridV2EditChannel).ChannelName.Content = CoolingPage.GridSettings[SettingIndex].CoolingPage[i].Name;
                    (ViewChannelPanel.Children[i] as CoolingGridV2ViewChannel).HideEditName();
                }
                CoolingPage.SetGridAllUpdateDateInSettings();
                SetGraph2.MainWindow.DashBoardComponentPage.GridPlusComponent.RefreshModeMenu();
                SetGraph2.MainWindow.MinCAMScreen._gridComponent.RefreshGridModeMenu();
                SetGraph2.MainWindow.MinCAMScreen._gridComponent.SetGridRev2ChannelComoboxContent(SetGraph2.MainWindow.MinCAMScreen._data);
                if (MainWindow.IfConnectingToRealtimeServer)
                    _connection.Invoke("UpdateServerGridSetting", CoolingPage.GridSettings);
                // The backing field is cleared directly, so the change event is not involved.
                _isChannelNameChanged = false;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ERROR);
            }
        }
        /// <summary>
        /// Check all channel fastly.
        /// To check whole fan channels
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Checking selects every channel and runs the shared click logic, while unchecking
            // clears every selection and hides the edit panel.
            try
            {
                if (SelectAll.IsChecked.Value)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        CoolingGridV2EditChannel channel = EditChannelPanel.Children[i] as CoolingGridV2EditChannel;
                        if (!channel.IsSelected)
                        {
                            if (EditPanel.Visibility == Visibility.Hidden)
                            {
                                channel.IsFirst = true;
                            }
                            channel.Selected();
                        }
                        // Called with null after each channel. The first call makes the edit panel
                        // visible, so only the first channel selected in this loop is marked
                        // first.
                        ChannelDataSmall_MouseLeftButtonDown(null, null);
                    }
                    // All six channels are selected at this point, so the count is written as 6.
                    SelectedCount.Content = "6";
                }
                else
                {
                    for (int i = 0; i < 6; i++)
                    {
                        (EditChannelPanel.Children[i] as CoolingGridV2EditChannel).UnSelected();
                    }
                    EditPanel.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ee)
            {
                GlobalMessageQueue.PostMessage(ee.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Maps SpeedChangeWith to a caption: 2 is liquid, 1 is GPU and any other value is CPU.
        /// </summary>
        public string GetSpeedWithString(int index)
        {
            if (index == 2) return MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            else if (index == 1) return "GPU " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            else return "CPU " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
        }

        #region Record Time when COOLING EditPage Open(TabIndex ==1)
        /// <summary>
        /// Records usage time when the edit grid's visibility changes. It acts only while an
        /// account is logged in, the main window is visible and the edit page is open.
        /// </summary>
        private void EditGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible)
                {
                    if (CoolingPage.IsEditPageOpen)
                    {
                        // If the previous action was the cooling tab, that record is closed with
                        // false before the next step.
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.CoolingTab)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.CoolingTab, false);
                        }
                        // A previous index of -1 starts the Grid+ cooling-edit record with true.
                        // Any other previous index is recorded again with false.
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.GridV2CoolingEdit, true);    // -1 means Hardware start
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
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.ERROR);
            }
        }
        #endregion
    }
}
