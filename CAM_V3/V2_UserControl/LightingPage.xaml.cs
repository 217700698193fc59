/*
 * Drives the lighting tab. It shows one summary card per detected HuePlus, KrakenX, LumiH7 and
 * Kraken device, an optional sync card, and a detail page opened from each card's edit label.
 * NotifyUpdate(TuningSettingStructure) fills the static per-family settings lists. Hardware
 * snapshots then arrive through the IComputerDataHandler NotifyUpdate, which builds cards on the
 * UI thread from those lists once the page is open and Ready has supplied a connection. Cards and
 * settings share array positions, and each control's Name ends with that position so click
 * handlers can parse it back.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using CAMV2.V2_Class;
using DeepCloneHelper = CAMV2.Core.XMLRecord.DeepCloneHelper;

#endregion

namespace CAMV2.V2_UserControl
{
    /// <summary>
    ///     LightingPage.xaml
    /// </summary>
    public partial class LightingPage : IComputerDataHandler, IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// Card arrays are static, so every LightingPage instance shares them. Index i in each
        /// array matches index i of the same family's settings list and of the hardware array it
        /// was built from.
        /// </summary>
        public static LightingViewHuePlus[] _allHuePlusViewComponent;
        public static LightingViewKrakenX[] _allKrakenXViewComponent;
        /// <summary>
        /// LumiH7 cards reuse the KrakenX card type, so they expose the same logo and ring buttons
        /// and mode labels as KrakenX cards.
        /// </summary>
        public static LightingViewKrakenX[] _allLumiH7ViewComponent;
        public static LightingViewKraken[] _allKrakenViewComponent;

        /// <summary>
        /// Latest hardware snapshot. The hardware NotifyUpdate stores it, and the edit-label
        /// handlers pass it to the HuePlus, KrakenX and LumiH7 detail pages.
        /// </summary>
        public static MyComputer Computerdata = null;

        public static List<HuePlusXmlStructure> OldHuePlusSettings = null;
        /// <summary>
        /// These per-family lists stay null until a non-empty list arrives through the matching
        /// private NotifyUpdate overload. Each Build call in the hardware NotifyUpdate is skipped
        /// while its list is null, so cards can appear only after settings arrive. Builders and
        /// refreshers index these lists by card position, so each list needs at least as many
        /// entries as there are detected devices.
        /// </summary>
        public static List<KrakenXSettingStructure> KrakenX_Settings = null;
        public static List<KrakenSettingStructure> Kraken_Settings = null;
        public static List<LumiH7SettingStructure> LumiH7Settings = null;
        public static List<HuePlusSettingStructure> HuePlusSettings = null;

        /// <summary>
        /// Starts as an empty instance rather than null, so TuningSettings can be dereferenced
        /// before any settings arrive. Its AllComponentSyncSettings and LightingSync members are
        /// still checked for null before the sync card is built.
        /// </summary>
        public static TuningSettingStructure TuningSettings = new TuningSettingStructure();

        /// <summary>
        /// Set by every edit-label handler and cleared by the back button.
        /// LightingViewPage_IsVisibleChanged reads it to choose which tracker action to record.
        /// </summary>
        public static bool IsEditPageOpen = false;

        /// <summary>
        /// While this is false, the hardware NotifyUpdate discards every snapshot without building
        /// or refreshing anything.
        /// </summary>
        public bool _isLightingPageOpen = false;
        /// <summary>
        /// These hold the time of the last accepted LED click, one entry per card. Each array is
        /// recreated together with its card array and starts at the default DateTime, so the first
        /// click on a freshly built card always passes the debounce check.
        /// </summary>
        private DateTime[] huePlusUpdate;
        private DateTime[] krakenUpdate;
        private DateTime[] krakenXUpdate;
        private DateTime[] LumiH7Update;
        /// <summary>
        /// Created by BuildSynViewComponent in the same step that makes SyncPanel visible.
        /// ChangeLanguage therefore uses SyncPanel's visibility to tell whether this field has been
        /// set.
        /// </summary>
        private LightingViewSyn _synCompoent;
        /// <summary>
        /// Stays null until Ready runs, and the hardware NotifyUpdate does nothing while it is
        /// null.
        /// </summary>
        private ServerConnection _connection;
        /// <summary>
        /// Resolves mode and profile names for card labels and translates them.
        /// </summary>
        private LightingCommon lightingCommon = new LightingCommon();

        public LightingPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the connection used for the sync-count query, server pushes and detail-page
        /// initialization. From this point on, the hardware NotifyUpdate is no longer gated on the
        /// connection.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Re-translates every built card and then its family's detail page. A family with no cards
        /// is skipped entirely, so its detail page is not re-translated either.
        /// </summary>
        public void ChangeLanguage()
        {
            try
            {
                if (_allHuePlusViewComponent != null && _allHuePlusViewComponent.Length > 0)
                {
                    for (int i = 0; i < _allHuePlusViewComponent.Length; i++)
                    {
                        _allHuePlusViewComponent[i].ChangeLanguage();
                    }
                    HuePlusLightingPage.ChangeLanguage();
                }

                if (_allKrakenXViewComponent != null && _allKrakenXViewComponent.Length > 0)
                {
                    for (int i = 0; i < _allKrakenXViewComponent.Length; i++)
                    {
                        _allKrakenXViewComponent[i].ChangeLanguage();
                    }
                    KrakenXLightingPage.ChangeLanguage();
                }

                if (_allLumiH7ViewComponent != null && _allLumiH7ViewComponent.Length > 0)
                {
                    for (int i = 0; i < _allLumiH7ViewComponent.Length; i++)
                    {
                        _allLumiH7ViewComponent[i].ChangeLanguage();
                    }
                    LumiH7LightingPage.ChangeLanguage();
                }

                if (_allKrakenViewComponent != null && _allKrakenViewComponent.Length > 0)
                {
                    for (int i = 0; i < _allKrakenViewComponent.Length; i++)
                    {
                        _allKrakenViewComponent[i].ChangeLanguage();
                    }
                    KrakenLightingPage.ChangeLanguage();
                }

                // Only when the sync card exists, meaning SyncPanel was made visible by
                // BuildSynViewComponent, are the sync card and its detail page re-translated.
                if (SyncPanel.Visibility == Visibility.Visible)
                {
                    _synCompoent.ChangeLanguage();
                    SyncLightingPage.ChangeLanguage();
                }

                BackToViewLabel.Content = MainWindow.MyresourceManager.GetString("BackToView", MainWindow.MycultureInfo);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Work is queued with BeginInvoke because building cards touches WPF controls, and the
        /// caller returns without waiting. Computerdata is assigned before queuing, so the queued
        /// work reads the newest snapshot stored at the time it runs.
        /// </summary>
        void IComputerDataHandler.NotifyUpdate(MyComputer computerdata)
        {
            try
            {
                if (_isLightingPageOpen && _connection != null)
                {
                    Computerdata = computerdata;
                    Dispatcher.BeginInvoke(new Action(async () =>
                    {
                        try
                        {
                        // Each family is built only when its hardware array is non-empty and its
                        // settings list has arrived. A family skipped here is tried again on the
                        // next snapshot. Each Build method catches its own errors, so one failing
                        // family does not stop the others.
                        if (Computerdata.KrakenX_Cooler != null && Computerdata.KrakenX_Cooler.Length > 0 &&
                            KrakenX_Settings != null)
                        {
                            BuildKrakenX_ViewComponent(computerdata, Computerdata.KrakenX_Cooler.Length);
                        }

                        if (Computerdata.LumiH7_Cooler != null && Computerdata.LumiH7_Cooler.Length > 0 &&
                            LumiH7Settings != null)
                        {
                            BuildLumiViewComponent(computerdata, Computerdata.LumiH7_Cooler.Length);
                        }

                        if (Computerdata.HuePlusLed != null && Computerdata.HuePlusLed.Length > 0 &&
                            HuePlusSettings != null)
                        {
                            BuildHuePlusViewComponent(computerdata.HuePlusLed.Length, computerdata.HuePlusLed);
                            // The firmware check runs on every snapshot that passes the check
                            // above, whether or not the HuePlus cards were rebuilt.
                            FirmwareUpdateProcessor.CheckFirmwareUpdateForAllHue(computerdata);
                        }

                        // Kraken cards additionally require CoolingPage.IfKrakenExists to accept
                        // the snapshot.
                        if (Computerdata.KrakenCooler != null && Computerdata.KrakenCooler.Length > 0 &&
                            CoolingPage.IfKrakenExists(Computerdata) && Kraken_Settings != null)
                        {
                            BuildKrakenViewComponent(Computerdata.KrakenCooler.Length);
                        }

                        // Asks the server how many components take part in sync. The await resumes
                        // on the dispatcher thread, so BuildSynViewComponent can touch controls. A
                        // failure here skips only the sync step, because the device cards above
                        // have already been built.
                        int syncComponentCounts = await _connection.Invoke<int>("GetSyncComponentCounts");
                        // The sync card is built or refreshed only when there are more than one
                        // sync component and the count differs from the last one handled. For
                        // example, counts of 1 are skipped, 3 followed by 3 calls the builder
                        // once, and 3 followed by 4 calls it again.
                        if (TuningSettings.AllComponentSyncSettings != null &&
                            TuningSettings.AllComponentSyncSettings.LightingSync != null &&
                            syncComponentCounts > 1 && syncComponentCounts != totalSynCounts)
                        {
                            BuildSynViewComponent(syncComponentCounts);
                        }
                        }
                        catch (Exception ex)
                        {
                            GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Deep-clones the whole structure into TuningSettings, then hands each non-null per-family
        /// list to its overload. The lists passed on are taken from data, not from the clone, so
        /// the static settings lists hold the caller's own list objects.
        /// </summary>
        public void NotifyUpdate(TuningSettingStructure data)
        {
            try
            {
                TuningSettings = DeepCloneHelper.DeepClone<TuningSettingStructure>(data);
                if (data.HuePlusSettingsList != null) NotifyUpdate(data.HuePlusSettingsList);
                if (data.KrakenXSettingsList != null) NotifyUpdate(data.KrakenXSettingsList);
                if (data.LumiH7SettingsList != null) NotifyUpdate(data.LumiH7SettingsList);
                if (data.KrakenSettingsList != null) NotifyUpdate(data.KrakenSettingsList);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Replaces HuePlusSettings only with a non-empty list; null or empty input keeps the
        /// previous list. The open HuePlus detail page is refreshed either way, from whichever list
        /// is current.
        /// </summary>
        private void NotifyUpdate(List<HuePlusSettingStructure> data)
        {
            try
            {
                if (data != null && data.Count != 0)
                {
                    HuePlusSettings = data;
                    RefreshHuePlusViewComponent();
                }

                if (LightingDetailPage.Visibility == Visibility.Visible &&
                    HuePlusLightingPage.Visibility == Visibility.Visible)
                {
                    HuePlusLightingPage.RefreshUiSetting(HuePlusSettings);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same rule for KrakenX: an empty update keeps the old list, and the detail page is
        /// refreshed only while both the detail container and the KrakenX page are visible.
        /// </summary>
        private void NotifyUpdate(List<KrakenXSettingStructure> data)
        {
            try
            {
                if (data != null && data.Count != 0)
                {
                    KrakenX_Settings = data;
                    RefreshKrakenX_ViewComponent();
                }

                if (LightingDetailPage.Visibility == Visibility.Visible &&
                    KrakenXLightingPage.Visibility == Visibility.Visible)
                {
                    KrakenXLightingPage.RefreshUiSetting(KrakenX_Settings);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same rule for LumiH7. Refreshing the cards also re-attaches their LED handlers; see
        /// RefreshLumiH7ViewComponent.
        /// </summary>
        private void NotifyUpdate(List<LumiH7SettingStructure> data)
        {
            try
            {
                if (data != null && data.Count != 0)
                {
                    LumiH7Settings = data;
                    RefreshLumiH7ViewComponent();
                }

                if (LightingDetailPage.Visibility == Visibility.Visible &&
                    LumiH7LightingPage.Visibility == Visibility.Visible)
                {
                    LumiH7LightingPage.RefreshUiSetting(LumiH7Settings);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same rule for Kraken, whose cards refresh both a mode label and the single logo button.
        /// </summary>
        private void NotifyUpdate(List<KrakenSettingStructure> data)
        {
            try
            {
                if (data != null && data.Count != 0)
                {
                    Kraken_Settings = data;
                    RefreshKrakenViewComponent();
                }

                if (LightingDetailPage.Visibility == Visibility.Visible &&
                    KrakenLightingPage.Visibility == Visibility.Visible)
                {
                    KrakenLightingPage.RefreshUiSetting(Kraken_Settings);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Copies a HuePlus channel's stored on/off byte onto the matching channel buttons of the
        /// dashboard and the mini screen, but only where those views currently show device
        /// whichHuePlus. Channel1 reads LogoLed and Channel2 reads RingLed. A name containing
        /// neither, such as the DeviceOnOff button, copies nothing.
        /// </summary>
        public void SyncAllHuePlusLedOnOffButton(int whichHuePlus, string selectLedName)
        {
            try
            {
                if (selectLedName.Contains("Channel1"))
                {
                    if (SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent._whichHueSelect == whichHuePlus)
                    {
                        SetLedOnOff(SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel1OnOff,
                            HuePlusSettings[whichHuePlus].LightingPage.Channels.LogoLed.IsLedOnOff);
                    }

                    if (SetGraph2.MainWindow.MinCAMScreen._hueComponent._whichComponetSelect == whichHuePlus)
                    {
                        SetLedOnOff(SetGraph2.MainWindow.MinCAMScreen._hueComponent.Channel1OnOff,
                            HuePlusSettings[whichHuePlus].LightingPage.Channels.LogoLed.IsLedOnOff);
                        // The mini screen's small button follows whichever channel its combo box
                        // selects: index 0 mirrors Channel1, and index 1 mirrors Channel2 below.
                        if (SetGraph2.MainWindow.MinCAMScreen._hueComponent.HueComboBoxMenu.SelectedIndex == 0)
                            SetLedOnOff(SetGraph2.MainWindow.MinCAMScreen._hueComponent.SmallChannelOnOff,
                                HuePlusSettings[whichHuePlus].LightingPage.Channels.LogoLed.IsLedOnOff);
                    }
                }
                else if (selectLedName.Contains("Channel2"))
                {
                    if (SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent._whichHueSelect == whichHuePlus)
                    {
                        SetLedOnOff(SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel2OnOff,
                            HuePlusSettings[whichHuePlus].LightingPage.Channels.RingLed.IsLedOnOff);
                    }

                    if (SetGraph2.MainWindow.MinCAMScreen._hueComponent._whichComponetSelect == whichHuePlus)
                    {
                        SetLedOnOff(SetGraph2.MainWindow.MinCAMScreen._hueComponent.Channel2OnOff,
                            HuePlusSettings[whichHuePlus].LightingPage.Channels.RingLed.IsLedOnOff);
                        if (SetGraph2.MainWindow.MinCAMScreen._hueComponent.HueComboBoxMenu.SelectedIndex == 1)
                            SetLedOnOff(SetGraph2.MainWindow.MinCAMScreen._hueComponent.SmallChannelOnOff,
                                HuePlusSettings[whichHuePlus].LightingPage.Channels.RingLed.IsLedOnOff);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Recovers the device index from the button Name by deleting the known prefixes. For
        /// example, "Channel2" + 3 gives "Channel23", which reduces to "3". Settings are updated
        /// before mirroring, so for an accepted click the mirrored buttons read the new byte.
        /// </summary>
        public void HuePlusLedOnffMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                LedOnOff ethis = (LedOnOff) sender;
                string ledName = ethis.Name;
                int whichHuePlus =
                    int.Parse(ledName.Replace("DeviceOnOff", "").Replace("Channel1", "").Replace("Channel2", ""));

                UpdateHuePlusLedOnOff(whichHuePlus, ethis, ledName);
                SyncAllHuePlusLedOnOffButton(whichHuePlus, ledName);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        public void UpdateHuePlusLedOnOff(int whichHuePlus, LedOnOff selectLedOnOff, string selectLedName)
        {
            try
            {
                // Accepts at most one click per device every 500 ms. A click inside that window
                // falls to ToggleLedGrids below and changes no setting.
                if ((DateTime.Now.Subtract(huePlusUpdate[whichHuePlus])).TotalMilliseconds > 500)
                {
                    huePlusUpdate[whichHuePlus] = System.DateTime.Now;
                    // Stores 0 when OnGrid is visible and 1 otherwise. This is the mapping
                    // RefrefshLedOnOff checks against, so cards and stored values stay consistent.
                    var ledOnOff = selectLedOnOff.OnGrid.Visibility == Visibility.Visible ? (byte) 0 : (byte) 1;
                    // DeviceOnOff is tested first, and Channel1 and Channel2 are only reached for
                    // names without that prefix.
                    if (selectLedName.Contains("DeviceOnOff"))
                    {
                        HuePlusSettings[whichHuePlus].DeviceLedOnfOff = ledOnOff;
                    }
                    else if (selectLedName.Contains("Channel1"))
                    {
                        HuePlusSettings[whichHuePlus].LightingPage.Channels.LogoLed.IsLedOnOff = ledOnOff;
                    }
                    else if (selectLedName.Contains("Channel2"))
                    {
                        HuePlusSettings[whichHuePlus].LightingPage.Channels.RingLed.IsLedOnOff = ledOnOff;
                    }


                    // The UTC timestamp marks this device's entry as changed before the list is
                    // sent.
                    HuePlusSettings[whichHuePlus].UpdateDate = DateTime.UtcNow;

                    // The whole HuePlus list is sent, not just this device, and the call is not
                    // awaited.
                    if (MainWindow.IfConnectingToRealtimeServer)
                        _connection.Invoke("UpdateServerHuePlusPowerOnOff", HuePlusSettings);
                }
                else
                {
                    ToggleLedGrids(selectLedOnOff);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Swaps which of the two grids is shown without touching settings or the server. The
        /// debounced handlers call it for clicks that fall inside their window.
        /// </summary>
        private static void ToggleLedGrids(LedOnOff ledBtn)
        {
            if (ledBtn.OnGrid.Visibility == Visibility.Visible)
            {
                ledBtn.OnGrid.Visibility = Visibility.Hidden;
                ledBtn.OffGrid.Visibility = Visibility.Visible;
            }
            else
            {
                ledBtn.OnGrid.Visibility = Visibility.Visible;
                ledBtn.OffGrid.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Rebuilds LumiH7 cards only when the device count changed, then always refreshes their
        /// labels and buttons. Only the old LumiH7 cards are removed, because KrakenPanel also
        /// holds KrakenX and Kraken cards. Buttons start from LumiH7Settings[i], so that list needs
        /// at least lumiCounts entries.
        /// </summary>
        private void BuildLumiViewComponent(MyComputer computerdata, int lumiCounts)
        {
            try
            {
                if (_allLumiH7ViewComponent == null || _allLumiH7ViewComponent.Length != lumiCounts)
                {
                    if (_allLumiH7ViewComponent != null)
                        foreach (var oldComponent in _allLumiH7ViewComponent) KrakenPanel.Children.Remove(oldComponent);
                    _allLumiH7ViewComponent = new LightingViewKrakenX[lumiCounts];
                    LumiH7Update = new DateTime[lumiCounts];
                    for (int i = 0; i < lumiCounts; i++)
                    {
                        LumiH7Update[i] = new DateTime();
                        _allLumiH7ViewComponent[i] = new LightingViewKrakenX();
                        _allLumiH7ViewComponent[i].InitialLumiLogo();
                        // The title is a fixed literal rather than a hardware name, unlike the
                        // KrakenX cards.
                        _allLumiH7ViewComponent[i].ComponentTitle.Content = "CRYORIG H7 QUAD LUMI ";
                        // Name suffixes carry index i. LumiComponent_Click and
                        // LumiH7LedOnffMouseLeftButtonDown parse them back, so a changed prefix
                        // must be changed there too.
                        _allLumiH7ViewComponent[i].EditButton.Name = "EditButton" + i;
                        _allLumiH7ViewComponent[i].EditButton.MouseLeftButtonDown += LumiComponent_Click;
                        _allLumiH7ViewComponent[i].LogoOnOffButton.Name = "LumiLogoLed" + i;
                        SetLedOnOff(_allLumiH7ViewComponent[i].LogoOnOffButton,
                            LumiH7Settings[i].LightingPage.Channels.LogoLed.IsLedOnOff);
                        _allLumiH7ViewComponent[i].LogoOnOffButton.MouseLeftButtonDown += LumiH7LedOnffMouseLeftButtonDown;

                        _allLumiH7ViewComponent[i].RingOnOffButton.Name = "LumiRingLed" + i;
                        SetLedOnOff(_allLumiH7ViewComponent[i].RingOnOffButton,
                            LumiH7Settings[i].LightingPage.Channels.RingLed.IsLedOnOff);
                        _allLumiH7ViewComponent[i].RingOnOffButton.MouseLeftButtonDown += LumiH7LedOnffMouseLeftButtonDown;
                        _allLumiH7ViewComponent[i].ChangeLanguage();
                        KrakenPanel.Children.Add(_allLumiH7ViewComponent[i]);
                    }
                    // Layout is recomputed over every child in KrakenPanel, including cards of the
                    // other two families.
                    InitialKrakenPanelChildrenSize(KrakenPanel);
                    KrakenPanel.Visibility = Visibility.Visible;
                }

                RefreshLumiH7ViewComponent();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same rebuild rule as the LumiH7 builder. Here the title comes from each hardware entry's
        /// Name, so KrakenX_Cooler must be at least krakenX_Counts long.
        /// </summary>
        private void BuildKrakenX_ViewComponent(MyComputer computerdata, int krakenX_Counts)
        {
            try
            {
                if (_allKrakenXViewComponent == null || _allKrakenXViewComponent.Length != krakenX_Counts)
                {
                    if (_allKrakenXViewComponent != null)
                        foreach (var oldComponent in _allKrakenXViewComponent) KrakenPanel.Children.Remove(oldComponent);
                    _allKrakenXViewComponent = new LightingViewKrakenX[krakenX_Counts];
                    krakenXUpdate = new DateTime[krakenX_Counts];
                    for (int i = 0; i < krakenX_Counts; i++)
                    {
                        krakenXUpdate[i] = new DateTime();
                        _allKrakenXViewComponent[i] = new LightingViewKrakenX();
                        _allKrakenXViewComponent[i].ComponentTitle.Content = "KRAKEN " +
                                                                             computerdata.KrakenX_Cooler[i].Name;
                        _allKrakenXViewComponent[i].EditButton.Name = "EditButton" + i;
                        _allKrakenXViewComponent[i].EditButton.MouseLeftButtonDown += KrakenX_Component_Click;
                        // Names such as "KrakenXLogoLed0" and "KrakenXRingLed0" tell
                        // KrakenX_LedOnffMouseLeftButtonDown both the index and which channel was
                        // clicked.
                        _allKrakenXViewComponent[i].LogoOnOffButton.Name = "KrakenXLogoLed" + i;
                        SetLedOnOff(_allKrakenXViewComponent[i].LogoOnOffButton,
                            KrakenX_Settings[i].LightingPage.Channels.LogoLed.IsLedOnOff);
                        _allKrakenXViewComponent[i].LogoOnOffButton.MouseLeftButtonDown +=
                            KrakenX_LedOnffMouseLeftButtonDown;

                        _allKrakenXViewComponent[i].RingOnOffButton.Name = "KrakenXRingLed" + i;
                        SetLedOnOff(_allKrakenXViewComponent[i].RingOnOffButton,
                            KrakenX_Settings[i].LightingPage.Channels.RingLed.IsLedOnOff);
                        _allKrakenXViewComponent[i].RingOnOffButton.MouseLeftButtonDown +=
                            KrakenX_LedOnffMouseLeftButtonDown;
                        _allKrakenXViewComponent[i].ChangeLanguage();
                        KrakenPanel.Children.Add(_allKrakenXViewComponent[i]);
                    }
                    InitialKrakenPanelChildrenSize(KrakenPanel);
                    KrakenPanel.Visibility = Visibility.Visible;
                }
                RefreshKrakenX_ViewComponent();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void KrakenX_LedOnffMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                LedOnOff ethis = (LedOnOff) sender;
                string ledName = ethis.Name;
                // Both prefixes are removed to get the index; for example, "KrakenXRingLed2"
                // becomes "2". Any name not containing the logo prefix is treated as the ring
                // button below.
                int whichKrakenX = int.Parse(ledName.Replace("KrakenXLogoLed", "").Replace("KrakenXRingLed", ""));
                // Uses the same 500 ms per-device window as HuePlus. Clicks inside it only swap
                // the grids.
                if ((DateTime.Now.Subtract(krakenXUpdate[whichKrakenX])).TotalMilliseconds > 500)
                {
                    krakenXUpdate[whichKrakenX] = System.DateTime.Now;
                    if (ledName.Contains("KrakenXLogoLed"))
                    {
                        if (ethis.OnGrid.Visibility == Visibility.Visible)
                            KrakenX_Settings[whichKrakenX].LightingPage.Channels.LogoLed.IsLedOnOff = 0;
                        else KrakenX_Settings[whichKrakenX].LightingPage.Channels.LogoLed.IsLedOnOff = 1;
                    }
                    else
                    {
                        if (ethis.OnGrid.Visibility == Visibility.Visible)
                            KrakenX_Settings[whichKrakenX].LightingPage.Channels.RingLed.IsLedOnOff = 0;
                        else KrakenX_Settings[whichKrakenX].LightingPage.Channels.RingLed.IsLedOnOff = 1;
                    }

                    // The detail page stamps the update time, instead of this handler setting
                    // UpdateDate directly. The whole KrakenX list is then sent with the extra true
                    // argument.
                    KrakenXLightingPage.RefreshUpdateTime(KrakenX_Settings);

                    if (MainWindow.IfConnectingToRealtimeServer)
                        _connection.Invoke("UpdateServerKrakenXLightingSetting", KrakenX_Settings, true);
                }
                else
                {
                    ToggleLedGrids(ethis);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void LumiH7LedOnffMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                LedOnOff ethis = (LedOnOff) sender;
                string ledName = ethis.Name;
                // For example, "LumiLogoLed1" becomes "1". The index must be valid in both
                // LumiH7Update and LumiH7Settings.
                int whichLumi = int.Parse(ledName.Replace("LumiLogoLed", "").Replace("LumiRingLed", ""));
                if ((DateTime.Now.Subtract(LumiH7Update[whichLumi])).TotalMilliseconds > 500)
                {
                    LumiH7Update[whichLumi] = System.DateTime.Now;
                    if (ledName.Contains("LumiLogoLed"))
                    {
                        if (ethis.OnGrid.Visibility == Visibility.Visible)
                            LumiH7Settings[whichLumi].LightingPage.Channels.LogoLed.IsLedOnOff = 0;
                        else LumiH7Settings[whichLumi].LightingPage.Channels.LogoLed.IsLedOnOff = 1;
                    }
                    else
                    {
                        if (ethis.OnGrid.Visibility == Visibility.Visible)
                            LumiH7Settings[whichLumi].LightingPage.Channels.RingLed.IsLedOnOff = 0;
                        else LumiH7Settings[whichLumi].LightingPage.Channels.RingLed.IsLedOnOff = 1;
                    }

                    // As for KrakenX, the detail page stamps the time, and the whole LumiH7 list
                    // is sent with the extra true argument.
                    LumiH7LightingPage.RefreshUpdateTime(LumiH7Settings);

                    if (MainWindow.IfConnectingToRealtimeServer)
                        _connection.Invoke("UpdateServerLumiH7LightingSetting", LumiH7Settings, true);
                }
                else
                {
                    ToggleLedGrids(ethis);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Drives the button through its own grid click handlers with null sender and arguments, so
        /// those handlers must accept nulls. A value of 0 invokes the OffGrid handler, and any
        /// non-zero value invokes the OnGrid handler.
        /// </summary>
        public static void SetLedOnOff(LedOnOff ledBtn, byte ledOnOff)
        {
            try
            {
                if (ledOnOff == 0)
                    ledBtn.OffGrid_MouseLeftButtonDown(null, null);
                else
                    ledBtn.OnGrid_MouseLeftButtonDown(null, null);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Lays out the HuePlus panel's children two per row at a fixed width of 664. Paired cards
        /// get (664 - 10) / 2 = 327 each, separated by a 10-unit right margin on the left card. An
        /// odd last card spans the full 664 with no margin. Unlike the Kraken panel, no height is
        /// set.
        /// </summary>
        private void InitialHuePlusChildrenSize(WrapPanel componentPanel, LightingViewHuePlus[] allComponent)
        {
            try
            {
                componentPanel.Width = 664;

                // heightRow is the index of the last row, ceil(count / 2) - 1. For example, 5
                // children give 3 - 1 = 2: rows 0 and 1 hold pairs, and row 2 holds one card.
                var heightRow = Convert.ToInt16(Math.Ceiling(componentPanel.Children.Count/2.0)) - 1;

                int countBegin = 0;
                for (int i = 0; i <= heightRow; i++)
                {
                    if (i == heightRow)
                    {
                        // An even count means the last row is a full pair; otherwise it holds the
                        // single leftover card.
                        if (componentPanel.Children.Count%2 == 0)
                        {
                            var componetWidth = (int) (componentPanel.Width - 10)/2;
                            InitialComponentSize((UserControl) componentPanel.Children[countBegin],
                                new Thickness(0, 0, 10, 10), componetWidth);
                            InitialComponentSize((UserControl) componentPanel.Children[countBegin + 1],
                                new Thickness(0, 0, 0, 10), componetWidth);
                        }
                        else
                        {
                            InitialComponentSize((UserControl) componentPanel.Children[countBegin], new Thickness(0),
                                (int) componentPanel.Width);
                        }
                    }
                    else
                    {
                        var componetWidth = (int) (componentPanel.Width - 10)/2;
                        InitialComponentSize((UserControl) componentPanel.Children[countBegin],
                            new Thickness(0, 0, 10, 10), componetWidth);
                        InitialComponentSize((UserControl) componentPanel.Children[countBegin + 1],
                            new Thickness(0, 0, 0, 10), componetWidth);
                        // countBegin moves past the two cards just sized, so it always points at
                        // the first card of the next row.
                        countBegin += 2;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Uses the same two-per-row layout as the HuePlus sizing, but over the shared KrakenPanel,
        /// and it also sets the panel height from the number of rows.
        /// </summary>
        private void InitialKrakenPanelChildrenSize(WrapPanel componentPanel)
        {
            try
            {
                componentPanel.Width = 664;

                var heightRow = Convert.ToInt16(Math.Ceiling(componentPanel.Children.Count/2.0)) - 1;
                // A single row is 190 high. Otherwise the height is 180 + 200 per extra row - 10.
                // For example, 3 children give heightRow 1, so 180 + 200 - 10 = 370; 5 children
                // give heightRow 2, so 180 + 400 - 10 = 570.
                componentPanel.Height = (heightRow == 0) ? 190 : 180 + (heightRow*190 + heightRow*10) - 10;

                int countBegin = 0;
                for (int i = 0; i <= heightRow; i++)
                {
                    if (i == heightRow)
                    {
                        if (componentPanel.Children.Count%2 == 0)
                        {
                            var componetWidth = (int) (componentPanel.Width - 10)/2;
                            InitialComponentSize((UserControl) componentPanel.Children[countBegin],
                                new Thickness(0, 0, 10, 10), componetWidth);
                            InitialComponentSize((UserControl) componentPanel.Children[countBegin + 1],
                                new Thickness(0, 0, 0, 10), componetWidth);
                        }
                        else
                        {
                            InitialComponentSize((UserControl) componentPanel.Children[countBegin], new Thickness(0),
                                (int) componentPanel.Width);
                        }
                    }
                    else
                    {
                        var componetWidth = (int) (componentPanel.Width - 10)/2;
                        InitialComponentSize((UserControl) componentPanel.Children[countBegin],
                            new Thickness(0, 0, 10, 10), componetWidth);
                        InitialComponentSize((UserControl) componentPanel.Children[countBegin + 1],
                            new Thickness(0, 0, 0, 10), componetWidth);
                        countBegin += 2;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void InitialComponentSize(UserControl component, Thickness margin, int componentWidth)
        {
            component.Width = componentWidth;
            component.Margin = margin;
        }

        /// <summary>
        /// Builds nothing until every HuePlus entry reports AllChannelStatus with a Channel2 whose
        /// Type is set. An incomplete snapshot returns before touching the panel, and the card
        /// refresh at the end is skipped too, until a later snapshot is complete.
        /// </summary>
        private void BuildHuePlusViewComponent(int huePlusCounts, HuePlus[] huePlusData)
        {
            try
            {
                if (huePlusData.Length <= 0)
                    return;
                for (int i = 0; i < huePlusData.Length; i++)
                {
                    if (huePlusData[i].AllChannelStatus == null || huePlusData[i].AllChannelStatus.Channel2 == null ||
                        huePlusData[i].AllChannelStatus.Channel2.Type == null)
                        return;
                }

                if (_allHuePlusViewComponent == null || _allHuePlusViewComponent.Length != huePlusCounts)
                {
                    // The whole panel is cleared because, unlike KrakenPanel, it holds only
                    // HuePlus cards.
                    HuePlusPanel.Children.Clear();
                    _allHuePlusViewComponent = new LightingViewHuePlus[huePlusCounts];
                    huePlusUpdate = new DateTime[huePlusCounts];
                    for (int i = 0; i < huePlusCounts; i++)
                    {
                        huePlusUpdate[i] = new DateTime();
                        _allHuePlusViewComponent[i] = new LightingViewHuePlus();
                        // Each card builds its channel layout from its own hardware entry, so
                        // huePlusData must have at least huePlusCounts entries.
                        _allHuePlusViewComponent[i].BuildChannelComponent(huePlusData[i]);
                        _allHuePlusViewComponent[i].EditButton.Name = "EditButton" + i;
                        _allHuePlusViewComponent[i].EditButton.MouseLeftButtonDown += HueComponent_Click;

                        _allHuePlusViewComponent[i].DeviceOnOffButton.Name = "DeviceOnOff" + i;
                        // The device-wide button takes DeviceLedOnfOff, while the two channel
                        // buttons take the LogoLed and RingLed bytes.
                        SetLedOnOff(_allHuePlusViewComponent[i].DeviceOnOffButton, HuePlusSettings[i].DeviceLedOnfOff);
                        _allHuePlusViewComponent[i].DeviceOnOffButton.MouseLeftButtonDown +=
                            HuePlusLedOnffMouseLeftButtonDown;

                        _allHuePlusViewComponent[i].Channel1OnOffButton.Name = "Channel1" + i;
                        SetLedOnOff(_allHuePlusViewComponent[i].Channel1OnOffButton,
                            HuePlusSettings[i].LightingPage.Channels.LogoLed.IsLedOnOff);
                        _allHuePlusViewComponent[i].Channel1OnOffButton.MouseLeftButtonDown +=
                            HuePlusLedOnffMouseLeftButtonDown;

                        _allHuePlusViewComponent[i].Channel2OnOffButton.Name = "Channel2" + i;
                        SetLedOnOff(_allHuePlusViewComponent[i].Channel2OnOffButton,
                            HuePlusSettings[i].LightingPage.Channels.RingLed.IsLedOnOff);
                        _allHuePlusViewComponent[i].Channel2OnOffButton.MouseLeftButtonDown +=
                            HuePlusLedOnffMouseLeftButtonDown;

                        _allHuePlusViewComponent[i].ChangeLanguage();
                        HuePlusPanel.Children.Add(_allHuePlusViewComponent[i]);
                    }
                    HuePlusPanel.Visibility = Visibility.Visible;
                    // Sizing reads Children.Count, so it has to run after the loop has added every
                    // card.
                    InitialHuePlusChildrenSize(HuePlusPanel, _allHuePlusViewComponent);
                }

                RefreshHuePlusViewComponent();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Creates the sync card only while SyncPanel is still collapsed; later calls reuse it and
        /// only resync its button. SyncEnable true maps to byte 0, the value device buttons store
        /// when OnGrid is visible. Every device card's edit button then takes the sync button's
        /// OffGrid visibility, so it is hidden whenever OffGrid is hidden.
        /// </summary>
        private void BuildSynViewComponent(int counts)
        {
            if (SyncPanel.Visibility == Visibility.Collapsed)
            {
                _synCompoent = new LightingViewSyn();
                SyncPanel.Visibility = Visibility.Visible;
                SyncPanel.Children.Add(_synCompoent);
                _synCompoent.ChangeLanguage();
                _synCompoent.EditButton.MouseLeftButtonDown += SyncComponent_Click;
                _synCompoent.OnOffButton.MouseLeftButtonDown += SyncLedOnffMouseLeftButtonDown;
            }
            var syncEnable = TuningSettings.AllComponentSyncSettings.LightingSync.SyncEnable ? (byte) 0 : (byte) 1;
            SetLedOnOff(_synCompoent.OnOffButton, syncEnable);
            TurnOnOggAllComponentsEditBtn(_synCompoent.OnOffButton.OffGrid.Visibility);

            // Remembering the count stops the hardware NotifyUpdate from calling this again until
            // the server reports a different count.
            totalSynCounts = counts;
        }

        /// <summary>
        /// Treats a hidden OffGrid as sync enabled, stores that flag with a UTC timestamp in the
        /// shared TuningSettings, and pushes LightingSync to the server when connected. Unlike the
        /// device buttons, this handler has no debounce.
        /// </summary>
        private void SyncLedOnffMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var syncUpdateTime = DateTime.UtcNow;
                // Edit-button visibility and the stored flag both read the same OffGrid
                // visibility, so the card edit buttons always agree with the flag written below.
                TurnOnOggAllComponentsEditBtn(_synCompoent.OnOffButton.OffGrid.Visibility);

                bool syncEnable = false;
                if (_synCompoent.OnOffButton.OffGrid.Visibility == Visibility.Hidden)
                {
                    syncEnable = true;
                }

                TuningSettings.AllComponentSyncSettings.LightingSync.SyncEnable = syncEnable;
                TuningSettings.AllComponentSyncSettings.LightingSync.UpdateDate = syncUpdateTime;

                if (MainWindow.IfConnectingToRealtimeServer)
                    _connection.Invoke("UpdateServerSyncLightingSetting",
                        TuningSettings.AllComponentSyncSettings.LightingSync, true);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Applies one visibility to the edit button of every built card in all four families.
        /// Families whose card array is still null are skipped.
        /// </summary>
        private void TurnOnOggAllComponentsEditBtn(Visibility visible)
        {
            if (_allKrakenXViewComponent != null)
            {
                for (int i = 0; i < _allKrakenXViewComponent.Length; i++)
                {
                    _allKrakenXViewComponent[i].EditButton.Visibility = visible;
                }
            }
            if (_allHuePlusViewComponent != null)
            {
                for (int i = 0; i < _allHuePlusViewComponent.Length; i++)
                {
                    _allHuePlusViewComponent[i].EditButton.Visibility = visible;
                }
            }
            if (_allLumiH7ViewComponent != null)
            {
                for (int i = 0; i < _allLumiH7ViewComponent.Length; i++)
                {
                    _allLumiH7ViewComponent[i].EditButton.Visibility = visible;
                }
            }
            if (_allKrakenViewComponent != null)
            {
                for (int i = 0; i < _allKrakenViewComponent.Length; i++)
                {
                    _allKrakenViewComponent[i].EditButton.Visibility = visible;
                }
            }
        }

        /// <summary>
        /// Loads the current LightingSync settings and the connection into the sync detail page and
        /// translates it before the caller shows it.
        /// </summary>
        private void CheckAllSyncModeStatus()
        {
            SyncLightingPage.InitialzeUI(TuningSettings.AllComponentSyncSettings.LightingSync, _connection);
            SyncLightingPage.ChangeLanguage();
        }

        /// <summary>
        /// Same rebuild rule as the other KrakenPanel families. A Kraken card has only a logo
        /// button, and its handler writes both the logo and ring values from it.
        /// </summary>
        private void BuildKrakenViewComponent(int krakenCounts)
        {
            try
            {
                if (_allKrakenViewComponent == null || _allKrakenViewComponent.Length != krakenCounts)
                {
                    if (_allKrakenViewComponent != null)
                        foreach (var oldComponent in _allKrakenViewComponent) KrakenPanel.Children.Remove(oldComponent);
                    _allKrakenViewComponent = new LightingViewKraken[krakenCounts];
                    krakenUpdate = new DateTime[krakenCounts];
                    for (int i = 0; i < krakenCounts; i++)
                    {
                        krakenUpdate[i] = new DateTime();
                        _allKrakenViewComponent[i] = new LightingViewKraken();
                        _allKrakenViewComponent[i].EditButton.Name = "EditButton" + i;
                        _allKrakenViewComponent[i].EditButton.MouseLeftButtonDown += KrakenComponent_Click;
                        // The "KrakenLogoLed" prefix is the only one
                        // Kraken_LedOnffMouseLeftButtonDown removes, so the name must keep exactly
                        // this form.
                        _allKrakenViewComponent[i].LogoOnOffButton.Name = "KrakenLogoLed" + i;
                        SetLedOnOff(_allKrakenViewComponent[i].LogoOnOffButton,
                            Kraken_Settings[i].LightingPage.Channels.LogoLed.IsLedOnOff);
                        _allKrakenViewComponent[i].LogoOnOffButton.MouseLeftButtonDown +=
                            Kraken_LedOnffMouseLeftButtonDown;
                        _allKrakenViewComponent[i].ChangeLanguage();
                        KrakenPanel.Children.Add(_allKrakenViewComponent[i]);
                    }
                    InitialKrakenPanelChildrenSize(KrakenPanel);
                    KrakenPanel.Visibility = Visibility.Visible;
                }

                RefreshKrakenViewComponent();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void Kraken_LedOnffMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                LedOnOff ethis = (LedOnOff) sender;
                string ledName = ethis.Name;
                int whichKraken = int.Parse(ledName.Replace("KrakenLogoLed", ""));
                // Uses a 1000 ms window, twice that of the other families, before another click on
                // the same device is accepted.
                if ((DateTime.Now.Subtract(krakenUpdate[whichKraken])).TotalMilliseconds > 1000)
                {
                    krakenUpdate[whichKraken] = System.DateTime.Now;
                    // One button sets both channels together: OnGrid visible stores 0 in logo and
                    // ring, and anything else stores 1 in both.
                    if (ethis.OnGrid.Visibility == Visibility.Visible)
                    {
                        Kraken_Settings[whichKraken].LightingPage.Channels.LogoLed.IsLedOnOff = 0;
                        Kraken_Settings[whichKraken].LightingPage.Channels.RingLed.IsLedOnOff = 0;
                    }
                    else
                    {
                        Kraken_Settings[whichKraken].LightingPage.Channels.LogoLed.IsLedOnOff = 1;
                        Kraken_Settings[whichKraken].LightingPage.Channels.RingLed.IsLedOnOff = 1;
                    }
                    KrakenLightingPage.RefreshUpdateTime(Kraken_Settings);

                    // The whole Kraken list is sent without the extra flag that the KrakenX and
                    // LumiH7 pushes pass.
                    if (MainWindow.IfConnectingToRealtimeServer)
                        _connection.Invoke("UpdateServerKrakenSetting", Kraken_Settings);
                }
                else
                {
                    ToggleLedGrids(ethis);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        #region EditBtnClickEvent

        /// <summary>
        /// The index comes from the Label Name "EditButton" + i set by BuildHuePlusViewComponent.
        /// The detail page receives the whole list, the hardware snapshot, the index and the
        /// connection before the view is swapped.
        /// </summary>
        private void HueComponent_Click(object sender, RoutedEventArgs e)
        {
            IsEditPageOpen = true;

            int whichComponet = int.Parse(((Label) sender).Name.Replace("EditButton", ""));

            HuePlusLightingPage.InitialzeUI(HuePlusSettings, Computerdata, whichComponet, _connection);
            LightingViewPage.Visibility = Visibility.Collapsed;
            LightingDetailPage.Visibility = Visibility.Visible;
            HuePlusLightingPage.Visibility = Visibility.Visible;
            BackToViewButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The Kraken detail page is initialized without the hardware snapshot, unlike the HuePlus,
        /// KrakenX and LumiH7 pages.
        /// </summary>
        private void KrakenComponent_Click(object sender, MouseButtonEventArgs e)
        {
            IsEditPageOpen = true;

            var whichComponet = int.Parse(((Label) sender).Name.Replace("EditButton", ""));
            KrakenLightingPage.InitialzeUI(Kraken_Settings, whichComponet, _connection);

            LightingViewPage.Visibility = Visibility.Collapsed;
            LightingDetailPage.Visibility = Visibility.Visible;
            KrakenLightingPage.Visibility = Visibility.Visible;
            BackToViewButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Edit labels of every family share the "EditButton" prefix, so the index alone, without
        /// the handler it is wired to, identifies the card within its family.
        /// </summary>
        private void KrakenX_Component_Click(object sender, RoutedEventArgs e)
        {
            IsEditPageOpen = true;

            var whichComponet = int.Parse(((Label) sender).Name.Replace("EditButton", ""));
            KrakenXLightingPage.InitialzeUI(KrakenX_Settings, Computerdata, whichComponet, _connection);

            LightingViewPage.Visibility = Visibility.Collapsed;
            LightingDetailPage.Visibility = Visibility.Visible;
            KrakenXLightingPage.Visibility = Visibility.Visible;
            BackToViewButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// LumiH7 detail setup mirrors KrakenX: list, snapshot, index and connection.
        /// </summary>
        private void LumiComponent_Click(object sender, RoutedEventArgs e)
        {
            IsEditPageOpen = true;
            var whichComponet = int.Parse(((Label) sender).Name.Replace("EditButton", ""));
            LumiH7LightingPage.InitialzeUI(LumiH7Settings, Computerdata, whichComponet, _connection);

            LightingViewPage.Visibility = Visibility.Collapsed;
            LightingDetailPage.Visibility = Visibility.Visible;
            LumiH7LightingPage.Visibility = Visibility.Visible;
            BackToViewButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The sync detail page is filled from TuningSettings rather than a device list, then shown
        /// the same way as the device pages.
        /// </summary>
        private void SyncComponent_Click(object sender, MouseButtonEventArgs e)
        {
            IsEditPageOpen = true;
            CheckAllSyncModeStatus();

            LightingViewPage.Visibility = Visibility.Collapsed;
            LightingDetailPage.Visibility = Visibility.Visible;
            SyncLightingPage.Visibility = Visibility.Visible;
            BackToViewButton.Visibility = Visibility.Visible;
        }

        #endregion

        #region UpdateUiSetting

        /// <summary>
        /// Sync component count the sync card was last built for. It is 0 until the first build,
        /// and builds need a count above 1, so the first qualifying count always differs.
        /// </summary>
        private int totalSynCounts = 0;

        /// <summary>
        /// Card labels show the shared sync mode when sync is active, meaning the sync card exists,
        /// its OnGrid is visible and LightingSync.SyncEnable is true. In that case channel 0 of the
        /// sync LightingPage is used. Otherwise the card shows its own tab and channel selection.
        /// </summary>
        private void RefreshComponentsViewUi(LightingStucture lightingPage, string whichTabSelect, int whichChannelSelect,
            Label channel1, Label channel2)
        {
            try
            {
                if (_synCompoent != null && _synCompoent.OnOffButton.OnGrid.Visibility == Visibility.Visible &&
                    TuningSettings.AllComponentSyncSettings.LightingSync != null &&
                    TuningSettings.AllComponentSyncSettings.LightingSync.SyncEnable)
                {
                    var syncLightingPage = TuningSettings.AllComponentSyncSettings.LightingSync.LightingPage;
                    lightingCommon.UpdateModeName(syncLightingPage, syncLightingPage.WhichTabSelect, 0, channel1,
                        channel2);
                }
                else
                {
                    lightingCommon.UpdateModeName(lightingPage, whichTabSelect, whichChannelSelect, channel1, channel2);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Walks the cards, not the settings, so HuePlusSettings must be at least as long as the
        /// card array. Only the two channel buttons are synced here, not the device-wide button.
        /// </summary>
        private void RefreshHuePlusViewComponent()
        {
            try
            {
                if (_allHuePlusViewComponent != null && _allHuePlusViewComponent.Length > 0)
                {
                    for (int i = 0; i < _allHuePlusViewComponent.Length; i++)
                    {
                        var whichTabSelect = HuePlusSettings[i].LightingPage.WhichTabSelect;
                        RefreshComponentsViewUi(HuePlusSettings[i].LightingPage, whichTabSelect,
                            HuePlusSettings[i].WhichChannelSelect, _allHuePlusViewComponent[i].Channel1ModeLabel,
                            _allHuePlusViewComponent[i].Channel2ModeLabel);
                        RefrefshLedOnOff(_allHuePlusViewComponent[i].Channel1OnOffButton,
                            HuePlusSettings[i].LightingPage.Channels.LogoLed.IsLedOnOff);
                        RefrefshLedOnOff(_allHuePlusViewComponent[i].Channel2OnOffButton,
                            HuePlusSettings[i].LightingPage.Channels.RingLed.IsLedOnOff);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// KrakenX refresh updates only the mode labels; its LED buttons keep whatever state they
        /// were built with or clicked to.
        /// </summary>
        private void RefreshKrakenX_ViewComponent()
        {
            try
            {
                if (_allKrakenXViewComponent != null && _allKrakenXViewComponent.Length > 0)
                {
                    for (int i = 0; i < _allKrakenXViewComponent.Length; i++)
                    {
                        var whichTabSelect = KrakenX_Settings[i].LightingPage.WhichTabSelect;
                        RefreshComponentsViewUi(KrakenX_Settings[i].LightingPage, whichTabSelect,
                            KrakenX_Settings[i].WhichChannelSelect, _allKrakenXViewComponent[i].LogoModeLabel,
                            _allKrakenXViewComponent[i].RingModeLabel);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Besides labels, this refresh re-attaches the LED handlers and resyncs both LED buttons
        /// from LumiH7Settings.
        /// </summary>
        private void RefreshLumiH7ViewComponent()
        {
            try
            {
                if (_allLumiH7ViewComponent != null && _allLumiH7ViewComponent.Length > 0)
                {
                    for (int i = 0; i < _allLumiH7ViewComponent.Length; i++)
                    {
                        var whichTabSelect = LumiH7Settings[i].LightingPage.WhichTabSelect;
                        RefreshComponentsViewUi(LumiH7Settings[i].LightingPage, whichTabSelect,
                            LumiH7Settings[i].WhichChannelSelect, _allLumiH7ViewComponent[i].LogoModeLabel,
                            _allLumiH7ViewComponent[i].RingModeLabel);

                        // Removing before adding keeps each button at the subscription count it
                        // had before the refresh, even though refreshes repeat.
                        _allLumiH7ViewComponent[i].LogoOnOffButton.MouseLeftButtonDown -=
                            LumiH7LedOnffMouseLeftButtonDown;
                        _allLumiH7ViewComponent[i].LogoOnOffButton.MouseLeftButtonDown +=
                            LumiH7LedOnffMouseLeftButtonDown;
                        _allLumiH7ViewComponent[i].RingOnOffButton.MouseLeftButtonDown -=
                            LumiH7LedOnffMouseLeftButtonDown;
                        _allLumiH7ViewComponent[i].RingOnOffButton.MouseLeftButtonDown +=
                            LumiH7LedOnffMouseLeftButtonDown;

                        RefrefshLedOnOff(_allLumiH7ViewComponent[i].LogoOnOffButton,
                            LumiH7Settings[i].LightingPage.Channels.LogoLed.IsLedOnOff);
                        RefrefshLedOnOff(_allLumiH7ViewComponent[i].RingOnOffButton,
                            LumiH7Settings[i].LightingPage.Channels.RingLed.IsLedOnOff);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Kraken labels are composed here instead of through RefreshComponentsViewUi, so sync mode
        /// never replaces a Kraken card's own mode name.
        /// </summary>
        private void RefreshKrakenViewComponent()
        {
            try
            {
                if (_allKrakenViewComponent != null && _allKrakenViewComponent.Length > 0)
                {
                    for (int i = 0; i < _allKrakenViewComponent.Length; i++)
                    {
                        var whichTabSelect = Kraken_Settings[i].LightingPage.WhichTabSelect;
                        // The returned array holds the mode name first and the profile name
                        // second, and the label joins them as "mode - profile" after translating
                        // each part.
                        var modeName = lightingCommon.GetModeNameInfo(Kraken_Settings[i].LightingPage, whichTabSelect, 0);
                        // "BREATHING" is shown as "BLINKING" on Kraken cards before translation.
                        if (modeName[0] == "BREATHING") modeName[0] = "BLINKING";
                        _allKrakenViewComponent[i].LogoModeLabel.Content = lightingCommon.TranslateModeLanguage(modeName[0]) +
                                                                           " - " +
                                                                           lightingCommon.TranslateDefaultProfileLanguage(
                                                                               modeName[1]);
                        RefrefshLedOnOff(_allKrakenViewComponent[i].LogoOnOffButton,
                            Kraken_Settings[i].LightingPage.Channels.LogoLed.IsLedOnOff);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Calls SetLedOnOff only when the displayed state disagrees with the stored byte: 0
        /// expects OnGrid Visible, and anything else expects it Hidden. For example, byte 1 with
        /// OnGrid Visible leads to SetLedOnOff(button, 1). Matching buttons are left alone, so
        /// their grid handlers do not run on every refresh.
        /// </summary>
        private void RefrefshLedOnOff(LedOnOff ledBtn, byte ledOnOff)
        {
            try
            {
                var dataVisibility = (ledOnOff == 0) ? Visibility.Visible : Visibility.Hidden;
                if (ledBtn.OnGrid.Visibility != dataVisibility)
                {
                    SetLedOnOff(ledBtn, ledOnOff);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        #endregion

        /// <summary>
        /// Returns to the card overview and hides every detail child, so the next edit click shows
        /// only its own page. The flag is cleared before the tracker records the LightingTab
        /// action, which happens only when an edit page was open.
        /// </summary>
        private void BackToViewButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BackToViewButton.Visibility = Visibility.Hidden;
            LightingDetailPage.Visibility = Visibility.Hidden;
            LightingViewPage.Visibility = Visibility.Visible;

            try
            {
                for (int i = 0; i < LightingDetailPage.Children.Count; i++)
                {
                    LightingDetailPage.Children[i].Visibility = Visibility.Hidden;
                }
                if (IsEditPageOpen)
                {
                    IsEditPageOpen = false;
                    SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.LightingTab, true);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Tracker bookkeeping runs only while some account is logged in and the main window is
        /// visible. With no edit page open, a TuningTab previous action is recorded with false.
        /// Then preActionIndex -1 records LightingTab with true, and any other value records that
        /// index with false; preActionIndex is read again after the first call. With an edit page
        /// open, only a TuningTab previous action is recorded.
        /// </summary>
        private void LightingViewPage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible)
                {
                    if (!IsEditPageOpen)
                    {
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.TuningTab)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.TuningTab, false);
                        }
                        if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.LightingTab, true);
                        }
                        else
                        {
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                        }
                    }
                    else if (SetGraph2.MainWindow._CamTracker.preActionIndex == CAMTrackerActionIndex.TuningTab)
                    {
                        SetGraph2.MainWindow._CamTracker.RecordTimeAction(CAMTrackerActionIndex.TuningTab, false);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
    }
}
