/*
 * Drives a lighting settings screen built from a tab control with preset, smart, custom, audio and
 * game pages, logo and ring LED checkboxes, save and cancel borders, and mode and profile labels,
 * all assigned to public fields by the owner. The device-specific Initial...TabControlUi methods
 * first hide tabs and modes. InitialSettingChangedEvent then wires page events, and
 * SetSettingToAllUi loads a snapshot into _setting, keeps a second clone as the _preSetting
 * baseline, and pushes the snapshot to every page. Afterwards, page edits, tab switches and
 * channel changes compare _setting against _preSetting to decide whether the save button is lit
 * and to refresh the labels. GetUiToSettings writes the pages back into _setting, and most methods
 * catch exceptions and post the stack trace to GlobalMessageQueue instead of throwing.
 */
using CAMV2.Hardware.Detect;
using CAMV2.V2_UserControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DeepCloneHelper = CAMV2.Core.XMLRecord.DeepCloneHelper;

namespace CAMV2.V2_Class
{
    /// <summary>
    /// Owns no controls of its own: every control field must be assigned before any method runs.
    /// Otherwise null dereferences land in the catch blocks, or reach the caller in the methods
    /// that have none.
    /// </summary>
    public class LightingPageHelper
    {
        /// <summary>
        /// The Visibility of this border doubles as the save button's state: Visible means open and
        /// Hidden means closed. OpenSaveBtn and CloseSaveBtn only act when it is in the opposite
        /// state.
        /// </summary>
        public Border _cancelBorder;
        public Border _saveChangeBorder;
        public Label _saveChangeLabel;
        public Label _logoModeLabel;
        public Label _logoProfileLabel;
        public Label _ringModeLabel;
        public Label _ringProfileLabel;
        public LightingTabControl _lightingTabControlPanel;
        /// <summary>
        /// Compared against fixed literals to choose type-specific behavior: custom tab handling, a
        /// label rename and per-channel preset filtering. It stays empty until the owner sets it,
        /// and empty matches none of those literals.
        /// </summary>
        public string _lightingPageType = "";
        public CheckBox _logoLedCheckbox;
        public CheckBox _ringLedCheckbox;
        /// <summary>
        /// Set by CheckChannelNameChanged when the selected channel differs from the baseline.
        /// While it is true, CheckSaveBtnOpen keeps the save button open whatever the pages report.
        /// </summary>
        public bool _isChannelChanged = false;
        /// <summary>
        /// One strip per channel, assigned by the owner; each strip's ChannelCheckBox decides
        /// whether it receives custom-tab colors or the shared default colors.
        /// </summary>
        public List<LightingStrip> _huePlusChannelComponent;

        /// <summary>
        /// Filled lazily with 40 identical colors by InitailDefaultChannelsLedColor and handed to
        /// every strip that is not being edited.
        /// </summary>
        private List<GarvanorComponentSetting.ColorRGB> _huePlusDefaultChannelColor = new List<GarvanorComponentSetting.ColorRGB>();
        /// <summary>
        /// Working copy that tab and channel checks read and that GetUiToSettings writes the page
        /// state back into.
        /// </summary>
        public LightingPageUiInfo _setting = new LightingPageUiInfo();
        /// <summary>
        /// Baseline set in SetSettingToAllUi; every change check compares _setting against it to
        /// decide whether saving is offered.
        /// </summary>
        public LightingPageUiInfo _preSetting = new LightingPageUiInfo();
        /// <summary>
        /// Mode names allowed on channel 1; any other current mode makes InitialKraknXPrestModeUi
        /// fall back to the fixed tab.
        /// </summary>
        string[] krakenxChannel1Mode = new string[] { "FIXED", "BREATHING", "FADING", "PULSE", "SPECTRUM WAVE" };
        LightingCommon _lightingCommon = new LightingCommon();

        /// <summary>
        /// Shared height settings applied by two of the init methods after they finish their
        /// visibility changes; the mode detail panel and divider get the same height as
        /// AllModePanel.
        /// </summary>
        private void InitalPrestMemuSize()
        {
            _lightingTabControlPanel.FullTabControl.Height = 471;
            _lightingTabControlPanel.PresetPage.Height = 425;
            _lightingTabControlPanel.PresetPage.AllModePanel.Height = 411;
            _lightingTabControlPanel.PresetPage.ModeDetailPanel.Height = 411;
            _lightingTabControlPanel.PresetPage.ApartLine.Height = 411;
        }

