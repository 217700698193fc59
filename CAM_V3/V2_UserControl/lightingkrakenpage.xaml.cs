/*
 * A WPF user control that edits the lighting settings of one device in a list of Kraken settings.
 * Nearly all of the UI work goes to a LightingPageHelper that the constructor wires to this page's
 * controls. InitialzeUI stores the device index, the connection and the list, then shows the
 * chosen entry. RefreshUiSetting shows an entry again only when it is newer than the helper's last
 * saved snapshot. Saving copies the helper's edits into the list, stamps every entry with one UTC
 * time and may push the list to the server, while cancel shows the stored entry again; errors are
 * posted to the global message queue as stack traces.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    public partial class LightingKrakenPage : UserControl
    {

        #region --- private properties ---

        /// <summary>
        /// Starts at -1, so InitialzeUI must set a real index before any handler reads _allSettings
        /// with it.
        /// </summary>
        private int _preSelectDevice = -1;
        private Data.HardwareStructure.MyComputer _predata = null;
        private ServerConnection _connection = null;
        /// <summary>
        /// Holds one entry per device; saving writes only into the entry at _preSelectDevice, but
        /// the whole list is timestamped and sent.
        /// </summary>
        private List<GarvanorComponentSetting.KrakenSettingStructure> _allSettings = null;
        private LightingPageHelper _lightingPageHelper = null;

        #endregion

        #region --- initial function ---

        public LightingKrakenPage()
        {
            InitializeComponent();
            // The ring labels and checkboxes are new controls made here, not taken from this
            // page's markup.
            _lightingPageHelper = new LightingPageHelper {
                _lightingPageType = "Kraken",
                _cancelBorder = CancelBorder,
                _saveChangeBorder = SaveChangeBorder,
                _saveChangeLabel = SaveChangeLabel,
                _logoModeLabel = LogoModeLabel,
                _logoProfileLabel = LogoProfileLabel,
                _ringModeLabel = new Label(),
                _ringProfileLabel = new Label(),
                _lightingTabControlPanel = LightingTabControlPanel,
                _logoLedCheckbox = new CheckBox(),
                _ringLedCheckbox = new CheckBox(),
                _isChannelChanged = false
            };
            _lightingPageHelper.InitialSettingChangedEvent();
            // The preset page starts with a KrakenX preset set and an empty channel selection.
            _lightingPageHelper._lightingTabControlPanel.PresetPage.CurrentUiSettings = new LightingPresetStructure {
                AllPrestMode = new KrakenXPresetAllMode(),
                CurrentSelectMode = new PresetChannelInfo()
            };
        }

        /// <summary>
        /// initial controller's ui
        /// </summary>
        /// <param name="latestSettings">get something from local data</param>
        public void InitialzeUI(List<GarvanorComponentSetting.KrakenSettingStructure> latestSettings, int whichDevice, ServerConnection connection)
        {
            try
            {
                _preSelectDevice = whichDevice;
                // Only the first connection is kept; a later call with a different connection does
                // not replace it.
                if (_connection == null) _connection = connection;

                // A null or empty list leaves the UI and _allSettings unchanged; an index outside
                // the list throws, and the catch below posts it.
                if (latestSettings != null && latestSettings.Count > 0)
                {
                    _allSettings = latestSettings;
                    _lightingPageHelper.InitialKrakenTabControlUi();

                    // For example, whichDevice 1 with two entries shows the second entry.
                    SetSettingToAllUi(latestSettings[_preSelectDevice]);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        #endregion

        #region --- private function ---

        /// <summary>
        /// set ui to setting
        /// </summary>
        /// <param name="settings">get ui setting from local data</param>
        private void SetSettingToAllUi(GarvanorComponentSetting.KrakenSettingStructure settings)
        {
            try
            {
                _lightingPageHelper.SetSettingToAllUi(settings.LightingPage, 0, settings.UpdateDate);
            }
            catch (Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// refresh ui setting
        /// </summary>
        /// <param name="latestSettings">get setting from local data</param>
        public void RefreshUiSetting(List<GarvanorComponentSetting.KrakenSettingStructure> latestSettings)
        {
            try {
                // If nothing has been saved or applied yet, _preSetting is null and the entry is
                // always shown. Otherwise it is shown only when its date is strictly later, so an
                // equal date leaves the current UI, including unsaved edits, in place.
                if (_lightingPageHelper._preSetting == null || DateTime.Compare(latestSettings[_preSelectDevice].UpdateDate, _lightingPageHelper._preSetting.UpdateDate) > 0)
                    SetSettingToAllUi(latestSettings[_preSelectDevice]);
            }
            catch (Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        #endregion

        #region --- mouse event ---

        /// <summary>
        /// applied ui setting to local data
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">input</param>
        private void SaveChangeBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {

            try {
                // Brushes compared with == are compared by reference, so this holds only when the
                // label's Background is that exact resource instance; in any other case the click
                // does nothing.
                if (SaveChangeLabel.Background == (SolidColorBrush)Application.Current.Resources["AccentColorBrush"]) {
                    // The helper must read the UI into its _setting first, because the next call
                    // copies _setting into the list.
                    _lightingPageHelper.GetUiToSettings();
                    UpdateLighitngPageSetting();

                    // The list is sent only after RefreshUpdateTime has restamped it, so the
                    // server gets the new dates.
                    if (MainWindow.IfConnectingToRealtimeServer)
                        _connection.Invoke("UpdateServerKrakenSetting", _allSettings);
                    _lightingPageHelper.CloseSaveBtn();
                    // Cleared after saving so that the next cancel or save starts with no channel
                    // change pending.
                    _lightingPageHelper._isChannelChanged = false;
                }
            }
            catch (Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void UpdateLighitngPageSetting() {
            // A deep clone, so that later edits to the helper's _setting do not reach the stored
            // entry.
            _allSettings[_preSelectDevice].LightingPage = DeepCloneHelper.DeepClone(_lightingPageHelper._setting.LightingPage);
            _allSettings[_preSelectDevice].UpdateDate = _lightingPageHelper._setting.UpdateDate;
            // This overwrites the date copied above: every entry, not just this device's, gets the
            // same current UTC time.
            RefreshUpdateTime(_allSettings);
            // The stamped date is copied back, then _preSetting becomes a snapshot against which
            // RefreshUiSetting and cancel compare.
            _lightingPageHelper._setting.UpdateDate = _allSettings[_preSelectDevice].UpdateDate;
            _lightingPageHelper._preSetting = DeepCloneHelper.DeepClone(_lightingPageHelper._setting);
        }

        /// <summary>
        /// cancel apply ui setting to local data
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">input</param>
        private void CancelBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _lightingPageHelper._isChannelChanged = false;
            // Shows the stored entry again, discarding the unsaved UI edits.
            SetSettingToAllUi(_allSettings[_preSelectDevice]);
            // The second argument is true when the tab selection in _setting, after it is shown
            // again, differs from the saved snapshot.
            _lightingPageHelper.CheckSaveBtnOpen(false, _lightingPageHelper._setting.LightingPage.WhichTabSelect != _lightingPageHelper._preSetting.LightingPage.WhichTabSelect);
        }

        #endregion

        #region --- normal function ---

        /// <summary>
        /// refresh update time for all setting
        /// </summary>
        /// <param name="updateSetting">setting</param>
        public void RefreshUpdateTime(List<GarvanorComponentSetting.KrakenSettingStructure> updateSetting)
        {
            try
            {
                // The time is read once so that all entries get an identical timestamp.
                DateTime now = DateTime.UtcNow;
                for (int i = 0; i < updateSetting.Count; i++)
                    updateSetting[i].UpdateDate = now;
            }
            catch (Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        #endregion

        #region --- record death time ---

        /// <summary>
        /// occur when visibility changed
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try {
                // Tracking runs only when an account is logged in and the main window is visible,
                // and below only when the edit page is open outside full screen.
                if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible)
                {
                    if (LightingPage.IsEditPageOpen && SetGraph2.MainWindow.FullScreenWindowView.Visibility != Visibility.Visible)
                    {
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.LightingTab)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.LightingTab, false);
                        }

                        if(SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.TuningTab)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.TuningTab, false);
                        }

                        // A previous index of -1 starts timing KrakenLightingEdit with true; any
                        // other previous index is recorded with false.
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.KrakenLightingEdit, true);
                        }
                        else
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                        }
                    }
                }
            }
            catch (Exception ex) {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        #endregion

        /// <summary>
        /// should occur when language changed
        /// </summary>
        public void ChangeLanguage()
        {
            LightingTabControlPanel.ChangeLanguage(true);

            SaveChangeLabel.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);
            CancelLabel.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
            // The localized LOGO text is shown with " LED" appended.
            LogoLabel.Content = MainWindow.MyresourceManager.GetString("LOGO", MainWindow.MycultureInfo) + " LED";
            // The breathing-mode label shows the localized BLINKING text.
            _lightingPageHelper._lightingTabControlPanel.PresetPage.KrakenXPresetMode.BreathingLabel.Content = MainWindow.MyresourceManager.GetString("BLINKING", MainWindow.MycultureInfo);

            // Channel mode names are refreshed only while the page is visible. The first two names
            // from the select page are passed with the helper's current lighting settings.
            if (Visibility == Visibility.Visible)
            {
                string[] names = _lightingPageHelper.UpdateChannelNameFormSelectPage();
                _lightingPageHelper.UpdateChannelModeName(names[0], names[1], _lightingPageHelper._setting.LightingPage);
            }
        }
    }
}
