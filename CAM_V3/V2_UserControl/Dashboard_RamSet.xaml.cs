/*
 * Fills the RAM card with the total installed size, the memory type of the first slot, and the
 * load as text and as a bar. Any exception while reading the data is posted as an error message
 * and the labels keep their previous content.
 */
using System;
using System.Windows.Controls;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// The RAM card of the BASIC page.
    /// </summary>
    public partial class Dashboard_RamSet : UserControl
    {
        public Dashboard_RamSet()
        {
            InitializeComponent();
            LoadBar.ChangeBarColor();
        }

        public void UpdateRam(MyComputer data)
        {
            try
            {
                // With no slots there is no type, and the label shows only the size.
                string type = data.RAM.RamSlot.Length > 0 ? data.RAM.RamSlot[0].Type : null;
                RamInfoLabel.Content = GetVolumeInfo(data) + (string.IsNullOrEmpty(type) ? "" : " " + type);
                LoadReadings.Content = CommonMethod.IsDataExist(Math.Round(data.RAM.Load, 0), "%");
                LoadBar.SetPercentage(data.RAM.Load);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>Total size of the RAM modules (their Capacity is in MB), e.g. "16 GB".</summary>
        public string GetVolumeInfo(MyComputer data)
        {
            double total = 0;
            // Null data or a missing slot list gives "0 GB" instead of throwing.
            if (data != null && data.RAM != null && data.RAM.RamSlot != null)
                foreach (Slot slot in data.RAM.RamSlot)
                    total += Math.Round(slot.Capacity / 1024d, 0);
            return total + " GB";
        }
    }
}
