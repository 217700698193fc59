/*
 * Code-behind that only loads this control's XAML content through InitializeComponent.
 */
using System.Windows.Controls;

namespace CAMV2.IconByCode
{
    public partial class IconCpu_30x30 : UserControl
    {
        public IconCpu_30x30()
        {
            InitializeComponent();
        }
    }
}
