using System.Windows.Controls;

namespace CAMV2.IconByCode
{
    public partial class Icon_HuePlus : UserControl
    {
        public Icon_HuePlus()
        {
            InitializeComponent();
        }

        /// <summary>The icon on a black ground (dark pages).</summary>
        public void ChangeBackgroundBlack()
        {
            // Replaces the XAML background; no method here sets it back.
            IconBackground.Background = System.Windows.Media.Brushes.Black;
        }
    }
}
