/*
 * Draws a column of mode tabs, each a StackPanel whose first child is a Grid holding a Label and
 * an indicator element, and reports the chosen mode through CurrentSelectTab. A click clears every
 * tab, highlights the clicked one and maps its label text to a fixed key such as LEVEL, BASS or
 * CPU TEMP, which raises CurrentSelectTabChange. The two language methods relabel the tabs for the
 * smart or the audio set of modes, and an action registered in the constructor repaints the tabs
 * when dark mode switches.
 */
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LightingTextMode.xaml 的互動邏輯
    /// </summary>
    public partial class LightingTextMode : UserControl
    {
        public event Action CurrentSelectTabChange;
        string _currentSelectTab = "";
        public LightingTextMode()
        {
            InitializeComponent();
            // The action tells the selected tab from the others by colour: a grid still painted in
            // the previous theme's bar colour gets the new bar colour, and every other tab gets
            // the plain background.
            DarkModeActionBucket.PushAction(this, () =>
            {
                try
                {
                    for (int i = 0; i < AllModePanel.Children.Count; i++)
                    {
                        StackPanel stackPanel = (StackPanel)AllModePanel.Children[i];
                        Grid gridPanel = (Grid)stackPanel.Children[0];
                        // Brushes are compared by their ToString colour text, not by reference,
                        // because the old and new resource brushes are different objects.
                        if (gridPanel.Background.ToString() == ((SolidColorBrush)Application.Current.Resources["PreviousBarColor238"]).ToString())
                        {
                            stackPanel.Background = (SolidColorBrush)Application.Current.Resources["BarColor238"];
                            gridPanel.Background = (SolidColorBrush)Application.Current.Resources["BarColor238"];
                        }
                        else
                        {
                            stackPanel.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                            gridPanel.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        }
                    }
                }
                catch (Exception err)
                {
                    GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR);
                }
            });
        }
        #region "Variable
        public string CurrentSelectTab
        {
            get{ return _currentSelectTab;}
            set {
                // With no subscriber the assignment is dropped, so the getter keeps returning the
                // old value.
                if (CurrentSelectTabChange != null)
                {
                    _currentSelectTab = value;
                    CurrentSelectTabChange();
                }
            }
        }

        #endregion
        public void TabModeSelection(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Resetting passes Hidden, so none of these calls sets CurrentSelectTab; only the
                // clicked tab below does, which raises the event once per click.
                for (int i = 0; i < AllModePanel.Children.Count; i++)
                {
                    StackPanel stackPanel = (StackPanel)AllModePanel.Children[i];
                    Grid gridPanel = (Grid)stackPanel.Children[0];
                    stackPanel.Background= (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                    SetPresetModeTabColor(gridPanel, (SolidColorBrush)Application.Current.Resources["BackgroundColor"], Visibility.Hidden);
                }
                // The handler must be attached to a tab's StackPanel, because sender is cast to
                // one here.
                StackPanel selectTab = (StackPanel)sender;
                selectTab.Background=(SolidColorBrush)Application.Current.Resources["BarColor238"];
                SetPresetModeTabColor((Grid)selectTab.Children[0], (SolidColorBrush)Application.Current.Resources["BarColor238"], Visibility.Visible);
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR);
            }
        }

        /// <summary>
        /// Expects child 0 of the grid to be the tab's Label and child 1 to be the indicator that
        /// is shown or hidden.
        /// </summary>
        void SetPresetModeTabColor(Grid selectGrid, SolidColorBrush color,Visibility IsVisible)
        {
            selectGrid.Background = color;
            selectGrid.Children[1].Visibility = IsVisible;
            if (IsVisible == Visibility.Visible)
                CurrentSelectTab =GetModeName( ((Label)selectGrid.Children[0]).Content.ToString());
        }

        string GetModeName(string tabContent)
        {
            // Any text that matches nothing below falls through to "GPU TEMP", and so does an
            // exception raised before a match.
            string modeName = "GPU TEMP";
            try
            {
                // The LEVEL, SYNC and GAIN labels are localized, so their text is turned back into
                // a fixed key before the switch runs.
                if (tabContent == MainWindow.MyresourceManager.GetString("LEVEL", MainWindow.MycultureInfo))
                    tabContent = "LEVEL";
                else if (tabContent == MainWindow.MyresourceManager.GetString("SYNC", MainWindow.MycultureInfo))
                    tabContent = "SYNC";
                else if (tabContent == MainWindow.MyresourceManager.GetString("GAIN", MainWindow.MycultureInfo))
                    tabContent = "GAIN";
                switch (tabContent)
                {
                    case "LEVEL":
                        modeName = "LEVEL";
                        break;
                    case "SYNC":
                        modeName = "SYNC";
                        break;
                    case "GAIN":
                        modeName = "GAIN";
                        break;
                    // BASS is matched as-is, because ChangeAudioLanguage writes the literal "BASS"
                    // into the label.
                    case "BASS":
                        modeName = "BASS";
                        break;
                    default:
                        // Smart-mode labels are "GPU " or "CPU " plus a localized word, so a
                        // substring test is used; for example "CPU " plus any text yields "CPU
                        // TEMP", and text holding both prefixes yields "GPU TEMP" because GPU is
                        // tested first.
                        if (tabContent.Contains("GPU"))
                            modeName = "GPU TEMP";
                        else if (tabContent.Contains("CPU"))
                            modeName = "CPU TEMP";
                        else if (tabContent.Contains("FPS"))
                            modeName = "FPS";
                        else if (tabContent.Contains("RPM"))
                            modeName = "RPM";
                        break;
                }
            }
            catch (Exception err)
            {
                GlobalMessageQueue.PostMessage(err.StackTrace, MessageType.ERROR);
            }
            return modeName;
        }

        public void ChangeSmartLanguage()
        {
            // Only the first two tabs are relabelled here; the temperature word comes from
            // resources while the GPU and CPU prefixes stay fixed, so GetModeName can still find
            // them.
            Tab1STLabel.Content = "GPU " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
            Tab2STLabel.Content = "CPU " + MainWindow.MyresourceManager.GetString("TEMPERATURE2", MainWindow.MycultureInfo);
        }
        
        public void ChangeAudioLanguage()
        {
            // Fills four tabs, and each text here is one that GetModeName maps back to a key.
            Tab1STLabel.Content = MainWindow.MyresourceManager.GetString("LEVEL", MainWindow.MycultureInfo);
            Tab2STLabel.Content = MainWindow.MyresourceManager.GetString("SYNC", MainWindow.MycultureInfo);
            Tab3STLabel.Content = MainWindow.MyresourceManager.GetString("GAIN", MainWindow.MycultureInfo);
            Tab4STLabel.Content = "BASS";
        }
    }
}
