/*
 * A WPF panel for editing game lighting colors in three modes: C4, health and grenade. Each mode
 * has a tab, a picker page and a row of color swatches, and one color editor is shared by all
 * three. SetSettingToUi deep-clones incoming settings twice: a working copy that edits write into,
 * and a baseline used to detect unsaved changes. Clicking a tab or swatch loads the remembered
 * swatch into the editor. Editor changes write RGB back to the swatch and working copy, then
 * compare against the baseline and raise IsUiChanged. GetUiToSettings and GetUiToHuePlusSettings
 * return a clone of the working copy and make it the new baseline.
 */
using CAMV2.Core;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Telerik.Windows.Controls.ColorEditor;

namespace CAMV2.V2_UserControl
{
    public partial class LightingGameDetail : UserControl
    {
        #region propertyNotifyChanged
        public event Action IsUiChanged;
        /// <summary>
        /// The setter stores the value and raises IsUiChanged only when a handler is attached. With
        /// no handler the assignment is dropped, and the getter keeps returning the previous value.
        /// </summary>
        public bool CurrentUiChanged
        {
            get => _isUiChanged;
            set
            {
                if (IsUiChanged != null)
                {
                    _isUiChanged = value;
                    IsUiChanged();
                }
            }
        }
        #endregion

        /// <summary>
        /// The remembered swatch position for each mode. It indexes both the mode's detail panel
        /// children and the matching ColorThList, so these must line up. The C4 value is used for
        /// tab 0, health for tab 1 and grenade for tab 2.
        /// </summary>
        public int C4ColorSelectIndex = 0;
        public int HealthColorSelectIndex = 0;
        public int GrenadeColorSelectIndex = 0;
        /// <summary>
        /// The working copy that swatch edits are written into. It stays null until SetSettingToUi
        /// receives non-null settings, so an edit made before then throws inside the try block and
        /// is only logged.
        /// </summary>
        private LightingGameStructure GameUiSettings = null;
        /// <summary>
        /// The baseline from the last load or export. IsSelectColorChanged compares the UI against
        /// it to decide whether there are unsaved changes.
        /// </summary>
        private LightingGameStructure GameLocalSettings = null;

        private bool _isUiChanged = false;
        public LightingGameDetail()
        {
            InitializeComponent();
            InitialLightDarkModeEvent();
            // The health tab starts selected. Through SetTabModeSelectionColor this also shows the
            // health picker page and highlights the health swatch at HealthColorSelectIndex.
            SetTabModeSelectionColor(HealtheTabSelection, (SolidColorBrush)Application.Current.Resources["PreviousBarColor238"], Visibility.Visible);
            // Every edit in the shared color editor goes through one handler, which works out the
            // target mode from whichever picker page is visible.
            CsgoColorEditorControl.ColorEditor.SelectedColorChanging += ColorEditor_SelectedColorChanging;
        }

