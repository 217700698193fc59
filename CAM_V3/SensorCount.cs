/*
 * Fills a shared AllCount with hardware and device counts taken from a detected MyComputer
 * snapshot. SpecsSetting2 and DeviceSetting hold plain settable integers with no logic, and their
 * property names match the ones written on SpecsCount and DeviceCount. SetCountValue derives the
 * graph, spec and device counts in one pass. SetProductCount recomputes only the device counts.
 * Both write straight into the passed AllCount, so values set before an exception stay in place
 * and later ones keep their earlier values. An exception is posted as a UI message on the global
 * queue and is not rethrown.
 */
using CAMV2.Data.HardwareStructure;
using CAMV2.Properties;
using System;
namespace CAMV2
{
    /// <summary>
    /// Each property reads and writes its own backing field without checks, so negative or stale
    /// values are stored exactly as given.
    /// </summary>
    public class SpecsSetting2
    {
        private int mCount;
        public int MainBoardCount
        { get { return mCount; }
            set { mCount = value; }
        }
        private int coutCount;
        public int CpuCount
        {
            get { return coutCount; }
            set { coutCount = value; }
        }

        private int fuCount;
        

        public int FanCount
        {
            get { return fuCount; }
            set { fuCount = value; }
        }
        private int gCount;
        public int GpuCount { get { return gCount; } set { gCount = value; } }
        private int rCount;

        public int RamCount
        {
            get { return rCount; }
            set { rCount = value; }
        }
        private int hCount;
        public int HddCount
        {
            get { return hCount; }
            set { hCount = value; }
        }
        private int cCount;
        public int CaseCount
        {
            get { return cCount; }
            set { cCount = value; }
        }

        private int mbCount;
        public int MainBoardDataCount
        {
            get { return mbCount; }
            set { mbCount = value; }

        }
        private int coCount;
        public int CpuDataCount
        {
            get { return coCount; }
            set { coCount = value; }
        }
        private int fanCount;
        public int FanDataCount
        {
            get { return fanCount; }
            set { fanCount = value; }
        }

        private int gpCount;

        public int GpuDataCount
        {
            get { return gpCount; }
            set { gpCount = value; }
        }
        private int rmCount;
        public int RamDataCount
        {
            get { return rmCount; }
            set { rmCount = value; }
        }
        private int hdCount;
        public int HddDataCount
        {
            get { return hdCount; }
            set { hdCount = value; }
        }
        private int volCount;

        public int VoltagesDataCount 
        {
            get { return volCount; }
            set { volCount = value; }

        }
        private int bCount;
        public int BasicTypeCount
        {
            get { return bCount; }
            set { bCount = value; }

        }
        private int aCount;

        public int AdvancedTypeCount
        {
            get { return aCount; }
            set { aCount = value; }

        }


        /// <summary>
        /// Every count starts at zero, the int default, until a caller sets it.
        /// </summary>
        public SpecsSetting2()
        {

        }

    }
    /// <summary>
    /// Holds accessory device counts. DeviceLock is the only member that the SetCount methods add
    /// to instead of overwrite.
    /// </summary>
    public class DeviceSetting
    {
        private int gCount;

        public int GridPlusCount
        {
            get { return gCount; }
            set { gCount = value; }

        }
        private int krCount;

        public int KrakenCount
        {
            get { return krCount; }
            set { krCount = value; }
        }
        private int peCount;
        public int PrismCount
        {
            get { return peCount; }
            set { peCount = value; }
        }
        private int appCount;
        public int SentryAppCount
        {
            get { return appCount; }
            set { appCount = value; }
        }
        private int allCount;
        public int AllDeviceCount
        {
            get { return allCount; }
            set { allCount = value; }
        }
        /// <summary>
        /// This is a counter rather than a flag. Each call adds one for a missing GridFanHub array
        /// and one for a missing KrakenCooler array, and nothing here resets it, so repeated calls
        /// keep raising it.
        /// </summary>
        private int deviceLock;
        public int DeviceLock
        {
            get { return deviceLock; }
            set { deviceLock = value; }
        }


    }

