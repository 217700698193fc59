using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Cooling of one Kraken (the older, single fan channel cooler): the view of its readings and mode, and the edit
    /// panel (fixed, silent, performance or a custom curve over the CPU, GPU or liquid temperature) that saves
    /// CoolingPage.KrakenSettings and sends them to the hub (UpdateServerKrakenSetting).
    /// </summary>
    public partial class CoolingKraken : UserControl
    {
        private ServerConnection _connection;
        private bool _isUpdatingUI = false;

        public int SettingIndex = 0;
        public KrakenSettingStructure TemporarySettings = null;
        public List<CustomLinePlotInfo> CustomLineData;

        private CoolingStucture Cooling
        {
            // Only the first cooling entry is edited; TemporarySettings must be set first.
            get { return TemporarySettings.CoolingPage[0]; }
        }

        public CoolingKraken()
        {
            InitializeComponent();
        }

        public void Init()
        {
            EditKraken.Visibility = Visibility.Collapsed;
            ViewKraken.Visibility = Visibility.Visible;
        }

        public void UpdateDataUI(Kraken data, ServerConnection connection)
        {
            try
            {
                _connection = connection;
                ComponentTitle.Content = "KRAKEN " + data.Name;
                FanSpeedValue.Content = data.FanSpeed + " RPM";
                PumpSpeedValue.Content = data.PumpSpeed + " RPM";
                CommonMethod.DegreeTransfer(Math.Round(data.WaterTemperature, 0), LiquidValue);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }
        }

        public void UpdateSettingUI(KrakenSettingStructure data)
        {
            try
            {
                // Raised while controls are filled, so their change handlers skip writing back
                // into TemporarySettings; SetSaveEnable runs after the finally block so it sees
                // the finished state.
                _isUpdatingUI = true;
                // Edits go to a deep copy; the stored CoolingPage.KrakenSettings entry stays
                // untouched until save, and IsChanged compares the two.
                TemporarySettings = DeepCloneHelper.DeepClone(data);
                if (Cooling.CustomProfile == null)
                    Cooling.CustomProfile = new List<CustomProfileList>();
                // The first three items are the fixed modes (indices 0 to 2); custom profiles
                // follow from index 3. Drop the custom items added last time before re-adding the
                // current ones.
                while (ModeComboBox.Items.Count > 3)
                    ModeComboBox.Items.RemoveAt(3);
                foreach (CustomProfileList profile in Cooling.CustomProfile)
                    ModeComboBox.Items.Add(new ComboBoxItem { Content = profile.Name });
                ModeComboBox.SelectedIndex = Cooling.Mode;
                ManualSlider.Value = Cooling.ManualSpeed;
                SelectTemperatureButton();
                // Null when no item is selected.
                ComponentMode.Content = ((ComboBoxItem)ModeComboBox.SelectedItem)?.Content;
                ShowModePanel();
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }
            finally
            {
                _isUpdatingUI = false;
            }
            SetSaveEnable();
        }

        private void ShowModePanel()
        {
            ManualSlider.Visibility = Cooling.Mode == 0 ? Visibility.Visible : Visibility.Collapsed;
            CustomCurve.Visibility = Cooling.Mode >= 3 ? Visibility.Visible : Visibility.Collapsed;
            if (Cooling.Mode >= 3)
            {
                // A mode of 3 or more maps to CustomProfile[Mode - 3]; for example, mode 4 is the
                // second custom profile. The new points each get a handler so dragging one updates
                // the stored curve.
                CustomLineData = CustomLinePlotInfo.SetLine(Cooling.CustomProfile[Cooling.Mode - 3].SpeedTempCurve);
                foreach (CustomLinePlotInfo point in CustomLineData)
                    point.PropertyChanged += CustomPoint_PropertyChanged;
                CustomCurve.ItemsSource = CustomLineData;
            }
        }

        private void SelectTemperatureButton()
        {
            EditCpuButton.Style = (Style)Resources[Cooling.SpeedChangeWith == 0 ? "Selected" : "Cancel"];
            EditGpuButton.Style = (Style)Resources[Cooling.SpeedChangeWith == 1 ? "Selected" : "Cancel"];
            EditLiquidButton.Style = (Style)Resources[Cooling.SpeedChangeWith == 2 ? "Selected" : "Cancel"];
        }

        private void ModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_isUpdatingUI || TemporarySettings == null || ModeComboBox.SelectedIndex < 0)
                return;
            Cooling.Mode = ModeComboBox.SelectedIndex;
            ShowModePanel();
            SetSaveEnable();
        }

        private void AddCustomButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (TemporarySettings == null)
                return;
            CustomProfileList profile = new CustomProfileList
            {
                Name = "Custom " + (Cooling.CustomProfile.Count + 1),
                SpeedTempCurve = (byte[])ConstStrings.DefaultCustomSpeedLevels.Clone()
            };
            Cooling.CustomProfile.Add(profile);
            ModeComboBox.Items.Add(new ComboBoxItem { Content = profile.Name });
            // Selecting the new item fires ModeComboBox_SelectionChanged, which sets the mode,
            // shows its curve and refreshes the save button.
            ModeComboBox.SelectedIndex = ModeComboBox.Items.Count - 1;
        }

        private void TemperatureButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (TemporarySettings == null)
                return;
            // Any sender other than the CPU or GPU button selects the liquid temperature (2).
            Cooling.SpeedChangeWith = sender == EditCpuButton ? 0 : sender == EditGpuButton ? 1 : 2;
            SelectTemperatureButton();
            SetSaveEnable();
        }

        private void ManualSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_isUpdatingUI || TemporarySettings == null)
                return;
            Cooling.ManualSpeed = (int)Math.Round(ManualSlider.Value, 0);
            SetSaveEnable();
        }

        private void CustomPoint_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_isUpdatingUI || TemporarySettings == null || Cooling.Mode < 3)
                return;
            // Rebuilds the whole curve from the plot points, rounding each percentage to a byte;
            // for example, 37.6 becomes 38.
            Cooling.CustomProfile[Cooling.Mode - 3].SpeedTempCurve = CustomLineData.Select(p => (byte)Math.Round(p.Percentage)).ToArray();
            SetSaveEnable();
        }

        public bool IsChanged()
        {
            // Reports no change before any settings are loaded or when SettingIndex has no stored
            // entry.
            if (TemporarySettings == null || SettingIndex >= CoolingPage.KrakenSettings.Count)
                return false;
            CoolingStucture saved = CoolingPage.KrakenSettings[SettingIndex].CoolingPage[0];
            if (saved.Mode != Cooling.Mode || saved.SpeedChangeWith != Cooling.SpeedChangeWith || saved.ManualSpeed != Cooling.ManualSpeed)
                return true;
            // A null saved profile list counts as empty; the edited list is never null after
            // UpdateSettingUI.
            int savedCount = saved.CustomProfile == null ? 0 : saved.CustomProfile.Count;
            if (savedCount != Cooling.CustomProfile.Count)
                return true;
            for (int i = 0; i < savedCount; i++)
            {
                if (saved.CustomProfile[i].Name != Cooling.CustomProfile[i].Name
                    || !saved.CustomProfile[i].SpeedTempCurve.SequenceEqual(Cooling.CustomProfile[i].SpeedTempCurve))
                    return true;
            }
            return false;
        }

        private void SetSaveEnable()
        {
            SaveChangeButton.IsEnabled = IsChanged();
            SaveChangeButton.Opacity = SaveChangeButton.IsEnabled ? 1 : 0.4;
        }

        private void EditButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CoolingPage.HideAllPage();
            SetGraph2.MainWindow.TuningPage.CoolingPage.BackToViewButton.Visibility = Visibility.Visible;
            // NaN lets the panel size to its content.
            Panel.Height = double.NaN;
            ViewKraken.Visibility = Visibility.Collapsed;
            EditKraken.Visibility = Visibility.Visible;
        }

        private void SaveChangeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!SaveChangeButton.IsEnabled)
                    return;
                // Stored as a fresh copy so further edits to TemporarySettings do not alter the
                // saved entry. The full list of all Kraken settings is sent, not just this one.
                CoolingPage.KrakenSettings[SettingIndex] = DeepCloneHelper.DeepClone(TemporarySettings);
                CoolingPage.SetKrakenAllUpdateDateInSettings();
                if (MainWindow.IfConnectingToRealtimeServer)
                    _connection.Invoke("UpdateServerKrakenSetting", new object[] { CoolingPage.KrakenSettings });
                // Reloading from the stored entry leaves the copies equal, which disables the save
                // button.
                UpdateSettingUI(CoolingPage.KrakenSettings[SettingIndex]);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        private void CancelButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Discards edits by reloading the stored entry.
            if (SettingIndex < CoolingPage.KrakenSettings.Count)
                UpdateSettingUI(CoolingPage.KrakenSettings[SettingIndex]);
        }

        public void ChangeLanguage()
        {
            FanSpeedString.Content = MainWindow.MyresourceManager.GetString("FANSPEED", MainWindow.MycultureInfo);
            PumpSpeedString.Content = "PUMP " + MainWindow.MyresourceManager.GetString("Speed2", MainWindow.MycultureInfo);
            LiquidString.Content = MainWindow.MyresourceManager.GetString("LIQUID2", MainWindow.MycultureInfo) + " "
                + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            EditButton.Content = MainWindow.MyresourceManager.GetString("EditFans", MainWindow.MycultureInfo);
            SaveChangeButton.Content = MainWindow.MyresourceManager.GetString("SaveChanges", MainWindow.MycultureInfo);
            CancelButton.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
        }
    }
}
