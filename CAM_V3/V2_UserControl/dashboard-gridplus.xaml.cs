/*
 * Shows a dashboard tile for Grid fan hubs, one hub at a time, with wattage and fan-speed readings
 * taken from a MyComputer snapshot and a mode picker bound to the shared CoolingPage.GridSettings
 * list. Every control exists twice, a Small and a Big layout, and the code keeps both copies in
 * sync while FullGrid_SizeChanged decides by width which one is visible. RefreshRevUI resolves
 * _settingIndex for the selected hub and chooses between a per-channel Rev2 display and a
 * whole-hub Rev1 display. Most other methods index GridSettings[_settingIndex], so they rely on it
 * having run for the current hub. UpdateData pushes fresh readings, and saving a mode writes into
 * the shared settings and then notifies other pages and, when connected, the realtime server. Most
 * methods catch exceptions and post the stack trace to GlobalMessageQueue instead of rethrowing.
 */
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Dashboard_GridPlus.xaml 的互動邏輯
    /// </summary>
    public partial class Dashboard_GridPlus : UserControl
    {
        /// <summary>
        /// Number of hubs the arrows cycle through; the valid values of _whichGridSelect are 0 to
        /// GridLength - 1.
        /// </summary>
        public  int GridLength = 0;
        /// <summary>
        /// Index of the displayed hub in _data.GridFanHub, and also the key position looked up in
        /// CoolingPage.GridDataIndex by RefreshRevUI.
        /// </summary>
        private int _whichGridSelect = 0 ;
        /// <summary>
        /// UpdateDate of the matched setting when the mode combos were last synced; RefreshModeMenu
        /// does its heavier rework only when the stored date differs from this value.
        /// </summary>
        private DateTime _firstGridSettingUpdateTime;
        /// <summary>
        /// Custom-profile count the mode combos were built with, so RefreshModeMenu can tell
        /// whether items beyond the three fixed modes must be rebuilt.
        /// </summary>
        private int _firstCustomCount = 0;
        /// <summary>
        /// Latest hardware snapshot; UpdateData replaces it, and the selection handler and the
        /// channel lists read hub data from it.
        /// </summary>
        private MyComputer _data = new MyComputer();
        /// <summary>
        /// When true, FullGrid_SizeChanged leaves the Small/Big layout choice as it is.
        /// </summary>
        public bool IsMenuMode = false;
        /// <summary>
        /// Position in CoolingPage.GridSettings of the entry for the selected hub; RefreshRevUI
        /// sets it, and it falls back to 0 when no entry matches.
        /// </summary>
        private int _settingIndex = 0;

        public Dashboard_GridPlus()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Builds the tile for gridLength hubs; with one hub or fewer the switch arrows are hidden
        /// and never wired.
        /// </summary>
        public Dashboard_GridPlus(int gridLength, MyComputer data)
        {
            try
            {
                _data = data;
                this.GridLength = gridLength;
                // InitializeComponent must come before the handler wiring and the label updates,
                // because those touch the named controls it creates.
                InitializeComponent();
                InitializeGridEvent();
                // At this point _settingIndex is still 0, so the labels follow the first settings
                // entry until InitializeModeMenuItem calls RefreshRevUI.
                ChangeLanguage();

                if (gridLength <= 1)
                {
                    BigSwithBtn.Visibility = System.Windows.Visibility.Hidden;
                    SmallSwithBtn.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    // The label is 1-based, and the first hub (index 0) is shown at start.
                    BigWhichGridLB.Content = "GRID + 1";
                    // Unsubscribing before subscribing guarantees each handler is attached once,
                    // even if this wiring runs again.
                    BigSwithBtn.PrePage.MouseLeftButtonDown -= PrePage_MouseLeftButtonDown;
                    BigSwithBtn.NextbPage.MouseLeftButtonDown -= NextbPage_MouseLeftButtonDown;
                    BigSwithBtn.PrePage.MouseLeftButtonDown += PrePage_MouseLeftButtonDown;
                    BigSwithBtn.NextbPage.MouseLeftButtonDown += NextbPage_MouseLeftButtonDown;

                    SmallWhichGridLB.Content = "GRID + 1";
                    SmallSwithBtn.PrePage.MouseLeftButtonDown -= PrePage_MouseLeftButtonDown;
                    SmallSwithBtn.NextbPage.MouseLeftButtonDown -= NextbPage_MouseLeftButtonDown;
                    SmallSwithBtn.PrePage.MouseLeftButtonDown += PrePage_MouseLeftButtonDown;
                    SmallSwithBtn.NextbPage.MouseLeftButtonDown += NextbPage_MouseLeftButtonDown;
                }

                // Runs last so the mode combos and the Rev-specific view are built after the
                // handlers and the language strings are set up; an exception earlier in the try
                // skips this step.
                InitializeModeMenuItem();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Builds both mode combos, records the snapshot that RefreshModeMenu compares against, and
        /// then applies the hub-specific view.
        /// </summary>
        private void InitializeModeMenuItem()
        {
            try
            {
                // With no settings entries the combos stay empty and nothing else is set up.
                if (CoolingPage.GridSettings.Count > 0)
                {
                    _firstCustomCount = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile.Count;
                    _firstGridSettingUpdateTime = CoolingPage.GridSettings[_settingIndex].UpdateDate;
                    // The item count is three fixed modes plus the custom profiles of channel 0;
                    // for example, 2 custom profiles give 5 items, where items 3 and 4 map to
                    // CustomProfile[0] and CustomProfile[1].
                    RefreshDefaultComboBoxToMenu(SmallComboBox, 3 + CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile.Count);
                    RefreshDefaultComboBoxToMenu(BigComboBox, 3 + CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile.Count);

                    // The combos above were filled from entry _settingIndex before RefreshRevUI
                    // recalculates it for the selected hub.
                    RefreshRevUI();
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Recreates the six Rev2 channel entries in both channel selectors and selects the first
        /// connected channel.
        /// </summary>
        public  void ReBuildRev2ChannelNameComboBox()
        {
            try
            {
                // Stays -1 when no channel is connected, which leaves both selectors with no
                // selection.
                int selectIndex = -1;
                SmallRev2ChannelSelect.Items.Clear();
                BigRev2ChannelSelect.Items.Clear();
                // Two separate arrays are needed because a WPF element can only belong to one
                // parent, so one ComboBoxItem cannot sit in both combos.
                ComboBoxItem[] items1 = new ComboBoxItem[6];
                ComboBoxItem[] items2 = new ComboBoxItem[6];
                for (int i = 0; i < 6; i++)
                {
                    items1[i] = new ComboBoxItem();
                    items1[i].Content = CoolingPage.GridSettings[_settingIndex].CoolingPage[i].Name;
                    items2[i] = new ComboBoxItem();
                    items2[i].Content = CoolingPage.GridSettings[_settingIndex].CoolingPage[i].Name;
                    // Hub arrays are offset by one: list position i reads slot i + 1, while slot 0
                    // is the hub-wide value that UpdateData shows for non-Rev2 hubs.
                    if (_data.GridFanHub[_whichGridSelect].IsChannelConnected[i+1])
                    {
                        items1[i].Height = 30;
                        items1[i].Visibility = System.Windows.Visibility.Visible;
                        items2[i].Height = 30;
                        items2[i].Visibility = System.Windows.Visibility.Visible;
                        if(selectIndex == -1) selectIndex = i;
                    }
                    else
                    {
                        // Disconnected channels are collapsed rather than left out, so a list
                        // position always equals the channel index 0 to 5 that CoolingPage[i] and
                        // the +1 offset expect.
                        items1[i].Visibility = System.Windows.Visibility.Collapsed;
                        items2[i].Visibility = System.Windows.Visibility.Collapsed;
                    }
                    SmallRev2ChannelSelect.Items.Add(items1[i]);
                    BigRev2ChannelSelect.Items.Add(items2[i]);
                }
                // For example, if only channels 3 and 5 report connected, selectIndex is 2
                // (channel 3) in both selectors.
                SmallRev2ChannelSelect.SelectedIndex = selectIndex;
                BigRev2ChannelSelect.SelectedIndex = selectIndex;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Updates channel names and connection visibility in place, so the current selection
        /// survives a data refresh.
        /// </summary>
        public void RefreshRev2ChannelNameComboBox()
        {
            try
            {
                // Acts only once ReBuildRev2ChannelNameComboBox has filled both selectors;
                // otherwise it does nothing.
                if (SmallRev2ChannelSelect.Items.Count == 6 && BigRev2ChannelSelect.Items.Count == 6)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        ((ComboBoxItem)SmallRev2ChannelSelect.Items[i]).Content = CoolingPage.GridSettings[_settingIndex].CoolingPage[i].Name;
                        ((ComboBoxItem)BigRev2ChannelSelect.Items[i]).Content = CoolingPage.GridSettings[_settingIndex].CoolingPage[i].Name;
                        // Connection state comes from the latest _data, so a channel that connects
                        // or disconnects shows up or hides on the next UpdateData.
                        if (_data.GridFanHub[_whichGridSelect].IsChannelConnected[i + 1])
                        {
                            ((ComboBoxItem)SmallRev2ChannelSelect.Items[i]).Height = 30;
                            ((ComboBoxItem)SmallRev2ChannelSelect.Items[i]).Visibility = System.Windows.Visibility.Visible;
                            ((ComboBoxItem)BigRev2ChannelSelect.Items[i]).Height = 30;
                            ((ComboBoxItem)BigRev2ChannelSelect.Items[i]).Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            ((ComboBoxItem)SmallRev2ChannelSelect.Items[i]).Visibility = System.Windows.Visibility.Collapsed;
                            ((ComboBoxItem)BigRev2ChannelSelect.Items[i]).Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Holds all channel-change logic; the Big selector only forwards its index here.
        /// </summary>
        public void SmallRev2ChannelSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // -1 occurs while the selector is cleared or has no connected channel, and every
                // index below would be invalid in that state.
                if (SmallRev2ChannelSelect.SelectedIndex == -1) return;

                // The mini screen's grid component gets this selector so it can follow the same
                // channel when it is present.
                if (SetGraph2.MainWindow.MinCAMScreen._gridComponent != null)
                    SetGraph2.MainWindow.MinCAMScreen._gridComponent.RefreshGridV2ComboBox(SmallRev2ChannelSelect);
                // Setting the same index on the other selector does not raise another selection
                // change, so the mirroring between the two handlers stops after one round.
                BigRev2ChannelSelect.SelectedIndex = SmallRev2ChannelSelect.SelectedIndex;
                // The readings use the +1 slot offset; for example, a 12.345 W reading on channel
                // 2 comes from Watt[3] and shows as "12.3W".
                SmallWattageText.Content = Math.Round(_data.GridFanHub[_whichGridSelect].Watt[SmallRev2ChannelSelect.SelectedIndex + 1], 1).ToString() + "W";
                SmallFanSpeedText.Content = _data.GridFanHub[_whichGridSelect].RPM[SmallRev2ChannelSelect.SelectedIndex + 1];
                BigWattageText.Content = Math.Round(_data.GridFanHub[_whichGridSelect].Watt[SmallRev2ChannelSelect.SelectedIndex + 1], 1).ToString() + "W";
                BigFanSpeedText.Content = _data.GridFanHub[_whichGridSelect].RPM[SmallRev2ChannelSelect.SelectedIndex + 1];

                // A mode value is also the combo index: 0 to 2 are the fixed modes and 3 or more
                // are custom profiles.
                SmallComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[SmallRev2ChannelSelect.SelectedIndex].Mode;
                BigComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[SmallRev2ChannelSelect.SelectedIndex].Mode;
                RefreshUseModeContent();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Copies the choice to the Small selector, whose handler then updates readings and modes
        /// for both layouts.
        /// </summary>
        public void BigRev2ChannelSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SmallRev2ChannelSelect.SelectedIndex = BigRev2ChannelSelect.SelectedIndex;
        }
        /// <summary>
        /// Works out which settings entry and which hardware revision belong to _whichGridSelect
        /// and redraws the view to match.
        /// </summary>
        public void RefreshRevUI()
        {
            try
            {
                bool isRev2 = false; int index = 0; string name = "";
                _settingIndex = 0;
                // Walks the keys up to position _whichGridSelect; for example, with keys A,
                // B-GridRev2, C and selection 1, the walk stops at C and isRev2 comes from B. With
                // fewer keys, the last key decides.
                foreach (string Name in CoolingPage.GridDataIndex.Keys)
                {
                    if (index > _whichGridSelect) break;
                    name = Name;
                    isRev2 = Name.Contains("GridRev2");
                    index++;
                }
                // Takes the first entry whose DeviceNumber contains the hub's Name; if none
                // matches, _settingIndex stays 0.
                for(int i = 0; i < CoolingPage.GridSettings.Count; i++)
                {
                    if(CoolingPage.GridSettings[i].DeviceNumber.Contains(_data.GridFanHub[_whichGridSelect].Name))
                    {
                        _settingIndex = i;
                        break;
                    }
                }
                // _settingIndex must already be set here because both refresh paths read
                // GridSettings[_settingIndex]. The Rev2 test here uses the key name, while
                // UpdateData, SaveModeMenu and others test the entry's DeviceNumber.
                if (isRev2) RefreshRev2UI();
                else RefreshRev1UI();

                RefreshUseModeContent();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Switches the tile to per-channel display: it shows the channel selectors, rebuilds them,
        /// and loads the selected channel's mode into both mode combos.
        /// </summary>
        private void RefreshRev2UI()
        {
            try
            {
                SmallRev2ChannelSelect.Visibility = Visibility.Visible;
                BigRev2ChannelSelect.Visibility = Visibility.Visible;
                ReBuildRev2ChannelNameComboBox();

                // Without a connected channel the mode combos keep their previous selection.
                if (SmallRev2ChannelSelect.SelectedIndex != -1)
                {
                    SmallComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[SmallRev2ChannelSelect.SelectedIndex].Mode;
                    BigComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[BigRev2ChannelSelect.SelectedIndex].Mode;
                }

                SmallWattageStringText.Content = MainWindow.MyresourceManager.GetString("Watts", MainWindow.MycultureInfo);
                SmallFanSpeedStringText.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " RPM";
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Switches to whole-hub display: it hides the channel selectors and labels the readings as
        /// total wattage and fan speed.
        /// </summary>
        private void RefreshRev1UI()
        {
            SmallRev2ChannelSelect.Visibility = System.Windows.Visibility.Collapsed;
            BigRev2ChannelSelect.Visibility = System.Windows.Visibility.Collapsed;
            SmallWattageStringText.Content = MainWindow.MyresourceManager.GetString("TOTALWATTAGE", MainWindow.MycultureInfo);
            SmallFanSpeedStringText.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
        }
        /// <summary>
        /// Mode labels always follow the combo selections, not the stored settings, so they show an
        /// unsaved choice until it is cancelled.
        /// </summary>
        private void RefreshUseModeContent()
        {
            try
            {
                SmallUseMode.Content = GetModeName(SmallComboBox.SelectedIndex);
                BigUseMode.Content = GetModeName(BigComboBox.SelectedIndex);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Turns a mode index into its display name, for example 1 into the localized silent name
        /// plus the word for mode, and 4 into CustomProfile[1].Name.
        /// </summary>
        public string GetModeName(int mode)
        {
            string modeName = "";
            try
            {
                // Negative input, such as an unselected combo's -1, gives an empty string.
                if (mode >= 0)
                {
                    if (mode == 0)
                        modeName = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    else if (mode == 1)
                        modeName = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    else if (mode == 2)
                        modeName = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    else
                        modeName = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile[mode - 3].Name;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
            return modeName;
        }
        /// <summary>
        /// Clears and refills a mode combo with the three fixed modes followed by the custom
        /// profiles, then selects channel 0's stored mode.
        /// </summary>
        private void RefreshDefaultComboBoxToMenu(ComboBox comboxBox, int comboxItemCount)
        {
            try
            {
                comboxBox.Items.Clear();
                // The caller passes 3 plus the custom count; a value below 3 drops fixed modes
                // from the end, and a value above the list length throws once i - 3 passes the
                // last profile.
                ComboBoxItem[] items = new ComboBoxItem[comboxItemCount];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = new ComboBoxItem();
                    if (i == 0) items[i].Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    else if (i == 1) items[i].Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    else if (i == 2) items[i].Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    else items[i].Content = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile[i - 3].Name;
                    items[i].Height = 30;
                    comboxBox.Items.Add(items[i]);
                }
                // Always channel 0's mode; for Rev2 hubs RefreshRev2UI overwrites this with the
                // selected channel's mode.
                comboxBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].Mode;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Moves to the next hub and wraps from the last back to the first; for example, with
        /// GridLength 3 the sequence is 0, 1, 2, 0.
        /// </summary>
        private void NextbPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_whichGridSelect < GridLength - 1)
                    _whichGridSelect = _whichGridSelect + 1;
                else if (_whichGridSelect == GridLength - 1)
                    _whichGridSelect = 0;

                // The first RefreshRevUI resolves _settingIndex for the new hub, so the combos
                // below are rebuilt from that hub's custom profiles.
                RefreshRevUI();
                BigWhichGridLB.Content = "GRID + " + (_whichGridSelect + 1);
                SmallWhichGridLB.Content = "GRID + " + (_whichGridSelect + 1);
                RefreshDefaultComboBoxToMenu(SmallComboBox, 3 + CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile.Count);
                RefreshDefaultComboBoxToMenu(BigComboBox, 3 + CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile.Count);
                // The second RefreshRevUI runs because the rebuild selects channel 0's mode, and
                // for a Rev2 hub the selected channel's mode must be restored.
                RefreshRevUI();
                // Pushes the current snapshot again so the readings switch to the new hub without
                // waiting for the next data update.
                UpdateData(_data);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Mirror of NextbPage_MouseLeftButtonDown: moves back and wraps from 0 to GridLength - 1,
        /// then runs the same refresh sequence.
        /// </summary>
        private void PrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_whichGridSelect > 0)
                    _whichGridSelect = _whichGridSelect - 1;
                else if (_whichGridSelect == 0)
                    _whichGridSelect = GridLength - 1;
                RefreshRevUI();
                BigWhichGridLB.Content = "GRID + " + (_whichGridSelect + 1);
                SmallWhichGridLB.Content = "GRID + " + (_whichGridSelect + 1);
                RefreshDefaultComboBoxToMenu(SmallComboBox, 3 + CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile.Count);
                RefreshDefaultComboBoxToMenu(BigComboBox, 3 + CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile.Count);
                RefreshRevUI();
                UpdateData(_data);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Stores the new snapshot and shows the readings of the selected hub: hub totals for
        /// non-Rev2 entries and the selected channel for Rev2 entries.
        /// </summary>
        public void UpdateData(MyComputer data)
        {
            try
            {
                _data = data;
                if (!CoolingPage.GridSettings[_settingIndex].DeviceNumber.Contains("GridRev2"))
                {
                    SmallWattageText.Content = Math.Round(data.GridFanHub[_whichGridSelect].Watt[0], 1).ToString() + "W";
                    // Non-Rev2 hubs show the set speed as a percentage instead of a measured RPM.
                    SmallFanSpeedText.Content = data.GridFanHub[_whichGridSelect].SetFanSpeedPercent.ToString() + "%";
                    BigWattageText.Content = Math.Round(data.GridFanHub[_whichGridSelect].Watt[0], 1).ToString() + "W";
                    BigFanSpeedText.Content = data.GridFanHub[_whichGridSelect].SetFanSpeedPercent.ToString() + "%";
                }
                else
                {
                    // With no channel selected (-1), the +1 offset reads slot 0.
                    SmallWattageText.Content = Math.Round(data.GridFanHub[_whichGridSelect].Watt[SmallRev2ChannelSelect.SelectedIndex + 1], 1).ToString() + "W";
                    SmallFanSpeedText.Content = data.GridFanHub[_whichGridSelect].RPM[SmallRev2ChannelSelect.SelectedIndex + 1];
                    BigWattageText.Content = Math.Round(data.GridFanHub[_whichGridSelect].Watt[SmallRev2ChannelSelect.SelectedIndex + 1], 1).ToString() + "W";
                    BigFanSpeedText.Content = data.GridFanHub[_whichGridSelect].RPM[SmallRev2ChannelSelect.SelectedIndex + 1];
                    // Keeps channel names and connection visibility current on every data push.
                    RefreshRev2ChannelNameComboBox();
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Wires the settings, mode, cancel and save buttons of both layouts; removing each handler
        /// first prevents duplicate subscriptions.
        /// </summary>
        private void InitializeGridEvent()
        {
            SmallSettingBtn.MouseLeftButtonDown -= GoToGridPage;
            BigSettingBtn.MouseLeftButtonDown -= GoToGridPage;
            SmallModeBtn.MouseLeftButtonDown -= OpenModeMenu;
            SmallModeCancel.MouseLeftButtonDown -= CancelModeMenu;
            // Each save button has its own handler, so the layout that was clicked copies its
            // choice to the other combo before saving.
            SmallModeSave.MouseLeftButtonDown -= SmallSaveModeMenu;
            BigModeBtn.MouseLeftButtonDown -= OpenModeMenu;
            BigModeCancel.MouseLeftButtonDown -= CancelModeMenu;
            BigModeSave.MouseLeftButtonDown -= BigSaveModeMenu;
            SmallSettingBtn.MouseLeftButtonDown += GoToGridPage;
            BigSettingBtn.MouseLeftButtonDown += GoToGridPage;
            SmallModeBtn.MouseLeftButtonDown += OpenModeMenu;
            SmallModeCancel.MouseLeftButtonDown += CancelModeMenu;
            SmallModeSave.MouseLeftButtonDown += SmallSaveModeMenu;
            BigModeBtn.MouseLeftButtonDown += OpenModeMenu;
            BigModeCancel.MouseLeftButtonDown += CancelModeMenu;
            BigModeSave.MouseLeftButtonDown += BigSaveModeMenu;
        }
        private void SmallSaveModeMenu(object sender, MouseButtonEventArgs e)
        {
            BigComboBox.SelectedIndex = SmallComboBox.SelectedIndex;
            SaveModeMenu();
        }
        private void BigSaveModeMenu(object sender, MouseButtonEventArgs e)
        {
            SmallComboBox.SelectedIndex = BigComboBox.SelectedIndex;
            SaveModeMenu();
        }
        /// <summary>
        /// Writes the chosen mode into the shared settings, propagates it to the other views, and
        /// closes the mode menu.
        /// </summary>
        private void SaveModeMenu()
        {
            try
            {
                int mode = 0;
                // Reads from whichever layout FullGrid_SizeChanged made visible; both combos hold
                // the same index after the save handlers anyway.
                if (BigGrid.Visibility == System.Windows.Visibility.Visible)
                    mode = BigComboBox.SelectedIndex;
                else
                    mode = SmallComboBox.SelectedIndex;

                // Called before the mode is changed; the UpdateDate values it may touch are what
                // RefreshModeMenu compares against.
                CoolingPage.SetGridAllUpdateDateInSettings();

                if (!CoolingPage.GridSettings[_settingIndex].DeviceNumber.Contains("GridRev2"))
                    CoolingPage.GridSettings[_settingIndex].CoolingPage[0].Mode = mode;
                else
                    CoolingPage.GridSettings[_settingIndex].CoolingPage[SmallRev2ChannelSelect.SelectedIndex].Mode = mode;

                if (SetGraph2.MainWindow.MinCAMScreen._gridComponent != null)
                    SetGraph2.MainWindow.MinCAMScreen._gridComponent.RefreshGridModeMenu();
                // The whole GridSettings list goes to the server, not only the changed entry.
                if (MainWindow.IfConnectingToRealtimeServer)
                    SetGraph2.MainWindow.TuningPage.CoolingPage._connection.Invoke("UpdateServerGridSetting", new object[] { CoolingPage.GridSettings });
                SetGraph2.MainWindow.TuningPage.CoolingPage.UpdateGridPlusSettingUI();

                RefreshUseModeContent();
                // Both menus are hidden because only one layout is visible at a time, and the
                // other one must not reopen stale.
                SmallModeMenu.Visibility = System.Windows.Visibility.Hidden;
                BigModeMenu.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Discards an unsaved combo choice by reloading the stored mode and closes both menus;
        /// RefreshModeMenu calls it with null arguments, which it never reads.
        /// </summary>
        private void CancelModeMenu(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!CoolingPage.GridSettings[_settingIndex].DeviceNumber.Contains("GridRev2"))
                {
                    SmallComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].Mode;
                    BigComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].Mode;
                }
                else
                {
                    // With no Rev2 channel selected the combos are left as they are, but the menus
                    // still close.
                    if (SmallRev2ChannelSelect.SelectedIndex != -1)
                    {
                        SmallComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[SmallRev2ChannelSelect.SelectedIndex].Mode;
                        BigComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[SmallRev2ChannelSelect.SelectedIndex].Mode;
                    }
                }
                SmallModeMenu.Visibility = System.Windows.Visibility.Hidden;
                BigModeMenu.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Opens the menu in both layouts so the state is already right if the width switch swaps
        /// them.
        /// </summary>
        private void OpenModeMenu(object sender, MouseButtonEventArgs e)
        {
            SmallModeMenu.Visibility = System.Windows.Visibility.Visible;
            BigModeMenu.Visibility = System.Windows.Visibility.Visible;
        }
        private void GoToGridPage(object sender, MouseButtonEventArgs e)
        {
            // The Tuning section must be active before its cooling tab handler runs; the handler
            // is invoked directly with null arguments.
            SetGraph2.MainWindow.MainSectionSwitch.TabClick("Tuning");
            SetGraph2.MainWindow.TuningPage.CoolingTab_MouseLeftButtonDown(null, null);
        }
        /// <summary>
        /// Chooses the layout by width: above 581 pixels the wide Big layout at height 147,
        /// otherwise the stacked Small layout at height 215.
        /// </summary>
        private void FullGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (IsMenuMode) return;
            if (FullGrid.ActualWidth > 581)
            {
                BigGrid.Visibility = System.Windows.Visibility.Visible;
                SmallGrid.Visibility = System.Windows.Visibility.Collapsed;
                FullGrid.Height = 147;
            }
            else
            {
                SmallGrid.Visibility = System.Windows.Visibility.Visible;
                BigGrid.Visibility = System.Windows.Visibility.Collapsed;
                FullGrid.Height = 215;
            }
        }
        /// <summary>
        /// Re-syncs the mode combos with settings that may have been changed elsewhere, keeping the
        /// combos' item count and selection in line with the stored data.
        /// </summary>
        public void RefreshModeMenu()
        {
            try
            {
                if (CoolingPage.GridSettings.Count > 0)
                {
                    int customCount = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile.Count;
                    DateTime settingUpdateTime = CoolingPage.GridSettings[_settingIndex].UpdateDate;
                    // Only a changed UpdateDate triggers reselection and a possible rebuild; the
                    // name refresh further down runs on every call.
                    if (DateTime.Compare(_firstGridSettingUpdateTime, settingUpdateTime) != 0)
                    {
                        // For example, a snapshot of 2 custom profiles against 3 now rebuilds the
                        // items past index 2, leaving 6 items in each combo.
                        if (_firstCustomCount != customCount)
                        {
                            RefreshComboBoxCustomItem(SmallComboBox, customCount);
                            RefreshComboBoxCustomItem(BigComboBox, customCount);
                            _firstCustomCount = customCount;
                        }

                        if (!CoolingPage.GridSettings[_settingIndex].DeviceNumber.Contains("GridRev2"))
                        {
                            SmallComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].Mode;
                            BigComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].Mode;
                        }
                        else
                        {
                            if(SmallRev2ChannelSelect.SelectedIndex != -1)
                            {
                                SmallComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[SmallRev2ChannelSelect.SelectedIndex].Mode;
                                BigComboBox.SelectedIndex = CoolingPage.GridSettings[_settingIndex].CoolingPage[SmallRev2ChannelSelect.SelectedIndex].Mode;
                            }
                        }
                        // Saving the new date keeps the next call from redoing this work until the
                        // settings change again.
                        _firstGridSettingUpdateTime = settingUpdateTime;
                    }
                    // Renames custom items every time because a profile can be renamed without its
                    // count changing; the loop uses _firstCustomCount, the count the combos were
                    // last built with.
                    for (int i = 0; i < _firstCustomCount; i++)
                    {
                        ((ComboBoxItem)SmallComboBox.Items[i+3]).Content = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile[i].Name;
                        ((ComboBoxItem)BigComboBox.Items[i+3]).Content = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile[i].Name;
                    }
                    RefreshUseModeContent();
                    // Also restores the stored mode and closes any open mode menu, so an unsaved
                    // choice is dropped whenever settings are refreshed.
                    CancelModeMenu(null, null);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Replaces everything after the three fixed modes with comboxItemCount custom entries,
        /// leaving the fixed items and their order alone.
        /// </summary>
        private void RefreshComboBoxCustomItem(ComboBox comboxBox, int comboxItemCount)
        {
            try
            {
                int items = comboxBox.Items.Count;
                // The removal always targets index 3, so it runs Count - 3 times; for example, 5
                // items need 2 removals, and fewer than 4 items need none.
                for (int i = 3; i < items; i++)
                {
                    comboxBox.Items.RemoveAt(3);
                }
                ComboBoxItem[] items1 = new ComboBoxItem[comboxItemCount];
                for (int i = 0; i < items1.Length; i++)
                {
                    items1[i] = new ComboBoxItem();
                    // Taken from channel 0's list, as everywhere else here; the caller reselects a
                    // mode afterwards.
                    items1[i].Content = CoolingPage.GridSettings[_settingIndex].CoolingPage[0].CustomProfile[i].Name;
                    items1[i].Height = 30;
                    comboxBox.Items.Add(items1[i]);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
            }
        }
        /// <summary>
        /// Reapplies every localized text on the tile: labels, buttons, and the three fixed mode
        /// names already in the combos.
        /// </summary>
        public void ChangeLanguage()
        {
            RefreshUseModeContent();
            BigModeBtnText.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("MODE2", MainWindow.MycultureInfo);
            SmallModeBtnText.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("MODE2", MainWindow.MycultureInfo);
            // The label wording follows the device type: per-fan RPM and watts for Rev2 entries,
            // total wattage and fan speed otherwise.
            if (CoolingPage.GridSettings[_settingIndex].DeviceNumber.Contains("GridRev2"))
            {
                BigFanSpeedStringText.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " RPM";
                SmallFanSpeedStringText.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " RPM";
                BigWattageStringText.Content = MainWindow.MyresourceManager.GetString("Watts", MainWindow.MycultureInfo);
                SmallWattageStringText.Content = MainWindow.MyresourceManager.GetString("Watts", MainWindow.MycultureInfo);
            }
            else
            {
                BigFanSpeedStringText.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
                SmallFanSpeedStringText.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
                BigWattageStringText.Content = MainWindow.MyresourceManager.GetString("TOTALWATTAGE", MainWindow.MycultureInfo);
                SmallWattageStringText.Content = MainWindow.MyresourceManager.GetString("TOTALWATTAGE", MainWindow.MycultureInfo);
            }
            SmallSaveLB.Content = MainWindow.MyresourceManager.GetString("Save", MainWindow.MycultureInfo);
            BigSaveLB.Content = MainWindow.MyresourceManager.GetString("Save", MainWindow.MycultureInfo);
            SmallCancelLB.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
            BigCancelLB.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
            // Only the fixed items are renamed, because custom names are profile names rather than
            // resource strings; combos not yet filled are skipped.
            if (SmallComboBox.Items.Count >= 3)
            {
                ((ComboBoxItem)SmallComboBox.Items[0]).Content = GetModeName(0);
                ((ComboBoxItem)SmallComboBox.Items[1]).Content = GetModeName(1);
                ((ComboBoxItem)SmallComboBox.Items[2]).Content = GetModeName(2);
            }
            if (BigComboBox.Items.Count >= 3)
            {
                ((ComboBoxItem)BigComboBox.Items[0]).Content = GetModeName(0);
                ((ComboBoxItem)BigComboBox.Items[1]).Content = GetModeName(1);
                ((ComboBoxItem)BigComboBox.Items[2]).Content = GetModeName(2);
            }
        }
    }
}
