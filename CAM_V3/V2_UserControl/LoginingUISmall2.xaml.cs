using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// The small spinning mark shown while a login is being authenticated.
    /// </summary>
    public partial class LoginingUISmall2 : UserControl
    {
        /// <summary>
        /// Only loads the XAML markup; the mark itself is defined there.
        /// </summary>
        public LoginingUISmall2()
        {
            InitializeComponent();
        }
    }
}
