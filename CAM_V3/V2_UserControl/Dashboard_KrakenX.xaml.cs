/*
 * Shows liquid temperature, fan and pump speed of one Kraken X cooler and lets the user switch its
 * fan mode. _whichKrakenSelect indexes both the cooler in the MyComputer data and its entry in
 * CoolingPage.KrakenXSettings. The paging buttons change it only through SelectKraken, which wraps
 * around, rebuilds the mode menu and redraws the readings from the last data. Saving a mode writes
 * it to the settings, sends them to the realtime server when connected, and refreshes the tuning
 * page and the small-screen component so all views agree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// The Kraken X card of the dashboard's device menu; changing the fan mode sends the Kraken X settings to the core.
    /// </summary>
    public partial class Dashboard_KrakenX : UserControl
    {
        /// <summary>
        /// Number of coolers given to the constructor; paging buttons are wired only when it is
        /// above one, and SelectKraken wraps modulo this value.
        /// </summary>
        private int _krakenLength = 0;
        private int _whichKrakenSelect = 0;
        /// <summary>
        /// Custom profile count the menu was last built for; -1 never matches a real count, so the
        /// next RefreshModeMenu always rebuilds the items.
        /// </summary>
        private int _customCount = -1;
        /// <summary>
        /// Placeholder until SetData or UpdateData supplies real data; SelectKraken redraws from
        /// whatever is stored here.
        /// </summary>
        private MyComputer _data = new MyComputer();

        public Dashboard_KrakenX()
        {
            InitializeComponent();
        }

        public Dashboard_KrakenX(int krakenLength)
        {
            InitializeComponent();
            _krakenLength = krakenLength;
            if (_krakenLength > 1)
            {
                BigSwithBtn.PrePage.MouseLeftButtonDown += PrePage_MouseLeftButtonDown;
                BigSwithBtn.NextbPage.MouseLeftButtonDown += NextbPage_MouseLeftButtonDown;
            }
            else
                BigSwithBtn.Visibility = Visibility.Hidden;

            RefreshModeMenu();
        }

        public void SetData(MyComputer data)
        {
            _data = data;
        }

        public void UpdateData(MyComputer data)
        {
            try
            {
                _data = data;
                // A missing list or an index past the detected coolers throws into the catch, so
                // the labels keep their old values and only a log entry is posted.
                var kraken = data.KrakenX_Cooler[_whichKrakenSelect];
                TemperatureText.Content = CommonMethod.DegreeString(Math.Round(kraken.LiquidTemperature, 0));
                FanRpmText.Content = kraken.FanRPM;
                PumpRpmText.Content = kraken.PumpRPM;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Log, -1);
            }
        }

        public void PrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectKraken(_whichKrakenSelect - 1);
        }

        public void NextbPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectKraken(_whichKrakenSelect + 1);
        }

        private void SelectKraken(int index)
        {
            if (_krakenLength < 1)
                return;
            // Wraps in both directions: with 3 coolers, -1 becomes (−1+3)%3 = 2 and 3 becomes 0.
            // Callers only step by one, so the index never falls below -length.
            _whichKrakenSelect = (index + _krakenLength) % _krakenLength;
            WhichKrakenLB.Content = _krakenLength > 1 ? "KRAKEN X" + (_whichKrakenSelect + 1) : "KRAKEN X";
            // Another cooler may have a different number of custom profiles, so the menu is forced
            // to rebuild.
            _customCount = -1;
            RefreshModeMenu();
            UpdateData(_data);
        }

        /// <summary>Fills the fan mode menu (fixed, silent, performance, then the custom profiles) and selects the saved mode.</summary>
        public void RefreshModeMenu()
        {
            try
            {
                var fan = CoolingPage.KrakenXSettings[_whichKrakenSelect].CoolingPage[0];
                // The item list is rebuilt only when the profile count changed; otherwise just the
                // selection and caption are reset.
                if (_customCount != fan.CustomProfile.Count)
                {
                    ModeComboBox.Items.Clear();
                    // Item index equals the mode number: 0 to 2 are the fixed modes and 3 onward
                    // are custom profiles, so SelectedIndex can be stored as Mode directly.
                    for (int i = 0; i < 3 + fan.CustomProfile.Count; i++)
                        ModeComboBox.Items.Add(new ComboBoxItem { Content = GetModeName(i), Height = 30 });
                    _customCount = fan.CustomProfile.Count;
                }
                ModeComboBox.SelectedIndex = fan.Mode;
                UseMode.Content = GetModeName(fan.Mode);
                // Hiding the menu here lets Cancel simply call this method to drop an unsaved
                // choice.
                ModeMenu.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Log, -1);
            }
        }

        public string GetModeName(int mode)
        {
            string mode2 = " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo);
            if (mode == 0)
                return MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + mode2;
            if (mode == 1)
                return MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + mode2;
            if (mode == 2)
                return MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + mode2;
            // Modes from 3 up map to custom profiles: mode 4 returns the name of CustomProfile[1].
            return CoolingPage.KrakenXSettings[_whichKrakenSelect].CoolingPage[0].CustomProfile[mode - 3].Name;
        }

        private void ModeBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ModeMenu.Visibility = Visibility.Visible;
        }

        private void ModeCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RefreshModeMenu();
        }

        private void ModeSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CoolingPage.SetKrakenXAllUpdateDateInSettings();
                // The combo box index is stored as the mode number, matching the item order
                // RefreshModeMenu builds.
                CoolingPage.KrakenXSettings[_whichKrakenSelect].CoolingPage[0].Mode = ModeComboBox.SelectedIndex;

                // Sends the full KrakenXSettings list, covering every cooler, not just the
                // selected one.
                if (MainWindow.IfConnectingToRealtimeServer)
                    SetGraph2.MainWindow.TuningPage.CoolingPage._connection.Invoke("UpdateServerKrakenXFanSetting", new object[] { CoolingPage.KrakenXSettings });
                SetGraph2.MainWindow.TuningPage.CoolingPage.UpdateKrakenXSettingUI();
                // The small-screen component is refreshed only if it exists.
                if (SetGraph2.MainWindow.MinCAMScreen._krakenXComponent != null)
                    SetGraph2.MainWindow.MinCAMScreen._krakenXComponent.RefreshKrakenXModeMenu();
                RefreshModeMenu();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Log, -1);
            }
        }

        private void SettingBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetGraph2.MainWindow.MainSectionSwitch.TabClick("Tuning");
            SetGraph2.MainWindow.TuningPage.CoolingTab_MouseLeftButtonDown(null, null);
        }

        public void ChangeLanguage()
        {
            RefreshModeMenu();
            // Only the three fixed modes take their names from resources; custom profile names
            // come from the settings and are left untouched. RefreshModeMenu runs first so the
            // items exist.
            for (int i = 0; i < 3 && i < ModeComboBox.Items.Count; i++)
                ((ComboBoxItem)ModeComboBox.Items[i]).Content = GetModeName(i);
            ModeBtnText.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("MODE2", MainWindow.MycultureInfo);
            TemperatureStringText.Content = MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            FanRpmStringText.Content = MainWindow.MyresourceManager.GetString("FAN2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);
            PumpRpmStringText.Content = "PUMP " + MainWindow.MyresourceManager.GetString("RPM", MainWindow.MycultureInfo);
            SaveLB.Content = MainWindow.MyresourceManager.GetString("Save", MainWindow.MycultureInfo);
            CancelLB.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
        }
    }
}
