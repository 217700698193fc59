using System.Windows;

namespace CAMV2.V2_UserControl
{
    public partial class CropBannerWindows : Window
    {
        public CropBannerWindows()
        {
            InitializeComponent();
        }
    }
}
