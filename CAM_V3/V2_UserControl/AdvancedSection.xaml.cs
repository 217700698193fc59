/*
 * Drives a tabbed hardware page with seven tabs: CPU, GPU, motherboard, RAM, disk, network and
 * FPS. Each tab has a border, a marker element whose visibility signals selection, a label and a
 * content panel. TabClick switches tabs in four steps: PreviousTypeBack restores the old tab's
 * unselected look, the new index goes into _previousType, the new tab gets accent styling, and
 * CheckTypeSelection recomputes static flags from both advanced page instances on the main window.
 * Theme and accent callbacks are pushed into action buckets and read their brushes from
 * application resources by key. A dependency-property change handler on the panels feeds the main
 * window's time tracker when an account is logged in.
 */
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Interaction logic for AdvancedSection.xaml
    /// </summary>
    /// 
    public partial class AdvancedSection : UserControl
    {
        /// <summary>
        /// Index of the selected tab, 0 for CPU through 6 for FPS. The value -1 means nothing is
        /// selected yet; PreviousTypeBack matches it to no case, so the first TabClick has nothing
        /// to undo.
        /// </summary>
        private int _previousType = -1;
        /// <summary>
        /// These flags are static, so every instance of this control shares them.
        /// CheckTypeSelection overwrites all four on each tab switch by combining both advanced
        /// page instances. No such flag exists for motherboard, disk or FPS.
        /// </summary>
        public static bool IsCpuOpen = false, IsGpuOpen = false, IsRamOpen = false, IsNetOpen = false;

        public AdvancedSection()
        {
            InitializeComponent();
            // Each tab from 1 to 6 is shown, registers its accent callback, and is then passed to
            // PreviousTypeBack by the next call, which leaves it hidden with unselected brushes
            // and border. Calling 0 last leaves CPU selected; for example, after TabClick(6) then
            // TabClick(0), the FPS panel is hidden and _previousType is 0.
            TabClick(1);
            TabClick(2);
            TabClick(3);
            TabClick(4);
            TabClick(5);
            TabClick(6);
            TabClick(0);

            // The theme callback reads brushes by resource key when it runs, so a theme that
            // replaces these resources is picked up. Each ...Tab2 marker decides the styling: not
            // visible gives the unselected brushes, and visible gives the accent background with a
            // white label. The selected branch leaves BorderBrush as it is.
            DarkModeActionBucket.PushAction(this, () =>
            {
                // A wrongly typed resource fails its cast here. The stack trace is then posted to
                // the global message queue, and every tab after the failing one keeps its old
                // brushes.
                try
                {
                    //match the tabs color!
                    if (CpuTab2.Visibility != System.Windows.Visibility.Visible)
                    {
                        CpuTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        CpuTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        CpuText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];

                    }
                    else
                    {
                        CpuTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        CpuText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                    }

                    if (GpuTab2.Visibility != System.Windows.Visibility.Visible)
                    {
                        GpuTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        GpuTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        GpuText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];

                    }
                    else
                    {
                        GpuTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        GpuText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                    }

                    if (MotherboardTab2.Visibility != System.Windows.Visibility.Visible)
                    {
                        MotherboardTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        MotherboardTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        MotherboardText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];

                    }
                    else
                    {
                        MotherboardTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        MotherboardText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                    }

                    if (RamTab2.Visibility != System.Windows.Visibility.Visible)
                    {
                        RamTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        RamTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        RamText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];

                    }
                    else
                    {
                        RamTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        RamText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                    }

                    if (HddTab2.Visibility != System.Windows.Visibility.Visible)
                    {
                        HddTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        HddTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        HddText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];

                    }
                    else
                    {
                        HddTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        HddText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                    }

                    if (NetTab2.Visibility != System.Windows.Visibility.Visible)
                    {
                        NetTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        NetTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        NetText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];

                    }
                    else
                    {
                        NetTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        NetText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                    }

                    if (FpsTab2.Visibility != System.Windows.Visibility.Visible)
                    {
                        FpsTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        FpsTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        FpsText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];
                    }
                    else
                    {
                        FpsTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        FpsText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                    }

                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                }
            });
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void TabClick(int type)
        {
            try
            {
                // Clicking the already selected tab does nothing, so no extra accent callback is
                // pushed and the shared flags are not recomputed.
                if (type == _previousType) return;

                // The old tab must be reset before _previousType is overwritten, because that
                // field is the only record of which tab to undo.
                PreviousTypeBack(_previousType);
                _previousType = type;

                // A value outside 0 to 6 matches no case: the old tab is still hidden and the
                // value is still stored, so no tab is shown until a valid index arrives. After the
                // switch, CheckTypeSelection runs so the static flags follow the new tab.
                switch (type)
                {
                    case 0:
                        // The marker becomes Visible first. The theme callback and the hover
                        // handlers read this marker to treat the tab as selected.
                        CpuTab2.Visibility = System.Windows.Visibility.Visible;
                        CpuTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        // Every selection of this tab pushes another callback into the accent
                        // bucket. When the bucket runs it, the callback re-applies the accent
                        // background and white label to this tab.
                        AccentColorActionBucket.PushAction(this, () =>
                        {
                            CpuTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                            CpuText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        });
                        CpuText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        CpuPanel.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case 1:
                        GpuTab2.Visibility = System.Windows.Visibility.Visible;
                        GpuTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        AccentColorActionBucket.PushAction(this, () =>
                        {
                            GpuTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                            GpuText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        });
                        GpuText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        GpuPanel.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case 2:
                        MotherboardTab2.Visibility = System.Windows.Visibility.Visible;
                        MotherboardTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        AccentColorActionBucket.PushAction(this, () =>
                        {
                            MotherboardTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                            MotherboardText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        });
                        MotherboardText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        MotherboardPanel.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case 3:
                        RamTab2.Visibility = System.Windows.Visibility.Visible;
                        RamTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        AccentColorActionBucket.PushAction(this, () =>
                        {
                            RamTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                            RamText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        });
                        RamText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        RamPanel.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case 4:
                        HddTab2.Visibility = System.Windows.Visibility.Visible;
                        HddTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        AccentColorActionBucket.PushAction(this, () =>
                        {
                            HddTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                            HddText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        });
                        HddText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        HddPanel.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case 5:
                        NetTab2.Visibility = System.Windows.Visibility.Visible;
                        NetTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        AccentColorActionBucket.PushAction(this, () =>
                        {
                            NetTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                            NetText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        });
                        NetText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        NetPanel.Visibility = System.Windows.Visibility.Visible;
                        break;

                    case 6:
                        FpsTab2.Visibility = System.Windows.Visibility.Visible;
                        FpsTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        AccentColorActionBucket.PushAction(this, () =>
                        {
                            FpsTab.Background = (SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                            FpsText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        });
                        FpsText.Foreground = (SolidColorBrush)Application.Current.Resources["DefaultWhite2"];
                        FpsPanel.Visibility = System.Windows.Visibility.Visible;
                        break;
                }

                //change page side zone Color!!
                CheckTypeSelection();
            }
            catch (Exception ex)
            {
                // Only the stack trace is reported. _previousType may already hold the new index
                // even if the new tab was not fully styled.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Reverts one tab to its unselected look: the border and background get the tab button
        /// brush, the label gets Color204, and the marker and content panel become Hidden. The
        /// hover handlers test for Hidden specifically, so Collapsed here would stop their grey
        /// hover effect.
        /// </summary>
        private void PreviousTypeBack(int type)
        {
            try
            {
                // A -1 from the first call, or any out-of-range index, falls through every case
                // and changes nothing.
                switch (type)
                {
                    case 0:
                        CpuTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        CpuTab2.Visibility = System.Windows.Visibility.Hidden;
                        CpuTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        CpuText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];
                        CpuPanel.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case 1:
                        GpuTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        GpuTab2.Visibility = System.Windows.Visibility.Hidden;
                        GpuTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        GpuText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];
                        GpuPanel.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case 2:
                        MotherboardTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        MotherboardTab2.Visibility = System.Windows.Visibility.Hidden;
                        MotherboardTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        MotherboardText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];
                        MotherboardPanel.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case 3:
                        RamTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        RamTab2.Visibility = System.Windows.Visibility.Hidden;
                        RamTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        RamText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];
                        RamPanel.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case 4:
                        HddTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        HddTab2.Visibility = System.Windows.Visibility.Hidden;
                        HddTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        HddText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];
                        HddPanel.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case 5:
                        NetTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        NetTab2.Visibility = System.Windows.Visibility.Hidden;
                        NetTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        NetText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];
                        NetPanel.Visibility = System.Windows.Visibility.Hidden;
                        break;

                    case 6:
                        FpsTab.BorderBrush = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        FpsTab2.Visibility = System.Windows.Visibility.Hidden;
                        FpsTab.Background = (SolidColorBrush)Application.Current.Resources["TabButtonBackground"];
                        FpsText.Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];
                        FpsPanel.Visibility = System.Windows.Visibility.Hidden;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void PopoutBtn_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Re-reads six labels from the main window's resource manager in its current culture. The
        /// FPS label is not set here and keeps its existing text. ResourceManager.GetString returns
        /// null for a key it lacks.
        /// </summary>
        public void ChangeLanguage()
        {
            CpuText.Text = MainWindow.MyresourceManager.GetString("CPU", MainWindow.MycultureInfo);
            GpuText.Text = MainWindow.MyresourceManager.GetString("GPU", MainWindow.MycultureInfo);
            MotherboardText.Text = MainWindow.MyresourceManager.GetString("MOTHERBOARD2", MainWindow.MycultureInfo);
            RamText.Text = MainWindow.MyresourceManager.GetString("RAM", MainWindow.MycultureInfo);
            HddText.Text = MainWindow.MyresourceManager.GetString("HDD", MainWindow.MycultureInfo);
            NetText.Text = MainWindow.MyresourceManager.GetString("NET", MainWindow.MycultureInfo);
        }

        private void PopoutBtn_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void PopoutBtn_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Hover hint for unselected tabs. The sender grid must hold the marker as child 0 and a
        /// Border wrapping the label TextBlock as child 1. The label turns grey (RGB 102,102,102)
        /// only when the marker is Hidden, so a selected tab keeps its white label. A grid with
        /// another layout throws on a cast, and the error is reported through the catch.
        /// </summary>
        private void GridTab_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (((Grid)sender).Children[0].Visibility == System.Windows.Visibility.Hidden)
                    ((TextBlock)((Border)((Grid)sender).Children[1]).Child).Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 102, 102));
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Restores the unselected label colour on leave, again only when the marker is Hidden, so
        /// hovering never changes the selected tab's styling.
        /// </summary>
        private void GridTab_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                if (((Grid)sender).Children[0].Visibility == System.Windows.Visibility.Hidden)
                    ((TextBlock)((Border)((Grid)sender).Children[1]).Child).Foreground = (SolidColorBrush)Application.Current.Resources["Color204"];
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Recomputes the shared open flags from both advanced page instances on the main window,
        /// not only from this one. A flag becomes true when that kind's panel is visible in either
        /// instance and the matching IsSecSelected flag for that instance is set.
        /// </summary>
        public void CheckTypeSelection()
        {
            // While the main window is not yet assigned, the flags keep their previous values.
            if (SetGraph2.MainWindow == null) return;

            try
            {
                // Clearing the flags first means that if a lookup below throws, the flags not yet
                // computed stay false instead of keeping old values.
                IsCpuOpen = false;
                IsGpuOpen = false;
                IsRamOpen = false;
                IsNetOpen = false;

                // && binds tighter than ||, so the unparenthesised second half groups the same way
                // as the first. For example, a CPU panel hidden in the first instance but visible
                // in the second, with IsSecSelected2 set, gives true.
                IsCpuOpen = (SetGraph2.MainWindow.DashboardAdvancedPanel.AdvancedFullPage.CpuPanel.Visibility == Visibility.Visible && V2AdvancedCPU.IsSecSelected1)
                            || SetGraph2.MainWindow.DashboardAdvancedPanel2.AdvancedFullPage.CpuPanel.Visibility == Visibility.Visible && V2AdvancedCPU.IsSecSelected2;

                IsGpuOpen = (SetGraph2.MainWindow.DashboardAdvancedPanel.AdvancedFullPage.GpuPanel.Visibility == Visibility.Visible && V2AdvancedGPU.IsSecSelected1)
                            || SetGraph2.MainWindow.DashboardAdvancedPanel2.AdvancedFullPage.GpuPanel.Visibility == Visibility.Visible && V2AdvancedGPU.IsSecSelected2;

                IsRamOpen = (SetGraph2.MainWindow.DashboardAdvancedPanel.AdvancedFullPage.RamPanel.Visibility == Visibility.Visible && V2AdvancedRAM.IsSecSelected1)
                            || SetGraph2.MainWindow.DashboardAdvancedPanel2.AdvancedFullPage.RamPanel.Visibility == Visibility.Visible && V2AdvancedRAM.IsSecSelected2;

                IsNetOpen = (SetGraph2.MainWindow.DashboardAdvancedPanel.AdvancedFullPage.NetPanel.Visibility == Visibility.Visible && V2AdvancedNET.IsSecSelected1)
                            || SetGraph2.MainWindow.DashboardAdvancedPanel2.AdvancedFullPage.NetPanel.Visibility == Visibility.Visible && V2AdvancedNET.IsSecSelected2;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Track the time spend in the tab page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TrackTabSpendTime(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs only with a logged-in account and a visible main window. The sender's name
            // picks the tracker slot through GetTrackIndex. Timing is recorded only while the
            // dashboard full page and the advanced grid are both visible.
            try
            {
                //only signin can use this service!
                if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible)
                {
                    // The sender must be a Grid; any other type throws here and is reported.
                    var control = (Grid)sender;
                    int index = GetTrackIndex((control).Name);

                    //1 user track active.
                    if (SetGraph2.MainWindow.DashboardFullPage.Visibility == Visibility.Visible && SetGraph2.MainWindow.AdvancedGrid.Visibility == Visibility.Visible)
                    {
                        if (control.Visibility == Visibility.Visible)
                        {
                            // A preActionIndex of -1 means no slot is being timed, so the new slot
                            // simply starts. Otherwise the previous slot is closed before the new
                            // one opens; for example, moving from GPU (1) to RAM (3) records 1
                            // stopped, then 3 started.
                            if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                                SetGraph2.MainWindow._CamTracker.RecordTimeAction(index, true);
                            else
                            {
                                //disappear previous panel track data.
                                SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                                SetGraph2.MainWindow._CamTracker.RecordTimeAction(index, true);
                            }
                        }
                        else
                        {
                            // A panel becoming hidden stops its own slot only; preActionIndex is
                            // not changed here.
                            SetGraph2.MainWindow._CamTracker.RecordTimeAction(index, false);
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
        /// Returns true only when the named panel is not visible in either advanced page instance.
        /// The second instance is checked only when the first is hidden. A panel visible in either
        /// instance, an unknown name such as FpsPanel, or a failed lookup all give false.
        /// </summary>
        private bool IsTwoAdvancedTabDifference(string tabName)
        {
            bool isOpen = false;
            try
            {
                switch (tabName)
                {
                    case "CpuPanel":
                        if (SetGraph2.MainWindow.DashboardAdvancedPanel.AdvancedFullPage.CpuPanel.Visibility != Visibility.Visible)
                            isOpen = SetGraph2.MainWindow.DashboardAdvancedPanel2.AdvancedFullPage.CpuPanel.Visibility != Visibility.Visible;
                        break;
                    case "GpuPanel":
                        if (SetGraph2.MainWindow.DashboardAdvancedPanel.AdvancedFullPage.GpuPanel.Visibility != Visibility.Visible)
                            isOpen = SetGraph2.MainWindow.DashboardAdvancedPanel2.AdvancedFullPage.GpuPanel.Visibility != Visibility.Visible;
                        break;
                    case "MotherboardPanel":
                        if (SetGraph2.MainWindow.DashboardAdvancedPanel.AdvancedFullPage.MotherboardPanel.Visibility != Visibility.Visible)
                            isOpen = SetGraph2.MainWindow.DashboardAdvancedPanel2.AdvancedFullPage.MotherboardPanel.Visibility != Visibility.Visible;
                        break;
                    case "RamPanel":
                        if (SetGraph2.MainWindow.DashboardAdvancedPanel.AdvancedFullPage.RamPanel.Visibility != Visibility.Visible)
                            isOpen = SetGraph2.MainWindow.DashboardAdvancedPanel2.AdvancedFullPage.RamPanel.Visibility != Visibility.Visible;
                        break;
                    case "HddPanel":
                        if (SetGraph2.MainWindow.DashboardAdvancedPanel.AdvancedFullPage.HddPanel.Visibility != Visibility.Visible)
                            isOpen = SetGraph2.MainWindow.DashboardAdvancedPanel2.AdvancedFullPage.HddPanel.Visibility != Visibility.Visible;
                        break;
                    case "NetPanel":
                        if (SetGraph2.MainWindow.DashboardAdvancedPanel.AdvancedFullPage.NetPanel.Visibility != Visibility.Visible)
                            isOpen = SetGraph2.MainWindow.DashboardAdvancedPanel2.AdvancedFullPage.NetPanel.Visibility != Visibility.Visible;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return isOpen;
        }


        /// <summary>
        /// Maps a panel name to its tracker slot, in the same 0 to 5 order as TabClick's types. Any
        /// unlisted name, null included, returns 0, the same slot as CpuPanel, so such a panel is
        /// timed under CPU.
        /// </summary>
        private int GetTrackIndex(string tabName)
        {
            int index = 0;
            try
            {
                switch (tabName)
                {
                    case "CpuPanel":
                        index = 0;
                        break;
                    case "GpuPanel":
                        index = 1;
                        break;
                    case "MotherboardPanel":
                        index = 2;
                        break;
                    case "RamPanel":
                        index = 3;
                        break;
                    case "HddPanel":
                        index = 4;
                        break;
                    case "NetPanel":
                        index = 5;
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            return index;
        }
    }
}
