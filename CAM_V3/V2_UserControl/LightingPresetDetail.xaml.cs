/*
 * Drives a WPF editor for lighting presets: choosing a mode tab fills the profile combo box, the
 * color swatch rows, the color editor and the group-size, speed and direction controls from that
 * mode's stored data. Edits are written into CurrentUiSettings.CurrentSelectMode, which is a deep
 * clone of one mode. UpdateCurrentChannelToCurrentMode then copies a fresh clone back into the
 * matching AllPrestMode slot. LocalUiSettings is snapshotted on load and on save, and
 * ChcekIsUiChanged compares the two as JSON to raise IsUiChanged. Editing profile 0 first moves
 * the edit onto a new custom copy, or refuses it by showing ProfileCountFullGrid.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.ColorEditor;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LightingPresetDetail.xaml 的互動邏輯
    /// </summary>
    public partial class LightingPresetDetail : UserControl
    {
        /// <summary>
        /// Backing field for CurrentUiSettings. The shown code never creates this object; it only
        /// writes into its members (SetLatestData, the mode switches, the editors). A caller must
        /// assign it before SetSettingToUi or any tab change, or those paths end in a
        /// NullReferenceException that is caught and logged.
        /// </summary>
        public LightingPresetStructure _currentUiSettings = null;
        /// <summary>
        /// Property data
        /// </summary>
        public LightingPresetStructure CurrentUiSettings
        {
            get { return this._currentUiSettings; }
            set { this._currentUiSettings = value; }
        }

        /// <summary>
        /// Raised from the CurrentUiChanged setter. ChcekIsUiChanged assigns that setter after
        /// every mode switch and every model edit, so subscribers are notified on each of those
        /// calls, whether or not the changed state actually flipped.
        /// </summary>
        public event Action IsUiChanged;
        private bool _isUiChanged = false;
        public bool CurrentUiChanged
        {
            get { return this._isUiChanged; }
            // The new value is stored only while IsUiChanged has a subscriber; with none, the
            // assignment is dropped and the getter keeps returning the old value. When it is
            // stored, the event fires on every assignment, including one that repeats the current
            // value.
            set
            {
                if (IsUiChanged != null)
                {
                    this._isUiChanged = value;
                    IsUiChanged();
                }
            }
        }
        /// <summary>
        /// The four CanChange flags gate the profile, group-size, speed and direction handlers.
        /// They are cleared before this control fills those controls itself, and set again once the
        /// fill is done. Selection or value events raised by the fill are therefore ignored instead
        /// of being saved as user edits.
        /// </summary>
        private bool CanChangeProfileComboBox = false;
        private bool CanChangeGroupSizeComboBox = false;
        private bool CanChangeSpeedComboBox = false;
        private bool CanChangeDirectionComboBox = false;
        /// <summary>
        /// One-shot flag, set just before SetRGBtoSelectColorItem writes SelectedColor itself. The
        /// next ColorEditor_SelectedColorChanging call clears it and returns without touching any
        /// swatch.
        /// </summary>
        private bool IsDefaultProfileColorChanged = false;

        /// <summary>
        /// Position of the highlighted row in ColorListPanel. While the two-color panel is hidden,
        /// ColorEditor_SelectedColorChanging writes the editor color into this row and into the
        /// same index of ColorThList.
        /// </summary>
        private int AllColorPanelSelectIndex = 0;
        /// <summary>
        /// Same role for TwoColorListPanel. It counts every child of that panel, including children
        /// that are not StackPanels, so it can be used directly as a Children index.
        /// </summary>
        private int TwoColorPanelSelectIndex = 0;
        /// <summary>
        /// When set, tab changes on KrakenXPresetMode go to SetOldKrakenModeUi, which handles only
        /// FIXED, BREATHING and ALTERNATING. The BREATHING tab is then labelled as BLINKING, and
        /// InitialSelectModeUi hides AlternatingCheckbox.
        /// </summary>
        public bool IsOldKraken = false;

        private LightingCommon lightingCommon = new LightingCommon();
        /// <summary>
        /// Baseline for change detection: a deep clone of CurrentUiSettings taken in SetLatestData,
        /// GetUiToSettings and GetUiToHuePlusSettings. It stays null until one of those runs.
        /// </summary>
        LightingPresetStructure LocalUiSettings;
        public LightingPresetDetail()
        {
            // Event() must follow InitializeComponent, because it subscribes to
            // ColorEditorComponent and both mode tab controls, and those named elements exist only
            // after the XAML is loaded.
            InitializeComponent();
            Event();
        }
        public bool IsSyncMode = false;
        /// <summary>
        /// Sync mode hides the profile naming, delete and full-count labels, and it also blocks new
        /// custom profiles. CheckIsDefaultProfileEditor then shows ProfileCountFullGrid instead of
        /// copying profile 0, so edits to the default profile are refused. The profile combo box
        /// also gets no trailing new-profile entry.
        /// </summary>
        public void InititalSyncMode()
        {
            IsSyncMode = true;
            NameProfileLabel.Visibility = Visibility.Collapsed;
            CustomNameTextBox.Visibility = Visibility.Collapsed;
            DeleteCustomButton.Visibility = Visibility.Collapsed;
            ProfileCountFullLabel1.Visibility = Visibility.Collapsed;
            ProfileCountFullLabel2.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Subscribes to the color editor's SelectedColorChanging event and to both tab controls'
        /// CurrentSelectTabChange events. Both tab handlers rebuild the editor for the newly
        /// selected mode.
        /// </summary>
        private void Event()
        {
            try
            {
                ColorEditorComponent.ColorEditor.SelectedColorChanging += ColorEditor_SelectedColorChanging;
                HuePlusPresetMode.CurrentSelectTabChange += delegate
                {
                    // A visible ProfileCountFullGrid makes every editor refuse edits, so it is
                    // hidden before the new mode is shown.
                    InitialFullProfileLabel();
                    // All four gates are closed because the rebuild below repopulates the profile,
                    // group-size, speed and direction controls. InitialPresetProfileComboBoxUi and
                    // InitialAllLedEditorPanelUi reopen them once filling is done.
                    CanChangeSpeedComboBox = CanChangeDirectionComboBox = CanChangeGroupSizeComboBox = CanChangeProfileComboBox = false;
                    CurrentEditorModeLabel.Content = lightingCommon.TranslateModeLanguage(HuePlusPresetMode.CurrentSelectTab);
                    SetCurrentModeUi(HuePlusPresetMode.CurrentSelectTab, false);
                };
                KrakenXPresetMode.CurrentSelectTabChange += delegate
                {
                    InitialFullProfileLabel();
                    CanChangeSpeedComboBox = CanChangeDirectionComboBox = CanChangeGroupSizeComboBox = CanChangeProfileComboBox = false;
                    if (IsOldKraken)
                    {
                        // Only the header text maps BREATHING to BLINKING. SetOldKrakenModeUi
                        // still receives the tab's own name and loads AllPrestMode.Breathing.
                        string currentBlinking = KrakenXPresetMode.CurrentSelectTab == "BREATHING" ? "BLINKING" : KrakenXPresetMode.CurrentSelectTab;                        
                        CurrentEditorModeLabel.Content = lightingCommon.TranslateModeLanguage(currentBlinking);
                        SetOldKrakenModeUi(KrakenXPresetMode.CurrentSelectTab);
                    }
                    else
                    {
                        CurrentEditorModeLabel.Content = lightingCommon.TranslateModeLanguage(KrakenXPresetMode.CurrentSelectTab);                        
                        // Passing true selects the group-size-hidden layout for ALTERNATING in
                        // SetCurrentModeUi; the HuePlusPresetMode handler passes false.
                        SetCurrentModeUi(KrakenXPresetMode.CurrentSelectTab, true);
                    }
                };
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Queues an action on DarkModeActionBucket that repaints the swatch borders of
        /// ColorListPanel. A border whose brush prints the same as the FontColor1023 resource gets
        /// ColorDark204; every other border gets DefaultWhite. Brushes are compared by ToString,
        /// which for a SolidColorBrush yields its color text, so two distinct brush objects of one
        /// color match. Every child must be a StackPanel with a Border at position 1, or the cast
        /// throws and the error is logged.
        /// </summary>
        private void InitialLightDarkModeEvent()
        {
            DarkModeActionBucket.PushAction(this, delegate
            {
                try
                {
                    for (int i = 0; i < this.ColorListPanel.Children.Count; i++)
                    {
                        StackPanel sp = (StackPanel)ColorListPanel.Children[i];
                        Border bd = (Border)sp.Children[1];
                        if (bd.BorderBrush.ToString() == ((SolidColorBrush)Application.Current.Resources["FontColor1023"]).ToString())
                            bd.BorderBrush = (SolidColorBrush)Application.Current.Resources["ColorDark204"];
                        else
                            bd.BorderBrush = (SolidColorBrush)Application.Current.Resources["DefaultWhite"];
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                }
            });
        }
        /// <summary>
        /// Up Color
        /// </summary>
        private void UpArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid arrow = (Grid)sender;
                // The row number is taken from the element name. A name of the form Color3STUp
                // reduces to "3", giving zero-based index 2, which is swapped with index 1. A name
                // that does not reduce to digits makes int.Parse throw, and the error is logged.
                int currentColorIndex = int.Parse(arrow.Name.Replace("Color", "").Replace("STUp", "")) - 1;
                // On the first row this gives -1, which has no entry in ColorListPanel.Children.
                // TransformSelectColor then throws inside its own try, and the error is logged.
                int changeColorIndex = currentColorIndex - 1;
                // CheckIsDefaultProfileEditor runs before the edit. On profile 0 it either
                // switches the mode to a fresh copy of the default profile, so the swap lands in
                // that copy, or it shows ProfileCountFullGrid, and the check below then drops the
                // edit.
                CheckIsDefaultProfileEditor();
                if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                {
                    this.TransformSelectColor(currentColorIndex, changeColorIndex);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Down Color
        /// </summary>
        private void DownArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid arrow = (Grid)sender;
                // Same scheme as the up arrow with the STDown suffix: Color2STDown gives index 1,
                // which is swapped with index 2.
                int currentColorIndex = int.Parse(arrow.Name.Replace("Color", "").Replace("STDown", "")) - 1;
                int changeColorIndex = currentColorIndex + 1;
                CheckIsDefaultProfileEditor();
                if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                {
                    this.TransformSelectColor(currentColorIndex, changeColorIndex);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Swaps two swatches together with their model colors. Both the border backgrounds and the
        /// ColorThList entries of the current profile are exchanged, using fresh ColorRGB objects
        /// that keep only R, G and B. The edited mode is then copied back into AllPrestMode.
        /// Callers run CheckIsDefaultProfileEditor first, so ProfileIndex already points at the
        /// profile that receives the edit.
        /// </summary>
        private void TransformSelectColor(int selectColorIndex, int changeColorIndex)
        {
            try
            {
                // Child 1 of each row StackPanel is the swatch Border; every row-handling method
                // in this control relies on that layout.
                Border colorBorder = (Border)((StackPanel)ColorListPanel.Children[selectColorIndex]).Children[1];
                Border changedColorBorder = (Border)((StackPanel)ColorListPanel.Children[changeColorIndex]).Children[1];
                SolidColorBrush colorBrush = (SolidColorBrush)colorBorder.Background;
                SolidColorBrush changedColorBrush = (SolidColorBrush)changedColorBorder.Background;
                colorBorder.Background = changedColorBrush;
                changedColorBorder.Background = colorBrush;
                // Row order and ColorThList order must stay in step, since
                // ColorEditor_SelectedColorChanging and DeleteColorToChannel map row index to list
                // index one to one.
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[selectColorIndex] =
                    new GarvanorComponentSetting.ColorRGB
                    {
                        R = changedColorBrush.Color.R,
                        G = changedColorBrush.Color.G,
                        B = changedColorBrush.Color.B
                    };
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[changeColorIndex] =
                    new GarvanorComponentSetting.ColorRGB
                    {
                        R = colorBrush.Color.R,
                        G = colorBrush.Color.G,
                        B = colorBrush.Color.B
                    };
                UpdateCurrentChannelToCurrentMode(CurrentUiSettings.CurrentSelectMode);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Removes a color by shifting every later swatch up one row and hiding the last visible
        /// row. For example, with rows 0 to 3 visible and row 1 deleted: row 1 takes row 2's color,
        /// row 2 takes row 3's, and the loop sees row 4 collapsed, hides row 3 and sets
        /// lastColorIndex to 2. The model list is then rebuilt from the three remaining rows, and
        /// the row controls are laid out for last index 2.
        /// </summary>
        private void DeleteSelectColor(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid deleteImage = (Grid)sender;
                int deleteColorIndex = int.Parse(deleteImage.Name.Replace("Color", "").Replace("STDelete", "")) - 1;
                int lastColorIndex = 0;
                CheckIsDefaultProfileEditor();
                if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                {
                    // The loop stops at the first collapsed row after the deleted one, so visible
                    // rows must form an unbroken run from row 0. AddSelectColor and
                    // InitialPresetColorListUi both keep that shape.
                    for (int i = deleteColorIndex; i < ColorListPanel.Children.Count; i++)
                    {
                        if (i + 1 < ColorListPanel.Children.Count)
                        {
                            if (ColorListPanel.Children[i + 1].Visibility == Visibility.Collapsed)
                            {
                                ColorListPanel.Children[i].Visibility = Visibility.Collapsed;
                                lastColorIndex = i - 1;
                                break;
                            }
                            StackPanel currentColor = (StackPanel)ColorListPanel.Children[i];
                            StackPanel nextColor = (StackPanel)ColorListPanel.Children[i + 1];
                            ((Border)currentColor.Children[1]).Background = ((Border)nextColor.Children[1]).Background;
                        }
                        else
                        {
                            // Reached when every row from the deleted one to the end of the panel
                            // was visible; the panel's final row is hidden.
                            ColorListPanel.Children[i].Visibility = Visibility.Collapsed;
                            lastColorIndex = i - 1;
                            break;
                        }
                    }
                    // lastColorIndex + 1 is the number of rows still visible.
                    DeleteColorToChannel(lastColorIndex + 1);
                    AdjustColorEditorButton(lastColorIndex);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Rebuilds ColorThList of the current profile from the first totalColorCounts swatches,
        /// replacing the list object, so that after a delete the model order matches the displayed
        /// order. A count of zero yields an empty list.
        /// </summary>
        private void DeleteColorToChannel(int totalColorCounts)
        {
            try
            {
                List<GarvanorComponentSetting.ColorRGB> colors = new List<GarvanorComponentSetting.ColorRGB>();
                for (int i = 0; i < totalColorCounts; i++)
                {
                    StackPanel currentColor = (StackPanel)ColorListPanel.Children[i];
                    Border currentColorBorder = (Border)currentColor.Children[1];
                    SolidColorBrush currentColorSolidBrush = (SolidColorBrush)currentColorBorder.Background;
                    colors.Add(new GarvanorComponentSetting.ColorRGB { R = currentColorSolidBrush.Color.R, G = currentColorSolidBrush.Color.G, B = currentColorSolidBrush.Color.B });
                }
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList = colors;
                UpdateCurrentChannelToCurrentMode(CurrentUiSettings.CurrentSelectMode);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Shows the first collapsed row, keeping whatever background that row last held, and
        /// appends that color to the current profile. It then selects the row so the color editor
        /// shows it, and lays out the row controls with the new row as last.
        /// </summary>
        private void AddSelectColor(object sender, MouseButtonEventArgs e)
        {
            try
            {
                int lastColorIndex = 0;
                CheckIsDefaultProfileEditor();
                if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                {
                    for (int i = 0; i < ColorListPanel.Children.Count; i++)
                    {
                        StackPanel currentColor = (StackPanel)ColorListPanel.Children[i];
                        if (currentColor.Visibility == Visibility.Collapsed)
                        {
                            currentColor.Visibility = Visibility.Visible;
                            lastColorIndex = i;
                            AddColorToChannel(currentColor);
                            // Calling the click handler directly selects the new swatch; the
                            // handler does not read its event-args argument, so null is passed.
                            AllColorPanel_MouseLeftButtonDown(currentColor.Children[1], null);
                            break;
                        }
                    }
                    AdjustColorEditorButton(lastColorIndex);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Appends the row's color to ColorThList of the current profile, then copies the mode back
        /// into AllPrestMode. Exceptions here are left to the caller's catch.
        /// </summary>
        private void AddColorToChannel(StackPanel colorPanel)
        {
            Border colorBorder = (Border)colorPanel.Children[1];
            SolidColorBrush colorBrush = (SolidColorBrush)colorBorder.Background;
            CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList.Add(
                new GarvanorComponentSetting.ColorRGB { R = colorBrush.Color.R, G = colorBrush.Color.G, B = colorBrush.Color.B });
            UpdateCurrentChannelToCurrentMode(CurrentUiSettings.CurrentSelectMode);
        }
        /// <summary>
        /// Lays out the per-row controls for rows 0 to lastColorIndex. With one color (index 0),
        /// children 2, 3 and 4 of row 0 are all hidden and AddAnotherColorLabel is shown. Otherwise
        /// the first row hides child 2, the last row hides child 3, and middle rows show all three.
        /// Example with last index 2: row 0 shows children 3 and 4, row 1 shows 2, 3 and 4, and row
        /// 2 shows 2 and 4.
        /// </summary>
        private void AdjustColorEditorButton(int lastColorIndex)
        {
            try
            {
                StackPanel colorPanel = (StackPanel)this.ColorListPanel.Children[0];
                if (lastColorIndex == 0)
                {
                    colorPanel.Children[2].Visibility = Visibility.Hidden;
                    colorPanel.Children[3].Visibility = Visibility.Hidden;
                    colorPanel.Children[4].Visibility = Visibility.Hidden;
                    if (this.AddAnotherColorLabel.Visibility != Visibility.Visible)
                        this.AddAnotherColorLabel.Visibility = Visibility.Visible;
                }
                else
                {
                    // When the last visible row is the panel's final row, no hidden row is left
                    // for AddSelectColor to reveal, so the add label is hidden. Otherwise a Hidden
                    // label is shown again.
                    if (lastColorIndex == this.ColorListPanel.Children.Count - 1)
                    {
                        this.AddAnotherColorLabel.Visibility = Visibility.Hidden;
                    }
                    else if (this.AddAnotherColorLabel.Visibility == Visibility.Hidden)
                    {
                        this.AddAnotherColorLabel.Visibility = Visibility.Visible;
                    }
                    for (int i = 0; i <= lastColorIndex; i++)
                    {
                        colorPanel = (StackPanel)this.ColorListPanel.Children[i];
                        if (i == 0)
                        {
                            colorPanel.Children[2].Visibility = Visibility.Hidden;
                            colorPanel.Children[3].Visibility = Visibility.Visible;
                            colorPanel.Children[4].Visibility = Visibility.Visible;
                        }
                        else if (i == lastColorIndex)
                        {
                            colorPanel.Children[2].Visibility = Visibility.Visible;
                            colorPanel.Children[3].Visibility = Visibility.Hidden;
                            colorPanel.Children[4].Visibility = Visibility.Visible;
                        }
                        else
                        {
                            colorPanel.Children[2].Visibility = Visibility.Visible;
                            colorPanel.Children[3].Visibility = Visibility.Visible;
                            colorPanel.Children[4].Visibility = Visibility.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Highlights the clicked two-color swatch by matching Border names, dims the others,
        /// stores the clicked child's position in TwoColorPanelSelectIndex, and loads its color
        /// into the color editor. Children that are not StackPanels are skipped but still counted,
        /// so the stored position indexes TwoColorListPanel.Children directly, as
        /// SetRGBtoSelectColorItem expects.
        /// </summary>
        private void TwoColorPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Border twoColorBorder = (Border)sender;
                for (int i = 0; i < this.TwoColorListPanel.Children.Count; i++)
                {
                    if (this.TwoColorListPanel.Children[i] is StackPanel)
                    {
                        StackPanel colorPanel = (StackPanel)this.TwoColorListPanel.Children[i];
                        Border colorBorder = (Border)colorPanel.Children[1];
                        if (twoColorBorder.Name == colorBorder.Name)
                        {
                            colorBorder.BorderBrush = (SolidColorBrush)Application.Current.Resources["DefaultWhite"];
                            this.TwoColorPanelSelectIndex = i;
                        }
                        else
                            colorBorder.BorderBrush = (SolidColorBrush)Application.Current.Resources["ColorDark204"];
                    }
                }
                this.ColorEditorComponent.SetColorToColorEditor(twoColorBorder, null);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Works like the two-color handler but for ColorListPanel, and it casts every child to
        /// StackPanel, so that panel must hold rows only. Matching is by Name, so each swatch
        /// Border needs a distinct name.
        /// </summary>
        private void AllColorPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Border colorBorder = (Border)sender;
                for (int i = 0; i < this.ColorListPanel.Children.Count; i++)
                {
                    StackPanel colorPanel = (StackPanel)this.ColorListPanel.Children[i];
                    Border colorBorder1 = (Border)colorPanel.Children[1];
                    if (colorBorder.Name == colorBorder1.Name)
                    {
                        colorBorder1.BorderBrush = (SolidColorBrush)Application.Current.Resources["DefaultWhite"];
                        this.AllColorPanelSelectIndex = i;
                    }
                    else
                        colorBorder1.BorderBrush = (SolidColorBrush)Application.Current.Resources["ColorDark204"];
                }
                this.ColorEditorComponent.SetColorToColorEditor(colorBorder, null);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Layout used when IsOldKraken is set, covering three modes only. The LED editor stays
        /// collapsed for all of them, unlike BREATHING and ALTERNATING in SetCurrentModeUi. Any
        /// other mode name leaves the UI as it was and only re-runs the change check.
        /// </summary>
        private void SetOldKrakenModeUi(string currentModeName)
        {
            try
            {
                switch (currentModeName)
                {
                    case "FIXED":
                        this.InitializeEachModeUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                        // Panel visibility must be settled before InitialSelectModeUi runs,
                        // because it fills and selects in TwoColorListPanel or ColorListPanel
                        // according to that panel's visibility at call time.
                        this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.Fixed);
                        // CurrentSelectMode becomes a deep clone, so edits do not reach
                        // AllPrestMode until UpdateCurrentChannelToCurrentMode copies them back.
                        // The panels are filled from the stored mode, and the clone is assigned
                        // afterwards.
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.Fixed);
                        break;
                    case "BREATHING":
                        this.InitializeEachModeUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                        this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.Breathing);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.Breathing);
                        break;
                    case "ALTERNATING":
                        this.InitializeEachModeUI(Visibility.Visible, Visibility.Visible, Visibility.Collapsed);
                        this.AllColorListPanel.Visibility = Visibility.Collapsed;
                        this.TwoColorListPanel.Visibility = Visibility.Visible;
                        this.TwoColor1STLabel.Content = "1ST " + MainWindow.MyresourceManager.GetString("Color", MainWindow.MycultureInfo) + ":";
                        this.TwoColor2STLabel.Content = "2ST " + MainWindow.MyresourceManager.GetString("Color", MainWindow.MycultureInfo) + ":";
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.Alternating);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.Alternating);
                        break;
                }
                this.ChcekIsUiChanged();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Maps each mode name to a panel layout, fills the panels from the stored mode, and makes
        /// a deep clone of that mode the current mode. InitializeEachModeUI takes color list, color
        /// editor and LED editor visibility, in that order; InitializeLedEditorUI takes group size,
        /// speed and direction. Names are matched exactly, so an unknown or differently cased name
        /// changes nothing but the change check.
        /// </summary>
        private void SetCurrentModeUi(string currentModeName, bool isKrakenX)
        {
            try
            {
                switch (currentModeName)
                {
                    case "FIXED":
                        // FIXED hides the color list and the LED editor, leaving only the color
                        // editor.
                        this.InitializeEachModeUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                        this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.Fixed);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.Fixed);
                        break;
                    case "BREATHING":
                        this.InitializeEachModeUI(Visibility.Visible, Visibility.Visible, Visibility.Visible);
                        this.InitializeLedEditorUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                        this.AllColorListPanel.Visibility = Visibility.Visible;
                        this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.Breathing);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.Breathing);
                        break;
                    case "FADING":
                        this.InitializeEachModeUI(Visibility.Visible, Visibility.Visible, Visibility.Visible);
                        this.InitializeLedEditorUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                        this.AllColorListPanel.Visibility = Visibility.Visible;
                        this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.Fading);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.Fading);
                        break;
                    case "MARQUEE":
                        this.InitializeEachModeUI(Visibility.Visible, Visibility.Visible, Visibility.Visible);
                        this.InitializeLedEditorUI(Visibility.Visible, Visibility.Visible, Visibility.Visible);
                        // MARQUEE hides both color lists. Because TwoColorListPanel is collapsed,
                        // InitialSelectModeUi fills ColorListPanel while it is out of view.
                        this.AllColorListPanel.Visibility = Visibility.Collapsed;
                        this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                        this.TwoColor1STLabel.Content = MainWindow.MyresourceManager.GetString("MARQUEE", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Color", MainWindow.MycultureInfo) + ":";
                        this.TwoColor2STLabel.Content = MainWindow.MyresourceManager.GetString("Backlight", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Color", MainWindow.MycultureInfo) + ":";
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.Marquee);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.Marquee);
                        break;
                    case "COVERING MARQUEE":
                        this.InitializeEachModeUI(Visibility.Visible, Visibility.Visible, Visibility.Visible);
                        this.InitializeLedEditorUI(Visibility.Collapsed, Visibility.Visible, Visibility.Visible);
                        this.AllColorListPanel.Visibility = Visibility.Visible;
                        this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.CoveringMarquee);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.CoveringMarquee);
                        break;
                    case "PULSE":
                        this.InitializeEachModeUI(Visibility.Visible, Visibility.Visible, Visibility.Visible);
                        this.InitializeLedEditorUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                        this.AllColorListPanel.Visibility = Visibility.Visible;
                        this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.Pulse);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.Pulse);
                        break;
                    case "SPECTRUM WAVE":
                        // SPECTRUM WAVE shows neither color list nor color editor; only the LED
                        // editor's speed and direction controls remain.
                        this.InitializeEachModeUI(Visibility.Collapsed, Visibility.Collapsed, Visibility.Visible);
                        this.InitializeLedEditorUI(Visibility.Collapsed, Visibility.Visible, Visibility.Visible);
                        this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.SpectrumWave);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.SpectrumWave);
                        break;
                    case "ALTERNATING":
                        this.InitializeEachModeUI(Visibility.Visible, Visibility.Visible, Visibility.Visible);
                        // The isKrakenX argument matters only here: group size is shown for
                        // ALTERNATING from the HuePlusPresetMode tabs and hidden from the
                        // KrakenXPresetMode tabs.
                        if (isKrakenX)
                            this.InitializeLedEditorUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                        else
                            this.InitializeLedEditorUI(Visibility.Visible, Visibility.Visible, Visibility.Collapsed);
                        this.AllColorListPanel.Visibility = Visibility.Collapsed;
                        this.TwoColorListPanel.Visibility = Visibility.Visible;
                        this.TwoColor1STLabel.Content = "1ST " + MainWindow.MyresourceManager.GetString("Color", MainWindow.MycultureInfo) + ":";
                        this.TwoColor2STLabel.Content = "2ST " + MainWindow.MyresourceManager.GetString("Color", MainWindow.MycultureInfo) + ":";
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.Alternating);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.Alternating);
                        break;
                    case "WINGS":
                        this.InitializeEachModeUI(Visibility.Collapsed, Visibility.Visible, Visibility.Visible);
                        this.InitializeLedEditorUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                        this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                        this.InitialSelectModeUi(CurrentUiSettings.AllPrestMode.Wings);
                        this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllPrestMode.Wings);
                        break;
                    case "CANDLE":
                        // CANDLE exists only on HuePlusPresetAllMode, and TAI CHI, WATER COOLER
                        // and LOADING only on KrakenXPresetAllMode. When AllPrestMode is another
                        // type, these cases skip everything and leave the previous layout and
                        // current mode in place.
                        if (this.CurrentUiSettings.AllPrestMode is HuePlusPresetAllMode)
                        {
                            this.InitializeEachModeUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                            this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                            this.InitialSelectModeUi((this.CurrentUiSettings.AllPrestMode as HuePlusPresetAllMode).Candle);
                            this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone((this.CurrentUiSettings.AllPrestMode as HuePlusPresetAllMode).Candle);
                        }
                        break;
                    case "TAI CHI":
                        if (this.CurrentUiSettings.AllPrestMode is KrakenXPresetAllMode)
                        {
                            this.InitializeEachModeUI(Visibility.Visible, Visibility.Visible, Visibility.Visible);
                            this.InitializeLedEditorUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                            this.AllColorListPanel.Visibility = Visibility.Collapsed;
                            this.TwoColorListPanel.Visibility = Visibility.Visible;
                            this.TwoColor1STLabel.Content = "1ST " + MainWindow.MyresourceManager.GetString("Color", MainWindow.MycultureInfo) + ":";
                            this.TwoColor2STLabel.Content = "2ST " + MainWindow.MyresourceManager.GetString("Color", MainWindow.MycultureInfo) + ":";
                            this.InitialSelectModeUi((this.CurrentUiSettings.AllPrestMode as KrakenXPresetAllMode).TaiChi);
                            this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone((this.CurrentUiSettings.AllPrestMode as KrakenXPresetAllMode).TaiChi);
                        }
                        break;
                    case "WATER COOLER":
                        if (this.CurrentUiSettings.AllPrestMode is KrakenXPresetAllMode)
                        {
                            // WATER COOLER shows neither color list nor color editor, and of the
                            // LED controls only speed.
                            this.InitializeEachModeUI(Visibility.Collapsed, Visibility.Collapsed, Visibility.Visible);
                            this.InitializeLedEditorUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                            this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                            this.InitialSelectModeUi((this.CurrentUiSettings.AllPrestMode as KrakenXPresetAllMode).WaterCooler);
                            this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone((this.CurrentUiSettings.AllPrestMode as KrakenXPresetAllMode).WaterCooler);
                        }
                        break;
                    case "LOADING":
                        if (this.CurrentUiSettings.AllPrestMode is KrakenXPresetAllMode)
                        {
                            this.InitializeEachModeUI(Visibility.Collapsed, Visibility.Visible, Visibility.Collapsed);
                            this.TwoColorListPanel.Visibility = Visibility.Collapsed;
                            this.InitialSelectModeUi((this.CurrentUiSettings.AllPrestMode as KrakenXPresetAllMode).Loading);
                            this.CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone((this.CurrentUiSettings.AllPrestMode as KrakenXPresetAllMode).Loading);
                        }
                        break;
                }
                // Switching mode alone can flip the changed state, because CurrentSelectMode is
                // part of the serialized CurrentUiSettings that ChcekIsUiChanged compares with
                // LocalUiSettings.
                this.ChcekIsUiChanged();

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Collapses every color row except row 0 and applies the three panel visibilities;
        /// InitialPresetColorListUi later reveals one row per stored color. AddAnotherColorLabel is
        /// made visible again, since the previous mode may have hidden it when all rows were in
        /// use.
        /// </summary>
        private void InitializeEachModeUI(Visibility colorListVisibility, Visibility colorEditorVisibility, Visibility ledEditorVisibility)
        {
            for (int i = 1; i < this.ColorListPanel.Children.Count; i++)
            {
                if (this.AddAnotherColorLabel.Visibility != Visibility.Visible)
                    this.AddAnotherColorLabel.Visibility = Visibility.Visible;
                this.ColorListPanel.Children[i].Visibility = Visibility.Collapsed;
            }
            this.AllColorListPanel.Visibility = colorListVisibility;
            this.ColorEditorComponent.Visibility = colorEditorVisibility;
            this.AllLedEditorPanel.Visibility = ledEditorVisibility;
        }
        private void InitializeLedEditorUI(Visibility groupSizeVisibility, Visibility speedVisibility, Visibility directionVisibility)
        {
            this.GroupSizePanel.Visibility = groupSizeVisibility;
            this.SpeedPanel.Visibility = speedVisibility;
            this.DirectionPanel.Visibility = directionVisibility;
        }
        /// <summary>
        /// ProfileCountFullGrid doubles as the edit-refused signal that callers check after each
        /// CheckIsDefaultProfileEditor call. Hiding it here on mode and profile changes lets edits
        /// through again until the next refusal.
        /// </summary>
        private void InitialFullProfileLabel()
        {
            if (this.ProfileCountFullGrid.Visibility == Visibility.Visible)
            {
                this.ProfileCountFullGrid.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Routes a color-editor change to the selected swatch of whichever list is in use: the
        /// two-color panel when TwoColorListPanel is visible, otherwise ColorListPanel. The
        /// one-shot flag swallows the single event caused by this control's own write to
        /// SelectedColor.
        /// </summary>
        private void ColorEditor_SelectedColorChanging(object sender, ColorChangeEventArgs e)
        {
            try
            {
                if (this.IsDefaultProfileColorChanged)
                {
                    this.IsDefaultProfileColorChanged = false;
                    return;
                }
                if (this.TwoColorListPanel.Visibility == Visibility.Visible)
                {
                    this.SetRGBtoSelectColorItem(this.TwoColorListPanel, this.TwoColorPanelSelectIndex, this.CurrentUiSettings.CurrentSelectMode);
                }
                else
                {
                    this.SetRGBtoSelectColorItem(this.ColorListPanel, this.AllColorPanelSelectIndex, this.CurrentUiSettings.CurrentSelectMode);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Writes the editor's color into one swatch and the matching ColorThList entry. Colors are
        /// compared on R, G and B only, so an alpha-only change does nothing. currentModeInfo is
        /// the same object as CurrentUiSettings.CurrentSelectMode, so when
        /// CheckIsDefaultProfileEditor moves ProfileIndex to a new custom profile, the writes below
        /// land in that new profile.
        /// </summary>
        private void SetRGBtoSelectColorItem(StackPanel colorDetailPanel, int selectColorIndex, PresetChannelInfo currentModeInfo)
        {
            StackPanel colorPanel = (StackPanel)colorDetailPanel.Children[selectColorIndex];
            Border colorBorder = (Border)colorPanel.Children[1];
            SolidColorBrush colorBrush = (SolidColorBrush)colorBorder.Background;
            SolidColorBrush newColorBrush = new SolidColorBrush(ColorEditorComponent.ColorEditor.SelectedColor);
            try
            {
                if (!(colorBrush.Color.R == newColorBrush.Color.R && colorBrush.Color.G == newColorBrush.Color.G && colorBrush.Color.B == newColorBrush.Color.B))
                {
                    CheckIsDefaultProfileEditor();
                    if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                    {
                        SolidColorBrush editorColorBrush = new SolidColorBrush(ColorEditorComponent.ColorEditor.SelectedColor);
                        // Sets the one-shot flag and writes the color back into the editor only
                        // when the editor's color now differs from the one read at the start of
                        // this method. The flag makes the event raised by that write return early.
                        if (newColorBrush.Color.R != editorColorBrush.Color.R || newColorBrush.Color.G != editorColorBrush.Color.G || newColorBrush.Color.B != editorColorBrush.Color.B)
                        {
                            this.IsDefaultProfileColorChanged = true;
                            ColorEditorComponent.ColorEditor.SelectedColor = Color.FromRgb(newColorBrush.Color.R, newColorBrush.Color.G, newColorBrush.Color.B);
                        }
                        colorBorder.Background = newColorBrush;
                        // Existing ColorRGB entries are changed in place here, whereas
                        // TransformSelectColor replaces entries with new objects.
                        currentModeInfo.ProfileInfoList[currentModeInfo.ProfileIndex]
                                                        .ColorThList[selectColorIndex].R = newColorBrush.Color.R;
                        currentModeInfo.ProfileInfoList[currentModeInfo.ProfileIndex]
                                                        .ColorThList[selectColorIndex].G = newColorBrush.Color.G;
                        currentModeInfo.ProfileInfoList[currentModeInfo.ProfileIndex]
                                                        .ColorThList[selectColorIndex].B = newColorBrush.Color.B;
                        this.UpdateCurrentChannelToCurrentMode(this.CurrentUiSettings.CurrentSelectMode);
                    }
                    else
                    {
                        // While the full-count grid is up, the edit is refused and the editor is
                        // set back to the swatch's color. If that raises SelectedColorChanging
                        // again, swatch and editor already match, so the nested call does nothing.
                        ColorEditorComponent.ColorEditor.SelectedColor = Color.FromRgb(colorBrush.Color.R, colorBrush.Color.G, colorBrush.Color.B);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Renames the current profile on every key release. Text of 21 or more characters is cut
        /// to its first 20 and the caret is moved to the end; for example, 25 typed characters keep
        /// characters 1 to 20. The name goes into both the combo box entry and the model, then
        /// AllPrestMode is updated.
        /// </summary>
        private void CustomNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // The profile gate is closed so that rewriting the combo entry and reselecting it
                // below do not run ProfileComboBox_SelectionChanged, which would rebuild the
                // panels mid-typing.
                CanChangeProfileComboBox = false;
                int selectProfileIndex = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                string setString = CustomNameTextBox.Text.ToString();
                if (setString.Length >= 21)
                {
                    setString = CustomNameTextBox.Text.ToString().Remove(20);
                    CustomNameTextBox.Text = setString;
                    CustomNameTextBox.Select(setString.Length, 0);
                }
                // The entry at this index is replaced by the plain string, not by a ComboBoxItem.
                ProfileComboBox.Items[selectProfileIndex] = setString;
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList[selectProfileIndex].ProfileName = setString;
                this.UpdateCurrentChannelToCurrentMode(CurrentUiSettings.CurrentSelectMode);
                ProfileComboBox.SelectedIndex = selectProfileIndex;
                CanChangeProfileComboBox = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Appends a deep clone of profile 0, named with the localized NewCustomProfile text and
        /// newCustomProfileIndex; for example, index 3 gives that text followed by " 3".
        /// ProfileIndex is left alone; callers set it.
        /// </summary>
        private void AddCustomProfile(int newCustomProfileIndex)
        {
            SolidColorBrush colorEditorSolidBrush = new SolidColorBrush(ColorEditorComponent.ColorEditor.SelectedColor);
            PresetSettings ps = DeepCloneHelper.DeepClone(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[0]);
            ps.ProfileName = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + newCustomProfileIndex;
            CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Add(ps);
        }
        /// <summary>
        /// Guards every edit against changing profile 0; on any other profile it does nothing. On
        /// profile 0 with at most five profiles and sync mode off, it appends a copy of profile 0
        /// and makes that copy current. Otherwise it shows ProfileCountFullGrid, which callers read
        /// as a refusal. With five profiles a sixth is made; with six, the edit is refused.
        /// </summary>
        private void CheckIsDefaultProfileEditor()
        {
            try
            {
                if (this.CurrentUiSettings.CurrentSelectMode.ProfileIndex == 0)
                {
                    if (this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count <= 5 && !IsSyncMode)
                    {
                        // The combo box ends with the new-profile entry whenever there are at most
                        // five profiles, so its last index equals the profile count. For example,
                        // three profiles mean four entries and a new index of 3, which is the slot
                        // AddCustomProfile fills.
                        int newCustomProfileIndex = this.ProfileComboBox.Items.Count - 1;
                        this.AddCustomProfile(newCustomProfileIndex);
                        this.CurrentUiSettings.CurrentSelectMode.ProfileIndex = newCustomProfileIndex;
                        // With the profile gate open, this assignment also runs
                        // ProfileComboBox_SelectionChanged. That handler finds the list already
                        // long enough, adds nothing, and reloads the panels and combo box for the
                        // new profile.
                        this.ProfileComboBox.SelectedIndex = newCustomProfileIndex;
                    }
                    else
                    {
                        this.ProfileCountFullGrid.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Loads another profile of the current mode. Choosing the trailing new-profile entry gives
        /// an index equal to the profile count, so a copy of profile 0 is appended first; with sync
        /// mode on, no copy is made.
        /// </summary>
        private void ProfileComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (CanChangeProfileComboBox)
                {                    
                    this.InitialFullProfileLabel();
                    // All gates close because InitialSelectModeUi clears and refills the profile
                    // combo box and resets the LED controls, each of which raises its own change
                    // event.
                    CanChangeSpeedComboBox = CanChangeDirectionComboBox = CanChangeGroupSizeComboBox = CanChangeProfileComboBox = false;
                    int selectProfileIndex = this.ProfileComboBox.SelectedIndex;
                    if (CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count == selectProfileIndex && !IsSyncMode)
                    {
                        this.AddCustomProfile(selectProfileIndex);
                    }
                    this.CurrentUiSettings.CurrentSelectMode.ProfileIndex = selectProfileIndex;
                    this.InitialSelectModeUi(this.CurrentUiSettings.CurrentSelectMode);
                    this.UpdateCurrentChannelToCurrentMode(this.CurrentUiSettings.CurrentSelectMode);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Stores the chosen group-size index as a byte in the current profile. The handler closes
        /// its own gate on entry, so the SelectedIndex writes in InitialAllLedEditorPanelUi or in
        /// the refusal branch do not re-enter it. InitialAllLedEditorPanelUi opens the gate again.
        /// </summary>
        private void GroupSizeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.CanChangeGroupSizeComboBox)
                {
                    this.CanChangeGroupSizeComboBox = false;
                    int selectGroupSize = GroupSizeComboBox.SelectedIndex;
                    CheckIsDefaultProfileEditor();
                    if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                    {
                        this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[this.CurrentUiSettings.CurrentSelectMode.ProfileIndex].LedGroupSize = (byte)selectGroupSize;
                        this.InitialAllLedEditorPanelUi(this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[this.CurrentUiSettings.CurrentSelectMode.ProfileIndex]);
                        this.UpdateCurrentChannelToCurrentMode(this.CurrentUiSettings.CurrentSelectMode);
                    }
                    else
                    {
                        // On refusal the combo box is put back to the stored value. The gate then
                        // stays closed until the next InitialAllLedEditorPanelUi call.
                        GroupSizeComboBox.SelectedIndex = CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].LedGroupSize;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Same pattern for speed. The value is read from the control's double Value and truncated
        /// to int before the byte cast; for example, 3.8 becomes 3.
        /// </summary>
        private void SpeedComboBox_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (this.CanChangeSpeedComboBox)
                {
                    this.CanChangeSpeedComboBox = false;
                    int selectProfileIndex = (int)SpeedComboBox.Value;
                    CheckIsDefaultProfileEditor();
                    if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                    {
                        this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[this.CurrentUiSettings.CurrentSelectMode.ProfileIndex].Speed = (byte)selectProfileIndex;
                        this.InitialAllLedEditorPanelUi(this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[this.CurrentUiSettings.CurrentSelectMode.ProfileIndex]);
                        this.UpdateCurrentChannelToCurrentMode(this.CurrentUiSettings.CurrentSelectMode);
                    }
                    else
                    {
                        SpeedComboBox.Value = CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].Speed;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Same pattern for direction, stored as the selected index; ChangeLanguage labels index 0
        /// Forward and index 1 Backward.
        /// </summary>
        private void DirectionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (this.CanChangeDirectionComboBox)
                {
                    this.CanChangeDirectionComboBox = false;
                    int selectDirection = DirectionComboBox.SelectedIndex;
                    CheckIsDefaultProfileEditor();
                    if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                    {
                        this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].Direction = (byte)selectDirection;
                        this.InitialAllLedEditorPanelUi(this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[this.CurrentUiSettings.CurrentSelectMode.ProfileIndex]);
                        this.UpdateCurrentChannelToCurrentMode(this.CurrentUiSettings.CurrentSelectMode);
                    }
                    else
                    {
                        DirectionComboBox.SelectedIndex = CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].Direction;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Copies a deep clone of the edited mode into the AllPrestMode slot named by
        /// currentMode.Name, so later edits to CurrentSelectMode stay out of the stored copy until
        /// the next call. BLINKING is stored in the Breathing slot. For CANDLE, TAI CHI, WATER
        /// COOLER and LOADING, the as cast gives null when AllPrestMode is not of that type, and
        /// the assignment throws and is logged. Every call ends with a change check.
        /// </summary>
        private void UpdateCurrentChannelToCurrentMode(PresetChannelInfo currentMode)
        {
            try
            {
                switch (currentMode.Name)
                {
                    case "FIXED":
                        this.CurrentUiSettings.AllPrestMode.Fixed = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "BREATHING":
                        this.CurrentUiSettings.AllPrestMode.Breathing = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "FADING":
                        this.CurrentUiSettings.AllPrestMode.Fading = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "MARQUEE":
                        this.CurrentUiSettings.AllPrestMode.Marquee = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "COVERING MARQUEE":
                        this.CurrentUiSettings.AllPrestMode.CoveringMarquee = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "PULSE":
                        this.CurrentUiSettings.AllPrestMode.Pulse = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "SPECTRUM WAVE":
                        this.CurrentUiSettings.AllPrestMode.SpectrumWave = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "ALTERNATING":
                        this.CurrentUiSettings.AllPrestMode.Alternating = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "WINGS":
                        this.CurrentUiSettings.AllPrestMode.Wings = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "CANDLE":
                        (this.CurrentUiSettings.AllPrestMode as HuePlusPresetAllMode).Candle = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "TAI CHI":
                        (this.CurrentUiSettings.AllPrestMode as KrakenXPresetAllMode).TaiChi = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "WATER COOLER":
                        (this.CurrentUiSettings.AllPrestMode as KrakenXPresetAllMode).WaterCooler = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "LOADING":
                        (this.CurrentUiSettings.AllPrestMode as KrakenXPresetAllMode).Loading = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "BLINKING":
                        this.CurrentUiSettings.AllPrestMode.Breathing = DeepCloneHelper.DeepClone(currentMode);
                        break;
                }
                this.ChcekIsUiChanged();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Public entry for loading settings; null is ignored. After the data is copied in, the tab
        /// of the loaded mode is selected on each visible tab control, with the two controls
        /// checked independently.
        /// </summary>
        public void SetSettingToUi(LightingPresetStructure latestSettings)
        {
            try
            {
                if (latestSettings != null)
                {
                    this.SetLatestData(latestSettings);
                    if (this.HuePlusPresetMode.Visibility == Visibility.Visible)
                        this.OpenHuePlusSelectModeTab(CurrentUiSettings.CurrentSelectMode);
                    if (this.KrakenXPresetMode.Visibility == Visibility.Visible)
                        this.OpenKrakenXSelectModeTab(CurrentUiSettings.CurrentSelectMode);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Deep-clones the incoming AllPrestMode into CurrentUiSettings, testing
        /// HuePlusPresetAllMode, then KrakenXPresetAllMode, then LightingPresetAllMode; a value
        /// matching none leaves the old AllPrestMode. The current mode is then taken from the
        /// incoming data. LocalUiSettings is snapshotted only after both steps, so the loaded state
        /// counts as unchanged.
        /// </summary>
        private void SetLatestData(LightingPresetStructure latestSettings)
        {
            try
            {
                if (latestSettings.AllPrestMode is HuePlusPresetAllMode)
                    this.CurrentUiSettings.AllPrestMode = DeepCloneHelper.DeepClone(latestSettings.AllPrestMode as HuePlusPresetAllMode);
                else if (latestSettings.AllPrestMode is KrakenXPresetAllMode)
                    this.CurrentUiSettings.AllPrestMode = DeepCloneHelper.DeepClone(latestSettings.AllPrestMode as KrakenXPresetAllMode);
                else if (latestSettings.AllPrestMode is LightingPresetAllMode)
                    this.CurrentUiSettings.AllPrestMode = DeepCloneHelper.DeepClone(latestSettings.AllPrestMode as LightingPresetAllMode);

                this.CurrentUiSettings.CurrentSelectMode = this.UpdateCurrentChannel(latestSettings.CurrentSelectMode, this.CurrentUiSettings.CurrentSelectMode, latestSettings.AllPrestMode);
                this.LocalUiSettings = DeepCloneHelper.DeepClone(this.CurrentUiSettings);

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Returns a deep clone of latestData when it names a mode. Without a name, it falls back
        /// to the FIXED mode of allLatestMode, taking its name, profile index and profile list. A
        /// null latestData throws, and SetLatestData logs the error.
        /// </summary>
        private PresetChannelInfo UpdateCurrentChannel(PresetChannelInfo latestData, PresetChannelInfo preData, PresetAllMode allLatestMode)
        {
            PresetChannelInfo latestCurrentMode = new PresetChannelInfo();
            if (latestData.Name != null)
                latestCurrentMode = DeepCloneHelper.DeepClone(latestData);
            else
            {
                latestCurrentMode = new PresetChannelInfo() { Name = allLatestMode.Fixed.Name, ProfileIndex = allLatestMode.Fixed.ProfileIndex, ProfileInfoList = allLatestMode.Fixed.ProfileInfoList };
            }


            return latestCurrentMode;
        }
        /// <summary>
        /// Selects the HuePlusPresetMode tab for the mode's name; names without a case here, such
        /// as TAI CHI, select nothing.
        /// </summary>
        private void OpenHuePlusSelectModeTab(PresetChannelInfo currentMode)
        {
            try
            {
                switch (currentMode.Name)
                {
                    case "FIXED":
                        this.HuePlusPresetMode.TabModeSelection(this.HuePlusPresetMode.FixedTab, null);
                        break;
                    case "BREATHING":
                        this.HuePlusPresetMode.TabModeSelection(this.HuePlusPresetMode.BreathingTab, null);
                        break;
                    case "FADING":
                        this.HuePlusPresetMode.TabModeSelection(this.HuePlusPresetMode.FadingTab, null);
                        break;
                    case "MARQUEE":
                        this.HuePlusPresetMode.TabModeSelection(this.HuePlusPresetMode.MarqueeTab, null);
                        break;
                    case "COVERING MARQUEE":
                        this.HuePlusPresetMode.TabModeSelection(this.HuePlusPresetMode.CoveringMarqueeTab, null);
                        break;
                    case "PULSE":
                        this.HuePlusPresetMode.TabModeSelection(this.HuePlusPresetMode.PulseTab, null);
                        break;
                    case "SPECTRUM WAVE":
                        this.HuePlusPresetMode.TabModeSelection(this.HuePlusPresetMode.SpectrumWaveTab, null);
                        break;
                    case "ALTERNATING":
                        this.HuePlusPresetMode.TabModeSelection(this.HuePlusPresetMode.AlternatingTab, null);
                        break;
                    case "CANDLE":
                        this.HuePlusPresetMode.TabModeSelection(this.HuePlusPresetMode.CandleTab, null);
                        break;
                    case "WINGS":
                        this.HuePlusPresetMode.TabModeSelection(this.HuePlusPresetMode.WingsTab, null);
                        break;
                }              
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Same for KrakenXPresetMode. BLINKING opens the breathing tab, matching the label swap in
        /// Event, and CANDLE has no tab.
        /// </summary>
        private void OpenKrakenXSelectModeTab(PresetChannelInfo currentMode)
        {
            try
            {
                switch (currentMode.Name)
                {
                    case "FIXED":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.FixedTab, null);
                        break;
                    case "BREATHING":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.BreathingTab, null);
                        break;
                    case "FADING":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.FadingTab, null);
                        break;
                    case "MARQUEE":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.MarqueeTab, null);
                        break;
                    case "COVERING MARQUEE":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.CoveringMarqueeTab, null);
                        break;
                    case "PULSE":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.PulseTab, null);
                        break;
                    case "SPECTRUM WAVE":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.SpectrumWaveTab, null);
                        break;
                    case "ALTERNATING":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.AlternatingTab, null);
                        break;
                    case "TAI CHI":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.TaiChiTab, null);
                        break;
                    case "WATER COOLER":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.WaterCoolerTab, null);
                        break;
                    case "LOADING":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.LoadingTab, null);
                        break;
                    case "BLINKING":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.BreathingTab, null);
                        break;
                    case "WINGS":
                        this.KrakenXPresetMode.TabModeSelection(this.KrakenXPresetMode.WingsTab, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Fills the profile combo box, the color rows and the LED controls from the current
        /// profile of selectMode; null is ignored. Callers must set TwoColorListPanel visibility
        /// first, since that decides which panel receives the colors.
        /// </summary>
        private void InitialSelectModeUi(PresetChannelInfo selectMode)
        {
            try
            {
                if (selectMode != null)
                {
                    this.InitialPresetProfileComboBoxUi(selectMode.ProfileInfoList, selectMode.ProfileIndex);
                    if (this.TwoColorListPanel.Visibility == Visibility.Visible)
                    {
                        this.InitialPresetColorListUi(selectMode.ProfileInfoList[selectMode.ProfileIndex].ColorThList, this.TwoColorListPanel);
                        // AlternatingCheckbox appears only with the two-color panel, and even
                        // there it is hidden when IsOldKraken is set or the mode is TAI CHI.
                        if (IsOldKraken || selectMode.Name == "TAI CHI")
                            AlternatingCheckbox.Visibility = Visibility.Collapsed;
                        else
                            AlternatingCheckbox.Visibility = Visibility.Visible;
                    }
                    else
                        this.InitialPresetColorListUi(selectMode.ProfileInfoList[selectMode.ProfileIndex].ColorThList, this.ColorListPanel);
                    this.InitialAllLedEditorPanelUi(selectMode.ProfileInfoList[selectMode.ProfileIndex]);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Each value is written before its gate opens, so the change event raised by the write is
        /// ignored. Setting IsChecked does not raise Click, so the checkbox needs no gate; any
        /// nonzero OptionByte counts as checked.
        /// </summary>
        private void InitialAllLedEditorPanelUi(PresetSettings selectMode)
        {
            this.GroupSizeComboBox.SelectedIndex = selectMode.LedGroupSize;
            this.CanChangeGroupSizeComboBox = true;
            this.SpeedComboBox.Value = (int)selectMode.Speed;
            this.CanChangeSpeedComboBox = true;
            this.DirectionComboBox.SelectedIndex = selectMode.Direction;
            this.CanChangeDirectionComboBox = true;
            this.AlternatingCheckbox.IsChecked = selectMode.OptionByte == 0 ? false : true;
        }
        /// <summary>
        /// Clearing Items raises SelectionChanged; the shown callers close the profile gate before
        /// this, and it is reopened at the end. Default profile names pass through
        /// TranslateDefaultProfileLanguage. The name box is shown only for a non-default profile. A
        /// trailing new-profile entry is added while there are at most five profiles and sync mode
        /// is off, so five profiles give six entries.
        /// </summary>
        private void InitialPresetProfileComboBoxUi(List<PresetSettings> selectProfileInfo, int profileIndex)
        {
            try
            {
                ComboBoxItem selectItem;
                this.ProfileComboBox.Items.Clear();
                for (int i = 0; i < selectProfileInfo.Count; i++)
                {
                    selectItem = new ComboBoxItem();                    
                    selectItem.Content = lightingCommon.TranslateDefaultProfileLanguage(selectProfileInfo[i].ProfileName);
                    ProfileComboBox.Items.Add(selectItem);
                }
                ProfileComboBox.SelectedIndex = profileIndex;
                if (profileIndex != 0)
                {
                    NameCustomProfile.Visibility = Visibility.Visible;
                    // Setting Text from code does not raise KeyUp, so this does not trigger a
                    // rename.
                    CustomNameTextBox.Text = selectProfileInfo[profileIndex].ProfileName;
                }
                else
                {
                    NameCustomProfile.Visibility = Visibility.Collapsed;
                }
                if (ProfileComboBox.Items.Count <= 5 && !IsSyncMode)
                {
                    selectItem = new ComboBoxItem();
                    selectItem.Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";
                    ProfileComboBox.Items.Add(selectItem);
                }
                CanChangeProfileComboBox = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Collapses every row after row 0, then shows and paints one row per stored color, so row
        /// 0 stays visible whatever the count. The row controls are then laid out for the last
        /// color, and the first swatch is selected. For example, three colors show rows 0 to 2 and
        /// call AdjustColorEditorButton(2). More colors than rows make the row lookup throw, and
        /// the error is logged.
        /// </summary>
        private void InitialPresetColorListUi(List<GarvanorComponentSetting.ColorRGB> selectColorList, StackPanel colorDetailPanel)
        {
            try
            {
                for (int i = 1; i < colorDetailPanel.Children.Count; i++)
                {
                    colorDetailPanel.Children[i].Visibility = Visibility.Collapsed;
                }
                for (int i = 0; i < selectColorList.Count; i++)
                {
                    StackPanel colorPanel = (StackPanel)colorDetailPanel.Children[i];
                    colorPanel.Visibility = Visibility.Visible;
                    Border colorBorder = (Border)colorPanel.Children[1];
                    colorBorder.Background = new SolidColorBrush(Color.FromRgb(selectColorList[i].R, selectColorList[i].G, selectColorList[i].B));
                }
                this.AdjustColorEditorButton(selectColorList.Count - 1);
                if (this.TwoColorListPanel.Visibility == Visibility.Visible)
                {
                    // Selecting the first swatch also loads its color into the color editor.
                    this.TwoColorPanel_MouseLeftButtonDown(this.TwoGrid1STColor, null);
                    this.TwoColorPanelSelectIndex = 0;
                }
                else
                {
                    this.AllColorPanel_MouseLeftButtonDown(this.Grid1STColor, null);
                    this.AllColorPanelSelectIndex = 0;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Compares the JSON text of CurrentUiSettings and LocalUiSettings, so any serialized
        /// difference counts, including the selected mode and profile index. A null LocalUiSettings
        /// serializes as null and so always differs. The result goes through CurrentUiChanged,
        /// which raises IsUiChanged.
        /// </summary>
        private void ChcekIsUiChanged()
        {
            string jsonString1 = JsonConvert.SerializeObject(this.CurrentUiSettings);
            string jsonString2 = JsonConvert.SerializeObject(this.LocalUiSettings);
            this.CurrentUiChanged = !jsonString1.Equals(jsonString2);
        }
        /// <summary>
        /// Copies the selected tab name and the current mode's name, profile index and profile list
        /// into one channel record.
        /// </summary>
        private void UpdateCurrentChannelData(LightingChannelMode channel, PresetChannelInfo currentSelect, string selectTab)
        {
            channel.SelectTab = selectTab;
            channel.Name = currentSelect.Name;
            channel.ProfileIndex = currentSelect.ProfileIndex;
            channel.ProfileInfoList = currentSelect.ProfileInfoList;
        }
        /// <summary>
        /// Saves the editor state into the caller's structures. The snapshot comes first, so from
        /// here on the current state counts as unchanged. Preset data is always written to
        /// PresetTab. Only when selectTab is PRESET is it also marked as the selected tab and
        /// written to channels: 0 means both LogoLed and RingLed, 1 means LogoLed, 2 means RingLed,
        /// and any other value writes none.
        /// </summary>
        public void GetUiToSettings(LightingStucture lightingStucture, LightingAllChannelMode allChannel, int whichChannel, string selectTab)
        {
            try
            {
                this.LocalUiSettings = DeepCloneHelper.DeepClone(this.CurrentUiSettings);
                lightingStucture.PresetTab.AllPrestMode = DeepCloneHelper.DeepClone(this.CurrentUiSettings.AllPrestMode);
                lightingStucture.PresetTab.CurrentSelectMode = DeepCloneHelper.DeepClone(this.CurrentUiSettings.CurrentSelectMode);
                if (selectTab.Equals("PRESET"))
                {
                    lightingStucture.WhichTabSelect = selectTab;
                    switch (whichChannel)
                    {
                        case 0:
                            this.UpdateCurrentChannelData(allChannel.LogoLed, lightingStucture.PresetTab.CurrentSelectMode, selectTab);
                            this.UpdateCurrentChannelData(allChannel.RingLed, lightingStucture.PresetTab.CurrentSelectMode, selectTab);
                            break;
                        case 1:
                            this.UpdateCurrentChannelData(allChannel.LogoLed, lightingStucture.PresetTab.CurrentSelectMode, selectTab);
                            break;
                        case 2:
                            this.UpdateCurrentChannelData(allChannel.RingLed, lightingStucture.PresetTab.CurrentSelectMode, selectTab);
                            break;
                    }
                    // The backing field is reset directly, so IsUiChanged is not raised.
                    this._isUiChanged = false;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Saves into the XML structure: first the profile lists of all ten modes, then, when
        /// selectTab is PRESET, the current mode name and profile index. Channel 0 sets slot 0 of
        /// IfChannelsSettingWork and writes slots 0 to 2. Any other channel clears that flag and
        /// writes only its own slot; for example, channel 2 writes slot 2. The mode copying runs
        /// before the try, so an exception there, such as AllPrestMode not being a
        /// HuePlusPresetAllMode, reaches the caller.
        /// </summary>
        public void GetUiToHuePlusSettings(HuePlusXmlStructure huePlusXmlStructure, int whichChannel, string selectTab)
        {
            this.LocalUiSettings = DeepCloneHelper.DeepClone(this.CurrentUiSettings);
            huePlusXmlStructure.Fixed = this.CurrentUiSettings.AllPrestMode.Fixed.ProfileInfoList;
            huePlusXmlStructure.Breathing = this.CurrentUiSettings.AllPrestMode.Breathing.ProfileInfoList;
            huePlusXmlStructure.Fading = this.CurrentUiSettings.AllPrestMode.Fading.ProfileInfoList;
            huePlusXmlStructure.Marquee = this.CurrentUiSettings.AllPrestMode.Marquee.ProfileInfoList;
            huePlusXmlStructure.CoveringMarquee = this.CurrentUiSettings.AllPrestMode.CoveringMarquee.ProfileInfoList;
            huePlusXmlStructure.Pulse = this.CurrentUiSettings.AllPrestMode.Pulse.ProfileInfoList;
            huePlusXmlStructure.SpectrumWave = this.CurrentUiSettings.AllPrestMode.SpectrumWave.ProfileInfoList;
            huePlusXmlStructure.Alternating = this.CurrentUiSettings.AllPrestMode.Alternating.ProfileInfoList;
            huePlusXmlStructure.Wings = this.CurrentUiSettings.AllPrestMode.Wings.ProfileInfoList;
            huePlusXmlStructure.Candle = (this.CurrentUiSettings.AllPrestMode as HuePlusPresetAllMode).Candle.ProfileInfoList;
            try
            {
                if (selectTab.Equals("PRESET"))
                {
                    huePlusXmlStructure.WhichPage = selectTab;
                    if (whichChannel == 0)
                    {
                        huePlusXmlStructure.IfChannelsSettingWork[0] = true;
                        for (int i = 0; i < 3; i++)
                        {
                            huePlusXmlStructure.ChannelModeProfileIndex[i] = this.CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                            huePlusXmlStructure.SelectedModeName[i] = this.CurrentUiSettings.CurrentSelectMode.Name;
                        }
                    }
                    else
                    {
                        huePlusXmlStructure.IfChannelsSettingWork[0] = false;
                        huePlusXmlStructure.ChannelModeProfileIndex[whichChannel] = this.CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                        huePlusXmlStructure.SelectedModeName[whichChannel] = this.CurrentUiSettings.CurrentSelectMode.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Removes the current profile and selects the last remaining one. If that index equals the
        /// deleted one, setting SelectedIndex raises no event, so the handler is called directly to
        /// reload the panels. For example, deleting index 2 of four profiles leaves last index 2.
        /// Emptying the list only posts a debug message.
        /// </summary>
        private void DeleteCustomButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                int delteProfileIndex = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList.RemoveAt(delteProfileIndex);
                if (this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count > 0)
                {
                    int newProfileIndex = CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count - 1;
                    this.CurrentUiSettings.CurrentSelectMode.ProfileIndex = newProfileIndex;
                    this.ProfileComboBox.SelectedIndex = newProfileIndex;
                    if (delteProfileIndex == newProfileIndex)
                        this.ProfileComboBox_SelectionChanged(null, null);
                    this.UpdateCurrentChannelToCurrentMode(CurrentUiSettings.CurrentSelectMode);
                }
                else
                {
                    GlobalMessageQueue.PostMessage("Lighting profile index is negative", MessageType.Debug);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Stores the checkbox state as OptionByte 1 or 0 on the current profile, refreshes the LED
        /// controls from it, and copies the mode back into AllPrestMode.
        /// </summary>
        private void AlternatingCheckbox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.AlternatingCheckbox.IsChecked == true)
                {
                    this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[this.CurrentUiSettings.CurrentSelectMode.ProfileIndex].OptionByte = 1;
                }
                else
                {
                    this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[this.CurrentUiSettings.CurrentSelectMode.ProfileIndex].OptionByte = 0;
                }
                this.InitialAllLedEditorPanelUi(this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[this.CurrentUiSettings.CurrentSelectMode.ProfileIndex]);
                this.UpdateCurrentChannelToCurrentMode(this.CurrentUiSettings.CurrentSelectMode);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Re-reads every label from the resource manager for the current culture, and takes the
        /// mode header from whichever tab control isKraken names.
        /// </summary>
        public void ChangeLanguage(bool isKraken)
        {
            if (isKraken)
            {
                this.KrakenXPresetMode.ChangeLanguage();
                this.CurrentEditorModeLabel.Content = lightingCommon.TranslateModeLanguage(this.KrakenXPresetMode.CurrentSelectTab);
            }
            else
            {
                this.HuePlusPresetMode.ChangeLanguage();
                this.CurrentEditorModeLabel.Content = lightingCommon.TranslateModeLanguage(this.HuePlusPresetMode.CurrentSelectTab);                
            }
            AlternatingCheckbox.Content = MainWindow.MyresourceManager.GetString("Moving", MainWindow.MycultureInfo);
            NameProfileLabel.Content = MainWindow.MyresourceManager.GetString("NameProfile", MainWindow.MycultureInfo);
            ProfileCountFullLabel1.Content = MainWindow.MyresourceManager.GetString("YouHave_Profiles", MainWindow.MycultureInfo);
            ProfileCountFullLabel2.Content = MainWindow.MyresourceManager.GetString("PleaseRemove_Profiles", MainWindow.MycultureInfo);
            this.SelectProfileText.Content = MainWindow.MyresourceManager.GetString("SelectProfile", MainWindow.MycultureInfo) + ":";
            this.ColorCycleLabel.Content = MainWindow.MyresourceManager.GetString("ColorCycle", MainWindow.MycultureInfo);
            this.AddAnotherColorLabel.Text = MainWindow.MyresourceManager.GetString("AddAnotherColor", MainWindow.MycultureInfo);
            this.TwoColor1STLabel.Content = "1ST " + MainWindow.MyresourceManager.GetString("Color", MainWindow.MycultureInfo) + ":";
            this.TwoColor2STLabel.Content = "2ST " + MainWindow.MyresourceManager.GetString("Color", MainWindow.MycultureInfo) + ":";
            this.GroupSizeLabel.Content = MainWindow.MyresourceManager.GetString("GroupSize", MainWindow.MycultureInfo) + ":";
            this.SpeedLabel.Content = MainWindow.MyresourceManager.GetString("Speed", MainWindow.MycultureInfo) + ":";
            this.DirectionLabel.Content = MainWindow.MyresourceManager.GetString("Direction", MainWindow.MycultureInfo) + ":";
            this.FastestLabel.Content = MainWindow.MyresourceManager.GetString("Fastest", MainWindow.MycultureInfo);
            this.SlowestLabel.Content = MainWindow.MyresourceManager.GetString("Slowest", MainWindow.MycultureInfo);
            // Direction entries are expected to be ComboBoxItems, with index 0 for Forward and
            // index 1 for Backward.
            if (DirectionComboBox.Items.Count >= 2)
            {
                ((ComboBoxItem)DirectionComboBox.Items[0]).Content = MainWindow.MyresourceManager.GetString("Forward", MainWindow.MycultureInfo);
                ((ComboBoxItem)DirectionComboBox.Items[1]).Content = MainWindow.MyresourceManager.GetString("Backward", MainWindow.MycultureInfo);
            }
            // Relabels the first entry as Default and the last entry as the new-profile entry when
            // the box holds one to five entries and sync mode is off. For example, two profiles
            // plus the trailing entry make three entries, so entries 0 and 2 are relabelled.
            if (ProfileComboBox.Items.Count > 0 && ProfileComboBox.Items.Count <= 5 && !IsSyncMode)
            {
                int newCustomProfileIndex = this.ProfileComboBox.Items.Count - 1;
                ((ComboBoxItem)ProfileComboBox.Items[0]).Content = MainWindow.MyresourceManager.GetString("Default", MainWindow.MycultureInfo);
                ((ComboBoxItem)ProfileComboBox.Items[newCustomProfileIndex]).Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";
            }
        }
    }
}
