using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// A row of the HDD S.M.A.R.T. table; AdvancedTableHddContain fills its labels.
    /// </summary>
    public partial class AdvancedTableHddDetail : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this class keeps no state of its own.
        /// </summary>
        public AdvancedTableHddDetail()
        {
            InitializeComponent();
        }
    }
}
