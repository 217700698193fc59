/*
 * Shows the lighting state of one HUE+ device at a time on a dashboard card: two channel on/off
 * toggles, their mode names, and a wide or narrow layout picked by width. UpdateData takes
 * hardware snapshots and resets the view only when the number of HUE+ LED entries changes. The
 * channel state shown always comes from LightingPage.HuePlusSettings at index _whichHueSelect, and
 * the previous/next handlers cycle that index. A toggle click flips its button, passes it to the
 * tuning page's lighting page, and then copies the stored state onto the matching buttons on the
 * lighting page and the mini screen. Exceptions are caught and their stack traces posted to
 * GlobalMessageQueue.
 */
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using static CAMV2.SetGraph2;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Dashboard_HuePlus.xaml 的互動邏輯
    /// </summary>
    /// 

    public partial class Dashboard_HuePlus : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Count of HUE+ LED entries in the last accepted snapshot; it both detects a change in
        /// UpdateData and bounds the wrap-around in the page handlers.
        /// </summary>
        private int _previComponentCounts = 0;
        /// <summary>
        /// Zero-based index of the device shown; it indexes HuePlusSettings and
        /// _allHuePlusViewComponent, so it must stay below their counts.
        /// </summary>
        public int _whichHueSelect = 0;

        /// <summary>
        /// Starts at DateTime.MinValue, so a first snapshot with any real timestamp passes the
        /// check in UpdateData.
        /// </summary>
        private DateTime _lastUpdateTime = new DateTime();
        private MyComputer _data = new MyComputer();

        /// <summary>
        /// When true, FullHue_SizeChanged leaves the wide and narrow layouts as they are.
        /// </summary>
        public bool IsMenuMode = false;

        private LightingCommon lightingCommon = new LightingCommon();

        public Dashboard_HuePlus()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to named XAML elements; its closing
            // refresh does nothing while no HUE+ settings exist.
            ChangeLanguage();
            InitializeEvent();
        }

        /// <summary>
        /// Acts only with two or more devices, where it shows the switch buttons and returns to the
        /// first device, e.g. 3 devices gives the title "HUE+ 1"; with 0 or 1 the buttons keep
        /// their XAML visibility.
        /// </summary>
        private void InitialiezUI()
        {
            if (_previComponentCounts >= 2)
            {
                SwitchBtn.Visibility = Visibility.Visible;
                SmallSwitchBtn.Visibility = Visibility.Visible;
                _whichHueSelect = 0;
                ComponentTitle.Content = "HUE+ " + (_whichHueSelect + 1);
            }
        }

        public void UpdateData(MyComputer data)
        {
            try
            {
                // A snapshot whose timestamp is not later than _lastUpdateTime is ignored
                // entirely.
                if (data.LastUpdateTime > _lastUpdateTime)
                {
                    _data = data;

                    // Only a count change rebuilds the view, e.g. 1 to 2 devices; a snapshot with
                    // the same count replaces _data but leaves the UI alone.
                    if (data.HuePlusLed.Length != _previComponentCounts)
                    {
                        _previComponentCounts = data.HuePlusLed.Length;
                        InitialiezUI();
                        UpdateChannelMode();
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ComponentError);
            }
        }

        /// <summary>
        /// Channel 1 reflects LogoLed and channel 2 RingLed of the selected device. An index past
        /// the end of HuePlusSettings throws here, and the error is posted.
        /// </summary>
        public void UpdateChannelMode()
        {
            try
            {
                // The numbered title is written only when there is more than one device to tell
                // apart.
                if (_previComponentCounts >= 2) ComponentTitle.Content = "HUE+ " + (_whichHueSelect + 1);
                LightingPage.SetLedOnOff(Channel1OnOff, LightingPage.HuePlusSettings[_whichHueSelect].LightingPage.Channels.LogoLed.IsLedOnOff);
                LightingPage.SetLedOnOff(Channel2OnOff, LightingPage.HuePlusSettings[_whichHueSelect].LightingPage.Channels.RingLed.IsLedOnOff);
                RefreshChannelModeAndProfile();
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ComponentError);
            }
        }

        public void RefreshChannelModeAndProfile()
        {
            try
            {
                // Guards only against an empty list; a non-empty list shorter than _whichHueSelect
                // + 1 throws and is caught below.
                if (LightingPage.HuePlusSettings.Count != 0)
                {
                    string whichTabSelect = LightingPage.HuePlusSettings[_whichHueSelect].LightingPage.WhichTabSelect;
                    // Channel1Label and Channel2Label are handed over so UpdateModeName can write
                    // the selected tab's mode names into them.
                    lightingCommon.UpdateModeName(
                                                LightingPage.HuePlusSettings[_whichHueSelect].LightingPage,
                                                whichTabSelect,
                                                LightingPage.HuePlusSettings[_whichHueSelect].WhichChannelSelect,
                                                Channel1Label,
                                                Channel2Label);
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ComponentError);
            }
        }

        private void InitializeEvent()
        {
            Channel1OnOff.MouseLeftButtonDown -= (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, Channel1OnOff, "Channel1");
            SmallChannel1OnOff.MouseLeftButtonDown -= (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, SmallChannel1OnOff, "Channel1");
            // The wide and small toggle of each channel both route to one handler, which gets the
            // clicked button itself and a channel name.
            Channel1OnOff.MouseLeftButtonDown += (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, Channel1OnOff, "Channel1");
            SmallChannel1OnOff.MouseLeftButtonDown += (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, SmallChannel1OnOff, "Channel1");
            Channel2OnOff.MouseLeftButtonDown -= (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, Channel2OnOff, "Channel2");
            SmallChannel2OnOff.MouseLeftButtonDown -= (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, SmallChannel2OnOff, "Channel2");
            Channel2OnOff.MouseLeftButtonDown += (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, Channel2OnOff, "Channel2");
            SmallChannel2OnOff.MouseLeftButtonDown += (sender, e) => LedOnOff_MouseLeftButtonDown(sender, e, SmallChannel2OnOff, "Channel2");
        }

        private void OnLed(LedOnOff LedBtn)
        {
            LedBtn.OnGrid.Visibility = Visibility.Visible;
            LedBtn.OffGrid.Visibility = Visibility.Hidden;
        }
        private void OffLed(LedOnOff LedBtn)
        {
            LedBtn.OnGrid.Visibility = Visibility.Hidden;
            LedBtn.OffGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Chooses the action from the button's current look: a visible OnGrid means the LED is on,
        /// so it switches off, and otherwise it switches on. Null sender and args are passed to the
        /// button's own handlers.
        /// </summary>
        private void LedOnOff_MouseLeftButtonDown(object sender, MouseButtonEventArgs e, LedOnOff LedOnOff, string selectLedName)
        {
            try
            {
                if (LedOnOff.OnGrid.Visibility == Visibility.Visible)
                {
                    LedOnOff.OffGrid_MouseLeftButtonDown(null, null);
                }
                else
                {
                    LedOnOff.OnGrid_MouseLeftButtonDown(null, null);
                }
                SetGraph2.MainWindow.TuningPage.LightingPage.UpdateHuePlusLedOnOff(_whichHueSelect, LedOnOff, selectLedName);
                // The sync reads the stored IsLedOnOff flags rather than this button, so every
                // other view takes its state from the settings.
                SyncAllHuePlusLedOnOffButton(_whichHueSelect, selectLedName);
            }
            catch (Exception except)
            {
                GlobalMessageQueue.PostMessage(except.StackTrace, MessageType.ComponentError);
            }
        }

        /// <summary>
        /// Picks the channel by substring, so "Channel1" maps to LogoLed and "Channel2" to RingLed.
        /// A name with neither does nothing. The mini screen's buttons change only when it shows
        /// the same device. Its single small button changes only when its combo box selects that
        /// channel: index 0 for channel 1, index 1 for channel 2.
        /// </summary>
        public void SyncAllHuePlusLedOnOffButton(int whichHuePlus, string selectLedName)
        {
            try
            {
                if (selectLedName.Contains("Channel1"))
                {
                    LightingPage.SetLedOnOff(LightingPage._allHuePlusViewComponent[whichHuePlus].Channel1OnOffButton, LightingPage.HuePlusSettings[whichHuePlus].LightingPage.Channels.LogoLed.IsLedOnOff);
                    if (SetGraph2.MainWindow.MinCAMScreen._hueComponent._whichComponetSelect == whichHuePlus)
                    {
                        LightingPage.SetLedOnOff(SetGraph2.MainWindow.MinCAMScreen._hueComponent.Channel1OnOff, LightingPage.HuePlusSettings[whichHuePlus].LightingPage.Channels.LogoLed.IsLedOnOff);
                        if (SetGraph2.MainWindow.MinCAMScreen._hueComponent.HueComboBoxMenu.SelectedIndex == 0)
                            LightingPage.SetLedOnOff(SetGraph2.MainWindow.MinCAMScreen._hueComponent.SmallChannelOnOff, LightingPage.HuePlusSettings[whichHuePlus].LightingPage.Channels.LogoLed.IsLedOnOff);
                    }
                }
                else if (selectLedName.Contains("Channel2"))
                {
                    LightingPage.SetLedOnOff(LightingPage._allHuePlusViewComponent[whichHuePlus].Channel2OnOffButton, LightingPage.HuePlusSettings[whichHuePlus].LightingPage.Channels.RingLed.IsLedOnOff);
                    if (SetGraph2.MainWindow.MinCAMScreen._hueComponent._whichComponetSelect == whichHuePlus)
                    {
                        LightingPage.SetLedOnOff(SetGraph2.MainWindow.MinCAMScreen._hueComponent.Channel2OnOff, LightingPage.HuePlusSettings[whichHuePlus].LightingPage.Channels.RingLed.IsLedOnOff);
                        if (SetGraph2.MainWindow.MinCAMScreen._hueComponent.HueComboBoxMenu.SelectedIndex == 1)
                            LightingPage.SetLedOnOff(SetGraph2.MainWindow.MinCAMScreen._hueComponent.SmallChannelOnOff, LightingPage.HuePlusSettings[whichHuePlus].LightingPage.Channels.RingLed.IsLedOnOff);
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ComponentError);
            }
        }

        private void FullHue_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (IsMenuMode)
                return;

            // Strictly greater: a width of 581 still gives the small layout, and 582 gives the
            // long one.
            if (FullHue.ActualWidth > 581)
            {
                LongHue.Visibility = Visibility.Visible;
                SmallHue.Visibility = Visibility.Collapsed;
            }
            else
            {
                SmallHue.Visibility = Visibility.Visible;
                LongHue.Visibility = Visibility.Collapsed;
            }
        }
        
        private void GoToHuePage(object sender, MouseButtonEventArgs e)
        {
            // Switches the main section to Tuning first, then opens its lighting tab with null
            // sender and args.
            SetGraph2.MainWindow.MainSectionSwitch.TabClick("Tuning");
            SetGraph2.MainWindow.TuningPage.LightingTab_MouseLeftButtonDown(null, null);
        }

        private void PrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _whichHueSelect--;
                // Wraps from the first device to the last, e.g. with 3 devices 0 becomes -1 and
                // then 2. With a count of 0 it stays -1, and the indexing in UpdateChannelMode
                // throws and is posted.
                _whichHueSelect = _whichHueSelect == -1 ? _previComponentCounts - 1 : _whichHueSelect;
                UpdateChannelMode();
            }
            catch (Exception except)
            {
                GlobalMessageQueue.PostMessage(except.StackTrace, MessageType.ComponentError);
            }
        }

        private void NextPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _whichHueSelect++;
                // Wraps from the last device to the first, e.g. with 3 devices 2 becomes 3 and
                // then 0.
                _whichHueSelect = _whichHueSelect == _previComponentCounts ? 0 : _whichHueSelect;
                UpdateChannelMode();
            }
            catch (Exception except)
            {
                GlobalMessageQueue.PostMessage(except.StackTrace, MessageType.ComponentError);
            }
        }



        public void ChangeLanguage()
        {
            // Channel labels read as the localized "CHANNEL" string plus a number; the change-mode
            // labels join the "Change" and "MODE2" strings with a space.
            Channel1Label.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 1";
            Channel2Label.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 2";
            Channel1Mode.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 1";
            Channel2Mode.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 2";
            Channel1OnOff.ChangeLanguage();
            Channel2OnOff.ChangeLanguage();
            SmallChannel1OnOff.ChangeLanguage();
            SmallChannel2OnOff.ChangeLanguage();
            Channel1ModeSmall.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 1";
            Channel2ModeSmall.Content = MainWindow.MyresourceManager.GetString("CHANNEL", MainWindow.MycultureInfo) + " 2";
            ChangeModeLabel1.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("MODE2", MainWindow.MycultureInfo);
            ChangeModeLabel2.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("MODE2", MainWindow.MycultureInfo);
            ChangeModeLabelSmall1.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("MODE2", MainWindow.MycultureInfo);
            ChangeModeLabelSmall2.Content = MainWindow.MyresourceManager.GetString("Change", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("MODE2", MainWindow.MycultureInfo);
            // Runs last because it may replace the channel label text just set with mode names.
            RefreshChannelModeAndProfile();
        }
    }
}
