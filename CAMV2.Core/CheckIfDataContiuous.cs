using System;
using System.Collections.Generic;
using System.Linq;
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;

namespace CAMV2.Core
{
    /// <summary>
    /// Makes a newest-first history continuous, in the shape the charts index: one entry a period back from the
    /// newest one, a period without a record given a no-data entry (the components' names, no readings).
    /// </summary>
    public static class CheckIfDataContiuous
    {
        /// <summary>The minute list (readings saved a minute or more apart): minute i holds the newest reading taken i to i+1 minutes before the newest.</summary>
        public static void SetByMinute(List<MyComputer> dataList, int minutes)
        {
            // With an empty list the current reading supplies the component names for the no-data
            // entries, and the minutes are counted back from now.
            MyComputer data = dataList.Count > 0 ? dataList[0] : EntryPoint._computer._aComputer;
            DateTime newest = dataList.Count > 0 ? data.LastUpdateTime : DateTime.Now;
            var filled = new List<MyComputer>();
            for (int i = 0; i < minutes; i++)
            {
                // Floor puts a reading 2.9 minutes older than the newest into slot 2. A reading
                // newer than the newest gives a negative slot and never matches, and one 60 or
                // more minutes back matches no slot when minutes is 60. If two readings share a
                // slot, the earlier one in the list wins.
                MyComputer reading = dataList.FirstOrDefault(a => (int)Math.Floor((newest - a.LastUpdateTime).TotalMinutes) == i);
                // A no-data entry keeps only the names of the CPUs, GPUs and HDDs. Every other
                // part is empty but not null, and its time is the slot's minute.
                filled.Add(reading ?? new MyComputer()
                {
                    CPUs = (data.CPUs ?? new CPU[0]).Select(a => new CPU() { Name = a.Name }).ToArray(),
                    GPUs = (data.GPUs ?? new GPU[0]).Select(a => new GPU() { Name = a.Name }).ToArray(),
                    HDDs = (data.HDDs ?? new HDD[0]).Select(a => new HDD() { Name = a.Name }).ToArray(),
                    Disks = new Disk[0],
                    MainBoard = new MainBoard(),
                    RAM = new RAM(),
                    NetStatus = new Network(),
                    LastUpdateTime = newest.AddMinutes(-i)
                });
            }
            // The list is refilled in place, so the caller's list object holds the result, always
            // exactly minutes entries long.
            dataList.Clear();
            dataList.AddRange(filled);
        }

        /// <summary>History nodes by calendar period (unit "Day", "Hour" or "Minute"), count periods back from the newest node.</summary>
        public static void SetByPeriod(List<GraphXMLStructure> list, string unit, int count, MyComputer data)
        {
            // The first node is taken as the newest, so the list must be newest-first.
            DateTime newest = list.Count > 0 ? ToTime(list[0].NowTime) : DateTime.Now;
            // Truncates a time to the start of its period. For example, 14:37:20 by "Hour" gives
            // 14:00:00. Any unit other than "Day" or "Hour" is treated as "Minute".
            Func<DateTime, DateTime> period = unit == "Day" ? a => a.Date : unit == "Hour" ? a => a.Date.AddHours(a.Hour) : a => a.Date.AddHours(a.Hour).AddMinutes(a.Minute);
            Func<DateTime, int, DateTime> back = unit == "Day" ? (a, i) => a.AddDays(-i) : unit == "Hour" ? (a, i) => a.AddHours(-i) : (a, i) => a.AddMinutes(-i);
            var filled = new List<GraphXMLStructure>();
            for (int i = 0; i < count; i++)
            {
                // Step back first, then truncate. With the newest node at 14:37 and unit "Hour", i
                // = 3 gives 11:00.
                DateTime time = period(back(newest, i));
                // Nodes without a NowTime never match. When several nodes fall in one period, the
                // first in the list is kept.
                GraphXMLStructure node = list.FirstOrDefault(a => a.NowTime != null && period(ToTime(a.NowTime)) == time);
                // A no-data node is stamped at the start of its period.
                filled.Add(node ?? new GraphXMLStructure() { NowTime = EmptyNode(time, data) });
            }
            list.Clear();
            list.AddRange(filled);
        }

        private static DateTime ToTime(TimeNow t)
        {
            // The DateTime constructor throws if a stored field is out of range, for example month
            // 0.
            return new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
        }

        /// <summary>
        /// CPU and GPU entries carry only their names from data. RAM is always named "RAM".
        /// </summary>
        private static TimeNow EmptyNode(DateTime time, MyComputer data)
        {
            return new TimeNow()
            {
                Year = time.Year, Month = time.Month, Day = time.Day, Hour = time.Hour, Minute = time.Minute, Second = time.Second,
                Cpus = (data.CPUs ?? new CPU[0]).Select(a => new GraphDeviceNode() { Name = a.Name }).ToArray(),
                Gpus = (data.GPUs ?? new GPU[0]).Select(a => new GraphDeviceNode() { Name = a.Name }).ToArray(),
                Ram = new GraphDeviceNode() { Name = "RAM" },
                NetWork = new GraphNetWorkNode(),
                Others = new GraphOthersNode()
            };
        }
    }
}
