/*
 * Lets the user rename a channel in place: clicking the edit button shows a text box, and Return
 * or losing focus commits the text to the label, cut to 12 characters, and marks this channel's
 * CoolingPage.GridV1Page entry as renamed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Interaction logic for CoolingGridV1ViewChannel.xaml
    /// </summary>
    public partial class CoolingGridV1ViewChannel : UserControl
    {
        /// <summary>
        /// Position of this channel in CoolingPage.GridV1Page; SaveName indexes by it, so it must
        /// be set before a name is saved.
        /// </summary>
        public int index = 0;

        public CoolingGridV1ViewChannel()
        {
            InitializeComponent();
        }

        private void EditNameButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChannelNameTextBox.Visibility = Visibility.Visible;
            EditNameButton.Visibility = Visibility.Hidden;
        }

        public void HideEditName()
        {
            ChannelNameTextBox.Visibility = Visibility.Hidden;
            EditNameButton.Visibility = Visibility.Visible;
        }
        private void ChannelNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SaveName();
            }
        }

        /// <summary>
        /// Leaving the box also saves, so a name typed without pressing Return is kept.
        /// </summary>
        private void ChannelNameTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            SaveName();
        }

        private void SaveName()
        {
            // A 15-character entry keeps only its first 12 characters.
            if (ChannelNameTextBox.Text.ToString().Length > 12) ChannelNameTextBox.Text = ChannelNameTextBox.Text.ToString().Remove(12);
            HideEditName();

            ChannelName.Content = ChannelNameTextBox.Text;

            CoolingPage.GridV1Page[this.index].IsChannelNameChanged = true;
        }
    }
}