        private void InitialLightDarkModeEvent()
        {
            // The registered action re-themes the tabs and swatches in place. It recognises the
            // current selection by comparing brush strings, which for a SolidColorBrush encode the
            // color value. A tab still painted with PreviousBarColor238 becomes BarColor238 and
            // every other tab becomes BackgroundColor. A swatch border equal to FontColor1023
            // becomes ColorDark204 and every other border becomes DefaultWhite.
            V2_Class.DarkModeActionBucket.PushAction(this, () =>
            {
                try
                {
                    for (int i = 0; i < CsgoModePanel.Children.Count; i++)
                    {
                        Grid subStackPanel = (Grid)CsgoModePanel.Children[i];
                        if (subStackPanel.Background.ToString() == ((SolidColorBrush)Application.Current.Resources["PreviousBarColor238"]).ToString())
                            subStackPanel.Background = (SolidColorBrush)Application.Current.Resources["BarColor238"];
                        else subStackPanel.Background = (SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                    }

                    for (int i = 0; i < CsgoColorPickerPanel.Children.Count; i++)
                    {
                        StackPanel modeStackPanel = (StackPanel)CsgoColorPickerPanel.Children[i];
                        // Each picker page is expected to be a StackPanel whose second child holds
                        // the swatch rows. Each swatch row's second child is the Border that shows
                        // the color. The casts throw on any other layout.
                        StackPanel colorDetailPanel = (StackPanel)modeStackPanel.Children[1];
                        for (int j = 0; j < colorDetailPanel.Children.Count; j++)
                        {
                            StackPanel subStackPanel = (StackPanel)colorDetailPanel.Children[j];
                            Border selectBorder = (Border)subStackPanel.Children[1];

                            if (selectBorder.BorderBrush.ToString() == ((SolidColorBrush)Application.Current.Resources["FontColor1023"]).ToString())
                                selectBorder.BorderBrush = (SolidColorBrush)Application.Current.Resources["ColorDark204"];
                            else selectBorder.BorderBrush = (SolidColorBrush)Application.Current.Resources["DefaultWhite"];
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are not rethrown; the stack trace is posted to the global message
                    // queue, and the same pattern is used throughout this class.
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.BLETest);
                }
            });
        }

        private void TabModeSelection(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Every tab is reset first with Visibility.Hidden, which skips the page switching in
            // SetTabModeSelectionColor. Only the final call on the clicked tab opens its page and
            // reselects its swatch.
            for (int i = 0; i < CsgoModePanel.Children.Count; i++)
            {
                Grid subStackPanel = (Grid)CsgoModePanel.Children[i];
                SetTabModeSelectionColor(subStackPanel, (SolidColorBrush)Application.Current.Resources["BackgroundColor"], Visibility.Hidden);
            }
            SetTabModeSelectionColor((Grid)sender, (SolidColorBrush)Application.Current.Resources["BarColor238"], Visibility.Visible);
        }

        private void SetTabModeSelectionColor(Grid selectGrid, SolidColorBrush color, Visibility IsVisible)
        {
            try
            {
                selectGrid.Background = color;
                // The tab grid's second child is its selection marker.
                selectGrid.Children[1].Visibility = IsVisible;
                if (IsVisible == Visibility.Visible)
                {
                    // The tab's position in CsgoModePanel selects the picker page by the same
                    // position. It also chooses the remembered index, so the tab order must match
                    // the page order C4, health, grenade.
                    int tabIndex = GetTabSelectIndex(selectGrid);
                    OpenSelectTabPage(tabIndex);
                    switch (tabIndex)
                    {
                        case 0:
                            DetailModeColorSelect(C4ColorDetailPanel, C4ColorSelectIndex);
                            break;
                        case 1:
                            DetailModeColorSelect(HealthColorDetailPanel, HealthColorSelectIndex);
                            break;
                        case 2:
                            DetailModeColorSelect(GrenadeColorDetailPanel, GrenadeColorSelectIndex);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.BLETest);
            }
        }

        /// <summary>
        /// Tabs are matched by Name, not by reference. If no name matches, 0 is returned and the C4
        /// page is shown.
        /// </summary>
        private int GetTabSelectIndex(Grid selectGrid)
        {
            for (int i = 0; i < CsgoModePanel.Children.Count; i++)
            {
                Grid subStackPanel = (Grid)CsgoModePanel.Children[i];
                if (selectGrid.Name == subStackPanel.Name)
                    return i;
            }
            return 0;
        }

        private void OpenSelectTabPage(int selectionIndex)
        {
            try
            {
                // Only the chosen page is Visible. Others use Hidden, which keeps their layout
                // space, and the editor handler relies on exactly one page being Visible.
                for (int i = 0; i < CsgoColorPickerPanel.Children.Count; i++)
                {
                    if (selectionIndex == i)
                        CsgoColorPickerPanel.Children[i].Visibility = Visibility.Visible;
                    else
                        CsgoColorPickerPanel.Children[i].Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.BLETest);
            }
        }

        private void DetailModeColorSelect(StackPanel detailPanel, int colorSelectIndex)
        {
            // An index beyond the panel's children throws here, before the try block in
            // ChangeSelectColor.
            StackPanel subStackPanel = (StackPanel)detailPanel.Children[colorSelectIndex];
            Border selectColor = (Border)subStackPanel.Children[1];
            ChangeSelectColor(selectColor, detailPanel);
        }

        private void ChangeSelectColor(Border selectColor, StackPanel detialPanel)
        {
            try
            {
                // The chosen swatch's color is pushed into the shared editor before the borders
                // are restyled. Later editor changes then start from this swatch's color.
                CsgoColorEditorControl.SetColorToColorEditor(selectColor, null);
                for (int i = 0; i < detialPanel.Children.Count; i++)
                {
                    StackPanel subStackPanel = (StackPanel)detialPanel.Children[i];
                    Border controlColor = (Border)subStackPanel.Children[1];
                    // Swatches are compared by Name. The chosen one gets the DefaultWhite border
                    // and all others get ColorDark204; this is the same pair the dark-mode action
                    // swaps.
                    if (selectColor.Name == controlColor.Name)
                        controlColor.BorderBrush = (SolidColorBrush)Application.Current.Resources["DefaultWhite"];
                    else controlColor.BorderBrush = (SolidColorBrush)Application.Current.Resources["ColorDark204"];
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.BLETest);
            }
        }

        /// <summary>
        /// Returns the swatch's position in the panel. It returns 0 when no name matches or an
        /// exception occurs, so an unmatched click selects the first swatch.
        /// </summary>
        private int GetSelectColorIndex(Border selectColor, StackPanel detailPanel)
        {
            try
            {
                for (int i = 0; i < detailPanel.Children.Count; i++)
                {
                    StackPanel subStackPanel = (StackPanel)detailPanel.Children[i];
                    Border controlColor = (Border)subStackPanel.Children[1];
                    if (selectColor.Name == controlColor.Name)
                        return i;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.BLETest);
            }
            return 0;
        }

        #region c4 mode
        private void C4Color_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The index is recorded before the editor is loaded, so later editor changes are
            // written to this swatch.
            C4ColorSelectIndex = GetSelectColorIndex((Border)sender, C4ColorDetailPanel);
            ChangeSelectColor((Border)sender, C4ColorDetailPanel);
        }
        #endregion
        #region health mode
        private void HealthColor_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HealthColorSelectIndex = GetSelectColorIndex((Border)sender, HealthColorDetailPanel);
            ChangeSelectColor((Border)sender, HealthColorDetailPanel);
        }
        #endregion
        #region grenade mode
        private void GrenadeColor_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GrenadeColorSelectIndex = GetSelectColorIndex((Border)sender, GrenadeColorDetailPanel);
            ChangeSelectColor((Border)sender, GrenadeColorDetailPanel);
        }
        #endregion

