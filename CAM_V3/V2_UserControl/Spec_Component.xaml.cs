using System.Windows.Controls;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// One block of the BUILD page: a component's icon, title, name and its rows of specs (Spec_ComponentDetail).
    /// </summary>
    public partial class Spec_Component : UserControl
    {
        private const double TitleHeight = 60;
        private const double DetailHeight = 25;

        public CommonMethod.ComponentType whichComponent;

        public Spec_Component()
        {
            InitializeComponent();
        }

        //高度依細項數量而定
        public void SetTotalHeight()
        {
            // Height grows with the number of spec rows: three rows give 60 + 3 × 25 = 135.
            FullComponent.Height = TitleHeight + DetailPanel.Children.Count * DetailHeight;
        }
    }
}
