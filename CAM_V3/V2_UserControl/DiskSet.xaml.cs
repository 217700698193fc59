/*
 * Shows one disk's usage (name, HDD label, used and free text, pie chart), picked by Index from
 * the MyComputer data passed to UpdateDiskData, and hosts the DiskDropdownList used to switch
 * disks. UpdateDiskData stores the data in the static _data, refreshes volume and labels, rebuilds
 * the static AllDiskInfoList when it looks stale and trims NonShownDiskInfoList to the disks not
 * on screen. The lists and _data are static, so all DiskSet instances and the dropdown share them.
 * Clicks on the control toggle the dropdown, filling its rows from NonShownDiskInfoList.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Generic;
using CAMV2.Data.HardwareStructure;
using CAMV2.Core.XMLRecord;
using CAMV2.V2_Class;


namespace CAMV2.V2_UserControl
{
    public partial class DiskSet : UserControl
    {
        /// <summary>
        /// One entry per named disk, shaped as the drive name, the localized drive word and the HDD
        /// text; dropdown clicks use an entry's position as the new Index.
        /// </summary>
        public static List<string> AllDiskInfoList = new List<string>();
        /// <summary>
        /// Entries offered in the dropdown: AllDiskInfoList minus the disks shown on screen.
        /// </summary>
        public static List<string> NonShownDiskInfoList = new List<string>();
        public static CAMV2.Data.HardwareStructure.MyComputer _data = null;
        /// <summary>
        /// Position in the Disks array shown by this instance; unlike the lists it is per control.
        /// </summary>
        public int Index = 0;
        private double _tempVolume = 0.0;

        #region DiskSet
        public DiskSet()
        {
            InitializeComponent();
            // Detaching first keeps the handler from being attached twice to the same popup event.
            DiskList.DiskListPopup.Closed -= DiskListPopup_Closed;
            DiskList.DiskListPopup.Closed += DiskListPopup_Closed;
        }
        #endregion

        #region Event
        /// <summary>
        /// Also runs when the popup closes itself on an outside click, so the arrows match the
        /// closed state.
        /// </summary>
        public void DiskListPopup_Closed(object sender, EventArgs e)
        {
            UpArrow.Visibility = Visibility.Hidden;
            DownArrow.Visibility = Visibility.Visible;
        }
        #endregion

        #region 磁碟名稱
        public void SetNameHddLabel(string name, string hddData)
        {
            try
            {
                if (name != null && name != string.Empty)
                    DiskNameLabel.Content = name;
                else
                    DiskNameLabel.Content = "N/A";
                // With HDD detection off the HDD label is blanked rather than set to N/A.
                if (SetMultipleServer.CamPageRoot.CAMSetting.HddDetection == true)
                {
                    if (hddData != null && hddData != string.Empty)
                        DiskHddLabel.Content = hddData;
                    else
                        DiskHddLabel.Content = "N/A";
                }
                else
                    DiskHddLabel.Content = "";
            }
            catch (Exception no)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(no.StackTrace, CAMV2.Hardware.Detect.MessageType.DebugPrint, -1);
            }
        }
        
        public void UpdateColor()
        {
            try
            {
                UsedColorGrid.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];

                // Applies the accent brush now and also passes the same assignment, tied to this
                // control, to AccentColorActionBucket.
                AccentColorActionBucket.PushAction(this, (Action)(() =>
                {
                    UsedColorGrid.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                }));
                PieChartPart.ChangePieColor();

            }
            catch(Exception no)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(no.StackTrace, CAMV2.Hardware.Detect.MessageType.DebugPrint, -1);
            }
        }

        public void UpdateUsedVolume(MyComputer data)
        {
            try
            {
                // With no disks the chart shows 0 and both labels show N/A.
                if (data.Disks != null && data.Disks.Length > 0)
                {
                    PieChartPart.SetUsagePercentage(data.Disks[Index].UsedSpace);

                    // Used space is total minus available, rounded to two decimals; above 1024 GB
                    // it is shown in TB with one decimal, e.g. 2000 total and 500 available give
                    // 1500 GB, shown as 1.5 TB (1500/1024 = 1.46).
                    _tempVolume = Math.Round((data.Disks[Index].TotalGB - data.Disks[Index].AvailableGB), 2);
                    // Any "-1" in the formatted text is replaced by "N/A ".
                    UsedLabel.Content = ((_tempVolume > 1024.0 ? (Math.Round((_tempVolume / 1024.0), 1)).ToString() + " TB" :
                                                                                                           _tempVolume.ToString() + " GB")).Replace("-1", "N/A ");
                    FreeLabel.Content = (data.Disks[Index].AvailableGB > 1024.0 ? (Math.Round((data.Disks[Index].AvailableGB / 1024.0), 1)).ToString() + " TB" :
                                                                                                           Math.Round(data.Disks[Index].AvailableGB, 2).ToString() + " GB").Replace("-1", "N/A ");

                }
                else
                {
                    PieChartPart.SetUsagePercentage(0.0);
                    UsedLabel.Content = "N/A";
                    FreeLabel.Content = "N/A";
                }
            }
            catch (Exception no)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(no.StackTrace, CAMV2.Hardware.Detect.MessageType.DebugPrint, -1);
            }
        }
        
        /// <summary>
        /// Returns the model name, cut to 15 characters, and size of the physical drive whose
        /// Drives list holds this disk's DiskName exactly, backslash included. Returns "" when HDD
        /// detection is off, and "N/A" when no drive matches or the lookup throws.
        /// </summary>
        public string GetHddDataForDisk(MyComputer data, int whichDisk)
        {
            try
            {
                if (!SetMultipleServer.CamPageRoot.CAMSetting.HddDetection)
                {
                    return "";
                }
                if (data.HDDs != null && data.HDDs.Length > 0)
                {
                    for (int i = 0; i < data.HDDs.Length; i++)
                    {
                        if (data.HDDs[i].Drives != null)
                        {                            
                            foreach (string temp in data.HDDs[i].Drives)
                            {
                                if (temp == data.Disks[whichDisk].DiskName)
                                {
                                    // Sizes over 1024 are shown in TB, e.g. TotalSpace 2048 gives
                                    // "2TB" and 1536 gives "1.5TB"; otherwise the raw value gets
                                    // "GB", with no space before the unit.
                                    return (data.HDDs[i].Name.Length > 15 ? data.HDDs[i].Name.Remove(15) : data.HDDs[i].Name) + " "
                                        + (data.HDDs[i].TotalSpace > 1024 ? Math.Round(data.HDDs[i].TotalSpace / 1024.0, 1).ToString() + "TB" : data.HDDs[i].TotalSpace + "GB");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception no)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(no.StackTrace, CAMV2.Hardware.Detect.MessageType.DebugPrint, -1);
            }
            return "N/A";
        }
        
        public void RebuildAllDiskName()
        {
            try
            {
                AllDiskInfoList.Clear();
                for (int i = 0; i < _data.Disks.Length; i++)
                {
                    // Disks with a null name get no entry, so the entry count then differs from
                    // the disk count.
                    if (_data.Disks[i].DiskName != null)
                        AllDiskInfoList.Add(_data.Disks[i].DiskName.Replace("\\", "") + " "
                            + MainWindow.MyresourceManager.GetString("Drive", MainWindow.MycultureInfo)
                            + " " + GetHddDataForDisk(_data, i));
                }
                // Rebuilding resets the dropdown contents to every disk; UpdateDiskData then
                // removes the shown ones.
                NonShownDiskInfoList = DeepCloneHelper.DeepClone(AllDiskInfoList);
            }
            catch (Exception no)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(no.StackTrace, CAMV2.Hardware.Detect.MessageType.DebugPrint, -1);
            }
        }

        public void UpdateDiskData(MyComputer data)
        {
            try
            {
                // Stored statically so the dropdown and RebuildAllDiskName work from the same
                // snapshot.
                _data = data;
                UpdateUsedVolume(data);

                // An empty or null name leaves both labels with their previous text.
                if (data.Disks[Index].DiskName != null && data.Disks[Index].DiskName != string.Empty)
                    SetNameHddLabel(data.Disks[Index].DiskName.Replace("\\", ""), GetHddDataForDisk(data, Index));

                // Rebuild when the entry count differs from the disk count, when the first entry
                // lacks the current localized drive word (e.g. after the culture changes), or when
                // it holds N/A from a failed HDD lookup. Also rebuild when its length disagrees
                // with the HDD setting: an entry without HDD text is the name, a space, the word
                // and a space, 9 characters for "C:" and a five-letter word.
                if (AllDiskInfoList.Count != data.Disks.Length ||
                    (AllDiskInfoList.Count > 0 && !AllDiskInfoList[0].Contains(MainWindow.MyresourceManager.GetString("Drive", MainWindow.MycultureInfo))) ||
                    (AllDiskInfoList.Count > 0 && AllDiskInfoList[0].Contains("N/A")) ||
                    (SetMultipleServer.CamPageRoot.CAMSetting.HddDetection == false && AllDiskInfoList[0].Length > 9) ||
                    (SetMultipleServer.CamPageRoot.CAMSetting.HddDetection == true && AllDiskInfoList[0].Length == 9))
                {
                    RebuildAllDiskName();
                }

                // The two dashboard DiskSets each show one disk, so the dropdown should hold the
                // count minus two. Each control removes its own disk until that holds, e.g. with 4
                // disks the rebuild gives 4, one control's update leaves 3, the other's leaves 2,
                // and then nothing more is removed.
                if (AllDiskInfoList.Count > 2 && NonShownDiskInfoList.Count != AllDiskInfoList.Count - 2)
                {
                    for (int i = 0; i < NonShownDiskInfoList.Count; i++)
                    {
                        if (NonShownDiskInfoList[i].Contains(data.Disks[Index].DiskName.Replace("\\", "") + " "))
                        {
                            NonShownDiskInfoList.RemoveAt(i);
                            break;
                        }
                    }
                }
                // The switch button appears only when there is a disk beyond the two shown.
                if (data.Disks.Length > 2)
                    ShowDiskListButton.Visibility = Visibility.Visible;
                else
                    ShowDiskListButton.Visibility = Visibility.Hidden;
            }
            catch (Exception no)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(no.StackTrace, CAMV2.Hardware.Detect.MessageType.DebugPrint, -1);
            }
        }

        #endregion

        #region 製作顯示隱藏DiskList點擊事件
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The popup can close itself on an outside click without clearing the flag;
                // resetting it here makes the following mouse-up open the list instead of trying
                // to close it.
                if (DiskList.IfDiskListVisible && !DiskList.DiskListPopup.IsOpen)
                    DiskList.IfDiskListVisible = false;
            }
            catch (Exception no)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(no.StackTrace, CAMV2.Hardware.Detect.MessageType.DebugPrint, -1);
            }
        }

        private void Grid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Toggles on the flag. When open, it closes the popup and flips the arrows. When
                // closed, it fills the first rows from NonShownDiskInfoList by position, which
                // needs at least that many rows in DiskStackPanel, then sizes and opens the popup.
                if (DiskList.IfDiskListVisible == true)
                {
                    //是在顯示狀態 則選項隱藏
                    DiskList.DiskListPopup.IsOpen = false;
                    DiskList.DiskListPopup.StaysOpen = true;
                    DiskList.IfDiskListVisible = false;
                    UpArrow.Visibility = Visibility.Hidden;
                    DownArrow.Visibility = Visibility.Visible;
                }
                else
                {
                    //不是顯示狀態 則選項顯示
                    for (int i = 0; i < NonShownDiskInfoList.Count; i++)
                    {
                        ((Label)((Border)DiskList.DiskStackPanel.Children[i]).Child).Content = NonShownDiskInfoList[i];
                        ((Border)DiskList.DiskStackPanel.Children[i]).Visibility = Visibility.Visible;
                    }

                    // Height follows the entry count at 27 units per row, so the extra collapsed
                    // rows stay out of view.
                    DiskList.SetListHeight(NonShownDiskInfoList.Count);
                    DiskList.DiskListPopup.IsOpen = true;
                    // StaysOpen false lets the popup close on an outside click, which
                    // DiskListPopup_Closed and the mouse-down check above handle.
                    DiskList.DiskListPopup.StaysOpen = false;
                    DiskList.IfDiskListVisible = true;
                    UpArrow.Visibility = Visibility.Visible;
                    DownArrow.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception no)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(no.StackTrace, CAMV2.Hardware.Detect.MessageType.DebugPrint, -1);
            }
        }
        #endregion

    }
}
