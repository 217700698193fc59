using System.Text;
using System.Windows;
using CAMV2.Data.HardwareStructure;

namespace CAMV2.V2_UserControl
{
    /// <summary>About CAM: the version and the firmware of the connected devices (data set by the dashboard).</summary>
    public partial class AboutCAM : Window
    {
        public static MyComputer data;

        public AboutCAM()
        {
            InitializeComponent();
        }

        public void ChangeLanguage()
        {
            Title = MainWindow.MyresourceManager.GetString("AboutCAM", MainWindow.MycultureInfo);
            VersionLabel.Content = MainWindow.MyresourceManager.GetString("Version", MainWindow.MycultureInfo) + " " + App._currentVesrion;
            FirmwareLabel.Content = MainWindow.MyresourceManager.GetString("Firmware", MainWindow.MycultureInfo);
            StringBuilder list = new StringBuilder();
            if (data != null)
            {
                foreach (var device in data.KrakenX_Cooler ?? new Data.KrakenX[0])
                    list.AppendLine("Kraken X " + device.SerialNumber + ": " + device.FirmwareVersion);
                foreach (var device in data.HuePlusLed ?? new Data.HuePlus[0])
                    list.AppendLine("HUE+: " + device.FirmwareVersion);
                foreach (var device in data.LumiH7_Cooler ?? new Data.LumiH7[0])
                    list.AppendLine("Lumi H7 " + device.SerialNumber + ": " + device.FirmwareVersion);
            }
            FirmwareList.Text = list.ToString();
        }
    }
}
