/*
 * Runs the popup list a DiskSet opens to switch which disk it shows. The DiskSet fills the
 * Border/Label rows in DiskStackPanel, sizes the list through SetListHeight and opens the popup.
 * Clicking a row closes the popup and points the parent DiskSet's Index at the matching entry of
 * the shared DiskSet.AllDiskInfoList, then refreshes that DiskSet. It then rebuilds
 * DiskSet.NonShownDiskInfoList without the disks the two dashboard DiskSets now show.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using CAMV2.Hardware.Detect;

namespace CAMV2.V2_UserControl
{
    public partial class DiskDropdownList : UserControl
    {
        public int SelectedIndex = 0;
        public int ShowedItemCount = 1;

        /// <summary>
        /// Read and flipped by the owning DiskSet's mouse handlers to decide whether the next click
        /// opens or closes the popup.
        /// </summary>
        public bool IfDiskListVisible = false;
        public bool IsSelectDisk = false;
        public string SelectedDiskLabel = "";

        public DiskDropdownList()
        {
            InitializeComponent();
        }

        #region Initialize
        /// <summary>
        /// Resets the rows so only the first Border shows and every later row is collapsed; the
        /// DiskSet later makes visible just the rows it fills.
        /// </summary>
        public void InitializeDiskList()
        {
            try
            {
                //初始化 先取消顯示clone出來不同的內容資料
                ((Border)DiskStackPanel.Children[0]).Visibility = Visibility.Visible;
                for (int i = 1; i < DiskStackPanel.Children.Count; i++)
                    ((Border)DiskStackPanel.Children[i]).Visibility = Visibility.Collapsed;
            }
            catch(Exception no)
            {
                GlobalMessageQueue.PostMessage(no.StackTrace, MessageType.DebugPrint, -1);
            }
        }

        //依據顯示的LIST清單數量 動態調整高度
        //因為是固定高度所有在Xaml中 設定物件自動寬高沒有意義
        public void SetListHeight(int labelCount)
        {
            try
            {
                // An empty list still gets one row's height, so the popup never shrinks to zero.
                if (labelCount == 0)
                    labelCount = 1;
                // Each row is 27 units tall and one unit is trimmed past a single row, e.g. 3 rows
                // give 81, then 80; a single row stays 27.
                ListGrid.Height = labelCount * 27;
                if (ListGrid.Height > 27)
                    ListGrid.Height -= 1;
            }
            catch(Exception no)
            {
                GlobalMessageQueue.PostMessage(no.StackTrace, MessageType.DebugPrint, -1);
            }
        }
        #endregion

        #region Popup Event
        public void Popup_Closed(object sender, EventArgs e)
        {
            IsSelectDisk = false;
            DiskListPopup.IsOpen = false;
            DiskListPopup.StaysOpen = true;
        }

        public void Popup_Opened(object sender, EventArgs e)
        {
            IsSelectDisk = false;
            DiskListPopup.IsOpen = true;
            // With StaysOpen false the open popup closes itself on a click outside it, which
            // raises Closed so the DiskSet can reset its arrows.
            DiskListPopup.StaysOpen = false;
        }
        #endregion

        #region MouseEvent
        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            ((System.Windows.Controls.Label)sender).Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        }

        private void Label_MouseLeave(object sender, MouseEventArgs e)
        {
            ((System.Windows.Controls.Label)sender).Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(238, 238, 238));
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Row text has the shape built by DiskSet.RebuildAllDiskName: the drive name
                // without backslashes, a space, the localized drive word and the HDD text.
                SelectedDiskLabel = ((Label)sender).Content.ToString();
                Popup_Closed(null, null);
                int i = 0;
                for (i = 0; i < DiskSet.AllDiskInfoList.Count; i++)
                {
                    // Remove(3) keeps the first three characters, the drive prefix such as "C: "
                    // (from "C:\" stripped of its backslash plus a space), and the first entry
                    // containing it gives the new index.
                    if (DiskSet.AllDiskInfoList[i].Contains(SelectedDiskLabel.Remove(3)))
                    {
                        ((DiskSet)((Grid)this.Parent).Parent).Index = i;
                        ((DiskSet)((Grid)this.Parent).Parent).UpdateDiskData(DiskSet._data);
                        break;
                    }
                    // Reached only on the last pass without a match, so an unknown label falls
                    // back to disk 0; with an empty list the loop never runs and Index stays as it
                    // was.
                    if (i == DiskSet.AllDiskInfoList.Count - 1)
                    {
                        ((DiskSet)((Grid)this.Parent).Parent).Index = 0;
                        ((DiskSet)((Grid)this.Parent).Parent).UpdateDiskData(DiskSet._data);
                    }

                }

                // Start from a fresh copy of every entry, then strip the two disks now on screen.
                DiskSet.NonShownDiskInfoList = CAMV2.Core.XMLRecord.DeepCloneHelper.DeepClone(DiskSet.AllDiskInfoList);

                InitializeDiskList();
                for (i = 0; i < DiskSet.NonShownDiskInfoList.Count; i++)
                {
                    // Removes the entries of the disks shown by both dashboard DiskSets, matching
                    // the stripped name plus a space against the entry's prefix.
                    if (DiskSet.NonShownDiskInfoList[i].Contains(DiskSet._data.Disks[SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI1.Index].DiskName.Replace("\\", "") + " "))
                    {
                        DiskSet.NonShownDiskInfoList.RemoveAt(i);
                        // Stepping i back rechecks the slot the removal shifted the next entry
                        // into.
                        i--;
                        continue;
                    }
                    if (DiskSet.NonShownDiskInfoList[i].Contains(DiskSet._data.Disks[SetGraph2.MainWindow.DashBoardComponentPage.DiskSetUI2.Index].DiskName.Replace("\\", "") + " "))
                    {
                        DiskSet.NonShownDiskInfoList.RemoveAt(i);
                        i--;
                        continue;
                    }
                }
            }
            catch (Exception no)
            {
                GlobalMessageQueue.PostMessage(no.StackTrace, MessageType.DebugPrint, -1);
            }
        }
        #endregion
    }
}
