/*
 * Ties a notification toggle, a slider and a text box into one threshold editor. The slider
 * updates the text box through ValueChanged. Pressing Enter in the text box pushes a checked,
 * clamped number back into the slider. The toggle shows or hides a cover over the slider. Each
 * change is forwarded to NotificationSettingPage.SelectChange, and any exception is posted as its
 * stack trace to GlobalMessageQueue instead of propagating.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CAMV2.Hardware.Detect;
using static CAMV2.V2_Class.SetMultipleServer;
using RestSharp.Extensions;
using System.Text.RegularExpressions;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// SettingsNotificationsComponent.xaml 的互動邏輯
    /// </summary>
    public partial class SettingsNotificationsComponent : UserControl
    {
        public SettingsNotificationsComponent()
        {
            InitializeComponent();

            // In Fahrenheit mode the text starts at 86; otherwise the XAML text is kept. Either
            // way the slider is then seeded by parsing that text, which raises
            // NotifySlider_ValueChanged.
            if(CamPageRoot.CAMSetting.IsFahrenheit)
                NotifySliderNumber.Text = Math.Round(86.0, 0).ToString();

            NotifySlider.Value = double.Parse(NotifySliderNumber.Text);
        }

        public void NotifyTitle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only a true IsChecked hides the cover; false or null shows it.
                if (NotifyTitle.IsChecked == true)
                    FadingCoverSlider.Visibility = Visibility.Hidden;
                else
                    FadingCoverSlider.Visibility = Visibility.Visible;

                SetGraph2.MainWindow.DashBoardComponentPage.NotificationSettingPage.SelectChange(sender, e);
            }
            catch (Exception expt)
            {
                GlobalMessageQueue.PostMessage(expt.StackTrace, MessageType.ErrorMessage, -1);
            }
        }

        private void NotifySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // These checks keep value changes raised while the window is still being built or
                // loading from reaching SelectChange, while still updating the text once a main
                // window exists.
                if (SetGraph2.MainWindow != null)
                {
                    NotifySliderNumber.Text = Remainder0(NotifySlider.Value).ToString();

                    if(LoginWindow.IsLoadingFinished)
                        SetGraph2.MainWindow.DashBoardComponentPage.NotificationSettingPage.SelectChange(sender, e);
                }
            }
            catch (Exception expt)
            {
                GlobalMessageQueue.PostMessage(expt.StackTrace, MessageType.ErrorMessage, -1);
            }
        }

        private double Remainder0(double value)
        {
            // Math.Round rounds halves to even by default, so 2.5 shows as 2 and 3.5 as 4.
            value = (int)Math.Round(value, 0);

            return value;
        }

        private void NotifySliderNumber_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // Only text made entirely of digits passes, so "3.5" or "-1" reverts to the
                    // slider value. Empty text passes, and double.Parse then throws, which the
                    // catch reports.
                    if (!IsNumeric(NotifySliderNumber.Text))
                    {
                        NotifySliderNumber.Text = NotifySlider.Value.ToString();
                        return;
                    }

                    // Typed values are clamped, and an out-of-range entry also rewrites the text:
                    // with a 30–100 range, 150 becomes 100 and 20 becomes 30. An in-range value
                    // sets the slider, whose ValueChanged rewrites the text.
                    if (double.Parse(NotifySliderNumber.Text) >= NotifySlider.Maximum)
                    {
                        NotifySlider.Value = NotifySlider.Maximum;
                        NotifySliderNumber.Text = NotifySlider.Maximum.ToString();
                    }
                    else
                    {
                        if (double.Parse(NotifySliderNumber.Text) >= NotifySlider.Minimum)
                            NotifySlider.Value = double.Parse(NotifySliderNumber.Text);
                        else
                        {
                            NotifySlider.Value = NotifySlider.Minimum;
                            NotifySliderNumber.Text = NotifySlider.Minimum.ToString();
                        }
                    }
                }
            }
            catch (Exception expt)
            {
                GlobalMessageQueue.PostMessage(expt.StackTrace, MessageType.ErrorMessage, -1);
            }
        }

        public bool IsNumeric(string strNumber)
        {
            Regex IsFloat = new Regex(@"[^0-9]");

            return !IsFloat.IsMatch(strNumber);
        }
    }
}
