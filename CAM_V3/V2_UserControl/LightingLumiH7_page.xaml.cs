/*
 * Drives the LumiH7 cooler lighting editor, keeping one settings entry per device and tracking
 * which device is selected, while the shared LightingPageHelper does the actual control work.
 * InitialzeUI must run first: it stores the device index, the settings list and the server
 * connection that every later handler uses. The logo and underglow checkboxes choose which channel
 * is edited. Saving copies the helper's edited settings into the list, gives every entry one
 * shared UTC time and, when a realtime server is connected, sends the whole list; incoming lists
 * are applied only if newer. Cancel restores the stored entry, and visibility changes feed the
 * usage tracker.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LightingLumiH7_Page.xaml 的互動邏輯
    /// </summary>
    public partial class LightingLumiH7_Page : UserControl
    {

        /// <summary>
        /// Index of the edited device in both the incoming and the stored lists; it stays -1 until
        /// InitialzeUI sees a LumiH7 cooler.
        /// </summary>
        int _preSelectDevice = -1;
        MyComputer _predata = null;
        /// <summary>
        /// Set only by the first InitialzeUI call that gets here, so later calls keep the original
        /// connection.
        /// </summary>
        ServerConnection _connection = null;
        public bool IsChannelChanged=false;
        /// <summary>
        /// The same list object passed to InitialzeUI; saves write into its entries and send the
        /// whole list, not only the edited device.
        /// </summary>
        public List<LumiH7SettingStructure> _allSettings = null;
        public LightingLumiH7_Page()
        {
            InitializeComponent();
            // The helper gets references to this page's save, cancel, label, tab and checkbox
            // controls, so the handlers below can delegate UI updates to it.
            _lightingPageHelper = new V2_Class.LightingPageHelper() { _lightingPageType = "LumiH7", _cancelBorder = CancelBorder , _saveChangeBorder = SaveChangeBorder , _saveChangeLabel =SaveChangeLabel, _logoModeLabel = LogoModeLabel,_logoProfileLabel= LogoProfileLabel, _ringModeLabel = RingModeLabel,_ringProfileLabel=RingProfileLabel,_lightingTabControlPanel=LightingTabControlPanel, _logoLedCheckbox = LogoLedCheckbox, _ringLedCheckbox = RingLedCheckbox ,_isChannelChanged=false};
            _lightingPageHelper.InitialSettingChangedEvent();
            // Gives the preset page empty mode and channel objects before any settings arrive.
            LightingTabControlPanel.PresetPage.CurrentUiSettings = new LightingPresetStructure() { AllPrestMode = new LightingPresetAllMode(), CurrentSelectMode = new PresetChannelInfo() };            
        }
        private V2_Class.LightingPageHelper _lightingPageHelper=null;
        /// <summary>
        /// Nothing is stored unless latestData.LumiH7_Cooler is non-null; a null or empty settings
        /// list records the device and data but leaves _allSettings and the UI untouched.
        /// whichDevice must be a valid index into latestSettings, otherwise the exception's stack
        /// trace is posted to the message queue.
        /// </summary>
        public void InitialzeUI(List<LumiH7SettingStructure> latestSettings ,MyComputer latestData ,int whichDevice, ServerConnection connection) {

            try
            {
                if (latestData.LumiH7_Cooler != null)
                {
                    _predata = latestData;
                    _preSelectDevice = whichDevice;
                    if (_connection == null) _connection = connection;
                    if (latestSettings != null && latestSettings.Count > 0)
                    {
                        _allSettings = latestSettings;
                        _lightingPageHelper.InitialLumiH7TabControlUi();
                        SetSettingToAllUi(latestSettings[_preSelectDevice]);
                    }
                }
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.System);
            }
        }
        /// <summary>
        /// Both checkboxes map to WhichChannelSelect 0, logo only to 1 and underglow only to 2;
        /// with neither checked the value is left as it was and both editor cover panels are shown.
        /// </summary>
        private void ChannelCheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
               
                var names = _lightingPageHelper.UpdateChannelNameFormSelectPage();
                // Hidden first so that any case with at least one channel checked leaves the
                // editor usable.
                LightingTabControlPanel.CloseEditorPanel.Visibility = Visibility.Hidden;
                CloseEditorPanel.Visibility= Visibility.Hidden;
                
                if (LogoLedCheckbox.IsChecked == true && RingLedCheckbox.IsChecked == true) { _lightingPageHelper._setting.WhichChannelSelect = 0; }
                else if (LogoLedCheckbox.IsChecked == true && RingLedCheckbox.IsChecked == false) { _lightingPageHelper._setting.WhichChannelSelect = 1; }
                else if (LogoLedCheckbox.IsChecked == false && RingLedCheckbox.IsChecked == true) {_lightingPageHelper._setting.WhichChannelSelect = 2; }
                else { LightingTabControlPanel.CloseEditorPanel.Visibility = Visibility.Visible; CloseEditorPanel.Visibility = Visibility.Visible; }

                _lightingPageHelper.UpdateChannelModeName(names[0], names[1], _lightingPageHelper._setting.LightingPage);
                _lightingPageHelper.CheckChannelNameChanged(names[0], (CheckBox)sender);
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.System);
            }
        }


        public void RefreshUiSetting(List<LumiH7SettingStructure> latestSettings)
        {
            try
            {
                // Applies the incoming entry only when no snapshot exists or its UpdateDate is
                // later than the snapshot's; for example, a snapshot at 10:00 and an incoming
                // entry at 10:05 is applied, while an equal time is ignored, so a list carrying
                // this page's own save stamp does not overwrite edits.
                if(_lightingPageHelper._preSetting == null || latestSettings[_preSelectDevice].UpdateDate> _lightingPageHelper._preSetting.UpdateDate)
                {
                    SetSettingToAllUi(latestSettings[_preSelectDevice]);
                }
               
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.System);
            }
            
        }


        private void SetSettingToAllUi(LumiH7SettingStructure settings)
        {
            _lightingPageHelper.SetSettingToAllUi(settings.LightingPage, settings.WhichChannelSelect,settings.UpdateDate);
        }
        private void SaveChangeBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Compares by reference against the application's AccentColorBrush resource, so
                // saving acts only while the label uses that exact brush.
                if (SaveChangeLabel.Background == (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"])
                {

                    // UI values are read into the helper's settings first, because
                    // UpdateLighitngPageSetting copies from those settings.
                    _lightingPageHelper.GetUiToSettings();
                    UpdateLighitngPageSetting();
                    // The trailing false is passed through to the server method together with the
                    // full settings list.
                    if (MainWindow.IfConnectingToRealtimeServer)  _connection.Invoke("UpdateServerLumiH7LightingSetting", _allSettings, false);

                    _lightingPageHelper.CloseSaveBtn();
                    _lightingPageHelper._isChannelChanged = false;
                }
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.System);
            }
        }
        private void UpdateLighitngPageSetting()
        {

            // A deep copy keeps later edits in the helper from changing the stored entry.
            _allSettings[_preSelectDevice].LightingPage = Core.XMLRecord.DeepCloneHelper.DeepClone(_lightingPageHelper._setting.LightingPage);
            _allSettings[_preSelectDevice].UpdateDate = _lightingPageHelper._setting.UpdateDate;
            _allSettings[_preSelectDevice].WhichChannelSelect = _lightingPageHelper._setting.WhichChannelSelect;
            // Restamps every device; the next line copies the new time back so the helper and the
            // list agree.
            RefreshUpdateTime(_allSettings);
            _lightingPageHelper._setting.UpdateDate = _allSettings[_preSelectDevice].UpdateDate;
            // This snapshot becomes the baseline used by RefreshUiSetting's date check and by the
            // cancel handler's tab comparison.
            _lightingPageHelper._preSetting = Core.XMLRecord.DeepCloneHelper.DeepClone(_lightingPageHelper._setting);
        }

        /// <summary>
        /// One UtcNow value is read once and given to every entry, so all devices share an
        /// identical timestamp; an empty list changes nothing.
        /// </summary>
        public void RefreshUpdateTime(List<LumiH7SettingStructure> updateSetting)
        {
            try
            {
                DateTime sharedUpdateTime = DateTime.UtcNow;
                for (int i = 0; i < updateSetting.Count; i++) updateSetting[i].UpdateDate = sharedUpdateTime;
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.System);
            }
        }

        /// <summary>
        /// Restores the stored entry for the current device, then updates the save button, passing
        /// whether the restored tab differs from the saved snapshot's tab.
        /// </summary>
        private void CancelBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
            _lightingPageHelper._isChannelChanged = false;
            SetSettingToAllUi(_allSettings[_preSelectDevice]);
            _lightingPageHelper.CheckSaveBtnOpen(false, _lightingPageHelper._setting.LightingPage.WhichTabSelect != _lightingPageHelper._preSetting.LightingPage.WhichTabSelect);
        }
        public void ChangeLanguage()
        {
            LightingTabControlPanel.ChangeLanguage(true);

            SaveChangeLabel.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);
            CancelLabel.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
            LogoLabel.Content = MainWindow.MyresourceManager.GetString("LOGO", MainWindow.MycultureInfo) + " LED";
            RingLabel.Content = MainWindow.MyresourceManager.GetString("UNDERGLOW", MainWindow.MycultureInfo)+" LED";
            SelectLedLabel.Content = MainWindow.MyresourceManager.GetString("SelectLed2Edit", MainWindow.MycultureInfo);
            // Channel mode names are rebuilt only while the page is visible.
            if (this.Visibility == Visibility.Visible)
            {
                var names = _lightingPageHelper.UpdateChannelNameFormSelectPage();
                _lightingPageHelper.UpdateChannelModeName(names[0], names[1], _lightingPageHelper._setting.LightingPage);
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Tracking runs only when an account is logged in, the main window is visible, the
                // edit page is open and the full-screen view is not shown.
                if (V2_Class.SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible)
                {
                    if (LightingPage.IsEditPageOpen && SetGraph2.MainWindow.FullScreenWindowView.Visibility != Visibility.Visible)
                    {
                        // ADD TRACKER
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == V2_Class.CAMTrackerActionIndex.LightingTab || SetGraph2.MainWindow._CamTracker.preActionIndex == V2_Class.CAMTrackerActionIndex.TuningTab)
                        {
                            // A pending LightingTab or TuningTab action is ended with false before
                            // the edit action is handled.
                            if (SetGraph2.MainWindow._CamTracker.preActionIndex == V2_Class.CAMTrackerActionIndex.LightingTab)
                            {
                                SetGraph2.MainWindow._CamTracker.RecordTimeAction(V2_Class.CAMTrackerActionIndex.LightingTab, false);
                            }
                            if (SetGraph2.MainWindow._CamTracker.preActionIndex == V2_Class.CAMTrackerActionIndex.TuningTab)
                            {
                                SetGraph2.MainWindow._CamTracker.RecordTimeAction(V2_Class.CAMTrackerActionIndex.TuningTab, false);
                            }
                        }
                        // With no previous action (-1) a LumiH7LightingEdit action is started with
                        // true; otherwise the current previous action is recorded with false.
                        if(SetGraph2.MainWindow._CamTracker.preActionIndex == -1) SetGraph2.MainWindow._CamTracker.RecordTimeAction(V2_Class.CAMTrackerActionIndex.LumiH7LightingEdit, true);
                        else
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, Hardware.Detect.MessageType.System);
            }
        }
    }
    }
