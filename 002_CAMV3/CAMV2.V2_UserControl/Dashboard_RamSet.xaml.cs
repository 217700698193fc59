using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    public partial class Dashboard_RamSet : UserControl
    {
        public Dashboard_RamSet()
        {
            InitializeComponent();
        }
    }
}
