using System.Windows;

namespace CAMV2.V2_UserControl
{
    public partial class ScreenShot : Window
    {
        public ScreenShot()
        {
            InitializeComponent();
        }
    }
}
