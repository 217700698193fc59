/*
 * Shows one disk from a MyComputer snapshot, chosen by Index, as a usage pie chart, used and free
 * sizes, the drive name and a short description of the physical drive that holds it.
 * UpdateDiskData is the entry point: it fills the volume figures first, then the name labels,
 * using GetHddDataForDisk to match the drive. Sizes above 1024 GB are shown in TB with one
 * decimal. Errors are posted to GlobalMessageQueue, and the labels keep their previous text.
 */
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// DiskBigSet.xaml 的互動邏輯
    /// </summary>
    public partial class DiskBigSet : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Position in data.Disks; the code never checks it against the array length, so an
        /// out-of-range value throws and is posted.
        /// </summary>
        public int Index = 0;
        private double _tempVolume = 0;

        public DiskBigSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null or empty argument shows "N/A" in its label.
        /// </summary>
        public void SetNameHddLabel(String name, String hddData)
        {
            if (name != null && name != string.Empty) DiskNameLabel.Content = name;
            else DiskNameLabel.Content = "N/A";

            if (hddData != null && hddData != string.Empty) DiskHddLabel.Content = hddData;
            else DiskHddLabel.Content = "N/A";
        }
        public void UpdateColor()
        {
            try
            {
                UsedColorGrid.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                // Registers the same assignment with AccentColorActionBucket under this control,
                // so it can be applied again later as well as now.
                AccentColorActionBucket.PushAction(this, () =>
                {
                    UsedColorGrid.Background = (SolidColorBrush)System.Windows.Application.Current.Resources["AccentColorBrush"];
                });
                PieChartPart.ChangePieColor();
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ComponentError);
            }
        }
        public void UpdateUsedVolume(MyComputer data)
        {
            try
            {
                if (data.Disks != null && data.Disks.Length > 0)
                {
                    // 圓餅圖
                    PieChartPart.SetUsagePercentage(data.Disks[Index].UsedSpace);
                    _tempVolume = Math.Round(data.Disks[Index].TotalGB - data.Disks[Index].AvailableGB, 2);
                    // Any "-1" in the text becomes "N/A ", e.g. an available value of -1 gives "-1
                    // GB" and so "N/A  GB".
                    UsedLabel.Content = (_tempVolume > 1024 ? Math.Round(_tempVolume / 1024, 1).ToString() + " TB" : _tempVolume.ToString() + " GB").Replace("-1", "N/A ");
                    FreeLabel.Content = (data.Disks[Index].AvailableGB > 1024 ? Math.Round((data.Disks[Index].AvailableGB / 1024), 1).ToString() + " TB" : Math.Round(data.Disks[Index].AvailableGB, 2).ToString() + " GB").Replace("-1", "N/A ");
                }
                else
                {
                    PieChartPart.SetUsagePercentage(0);
                    UsedLabel.Content = "N/A";
                    FreeLabel.Content = "N/A";
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ComponentError);
            }
        }
        /// <summary>
        /// Returns the first HDD whose Drives list holds a string equal to the disk's DiskName. The
        /// name is cut to 15 characters, and TotalSpace is read as GB, e.g. 2000 gives 2000/1024 ≈
        /// 1.95, rounded to "2TB". If nothing matches or an error occurs, it returns "N/A".
        /// </summary>
        public string GetHddDataForDisk(MyComputer data, int whichDisk)
        {
            try
            {
                if (data.HDDs != null && data.HDDs.Length > 0)
                {
                    for (int i = 0; i < data.HDDs.Length; i++)
                    {
                        if (data.HDDs[i].Drives != null)
                        {
                            foreach (string driveData in data.HDDs[i].Drives)
                            {

                                if (driveData == data.Disks[whichDisk].DiskName)
                                {
                                    return (data.HDDs[i].Name.Length > 15 ?
                                                data.HDDs[i].Name.Remove(15) : data.HDDs[i].Name) + " "
                                            + (data.HDDs[i].TotalSpace > 1024 ?
                                                Math.Round((double)data.HDDs[i].TotalSpace / 1024, 1).ToString() + "TB"
                                                : data.HDDs[i].TotalSpace + "GB");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ComponentError);
            }
            return "N/A";
        }
        public void UpdateDiskData(MyComputer data)
        {
            try
            {
                UpdateUsedVolume(data);

                // Labels update only when a name exists; backslashes are stripped, e.g. "C:\"
                // shows as "C:".
                if (data.Disks[Index].DiskName != null && data.Disks[Index].DiskName != string.Empty)
                    SetNameHddLabel(data.Disks[Index].DiskName.Replace("\\", ""), GetHddDataForDisk(data, Index));
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.ComponentError);
            }
        }
    }
}
