using System.Windows.Controls;

namespace CAMV2.IconByCode
{
    public partial class Icon_HuePlus : UserControl
    {
        public Icon_HuePlus()
        {
            InitializeComponent();
        }
    }
}
