/*
 * Shows the outcome of a firmware update, either as free text through SetText or, after
 * SetRestartUI, as a restart prompt. That prompt adds a Restart button that reboots Windows
 * immediately and renames OK to "Later", which only closes the window.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace CAMV2.V2_UserControl
{
    /// <summary>Result of a firmware update; after all devices are updated it asks for a restart of the PC.</summary>
    public partial class FirmwareUpdateResultWindow : Window
    {
        public FirmwareUpdateResultWindow()
        {
            InitializeComponent();
        }

        public void SetText(string text)
        {
            ResultText.Text = text;
        }

        public void SetRestartUI()
        {
            ResultText.Text = "Firmware update finished. Please restart your computer to complete the update.";
            RestartButton.Visibility = Visibility.Visible;
            OkButton.Content = "Later";
        }

        private void RestartButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs the Windows shutdown command with /r (restart) and a zero-second delay; the
            // window closes right after the command is started.
            Process.Start("shutdown", "/r /t 0");
            Close();
        }

        private void OkButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }
    }
}
