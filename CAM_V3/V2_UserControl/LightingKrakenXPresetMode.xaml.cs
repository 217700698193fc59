/*
 * Drives a preset-mode picker made of stacked tab panels. Clicking a tab repaints every tab with
 * the background colour, highlights the clicked one with the bar colour, shows its marker element
 * and publishes the mode name through CurrentSelectTab and its change event. Each tab must be a
 * StackPanel whose second child is an inner StackPanel holding the mode Label first and the marker
 * second; the casts throw otherwise. A dark-mode action registered at construction repaints the
 * tabs after a theme change. Preview LED strips get fixed colours, and ChangeLanguage reloads the
 * tab captions from the main window's resources.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LightingKrakenXPresetMode.xaml 的互動邏輯
    /// </summary>
    public partial class LightingKrakenXPresetMode : UserControl
    {
        public LightingKrakenXPresetMode() 
        {
            InitializeComponent();
            // The action is registered against this control and only recolours backgrounds; it
            // does not touch marker visibility or CurrentSelectTab.
            DarkModeActionBucket.PushAction(this, () =>
            {
                try
                {
                    for (var i = 0; i < PresetModePanel.Children.Count; i++)
                    {
                        var child = (StackPanel)PresetModePanel.Children[i];
                        var childChildGrid = (StackPanel)child.Children[1];

                        // Brushes are compared by ToString, which for a SolidColorBrush yields its
                        // colour text, so any brush of the same colour matches, not only the
                        // resource instance. A tab whose inner panel still carries the
                        // PreviousBarColor238 colour is treated as selected and gets BarColor238;
                        // every other tab gets BackgroundColor.
                        if (childChildGrid.Background.ToString() ==
                            ((SolidColorBrush)Application.Current.Resources["PreviousBarColor238"]).ToString())
                        {
                            child.Background = (SolidColorBrush)Application.Current.Resources["BarColor238"];
                            childChildGrid.Background = (SolidColorBrush)Application.Current.Resources["BarColor238"];

                        }
                        else
                        {
                            child.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                            childChildGrid.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        }
                    }
                    
                }
                catch (Exception e)
                {
                    // A failed cast or lookup stops the remaining tabs of the loop and is posted
                    // as an exception message instead of being rethrown.
                    GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception, -1);
                }
            });

            // Runs after InitializeComponent because the LED preview controls exist only once the
            // XAML has been loaded.
            ResetListLeds();
        }
        private void AlternatingGrid_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        private void SpectrumWaveGrid_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        private void PulseGrid_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        private void CoveringMarqueeGrid_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void MarqueeGrid_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void FadingGrid_MouseEnter(object sender, MouseEventArgs e)
        {
        }



        private void BreathingGrid_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        public event Action CurrentSelectTabChange
        {
            add { _currentSelectTabChange += value; }
            remove { _currentSelectTabChange -= value; }
        }

        /// <summary>
        /// Backing delegate for the custom event accessors; the CurrentSelectTab setter invokes it
        /// directly.
        /// </summary>
        private Action _currentSelectTabChange;

        /// <summary>
        /// Starts empty, so reads before any tab has been selected return an empty string.
        /// </summary>
        private string _currentSelectTab = "";

        public string CurrentSelectTab
        {
            get { return _currentSelectTab; }
            set
            {
                
                // The value is stored only when a handler is attached; with no subscriber the
                // assignment is dropped and the getter keeps returning the previous tab. The
                // handler fires on every assignment, even when the same tab is chosen again.
                if (_currentSelectTabChange != null)
                {
                    _currentSelectTab = value;
                    _currentSelectTabChange();
                }
            }
        }


        /// <summary>
        /// Maps a tab Label's Name to the mode text published through CurrentSelectTab. The key is
        /// the control name, not its caption, so the published value stays the same English
        /// constant after ChangeLanguage translates the captions. A Label whose name is absent
        /// throws KeyNotFoundException, which SetPresetModeTabColor catches and posts.
        /// </summary>
        public Dictionary<string, string> AllModeDictionary = new Dictionary<string, string>
        {
            { "FixedLabel", "FIXED" },
            { "BreathingLabel", "BREATHING" },
            { "FadingLabel", "FADING" },
            { "MarqueeLabel", "MARQUEE" },
            { "CoveringMarqueeLabel", "COVERING MARQUEE" },
            { "PulseLabel", "PULSE" },
            { "SpectrumWaveLabel", "SPECTRUM WAVE" },
            { "AlternatingLabel", "ALTERNATING" },
            { "TaiChiLabel", "TAI CHI" },
            { "WaterCoolerLabel", "WATER COOLER" },
            { "LoadingLabel", "LOADING" },
            { "WingsLabel", "WINGS" }
        };

        /// <summary>
        /// Mouse handler for a tab; sender must be the tab's outer StackPanel. All tabs are cleared
        /// first and the sender is repainted last, so it ends up as the only highlighted tab. The
        /// clearing calls pass Hidden and never set CurrentSelectTab, which leaves one change
        /// notification, from the final call.
        /// </summary>
        public void TabModeSelection(object sender, MouseButtonEventArgs e)
        {
            for (var i = 0; i < PresetModePanel.Children.Count; i++)
            {
                var child = (StackPanel)PresetModePanel.Children[i];
                var childChildGrid = (StackPanel)child.Children[1];
                child.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                SetPresetModeTabColor(childChildGrid, (SolidColorBrush)Application.Current.Resources["BackgroundColor"],
                    Visibility.Hidden);
            }

            var selectGrid = (StackPanel)sender;
            selectGrid.Background = (SolidColorBrush)Application.Current.Resources["BarColor238"];
            SetPresetModeTabColor((StackPanel)selectGrid.Children[1], (SolidColorBrush)Application.Current.Resources["BarColor238"],
                Visibility.Visible);
        }

        /// <summary>
        /// Paints the inner panel and toggles its second child. Only when making it Visible does it
        /// read the Label at index 0 and publish its mapped mode. Example: clicking the Pulse tab
        /// looks up "PulseLabel" and sets CurrentSelectTab to "PULSE".
        /// </summary>
        private void SetPresetModeTabColor(StackPanel selectGrid, SolidColorBrush color, Visibility IsVisible)
        {
            try
            {
                selectGrid.Background = color;
                selectGrid.Children[1].Visibility = IsVisible;
                if (IsVisible == Visibility.Visible)
                {
                    var selectedTabName = (Label)selectGrid.Children[0];

                    CurrentSelectTab = AllModeDictionary[selectedTabName.Name];
                }
            }
            catch (Exception e)
            {
                // Errors are swallowed here after posting, so the clearing loop in
                // TabModeSelection still goes on to the next tab.
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception, -1);
            }
        }

        /// <summary>
        /// Sets the static colours of the preview LED strips with fresh brushes, replacing earlier
        /// fills. LEDs not listed keep whatever fill the markup gave them, such as Marquee Led1 and
        /// CoveringMarquee Led1 to Led4.
        /// </summary>
        public void ResetListLeds()
        {
            MarqueeLed.Led2.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            MarqueeLed.Led3.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            MarqueeLed.Led4.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            MarqueeLed.Led5.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            MarqueeLed.Led6.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            MarqueeLed.Led7.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            MarqueeLed.Led8.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));

            // Only the upper half, Led5 to Led8, is lit green here.
            CoveringMarqueeLed.Led5.Fill = new SolidColorBrush(Color.FromRgb(0, 200, 0));
            CoveringMarqueeLed.Led6.Fill = new SolidColorBrush(Color.FromRgb(0, 200, 0));
            CoveringMarqueeLed.Led7.Fill = new SolidColorBrush(Color.FromRgb(0, 200, 0));
            CoveringMarqueeLed.Led8.Fill = new SolidColorBrush(Color.FromRgb(0, 200, 0));

            // Odd-numbered LEDs are blue and even-numbered LEDs are red.
            AlternatingLed.Led1.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            AlternatingLed.Led2.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            AlternatingLed.Led3.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            AlternatingLed.Led4.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            AlternatingLed.Led5.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            AlternatingLed.Led6.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            AlternatingLed.Led7.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            AlternatingLed.Led8.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));

            // Runs from red at Led1 through orange and yellow to blue at Led8.
            SpectrumWaveLed.Led1.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            SpectrumWaveLed.Led2.Fill = new SolidColorBrush(Color.FromRgb(255, 102, 0));
            SpectrumWaveLed.Led3.Fill = new SolidColorBrush(Color.FromRgb(255, 153, 51));
            SpectrumWaveLed.Led4.Fill = new SolidColorBrush(Color.FromRgb(255, 190, 51));
            SpectrumWaveLed.Led5.Fill = new SolidColorBrush(Color.FromRgb(255, 255, 41));
            SpectrumWaveLed.Led6.Fill = new SolidColorBrush(Color.FromRgb(150, 200, 100));
            SpectrumWaveLed.Led7.Fill = new SolidColorBrush(Color.FromRgb(51, 150, 125));
            SpectrumWaveLed.Led8.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));

            // Splits the strip in half: red on Led1 to Led4, blue on Led5 to Led8.
            TaiChiLed.Led1.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            TaiChiLed.Led2.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            TaiChiLed.Led3.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            TaiChiLed.Led4.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));

            TaiChiLed.Led5.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            TaiChiLed.Led6.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            TaiChiLed.Led7.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            TaiChiLed.Led8.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));

            // Led1 and Led5 get strong red and blue; the three LEDs after each get a lighter blue
            // or red.
            WaterCoolerLed.Led1.Fill = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            WaterCoolerLed.Led5.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));

            WaterCoolerLed.Led2.Fill = new SolidColorBrush(Color.FromRgb(85, 188, 248));
            WaterCoolerLed.Led3.Fill = new SolidColorBrush(Color.FromRgb(85, 188, 248));
            WaterCoolerLed.Led4.Fill = new SolidColorBrush(Color.FromRgb(85, 188, 248));

            WaterCoolerLed.Led6.Fill = new SolidColorBrush(Color.FromRgb(255, 72, 72));
            WaterCoolerLed.Led7.Fill = new SolidColorBrush(Color.FromRgb(255, 72, 72));
            WaterCoolerLed.Led8.Fill = new SolidColorBrush(Color.FromRgb(255, 72, 72));

            // First half blue, second half black.
            LoadingLed.Led1.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            LoadingLed.Led2.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            LoadingLed.Led3.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            LoadingLed.Led4.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 255));

            LoadingLed.Led5.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            LoadingLed.Led6.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            LoadingLed.Led7.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            LoadingLed.Led8.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
        }

        /// <summary>
        /// Reloads tab captions through MainWindow's resource manager and culture.
        /// ResourceManager.GetString returns null for a missing key, which leaves that caption
        /// empty.
        /// </summary>
        public void ChangeLanguage()
        {
            FixedLabel.Content = MainWindow.MyresourceManager.GetString("FIXED", MainWindow.MycultureInfo);
            BreathingLabel.Content = MainWindow.MyresourceManager.GetString("BREATHING", MainWindow.MycultureInfo);
            FadingLabel.Content = MainWindow.MyresourceManager.GetString("FADING", MainWindow.MycultureInfo);
            MarqueeLabel.Content = MainWindow.MyresourceManager.GetString("MARQUEE", MainWindow.MycultureInfo);

            // Wrapped in a TextBlock with wrapping enabled so the longer caption can break over
            // lines; a plain string as Label content would not wrap.
            CoveringMarqueeLabel.Content = new TextBlock()
                { Text = MainWindow.MyresourceManager.GetString("COVERING_MARQUEE", MainWindow.MycultureInfo) , TextWrapping = TextWrapping.Wrap};
            PulseLabel.Content = MainWindow.MyresourceManager.GetString("PULSE", MainWindow.MycultureInfo);
            SpectrumWaveLabel.Content = MainWindow.MyresourceManager.GetString("SPECTRUMWAVE", MainWindow.MycultureInfo);
            AlternatingLabel.Content = MainWindow.MyresourceManager.GetString("ALTERNATING", MainWindow.MycultureInfo);
            TaiChiLabel.Content = MainWindow.MyresourceManager.GetString("TAICHI", MainWindow.MycultureInfo);
            WaterCoolerLabel.Content = MainWindow.MyresourceManager.GetString("WATERCOOLER", MainWindow.MycultureInfo);
            // These resource keys differ from the AllModeDictionary values (for example LOADING2
            // and SPECTRUMWAVE); they set display text only and do not change the published mode.
            LoadingLabel.Content = MainWindow.MyresourceManager.GetString("LOADING2", MainWindow.MycultureInfo);
        }
    }
}
