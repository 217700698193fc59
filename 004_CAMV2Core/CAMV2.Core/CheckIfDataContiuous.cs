using System.Collections.Generic;
using CAMV2.Data.HardwareStructure;

namespace CAMV2.Core
{
    /// <summary>
    /// The minute list (newest first) loaded from DataHistory-Minute.json may hold readings from before a pause:
    /// only the readings of the last minutes beside the newest one stay.
    /// </summary>
    public static class CheckIfDataContiuous
    {
        public static void SetByMinute(List<MyComputer> dataList, int minutes)
        {
            if (dataList == null || dataList.Count == 0) return;
            var newest = dataList[0].LastUpdateTime;
            for (int i = dataList.Count - 1; i > 0; i--)
            {
                var age = (newest - dataList[i].LastUpdateTime).TotalMinutes;
                if (age < 0 || age > minutes) dataList.RemoveAt(i);
            }
        }
    }
}
