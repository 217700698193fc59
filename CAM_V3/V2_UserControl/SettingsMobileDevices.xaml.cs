using CAMV2.Hardware.Detect;
using System.Windows;
using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Settings, Mobile devices tab: how many phones the account has linked (LoginAccountAPI.MobileInfoList, read at login).
    /// </summary>
    public partial class SettingsMobileDevices : UserControl
    {
        public SettingsMobileDevices()
        {
            InitializeComponent();
        }

        public void ChangeLanguage()
        {
            TitleLabel.Content = MainWindow.MyresourceManager.GetString("MobileDevices", MainWindow.MycultureInfo);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible) return;
            // A null list shows as 0. The count is read only when the control becomes visible, so
            // it stays fixed while the tab remains shown.
            DeviceCountText.Text = (LoginAccountAPI.MobileInfoList == null ? 0 : LoginAccountAPI.MobileInfoList.Count).ToString();
        }
    }
}
