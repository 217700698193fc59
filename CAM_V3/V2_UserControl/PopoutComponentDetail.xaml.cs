using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// A row (sensor, current, max, min) of the EXPANDED view; its owner fills and colours the labels.
    /// </summary>
    public partial class PopoutComponentDetail : UserControl
    {
        /// <summary>
        /// This only builds the XAML tree; the labels stay empty until the owner fills them.
        /// </summary>
        public PopoutComponentDetail()
        {
            InitializeComponent();
        }
    }
}
