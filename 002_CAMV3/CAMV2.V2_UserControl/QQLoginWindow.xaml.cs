using System.Windows;

namespace CAMV2.V2_UserControl
{
    public partial class QQLoginWindow : Window
    {
        public QQLoginWindow()
        {
            InitializeComponent();
        }
    }
}
