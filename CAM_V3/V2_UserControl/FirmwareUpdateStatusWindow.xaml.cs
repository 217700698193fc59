using System.Windows;

namespace CAMV2.V2_UserControl
{
    /// <summary>Progress of a firmware update (Kraken X through the hub, Hue+ through the serial port).</summary>
    public partial class FirmwareUpdateStatusWindow : Window
    {
        public FirmwareUpdateStatusWindow()
        {
            InitializeComponent();
        }

        /// <summary>Bar and text at this percentage.</summary>
        public void SetPercentage(int percent)
        {
            // Converts a percentage into the bar's own unit, so it works whatever Maximum is. For
            // example, with Maximum 1000 a value of 40 puts the bar at 400.
            SetPercentageBarOnly(percent * FwUpdateProgressBar.Maximum / 100);
            SetPercentageTextOnly(percent.ToString());
        }

        /// <summary>Bar only, in the bar's own unit (the Kraken X update sets Maximum to the file length).</summary>
        public void SetPercentageBarOnly(double value)
        {
            FwUpdateProgressBar.Value = value;
        }

        public void SetPercentageTextOnly(string percent)
        {
            PercentageText.Text = percent + "%";
        }

        public void SetStatusText(string text)
        {
            StatusText.Text = text;
        }
    }
}
