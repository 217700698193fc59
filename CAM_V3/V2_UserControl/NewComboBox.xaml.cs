using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// The drop-down of the HDD table. A click on an item sets SelectedIndex before the click reaches OpenPanel,
    /// where the owner's handler shows the selected page.
    /// </summary>
    public partial class NewComboBox : UserControl
    {
        public int SelectedIndex { get; set; }

        public NewComboBox()
        {
            InitializeComponent();
        }

        /// <summary>Selects the first item and shows its page.</summary>
        public void InitializeComboItem(ScrollViewer firstPage)
        {
            SelectedIndex = 0;
            // With no items the label keeps its current content, but SelectedIndex is still 0.
            if (OpenPanelDetail.Children.Count > 0)
                SelectedItemLB.Content = ((Label)OpenPanelDetail.Children[0]).Content;
            firstPage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Walks up from the clicked element to the direct child of OpenPanelDetail, so a click on
        /// the text inside a Label still finds that Label. As a preview handler it runs before
        /// OpenPanel's click handler, so SelectedIndex is already set there.
        /// </summary>
        private void OpenPanelDetail_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject item = e.OriginalSource as DependencyObject;
            while (item != null && VisualTreeHelper.GetParent(item) != OpenPanelDetail)
                item = VisualTreeHelper.GetParent(item);
            if (item is Label label)
            {
                // The position among the panel's children is the page index the owner shows.
                SelectedIndex = OpenPanelDetail.Children.IndexOf(label);
                SelectedItemLB.Content = label.Content;
            }
        }

        private void OpenPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpenPanelDetail.Visibility = OpenPanelDetail.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
