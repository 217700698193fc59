using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Tabs for the device cards (Kraken X, Kraken, Grid+, Hue+): the dashboard shows a tab once its device is found.
    /// </summary>
    public partial class Dashboard_ComponentMenu : UserControl
    {
        /// <summary>
        /// Loads the XAML only. Which tabs are visible is set from outside this control.
        /// </summary>
        public Dashboard_ComponentMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sender is cast to Grid, so this handler must only be attached to the Grid tabs.
        /// </summary>
        private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowItem((Grid)sender);
        }

        /// <summary>Shows the card of the first tab that is shown.</summary>
        public void ResetItem()
        {
            // The tabs are checked in this order. If none is visible, no card changes.
            foreach (Grid item in new[] { KrakenXItem, KrakenItem, GridItem, HueItem })
            {
                if (item.Visibility == Visibility.Visible)
                {
                    ShowItem(item);
                    return;
                }
            }
        }

        /// <summary>
        /// Exactly one card is shown, and the other tabs are dimmed to half opacity. A Grid that is
        /// not one of the four tabs collapses every card.
        /// </summary>
        private void ShowItem(Grid selected)
        {
            Grid[] items = { KrakenXItem, KrakenItem, GridItem, HueItem };
            StackPanel[] parts = { KrakenXPart, KrakenPart, GridPart, HuePart };
            for (int i = 0; i < items.Length; i++)
            {
                parts[i].Visibility = items[i] == selected ? Visibility.Visible : Visibility.Collapsed;
                items[i].Opacity = items[i] == selected ? 1 : 0.5;
            }
        }
    }
}
