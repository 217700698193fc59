/*
 * Puts the current reading into each of EntryPoint's history lists as one node per period and
 * writes each list to its JSON file. SaveXMLPerPeriod stamps the node with the current reading and
 * time, then AddNode puts it first in each list, replacing the node of the same period and
 * trimming the list to its size; LoadAll fills the lists back from the files.
 */
using System;
using System.Collections.Generic;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;

namespace CAMV2.Core
{
    /// <summary>
    /// Keeps the history lists of EntryPoint (24 hours, 7 days, 31 days, 12 months and each month's days)
    /// and their files: LoadAll at the core's start, SaveXMLPerPeriod from the update loop every ten minutes.
    /// </summary>
    public class GraphXMLProcess
    {
        public void SaveXMLPerPeriod(GraphXMLStructure node, HardwareDetector.Computer computer)
        {
            try
            {
                // Whatever NowTime the caller's node held is overwritten from the current reading.
                node.NowTime = TimeNow.FromData(computer._aComputer);
                DateTime now = DateTime.Now;
                // Period tests: same hour for the hour list, same day for the week and month
                // lists, same month for the year list. A save at 10:20 replaces the node saved at
                // 10:10, and the first save at 11:00 adds a new node.
                AddNode(EntryPoint._hourList, node, 24, a => a.Year == now.Year && a.Month == now.Month && a.Day == now.Day && a.Hour == now.Hour, "DataHistory-Hour.json");
                AddNode(EntryPoint._weekList, node, 7, a => a.Year == now.Year && a.Month == now.Month && a.Day == now.Day, "DataHistory-Week.json");
                AddNode(EntryPoint._monthList, node, 31, a => a.Year == now.Year && a.Month == now.Month && a.Day == now.Day, "DataHistory-Month.json");
                AddNode(EntryPoint._yearList, node, 12, a => a.Year == now.Year && a.Month == now.Month, EntryPoint._yearListDataPath);
                // One list per calendar month, at index month - 1, created when absent.
                if (EntryPoint._yearLists[now.Month - 1] == null) EntryPoint._yearLists[now.Month - 1] = new List<GraphXMLStructure>();
                // When the first node of this month's list belongs to another year, the list is
                // cleared, so each month's days start over in the new year.
                if (EntryPoint._yearLists[now.Month - 1].Count > 0 && EntryPoint._yearLists[now.Month - 1][0].NowTime.Year != now.Year)
                    EntryPoint._yearLists[now.Month - 1].Clear();
                // Matching by day alone is enough, since the list holds the days of one month of
                // one year.
                AddNode(EntryPoint._yearLists[now.Month - 1], node, 31, a => a.Day == now.Day, "DataHistory-Year-" + now.Month + ".json");
            }
            catch (Exception ex) { GlobalMessageQueue.PostExceptionMessage("save graph record fail", ex, 15); }
        }

        public void LoadAll()
        {
            XMLProcessHelper.LoadJsonRecord(ref EntryPoint._hourList, "DataHistory-Hour.json", "DataHistory-Hour_damaged.json");
            XMLProcessHelper.LoadJsonRecord(ref EntryPoint._weekList, "DataHistory-Week.json", "DataHistory-Week_damaged.json");
            XMLProcessHelper.LoadJsonRecord(ref EntryPoint._monthList, "DataHistory-Month.json", "DataHistory-Month_damaged.json");
            XMLProcessHelper.LoadJsonRecord(ref EntryPoint._yearList, EntryPoint._yearListDataPath, EntryPoint._yearListDataPathDamaged);
            for (int i = 0; i < 12; i++)
                XMLProcessHelper.LoadJsonRecord(ref EntryPoint._yearLists[i], "DataHistory-Year-" + (i + 1) + ".json", "DataHistory-Year-" + (i + 1) + "_damaged.json");
        }

        // the newest node is first; a node of the same period is replaced by the newer one.
        private static void AddNode(List<GraphXMLStructure> list, GraphXMLStructure node, int max, Func<TimeNow, bool> samePeriod, string path)
        {
            // A list that was never loaded or created is skipped.
            if (list == null) return;
            lock (list)
            {
                // Only the first node is compared, because the newest node is kept first.
                if (list.Count > 0 && list[0].NowTime != null && samePeriod(list[0].NowTime)) list.RemoveAt(0);
                // Each list stores a deep copy, so the lists do not share one NowTime object and
                // later changes to node leave the stored history as it is.
                list.Insert(0, new GraphXMLStructure() { NowTime = DeepCloneHelper.DeepClone(node.NowTime) });
                while (list.Count > max) list.RemoveAt(list.Count - 1);
                // The whole list is written after each change, inside the lock readers also take.
                XMLProcessHelper.SaveJsonRecord(list, path);
            }
        }
    }
}
