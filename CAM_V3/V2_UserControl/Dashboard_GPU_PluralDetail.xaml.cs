/*
 * Loads its XAML layout; no behaviour beyond that.
 */
using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    public partial class Dashboard_GPU_PluralDetail : UserControl
    {
        public Dashboard_GPU_PluralDetail()
        {
            InitializeComponent();
        }
    }
}