        private void ColorEditor_SelectedColorChanging(object sender, Telerik.Windows.Controls.ColorEditor.ColorChangeEventArgs e)
        {
            // The visible page decides which ColorInfo entry is written, using fixed positions 0,
            // 1 and 2. SetSettingToUi instead matches entries by ProfileName, so ColorInfo must
            // list C4, health and grenade in that order for both to agree.
            if (C4Page.Visibility == Visibility.Visible)
            {
                SetRGBtoSelectColorItem(C4ColorDetailPanel, C4ColorSelectIndex, 0);
            }
            else if (HealthPage.Visibility == Visibility.Visible)
            {
                SetRGBtoSelectColorItem(HealthColorDetailPanel, HealthColorSelectIndex, 1);
            }
            else if (GrenadePage.Visibility == Visibility.Visible)
            {
                SetRGBtoSelectColorItem(GrenadeColorDetailPanel, GrenadeColorSelectIndex, 2);
            }

            // The change status is recomputed even when no page is visible and nothing was
            // written.
            IsSelectColorChanged();
        }

        private void SetRGBtoSelectColorItem(StackPanel detailPanel, int selectColorIndex, int pageIndex)
        {
            try
            {
                StackPanel subStackPanel = (StackPanel)detailPanel.Children[selectColorIndex];
                Border selectColor = (Border)subStackPanel.Children[1];
                SolidColorBrush lastSolidColorBrush = (SolidColorBrush)selectColor.Background;
                SolidColorBrush newSolidColorBrush = new SolidColorBrush(CsgoColorEditorControl.ColorEditor.SelectedColor);
                // Only R, G and B are compared, so alpha is ignored. For example, swatch (255,0,0)
                // and an editor color of (255,0,0) at alpha 128 count as equal, and neither the
                // swatch nor the working copy is updated.
                if (!(lastSolidColorBrush.Color.R == newSolidColorBrush.Color.R && lastSolidColorBrush.Color.G == newSolidColorBrush.Color.G && lastSolidColorBrush.Color.B == newSolidColorBrush.Color.B))
                {
                    selectColor.Background = newSolidColorBrush;
                    GameUiSettings.CsGoSetting.ColorInfo[pageIndex].ColorThList[selectColorIndex].R = newSolidColorBrush.Color.R;
                    GameUiSettings.CsGoSetting.ColorInfo[pageIndex].ColorThList[selectColorIndex].G = newSolidColorBrush.Color.G;
                    GameUiSettings.CsGoSetting.ColorInfo[pageIndex].ColorThList[selectColorIndex].B = newSolidColorBrush.Color.B;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.BLETest);
            }
        }

