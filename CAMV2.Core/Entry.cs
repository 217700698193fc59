/*
 * Starts and runs a hardware-monitoring core whose state lives entirely in shared static fields.
 * Initialize creates the detector, the device controllers and the record objects. InternalRun then
 * loads settings, builds components on a worker thread and waits for them. After that it starts
 * background loops for serial-port device detection and control, for sensor updates and, from the
 * sensor loop, for cloud upload and cloud settings sync. TuningSettings, Notification and
 * _computer are shared by all these loops and are replaced by reference from disk or cloud.
 * Lighting sync code merges one shared lighting page into each device list and sends copies to the
 * drivers, while InternalRun ends by hosting a local web server until ServerIsRun is cleared.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Data.Remoting;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponents;
using KrakenX_Backend;
using Microsoft.Owin.Hosting;
using Microsoft.Win32;
using MyProtocol;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.Core
{
    /// <summary>
    /// All members are static, so every loop and every caller works on the single copy of each
    /// field, reached through the type name.
    /// </summary>
    public class EntryPoint
    {
        #region Public constant values.

        #endregion

        #region Public instance data.

        // static const definition variables   // CAM V2.3   add static xml file path variable
        public static CsGoDetector CsgoDectect;
        /// <summary>
        /// Arms the ten-minute graph save in LoopUpdate: it is set at minutes ending in 1 or 9, and
        /// it is consumed and cleared at minutes ending in 0.
        /// </summary>
        public static bool _isSaveGraphRecord = false;
        public static string Localhost;
        public static string _yearListDataPath = "DataHistory-Year.xml";
        public static string _yearListDataPathDamaged = "DataHistory-Year_damaged.xml";
        /// <summary>
        /// Previous upload snapshot, passed by reference to AzureCloud.UploadCloudBlobByLast
        /// together with _currentLastUploadData.
        /// </summary>
        public static LastUploadStructure _preLastUploadData;
        /// <summary>
        /// Reused object that SetLastUploadData fills before each last-data upload; it is created
        /// with an empty component container so that method can assign into AllComponentData.
        /// </summary>
        public static LastUploadStructure _currentLastUploadData;
        public static HardwareDetector.Computer _computer;
        /// <summary>
        /// Rolling per-minute history, newest first, capped at 60 entries by SaveDataPerMinute,
        /// which also uses it as its lock object.
        /// </summary>
        public static List<MyComputer> MinDataList;
        /// <summary>
        /// Day and hour of the last upload, stored as the text of DateTime.Day and DateTime.Hour;
        /// the empty start value matches no real day or hour, so the first hourly and daily checks
        /// upload.
        /// </summary>
        public static string UploadDayTime = "";
        public static string UploadHourTime = "";
        /// <summary>
        /// Time of the last per-minute blob upload; it is also the reference point for the hourly
        /// FPS record upload check.
        /// </summary>
        public static DateTime UploadMinuteTime = DateTime.Now;
        /// <summary>
        /// Time of the last per-minute history save in SaveDataPerMinute.
        /// </summary>
        public static DateTime RecordMinuteTime = DateTime.Now;
        public static GraphXMLProcess _graphProcess;
        public static GraphXMLStructure _aNode;
        public static List<GraphXMLStructure> _hourList;
        public static List<GraphXMLStructure> _weekList;
        public static List<GraphXMLStructure> _monthList;
        public static List<GraphXMLStructure> _yearList;
        public static List<GraphXMLStructure>[] _yearLists;
        public static NotificationStructure Notification = null;
        public static NotificationXMLRecord _notificationProcess;
        /// <summary>
        /// Keeps the web server in InternalRun alive; setting it false through ServerIsRun ends the
        /// wait loop there and disposes the server.
        /// </summary>
        private static bool _serverIsRun = false;
        public static GridControl _controlGrid;
        public static KrakenControl _controlKraken;
        public static KrakenX_Control _controlKrakenX;
        public static LumiH7Control _controlLumiH7;
        public static HuePlusControl _controlHuePlus;
        public static GpuOverclock ControlGpuOC;
        public static CpuOverclock ControlCpuOC;
        public static Thread thrCloud;
        public static TimeSpan SecInterval;
        /// <summary>
        /// Keys for profile table uploads: the partition is the guest ID or the account name, and
        /// the row is the upload timestamp. _partitionKey stays null until the first profile
        /// upload, and while it is null the beta table upload is skipped.
        /// </summary>
        public static string _partitionKey, _rowKey;
        public static TuningSettingStructure TuningSettings;
        public static Hysteresis CPUHysteresis;
        public static Hysteresis GPUHysteresis;
        /// <summary>
        /// One hysteresis per GPU, left null until LoopUpdate first sees GPUs, so the GPU fan call
        /// receives null before then.
        /// </summary>
        public static Hysteresis[] GPUHysteresis2 = null;
        /// <summary>
        /// Created in InternalRun before the component build thread starts; that thread loads its
        /// driver and hands it to _computer.
        /// </summary>
        internal static CPUIDSDK _cpuid = null;
        public static bool IsKrakenDetectDone = false;
        public static bool IsGridPlusDetectDone = false;
        public static bool IsHusPlusDetectDone = false;
        public static CamPageRootTabItem CamPageRoot;

        /// <summary>
        /// Lock objects for settings shared between threads; SyncTuningSettingsFromCloud holds
        /// LockForTuningSetting while it replaces TuningSettings.
        /// </summary>
        public static object LockForKrakenXSetting = new object();
        public static object LockForGridSetting = new object();
        public static object LockForHuePlusSetting = new object();
        public static object LockForOverClock = new object();
        public static object LockForTuningSetting = new object();

        #endregion

        #region Private instance data.
        private static bool _ifSpecSavedOnce = false;
        /// <summary>
        /// Set while the system is suspended; during that time the serial-port loop skips all
        /// device work until a resume clears it.
        /// </summary>
        private static bool _ifSuspending = false;
        /// <summary>
        /// Set by the build thread when BuildAllComponents returns; WaitingForComponentBuilded
        /// polls it.
        /// </summary>
        private static bool _ifBuildAllComponentsOK = false;
        /// <summary>
        /// Counts sensor-loop passes that have CPU data; when it reaches TriggerNotifyingAt (10 by
        /// default) the notification process fires and the count resets to 0.
        /// </summary>
        private static int _triggerNotifyingCounter = 0;
        public static int TriggerNotifyingAt = 10;

        public static Thread ComponentDetectTh = null;
        public static Thread loopUpdateThread = null;

        public static bool isHuePlusLedOff = false;

        #endregion


        #region Public methods.
        /// <summary>
        /// Creates fresh objects for the shared statics and must run before InternalRun, which uses
        /// _computer and the controllers created here. All controllers receive the same _computer
        /// instance, so their detection fills the one data model that the loops read.
        /// </summary>
        public static void Initialize()
        {
            GlobalMessageQueue.PostMessage("------10.Initialize object", MessageType.Developer, 0);
            GlobalMessageQueue.PostMessage("core starting.", MessageType.Normal);

            Localhost = "localhost";
            _preLastUploadData = new LastUploadStructure();
            _currentLastUploadData = new LastUploadStructure() { AllComponentData = new GarvanorAllComponentData() };
            _computer = new HardwareDetector.Computer();
            MinDataList = new List<MyComputer>();
            _isSaveGraphRecord = false;
            _graphProcess = new GraphXMLProcess();
            _aNode = new GraphXMLStructure();
            _hourList = new List<GraphXMLStructure>();
            _weekList = new List<GraphXMLStructure>();
            _monthList = new List<GraphXMLStructure>();
            _yearList = new List<GraphXMLStructure>();
            // Allocates the array only; each of its 12 slots stays null here.
            _yearLists = new List<GraphXMLStructure>[12];
            Notification = null;
            _notificationProcess = new NotificationXMLRecord(_computer);
            _controlGrid = new GridControl(_computer);
            _controlKraken = new KrakenControl(_computer);
            _controlKrakenX = new KrakenX_Control(_computer);
            _controlLumiH7 = new LumiH7Control(_computer);
            _controlHuePlus = new HuePlusControl(_computer);
            ControlGpuOC = new GpuOverclock();
            ControlCpuOC = new CpuOverclock();
            _yearListDataPath = "DataHistory-Year.xml";
            _yearListDataPathDamaged = "DataHistory-Year_damaged.xml";
            // Loads the stored graph records right after the file path fields above are set.
            _graphProcess.LoadAll();
            UploadDayTime = "";
            UploadHourTime = "";
            UploadMinuteTime = DateTime.Now;
            RecordMinuteTime = DateTime.Now;
            _serverIsRun = false;
            // Both hysteresis objects are built with 5 and receive one average temperature per
            // sensor-loop pass.
            CPUHysteresis = new Hysteresis(5);
            GPUHysteresis = new Hysteresis(5);
            GPUHysteresis2 = null;
            CamPageRoot = new CamPageRootTabItem();

            CsgoDectect = new CsGoDetector();
            // When the game detector reports that a game has closed, every HuePlus lighting entry
            // is sent to the driver again, index by index. This runs only when the control exists
            // and the HuePlus settings list is non-empty.
            CsgoDectect.CloseGameEvent += () =>
            {
                if (_controlHuePlus != null && TuningSettings.HuePlusSettingsList != null && TuningSettings.HuePlusSettingsList.Count != 0)
                {
                    for(int i = 0; i < TuningSettings.HuePlusSettingsList.Count; i++)
                    {
                        _controlHuePlus.SendLightingSettingToDriver(TuningSettings.HuePlusSettingsList, i);
                    }
                }
            };
            LoginAccountAPI.IsLoginChanged += () =>
            {
            };
            GlobalMessageQueue.PostMessage("------11.Initialize object finished", MessageType.Developer, 0);
        }

        /// <summary>
        /// Setting this false stops the web server loop at the end of InternalRun within one
        /// 2-second wait.
        /// </summary>
        public static bool ServerIsRun { get { return _serverIsRun; } set { _serverIsRun = value; } }

        /// <summary>
        /// On resume it waits 5 seconds, rescans the serial ports and re-runs HuePlus, Grid and
        /// Kraken detection, then clears _ifSuspending so the serial-port loop resumes. On suspend
        /// only the flag is set, and all other power modes are ignored.
        /// </summary>
        private static void OnPowerChange(object s, PowerModeChangedEventArgs e)
        {

            switch (e.Mode)
            {
                case PowerModes.Resume:
                    Thread.Sleep(5000);
                    DetectAllPortsIfChange();
                    _controlHuePlus.DetectDevice(ref TuningSettings);
                    _controlGrid.DetectDevice(ref TuningSettings);
                    _controlKraken.DetectDevice(ref TuningSettings, ref Notification);
                    _ifSuspending = false;
                    break;

                case PowerModes.Suspend:
                    _ifSuspending = true;
                    break;
            }
        }

        /// <summary>
        /// Loads TuningSettings from JSON, with the damaged-file name as fallback, then makes sure
        /// the settings object and its overclock section exist before CPU overclock init reads
        /// them. Exceptions are only logged, so TuningSettings then keeps whatever value it had.
        /// </summary>
        private static void InitTuningSetting()
        {
            try
            {                
                XMLProcessHelper.DeserializeSettings<TuningSettingStructure>(ref TuningSettings, "TuningSettings.json", "TuningSettingsDamaged.json");
                if (TuningSettings == null) TuningSettings = new TuningSettingStructure();
                if (TuningSettings.OverclockSetting == null) TuningSettings.OverclockSetting = new OverclockStructure();
                ControlCpuOC.Init(ref TuningSettings);
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }            
        }

        /// <summary>
        /// Runs once per start as a task. It detects KrakenX and LumiH7 devices, passing
        /// TuningSettings and Notification by reference so the controllers can update them.
        /// </summary>
        private static void DetectGarvanorUsbComponents()
        {
            try
            {
                _controlKrakenX.DetectDevice(ref TuningSettings, ref Notification);
                _controlLumiH7.DetectDevice(ref TuningSettings);
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Endless loop for serial-port devices, with a 300 ms pause per pass. For the first 75
        /// seconds after start each pass also rescans the ports and re-runs detection; after that
        /// it only reads Grid data and pushes fan and lighting profiles. While suspended a pass
        /// only sleeps. Exceptions inside a pass are logged and the loop goes on.
        /// </summary>
        private static void DetectGarvanorComPortComponent()
        {
            GlobalMessageQueue.PostMessage("detecting GARVANOR Compnents");
            DateTime dtNow = DateTime.Now;
            try
            {
                while(true)
                {
                    try
                    {
                    if (!_ifSuspending)
                    {
                        // Example: a pass 80 seconds after dtNow skips detection. With the 300 ms
                        // sleep, the 75-second window gives at most about 250 detection passes,
                        // fewer since each pass takes time of its own.
                        if (DateTime.Now - dtNow < TimeSpan.FromSeconds(75))
                        {
                            DetectAllPortsIfChange();
                            _controlHuePlus.DetectDevice(ref TuningSettings);
                            _controlGrid.DetectDevice(ref TuningSettings);
                            _controlKraken.DetectDevice(ref TuningSettings, ref Notification);
                            // Lighting synchronization flow
                            DetectLightingSyncCounts(); 
                        }
                        // The fan calls below use CPUHysteresis and GPUHysteresis, which
                        // LoopUpdate feeds, so Grid and Kraken fan control follows those
                        // accumulated temperatures.
                        _controlGrid.GetGridData(TuningSettings);
                        // Set Grid FanHub and Fan Profile
                        _controlGrid.SetFanToDevice(ref _computer._aComputer, TuningSettings, CPUHysteresis, GPUHysteresis);
                        // Set Kraken Lighting and Fan Profile
                        _controlKraken.SetLightingToDevice(TuningSettings);                        
                        _controlKraken.SetFanToDevice(TuningSettings, CPUHysteresis, GPUHysteresis);

                        // control Kraken 
                        _controlKraken.GetKrakenData();
                    }
                    }
                    catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
                    // The sleep sits outside the inner try, so a failing pass still waits before
                    // the next one.
                    Thread.Sleep(300);
                }                
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Records the count of each lighting device type once. When the total differs from the
        /// last sent total and is above 1, it sends synced lighting if sync is enabled. It does
        /// nothing once the first sync send has set isFisrtSendSyncMode.
        /// </summary>
        private static void DetectLightingSyncCounts()
        {
            try
            {
                if (TuningSettings != null && TuningSettings.AllComponentSyncSettings != null && TuningSettings.AllComponentSyncSettings.LightingSync != null && !isFisrtSendSyncMode)
                {
                    var computer = _computer._aComputer;
                    // update ready synchronized components..
                    if (computer.KrakenX_Cooler != null && computer.KrakenX_Cooler.Length > 0)
                    {
                        // Keys are added once and never updated here, so the count of a type is
                        // the one seen at its first detection.
                        if (!readySyncComponents.Keys.Contains("KrakenX"))
                            readySyncComponents.Add("KrakenX",computer.KrakenX_Cooler.Length);
                    }
                        
                    if (computer.LumiH7_Cooler != null && computer.LumiH7_Cooler.Length > 0)
                    {
                        if (!readySyncComponents.Keys.Contains("LumiH7"))
                            readySyncComponents.Add("LumiH7", computer.LumiH7_Cooler.Length);
                    }
                        
                    if (computer.HuePlusLed != null && computer.HuePlusLed.Length > 0)
                    {
                        if (!readySyncComponents.Keys.Contains("HuePlus"))
                            readySyncComponents.Add("HuePlus", computer.HuePlusLed.Length);
                    }
                        
                    // Example: one KrakenX and two HuePlus give 3. With totalLightingSyncCounts at
                    // 0 and SyncEnable set, the settings are sent and 3 is stored. A single device
                    // gives 1, and nothing is sent.
                    int totalCounts = readySyncComponents.Values.Sum(); 
                    if(totalLightingSyncCounts != totalCounts)
                    {
                        if(totalCounts > 1)
                        {
                            if (TuningSettings.AllComponentSyncSettings.LightingSync.SyncEnable)
                            {
                                SendSyncLightingSettingToDriver(true);
                                // The total is stored only after sending, so with sync disabled
                                // the difference stays and is checked again on each pass.
                                totalLightingSyncCounts = totalCounts;
                            }                            
                        }
                    }
                }
            }
            catch(Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Main sensor loop, run as a task with no break. Before the loop it wires notifications,
        /// sets alert limits, checks for a DirectX runtime file and starts the cloud upload and
        /// cloud settings tasks. Each pass updates sensors, sets fan speeds and waits 1.5 s. Then,
        /// if CPU data exists, it feeds the hysteresis objects, saves graph and minute records and
        /// periodically fires notifications.
        /// </summary>
        private static async void LoopUpdate()
        {
            GlobalMessageQueue.PostMessage("------12.Hardware monitor loop update prepare.", MessageType.Developer, 0);

            // disable or enable kraken monitor
            HardwareDetectionOptions.Kraken = Notification.BasicSetting.KrakenDetection;

            GlobalMessageQueue.PostMessage("------13.Starting loopupdate", MessageType.Developer, 0);

            // Removing the handler before adding it keeps exactly one subscription even if this
            // code runs more than once.
            _notificationProcess.Notification -= _notificationProcess.Notifications;
            _notificationProcess.Notification += _notificationProcess.Notifications;
            try
            {
                SetNotificationLimits();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("initialize notification limit fail", ex);
            }

            try
            {
                // check DirectX End User Runtime 
                if (!File.Exists(Environment.SystemDirectory + "\\D3DCompiler_43.dll"))//4.0路徑 C:\Windows\SysWOW64\D3DCompiler_43.dll
                {
                    // Notification  +  red alert
                    _notificationProcess.Notifications(null, new AlertChangeArgs() { Type = DataXMLRecord.AlertType.InternalError, Name = "Please install DirectX End User Runtime for the optimal overlay experience: https://www.microsoft.com/en-US/download/details.aspx?id=7087" });
                }
            }
            catch (Exception)
            {
                // do nothing..
            }

            // Both methods are async void loops; Task.Run only starts them, and the returned tasks
            // are discarded.
            _ = Task.Run(UpdateAzureCloud);
            _ = Task.Run(SyncCloudSettings);

            GlobalMessageQueue.PostMessage("------15.Start updating data", MessageType.Developer, 0);

            while (true)
            {
                
                try
                {
                    // A failed update is logged and reported through
                    // CriticalCrashContext.CrashHandler, and the loop still goes on to fan
                    // control.
                    _computer.Update();

                    PeekTrackContext.Track(_computer._aComputer);
                }
                catch(Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("hardware monitor update fail", ex);
                    CriticalCrashContext.CrashHandler("hardware monitor update fail");
                }

                try
                {
                    // Fan speeds are set on every pass, before the delay; KrakenX fan speed is
                    // sent only when coolers and their settings both exist.
                    ControlGpuOC.SetFan(_computer._aComputer, ref TuningSettings, GPUHysteresis2);
                    if(_computer._aComputer.KrakenX_Cooler != null && _computer._aComputer.KrakenX_Cooler.Length > 0)
                    {
                        if(TuningSettings.KrakenXSettingsList != null && TuningSettings.KrakenXSettingsList.Count > 0)
                        {
                            // The settings list is indexed by cooler index, so it needs at least
                            // as many entries as there are detected coolers.
                            for (int i = 0; i < _computer._aComputer.KrakenX_Cooler.Length; i++)
                                _controlKrakenX.SendFanSpeed(TuningSettings.KrakenXSettingsList, i);
                        }                            
                    }                    
                }
                catch(Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("set fan speed fail.", ex, 15);
                }                

                await Task.Delay(1500);

                //kraken max cooling parameters
                if (_computer._aComputer.CPUs != null)
                {
                    try
                    {
                        //hysteresis
                        CPUHysteresis.Add(_computer._aComputer.CPUs.Average(a => a.Temperature));

                        if (_computer._aComputer.GPUs != null && _computer._aComputer.GPUs.Length > 0)
                        {
                            GPUHysteresis.Add(_computer._aComputer.GPUs.Average(a => a.Temperature));
                            if (GPUHysteresis2 == null)
                            {
                                // The array is sized from the GPU count at the first reading and
                                // is not resized afterwards.
                                GPUHysteresis2 = new Hysteresis[_computer._aComputer.GPUs.Length];
                                for (int i = 0; i < GPUHysteresis2.Length; i++)
                                    GPUHysteresis2[i] = new Hysteresis(5);
                            }

                            // Each GPU's own temperature goes to its own hysteresis, which
                            // ControlGpuOC.SetFan uses on later passes.
                            for (int i = 0; i < GPUHysteresis2.Length; i++)
                                GPUHysteresis2[i].Add(_computer._aComputer.GPUs[i].Temperature);
                        }

                        if(_computer._aComputer.KrakenX_Cooler != null && _computer._aComputer.KrakenX_Cooler.Length > 0)
                        {
                            for (int i = 0; i < _computer._aComputer.KrakenX_Cooler.Length; i++)
                                _controlKrakenX.UpdateHysteresis(CPUHysteresis, GPUHysteresis);
                        }
                    }
                    catch (Exception ex) { GlobalMessageQueue.PostExceptionMessage("hysteresis process fail.", ex, 15); }

                    try
                    {
                        //save graph record
                        if (DateTime.Now.Minute % 10 == 0)
                        {
                            if (_isSaveGraphRecord)
                                _graphProcess.SaveXMLPerPeriod(_aNode, _computer);
                            _isSaveGraphRecord = false;
                        }

                        if (DateTime.Now.Minute % 10 == 1 || DateTime.Now.Minute % 10 == 9)
                            _isSaveGraphRecord = true;
                    }
                    catch(Exception ex)
                    {
                        GlobalMessageQueue.PostExceptionMessage("save graph record process fail", ex, 15);
                    }
                    // With passes of at least 1.5 s each, the notification trigger fires about
                    // every 15 s or more. The counter only advances on passes that have CPU data.
                    _triggerNotifyingCounter++;
                    if (_triggerNotifyingCounter >= (TriggerNotifyingAt))
                    {
                        _notificationProcess.TriggerEvent();
                        _triggerNotifyingCounter = 0;
                    }

                    //save HardwareSpec.json if not exist.
                    if (_ifSpecSavedOnce == false)
                    {
                        // Writes HardwareSpec.json once per run if it is absent, after a 1 s
                        // pause, and leaves an existing file alone. In either case the check is
                        // not repeated.
                        if (!File.Exists("HardwareSpec.json"))
                        {
                            Thread.Sleep(1000);
                            XMLProcessHelper.SaveJsonRecord<MyComputer>(_computer._aComputer, "HardwareSpec.json");
                            _ifSpecSavedOnce = true;
                        }
                        else _ifSpecSavedOnce = true;
                    }

                    // SaveDataPerMinute checks its own one-minute interval, so calling it on every
                    // pass writes at most once a minute.
                    SaveDataPerMinute();

                    // Copies the notification counters onto the computer model so that readers of
                    // _computer see the latest values.
                    _computer._aComputer.NewNotificationCounts = NotificationXMLRecord.NewNotificationCount;
                    _computer._aComputer.NotificationUpdateTime = NotificationXMLRecord.NotificationUpdateTime;
                }
            }
        }

        /// <summary>
        /// Runs at most once an hour, tracked through the tick passed by reference; the tick starts
        /// one hour back, so the first call runs. It downloads the notification settings by
        /// reference. When their UpdateDate is newer than before the download, it applies the alert
        /// limits and saves the settings to Notification.xml.
        /// </summary>
        private static void SyncNotificationFromCloud(ref string previNotificationSettingUpdateDate, ref DateTime notificationSettingTick)
        {
            try
            {
                if ((DateTime.Now - notificationSettingTick).TotalHours < 1) return;
                // The tick is moved before the download, so a failed download still waits a full
                // hour before the next try.
                notificationSettingTick = DateTime.Now;

                // download Notification setting
                previNotificationSettingUpdateDate = Notification.UpdateDate.ToString("yyyy.MM.dd-HH:mm:ss");
                AzureCloud.DownLoadComponentSettings<NotificationStructure>(ref Notification, LoginAccountAPI.HostName, "Notification", Notification.UpdateDate.ToString("yyyy.MM.dd-HH:mm:ss"));
                if (Common.IfReceiveTimeNewer(previNotificationSettingUpdateDate, Notification.UpdateDate.ToString("yyyy.MM.dd-HH:mm:ss")))
                {
                    previNotificationSettingUpdateDate = Notification.UpdateDate.ToString("yyyy.MM.dd-HH:mm:ss");
                    _notificationProcess.SetAlertLimits(Notification);
                    XMLProcessHelper.SaveJsonRecord<NotificationStructure>(Notification, "Notification.xml");
                }
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Runs only with a logged-in account and this PC added. Under LockForTuningSetting it
        /// snapshots TuningSettings and downloads the cloud copy into it. If the cloud UpdateDate
        /// is newer, it re-sends lighting for each device type whose list length matches the
        /// detected count and whose first entry is newer, then saves TuningSettings.json.
        /// </summary>
        private static void SyncTuningSettingsFromCloud()
        {
            if (LoginAccountAPI.IfAnyAccountLogin && LoginAccountAPI.IfThisPcAdded)
            {
                lock (LockForTuningSetting)
                {
                    if (TuningSettings != null)
                    {
                        var preTuningSettings = new TuningSettingStructure();
                        try
                        {
                            // update tuning settings
                            // process tuing settings
                            preTuningSettings = DeepCloneHelper.DeepClone(TuningSettings);
                            AzureCloud.DownLoadTuningSettings<TuningSettingStructure>(ref TuningSettings, LoginAccountAPI.HostName, "Tuning", TuningSettings.UpdateDate.ToString("yyyy.MM.dd-HH:mm:ss"));
                            // CompareTo greater than 0 means strictly newer; equal dates change
                            // nothing and skip the save.
                            if (TuningSettings.UpdateDate.CompareTo(preTuningSettings.UpdateDate) > 0)
                            {
                                //process graph page
                                if (_computer._aComputer.KrakenX_Cooler != null && _computer._aComputer.KrakenX_Cooler.Length > 0)
                                {
                                    if (TuningSettings.KrakenXSettingsList != null && TuningSettings.KrakenXSettingsList.Count > 0 && _computer._aComputer.KrakenX_Cooler.Length == TuningSettings.KrakenXSettingsList.Count)
                                    {
                                        // Only the first entry's date is compared; if it is newer,
                                        // every entry of that list is sent.
                                        if (TuningSettings.KrakenXSettingsList[0].UpdateDate.CompareTo(preTuningSettings.KrakenXSettingsList[0].UpdateDate) > 0)
                                        {
                                            for (int i = 0; i < TuningSettings.KrakenXSettingsList.Count; i++)
                                            {
                                                _controlKrakenX.SendLightingSettingToDriver(TuningSettings.KrakenXSettingsList, i);
                                            }
                                                
                                        }                                            
                                    }                                        
                                }
                                if (_computer._aComputer.HuePlusLed != null && _computer._aComputer.HuePlusLed.Length > 0)
                                {
                                    if (TuningSettings.HuePlusSettingsList != null && TuningSettings.HuePlusSettingsList.Count > 0 && _computer._aComputer.HuePlusLed.Length == TuningSettings.HuePlusSettingsList.Count)
                                    {
                                        if (TuningSettings.HuePlusSettingsList[0].UpdateDate.CompareTo(preTuningSettings.HuePlusSettingsList[0].UpdateDate) > 0)
                                        {
                                            for (int i = 0; i < TuningSettings.HuePlusSettingsList.Count; i++)
                                                _controlHuePlus.SendLightingSettingToDriver(TuningSettings.HuePlusSettingsList, i);
                                        }                                            
                                    }                                        
                                }
                                if (_computer._aComputer.LumiH7_Cooler != null && _computer._aComputer.LumiH7_Cooler.Length > 0)
                                {
                                    if (TuningSettings.LumiH7SettingsList != null && TuningSettings.LumiH7SettingsList.Count > 0 && _computer._aComputer.LumiH7_Cooler.Length == TuningSettings.LumiH7SettingsList.Count)
                                    {
                                        if (TuningSettings.LumiH7SettingsList[0].UpdateDate.CompareTo(preTuningSettings.LumiH7SettingsList[0].UpdateDate) > 0)
                                        {
                                            for (int i = 0; i < TuningSettings.LumiH7SettingsList.Count; i++)
                                                _controlLumiH7.SendLightingSettingToDriver(TuningSettings.LumiH7SettingsList, i);
                                        }                                            
                                    }  
                                        
                                }
                                // Save Tuning Settings
                                XMLProcessHelper.SaveJsonRecord<TuningSettingStructure>(TuningSettings, "TuningSettings.json");
                            }
                        }
                        catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
                    }
                }
            }
        }

        /// <summary>
        /// Cloud settings loop. It waits 15 s, then every 30 s, while Notification.BasicSetting
        /// exists and the account and PC conditions hold, syncs notification settings and then
        /// tuning settings. Each failure is logged separately, so one failure does not block the
        /// other. The date string and the tick live here across passes and are handed down by
        /// reference.
        /// </summary>
        private static async void SyncCloudSettings()
        {
            await Task.Delay(15000);

            string previNotificationSettingUpdateDate;
            DateTime notificationSettingTick;

            previNotificationSettingUpdateDate = null;
            // Starting one hour back lets the first notification sync run at once.
            notificationSettingTick = DateTime.Now.AddHours(-1);

            GlobalMessageQueue.PostMessage("initialize sync cloud settings process", MessageType.Normal);

            while (true)
            {
                if(Notification.BasicSetting != null)
                {
                    if (LoginAccountAPI.IfAnyAccountLogin && LoginAccountAPI.IfThisPcAdded)
                    {
                        try
                        {
                            SyncNotificationFromCloud(ref previNotificationSettingUpdateDate, ref notificationSettingTick);
                        }
                        catch (Exception ex)
                        {
                            GlobalMessageQueue.PostExceptionMessage("sync notification setting from cloud fail", ex, 15);
                        }

                        try
                        {
                            SyncTuningSettingsFromCloud();
                        }
                        catch(Exception ex)
                        {
                            GlobalMessageQueue.PostExceptionMessage("sync tuning setting from cloud fail", ex, 15);
                        }                        
                    }
                }
                
                await Task.Delay(30000);
            }
        }

        /// <summary>
        /// Cloud upload loop. It waits 15 s, then every 7 s uploads when an account is logged in or
        /// guest mode is on. Without the hardware-update flag it uploads the profile and the
        /// KrakenX serial numbers on each pass. With the flag it uploads per-minute, hourly, daily
        /// and once-a-day component data, each on its own timer.
        /// </summary>
        private static async void UpdateAzureCloud()
        {
            await Task.Delay(15000);

            // Starting one day back makes the first pass upload the component data.
            DateTime dtLast = DateTime.Now.AddDays(-1);

            GlobalMessageQueue.PostMessage("initialize cloud upload process", MessageType.Normal);

            while (true)
            {
                try
                {
                    if (LoginAccountAPI.IfAnyAccountLogin || GuestService.IsGuest)
                    {
                        // The beta-user table upload runs on each pass for non-beta users once a
                        // partition key and a host name exist and the key is not a guest key.
                        if (!CloudStorageService.IsBetaUser && _partitionKey != null && _computer._aComputer.NetStatus.HostName != null && !_partitionKey.Contains("@guest.garvanor"))
                        {
                            // upload BetaUserTable every time
                            AzureCloud.UploadBetaUserTable(CamPageRoot.CAMSetting.IsBetaTest, _partitionKey, _computer._aComputer.NetStatus.HostName);
                        }
                        if (!CloudStorageService.IsHardwareUpdate)
                        {
                            if(_computer._aComputer.NetStatus.HostName != null)
                            {   
                                _partitionKey = (GuestService.IsGuest ? GuestService.GetGuestUniqueID() : LoginAccountAPI.Account);
                                _rowKey = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                AzureCloud.UploadProfileTable(_computer, _partitionKey, _rowKey);
                            }
                            if(_computer._aComputer.KrakenX_Cooler != null && _computer._aComputer.KrakenX_Cooler.Length > 0)
                            {
                                for (int i = 0; i < _computer._aComputer.KrakenX_Cooler.Length; i++)
                                {
                                    // Coolers with an empty serial number or an empty name are
                                    // skipped.
                                    if (_computer._aComputer.KrakenX_Cooler[i].SerialNumber != "" && _computer._aComputer.KrakenX_Cooler[i].Name != "")
                                        AzureCloud.UploadDeviceSerialTable(_computer._aComputer.KrakenX_Cooler[i].SerialNumber, _computer._aComputer.KrakenX_Cooler[i].Name);
                                }                                    
                            }                                
                        }                            
                        else
                        {                            
                            // Example: with the last upload at 10:00:00 and a pass at 10:01:02,
                            // the interval is 62 s, so the minute blob is sent and the time is
                            // reset.
                            SecInterval = DateTime.Now - UploadMinuteTime;
                            if (SecInterval.TotalSeconds >= 60)
                            {
                                UploadMinuteTime = DateTime.Now;
                                // upload BlobContainer PerMinute Every 60 sec
                                AzureCloud.UploadCloudBlobByMinute(_computer._aComputer);
                            }
                            // Upload records from FPS Data Processor every 60 mins
                            if ((UploadMinuteTime - FPSRecordProcessor.UploadTime).TotalMinutes > 60)
                            {
                                FPSRecordProcessor.UploadFpsRecord();
                            }
                            // The hour text changes when the clock hour does, for example from 13
                            // to 14, which gives one last-data and one hour upload per clock hour.
                            if (UploadHourTime != DateTime.Now.Hour.ToString())
                            {
                                UploadHourTime = DateTime.Now.Hour.ToString();

                                // Upload the data of status dashboard that is, PC data structure to Blob container
                                // Every hour need to Upload two file(  LastUploadData.json  +  DataHistory-Hour-date-time.json  )
                                SetLastUploadData(_currentLastUploadData);
                                AzureCloud.UploadCloudBlobByLast(_computer._aComputer, _currentLastUploadData, ref _preLastUploadData);

                                AzureCloud.UploadCloudBlobByHour(_computer);                                
                            }
                            // Grid, Kraken and HuePlus component data go up at most once per 24
                            // hours, each only if its array is non-null.
                            if ((DateTime.Now - dtLast).TotalDays >= 1)
                            {
                                dtLast = DateTime.Now;

                                if (_computer._aComputer.GridFanHub != null)
                                    AzureCloud.UploadComponentData<GridPlus[]>(_computer._aComputer.GridFanHub, _computer._aComputer.NetStatus.HostName, "GridData");
                                if (_computer._aComputer.KrakenCooler != null)
                                    AzureCloud.UploadComponentData<Kraken[]>(_computer._aComputer.KrakenCooler, _computer._aComputer.NetStatus.HostName, "KrakenData");
                                if (_computer._aComputer.HuePlusLed != null)
                                    AzureCloud.UploadComponentData<HuePlus[]>(_computer._aComputer.HuePlusLed, _computer._aComputer.NetStatus.HostName, "HueData");

                            }
                            // UploadDayTime is passed by reference so the day upload call can
                            // update it.
                            if (UploadDayTime != DateTime.Now.Day.ToString())
                            {
                                AzureCloud.UploadCloudBlobByDay(_computer, ref UploadDayTime);
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("upload to cloud fail", ex, 15);
                }

                await Task.Delay(7000);
            }
        }

        /// <summary>
        /// Public entry point that refreshes and uploads the last-data snapshot at once, outside
        /// the hourly schedule; failures are logged.
        /// </summary>
        public static void UpdateLastData()
        {
            try
            {
                SetLastUploadData(_currentLastUploadData);
                AzureCloud.UploadCloudBlobByLast(_computer._aComputer, _currentLastUploadData, ref _preLastUploadData);
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Fills the reused snapshot from the live model, the settings and the account data, with
        /// the MAC, and later the netmask, fields set to N/A. For the account PC entry whose
        /// hostname matches this host, it refreshes the ips before the list is attached.
        /// </summary>
        private static void SetLastUploadData(LastUploadStructure lastUploadData)
        {
            try
            {
                lastUploadData.HostName = _computer._aComputer.NetStatus.HostName;
                lastUploadData.MacAddress = "N/A";
                lastUploadData.AllComponentData.GridFanHub = _computer._aComputer.GridFanHub;
                lastUploadData.AllComponentData.KrakenCooler = _computer._aComputer.KrakenCooler;
                lastUploadData.AllComponentData.HuePlusLed = _computer._aComputer.HuePlusLed;
                lastUploadData.AllComponentData.KrakenX_Cooler = _computer._aComputer.KrakenX_Cooler;
                lastUploadData.AllComponentData.LumiH7_Cooler = _computer._aComputer.LumiH7_Cooler;
                lastUploadData.TuningSetting = TuningSettings;
                lastUploadData.Notification = Notification;
                lastUploadData.HostNickName = LoginAccountAPI.HostNickname;
                // A null or empty mobile list means no mobile access.
                if (LoginAccountAPI.MobileInfoList == null || LoginAccountAPI.MobileInfoList.Count == 0) lastUploadData.IsMobileAccessed = false;
                else lastUploadData.IsMobileAccessed = true;
                if (LoginAccountAPI.PcDataOfAccount != null)
                {
                    for (int i = 0; i < LoginAccountAPI.PcDataOfAccount.Length; i++)
                    {
                        if (LoginAccountAPI.PcDataOfAccount[i].hostname == LoginAccountAPI.HostName && LoginAccountAPI.PcDataOfAccount[i].ips != LoginAccountAPI.LocalHostIps)
                            LoginAccountAPI.PcDataOfAccount[i].ips = LoginAccountAPI.LocalHostIps;
                    }
                    lastUploadData.PCList = LoginAccountAPI.PcDataOfAccount;
                    for (int i = 0; i < lastUploadData.PCList.Length; i++)
                    {
                        lastUploadData.PCList[i].macaddr = "N/A";
                        lastUploadData.PCList[i].netmask = "N/A";
                    }
                }
            }
            catch(Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        #endregion

        #region Private methods
        
        /// <summary>
        /// Rescans serial devices only when the number of ports found by friendly name differs from
        /// the known device port count. It probes all ports at 4800, 9600 and 256000 baud with
        /// pauses between, flags a hot plug for newly seen device ports and reports a disconnect
        /// for ports that vanished. It then waits on WaitingCount before returning, so a rescan
        /// takes at least 7 s.
        /// </summary>
        private static void DetectAllPortsIfChange()
        {
            try
            {
                if (MySerialPortProcess.GetPortFriendlyName().Count != MySerialPortProcess.DevicePortList.Count)
                {
                    GlobalMessageQueue.PostMessage("scaning port.", MessageType.Hint, 3);

                    // copy   DevicePortList to PreviDevicePortList
                    for (int i = 0; i < MySerialPortProcess.DevicePortList.Count; i++)
                    {
                        // Appends the current device ports to the previous list before probing, so
                        // the comparisons below have the set from before the scan.
                        MySerialPortProcess.PreviDevicePortList.Add(MySerialPortProcess.DevicePortList[i]);
                    }
                    MySerialPortProcess.WaitingCount = 0;//record it how many threads waiting for response.
                    // Port objects are created only when none exist yet.
                    if (MySerialPortProcess.SerialPortList.Count == 0) MySerialPortProcess.InitialDetectPort();
                    MySerialPortProcess.DetectAllPorts(4800);
                    Thread.Sleep(3000);
                    MySerialPortProcess.DetectAllPorts(9600);
                    Thread.Sleep(3000);
                    MySerialPortProcess.DetectAllPorts(256000);
                    Thread.Sleep(1000);
                    // handling for hotplug of serial port devices..
                    for (int i = 0; i < MySerialPortProcess.DevicePortList.Count; i++)
                    {
                        // A device port missing from the previous list marks a hot plug on the
                        // model.
                        if (!MySerialPortProcess.IfDevicePortExists(MySerialPortProcess.PreviDevicePortList, MySerialPortProcess.DevicePortList[i]))
                            _computer._aComputer.IsProductHotPlug = true;
                    }
                    for (int i = 0; i < MySerialPortProcess.PreviDevicePortList.Count; i++)
                    {
                        // A previous port missing after the scan raises a disconnect notification
                        // for that port.
                        if (!MySerialPortProcess.IfDevicePortExists(MySerialPortProcess.DevicePortList, MySerialPortProcess.PreviDevicePortList[i]))
                            _notificationProcess.DeviceDisconnect(MySerialPortProcess.PreviDevicePortList[i]);
                    }
                    _computer._aComputer.NewNotificationCounts = NotificationXMLRecord.NewNotificationCount;
                    _computer._aComputer.NotificationUpdateTime = NotificationXMLRecord.NotificationUpdateTime;

                    while (true)
                    {
                        // Each pass adds one to WaitingCount and sleeps 500 ms until the count
                        // reaches the serial port count. Example: with 4 ports and a count of 1
                        // after probing, the loop ends after 3 passes, about 1.5 s.
                        if (MySerialPortProcess.WaitingCount >= MySerialPortProcess.SerialPortList.Count)
                        {
                            break;
                        }
                        else
                        {
                            Interlocked.Increment(ref MySerialPortProcess.WaitingCount);
                            Thread.Sleep(500);
                        }
                    }

                    GlobalMessageQueue.PostMessage("prot changed, scan done", MessageType.Hint, 3);
                }
            }catch(Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }
        
        /// <summary>
        /// Uses the stored Notification limits when Notification.xml exists and default limits
        /// otherwise, then adds a default limit for device-disconnect alerts in both cases.
        /// </summary>
        private static void SetNotificationLimits()
        {
            try
            {
                if (File.Exists("Notification.xml"))
                {
                    _notificationProcess.SetAlertLimits(Notification);
                }
                else
                {
                    _notificationProcess.SetAlertLimits();
                }
                _notificationProcess.SetAlertLimit(DataXMLRecord.AlertType.HwMonitor_DeviceDisconnect, new AlertLimit());// CPU Cooler Hotplug alert limit                
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Runs on the component thread. CPUID init comes first so that _computer has the SDK
        /// before BuildAllComponents. Success sets the flag that releases
        /// WaitingForComponentBuilded; a failure is reported as a crash and leaves the flag false.
        /// </summary>
        private static void BuildAllOnAnotherThr()
        {
            GlobalMessageQueue.PostMessage("------16.Initialize detector core", MessageType.Developer, 0);
            try
            {
                //3.0 detect sensor and component with different  thread
                InitCpuIdAnotherThr();

                _computer.BuildAllComponents();
                _ifBuildAllComponentsOK = true;

                GlobalMessageQueue.PostMessage("------17.Core ready.", MessageType.Developer, 0);
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("initialize detector core fail", ex);
                CriticalCrashContext.CrashHandler("initialize detector core fail");
            }
        }

        /// <summary>
        /// Loads the driver, then initializes the SDK without drives only when CAMSetting exists
        /// and HddDetection is false, and does a full init otherwise. A failure is logged and
        /// SetSDK is skipped, and the component build still goes on.
        /// </summary>
        private static void InitCpuIdAnotherThr()
        {
            try
            {
                _cpuid.LoadDriver();
                if (CamPageRoot != null && CamPageRoot.CAMSetting != null && !CamPageRoot.CAMSetting.HddDetection)
                    _cpuid.InitSDKWithoutHDD();
                else
                    _cpuid.InitSDK();
                _computer.SetSDK(_cpuid);
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
            
        }

        private static void InitialLoadCache()
        {
            GlobalMessageQueue.PostMessage("initialize Load Cache.");
            LastUploadStructure lastUploadData = null;
            try
            {
                XMLProcessHelper.LoadJsonRecord<LastUploadStructure>(ref lastUploadData, "LastUploadData.json", "LastUploadDataDamaged.json");
                if (lastUploadData != null)
                {
                    _preLastUploadData = lastUploadData;
                }
                else
                {
                    _preLastUploadData = null;
                }
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Blocks InternalRun, polling every 100 ms, until the build flag is set or 5 minutes pass;
        /// on timeout it reports a crash and returns anyway.
        /// </summary>
        private static void WaitingForComponentBuilded()
        {
            DateTime dtStartDetect = DateTime.Now;
            try
            {
                while (!_ifBuildAllComponentsOK)
                {
                    Thread.Sleep(100);
                    if (DateTime.Now - dtStartDetect > TimeSpan.FromMinutes(5))
                    {
                        CriticalCrashContext.CrashHandler("fail to detect all components");
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private static bool _firstLoadFPS = true;
        /// <summary>
        /// Loads the stored FPS history on the first call only. A non-empty list triggers full
        /// record loading; an empty or missing list marks that no records exist only if the file
        /// itself is absent. If per-second lists exist, the average for the current GameIndex is
        /// checked.
        /// </summary>
        private static void LoadFPSData()
        {
            if (_firstLoadFPS)
            {
                GlobalMessageQueue.PostMessage("initialize Load FPS Local data.", MessageType.Normal);
                _firstLoadFPS = false;
                try
                {
                    // Read the FPS record saved /////////////////////
                    XMLProcessHelper.LoadJsonRecord<List<FPSHistory>>(ref FPSRecordProcessor.GameFPSRecordList, "GameFpsHistory.json", "GameFpsHistory_damaged.json");
                    if (FPSRecordProcessor.GameFPSRecordList != null && FPSRecordProcessor.GameFPSRecordList.Count > 0)
                    {
                        FPSRecordProcessor.InitialLoadAllFPSRecord();
                    }
                    else
                    {
                        if (!File.Exists("GameFpsHistory.json")) FPSRecordProcessor.IsNoFpsRecord = true;
                    }

                    if (FPSRecordProcessor.FPSRecordListsSec.Count > 0)
                        FPSRecordProcessor.CheckCurrentAverage(FPSRecordProcessor.FPSRecordListsSec[FPSRecordProcessor.GameIndex]);



                }
                catch(Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
                }
            }
        }

        private static void PauseKrakenService()
        {
            try
            {
                ServiceController[] scServices = ServiceController.GetServices();
                if (scServices.Any(x => x.DisplayName == "acCAMService"))
                {
                    ServiceController scTargetService = scServices.Where(x => x.DisplayName == "acCAMService").First();

                    if (scTargetService.Status == ServiceControllerStatus.Running)
                    {
                        CAM.Service.Common.IKrakenService krakenService;
                        krakenService = (CAM.Service.Common.IKrakenService)Activator.GetObject(typeof(CAM.Service.Common.IKrakenService), "ipc://CAM:8234/Kraken.rem");
                        krakenService.Pause();

                        GlobalMessageQueue.PostMessage("Success connect acCAMService and pause", MessageType.Normal);
                    }
                    else
                    {
                        GlobalMessageQueue.PostMessage("Fail connect acCAMService-----<acCAMService status = stop>", MessageType.Normal);
                    }
                }
                else
                {
                    GlobalMessageQueue.PostMessage("Fail connect acCAMService-----<acCAMService not in Windows service>", MessageType.Normal);
                }
            }
            catch (Exception ex)//  Sometimes the service not run
            {
                GlobalMessageQueue.PostMessage("Fail connect acCAMService-----" + ex.StackTrace, MessageType.Normal);
            }
        }

        /// <summary>
        /// Startup sequence after Initialize: settings, firewall authorization, the optional
        /// autostart delay and FPS data. It then builds components on a background thread while
        /// network processing runs, sets up serial ports and tuning settings, starts the device and
        /// sensor tasks and message handling, and finally hosts the local web server until
        /// ServerIsRun is false. The method is async void, so callers cannot await it.
        /// </summary>
        public static async void InternalRun()
        {
            // load xml setting
            LoadCAMSetting();

            //firewall check
            try
            {
                GlobalMessageQueue.PostMessage("------18.Check firewall", MessageType.Developer, 0);
                GlobalMessageQueue.PostMessage("judge if Firewall is Enabled", MessageType.Normal);
                // A COMException from the firewall calls is ignored and any other exception is
                // logged; the authorization covers all scopes and IP versions for this executable.
                if (FirewallController.IsFirewallEnabled())
                {
                    GlobalMessageQueue.PostMessage("firewall is enable, try disable for CAM.", MessageType.Normal);
                    GlobalMessageQueue.PostMessage("try disable firewall for CAM", MessageType.Hint);
                    string ExePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    FirewallController.AuthorizeApplication("CAM", ExePath, NetFwTypeLib.NET_FW_SCOPE_.NET_FW_SCOPE_ALL, NetFwTypeLib.NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY);
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                //firewall disable...
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("disable firewall fail", ex);
            }

            GlobalMessageQueue.PostMessage("------19.Check firewall done", MessageType.Developer, 0);

            string[] args = System.Environment.GetCommandLineArgs();
            // When -autostart is the first argument, startup pauses 18 s.
            if (args.Length > 1 && args[1] == "-autostart") Thread.Sleep(18000);

            // Registered so the firewall authorization is removed when the process exits.
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(CurrentDomain_ProcessExit);

            // Initializes all the static and instance data used by the application.
            // load fps data
            GlobalMessageQueue.PostMessage("------20.Load local FPS data", MessageType.Developer, 0);
            LoadFPSData();

            GlobalMessageQueue.PostMessage("------21.Creating CPUID SDK", MessageType.Developer, 0);

            //3.0 detect sensor and component with different  thread
            _cpuid = new CPUIDSDK();
            // Runs as a background thread so it does not keep the process alive; _cpuid must exist
            // before Start because the thread uses it.
            Thread componentDetectThread = new Thread(BuildAllOnAnotherThr);
            componentDetectThread.IsBackground = true;
            componentDetectThread.Start();

            //this procedure needs to be done before cpu and gpu detect.
            _computer.RunNetProcess();

            // From here on, suspend and resume toggle _ifSuspending and rerun detection.
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(OnPowerChange);

            // Blocks here until components are built, so notifications, serial ports and the loops
            // below start on a built model.
            WaitingForComponentBuilded();

            //3.0 detect sensor and component with different  thread
            GlobalMessageQueue.PostMessage("------22.Start detecting devices.", MessageType.Developer, 0);


            //initial xml
            ComputerDataHub.InternalGetNotificationSettings();
            GlobalMessageQueue.PostMessage("------14.Initialize notification settings");

            try
            {
                // A serial port setup failure is logged and startup continues.
                MySerialPortProcess.Initialize();
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("serial port initialize fail.", ex);
            }

            // Settings must be loaded before the tasks below, which pass TuningSettings by
            // reference into detection and fan control.
            InitTuningSetting();

            // for first time detect.
            _ = Task.Run(DetectGarvanorUsbComponents);
            _ = Task.Run(DetectGarvanorComPortComponent);
            _ = Task.Run(LoopUpdate);

            GlobalMessageQueue.PostMessage("initialize notification message handler");
            // process notification message.
            GlobalMessageQueue.MessageReceive += GlobalMessageQueue_MessageReceive;

            try
            {
                //web server for mobile remote option 3.0
                GlobalMessageQueue.PostMessage("------23.Initialize internal web server for mobile", MessageType.Developer, 0);
                // OWIN self-host on port 9143 for any host name, with broadcasting started
                // alongside. The using block disposes the server once _serverIsRun turns false. If
                // the server fails to start, the failure is logged and InternalRun returns while
                // the loops keep running.
                using (WebApp.Start<Startup>("http://*:9143/"))
                {
                    _serverIsRun = true;
                    _ = Task.Run(BoardcastHelper.StartBoardcasting);
                    while (_serverIsRun)
                    {
                        await Task.Delay(2000);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("initialize internal web server fail", ex);
            }

        }

        /// <summary>
        /// Only Alert messages are handled; a message containing the overlay name checked below is
        /// first replaced by a fixed hint.
        /// </summary>
        private static void GlobalMessageQueue_MessageReceive(object sender, MessageSubscribeArgs e)
        {
            if(e.MessageType == MessageType.Alert)
            {
                if (e.Message.Contains("uplay")) e.Message = "Please disable uPlay overlay for CAM overlay to function properly.";
                _notificationProcess.Notifications(null, new AlertChangeArgs() { Type = DataXMLRecord.AlertType.InternalError, Name = e.Message });
            }
        }


        // Save data structure every per minute  2.3
        private static void SaveDataPerMinute()
        {
            // Saves at most once a minute. When the list is empty, as after Initialize, it first
            // loads the stored history and checks its continuity for 60 minutes. It then inserts a
            // deep copy of the live model at the front, trims to 60 entries and saves
            // DataHistory-Minute.json. Example: 60 stored entries plus the new one give 61, and
            // the oldest one, at the end, is removed.
            TimeSpan tsInterval = DateTime.Now - RecordMinuteTime;

            lock (MinDataList)
            {
                try
                {
                    if (tsInterval.TotalMinutes >= 1)
                    {
                        RecordMinuteTime = DateTime.Now;
                        bool ifNeedTest = false;
                        if (MinDataList != null && MinDataList.Count == 0)
                        {
                            XMLProcessHelper.LoadJsonRecord<List<MyComputer>>(ref MinDataList, "DataHistory-Minute.json", "DataHistory-Minute_damaged.json");
                            ifNeedTest = true;
                        }

                        if (MinDataList == null) MinDataList = new List<MyComputer>();
                        // The deep copy keeps the stored entry fixed while _computer keeps
                        // changing.
                        MinDataList.Insert(0, DeepCloneHelper.DeepClone(_computer._aComputer));
                        if (ifNeedTest) CheckIfDataContiuous.SetByMinute(MinDataList, 60);
                        while (MinDataList.Count > 60) MinDataList.RemoveAt(MinDataList.Count - 1);
                        XMLProcessHelper.SaveJsonRecord<List<MyComputer>>(MinDataList, "DataHistory-Minute.json");
                    }
                }
                catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
            }
        }

        /// <summary>
        /// Removes this executable's firewall authorization when the firewall is on; errors are
        /// logged.
        /// </summary>
        private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            try {
                // Add by CAM-V2.3 using code :  AuthorizeApplication here.
                // if ProcessExit call DeAuthorize Firewall
                if (FirewallController.IsFirewallEnabled())
                {
                    string ExePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    FirewallController.DeAuthorizeApplication(ExePath);
                }
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }
        
        /// <summary>
        /// Returns a deep copy of the shared sync lighting that keeps the component's own logo and
        /// ring on/off flags, so syncing does not switch a component's LEDs on or off. Returns null
        /// if anything throws.
        /// </summary>
        private static LightingStucture TransferToSyncLighting(LightingStucture syncSetting, LightingStucture componentSettings)
        {
            try
            {
                var result = DeepCloneHelper.DeepClone(syncSetting);
                result.Channels.LogoLed.IsLedOnOff = componentSettings.Channels.LogoLed.IsLedOnOff;
                result.Channels.RingLed.IsLedOnOff = componentSettings.Channels.RingLed.IsLedOnOff;
                return result;
            }
            catch(Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
            return null;
        }

        /// <summary>
        /// Sends lighting for KrakenX, LumiH7 and HuePlus from deep copies of their lists, so the
        /// stored settings are untouched. With Enable true, each copy's page is replaced by the
        /// merged sync page; with false, each component's own page is sent. The first call sets
        /// isFisrtSendSyncMode, which stops DetectLightingSyncCounts from sending again.
        /// </summary>
        public static void SendSyncLightingSettingToDriver(bool Enable)
        {
            if (!isFisrtSendSyncMode) isFisrtSendSyncMode = true;
            try
            {                
                // sync to kraken x
                if (_controlKrakenX != null && EntryPoint.TuningSettings.KrakenXSettingsList != null)
                {
                    // Force Disable sync setting  when Sending setting...
                    List<KrakenXSettingStructure> tempSettings = DeepCloneHelper.DeepClone(EntryPoint.TuningSettings.KrakenXSettingsList);
                    if(Enable)
                    {
                        for (int i = 0; i < tempSettings.Count; i++)
                        {
                            tempSettings[i].LightingPage = TransferToSyncLighting(EntryPoint.TuningSettings.AllComponentSyncSettings.LightingSync.LightingPage, EntryPoint.TuningSettings.KrakenXSettingsList[i].LightingPage);
                        }
                    }                    

                    // Loops over the count of the original list, which equals the length of the
                    // copy.
                    for (int i = 0; i < EntryPoint.TuningSettings.KrakenXSettingsList.Count; i++)
                    {
                        _controlKrakenX.SendLightingSettingToDriver(tempSettings, i);
                    }
                        
                }

                // sync to lumi h7
                if (_controlLumiH7 != null && EntryPoint.TuningSettings.LumiH7SettingsList != null)
                {
                    // Force Disable sync setting  when Sending setting...

                    List<GarvanorComponentSetting.LumiH7SettingStructure> tempSettings = DeepCloneHelper.DeepClone(EntryPoint.TuningSettings.LumiH7SettingsList);
                    if(Enable)
                    {
                        for (int i = 0; i < tempSettings.Count; i++)
                        {
                            tempSettings[i].LightingPage = TransferToSyncLighting(EntryPoint.TuningSettings.AllComponentSyncSettings.LightingSync.LightingPage, EntryPoint.TuningSettings.LumiH7SettingsList[i].LightingPage);
                        }
                    }                    

                    for (int i = 0; i < EntryPoint.TuningSettings.LumiH7SettingsList.Count; i++)
                        _controlLumiH7.SendLightingSettingToDriver(tempSettings, i);
                }

                // sync to hue+
                if (_controlHuePlus != null)
                {
                    List<HuePlusSettingStructure> tempSettings = DeepCloneHelper.DeepClone(TuningSettings.HuePlusSettingsList);
                    if (Enable)
                    {
                        for (int i = 0; i < tempSettings.Count; i++)
                        {
                            tempSettings[i].LightingPage = TransferToSyncLighting(EntryPoint.TuningSettings.AllComponentSyncSettings.LightingSync.LightingPage, EntryPoint.TuningSettings.HuePlusSettingsList[i].LightingPage);
                        }
                    }

                    
                    for (int i = 0; i < EntryPoint.TuningSettings.HuePlusSettingsList.Count; i++)
                        _controlHuePlus.SendLightingSettingToDriver(tempSettings, i);
                }
            }
            catch(Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Rebuilds the stored sync page from the devices now ready for sync.
        /// </summary>
        public static void UpdateSyncLightingProfile()
        {
            try
            {
                TuningSettings.AllComponentSyncSettings.LightingSync = GetCurrentSyncSettings(TuningSettings.AllComponentSyncSettings.LightingSync);
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Builds a new sync structure that keeps the enable flag, the date and the selected tab,
        /// and merges the preset, smart and audio tabs of all ready components through a helper
        /// built from the previous page; the helper is kept in syncHelper for later calls. Channels
        /// are derived only when the logo channel tab is PRESET or SMART, and are otherwise left as
        /// constructed. Returns null on any exception.
        /// </summary>
        private static LightingSyncStructure GetCurrentSyncSettings(LightingSyncStructure preSettings)
        {
            try
            {
                syncHelper = new InitailSyncLighingHelper(preSettings.LightingPage);
                LightingSyncStructure result = new LightingSyncStructure()
                {
                    SyncEnable = preSettings.SyncEnable,
                    UpdateDate = preSettings.UpdateDate,
                    LightingPage = new LightingStucture()
                    {
                        WhichTabSelect = preSettings.LightingPage.WhichTabSelect,
                        PresetTab = syncHelper.GetSyncPreset(syncHelper.GetTotalComponentsPreset(readySyncComponents, TuningSettings)),
                        SmartTab = syncHelper.GetSyncSmart(syncHelper.GetTotalComponentsSmart(readySyncComponents, TuningSettings)),
                        AudioTab = syncHelper.GetSyncAudio(syncHelper.GetTotalComponentsAudio(readySyncComponents, TuningSettings))
                    }
                };
                byte LogoEnableOnOff = preSettings.LightingPage.Channels.LogoLed.IsLedOnOff;
                string LogoSelectTab = preSettings.LightingPage.Channels.LogoLed.SelectTab;
                switch (LogoSelectTab)
                {
                    case "PRESET":
                        result.LightingPage.Channels = syncHelper.GetSyncChannelInfo(LogoEnableOnOff, LogoSelectTab, result.LightingPage.PresetTab.CurrentSelectMode);
                        break;
                    case "SMART":
                        result.LightingPage.Channels = syncHelper.GetSyncChannelInfo(LogoEnableOnOff, LogoSelectTab, result.LightingPage.SmartTab.CurrentSelectMode);
                        break;
                }
                // no need to do anything in Audio option!
                return result;
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
            return null;
        }

        /// <summary>
        /// Writes the sync page into every KrakenX, LumiH7 and HuePlus entry through syncHelper,
        /// passing the index and the type key, and stamps each entry with the sync UpdateDate so
        /// all entries share one date.
        /// </summary>
        public static void UpdateSelectSyncLightingProfile()
        {
            try
            {
                var preSettings = TuningSettings.AllComponentSyncSettings.LightingSync;    
                // GetCurrentSyncSettings is called here only to create syncHelper; its result is
                // discarded.
                if(syncHelper == null)
                {
                    GetCurrentSyncSettings(TuningSettings.AllComponentSyncSettings.LightingSync);
                }
                if (TuningSettings.KrakenXSettingsList != null)
                {
                    for(int i = 0; i < TuningSettings.KrakenXSettingsList.Count; i++)
                    {                        
                        TuningSettings.KrakenXSettingsList[i].LightingPage = syncHelper.UpdateSyncSettings(TuningSettings.AllComponentSyncSettings.LightingSync.LightingPage, TuningSettings.KrakenXSettingsList[i].LightingPage, i, "KrakenX");
                        TuningSettings.KrakenXSettingsList[i].UpdateDate = TuningSettings.AllComponentSyncSettings.LightingSync.UpdateDate;
                    }
                }
                if (TuningSettings.LumiH7SettingsList != null)
                {
                    for(int i = 0; i < TuningSettings.LumiH7SettingsList.Count; i++)
                    {
                        TuningSettings.LumiH7SettingsList[i].LightingPage = syncHelper.UpdateSyncSettings(TuningSettings.AllComponentSyncSettings.LightingSync.LightingPage, TuningSettings.LumiH7SettingsList[i].LightingPage, i, "LumiH7");
                        TuningSettings.LumiH7SettingsList[i].UpdateDate = TuningSettings.AllComponentSyncSettings.LightingSync.UpdateDate;
                    }
                }

                if (TuningSettings.HuePlusSettingsList != null)
                {
                    for(int i = 0; i < TuningSettings.HuePlusSettingsList.Count; i++)
                    {
                        TuningSettings.HuePlusSettingsList[i].LightingPage = syncHelper.UpdateSyncSettings(TuningSettings.AllComponentSyncSettings.LightingSync.LightingPage, TuningSettings.HuePlusSettingsList[i].LightingPage, i, "HuePlus");
                        TuningSettings.HuePlusSettingsList[i].UpdateDate = TuningSettings.AllComponentSyncSettings.LightingSync.UpdateDate;
                    }
                }                
            }
            catch (Exception ex) { GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error); }
        }

        /// <summary>
        /// Loads the UI settings XML, with a damaged-file fallback, and fills in or upgrades
        /// missing sections, saving after each change. The first line of language.txt picks the
        /// language only when CAMSetting is created fresh. The betachecked.txt marker mirrors the
        /// beta flag: it is written when beta is on, and it restores beta when the flag is off but
        /// the marker holds CheckBox.
        /// </summary>
        public static void LoadCAMSetting()
        {
            string culture = "";
            try
            {
                if (File.Exists("language.txt"))
                {
                    culture = (File.ReadLines("language.txt")).FirstOrDefault();
                    if (culture == null) culture = "";
                }
                
                // initial static values
                XMLProcessHelper.LoadXMLRecord<CamPageRootTabItem>(ref CamPageRoot, "V2CamPageSaving.xml", "V2CamPageSavingDamaged.xml");

                // upgrade to new beta version
                if (CamPageRoot.NewVersionChanged == null || CamPageRoot.NewVersionChanged != "3.0")
                {
                    CamPageRoot.NewVersionChanged = "3.0";
                    XMLProcessHelper.SaveXMLRecord<CamPageRootTabItem>(CamPageRoot, "V2CamPageSaving.xml");
                }   
                
                // need to upgrade to new setting
                if(CamPageRoot.DashboardSetting == null)
                {
                    // A missing dashboard section also replaces the specs and window sections,
                    // even if they already existed.
                    CamPageRoot.DashboardSetting = new DashboardSetting();
                    CamPageRoot.DashboardSetting.AdvancedSectionIndex = 0;
                    CamPageRoot.DashboardSetting.AdvancedSectionIndex2 = 1;
                    CamPageRoot.SpecsSetting = new SpecsSetting();
                    CamPageRoot.WindowsSetting = new WindowsSetting();                    

                    XMLProcessHelper.SaveXMLRecord<CamPageRootTabItem>(CamPageRoot, "V2CamPageSaving.xml");
                }

                // wait for more settings upgrade
                if (CamPageRoot.LoginWindowRoot == null)
                {
                    // The login section is not saved here; it reaches disk only if a later step
                    // saves.
                    CamPageRoot.LoginWindowRoot = new LoginWindowRoot();
                    CamPageRoot.LoginWindowRoot.IsRememberPreference = true;
                }   

                if (CamPageRoot.WindowsSetting == null)
                {
                    CamPageRoot.WindowsSetting = new WindowsSetting();
                    XMLProcessHelper.SaveXMLRecord<CamPageRootTabItem>(CamPageRoot, "V2CamPageSaving.xml");
                }
                if (CamPageRoot.SpecsSetting == null)
                {
                    CamPageRoot.SpecsSetting = new SpecsSetting();
                    XMLProcessHelper.SaveXMLRecord<CamPageRootTabItem>(CamPageRoot, "V2CamPageSaving.xml");
                }

                if (CamPageRoot.CAMSetting == null)
                {
                    // Fresh defaults: autostart, language taken from language.txt, accent color
                    // 210/222/42, top-most window and drive detection on.
                    CamPageRoot.CAMSetting = new CAMSetting();
                    CamPageRoot.CAMSetting.AutoStart = true;
                    CamPageRoot.CAMSetting.Language = SwitchLanguage(culture);
                    CamPageRoot.CAMSetting.InterfaceAccentColor = new ColorRGB();
                    CamPageRoot.CAMSetting.InterfaceAccentColor.R = 210;
                    CamPageRoot.CAMSetting.InterfaceAccentColor.G = 222;
                    CamPageRoot.CAMSetting.InterfaceAccentColor.B = 42;
                    CamPageRoot.CAMSetting.TopApp = true;
                    CamPageRoot.CAMSetting.HddDetection = true;
                    XMLProcessHelper.SaveXMLRecord<CamPageRootTabItem>(CamPageRoot, "V2CamPageSaving.xml");
                }

                if (CamPageRoot.CAMSetting.IsBetaTest)
                {
                    if (!File.Exists("betachecked.txt"))
                    {
                        string beta = "CheckBox";
                        File.WriteAllText("betachecked.txt", beta);
                    }
                }
                else if (!CamPageRoot.CAMSetting.IsBetaTest)
                {
                    if (File.Exists("betachecked.txt"))
                    {
                        string beta = File.ReadLines("betachecked.txt").FirstOrDefault();
                        if (beta == "CheckBox")
                        {
                            CamPageRoot.CAMSetting.IsBetaTest = true;
                            XMLProcessHelper.SaveXMLRecord<CamPageRootTabItem>(CamPageRoot, "V2CamPageSaving.xml");
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Maps the numeric code text to a display name; any unmatched value, such as when
        /// language.txt is absent, gives ENGLISH.
        /// </summary>
        public static string SwitchLanguage(string culture) //1033 = Eng, 1031 =Deu, 1049=Rus, 3082=Spa, 2070=Por, 2052=Simple Chinese, 1028 = Traditional Chinese, 1036=Fra, 1041=Jap, 1042=Kor, 1040=Ita
        {
            if (culture == "1033") return "ENGLISH";
            else if (culture == "1031") return "Deutsch";
            else if (culture == "1049") return "Россия";
            else if (culture == "3082") return "Español";
            else if (culture == "2070") return "Português";
            else if (culture == "2052") return "简体中文";
            else if (culture == "1028") return "繁體中文";
            else if (culture == "1036") return "Français";
            else if (culture == "1041") return "日本語";
            else if (culture == "1042") return "한국어";
            else if (culture == "1040") return "Italiano";
            else return "ENGLISH";
        }
        #endregion

        /// <summary>
        /// Maps a lighting device type key (KrakenX, LumiH7, HuePlus) to its device count;
        /// DetectLightingSyncCounts fills it, and it is read when the sync settings are built.
        /// </summary>
        public static Dictionary<string, int> readySyncComponents = new Dictionary<string, int>();
        /// <summary>
        /// Total from readySyncComponents at the last sync send.
        /// </summary>
        public static int totalLightingSyncCounts = 0;        
        /// <summary>
        /// Set by the first SendSyncLightingSettingToDriver call and not cleared anywhere here;
        /// once it is set, DetectLightingSyncCounts does nothing.
        /// </summary>
        private static bool isFisrtSendSyncMode = false;
        /// <summary>
        /// Created by GetCurrentSyncSettings; UpdateSelectSyncLightingProfile calls that method to
        /// create it when it is null.
        /// </summary>
        private static InitailSyncLighingHelper syncHelper = null;
    }
}
