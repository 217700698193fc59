/*
 * A WPF control that shows lighting preset modes as a column of clickable tabs and reports the
 * chosen mode through CurrentSelectTab and its change event. Clicking a tab clears every tab, then
 * highlights the clicked one and publishes its mode name. The constructor registers a dark-mode
 * callback that repaints the tabs, then fills the LED preview grids with fixed colors. The
 * language methods refill the tab captions from the main window's resource manager. Tab handling
 * expects each PresetModePanel child to be a StackPanel whose first child is a Grid, with a Label
 * at index 0 and a selection marker at index 1.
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
	public partial class LightingHuePlusPresetMode : UserControl
	{
		/// <summary>
		/// Backing field for CurrentSelectTab. It starts empty until a tab is made visible through
		/// SetPresetModeTabColor.
		/// </summary>
		private string _currentSelectTab = "";
		public event Action CurrentSelectTabChange;
		public string CurrentSelectTab
		{
			get
			{
				return _currentSelectTab;
			}
			// The value is stored only when a handler is subscribed, so with no subscriber the
			// assignment is dropped and the getter keeps the old value. With a subscriber, the
			// event fires on every assignment, even when the value has not changed.
			set
			{
				if (CurrentSelectTabChange != null)
				{
					_currentSelectTab = value;
					CurrentSelectTabChange();
				}
			}
		}
		private bool _ifRunBreathingOK = true;
		private bool _ifRunFadingOK = true;
		private bool _ifRunMarqueeOK = true;
		private bool _ifRunCoveringMarqueeOK = true;
		private bool _ifRunPulseOK = true;
		private bool _ifRunSpectrumWaveOK = true;
		private bool _ifRunAlternatingOK = true;
		private bool _ifRunCandleOK = true;

		/// <summary>
		/// Maps a tab label's control Name to the mode string published through CurrentSelectTab. A
		/// label whose Name is not a key throws KeyNotFoundException in SetPresetModeTabColor. That
		/// exception is caught and posted, and CurrentSelectTab is left unchanged. These values are
		/// independent of the localized captions, so the published mode does not depend on the UI
		/// language.
		/// </summary>
		public Dictionary<string, string> AllModeDictionary = new Dictionary<string, string>
		{
			{"FixedLabel","FIXED"},//static
			{"BreathingLabel","BREATHING"},//Breathing
			{"FadingLabel","FADING"},//Fading
			{"MarqueeLabel","MARQUEE"},//Marquee
			{"CoveringMarqueeLabel","COVERING MARQUEE"},//Covering Marquee
			{"PulseLabel","PULSE"},//Pulse
			{"SpectrumWaveLabel","SPECTRUM WAVE"},//SpectrumWave
			{"AlternatingLabel","ALTERNATING"},//ALTERNATING
			{"CandleLabel","CANDLE"},//Candle
			{"WingsLabel","WINGS"},//Wings
		};
		public LightingHuePlusPresetMode()
		{
			InitializeComponent();

			// Runs on a theme switch. The selected tab is recognised by its grid still holding the
			// previous bar color, so it gets the new bar color and every other tab gets the new
			// background.
			DarkModeActionBucket.PushAction(this, delegate
			{
				try
				{
					for (int i = 0; i < PresetModePanel.Children.Count; i++)
					{
						var panelChild = (StackPanel)PresetModePanel.Children[i];
						var selectGrid = (Grid)panelChild.Children[0];
						// SolidColorBrush.ToString yields the color text, such as "#FF112233", so
						// this compares color values rather than brush instances.
						if (selectGrid.Background.ToString() == ((SolidColorBrush)Application.Current.Resources["PreviousBarColor238"]).ToString())
						{
							panelChild.Background = (SolidColorBrush)Application.Current.Resources["BarColor238"];
							selectGrid.Background = (SolidColorBrush)Application.Current.Resources["BarColor238"];
						}
						else
						{
							panelChild.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
							selectGrid.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
						}
					}
				}
				catch (Exception ex)
				{
					// If a cast fails partway through, the loop stops there and tabs already
					// processed keep their new colors.
					GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);// 錯誤訊息
				}

			});

			// Runs after InitializeComponent, because the LED elements it paints must already
			// exist.
			ResetListLeds();


		}

		/// <summary>
		/// Mouse handler for a tab StackPanel. Clearing every tab first guarantees that exactly one
		/// tab ends up highlighted. Only the final visible call updates CurrentSelectTab, so
		/// clearing does not raise the change event.
		/// </summary>
		public void TabModeSelection(object sender, MouseButtonEventArgs e)
		{
			try
			{
				SolidColorBrush defaultBackgroundColor = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
				SolidColorBrush selectBarColor = (SolidColorBrush)Application.Current.Resources["BarColor238"];

				for (int i = 0; i < PresetModePanel.Children.Count; i++)
				{
					var panelChild = (StackPanel)PresetModePanel.Children[i];
					var selectGrid = (Grid)panelChild.Children[0];
					panelChild.Background = defaultBackgroundColor;
					SetPresetModeTabColor(selectGrid, defaultBackgroundColor, System.Windows.Visibility.Hidden);
				}
				// If the sender is not a StackPanel, this cast throws after all tabs were already
				// cleared, leaving no tab highlighted and CurrentSelectTab unchanged.
				var tabselction = (StackPanel)sender;
				tabselction.Background = selectBarColor;
				SetPresetModeTabColor((Grid)tabselction.Children[0], selectBarColor, System.Windows.Visibility.Visible);

			}
			catch (Exception ex)
			{
				GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);// 錯誤訊息
			}

		}

		/// <summary>
		/// Paints a tab's grid and toggles the marker at child index 1. When the marker is shown,
		/// the mode is looked up from the Label at child index 0, whose Name is the
		/// AllModeDictionary key. For example, a Label named "PulseLabel" sets CurrentSelectTab to
		/// "PULSE".
		/// </summary>
		private void SetPresetModeTabColor(Grid selectGrid, SolidColorBrush color, System.Windows.Visibility IsVisible)
		{
			try
			{
				selectGrid.Background = color;
				//只須set最上面的那一層grid,因為所有的grid都是相疊放的
				selectGrid.Children[1].Visibility = IsVisible;
				// Hidden calls skip the lookup, so resetting tabs never touches CurrentSelectTab.
				if (IsVisible == System.Windows.Visibility.Visible)
					CurrentSelectTab = AllModeDictionary[((Label)selectGrid.Children[0]).Name];
			}
			catch (Exception ex)
			{
				GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);// 錯誤訊息
			}
		}

		/// <summary>
		/// Paints fixed preview colors into the LED grids. Within each group, one brush instance is
		/// shared by all LEDs of the same color. LEDs not listed for a group keep their existing
		/// background.
		/// </summary>
		public void ResetListLeds()
		{

			///////////////// Set Marquee Led Grid//////////////////// 
			var marquee1led = MarqueeLed.Led1;
			var marquee2led = MarqueeLed.Led2;
			var marquee3led = MarqueeLed.Led3;
			var marquee4led = MarqueeLed.Led4;
			var marquee5led = MarqueeLed.Led5;
			var marquee6led = MarqueeLed.Led6;
			var marquee7led = MarqueeLed.Led7;
			var marquee9led = MarqueeLed.Led9;
			var marquee10led = MarqueeLed.Led10;
			// Black is applied to marquee LEDs 1 to 7, 9 and 10.
			SolidColorBrush MarqueeColor = new SolidColorBrush(Color.FromRgb(000, 000, 000));
			Brush MarqueeColors = MarqueeColor;
			marquee10led.Background = MarqueeColor;
			marquee9led.Background = MarqueeColors;
			marquee7led.Background = MarqueeColors;
			marquee6led.Background = MarqueeColors;
			marquee5led.Background = MarqueeColors;
			marquee4led.Background = MarqueeColors;
			marquee3led.Background = MarqueeColors;
			marquee2led.Background = MarqueeColors;
			marquee1led.Background = MarqueeColors;
			///////////////// Set Covering Marquee Led Grid ////////////////////
			var coveringMarquee7led = CoveringMarqueeLed.Led7;
			var coveringMarquee8led = CoveringMarqueeLed.Led8;
			var coveringMarquee9led = CoveringMarqueeLed.Led9;
			var coveringMarquee10led = CoveringMarqueeLed.Led10;
            // Only covering-marquee LEDs 7 to 10 get green (0, 200, 0).
            SolidColorBrush CoveringMarqueeColor = new SolidColorBrush(Color.FromRgb(000, 200, 000));
			Brush CoveringMarqueeColors = CoveringMarqueeColor;
			coveringMarquee10led.Background = CoveringMarqueeColor;
			coveringMarquee9led.Background = CoveringMarqueeColors;
			coveringMarquee8led.Background = CoveringMarqueeColors;
			coveringMarquee7led.Background = CoveringMarqueeColors;
			///////////////// Set Alternating Led Grid ////////////////////  
			var alternating1801led = AlternatingLed.Led1;
			var alternating1803led = AlternatingLed.Led3;
			var alternating1805led = AlternatingLed.Led5;
			var alternating1807led = AlternatingLed.Led7;
			var alternating1809led = AlternatingLed.Led9;
            // Odd alternating LEDs (1, 3, 5, 7, 9) get blue, and the even ones set below (2, 4, 6,
            // 8, 10) get red, giving a two-color pattern.
            SolidColorBrush Alternating180 = new SolidColorBrush(Color.FromRgb(000, 000, 255));
			Brush Alternating180s = Alternating180;
			alternating1809led.Background = Alternating180;
			alternating1807led.Background = Alternating180s;
			alternating1805led.Background = Alternating180s;
			alternating1803led.Background = Alternating180s;
			alternating1801led.Background = Alternating180s;
			var alternating1802led = AlternatingLed.Led2;
			var alternating1804led = AlternatingLed.Led4;
			var alternating1806led = AlternatingLed.Led6;
			var alternating1808led = AlternatingLed.Led8;
			var alternating1810led = AlternatingLed.Led10;
            SolidColorBrush Alternating0 = new SolidColorBrush(Color.FromRgb(255, 000, 000));
			Brush Alternating0s = Alternating0;
			alternating1810led.Background = Alternating0;
			alternating1808led.Background = Alternating0s;
			alternating1806led.Background = Alternating0s;
			alternating1804led.Background = Alternating0s;
			alternating1802led.Background = Alternating0s;

			//////////////// Set Spectrum Led Grid ////////////////////////
			var SpectrumWave1led = SpectrumWaveLed.Led1;
			var SpectrumWave2led = SpectrumWaveLed.Led2;
			var SpectrumWave3led = SpectrumWaveLed.Led3;
			var SpectrumWave4led = SpectrumWaveLed.Led4;
			var SpectrumWave5led = SpectrumWaveLed.Led5;
			var SpectrumWave6led = SpectrumWaveLed.Led6;
			var SpectrumWave7led = SpectrumWaveLed.Led7;
			var SpectrumWave8led = SpectrumWaveLed.Led8;
			var SpectrumWave9led = SpectrumWaveLed.Led9;
			var SpectrumWave10led = SpectrumWaveLed.Led10;
            // Each of the ten spectrum LEDs gets its own brush. Together they run from red (255,
            // 0, 0) through orange, yellow and green to blue (51, 166, 255).
            SpectrumWave1led.Background = new SolidColorBrush(Color.FromRgb(255, 000, 000));
            SpectrumWave2led.Background = new SolidColorBrush(Color.FromRgb(255, 79, 000));
            SpectrumWave3led.Background = new SolidColorBrush(Color.FromRgb(255, 102, 000));
            SpectrumWave4led.Background = new SolidColorBrush(Color.FromRgb(255, 153, 051));
            SpectrumWave5led.Background = new SolidColorBrush(Color.FromRgb(255, 190, 051));
            SpectrumWave6led.Background = new SolidColorBrush(Color.FromRgb(253, 255, 051));
            SpectrumWave7led.Background = new SolidColorBrush(Color.FromRgb(157, 255, 051));
            SpectrumWave8led.Background = new SolidColorBrush(Color.FromRgb(61, 255, 051));
            SpectrumWave9led.Background = new SolidColorBrush(Color.FromRgb(51, 255, 215));
            SpectrumWave10led.Background = new SolidColorBrush(Color.FromRgb(051, 166, 255));
			///////////////// Set Candle Led Grid ////////////////////  
			var Candle3801led = CandleLed.Led1;
			var Candle3802led = CandleLed.Led2;
			var Candle3803led = CandleLed.Led3;
			var Candle3804led = CandleLed.Led4;
			var Candle3805led = CandleLed.Led5;
			var Candle3806led = CandleLed.Led6;
			var Candle3807led = CandleLed.Led7;
			var Candle3808led = CandleLed.Led8;
			var Candle3809led = CandleLed.Led9;
			var Candle3810led = CandleLed.Led10;
            // All ten candle LEDs share one orange-red brush (228, 60, 0).
            SolidColorBrush Candle380 = new SolidColorBrush(Color.FromRgb(228, 060, 000));
			Brush Candle380s = Candle380;
			Candle3810led.Background = Candle380;
			Candle3809led.Background = Candle380s;
			Candle3808led.Background = Candle380s;
			Candle3807led.Background = Candle380s;
			Candle3806led.Background = Candle380s;
			Candle3805led.Background = Candle380s;
			Candle3804led.Background = Candle380s;
			Candle3803led.Background = Candle380s;
			Candle3802led.Background = Candle380s;
			Candle3801led.Background = Candle380s;
		}
		/// <summary>
		/// Some resource keys differ from the dictionary values: "COVERING_MARQUEE", "SPECTRUMWAVE"
		/// and "CANDLELIGHT". Changing captions here does not affect the strings published through
		/// CurrentSelectTab.
		/// </summary>
		public void ChangeLanguage()
		{
			FixedLabel.Content = MainWindow.MyresourceManager.GetString("FIXED", MainWindow.MycultureInfo);

			BreathingLabel.Content = MainWindow.MyresourceManager.GetString("BREATHING", MainWindow.MycultureInfo);

			FadingLabel.Content = MainWindow.MyresourceManager.GetString("FADING", MainWindow.MycultureInfo);

			MarqueeLabel.Content = MainWindow.MyresourceManager.GetString("MARQUEE", MainWindow.MycultureInfo);

			CoveringMarqueeLabel.Content = MainWindow.MyresourceManager.GetString("COVERING_MARQUEE", MainWindow.MycultureInfo);

			PulseLabel.Content = MainWindow.MyresourceManager.GetString("PULSE", MainWindow.MycultureInfo);

			SpectrumWaveLabel.Content = MainWindow.MyresourceManager.GetString("SPECTRUMWAVE", MainWindow.MycultureInfo);

			AlternatingLabel.Content = MainWindow.MyresourceManager.GetString("ALTERNATING", MainWindow.MycultureInfo);

			CandleLabel.Content = MainWindow.MyresourceManager.GetString("CANDLELIGHT", MainWindow.MycultureInfo);
			WingsLabel.Content = MainWindow.MyresourceManager.GetString("WINGS", MainWindow.MycultureInfo);
		}
		/// <summary>
		/// Updates only three captions and uses the "WAVE" key for the spectrum tab. All other
		/// labels keep whatever text they last had.
		/// </summary>
		public void ChangeCustomLanguage()
		{
			FixedLabel.Content = MainWindow.MyresourceManager.GetString("FIXED", MainWindow.MycultureInfo);
			BreathingLabel.Content = MainWindow.MyresourceManager.GetString("BREATHING", MainWindow.MycultureInfo);
			SpectrumWaveLabel.Content = MainWindow.MyresourceManager.GetString("WAVE", MainWindow.MycultureInfo);
		}
	}
}
