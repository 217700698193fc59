/*
 * A WPF user control that edits the logo and ring LED lighting of one selected cooler device,
 * handing most UI work to a LightingPageHelper built in the constructor. InitialzeUI stores the
 * computer data, device index, server connection and settings list, then loads that device's entry
 * into the UI. RefreshUiSetting re-applies incoming settings only when they are newer than the
 * last saved snapshot. Save copies the helper's working setting into the shared list, restamps
 * every entry with the current UTC time and sends the whole list to the server when connected,
 * while Cancel reloads the stored entry. InitialzeUI must run first, since the other handlers
 * index the settings with _preSelectDevice.
 */
using CAMV2;
using CAMV2.Hardware.Detect;
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.Core.XMLRecord;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LightingKraknX_Page.xaml 的互動邏輯
    /// </summary>

    public partial class LightingKraknX_Page : UserControl
    {
        #region Event Member
        /// <summary>
        /// Settings list indexed by device; assigned by InitialzeUI only when non-empty, and
        /// changed in place when saving.
        /// </summary>
        List<KrakenXSettingStructure> _allSettings;
        /// <summary>
        /// Index of the edited device into the settings lists; stays -1 until InitialzeUI sets it.
        /// </summary>
        int _preSelectDevice = -1;
        Data.HardwareStructure.MyComputer _predata = null;
        /// <summary>
        /// Only the first connection passed to InitialzeUI is kept; later calls do not replace it.
        /// </summary>
        ServerConnection _connection = null;
        LightingPageHelper _lightingPageHelper = null;
        #endregion

        #region Initialzation
        public LightingKraknX_Page()
        {
            InitializeComponent();
            // The helper gets the page's named controls so its methods can read and update them
            // directly.
            _lightingPageHelper = new LightingPageHelper
            {
                _lightingPageType = "KrakenX",
                _cancelBorder = CancelBorder,
                _saveChangeBorder = SaveChangeBorder,
                _saveChangeLabel = SaveChangeLabel,
                _logoModeLabel = LogoModeLabel,
                _logoProfileLabel = LogoProfileLabel,
                _ringModeLabel = RingModeLabel,
                _ringProfileLabel = RingProfileLabel,
                _lightingTabControlPanel = LightingTabControlPanel,
                _logoLedCheckbox = LogoLedCheckbox,
                _ringLedCheckbox = RingLedCheckbox,
                _isChannelChanged = false
            };
            _lightingPageHelper.InitialSettingChangedEvent();
            // Gives the preset page an empty KrakenX preset set and channel selection, so it has a
            // state object before any settings are loaded.
            _lightingPageHelper._lightingTabControlPanel.PresetPage.CurrentUiSettings = new Hardware.Detect.LightingPresetStructure
            {
                AllPrestMode = new Hardware.Detect.KrakenXPresetAllMode(),
                CurrentSelectMode = new Hardware.Detect.PresetChannelInfo()
            };
        }

        public void InitialzeUI(List<KrakenXSettingStructure> latestSettings, Data.HardwareStructure.MyComputer latestData, int whichDevice , ServerConnection connection)
        {
            try
            {
                // Nothing happens when the computer data has no KrakenX cooler; a null latestData
                // throws and its stack trace is posted.
                if (latestData.KrakenX_Cooler != null)
                {
                    _predata = latestData;
                    _preSelectDevice = whichDevice;
                    if (_connection == null) _connection = connection;
                    // With a null or empty list, the data, device index and connection are still
                    // stored but _allSettings and the UI stay unchanged.
                    if (latestSettings != null && latestSettings.Count > 0)
                    {
                        _allSettings = latestSettings;
                        _lightingPageHelper.InitialKrakenXTabControlUi();
                        // whichDevice must be a valid index, e.g. 1 with a one-entry list throws
                        // and is only logged.
                        SetSettingToAllUi(latestSettings[_preSelectDevice]);
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }
        }

        public void ChannelCheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Channel and mode names are read before the selection changes; element 0 is used
                // as the channel and element 1 as the mode below.
                var channelAndMode = _lightingPageHelper.UpdateChannelNameFormSelectPage();

                // Both close-editor overlays are hidden by default and shown again only when
                // neither checkbox is checked.
                LightingTabControlPanel.CloseEditorPanel.Visibility = Visibility.Hidden;
                CloseEditorPanel.Visibility = Visibility.Hidden;

                // Checkbox combination maps to WhichChannelSelect: both gives 0, logo only gives
                // 1, ring only gives 2; with neither, the previous value is kept.
                if (LogoLedCheckbox.IsChecked == true && RingLedCheckbox.IsChecked == true)
                {
                    _lightingPageHelper._setting.WhichChannelSelect = 0;
                }
                else if (LogoLedCheckbox.IsChecked == true && RingLedCheckbox.IsChecked == false)
                {
                    _lightingPageHelper._setting.WhichChannelSelect = 1;
                }
                else if (LogoLedCheckbox.IsChecked == false && RingLedCheckbox.IsChecked == true)
                {
                    _lightingPageHelper._setting.WhichChannelSelect = 2;
                }
                else
                {
                    LightingTabControlPanel.CloseEditorPanel.Visibility = Visibility.Visible;
                    CloseEditorPanel.Visibility = Visibility.Visible;
                }
                // These steps also run in the neither case, using whatever channel was selected
                // before.
                _lightingPageHelper.UpdateChannelModeName(channelAndMode[0], channelAndMode[1], _lightingPageHelper._setting.LightingPage);
                _lightingPageHelper.CheckChannelNameChanged(channelAndMode[0], (CheckBox)sender);
                _lightingPageHelper.InitialKraknXPrestModeUi(_lightingPageHelper._setting.WhichChannelSelect, channelAndMode[0], _lightingPageHelper._setting.LightingPage);
            }
            catch (Exception ex)
            {

                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        #endregion

        #region Refresh ui if idel save change
        public void RefreshUiSetting(List<KrakenXSettingStructure> latestSettings)
        {
            try
            {
                // Applies when no snapshot exists yet or the incoming UpdateDate is strictly
                // later, e.g. snapshot 10:00:00 and incoming 10:00:05 is applied, while an equal
                // 10:00:00 is skipped.
                if (_lightingPageHelper._preSetting == null || DateTime.Compare(latestSettings[_preSelectDevice].UpdateDate, _lightingPageHelper._preSetting.UpdateDate) > 0)
                {
                    SetSettingToAllUi(latestSettings[_preSelectDevice]);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }
        }

        void SetSettingToAllUi(KrakenXSettingStructure settings)
        {
            _lightingPageHelper.SetSettingToAllUi(settings.LightingPage, settings.WhichChannelSelect, settings.UpdateDate);
        }
        #endregion

        #region Save change and cancel button revlent

        private void SaveChangeBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The accent background marks the save button as active; == here compares brush
                // references, so it holds only when the label uses that same resource instance.
                if (SaveChangeLabel.Background == (SolidColorBrush)Application.Current.Resources["AccentColorBrush"])
                {
                    //所有设置数据
                    _lightingPageHelper.GetUiToSettings();
                    // Must follow GetUiToSettings so the values copied into the list are the ones
                    // just read from the UI.
                    UpdateLighitngPageSetting();
                    // The full list for all devices is sent; without a realtime server connection
                    // the change stays local.
                    if (MainWindow.IfConnectingToRealtimeServer) _connection.Invoke("UpdateServerKrakenXLightingSetting", _allSettings, false);
                    _lightingPageHelper.CloseSaveBtn();
                    _lightingPageHelper._isChannelChanged = false;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        void UpdateLighitngPageSetting()
        {
            // Deep clone keeps later edits in the helper from altering the stored entry.
            _allSettings[_preSelectDevice].LightingPage = DeepCloneHelper.DeepClone(_lightingPageHelper._setting.LightingPage);
            _allSettings[_preSelectDevice].UpdateDate = _lightingPageHelper._setting.UpdateDate;
            _allSettings[_preSelectDevice].WhichChannelSelect = _lightingPageHelper._setting.WhichChannelSelect;
            // Every entry in the list gets the new timestamp, not only this device's.
            RefreshUpdateTime(_allSettings);
            // Copies the new timestamp back so the working setting and the snapshot match the list
            // entry.
            _lightingPageHelper._setting.UpdateDate = _allSettings[_preSelectDevice].UpdateDate;
            // The snapshot is what RefreshUiSetting compares dates against and what Cancel
            // compares the selected tab against.
            _lightingPageHelper._preSetting = DeepCloneHelper.DeepClone(_lightingPageHelper._setting);
        }

        public void RefreshUpdateTime(List<KrakenXSettingStructure> updateSetting)
        {
            try
            {
                // An empty list does nothing; a null list throws and is logged.
                for (int i = 0; i < updateSetting.Count; i++)
                    updateSetting[i].UpdateDate = DateTime.UtcNow;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error, -1);
            }
        }

        private void CancelBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _lightingPageHelper._isChannelChanged = false;
            // Reloads the stored entry for the current device, discarding unsaved UI edits.
            SetSettingToAllUi(_allSettings[_preSelectDevice]);
            // The second argument is whether the working tab differs from the snapshot's tab.
            _lightingPageHelper.CheckSaveBtnOpen(false, _lightingPageHelper._setting.LightingPage.WhichTabSelect != _lightingPageHelper._preSetting.LightingPage.WhichTabSelect);
        }
        #endregion

        void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Tracking runs only when an account is logged in, the main window is visible, the
                // edit page is open and the full-screen view is not visible.
                if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == System.Windows.Visibility.Visible)
                {
                    if (LightingPage.IsEditPageOpen && SetGraph2.MainWindow.FullScreenWindowView.Visibility != Visibility.Visible)
                    {
                        // A previous LightingTab or TuningTab action is recorded with false before
                        // the edit action is handled.
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.LightingTab)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.LightingTab, false);
                        }
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.TuningTab)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.TuningTab, false);
                        }
                        // With no previous action (-1) the KrakenX edit action is recorded with
                        // true; otherwise whatever preActionIndex holds at this point is recorded
                        // with false.
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.KrakenXLightingEdit, true);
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
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }

        public void ChangeLanguage()
        {
            LightingTabControlPanel.ChangeLanguage(true);
            // Each label text is looked up in the resource manager using the current culture.
            SaveChangeLabel.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);
            CancelLabel.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
            LogoLabel.Content = MainWindow.MyresourceManager.GetString("LOGO", MainWindow.MycultureInfo) + " LED";
            RingLabel.Content = MainWindow.MyresourceManager.GetString("RING", MainWindow.MycultureInfo) + " LED";
            SelectLedLabel.Content = MainWindow.MyresourceManager.GetString("SelectLed2Edit", MainWindow.MycultureInfo);

            // Channel and mode names are refreshed only while the page is visible.
            if (Visibility == Visibility.Visible)
            {
                var channelAndMode = _lightingPageHelper.UpdateChannelNameFormSelectPage();
                _lightingPageHelper.UpdateChannelModeName(channelAndMode[0], channelAndMode[1], _lightingPageHelper._setting.LightingPage);
            }        
        }
    }
}
