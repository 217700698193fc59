using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    public partial class Dashboard_KrakenX : UserControl
    {
        public Dashboard_KrakenX()
        {
            InitializeComponent();
        }
    }
}
