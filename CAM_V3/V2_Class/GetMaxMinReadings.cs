/*
 * Keeps running maximum and minimum readings for CPU, GPU, drive temperature, disk usage, RAM,
 * network and fan speed in five static MaxMinStructure records that other code reads directly. A
 * build method first sizes each record's per-device arrays from a MyComputer snapshot and seeds
 * every Min with -1, meaning no reading has been seen yet. All build methods share one flag, so
 * only the first build after startup or after SetNeedToBuildMaxMin does any work. The Check
 * methods then pass cached GraphDataCache samples, or history records converted from XML, through
 * RefreshMaxMinRecordFromData, which widens each Max/Min pair. Every public method catches its own
 * exceptions and posts the stack trace as an error message instead of throwing.
 */
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_UserControl;

namespace CAMV2.V2_Class
{
    using System;
    using System.Collections.Generic;

    using CAMV2.Core.XMLRecord;

    /// <summary>
    /// All state lives in static fields, so every caller in the process shares the same five
    /// records and the same build flag.
    /// </summary>
    public class GetMaxMinReadings
    {
        /// <summary>
        /// One gate serves all five build methods. It starts true, so the first build runs; each
        /// build clears it before allocating anything; only SetNeedToBuildMaxMin sets it again.
        /// Once any one build method has run, calls to the others do nothing until the flag is set
        /// again.
        /// </summary>
        private static bool _ifNeedToBuildMaxMin = true;

        /// <summary>
        /// Set back to 0 by every build method that gets past the gate.
        /// </summary>
        private static int _dataListPerMinuteCounter = 0;

        /// <summary>
        /// Fed one sample at a time by CheckMaxMinTempLoadPerRound. Its arrays are sized by
        /// BuildMaxMinStructureForPerRound or BuildMaxMinStructure.
        /// </summary>
        public static MaxMinStructure MaxMinPerRound = new MaxMinStructure();

        /// <summary>
        /// Fed from the per-minute list by the two per-minute Check methods. Its arrays are sized
        /// by BuildMaxMinStructureForMinute or BuildMaxMinStructure.
        /// </summary>
        public static MaxMinStructure MaxMinInHour = new MaxMinStructure();

        /// <summary>
        /// Sized by BuildMaxMinStructureForHour, BuildMaxMinStructureForDay or
        /// BuildMaxMinStructure. No method here refreshes it by name, so values reach it only
        /// through CheckMaxMinTempLoadForHistory or outside code.
        /// </summary>
        public static MaxMinStructure MaxMinInDay = new MaxMinStructure();

        /// <summary>
        /// Sized only by BuildMaxMinStructureForDay or BuildMaxMinStructure, always together with
        /// MaxMinInMonth.
        /// </summary>
        public static MaxMinStructure MaxMinInWeek = new MaxMinStructure();

        /// <summary>
        /// Built alongside MaxMinInWeek from the same snapshot, so both get the same array lengths.
        /// </summary>
        public static MaxMinStructure MaxMinInMonth = new MaxMinStructure();

        /// <summary>
        /// Re-arms the shared gate so the next call to any build method reallocates its arrays from
        /// the snapshot it is given. It does not touch the existing records itself.
        /// </summary>
        public static void SetNeedToBuildMaxMin()
        {
            _ifNeedToBuildMaxMin = true;
        }

