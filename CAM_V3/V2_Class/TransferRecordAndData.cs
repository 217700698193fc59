using System;
using System.Linq;
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;

namespace CAMV2.V2_Class
{
    /// <summary>Turns graph records (history nodes) into chart data.</summary>
    public static class TransferRecordAndData
    {
        /// <summary>The readings of a history node into the data (CPUs, GPUs, RAM, network, time); the rest of the data stays.</summary>
        public static void TransferGraphRecordToData(GraphXMLStructure record, ref MyComputer data)
        {
            if (data == null) data = new MyComputer();
            TimeNow t = record.NowTime;
            if (t == null) return;
            GraphDeviceNode[] cpus = t.Cpus ?? new GraphDeviceNode[0];
            GraphDeviceNode[] gpus = t.Gpus ?? new GraphDeviceNode[0];
            if (data.CPUs == null || data.CPUs.Length != cpus.Length) data.CPUs = cpus.Select(a => new CPU()).ToArray();
            if (data.GPUs == null || data.GPUs.Length != gpus.Length) data.GPUs = gpus.Select(a => new GPU()).ToArray();
            for (int i = 0; i < cpus.Length; i++)
            {
                data.CPUs[i].Name = cpus[i].Name;
                data.CPUs[i].Load = cpus[i].Load;
                data.CPUs[i].Temperature = cpus[i].Temperature;
            }
            for (int i = 0; i < gpus.Length; i++)
            {
                data.GPUs[i].Name = gpus[i].Name;
                data.GPUs[i].CoreLoad = gpus[i].Load;
                data.GPUs[i].Temperature = gpus[i].Temperature;
            }
            if (data.RAM == null) data.RAM = new RAM();
            if (t.Ram != null) data.RAM.Load = t.Ram.Load;
            if (t.Others != null) data.RAM.UsedMemory = t.Others.RamUsedMemory;
            if (data.NetStatus == null) data.NetStatus = new Network();
            if (t.NetWork != null)
            {
                data.NetStatus.Download = (int)t.NetWork.Download;
                data.NetStatus.Upload = (int)t.NetWork.Upload;
            }
            data.LastUpdateTime = new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second);
        }
    }
}
