/*
 * Drives a WPF panel for the audio lighting mode: choosing a profile, naming and deleting custom
 * profiles, reordering and recolouring the profile's colour list, and picking a pattern mode tab.
 * SetSettingToUi deep-copies the incoming channel into CurrentUiSettings, keeps a snapshot in
 * LocalUiSettings and rebuilds every control. Each edit then changes CurrentUiSettings and calls
 * ChcekIsUiChanged, which compares the two as JSON and raises IsUiChanged. Editing profile 0 first
 * forks it into a new custom profile, or shows ProfileCountFullGrid to block the edit when no more
 * profiles may be added. GetUiToSettings copies the result out and moves the snapshot forward.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Telerik.Windows.Controls.ColorEditor;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.V2_UserControl
{
    public partial class LightingAudioDetail
    {
        /// <summary>
        /// Row index in ColorListPanel of the highlighted swatch; colour editor changes are written
        /// to this row.
        /// </summary>
        private int AllColorPanelSelectIndex = 0;
        /// <summary>
        /// Guards ProfileComboBox_SelectionChanged so that filling the combo box or renaming an
        /// item in code does not rebuild the whole UI.
        /// </summary>
        private bool CanChangeProfileComboBox = false;
        /// <summary>
        /// Guards the tab change handler in Event; cleared while the tab is selected in code and
        /// set again by InitialPatternModeListUi.
        /// </summary>
        private bool CanChangePatternModeList = false;
        private bool _isUiChanged = false;
        /// <summary>
        /// Working copy that every edit changes; LocalUiSettings holds the last loaded or saved
        /// state for comparison.
        /// </summary>
        public LightingAudioStructure CurrentUiSettings = new LightingAudioStructure
        {
            CurrentSelectMode = new LightingPatternChannelInfo()
        };
        /// <summary>
        /// One-shot flag: when set, the next ColorEditor_SelectedColorChanging call clears it and
        /// returns without writing a colour.
        /// </summary>
        private bool IsDefaultProfileColorChanged = false;
        LightingCommon lightingCommon = new LightingCommon();
        public bool IsSyncMode = false;
        public event Action IsUiChanged;
        /// <summary>
        /// The setter stores the value only when IsUiChanged has a subscriber; with none attached,
        /// the assignment is dropped and the old value stays.
        /// </summary>
        public bool CurrentUiChanged
        {
            get { return _isUiChanged; }
            set
            {
                if (IsUiChanged != null)
                {
                    _isUiChanged = value;
                    IsUiChanged();
                }
            }
        }
        /// <summary>
        /// Handlers are wired only after InitializeComponent has created the named controls they
        /// use.
        /// </summary>
        public LightingAudioDetail()
        {
            InitializeComponent();
            InitialPatternContent();
            Event();
        }

        /// <summary>
        /// Sync mode hides naming, deleting and the full-list labels; elsewhere it stops the "new
        /// custom profile" entry and the forking of profile 0.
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
        /// A null argument leaves both the settings and the UI untouched.
        /// </summary>
        public void SetSettingToUi(LightingAudioStructure latestSettings)
        {
            if (latestSettings != null)
            {
                SetLatestData(latestSettings);
                InitialAllUi();
            }

        }
        /// <summary>
        /// Snapshot compared against CurrentUiSettings in ChcekIsUiChanged; reset here and in
        /// GetUiToSettings.
        /// </summary>
        LightingAudioStructure LocalUiSettings;
        /// <summary>
        /// The snapshot is taken after the copy, so a freshly loaded UI compares as unchanged.
        /// </summary>
        private void SetLatestData(LightingAudioStructure latestSettings)
        {
            CurrentUiSettings.CurrentSelectMode = UpdateCurrentChannel(latestSettings.CurrentSelectMode, CurrentUiSettings.CurrentSelectMode);
            LocalUiSettings = CAMV2.Core.XMLRecord.DeepCloneHelper.DeepClone(CurrentUiSettings);
        }

        /// <summary>
        /// Returns a deep clone of latestData, so later edits never touch the caller's object. A
        /// clone whose Name is null is named "AUDIO" with ProfileIndex 0. If cloning throws, the
        /// stack trace is posted and the empty new instance is returned.
        /// </summary>
        private LightingPatternChannelInfo UpdateCurrentChannel(LightingPatternChannelInfo latestData, LightingPatternChannelInfo preData)
        {
            var tempData = new LightingPatternChannelInfo();
            try
            {
                if (latestData.Name != null)
                {
                    tempData = DeepCloneHelper.DeepClone(latestData);
                }
                else
                {
                    tempData = DeepCloneHelper.DeepClone(latestData);
                    tempData.Name = "AUDIO";
                    tempData.ProfileIndex = 0;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
            return tempData;
        }

        /// <summary>
        /// Only the audio mode menu's texts are set here; the other labels are set in
        /// ChangeLanguage.
        /// </summary>
        private void InitialPatternContent()
        {
            AudioModeMenu.ChangeAudioLanguage();
        }
        private void Event()
        {
            ColorEditorComponent.ColorEditor.SelectedColorChanging += ColorEditor_SelectedColorChanging;

            // A tab change made by the user first forks profile 0 if needed. The mode is stored
            // unless the full-list grid is showing (sync mode stores it regardless); otherwise the
            // stored mode's tab is reselected.
            AudioModeMenu.CurrentSelectTabChange += () =>
            {
                if (CanChangePatternModeList)
                {
                    CheckIsDefaultProfileEditor();
                    if (ProfileCountFullGrid.Visibility != Visibility.Visible
                        || IsSyncMode)
                    {
                        CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].PatternMode = AudioModeMenu.CurrentSelectTab;
                        SetCurrentModeUi(AudioModeMenu.CurrentSelectTab);
                        ChcekIsUiChanged();
                    }
                    else
                    {
                        // The flag is cleared so that reselecting the stored tab does not re-enter
                        // this handler; InitialPatternModeListUi sets it again.
                        CanChangePatternModeList = false;
                        InitialPatternModeListUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].PatternMode);
                    }
                }
            };

        }
        /// <summary>
        /// BASS hides the colour list and moves the selection back to the first swatch; leaving
        /// BASS shows the list again. Each branch runs only when the visibility actually needs to
        /// change.
        /// </summary>
        private void SetCurrentModeUi(string currentMode)
        {
            if (currentMode == "BASS" && AllColorListPanel.Visibility == Visibility.Visible)
            {
                AllColorListPanel.Visibility = Visibility.Collapsed;
                AllColorPanel_MouseLeftButtonDown(Grid1STColor, null);
                AllColorPanelSelectIndex = 0;
            }
            else if (currentMode != "BASS" && AllColorListPanel.Visibility == Visibility.Collapsed)
            {
                AllColorListPanel.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Both guards are cleared before the controls are refilled so that the combo box and tab
        /// selections made in code do not fire the edit handlers. Each is set again by the method
        /// that refills its control.
        /// </summary>
        private void InitialAllUi()
        {
            InitialFullProfileLabel();
            CanChangeProfileComboBox = false;
            CanChangePatternModeList = false;
            InitialPresetProfileComboBoxUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList, CurrentUiSettings.CurrentSelectMode.ProfileIndex);
            InitialPresetColorListUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList, ColorListPanel);
            InitialPatternModeListUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].PatternMode);
            ChcekIsUiChanged();

            //Initial priority page
            SetCurrentModeUi(AudioModeMenu.CurrentSelectTab);
        }
        /// <summary>
        /// A new load or profile switch starts unblocked; Hidden keeps the grid's layout space,
        /// unlike Collapsed.
        /// </summary>
        private void InitialFullProfileLabel()
        {
            if (ProfileCountFullGrid.Visibility == Visibility.Visible)
            {
                ProfileCountFullGrid.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Fills the combo box with the translated profile names and selects profileIndex. For any
        /// profile but 0 it shows the name editor with that name. When there are at most five items
        /// and not in sync mode, it appends a trailing "New custom profile..." entry whose index
        /// equals the profile count. For example, three profiles give entries 0 to 2 plus the new
        /// entry at 3.
        /// </summary>
        private void InitialPresetProfileComboBoxUi(List<LightingPatternSettings> selectProfileInfo, int profileIndex)
        {
            ProfileComboBox.Items.Clear();
            try
            {
                for (int i = 0; i < selectProfileInfo.Count; i++)
                {
                    var item = new ComboBoxItem();
                    item.Content = lightingCommon.TranslateDefaultProfileLanguage(selectProfileInfo[i].ProfileName);
                    ProfileComboBox.Items.Add(item);
                }
                ProfileComboBox.SelectedIndex = profileIndex;
                if (profileIndex != 0)
                {
                    NameCustomProfile.Visibility = Visibility.Visible;
                    CustomNameTextBox.Text = selectProfileInfo[profileIndex].ProfileName;
                }
                else
                {
                    NameCustomProfile.Visibility = Visibility.Collapsed;
                }
                if (ProfileComboBox.Items.Count <= 5 && !IsSyncMode)
                {
                    var item = new ComboBoxItem();
                    item.Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";
                    ProfileComboBox.Items.Add(item);
                }
                CanChangeProfileComboBox = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Paints the swatch of row i with colour i. Each row of the panel is a StackPanel whose
        /// second child is the Border swatch, and the panel must have at least as many rows as the
        /// list has colours. The first swatch is then selected and sent to the editor.
        /// </summary>
        private void InitialPresetColorListUi(List<GarvanorComponentSetting.ColorRGB> selectColorList, StackPanel colorDetailPanel)
        {
            for (int i = 0; i < selectColorList.Count; i++)
            {
                var panel = (StackPanel)colorDetailPanel.Children[i];
                var Grid = (Border)panel.Children[1];
                Grid.Background = new SolidColorBrush(Color.FromRgb(selectColorList[i].R, selectColorList[i].G, selectColorList[i].B));
            }
            AllColorPanel_MouseLeftButtonDown(Grid1STColor, null);
            AllColorPanelSelectIndex = 0;
        }
        /// <summary>
        /// Maps each stored mode string to its tab; any other string leaves the current tab
        /// selected. The guard is re-enabled even then.
        /// </summary>
        private void InitialPatternModeListUi(string patternMode)
        {
            try
            {
                switch (patternMode)
                {
                    case "LEVEL":
                        AudioModeMenu.TabModeSelection(AudioModeMenu.Tab1ST, null);
                        break;

                    case "SYNC":
                        AudioModeMenu.TabModeSelection(AudioModeMenu.Tab2ST, null);
                        break;

                    case "GAIN":
                        AudioModeMenu.TabModeSelection(AudioModeMenu.Tab3ST, null);
                        break;

                    case "BASS":
                        AudioModeMenu.TabModeSelection(AudioModeMenu.Tab4ST, null);
                        break;
                }

                CanChangePatternModeList = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Swallows the one change event caused when SetRGBtoSelectColorItem writes the colour back
        /// into the editor.
        /// </summary>
        private void ColorEditor_SelectedColorChanging(object sender, ColorChangeEventArgs e)
        {
            try
            {
                // solve the problem of releaseCapture
                if (IsDefaultProfileColorChanged)
                {
                    IsDefaultProfileColorChanged = false;
                    return;
                }
                SetRGBtoSelectColorItem(ColorListPanel, AllColorPanelSelectIndex, CurrentUiSettings.CurrentSelectMode);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// The picked colour is captured in tempBrush before CheckIsDefaultProfileEditor runs.
        /// Forking can change the combo box selection, and that rebuilds the UI and sends the first
        /// swatch back to the colour editor. Nothing happens when the picked colour already equals
        /// the swatch.
        /// </summary>
        private void SetRGBtoSelectColorItem(StackPanel colorDetailPanel, int selectColorIndex, LightingPatternChannelInfo currentModeInfo)
        {
            try
            {
                var panel = (StackPanel)colorDetailPanel.Children[selectColorIndex];
                var Grid = (Border)panel.Children[1];
                var GridBrush = (SolidColorBrush)Grid.Background;
                // add for check the select color not same with setting color
                var tempBrush = new SolidColorBrush(this.ColorEditorComponent.ColorEditor.SelectedColor);
                if (GridBrush.Color.R != tempBrush.Color.R
                    || GridBrush.Color.G != tempBrush.Color.G
                    || GridBrush.Color.B != tempBrush.Color.B)
                {
                    CheckIsDefaultProfileEditor();
                    if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                    {
                        var brush = new SolidColorBrush(ColorEditorComponent.ColorEditor.SelectedColor);
                        // solve the problem of releaseCapture
                        if (tempBrush.Color.R != brush.Color.R
                            || tempBrush.Color.G != brush.Color.G
                            || tempBrush.Color.B != brush.Color.B)
                        {
                            IsDefaultProfileColorChanged = true;
                            this.ColorEditorComponent.ColorEditor.SelectedColor = Color.FromRgb(tempBrush.Color.R, tempBrush.Color.G, tempBrush.Color.B);
                        }
                        // the bass mode keeps the color list unchanged
                        if (this.AudioModeMenu.CurrentSelectTab != "BASS")
                        {
                            Grid.Background = tempBrush;
                        }
                        // The stored colour is updated in every mode, BASS included; the index is
                        // the one captured before any fork, and ProfileIndex now points to the new
                        // custom profile.
                        currentModeInfo.ProfileInfoList[currentModeInfo.ProfileIndex].ColorThList[selectColorIndex].R = tempBrush.Color.R;
                        currentModeInfo.ProfileInfoList[currentModeInfo.ProfileIndex].ColorThList[selectColorIndex].G = tempBrush.Color.G;
                        currentModeInfo.ProfileInfoList[currentModeInfo.ProfileIndex].ColorThList[selectColorIndex].B = tempBrush.Color.B;
                    }
                    else
                    {
                        // The list is full and profile 0 may not be edited, so the editor reverts
                        // to the swatch's current colour.
                        this.ColorEditorComponent.ColorEditor.SelectedColor = Color.FromRgb(GridBrush.Color.R, GridBrush.Color.G, GridBrush.Color.B);
                    }
                }
                ChcekIsUiChanged();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Runs before every edit. With profile 0 selected, up to five profiles and not in sync
        /// mode, it appends a copy of profile 0 and selects it; the new index is the trailing "new"
        /// combo entry. For example, with three profiles the combo has four items and the copy
        /// lands at index 3. Otherwise it shows ProfileCountFullGrid, which callers check to refuse
        /// the edit. Any other selected profile passes through unchanged.
        /// </summary>
        private void CheckIsDefaultProfileEditor()
        {
            try
            {
                if (CurrentUiSettings.CurrentSelectMode.ProfileIndex == 0)
                {
                    if (CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count <= 5
                        && !IsSyncMode)
                    {
                        var newCustomProfileIndex = this.ProfileComboBox.Items.Count - 1;
                        AddCustomProfile(newCustomProfileIndex);
                        this.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count - 1].PatternMode = this.AudioModeMenu.CurrentSelectTab;
                        CurrentUiSettings.CurrentSelectMode.ProfileIndex = newCustomProfileIndex;
                        // When the guard is set, this selection raises
                        // ProfileComboBox_SelectionChanged, which rebuilds the UI for the new
                        // profile.
                        ProfileComboBox.SelectedIndex = newCustomProfileIndex;
                    }
                    else
                    {
                        ProfileCountFullGrid.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Matches the clicked swatch by Name against each row's Border, highlights it, dims the
        /// rest, records its row index, and loads its colour into the editor.
        /// </summary>
        private void AllColorPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var gridColor = (System.Windows.Controls.Border)sender;
                for (int i = 0; i < ColorListPanel.Children.Count; i++)
                {
                    var panel = (StackPanel)ColorListPanel.Children[i];
                    var Grid = (Border)panel.Children[1];
                    if (gridColor.Name == Grid.Name)
                    {
                        Grid.BorderBrush = (SolidColorBrush)Application.Current.Resources["DefaultWhite"];
                        AllColorPanelSelectIndex = i;
                    }
                    else
                        Grid.BorderBrush = (SolidColorBrush)Application.Current.Resources["ColorDark204"];
                }
                this.ColorEditorComponent.SetColorToColorEditor(gridColor, null);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Swaps the two swatch brushes and writes fresh ColorRGB objects into both list slots, so
        /// the on-screen order and the stored order stay the same. An index outside the panel
        /// throws.
        /// </summary>
        private void TransformSelectColor(int selectColorIndex, int changeColorIndex)
        {
            var selectPanel = (StackPanel)ColorListPanel.Children[selectColorIndex];
            var selectGrid = (Border)selectPanel.Children[1];

            var changeColorPanel = (StackPanel)ColorListPanel.Children[changeColorIndex];
            var changeColorGrid = (Border)changeColorPanel.Children[1];

            var selectColorBrush = (SolidColorBrush)selectGrid.Background;
            var changeColorBrush = (SolidColorBrush)changeColorGrid.Background;

            selectGrid.Background = changeColorBrush;
            changeColorGrid.Background = selectColorBrush;

            CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[selectColorIndex] =
                new GarvanorComponentSetting.ColorRGB()
                {
                    R = changeColorBrush.Color.R,
                    G = changeColorBrush.Color.G,
                    B = changeColorBrush.Color.B
                };
            CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[changeColorIndex] =
                new GarvanorComponentSetting.ColorRGB()
                {
                    R = selectColorBrush.Color.R,
                    G = selectColorBrush.Color.G,
                    B = selectColorBrush.Color.B
                };
            ChcekIsUiChanged();
        }

        private void UpArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The sender's name has the form Color<n>STUp; for example n = 2 gives row 1,
                // which is swapped with row 0. For the first row the partner index is -1, and the
                // resulting exception is posted by the catch below.
                int selectColorItem = int.Parse(((Grid)sender).Name.Replace("Color", "").Replace("STUp", "")) - 1;
                int changeColorItem = selectColorItem - 1;
                CheckIsDefaultProfileEditor();
                if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                {
                    TransformSelectColor(selectColorItem, changeColorItem);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        private void DownArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same parsing for Color<n>STDown; the row is swapped with the one after it.
                int selectColorItem = int.Parse(((Grid)sender).Name.Replace("Color", "").Replace("STDown", "")) - 1;
                int changeColorItem = selectColorItem + 1;
                CheckIsDefaultProfileEditor();
                if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                {
                    TransformSelectColor(selectColorItem, changeColorItem);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Cuts the name to 20 characters with the caret kept at the end. The combo item at the
        /// current index is replaced by the text, and the guard is cleared so that this replacement
        /// and the reselection below do not rebuild the UI.
        /// </summary>
        private void CustomNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                CanChangeProfileComboBox = false;
                int currentIndex = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                string setText = CustomNameTextBox.Text.ToString();
                // limit the number of characters for name
                if (setText.Length > 20)
                {
                    setText = CustomNameTextBox.Text.ToString().Remove(20);
                    CustomNameTextBox.Text = setText;
                    CustomNameTextBox.Select(setText.Length, 0);
                }
                ProfileComboBox.Items[currentIndex] = setText;
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList[currentIndex].ProfileName = setText;
                // The current index is reselected after its item is replaced so the combo box
                // keeps showing the edited profile.
                ProfileComboBox.SelectedIndex = currentIndex;
                CanChangeProfileComboBox = true;
                ChcekIsUiChanged();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// The comparison is by JSON text, so any difference in a serialized field, including list
        /// order and profile names, counts as a change. Before any load, LocalUiSettings is null
        /// and serializes differently.
        /// </summary>
        private void ChcekIsUiChanged()
        {
            string cloneSetting = JsonConvert.SerializeObject(this.CurrentUiSettings);
            string localSetting = JsonConvert.SerializeObject(this.LocalUiSettings);
            CurrentUiChanged = !cloneSetting.Equals(localSetting);
        }
        /// <summary>
        /// Picking the trailing "new" entry (index equal to the profile count) appends a copy of
        /// profile 0 there before switching. For example, with two profiles, index 2 adds "New
        /// custom profile 2". Every accepted selection then rebuilds the UI.
        /// </summary>
        private void ProfileComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CanChangeProfileComboBox)
            {
                try
                {
                    var selectIndex = ProfileComboBox.SelectedIndex;

                    if (CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count == selectIndex
                        && !IsSyncMode)
                    {
                        AddCustomProfile(selectIndex);
                    }

                    CurrentUiSettings.CurrentSelectMode.ProfileIndex = selectIndex;
                    InitialAllUi();
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// The copy is named with the localized "NewCustomProfile" text plus its index and starts
        /// in LEVEL mode; CheckIsDefaultProfileEditor then replaces that mode with the current tab.
        /// </summary>
        private void AddCustomProfile(int newCustomProfileIndex)
        {
            var newCustomProfileSetting = DeepCloneHelper.DeepClone(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[0]);
            newCustomProfileSetting.ProfileName = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + newCustomProfileIndex;
            newCustomProfileSetting.PatternMode = "LEVEL";
            CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Add(newCustomProfileSetting);
        }
        /// <summary>
        /// Moving the snapshot here makes later edits compare against the saved state. Only when
        /// the audio tab is the active one is it recorded and the changed flag cleared, directly
        /// and without raising IsUiChanged.
        /// </summary>
        public void GetUiToSettings(LightingStucture lightingStucture, string selectTab)
        {
            LocalUiSettings = DeepCloneHelper.DeepClone(CurrentUiSettings);
            lightingStucture.AudioTab.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.CurrentSelectMode);
            // only set the selectTab is at this tab can change the UiCheckIsChanged status
            if (selectTab.Equals("AUDIO"))
            {
                lightingStucture.WhichTabSelect = selectTab;
                _isUiChanged = false;
            }
        }
        /// <summary>
        /// Removes the selected profile and selects the last remaining one. Example: four profiles,
        /// deleting index 2 leaves last index 2. Setting SelectedIndex to the value it already has
        /// raises no SelectionChanged, so the handler is called directly. Deleting index 3 instead
        /// moves the selection to 2, and the event handles the rebuild. If no profiles remain, only
        /// a debug message is posted.
        /// </summary>
        private void DeleteCustomButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var currentSelectIndex = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
            //delete custom profile at profile
            CurrentUiSettings.CurrentSelectMode.ProfileInfoList.RemoveAt(currentSelectIndex);
            if (CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count > 0)
            {
                var overIndex = CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count - 1;
                CurrentUiSettings.CurrentSelectMode.ProfileIndex = overIndex;
                ProfileComboBox.SelectedIndex = overIndex;
                if (currentSelectIndex == overIndex)
                    ProfileComboBox_SelectionChanged(null, null);
            }
            else
                GlobalMessageQueue.PostMessage("Lighting profile index is negative", MessageType.DEBUG);
        }

        /// <summary>
        /// Resets every label text for the current culture and reapplies the menu's texts.
        /// </summary>
        public void ChangeLanguage()
        {
            AudioModeMenu.ChangeAudioLanguage();
            NameProfileLabel.Content = MainWindow.MyresourceManager.GetString("NameProfile", MainWindow.MycultureInfo);
            SelectProfileText.Content = MainWindow.MyresourceManager.GetString("SelectProfile", MainWindow.MycultureInfo) + ":";
            ColorCycleLabel.Content = MainWindow.MyresourceManager.GetString("ColorCycle", MainWindow.MycultureInfo);
            ProfileCountFullLabel1.Content = MainWindow.MyresourceManager.GetString("YouHave_Profiles", MainWindow.MycultureInfo);
            ProfileCountFullLabel2.Content = MainWindow.MyresourceManager.GetString("PleaseRemove_Profiles", MainWindow.MycultureInfo);

            // Relabels the first combo entry as "Default" and the last as the "New custom
            // profile..." entry when there are one to five items and not in sync mode; other
            // entries keep their names.
            if (this.ProfileComboBox.Items.Count > 0
                && ProfileComboBox.Items.Count <= 5
                && !IsSyncMode)
            {
                var overIndex = ProfileComboBox.Items.Count - 1;
                ((ComboBoxItem)ProfileComboBox.Items[0]).Content = MainWindow.MyresourceManager.GetString("Default", MainWindow.MycultureInfo);
                ((ComboBoxItem)ProfileComboBox.Items[overIndex]).Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";
            }
        }
    }
}