        private void CsgoRecevieCheckbox_Click(object sender, RoutedEventArgs e)
        {
            IsSelectColorChanged();
        }

        private void IsSelectColorChanged()
        {
            try
            {
                bool ChangeStatus = false;
                // A checkbox that differs from the baseline marks the UI changed without scanning
                // any colors. Otherwise IsApply is restored from the baseline and every swatch is
                // compared.
                if(GameRecevieCheckbox.IsChecked != GameLocalSettings.CsGoSetting.IsApply)
                {
                    GameUiSettings.CsGoSetting.IsApply = (bool)GameRecevieCheckbox.IsChecked;
                    ChangeStatus = true;
                }
                else
                {
                    GameUiSettings.CsGoSetting.IsApply = GameLocalSettings.CsGoSetting.IsApply;
                    for (int i = 0; i < CsgoColorPickerPanel.Children.Count; i++)
                    {
                        StackPanel modeStackPanel = (StackPanel)CsgoColorPickerPanel.Children[i];
                        StackPanel colorDetailPanel = (StackPanel)modeStackPanel.Children[1];
                        for (int j = 0; j < colorDetailPanel.Children.Count; j++)
                        {
                            // Picker page i is paired with ColorInfo[i] and swatch j with
                            // ColorThList[j], all by position.
                            GarvanorComponentSetting.ColorRGB colorRGB = GameLocalSettings.CsGoSetting.ColorInfo[i].ColorThList[j];
                            StackPanel subStackPanel = (StackPanel)colorDetailPanel.Children[j];
                            Border selectColor = (Border)subStackPanel.Children[1];
                            SolidColorBrush lastSolidColorBrush = (SolidColorBrush)selectColor.Background;
                            if(!(lastSolidColorBrush.Color.R == colorRGB.R && lastSolidColorBrush.Color.G == colorRGB.G && lastSolidColorBrush.Color.B == colorRGB.B))
                            {
                                ChangeStatus = true;
                                // This break leaves only the inner loop. Later pages are still
                                // scanned, but ChangeStatus stays true.
                                break;
                            }
                        }
                    }
                }
                // The result is published through CurrentUiChanged, so it reaches listeners only
                // when an IsUiChanged handler is attached.
                CurrentUiChanged = ChangeStatus;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.BLETest);
            }
        }

