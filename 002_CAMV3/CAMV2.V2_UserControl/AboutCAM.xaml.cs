using System.Windows;

namespace CAMV2.V2_UserControl
{
    public partial class AboutCAM : Window
    {
        public AboutCAM()
        {
            InitializeComponent();
        }
    }
}
