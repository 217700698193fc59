/*
 * Edits the smart lighting presets shown in this control: four modes ("GPU TEMP", "CPU TEMP",
 * "FPS", "RPM"), each holding a list of profiles, and each profile holding one color per threshold
 * level. SetSettingToUi loads incoming settings into CurrentUiSettings and takes a snapshot of
 * them in LocalUiSettings. Tab switches, profile selection, color edits, arrow swaps, renaming and
 * deletion all change CurrentUiSettings.CurrentSelectMode first and are then cloned back into
 * AllSmartMode by UpdateCurrentChannelToCurrentMode. After most edits ChcekIsUiChanged compares
 * the JSON of the working copy with the snapshot and raises IsUiChanged. GetUiToSettings and
 * GetUiToHuePlusSettings write the edited state into two output structures and retake the
 * snapshot, and editing the Default profile first forks it into a custom copy, subject to a
 * profile limit.
 */
using CAMV2.Core;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.ColorEditor;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Interaction logic for LightingSmartDetail.xaml
    /// </summary>
    public partial class LightingSmartDetail : UserControl
    {
        /// <summary>
        /// Backing delegate for IsUiChanged; CurrentUiChanged also reads it to decide whether a new
        /// value is stored and announced.
        /// </summary>
        private Action _isUiChangedHandlers;
        //save current local ui settings
        LightingSmartStructure LocalUiSettings;
        /// <summary>
        /// Row of ColorListPanel whose color the color editor currently edits; it is set by
        /// AllColorPanel_MouseLeftButtonDown and reset to 0 each time the color list is redrawn.
        /// </summary>
        private int AllColorPanelSelectIndex = 0;
        /// <summary>
        /// Guard for ProfileComboBox_SelectionChanged, which only acts while this is true; code
        /// that rebuilds or reselects the combo clears it first so its own changes don't trigger a
        /// profile switch, and InitialPresetProfileComboBoxUi sets it back at the end.
        /// </summary>
        private bool CanChangeProfileComboBox = false;

        /// <summary>
        /// Working copy being edited: AllSmartMode holds all four modes, and CurrentSelectMode is a
        /// deep clone of the mode on screen that edits hit before being cloned back.
        /// </summary>
        public CAMV2.Hardware.Detect.LightingSmartStructure CurrentUiSettings = new LightingSmartStructure
        {
            AllSmartMode = new SmartAllMode(),
            CurrentSelectMode = new PresetChannelInfo(),
        };
        public event Action IsUiChanged
        {
            // Lock-free add: read the delegate, build the combined one, and publish it with
            // CompareExchange only if the field still holds what was read; if another thread
            // changed it meanwhile, loop with the newer value.
            add
            {
                Action tmpEventHandler = _isUiChangedHandlers;
                Action obj;
                do
                {
                    obj = tmpEventHandler;
                    Action tmpEventHandler2 = (Action)(Delegate.Combine(obj, value));
                    tmpEventHandler = System.Threading.Interlocked.CompareExchange(ref _isUiChangedHandlers, tmpEventHandler2, obj);
                }
                while ((object)tmpEventHandler != obj);
            }
            // Same compare-and-swap loop as add, using Delegate.Remove; removing a handler that
            // isn't subscribed leaves the list as it was.
            remove
            {
                Action tmpEventHandler = _isUiChangedHandlers;
                Action obj;
                do
                {
                    obj = tmpEventHandler;
                    Action tmpEventHandler2 = (Action)(Delegate.Remove(obj, value));
                    tmpEventHandler = System.Threading.Interlocked.CompareExchange(ref _isUiChangedHandlers, tmpEventHandler2, obj);
                }
                while ((object)tmpEventHandler != obj);
            }
        }
        /// <summary>
        /// The setter stores the value and invokes the handlers only when at least one is
        /// subscribed; with none, the assignment is dropped and the getter keeps the old value.
        /// Handlers run on every set, even when the value hasn't changed.
        /// </summary>
        public bool CurrentUiChanged
        {
            get => _isUiChanged;
            set
            {
                if (_isUiChangedHandlers != null)
                {
                    _isUiChanged = value;
                    _isUiChangedHandlers.Invoke();
                }
            }
        }
        private bool _isUiChanged = false; //為判別現在的nuvoton是否有設定改變，預設都是沒有狀態改變
        bool IsDefaultProfileColorChanged = false;//判斷是否正在叫色條Default Profile的顏色
        LightingCommon lightingCommon = new LightingCommon();
        public bool IsSyncMode = false;//是否為Sync mode

        /// <summary>
        /// Event must run after InitializeComponent because it subscribes to child controls; the
        /// degree handler is called once so the labels show the current unit before any change
        /// occurs.
        /// </summary>
        public LightingSmartDetail()
        {
            InitializeComponent();
            Event();
            #region 多服务器
            SetMultipleServer.CamPageRoot.CAMSetting.IsDegreeChanged += CAMSetting_IsDegreeChanged;
            CAMSetting_IsDegreeChanged();
            #endregion
        }

        #region 多服务器
        /// <summary>
        /// Redraws the nine fixed scale labels for 20 to 100 through DegreeTransfer; it runs at
        /// construction and again each time the shared degree setting raises IsDegreeChanged.
        /// </summary>
        void CAMSetting_IsDegreeChanged()
        {
            CommonMethod.DegreeTransfer(20, Degree20Label);
            CommonMethod.DegreeTransfer(30, Degree30Label);
            CommonMethod.DegreeTransfer(40, Degree40Label);
            CommonMethod.DegreeTransfer(50, Degree50Label);
            CommonMethod.DegreeTransfer(60, Degree60Label);
            CommonMethod.DegreeTransfer(70, Degree70Label);
            CommonMethod.DegreeTransfer(80, Degree80Label);
            CommonMethod.DegreeTransfer(90, Degree90Label);
            CommonMethod.DegreeTransfer(100, Degree100Label);
        }
        #endregion
        /// <summary>
        /// 是否為sync mode,是就把不需要的物件拿掉
        /// </summary>
        public void InititalSyncMode()
        {
            // InitialPresetProfileComboBoxUi, CheckIsDefaultProfileEditor and
            // ProfileComboBox_SelectionChanged all read this flag, so in sync mode no "new
            // profile" entry is added and Default is never forked; a combo already built before
            // this call keeps its entry until rebuilt.
            IsSyncMode = true;
            NameProfileLabel.Visibility = Visibility.Collapsed;
            CustomNameTextBox.Visibility = Visibility.Collapsed;
            DeleteCustomButton.Visibility = Visibility.Collapsed;
            ProfileCountFullLabel1.Visibility = Visibility.Collapsed;
            ProfileCountFullLabel2.Visibility = Visibility.Collapsed;
        }
        #region Priavte functions
        /// <summary>
        /// A null argument is ignored. SetLatestData only updates the data; OpenSelectModeTab then
        /// selects the menu tab for the stored mode, and the controls are redrawn by the
        /// CurrentSelectTabChange handler set up in Event.
        /// </summary>
        public void SetSettingToUi(LightingSmartStructure latestSettings)
        {
            try
            {
                //如果下一個頁面是Smart mode
                if (latestSettings != null)
                {
                    //將現在的值帶入
                    SetLatestData(latestSettings);
                    //切換tab
                    OpenSelectModeTab(CurrentUiSettings.CurrentSelectMode);
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// 更新所有現在資料的顯示，儲存所有模式，回傳當前模式
        /// </summary>
        /// <param name="latestData"></param>
        /// <returns></returns>
        private void SetLatestData(LightingSmartStructure latestSettings)
        {
            // AllSmartMode is deep cloned so edits here don't change the caller's object. The
            // snapshot is taken after both fields are set, so the freshly loaded state compares
            // equal to it and ChcekIsUiChanged reports no change until the user edits something.
            try
            {
                //先儲存所有模式
                CurrentUiSettings.AllSmartMode = DeepCloneHelper.DeepClone(latestSettings.AllSmartMode);
                //把當前模式更新，之後 mark
                CurrentUiSettings.CurrentSelectMode = UpdateCurrentChannel(latestSettings.CurrentSelectMode, CurrentUiSettings.CurrentSelectMode, latestSettings.AllSmartMode);
                LocalUiSettings = DeepCloneHelper.DeepClone(CurrentUiSettings);
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// Picks the mode to show: a clone of latestData when it has a Name, otherwise a new object
        /// built from the GPU TEMP mode's fields. On an exception the empty PresetChannelInfo
        /// created first is returned.
        /// </summary>
        private PresetChannelInfo UpdateCurrentChannel(PresetChannelInfo latestData, PresetChannelInfo preData, SmartAllMode allLatestMode)
        {
            PresetChannelInfo currentChannel = new PresetChannelInfo();
            try
            {
                // Example: incoming settings whose current mode has no name open on "GPU TEMP"
                // with that mode's stored profile index.
                if (latestData.Name != null)
                {
                    currentChannel = DeepCloneHelper.DeepClone(latestData);
                }
                else
                {
                    // These fields are assigned directly, so ProfileInfoList here is the same list
                    // object as allLatestMode.GpuTemp's, not a copy.
                    PresetChannelInfo selectChannel = new PresetChannelInfo
                    {
                        Name = allLatestMode.GpuTemp.Name,
                        ProfileIndex = allLatestMode.GpuTemp.ProfileIndex,
                        ProfileInfoList = allLatestMode.GpuTemp.ProfileInfoList
                    };
                    currentChannel = selectChannel;
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
            return currentChannel;
        }
        /// <summary>
        /// 根據當前的channel來切換tab，_currentUiSettings.CurrentSelectMode => currentSelectMode
        /// </summary>
        private void OpenSelectModeTab(PresetChannelInfo presetChannelInfo)
        {
            // Maps a mode name to its menu tab: GPU TEMP to Tab1ST, CPU TEMP to Tab2ST, FPS to
            // Tab3ST, RPM to Tab4ST; any other name selects no tab.
            try
            {
                switch (presetChannelInfo.Name)
                {
                    case "GPU TEMP":
                        {
                            SmartModeMenu.TabModeSelection(SmartModeMenu.Tab1ST, null);
                            break;
                        }
                    case "CPU TEMP":
                        {
                            SmartModeMenu.TabModeSelection(SmartModeMenu.Tab2ST, null);
                            break;
                        }
                    case "FPS":
                        {
                            SmartModeMenu.TabModeSelection(SmartModeMenu.Tab3ST, null);
                            break;
                        }
                    case "RPM":
                        {
                            SmartModeMenu.TabModeSelection(SmartModeMenu.Tab4ST, null);
                            break;
                        }
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Wires the two live event sources. The tab handler hides the profile-limit warning,
        /// clears the combo guard before the combo is rebuilt, updates the header text and redraws
        /// the mode; the guard is set true again inside InitialPresetProfileComboBoxUi.
        /// </summary>
        private void Event()
        {
            try
            {
                ColorEditorComponent.ColorEditor.SelectedColorChanging += ColorEditor_SelectedColorChanging;
                SmartModeMenu.CurrentSelectTabChange += delegate
                {
                    InitialFullProfileLabel();
                    CanChangeProfileComboBox = false;
                    CurrentEditorModeLabel.Content = TranslateModeLanguage(SmartModeMenu.CurrentSelectTab);
                    SetCurrentModeUi(SmartModeMenu.CurrentSelectTab);
                };
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }

        }

        /// <summary>
        /// The controls are drawn from the AllSmartMode entry before CurrentSelectMode is replaced
        /// by a clone of it, so edits made earlier in another mode survive only because they were
        /// cloned back into AllSmartMode. An unknown name changes no data but still updates the
        /// label and runs the change check.
        /// </summary>
        private void SetCurrentModeUi(string currentModeName)
        {
            try
            {
                switch (currentModeName)
                {
                    case "GPU TEMP":
                        //change template 
                        InitialSelectModeUi(CurrentUiSettings.AllSmartMode.GpuTemp);
                        // Temperature rows read 20, 30, 40 and so on; a non-empty unit sends each
                        // value through DegreeTransfer instead of printing it.
                        InitialColorListLabel(20, 10, "°C");
                        //把現在的改成GPU Temp
                        CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllSmartMode.GpuTemp);
                        break;
                    case "CPU TEMP":
                        //change template 
                        InitialSelectModeUi(CurrentUiSettings.AllSmartMode.CpuTemp);
                        InitialColorListLabel(20, 10, "°C");
                        //把現在的改成Cpu Temp
                        CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllSmartMode.CpuTemp);
                        break;
                    case "FPS":
                        //change template 
                        InitialSelectModeUi(CurrentUiSettings.AllSmartMode.FpsMode);
                        // FPS uses the same 20-step-10 scale as temperature but prints plain
                        // numbers, since the unit is empty.
                        InitialColorListLabel(20, 10, "");
                        //把現在的改成FPS
                        CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllSmartMode.FpsMode);
                        break;
                    case "RPM":
                        //change template 
                        InitialSelectModeUi(CurrentUiSettings.AllSmartMode.RpmMode);
                        // RPM rows start at 600 and rise by 100: row 0 reads 600, row 3 reads 900.
                        InitialColorListLabel(600, 100, "");
                        //把現在的改成RPM
                        CurrentUiSettings.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllSmartMode.RpmMode);
                        break;
                    default:
                        break;
                }
                // Temperature modes get the shared localized temperature heading; FPS and RPM show
                // their mode name as is.
                ColorListLabel.Content = TranslateLanguage(currentModeName);
                // Needed after a tab switch because CurrentSelectMode has just been replaced,
                // which changes the serialized state.
                ChcekIsUiChanged();
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// 初始color label 的color 文字，startValue起始值、interval每個level的間隔
        /// </summary>
        private void InitialColorListLabel(int startValue, int interval, string unit)
        {
            // Each child of ColorListPanel is a StackPanel whose first child is the value label.
            // Example with start 20 and interval 10: row 2 shows 40; with start 600 and interval
            // 100 it shows 800. When unit is non-empty only the number is passed to DegreeTransfer
            // and the unit text itself is not used.
            try
            {
                for (int i = 0; i < ColorListPanel.Children.Count; i++)
                {
                    Label labelDetail = (Label)((StackPanel)ColorListPanel.Children[i]).Children[0];
                    if (unit != "")
                    {
                        CommonMethod.DegreeTransfer(startValue + (i * interval), labelDetail);
                    }
                    else
                    {
                        labelDetail.Content = startValue + (i * interval) + unit;
                    }
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// 根據SelectMode更新每個item name、profilecombobox、colordetail
        /// </summary>
        /// <param name="selectMode"></param>
        private void InitialSelectModeUi(PresetChannelInfo selectMode)
        {
            //initial profile ComboBox
            InitialPresetProfileComboBoxUi(selectMode.ProfileInfoList, selectMode.ProfileIndex);
            //initial all color detail panel
            InitialPresetColorListUi(selectMode.ProfileInfoList[selectMode.ProfileIndex].ColorThList, ColorListPanel);
        }

        /// <summary>
        /// 依照 1ST，2ST所有模式獨有的profile
        /// </summary>
        private void InitialPresetProfileComboBoxUi(System.Collections.Generic.List<PresetSettings> selectProfileInfo, int profileIndex)
        {
            // Rebuilds the combo from the profile names, Default at index 0. Setting SelectedIndex
            // here raises SelectionChanged, which is ignored because callers have cleared
            // CanChangeProfileComboBox beforehand.
            try
            {
                ProfileComboBox.Items.Clear();
                for (int i = 0; i < selectProfileInfo.Count; i++)
                {
                    ComboBoxItem comboBoxItem = new ComboBoxItem
                    {
                        Content = lightingCommon.TranslateDefaultProfileLanguage(selectProfileInfo[i].ProfileName)
                    };
                    ProfileComboBox.Items.Add(comboBoxItem);
                }
                // Index 0 is the Default profile, which can't be renamed, so the name editor is
                // shown only for custom profiles and filled with the stored name.
                ProfileComboBox.SelectedIndex = profileIndex;
                if (profileIndex != 0)
                {
                    NameCustomProfile.Visibility = Visibility.Visible;
                    CustomNameTextBox.Text = selectProfileInfo[profileIndex].ProfileName;
                }
                else
                {
                    NameCustomProfile.Visibility = Visibility.Collapsed;
                }
                //如果Item數量少於5，就在尾端加一個add新的profile 的item
                if (ProfileComboBox.Items.Count <= 5 && IsSyncMode == false)
                {
                    // Appended only while there are at most five profiles and not in sync mode, so
                    // at most six profiles exist. This entry's index equals ProfileInfoList.Count,
                    // which is how ProfileComboBox_SelectionChanged recognizes it.
                    ComboBoxItem comboBoxItem = new ComboBoxItem
                    {
                        Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "..."
                    };
                    ProfileComboBox.Items.Add(comboBoxItem);
                }
                //記得要讓他能再被切換
                CanChangeProfileComboBox = true;
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// 依照 1ST，2ST，3ST選取的color
        /// </summary>
        private void InitialPresetColorListUi(System.Collections.Generic.List<GarvanorComponentSetting.ColorRGB> selectColorList, StackPanel colorDetailPanel)
        {
            // Paints the second child (the Border) of each row with the stored RGB; the panel must
            // have at least as many rows as the list has colors. Afterwards the first row is
            // selected through the same handler a click uses, passing Grid1STColor as the clicked
            // border.
            try
            {
                for (int i = 0; i < selectColorList.Count; i++)
                {
                    StackPanel stackpanel = (StackPanel)colorDetailPanel.Children[i];
                    ((Border)stackpanel.Children[1]).Background = new SolidColorBrush(Color.FromRgb(selectColorList[i].R, selectColorList[i].G, selectColorList[i].B));
                }
                //每次切換都需重新選擇第一個color
                AllColorPanel_MouseLeftButtonDown(Grid1STColor, null);
                // The click handler already sets the index when the names match; setting it here
                // keeps the selection at row 0 even if the first row's border isn't named
                // Grid1STColor.
                AllColorPanelSelectIndex = 0;
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// selectcolor colorchange event, the change even ocurr when use the mausehweel of set from ul in setting page
        /// </summary>
        private void ColorEditor_SelectedColorChanging(object sender, Telerik.Windows.Controls.ColorEditor.ColorChangeEventArgs e)
        {
            // The flag swallows exactly one change event: the one raised when
            // SetRGBtoSelectColorItem writes SelectedColor itself.
            if (IsDefaultProfileColorChanged)
            {
                IsDefaultProfileColorChanged = false;
                return;
            }
            SetRGBtoSelectColorItem(ColorListPanel, AllColorPanelSelectIndex, CurrentUiSettings.CurrentSelectMode);
        }
        /// <summary>
        /// 設定和選取Detail顏色
        /// </summary>
        private void SetRGBtoSelectColorItem(StackPanel colorDetailPanel, int selectColorIndex, PresetChannelInfo currentModeInfo)
        {
            // Only R, G and B are compared; alpha is ignored. When the color differs, the Default
            // profile may be forked first. If the profile limit is reached (warning grid visible),
            // the editor is set back to the row's old color; otherwise the row is repainted, the
            // RGB is written into the current profile at this row, and the mode is cloned back
            // into AllSmartMode.
            try
            {
                StackPanel CurrentColorItem = (StackPanel)colorDetailPanel.Children[selectColorIndex];
                Border selectBorder = (Border)CurrentColorItem.Children[1];//第一個是label，第二個是border
                SolidColorBrush preBrush = (SolidColorBrush)selectBorder.Background;
                SolidColorBrush latestBrush = new SolidColorBrush(ColorEditorComponent.ColorEditor.SelectedColor);
                //直接比較Brush會不一樣，所以需先用Color Struct去轉
                if (preBrush.Color.R != latestBrush.Color.R || preBrush.Color.G != latestBrush.Color.G || preBrush.Color.B != latestBrush.Color.B)
                {
                    // Must run before the write so that, on the Default profile, ProfileIndex
                    // already points at the new custom copy and the Default colors stay untouched.
                    CheckIsDefaultProfileEditor();
                    if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                    {
                        SolidColorBrush presetColor = new SolidColorBrush(ColorEditorComponent.ColorEditor.SelectedColor);
                        if (latestBrush.Color.R != presetColor.Color.R || latestBrush.Color.G != presetColor.Color.G || latestBrush.Color.B != presetColor.Color.B)
                        {
                            // The flag is set before SelectedColor is assigned so the change event
                            // this assignment causes is skipped by
                            // ColorEditor_SelectedColorChanging.
                            IsDefaultProfileColorChanged = true;
                            ColorEditorComponent.ColorEditor.SelectedColor = Color.FromRgb(latestBrush.Color.R, latestBrush.Color.G, latestBrush.Color.B);
                        }
                        selectBorder.Background = latestBrush;
                        //將結果寫進setting
                        currentModeInfo.ProfileInfoList[currentModeInfo.ProfileIndex].ColorThList[selectColorIndex].R = latestBrush.Color.R;
                        currentModeInfo.ProfileInfoList[currentModeInfo.ProfileIndex].ColorThList[selectColorIndex].G = latestBrush.Color.G;
                        currentModeInfo.ProfileInfoList[currentModeInfo.ProfileIndex].ColorThList[selectColorIndex].B = latestBrush.Color.B;
                        //updateCurentMode to AllMode
                        UpdateCurrentChannelToCurrentMode(CurrentUiSettings.CurrentSelectMode);
                    }
                    else
                    {
                        //如果符合最高的profile時，回復到顏色的原來狀態
                        ColorEditorComponent.ColorEditor.SelectedColor = Color.FromRgb(preBrush.Color.R, preBrush.Color.G, preBrush.Color.B);
                    }
                }
                
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// Clones the edited mode back into the AllSmartMode slot matching its name, which is where
        /// a later tab switch reloads from; an unknown name stores nothing but still runs the
        /// change check.
        /// </summary>
        private void UpdateCurrentChannelToCurrentMode(PresetChannelInfo currentMode)
        {
            try
            {
                switch (currentMode.Name)
                {
                    case "GPU TEMP":
                        CurrentUiSettings.AllSmartMode.GpuTemp = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "CPU TEMP":
                        CurrentUiSettings.AllSmartMode.CpuTemp = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "FPS":
                        CurrentUiSettings.AllSmartMode.FpsMode = DeepCloneHelper.DeepClone(currentMode);
                        break;
                    case "RPM":
                        CurrentUiSettings.AllSmartMode.RpmMode = DeepCloneHelper.DeepClone(currentMode);
                        break;

                    default:
                        break;
                }
                ChcekIsUiChanged();
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Hidden keeps the warning's layout space. The grid's visibility also serves as the "limit
        /// reached" signal the edit handlers read, so it is reset before a new tab or profile is
        /// evaluated.
        /// </summary>
        private void InitialFullProfileLabel()
        {
            if (ProfileCountFullGrid.Visibility == Visibility.Visible)
            {
                ProfileCountFullGrid.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// The row comes from the sender's name: "Color3STUp" becomes "3", then index 2, swapped
        /// with index 1. A name that doesn't parse to a number throws, and the catch posts the
        /// error.
        /// </summary>
        private void UpArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //get select index first
                int selectIndex = int.Parse(((Grid)sender).Name.Replace("Color", "").Replace("STUp", "")) - 1;
                int transformIndex = selectIndex - 1;
                // On the Default profile this forks a custom copy first, so the swap lands in the
                // copy; if the limit is reached the warning grid shows and the swap is skipped.
                CheckIsDefaultProfileEditor();
                //確認是不是和最高剖面一模一樣
                if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                {
                    TransformSelectColor(selectIndex, transformIndex);
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// Same parsing for the down arrow: "Color3STDown" gives index 2, swapped with index 3.
        /// </summary>
        private void DownArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                int selectIndex = int.Parse(((Grid)sender).Name.Replace("Color", "").Replace("STDown", "")) - 1;
                int transformIndex = selectIndex + 1;
                CheckIsDefaultProfileEditor();
                //確認是不是和最高剖面一模一樣
                if (ProfileCountFullGrid.Visibility != Visibility.Visible)
                {
                    TransformSelectColor(selectIndex, transformIndex);
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// 確認現在是不是Default，如果是的話要自動加一個profile出來，再去編輯
        /// </summary>
        private void CheckIsDefaultProfileEditor()
        {
            // Acts only on the Default profile (index 0). While there are at most five profiles
            // and sync mode is off, a copy is added at the index of the "new profile" combo entry.
            // Example: 3 profiles give 4 combo items, so the copy is placed at index 3. Otherwise,
            // including in sync mode, the limit warning is shown and callers abandon the edit.
            try
            {
                if (CurrentUiSettings.CurrentSelectMode.ProfileIndex == 0)
                {
                    //確認其數量是不是超過，5，如果沒有在增加，有在回歸
                    if (CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count <= 5 && IsSyncMode == false)
                    {
                        int itemCount = ProfileComboBox.Items.Count - 1;
                        AddCustomProfile(itemCount);
                        CurrentUiSettings.CurrentSelectMode.ProfileIndex = itemCount;
                        // With the guard set, this raises ProfileComboBox_SelectionChanged, which
                        // finds Count (4 in the example) no longer equal to index 3, so it adds
                        // nothing and only redraws the new profile.
                        ProfileComboBox.SelectedIndex = itemCount;
                    }
                    else
                    {
                        ProfileCountFullGrid.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// 新增一個newIndex的Profile到ProfileInfoList
        /// </summary>
        private void AddCustomProfile(int newCustomProfileIndex)
        {
            // The new profile copies the Default profile's colors and is named with the localized
            // "new custom profile" text plus its index; the caller sets ProfileIndex and the combo
            // selection.
            PresetSettings newProfile = DeepCloneHelper.DeepClone(CurrentUiSettings.CurrentSelectMode.ProfileInfoList[0]);
            newProfile.ProfileName = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + " " + newCustomProfileIndex;
            CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Add(newProfile);
        }
        /// <summary>
        /// Swaps the two rows' brush objects, then writes fresh ColorRGB objects for both slots of
        /// the current profile and clones the mode back into AllSmartMode, so the screen and the
        /// data stay in the same order.
        /// </summary>
        private void TransformSelectColor(int selectColorIndex, int changeColorIndex)
        {
            try
            {
                StackPanel CurrentColorItem = (StackPanel)ColorListPanel.Children[selectColorIndex];
                StackPanel ChangeColorItem = (StackPanel)ColorListPanel.Children[changeColorIndex];

                //find border filed
                Border currentBorder = (Border)CurrentColorItem.Children[1];//第一個是label，第二個是border
                Border changeBorder = (Border)ChangeColorItem.Children[1];//第一個是label，第二個是border
                //find it`s brush
                SolidColorBrush currentBrush = (SolidColorBrush)currentBorder.Background;
                SolidColorBrush changeBrush = (SolidColorBrush)changeBorder.Background;
                //transform color
                currentBorder.Background = changeBrush;
                changeBorder.Background = currentBrush;
                //transform to current setting color.R,G,B
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[selectColorIndex] = new GarvanorComponentSetting.ColorRGB
                {
                    R = changeBrush.Color.R,
                    G = changeBrush.Color.G,
                    B = changeBrush.Color.B,
                };
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList[CurrentUiSettings.CurrentSelectMode.ProfileIndex].ColorThList[changeColorIndex] = new GarvanorComponentSetting.ColorRGB
                {
                    R = currentBrush.Color.R,
                    G = currentBrush.Color.G,
                    B = currentBrush.Color.B,
                };
                //updateCurentMode to AllMode
                UpdateCurrentChannelToCurrentMode(CurrentUiSettings.CurrentSelectMode);
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// 切換(Click)不同的顏色，傳進color detail的setting
        /// </summary>
        private void AllColorPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Rows are matched by border Name, so every row's border needs a distinct name. The
            // matching border gets the white highlight and sets the selected index, the others get
            // the dark border, and the clicked color is loaded into the color editor; e may be
            // null when called from code.
            try
            {
                Border clickBorder = (Border)sender;
                for (int i = 0; i < ColorListPanel.Children.Count; i++)
                {
                    StackPanel temp1 = (StackPanel)ColorListPanel.Children[i];
                    Border temp2Border = (Border)temp1.Children[1];//第一個是label，第二個是border
                    if (clickBorder.Name == temp2Border.Name)
                    {
                        temp2Border.BorderBrush = (SolidColorBrush)Application.Current.Resources["DefaultWhite"];
                        //get current select border index
                        AllColorPanelSelectIndex = i;
                    }
                    else
                        temp2Border.BorderBrush = (SolidColorBrush)Application.Current.Resources["ColorDark204"];
                }
                ColorEditorComponent.SetColorToColorEditor(clickBorder, null);
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// 更改名子的func
        /// </summary>
        private void CustomNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Names are capped at 20 characters: a 25-character entry is cut to its first 20 and
            // the caret moved to the end. The guard is cleared while the combo entry is replaced
            // and reselected, so this doesn't start a profile switch.
            try
            {
                CanChangeProfileComboBox = false;
                int updateIndex = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                string currentName = CustomNameTextBox.Text.ToString();
                if (currentName.Length >= 21)
                {
                    currentName = CustomNameTextBox.Text.ToString().Remove(20);
                    CustomNameTextBox.Text = currentName;
                    CustomNameTextBox.Select(currentName.Length, 0);
                }
                // The combo entry is replaced by the plain string rather than a ComboBoxItem.
                ProfileComboBox.Items[updateIndex] = currentName;
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList[updateIndex].ProfileName = currentName;
                UpdateCurrentChannelToCurrentMode(CurrentUiSettings.CurrentSelectMode);
                ProfileComboBox.SelectedIndex = updateIndex;
                
                CanChangeProfileComboBox = true;
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// 檢查現在設定是不是和lastest(最後存起來的)設定是不是一樣
        /// </summary>
        private void ChcekIsUiChanged()
        {
            // Serializing both objects to JSON makes any field difference count, list order
            // included, so swapping two colors and swapping them back compares equal again.
            string _presentStation = JsonConvert.SerializeObject(CurrentUiSettings);
            string _lastStation = JsonConvert.SerializeObject(LocalUiSettings);
            CurrentUiChanged = !_presentStation.Equals(_lastStation);
        }
        #endregion
        #region Public functions
        /// <summary>
        /// Profile Combo Box  Selection Change event
        /// </summary>
        private void ProfileComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Acts only while the guard is set. If the selected index equals the profile count,
            // the user picked the "new profile" entry. Example: profiles Default and Custom 1 put
            // the entry at index 2, so a profile named with index 2 is added and selected.
            try
            {
                //area for changing profile combo box
                if (CanChangeProfileComboBox)
                {
                    InitialFullProfileLabel();
                    CanChangeProfileComboBox = false;
                    int currentSelectIndex = ProfileComboBox.SelectedIndex;
                    //If select add new custom profile，增加新profile然後切換
                    if (CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count == currentSelectIndex && IsSyncMode == false)
                    {
                        AddCustomProfile(currentSelectIndex);
                    }
                    CurrentUiSettings.CurrentSelectMode.ProfileIndex = currentSelectIndex;
                    // Redraws the combo and colors for the chosen profile; this also sets the
                    // guard true again.
                    InitialSelectModeUi(CurrentUiSettings.CurrentSelectMode);
                    UpdateCurrentChannelToCurrentMode(CurrentUiSettings.CurrentSelectMode);
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// The snapshot is retaken first so later change checks compare against what was just
        /// saved, and both modes are deep cloned into SmartTab. Channel fields are written only
        /// when selectTab is "SMART": 0 updates both the logo and ring LEDs, 1 only the logo, 2
        /// only the ring, and other values neither.
        /// </summary>
        public void GetUiToSettings(CAMV2.Hardware.Detect.LightingStucture lightingStucture, LightingAllChannelMode allChannel, int whichChannel, string selectTab)
        {
            try
            {
                LocalUiSettings = DeepCloneHelper.DeepClone(CurrentUiSettings);
                lightingStucture.SmartTab.AllSmartMode = DeepCloneHelper.DeepClone(CurrentUiSettings.AllSmartMode);//更新到settings所有模式
                lightingStucture.SmartTab.CurrentSelectMode = DeepCloneHelper.DeepClone(CurrentUiSettings.CurrentSelectMode);//更新到settings當前模式

                if (selectTab.Equals("SMART"))
                {
                    lightingStucture.WhichTabSelect = selectTab;
                    switch (whichChannel)
                    {
                        case 0:
                            UpdateCurrentChannelData(allChannel.LogoLed, lightingStucture.SmartTab.CurrentSelectMode, selectTab);
                            UpdateCurrentChannelData(allChannel.RingLed, lightingStucture.SmartTab.CurrentSelectMode, selectTab);
                            break;
                        case 1:
                            UpdateCurrentChannelData(allChannel.LogoLed, lightingStucture.SmartTab.CurrentSelectMode, selectTab);
                            break;
                        case 2:
                            UpdateCurrentChannelData(allChannel.RingLed, lightingStucture.SmartTab.CurrentSelectMode, selectTab);
                            break;
                        default:
                            break;
                    }
                    // Written directly to the field, so the cleared state raises no IsUiChanged
                    // event.
                    _isUiChanged = false;
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// ProfileInfoList is assigned by reference, so the channel shares the list object with
        /// SmartTab.CurrentSelectMode; for channel 0 both LEDs share it.
        /// </summary>
        private void UpdateCurrentChannelData(CAMV2.Hardware.Detect.LightingChannelMode channel, PresetChannelInfo currentSelect, string selectTab)
        {
            channel.SelectTab = selectTab;
            channel.Name = currentSelect.Name;
            channel.ProfileIndex = currentSelect.ProfileIndex;
            channel.ProfileInfoList = currentSelect.ProfileInfoList;
        }


        /// <summary>
        /// Retakes the snapshot, then hands over the four profile lists by reference, so the
        /// structure keeps the list objects AllSmartMode holds at this moment.
        /// </summary>
        public void GetUiToHuePlusSettings(HuePlusXmlStructure huePlusXmlStructure, int whichChannel, string selectTab)
        {
            try
            {
                LocalUiSettings = DeepCloneHelper.DeepClone(CurrentUiSettings);
                #region 更新到settings

                huePlusXmlStructure.SmartModeGpuTemp = CurrentUiSettings.AllSmartMode.GpuTemp.ProfileInfoList;//GPU TEMP
                huePlusXmlStructure.SmartModeCpuTemp = CurrentUiSettings.AllSmartMode.CpuTemp.ProfileInfoList;//CPU TEMP
                huePlusXmlStructure.SmartModeFps = CurrentUiSettings.AllSmartMode.FpsMode.ProfileInfoList;//FPS
                huePlusXmlStructure.RPM = CurrentUiSettings.AllSmartMode.RpmMode.ProfileInfoList;//RPM
                #endregion
                if (selectTab.Equals("SMART"))
                {
                    huePlusXmlStructure.WhichPage = selectTab;
                    // Channel 0 means all channels: slot 0 of IfChannelsSettingWork is set true
                    // and profile index and mode name are copied into slots 0 to 2. Any other
                    // value sets it false and writes only that slot, so the arrays need at least
                    // three entries.
                    if (whichChannel == 0)
                    {
                        huePlusXmlStructure.IfChannelsSettingWork[0] = true;
                        //update all index of channels
                        for (int i = 0; i < 3; i++)
                        {
                            huePlusXmlStructure.ChannelModeProfileIndex[i] = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                            huePlusXmlStructure.SelectedModeName[i] = CurrentUiSettings.CurrentSelectMode.Name;
                        }
                        //只更新特定channel模式
                    }
                    else
                    {
                        huePlusXmlStructure.IfChannelsSettingWork[0] = false;
                        //update whichChannel index of channel
                        huePlusXmlStructure.ChannelModeProfileIndex[whichChannel] = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                        huePlusXmlStructure.SelectedModeName[whichChannel] = CurrentUiSettings.CurrentSelectMode.Name;
                    }
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// delete Custom Button 
        /// </summary>
        private void DeleteCustomButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Removes the current profile and selects the last one left. Example: with Default, A
            // and B, deleting B (index 2) moves to index 1, and the changed selection runs the
            // combo handler; deleting A (index 1) also lands on index 1, the selection doesn't
            // change, so the handler is called directly. An empty list posts a warning and leaves
            // ProfileIndex unchanged.
            try
            {
                int currentSelectIndex = CurrentUiSettings.CurrentSelectMode.ProfileIndex;
                //curretn remove is selected
                CurrentUiSettings.CurrentSelectMode.ProfileInfoList.RemoveAt(currentSelectIndex);
                //change next Index,確認不會超出最大值
                if (CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count > 0)
                {
                    int selectIndex = CurrentUiSettings.CurrentSelectMode.ProfileInfoList.Count - 1;
                    CurrentUiSettings.CurrentSelectMode.ProfileIndex = selectIndex;
                    ProfileComboBox.SelectedIndex = selectIndex;
                    UpdateCurrentChannelToCurrentMode(CurrentUiSettings.CurrentSelectMode);
                    if (currentSelectIndex == selectIndex)
                        ProfileComboBox_SelectionChanged(null, null);//直接call combobox change
                }
                else
                    GlobalMessageQueue.PostMessage("Lighting profile index is negative", MessageType.Warning);
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
        }
        /// <summary>
        /// language change function
        /// </summary>
        public void ChangeLanguage()
        {
            // Refreshes every localized label; the combo's first and last entries are retranslated
            // only while the "new profile" entry is present (at most five items, not in sync
            // mode).
            SmartModeMenu.ChangeSmartLanguage();
            NameProfileLabel.Content = MainWindow.MyresourceManager.GetString("NameProfile", MainWindow.MycultureInfo);
            CurrentEditorModeLabel.Content = TranslateModeLanguage(SmartModeMenu.CurrentSelectTab);
            SelectProfileText.Content = MainWindow.MyresourceManager.GetString("SelectProfile", MainWindow.MycultureInfo) + ":";
            ColorListLabel.Content = TranslateLanguage(SmartModeMenu.CurrentSelectTab);
            ZoneColorLabel.Content = MainWindow.MyresourceManager.GetString("ZoneColors", MainWindow.MycultureInfo) + ":";
            ProfileCountFullLabel1.Content = MainWindow.MyresourceManager.GetString("YouHave_Profiles", MainWindow.MycultureInfo);
            ProfileCountFullLabel2.Content = MainWindow.MyresourceManager.GetString("PleaseRemove_Profiles", MainWindow.MycultureInfo);
            //multi language area
            if (ProfileComboBox.Items.Count > 0)
            {
                if ((ProfileComboBox.Items.Count <= 5) && (IsSyncMode == false))
                {
                    //translate first and last item
                    int itemCount = ProfileComboBox.Items.Count - 1;
                    ((ComboBoxItem)ProfileComboBox.Items[0]).Content = MainWindow.MyresourceManager.GetString("Default", MainWindow.MycultureInfo);
                    ((ComboBoxItem)ProfileComboBox.Items[itemCount]).Content = MainWindow.MyresourceManager.GetString("NewCustomProfile", MainWindow.MycultureInfo) + "...";
                }
            }
        }
        /// <summary>
        /// Both temperature modes use the shared localized temperature heading; any other mode name
        /// is returned unchanged.
        /// </summary>
        private string TranslateLanguage(string selectMode)
        {
            try
            {
                switch (selectMode)
                {
                    case "GPU TEMP":
                        return MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
                    case "CPU TEMP":
                        return MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
                    default:
                        return selectMode;
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
            return selectMode;
        }
        /// <summary>
        /// RPM and FPS get fixed English titles; other names have "TEMP" replaced by the localized
        /// word, so "GPU TEMP" becomes "GPU " followed by that word.
        /// </summary>
        private string TranslateModeLanguage(string selectMode)
        {
            try
            {
                switch (selectMode)
                {
                    case "RPM":
                        return "REVOLUTIONS PER MINUTE";
                    case "FPS":
                        return "FRAMES PER SECOND";
                    default:
                        return selectMode.Replace("TEMP", MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo));
                }
            }
            catch (Exception exc) { GlobalMessageQueue.PostMessage(exc.StackTrace, MessageType.Error); }
            return selectMode.Replace("TEMP", MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo));
        }
        #endregion
    }
}
