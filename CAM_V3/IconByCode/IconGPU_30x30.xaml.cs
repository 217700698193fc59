/*
 * Code-behind that only loads this control's XAML content through InitializeComponent.
 */
using System.Windows.Controls;

namespace CAMV2.IconByCode
{
    public partial class IconGPU_30x30 : UserControl
    {
        public IconGPU_30x30()
        {
            InitializeComponent();
        }
    }
}
