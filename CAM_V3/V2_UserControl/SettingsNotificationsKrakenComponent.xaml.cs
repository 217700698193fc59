/*
 * Keeps the nested KrakenLiquidHeat threshold slider in the unit chosen by
 * CAMSetting.IsFahrenheit. Whenever IsDegreeChanged fires, it converts the slider's value and
 * switches its range and unit label. Calling ChangeLanguage fills the panel's labels from the
 * localized resources. The pump and fan toggles forward to the same SelectChange handler used by
 * the other notification settings.
 */
using System;
using System.Text;
using System.Windows.Controls;
using static CAMV2.V2_Class.SetMultipleServer;
using System.Windows;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// SettingsNotificationsKrakenComponent.xaml 的互動邏輯
    /// </summary>
    public partial class SettingsNotificationsKrakenComponent : UserControl
    {
        /// <summary>
        /// Records the unit last applied to the slider, with true meaning Fahrenheit. Starting at
        /// false means the initial slider value is treated as Celsius.
        /// </summary>
        public bool isTempChange = false;

        public SettingsNotificationsKrakenComponent()
        {
            InitializeComponent();

            CamPageRoot.CAMSetting.IsDegreeChanged += SetComponentValue;

            SetComponentValue();
        }

        private void SetComponentValue()
        {
            // Converts only when the unit differs from the one last applied, so a repeated event
            // does not convert twice. For example, 50°C becomes 50*9/5+32 = 122°F, and
            // (122-32)*5/9 turns it back into 50; each result is rounded to a whole degree.
            if(isTempChange != CamPageRoot.CAMSetting.IsFahrenheit)
            {
                if (CamPageRoot.CAMSetting.IsFahrenheit)
                {
                    KrakenLiquidHeat.NotifySlider.Value = Math.Round(KrakenLiquidHeat.NotifySlider.Value * 9 / 5 + 32, 0);
                }
                else
                {
                    KrakenLiquidHeat.NotifySlider.Value = Math.Round((KrakenLiquidHeat.NotifySlider.Value - 32) * 5 / 9, 0);
                }
            }

            // The Fahrenheit range 86–212 is the Celsius range 30–100 run through the same
            // formula.
            if (CamPageRoot.CAMSetting.IsFahrenheit)
            {
                KrakenLiquidHeat.NotifySlider.Minimum = Math.Round(86.0, 0);
                KrakenLiquidHeat.NotifySlider.Maximum = Math.Round(212.0, 0);
                KrakenLiquidHeat.NotifyUnit.Content = "°F";
            }
            else
            {
                KrakenLiquidHeat.NotifySlider.Minimum = 30;
                KrakenLiquidHeat.NotifySlider.Maximum = 100;
                KrakenLiquidHeat.NotifyUnit.Content = "°C";
            }    

            isTempChange = CamPageRoot.CAMSetting.IsFahrenheit; 
        }

        /// <summary>
        /// Each text is looked up in MyresourceManager for MycultureInfo, and the title keeps a
        /// literal "KRAKEN " prefix.
        /// </summary>
        private void SetKrakenTxet()
        {
            KrakenLiquidHeat.NotifyTitle.Content = MainWindow.MyresourceManager.GetString("LiquidTemperature", MainWindow.MycultureInfo);
            KrakenLiquidHeat.NotifyContent.Content = MainWindow.MyresourceManager.GetString("NotifyTemp", MainWindow.MycultureInfo);

            KrakenNotificationTitle.Text = "KRAKEN " + MainWindow.MyresourceManager.GetString("NOTIFICATIONS", MainWindow.MycultureInfo);
            
            KrakenPump.Content = MainWindow.MyresourceManager.GetString("NotifyPump", MainWindow.MycultureInfo);
            KrakenFan.Content = MainWindow.MyresourceManager.GetString("NotifyFanError", MainWindow.MycultureInfo);
        }

        private void KrakenPump_Click(object sender, RoutedEventArgs e)
        {
            SetGraph2.MainWindow.DashBoardComponentPage.NotificationSettingPage.SelectChange(sender, e);
        }

        private void KrakenFan_Click(object sender, RoutedEventArgs e)
        {
            SetGraph2.MainWindow.DashBoardComponentPage.NotificationSettingPage.SelectChange(sender, e);
        }

        public void ChangeLanguage()
        {
            SetKrakenTxet();
        }
    }
}
