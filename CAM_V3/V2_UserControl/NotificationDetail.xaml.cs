/*
 * The constructor only loads this control's XAML-defined content.
 */
using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    public partial class NotificationDetail : UserControl
    {
        public NotificationDetail()
        {
            InitializeComponent();
        }
    }
}
