using System.Windows;

namespace CAMV2.V2_UserControl
{
    public partial class FirmwareUpdateStatusWindow : Window
    {
        public FirmwareUpdateStatusWindow()
        {
            InitializeComponent();
        }
    }
}