    public class SetCount
    {
        /// <summary>
        /// Assignments run in order inside one try block. The first exception stops the rest, and
        /// every count already written keeps its new value.
        /// </summary>
        public static void SetCountValue(AllCount _allCount, MyComputer _data)
        {
            try
            {
                // CPUs and GPUs are read without null checks, so a null array throws here and
                // leaves almost everything unchanged.
                _allCount.GraphCount.CpuCount = _data.CPUs.Length;
                _allCount.GraphCount.GpuCount = _data.GPUs.Length;
                _allCount.GraphCount.RamCount = 1;

                _allCount.GraphCount.NetCount = 2;
                // When HDDs is null, HddCount is left untouched rather than set to zero, so it
                // keeps whatever an earlier call stored.
                if (_data.HDDs != null)
                    _allCount.GraphCount.HddCount = _data.HDDs.Length;
                // Only the first CPU's fans are counted. With an empty CPUs array this index
                // throws, which skips every later count, including the device counts.
                _allCount.GraphCount.FanCpuCount = _data.CPUs[0].Fans.Length;
                // This stores one less than the mainboard fan count, so 3 fans give 2 and no fans
                // give -1.
                _allCount.GraphCount.FanMainboardCount = _data.MainBoard.Fans.Length - 1;
                _allCount.GraphCount.HddDiskCount = _data.Disks.Length;


                _allCount.SpecsCount.MainBoardCount = 1;
                _allCount.SpecsCount.CpuCount = 1;
                _allCount.SpecsCount.FanCount = 1;
                _allCount.SpecsCount.GpuCount = _data.GPUs.Length;
                _allCount.SpecsCount.RamCount = 1;


                if (_data.HDDs != null)
                    _allCount.SpecsCount.HddCount = _data.HDDs.Length;
                _allCount.SpecsCount.CaseCount = 1;
                // The count is at least 3. For example, 2 sensors give 3 and 5 sensors give 5.
                _allCount.SpecsCount.MainBoardDataCount = _data.MainBoard.Temperature.Length > 3 ? _data.MainBoard.Temperature.Length : 3;
                _allCount.SpecsCount.CpuDataCount = _data.CPUs.Length;
                if (_data.GPUs.Length > 0)
                {
                    // The first GPU alone decides the multiplier for every GPU. Two GPUs give 16
                    // when the first is Nvidia and 6 otherwise.
                    if (_data.GPUs[0].IsNvidia)
                        _allCount.SpecsCount.GpuDataCount = 8 * _data.GPUs.Length;
                    else
                        _allCount.SpecsCount.GpuDataCount = 3 * _data.GPUs.Length;
                }
                else
                    _allCount.SpecsCount.GpuDataCount = 0;
                _allCount.SpecsCount.RamDataCount = 1;
                if (_data.HDDs != null)
                    _allCount.SpecsCount.HddDataCount = _data.HDDs.Length;
                _allCount.SpecsCount.VoltagesDataCount = 1;
                _allCount.SpecsCount.BasicTypeCount = 6;
                _allCount.SpecsCount.AdvancedTypeCount = 5;
                // The inner try keeps a GPU with a null GpuFan array from aborting the whole
                // method. In that case FanGpuCount falls back to zero.
                try
                {
                    _allCount.GraphCount.FanGpuCount = 0;
                    for (int gpu = 0; gpu < _data.GPUs.Length; gpu++)
                    {
                        _allCount.GraphCount.FanGpuCount += _data.GPUs[gpu].GpuFan.Length;
                    }
                }
                catch
                {
                    _allCount.GraphCount.FanGpuCount = 0;
                    // These totals are computed here and again after the catch with the same
                    // result, so they hold on both paths.
                    _allCount.SpecsCount.FanDataCount = _allCount.GraphCount.FanCpuCount + _allCount.GraphCount.FanGpuCount;
                    _allCount.GraphCount.FanCpuAndGpu = _allCount.GraphCount.FanCpuCount +
                                                                    _allCount.GraphCount.FanGpuCount;
                }
                // The total is CPU fans plus all GPU fans. For example, 1 CPU fan and GPUs with 2
                // and 1 fans give 4.
                _allCount.SpecsCount.FanDataCount = _allCount.GraphCount.FanCpuCount + _allCount.GraphCount.FanGpuCount;
                _allCount.GraphCount.FanCpuAndGpu = _allCount.GraphCount.FanCpuCount +
                                                                _allCount.GraphCount.FanGpuCount;

                // Counts are reset first, so a null source array leaves its count at zero instead
                // of an earlier value. A null HuePlusLed does not add to DeviceLock.
                _allCount.DeviceCount.GridPlusCount = 0;
                _allCount.DeviceCount.KrakenCount = 0;
                _allCount.DeviceCount.PrismCount = 0;
                if (_data.HuePlusLed != null)
                    _allCount.DeviceCount.PrismCount = _data.HuePlusLed.Length;
                if (_data.GridFanHub != null)
                    _allCount.DeviceCount.GridPlusCount = _data.GridFanHub.Length;
                else
                    _allCount.DeviceCount.DeviceLock += 1;
                if (_data.KrakenCooler != null)
                    _allCount.DeviceCount.KrakenCount = _data.KrakenCooler.Length;
                else
                    _allCount.DeviceCount.DeviceLock += 1;
                // The leading 1 is added on top of the accessory counts. For example, 1 fan hub,
                // no cooler and 2 LED controllers give 4.
                _allCount.DeviceCount.AllDeviceCount = 1 +
                                                            _allCount.DeviceCount.GridPlusCount +
                                                            _allCount.DeviceCount.KrakenCount +
                                                            _allCount.DeviceCount.PrismCount;
            }
            catch (Exception e)
            {
                // Only the stack trace is posted, not the exception message.
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace, Hardware.Detect.MessageType.UIMessage);
            }
        }
        /// <summary>
        /// Refreshes only the device counts. It leaves the graph and spec counts alone and follows
        /// the same rules as the device block in SetCountValue.
        /// </summary>
        public static void SetProductCount(AllCount _allCount, MyComputer _data)
        {

            // These resets sit outside the try, so they take effect even when a later step throws.
            _allCount.DeviceCount.GridPlusCount = 0;
            _allCount.DeviceCount.KrakenCount = 0;
            _allCount.DeviceCount.PrismCount = 0;
            try
            {
                if (_data.HuePlusLed != null)
                    _allCount.DeviceCount.PrismCount = _data.HuePlusLed.Length;
                if (_data.GridFanHub != null)
                    _allCount.DeviceCount.GridPlusCount = _data.GridFanHub.Length;
                else
                    _allCount.DeviceCount.DeviceLock += 1;
                if (_data.KrakenCooler != null)
                    _allCount.DeviceCount.KrakenCount = _data.KrakenCooler.Length;
                else
                    _allCount.DeviceCount.DeviceLock += 1;
                _allCount.DeviceCount.AllDeviceCount = 1 +
                                                            _allCount.DeviceCount.GridPlusCount +
                                                            _allCount.DeviceCount.KrakenCount +
                                                            _allCount.DeviceCount.PrismCount;
            }
            catch (Exception e)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(e.StackTrace, Hardware.Detect.MessageType.UIMessage);
            }
        }
    }

}
