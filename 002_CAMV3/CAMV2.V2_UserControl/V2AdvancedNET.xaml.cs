using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    public partial class V2AdvancedNET : UserControl
    {
        public V2AdvancedNET()
        {
            InitializeComponent();
        }
    }
}
