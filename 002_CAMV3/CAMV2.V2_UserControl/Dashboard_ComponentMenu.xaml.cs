using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    public partial class Dashboard_ComponentMenu : UserControl
    {
        public Dashboard_ComponentMenu()
        {
            InitializeComponent();
        }
    }
}
