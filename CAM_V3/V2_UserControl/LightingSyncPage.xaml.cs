/*
 * Hosts the sync lighting editor by handing this page's save and cancel controls and tab panel to
 * a LightingPageHelper of type "SYNC", which does the conversion between UI and settings.
 * InitialzeUI has to run first, because it supplies both the LightingSyncStructure kept in
 * _allSettings and the server connection. Save reads the UI into the helper's working setting,
 * copies its LightingPage into _allSettings with a fresh UTC timestamp and, when a realtime server
 * is connected, sends _allSettings on. Cancel re-renders _allSettings. Visibility changes write
 * timing records to the main window's tracker.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using CAMV2.V2_Class;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LightingSyncPage.xaml 的互動邏輯
    /// </summary>
    public partial class LightingSyncPage : UserControl
    {
        /// <summary>
        /// Holds the working setting (_setting) and the last saved baseline (_preSetting), which
        /// the save and cancel paths keep in step.
        /// </summary>
        public LightingPageHelper _lightingPageHelper = null;

        ServerConnection _connection = null;
        /// <summary>
        /// Keeps the exact reference passed to InitialzeUI; a save replaces only its LightingPage
        /// (with a deep copy) and its UpdateDate.
        /// </summary>
        LightingSyncStructure _allSettings;
        public LightingSyncPage()
        {
            try
            {
                InitializeComponent();
            
                // The logo and ring labels and checkboxes are new controls made here, not named
                // elements of this page's markup.
                _lightingPageHelper = new LightingPageHelper
                {
                    _lightingPageType = "SYNC",
                    _cancelBorder = CancelBorder,
                    _saveChangeBorder = SaveChangeBorder,
                    _saveChangeLabel = SaveChangeLabel,
                    _logoModeLabel = new Label(),
                    _logoProfileLabel = new Label(),
                    _ringModeLabel = new Label(),
                    _ringProfileLabel = new Label(),
                    _lightingTabControlPanel = LightingTabControlPanel,
                    _logoLedCheckbox = new CheckBox(),
                    _ringLedCheckbox  = new CheckBox(),
                    _isChannelChanged = false,
                };
                _lightingPageHelper.InitialSettingChangedEvent();
                _lightingPageHelper.InitialSyncModeTabControlUi();
                // Gives the preset page an empty KrakenX preset model, so it has a
                // CurrentUiSettings object before any settings arrive.
                _lightingPageHelper._lightingTabControlPanel.PresetPage.CurrentUiSettings = new LightingPresetStructure()
                {
                    AllPrestMode = new KrakenXPresetAllMode(),
                    CurrentSelectMode = new PresetChannelInfo()
                };
               }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR);
            }           

        }


        #region Button Event
        private void SaveChangeBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // SolidColorBrush has no == overload, so this is a reference check: saving goes
                // ahead only while the label's background is the very AccentColorBrush resource
                // object, which marks the button as enabled.
                if (SaveChangeLabel.Background == (SolidColorBrush)Application.Current.Resources["AccentColorBrush"])
                {
                    _lightingPageHelper.GetUiToSettings();
                    // Must follow GetUiToSettings, because it copies the helper's freshly filled
                    // _setting into _allSettings before anything is sent.
                    UpdateLighitngPageSetting();

                    // _connection is only ever set by InitialzeUI.
                    if (MainWindow.IfConnectingToRealtimeServer)
                        _connection.Invoke("UpdateServerSyncLightingSetting", _allSettings,false);
                    _lightingPageHelper.CloseSaveBtn();
                    _lightingPageHelper._isChannelChanged = false;
                }
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR);
            }            
        }

        void UpdateLighitngPageSetting()
        {
            try
            {
                // A deep copy keeps _allSettings from sharing objects with the helper's working
                // setting, which later UI edits change.
                _allSettings.LightingPage = _lightingPageHelper._setting.LightingPage.DeepClone();
                _allSettings.UpdateDate  = _allSettings.UpdateDate = DateTime.UtcNow;
                _lightingPageHelper._setting.UpdateDate = _allSettings.UpdateDate;
                // Snapshotting _setting as _preSetting makes the just-saved state the baseline
                // that later comparisons, such as the tab check in Cancel, measure against.
                _lightingPageHelper._preSetting =_lightingPageHelper._setting.DeepClone();
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR);
            }            
        }

        private void CancelBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _lightingPageHelper._isChannelChanged = false;
                SetSettingToAllUi(_allSettings);
                // The second argument is true when the tab selected in the working setting differs
                // from the saved baseline.
                _lightingPageHelper.CheckSaveBtnOpen(false, _lightingPageHelper._setting.LightingPage.WhichTabSelect != _lightingPageHelper._preSetting.LightingPage.WhichTabSelect);
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR);
            }            
        }
        #endregion

        #region Function

        internal void InitialzeUI(LightingSyncStructure latestSettings, ServerConnection connection = null)
        {
            try
            {
                // Only the first non-null connection is kept; later calls cannot replace it.
                if (_connection == null)
                    _connection = connection;
                
                // A null argument leaves the earlier settings and UI untouched.
                if (latestSettings != null)
                {
                    _allSettings = latestSettings;
                    SetSettingToAllUi(latestSettings);
                }
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR);
            }
        }        

        private void SetSettingToAllUi(LightingSyncStructure settings)
        {
           _lightingPageHelper.SetSettingToAllUi(settings.LightingPage, 0,settings.UpdateDate);
        }


        #endregion

        #region General

        public  void ChangeLanguage()//改變多語言顯示
        {
            try
            {
                LightingTabControlPanel.ChangeLanguage(false);
                SyncLabel.Content = MainWindow.MyresourceManager.GetString("SyncSettings", MainWindow.MycultureInfo);
                LogoProfileLabel.Content = MainWindow.MyresourceManager.GetString("SelectAndCustomize2Sync", MainWindow.MycultureInfo);
                SaveChangeLabel.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);
                CancelLabel.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
                // Channel mode names are rebuilt only while the page is shown, and the helper's
                // result must hold at least two entries.
                if (this.Visibility == Visibility.Visible)
                {
                    string[] modeStrings = _lightingPageHelper.UpdateChannelNameFormSelectPage();
                    _lightingPageHelper.UpdateChannelModeName(modeStrings[0],modeStrings[1],_lightingPageHelper._setting.LightingPage);
                }
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR);
            }

        }

        #endregion
        /// <summary>
        /// Runs both when the page appears and when it hides; nothing is recorded unless an account
        /// is logged in, the main window is visible, the edit page is open and the full-screen view
        /// is not visible.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible)
                {
                    if (LightingPage.IsEditPageOpen && SetGraph2.MainWindow.FullScreenWindowView.Visibility!= Visibility.Visible)
                    {
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.LightingTab)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.LightingTab, false); // 選擇lighting 如果離開client 要把lighting選擇的相關統計收起來
                        }
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.TuningTab)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.TuningTab, false); // 開啟editor 如果離開client 要把editor開關的相關統計收起來
                        }
                        // A preActionIndex of -1 starts timing for the sync lighting edit (true);
                        // any other value closes timing for that previous action (false).
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.SyncLightingEdit, true);
                        }
                        else
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR);
            }

        }
    }
}
