/*
 * Code-behind that only loads this control's XAML content through InitializeComponent.
 */
using System.Windows.Controls;

namespace CAMV2.IconByCode
{
    public partial class Icon_Mb : UserControl
    {
        public Icon_Mb()
        {
            InitializeComponent();
        }
    }
}
