using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// On/off switch: OnGrid shows while switched on, OffGrid while off; a click on the shown grid turns it over.
    /// The page's own MouseLeftButtonDown handler runs after the grid's and reads the new state.
    /// </summary>
    public partial class LedOnOff : UserControl
    {
        public LedOnOff()
        {
            InitializeComponent();
            ChangeLanguage();
        }

        // The switch shows ON: clicking it turns it off.
        public void OnGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hidden, not Collapsed, keeps each grid's layout space, so the control keeps its size
            // when it flips.
            OnGrid.Visibility = Visibility.Hidden;
            OffGrid.Visibility = Visibility.Visible;
        }

        // The switch shows OFF: clicking it turns it on.
        public void OffGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OffGrid.Visibility = Visibility.Hidden;
            OnGrid.Visibility = Visibility.Visible;
        }

        // The resources hold no words for ON and OFF; a text set by the owner (e.g. "ENABLED") is kept.
        public void ChangeLanguage()
        {
            // Runs from the constructor after InitializeComponent, so Content given in XAML is
            // already set here and only empty labels get the defaults.
            if (OnLabel.Content == null) OnLabel.Content = "ON";
            if (OffLabel.Content == null) OffLabel.Content = "OFF";
        }
    }
}
