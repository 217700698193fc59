using System.Windows;

namespace CAMV2.V2_UserControl
{
    public partial class ManagePC : Window
    {
        public ManagePC()
        {
            InitializeComponent();
        }
    }
}
