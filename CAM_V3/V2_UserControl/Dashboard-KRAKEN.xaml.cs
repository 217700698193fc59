/*
 * Shows live readings for one liquid cooler at a time (set speed percent, water temperature, fan
 * and pump speed) in a wide or a narrow layout, picked by the control's width. It also lets the
 * user change the cooler's mode. One index, _whichKrakenSelect, points into both the live
 * MyComputer data and CoolingPage.KrakenSettings; the paging buttons move it, rebuild both mode
 * combo boxes and redraw the readings. Each mode combo lists three fixed modes followed by the
 * selected cooler's custom profiles. Saving writes the chosen index back as that cooler's Mode and
 * refreshes the other views that show it. Caught exceptions are posted as log messages holding
 * only their stack trace.
 */
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using static CAMV2.SetGraph2;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Dashboard_KRAKEN.xaml 的互動邏輯
    /// </summary>
    public partial class Dashboard_KRAKEN : UserControl
    {
        /// <summary>
        /// Only loads the XAML: no button handlers are attached and the mode combo boxes stay
        /// empty, so the constructor taking a count is the one that gives the control its
        /// behaviour.
        /// </summary>
        public Dashboard_KRAKEN()
        {
            InitializeComponent();
        }
        /// <summary>
        /// krakenLength is how many coolers the paging buttons cycle through; the settings at index
        /// 0 are read right away in InitializeModeMenuItem, so at least one entry must exist.
        /// </summary>
        public Dashboard_KRAKEN(int krakenLength)
        {
            InitializeComponent();
            
            InitializeKrakenEvent();

            _krakenLength = krakenLength;
            // With more than one cooler the paging buttons of both layouts are wired; otherwise
            // they are hidden and _whichKrakenSelect stays at 0.
            if (_krakenLength > 1)                                 //要檢查是否有接2顆水冷
            {
                #region init

                BigWhichKrakenLB.Content = "Kraken 1";          //title
                // Removing each handler before adding it leaves exactly one subscription, so one
                // click moves by one cooler and not several.
                BigSwithBtn.PrePage.MouseLeftButtonDown -= PrePage_MouseLeftButtonDown;             //切換按鈕
                BigSwithBtn.NextbPage.MouseLeftButtonDown -= NextbPage_MouseLeftButtonDown;         //切換按鈕
                BigSwithBtn.PrePage.MouseLeftButtonDown += PrePage_MouseLeftButtonDown;             //切換按鈕
                BigSwithBtn.NextbPage.MouseLeftButtonDown += NextbPage_MouseLeftButtonDown;         //切換按鈕


                SmallWhichKrakenLB.Content = "Kraken 1";        //title
                SmallSwithBtn.PrePage.MouseLeftButtonDown -= PrePage_MouseLeftButtonDown;           //切換按鈕
                SmallSwithBtn.NextbPage.MouseLeftButtonDown -= NextbPage_MouseLeftButtonDown;       //切換按鈕
                SmallSwithBtn.PrePage.MouseLeftButtonDown += PrePage_MouseLeftButtonDown;           //切換按鈕
                SmallSwithBtn.NextbPage.MouseLeftButtonDown += NextbPage_MouseLeftButtonDown;       //切換按鈕
                #endregion
            }
            else
            {
                BigSwithBtn.Visibility = System.Windows.Visibility.Hidden;
                SmallSwithBtn.Visibility = System.Windows.Visibility.Hidden;
            }

            InitializeModeMenuItem();
        }
        #region Kraken's Mode function set

        #region Init
        /// <summary>
        /// Wires the settings, mode, cancel and save buttons of both layouts to shared handlers;
        /// each -= before += means a repeated call does not stack handlers.
        /// </summary>
        private void InitializeKrakenEvent()
        {
            SmallSettingBtn.MouseLeftButtonDown -= GoToKrakenPage;
            BigSettingBtn.MouseLeftButtonDown -= GoToKrakenPage;
            SmallModeBtn.MouseLeftButtonDown -= OpenModeMenu;
            SmallModeCancel.MouseLeftButtonDown -= CancelModeMenu;
            SmallModeSave.MouseLeftButtonDown -= SaveModeMenu;
            BigModeBtn.MouseLeftButtonDown -= OpenModeMenu;
            BigModeCancel.MouseLeftButtonDown -= CancelModeMenu;
            BigModeSave.MouseLeftButtonDown -= SaveModeMenu;

            SmallSettingBtn.MouseLeftButtonDown += GoToKrakenPage;
            BigSettingBtn.MouseLeftButtonDown += GoToKrakenPage;
            SmallModeBtn.MouseLeftButtonDown += OpenModeMenu;
            SmallModeCancel.MouseLeftButtonDown += CancelModeMenu;
            SmallModeSave.MouseLeftButtonDown += SaveModeMenu;
            BigModeBtn.MouseLeftButtonDown += OpenModeMenu;
            BigModeCancel.MouseLeftButtonDown += CancelModeMenu;
            BigModeSave.MouseLeftButtonDown += SaveModeMenu;
        }
        /// <summary>
        /// The labels are built from what each combo currently has selected, so callers set
        /// SelectedIndex to the saved Mode first when the labels must match the stored setting.
        /// </summary>
        private void RefreshUseModeContent()
        {
            SmallUseMode.Content    = GetModeName(SmallComboBox.SelectedIndex);
            BigUseMode.Content      = GetModeName(BigComboBox.SelectedIndex);
        }

        /// <summary>
        /// Records the custom profile count and UpdateDate as the baseline that RefreshModeMenu
        /// compares against, then fills both combos for the selected cooler.
        /// </summary>
        private void InitializeModeMenuItem()                               //要開啟時，去抓目前資料
        {
            _firstCustomCount = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile.Count;
            _firstKrakenSettingUpdateTime = CoolingPage.KrakenSettings[_whichKrakenSelect].UpdateDate;

            // Three fixed modes plus the custom profiles, e.g. two custom profiles give 3 + 2 = 5
            // items.
            RefreshDefaultComboBoxToMenu(SmallComboBox, 3+ CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile.Count);
            RefreshDefaultComboBoxToMenu(BigComboBox, 3 + CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile.Count);

            RefreshUseModeContent();
        }
        #endregion
        /// <summary>
        /// Rebuilds the whole list. Items 0 to 2 are the localized Fixed, Silent and Performance
        /// modes, and item i from 3 on shows CustomProfile[i - 3]. The saved Mode is then selected.
        /// If anything throws, the error is logged and the combo keeps whatever items were already
        /// added.
        /// </summary>
        public void RefreshDefaultComboBoxToMenu(ComboBox comboxBox, int comboxItemCount)    //外部用func
        {
            try
            {
                comboxBox.Items.Clear();
                ComboBoxItem[] comboxText = new ComboBoxItem[comboxItemCount];
                for (int i = 0; i < comboxText.Length; i++)
                {
                    comboxText[i] = new ComboBoxItem();
                    if (i == 0)
                        comboxText[i].Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    else if (i == 1)
                        comboxText[i].Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                    else if (i == 2)
                        comboxText[i].Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);

                    else
                        comboxText[i].Content = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile[i - 3].Name;

                    comboxText[i].Height = 30;
                    comboxBox.Items.Add(comboxText[i]);
                }
                comboxBox.SelectedIndex = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].Mode;
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, MessageType.Log, -1);
            }
            
        }

        /// <summary>
        /// Brings the combos in line with settings changed elsewhere. Only when UpdateDate differs
        /// from the baseline are the custom items rebuilt (if their count changed) and the
        /// selections reset to the saved Mode. Custom names are rewritten on every call, so renames
        /// appear without a date change. It ends by closing any open menu and dropping an unsaved
        /// choice.
        /// </summary>
        public void RefreshModeMenu()           //要自動更新用的函式
        {
            try
            {
                int _secondCustomCount = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile.Count;
                //若數目不一致，則直接更新ui
                if (_firstKrakenSettingUpdateTime != CoolingPage.KrakenSettings[_whichKrakenSelect].UpdateDate)
                {
                    // Example: baseline 2 custom profiles, now 3, so the custom tail of both
                    // combos is replaced by three entries and the baseline becomes 3.
                    if (_firstCustomCount != _secondCustomCount)
                    {
                        RefreshComboBoxCustomItem(SmallComboBox, _secondCustomCount);
                        RefreshComboBoxCustomItem(BigComboBox, _secondCustomCount);
                        _firstCustomCount = _secondCustomCount;
                    }
                    SmallComboBox.SelectedIndex = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].Mode;
                    BigComboBox.SelectedIndex = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].Mode;

                    // The new date is stored only after the combos are updated; if an earlier step
                    // throws, the old date remains and the next call tries the sync again.
                    _firstKrakenSettingUpdateTime = CoolingPage.KrakenSettings[_whichKrakenSelect].UpdateDate;
                }
                // Item indexes are offset by 3 because the first three items are the fixed modes.
                for (int i = 0; i < _firstCustomCount; i++)
                {
                    ((ComboBoxItem)SmallComboBox.Items[i + 3]).Content = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile[i].Name;
                    ((ComboBoxItem)BigComboBox.Items[i + 3]).Content = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile[i].Name;
                }
                RefreshUseModeContent();
                // CancelModeMenu ignores its arguments, so nulls are passed; it resets both
                // selections to the saved Mode and hides both menus.
                CancelModeMenu(null, null);

            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, MessageType.Log, -1);
            }
            
        }

        /// <summary>
        /// Keeps items 0 to 2 and replaces the rest. Removing at index 3 shifts the next custom
        /// item into that slot, so count - 3 removals clear them all; e.g. 6 items give 3 removals.
        /// The selection is not set here; RefreshModeMenu sets it afterwards.
        /// </summary>
        private void RefreshComboBoxCustomItem(ComboBox comboxBox, int comboxItemCount)                         //直接刷新Custom項目
        {
            try
            {
                int itemCount = comboxBox.Items.Count;
                for (int i = 3; i < itemCount; i++)                         //移除舊的
                {
                    comboxBox.Items.RemoveAt(3);
                }
                ComboBoxItem[] comboxText = new ComboBoxItem[comboxItemCount];
                for (int i = 0; i < comboxText.Length; i++)                     //添加新的
                {
                    comboxText[i] = new ComboBoxItem();
                    comboxText[i].Content = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile[i].Name;
                    comboxText[i].Height = 30;
                    comboxBox.Items.Add(comboxText[i]);
                }
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, MessageType.Log, -1);
            }
        }
        #endregion

        #region Event Function



        /// <summary>
        /// Takes the pending choice from whichever layout is visible, because
        /// FullKraken_SizeChanged shows only one of them at a time.
        /// </summary>
        private void SaveModeMenu(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int targetMode = 0;
            if (BigKraken.Visibility == System.Windows.Visibility.Visible)
                targetMode = BigComboBox.SelectedIndex;
            else
                targetMode = SmallComboBox.SelectedIndex;

            CoolingPage.SetKrakenAllUpdateDateInSettings();
            // The combo index is stored as is: 0 to 2 are the fixed modes and 3 + n selects custom
            // profile n. Only CoolingPage[0] of the selected cooler holds the mode.
            CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].Mode = targetMode;

            // When a realtime server connection is active, the whole KrakenSettings array is sent
            // via "UpdateServerKrakenSetting". The tuning page and the mini screen component are
            // then redrawn so they show the new mode.
            if (MainWindow.IfConnectingToRealtimeServer)
                SetGraph2.MainWindow.TuningPage.CoolingPage._connection.Invoke("UpdateServerKrakenSetting", new object[] { CoolingPage.KrakenSettings });
            SetGraph2.MainWindow.TuningPage.CoolingPage.UpdateKrakenSettingUI();
            SetGraph2.MainWindow.MinCAMScreen._krakenComponent.RefreshKrakenModeMenu();
            RefreshUseModeContent();
            SmallModeMenu.Visibility = Visibility.Hidden;
            BigModeMenu.Visibility = Visibility.Hidden;
        }
        //切換不同的kraker控制
        public void PrePage_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (_whichKrakenSelect > 0)
                    _whichKrakenSelect--;
                else if (_whichKrakenSelect == 0)
                    _whichKrakenSelect = _krakenLength - 1;


                if (_data.KrakenCooler[_whichKrakenSelect].WaterTemperature == -1) //看看某個水冷有沒有度數，若沒有便往前一個尋找
                {
                    if (_whichKrakenSelect > 0)
                        _whichKrakenSelect--;
                    else if (_whichKrakenSelect == 0)
                        _whichKrakenSelect = _krakenLength - 1;
                }
                //檢查顯示名稱
                int title = _whichKrakenSelect;
                for (int i = 0; i < _data.KrakenCooler.Length; i++)
                {
                    if (i < title && _data.KrakenCooler[i].WaterTemperature == -1)
                        title--;
                }



                // When the data lists a single cooler, the label is a plain "KRAKEN" with no
                // number.
                if (_data.KrakenCooler.Length > 1)            //要檢查位置，是否要KRAKEN1 or KRAKEN2
                {
                    BigWhichKrakenLB.Content = "KRAKEN" + (title + 1);
                    SmallWhichKrakenLB.Content = "KRAKEN" + (title + 1);
                }
                else
                {
                    BigWhichKrakenLB.Content = "KRAKEN";
                    SmallWhichKrakenLB.Content = "KRAKEN";
                }


                // The combos are rebuilt from the newly selected cooler's profiles, then the
                // readings are redrawn from the last stored _data.
                RefreshDefaultComboBoxToMenu(SmallComboBox, 3+ CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile.Count);
                RefreshDefaultComboBoxToMenu(BigComboBox, 3 + CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile.Count);


                RefreshUseModeContent();
                UpdateData(_data);
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, MessageType.Log, -1);
            }
        }
        //切換不同的kraker控制
        public void NextbPage_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (_whichKrakenSelect < _krakenLength - 1)                     //控制_whichKrakenSelect值
                    _whichKrakenSelect++;
                else if (_whichKrakenSelect == _krakenLength - 1)
                    _whichKrakenSelect = 0;

                if(_data.KrakenCooler[_whichKrakenSelect].WaterTemperature == -1) //看看某個水冷有沒有度數，若沒有便往下一個尋找
                {
                    if (_whichKrakenSelect < _krakenLength - 1)                   
                        _whichKrakenSelect++;
                    else if (_whichKrakenSelect == _krakenLength - 1)
                        _whichKrakenSelect = 0;
                }
                //檢查顯示名稱
                int title = _whichKrakenSelect; 
                for(int i = 0; i < _data.KrakenCooler.Length; i++)
                {
                    if (i < title && _data.KrakenCooler[i].WaterTemperature == -1)
                        title--;
                }

         

                    if (_data.KrakenCooler.Length > 1)            //要檢查位置，是否要KRAKEN1 or KRAKEN2
                {
                    BigWhichKrakenLB.Content = "KRAKEN" + (title + 1);
                    SmallWhichKrakenLB.Content = "KRAKEN" + (title + 1);
                }
                else
                {
                    BigWhichKrakenLB.Content = "KRAKEN";
                    SmallWhichKrakenLB.Content = "KRAKEN";
                }

                RefreshDefaultComboBoxToMenu(SmallComboBox, 3 + CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile.Count);
                RefreshDefaultComboBoxToMenu(BigComboBox, 3 + CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile.Count);
                RefreshUseModeContent();
                UpdateData(_data);
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, MessageType.Log, -1);
            }
        }
        /// <summary>
        /// Discards the pending choice by putting both combos back on the saved Mode, then hides
        /// both menus.
        /// </summary>
        private void CancelModeMenu(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
                SmallComboBox.SelectedIndex = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].Mode;
                SmallModeMenu.Visibility = Visibility.Hidden;
                BigComboBox.SelectedIndex = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].Mode;
                BigModeMenu.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Both menus are shown; only the one inside the visible layout can be seen.
        /// </summary>
        private void OpenModeMenu(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
          
                SmallModeMenu.Visibility = Visibility.Visible;
                BigModeMenu.Visibility = Visibility.Visible;
          
           
        }
        /// <summary>
        /// Switches the main window to the Tuning section, then opens its cooling tab by calling
        /// the tab's click handler directly with null arguments.
        /// </summary>
        private void GoToKrakenPage(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                SetGraph2.MainWindow.MainSectionSwitch.TabClick("Tuning");
                SetGraph2.MainWindow.TuningPage.CoolingTab_MouseLeftButtonDown(null, null);
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, MessageType.Log, -1);
            }
          
        }


        /// <summary>
        /// Picks the layout by width: wider than 581 shows the wide layout at height 147, anything
        /// else shows the narrow one at height 235. While IsMenuMode is true the current layout is
        /// left unchanged.
        /// </summary>
        private void FullKraken_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if(IsMenuMode == false)
            {
                if (FullKraken.ActualWidth > 581)
                {
                    BigKraken.Visibility = Visibility.Visible;
                    SmallKraken.Visibility = Visibility.Collapsed;
                    FullKraken.Height = 147;
                }
                else
                {
                    SmallKraken.Visibility = Visibility.Visible;
                    BigKraken.Visibility = Visibility.Collapsed;
                    FullKraken.Height = 235;
                }
            }
            
        }
        #endregion

        /// <summary>
        /// UpdateDate of the settings the combos were last synced from; RefreshModeMenu compares it
        /// to the current one.
        /// </summary>
        private DateTime _firstKrakenSettingUpdateTime;
        /// <summary>
        /// Set from outside this control to stop width-based layout switching.
        /// </summary>
        public bool IsMenuMode = false;
        /// <summary>
        /// One index used for both _data.KrakenCooler and CoolingPage.KrakenSettings, so the two
        /// arrays must list the coolers in the same order.
        /// </summary>
        private int _whichKrakenSelect = 0;
        /// <summary>
        /// Count the paging wraps over; it stays 0 when the parameterless constructor is used.
        /// </summary>
        private int _krakenLength = 0;
        /// <summary>
        /// Number of custom items currently in the combos, so RefreshModeMenu knows how many names
        /// to rewrite.
        /// </summary>
        private int _firstCustomCount = 0;
        /// <summary>
        /// Starts as an empty MyComputer and is replaced by SetData or UpdateData.
        /// </summary>
        private MyComputer _data = new MyComputer();

        /// <summary>
        /// Stores the data without redrawing; the next paging click or UpdateData call shows it.
        /// </summary>
        public void SetData(MyComputer data)
        {
            _data = data;
        }
        /// <summary>
        /// Shows the selected cooler's readings in both layouts; fan and pump speeds exist only in
        /// the wide layout. The water temperature is rounded to whole degrees before formatting,
        /// e.g. 31.6 becomes 32. _data is replaced before any label is written, so it changes even
        /// if a later line throws.
        /// </summary>
        public void UpdateData(MyComputer data)
        {
            try
            {
                _data = data;
                SmallFanPackageText.Content = data.KrakenCooler[_whichKrakenSelect].SetSpeedPercent + "%";
                SmallTemperatureText.Content = CommonMethod.DegreeString(Math.Round(data.KrakenCooler[_whichKrakenSelect].WaterTemperature, 0));

                BigFanPackageText.Content = data.KrakenCooler[_whichKrakenSelect].SetSpeedPercent + "%";
                BigTemperatureText.Content = CommonMethod.DegreeString(Math.Round(data.KrakenCooler[_whichKrakenSelect].WaterTemperature, 0));

                BigFanSpeedText.Content = data.KrakenCooler[_whichKrakenSelect].FanSpeed;
                BigPumpSpeedText.Content = data.KrakenCooler[_whichKrakenSelect].PumpSpeed;
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, MessageType.Log, -1);
            }
        }

        /// <summary>
        /// For mode combox
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public string GetModeName(int mode)
        {
            string result = "";
            try
            {
                if (mode == 0)
                    result = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                else if (mode == 1)
                    result = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                else if (mode == 2)
                    result = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
                else
                    result = CoolingPage.KrakenSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile[mode - 3].Name;
            }
            catch (Exception E)
            {
                GlobalMessageQueue.PostMessage(E.StackTrace, MessageType.Log, -1);
            }
            
            return result;
        }
        /// <summary>
        /// For Language change
        /// </summary>
        public void ChangeLanguage()
        {
            RefreshUseModeContent();

            BigModeBtnText.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("MODE2", MainWindow.MycultureInfo);
            SmallModeBtnText.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("MODE2", MainWindow.MycultureInfo);
            SmallTemperatureStringText.Content = MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo) ;
            BigTemperatureStringText.Content = MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            SmallFanPackageStringText.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            BigFanPackageStringText.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            BigPumpSpeedStringText.Content = "PUMP " + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);
            BigFanSpeedStringText.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);

            SmallSaveLB.Content = MainWindow.MyresourceManager.GetString("Save", MainWindow.MycultureInfo);
            BigSaveLB.Content = MainWindow.MyresourceManager.GetString("Save", MainWindow.MycultureInfo);
            SmallCancelLB.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
            BigCancelLB.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);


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
