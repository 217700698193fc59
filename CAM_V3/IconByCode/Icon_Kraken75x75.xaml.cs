/*
 * Code-behind that only loads this control's XAML content through InitializeComponent.
 */
using System.Windows.Controls;

namespace CAMV2.IconByCode
{
    public partial class Icon_Kraken75x75 : UserControl
    {
        public Icon_Kraken75x75()
        {
            InitializeComponent();
        }
    }
}
