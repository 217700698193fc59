/*
 * A WPF window wraps a Telerik ColorEditor so the user can pick a color in three ways: clicking
 * one of 26 preset swatches, typing decimal R, G and B values, or typing a six-digit hex string.
 * Every input path writes ColorEditor.SelectedColor, and the SelectedColorChanged handler then
 * copies that color into the preview grid and the four text boxes, so the boxes always follow the
 * editor. InitialColor seeds the editor from a System.Drawing.Color. On OK, the Type string given
 * at construction decides which settings page receives the chosen color. Exceptions from key
 * handling and OK are posted to GlobalMessageQueue as fatal errors instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.ColorEditor;
using CAMV2.Hardware.Detect;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// ColorEditorWindows.xaml 的互動邏輯
    /// </summary>
    public partial class ColorEditorWindows : Window
    {
        /// <summary>
        /// Only "InterfaceColor" and "FpsFontColor" are checked in the OK handler. With any other
        /// value, OK closes the window without delivering the color.
        /// </summary>
        public string Type = "";

        public ColorEditorWindows(string type)
        {
            InitializeComponent();
            Type = type;
        }


        public void InitialColor(System.Drawing.Color colorSample)
        {
            // The alpha of the sample is dropped, because FromRgb always produces an opaque color
            // (A = 255).
            ColorEditor.SelectedColor = Color.FromRgb(colorSample.R, colorSample.G, colorSample.B);
            ShowCurrentColorGrid.Background = new SolidColorBrush(ColorEditor.SelectedColor);
            // Calls the change handler directly so the preview and text boxes are filled here. The
            // handler ignores both arguments, so passing null is fine.
            ColorEditor_SelectedColorChanged(null, null);
        }

        /// <summary>
        /// Runs whenever the editor's color changes, whether from a swatch, a text box, the editor
        /// itself or InitialColor. It refreshes the preview and rewrites all four text boxes from
        /// SelectedColor.
        /// </summary>
        private void ColorEditor_SelectedColorChanged(object sender, ColorChangeEventArgs e)
        {
            ShowCurrentColorGrid.Background = new SolidColorBrush(ColorEditor.SelectedColor);
            RValue.Text = ColorEditor.SelectedColor.R.ToString();
            GValue.Text = ColorEditor.SelectedColor.G.ToString();
            BValue.Text = ColorEditor.SelectedColor.B.ToString();
            // Color.ToString gives "#AARRGGBB", so for an opaque color removing "#FF" leaves the
            // six hex digits. For example, (255, 0, 54) gives "#FFFF0036", which becomes "FF0036".
            RGBValue.Text = ColorEditor.SelectedColor.ToString().Replace("#FF", "");
        }

        /// <summary>
        /// Each DefaultColorN handler sets one fixed RGB value. The editor's change event then
        /// updates the preview and text boxes.
        /// </summary>
        private void DefaultColor1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 0, 54);
        }

        private void DefaultColor2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 30, 0);
        }

        private void DefaultColor3_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 66, 0);
        }

        private void DefaultColor4_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 78, 0);
        }

        private void DefaultColor5_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 120, 0);
        }

        private void DefaultColor6_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 162, 0);
        }

        private void DefaultColor7_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 192, 0);
        }

        private void DefaultColor8_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 228, 0);
        }

        private void DefaultColor9_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(246, 255, 0);
        }

        private void DefaultColor10_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(204, 255, 0);
        }

        private void DefaultColor11_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(168, 255, 0);
        }

        private void DefaultColor12_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(102, 255, 0);
        }

        private void DefaultColor13_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(12, 255, 0);
        }

        private void DefaultColor14_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 0, 102);
        }

        private void DefaultColor15_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 0, 168);
        }

        private void DefaultColor16_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(255, 0, 246);
        }

        private void DefaultColor17_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(198, 0, 255);
        }

        private void DefaultColor18_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(144, 0, 255);
        }

        private void DefaultColor19_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(96, 0, 255);
        }

        private void DefaultColor20_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(18, 0, 255);
        }

        private void DefaultColor21_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(0, 78, 255);
        }

        private void DefaultColor22_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(0, 156, 255);
        }

        private void DefaultColor23_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(0, 198, 255);
        }

        private void DefaultColor24_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(0, 255, 240);
        }

        private void DefaultColor25_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(0, 255, 174);
        }

        private void DefaultColor26_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ColorEditor.SelectedColor = Color.FromRgb(0, 255, 72);
        }

        /// <summary>
        /// The R, G and B boxes share InputForRgbBytes. On KeyUp, the box text already includes the
        /// key just typed.
        /// </summary>
        private void RValue_KeyUp(object sender, KeyEventArgs e)
        {
            InputForRgbBytes(e, RValue);
        }

        private void GValue_KeyUp(object sender, KeyEventArgs e)
        {
            InputForRgbBytes(e, GValue);
        }

        private void BValue_KeyUp(object sender, KeyEventArgs e)
        {
            InputForRgbBytes(e, BValue);
        }

        /// <summary>
        /// Handles keys in the hex box. Digit and A–F keys cut the text to six characters. Enter
        /// applies the text as a color only when it is exactly six characters long. Navigation,
        /// editing, Ctrl and Shift keys, Ctrl+V and Ctrl+C leave the text alone. Any other key,
        /// including Enter on text that is not six characters long, resets the text to "0000FF"
        /// without changing the color.
        /// </summary>
        private void RGBValue_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (IfInputNumber(e) || IfInputHexNumber(e))
                {
                    // Remove(6) keeps the first six characters, so typing a seventh digit into
                    // "FF0036" turns "FF0036A" back into "FF0036".
                    if (RGBValue.Text.ToString().Length > 6)
                        RGBValue.Text = RGBValue.Text.ToString().Remove(6);
                }
                else if (e.Key == Key.Enter && RGBValue.Text.ToString().Length == 6)
                {
                    try
                    {
                        // The "#FF" prefix makes the parsed color fully opaque. Text that is not
                        // valid hex, such as pasted "GG0000", makes the parse throw.
                        ColorEditor.SelectedColor = (Color)ColorConverter.ConvertFromString("#FF" + RGBValue.Text.ToString());
                    }
                    catch
                    {
                        // When the hex text cannot be parsed, the color falls back to blue (0, 0,
                        // 255).
                        ColorEditor.SelectedColor = Color.FromRgb(0, 0, 255);
                    }
                }
                else if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Delete || e.Key == Key.Back || e.Key == Key.Tab
                    || e.Key == Key.LeftCtrl || e.Key == Key.LeftShift || e.Key == Key.RightCtrl || e.Key == Key.RightShift
                    || ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.V)
                    || ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.C)) { }
                else
                    RGBValue.Text = "0000FF";
            }
            catch (Exception ex) 
            {
                // Only the stack trace is posted, and the key press is otherwise ignored.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.FatalError, -1);
            }
        }

        /// <summary>
        /// Handles keys in one byte box. A digit key clamps that box into 0–255. Enter strips
        /// spaces from all three boxes and applies them together, or sets blue if any of them is
        /// out of range. Navigation keys, Ctrl, Ctrl+V and Ctrl+C are left alone. Any other key
        /// resets this box to "0". Parse failures, such as letters in a box when Enter is pressed,
        /// land in the catch block, which also skips the cleanup at the end.
        /// </summary>
        public void InputForRgbBytes(KeyEventArgs e, TextBox rgbTextBox)
        {
            try
            {
                if (IfInputNumber(e))
                {
                    // For example, typing a third digit to make "300" clamps the box to "255". A
                    // negative value can only arrive by pasting, since typing a minus sign resets
                    // the box.
                    if (int.Parse(rgbTextBox.Text.ToString()) < 0)
                        rgbTextBox.Text = "0";
                    else if (int.Parse(rgbTextBox.Text.ToString()) > 255)
                        rgbTextBox.Text = "255";
                }
                else if (e.Key == Key.Enter)
                {
                    // All three boxes are cleaned here, not only the one that received Enter,
                    // because the color is built from all of them.
                    RValue.Text = RValue.Text.ToString().Replace(" ", "");
                    GValue.Text = GValue.Text.ToString().Replace(" ", "");
                    BValue.Text = BValue.Text.ToString().Replace(" ", "");
                    // A value such as "256" in any box makes the whole color fall back to blue
                    // rather than being clamped.
                    if (int.Parse(RValue.Text.ToString()) < 256 && int.Parse(RValue.Text.ToString()) >= 0 && int.Parse(GValue.Text.ToString()) < 256 && int.Parse(GValue.Text.ToString()) >= 0
                        && int.Parse(BValue.Text.ToString()) < 256 && int.Parse(BValue.Text.ToString()) >= 0)
                        ColorEditor.SelectedColor = Color.FromRgb(byte.Parse(RValue.Text.ToString()), byte.Parse(GValue.Text.ToString()), byte.Parse(BValue.Text.ToString()));
                    else
                        ColorEditor.SelectedColor = Color.FromRgb(0, 0, 255);
                }
                else if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Delete || e.Key == Key.Back || e.Key == Key.Tab
                    || e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl || ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.V)
                    || ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.C)) { }
                else
                    rgbTextBox.Text = "0";
                // Runs after every branch. It strips spaces and turns an empty box, for example
                // after Backspace removes the last digit, into "0", so a later int.Parse has a
                // number to read.
                rgbTextBox.Text = rgbTextBox.Text.ToString().Replace(" ", "");
                if (rgbTextBox.Text.ToString() == string.Empty)
                    rgbTextBox.Text = "0";
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.FatalError, -1);
            }
        }

        /// <summary>
        /// WPF Key values 44 to 49 are Key.A through Key.F, the letter keys that are valid hex
        /// digits. Letter case is not checked.
        /// </summary>
        public bool IfInputHexNumber(KeyEventArgs e)
        {
            if ((int)e.Key >= 44 && (int)e.Key <= 49)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Values 34 to 43 are the top-row keys Key.D0 to Key.D9, and 74 to 83 are Key.NumPad0 to
        /// Key.NumPad9.
        /// </summary>
        public bool IfInputNumber(KeyEventArgs e)
        {
            if (((int)e.Key >= 34 && (int)e.Key <= 43) || ((int)e.Key >= 74 && (int)e.Key <= 83))
                return true;
            else
                return false;
        }

        private void OkBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The color is converted to System.Drawing.Color, keeping its alpha, because that is
            // the type the settings pages' ColorWindowsOk accepts.
            System.Drawing.Color ss = System.Drawing.Color.FromArgb(ColorEditor.SelectedColor.A, ColorEditor.SelectedColor.R, 
                ColorEditor.SelectedColor.G, ColorEditor.SelectedColor.B);
            try
            {
                if (Type == "InterfaceColor")
                {
                    // The color is delivered only while the settings window exists and is visible.
                    // Otherwise the window just closes.
                    if (SetGraph2.MainWindow.SettingWindows != null && SetGraph2.MainWindow.SettingWindows.IsVisible)
                        SetGraph2.MainWindow.SettingWindows.SettingsGeneral.ColorWindowsOk(ss);
                }
                else if (Type == "FpsFontColor")
                {
                    if (SetGraph2.MainWindow.SettingWindows != null && SetGraph2.MainWindow.SettingWindows.IsVisible)
                        SetGraph2.MainWindow.SettingWindows.OverlaySetting.ColorWindowsOk(ss);
                }

                // Close is reached only if no exception was thrown, so an error leaves this window
                // open.
                Close();
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.FatalError, -1);
            }
        }

        /// <summary>
        /// Cancel closes the window without passing the color anywhere.
        /// </summary>
        private void CancelBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void MinBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// The title-bar close button works the same as Cancel.
        /// </summary>
        private void CloseBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Banner_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The event is marked handled so no other handler acts on this click. DragMove moves
            // the window while the left button stays down.
            e.Handled = true;
            DragMove();
            // Runs after the drag ends and sets the window state back to Normal.
            this.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// 改變語系用
        /// </summary>
        public void ChangeLanguage()
        {
            // Only the Cancel button's caption is translated here. It reads the "Cancel" resource
            // for the application's current culture.
            CancelBtn.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
        }

    }
}
