using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    public partial class Spec_Component : UserControl
    {
        public Spec_Component()
        {
            InitializeComponent();
        }
    }
}
