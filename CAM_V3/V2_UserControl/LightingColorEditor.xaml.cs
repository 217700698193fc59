using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// The colour editor of the lighting pages: a RadColorEditor that takes the colour of a clicked colour swatch.
    /// </summary>
    public partial class LightingColorEditor : UserControl
    {
        public LightingColorEditor()
        {
            InitializeComponent();
        }

        // sender: the swatch (a Border painted with a SolidColorBrush) whose colour the editor shows.
        public void SetColorToColorEditor(object sender, MouseButtonEventArgs e)
        {
            // A sender that is not a Border, or a background that is not a SolidColorBrush, leaves
            // the editor as it is. FromRgb drops alpha, giving an opaque colour.
            var brush = (sender as Border)?.Background as SolidColorBrush;
            if (brush != null)
                ColorEditor.SelectedColor = Color.FromRgb(brush.Color.R, brush.Color.G, brush.Color.B);
        }
    }
}
