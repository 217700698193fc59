using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    public partial class V2AdvancedMotherboard : UserControl
    {
        public V2AdvancedMotherboard()
        {
            InitializeComponent();
        }
    }
}
