using System.Windows;

namespace CAMV2.V2_UserControl
{
    public partial class FirmwareUpdateResultWindow : Window
    {
        public FirmwareUpdateResultWindow()
        {
            InitializeComponent();
        }
    }
}
