/*
 * Fills a full-screen disk panel from a MyComputer snapshot. RefreshDiskUI stores the chosen disk
 * index. It then relies on UpdateUsedVolume for the pie chart and the used/free labels,
 * SetNameHddLabel for the disk name and drive caption, and GetHddDataForDisk for the text shown in
 * those labels. The _index field is shared state, so UpdateUsedVolume always reads whichever disk
 * the last RefreshDiskUI selected, or disk 0 before any refresh. Each method catches its own
 * exceptions and posts the stack trace to GlobalMessageQueue as a critical message instead of
 * throwing to the caller.
 */
using CAMV2.Data.HardwareStructure;
using CAMV2.V2_Class;
using CAMV2.V2_UserControl;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Management;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Threading;
using CAMV2.Core;
using Telerik.Windows;
using Ionic.Zip;
using Telerik.Windows.Controls;
using Delay = System.Threading.Timer;
using System.Windows.Threading;
using CAMV2.Hardware.Detect;
using CAMV2.Data;
using System.IO.Packaging;
using System.Net.Mail;
using System.Windows.Markup;
using System.Diagnostics.Eventing.Reader;
using System.Dynamic;
using Microsoft.Win32;
using System.Net.Http;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Interaction logic for FullScreenDiskSet.xaml
    /// </summary>
    public partial class FullScreenDiskSet : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The index of the disk shown
        /// </summary>
        public int _index = 0;

        /// <summary>
        /// The used volume of the disk in GB
        /// </summary>
        double _tempVolume = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="FullScreenDiskSet"/> class
        /// </summary>
        public FullScreenDiskSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A method that refreshes the disk ui
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="currentDisk">The current disk</param>
        public void RefreshDiskUI(MyComputer data, int currentDisk)
        {
            try
            {
                // Gets or sets the index
                _index = currentDisk;

                // UpdateUsedVolume reads _index, so the index must be assigned before this call.
                UpdateUsedVolume(data);

                // The name label changes only when the disk has a name, and backslashes are
                // stripped for display (for example "C:\" shows as "C:"). The unstripped name is
                // still what GetHddDataForDisk matches against.
                if (data.Disks[_index].DiskName != null && data.Disks[_index].DiskName != string.Empty)
                    SetNameHddLabel(data.Disks[_index].DiskName.Replace("\\", ""), GetHddDataForDisk(data, _index, true));

                // With false, GetHddDataForDisk returns the matched drive's temperature followed
                // by "°C", or "N/A" when no drive lists this disk.
                HeatValue.Content = GetHddDataForDisk(data, _index, false);
                // The panel is toggled only between Hidden and Visible when it disagrees with the
                // HddDetection setting, so a panel in any other visibility state is left alone.
                if (SetMultipleServer.CamPageRoot.CAMSetting.HddDetection && HeatPanel.Visibility == System.Windows.Visibility.Hidden)
                {
                    HeatPanel.Visibility = System.Windows.Visibility.Visible;
                }
                else if (!SetMultipleServer.CamPageRoot.CAMSetting.HddDetection && HeatPanel.Visibility == System.Windows.Visibility.Visible)
                {
                    HeatPanel.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Critical, -1);
            }
        }
        /// <summary>
        /// A method that updates the used volume using the specified data
        /// </summary>
        /// <param name="data">The data</param>
        public void UpdateUsedVolume(MyComputer data)
        {
            try
            {
                // The array is checked for being non-empty but not against _index, so an index
                // past its end throws and is reported by the catch below.
                if (data.Disks != null && data.Disks.Length > 0)
                {
                    PieChartPart.SetUsagePercentage(data.Disks[_index].UsedSpace);
                    // Used space is total minus available, rounded to two places: for example,
                    // 476.94 GB total minus 120.5 GB available gives 356.44.
                    _tempVolume = Math.Round(data.Disks[_index].TotalGB - data.Disks[_index].AvailableGB, 2);
                    // Values above 1024 GB are shown in TB to one decimal, so 1536 GB becomes "1.5
                    // TB". Any "-1" in the text is replaced with "N/A ".
                    UsedLabel.Content = (_tempVolume > 1024 ? Math.Round(_tempVolume / 1024, 1).ToString() + " TB" : _tempVolume.ToString() + " GB").Replace("-1", "N/A ");
                    // An AvailableGB of -1 first formats as "-1 GB" and is then shown as "N/A
                    // GB".
                    FreeLabel.Content = (data.Disks[_index].AvailableGB > 1024 ? Math.Round(data.Disks[_index].AvailableGB / 1024, 1).ToString() + " TB" : Math.Round(data.Disks[_index].AvailableGB, 2).ToString() + " GB").Replace("-1", "N/A ");
                }
                else
                {
                    // With no disks the chart is emptied and both labels show "N/A".
                    PieChartPart.SetUsagePercentage(0);
                    UsedLabel.Content = "N/A";
                    FreeLabel.Content = "N/A";
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Critical, -1);
            }
        }

        /// <summary>
        /// A method that sets the name hdd label using the specified name
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="hddData">The hdd data</param>
        public void SetNameHddLabel(string name, string hddData)
        {
            try
            {
                // A null or empty name falls back to "N/A".
                if (name != null && name != string.Empty)
                    DiskNameLabel.Content = name;
                else
                    DiskNameLabel.Content = "N/A";

                if (SetMultipleServer.CamPageRoot.CAMSetting.HddDetection)
                {
                    if (hddData != null && hddData != string.Empty)
                        DiskHddLabel.Content = hddData;
                    else
                        DiskHddLabel.Content = "N/A";
                }
                else
                {
                    // With detection off the caption is cleared rather than set to "N/A".
                    DiskHddLabel.Content = "";
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Critical, -1);
            }
        }

        /// <summary>
        /// A method that gets the hdd data for disk using the specified data
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="whichDisk">The which disk</param>
        /// <param name="isHddName">The is hdd name</param>
        /// <returns>The target</returns>
        public string GetHddDataForDisk(MyComputer data, int whichDisk, bool isHddName)
        {
            try
            {
                // Physical drives are scanned in order, and the first one whose Drives list holds
                // a string equal to the disk's name decides the result.
                if (data.HDDs != null && data.HDDs.Length > 0)
                {
                    for (int i = 0; i < data.HDDs.Length; i++)
                    {
                        if (data.HDDs[i].Drives != null)
                        {
                            foreach (string str in data.HDDs[i].Drives)
                            {
                                // For the name form, the drive name is cut to 15 characters and
                                // followed by its size. Sizes over 1024 GB are shown in TB, so a
                                // TotalSpace of 1536 gives "1.5TB".
                                if (str == data.Disks[whichDisk].DiskName)
                                {
                                    if (isHddName)
                                        return (data.HDDs[i].Name.Length > 15 ? data.HDDs[i].Name.Remove(15) : data.HDDs[i].Name) + " " + (data.HDDs[i].TotalSpace > 1024 ? Math.Round(data.HDDs[i].TotalSpace / 1024.0, 1) + "TB" : data.HDDs[i].TotalSpace + "GB");
                                    else
                                        return data.HDDs[i].Temperature + "°C";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Critical, -1);
            }
            // Reached when no drive matches, when the HDD list is null or empty, or after an
            // exception has been reported.
            return "N/A";
        }
    }
}