        /// <summary>
        /// Collapses tab items 2 and 4 and several mode tabs, then sizes the preset mode panel to
        /// AllModePanel's height. It ends by letting the preset, smart and audio pages run their
        /// own sync-mode setup.
        /// </summary>
        public void InitialSyncModeTabControlUi()
        {
            ((TabItem)_lightingTabControlPanel.FullTabControl.Items[2]).Visibility = Visibility.Collapsed;
            ((TabItem)_lightingTabControlPanel.FullTabControl.Items[4]).Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.Visibility = Visibility.Visible;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.SmartPage.SmartModeMenu.Tab4ST.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.AudioPage.AudioModeMenu.Tab2ST.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.AudioPage.AudioModeMenu.Tab3ST.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.MarqueeTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.AlternatingTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.WingsTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.CandleTab.Visibility = Visibility.Collapsed;

            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.Height = _lightingTabControlPanel.PresetPage.AllModePanel.Height;

            _lightingTabControlPanel.PresetPage.InititalSyncMode();
            _lightingTabControlPanel.SmartPage.InititalSyncMode();
            _lightingTabControlPanel.AudioPage.InititalSyncMode();
        }

        /// <summary>
        /// Shows the first preset mode set without wings and hides the other set. The firmware
        /// check runs last so it can hide further tabs on top of these.
        /// </summary>
        public void InitialHuPlusTabControlUi(string deviceFwNumber)
        {
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.Visibility = Visibility.Visible;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.WingsTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.SmartPage.SmartModeMenu.Tab4ST.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.Visibility = Visibility.Collapsed;
            CheckIsHuePlusFwLatest(deviceFwNumber);
        }

