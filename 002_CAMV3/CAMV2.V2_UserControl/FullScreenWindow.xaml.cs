using System.Windows;

namespace CAMV2.V2_UserControl
{
    public partial class FullScreenWindow : Window
    {
        public FullScreenWindow()
        {
            InitializeComponent();
        }
    }
}
