using System.Windows;

namespace CAMV2.V2_UserControl
{
    public partial class GoogleLoginWindow : Window
    {
        public GoogleLoginWindow()
        {
            InitializeComponent();
        }
    }
}
