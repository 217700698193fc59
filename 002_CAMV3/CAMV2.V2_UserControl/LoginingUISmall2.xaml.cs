using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    public partial class LoginingUISmall2 : UserControl
    {
        public LoginingUISmall2()
        {
            InitializeComponent();
        }
    }
}