        /// <summary>
        /// Replaces the field passed by ref with a new array of counts entries. Each entry holds a
        /// fresh Load pair and a fresh Temperature pair whose Min is -1, so the device starts with
        /// no minimum seen. The ref is what puts the new array into the caller's MaxMinStructure
        /// field. A counts of 0 gives an empty array. A negative counts throws before the
        /// assignment, and the catch only logs, so the field keeps its old array.
        /// </summary>
        private static void BuildTempAndLoadDetail(ref NeedLoadAndTemperature[] maxMinOfPart, int counts)
        {
            try
            {
                // The old array is dropped, not cleared, so any max/min it held is lost.
                maxMinOfPart = new NeedLoadAndTemperature[counts];

                for (int a = 0; a < counts; a++)
                {
                    maxMinOfPart[a] = new NeedLoadAndTemperature();
                    // Each pass assigns new objects, so every entry ends up with the pair from the
                    // last pass. Max is left at the initial value of a new MaxMinDouble.
                    for (int j = 0; j < 2; j++)
                    {
                        maxMinOfPart[a].Load = new MaxMinDouble() { Min = -1 };
                        maxMinOfPart[a].Temperature = new MaxMinDouble() { Min = -1 };
                    }
                }
            }
            catch (Exception exception)
            {
                // The stack trace, not the exception message, is what gets posted; every catch
                // below does the same.
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Sizes only MaxMinPerRound from data: one slot per CPU, GPU, HDD and disk, plus fan slots
        /// for the mainboard fans and one per GPU. A null snapshot or an empty CPU, GPU or HDD list
        /// sets that array to null rather than keeping an old one.
        /// </summary>
        public static void BuildMaxMinStructureForPerRound(MyComputer data)
        {
            try
            {
                if (_ifNeedToBuildMaxMin)
                {
                    // The flag is cleared before any allocation. If an exception hits part-way,
                    // the gate stays closed, so the build is not retried on the next call.
                    _ifNeedToBuildMaxMin = false;
                    // Stays 0 without GPUs, so the fan array then has exactly one slot per
                    // mainboard fan.
                    int gpuCounts = 0;

                    _dataListPerMinuteCounter = 0;
                    // Every device check repeats the data != null test. With a null snapshot, Cpu,
                    // Gpu and HddHeat become null, yet RAM and network still get fresh pairs
                    // below.
                    if (data != null && data.CPUs != null && data.CPUs.Length > 0)
                    {
                        BuildTempAndLoadDetail(ref MaxMinPerRound.Cpu, data.CPUs.Length);
                    }
                    else
                    {
                        MaxMinPerRound.Cpu = null;
                    }

                    if (data != null && data.GPUs != null && data.GPUs.Length > 0)
                    {
                        gpuCounts = data.GPUs.Length;
                        BuildTempAndLoadDetail(ref MaxMinPerRound.Gpu, data.GPUs.Length);
                    }
                    else
                    {
                        MaxMinPerRound.Gpu = null;
                    }

                    // HddHeat gets one plain pair per drive, with no split into load and
                    // temperature.
                    if (data != null && data.HDDs != null && data.HDDs.Length > 0)
                    {
                        // HDD heat
                        MaxMinPerRound.HddHeat = new MaxMinDouble[data.HDDs.Length];
                        for (int a = 0; a < data.HDDs.Length; a++)
                        {
                            MaxMinPerRound.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                        }
                    }
                    else
                    {
                        MaxMinPerRound.HddHeat = null;
                    }

                    // DiskLoad is sized from Disks, whose count is taken separately from HDDs and
                    // can differ from it.
                    if (data != null && data.Disks != null && data.Disks.Length > 0)
                    {
                        // Disk load
                        MaxMinPerRound.DiskLoad = new MaxMinDouble[data.Disks.Length];
                        for (int a = 0; a < data.Disks.Length; a++)
                        {
                            MaxMinPerRound.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                        }
                    }
                    else
                    {
                        MaxMinPerRound.HddHeat = null;
                    }

                    // These scalar pairs are replaced on every build whatever data holds, which
                    // discards any max/min collected so far.
                    MaxMinPerRound.RamLoad = new MaxMinDouble() { Min = -1 };
                    MaxMinPerRound.NetDownload = new MaxMinInt() { Min = -1 };
                    MaxMinPerRound.NetUpload = new MaxMinInt() { Min = -1 };

                    // FanRPM is reallocated only when the mainboard reports fans. Otherwise the
                    // record keeps whatever fan array it already held.
                    if (data != null && data.MainBoard != null && data.MainBoard.Fans != null && data.MainBoard.Fans.Length > 0)
                    {
                        // The length is mainboard fans plus GPUs: 3 mainboard fans and 2 GPUs give
                        // 5 slots. RefreshMaxMinRecordFromData maps these slots by position: slot
                        // 0 first, then one slot per GPU, then the mainboard fans.
                        MaxMinPerRound.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];

                        for (int a = 0; a < data.MainBoard.Fans.Length + gpuCounts; a++)
                        {
                            MaxMinPerRound.FanRPM[a] = new MaxMinInt() { Min = -1 };
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same steps as BuildMaxMinStructureForPerRound, but fills MaxMinInHour, the record that
        /// the per-minute Check methods update.
        /// </summary>
        public static void BuildMaxMinStructureForMinute(MyComputer data)
        {
            try
            {
                if (_ifNeedToBuildMaxMin)
                {
                    _ifNeedToBuildMaxMin = false;
                    int gpuCounts = 0;
                    _dataListPerMinuteCounter = 0;
                    if (data != null && data.CPUs != null && data.CPUs.Length > 0)
                    {
                        BuildTempAndLoadDetail(ref MaxMinInHour.Cpu, data.CPUs.Length);
                    }
                    else
                    {
                        MaxMinInHour.Cpu = null;
                    }

                    if (data != null && data.GPUs != null && data.GPUs.Length > 0)
                    {
                        gpuCounts = data.GPUs.Length;
                        BuildTempAndLoadDetail(ref MaxMinInHour.Gpu, data.GPUs.Length);
                    }
                    else
                    {
                        MaxMinInHour.Gpu = null;
                    }

                    if (data != null && data.HDDs != null && data.HDDs.Length > 0)
                    {
                        // HDD heat
                        MaxMinInHour.HddHeat = new MaxMinDouble[data.HDDs.Length];
                        for (int a = 0; a < data.HDDs.Length; a++)
                        {
                            MaxMinInHour.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                        }
                    }
                    else
                    {
                        MaxMinInHour.HddHeat = null;
                    }

                    if (data != null && data.Disks != null && data.Disks.Length > 0)
                    {
                        // Disk load
                        MaxMinInHour.DiskLoad = new MaxMinDouble[data.Disks.Length];
                        for (int a = 0; a < data.Disks.Length; a++)
                        {
                            MaxMinInHour.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                        }
                    }
                    else
                    {
                        MaxMinInHour.HddHeat = null;
                    }

                    MaxMinInHour.RamLoad = new MaxMinDouble() { Min = -1 };

                    MaxMinInHour.NetDownload = new MaxMinInt() { Min = -1 };
                    MaxMinInHour.NetUpload = new MaxMinInt() { Min = -1 };

                    if (data != null && data.MainBoard != null && data.MainBoard.Fans != null && data.MainBoard.Fans.Length > 0)
                    {
                        MaxMinInHour.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];

                        for (int a = 0; a < data.MainBoard.Fans.Length + gpuCounts; a++)
                        {
                            MaxMinInHour.FanRPM[a] = new MaxMinInt() { Min = -1 };
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same steps again, applied to MaxMinInDay only. MaxMinInWeek and MaxMinInMonth are left
        /// as they are.
        /// </summary>
        public static void BuildMaxMinStructureForHour(MyComputer data)
        {
            try
            {
                if (_ifNeedToBuildMaxMin)
                {
                    _ifNeedToBuildMaxMin = false;
                    int gpuCounts = 0;
                    _dataListPerMinuteCounter = 0;
                    if (data != null && data.CPUs != null && data.CPUs.Length > 0)
                    {
                        BuildTempAndLoadDetail(ref MaxMinInDay.Cpu, data.CPUs.Length);
                    }
                    else
                    {
                        MaxMinInDay.Cpu = null;
                    }

                    if (data != null && data.GPUs != null && data.GPUs.Length > 0)
                    {
                        gpuCounts = data.GPUs.Length;
                        BuildTempAndLoadDetail(ref MaxMinInDay.Gpu, data.GPUs.Length);
                    }
                    else
                    {
                        MaxMinInDay.Gpu = null;
                    }

                    if (data != null && data.HDDs != null && data.HDDs.Length > 0)
                    {
                        // HDD heat
                        MaxMinInDay.HddHeat = new MaxMinDouble[data.HDDs.Length];

                        for (int a = 0; a < data.HDDs.Length; a++)
                        {
                            MaxMinInDay.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                        }
                    }
                    else
                    {
                        MaxMinInDay.HddHeat = null;
                    }

                    if (data != null && data.Disks != null && data.Disks.Length > 0)
                    {
                        // Disk load
                        MaxMinInDay.DiskLoad = new MaxMinDouble[data.Disks.Length];
                        for (int a = 0; a < data.Disks.Length; a++)
                        {
                            MaxMinInDay.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                        }
                    }
                    else
                    {
                        MaxMinInDay.HddHeat = null;
                    }

                    MaxMinInDay.RamLoad = new MaxMinDouble() { Min = -1 };

                    MaxMinInDay.NetDownload = new MaxMinInt() { Min = -1 };
                    MaxMinInDay.NetUpload = new MaxMinInt() { Min = -1 };

                    if (data != null && data.MainBoard != null && data.MainBoard.Fans != null && data.MainBoard.Fans.Length > 0)
                    {
                        MaxMinInDay.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];

                        for (int a = 0; a < data.MainBoard.Fans.Length + gpuCounts; a++)
                        {
                            MaxMinInDay.FanRPM[a] = new MaxMinInt() { Min = -1 };
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Builds MaxMinInDay, MaxMinInWeek and MaxMinInMonth together from one snapshot, so the
        /// three start with the same shapes. MaxMinPerRound and MaxMinInHour are not touched.
        /// </summary>
        public static void BuildMaxMinStructureForDay(MyComputer data)
        {
            try
            {
                if (_ifNeedToBuildMaxMin)
                {
                    _ifNeedToBuildMaxMin = false;
                    int gpuCounts = 0;
                    _dataListPerMinuteCounter = 0;
                    if (data != null && data.CPUs != null && data.CPUs.Length > 0)
                    {
                        BuildTempAndLoadDetail(ref MaxMinInDay.Cpu, data.CPUs.Length);
                        // Each record gets its own array from a separate call, so updating one
                        // record never changes another.
                        BuildTempAndLoadDetail(ref MaxMinInWeek.Cpu, data.CPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInMonth.Cpu, data.CPUs.Length);
                    }
                    else
                    {
                        MaxMinInDay.Cpu = null;
                        MaxMinInWeek.Cpu = null;
                        MaxMinInMonth.Cpu = null;
                    }

                    if (data != null && data.GPUs != null && data.GPUs.Length > 0)
                    {
                        gpuCounts = data.GPUs.Length;
                        BuildTempAndLoadDetail(ref MaxMinInDay.Gpu, data.GPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInWeek.Gpu, data.GPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInMonth.Gpu, data.GPUs.Length);
                    }
                    else
                    {
                        MaxMinInDay.Gpu = null;
                        MaxMinInWeek.Gpu = null;
                        MaxMinInMonth.Gpu = null;
                    }

                    if (data != null && data.HDDs != null && data.HDDs.Length > 0)
                    {
                        // HDD heat
                        MaxMinInDay.HddHeat = new MaxMinDouble[data.HDDs.Length];
                        // Separate arrays, and separate element objects in the loop below, for the
                        // same reason.
                        MaxMinInWeek.HddHeat = new MaxMinDouble[data.HDDs.Length];
                        MaxMinInMonth.HddHeat = new MaxMinDouble[data.HDDs.Length];

                        for (int a = 0; a < data.HDDs.Length; a++)
                        {
                            MaxMinInDay.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInWeek.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInMonth.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                        }
                    }
                    else
                    {
                        MaxMinInDay.HddHeat = null;
                        MaxMinInWeek.HddHeat = null;
                        MaxMinInMonth.HddHeat = null;
                    }

                    if (data != null && data.Disks != null && data.Disks.Length > 0)
                    {
                        // Disk load
                        MaxMinInDay.DiskLoad = new MaxMinDouble[data.Disks.Length];
                        MaxMinInWeek.DiskLoad = new MaxMinDouble[data.Disks.Length];
                        MaxMinInMonth.DiskLoad = new MaxMinDouble[data.Disks.Length];

                        for (int a = 0; a < data.Disks.Length; a++)
                        {
                            MaxMinInDay.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInWeek.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInMonth.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                        }
                    }
                    else
                    {
                        MaxMinInDay.HddHeat = null;
                        MaxMinInWeek.HddHeat = null;
                        MaxMinInMonth.HddHeat = null;
                    }

                    MaxMinInDay.RamLoad = new MaxMinDouble() { Min = -1 };
                    MaxMinInWeek.RamLoad = new MaxMinDouble() { Min = -1 };
                    MaxMinInMonth.RamLoad = new MaxMinDouble() { Min = -1 };

                    MaxMinInDay.NetDownload = new MaxMinInt() { Min = -1 };
                    MaxMinInWeek.NetDownload = new MaxMinInt() { Min = -1 };
                    MaxMinInMonth.NetDownload = new MaxMinInt() { Min = -1 };

                    MaxMinInDay.NetUpload = new MaxMinInt() { Min = -1 };
                    MaxMinInWeek.NetUpload = new MaxMinInt() { Min = -1 };
                    MaxMinInMonth.NetUpload = new MaxMinInt() { Min = -1 };

                    if (data != null && data.MainBoard != null && data.MainBoard.Fans != null && data.MainBoard.Fans.Length > 0)
                    {
                        MaxMinInDay.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];
                        MaxMinInWeek.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];
                        MaxMinInMonth.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];

                        for (int a = 0; a < data.MainBoard.Fans.Length + gpuCounts; a++)
                        {
                            MaxMinInDay.FanRPM[a] = new MaxMinInt() { Min = -1 };
                            MaxMinInWeek.FanRPM[a] = new MaxMinInt() { Min = -1 };
                            MaxMinInMonth.FanRPM[a] = new MaxMinInt() { Min = -1 };
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Builds all five records in one pass from the same snapshot, so every record's arrays
        /// line up index for index with the same devices. Because it uses the same gate, it does
        /// nothing if a narrower build already ran since the last SetNeedToBuildMaxMin, and vice
        /// versa.
        /// </summary>
        public static void BuildMaxMinStructure(MyComputer data)
        {
            try
            {
                if (_ifNeedToBuildMaxMin)
                {
                    _ifNeedToBuildMaxMin = false;
                    int gpuCounts = 0;
                    _dataListPerMinuteCounter = 0;
                    // The null and empty rules match the narrower builds: when the CPU list is
                    // missing, every record's Cpu becomes null.
                    if (data != null && data.CPUs != null && data.CPUs.Length > 0)
                    {
                        BuildTempAndLoadDetail(ref MaxMinPerRound.Cpu, data.CPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInHour.Cpu, data.CPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInDay.Cpu, data.CPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInWeek.Cpu, data.CPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInMonth.Cpu, data.CPUs.Length);
                    }
                    else
                    {
                        MaxMinPerRound.Cpu = null;
                        MaxMinInHour.Cpu = null;
                        MaxMinInDay.Cpu = null;
                        MaxMinInWeek.Cpu = null;
                        MaxMinInMonth.Cpu = null;
                    }

                    if (data != null && data.GPUs != null && data.GPUs.Length > 0)
                    {
                        gpuCounts = data.GPUs.Length;
                        BuildTempAndLoadDetail(ref MaxMinPerRound.Gpu, data.GPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInHour.Gpu, data.GPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInDay.Gpu, data.GPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInWeek.Gpu, data.GPUs.Length);
                        BuildTempAndLoadDetail(ref MaxMinInMonth.Gpu, data.GPUs.Length);
                    }
                    else
                    {
                        MaxMinPerRound.Gpu = null;
                        MaxMinInHour.Gpu = null;
                        MaxMinInDay.Gpu = null;
                        MaxMinInWeek.Gpu = null;
                        MaxMinInMonth.Gpu = null;
                    }

                    // When no HDDs are reported, HddHeat is set to null on all five records.
                    // RefreshMaxMinRecordFromData can later recreate it from a sample that has
                    // drives.
                    if (data != null && data.HDDs != null && data.HDDs.Length > 0)
                    {
                        // HDD heat
                        MaxMinPerRound.HddHeat = new MaxMinDouble[data.HDDs.Length];
                        MaxMinInHour.HddHeat = new MaxMinDouble[data.HDDs.Length];
                        MaxMinInDay.HddHeat = new MaxMinDouble[data.HDDs.Length];
                        MaxMinInWeek.HddHeat = new MaxMinDouble[data.HDDs.Length];
                        MaxMinInMonth.HddHeat = new MaxMinDouble[data.HDDs.Length];

                        // One loop fills all five arrays, using the same HDDs.Length that sized
                        // them.
                        for (int a = 0; a < data.HDDs.Length; a++)
                        {
                            MaxMinPerRound.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInHour.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInDay.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInWeek.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInMonth.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                        }
                    }
                    else
                    {
                        MaxMinPerRound.HddHeat = null;
                        MaxMinInHour.HddHeat = null;
                        MaxMinInDay.HddHeat = null;
                        MaxMinInWeek.HddHeat = null;
                        MaxMinInMonth.HddHeat = null;
                    }


                    if (data != null && data.Disks != null && data.Disks.Length > 0)
                    {
                        // Disk load
                        MaxMinPerRound.DiskLoad = new MaxMinDouble[data.Disks.Length];
                        MaxMinInHour.DiskLoad = new MaxMinDouble[data.Disks.Length];
                        MaxMinInDay.DiskLoad = new MaxMinDouble[data.Disks.Length];
                        MaxMinInWeek.DiskLoad = new MaxMinDouble[data.Disks.Length];
                        MaxMinInMonth.DiskLoad = new MaxMinDouble[data.Disks.Length];

                        for (int a = 0; a < data.Disks.Length; a++)
                        {
                            MaxMinPerRound.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInHour.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInDay.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInWeek.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                            MaxMinInMonth.DiskLoad[a] = new MaxMinDouble() { Min = -1 };
                        }
                    }
                    else
                    {
                        MaxMinPerRound.HddHeat = null;
                        MaxMinInHour.HddHeat = null;
                        MaxMinInDay.HddHeat = null;
                        MaxMinInWeek.HddHeat = null;
                        MaxMinInMonth.HddHeat = null;
                    }

                    MaxMinPerRound.RamLoad = new MaxMinDouble() { Min = -1 };
                    MaxMinInHour.RamLoad = new MaxMinDouble() { Min = -1 };
                    MaxMinInDay.RamLoad = new MaxMinDouble() { Min = -1 };
                    MaxMinInWeek.RamLoad = new MaxMinDouble() { Min = -1 };
                    MaxMinInMonth.RamLoad = new MaxMinDouble() { Min = -1 };

                    MaxMinPerRound.NetDownload = new MaxMinInt() { Min = -1 };
                    MaxMinInHour.NetDownload = new MaxMinInt() { Min = -1 };
                    MaxMinInDay.NetDownload = new MaxMinInt() { Min = -1 };
                    MaxMinInWeek.NetDownload = new MaxMinInt() { Min = -1 };
                    MaxMinInMonth.NetDownload = new MaxMinInt() { Min = -1 };

                    MaxMinPerRound.NetUpload = new MaxMinInt() { Min = -1 };
                    MaxMinInHour.NetUpload = new MaxMinInt() { Min = -1 };
                    MaxMinInDay.NetUpload = new MaxMinInt() { Min = -1 };
                    MaxMinInWeek.NetUpload = new MaxMinInt() { Min = -1 };
                    MaxMinInMonth.NetUpload = new MaxMinInt() { Min = -1 };

                    // As in the other builds, FanRPM on all five records is left alone when no
                    // mainboard fans are present.
                    if (data != null && data.MainBoard != null && data.MainBoard.Fans != null && data.MainBoard.Fans.Length > 0)
                    {
                        MaxMinPerRound.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];
                        MaxMinInHour.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];
                        MaxMinInDay.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];
                        MaxMinInWeek.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];
                        MaxMinInMonth.FanRPM = new MaxMinInt[data.MainBoard.Fans.Length + gpuCounts];

                        // The bound is recomputed each pass from Fans.Length + gpuCounts, the same
                        // value used for the allocation.
                        for (int a = 0; a < data.MainBoard.Fans.Length + gpuCounts; a++)
                        {
                            MaxMinPerRound.FanRPM[a] = new MaxMinInt() { Min = -1 };
                            MaxMinInHour.FanRPM[a] = new MaxMinInt() { Min = -1 };
                            MaxMinInDay.FanRPM[a] = new MaxMinInt() { Min = -1 };
                            MaxMinInWeek.FanRPM[a] = new MaxMinInt() { Min = -1 };
                            MaxMinInMonth.FanRPM[a] = new MaxMinInt() { Min = -1 };
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Folds one sample into a record. For each value, Max rises when the reading is larger.
        /// Min is first taken from the first reading other than -1, then lowered by any smaller
        /// reading other than -1. Stored values are rounded to two decimals, but comparisons use
        /// the raw reading. The record's array lengths decide how many devices are read, and the
        /// sample is indexed at the same positions, so both must list the same devices in the same
        /// order. Any exception stops the remaining groups for this sample and is only logged.
        /// </summary>
        private static void RefreshMaxMinRecordFromData(ref MaxMinStructure maxMinRecord, GraphDataCache data)
        {
            try
            {
                // Cpu is read without a null check. A null Cpu array throws here, and through the
                // catch nothing else is updated for this sample.
                for (int a = 0; a < maxMinRecord.Cpu.Length; a++)
                {
                    // Max has no sentinel. A -1 reading replaces it only if Max is below -1, so a
                    // missing reading never raises the maximum.
                    if (maxMinRecord.Cpu[a].Load.Max < data.CPUs[a].Load)
                    {
                        maxMinRecord.Cpu[a].Load.Max = Math.Round(data.CPUs[a].Load, 2);
                    }

                    // Example: Min is -1 and the reading is 37.456, so Min becomes 37.46. A later
                    // 35.0 passes the next test and becomes the new Min; a later -1 is ignored by
                    // both tests.
                    if (maxMinRecord.Cpu[a].Load.Min == -1 && data.CPUs[a].Load != -1)
                    {
                        maxMinRecord.Cpu[a].Load.Min = Math.Round(data.CPUs[a].Load, 2);
                    }

                    // This runs right after the seeding test, so a freshly seeded Min is compared
                    // with the same raw reading. Since 37.46 > 37.456, Min is written as 37.46
                    // again, which changes nothing.
                    if (maxMinRecord.Cpu[a].Load.Min > data.CPUs[a].Load && data.CPUs[a].Load != -1)
                    {
                        maxMinRecord.Cpu[a].Load.Min = Math.Round(data.CPUs[a].Load, 2);
                    }

                    // Temperature follows the same three rules as load.
                    if (maxMinRecord.Cpu[a].Temperature.Max < data.CPUs[a].Temperature)
                    {
                        maxMinRecord.Cpu[a].Temperature.Max = Math.Round(data.CPUs[a].Temperature, 2);
                    }

                    if (maxMinRecord.Cpu[a].Temperature.Min == -1 && data.CPUs[a].Temperature != -1)
                    {
                        maxMinRecord.Cpu[a].Temperature.Min = Math.Round(data.CPUs[a].Temperature, 2);
                    }

                    if (maxMinRecord.Cpu[a].Temperature.Min > data.CPUs[a].Temperature && data.CPUs[a].Temperature != -1)
                    {
                        maxMinRecord.Cpu[a].Temperature.Min = Math.Round(data.CPUs[a].Temperature, 2);
                    }
                }

                // Unlike Cpu, Gpu is null-checked; it is null when a build found no GPUs, and the
                // block is then skipped.
                if (maxMinRecord.Gpu != null)
                {
                    for (int a = 0; a < maxMinRecord.Gpu.Length; a++)
                    {
                        {
                            // GPU load comes from CoreLoad of the GPU at the same index.
                            if (maxMinRecord.Gpu[a].Load.Max < data.GPUs[a].CoreLoad)
                            {
                                maxMinRecord.Gpu[a].Load.Max = Math.Round(data.GPUs[a].CoreLoad, 2);
                            }

                            if (maxMinRecord.Gpu[a].Load.Min == -1 && data.GPUs[a].CoreLoad != -1)
                            {
                                maxMinRecord.Gpu[a].Load.Min = Math.Round(data.GPUs[a].CoreLoad, 2);
                            }

                            if (maxMinRecord.Gpu[a].Load.Min > data.GPUs[a].CoreLoad && data.GPUs[a].CoreLoad != -1)
                            {
                                maxMinRecord.Gpu[a].Load.Min = Math.Round(data.GPUs[a].CoreLoad, 2);
                            }

                            if (maxMinRecord.Gpu[a].Temperature.Max < data.GPUs[a].Temperature)
                            {
                                maxMinRecord.Gpu[a].Temperature.Max = Math.Round(data.GPUs[a].Temperature, 2);
                            }

                            if (maxMinRecord.Gpu[a].Temperature.Min == -1 && data.GPUs[a].Temperature != -1)
                            {
                                maxMinRecord.Gpu[a].Temperature.Min = Math.Round(data.GPUs[a].Temperature, 2);
                            }

                            if (maxMinRecord.Gpu[a].Temperature.Min > data.GPUs[a].Temperature && data.GPUs[a].Temperature != -1)
                            {
                                maxMinRecord.Gpu[a].Temperature.Min = Math.Round(data.GPUs[a].Temperature, 2);
                            }
                        }
                    }
                }

                // Here the sample decides. When it has drives but the record has no HddHeat array,
                // one is created on the spot, sized to the sample.
                if (data.HDDs != null && data.HDDs.Length > 0)
                {
                    if (maxMinRecord.HddHeat == null)
                    {
                        maxMinRecord.HddHeat = new MaxMinDouble[data.HDDs.Length];
                        for (int a = 0; a < maxMinRecord.HddHeat.Length; a++)
                        {
                            maxMinRecord.HddHeat[a] = new MaxMinDouble() { Min = -1 };
                            // Max is set to 0 explicitly for these lazily created entries.
                            maxMinRecord.HddHeat[a].Max = 0;
                        }
                    }

                    // The loop bound is the record's length, and data.HDDs is indexed with it. If
                    // the record has more entries than the sample, the out-of-range access ends
                    // this refresh through the catch.
                    for (int a = 0; a < maxMinRecord.HddHeat.Length; a++)
                    {
                        if (maxMinRecord.HddHeat[a].Max < data.HDDs[a].Temperature)
                        {
                            maxMinRecord.HddHeat[a].Max = Math.Round(data.HDDs[a].Temperature, 2);
                        }

                        if (maxMinRecord.HddHeat[a].Min == -1 && data.HDDs[a].Temperature != -1)
                        {
                            maxMinRecord.HddHeat[a].Min = Math.Round(data.HDDs[a].Temperature, 2);
                        }

                        if (maxMinRecord.HddHeat[a].Min > data.HDDs[a].Temperature && data.HDDs[a].Temperature != -1)
                        {
                            maxMinRecord.HddHeat[a].Min = Math.Round(data.HDDs[a].Temperature, 2);
                        }
                    }
                }

                // DiskLoad is not null-checked, but each index is checked against the sample's
                // disk count. A sample with fewer disks just leaves the extra entries unchanged.
                for (int a = 0; a < maxMinRecord.DiskLoad.Length; a++)
                {
                    if (data.Disks.Length > a)
                    {
                        // Disk values come from UsedSpace.
                        if (maxMinRecord.DiskLoad[a].Max < data.Disks[a].UsedSpace)
                        {
                            maxMinRecord.DiskLoad[a].Max = Math.Round(data.Disks[a].UsedSpace, 2);
                        }

                        if (maxMinRecord.DiskLoad[a].Min == -1 && data.Disks[a].UsedSpace != -1)
                        {
                            maxMinRecord.DiskLoad[a].Min = Math.Round(data.Disks[a].UsedSpace, 2);
                        }

                        if (maxMinRecord.DiskLoad[a].Min > data.Disks[a].UsedSpace && data.Disks[a].UsedSpace != -1)
                        {
                            maxMinRecord.DiskLoad[a].Min = Math.Round(data.Disks[a].UsedSpace, 2);
                        }
                    }
                }

                // RAM uses the sample's single Load value under the same three rules.
                if (maxMinRecord.RamLoad.Max < data.RAM.Load)
                {
                    maxMinRecord.RamLoad.Max = Math.Round(data.RAM.Load, 2);
                }

                if (maxMinRecord.RamLoad.Min == -1 && data.RAM.Load != -1)
                {
                    maxMinRecord.RamLoad.Min = Math.Round(data.RAM.Load, 2);
                }

                if (maxMinRecord.RamLoad.Min > data.RAM.Load && data.RAM.Load != -1)
                {
                    maxMinRecord.RamLoad.Min = Math.Round(data.RAM.Load, 2);
                }

                // Network values are copied as they are, with no rounding.
                if (maxMinRecord.NetUpload.Max < data.NetStatus.Upload)
                {
                    maxMinRecord.NetUpload.Max = data.NetStatus.Upload;
                }

                if (maxMinRecord.NetUpload.Min == -1 && data.NetStatus.Upload != -1)
                {
                    maxMinRecord.NetUpload.Min = data.NetStatus.Upload;
                }

                if (maxMinRecord.NetUpload.Min > data.NetStatus.Upload && data.NetStatus.Upload != -1)
                {
                    maxMinRecord.NetUpload.Min = data.NetStatus.Upload;
                }

                if (maxMinRecord.NetDownload.Max < data.NetStatus.Download)
                {
                    maxMinRecord.NetDownload.Max = data.NetStatus.Download;
                }

                if (maxMinRecord.NetDownload.Min == -1 && data.NetStatus.Download != -1)
                {
                    maxMinRecord.NetDownload.Min = data.NetStatus.Download;
                }

                if (maxMinRecord.NetDownload.Min > data.NetStatus.Download && data.NetStatus.Download != -1)
                {
                    maxMinRecord.NetDownload.Min = data.NetStatus.Download;
                }

                // Slots map by position, not by mainboard fan count. Slot 0 is the first fan of
                // the first CPU, slots 1 to GPUs.Length are the first fan of each GPU, and later
                // slots read MainBoard.Fans[a - GPUs.Length]. With 2 GPUs and 5 slots, a=3 reads
                // mainboard fan 1 and a=4 reads fan 2.
                for (int a = 0; a < maxMinRecord.FanRPM.Length; a++)
                {
                    if (a == 0)
                    {
                        // Needs CPUs[0] with at least one fan whenever the record has any fan
                        // slot; otherwise the index throws and the catch ends the refresh. The
                        // Max/Min comparisons use the speed cast to int, while the -1 tests use
                        // the uncast speed.
                        if (maxMinRecord.FanRPM[a].Max < (int)data.CPUs[0].Fans[0].Speed)
                        {
                            maxMinRecord.FanRPM[a].Max = (int)data.CPUs[0].Fans[0].Speed;
                        }

                        if (maxMinRecord.FanRPM[a].Min == -1 && data.CPUs[0].Fans[0].Speed != -1)
                        {
                            maxMinRecord.FanRPM[a].Min = (int)data.CPUs[0].Fans[0].Speed;
                        }

                        if (maxMinRecord.FanRPM[a].Min > (int)data.CPUs[0].Fans[0].Speed && data.CPUs[0].Fans[0].Speed != -1)
                        {
                            maxMinRecord.FanRPM[a].Min = (int)data.CPUs[0].Fans[0].Speed;
                        }
                    }
                    else if (a > 0 && a - 1 < data.GPUs.Length && data.GPUs.Length > 0)
                    {
                        // Slot a holds the first fan of GPU a - 1, so each GPU reached here needs
                        // a non-empty GpuFan array.
                        if (maxMinRecord.FanRPM[a].Max < (int)data.GPUs[a - 1].GpuFan[0].Speed)
                        {
                            maxMinRecord.FanRPM[a].Max = (int)data.GPUs[a - 1].GpuFan[0].Speed;
                        }

                        if (maxMinRecord.FanRPM[a].Min == -1 && data.GPUs[a - 1].GpuFan[0].Speed != -1)
                        {
                            maxMinRecord.FanRPM[a].Min = (int)data.GPUs[a - 1].GpuFan[0].Speed;
                        }

                        if (maxMinRecord.FanRPM[a].Min > (int)data.GPUs[a - 1].GpuFan[0].Speed && data.GPUs[a - 1].GpuFan[0].Speed != -1)
                        {
                            maxMinRecord.FanRPM[a].Min = (int)data.GPUs[a - 1].GpuFan[0].Speed;
                        }
                    }
                    else
                    {
                        // With no GPUs in the sample, q equals a, so slot 1 reads mainboard fan 1,
                        // and so on.
                        int q = a - data.GPUs.Length;
                        if (maxMinRecord.FanRPM[a].Max < (int)data.MainBoard.Fans[q].Speed)
                        {
                            maxMinRecord.FanRPM[a].Max = (int)data.MainBoard.Fans[q].Speed;
                        }

                        if (maxMinRecord.FanRPM[a].Min == -1 && data.MainBoard.Fans[q].Speed != -1)
                        {
                            maxMinRecord.FanRPM[a].Min = (int)data.MainBoard.Fans[q].Speed;
                        }

                        if (maxMinRecord.FanRPM[a].Min > (int)data.MainBoard.Fans[q].Speed && data.MainBoard.Fans[q].Speed != -1)
                        {
                            maxMinRecord.FanRPM[a].Min = (int)data.MainBoard.Fans[q].Speed;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Feeds only element 0 of DataListPerRound into MaxMinPerRound. An empty list leaves the
        /// record unchanged.
        /// </summary>
        public static void CheckMaxMinTempLoadPerRound()
        {
            try
            {
                if (AdvancedPanelDashboard.DataListPerRound.Count > 0)
                {
                    // Errors inside the refresh are caught there, so this catch only sees errors
                    // from reading the list itself.
                    RefreshMaxMinRecordFromData(ref MaxMinPerRound, AdvancedPanelDashboard.DataListPerRound[0]);
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Feeds only element 0 of DataListPerMin into MaxMinInHour, under the same empty-list
        /// rule.
        /// </summary>
        public static void CheckMaxMinTempLoadPerMinute()
        {
            try
            {
                if (AdvancedPanelDashboard.DataListPerMin.Count > 0)
                {
                    RefreshMaxMinRecordFromData(ref MaxMinInHour, AdvancedPanelDashboard.DataListPerMin[0]);
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Feeds every cached per-minute sample into MaxMinInHour, in list order. The refresh only
        /// widens ranges, so samples already counted change nothing when fed again. A failing
        /// sample is logged inside the refresh, and the loop moves on to the next one.
        /// </summary>
        public static void CheckAllPointsMaxMinTempLoadPerMinute()
        {
            try
            {
                if (AdvancedPanelDashboard.DataListPerMin.Count > 0)
                {
                    for (int i = 0; i < AdvancedPanelDashboard.DataListPerMin.Count; i++)
                    {
                        RefreshMaxMinRecordFromData(ref MaxMinInHour, AdvancedPanelDashboard.DataListPerMin[i]);
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Replays history records into the given record. Through ref, the caller can pass any of
        /// the static MaxMinStructure fields and see it updated in place, whether MaxMinStructure
        /// is a class or a struct.
        /// </summary>
        public static void CheckMaxMinTempLoadForHistory(ref MaxMinStructure maxMinRecord, List<GraphXMLStructure> historyList, int comparisonCounts)
        {
            try
            {
                for (int i = 0; i < historyList.Count; i++)
                {
                    // Stops one short of comparisonCounts: with comparisonCounts 5, entries 0 to 3
                    // are used, four in all. A value of 1 or less processes none.
                    if (i >= comparisonCounts - 1)
                    {
                        break;
                    }

                    // Starts null and is filled through the ref argument of the transfer call.
                    MyComputer dataFromXml = null;
                    TransferRecordAndData.TransferGraphRecordToData(historyList[i], ref dataFromXml);
                    // The converted snapshot is cloned into a GraphDataCache because the refresh
                    // reads that type, not MyComputer.
                    RefreshMaxMinRecordFromData(ref maxMinRecord, GraphDataCacheHelper.CloneGraphDataCache(dataFromXml));
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostMessage(exception.StackTrace, MessageType.Error);
            }
        }
    }
}
