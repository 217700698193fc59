using System.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>Highlight frame the tutorial shows over the part it explains.</summary>
    public partial class TutorialComponent : UserControl
    {
        public TutorialComponent()
        {
            // Builds the frame from its XAML; the class adds no behaviour beyond that.
            InitializeComponent();
        }
    }
}
