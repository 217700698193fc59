/*
 * Shows the LEDs of a row of lighting components in one of two layouts and lets the user pick LEDs
 * to recolor: strips held in StripPanel, or fans held in AerPanel with eight LEDs each. One of the
 * two Initialize methods must run first, because it sets LedType, totalCounts and the
 * per-component stride that every other method reads. Clicks are turned into flat indices
 * (component position times compnentLedMaxCounts plus LED position) and collected in
 * SelectLedIndexList, and listeners are told through LedSelectChanged. SetSelectLedBorder turns a
 * list of such indices into visible highlights. SetSelectLedColor then paints every highlighted
 * LED, so the highlight itself marks what gets colored.
 */
using CAMV2.Hardware.Detect;
using CAMV2.IconByCode;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// LightingStrip.xaml 的互動邏輯
    /// </summary>
    public partial class LightingStrip : UserControl
    {
        /// <summary>
        /// Number of components in use, set by the Initialize methods; every loop over StripPanel
        /// or AerPanel children stops here rather than at the panel's child count.
        /// </summary>
        public int totalCounts;

        public event Action LedSelectChanged;
        bool _isSelectLedChanged = false;
        /// <summary>
        /// The setter stores the value only when LedSelectChanged has a subscriber, so with no
        /// listener the flag stays false. Only setting true raises the event; setting false just
        /// records it.
        /// </summary>
        public bool SelectLedChanged
        {
            get
            {
                return _isSelectLedChanged;
            }
            set
            {
                if (LedSelectChanged != null)
                {
                    _isSelectLedChanged = value;
                    if (value)
                        LedSelectChanged();
                }
            }
        }
        //這是用來蒐集被選擇的LED index
        public List<int> SelectLedIndexList = new List<int>();

        /// <summary>
        /// Static, so one lock is shared by every LightingStrip instance; only InitializeStripsUI
        /// takes it.
        /// </summary>
        private static object _lock = new object();

        bool _isCustomSelect = false;

        /// <summary>
        /// Stride used to build and split flat LED indices: 10 for strips, 8 for fans. It stays 0
        /// until an Initialize method runs.
        /// </summary>
        public int compnentLedMaxCounts = 0;
        /// <summary>
        /// Either "HuePlus" or "Aer" once initialized; the public methods compare against "HuePlus"
        /// and treat any other value as the fan layout.
        /// </summary>
        public string LedType = string.Empty;
        public LightingStrip()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Switches the control to the strip layout, paints every LED of the first stripCounts
        /// strips the default purple and hooks the click handler. The ii &lt; Count check skips
        /// requested strips that have no child in StripPanel, so a larger stripCounts does not
        /// throw here.
        /// </summary>
        public void InitializeStripsUI(int stripCounts)
        {
            lock (_lock)
            {
                try
                {
                    // A strip may hold fewer than 10 LEDs, so the flat index space can have gaps:
                    // strip 1, LED 3 is index 13 whatever the length of strip 0.
                    compnentLedMaxCounts = 10;
                    this.Height = 55;
                    LedType = "HuePlus";
                    StripPanel.Visibility = Visibility.Visible;
                    AerPanel.Visibility = Visibility.Collapsed;
                    totalCounts = stripCounts;
                    for (int ii = 0; ii < stripCounts; ii++)
                    {
                        if (ii < StripPanel.Children.Count)
                        {
                            LedStripNull Strip = (LedStripNull)(StripPanel.Children[ii]);

                            for (int jj = 0; jj < Strip.LedNullStackPanel.Children.Count; jj++)
                            {
                                Border ledBorder = (Border)(Strip.LedNullStackPanel.Children[jj]);
                                Grid ledRealColor = (Grid)(ledBorder.Child);
                                //將顏色初始化
                                //紫色 80 7 120
                                ledRealColor.Background = new SolidColorBrush(Color.FromRgb(80, 7, 120));
                                ledBorder.MouseLeftButtonDown += StripLed_MouseLeftButtonDown;
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                }
            }
        }

        /// <summary>
        /// Switches to the fan layout: paints each fan's eight LED paths purple, makes the centre
        /// FanLed black and clickable, and hooks a handler on both. Unlike the strip version, it
        /// casts AerPanel.Children[ii] without a bounds check, so an aerCounts above the child
        /// count ends in the catch.
        /// </summary>
        public void InitializeAerUI(int aerCounts)
        {
            try
            {
                compnentLedMaxCounts = 8;
                this.Height = 137;
                LedType = "Aer";
                StripPanel.Visibility = Visibility.Collapsed;
                AerPanel.Visibility = Visibility.Visible;
                totalCounts = aerCounts;
                for (int ii = 0; ii < aerCounts; ii++)
                {
                    Icon_Aer garvanorFan = (Icon_Aer)AerPanel.Children[ii];
                    for (int jj = 0; jj < 8; jj++)
                    {
                        Path full = (Path)garvanorFan.FullAer.Children[jj];
                        full.Fill = new SolidColorBrush(Color.FromRgb(80, 7, 120));
                        full.MouseLeftButtonDown += AerLed_MouseLeftButtonDown;
                    }
                    // The FanLed gets the Hand cursor here and nowhere else in this class, so a
                    // click on the fan centre always passes the Hand check in
                    // AersFan_MouseLeftButtonDown.
                    garvanorFan.FanLed.Fill = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    garvanorFan.FanLed.MouseLeftButtonDown += AersFan_MouseLeftButtonDown;
                    garvanorFan.FanLed.Cursor = Cursors.Hand;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Selects all eight LEDs of the clicked fan at once. Example with stride 8: clicking the
        /// third fan (ii = 2) adds indices 16 through 23.
        /// </summary>
        private void AersFan_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Path fan = (Path)sender;
                if (fan.Cursor == Cursors.Hand)
                {
                    // Only Ctrl keeps the previous selection here; Shift has no range meaning for
                    // a whole fan.
                    if (!Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftCtrl))
                    {
                        SelectLedIndexList.Clear();
                    }

                    // The loop does not stop after a match; it keeps comparing the remaining fans,
                    // none of which should hold the same FanLed.
                    for (int ii = 0; ii < totalCounts; ii++)
                    {
                        Icon_Aer Aer = (Icon_Aer)AerPanel.Children[ii];
                        if (Aer.FanLed == fan)
                        {
                            for (int jj = 0; jj < 8; jj++)
                            {
                                SelectLedIndexList.Add((ii * compnentLedMaxCounts) + jj);
                            }
                            SelectLedChanged = true;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Handles a click on one fan LED. Only paths with the Hand cursor react, and
        /// InitialAllAerLedColor sets that cursor only in custom mode.
        /// </summary>
        private void AerLed_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Path Aerled = (Path)sender;
                if (Aerled.Cursor == Cursors.Hand)
                {
                    // With no Ctrl or Shift held, the click starts a fresh selection. Holding
                    // Shift skips the clear so the last entry of the list can serve as the anchor
                    // for a range.
                    if (!Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                    {
                        SelectLedIndexList.Clear();
                    }
                    for (int ii = 0; ii < totalCounts; ii++)
                    {
                        Icon_Aer Aer = (Icon_Aer)AerPanel.Children[ii];
                        for (int jj = 0; jj < 8; jj++)
                        {
                            Path full = (Path)Aer.FullAer.Children[jj];
                            if (Aerled == full)
                            {

                                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                                {
                                    UpdateShiftSelectLedIndex(ii, jj);
                                }
                                else
                                {
                                    UpdateSelectLedIndex(ii, jj);
                                }

                                SelectLedChanged = true;
                                // Leaves only the inner loop; the outer loop goes on through the
                                // other fans without finding another match.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same flow as AerLed_MouseLeftButtonDown for strip LEDs, which are Borders. The inner
        /// loop runs over each strip's actual LED count instead of a fixed 8.
        /// </summary>
        private void StripLed_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Border Stripled = (Border)sender;
                if (Stripled.Cursor == Cursors.Hand)
                {
                    if (!Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                    {
                        SelectLedIndexList.Clear();
                    }
                    for (int ii = 0; ii < totalCounts; ii++)
                    {
                        LedStripNull Strip = (LedStripNull)StripPanel.Children[ii];
                        for (int jj = 0; jj < Strip.LedNullStackPanel.Children.Count; jj++)
                        {
                            Border ledBorder = (Border)Strip.LedNullStackPanel.Children[jj];
                            if (Stripled == ledBorder)
                            {

                                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                                {
                                    UpdateShiftSelectLedIndex(ii, jj);
                                }
                                else
                                {
                                    UpdateSelectLedIndex(ii, jj);
                                }

                                SelectLedChanged = true;
                                break;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Adds a contiguous range of flat indices between the anchor (the last entry in
        /// SelectLedIndexList) and the clicked LED, including both ends and skipping indices
        /// already present. The first argument is the component position and the second the LED
        /// position inside it.
        /// </summary>
        private void UpdateShiftSelectLedIndex(int stripCounts, int ledCounts)
        {
            try
            {
                int shiftLedIndex = (stripCounts * compnentLedMaxCounts) + ledCounts;
                int from = 0, to = 0;
                // Example: the anchor is 5 and LED 9 is clicked, so 6 through 9 are added. If 2 is
                // clicked instead, the range is 2 through 5, and 5 is skipped because it is
                // already in the list. The range runs in flat index space, so it can span several
                // components.
                if (shiftLedIndex > SelectLedIndexList[SelectLedIndexList.Count - 1])
                {
                    from = SelectLedIndexList[SelectLedIndexList.Count - 1] + 1;
                    to = shiftLedIndex + 1;
                }
                else
                {
                    from = shiftLedIndex;
                    to = SelectLedIndexList[SelectLedIndexList.Count - 1] + 1;
                }

                for (int ii = from; ii < to; ii++)
                {
                    if (!SelectLedIndexList.Contains(ii))
                    {
                        SelectLedIndexList.Add(ii);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Toggles one LED: its flat index is removed if present and appended if not. Example with
        /// stride 10: strip 1, LED 3 toggles index 13.
        /// </summary>
        private void UpdateSelectLedIndex(int stripCounts, int ledCounts)
        {
            try
            {
                int ledIndex = (stripCounts * compnentLedMaxCounts) + ledCounts;
                {
                    if (SelectLedIndexList.Contains(ledIndex))
                    {
                        SelectLedIndexList.RemoveAt(SelectLedIndexList.IndexOf(ledIndex));
                    }
                    else
                    {
                        SelectLedIndexList.Add(ledIndex);
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Resets the selection and recolors every LED from CustomColor. IsCustomMode decides
        /// whether LEDs become clickable and whether the first one starts selected.
        /// </summary>
        public void InitialAllLedColor(List<GarvanorComponentSetting.ColorRGB> CustomColor, bool IsCustomMode)
        {
            _isCustomSelect = IsCustomMode;
            SelectLedIndexList.Clear();
            if (LedType == "HuePlus")
                InitialAllStripLedColor(CustomColor, IsCustomMode);
            else
                InitialAllAerLedColor(CustomColor, IsCustomMode);
        }

        /// <summary>
        /// CustomColor is read in order, one entry per LED actually present, not by flat index. A
        /// list shorter than the total LED count throws inside the loop, so the LEDs after that
        /// point keep their old color.
        /// </summary>
        private void InitialAllStripLedColor(List<GarvanorComponentSetting.ColorRGB> CustomColor, bool IsCustomMode)
        {
            try
            {
                int nowColor = 0;
                for (int ii = 0; ii < totalCounts; ii++)
                {
                    LedStripNull Strip = (LedStripNull)StripPanel.Children[ii];
                    for (int jj = 0; jj < Strip.LedNullStackPanel.Children.Count; jj++)
                    {
                        Border ledBorder = (Border)Strip.LedNullStackPanel.Children[jj];

                        if (IsCustomMode == true)
                        {
                            // In custom mode the first LED of the first strip starts selected,
                            // both in the list (index 0) and visibly (border 2). Any other LED
                            // still showing a border of 2 is cleared, and all LEDs get the Hand
                            // cursor that the click handler checks.
                            if (jj == 0 && ii == 0)
                            {
                                SelectLedIndexList.Add(0);
                                ledBorder.BorderThickness = new Thickness(2);
                            }
                            else if (ledBorder.BorderThickness == new Thickness(2))
                            {
                                ledBorder.BorderThickness = new Thickness(0);
                            }
                            ledBorder.Cursor = Cursors.Hand;
                        }
                        else
                        {
                            // Outside custom mode borders are removed and the Arrow cursor makes
                            // StripLed_MouseLeftButtonDown ignore clicks.
                            ledBorder.BorderThickness = new Thickness(0);
                            ledBorder.Cursor = Cursors.Arrow;
                        }

                        Grid ledRealColor = (Grid)ledBorder.Child;
                        ledRealColor.Background = new SolidColorBrush(Color.FromRgb(CustomColor[nowColor].R, CustomColor[nowColor].G, CustomColor[nowColor].B));
                        nowColor++;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// The fan version of InitialAllStripLedColor. It always reads eight colors per fan, and
        /// uses a stroke of 3 as the selection mark instead of a border of 2.
        /// </summary>
        private void InitialAllAerLedColor(List<GarvanorComponentSetting.ColorRGB> CustomColor, bool IsCustomMode)
        {
            try
            {
                int nowColor = 0;
                for (int ii = 0; ii < totalCounts; ii++)
                {
                    Icon_Aer garvanorFan = (Icon_Aer)AerPanel.Children[ii];
                    for (int jj = 0; jj < 8; jj++)
                    {
                        Path full = (Path)garvanorFan.FullAer.Children[jj];
                        if (IsCustomMode == true)
                        {
                            if (jj == 0 && ii == 0)
                            {
                                SelectLedIndexList.Add(0);
                                full.StrokeThickness = 3;
                            }
                            else if (full.StrokeThickness == 3)
                            {
                                full.StrokeThickness = 0;
                            }
                            full.Cursor = Cursors.Hand;
                        }
                        else
                        {
                            full.StrokeThickness = 0;
                            full.Cursor = Cursors.Arrow;
                        }
                        full.Fill = new SolidColorBrush(Color.FromRgb(CustomColor[nowColor].R, CustomColor[nowColor].G, CustomColor[nowColor].B));
                        nowColor++;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Paints the given color onto every LED that currently shows a highlight (a non-zero
        /// border on strips, a non-zero stroke on fans). It does not read SelectLedIndexList, so it
        /// relies on SetSelectLedBorder having drawn the highlights first. Color.FromRgb keeps R, G
        /// and B and makes the brush fully opaque.
        /// </summary>
        public void SetSelectLedColor(Color color)
        {
            try
            {
                if (LedType == "HuePlus")
                {
                    for (int ii = 0; ii < totalCounts; ii++)
                    {
                        LedStripNull Strip = (LedStripNull)StripPanel.Children[ii];                       

                        // foreach casts each child to Border, the same assumption the indexed
                        // loops make.
                        foreach (Border ledBorder in Strip.LedNullStackPanel.Children)
                        {
                            if (ledBorder.BorderThickness != new Thickness(0))
                            {
                                Grid ledRealColor = (Grid)ledBorder.Child;
                                
                                ledRealColor.Background = new SolidColorBrush(Color.FromRgb(color.R, color.G, color.B));
                            }
                        }
                        
                    }
                }
                else
                {
                    for (int ii = 0; ii < totalCounts; ii++)
                    {
                        Icon_Aer Aers = (Icon_Aer)AerPanel.Children[ii];
                        for (int jj = 0; jj < 8; jj++)
                        {
                            Path FullColorLed = (Path)Aers.FullAer.Children[jj];
                            if (FullColorLed.StrokeThickness != 0)
                            {
                                FullColorLed.Fill = new SolidColorBrush(Color.FromRgb(color.R, color.G, color.B));
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Clears every highlight, then highlights each LED named in the given flat index list.
        /// LEDs without the Hand cursor stay plain even when listed, so no highlight appears
        /// outside custom mode.
        /// </summary>
        public void SetSelectLedBorder(List<int> selectLedIndexList)
        {
            try
            {
                if (LedType == "HuePlus")
                {
                    InitialAllStripLedBorderToDefault();
                    for (int ii = 0; ii < selectLedIndexList.Count; ii++)
                    {
                        // GetComponentLedIndex splits the flat index back into the component
                        // position and the LED position, using the current stride.
                        int[] indexArray = GetComponentLedIndex(selectLedIndexList[ii]);
                        LedStripNull Strip = (LedStripNull)StripPanel.Children[indexArray[0]];
                        Border ledBorder = (Border)Strip.LedNullStackPanel.Children[indexArray[1]];
                        if (ledBorder.Cursor == Cursors.Hand)
                            ledBorder.BorderThickness = new Thickness(2);
                    }
                }
                else
                {
                    InitalAllAerLedBorderToDefault();
                    for (int ii = 0; ii < selectLedIndexList.Count; ii++)
                    {
                        int[] indexArray = GetComponentLedIndex(selectLedIndexList[ii]);
                        Icon_Aer Aers = (Icon_Aer)AerPanel.Children[indexArray[0]];
                        Path FullColorLed = (Path)Aers.FullAer.Children[indexArray[1]];
                        if (FullColorLed.Cursor == Cursors.Hand)
                            FullColorLed.StrokeThickness = 3;
                    }
                   
                }
                // Stores false only if LedSelectChanged has a subscriber, and never raises the
                // event.
                SelectLedChanged = false;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Sets a stroke of 0 on all eight LEDs of every fan in use; SetSelectLedBorder calls it
        /// before drawing new highlights.
        /// </summary>
        private void InitalAllAerLedBorderToDefault()
        {
            try
            {
                for (int ii = 0; ii < totalCounts; ii++)
                {
                    Icon_Aer Aers = (Icon_Aer)AerPanel.Children[ii];
                    for (int jj = 0; jj < 8; jj++)
                    {
                        Path FullColorLed = (Path)Aers.FullAer.Children[jj];
                        FullColorLed.StrokeThickness = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Sets a border of 0 on every strip LED, using each strip's real LED count.
        /// </summary>
        private void InitialAllStripLedBorderToDefault()
        {
            try
            {
                for (int ii = 0; ii < totalCounts; ii++)
                {
                    LedStripNull Strip = (LedStripNull)StripPanel.Children[ii];
                    for (int jj = 0; jj < Strip.LedNullStackPanel.Children.Count; jj++)
                    {
                        Border ledBorder = (Border)Strip.LedNullStackPanel.Children[jj];
                        ledBorder.BorderThickness = new Thickness(0);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Reverses the flat index: element 0 is the component position and element 1 the LED
        /// position. Example: 23 with stride 8 gives [2, 7]; with stride 10 it gives [2, 3]. If no
        /// Initialize method has run, the stride is 0, the division throws, and the error is posted
        /// while [0, 0] is returned.
        /// </summary>
        public int[] GetComponentLedIndex(int selectLedIndex)
        {
            int[] indexArray = new int[2];
            try
            {
                indexArray[0] = selectLedIndex / compnentLedMaxCounts;       //  第幾個Component
                indexArray[1] = selectLedIndex % compnentLedMaxCounts;        //  這個Componentd的nde編號應該是多少
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return indexArray;
        }
    }
}
