/*
 * Implements the custom-lighting editor panel: it keeps a working copy of the custom profiles
 * (CurrentUiSettings) and a saved snapshot (LocalUiSettings), and reports unsaved edits by
 * comparing their JSON forms. SetSettingToUi loads new data, takes the snapshot and rebuilds every
 * control through InitialAllUi. The profile combo box, pattern tabs, colour editor and speed
 * control then edit the current profile, each guarded by a CanChange flag so that programmatic
 * refills do not count as user edits. An edit made while the default profile (index 0) is selected
 * first forks a new custom profile, or is undone when the list is full. GetUiToSettings and
 * GetUiToHuePlusSettings copy the result into the save structures and re-take the snapshot.
 */
#pragma warning disable 4014
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.ColorEditor;
using System.Windows.Media;
using CAMV2.Core.XMLRecord;
using Newtonsoft.Json;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using MessageType = CAMV2.Hardware.Detect.MessageType;

namespace CAMV2.V2_UserControl
{
    public partial class LightingCustomDetail
    {
        public LightingCustomDetail()
        {
            InitializeComponent();
            InitialCustomMode();
            Event();
        }

        /// <summary>
        /// These three flags, together with the public CanChangeColorEditor, let a control's change
        /// handler act only after the matching Initial*Ui method has filled that control.
        /// InitialAllUi clears all four first, so the change events raised while it refills the
        /// controls are ignored.
        /// </summary>
        private bool CanChangeProfileComboBox = false;
        private bool CanChangePatternModeList = false;
        private bool CanChangeSpeedComboBox = false;
        /// <summary>
        /// Snapshot of CurrentUiSettings, taken when data is loaded or written out.
        /// ChcekIsUiChanged compares against it to decide whether edits are pending.
        /// </summary>
        private LightingCustomStructure LocalUiSettings; 
        /// <summary>
        /// Working copy that every handler edits. CurrentSelectMode.ProfileIndex selects the entry
        /// of ProfileInfoList that the controls show.
        /// </summary>
        public LightingCustomStructure CurrentUiSettings = new LightingCustomStructure { CurrentSelectMode = new LightingPatternChannelInfo() };
        /// <summary>
        /// LED positions in the current profile's ColorThList that SetSelectColorToSetting
        /// recolours. InitialAllVariable resets the list to just LED 0.
        /// </summary>
        public List<int> SelectLedIndexList = new List<int> { 0 };

        private bool _isUiChanged = false;
        public event Action IsUiChanged;
        /// <summary>
        /// The setter stores the value only while IsUiChanged has a subscriber, and then raises the
        /// event. With no subscriber the assignment is dropped and the getter keeps returning the
        /// old value.
        /// </summary>
        public bool CurrentUiChanged
        {
            get
            {
                return _isUiChanged;
            }
            set
            {
                if (IsUiChanged != null)
                {
                    _isUiChanged = value;
                    IsUiChanged();
                }
            }
        }
        public bool CanChangeColorEditor = false;

        public bool IsNeedRebuildChannel = false;
        private LightingCommon lightingCommon = new LightingCommon();
        private bool _isColorChanged = false;
        public event Action IsColorChanged;
        /// <summary>
        /// The setter is guarded by IsUiChanged having a subscriber, not IsColorChanged. It stores
        /// the value, but raises IsColorChanged only when the value is true.
        /// </summary>
        public bool CurrentColorChanged
        {
            get
            {
                return _isColorChanged;
            }
            set
            {
                if (IsUiChanged != null)
                {
                    _isColorChanged = value;
                    if(value) IsColorChanged();
                }
            }
        }
        #region Ui Settings