        private void CheckIsHuePlusFwLatest(string deviceFwNumber)
        {
            // Removes every V and dot and parses what is left as one number, so V4.2.5 becomes 425
            // and V3.0.2 becomes 302. Any other character left in the string makes Parse throw.
            UInt64 deviceFwValue = UInt64.Parse(deviceFwNumber.Replace("V", "").Replace(".", ""));
            try
            {
                // Below 425, wings and the custom spectrum-wave tab are hidden; at 302 or below,
                // candle is hidden too. So 350 keeps candle, 302 loses it, and 425 or higher
                // changes nothing.
                if (deviceFwValue < 425)
                {
                    _lightingTabControlPanel.PresetPage.HuePlusPresetMode.WingsTab.Visibility = Visibility.Collapsed;
                    _lightingTabControlPanel.CustomPage.HuePlusCustomMode.SpectrumWaveTab.Visibility = Visibility.Collapsed;
                    if (deviceFwValue <= 302) _lightingTabControlPanel.PresetPage.HuePlusPresetMode.CandleTab.Visibility = Visibility.Collapsed;
                    // The panel height is resynced only in this branch, where something was
                    // hidden.
                    _lightingTabControlPanel.PresetPage.HuePlusPresetMode.Height = _lightingTabControlPanel.PresetPage.AllModePanel.Height;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Among tab items 0 to 4 only item 0 stays visible. The second preset mode set replaces
        /// the first, with every listed mode tab hidden, and a flag is then set on the preset page.
        /// </summary>
        public void InitialKrakenTabControlUi()
        {
            ((TabItem)_lightingTabControlPanel.FullTabControl.Items[1]).Visibility = Visibility.Collapsed;
            ((TabItem)_lightingTabControlPanel.FullTabControl.Items[2]).Visibility = Visibility.Collapsed;
            ((TabItem)_lightingTabControlPanel.FullTabControl.Items[3]).Visibility = Visibility.Collapsed;
            ((TabItem)_lightingTabControlPanel.FullTabControl.Items[4]).Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.Visibility = Visibility.Visible;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.FadingTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.MarqueeTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.CoveringMarqueeTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.PulseTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.SpectrumWaveTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.WaterCoolerTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.TaiChiTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.LoadingTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.WingsTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.IsOldKraken = true;
        }

        /// <summary>
        /// Hides tab items 2 and 4, shows the second preset mode set without wings, and trims the
        /// smart and audio menus. The per-channel filtering of these preset modes happens later, in
        /// InitialKraknXPrestModeUi.
        /// </summary>
        public void InitialKrakenXTabControlUi()
        {
            ((TabItem)_lightingTabControlPanel.FullTabControl.Items[2]).Visibility = Visibility.Collapsed;
            ((TabItem)_lightingTabControlPanel.FullTabControl.Items[4]).Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.Visibility = Visibility.Visible;
            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.WingsTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.SmartPage.SmartModeMenu.Tab4ST.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.AudioPage.AudioModeMenu.Tab3ST.Visibility = Visibility.Collapsed;
            InitalPrestMemuSize();

        }

        /// <summary>
        /// Same tab layout as the method above, but it keeps the first preset mode set, minus
        /// candle and wings.
        /// </summary>
        public void InitialLumiH7TabControlUi()
        {
            ((TabItem)_lightingTabControlPanel.FullTabControl.Items[2]).Visibility = Visibility.Collapsed;
            ((TabItem)_lightingTabControlPanel.FullTabControl.Items[4]).Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.Visibility = Visibility.Visible;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.CandleTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.PresetPage.HuePlusPresetMode.WingsTab.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.SmartPage.SmartModeMenu.Tab4ST.Visibility = Visibility.Collapsed;
            _lightingTabControlPanel.AudioPage.AudioModeMenu.Tab3ST.Visibility = Visibility.Collapsed;
            InitalPrestMemuSize();
        }

        /// <summary>
        /// Hides both LED checkboxes for audio or game panels and brings them back for the other
        /// panels.
        /// </summary>
        public void CheckIsAudioOrGameSelect(string selectTab)
        {
            try
            {
                // Substring match on the panel name that TabControlSelectPageChanged passes in, so
                // any name containing these words counts.
                if (selectTab.Contains("Audio") || selectTab.Contains("Game"))
                {
                    _ringLedCheckbox.Visibility = Visibility.Collapsed;
                    _logoLedCheckbox.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Restores only from Collapsed, so a checkbox set to Hidden somewhere else
                    // stays hidden.
                    if (_ringLedCheckbox.Visibility == Visibility.Collapsed) _ringLedCheckbox.Visibility = Visibility.Visible;
                    if (_logoLedCheckbox.Visibility == Visibility.Collapsed) _logoLedCheckbox.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Handlers are added with +=, so each further call adds another subscription and every
        /// handler then runs once per call.
        /// </summary>
        public void InitialSettingChangedEvent()
        {
            try
            {
                // Every page panel reports visibility changes to one shared handler, which filters
                // them down to the panel of the selected tab.
                _lightingTabControlPanel.PresetPanel.IsVisibleChanged += TabControlSelectPageChanged;
                _lightingTabControlPanel.PresetPage.IsUiChanged += () =>
                {
                    PresetChannelInfo presetChannel = _lightingTabControlPanel.PresetPage.CurrentUiSettings.CurrentSelectMode;
                    // Save stays open if the page reports edits, if the channel changed, or if the
                    // stored tab differs from the baseline.
                    CheckSaveBtnOpen(_lightingTabControlPanel.PresetPage.CurrentUiChanged, _setting.LightingPage.WhichTabSelect != _preSetting.LightingPage.WhichTabSelect);
                    // The labels follow the page's selected mode and the profile at its
                    // ProfileIndex, which must be a valid index into ProfileInfoList.
                    UpdateChannelModeName(presetChannel.Name, presetChannel.ProfileInfoList[presetChannel.ProfileIndex].ProfileName, _setting.LightingPage);
                };

                _lightingTabControlPanel.SmartPanel.IsVisibleChanged += TabControlSelectPageChanged;
                _lightingTabControlPanel.SmartPage.IsUiChanged += () =>
                {
                    PresetChannelInfo presetChannel = _lightingTabControlPanel.SmartPage.CurrentUiSettings.CurrentSelectMode;
                    CheckSaveBtnOpen(_lightingTabControlPanel.SmartPage.CurrentUiChanged, _setting.LightingPage.WhichTabSelect != _preSetting.LightingPage.WhichTabSelect);
                    UpdateChannelModeName(presetChannel.Name, presetChannel.ProfileInfoList[presetChannel.ProfileIndex].ProfileName, _setting.LightingPage);
                };

                _lightingTabControlPanel.AudioPanel.IsVisibleChanged += TabControlSelectPageChanged;
                _lightingTabControlPanel.AudioPage.IsUiChanged += () =>
                {
                    LightingPatternChannelInfo lightingPatternChannel = _lightingTabControlPanel.AudioPage.CurrentUiSettings.CurrentSelectMode;
                    CheckSaveBtnOpen(_lightingTabControlPanel.AudioPage.CurrentUiChanged, _setting.LightingPage.WhichTabSelect != _preSetting.LightingPage.WhichTabSelect);
                    UpdateChannelModeName(lightingPatternChannel.Name, lightingPatternChannel.ProfileInfoList[lightingPatternChannel.ProfileIndex].ProfileName, _setting.LightingPage);
                };

                _lightingTabControlPanel.GamePanel.IsVisibleChanged += TabControlSelectPageChanged;
                // The game page supplies no mode or profile name, so only the save state is
                // refreshed.
                _lightingTabControlPanel.GamePage.IsUiChanged += () => { CheckSaveBtnOpen(_lightingTabControlPanel.GamePage.CurrentUiChanged, _setting.LightingPage.WhichTabSelect != _preSetting.LightingPage.WhichTabSelect); };

                _lightingTabControlPanel.CustomPanel.IsVisibleChanged += TabControlSelectPageChanged;
                _lightingTabControlPanel.CustomPage.IsUiChanged += () =>
                {
                    // Custom page events are acted on only for one page type; for every other type
                    // they do nothing.
                    if ("HuePlus" == _lightingPageType)
                    {
                        LightingPatternChannelInfo customChannel = _lightingTabControlPanel.CustomPage.CurrentUiSettings.CurrentSelectMode;
                        CheckSaveBtnOpen(_lightingTabControlPanel.CustomPage.CurrentUiChanged, _setting.LightingPage.WhichTabSelect != _preSetting.LightingPage.WhichTabSelect);
                        UpdateChannelModeName(customChannel.Name, customChannel.ProfileInfoList[customChannel.ProfileIndex].ProfileName, _setting.LightingPage);

                        // A rebuild request from the custom page is cleared here, and then the
                        // strips are reloaded for the selected tab index.
                        if (_lightingTabControlPanel.CustomPage.IsNeedRebuildChannel)
                        {
                            _lightingTabControlPanel.CustomPage.IsNeedRebuildChannel = false;
                            AdjustChannelIfNeedEditor(_lightingTabControlPanel.FullTabControl.SelectedIndex);
                        }                      
                    }
                };

                // When the color editor changes, every checked strip takes the selected color;
                // this is skipped while a rebuild is still pending.
                _lightingTabControlPanel.CustomPage.IsColorChanged += () =>
                {
                    if ("HuePlus" == _lightingPageType)
                    {
                        if (!_lightingTabControlPanel.CustomPage.IsNeedRebuildChannel)
                        {
                            for (int x = 0; x < _huePlusChannelComponent.Count; x++)
                            {
                                if (_huePlusChannelComponent[x].ChannelCheckBox.IsChecked == true)
                                {
                                    _huePlusChannelComponent[x].SetSelectLedColor(_lightingTabControlPanel.CustomPage.ColorEditorComponent.ColorEditor.SelectedColor);
                                }
                            }
                            // Runs after the loop so the custom page's settings pick up every
                            // strip's new color at once.
                            _lightingTabControlPanel.CustomPage.UpdateSelectColorToSetting(_huePlusChannelComponent);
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
        /// Reloads every strip. With tab index 2 selected, checked strips take the current custom
        /// profile's ColorThList with true as the second argument. Unchecked strips, and all strips
        /// on other tabs, take the shared default list with false. CanChangeColorEditor ends true
        /// only if at least one checked strip was found with index 2 selected.
        /// </summary>
        public void AdjustChannelIfNeedEditor(int currentSelectTabIndex)
        {
            bool isLumiTab1 = false;
            try
            {
                for (int x = 0; x < _huePlusChannelComponent.Count; x++)
                {
                    if (_huePlusChannelComponent[x].ChannelCheckBox.IsChecked == true && currentSelectTabIndex == 2)
                    {
                        isLumiTab1 = true;
                        // Taken from the custom page's selected mode at its ProfileIndex, the same
                        // source the label refresh uses.
                        List<GarvanorComponentSetting.ColorRGB> colorTh = _lightingTabControlPanel.CustomPage.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[_lightingTabControlPanel.CustomPage.CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList;
                        _huePlusChannelComponent[x].InitialAllLedColor(colorTh, true);
                        _lightingTabControlPanel.CustomPage.IsNeedRebuildChannel = false;
                    }
                    else
                    {
                        // Called once per strip, but the list is filled only the first time; later
                        // calls see 40 entries and add nothing.
                        InitailDefaultChannelsLedColor();
                        _huePlusChannelComponent[x].InitialAllLedColor(_huePlusDefaultChannelColor, false);
                    }
                }
                _lightingTabControlPanel.CustomPage.CanChangeColorEditor = isLumiTab1;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Builds the default list once: 40 entries, each a separate ColorRGB with the same R, G
        /// and B. A list that is not empty is left alone, so it stays at 40 entries.
        /// </summary>
        private void InitailDefaultChannelsLedColor()
        {
            try
            {
                if (_huePlusDefaultChannelColor.Count == 0)
                {
                    for (int count = 0; count < 40; count++)
                    {
                        GarvanorComponentSetting.ColorRGB defaultColor = new GarvanorComponentSetting.ColorRGB();
                        defaultColor.R = 80;
                        defaultColor.G = 7;
                        defaultColor.B = 120;
                        _huePlusDefaultChannelColor.Add(defaultColor);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Any tab panel's visibility change arrives here. The work runs only when the sender is
        /// the StackPanel that is the content of the selected tab, so other panels' changes are
        /// ignored.
        /// </summary>
        private void TabControlSelectPageChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Stops when no settings are loaded yet: a null _setting, a channel of -1, or a
                // null LightingPage.
                if (_setting == null || _setting.WhichChannelSelect == -1 || _setting.LightingPage == null) return;
                // The casts assume the sender and each tab's Content are StackPanels; any other
                // type throws and is logged.
                StackPanel tabContainPanel = (StackPanel)sender;
                int selectIndex = _lightingTabControlPanel.FullTabControl.SelectedIndex;
                TabItem selectTab = (TabItem)_lightingTabControlPanel.FullTabControl.Items[selectIndex];
                StackPanel selecttabContainPanel = (StackPanel)selectTab.Content;
                if (selecttabContainPanel.Name == tabContainPanel.Name)
                {
                    if (_lightingPageType == "HuePlus") AdjustChannelIfNeedEditor(_lightingTabControlPanel.FullTabControl.SelectedIndex);
                    // The stored tab name is derived from the TabItem name, so PresetTab becomes
                    // PRESET, the form CheckTabChanged and OpenTabControlPage expect. Selecting
                    // the game tab never overwrites the stored name.
                    if (selectTab.Name != "GameTab") _setting.LightingPage.WhichTabSelect = selectTab.Name.ToString().Replace("Tab", "").ToUpper();
                    // Only indices 0 to 3 have a case in UpdateChannelNameFormSelectPage; higher
                    // indices would return two nulls, so the labels and the tab comparison are
                    // skipped for them.
                    if (_lightingTabControlPanel.FullTabControl.SelectedIndex < 4)
                    {
                        string[] currentChannelSetting = UpdateChannelNameFormSelectPage();
                        UpdateChannelModeName(currentChannelSetting[0], currentChannelSetting[1], _setting.LightingPage);
                        CheckTabChanged(_setting.LightingPage, _preSetting.LightingPage);
                    }
                    // The panel name, not the tab name, decides whether the LED checkboxes are
                    // shown.
                    CheckIsAudioOrGameSelect(selecttabContainPanel.Name);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Any one of three reasons keeps save open: page edits, a channel change or a tab change.
        /// It closes only when all three are false.
        /// </summary>
        public void CheckSaveBtnOpen(bool isChanged, bool isTabSelectChanged)
        {
            try
            {
                if (isChanged || _isChannelChanged || isTabSelectChanged) OpenSaveBtn();
                else CloseSaveBtn();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Opens only from Hidden; if the cancel border is Collapsed, the button is left as it is.
        /// </summary>
        public void OpenSaveBtn()
        {
            try
            {
                if (_cancelBorder.Visibility == Visibility.Hidden)
                {
                    _cancelBorder.Visibility = Visibility.Visible;
                    _saveChangeLabel.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                    // Hands AccentColorActionBucket a callback for this label that reapplies the
                    // current accent brush. The callback does so only while the cancel border is
                    // still visible, so a closed button keeps its fixed color.
                    AccentColorActionBucket.PushAction(_saveChangeLabel, () => { if (_cancelBorder.Visibility == Visibility.Visible) _saveChangeLabel.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"]; });
                    _saveChangeBorder.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                    AccentColorActionBucket.PushAction(_saveChangeBorder, () => { if (_cancelBorder.Visibility == Visibility.Visible) _saveChangeBorder.BorderBrush = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"]; });
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Closes only from Visible, replacing the accent brushes with a fixed color whose three
        /// channels are all 0x99.
        /// </summary>
        public void CloseSaveBtn()
        {
            try
            {
                if (_cancelBorder.Visibility == Visibility.Visible)
                {
                    _cancelBorder.Visibility = Visibility.Hidden;
                    _saveChangeLabel.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99));
                    _saveChangeBorder.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x99, 0x99, 0x99));
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Sets the logo and ring mode and profile labels from the stored channel in _setting.
        /// Channel 0, or an AUDIO mode on any channel, shows the given names on both pairs. Channel
        /// 1 shows them on the logo labels and the ring's stored settings on the ring labels;
        /// channel 2 is the mirror image. Any other channel value leaves the labels unchanged.
        /// </summary>
        public void UpdateChannelModeName(string modeName, string profileName, LightingStucture settings)
        {
            try
            {
                if (_setting.WhichChannelSelect == 0 || modeName == "AUDIO")
                {
                    // For one page type, BREATHING is shown as BLINKING; only the label text
                    // changes, not the setting.
                    if (_lightingPageType == "Kraken" && modeName == "BREATHING") modeName = "BLINKING";
                    _logoModeLabel.Content = _lightingCommon.TranslateModeLanguage(modeName);
                    _logoProfileLabel.Content = _lightingCommon.TranslateDefaultProfileLanguage(profileName);
                    _ringModeLabel.Content = _lightingCommon.TranslateModeLanguage(modeName);
                    _ringProfileLabel.Content = _lightingCommon.TranslateDefaultProfileLanguage(profileName);
                }
                else if (_setting.WhichChannelSelect == 1)
                {
                    // A channel whose stored tab is CUSTOM is labelled CUSTOM instead of with its
                    // mode name.
                    string ringMode = settings.Channels.RingLed.SelectTab == "CUSTOM" ? "CUSTOM" : settings.Channels.RingLed.Name;
                    _logoModeLabel.Content = _lightingCommon.TranslateModeLanguage(modeName);
                    _logoProfileLabel.Content = _lightingCommon.TranslateDefaultProfileLanguage(profileName);
                    _ringModeLabel.Content = _lightingCommon.TranslateModeLanguage(ringMode);
                    // The profile comes from the stored ProfileIndex, which must lie within
                    // ProfileInfoList.
                    _ringProfileLabel.Content = _lightingCommon.TranslateDefaultProfileLanguage(settings.Channels.RingLed.ProfileInfoList[settings.Channels.RingLed.ProfileIndex].ProfileName);
                }
                else if (_setting.WhichChannelSelect == 2)
                {
                    string logoMode = settings.Channels.LogoLed.SelectTab == "CUSTOM" ? "CUSTOM" : settings.Channels.LogoLed.Name;
                    _logoModeLabel.Content = _lightingCommon.TranslateModeLanguage(logoMode);
                    _logoProfileLabel.Content = _lightingCommon.TranslateDefaultProfileLanguage(settings.Channels.LogoLed.ProfileInfoList[settings.Channels.LogoLed.ProfileIndex].ProfileName);
                    _ringModeLabel.Content = _lightingCommon.TranslateModeLanguage(modeName);
                    _ringProfileLabel.Content = _lightingCommon.TranslateDefaultProfileLanguage(profileName);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// If the stored tab matches the baseline, the save state depends on whether that tab's
        /// page reports edits. A different tab opens save outright. A tab name outside the five
        /// cases changes nothing.
        /// </summary>
        public void CheckTabChanged(LightingStucture currentSettings, LightingStucture preSettings)
        {
            try
            {
                if (currentSettings.WhichTabSelect == preSettings.WhichTabSelect)
                {
                    switch (currentSettings.WhichTabSelect)
                    {
                        case "PRESET":
                            // The tabs are equal in this branch, so the second argument is false
                            // and only the page flag and _isChannelChanged decide.
                            CheckSaveBtnOpen(_lightingTabControlPanel.PresetPage.CurrentUiChanged, currentSettings.WhichTabSelect != preSettings.WhichTabSelect);
                            break;
                        case "SMART":
                            CheckSaveBtnOpen(_lightingTabControlPanel.SmartPage.CurrentUiChanged, currentSettings.WhichTabSelect != preSettings.WhichTabSelect);
                            break;
                        case "AUDIO":
                            CheckSaveBtnOpen(_lightingTabControlPanel.AudioPage.CurrentUiChanged, currentSettings.WhichTabSelect != preSettings.WhichTabSelect);
                            break;
                        case "GAME":
                            CheckSaveBtnOpen(_lightingTabControlPanel.GamePage.CurrentUiChanged, currentSettings.WhichTabSelect != preSettings.WhichTabSelect);
                            break;
                        case "CUSTOM":
                            CheckSaveBtnOpen(_lightingTabControlPanel.CustomPage.CurrentUiChanged, currentSettings.WhichTabSelect != preSettings.WhichTabSelect);
                            break;
                    }
                }
                else
                {
                    CheckSaveBtnOpen(true, currentSettings.WhichTabSelect != preSettings.WhichTabSelect);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Stores a DeepClone of the snapshot in _setting together with the channel and time. The
        /// baseline is cloned only after that, so it includes the channel and time too. The pages
        /// then receive the caller's snapshot.
        /// </summary>
        public void SetSettingToAllUi(LightingStucture lightingPage, int selectChannel, DateTime updateTime)
        {
            try
            {
                _setting.LightingPage = DeepCloneHelper.DeepClone(lightingPage);
                _setting.WhichChannelSelect = selectChannel;
                _setting.UpdateDate = updateTime;

                _preSetting = DeepCloneHelper.DeepClone(_setting);

                _lightingTabControlPanel.GamePage.SetSettingToUi(lightingPage.GameTab);
                _lightingTabControlPanel.PresetPage.SetSettingToUi(lightingPage.PresetTab);
                _lightingTabControlPanel.SmartPage.SetSettingToUi(lightingPage.SmartTab);
                _lightingTabControlPanel.AudioPage.SetSettingToUi(lightingPage.AudioTab);
                // Only one page type has a custom tab to load.
                if (_lightingPageType == "HuePlus") _lightingTabControlPanel.CustomPage.SetSettingToUi(lightingPage.CustomTab);

                // Runs last so the labels read the pages after they have received their settings.
                SetSettingToUi(selectChannel, lightingPage);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Refreshes the labels, sets the checkboxes and selects the stored tab. For one page type,
        /// it then filters the preset modes by channel.
        /// </summary>
        public void SetSettingToUi(int whichChannelSelect, LightingStucture settings)
        {
            try
            {
                // Read from the tab selected before OpenCurrentChannelPage switches tabs, so both
                // the labels and the preset filter use the mode of the previously selected page.
                string[] currentChannelSetting = UpdateChannelNameFormSelectPage();
                UpdateChannelModeName(currentChannelSetting[0], currentChannelSetting[1], settings);
                OpenCurrentChannelPage(settings);
                if (_lightingPageType == "KrakenX") InitialKraknXPrestModeUi(whichChannelSelect, currentChannelSetting[0], settings);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Acts only when the stored tab is PRESET. Each channel value shows its own subset of
        /// preset mode tabs: channel 2 shows the most, and wings stays hidden on every channel.
        /// </summary>
        public void InitialKraknXPrestModeUi(int whichChannelSelect, string currentUiName, LightingStucture settings)
        {
            try
            {
                if (settings.WhichTabSelect == "PRESET")
                {
                    switch (whichChannelSelect)
                    {
                        case 0:
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.MarqueeTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.CoveringMarqueeTab.Visibility = Visibility.Visible;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.AlternatingTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.LoadingTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.WaterCoolerTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.TaiChiTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.WingsTab.Visibility = Visibility.Collapsed;
                            break;
                        case 1:
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.MarqueeTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.CoveringMarqueeTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.AlternatingTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.LoadingTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.WaterCoolerTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.TaiChiTab.Visibility = Visibility.Collapsed;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.WingsTab.Visibility = Visibility.Collapsed;
                            break;
                        case 2:
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.MarqueeTab.Visibility = Visibility.Visible;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.CoveringMarqueeTab.Visibility = Visibility.Visible;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.AlternatingTab.Visibility = Visibility.Visible;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.LoadingTab.Visibility = Visibility.Visible;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.WaterCoolerTab.Visibility = Visibility.Visible;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.TaiChiTab.Visibility = Visibility.Visible;
                            _lightingTabControlPanel.PresetPage.KrakenXPresetMode.WingsTab.Visibility = Visibility.Collapsed;
                            break;
                    }
                    // If the current mode is hidden on channel 0, the fixed tab is selected
                    // instead; for example, TAI CHI is hidden there, so selection falls back to
                    // fixed.
                    if (whichChannelSelect == 0 && (currentUiName == "MARQUEE" || currentUiName == "ALTERNATING" || currentUiName == "LOADING" || currentUiName == "WATER COOLER" || currentUiName == "TAI CHI" || currentUiName == "WINGS"))
                    {
                        _lightingTabControlPanel.PresetPage.KrakenXPresetMode.TabModeSelection(_lightingTabControlPanel.PresetPage.KrakenXPresetMode.FixedTab, null);
                    }
                    else if (whichChannelSelect == 1 && !krakenxChannel1Mode.Contains(currentUiName))
                    {
                        // Channel 1 is checked against the allow list instead: MARQUEE is not in
                        // it and falls back to fixed, while BREATHING stays. Channel 2 never
                        // forces a fallback.
                        _lightingTabControlPanel.PresetPage.KrakenXPresetMode.TabModeSelection(_lightingTabControlPanel.PresetPage.KrakenXPresetMode.FixedTab, null);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Called with a checkbox and the current mode name. If the channel equals the baseline,
        /// the channel flag is cleared and save follows whether the name differs from the stored
        /// one. An unchanged name also resets that checkbox's label pair to the stored mode and
        /// profile. A different channel sets the flag and opens save.
        /// </summary>
        public void CheckChannelNameChanged(string currentUiName, CheckBox selectCheckBox)
        {
            try
            {
                if (_setting.WhichChannelSelect == _preSetting.WhichChannelSelect)
                {
                    _isChannelChanged = false;
                    bool isNameChanged = CheckIsChannelNameChanged(_setting.LightingPage, currentUiName, _setting.WhichChannelSelect);
                    if (isNameChanged)
                    {
                        CheckSaveBtnOpen(true, _setting.LightingPage.WhichTabSelect != _preSetting.LightingPage.WhichTabSelect);
                    }
                    else
                    {
                        CheckSaveBtnOpen(false, _setting.LightingPage.WhichTabSelect != _preSetting.LightingPage.WhichTabSelect);

                        // The checkbox name picks which labels to reset; any name other than
                        // LogoLedCheckbox resets the ring labels.
                        if (selectCheckBox.Name == "LogoLedCheckbox")
                        {
                            _logoModeLabel.Content = _lightingCommon.TranslateModeLanguage(_setting.LightingPage.Channels.LogoLed.Name);
                            _logoProfileLabel.Content = _lightingCommon.TranslateDefaultProfileLanguage(_setting.LightingPage.Channels.LogoLed.ProfileInfoList[_setting.LightingPage.Channels.LogoLed.ProfileIndex].ProfileName);
                        }
                        else
                        {
                            _ringModeLabel.Content = _lightingCommon.TranslateModeLanguage(_setting.LightingPage.Channels.RingLed.Name);
                            _ringProfileLabel.Content = _lightingCommon.TranslateDefaultProfileLanguage(_setting.LightingPage.Channels.RingLed.ProfileInfoList[_setting.LightingPage.Channels.RingLed.ProfileIndex].ProfileName);
                        }
                    }
                }
                else
                {
                    _isChannelChanged = true;
                    CheckSaveBtnOpen(true, _setting.LightingPage.WhichTabSelect != _preSetting.LightingPage.WhichTabSelect);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// On channel 0, a name counts as changed only if it differs from both stored names: with
        /// logo FIXED and ring PULSE, PULSE is unchanged and SPECTRUM WAVE is changed. Channels 1
        /// and 2 compare against one stored name, and any other value returns false.
        /// </summary>
        private bool CheckIsChannelNameChanged(LightingStucture settings, string currentUiName, int whichChannel)
        {
            bool isNameChanged = false;
            try
            {
                switch (whichChannel)
                {
                    case 0:
                        if (currentUiName != settings.Channels.LogoLed.Name && settings.Channels.RingLed.Name != currentUiName) isNameChanged = true;
                        break;
                    case 1:
                        if (currentUiName != settings.Channels.LogoLed.Name) isNameChanged = true;
                        break;
                    case 2:
                        if (currentUiName != settings.Channels.RingLed.Name) isNameChanged = true;
                        break;
                }
                return isNameChanged;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return isNameChanged;
        }

        /// <summary>
        /// Maps the stored channel to checkbox states (0 checks both, 1 checks logo only, 2 checks
        /// ring only) and then selects the stored tab. Any other value changes nothing.
        /// </summary>
        private void OpenCurrentChannelPage(LightingStucture settings)
        {
            try
            {
                switch (_setting.WhichChannelSelect)
                {
                    case 0:
                        _logoLedCheckbox.IsChecked = true;
                        _ringLedCheckbox.IsChecked = true;
                        OpenTabControlPage(settings.WhichTabSelect);
                        break;
                    case 1:
                        _logoLedCheckbox.IsChecked = true;
                        _ringLedCheckbox.IsChecked = false;
                        OpenTabControlPage(settings.WhichTabSelect);
                        break;
                    case 2:
                        _logoLedCheckbox.IsChecked = false;
                        _ringLedCheckbox.IsChecked = true;
                        OpenTabControlPage(settings.WhichTabSelect);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Maps stored tab names to tab indices 0 to 3; GAME or any unknown name leaves the current
        /// selection unchanged.
        /// </summary>
        private void OpenTabControlPage(string currentMode)
        {
            try
            {
                switch (currentMode)
                {
                    case "PRESET":
                        _lightingTabControlPanel.FullTabControl.SelectedIndex = 0;
                        break;
                    case "SMART":
                        _lightingTabControlPanel.FullTabControl.SelectedIndex = 1;
                        break;
                    case "CUSTOM":
                        _lightingTabControlPanel.FullTabControl.SelectedIndex = 2;
                        break;
                    case "AUDIO":
                        _lightingTabControlPanel.FullTabControl.SelectedIndex = 3;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Returns the selected page's current mode name and profile name. An index outside 0 to 3,
        /// or a caught failure, leaves the unset entries null.
        /// </summary>
        public string[] UpdateChannelNameFormSelectPage()
        {

            string[] currentChannelSetting = new string[2];
            try
            {
                switch (_lightingTabControlPanel.FullTabControl.SelectedIndex)
                {
                    case 0: //Preset
                        currentChannelSetting[0] = _lightingTabControlPanel.PresetPage.CurrentUiSettings.CurrentSelectMode.Name;
                        currentChannelSetting[1] = _lightingTabControlPanel.PresetPage.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[_lightingTabControlPanel.PresetPage.CurrentUiSettings.CurrentSelectMode.ProfileIndex].ProfileName;
                        break;
                    case 1: //Smart
                        currentChannelSetting[0] = _lightingTabControlPanel.SmartPage.CurrentUiSettings.CurrentSelectMode.Name;
                        currentChannelSetting[1] = _lightingTabControlPanel.SmartPage.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[_lightingTabControlPanel.SmartPage.CurrentUiSettings.CurrentSelectMode.ProfileIndex].ProfileName;
                        break;
                    case 2: //Custom
                        currentChannelSetting[0] = _lightingTabControlPanel.CustomPage.CurrentUiSettings.CurrentSelectMode.Name;
                        currentChannelSetting[1] = _lightingTabControlPanel.CustomPage.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[_lightingTabControlPanel.CustomPage.CurrentUiSettings.CurrentSelectMode.ProfileIndex].ProfileName;
                        break;
                    case 3: //Audio
                        currentChannelSetting[0] = _lightingTabControlPanel.AudioPage.CurrentUiSettings.CurrentSelectMode.Name;
                        currentChannelSetting[1] = _lightingTabControlPanel.AudioPage.CurrentUiSettings.CurrentSelectMode.ProfileInfoList[_lightingTabControlPanel.AudioPage.CurrentUiSettings.CurrentSelectMode.ProfileIndex].ProfileName;
                        break;
                }
                return currentChannelSetting;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return currentChannelSetting;
        }

        /// <summary>
        /// Writes each page's state into _setting.LightingPage using the current channel and tab.
        /// The custom page is written only for one page type and only when CustomTab exists. There
        /// is no try block here, so a page exception reaches the caller.
        /// </summary>
        public void GetUiToSettings()
        {
            _lightingTabControlPanel.PresetPage.GetUiToSettings(_setting.LightingPage, _setting.LightingPage.Channels, _setting.WhichChannelSelect, _setting.LightingPage.WhichTabSelect);
            _lightingTabControlPanel.SmartPage.GetUiToSettings(_setting.LightingPage, _setting.LightingPage.Channels, _setting.WhichChannelSelect, _setting.LightingPage.WhichTabSelect);
            _lightingTabControlPanel.AudioPage.GetUiToSettings(_setting.LightingPage, _setting.LightingPage.WhichTabSelect);
            _lightingTabControlPanel.GamePage.GetUiToSettings(_setting.LightingPage);
            if (_lightingPageType == "HuePlus" && _setting.LightingPage.CustomTab != null) _lightingTabControlPanel.CustomPage.GetUiToSettings(_setting.LightingPage, _setting.LightingPage.Channels, _setting.WhichChannelSelect, _setting.LightingPage.WhichTabSelect);
        }
    }
}
