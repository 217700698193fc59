/*
 * Shows one external cooling or lighting device at a time and keeps its widgets in step with the
 * shared settings lists on CoolingPage and LightingPage. _whichComponetSelect picks the device and
 * is cycled by the page arrows, while GridSettingIndex picks the entry in GridSettings. For fan
 * devices, the mode combo box holds three fixed modes followed by the custom profiles. It is
 * rebuilt when the profile count changes, and a user's pick is written back to the settings,
 * pushed to the realtime server connection and pushed to the other views. _isBuildDone is cleared
 * during any programmatic rebuild, so the selection handler ignores those changes. For lighting
 * devices, the channel on/off buttons toggle the stored LED state and resync every view, and the
 * width chooses between the full and the narrow layout.
 */
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// MiniCAMExternalComponent.xaml 的互動邏輯
    /// </summary>
    public partial class MiniCAMExternalComponent : UserControl
    {
        /// <summary>
        /// Index of the device being shown. It indexes GridFanHub, KrakenSettings, KrakenXSettings
        /// and HuePlusSettings, and the page handlers wrap it within 0 to MaxIndex - 1.
        /// </summary>
        public int _whichComponetSelect = 0;
        /// <summary>
        /// Chooses which settings list the mode menu reads and writes. SetComoboxContent and the
        /// selection handler send any type other than GRID or KRAKENX down the KrakenSettings
        /// branch.
        /// </summary>
        public CommonMethod.ComponentType _componentType;
        /// <summary>
        /// Number of devices to cycle through. For example, with MaxIndex 3 the index steps 0, 1, 2
        /// and wraps. UpdateChannelMode also shows a numbered title only when this is 2 or more.
        /// </summary>
        public int MaxIndex = 0;
        /// <summary>
        /// False while code is filling or reselecting ComboBoxMenu, so
        /// ComboBoxMenu_SelectionChanged writes nothing back. An exception during a build leaves it
        /// false, and user picks are then ignored until a later build succeeds.
        /// </summary>
        public bool _isBuildDone = false;
        LightingCommon lightingCommon = new LightingCommon();
        /// <summary>
        /// Entry in CoolingPage.GridSettings used by every grid path. It is kept separate from
        /// _whichComponetSelect, which indexes the live GridFanHub data.
        /// </summary>
        public int GridSettingIndex = 0;

        /// <summary>
        /// Display text for fixed modes 0 to 2, resolved with the culture current at construction.
        /// ChangeLanguage rebuilds it, and SetComoboxContent reads it for the first three items.
        /// </summary>
        Dictionary<int, string> _modeDictionary = new Dictionary<int, string>(){ { 0, MainWindow.MyresourceManager.GetString("FIXED2",MainWindow.MycultureInfo)}, 
                                                                                      { 1, MainWindow.MyresourceManager.GetString("Silent2",MainWindow.MycultureInfo)},
                                                                                      { 2, MainWindow.MyresourceManager.GetString("Performance2",MainWindow.MycultureInfo)}};

        /// <summary>
        /// Number of custom-profile items that sit after index 3 in ComboBoxMenu. The Refresh
        /// methods compare it with the stored profile count to decide whether the items must be
        /// rebuilt.
        /// </summary>
        int _firstCustomCount = 0;
        /// <summary>
        /// Set to true by both page handlers when the device changes, and set to false after
        /// SetGridRev2ChannelComoboxContent has run.
        /// </summary>
        public bool isGridSwitch = true;

        public MiniCAMExternalComponent()
        {
            InitializeComponent();
        }

        #region Public Method

        /// <summary>
        /// Steps to the previous device and wraps from the first to the last. For example, with
        /// MaxIndex 3, index 0 becomes -1 and then 2. No UI is refreshed here; only the index and
        /// the flag change.
        /// </summary>
        public void PrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _whichComponetSelect--;
                if (_whichComponetSelect == -1) _whichComponetSelect = MaxIndex - 1;
                isGridSwitch = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Steps to the next device and wraps from the last to the first. For example, with
        /// MaxIndex 3, index 2 becomes 3 and then 0.
        /// </summary>
        public void NextbPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _whichComponetSelect++;
                if (_whichComponetSelect == MaxIndex) _whichComponetSelect = 0;
                isGridSwitch = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Clicking the mode area opens the mode dropdown.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ComboBoxMenu.IsDropDownOpen = true;
        }

        /// <summary>
        /// Fills the six-entry channel list when the selected hub's Name contains "Rev2", and
        /// otherwise hides the channel panel.
        /// </summary>
        public void SetGridRev2ChannelComoboxContent(MyComputer data)
        {
            try
            {
                if (data.GridFanHub[_whichComponetSelect] != null && data.GridFanHub[_whichComponetSelect].Name != null && data.GridFanHub[_whichComponetSelect].Name.Contains("Rev2"))
                {
                    int selectIndex = -1;
                    Rev2Panel.Visibility = Visibility.Visible;
                    Rev2ChannelSelect.Items.Clear();
                    // All six items are always added, and disconnected ones are only collapsed, so
                    // combo index i stays equal to channel i and to CoolingPage[i] in the grid
                    // settings.
                    ComboBoxItem[] cosItems = new ComboBoxItem[6];
                    for (int i = 0; i < 6; i++)
                    {
                        cosItems[i] = new ComboBoxItem();
                        // Channel names come from GridSettings at GridSettingIndex, while
                        // connection state comes from the live hub at _whichComponetSelect.
                        cosItems[i].Content = CoolingPage.GridSettings[GridSettingIndex].CoolingPage[i].Name;
                        // Hub channel flags are offset by one from the combo index. For example,
                        // combo item 0 reads IsChannelConnected[1].
                        if (data.GridFanHub[_whichComponetSelect].IsChannelConnected[i + 1])
                        {
                            cosItems[i].Height = 30;
                            cosItems[i].Visibility = Visibility.Visible;
                            // The first connected channel becomes the selection and its name goes
                            // into the label. For example, if channels 0 and 1 are off and channel
                            // 2 is on, selectIndex ends as 2.
                            if (selectIndex == -1)
                            {
                                selectIndex = i;
                                GridV2ChanelLabel.Text = CoolingPage.GridSettings[GridSettingIndex].CoolingPage[i].Name;
                            }
                        }
                        else
                        {
                            cosItems[i].Visibility = Visibility.Collapsed;
                        }
                        Rev2ChannelSelect.Items.Add(cosItems[i]);
                    }
                    // If no channel is connected, selectIndex stays -1 and the combo ends with no
                    // selection.
                    Rev2ChannelSelect.SelectedIndex = selectIndex;
                }
                else
                {
                    Rev2Panel.Visibility = Visibility.Collapsed;
                }
                // Cleared whether or not the panel was shown. An exception skips this line and
                // leaves the flag set.
                isGridSwitch = false;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// comboxItemCount must be 3 plus at most the stored custom profile count, because item i
        /// from 3 upward reads CustomProfile[i - 3].
        /// </summary>
        public void SetComoboxContent(ComboBox comboxBox, int comboxItemCount, int whichComponentSelect)
        {
            try
            {
                // Cleared first so that the Clear and SelectedIndex changes below do not trigger a
                // write-back in ComboBoxMenu_SelectionChanged.
                _isBuildDone = false;
                comboxBox.Items.Clear();
                ComboBoxItem[] cosItems = new ComboBoxItem[comboxItemCount];
                for (int i = 0; i < cosItems.Length; i++)
                {
                    cosItems[i] = new ComboBoxItem();
                    cosItems[i].FontFamily = new System.Windows.Media.FontFamily(new Uri(@"pack://application:,,,/V2Fonts/"), "#Source Sans Pro");
                    if (i < 3)
                    {
                        cosItems[i].Content = _modeDictionary[i];
                        // Copying to a loop-local variable gives each lambda its own item, so each
                        // language callback updates the item it was made for rather than a shared
                        // slot. Custom-profile items register no callback.
                        ComboBoxItem item = cosItems[i];
                        if (i == 0) LanguageActionBucket.PushAction(item, () => item.Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo));
                        else if (i == 1) LanguageActionBucket.PushAction(item, () => item.Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo));
                        else if (i == 2) LanguageActionBucket.PushAction(item, () => item.Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo));
                    }
                    else
                    {
                        if (CommonMethod.ComponentType.GRID == _componentType) cosItems[i].Content = CoolingPage.GridSettings[whichComponentSelect].CoolingPage[0].CustomProfile[i - 3].Name;
                        else if (CommonMethod.ComponentType.KRAKENX == _componentType) cosItems[i].Content = CoolingPage.KrakenXSettings[whichComponentSelect].CoolingPage[0].CustomProfile[i - 3].Name;
                        else cosItems[i].Content = CoolingPage.KrakenSettings[whichComponentSelect].CoolingPage[0].CustomProfile[i - 3].Name;
                    }
                    cosItems[i].Height = 30;
                    comboxBox.Items.Add(cosItems[i]);
                }

                // The stored Mode is used directly as the menu index: 0 to 2 are fixed modes and 3
                // onward is custom profile Mode - 3. Recording the profile count here lets later
                // Refresh calls skip the rebuild when the count is unchanged.
                if (CommonMethod.ComponentType.GRID == _componentType)
                {
                    comboxBox.SelectedIndex = CoolingPage.GridSettings[whichComponentSelect].CoolingPage[0].Mode;
                    _firstCustomCount = CoolingPage.GridSettings[whichComponentSelect].CoolingPage[0].CustomProfile.Count;
                }
                else if (CommonMethod.ComponentType.KRAKENX == _componentType)
                {
                    comboxBox.SelectedIndex = CoolingPage.KrakenXSettings[whichComponentSelect].CoolingPage[0].Mode;
                    _firstCustomCount = CoolingPage.KrakenXSettings[whichComponentSelect].CoolingPage[0].CustomProfile.Count;
                }
                else
                {
                    comboxBox.SelectedIndex = CoolingPage.KrakenSettings[whichComponentSelect].CoolingPage[0].Mode;
                    _firstCustomCount = CoolingPage.KrakenSettings[whichComponentSelect].CoolingPage[0].CustomProfile.Count;
                }
                _isBuildDone = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Turns a menu index back into text. -1 (no selection) gives "", 0 to 2 give freshly
        /// localized fixed names, and 3 or more give the custom profile at mode - 3; for example,
        /// mode 4 reads CustomProfile[1]. A component type that none of the branches handle yields
        /// "", and a caught exception also returns the name built so far.
        /// </summary>
        public string GetModeName(int mode)
        {
            string name = "";

            try
            {
                if (mode == -1) return "";

                if (mode < 3)
                {
                    if (mode == 0) name = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo);
                    else if (mode == 1) name = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo);
                    else if (mode == 2) name = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo);
                }
                else
                {
                    // The GRID branch reads GridSettingIndex, while the KRAKEN and KRAKENX
                    // branches read _whichComponetSelect.
                    if (_componentType == CommonMethod.ComponentType.GRID) name = CoolingPage.GridSettings[GridSettingIndex].CoolingPage[0].CustomProfile[mode - 3].Name;
                    else if (_componentType == CommonMethod.ComponentType.KRAKEN) name = CoolingPage.KrakenSettings[_whichComponetSelect].CoolingPage[0].CustomProfile[mode - 3].Name;
                    else if (_componentType == CommonMethod.ComponentType.KRAKENX) name = CoolingPage.KrakenXSettings[_whichComponetSelect].CoolingPage[0].CustomProfile[mode - 3].Name;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }

            return name;
        }

        /// <summary>
        /// Resyncs ComboBoxMenu with GridSettings[GridSettingIndex]. When the list is empty, it
        /// only toggles _isBuildDone.
        /// </summary>
        public void RefreshGridModeMenu()
        {
            try
            {
                _isBuildDone = false;
                if (CoolingPage.GridSettings.Count > 0)
                {
                    int currentCostomCount = CoolingPage.GridSettings[GridSettingIndex].CoolingPage[0].CustomProfile.Count;
                    // When the stored profile count changes, for example from 2 to 3, the custom
                    // items are replaced by 3 blank items at indexes 3 to 5. Their names are
                    // filled in by the loop below.
                    if (_firstCustomCount != currentCostomCount)
                    {
                        ResetComboxForCustomMode(ComboBoxMenu, currentCostomCount);
                        _firstCustomCount = currentCostomCount;
                    }
                    // Entries whose DeviceNumber contains "GridRev2" keep one mode per channel, so
                    // the mode comes from the settings entry of the selected channel. If no
                    // channel is selected, SelectedIndex is left as it was.
                    if (!CoolingPage.GridSettings[GridSettingIndex].DeviceNumber.Contains("GridRev2")) ComboBoxMenu.SelectedIndex = CoolingPage.GridSettings[GridSettingIndex].CoolingPage[0].Mode;
                    else if (Rev2ChannelSelect.SelectedIndex != -1) ComboBoxMenu.SelectedIndex = CoolingPage.GridSettings[GridSettingIndex].CoolingPage[Rev2ChannelSelect.SelectedIndex].Mode;
                    // Custom names are rewritten on every call, not only after a rebuild, so
                    // renamed profiles show up. They are taken from settings entry 0.
                    for (int i = 0; i < _firstCustomCount; i++) (ComboBoxMenu.Items[i + 3] as ComboBoxItem).Content = CoolingPage.GridSettings[GridSettingIndex].CoolingPage[0].CustomProfile[i].Name;
                    ModeName.Text = GetModeName(ComboBoxMenu.SelectedIndex);
                }
                _isBuildDone = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Same resync for KrakenSettings at _whichComponetSelect, with no empty-list check. An
        /// empty list throws, the exception is posted, and _isBuildDone stays false.
        /// </summary>
        public void RefreshKrakenModeMenu()
        {
            try
            {
                _isBuildDone = false;
              
                int currentCostomCount = CoolingPage.KrakenSettings[_whichComponetSelect].CoolingPage[0].CustomProfile.Count;
                if (_firstCustomCount != currentCostomCount)
                {
                    ResetComboxForCustomMode(ComboBoxMenu, currentCostomCount);
                    _firstCustomCount = currentCostomCount;
                }
                ComboBoxMenu.SelectedIndex = CoolingPage.KrakenSettings[_whichComponetSelect].CoolingPage[0].Mode;
                for (int i = 0; i < _firstCustomCount; i++) (ComboBoxMenu.Items[i + 3] as ComboBoxItem).Content = CoolingPage.KrakenSettings[_whichComponetSelect].CoolingPage[0].CustomProfile[i].Name;
                ModeName.Text = GetModeName(ComboBoxMenu.SelectedIndex);
               
                _isBuildDone = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Same resync for KrakenXSettings at _whichComponetSelect, again with no empty-list check.
        /// </summary>
        public void RefreshKrakenXModeMenu()
        {
            try
            {
                _isBuildDone = false;

                int currentCostomCount = CoolingPage.KrakenXSettings[_whichComponetSelect].CoolingPage[0].CustomProfile.Count;
                if (_firstCustomCount != currentCostomCount)
                {
                    ResetComboxForCustomMode(ComboBoxMenu, currentCostomCount);
                    _firstCustomCount = currentCostomCount;
                }
                ComboBoxMenu.SelectedIndex = CoolingPage.KrakenXSettings[_whichComponetSelect].CoolingPage[0].Mode;
                for (int i = 0; i < _firstCustomCount; i++) (ComboBoxMenu.Items[i + 3] as ComboBoxItem).Content = CoolingPage.KrakenXSettings[_whichComponetSelect].CoolingPage[0].CustomProfile[i].Name;
                ModeName.Text = GetModeName(ComboBoxMenu.SelectedIndex);

                _isBuildDone = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Removes every item after the three fixed modes, then appends currentCostomCount blank
        /// items. Callers must set their Content, and these items register no language callbacks.
        /// </summary>
        private void ResetComboxForCustomMode(ComboBox comboxBox, int currentCostomCount)
        {
            try
            {
                // The count is captured before removing, and index 3 is removed repeatedly because
                // the items shift down. For example, with 5 items the loop runs for i = 3 and 4,
                // removing two items.
                int countOfItems = comboxBox.Items.Count;
                for (int i = 3; i < countOfItems; i++)
                {
                    comboxBox.Items.RemoveAt(3);
                }
                ComboBoxItem[] cosItems = new ComboBoxItem[currentCostomCount];
                for (int i = 0; i < cosItems.Length; i++)
                {
                    cosItems[i] = new ComboBoxItem();
                    cosItems[i].Height = 30;
                    cosItems[i].FontFamily = new System.Windows.Media.FontFamily(new Uri(@"pack://application:,,,/V2Fonts/"), "#Source Sans Pro");
                    comboxBox.Items.Add(cosItems[i]);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Writes a user's mode pick back to the settings only when _isBuildDone is set. It then
        /// sends the whole settings list to the server if connected, marks the settings updated,
        /// refreshes the dashboard copy and the tuning page, and updates the label.
        /// </summary>
        private void ComboBoxMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_isBuildDone)
                {
                    if (_componentType == CommonMethod.ComponentType.GRID)
                    {
                        // For "GridRev2" devices the mode is stored on the selected channel's
                        // entry; otherwise it is stored on entry 0.
                        if (!CoolingPage.GridSettings[GridSettingIndex].DeviceNumber.Contains("GridRev2"))
                            CoolingPage.GridSettings[GridSettingIndex].CoolingPage[0].Mode = ComboBoxMenu.SelectedIndex;
                        else
                            CoolingPage.GridSettings[GridSettingIndex].CoolingPage[Rev2ChannelSelect.SelectedIndex].Mode = ComboBoxMenu.SelectedIndex;
                        // Sends the entire GridSettings list, not just the changed entry. In the
                        // grid branch this happens before the settings are marked updated.
                        if (MainWindow.IfConnectingToRealtimeServer) SetGraph2.MainWindow.TuningPage.CoolingPage._connection.Invoke("UpdateServerGridSetting", CoolingPage.GridSettings);
                        CoolingPage.SetGridAllUpdateDateInSettings();
                        // Only the grid branch checks the dashboard component for null. The two
                        // Kraken branches call theirs directly and contact the server after
                        // refreshing it.
                        if (SetGraph2.MainWindow.DashBoardComponentPage.GridPlusComponent != null) SetGraph2.MainWindow.DashBoardComponentPage.GridPlusComponent.RefreshModeMenu();
                        SetGraph2.MainWindow.TuningPage.CoolingPage.UpdateGridPlusSettingUI();
                        ModeName.Text = GetModeName(ComboBoxMenu.SelectedIndex);
                    }
                    else if (_componentType == CommonMethod.ComponentType.KRAKENX)
                    {
                        CoolingPage.KrakenXSettings[_whichComponetSelect].CoolingPage[0].Mode = ComboBoxMenu.SelectedIndex;
                        CoolingPage.SetKrakenXAllUpdateDateInSettings();
                        SetGraph2.MainWindow.DashBoardComponentPage.KrakenXComponent.RefreshModeMenu();
                        if (MainWindow.IfConnectingToRealtimeServer) SetGraph2.MainWindow.TuningPage.CoolingPage._connection.Invoke("UpdateServerKrakenXFanSetting", CoolingPage.KrakenXSettings);
                        SetGraph2.MainWindow.TuningPage.CoolingPage.UpdateKrakenXSettingUI();
                        ModeName.Text = GetModeName(ComboBoxMenu.SelectedIndex);
                    }
                    else
                    {
                        CoolingPage.KrakenSettings[_whichComponetSelect].CoolingPage[0].Mode = ComboBoxMenu.SelectedIndex;
                        CoolingPage.SetKrakenAllUpdateDateInSettings();
                        SetGraph2.MainWindow.DashBoardComponentPage.KrakenComponent.RefreshModeMenu();
                        if (MainWindow.IfConnectingToRealtimeServer) SetGraph2.MainWindow.TuningPage.CoolingPage._connection.Invoke("UpdateServerKrakenSetting", CoolingPage.KrakenSettings);
                        SetGraph2.MainWindow.TuningPage.CoolingPage.UpdateKrakenSettingUI();
                        ModeName.Text = GetModeName(ComboBoxMenu.SelectedIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Clicking the channel area opens the channel dropdown.
        /// </summary>
        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rev2ChannelSelect.IsDropDownOpen = true;
        }

        /// <summary>
        /// Index -1 appears while the channel list is cleared during a rebuild and is ignored.
        /// Otherwise the pick is mirrored to the dashboard's small channel combo, when that combo
        /// exists, and then the label is refreshed.
        /// </summary>
        private void Rev2ChannelSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (Rev2ChannelSelect.SelectedIndex != -1)
                {
                    if (SetGraph2.MainWindow.DashBoardComponentPage.GridPlusComponent != null) SetGraph2.MainWindow.DashBoardComponentPage.GridPlusComponent.SmallRev2ChannelSelect.SelectedIndex = Rev2ChannelSelect.SelectedIndex;
                    RefreshGridV2ComboBox(Rev2ChannelSelect);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Shows the hub's set fan-speed percentage and Watt[0] rounded to one decimal. For
        /// example, a reading of 3.46 shows as "3.5W".
        /// </summary>
        public void UpdateGridV1Data(MyComputer data)
        {
            LeftUpText.Text = data.GridFanHub[_whichComponetSelect].SetFanSpeedPercent.ToString() + "%";
            LeftDownText.Text = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            RightUpText.Text = Math.Round(data.GridFanHub[_whichComponetSelect].Watt[0], 1) + "W";
            RightDownText.Text = MainWindow.MyresourceManager.GetString("Watts", MainWindow.MycultureInfo);
            ModeName.Text = GetModeName(ComboBoxMenu.SelectedIndex);
        }

        /// <summary>
        /// Per-channel readings use SelectedIndex + 1, matching the offset in IsChannelConnected.
        /// For example, channel selection 0 reads RPM[1] and Watt[1].
        /// </summary>
        public void UpdateGridV2Data(MyComputer data)
        {
            LeftUpText.Text = data.GridFanHub[_whichComponetSelect].RPM[Rev2ChannelSelect.SelectedIndex + 1].ToString();
            LeftDownText.Text = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            RightUpText.Text = Math.Round(data.GridFanHub[_whichComponetSelect].Watt[Rev2ChannelSelect.SelectedIndex + 1], 1) + "W";
            RightDownText.Text = MainWindow.MyresourceManager.GetString("Watts", MainWindow.MycultureInfo);
            // The menu then jumps to the stored mode of that channel while _isBuildDone is
            // unchanged, so the selection handler may write that same value back.
            if (Rev2ChannelSelect.SelectedIndex != -1) ComboBoxMenu.SelectedIndex = CoolingPage.GridSettings[GridSettingIndex].CoolingPage[Rev2ChannelSelect.SelectedIndex].Mode;
            ModeName.Text = GetModeName(ComboBoxMenu.SelectedIndex);
        }

        /// <summary>
        /// Copies the selection from the given combo into Rev2ChannelSelect and shows that item's
        /// text in the label. Rev2ChannelSelect_SelectionChanged passes Rev2ChannelSelect itself.
        /// </summary>
        public void RefreshGridV2ComboBox(ComboBox _rev2ChannelSelect)
        {
            Rev2ChannelSelect.SelectedIndex = _rev2ChannelSelect.SelectedIndex;
            ComboBoxItem selectItem = (ComboBoxItem)_rev2ChannelSelect.Items[_rev2ChannelSelect.SelectedIndex];
            GridV2ChanelLabel.Text = selectItem.Content.ToString();
        }

        /// <summary>
        /// Wires both full-size channel buttons to the shared toggle with their channel names, and
        /// wires the narrow-layout button to its own handler.
        /// </summary>
        public void InitializeEvent()
        {
            this.Channel1OnOff.MouseLeftButtonDown -= (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, Channel1OnOff, "Channel1");
            this.Channel1OnOff.MouseLeftButtonDown += (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, Channel1OnOff, "Channel1");
            this.Channel2OnOff.MouseLeftButtonDown -= (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, Channel2OnOff, "Channel2");
            this.Channel2OnOff.MouseLeftButtonDown += (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, Channel2OnOff, "Channel2");
            // Removing the named handler before adding it stops repeated calls from attaching it
            // twice.
            this.SmallChannelOnOff.MouseLeftButtonDown -= SmallChannelOnOff_MouseLeftButtonDown;
            this.SmallChannelOnOff.MouseLeftButtonDown += SmallChannelOnOff_MouseLeftButtonDown;
        }

        /// <summary>
        /// Toggles by checking which half of the button is visible: if OnGrid is visible it
        /// switches off, otherwise on. It then has LightingPage store the change for the device at
        /// _whichComponetSelect and resyncs every button from the stored value.
        /// </summary>
        private void LedOnOff_MouseLeftButtonDown(object sender, MouseButtonEventArgs e, LedOnOff LedOnOff, string selectLedName)
        {
            try
            {
                if (LedOnOff.OnGrid.Visibility == Visibility.Visible)
                {
                    LedOnOff.OffGrid_MouseLeftButtonDown(null, null);
                }
                else
                {
                    LedOnOff.OnGrid_MouseLeftButtonDown(null, null);
                }
                SetGraph2.MainWindow.TuningPage.LightingPage.UpdateHuePlusLedOnOff(_whichComponetSelect, LedOnOff, selectLedName);
                SyncAllHuePlusLedOnOffButton(_whichComponetSelect, selectLedName);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// "Channel1" maps to LogoLed and "Channel2" maps to RingLed. Each updates the button in
        /// LightingPage's per-device view, and updates the dashboard button only when the dashboard
        /// shows the same device. A name containing neither string does nothing.
        /// </summary>
        public void SyncAllHuePlusLedOnOffButton(int whichHuePlus, string selectLedName)
        {
            try
            {
                if (selectLedName.Contains("Channel1"))
                {
                    LightingPage.SetLedOnOff(LightingPage._allHuePlusViewComponent[whichHuePlus].Channel1OnOffButton
                      , LightingPage.HuePlusSettings[whichHuePlus].LightingPage.Channels.LogoLed.IsLedOnOff);

                    if (SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent._whichHueSelect == whichHuePlus)
                    {
                        LightingPage.SetLedOnOff(SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel1OnOff
                                               , LightingPage.HuePlusSettings[whichHuePlus].LightingPage.Channels.LogoLed.IsLedOnOff);
                    }
                }
                else if (selectLedName.Contains("Channel2"))
                {
                    LightingPage.SetLedOnOff(LightingPage._allHuePlusViewComponent[whichHuePlus].Channel2OnOffButton
                      , LightingPage.HuePlusSettings[whichHuePlus].LightingPage.Channels.RingLed.IsLedOnOff);
                    if (SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent._whichHueSelect == whichHuePlus)
                    {
                        LightingPage.SetLedOnOff(SetGraph2.MainWindow.DashBoardComponentPage.HuePlusComponent.Channel2OnOff
                                               , LightingPage.HuePlusSettings[whichHuePlus].LightingPage.Channels.RingLed.IsLedOnOff);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// In the narrow layout one button serves both channels. HueComboBoxMenu index 0 means
        /// Channel1, and any other index means Channel2.
        /// </summary>
        private void SmallChannelOnOff_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (HueComboBoxMenu.SelectedIndex == 0)
                {
                    LedOnOff_MouseLeftButtonDown(sender, e, SmallChannelOnOff, "Channel1");
                }
                else
                {
                    LedOnOff_MouseLeftButtonDown(sender, e, SmallChannelOnOff, "Channel2");
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Hidden rather than Collapsed keeps the hidden half's layout space, so the button does
        /// not resize when toggled.
        /// </summary>
        private void OnLed(LedOnOff LedBtn)
        {
            LedBtn.OnGrid.Visibility = Visibility.Visible;
            LedBtn.OffGrid.Visibility = Visibility.Hidden;
        }

        private void OffLed(LedOnOff LedBtn)
        {
            LedBtn.OnGrid.Visibility = Visibility.Hidden;
            LedBtn.OffGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Only HUE components react. A width of exactly 176 switches to the narrow layout and
        /// resets its channel pick to 0, and any other width uses the full layout. Both cases then
        /// redraw the channel state.
        /// </summary>
        private void FullView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (_componentType == CommonMethod.ComponentType.HUE)
                {
                    if (FullView.Width == 176)
                    {
                        HuePanel.Visibility = Visibility.Hidden;
                        SmallHuePanel.Visibility = Visibility.Visible;
                        HueComboBoxMenu.SelectedIndex = 0;
                    }
                    else
                    {
                        HuePanel.Visibility = Visibility.Visible;
                        SmallHuePanel.Visibility = Visibility.Hidden;
                    }
                    UpdateChannelMode(_whichComponetSelect);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HueComboBoxMenu.IsDropDownOpen = true;
        }

        /// <summary>
        /// Copies the picked channel's caption to the narrow-layout label and redraws that
        /// channel's state and mode.
        /// </summary>
        private void HueComboBoxMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SmallChannelLabel.Content = (HueComboBoxMenu.Items[HueComboBoxMenu.SelectedIndex] as ComboBoxItem).Content;
            UpdateChannelMode(_whichComponetSelect);
        }

        /// <summary>
        /// When WhichChannelSelect is 0, one mode text is built with channel argument 0 and the
        /// button is not touched. Otherwise combo index 0 uses LogoLed with argument 1, and any
        /// other index uses RingLed with argument 2. The label joins the two returned parts as
        /// "first - second".
        /// </summary>
        private void UpdateSmallHuePlusMode(int whichHueSelect)
        {
            try
            {
                string currentTabName = LightingPage.HuePlusSettings[whichHueSelect].LightingPage.WhichTabSelect;
                string[] modeNameInfo;
                if (LightingPage.HuePlusSettings[whichHueSelect].WhichChannelSelect == 0)
                {
                    modeNameInfo = lightingCommon.GetModeNameInfo(LightingPage.HuePlusSettings[whichHueSelect].LightingPage, currentTabName, 0);
                }
                else
                {
                    if (HueComboBoxMenu.SelectedIndex == 0)
                    {
                        LightingPage.SetLedOnOff(SmallChannelOnOff, LightingPage.HuePlusSettings[whichHueSelect].LightingPage.Channels.LogoLed.IsLedOnOff);
                        modeNameInfo = lightingCommon.GetModeNameInfo(LightingPage.HuePlusSettings[whichHueSelect].LightingPage, currentTabName, 1);
                    }
                    else
                    {
                        LightingPage.SetLedOnOff(SmallChannelOnOff, LightingPage.HuePlusSettings[whichHueSelect].LightingPage.Channels.RingLed.IsLedOnOff);
                        modeNameInfo = lightingCommon.GetModeNameInfo(LightingPage.HuePlusSettings[whichHueSelect].LightingPage, currentTabName, 2);
                    }
                }
                SmallChannelMode.Content = modeNameInfo[0] + " - " + modeNameInfo[1];
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Does nothing while there are no HuePlusSettings. The title number is 1-based, so device
        /// index 1 shows as 2.
        /// </summary>
        public void UpdateChannelMode(int whichHueSelect)
        {

            try
            {
                if (LightingPage.HuePlusSettings.Count != 0)
                {
                    if (MaxIndex >= 2) TitleText.Text = "HUE+ " + (whichHueSelect + 1);
                    // The narrow layout shows one channel at a time, while the full layout sets
                    // both buttons and has lightingCommon fill both mode labels.
                    if (SmallHuePanel.Visibility == Visibility.Visible)
                    {
                        UpdateSmallHuePlusMode(whichHueSelect);
                    }
                    else
                    {
                        LightingPage.SetLedOnOff(Channel1OnOff, LightingPage.HuePlusSettings[whichHueSelect].LightingPage.Channels.LogoLed.IsLedOnOff);
                        LightingPage.SetLedOnOff(Channel2OnOff, LightingPage.HuePlusSettings[whichHueSelect].LightingPage.Channels.RingLed.IsLedOnOff);
                        if (LightingPage.HuePlusSettings.Count != 0)
                        {
                            string currentTabName = LightingPage.HuePlusSettings[whichHueSelect].LightingPage.WhichTabSelect;
                            lightingCommon.UpdateModeName(LightingPage.HuePlusSettings[whichHueSelect].LightingPage,
                                                          currentTabName,
                                                          LightingPage.HuePlusSettings[whichHueSelect].WhichChannelSelect,
                                                          this.Channel1Mode,
                                                          this.Channel2Mode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.CommonException);
            }
        }

        /// <summary>
        /// Rebuilding _modeDictionary affects only later calls to SetComoboxContent; items already
        /// in the menu are not changed here. The narrow caption is numbered from
        /// _whichComponetSelect + 1 rather than fixed to 1. Finishing with UpdateChannelMode
        /// redraws the mode text in the new language.
        /// </summary>
        public void ChangeLanguage()
        {
            _modeDictionary = new Dictionary<int, string>(){ { 0, MainWindow.MyresourceManager.GetString("FIXED2",MainWindow.MycultureInfo)},
                                                                                      { 1, MainWindow.MyresourceManager.GetString("Silent2",MainWindow.MycultureInfo)},
                                                                                      { 2, MainWindow.MyresourceManager.GetString("Performance2",MainWindow.MycultureInfo)}};
            Channel1.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 1";
            Channel2.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 2";
            Channel1Small.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " " + (_whichComponetSelect + 1);
            Channel1Item.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 1";
            Channel2Item.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 2";
            SmallChannelOnOff.ChangeLanguage();
            Channel1OnOff.ChangeLanguage();
            Channel2OnOff.ChangeLanguage();
            UpdateChannelMode(_whichComponetSelect);
        }
        #endregion
    }
}