        /// <summary>
        /// Null settings are ignored and the current UI is left as it is. Two separate clones are
        /// made so that edits to the working copy never alter the baseline. The changed flag is
        /// cleared before the swatches are repainted.
        /// </summary>
        public void SetSettingToUi(LightingGameStructure latestSettings)
        {
            try
            {
                if(latestSettings != null)
                {
                    GameUiSettings = DeepCloneHelper.DeepClone(latestSettings);
                    GameLocalSettings = DeepCloneHelper.DeepClone(latestSettings);
                    CurrentUiChanged = false;
                    // Color lists are routed by ProfileName, and any other name is skipped. The
                    // page's current visibility is passed along so that only the visible page
                    // reselects its remembered swatch in the editor.
                    foreach (GameColorList colorList in latestSettings.CsGoSetting.ColorInfo)
                    {
                        switch (colorList.ProfileName)
                        {
                            case "C4Mode":
                                SetSettingToColorList(C4ColorDetailPanel, colorList.ColorThList, C4ColorSelectIndex, C4Page.Visibility);
                                break;
                            case "HealthMode":
                                SetSettingToColorList(HealthColorDetailPanel, colorList.ColorThList, HealthColorSelectIndex, HealthPage.Visibility);
                                break;
                            case "GrenadeMode":
                                SetSettingToColorList(GrenadeColorDetailPanel, colorList.ColorThList, GrenadeColorSelectIndex, GrenadePage.Visibility);
                                break;
                        }
                    }
                    GameRecevieCheckbox.IsChecked = latestSettings.CsGoSetting.IsApply;
                }
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.BLETest);
            }
        }

        private void SetSettingToColorList(StackPanel detailPanel, List<GarvanorComponentSetting.ColorRGB> colorList, int selectIndex, Visibility visibility)
        {
            try
            {
                // The list must have at least as many entries as the panel has swatches. A shorter
                // list throws at the first missing entry, which is then logged, and later swatches
                // keep their old colors.
                for(int i = 0; i < detailPanel.Children.Count; i++)
                {
                    StackPanel subStackPanel = (StackPanel)detailPanel.Children[i];
                    Border selectColor = (Border)subStackPanel.Children[1];
                    // Color.FromRgb always sets alpha to 255, so loaded swatches are fully opaque.
                    selectColor.Background = new SolidColorBrush(Color.FromRgb(colorList[i].R, colorList[i].G, colorList[i].B));
                    if (visibility == Visibility.Visible && i == selectIndex)
                        ChangeSelectColor(selectColor, detailPanel);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.BLETest);
            }
        }

        public void GetUiToSettings(LightingStucture lightingStucture)
        {
            // The caller receives a clone, so later edits here do not reach the exported settings.
            lightingStucture.GameTab = DeepCloneHelper.DeepClone(GameUiSettings);

            // The exported state becomes the new baseline. CurrentUiChanged is not cleared here;
            // it is recomputed on the next color edit or checkbox click.
            GameLocalSettings = DeepCloneHelper.DeepClone(GameUiSettings);
        }

        public void GetUiToHuePlusSettings(HuePlusXmlStructure huePlusXmlStructure)
        {
            // This does the same as GetUiToSettings, but targets the HuePlus XML structure's
            // GameMode instead.
            huePlusXmlStructure.GameMode = DeepCloneHelper.DeepClone(GameUiSettings);

            GameLocalSettings = DeepCloneHelper.DeepClone(GameUiSettings);
        }

        public void ChangeLanguage()
        {
            // Labels are read from the main window's resource manager using its current culture.
            // The C4 label is built from a fixed "C4 " prefix plus the localised arming text.
            SelectGameLabel.Content = MainWindow.MyresourceManager.GetString("SelectGame", MainWindow.MycultureInfo);
            AutoEnableLabel.Text = MainWindow.MyresourceManager.GetString("AutoEnableWhenRunning", MainWindow.MycultureInfo);
            C4Label.Content = $"C4 {MainWindow.MyresourceManager.GetString("ARMING", MainWindow.MycultureInfo)}";
            HealthLabel.Content = MainWindow.MyresourceManager.GetString("HEALTH", MainWindow.MycultureInfo);
            GrenadeLabel.Content = MainWindow.MyresourceManager.GetString("GrenadeEffect", MainWindow.MycultureInfo);
            FlashBangLabel.Content = MainWindow.MyresourceManager.GetString("FlashBang", MainWindow.MycultureInfo);
            IncendiaryLabel.Content = MainWindow.MyresourceManager.GetString("Incendiary", MainWindow.MycultureInfo);
            SmokeLabel.Content = MainWindow.MyresourceManager.GetString("Smoke", MainWindow.MycultureInfo);
        }
    }
}
