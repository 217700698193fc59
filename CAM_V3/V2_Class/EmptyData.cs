using System;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;

namespace CAMV2.V2_Class
{
    /// <summary>Chart data for periods without records.</summary>
    public static class EmptyData
    {
        /// <summary>Data with one CPU and one GPU, no readings and no devices.</summary>
        public static MyComputer BuildEmptyData()
        {
            // One CPU and one GPU with empty names, so code reading CPUs[0] or GPUs[0] finds an
            // element. Device lists are empty arrays, not null, so loops over them run zero times.
            // LastUpdateTime is the build time.
            return new MyComputer()
            {
                CPUs = new CPU[] { new CPU() { Name = string.Empty } },
                GPUs = new GPU[] { new GPU() { Name = string.Empty } },
                HDDs = new HDD[0],
                Disks = new Disk[0],
                MainBoard = new MainBoard(),
                RAM = new RAM(),
                NetStatus = new Network(),
                GridFanHub = new GridPlus[0],
                KrakenCooler = new Kraken[0],
                HuePlusLed = new HuePlus[0],
                KrakenX_Cooler = new KrakenX[0],
                LumiH7_Cooler = new LumiH7[0],
                LastUpdateTime = DateTime.Now
            };
        }
    }
}
