/*
 * Shows the two lighting channels of one selected Hue Plus device, keeps the settings list for all
 * devices, and writes edits back to it. InitialzeUI stores the device data, the device index and
 * the connection, builds two LightingStrip controls and hands their labels and checkboxes to a
 * LightingPageHelper, which holds the editing state in _setting and _preSetting. RefreshUiSetting
 * redraws only when polled settings are newer than _preSetting. Save copies the helper's setting
 * into _allSettings, stamps every device with one UTC time, and sends the whole list when a
 * realtime server is connected. Cancel redraws from _allSettings. InitialzeUI must run first,
 * because the other handlers index _allSettings, _channelComponent and _predata with
 * _preSelectDevice.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CAMV2.V2_UserControl
{
    public partial class LightingHuePlusPage : UserControl
    {
        #region Private Members
        /// <summary>
        /// Index into both HuePlusLed and the settings list. It stays -1 until InitialzeUI runs, so
        /// any indexing done before then throws into the handlers' catch blocks.
        /// </summary>
        int _preSelectDevice = -1;
        /// <summary>
        /// Hardware snapshot from the last InitialzeUI call. InitialChannelComponent reads the LED
        /// type and count of each channel from it.
        /// </summary>
        private MyComputer _predata = null;
        /// <summary>
        /// Only the first non-null connection passed to InitialzeUI is kept; later calls do not
        /// replace it.
        /// </summary>
        private ServerConnection _connection = null;
        /// <summary>
        /// Settings for every device. Save overwrites the entry at _preSelectDevice and sends the
        /// whole list. It is assigned only when InitialzeUI receives a non-empty list.
        /// </summary>
        List<HuePlusSettingStructure> _allSettings = null;
        #endregion

        #region Public Members
        /// <summary>
        /// Owns the editing state and the save/cancel button logic that this page calls into.
        /// </summary>
        public LightingPageHelper _lightingPageHelper = null;
        /// <summary>
        /// Index 0 is Channel 1, handed to the helper as the logo strip. Index 1 is Channel 2,
        /// handed over as the ring strip.
        /// </summary>
        public List<LightingStrip> _channelComponent = new List<LightingStrip>();
        #endregion

        /// <summary>
        /// lighting Hue Plus Page Initial
        /// </summary>
        public LightingHuePlusPage()
        {
            InitializeComponent();

            // The helper gets this page's cancel, save and tab controls so it can enable or hide
            // them itself.
            _lightingPageHelper = new LightingPageHelper()
            {
                _lightingPageType = "HuePlus",
                _cancelBorder = CancelBorder,
                _saveChangeBorder = SaveChangeBorder,
                _saveChangeLabel = SaveChangeLabel,
                _lightingTabControlPanel = LightingTabControlPanel,
                _isChannelChanged = false
            };

            _lightingPageHelper.InitialSettingChangedEvent();
            
            // The preset page receives empty mode objects so it has a structure to read before any
            // device settings are applied.
            _lightingPageHelper._lightingTabControlPanel.PresetPage.CurrentUiSettings = new LightingPresetStructure()
            {
                AllPrestMode = new LightingPresetAllMode(),
                CurrentSelectMode = new PresetChannelInfo()
            };
        }

        /// <summary>
        /// Initialze UI
        /// </summary>
        /// <param name="latestSettings"></param>
        /// <param name="latestData"></param>
        /// <param name="connection"></param>
        public void InitialzeUI(List<HuePlusSettingStructure> latestSettings, MyComputer latestData, int whichDevice, ServerConnection connection)
        {
            try
            {
                // When the data has no Hue Plus entry, nothing changes and the previous strips
                // stay on screen.
                if(latestData.HuePlusLed != null)
                {
                    // Clearing first stops repeated calls from stacking extra strips under the two
                    // that InitialChannelComponent adds.
                    ChannelView.Children.Clear();

                    _predata = latestData;
                    _preSelectDevice = whichDevice;
                    if (_connection == null)
                        _connection = connection;

                    InitialChannelComponent();

                    // With a null or empty settings list, the strips are rebuilt but not filled,
                    // and _allSettings keeps its earlier list.
                    if (latestSettings != null && latestSettings.Count > 0)
                    {
                        _allSettings = latestSettings;

                        // The tab control is configured from the selected device's firmware
                        // version before any settings are drawn into it.
                        _lightingPageHelper.InitialHuPlusTabControlUi(latestData.HuePlusLed[_preSelectDevice].FirmwareVersion);
                        // The same index picks the device in both lists, so the settings list must
                        // be ordered like HuePlusLed.
                        SetSettingToAllUi(latestSettings[_preSelectDevice]);
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted; the exception message is not.
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// ChannelCheckBox Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ChannelCheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Element [0] is the channel name and element [1] is the mode name; both are
                // passed to the helper below.
                string[] _channelNameAndMode = _lightingPageHelper.UpdateChannelNameFormSelectPage();

                // Both overlays are hidden first, so they end up visible only when no channel is
                // checked.
                LightingTabControlPanel.CloseEditorPanel.Visibility = Visibility.Hidden;
                CloseEditorPanel.Visibility = Visibility.Hidden;

                // Both boxes checked gives 0, only Channel 1 gives 1, and only Channel 2 gives 2.
                // With neither checked, WhichChannelSelect keeps its old value and the overlays
                // are shown. ChangeCustomSelectLedColor switches on this value.
                if (_channelComponent[0].ChannelCheckBox.IsChecked == true && _channelComponent[1].ChannelCheckBox.IsChecked == true)
                {
                    _lightingPageHelper._setting.WhichChannelSelect = 0;
                }
                else if (_channelComponent[0].ChannelCheckBox.IsChecked == true && _channelComponent[1].ChannelCheckBox.IsChecked == false)
                {
                    _lightingPageHelper._setting.WhichChannelSelect = 1;
                }
                else if (_channelComponent[0].ChannelCheckBox.IsChecked == false && _channelComponent[1].ChannelCheckBox.IsChecked == true)
                {
                    _lightingPageHelper._setting.WhichChannelSelect = 2;
                }
                else
                {
                    LightingTabControlPanel.CloseEditorPanel.Visibility = Visibility.Visible;
                    CloseEditorPanel.Visibility = Visibility.Visible;
                }

                _lightingPageHelper.UpdateChannelModeName(_channelNameAndMode[0], _channelNameAndMode[1], _lightingPageHelper._setting.LightingPage);
                // If the sender is not a CheckBox, the cast throws into the catch block.
                _lightingPageHelper.CheckChannelNameChanged(_channelNameAndMode[0], (CheckBox)sender);
                // The editor is adjusted for whichever tab is currently selected.
                _lightingPageHelper.AdjustChannelIfNeedEditor(_lightingPageHelper._lightingTabControlPanel.FullTabControl.SelectedIndex);

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Refresh UI Setting (When polling data)
        /// </summary>
        /// <param name="latestSettings"></param>
        public void RefreshUiSetting(List<HuePlusSettingStructure> latestSettings)
        {
            try
            {
                // The UI is redrawn when nothing has been saved yet or the polled date is later
                // than the last saved date. A poll carrying exactly the saved date is ignored, so
                // the page does not redraw its own save. Convert.ToDateTime throws into the catch
                // block for a value it cannot parse.
                if (_lightingPageHelper._preSetting == null || Convert.ToDateTime(latestSettings[_preSelectDevice].UpdateDate) > _lightingPageHelper._preSetting.UpdateDate)
                {
                    SetSettingToAllUi(latestSettings[_preSelectDevice]);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Set Settings To All Ui
        /// </summary>
        /// <param name="settings"></param>
        private void SetSettingToAllUi(HuePlusSettingStructure settings)
        {
            // Only the lighting page, the channel selection and the date are passed to the helper.
            _lightingPageHelper.SetSettingToAllUi(settings.LightingPage, settings.WhichChannelSelect, settings.UpdateDate);
        }

        /// <summary>
        /// Save Button Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveChangeBorder_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Brush has no == overload, so this is a reference check against the shared
                // AccentColorBrush instance. Save acts only when the label is painted with that
                // exact object.
                if (SaveChangeLabel.Background == (SolidColorBrush)Application.Current.Resources["AccentColorBrush"])
                {
                    // The current UI state is read into _setting before UpdateLighitngPageSetting
                    // copies it.
                    _lightingPageHelper.GetUiToSettings();
                    UpdateLighitngPageSetting();

                    // The whole list is sent, not just the edited device. Without a realtime
                    // connection the change stays local.
                    if (MainWindow.IfConnectingToRealtimeServer)
                        _connection.Invoke("UpdateServerHuePlusLightingSetting", _allSettings);

                    _lightingPageHelper.CloseSaveBtn();
                    _lightingPageHelper._isChannelChanged = false;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Update Lighitng Page Setting
        /// </summary>
        private void UpdateLighitngPageSetting()
        {
            try
            {
                // Deep cloning stops further edits to _setting from changing the stored copy.
                _allSettings[_preSelectDevice].LightingPage = DeepCloneHelper.DeepClone(_lightingPageHelper._setting.LightingPage);
                _allSettings[_preSelectDevice].UpdateDate = _lightingPageHelper._setting.UpdateDate;
                _allSettings[_preSelectDevice].WhichChannelSelect = _lightingPageHelper._setting.WhichChannelSelect;

                // This overwrites the date copied on the line above with the current UTC time, the
                // same time for every device.
                RefreshUpdateTime(_allSettings);

                // The helper's date is aligned with the stored one. The _preSetting snapshot then
                // lets RefreshUiSetting skip polls that are not newer than this save.
                _lightingPageHelper._setting.UpdateDate = Convert.ToDateTime(_allSettings[_preSelectDevice].UpdateDate);
                _lightingPageHelper._preSetting = DeepCloneHelper.DeepClone(_lightingPageHelper._setting);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Refresh UpdateTime
        /// </summary>
        /// <param name="updateSetting"></param>
        public void RefreshUpdateTime(List<HuePlusSettingStructure> updateSetting)
        {
            try
            {
                // The time is read once, so every entry gets an identical value; an empty list
                // changes nothing.
                DateTime _updateTime = DateTime.UtcNow;
                for (int i = 0; i < updateSetting.Count; i++)
                    updateSetting[i].UpdateDate = _updateTime;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Cancel Button Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBorder_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Unsaved edits are dropped by redrawing from the last stored settings of this device.
            _lightingPageHelper._isChannelChanged = false;
            SetSettingToAllUi(_allSettings[_preSelectDevice]);
            // The second argument is true when the selected tab differs from the last saved one.
            _lightingPageHelper.CheckSaveBtnOpen(false, _lightingPageHelper._setting.LightingPage.WhichTabSelect != _lightingPageHelper._preSetting.LightingPage.WhichTabSelect);
        }

        /// <summary>
        /// Initial Channels Component
        /// </summary>
        private void InitialChannelComponent()
        {
            // The list is cleared in place. The helper holds the same list instance (see the end
            // of this method), so it sees the change too.
            _channelComponent.Clear();

            // The call order sets the positions: Channel1 becomes index 0 and Channel2 becomes
            // index 1, each with a 5-pixel bottom margin.
            InsertChannelComponent(_predata.HuePlusLed[_preSelectDevice].AllChannelStatus.Channel1, new Thickness(0, 0, 0, 5), "1");
            InsertChannelComponent(_predata.HuePlusLed[_preSelectDevice].AllChannelStatus.Channel2, new Thickness(0, 0, 0, 5), "2");

            // The helper's logo/ring naming maps to channel index 0 and 1 respectively.
            _lightingPageHelper._logoModeLabel = _channelComponent[0].ModeLabel;
            _lightingPageHelper._logoProfileLabel = _channelComponent[0].ProfileLabel;
            _lightingPageHelper._logoLedCheckbox = _channelComponent[0].ChannelCheckBox;

            _lightingPageHelper._ringModeLabel = _channelComponent[1].ModeLabel;
            _lightingPageHelper._ringProfileLabel = _channelComponent[1].ProfileLabel;
            _lightingPageHelper._ringLedCheckbox = _channelComponent[1].ChannelCheckBox;

            // The helper and this page share one list object, not a copy.
            _lightingPageHelper._huePlusChannelComponent = _channelComponent;
        }

        /// <summary>
        /// Builds one channel strip, wires its checkbox and LED-selection events, and adds it to
        /// both ChannelView and _channelComponent. On an exception the strip is not added.
        /// </summary>
        private void InsertChannelComponent(LedType ledType, Thickness margin, string index)
        {
            try
            {

                LightingStrip _channelComponent1 = new LightingStrip();

                // The type "Aer" gets the fan layout; any other type gets the strip layout. Counts
                // is passed to either one.
                if (ledType.Type == "Aer")
                {
                    _channelComponent1.InitializeAerUI(ledType.Counts);
                }
                else
                {
                    _channelComponent1.InitializeStripsUI(ledType.Counts);
                }

                // For example, the index "2" produces the localized CHANNEL text followed by " 2".
                _channelComponent1.ChannelNameLabel.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " " + index;
                _channelComponent1.ChannelCheckBox.Click += new RoutedEventHandler(ChannelCheckBox_Click);
                // Any LED selection change in any strip makes ChangeCustomSelectLedColor rescan
                // every strip.
                _channelComponent1.LedSelectChanged += delegate
                {
                    ChangeCustomSelectLedColor();
                };

                _channelComponent1.Margin = margin;
                this.ChannelView.Children.Add(_channelComponent1);
                _channelComponent.Add(_channelComponent1);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// For each strip flagged with a selection change, mirrors its selected LEDs onto the
        /// channels chosen by WhichChannelSelect. It then passes the list to the custom page and
        /// loads the last selected LED's color into the color editor.
        /// </summary>
        private void ChangeCustomSelectLedColor()
        {
            try
            {
                for (int i = 0; i < _channelComponent.Count; i++)
                {
                    if (_channelComponent[i].SelectLedChanged)
                    {
                        // CanChangeColorEditor stays false from here until
                        // SetCustomColorEditorColor sets it back to true.
                        LightingTabControlPanel.CustomPage.CanChangeColorEditor = false;

                        List<int> selectLedList = _channelComponent[i].SelectLedIndexList;
                        // The most recently selected LED is the last element of the list. Its
                        // index is split into a component index and an LED index within that
                        // component; an empty list throws into the catch block.
                        int[] componentLedIndex = _channelComponent[i].GetComponentLedIndex(selectLedList[selectLedList.Count - 1]);
                        SolidColorBrush lastSelectColor = GetLastSelectColor(_channelComponent[i], componentLedIndex[0], componentLedIndex[1]);

                        // With both channels chosen, the same index list is highlighted on both
                        // strips. Any value outside the three cases highlights nothing.
                        switch (_lightingPageHelper._setting.WhichChannelSelect)
                        {
                            case (int)LedDeviceWhichChannelDef.Both:
                                {
                                    _channelComponent[0].SetSelectLedBorder(selectLedList);
                                    _channelComponent[1].SetSelectLedBorder(selectLedList);
                                    break;
                                }
                            case (int)LedDeviceWhichChannelDef.Logo:
                                {
                                    _channelComponent[0].SetSelectLedBorder(selectLedList);
                                    break;
                                }
                            case (int)LedDeviceWhichChannelDef.Ring:
                                {
                                    _channelComponent[1].SetSelectLedBorder(selectLedList);
                                    break;
                                }
                        }

                        // The custom page receives the same list instance that the strip owns.
                        LightingTabControlPanel.CustomPage.SelectLedIndexList = selectLedList;
                        SetCustomColorEditorColor(lastSelectColor);
                    }

                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }

        }

        /// <summary>
        /// Returns the current brush of one LED. Strips of type "HuePlus" are read from their
        /// LedStripNull children; all others are read from their Aer icon paths. On a bad cast or
        /// index, it returns a new empty SolidColorBrush.
        /// </summary>
        private SolidColorBrush GetLastSelectColor(LightingStrip LightingStrip, int componentIndex, int ledIndex)
        {
            SolidColorBrush result = new SolidColorBrush();
            try
            {
                if (LightingStrip.LedType == "HuePlus")
                {
                    Border led = (Border)((LedStripNull)LightingStrip.StripPanel.Children[componentIndex]).LedNullStackPanel.Children[ledIndex];
                    Grid FullLed = (Grid)led.Child;
                    result = (SolidColorBrush)FullLed.Background;
                }
                else
                {
                    System.Windows.Shapes.Path ledPath = (System.Windows.Shapes.Path)((CAMV2.IconByCode.Icon_Aer)LightingStrip.AerPanel.Children[componentIndex]).FullAer.Children[ledIndex];
                    result = (SolidColorBrush)ledPath.Fill;
                }

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }


            return result;
        }

        private void SetCustomColorEditorColor(SolidColorBrush lastSelectColor)
        {
            // FromRgb drops the alpha channel, so the editor always receives an opaque color.
            LightingTabControlPanel.CustomPage.ColorEditorComponent.ColorEditor.SelectedColor = System.Windows.Media.Color.FromRgb(lastSelectColor.Color.R, lastSelectColor.Color.G, lastSelectColor.Color.B);
            LightingTabControlPanel.CustomPage.CanChangeColorEditor = true;
        }

        /// <summary>
        /// Records usage timing only when an account is logged in, the main window is visible, the
        /// edit page is open and the full-screen view is not shown.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {

                if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible)
                {
                    if (LightingPage.IsEditPageOpen)
                    {
                        if (SetGraph2.MainWindow.FullScreenWindowView.Visibility != Visibility.Visible)
                        {

                            // An open Lighting page timing is closed, and likewise an open
                            // Dashboard timing below.
                            if (SetGraph2.MainWindow._CamTracker.preActionIndex == (int)CameraRealtimeTrackActionDefine.LightingPage)
                            {
                                SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)CameraRealtimeTrackActionDefine.LightingPage, false);
                            }
                            if (SetGraph2.MainWindow._CamTracker.preActionIndex == (int)CameraRealtimeTrackActionDefine.Dashboard)
                            {
                                SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)CameraRealtimeTrackActionDefine.Dashboard, false);
                            }
                            // With no previous action (-1), a Hue Plus lighting timing is started;
                            // otherwise the previous action is recorded with false.
                            if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                            {
                                SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)CameraRealtimeTrackActionDefine.LightingPageHuePlus, true);
                            }
                            else
                            {
                                SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Relabels the buttons and channels in the current culture, and refreshes the mode names
        /// only while the page is visible.
        /// </summary>
        public void ChangeLanguage()
        {
            LightingTabControlPanel.ChangeLanguage(false);
            SaveChangeLabel.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);
            CancelLabel.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);

            for(int i=0; i<_channelComponent.Count; i++)
            {
                // Numbers come from list position (i + 1), which matches the "1" and "2" passed to
                // InsertChannelComponent.
                _channelComponent[i].ChannelNameLabel.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " " + (i + 1);
            }

            if (Visibility == Visibility.Visible)
            {
                string[] _channelNameAndMode = _lightingPageHelper.UpdateChannelNameFormSelectPage();
                _lightingPageHelper.UpdateChannelModeName(_channelNameAndMode[0], _channelNameAndMode[1], _lightingPageHelper._setting.LightingPage);
            }
        }
    }
}
