/*
 * Collects a live snapshot of this PC's hardware into the public MyComputer object _aComputer. It
 * reads OpenHardwareMonitor sensors through _myComputer and a CPUIDSDK instance through _cpuid,
 * and also uses WMI, DriveInfo, network interfaces and a kernel trace session. Callers construct
 * Computer, hand it the SDK with SetSDK, call BuildAllComponents once to open OpenHardwareMonitor
 * and size the CPU, mainboard, RAM, GPU and network parts, optionally start RunNetProcess, then
 * call Update repeatedly; Update does nothing until SetSDK has stored a non-null SDK. Kernel TCP
 * callbacks add per-process byte counts to the shared _pendingData list, which
 * CheckProcessNetStatus turns into speeds at the end of each Update. Nearly every method catches
 * its own exceptions and posts them to GlobalMessageQueue, and missing readings appear as -1, "-1"
 * or "N/A" rather than as errors.
 */
using Microsoft.Diagnostics.Tracing;
using Microsoft.Diagnostics.Tracing.Parsers;
using Microsoft.Diagnostics.Tracing.Parsers.Kernel;
using Microsoft.Diagnostics.Tracing.Session;
using OpenHardwareMonitor.Hardware;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using CAMV2.Data.HardwareStructure;
using CAMV2.Core.XMLRecord;
namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// detect all pc parts.
    /// </summary>
    public class HardwareDetector {

        /// <summary>
        /// String constants compared with the ToString() of OpenHardwareMonitor SensorType and
        /// HardwareType enum values and with sensor names. Where they are matched against enum
        /// names, such as Temperature, Fan, Load, Clock, Power, CPU, Mainboard, GpuAti and
        /// GpuNvidia, the spelling must equal the enum member name exactly or the comparisons
        /// silently stop matching.
        /// </summary>
        public class HWNames {
            public const string Mainboard = "Mainboard";
            public const string CPU = "CPU";
            public const string HDD = "HDD";
            public const string Load = "Load";
            public const string Temperature = "Temperature";
            public const string Fan = "Fan";
            public const string Clock = "Clock";
            public const string Power = "Power";
            public const string RAM = "RAM";
            public const string Data = "Data";
            public const string Voltage = "Voltage";
            public const string SensorTag = "<SensorType>";
            public const string HardwareTag = "<HardwareType>";
            public const string EndTag = "<END>";
            public const string SuperIO = "SuperIO";
            public const string GpuNvidia = "GpuNvidia";
            public const string GpuAti = "GpuAti";
            /// <summary>
            /// Compared with a sensor Name rather than a SensorType, so it must match the package
            /// power sensor's display name exactly.
            /// </summary>
            public const string CPUPackage = "CPU Package";
        }

        /// <summary>
        /// Owns both the OpenHardwareMonitor Computer (_myComputer) and the snapshot (_aComputer).
        /// Its Build methods allocate the snapshot's arrays and its Update methods write readings
        /// into them in place, so a reader of _aComputer sees values change between calls without
        /// the object being replaced.
        /// </summary>
        public class Computer {

            /// <summary>
            /// The snapshot every Build and Update method writes into. Update methods index its
            /// arrays by position (CPU core, GPU, RAM slot, HDD, disk), so the matching Build
            /// method must have sized an array before the Update method for that part runs.
            /// </summary>
            public CAMV2.Data.HardwareStructure.MyComputer _aComputer = new CAMV2.Data.HardwareStructure.MyComputer();
            /// <summary>
            /// Result of _cpuid.UpdateSensor, keyed first by a device group (the "MB" key is read
            /// for the mainboard) and then by sensor name; element 0 of each double array is the
            /// value used.
            /// </summary>
            private Dictionary<string, Dictionary<string, double[]>> _cpuidDataDictionary = new Dictionary<string, Dictionary<string, double[]>>();
            /// <summary>
            /// Result of _cpuid.UpdateSensorTemperature; the outer keys are device names matched
            /// against HDD names in GetHDDTempFromCPUID, and element 0 of the first inner array is
            /// taken as that drive's temperature.
            /// </summary>
            private Dictionary<string, Dictionary<string, double[]>> _cpuidTemperatureDictionary = new Dictionary<string, Dictionary<string, double[]>>();
            /// <summary>
            /// Result of _cpuid.GetMainboardFanData; the "MB" entry maps fan names to arrays whose
            /// element 0 becomes a mainboard fan speed.
            /// </summary>
            private Dictionary<string, Dictionary<string, double[]>> _cpuidMainBoardFanDictionary = new Dictionary<string, Dictionary<string, double[]>>();
            /// <summary>
            /// The kernel trace session currently open in RunNetProcess. The monitor loop assigns a
            /// new session on each pass, and the three-hour timer task stops whichever session is
            /// held here at that moment.
            /// </summary>
            private TraceEventSession s_kernelSession;
            /// <summary>
            /// Set by BuildHDD to the number of non-USB drives found by WMI.
            /// </summary>
            private int _previHDDcounts = 0;
            /// <summary>
            /// Number of fixed, ready, non-CDFS drives that _aComputer.Disks was last sized for;
            /// Update compares it with a fresh DiskCounts() to decide whether to rebuild the disk
            /// array.
            /// </summary>
            private int _previDiskCounts = 0;
            /// <summary>
            /// True until the first CheckProcessNetStatus call, which reports zero traffic for that
            /// call and then clears it.
            /// </summary>
            private bool _ifProcessNetStatusFirstRun = true;
            /// <summary>
            /// Refilled on each UpdateDiskPart1 run, one slot per counted drive, from the cached
            /// counters below or with new ones.
            /// </summary>
            private PerformanceCounter[] _diskReadCounter = null;
            private PerformanceCounter[] _diskWriteCounter = null;
            private CPUIDSDK _cpuid = null;
            /// <summary>
            /// Makes the laptop check in Update run only on the first call that gets past the early
            /// returns.
            /// </summary>
            private bool _ifFirstRun = true;
            /// <summary>
            /// Lets UpdateHDD build and name the HDD array only once; after that the array keeps
            /// its size even if drives are added.
            /// </summary>
            private bool _onlyRunOnce = true;
            public OpenHardwareMonitor.Hardware.Computer _myComputer = new OpenHardwareMonitor.Hardware.Computer();
            /// <summary>
            /// Shared by all instances: entries loaded in the background by IsMobieGpus and matched
            /// as substrings of GPU names.
            /// </summary>
            static List<string> _mobileGpus = new List<string>();
            static object _lock = new object();
            /// <summary>
            /// Serializes the drive loop of UpdateDiskPart1, which fills the shared counter caches
            /// and the Disks array.
            /// </summary>
            static object _lockUpdateDiskPart1 = new object();
            /// <summary>
            /// Per-process TCP traffic entries. Kernel trace callbacks add to it from the trace
            /// thread while CheckProcessNetStatus reads and resets it from the Update caller; the
            /// list object itself is the lock used for adding, removing and the speed calculation.
            /// </summary>
            List<CAMV2.Data.HardwareStructure.TcpDataReportArgs> _pendingData = new List<TcpDataReportArgs>();
            /// <summary>
            /// Cached mobile-GPU answer shared by all instances: empty until the lookup table is
            /// ready, then "1" or "0"; UpdateGPU stores only a non-empty answer, so the lookup is
            /// repeated until the table has loaded.
            /// </summary>
            static string _isMobileGPU = string.Empty;
            /// <summary>
            /// Set by the background sync in IsMobieGpus once the list has been filled; IsMobieGpus
            /// returns an empty string until then.
            /// </summary>
            static bool _mobileGPUDatabaseReady = false;
            /// <summary>
            /// Set before the background sync starts and never cleared in this class, so at most
            /// one sync task is started per process, whether it succeeds or not.
            /// </summary>
            static bool _mobileGPUSyncing = false;
            /// <summary>
            /// SPD module manufacturers from the SDK, fetched again on each UpdateRAM call until a
            /// non-empty array comes back, then kept.
            /// </summary>
            string[] _ramManufacturers = null;
            /// <summary>
            /// Checked by UpdateMainboardDataWithCpuid, which reads the SDK sensor dictionaries
            /// only while it is 0, and by GetHDDTempFromCPUID, which skips HDD temperatures while
            /// it is 1.
            /// </summary>
            int _cpuidSdkGetDataCounter = 0;
            /// <summary>
            /// Cycles through 0 to 4 in GetHDDTempFromCPUID so HDD temperatures are read from the
            /// SDK on one call in every five.
            /// </summary>
            int _cpuidSdkGetTemperatureCounter = 0;

            /// <summary>
            /// Static, so the one-second MiscUnitWork loop is started once per process by the first
            /// Update call, no matter how many Computer instances exist.
            /// </summary>
            static Task _miscUnitWorkTask = null;
            Dictionary<int, long> _gpuCounters = new Dictionary<int, long>();
            /// <summary>
            /// Performance counters cached by drive root name such as "C:\", so later
            /// UpdateDiskPart1 runs reuse the same counter objects and their running rate state
            /// instead of creating new ones.
            /// </summary>
            Dictionary<string, PerformanceCounter> _cachedDiskReadCounter = new Dictionary<string, PerformanceCounter>();
            Dictionary<string, PerformanceCounter> _cachedDiskWriteCounter = new Dictionary<string, PerformanceCounter>();
            /// <summary>
            /// Starts far in the past so the first UpdateDiskPart1 call passes its one-hour check.
            /// </summary>
            DateTime _lastDiskStateUpdate = new DateTime(2000,1,1);
            /// <summary>
            /// MinValue makes the first UpdateHDD pass load SMART data immediately.
            /// </summary>
            DateTime _lastSmartDataLoaded = DateTime.MinValue;
            /// <summary>
            /// Device selection returned once by _cpuid.GetInterestDevice in Update and passed to
            /// the SDK temperature, GPU and voltage reads; null until the first Update call that
            /// reaches that point.
            /// </summary>
            Dictionary<uint, List<int>> sdkIndex = null;
            /// <summary>
            /// Starts a background task that waits 90 seconds before subscribing to network address
            /// changes, so changes during that first period do not reach
            /// NetworkChange_NetworkAddressChanged. It also hooks process exit to close
            /// OpenHardwareMonitor and stamps the snapshot's update time.
            /// </summary>
            public Computer() {
                Action _callNetMonWorkByDelay = () => {
                    try {
                        Thread.Sleep(90 * 1000);
                        System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
                    } catch (Exception ex) {
                        GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                    }
                };
                Task.Run(_callNetMonWorkByDelay);
                // The handler runs when the process exits normally and closes the
                // OpenHardwareMonitor Computer.
                AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);
                _aComputer.LastUpdateTime = System.DateTime.Now;
            }

            /// <summary>
            /// while app exit ,SDK is closies
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void CurrentDomain_ProcessExit(object sender, EventArgs e) {
                try {
                    // Close releases what Open acquired in SetHardwareEnable; a failure is posted
                    // rather than thrown so process exit is not interrupted.
                    _myComputer.Close();
                } catch (Exception ex) {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                }
                try {
                } catch (Exception ex) {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                    _cpuid.Close();
                }
            }

            /// <summary>
            /// Runs on a system thread whenever an address changes, at the same time as Update may
            /// be running, and rewrites the NetStatus host and public IP fields.
            /// </summary>
            void NetworkChange_NetworkAddressChanged(object sender, EventArgs e) {
                this.GetIpAddress(_aComputer);
                this.GetPublicIP(_aComputer);
            }

            /// <summary>
            /// Stores the SDK that Update requires; Update returns immediately while _cpuid is
            /// null. When the first command-line argument is exactly "-dump", it starts a
            /// background task that waits 25 seconds and, only if ChipsetRecord.json does not
            /// exist, deletes any old hwinfo.hwt and asks the SDK to write a new dump under that
            /// name. Both paths are relative to the current working directory.
            /// </summary>
            public void SetSDK(CPUIDSDK sdk) {
                _cpuid = sdk;
                string[] arg = Environment.GetCommandLineArgs();
                if(arg.Length > 1 && arg[1] == "-dump")
                {
                    Action t = () => {
                        Thread.Sleep(25000);
                        try {
                            // The dump is skipped entirely when this file is present, even with
                            // the "-dump" argument.
                            if(!File.Exists("ChipsetRecord.json"))
                            {
                            if(File.Exists("hwinfo.hwt"))
                                File.Delete("hwinfo.hwt");
                            Thread.Sleep(200);
                            _cpuid.GenerateDump("hwinfo.hwt");
                            }
                        }
                        catch(Exception ex) {
                        GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                        CAMV2.Core.XMLRecord.ErrorXMLProcess.ExceptionForClient(ex);
                    }
                };
                    Task.Run(t);
                }
            }

            /// <summary>
            /// Allocates one CPU entry per core, but only when the array is missing or its length
            /// differs from coreCounts. For example, a second call with 8 when 8 entries exist
            /// keeps the old entries and their readings. Each entry gets exactly one Fan, which
            /// UpdateCpu later fills from mainboard fan 0.
            /// </summary>
            private void BuildCPU(int coreCounts) {
                try {
                    if (_aComputer.CPUs == null || _aComputer.CPUs.Length != coreCounts) {
                        _aComputer.CPUs = new CAMV2.Data.HardwareStructure.CPU[coreCounts];
                        for (int i = 0; i < coreCounts; i++) {
                            _aComputer.CPUs[i] = new CAMV2.Data.HardwareStructure.CPU();
                            _aComputer.CPUs[i].Fans = new CAMV2.Data.HardwareStructure.Fan[1];
                            for (int f = 0; f < 1; f++) { _aComputer.CPUs[i].Fans[f] = new CAMV2.Data.HardwareStructure.Fan(); }
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildCPU Failed", ex, -1);
                }
            }

            /// <summary>
            /// Always replaces the GPU array. fanCount holds one GPU index per fan sensor, as
            /// filled by GetComponents, so [0, 0, 1] gives GPU 0 two fans and GPU 1 one fan, each
            /// starting at speed -1. A GPU whose index does not appear still gets one Fan with its
            /// default speed, so UpdateGPU can always index GpuFan[0].
            /// </summary>
            private void BuildGPU(int gpuCount, List<int> fanCount) {
                try {
                    _aComputer.GPUs = new CAMV2.Data.HardwareStructure.GPU[gpuCount];
                    for (int i = 0; i < gpuCount; i++) {
                        _aComputer.GPUs[i] = new CAMV2.Data.HardwareStructure.GPU();
                        if (fanCount.Contains(i)) {
                            //Calculate same elements.
                            int SubElementCounts = 0;
                            for (int j = 0; j < fanCount.Count; j++) if (fanCount[j] == i)
                                    SubElementCounts++;

                            _aComputer.GPUs[i].GpuFan = new CAMV2.Data.HardwareStructure.Fan[SubElementCounts];
                            for (int j = 0; j < SubElementCounts; j++) {
                                _aComputer.GPUs[i].GpuFan[j] = new CAMV2.Data.HardwareStructure.Fan();
                                _aComputer.GPUs[i].GpuFan[j].Speed = -1.0;
                            }
                        } else {
                            _aComputer.GPUs[i].GpuFan = new CAMV2.Data.HardwareStructure.Fan[1];
                            _aComputer.GPUs[i].GpuFan[0] = new CAMV2.Data.HardwareStructure.Fan();
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildGPU Failed", ex, -1);
                }
            }

            /// <summary>
            /// Rebuilds the mainboard only when it is missing or has no chipset yet. ChipSet and
            /// SouthBridge are set to null so UpdateMainboardDataWithCpuid queries them again; once
            /// that method stores a model or "N/A", later calls here leave the mainboard alone.
            /// </summary>
            private void BuildMainBoard(int temperatureCounts, int fanCount) {
                try {
                    if (_aComputer.MainBoard == null || string.IsNullOrEmpty(_aComputer.MainBoard.ChipSet)) {
                        _aComputer.MainBoard = new CAMV2.Data.HardwareStructure.MainBoard();
                        _aComputer.MainBoard.ChipSet = null;
                        _aComputer.MainBoard.SouthBridge = null;
                        _aComputer.MainBoard.Temperature = new double[temperatureCounts];
                        _aComputer.MainBoard.VoltageName = new string[] {
                        "Voltage"
                    };
                        _aComputer.MainBoard.VoltageValue = new string[] {
                        "-1"
                    };

                        for (int i = 0; i < temperatureCounts; i++) {
                            _aComputer.MainBoard.Temperature[i] = 0.0;
                        }

                        // With no temperature sensors the array holds a single -1 instead of being
                        // empty, so readers always find at least one element.
                        if (!(temperatureCounts > 0))
                            _aComputer.MainBoard.Temperature = new double[] { -1.0 };

                        if (fanCount > 0) {
                            _aComputer.MainBoard.Fans = new CAMV2.Data.HardwareStructure.Fan[fanCount];
                            for (int i = 0; i < fanCount; i++) {
                                _aComputer.MainBoard.Fans[i] = new CAMV2.Data.HardwareStructure.Fan { Speed = -1.0 };
                            }
                        }
                        else {
                            _aComputer.MainBoard.Fans = new CAMV2.Data.HardwareStructure.Fan[1];

                            for (int i = 0; i < 1; i++) {
                                _aComputer.MainBoard.Fans[i] = new CAMV2.Data.HardwareStructure.Fan { Speed = -1.0 };
                            }
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildMainBoard Failed", ex, -1);
                }
            }

            /// <summary>
            /// Creates NetStatus with empty lists. GetIpAddress returns early and MiscUnitWork and
            /// CheckProcessNetStatus fail while NetStatus is null, so this must run before network
            /// data can appear.
            /// </summary>
            private void BuildNetwork() {
                try {
                    _aComputer.NetStatus = new CAMV2.Data.HardwareStructure.Network();
                    _aComputer.NetStatus.NetworkList = new List<string>();
                    _aComputer.NetStatus.NetUseOfCpuProcess = new List<TcpDataReportArgs>();
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildNetwork Failed", ex, -1);
                }
            }

            /// <summary>
            /// Sizes the RAM slots from RamCount, rebuilding only when there is no RAM object or
            /// the slot count differs. When RamCount returns 0 the array is empty, and UpdateRAM's
            /// reads of RamSlot[0] then throw into its catch.
            /// </summary>
            private void BuildRAM() {
                try {
                    int ramCount = RamCount();
                    if (_aComputer.RAM == null || _aComputer.RAM.RamSlot.Length != ramCount) {
                        _aComputer.RAM = new CAMV2.Data.HardwareStructure.RAM();
                        _aComputer.RAM.RamSlot = new CAMV2.Data.HardwareStructure.Slot[ramCount];

                        for (int i = 0; i < ramCount; i++) {
                            _aComputer.RAM.RamSlot[i] = new CAMV2.Data.HardwareStructure.Slot();
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildRAM Failed", ex, -1);
                }
            }

            /// <summary>
            /// Counts WMI Win32_DiskDrive rows whose interface type is not USB by iterating the
            /// results, and returns 0 if the query fails.
            /// </summary>
            private int GetHDDCounts() {
                try {
                    ManagementObjectSearcher s = new ManagementObjectSearcher("select * from Win32_DiskDrive where InterfaceType!='USB'");
                    int i = 0;
                    foreach (ManagementObject mo in s.Get()) {
                        i++;
                    }
                    return i;
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("GetHDDCounts fail", ex, -1);
                    return 0;
                }
            }

            /// <summary>
            /// UpdateHDD returns at once while this is false. SetHardwareEnable sets it to false,
            /// so a call with true only lasts if it comes after BuildAllComponents.
            /// </summary>
            public void EnableHddDector(bool enable) {
                _myComputer.HDDEnabled = enable;
            }

            /// <summary>
            /// Allocates one empty HDD entry per non-USB drive and records the count; UpdateHDD
            /// fills names and sizes right after calling this.
            /// </summary>
            private void BuildHDD() {
                try {
                    int counts = GetHDDCounts();
                    _aComputer.HDDs = new CAMV2.Data.HardwareStructure.HDD[counts];
                    _previHDDcounts = counts;
                    for (int i = 0; i < counts; i++) {
                        _aComputer.HDDs[i] = new CAMV2.Data.HardwareStructure.HDD();
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildHDD Failed", ex, -1);
                }
            }

            /// <summary>
            /// Sizes Disks from DiskCounts and fills every slot with an empty Disk; UpdateDiskPart1
            /// then fills them in drive order.
            /// </summary>
            private void BuildDisk() {
                try {
                    _previDiskCounts = DiskCounts();
                    _aComputer.Disks = new CAMV2.Data.HardwareStructure.Disk[_previDiskCounts];
                    int diskCounts = 0;
                    for (int i = 0; i < _previDiskCounts; i++) {
                        _aComputer.Disks[diskCounts] = new CAMV2.Data.HardwareStructure.Disk();
                        diskCounts++;
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildDisk Failed", ex, -1);
                }
            }

            /// <summary>
            /// Returns without work while less than an hour has passed since _lastDiskStateUpdate.
            /// Otherwise it walks the fixed, ready, non-CDFS drives in GetDrives order, giving each
            /// a LogicalDisk read and write byte counter, reused from the cache when one exists for
            /// that drive, and filling the next Disks slot with name, format, type, free and total
            /// size and percent used. The slot index advances only after a drive succeeds.
            /// </summary>
            private void UpdateDiskPart1() {
                try {
                    if (DateTime.Now - _lastDiskStateUpdate < TimeSpan.FromHours(1))
                        return;
                    int diskcounts = 0;
                    _diskReadCounter = new PerformanceCounter[_previDiskCounts];
                    _diskWriteCounter = new PerformanceCounter[_previDiskCounts];
                    if (diskcounts == 2)
                        diskcounts = 1;

                    bool aquired = false;
                    object lockranger = null;
                    try {
                        // This overload of Monitor.Enter sets the flag only once the lock is held,
                        // so the finally block releases it only if it was actually taken.
                        Monitor.Enter(lockranger = _lockUpdateDiskPart1, ref aquired);
                        foreach (DriveInfo drive in DriveInfo.GetDrives()) {
                            // A failure on one drive, including a drive beyond the length of the
                            // Disks array, is swallowed here so the remaining drives are still
                            // processed.
                            try {
                                if (drive.IsReady && drive.DriveFormat != "CDFS" && drive.DriveType == DriveType.Fixed) {
                                    if (!_cachedDiskReadCounter.ContainsKey(drive.Name.ToString())) {
                                        _diskReadCounter[diskcounts] = new PerformanceCounter();
                                        _diskWriteCounter[diskcounts] = new PerformanceCounter();
                                        _diskReadCounter[diskcounts].CategoryName = "LogicalDisk";
                                        _diskReadCounter[diskcounts].CounterName = "Disk Read Bytes/sec";
                                        _diskWriteCounter[diskcounts].CategoryName = "LogicalDisk";
                                        _diskWriteCounter[diskcounts].CounterName = "Disk Write Bytes/sec";
                                        // Counter instances are named by drive letter and colon,
                                        // such as "C:", built from the first character of the root
                                        // path.
                                        _diskReadCounter[diskcounts].InstanceName = drive.Name[0] + ":";
                                        _diskWriteCounter[diskcounts].InstanceName = drive.Name[0] + ":";
                                        _cachedDiskReadCounter.Add(drive.Name, _diskReadCounter[diskcounts]);
                                        _cachedDiskWriteCounter.Add(drive.Name, _diskWriteCounter[diskcounts]);
                                    }
                                    else {
                                        _diskReadCounter[diskcounts] = _cachedDiskReadCounter[drive.Name];
                                        _diskWriteCounter[diskcounts] = _cachedDiskWriteCounter[drive.Name];
                                    }
                                    _aComputer.Disks[diskcounts].StatusOK = drive.IsReady;
                                    if (drive.IsReady) {
                                        _aComputer.Disks[diskcounts].DiskName = drive.Name.ToString();
                                        _aComputer.Disks[diskcounts].DiskFromat = drive.DriveFormat.ToString();
                                        _aComputer.Disks[diskcounts].DiskType = drive.DriveType.ToString();
                                        // The integer divisions truncate to whole MiB before the
                                        // final division by 1024.0. For example, 536,870,912,000
                                        // free bytes become 512,000 MiB and then 500 GB. Used
                                        // space is then (1 - 200 / 500) * 100 = 60 for 200 GB free
                                        // of 500 GB.
                                        _aComputer.Disks[diskcounts].AvailableGB = Math.Round(drive.AvailableFreeSpace / 1024 / 1024 / 1024.0, 2);
                                        _aComputer.Disks[diskcounts].TotalGB = Math.Round(drive.TotalSize / 1024 / 1024 / 1024.0, 2);
                                        _aComputer.Disks[diskcounts].UsedSpace = (1.0 - (_aComputer.Disks[diskcounts].AvailableGB / _aComputer.Disks[diskcounts].TotalGB)) * 100.0;
                                        // The first NextValue call on a rate counter returns 0 and
                                        // only sets the baseline, so these calls prime the
                                        // counters for later reads.
                                        _diskReadCounter[diskcounts].NextValue();
                                        _diskWriteCounter[diskcounts].NextValue();
                                        diskcounts++;
                                    }
                                }
                            } catch {
                            }
                        }
                    }
                    finally {
                        if (aquired)
                            Monitor.Exit(lockranger);
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("UpdateDiskPart1 Failed", ex, -1);
                }
            }

            /// <summary>
            /// Only GPU 0 receives the name; when no GPU array exists the call does nothing.
            /// </summary>
            private void SetGpuAppName(string gpuApp) {
                if (_aComputer.GPUs != null && _aComputer.GPUs.Length > 0) {
                    _aComputer.GPUs[0].GpuAppName = gpuApp;
                }
            }

            /// <summary>
            /// Strips trailing space characters only, not tabs or other whitespace; for example
            /// "Model   " becomes "Model". Null and empty strings come back unchanged.
            /// </summary>
            string RemoveSpaceInTail(string words) {
                try {
                    if (words != null && words != string.Empty && words.Length > 0) {
                        while (words.Length > 0 && words[words.Length - 1] == ' ') {
                            words = words.Remove(words.Length - 1);
                        }
                    }
                    return words;
                }
                catch (Exception ex) {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                    return words;
                }
            }

            /// <summary>
            /// Reads HDD temperatures from the SDK on one call in five. The counter is checked
            /// before it is incremented, and it wraps from 5 to 0, so a read happens only when it
            /// equals 1: on the 2nd, 7th, 12th call and so on. Each HDD is first set to -1, then
            /// matched against the remaining SDK device names.
            /// </summary>
            private void GetHDDTempFromCPUID() {
                try {
                    if (_cpuidSdkGetTemperatureCounter == 1 && _cpuidSdkGetDataCounter != 1) {
                        _cpuidTemperatureDictionary = _cpuid.UpdateSensorTemperature();
                        List<string> hddNameList = new List<string>();
                        if (_cpuidTemperatureDictionary != null) {
                            hddNameList = _cpuidTemperatureDictionary.Keys.ToList();
                            for (int i = 0; i < _aComputer.HDDs.Length; i++) {
                                _aComputer.HDDs[i].Temperature = -1;

                                for (int j = 0; j < hddNameList.Count; j++) {
                                    // SDK device names are taken as text after the first comma;
                                    // when there is no comma, IndexOf gives -1 and Remove(0, 0)
                                    // keeps the whole name.
                                    string sdkHDDName = hddNameList[j].Remove(0, hddNameList[j].IndexOf(",") + 1);
                                    sdkHDDName = RemoveSpaceInTail(sdkHDDName);
                                    // A match works in either direction: the full SDK key contains
                                    // the HDD name, or the HDD name contains the trimmed SDK name.
                                    if (hddNameList[j].Contains(_aComputer.HDDs[i].Name) || _aComputer.HDDs[i].Name.Contains(sdkHDDName)) {
                                        // Only the first sensor of the matched device is used; its
                                        // element 0 becomes the drive temperature.
                                        foreach (var item in _cpuidTemperatureDictionary[hddNameList[j]]) {
                                            _aComputer.HDDs[i].Temperature = item.Value[0];
                                            break;
                                        }
                                        // The matched key is removed from the list, so two HDDs
                                        // cannot take their temperatures from the same SDK device
                                        // in one pass.
                                        hddNameList.RemoveAt(j);
                                        j--;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    _cpuidSdkGetTemperatureCounter++;
                    if(_cpuidSdkGetTemperatureCounter > 4)
                        _cpuidSdkGetTemperatureCounter = 0;
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("GetHDDTempFromCPUID Failed", ex, -1);
                }
            }

            /// <summary>
            /// Refreshes HDD data when HDD detection is enabled. On the first call with no HDD
            /// array it builds the array and names each drive from WMI. Every call then copies used
            /// space and partition names from matching OpenHardwareMonitor HDD hardware, reloads
            /// SMART data every 30 minutes or while any drive lacks it, and finally applies SDK
            /// temperatures.
            /// </summary>
            void UpdateHDD() {
                try {
                    if (!_myComputer.HDDEnabled)
                        return;

                    if (_onlyRunOnce && _aComputer.HDDs == null) {
                        BuildHDD();
                        _onlyRunOnce = false;
                        ManagementObjectSearcher s = new ManagementObjectSearcher("select * from Win32_DiskDrive where InterfaceType!='USB'");
                        // Filling starts at the last slot and moves backwards, so the first WMI
                        // row lands in the last HDD entry.
                        int index = _aComputer.HDDs.Length - 1;
                        foreach (ManagementObject mo in s.Get()) {
                            try {
                                // The unit depends on SCSILogicalUnit: below 1 the byte size is
                                // divided by 1024 three times, otherwise only twice. For example,
                                // 1,000,204,886,016 bytes with logical unit 0 becomes 931.
                                _aComputer.HDDs[index].TotalSpace = (ushort)mo["SCSILogicalUnit"] < 1 ? ((ulong)mo["Size"] / 1024 / 1024 / 1024) : (((ulong)mo["Size"]) / 1024 / 1024);
                                _aComputer.HDDs[index].Name = mo["Model"].ToString();
                                index--;
                            }
                            catch (IndexOutOfRangeException) {

                            }
                            catch (Exception) {
                                _aComputer.HDDs[index].Name = "Unknown HDD";
                                index--;
                            }
                        }
                    }

                    List<IHardware> hsdSensors = _myComputer.Hardware.Where(a => a.HardwareType == HardwareType.HDD).ToList();

                    for (int i = 0; i < _aComputer.HDDs.Length; i++) {
                        try {
                            // An OpenHardwareMonitor drive matches when the WMI model name
                            // contains that hardware's name.
                            var hdd = hsdSensors.Where(a => _aComputer.HDDs[i].Name.Contains(a.Name)).FirstOrDefault();//sensor name contain hard drive name.
                            if (hdd != null) {
                                var Sensor = hdd.Sensors.Where(a => a.Name == "Used Space").FirstOrDefault();
                                if (Sensor != null)
                                    _aComputer.HDDs[i].UsedSpace = Sensor.Value.Value;
                            }

                            //Get the partition
                            for (int j = 0; j < hsdSensors.Count; j++) {
                                // For every hardware entry that supports SMART data, its partition
                                // names are copied to each HDD whose name contains that hardware's
                                // name.
                                if (hsdSensors[j] is OpenHardwareMonitor.Hardware.HDD.ISmartDataSupport) {
                                    for (int gg = 0; gg < _aComputer.HDDs.Length; gg++) {
                                        if (_aComputer.HDDs[gg].Name.Contains(hsdSensors[j].Name))
                                            _aComputer.HDDs[gg].Drives = ((OpenHardwareMonitor.Hardware.HDD.ISmartDataSupport)hsdSensors[j]).GetDrives().Select(a => a.Name).ToArray();
                                    }
                                }
                            }

                            //loading smart every 30 mintues or smart data is empty.
                            if ((DateTime.Now - _lastSmartDataLoaded > TimeSpan.FromMinutes(30)) || _aComputer.HDDs.Where(a => a.SmartData == null).Count() > 0) {
                                _lastSmartDataLoaded = DateTime.Now;
                                for (int j = 0; j < hsdSensors.Count; j++) {
                                    // SMART rows are copied field by field into the app's own
                                    // HDDSmartData objects.
                                    if (_aComputer.HDDs[i].Name.Contains(hsdSensors[j].Name))
                                        _aComputer.HDDs[i].SmartData = ((OpenHardwareMonitor.Hardware.HDD.ISmartDataSupport)hsdSensors[j]).GetSmartData()
                                            .Select(a => new CAMV2.Data.HardwareStructure.HDDSmartData { Description = a.Description, Firmware = a.Firmware, ID = a.ID, Physical = a.Physical, RawValue = a.RawValue, Thres = a.Thres, Value = a.Value, Worst = a.Worst }).ToArray();
                                }                                  
                            }
                        }
                        catch {

                        }
                    }
                    GetHDDTempFromCPUID();
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("UpdateHDD Failed", ex, -1);
                }
            }

            /// <summary>
            /// Answers whether a GPU name is in the mobile-GPU table: an empty string until the
            /// table has loaded, then "1" if any entry is a substring of the name and "0"
            /// otherwise. The first call that finds the list empty, no sync in progress and a login
            /// token present starts one background query through AzureCloud.AzureStorage_API.
            /// </summary>
            private static string IsMobieGpus(string name) {
                if (_mobileGpus.Count == 0 && !_mobileGPUSyncing && LoginAccountAPI.token != null) {
                    _mobileGPUSyncing = true;
                    Task.Run(() => {
                        try {
                            var nameValues = new Dictionary<string, string>
                                {
                                    { "storage", "CAM_GPU_DB_USER" },
                                    { "table", "mobilegpus" },
                                    { "filter", string.Empty }
                                };
                            var result = AzureCloud
                                .AzureStorage_API(nameValues, "https://api.example/v1/table/query", AzureCloud.getToken());
                            var timestamp = Newtonsoft.Json.JsonConvert
                                .DeserializeObject<List<Microsoft.WindowsAzure.Storage.Table.TableEntity>>(result);
                            foreach (var temp in timestamp) {
                                // Brand prefixes listed in the Replace chain are removed from each
                                // partition key, so a stored entry can match as a substring of a
                                // full device name.
                                _mobileGpus.Add(temp.PartitionKey.Replace("GeForce ", "").Replace("Radeon HD ", "").Replace("Radeo HD", "").Replace("Radeon ", ""));
                            }
                            _mobileGPUDatabaseReady = true;
                        }
                        catch (Exception ex) {
                            GlobalMessageQueue.PostExceptionMessage("sync mobile gpu database fail", ex, -1);
                        }
                    });
                }

                if (!_mobileGPUDatabaseReady)
                    return string.Empty;

                return _mobileGpus.Where(a => name.Contains(a)).FirstOrDefault() != null ? "1" : "0";
            }

            /// <summary>
            /// Overwrites the per-core temperatures with SDK readings rounded to two decimals.
            /// Cores beyond the SDK list reuse the last stored value: with 8 cores and 4 readings,
            /// cores 4 to 7 get core 3's temperature. With an empty list every core gets CPU 0's
            /// current temperature.
            /// </summary>
            private void ReplaceCPUTemperature() {
                try {
                    if (_aComputer.CPUs.Length > 0) {
                        string tempname = string.Empty;
                        List<double[]> cpuTempList = _cpuid.GetCPUTemperature(sdkIndex, ref tempname);
                        double deputyValue = _aComputer.CPUs[0].Temperature;
                        for (int i = 0; i < _aComputer.CPUs.Length; i++) {
                            if (i >= cpuTempList.Count) {
                                _aComputer.CPUs[i].Temperature = deputyValue;
                            }
                            else {
                                _aComputer.CPUs[i].Temperature = Math.Round(cpuTempList[i][0], 2);
                                deputyValue = _aComputer.CPUs[i].Temperature;
                            }
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("ReplaceCPUTemperature Failed", ex, -1);
                }
            }

            /// <summary>
            /// Counts the DeviceLocator properties across all Win32_PhysicalMemory objects, which
            /// gives one per memory module object that exposes it. Returns 0 when the query fails,
            /// and BuildRAM then creates no slots.
            /// </summary>
            public int RamCount() {
                int count = 0;
                try {
                    ManagementScope ms = new ManagementScope();
                    ObjectQuery query = new ObjectQuery("SELECT * FROM  Win32_PhysicalMemory");
                    ManagementObjectSearcher mos = new ManagementObjectSearcher(ms, query);
                    ManagementObjectCollection moc = mos.Get();
                    foreach (ManagementObject mo in moc) {
                        foreach (PropertyData pd in mo.Properties) {
                            if (pd.Name == "DeviceLocator") {
                                count++;
                            }
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("counting ram fail", ex, -1);
                }
                return count;
            }

            /// <summary>
            /// Counts fixed, ready drives whose format is not CDFS. DriveFormat is read before
            /// IsReady, so a drive that cannot report its format goes to the catch, is posted as an
            /// error and is not counted.
            /// </summary>
            public int DiskCounts() {
                int count = 0;
                DriveInfo[] drivesInfo = DriveInfo.GetDrives();
                foreach (DriveInfo drive in drivesInfo) {
                    try {
                        if (drive.DriveFormat != "CDFS" && drive.DriveFormat != null && drive.DriveType == DriveType.Fixed && drive.IsReady)
                            count++;
                    } catch (Exception ex) {
                        GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                    }
                }
                return count;
            }

            /// <summary>
            /// When CPU 0's name contains the vendor string in the check, replaces each core
            /// temperature with its distance from 70: 85 becomes 15 and 60 becomes 10.
            /// </summary>
            void AMDThermalMargin() {
                try {
                    if (_aComputer.CPUs.Length > 0 && _aComputer.CPUs[0].Name.Contains("AMD")) {
                        int thermalMargin = 70;
                        for (int i = 0; i < _aComputer.CPUs.Length; i++) {
                            if (_aComputer.CPUs[i].Temperature >= thermalMargin) {
                                _aComputer.CPUs[i].Temperature = _aComputer.CPUs[i].Temperature - thermalMargin;
                            }
                            else {
                                _aComputer.CPUs[i].Temperature = thermalMargin - _aComputer.CPUs[i].Temperature;
                            }
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                }
            }

            /// <summary>
            /// Fills CPU data in two stages. First, OpenHardwareMonitor "CPU Core #N" sensors
            /// supply name, temperature, load and clock for core N-1, plus the mainboard's first
            /// fan speed. Then, when an SDK is set, it supplies per-core clocks and CPU 0's static
            /// details, each queried once while null and stored as "-1" when unavailable so it is
            /// not asked again. An exception, such as when no CPU hardware is listed, skips the SDK
            /// stage for that call.
            /// </summary>
            void UpdateCpu() {
                try {
                    if (_myComputer != null && _myComputer.Hardware != null) {
                        var tempCpu = _myComputer.Hardware.Where(a => a.HardwareType == HardwareType.CPU).FirstOrDefault();
                        foreach (var temp in tempCpu.Sensors) {
                            if (temp.Name.ToString().Contains(HWNames.CPU + " Core #")) {
                                // Removing the 10 characters of "CPU Core #" leaves the core
                                // number, so "CPU Core #3" gives index 2.
                                int CpuID = int.Parse(temp.Name.ToString().Remove(0, 10).ToString()) - 1;  //Core number
                                if (CpuID >= 0) {
                                    _aComputer.CPUs[CpuID].Name = tempCpu.Name;
                                    if (temp.SensorType.ToString() == HWNames.Temperature)
                                        _aComputer.CPUs[CpuID].Temperature = temp.Value.Value;
                                    else if (temp.SensorType.ToString() == HWNames.Load)
                                        _aComputer.CPUs[CpuID].Load = temp.Value.Value;
                                    else if (temp.SensorType.ToString() == HWNames.Clock)
                                        _aComputer.CPUs[CpuID].Clock = temp.Value.Value;
                                    else if (temp.Name.ToString() == HWNames.CPUPackage && temp.SensorType.ToString() == HWNames.Power)
                                        _aComputer.CPUs[CpuID].Power_Package = temp.Value.Value;

                                    if (_aComputer.MainBoard != null && _aComputer.MainBoard.Fans != null && _aComputer.MainBoard.Fans.Length > 0)
                                        _aComputer.CPUs[CpuID].Fans[0].Speed = _aComputer.MainBoard.Fans[0].Speed;
                                }
                            }
                            else if (temp.Name.ToString() == HWNames.CPUPackage && temp.SensorType.ToString() == HWNames.Power)
                                _aComputer.CPUs[0].Power_Package = temp.Value.Value;
                        }
                    }

                    if (_cpuid == null)
                        return;

                    if (_aComputer.CPUs == null || _aComputer.CPUs.Length == 0) {
                        // Builds the core array from the SDK's core count when BuildAllComponents
                        // found no core sensors.
                        int CoreCount = _cpuid.GetProcessorCoreCount(0);
                        BuildCPU(CoreCount);
                    }

                    // SDK clocks replace any clock values the OpenHardwareMonitor sensors wrote
                    // above.
                    for (int i = 0; i < _aComputer.CPUs.Length; i++) {
                        _aComputer.CPUs[i].Clock = _cpuid.GetProcessorCoreClockFrequency(0, i);
                    }

                    if (_aComputer.CPUs[0].MaxClock == 0) {
                        ManagementObjectSearcher mySearcher = new ManagementObjectSearcher("select MaxClockSpeed from Win32_Processor");
                        foreach (ManagementObject obj in mySearcher.Get()) {
                            // With several processor objects, the last one's maximum clock is
                            // kept.
                            _aComputer.CPUs[0].MaxClock = (uint)obj["MaxClockSpeed"];
                        }
                    }

                    _aComputer.CPUs[0].CoreCount = _aComputer.CPUs.Length;

                    if (_aComputer.CPUs[0].CodeName == null) {
                        _aComputer.CPUs[0].CodeName = _cpuid.GetProcessorCodeName(0);
                        _aComputer.CPUs[0].CodeName = (_aComputer.CPUs[0].CodeName != null && _aComputer.CPUs[0].CodeName != string.Empty) ? _aComputer.CPUs[0].CodeName : "-1";
                    }

                    if (_aComputer.CPUs[0].ThermalDesignPower == null) {
                        float TDP = _cpuid.GetProcessorTDP(0);
                        _aComputer.CPUs[0].ThermalDesignPower = TDP > 0 ? TDP.ToString() : "-1";
                    }

                    if (_aComputer.CPUs[0].Package == null) {
                        _aComputer.CPUs[0].Package = _cpuid.GetProcessorPackage(0);
                        _aComputer.CPUs[0].Package = (_aComputer.CPUs[0].Package != null && _aComputer.CPUs[0].Package != string.Empty) ? _aComputer.CPUs[0].Package : "-1";
                    }

                    if (_aComputer.CPUs[0].ManufacturingProcess == null) {
                        // The SDK value is read as micrometres. Below 0.1 it is shown in
                        // nanometres rounded to nearest: 0.014 gives 14.5 before truncation and
                        // therefore "14nm". Larger values keep the raw figure with "um".
                        float MP = _cpuid.GetProcessorManufacturingProcess(0);
                        if (MP > 0) {
                            if (MP < 0.1f)
                                _aComputer.CPUs[0].ManufacturingProcess = ((int)(MP * 1000 + 0.5f)).ToString() + "nm";
                            else
                                _aComputer.CPUs[0].ManufacturingProcess = MP.ToString() + "um";
                        }
                        else
                            _aComputer.CPUs[0].ManufacturingProcess = "-1";
                    }

                    float value = _cpuid.GetProcessorVoltageID(0);
                    if (value > 0) {
                        // Adding 0.5 before truncating rounds to two decimals: 1.237 gives 124.2,
                        // then 124, then "1.24".
                        _aComputer.CPUs[0].CoreVoltage = ((int)(value * 100 + 0.5f) / 100f).ToString();
                    }
                    else
                        _aComputer.CPUs[0].CoreVoltage = "-1";

                    float busFrequency = _cpuid.GetBusFrequency();
                    if (busFrequency > 0) {
                        // Rounds to one decimal the same way: 99.98 gives 1000.3, then 1000, then
                        // "100".
                        _aComputer.CPUs[0].BusSpeed = ((int)(busFrequency * 10 + 0.5f) / 10f).ToString();
                    }
                    else
                        _aComputer.CPUs[0].BusSpeed = "-1";

                    // The multiplier of core 0 is re-read on every call, unlike the once-only
                    // fields around it.
                    _aComputer.CPUs[0].Multiplier = "x " + _cpuid.GetProcessorCoreClockMultiplier(0, 0).ToString();

                    if (_aComputer.CPUs[0].BaseClock == null) {
                        float baseClock = _cpuid.GetProcessorStockClockFrequency(0);
                        if (baseClock > 0)
                            _aComputer.CPUs[0].BaseClock = ((int)(baseClock * 10 + 0.5f) / 10f).ToString();
                        else
                            _aComputer.CPUs[0].BaseClock = "-1";
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("UpdateCpu Failed", ex, -1);
                }
            }

            /// <summary>
            /// Fills each GPU entry from the OpenHardwareMonitor GPU list taken in reverse order,
            /// so GPU entry i pairs with the i-th item counted from the end. Static details are
            /// read while MaxCoreClock is 0, live sensors on every call, and database details while
            /// TextureRate is 0. A failure on one GPU is swallowed so the others still update, and
            /// the SDK temperature step runs last.
            /// </summary>
            void UpdateGPU() {

                try {
                    if (_myComputer != null && _myComputer.Hardware != null) {
                        List<IHardware> temp = _myComputer.Hardware.Where(a => a.HardwareType == HardwareType.GpuAti || a.HardwareType == HardwareType.GpuNvidia).Reverse().ToList();


                        // The overclock vendor lists are filled only while both are empty, so
                        // hardware found later is not added to them.
                        if (GpuOverclock.NvGPU.Count == 0 && GpuOverclock.AmdGPU.Count == 0) {
                            for (int i = 0; i < temp.Count; i++) {
                                if (temp[i] is IHardwareInfo) {
                                    var hardinfo = (IHardwareInfo)temp[i];
                                    if (((string)hardinfo.Values["GPU Vendor"]).Equals("NVIDIA")) {
                                        GpuOverclock.NvGPU.Add(temp[i] as IHardwareInfo);
                                    }
                                    if (((string)hardinfo.Values["GPU Vendor"]).Equals("AMD")) {
                                        GpuOverclock.AmdGPU.Add(temp[i] as IHardwareInfo);
                                    }
                                }
                            }
                        }

                        for (int i = 0; i < _aComputer.GPUs.Length; i++) {
                            try {
                                if (_aComputer.GPUs[i].MaxCoreClock == 0) {
                                    if (temp[i] is IHardwareInfo) {
                                        _aComputer.GPUs[i].Name = temp[i].Name.ToString();
                                        var hardWareInfo = (IHardwareInfo)temp[i];
                                        if (hardWareInfo.Values.ContainsKey("Core Clock(Max)"))
                                            _aComputer.GPUs[i].MaxCoreClock = Math.Round(((double)hardWareInfo.Values["Core Clock(Max)"]) / 1000.0);
                                        if (hardWareInfo.Values.ContainsKey("Memory Clock(Max)"))
                                            _aComputer.GPUs[i].MaxMemoryCock = Math.Round(((double)hardWareInfo.Values["Memory Clock(Max)"]) / 1000.0);
                                        if (hardWareInfo.Values.ContainsKey("Memory Size"))
                                            _aComputer.GPUs[i].MemorySize = Math.Round(((double)hardWareInfo.Values["Memory Size"]) / 1024.0);
                                        if (hardWareInfo.Values.ContainsKey("Memory Bandwidth"))
                                            _aComputer.GPUs[i].MemoryBandwidth = Math.Round(Convert.ToDouble(hardWareInfo.Values["Memory Bandwidth"]), 2);
                                        if (hardWareInfo.Values.ContainsKey("Bios Version"))
                                            _aComputer.GPUs[i].BiosVersion = (string)hardWareInfo.Values["Bios Version"];
                                        if (hardWareInfo.Values.ContainsKey("Driver Version"))
                                            _aComputer.GPUs[i].DriverVersion = (string)hardWareInfo.Values["Driver Version"];
                                        if (hardWareInfo.Values.ContainsKey("Shaders"))
                                            _aComputer.GPUs[i].Shaders = Convert.ToInt32(hardWareInfo.Values["Shaders"]);
                                        if (hardWareInfo.Values.ContainsKey("Memory Type"))
                                            _aComputer.GPUs[i].MemoryType = (string)hardWareInfo.Values["Memory Type"];

                                        // Characters 4 to 7 of SubVendorID are passed to the
                                        // vendor lookup; a shorter string throws and ends this
                                        // GPU's update for the call.
                                        _aComputer.GPUs[i].Manufacturer = NVIDIAGpuDBHelper.GetVendor(hardWareInfo.Values["SubVendorID"].ToString().Substring(4, 4));
                                        if (hardWareInfo.Values.ContainsKey("Boost Core Clock(Max)"))
                                            _aComputer.GPUs[i].BooseCoreClock = (double)hardWareInfo.Values["Boost Core Clock(Max)"];
                                        else
                                            _aComputer.GPUs[i].BooseCoreClock = -1;

                                        if (hardWareInfo.Values.ContainsKey("CrossFire"))
                                            _aComputer.GPUs[i].SLIOrCrossFire = (bool)hardWareInfo.Values["CrossFire"];
                                        // Checked after CrossFire, so when both keys exist the SLI
                                        // value is the one kept.
                                        if (hardWareInfo.Values.ContainsKey("SLI"))
                                            _aComputer.GPUs[i].SLIOrCrossFire = (bool)hardWareInfo.Values["SLI"];
                                    }
                                }

                                // These three values are refreshed on every call, even after the
                                // once-only block above has already set them.
                                if (temp[i] is IHardwareInfo) {
                                    var hardWareInfo = (IHardwareInfo)temp[i];
                                    if (hardWareInfo.Values.ContainsKey("Core Clock(Max)"))
                                        _aComputer.GPUs[i].MaxCoreClock = Math.Round(((double)hardWareInfo.Values["Core Clock(Max)"]) / 1000.0);
                                    if (hardWareInfo.Values.ContainsKey("Memory Clock(Max)"))
                                        _aComputer.GPUs[i].MaxMemoryCock = Math.Round(((double)hardWareInfo.Values["Memory Clock(Max)"]) / 1000.0);
                                    if (hardWareInfo.Values.ContainsKey("Memory Size"))
                                        _aComputer.GPUs[i].MemorySize = Math.Round(((double)hardWareInfo.Values["Memory Size"]) / 1024.0);

                                    int index = 0;
                                    foreach (ISensor sensor in temp[i].Sensors) {
                                        if (sensor.Name.Contains("GPU Core")) {
                                            if (sensor.SensorType.ToString() == HWNames.Temperature)
                                                _aComputer.GPUs[i].Temperature = sensor.Value.Value;
                                            if (sensor.SensorType.ToString() == HWNames.Load)
                                                _aComputer.GPUs[i].CoreLoad = sensor.Value.Value;
                                            if (sensor.SensorType.ToString() == HWNames.Clock)
                                                _aComputer.GPUs[i].CoreClock = sensor.Value.Value;
                                        }
                                        if (sensor.Name.ToString() == "GPU Memory" && sensor.SensorType.ToString() == HWNames.Clock)
                                            _aComputer.GPUs[i].MemoryClock = sensor.Value.Value;
                                        if (sensor.Name.ToString() == "GPU Memory" && sensor.SensorType.ToString() == HWNames.Load)
                                            _aComputer.GPUs[i].MemoryLoad = sensor.Value.Value;
                                        if (sensor.Name.ToString() == "GPU Fan" && sensor.SensorType.ToString() == "Control")
                                            _aComputer.GPUs[i].FanControl = sensor.Value.Value;
                                        // Fan sensors fill GpuFan in the order they appear. One
                                        // more fan sensor than slots throws, which ends this GPU's
                                        // update for the call through the catch below.
                                        if (sensor.SensorType.ToString() == HWNames.Fan) {
                                            _aComputer.GPUs[i].GpuFan[index++].Speed = sensor.Value.Value;
                                        }
                                        if (sensor.Name.ToString() == "GPU Shader" && sensor.SensorType.ToString() == HWNames.Clock)
                                            _aComputer.GPUs[i].ShaderClock = sensor.Value.Value;
                                        if (sensor.Name.ToString() == "GPU Memory Controller")
                                            _aComputer.GPUs[i].MemoryControlLoad = sensor.Value.Value;
                                        if (sensor.Name.ToString() == "GPU Video Engine")
                                            _aComputer.GPUs[i].VideoEngineLoad = sensor.Value.Value;
                                        if (sensor.Name.ToString() == "GPU Voltage")
                                            _aComputer.GPUs[i].Voltage = sensor.Value.Value;
                                    }
                                }

                                if (temp[i].HardwareType.ToString() == HWNames.GpuNvidia) {
                                    _aComputer.GPUs[i].IsNvidia = true;
                                    _aComputer.GPUs[i].ReferenceName = _aComputer.GPUs[i].Name;
                                    // TextureRate stays 0 when the lookup finds nothing, so the
                                    // database lookup is retried on the next call.
                                    if (_aComputer.GPUs[i].TextureRate == 0) {
                                        NVIDIAGpuDBHelper.UpdateOrLoadCache();
                                        var gpu = NVIDIAGpuDBHelper.GetGPUInfo(temp[i].Name.Replace("NVIDIA ", ""));
                                        if (gpu != null) {
                                            // Pixel and texture rates multiply the maximum core
                                            // clock by the unit counts and divide by 1,000,000;
                                            // for example 1500 * 64 / 1,000,000 = 0.096.
                                            _aComputer.GPUs[i].PixelRate = (_aComputer.GPUs[i].MaxCoreClock * gpu.ROP) / 1000000;
                                            _aComputer.GPUs[i].TextureRate = (_aComputer.GPUs[i].MaxCoreClock * gpu.TMU) / 1000000;
                                            _aComputer.GPUs[i].MemoryType = gpu.RAM;
                                            _aComputer.GPUs[i].TDP = gpu.TDP;
                                            _aComputer.GPUs[i].Technology = gpu.Process;
                                            _aComputer.GPUs[i].BusWidth = gpu.MemoryBus;
                                            _aComputer.GPUs[i].CodeName = gpu.GPU;
                                        }
                                    }
                                }
                                else {
                                    _aComputer.GPUs[i].IsNvidia = false;
                                    if (_aComputer.GPUs[i].TextureRate == 0) {
                                        // This branch casts without a type check; a GPU that does
                                        // not implement IHardwareInfo throws and is skipped by the
                                        // catch.
                                        var hardWareInfo = (IHardwareInfo)temp[i];
                                        AMDGpuDBHelper.UpdateOrLoadCache();
                                        var gpu = AMDGpuDBHelper.GetGPUInfo(hardWareInfo.Values["VendorID"].ToString(), _aComputer.GPUs[i].Name);
                                        if (gpu != null) {
                                            _aComputer.GPUs[i].PixelRate = (_aComputer.GPUs[i].MaxCoreClock * gpu.ROP) / 1000000;
                                            _aComputer.GPUs[i].TextureRate = (_aComputer.GPUs[i].MaxCoreClock * gpu.TMU) / 1000000;
                                            _aComputer.GPUs[i].TDP = gpu.TDP;
                                            _aComputer.GPUs[i].Shaders = gpu.Shaders;
                                            _aComputer.GPUs[i].Technology = gpu.Process;
                                            _aComputer.GPUs[i].BusWidth = gpu.MemoryBus;
                                            _aComputer.GPUs[i].ReferenceName = gpu.Name;
                                            _aComputer.GPUs[i].CodeName = gpu.GPU;
                                        }
                                    }
                                }
                                // The answer is static and shared, so the first GPU that gets a
                                // non-empty result decides the mobile flag for every GPU. The
                                // database reference name is preferred when one was found.
                                if (string.IsNullOrEmpty(_isMobileGPU))
                                    _isMobileGPU = IsMobieGpus(string.IsNullOrEmpty(_aComputer.GPUs[i].ReferenceName) ? _aComputer.GPUs[i].Name : _aComputer.GPUs[i].ReferenceName);
                                _aComputer.GPUs[i].IsMobileGPU = _isMobileGPU;
                            } catch {

                            }
                        }
                    }
                    UpdateGpuTempWithCPUID();
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("UpdateGpu Failed", ex, -1);
                }
            }

            /// <summary>
            /// When GPUFilter selects the first GPU's name, replaces GPU temperatures with SDK
            /// readings rounded to two decimals. A GPU whose reading is missing or fails takes the
            /// previous GPU's temperature, or 0 for the first GPU.
            /// </summary>
            private void UpdateGpuTempWithCPUID() {
                try {
                    if (_aComputer.GPUs != null && _aComputer.GPUs.Length > 0) {
                        List<string> gpuNames = _aComputer.GPUs.Select(a => a.Name).ToList();
                        if (GPUFilter.IsFilterByCPUID(gpuNames[0])) {
                            var gpuDatas = _cpuid.GetGPUData(sdkIndex, gpuNames);
                            double deputyValue = 0;
                            for (int i = 0; i < _aComputer.GPUs.Length; i++) {
                                _aComputer.GPUs[i].Name = gpuNames[i];
                                try {
                                    _aComputer.GPUs[i].Temperature = Math.Round(gpuDatas[i][0], 2);
                                    deputyValue = _aComputer.GPUs[i].Temperature;
                                }
                                catch (Exception) {
                                    _aComputer.GPUs[i].Temperature = deputyValue;
                                }
                            }
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("UpdateGpuTempWithCPUID Failed", ex, -1);
                }
            }

            /// <summary>
            /// Sets the board name from OpenHardwareMonitor before the SDK steps, because
            /// UpdateMainboardTempAndVWithCpuid chooses its temperature count by that name. The SDK
            /// steps run only when an SDK is set.
            /// </summary>
            void UpdateMainboard() {
                try {
                    if (_myComputer != null && _myComputer.Hardware != null) {
                        var temp = _myComputer.Hardware.Where(a => a.HardwareType == HardwareType.Mainboard).FirstOrDefault();
                        if (temp != null)
                            _aComputer.MainBoard.Name = temp.Name;
                    }

                    if (_cpuid == null)
                        return;

                    UpdateMainboardTempAndVWithCpuid();
                    UpdateMainboardDataWithCpuid();
                }
                catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("UpdateMainboard Failed", ex, -1);
                }
            }



            /// <summary>
            /// Copies SDK mainboard temperatures rounded to two decimals, resizing the array only
            /// when the count changes, and keeps the stored 3.3 V rail reading within range.
            /// </summary>
            void UpdateMainboardTempAndVWithCpuid()
            {
                try
                {
                    List<double[]> mbTemperature = _cpuid.GetMainboardTempData(sdkIndex);
                    if (mbTemperature.Count > 0) {
                        // For the one board named in this check, the last three readings are left
                        // out when there are more than three: 7 readings give an array of 4
                        // holding readings 0 to 3.
                        if (_aComputer.MainBoard.Name != "ASUS Z97M-PLUS") {
                            if (_aComputer.MainBoard.Temperature == null || _aComputer.MainBoard.Temperature.Length != mbTemperature.Count)
                                _aComputer.MainBoard.Temperature = new double[mbTemperature.Count];
                        }
                        else {
                            if (mbTemperature.Count > 3) {
                                if (_aComputer.MainBoard.Temperature == null || _aComputer.MainBoard.Temperature.Length != mbTemperature.Count - 3)
                                    _aComputer.MainBoard.Temperature = new double[mbTemperature.Count - 3];
                            }
                            else {
                                if (_aComputer.MainBoard.Temperature == null || _aComputer.MainBoard.Temperature.Length != mbTemperature.Count)
                                    _aComputer.MainBoard.Temperature = new double[mbTemperature.Count];
                            }
                        }
                        for (int i = 0; i < _aComputer.MainBoard.Temperature.Length; i++) {
                            _aComputer.MainBoard.Temperature[i] = Math.Round(mbTemperature[i][0], 2);
                        }
                    }

                    // A stored value in the range (0, 3.4] is kept, so the SDK is read only while
                    // the value is missing or out of range. An SDK reading outside (2.7, 3.4] is
                    // replaced with 3.3: for example 3.26 is kept and 0 becomes 3.3.
                    if (_aComputer.MainBoard.VBat <= 0 || _aComputer.MainBoard.VBat > 3.4) {
                        _aComputer.MainBoard.VBat = _cpuid.GetMainboardV3V(sdkIndex); // 3.3v
                        if(_aComputer.MainBoard.VBat <= 2.7 || _aComputer.MainBoard.VBat > 3.4) _aComputer.MainBoard.VBat = 3.3;
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("UpdateMainboardTempAndVWithCpuid Failed", ex, -1);
                }
            }

            /// <summary>
            /// Fills the chipset, BIOS and bridge strings once each, storing "N/A" when the SDK
            /// gives nothing so the non-null value stops further queries. Then, while the data
            /// counter is 0, it reloads mainboard voltages and fans from the SDK dictionaries' "MB"
            /// entries.
            /// </summary>
            void UpdateMainboardDataWithCpuid()
            {
                try
                {
                    if (_cpuid == null)
                        return;

                    if (_aComputer.MainBoard.ChipSet == null)
                        _aComputer.MainBoard.ChipSet = _cpuid.GetNorthBridgeModel();
                    if (_aComputer.MainBoard.ChipSet == null || _aComputer.MainBoard.ChipSet == string.Empty)
                        _aComputer.MainBoard.ChipSet = "N/A";

                    if (_aComputer.MainBoard.SouthBridge == null)
                        _aComputer.MainBoard.SouthBridge = _cpuid.GetSouthBridgeModel();
                    if (_aComputer.MainBoard.SouthBridge == null || _aComputer.MainBoard.SouthBridge == string.Empty)
                        _aComputer.MainBoard.SouthBridge = "N/A";
                    if (_aComputer.MainBoard.BIOSVendor == null)
                        _aComputer.MainBoard.BIOSVendor = _cpuid.GetBIOSVendor();
                    if (_aComputer.MainBoard.BIOSVendor == null || _aComputer.MainBoard.BIOSVendor == string.Empty)
                        _aComputer.MainBoard.BIOSVendor = "N/A";
                    if (_aComputer.MainBoard.BIOSVersion == null)
                        _aComputer.MainBoard.BIOSVersion = _cpuid.GetBIOSVersion();
                    if (_aComputer.MainBoard.BIOSVersion == null || _aComputer.MainBoard.BIOSVersion == string.Empty)
                        _aComputer.MainBoard.BIOSVersion = "N/A";
                    if (_aComputer.MainBoard.BIOSDate == null)
                        _aComputer.MainBoard.BIOSDate = _cpuid.GetBIOSDate();
                    if (_aComputer.MainBoard.BIOSDate == null || _aComputer.MainBoard.BIOSDate == string.Empty)
                        _aComputer.MainBoard.BIOSDate = "N/A";
                    
                    if (_cpuidSdkGetDataCounter == 0) {
                        _cpuidDataDictionary = _cpuid.UpdateSensor();
                        if (_cpuidDataDictionary != null && _cpuidDataDictionary.ContainsKey("MB")) {
                            // Voltage names come from the keys and values from element 0 of each
                            // array, converted to strings; the value array is resized only when
                            // the name count changes.
                            _aComputer.MainBoard.VoltageName = _cpuidDataDictionary["MB"].Keys.ToArray();
                            if(_aComputer.MainBoard.VoltageValue.Length != _aComputer.MainBoard.VoltageName.Length)
                                _aComputer.MainBoard.VoltageValue = new string[_aComputer.MainBoard.VoltageName.Length];
                            for (int i = 0; i < _aComputer.MainBoard.VoltageName.Length; i++) {
                                _aComputer.MainBoard.VoltageValue[i] = _cpuidDataDictionary["MB"][_aComputer.MainBoard.VoltageName[i]][0].ToString();
                            }
                        }
                        _cpuidMainBoardFanDictionary =_cpuid.GetMainboardFanData();
                        if (_cpuidMainBoardFanDictionary != null && _cpuidMainBoardFanDictionary.ContainsKey("MB")) {
                            string[] MBFanName = _cpuidMainBoardFanDictionary["MB"].Keys.ToArray();
                            if (MBFanName != null && MBFanName.Length > 0) {
                                // The fan array is rebuilt only when its size differs from the SDK
                                // fan count, so unchanged fans keep their objects.
                                if (_aComputer.MainBoard.Fans == null || _aComputer.MainBoard.Fans.Length != MBFanName.Length) {
                                    _aComputer.MainBoard.Fans = new CAMV2.Data.HardwareStructure.Fan[MBFanName.Length];
                                    for (int i = 0; i < MBFanName.Length; i++) _aComputer.MainBoard.Fans[i] = new CAMV2.Data.HardwareStructure.Fan() { Speed = -1.0 };
                                }
                                for (int i = 0; i < MBFanName.Length; i++) _aComputer.MainBoard.Fans[i].Speed = _cpuidMainBoardFanDictionary["MB"][MBFanName[i]][0];
                            } else {
                                _aComputer.MainBoard.Fans = new CAMV2.Data.HardwareStructure.Fan[1];
                                _aComputer.MainBoard.Fans[0] = new CAMV2.Data.HardwareStructure.Fan();
                                _aComputer.MainBoard.Fans[0].Speed = -1.0;
                            }
                        }
                    }
                    if (_cpuidSdkGetDataCounter > 6)
                        _cpuidSdkGetDataCounter = 0;
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("UpdateMainboardDataWithCpuid Failed", ex, -1);
                }
            }

            /// <summary>
            /// Reads memory load from OpenHardwareMonitor on every call. On the first call where
            /// slot 0 has no type, it also sets the memory type from the SDK and slot capacities
            /// from WMI. With an SDK it then computes used and free memory, fills timings once,
            /// frequency and voltages every call, and slot manufacturers as available.
            /// </summary>
            void UpdateRAM() {
                try {
                    var tempRam = _myComputer.Hardware.Where(a => a.HardwareType == HardwareType.RAM).FirstOrDefault();
                    foreach (ISensor temp in tempRam.Sensors) {
                        if (temp.Name.ToString() == "Memory" && temp.SensorType.ToString() == HWNames.Load) {
                            _aComputer.RAM.Load = temp.Value.Value;
                        }
                    }

                    //set type
                    if (_aComputer.RAM.RamSlot[0].Type == null) {

                        if (_cpuid != null) {
                            // The SDK's numeric memory type is mapped to a name; any unknown code
                            // gives an empty string, which still counts as set and is not asked
                            // again.
                            int memoryType = _cpuid.GetMemoryType();
                            string memTypeStr = "";
                            switch (memoryType) {
                                case 1:
                                    memTypeStr = "SPM";
                                    break;
                                case 2:
                                    memTypeStr = "RDRAM";
                                    break;
                                case 3:
                                    memTypeStr = "EDO";
                                    break;
                                case 4:
                                    memTypeStr = "FPM";
                                    break;
                                case 5:
                                    memTypeStr = "SDRAM";
                                    break;
                                case 6:
                                    memTypeStr = "DDR";
                                    break;
                                case 7:
                                    memTypeStr = "DDR2";
                                    break;
                                case 8:
                                    memTypeStr = "FB-DDR2";
                                    break;
                                case 9:
                                    memTypeStr = "DDR3";
                                    break;
                                case 10:
                                    memTypeStr = "DDR4";
                                    break;
                                default:
                                    memTypeStr = "";
                                    break;
                            }
                            _aComputer.RAM.RamSlot[0].Type = memTypeStr;
                        }

                        ManagementScope ms = new ManagementScope();
                        ObjectQuery query = new ObjectQuery("SELECT * FROM  Win32_PhysicalMemory");
                        ManagementObjectSearcher mos = new ManagementObjectSearcher(ms, query);
                        ManagementObjectCollection moc = mos.Get();
                        int index = 0;
                        bool ifCapLenNotEqual = false;
                        foreach (ManagementObject mo in moc) {
                            foreach (PropertyData pd in mo.Properties) {
                                if (pd.Name == "Capacity") {
                                    if (index == _aComputer.RAM.RamSlot.Length) {
                                        ifCapLenNotEqual = true;
                                        break;
                                    }
                                    // Capacity arrives in bytes and is stored in MiB:
                                    // 8,589,934,592 becomes 8192. Filling stops at the last slot;
                                    // the break only leaves the property loop, so extra modules
                                    // are each skipped the same way.
                                    _aComputer.RAM.RamSlot[index].Capacity = (long.Parse(pd.Value.ToString())) / 1024 / 1024;
                                    index++;
                                }
                            }
                        }
                    }

                    //now frequency 
                    if (_cpuid != null) {
                        int memorySize = _cpuid.GetMemorySize();

                        double usedMemory = 0;
                        double freeMemory = 0;

                        // Used memory is the load percentage applied to the SDK size and then
                        // divided by 1000 and rounded: size 16384 at 50% load gives 8192 used and
                        // 8192 free, stored as 8.19 each.
                        if (_cpuid.IS_I_DEFINED(memorySize)) {
                            usedMemory = _aComputer.RAM.Load / 100.0 * memorySize;
                            freeMemory = memorySize - usedMemory;
                            _aComputer.RAM.UsedMemory = Math.Round((usedMemory / 1000.0), 2);
                            _aComputer.RAM.AvailableMemory = Math.Round((freeMemory / 1000.0), 2);
                        }

                        if (_aComputer.RAM.CASLatency == null) {
                            float cCCc = _cpuid.GetMemoryCASLatency();
                            if (cCCc > 0) {
                                // Adding 0.5 before truncating rounds to one decimal: 14.96 gives
                                // 150.1, then 150, then "15". Non-positive readings become "N/A",
                                // which is never re-queried.
                                _aComputer.RAM.CASLatency = ((int)(cCCc * 10.0 + 0.5) / 10f).ToString();
                            }
                            else
                                _aComputer.RAM.CASLatency = "N/A";
                        }

                        if (_aComputer.RAM.RASToCASDelay == null) {
                            float RRCC = _cpuid.GetMemoryRAStoCASDelay();
                            if (RRCC > 0) {
                                _aComputer.RAM.RASToCASDelay = ((int)(RRCC * 10.0 + 0.5) / 10f).ToString();
                            }
                            else
                                _aComputer.RAM.RASToCASDelay = "N/A";
                        }

                        if (_aComputer.RAM.RASPrecharge == null) {
                            float RRPP = _cpuid.GetMemoryRASPrecharge();
                            if (RRPP > 0) {
                                _aComputer.RAM.RASPrecharge = ((int)(RRPP * 10.0 + 0.5) / 10f).ToString();
                            }
                            else
                                _aComputer.RAM.RASPrecharge = "N/A";
                        }

                        if (_aComputer.RAM.TRAS == null) {
                            float TRAS = _cpuid.GetMemoryTRAS();
                            if (TRAS > 0) {
                                _aComputer.RAM.TRAS = ((int)(TRAS * 10.0 + 0.5) / 10f).ToString();
                            }
                            else
                                _aComputer.RAM.TRAS = "N/A";
                        }

                        float mCF = _cpuid.GetMemoryClockFrequency();
                        if (mCF > 0) {
                            // For types containing "DDR" the SDK clock is doubled: 1333.33 is
                            // reported as 2666.66. Other types report the clock as read.
                            if (_aComputer.RAM.RamSlot != null && _aComputer.RAM.RamSlot.Length > 0 && _aComputer.RAM.RamSlot[0].Type.Contains("DDR")) {
                                _aComputer.RAM.Frequency = (Math.Round((double)mCF, 2, MidpointRounding.AwayFromZero) * 2).ToString();
                            }
                            else
                                _aComputer.RAM.Frequency = (Math.Round((double)mCF, 2, MidpointRounding.AwayFromZero)).ToString();
                        }
                        else
                            _aComputer.RAM.Frequency = "N/A";

                        int index = 0;
                        for (; index < _aComputer.RAM.RamSlot.Length; index++) {
                            // Module voltages are read per slot index on every call.
                            _aComputer.RAM.RamSlot[index].VDD = _cpuid.GetSPDModulesVDD(index);
                        }

                        //mamufacturer
                        if (_ramManufacturers == null || _ramManufacturers.Length == 0) {
                            _ramManufacturers = _cpuid.GetSPDModulesManufacturer();
                        }

                        index = 0;
                        for (; index < _aComputer.RAM.RamSlot.Length; index++) {
                            // Manufacturers are assigned up to the shorter of the slot and
                            // manufacturer counts.
                            if (_ramManufacturers == null || _ramManufacturers.Length == index) {
                                break;
                            }
                            if (index < _ramManufacturers.Length)
                                _aComputer.RAM.RamSlot[index].Manufacturer = _ramManufacturers[index];
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("UpdateRAM Failed", ex, -1);
                }
            }

            //Get local host name and IP address.
            private void GetIpAddress(CAMV2.Data.HardwareStructure.MyComputer _aComputer) {
                // The parameter hides the field of the same name. The method sets the host name,
                // reads the OS caption once, then picks the IPv4 address of up, non-loopback,
                // non-virtual-machine adapters, skipping 169.254 link-local addresses; the last
                // match found wins. Finally it reports an IP change to LoginAccountAPI when an
                // account is logged in.
                try {
                    if (_aComputer.NetStatus == null)
                        return;
                    _aComputer.NetStatus.HostName = "";
                    if (Dns.GetHostName() != null && Dns.GetHostName() != "") {
                        _aComputer.NetStatus.HostName = Dns.GetHostName();
                        LoginAccountAPI.HostName = _aComputer.NetStatus.HostName;
                    }

                    if (_aComputer.NetStatus.OsVersion == null) {
                        //OS Version
                        ManagementObjectSearcher mySearcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
                        foreach (ManagementObject obj in mySearcher.Get()) {
                            _aComputer.NetStatus.OsVersion = obj["Caption"].ToString();
                        }
                    }

                    NetworkInterface[] ni = NetworkInterface.GetAllNetworkInterfaces();
                    if (ni == null)
                        return;
                    foreach (NetworkInterface item in ni) {
                        // Adapters whose name or description carries the virtual-machine strings
                        // in this check are skipped.
                        if (item.Name.Contains("VMware") || item.Description.Contains("VMware") || item.Description.ToLower().Contains("virtualbox")) {
                            continue;
                        }
                        else if (item.NetworkInterfaceType == NetworkInterfaceType.Loopback) {
                            continue;
                        }
                        else if (item.OperationalStatus != OperationalStatus.Up) {
                            continue;
                        }
                        else {
                            UnicastIPAddressInformationCollection UnicastIPAddressInformationCollection = item.GetIPProperties().UnicastAddresses;
                            foreach (UnicastIPAddressInformation UnicastIPAddressInformation in UnicastIPAddressInformationCollection) {
                                if (UnicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork) {
                                    if (!UnicastIPAddressInformation.Address.ToString().Contains(":")) {
                                        string IP = UnicastIPAddressInformation.Address.ToString();
                                        if (IP.StartsWith("169.254"))
                                            continue;
                                        _aComputer.NetStatus.HostIP = UnicastIPAddressInformation.Address.ToString();

                                        _aComputer.NetStatus.MacAddress = "N//A";
                                        _aComputer.NetStatus.SubNetMask = "N//A";
                                    }
                                }
                            }
                        }
                    }

                    // The first call only records the address; later calls compare against that
                    // record to detect a change.
                    if (LoginAccountAPI.LocalHostIps == null) {
                        LoginAccountAPI.LocalHostIps = _aComputer.NetStatus.HostIP;
                        LoginAccountAPI.MacAddress = _aComputer.NetStatus.MacAddress;
                        LoginAccountAPI.SubnetMask = _aComputer.NetStatus.SubNetMask;
                    }
                    if (LoginAccountAPI.LocalHostIps != _aComputer.NetStatus.HostIP) {
                        if(LoginAccountAPI.IfAnyAccountLogin)
                            LoginAccountAPI.UpdateThisPcIP();
                    }
                } catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("GetIpAddress Failed", ex, -1);
                }
            }

            /// <summary>
            /// Only sets the public IP to "N/A"; no lookup is made here.
            /// </summary>
            private void GetPublicIP(CAMV2.Data.HardwareStructure.MyComputer _aComputer) {
                try {
                    _aComputer.NetStatus.PublicIP = "N/A";
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("GetPublicIP Failed", ex, -1);
                }
            }

            private void GetLocalAndPublicIPs() {
                 try {
                    GetIpAddress(_aComputer);
                    GetPublicIP(_aComputer);
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("GetLocalAndPublicIPs Failed", ex, -1);
                }
            }

            /// <summary>
            /// Enables every sensor group except HDD and opens OpenHardwareMonitor;
            /// _myComputer.Hardware is not available until Open has run.
            /// </summary>
            public void SetHardwareEnable() {
                try {
                    _myComputer.FanControllerEnabled = true;
                    _myComputer.HDDEnabled = false;
                    _myComputer.MainboardEnabled = true;
                    _myComputer.CPUEnabled = true;
                    _myComputer.RAMEnabled = true;
                    _myComputer.GPUEnabled = true;
                    _myComputer.Open();
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("SetHardwareEnable Failed", ex, -1);
                }
            }

            /// <summary>
            /// The one-time setup: opens OpenHardwareMonitor, counts cores, GPUs, GPU fans,
            /// mainboard temperatures and mainboard fans from its hardware, then builds each part.
            /// HDD and disk arrays are not built here; UpdateHDD and Update build them when first
            /// needed.
            /// </summary>
            public void BuildAllComponents() {
                try {
                    SetHardwareEnable();
                    int CroeCount = 0;
                    int GPUCounts = 0;
                    List<int> GPUFanCount = new List<int>();
                    int MBTemperatureCounts = 0;
                    int MBFanCount = 0;
                    GetComponents(_myComputer.Hardware, ref CroeCount, ref GPUCounts, ref GPUFanCount, ref MBTemperatureCounts, ref MBFanCount);
                    BuildCPU(CroeCount);
                    BuildMainBoard(MBTemperatureCounts, MBFanCount);
                    BuildRAM();
                    BuildGPU(GPUCounts, GPUFanCount);
                    BuildNetwork();

                    FindPCLocationRegion();
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildAllComponents Failed", ex, -1);
                }
            }

            /// <summary>
            /// Calls Update on each hardware item first so its sensors are populated, then counts.
            /// The core count is the highest "CPU Core #N" number, so sensors #1 to #8 give 8. For
            /// GPUs it adds the current GPU index once per fan sensor and then advances the index.
            /// </summary>
            public void GetComponents(IHardware[] Hardware, ref int cpuCoreCount, ref int gpuCount, ref List<int> gpuFanCount, ref int mbTemperatureCount, ref int mbFanCount) {
                try {
                    foreach (IHardware hardware in Hardware) {
                        hardware.Update();

                        if (hardware.HardwareType.ToString() == HWNames.Mainboard) {
                            foreach (ISensor sensor in hardware.Sensors) {
                                if (sensor.SensorType.ToString() == HWNames.Temperature)
                                    mbTemperatureCount++;
                                if (sensor.SensorType.ToString() == HWNames.Fan)
                                    mbFanCount++;
                            }
                        }
                        else if (hardware.HardwareType.ToString() == HWNames.CPU) {
                            foreach (ISensor sensor in hardware.Sensors) {
                                if (sensor.Name.ToString().Contains(HWNames.CPU + " Core #")) {
                                    int CpuID = int.Parse(sensor.Name.ToString().Remove(0, 10).ToString());  //Core number
                                    if (cpuCoreCount < CpuID) //Core umber of CPU
                                        cpuCoreCount = CpuID;
                                }
                            }
                        }
                        else if ((hardware.HardwareType.ToString() == HWNames.GpuAti) || (hardware.HardwareType.ToString() == HWNames.GpuNvidia)) {
                            foreach (ISensor sensor in hardware.Sensors) {
                                if (sensor.SensorType.ToString().Contains(HWNames.Fan))
                                    gpuFanCount.Add(gpuCount);
                            }
                            gpuCount++;
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("GetComponents Failed", ex, -1);
                }
            }

            /// <summary>
            /// Takes the bracketed part of the current culture's English name as the region, for
            /// example "English (United States)" gives "United States". A name with no bracketed
            /// part gives "N/A", and a single leading space is removed.
            /// </summary>
            public void FindPCLocationRegion() {
                try {
                    if (_aComputer.RegionName == null) {
                        // The match is a run of word characters, spaces, '+', '*' or '.' that ends
                        // in ')'; the trailing ')' is cut off below.
                        Regex reg = new Regex(@"([\w+\s*\.*]+\))");
                        Match result = reg.Match(CultureInfo.CurrentCulture.EnglishName);
                        _aComputer.RegionName = result.Value.Length == 0 ? "N/A" : result.Value.Substring(0, result.Value.Length - 1);

                        if (_aComputer.RegionName != null && _aComputer.RegionName[0] == ' ')
                            _aComputer.RegionName = _aComputer.RegionName.Remove(0, 1);
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("FindPCLocationRegion Failed", ex, -1);
                }
            }

            /// <summary>
            /// Replaces implausible temperatures. The average is taken over readings strictly
            /// between 10 and 120, and any reading below 5 or above 120 is set to that average: 45,
            /// 47, 0 and 200 give an average of 46, so 0 and 200 both become 46. If no CPU reading
            /// is in range, Average throws, the catch posts it and the GPU pass is skipped.
            /// </summary>
            void CalculateReasonableTemperature() {
                try {
                    double averageValue = _aComputer.CPUs.Where(a => a.Temperature > 10 && a.Temperature < 120).Average(a => a.Temperature);
                    for (int i = 0; i < _aComputer.CPUs.Length; i++) {
                        if (_aComputer.CPUs[i].Temperature < 5 || _aComputer.CPUs[i].Temperature > 120)
                            _aComputer.CPUs[i].Temperature = Math.Round(averageValue, 2);
                    }
                    if (_aComputer.GPUs != null && _aComputer.GPUs.Length > 0) {
                        averageValue = _aComputer.GPUs.Where(a => a.Temperature > 10 && a.Temperature < 120).Average(a => a.Temperature);
                        for (int i = 0; i < _aComputer.GPUs.Length; i++) {
                            if (_aComputer.GPUs[i].Temperature < 5 || _aComputer.GPUs[i].Temperature > 120)
                                _aComputer.GPUs[i].Temperature = Math.Round(averageValue, 2);
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error, -1);
                }
            }

            /// <summary>
            /// Runs forever on the thread pool, once a second, looking up the IP addresses again
            /// while the host IP is still empty. A null NetStatus lands in the catch on every pass.
            /// </summary>
            async void MiscUnitWork() {
                while (true)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(_aComputer.NetStatus.HostIP))
                            GetLocalAndPublicIPs();
                    }
                    catch(Exception ex)
                    {
                        GlobalMessageQueue.PostExceptionMessage("MiscUnitWork  fail", ex, -1);
                    }
                    try
                    {
                    }
                    catch(Exception ex)
                    {
                        GlobalMessageQueue.PostExceptionMessage("MiscUnitWork  fail", ex, -1);
                    }
                    Thread.Sleep(1000);
                }
            }

            /// <summary>
            /// The main poll. It returns at once without an SDK or while updates are suspended. It
            /// refreshes the SDK, takes the device selection once, rebuilds the disk array when the
            /// disk count changes, starts the misc loop once, then updates all OpenHardwareMonitor
            /// hardware before running the part updates. The fixed order matters:
            /// ReplaceCPUTemperature overrides UpdateCpu's temperatures, and
            /// CalculateReasonableTemperature runs after every temperature source.
            /// </summary>
            public void Update() {
                try {
                    if (_cpuid == null)
                        return;

                    if (CAMV2.Data.Remoting.TestEnviormentState.SuspendHardwareUpdate)
                        return;
                    _aComputer.CAMVersion = CAMV2.Data.CAMDataContext.CAMVersion;
                    
                    _cpuid.RefreshInformation();
                    if(sdkIndex == null)
                     sdkIndex = _cpuid.GetInterestDevice();

                    //Read key UI data.
                    int diskCounts = DiskCounts();
                    if (_previDiskCounts != diskCounts) {
                        BuildDisk();
                        _previDiskCounts = diskCounts;
                        UpdateDiskPart1();
                    }
                    if(_miscUnitWorkTask == null)
                        _miscUnitWorkTask = Task.Run(new Action(MiscUnitWork));
                    //Read OpenHardwareMonitor
                    if (_myComputer.Hardware != null) {
                        // Hardware.Update refreshes each sensor value before the Update methods
                        // below read it.
                        foreach (var hardware in _myComputer.Hardware) {
                            hardware.Update();
                        }
                    }

                    UpdateCpu();
                    UpdateMainboard();
                    UpdateGPU();
                    UpdateRAM();
                    UpdateHDD();

                    if (_ifFirstRun) {
                        _ifFirstRun = false;

                        try {
                            // The laptop check runs once, and its failure is ignored.
                            _aComputer.IfLapTop = DeskTopChecker.IsLaptop().ToString();
                        } catch (Exception) {
                            
                        }
                    }
                    
                    ReplaceCPUTemperature();

                    CalculateReasonableTemperature();

                    _aComputer.LastUpdateTime = DateTime.Now;

                    CheckProcessNetStatus();
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("Internal Update Failed", ex, -1);
                }
            }

            /// <summary>
            /// Under the _pendingData lock, turns each process's accumulated sizes into speeds by
            /// dividing by 1.6, sums them into upload and download, and publishes a copy sorted by
            /// total speed. For example, a RecvSize of 160 gives a RecvSpeed of 100. A size is
            /// reset to 0 only when its speed is positive, so a size of 1 (1 / 1.6 = 0.625,
            /// truncated to 0) carries over and adds up until it produces a speed.
            /// </summary>
            private void CheckProcessNetStatus() {
                try {
                    int upload = 0;
                    int donwload = 0;
                    lock (_pendingData) {
                    foreach (TcpDataReportArgs Item in _pendingData) {
                        // A new entry keeps -1 for the direction it has not seen; -1 / 1.6 =
                        // -0.625 truncates to 0, so the placeholder does not lower the totals.
                        Item.RecvSpeed = (int)(Item.RecvSize / 1.6);
                        Item.SendSpeed = (int)(Item.SendSize / 1.6);
                        Item.TotalSpeed = Item.RecvSpeed + Item.SendSpeed;
                        upload += Item.SendSpeed;
                        donwload += Item.RecvSpeed;

                        // On the first call every item's total speed and the overall totals are
                        // forced to 0.
                        if (_ifProcessNetStatusFirstRun) {
                            Item.TotalSpeed = 0;
                            upload = 0;
                            donwload = 0;
                            _aComputer.NetStatus.Upload = 0;
                            _aComputer.NetStatus.Download = 0;
                        }

                        if (Item.RecvSpeed > 0) {
                            Item.RecvSize = 0;
                        }

                        if (Item.SendSpeed > 0) {
                            Item.SendSize = 0;
                        }
                    }

                    // Totals are clamped at 0 before publishing.
                    _aComputer.NetStatus.Upload = upload < 0 ? 0 : upload;
                    _aComputer.NetStatus.Download = donwload < 0 ? 0 : donwload;
                    _ifProcessNetStatusFirstRun = false;
                    _aComputer.NetStatus.NetUseOfCpuProcess = _pendingData.OrderByDescending(x => x.TotalSpeed).ToList();
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("CheckProcessNetStatus Failed", ex, -1);
                }
            }

            /// <summary>  
            ///  Why using two task to capture these event data ,because TraceEvent only can be disposed by same task in which the
            ///  event is created. 
            /// </summary>
            public void RunNetProcess() {
                // Starts two untracked tasks. The first loops: it opens the kernel trace session,
                // enables TCP/IP, image, process and disk I/O events, hooks the send, receive and
                // image-unload handlers, and blocks in Process until the session stops, then
                // disposes it and opens a new one. The second stops the current session every
                // three hours, which ends Process and makes the first task open a fresh session.
                try {
                    GlobalMessageQueue.PostMessage("initialize network process", MessageType.Normal, -1);
                    Action netMon = () => {
                        while (true)
                        {
                            try
                            {
                                GlobalMessageQueue.PostMessage("initialize network monitor.", MessageType.Normal, -1);
                                // Kernel sessions need administrator rights; without them this
                                // line or the provider call throws, and the monitor task posts the
                                // error and ends for good.
                                using (s_kernelSession = new TraceEventSession(KernelTraceEventParser.KernelSessionName))
                                {
                                    s_kernelSession.StackCompression = true;
                                    s_kernelSession.EnableKernelProvider(KernelTraceEventParser.Keywords.NetworkTCPIP | KernelTraceEventParser.Keywords.ImageLoad | KernelTraceEventParser.Keywords.Process | KernelTraceEventParser.Keywords.DiskIO, KernelTraceEventParser.Keywords.None);

                                    s_kernelSession.Source.Kernel.TcpIpRecv += Kernel_TcpIpRecv;
                                    s_kernelSession.Source.Kernel.TcpIpSend += Kernel_TcpIpSend;
                                    s_kernelSession.Source.Kernel.ImageUnload += Kernel_ImageUnload;//an indicator of process exit.

                                    GlobalMessageQueue.PostMessage("network monitor ready.", MessageType.Normal, -1);
                                    // Blocks this task while events are delivered to the handlers
                                    // on this thread.
                                    s_kernelSession.Source.Process();
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalMessageQueue.PostExceptionMessage("network process monitor fail", ex, -1);
                                // Any exception ends the monitor loop permanently instead of
                                // retrying.
                                return;
                            }
                        }
                    };
                    Task a = Task.Run(netMon);

                    // Stops the session, forces a garbage collection and waits for finalizers; an
                    // exception ends this timer loop.
                    async Task KillSessionAfterThreeHours()
                    {
                        while (true)
                        {
                            try
                            {
                                await Task.Delay(TimeSpan.FromHours(3));
                                if (s_kernelSession != null)
                                {
                                    s_kernelSession.Stop();
                                    GC.Collect();
                                    GC.WaitForPendingFinalizers();
                                }
                            }
                            catch(Exception)
                            {
                                return;
                            }
                        }
                    }
                    Task b = Task.Run(KillSessionAfterThreeHours);
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("RunNetProcess Failed", ex, -1);
                }
            }

            /// <summary>
            /// Tracing down which process use network and accumulate capacity piece by piece.
            /// </summary>
            /// <param name="obj"></param>
            void Kernel_ImageUnload(ImageLoadTraceData obj) {
                // Removes a process's traffic entry when an image unload event arrives for its
                // process ID. This happens only while more than four entries exist, so up to four
                // entries stay listed even after their processes are gone. Nothing happens while
                // the TopApp option is off.
                try {
                    if (!HardwareDetectionOptions.TopApp)
                        return;
                    var item = _pendingData.Where(a => a.ProcessID == obj.ProcessID).FirstOrDefault();
                    if (item != null) {
                        if (_pendingData.Count > 4) {
                            bool aquired = false;
                            List<TcpDataReportArgs> lockranger = null;
                            try {
                                Monitor.Enter(lockranger = _pendingData, ref aquired);
                                _pendingData.Remove(item);
                            }
                            finally {
                                if (aquired)
                                    Monitor.Exit(lockranger);
                            }
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("Kernel_ImageUnload Failed", ex, -1);
                }
            }

            /// <summary>
            /// Tracing down which process use network and accumulate capacity piece by piece.
            /// </summary>
            /// <param name="obj"></param>
            void Kernel_TcpIpSend(TcpIpSendTraceData obj) {
                // Adds send bytes for the event's process. An existing entry gets the size divided
                // by 1024 added to both SendSize and TotalSendSize, so a 1500-byte send adds 1 and
                // anything under 1024 bytes adds 0. An unknown process gets a new entry, created
                // under the list lock, with the raw size and a RecvSize of -1.
                try {
                    if (!HardwareDetectionOptions.TopApp)
                        return;

                    var item = _pendingData.Where(a => a.ProcessID == obj.ProcessID).FirstOrDefault();
                    if (item != null) {
                        item.SendSize += obj.size / 1024;
                        item.TotalSendSize += obj.size / 1024;
                    }
                    else {
                        bool aquired = false;
                        List<TcpDataReportArgs> lockranger = null;
                        try {
                            Monitor.Enter(lockranger = _pendingData, ref aquired);
                            var aProcessItem = new TcpDataReportArgs() { ImageName = obj.ProcessName, ProcessID = obj.ProcessID, SendSize = obj.size, RecvSize = -1 };
                            {
                                _pendingData.Add(aProcessItem);
                            }
                        }
                        finally {
                            if (aquired)
                                Monitor.Exit(lockranger);
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("Kernel_TcpIpSend Failed", ex, -1);
                }
            }

            /// <summary>
            /// Tracing down which process use network and accumulate capacity piece by piece.
            /// </summary>
            /// <param name="obj"></param>
            void Kernel_TcpIpRecv(TcpIpTraceData obj) {
                // Mirrors Kernel_TcpIpSend for received bytes. Existing entries get the size
                // divided by 1024 added to RecvSize and TotalRecvSize; an unknown process gets a
                // new entry with the raw size and a SendSize of -1.
                try {
                    if (!HardwareDetectionOptions.TopApp)
                        return;

                    var item = _pendingData.Where(a => a.ProcessID == obj.ProcessID).FirstOrDefault();
                    if (item != null) {
                        item.RecvSize += obj.size / 1024;
                        item.TotalRecvSize += obj.size / 1024;
                    }
                    else {
                        bool aquired = false;
                        List<TcpDataReportArgs> lockranger = null;
                        try {
                            Monitor.Enter(lockranger = _pendingData, ref aquired);
                            var aProcessItem = new CAMV2.Data.HardwareStructure.TcpDataReportArgs() { ImageName = obj.ProcessName, ProcessID = obj.ProcessID, SendSize = -1, RecvSize = obj.size };

                            _pendingData.Add(aProcessItem);
                        }
                        finally {
                            if (aquired)
                                Monitor.Exit(lockranger);
                        }
                    }
                } catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("Kernel_TcpIpRecv Failed", ex, -1);
                }
            }


            /// <summary>
            /// Replaces the HuePlus array with prismCounts entries, each with three channel stripe
            /// counts set to 0.
            /// </summary>
            public void BuildPrismLed(int prismCounts) {
                try {
                    _aComputer.HuePlusLed = new CAMV2.Data.HuePlus[prismCounts];
                    for (int i = 0; i < prismCounts; i++) {
                        _aComputer.HuePlusLed[i] = new CAMV2.Data.HuePlus();
                        _aComputer.HuePlusLed[i].StripeCountsInChannel = new byte[3] { 0, 0, 0 };
                    }
                }
                catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildPrismLed Failed", ex, -1);
                }
            }

            /// <summary>
            /// Replaces the GridPlus array. Each hub gets seven-element per-channel arrays for
            /// current, voltage, connection, power and RPM, and six-element notification arrays.
            /// Fan speed percentages start at -1, the watt upper limit at 30 and the voltage limits
            /// at 5.5 and 12.5, with both watt and voltage notifications on.
            /// </summary>
            public void BuildGridPlus(int gridCounts) {
                try {
                    _aComputer.GridFanHub = new CAMV2.Data.GridPlus[gridCounts];
                    for (int i = 0; i < gridCounts; i++) {
                        _aComputer.GridFanHub[i] = new CAMV2.Data.GridPlus();
                        _aComputer.GridFanHub[i].DCAmpere = new double[7];
                        _aComputer.GridFanHub[i].ChannelDCVoltage = new double[7];
                        _aComputer.GridFanHub[i].IsChannelConnected = new bool[7];
                        _aComputer.GridFanHub[i].Watt = new double[7];
                        _aComputer.GridFanHub[i].RPM = new int[7];
                        _aComputer.GridFanHub[i].SetFanSpeedPercentOfChannel = new int[] { -1, -1, -1, -1, -1, -1, -1 };
                        _aComputer.GridFanHub[i].WattNotifyUpperLimit = 30;
                        _aComputer.GridFanHub[i].RpmNotifyLowerLimit = new int[6];
                        _aComputer.GridFanHub[i].VoltageNotifyLowerLimit = 5.5;
                        _aComputer.GridFanHub[i].VoltageNotifyUpperLimit = 12.5;
                        _aComputer.GridFanHub[i].WattNotification = true;
                        _aComputer.GridFanHub[i].VoltageNotification = true;
                        _aComputer.GridFanHub[i].ChannelFanNotification = new bool[6] { false, false, false, false, false, false };
                        _aComputer.GridFanHub[i].SetFanSpeedPercent = -1;
                    }
                }
                catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildGridPlus Failed", ex, -1);
                }
            }

            /// <summary>
            /// Replaces the Kraken array with krakenCounts entries, each with a zero handle, a
            /// fixed name and -1 for fan speed, water temperature and pump speed.
            /// </summary>
            public void BuildKraken(uint krakenCounts) {
                try {
                    _aComputer.KrakenCooler = null;
                    _aComputer.KrakenCooler = new CAMV2.Data.Kraken[krakenCounts];

                    for (int i = 0; i < krakenCounts; i++) {
                        _aComputer.KrakenCooler[i] = new CAMV2.Data.Kraken();
                        _aComputer.KrakenCooler[i].DynamicID = (IntPtr)0;
                        _aComputer.KrakenCooler[i].Name = "Kraken";
                        _aComputer.KrakenCooler[i].FanSpeed = -1;
                        _aComputer.KrakenCooler[i].WaterTemperature = -1;
                        _aComputer.KrakenCooler[i].PumpSpeed = -1;
                    }
                }
                catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildKraken Failed", ex, -1);
                }
            }

            /// <summary>
            /// Creates one KrakenX entry per device number, with -1 readings, a MinValue update
            /// time and no firmware version. When serial numbers are given, the list must be at
            /// least as long as the device list, because it is read at the same index; otherwise
            /// the exception leaves later entries null.
            /// </summary>
            public void BuildKrakenX(List<byte> allDeviceNumeber, List<string> allSeriralNumeber) {
                try {
                    int krakenCount = allDeviceNumeber.Count;
                    _aComputer.KrakenX_Cooler = new CAMV2.Data.KrakenX[krakenCount];

                    for (int i = 0; i < krakenCount; i++) {
                        _aComputer.KrakenX_Cooler[i] = new CAMV2.Data.KrakenX();
                        _aComputer.KrakenX_Cooler[i].DeviceNumber = allDeviceNumeber[i];
                        _aComputer.KrakenX_Cooler[i].LiquidTemperature = -1;
                        _aComputer.KrakenX_Cooler[i].PumpRPM = -1;
                        _aComputer.KrakenX_Cooler[i].FanRPM = -1;
                        _aComputer.KrakenX_Cooler[i].DataUpdateDate = DateTime.MinValue;
                        _aComputer.KrakenX_Cooler[i].FirmwareVersion = null;
                        if (allSeriralNumeber.Count > 0 && allSeriralNumeber[i] != "") {
                            string serial = allSeriralNumeber[i];
                            string modelName = "";
                            // Only the first five characters of the serial are compared with the
                            // fixed table below; an unlisted prefix gives an empty model name, and
                            // the full serial is still stored.
                            if (serial.Length > 5)
                                serial = serial.Remove(5);
                            if (serial == "25713")
                                modelName = "X42";
                            else if (serial == "25633")
                                modelName = "X52";
                            else if (serial == "25523")
                                modelName = "X62";
                            else
                                modelName = "";
                            _aComputer.KrakenX_Cooler[i].Name = modelName;
                            _aComputer.KrakenX_Cooler[i].SerialNumber = allSeriralNumeber[i];
                        }
                    }
                }
                catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildKrakenX Failed", ex, -1);
                }
            }

            /// <summary>
            /// Creates one LumiH7 entry per device number with a MinValue update time and no
            /// firmware version, copying the serial number when one is present. Like BuildKrakenX,
            /// a non-empty serial list shorter than the device list throws and leaves later entries
            /// null.
            /// </summary>
            public void BuildLumiH7(List<byte> allDeviceNumeber, List<string> allSeriralNumeber) {
                try {
                    int lumiH7Count = allDeviceNumeber.Count;
                    _aComputer.LumiH7_Cooler = new CAMV2.Data.LumiH7[lumiH7Count];

                    for (int i = 0; i < lumiH7Count; i++) {
                        _aComputer.LumiH7_Cooler[i] = new CAMV2.Data.LumiH7();
                        _aComputer.LumiH7_Cooler[i].DeviceNumber = allDeviceNumeber[i];
                        _aComputer.LumiH7_Cooler[i].DataUpdateDate = DateTime.MinValue;
                        _aComputer.LumiH7_Cooler[i].FirmwareVersion = null;
                        if (allSeriralNumeber.Count > 0 && allSeriralNumeber[i] != "") {
                            _aComputer.LumiH7_Cooler[i].SerialNumber = allSeriralNumeber[i];
                        }
                    }
                }
                catch (Exception ex) {
                    GlobalMessageQueue.PostExceptionMessage("BuildLumiH7 Failed", ex, -1);
                }
            }
        }
    }
}
