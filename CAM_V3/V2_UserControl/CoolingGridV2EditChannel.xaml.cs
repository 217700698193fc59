/*
 * Shows one cooling channel as a selectable tile. UpdateSettingView fills in its name, its mode
 * label and whether it follows the CPU or GPU temperature. Selected and UnSelected swap named
 * styles from the control's resources and show or hide a mask. The public IsSelected and IsFirst
 * fields carry the selection state between these calls and the accent-colour callback registered
 * in the constructor.
 */
#pragma warning disable 1591

namespace CAMV2.V2_UserControl
{
    using CAMV2.Hardware.Detect;
    using CAMV2.V2_Class;
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;


    /// <summary>
    /// CoolingGridV2EditChannel
    /// </summary>
    public partial class CoolingGridV2EditChannel : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        #region [ Public variable ]

        /// <summary>
        /// True while the tile shows the selected styles; Selected flips it and UnSelected clears
        /// it.
        /// </summary>
        public bool IsSelected = false;
        /// <summary>
        /// Set by the caller before Selected to mark the first tile of a selection, which is then
        /// shown without MultipleMask; both deselect paths reset it.
        /// </summary>
        public bool IsFirst = false;
        #endregion

        #region [ Constructor Method ]
        /// <summary>
        /// CoolingGridV2EditChannel
        /// </summary>
        public CoolingGridV2EditChannel()
        {
            this.InitializeComponent();
            // The registered callback re-applies only the selected styles, so an unselected tile
            // keeps its current styles when the action runs.
            AccentColorActionBucket.PushAction(this, () =>
            {
                if (IsSelected)
                {
                    ChannelBorder.Style = (Style)Resources["SelectedBorder"];
                    ChannelTitle.Style = (Style)Resources["SelectedStackpanel"];
                }
            });
        }
        #endregion

        public void UpdateSettingView(GarvanorComponentSetting.GridSettingStructure data, int index)
        {
            try
            {
                //==================Channel======================
                ChannelName.Content = data.CoolingPage[index].Name;
                ChangeToCpuOrGpu(data.CoolingPage[index].SpeedChangeWith);

                // Modes 0 to 2 are built in and shown as a localized name plus the localized word
                // for mode; any higher value is a custom profile offset by 3.
                int mode = data.CoolingPage[index].Mode;
                if (mode == 0) { ChannelMode.Content = MainWindow.MyresourceManager.GetString("FIXED2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo); }
                else if (mode == 1) { ChannelMode.Content = MainWindow.MyresourceManager.GetString("Silent2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo); }
                else if (mode == 2) { ChannelMode.Content = MainWindow.MyresourceManager.GetString("Performance2", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Mode", MainWindow.MycultureInfo); }
                else
                {
                    // Custom profiles are always looked up on CoolingPage[0], whatever index is
                    // passed; for example mode 5 shows the name of CustomProfile[2]. An index
                    // error is caught below and only its stack trace posted, leaving the labels
                    // set earlier in place.
                    ChannelMode.Content = data.CoolingPage[0].CustomProfile[mode - 3].Name.ToString();
                }
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace) ; }
        }

        /// <summary>
        /// Toggles selection: a selected tile reverts to the unselected styles and drops IsFirst,
        /// otherwise it takes the selected styles and shows MultipleMask unless IsFirst is set.
        /// </summary>
        public void Selected()
        {
            try
            {
                if (IsSelected)
                {
                    ChannelBorder.Style = (Style)Resources["UnSelectedBorder"];
                    ChannelTitle.Style = (Style)Resources["UnSelectedStackpanel"];
                    MultipleMask.Visibility = Visibility.Collapsed;
                    IsFirst = false;
                    IsSelected = false;
                }
                else
                {
                    ChannelBorder.Style = (Style)Resources["SelectedBorder"];
                    ChannelTitle.Style = (Style)Resources["SelectedStackpanel"];
                    if (IsFirst) MultipleMask.Visibility = Visibility.Collapsed;
                    else MultipleMask.Visibility = Visibility.Visible;
                    IsSelected = true;
                }
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace); }
        }
        /// <summary>
        /// Forces the unselected state whatever the current flags are, with the same effect as the
        /// deselect branch of Selected.
        /// </summary>
        public void UnSelected()
        {
            ChannelBorder.Style = (Style)Resources["UnSelectedBorder"];
            ChannelTitle.Style = (Style)Resources["UnSelectedStackpanel"];
            MultipleMask.Visibility = Visibility.Collapsed;
            IsFirst = false;
            IsSelected = false;
        }

        public void ChangeToCpuOrGpu(int cpuOrGpu)//0=> cpu , 1=> gpu
        {
            // Only 1 selects GPU; 0 and any other value fall through to CPU.
            if (cpuOrGpu == 1)
            {
                ChannelTemperatureWith.Content = "GPU";
                CpuIcon.Visibility = Visibility.Collapsed;
                GpuIcon.Visibility = Visibility.Visible;
            }
            else
            {
                ChannelTemperatureWith.Content = "CPU";
                CpuIcon.Visibility = Visibility.Visible;
                GpuIcon.Visibility = Visibility.Collapsed;
            }
        }
    }
}