        /// <summary>
        /// Null input is ignored. The order matters: the selection and rebuild flag are reset
        /// first, then the data is replaced and snapshotted, and only then are the controls
        /// refilled from it.
        /// </summary>
        public void SetSettingToUi(LightingCustomStructure latestSettings)
        {
            try
            {
                if (latestSettings != null)
                {
                    InitialAllVariable();
                    SetLatestData(latestSettings);
                    InitialAllUi();
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        private void InitialAllVariable()
        {
            IsNeedRebuildChannel = true;
            SelectLedIndexList.Clear();
            SelectLedIndexList.Add(0);
        }
        private void SetLatestData(LightingCustomStructure latestSettings)
        {
            // The result is always a deep clone, so later edits never reach the caller's
            // latestSettings object.
            CurrentUiSettings.CurrentSelectMode = UpdateCurrentChannel(latestSettings.CurrentSelectMode, CurrentUiSettings.CurrentSelectMode);

            // Taking the snapshot right after loading makes ChcekIsUiChanged report no change
            // until the user edits something.
            LocalUiSettings = DeepCloneHelper.DeepClone(CurrentUiSettings);
        }
        /// <summary>
        /// Data without a Name is treated as a fresh custom set: it is renamed "CUSTOM" and the
        /// default profile is selected. If reading latestData throws, the error is posted and an
        /// empty LightingPatternChannelInfo is returned instead.
        /// </summary>
        private LightingPatternChannelInfo UpdateCurrentChannel(LightingPatternChannelInfo latestData, LightingPatternChannelInfo preData)
        {
            LightingPatternChannelInfo currentChannelInfo = new LightingPatternChannelInfo();
            try
            {
                if (latestData.Name != null)
                {
                    currentChannelInfo = DeepCloneHelper.DeepClone(latestData);
                }
                else
                {
                    currentChannelInfo = DeepCloneHelper.DeepClone(latestData);
                    currentChannelInfo.Name = "CUSTOM";
                    currentChannelInfo.ProfileIndex = 0;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return currentChannelInfo;
        }
        private void Event()
        {
            try
            {
                ColorEditorComponent.ColorEditor.SelectedColorChanging += ColorEditor_SelectedColorChanging;
                // Tab-change handler. CheckIsDefaultProfileEditor may first move editing from the
                // default profile to a newly added custom profile. If the profile-limit grid
                // became visible instead, the tab selection is put back to the stored PatternMode
                // with the flag off. InitialPatternModeListUi turns the flag back on.
                HuePlusCustomMode.CurrentSelectTabChange += delegate
                {
                    if (CanChangePatternModeList)
                    {
                        CheckIsDefaultProfileEditor();
                        if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                        {
                            CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].PatternMode = HuePlusCustomMode.CurrentSelectTab;
                            SetPatternModeUi(HuePlusCustomMode.CurrentSelectTab);
                            ChcekIsUiChanged();
                        }
                        else
                        {
                            CanChangePatternModeList = false;
                            InitialPatternModeListUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].PatternMode);
                        }
                    }
                };
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// On a user colour change this handler only raises CurrentColorChanged; it does not write
        /// the colour. UpdateSelectColorToSetting copies the editor colour into ColorThList. When
        /// the profile limit is reached, the editor is reset to the profile's first LED colour
        /// instead.
        /// </summary>
        private void ColorEditor_SelectedColorChanging(object sender, ColorChangeEventArgs e)
        {
            try
            {
                if (CanChangeColorEditor)
                {
                    CheckIsDefaultProfileEditor();
                    if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                    {
                        CurrentColorChanged = true;
                    }
                    else
                    {
                        CanChangeColorEditor = false;
                        InitialColorEditorUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// All guard flags are turned off before any control is refilled, so the combo, tab, colour
        /// and speed change events fired by these calls do nothing. Each Initial*Ui call turns its
        /// own flag back on. The final ChcekIsUiChanged refreshes CurrentUiChanged, because a
        /// profile switch alone can differ from the snapshot.
        /// </summary>
        private void InitialAllUi()
        {
            InitialFullProfileLabel();
            CanChangeSpeedComboBox = CanChangeColorEditor = CanChangePatternModeList = this.CanChangeProfileComboBox = false;
            IsNeedRebuildChannel = true;
            // The default profile at index 0 is used for the combo box, and ColorThList[0] seeds
            // the colour editor; both lists must be non-empty.
            InitialPresetProfileComboBoxUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList, CurrentUiSettings.CurrentSelectMode.ProfileIndex);
            InitialPatternModeListUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].PatternMode);
            InitialColorEditorUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[0]);
            InitialSpeedUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].Speed);
            ChcekIsUiChanged();
        }
        private void InitialSpeedUi(byte Speed)
        {
            // SpeedComboBox is a numeric-value control (its change event carries a double), so the
            // byte speed is widened here and cast back to byte in SpeedComboBox_SelectionChanged.
            SpeedComboBox.Value = Speed;
            CanChangeSpeedComboBox = true;

        }
        private void InitialColorEditorUi(GarvanorComponentSetting.ColorRGB colorRGB)
        {
            ColorEditorComponent.ColorEditor.SelectedColor = Color.FromRgb(colorRGB.R, colorRGB.G, colorRGB.B);
            CanChangeColorEditor = true;
        }
        /// <summary>
        /// Any difference in the serialised form counts as a change, including a renamed, added or
        /// reordered profile. Undoing an edit by hand, such as restoring the old speed, clears the
        /// flag again.
        /// </summary>
        private void ChcekIsUiChanged()
        {
            string currentSelectChannelSetting = JsonConvert.SerializeObject(CurrentUiSettings);
            string editorSelectSetting = JsonConvert.SerializeObject(LocalUiSettings);
            CurrentUiChanged = currentSelectChannelSetting.Equals(editorSelectSetting) == false;
        }
        /// <summary>
        /// FIXED hides the all-LED editor, while BREATHING and WAVE show it. Any other mode string
        /// leaves its visibility unchanged.
        /// </summary>
        private void SetPatternModeUi(string patternMode)
        {
            try
            {
                switch (patternMode)
                {
                    case "FIXED":
                        AllLedEditorPanel.Visibility = Visibility.Hidden;
                        break;
                    case "BREATHING":
                    case "WAVE":
                        AllLedEditorPanel.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Selecting the tab programmatically may raise CurrentSelectTabChange; callers clear
        /// CanChangePatternModeList before calling, so that the handler ignores it. An unknown mode
        /// selects no tab but still re-enables the guard.
        /// </summary>
        private void InitialPatternModeListUi(string patternMode)
        {
            try
            {
                switch (patternMode)
                {
                    case "FIXED":
                        HuePlusCustomMode.TabModeSelection(HuePlusCustomMode.FixedTab, null);
                        break;
                    case "BREATHING":
                        HuePlusCustomMode.TabModeSelection(HuePlusCustomMode.BreathingTab, null);
                        break;
                    case "WAVE":
                        HuePlusCustomMode.TabModeSelection(HuePlusCustomMode.SpectrumWaveTab, null);
                        break;
                }
                SetPatternModeUi(patternMode);
                CanChangePatternModeList = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        private void InitialFullProfileLabel()
        {
            if (ProfileCountFullGrid.Visibility == Visibility.Visible)
            {
                ProfileCountFullGrid.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Fills one item per profile, with translated names, then selects profileIndex. The rename
        /// box is shown only for custom profiles; the default at index 0 cannot be renamed.
        /// </summary>
        private void InitialPresetProfileComboBoxUi(List<LightingPatternSettings> selectProfileInfo, int profileIndex)
        {
            try
            {
                ProfileComboBox.Items.Clear();
                for (int i = 0; i < selectProfileInfo.Count; i++)
                {
                    ComboBoxItem newItem = new ComboBoxItem();
                    newItem.Content = lightingCommon.TranslateDefaultProfileLanguage(selectProfileInfo[i].ProfileName);
                    ProfileComboBox.Items.Add(newItem);
                }
                ProfileComboBox.SelectedIndex = profileIndex;
                if (profileIndex != 0)
                {
                    NameCustomProfile.Visibility = Visibility.Visible;
                    // The text box gets the stored name, not the translated text shown in the
                    // combo box.
                    CustomNameTextBox.Text = selectProfileInfo[profileIndex].ProfileName;
                }
                else
                {
                    NameCustomProfile.Visibility = Visibility.Collapsed;
                }
                // The trailing "new custom profile..." item is added only when there are at most 5
                // profiles, so its index always equals ProfileInfoList.Count. For example, with 3
                // profiles it is item 3, and choosing it makes ProfileComboBox_SelectionChanged
                // add a fourth profile. With 6 profiles no such item exists.
                if (ProfileComboBox.Items.Count <= 5)
                {
                    ComboBoxItem newItem = new ComboBoxItem();
                    newItem.Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";
                    ProfileComboBox.Items.Add(newItem);
                }
                CanChangeProfileComboBox = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Every preset-mode panel from child 2 onward is collapsed except child 6, which stays
        /// visible and is relabelled "WAVE". Its dictionary entry is set to match, so
        /// CurrentSelectTab reports that string. Children 0 and 1 are left as they are. Each child
        /// from index 2 is cast to StackPanel, and child 6 must hold a Grid whose first child is a
        /// Label.
        /// </summary>
        private void InitialCustomMode()
        {
            try
            {
                for (int i = 2; i < HuePlusCustomMode.PresetModePanel.Children.Count; i++)
                {
                    var objStackPanelTemp = (StackPanel)HuePlusCustomMode.PresetModePanel.Children[i];
                    if (i == 6)
                    {
                        HuePlusCustomMode.AllModeDictionary["SpectrumWaveLabel"] = "WAVE";
                        var objGridTemp = (Grid)objStackPanelTemp.Children[0];
                        ((Label)objGridTemp.Children[0]).Content = "WAVE";
                    }
                    else objStackPanelTemp.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Runs before any edit is applied. Custom profiles are edited freely. When the default
        /// profile is selected, a copy is forked so that the default stays unchanged. With 6 or
        /// more profiles, ProfileCountFullGrid is shown instead, and every caller checks that grid
        /// to undo its control.
        /// </summary>
        public void CheckIsDefaultProfileEditor()
        {
            try
            {
                // Check editor index
                if (CurrentUiSettings.CurrentSelectMode.ProfileIndex == 0)
                {
                    // The new profile's index is taken from the combo box's last item, which is
                    // the "new..." item. For example, with 2 profiles the combo holds 3 items, so
                    // the copy is added at index 2 and takes the currently selected tab as its
                    // mode.
                    if (CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count <= 5)
                    {
                        // Add new custom
                        int newCustomProfileIndex = ProfileComboBox.Items.Count - 1;
                        AddCustomProfile(newCustomProfileIndex);
                        CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count - 1].PatternMode = HuePlusCustomMode.CurrentSelectTab;
                        CurrentUiSettings.CurrentSelectMode.ProfileIndex = newCustomProfileIndex;
                        // show new custom
                        ProfileComboBox.SelectedIndex = newCustomProfileIndex;
                    }
                    else
                    {
                        // Once shown, the grid stays visible until InitialFullProfileLabel hides
                        // it on the next InitialAllUi.
                        ProfileCountFullGrid.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// The new profile copies the default's colours and speed, gets a numbered name such as the
        /// localised "New custom profile" text plus " 2", and starts as FIXED.
        /// </summary>
        private void AddCustomProfile(int newCustomProfileIndex)
        {
            LightingPatternSettings newCustomPattenModeList = DeepCloneHelper.DeepClone(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[0]);
            newCustomPattenModeList.ProfileName = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + newCustomProfileIndex;
            newCustomPattenModeList.PatternMode = "FIXED";
            CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Add(newCustomPattenModeList);
        }
        #endregion
        #region Ui Event
        /// <summary>
        /// Only acts once the combo has been filled. Picking the trailing "new..." item (its index
        /// equals the profile count) appends a profile first. InitialAllUi then rebuilds all
        /// controls, including this combo, for the selected profile.
        /// </summary>
        private void ProfileComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (CanChangeProfileComboBox)
                {
                    int newProfileIndex = ProfileComboBox.SelectedIndex;
                    if (CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count == newProfileIndex)
                    {
                        AddCustomProfile(newProfileIndex);
                    }
                    CurrentUiSettings.CurrentSelectMode.ProfileIndex = newProfileIndex;
                    InitialAllUi();
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Names longer than 20 characters are cut to their first 20, and the caret is moved to the
        /// end. The combo's guard is off while its item is replaced and reselected, so the
        /// profile-switch logic does not run. The replaced entry becomes a plain string rather than
        /// a ComboBoxItem.
        /// </summary>
        private void CustomNameTextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                CanChangeProfileComboBox = false;
                int selectProfileIndex = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                string value = CustomNameTextBox.Text.ToString();
                if ((value.Length) >= 21)
                {
                    value = CustomNameTextBox.Text.ToString().Remove(20);
                    CustomNameTextBox.Text = value;
                    CustomNameTextBox.Select(value.Length, 0);
                }
                ProfileComboBox.Items[selectProfileIndex] = value;
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList[selectProfileIndex].ProfileName = value;
                ProfileComboBox.SelectedIndex = selectProfileIndex;
                CanChangeProfileComboBox = true;
                ChcekIsUiChanged();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Writes the colour editor's current RGB into every LED index in SelectLedIndexList for
        /// the current profile. It iterates over a copy of that list. An index outside ColorThList
        /// throws, and the error is posted.
        /// </summary>
        private void SetSelectColorToSetting(LightingStrip strip)
        {
            try
            {
                Color selectColor = ColorEditorComponent.ColorEditor.SelectedColor;
                List<int> newSelectLedIndexList = new List<int>();
                for (int i = 0; i < SelectLedIndexList.Count; i++)
                {
                    newSelectLedIndexList.Add(SelectLedIndexList[i]);
                }
                for (int j = 0; j < newSelectLedIndexList.Count; j++)
                {
                    CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[newSelectLedIndexList[j]].R = selectColor.R;
                    CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[newSelectLedIndexList[j]].G = selectColor.G;
                    CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[newSelectLedIndexList[j]].B = selectColor.B;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Only the first checked strip triggers the update, and at most once; if no strip is
        /// checked, nothing changes.
        /// </summary>
        public void UpdateSelectColorToSetting(List<LightingStrip> _channelComponent)
        {
            try
            {
                foreach (LightingStrip strip in _channelComponent)
                {
                    if (strip.ChannelCheckBox.IsChecked == true)
                    {
                        SetSelectColorToSetting(strip);
                        ChcekIsUiChanged();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// The snapshot and CustomTab are always refreshed. Channel data is written only when the
        /// custom tab is the active one. whichChannel 0 writes both logo and ring. 1 or 2 writes
        /// one channel and copies it over the other when that other channel uses the same tab and
        /// profile index. Any other value writes no channel.
        /// </summary>
        public void GetUiToSettings(LightingStucture lightingStucture, LightingAllChannelMode allChannel, int whichChannel, string selectTab)
        {
            try
            {
                LocalUiSettings = DeepCloneHelper.DeepClone(CurrentUiSettings);
                lightingStucture.CustomTab.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.CurrentSelectMode);
                if (selectTab.Equals("CUSTOM") == true)
                {
                    lightingStucture.WhichTabSelect = selectTab;
                    switch (whichChannel)
                    {
                        case 0:
                            UpdateCurrentChannelData(allChannel.LogoLed, lightingStucture.CustomTab.CurrentSelectMode, selectTab);
                            UpdateCurrentChannelData(allChannel.RingLed, lightingStucture.CustomTab.CurrentSelectMode, selectTab);
                            break;
                        case 1:
                            UpdateCurrentChannelData(allChannel.LogoLed, lightingStucture.CustomTab.CurrentSelectMode, selectTab);
                            allChannel.RingLed = CheckIsSameCustomProfile(allChannel.LogoLed, allChannel.RingLed);
                            break;
                        case 2:
                            UpdateCurrentChannelData(allChannel.RingLed, lightingStucture.CustomTab.CurrentSelectMode, selectTab);
                            allChannel.LogoLed = CheckIsSameCustomProfile(allChannel.RingLed, allChannel.LogoLed);
                            break;
                    }
                    // The backing field is cleared directly, so IsUiChanged is not raised here.
                    _isUiChanged = false;
                }

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Returns the unchanged channel as is unless it matches the changed one on SelectTab and
        /// ProfileIndex; then a deep clone of the changed channel replaces it. For example, if both
        /// logo and ring are on CUSTOM profile 2 and the logo is written, the ring receives the
        /// logo's new data.
        /// </summary>
        private LightingChannelMode CheckIsSameCustomProfile(LightingChannelMode changedChannel, LightingChannelMode unChangedChannel)
        {
            LightingChannelMode newUnChangeChannel = unChangedChannel;
            try
            {
                if (changedChannel.SelectTab == unChangedChannel.SelectTab && changedChannel.ProfileIndex == unChangedChannel.ProfileIndex)
                {
                    newUnChangeChannel = DeepCloneHelper.DeepClone(changedChannel);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return newUnChangeChannel;
        }
        /// <summary>
        /// The channel's Name becomes the selected profile's pattern mode, and its ProfileInfoList
        /// is rebuilt from every profile. Only ColorThList, ProfileName and Speed are copied into
        /// each preset; the per-profile PatternMode is not.
        /// </summary>
        private void UpdateCurrentChannelData(LightingChannelMode channel, LightingPatternChannelInfo currentSelect, string selectTab)
        {
            try
            {
                channel.SelectTab = selectTab;
                channel.ProfileIndex = currentSelect.ProfileIndex;
                channel.Name = currentSelect.ProfileInfoList[currentSelect.ProfileIndex].PatternMode;
                List<PresetSettings> channelPresetSettings = new List<PresetSettings>();
                for (int i = 0; i < currentSelect.ProfileInfoList.Count; i++)
                {
                    // Create Preset
                    PresetSettings newPresetSetting = new PresetSettings();
                    newPresetSetting.ColorThList = currentSelect.ProfileInfoList[i].ColorThList;
                    newPresetSetting.ProfileName = currentSelect.ProfileInfoList[i].ProfileName;
                    newPresetSetting.Speed = currentSelect.ProfileInfoList[i].Speed;
                    channelPresetSettings.Add(newPresetSetting);
                }
                // Patch new Preset to channel
                channel.ProfileInfoList = channelPresetSettings;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Converts every profile into a HuePlusCustom with a single colour set of per-LED R, G and
        /// B arrays. The Custom list is replaced regardless of selectTab; the page and channel
        /// fields are written only for the custom tab.
        /// </summary>
        public void GetUiToHuePlusSettings(HuePlusXmlStructure huePlusXmlStructure, int whichChannel, string selectTab)
        {
            try
            {
                LocalUiSettings = DeepCloneHelper.DeepClone(CurrentUiSettings);
                List<HuePlusCustom> huePlusCustomList = new List<HuePlusCustom>();
                foreach (LightingPatternSettings pattenSetting in CurrentUiSettings.CurrentSelectMode.ProfileInfoList)
                {
                    HuePlusCustom newProfile = new HuePlusCustom();
                    newProfile.ProfileName = pattenSetting.ProfileName;
                    newProfile.Speed = pattenSetting.Speed;
                    newProfile.PatternMode = pattenSetting.PatternMode;
                    byte[] colorR = new byte[pattenSetting.ColorThList.Count];
                    byte[] colorG = new byte[pattenSetting.ColorThList.Count];
                    byte[] colorB = new byte[pattenSetting.ColorThList.Count];
                    for (int i = 0; i < pattenSetting.ColorThList.Count; i++)
                    {
                        colorR[i] = pattenSetting.ColorThList[i].R;
                        colorB[i] = pattenSetting.ColorThList[i].G;
                        colorG[i] = pattenSetting.ColorThList[i].B;
                    }
                    newProfile.ColorThSets = new List<HuePlusCustomSet>();
                    newProfile.ColorThSets.Add(new HuePlusCustomSet { LedThR = colorR, LedThG = colorB, LedThB = colorG });
                    huePlusCustomList.Add(newProfile);
                }
                huePlusXmlStructure.Custom = huePlusCustomList;
                if (selectTab.Equals("CUSTOM") == true)
                {
                    huePlusXmlStructure.WhichPage = selectTab;
                    // Channel 0 means all channels: the flag at index 0 is set, and entries 0 to 2
                    // of both arrays get the same profile. Any other channel clears the flag and
                    // writes only its own entry, so the arrays must be long enough for
                    // whichChannel.
                    if (whichChannel == 0)
                    {
                        huePlusXmlStructure.IfChannelsSettingWork[0] = true;
                        for (int i = 0; i < 3; i++)
                        {
                            huePlusXmlStructure.ChannelModeProfileIndex[i] = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                            huePlusXmlStructure.SelectedModeName[i] = CurrentUiSettings.CurrentSelectMode.Name;
                        }
                    }
                    else
                    {
                        huePlusXmlStructure.IfChannelsSettingWork[0] = false;
                        huePlusXmlStructure.ChannelModeProfileIndex[whichChannel] = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                        huePlusXmlStructure.SelectedModeName[whichChannel] = CurrentUiSettings.CurrentSelectMode.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        #endregion

        /// <summary>
        /// Removes the selected profile and selects the last remaining one. When the deleted
        /// profile was second to last, the new last index equals the old one, so the selection does
        /// not change and no event rebuilds the UI. The handler is therefore called directly. For
        /// example, with 4 profiles, deleting index 2 leaves index 2 selected. If the list becomes
        /// empty, only a warning is posted and ProfileIndex is left as it was.
        /// </summary>
        private void DeleteCustomButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                int selectProfileIndex = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList.RemoveAt(selectProfileIndex);
                if (CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count > 0)
                {
                    int newIndex = CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count - 1;
                    CurrentUiSettings.CurrentSelectMode.ProfileIndex = newIndex;
                    ProfileComboBox.SelectedIndex = newIndex;
                    if (selectProfileIndex == newIndex) ProfileComboBox_SelectionChanged(null, null);
                }
                else
                    GlobalMessageQueue.PostMessage("Lighting profile index is negative", MessageType.Warning);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Follows the same pattern as the tab and colour handlers. The control's double value is
        /// truncated to a byte speed. When the profile limit is reached, the control is reset to
        /// the stored speed with its guard off.
        /// </summary>
        private void SpeedComboBox_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (CanChangeSpeedComboBox)
                {
                    CheckIsDefaultProfileEditor();
                    if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                    {
                        CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].Speed = (byte)SpeedComboBox.Value;
                        ChcekIsUiChanged();
                    }
                    else
                    {
                        CanChangeSpeedComboBox = false;
                        InitialSpeedUi(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].Speed);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Relabels the static texts. The first and last combo items are relabelled only when the
        /// combo holds 1 to 5 items, for example 4 profiles plus the trailing "new..." item. With 5
        /// or more profiles, the combo holds 6 or more items and both keep their old text.
        /// </summary>
        public void ChangeLanguage()
        {
            HuePlusCustomMode.ChangeCustomLanguage();
            NameProfileLabel.Content = MainWindow.MyresourceManager.GetString("NameProfile", MainWindow.MycultureInfo);
            SelectProfileText.Content = MainWindow.MyresourceManager.GetString("SelectProfile", MainWindow.MycultureInfo) + ":";
            SpeedLabel.Content = MainWindow.MyresourceManager.GetString("Speed", MainWindow.MycultureInfo) + ":";
            FastestLabel.Content = MainWindow.MyresourceManager.GetString("Fastest", MainWindow.MycultureInfo);
            SlowestLabel.Content = MainWindow.MyresourceManager.GetString("Slowest", MainWindow.MycultureInfo);
            ProfileCountFullLabel1.Content = MainWindow.MyresourceManager.GetString("YouHave_Profiles", MainWindow.MycultureInfo);
            ProfileCountFullLabel2.Content = MainWindow.MyresourceManager.GetString("PleaseRemove_Profiles", MainWindow.MycultureInfo);
            if (ProfileComboBox.Items.Count > 0 && ProfileComboBox.Items.Count <= 5)
            {
                int lastIndex = ProfileComboBox.Items.Count - 1;
                ((ComboBoxItem)ProfileComboBox.Items[0]).Content = MainWindow.MyresourceManager.GetString("Default", MainWindow.MycultureInfo);
                ((ComboBoxItem)ProfileComboBox.Items[lastIndex]).Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";
            }
        }
    }
}
#pragma warning restore 4014
