/*
 * Serves the core's shared static state to its callers: readings, history lists, options, tuning
 * and notification settings, account login and a drive benchmark. Each tuning setter stores its
 * part of EntryPoint.TuningSettings under a lock, may send it to the devices, then calls
 * SaveTuningSettings, which writes the file, uploads to the cloud when an account is logged in and
 * this PC is added, and pushes the settings to every hub client; notification setters go through
 * SaveNotification in the same way. The minute and history reads copy the stored list under its
 * lock and fill gaps through CheckIfDataContiuous, so callers get a fixed number of entries.
 * StartReport starts a single background loop that pushes readings each second. All fields are
 * static because each call gets a new hub object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using CAMV2.Hardware.RestAPI;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using MyProtocol;
using static CAMV2.Hardware.Detect.BenchmarkStructure;

namespace CAMV2.Core
{
    /// <summary>
    /// Hub "ComputerHub": what the UI (local, by reflection on a new instance, or remote over SignalR), the mobile app
    /// and the web API ask of the core. Its state is the core's static state (EntryPoint); one hub object per call.
    /// </summary>
    [HubName("ComputerHub")]
    public class ComputerDataHub : Hub
    {
        /// <summary>
        /// Format of the UpdateDate text sent with each cloud upload: four-digit year first,
        /// 24-hour clock, down to seconds.
        /// </summary>
        private const string DateFormat = "yyyy.MM.dd-HH:mm:ss";
        /// <summary>
        /// Guards _reportTask, so that two StartReport calls arriving together start only one loop.
        /// </summary>
        private static readonly object _reportLock = new object();
        /// <summary>
        /// Null until the first StartReport; nothing resets it, so the loop lives as long as the
        /// process.
        /// </summary>
        private static Task _reportTask = null;
        /// <summary>
        /// Set only by a successful login: the message token for a CAM account, the social ID for
        /// an external one.
        /// </summary>
        private static string _authenticateToken = null;
        /// <summary>
        /// Snapshot read by GetMinuteList; it is replaced whole when first is true and is not
        /// changed in place afterwards.
        /// </summary>
        private static List<MyComputer> _minuteList = new List<MyComputer>();
        /// <summary>
        /// The task of the latest benchmark fills this object's fields one measurement at a time,
        /// so a reader may see some results still at 0.
        /// </summary>
        private static DriveBenchmarkStructure _benchmarkResult = null;

        #region Report and history

        // pushes Report, BoardcastNotification and BoardcastTuningSettings to the hub's clients once a second.
        public void StartReport()
        {
            lock (_reportLock)
            {
                // The check sits inside the lock, so only the first caller creates the task and
                // every later call returns here.
                if (_reportTask != null) return;
                _reportTask = Task.Run(async () =>
                {
                    // The hub context is fetched once through GlobalHost, because a hub object
                    // lives only for one call and cannot be used by a long-running task.
                    var clients = GlobalHost.ConnectionManager.GetHubContext<ComputerDataHub>().Clients;
                    while (true)
                    {
                        // A failed round is logged and the loop carries on; the delay still runs,
                        // so failures repeat at most once a second.
                        try
                        {
                            clients.All.Report(EntryPoint._computer._aComputer);
                            clients.All.BoardcastNotification(EntryPoint.Notification);
                            clients.All.BoardcastTuningSettings(EntryPoint.TuningSettings);
                        }
                        catch (Exception ex) { GlobalMessageQueue.PostExceptionMessage("report fail", ex, 15); }
                        // One round per second, plus however long the three sends take.
                        await Task.Delay(1000);
                    }
                });
            }
        }

        /// <summary>
        /// Pushes through the global hub context; a failure is only logged, so the file save done
        /// before it still stands.
        /// </summary>
        private static void Boardcast(Action<dynamic> send)
        {
            try
            {
                send(GlobalHost.ConnectionManager.GetHubContext<ComputerDataHub>().Clients.All);
            }
            catch (Exception ex) { GlobalMessageQueue.PostExceptionMessage("boardcast fail", ex, 15); }
        }

        // the minute list is read one reading at a time (newest is index 0); "first" takes a copy to read from.
        public MyComputer GetMinuteList(int index, bool first)
        {
            // With first true the filled 60-entry list is rebuilt; later calls with first false
            // read that same copy, one index at a time.
            if (first) _minuteList = Get60MinuteList();
            // Read into a local, so that a concurrent call with first true cannot swap the list
            // between the bounds check and the indexing; an index outside 0..Count-1 returns an
            // empty MyComputer instead of throwing.
            var list = _minuteList;
            return index >= 0 && index < list.Count ? list[index] : new MyComputer();
        }

        // 60 readings, a minute apart, as the charts index them (no-data readings where none was saved).
        public List<MyComputer> Get60MinuteList()
        {
            List<MyComputer> list;
            // Copies the list under a lock on the list object itself, the lock
            // ClearServerOldRawData also takes, so the filling works on a private list.
            lock (EntryPoint.MinDataList)
            {
                list = EntryPoint.MinDataList.ToList();
            }
            // Entry i takes a reading whose age behind the newest reading, floored to whole
            // minutes, is i: a reading 2.5 minutes older goes to index 2. With no readings at all,
            // the time base is now and all 60 entries are no-data entries carrying the current
            // components' names.
            CheckIfDataContiuous.SetByMinute(list, 60);
            return list;
        }

        /// <summary>
        /// The same 60 entries as Get60MinuteList, under the name the graph page calls.
        /// </summary>
        public List<MyComputer> GetMinuteList_Graph()
        {
            return Get60MinuteList();
        }

        // the history lists in the shape the charts index: 24 hours and 31 days back from the newest node, no-data nodes where none was saved.
        private static List<GraphXMLStructure> Continuous(List<GraphXMLStructure> history, string unit, int count)
        {
            List<GraphXMLStructure> list;
            // Readers lock on the history list object; GraphXMLProcess.AddNode takes the same lock
            // while it adds and saves.
            lock (history)
            {
                list = history.ToList();
            }
            // For "Hour" with count 24, entry i is the clock hour i hours before the newest node's
            // hour; a stored node matches when its time truncated to the hour equals that hour,
            // and an hour with no node gets a no-data node named after the current reading's
            // components.
            CheckIfDataContiuous.SetByPeriod(list, unit, count, EntryPoint._computer._aComputer);
            return list;
        }

        public List<GraphXMLStructure> GetHourList()
        {
            // 24 entries, newest hour first.
            return Continuous(EntryPoint._hourList, "Hour", 24);
        }

        public List<GraphXMLStructure> GetHourList_Graph()
        {
            return GetHourList();
        }

        public List<GraphXMLStructure> GetWeekList_Graph()
        {
            // Returns the stored list object itself, newest day first, without gap filling.
            return EntryPoint._weekList;
        }

        public List<GraphXMLStructure> GetMonthList()
        {
            // 31 entries, one per calendar day, newest first.
            return Continuous(EntryPoint._monthList, "Day", 31);
        }

        // whole year: one node per month; else the days of the given month (0 = January).
        public List<GraphXMLStructure> GetYearList(int month, bool isWholeYear)
        {
            // The year list is returned as stored, one node per month and newest first, with no
            // gap filling.
            if (isWholeYear) return EntryPoint._yearList;
            // A month with no loaded list yields an empty list; a month outside 0..11 throws.
            return EntryPoint._yearLists[month] ?? new List<GraphXMLStructure>();
        }

        public void ClearServerOldRawData()
        {
            lock (EntryPoint.MinDataList)
            {
                // Age is measured against the current clock, not the newest reading, so after an
                // hour without new readings the list becomes empty.
                EntryPoint.MinDataList.RemoveAll(a => (DateTime.Now - a.LastUpdateTime).TotalMinutes > 60);
            }
        }

        public Kraken[] GetKrakenData()
        {
            return EntryPoint._computer._aComputer.KrakenCooler;
        }

        public GridPlus[] GetGridData()
        {
            return EntryPoint._computer._aComputer.GridFanHub;
        }

        public HuePlus[] GetHueData()
        {
            return EntryPoint._computer._aComputer.HuePlusLed;
        }

        public List<NotificationRecordStructure> GetNotification()
        {
            // Null while the notification settings have not been loaded.
            return EntryPoint.Notification != null ? EntryPoint.Notification.Records : null;
        }

        #endregion

        #region Options

        public void SetTopAppDetectionOption(bool enable)
        {
            // Sets the option in effect now and in the stored page settings, then writes the whole
            // settings object to its file, so the choice is kept across a restart.
            HardwareDetectionOptions.TopApp = enable;
            EntryPoint.CamPageRoot.CAMSetting.TopApp = enable;
            XMLProcessHelper.SaveXMLRecord<CamPageRootTabItem>(EntryPoint.CamPageRoot, "V2CamPageSaving.xml");
        }

        public void SetHDDDetectionOption(bool enable)
        {
            // The HDD option is switched through the computer object rather than a static option
            // flag.
            EntryPoint._computer.EnableHddDector(enable);
            EntryPoint.CamPageRoot.CAMSetting.HddDetection = enable;
            XMLProcessHelper.SaveXMLRecord<CamPageRootTabItem>(EntryPoint.CamPageRoot, "V2CamPageSaving.xml");
        }

        public void SetKrakenDetectionOption(bool enable)
        {
            // The Kraken option is kept in the notification basic settings, which are written as
            // JSON to Notification.xml.
            HardwareDetectionOptions.Kraken = enable;
            EntryPoint.Notification.BasicSetting.KrakenDetection = enable;
            XMLProcessHelper.SaveJsonRecord<NotificationStructure>(EntryPoint.Notification, "Notification.xml");
        }

        // a setter despite its name: whether fan curves follow the averaged temperature.
        public void GetHysteresis(bool enable)
        {
            Hysteresis.IsHysteresis = enable;
        }

        public void CloseSerialPort()
        {
            // Iterates over a copy of the port names, so the loop stays valid even if closing a
            // port changes the list.
            foreach (string portName in MySerialPortProcess.SerialPortList.ToList())
                MySerialPortProcess.ClosePort(portName);
        }

        public void UploadCAMSetting(CamPageRootTabItem setting)
        {
            // Replaces the whole settings object; the option setters above edit and save this
            // object.
            EntryPoint.CamPageRoot = setting;
            XMLProcessHelper.SaveXMLRecord<CamPageRootTabItem>(setting, "V2CamPageSaving.xml");
        }

        public CamPageRootTabItem DownloadCAMSetting()
        {
            return EntryPoint.CamPageRoot;
        }

        #endregion

        #region Tuning settings

        private static void SaveTuningSettings()
        {
            // Runs inside the caller's lock, so the file write, the upload and the push all happen
            // while that lock is held; the file is written first, whether or not the upload
            // condition holds.
            XMLProcessHelper.SaveJsonRecord<TuningSettingStructure>(EntryPoint.TuningSettings, "TuningSettings.json");
            if (LoginAccountAPI.IfAnyAccountLogin && LoginAccountAPI.IfThisPcAdded)
                AzureCloud.UploadComponentSettings<TuningSettingStructure>(EntryPoint.TuningSettings, LoginAccountAPI.HostName, "Tuning", EntryPoint.TuningSettings.UpdateDate.ToString(DateFormat), true);
            Boardcast(all => all.BoardcastTuningSettings(EntryPoint.TuningSettings));
        }

        // Grid+ and Kraken fans follow the settings in the component loop.
        public void UpdateServerGridSetting(List<GridSettingStructure> settings)
        {
            // Each kind of device setting has a lock of its own, except Kraken, Lumi H7 and sync,
            // which share LockForTuningSetting.
            lock (EntryPoint.LockForGridSetting)
            {
                EntryPoint.TuningSettings.GridSettingsList = settings;
                SaveTuningSettings();
            }
        }

        public void UpdateServerKrakenSetting(List<KrakenSettingStructure> settings)
        {
            lock (EntryPoint.LockForTuningSetting)
            {
                EntryPoint.TuningSettings.KrakenSettingsList = settings;
                SaveTuningSettings();
            }
        }

        public void UpdateServerKrakenXFanSetting(List<KrakenXSettingStructure> settings)
        {
            lock (EntryPoint.LockForKrakenXSetting)
            {
                EntryPoint.TuningSettings.KrakenXSettingsList = settings;
                // Sends only to devices 0 up to the smaller of the two counts: with three settings
                // and two detected devices, devices 0 and 1 get theirs, and all three settings are
                // still stored and saved.
                for (int i = 0; i < Math.Min(settings.Count, EntryPoint._controlKrakenX.HidHelper._deviceCount); i++)
                    EntryPoint._controlKrakenX.SendFanSettingToDriver(settings, i);
                SaveTuningSettings();
            }
        }

        // from the page of all devices (LED on/off) while synchronised, the sync page is sent with each device's on/off.
        public void UpdateServerKrakenXLightingSetting(List<KrakenXSettingStructure> settings, bool isFromAllDevicesPage)
        {
            lock (EntryPoint.LockForKrakenXSetting)
            {
                EntryPoint.TuningSettings.KrakenXSettingsList = settings;
                // A change made from the all-devices page while sync is on sends the sync page
                // instead of each device's own page.
                if (isFromAllDevicesPage && IsSyncEnabled())
                    EntryPoint.SendSyncLightingSettingToDriver(true);
                else
                    for (int i = 0; i < Math.Min(settings.Count, EntryPoint._controlKrakenX.HidHelper._deviceCount); i++)
                        EntryPoint._controlKrakenX.SendLightingSettingToDriver(settings, i);
                SaveTuningSettings();
            }
        }

        public void UpdateServerLumiH7LightingSetting(List<LumiH7SettingStructure> settings, bool isFromAllDevicesPage)
        {
            lock (EntryPoint.LockForTuningSetting)
            {
                EntryPoint.TuningSettings.LumiH7SettingsList = settings;
                if (isFromAllDevicesPage && IsSyncEnabled())
                    EntryPoint.SendSyncLightingSettingToDriver(true);
                else
                    for (int i = 0; i < Math.Min(settings.Count, EntryPoint._controlLumiH7.HidHelper._deviceCount); i++)
                        EntryPoint._controlLumiH7.SendLightingSettingToDriver(settings, i);
                SaveTuningSettings();
            }
        }

        public void UpdateServerHuePlusLightingSetting(List<HuePlusSettingStructure> settings)
        {
            lock (EntryPoint.LockForHuePlusSetting)
            {
                EntryPoint.TuningSettings.HuePlusSettingsList = settings;
                // Sends one setting per entry, index i to SendLightingSettingToDriver, with no
                // check against a detected device count.
                for (int i = 0; i < settings.Count; i++)
                    EntryPoint._controlHuePlus.SendLightingSettingToDriver(settings, i);
                SaveTuningSettings();
            }
        }

        public void UpdateServerHuePlusPowerOnOff(List<HuePlusSettingStructure> settings)
        {
            lock (EntryPoint.LockForHuePlusSetting)
            {
                EntryPoint.TuningSettings.HuePlusSettingsList = settings;
                // A single call carries the on/off state of the whole list.
                EntryPoint._controlHuePlus.SendDevicePowerOnOff(settings);
                SaveTuningSettings();
            }
        }

        // switching sync on/off sends each device's page or the sync page; editing the sync page writes it into every device's page first.
        public void UpdateServerSyncLightingSetting(LightingSyncStructure syncSetting, bool isSyncSwitched)
        {
            lock (EntryPoint.LockForTuningSetting)
            {
                EntryPoint.TuningSettings.AllComponentSyncSettings.LightingSync = syncSetting;
                // Only when the sync page itself was edited, rather than switched, is its profile
                // copied into each device's page before the send.
                if (!isSyncSwitched) EntryPoint.UpdateSelectSyncLightingProfile();
                // A true SyncEnable sends the sync page; false sends each device's own page.
                EntryPoint.SendSyncLightingSettingToDriver(syncSetting.SyncEnable);
                SaveTuningSettings();
            }
        }

        private static bool IsSyncEnabled()
        {
            var sync = EntryPoint.TuningSettings.AllComponentSyncSettings;
            // Missing sync settings count as sync off.
            return sync != null && sync.LightingSync != null && sync.LightingSync.SyncEnable;
        }

        public int GetSyncComponentCounts()
        {
            // Adds up the counts of every component kind that is ready for sync.
            return EntryPoint.readySyncComponents.Values.Sum();
        }

        public void SetOverClock(GpuOverclockStructure gpuSetting)
        {
            lock (EntryPoint.LockForOverClock)
            {
                // Only stores the GPU setting and saves it; nothing is sent to the GPU in this
                // method.
                EntryPoint.TuningSettings.OverclockSetting.GpuSetting = gpuSetting;
                SaveTuningSettings();
            }
        }

        public void SetOCDefault(GpuOverclockStructure gpuSetting)
        {
            // Clears IsOC on the caller's object, then stores it like any other overclock setting.
            gpuSetting.IsOC = false;
            SetOverClock(gpuSetting);
        }

        public void SetCpuOverClock(CpuOverclockStructure cpuSetting)
        {
            lock (EntryPoint.LockForOverClock)
            {
                EntryPoint.TuningSettings.OverclockSetting.CpuSetting = cpuSetting;
                // Init runs after the CPU setting is stored, so it reads the new value; the
                // settings are passed by ref.
                EntryPoint.ControlCpuOC.Init(ref EntryPoint.TuningSettings);
                SaveTuningSettings();
            }
        }

        public CpuOverlockData GetCpuOverclockLimit()
        {
            return EntryPoint.ControlCpuOC.Limit;
        }

        public CpuOverclockStructure GetCpuOverclockDefault()
        {
            // When no CPU setting has been stored, a new default object is returned and nothing is
            // saved.
            return EntryPoint.TuningSettings.OverclockSetting.CpuSetting ?? new CpuOverclockStructure();
        }

        #endregion

        #region Kraken X firmware update

        public void InitKrakenX(int index)
        {
            // Detection takes the settings and notification by ref, so it may change them;
            // afterwards the stored lighting is resent to index only if a setting exists at that
            // position.
            EntryPoint._controlKrakenX.DetectDevice(ref EntryPoint.TuningSettings, ref EntryPoint.Notification);
            if (EntryPoint.TuningSettings.KrakenXSettingsList != null && index < EntryPoint.TuningSettings.KrakenXSettingsList.Count)
                EntryPoint._controlKrakenX.SendLightingSettingToDriver(EntryPoint.TuningSettings.KrakenXSettingsList, index);
        }

        public void KrakenXDriveInit(int index)
        {
            // index is not used here; the helper reopens its USB ports with the two numbers given.
            EntryPoint._controlKrakenX.HidHelper.InitialUsbPort(7793, 5902);
        }

        public void KrakenXDriveClose(int index)
        {
            // Close, Write and Read go straight to the driver at index, with no lock and no bounds
            // check, so the caller orders the firmware steps; an index with no driver throws.
            EntryPoint._controlKrakenX.HidHelper._deviceDriver[index].Close();
        }

        public bool KrakenXDriveWrite(int index, byte[] data)
        {
            return EntryPoint._controlKrakenX.HidHelper._deviceDriver[index].Write(data);
        }

        public byte[] KrakenXDriveGetAck(int index)
        {
            return EntryPoint._controlKrakenX.HidHelper._deviceDriver[index].Read();
        }

        // a Kraken X whose firmware version could not be read did not boot its firmware.
        public bool KrakenXIsBoots()
        {
            var coolers = EntryPoint._computer._aComputer.KrakenX_Cooler;
            // No Kraken X array counts as booted; with two coolers, one of them with an empty
            // version, the result is false.
            return coolers == null || coolers.All(a => !string.IsNullOrEmpty(a.FirmwareVersion));
        }

        #endregion

        #region Notifications

        // Notification.xml (JSON) or the default settings; the file is written so the loop sets the alert limits from it.
        public static void InternalGetNotificationSettings()
        {
            NotificationStructure notification = null;
            // The second file name is the one LoadJsonRecord is given for a damaged file.
            XMLProcessHelper.LoadJsonRecord<NotificationStructure>(ref notification, "Notification.xml", "Notification_damaged.xml");
            // No readable file: start from an empty structure stamped with now.
            if (notification == null) notification = new NotificationStructure() { UpdateDate = DateTime.Now };
            // Defaults are filled only when the basic settings are missing, and they take the
            // structure's own UpdateDate.
            if (notification.BasicSetting == null)
                notification.BasicSetting = new BasicNotificationStructure()
                {
                    KrakenDetection = true,
                    GarvanorComponentsNotification = true,
                    CpuTemperatureNotification = true,
                    CpuTemperatureUpperLimit = 90,
                    GpuTemperatureNotification = true,
                    GpuTemperatureUpperLimit = 80,
                    HddLoadNotification = true,
                    HddLoadUpperLimit = 80,
                    CpuLoadUpperLimit = 90,
                    GpuLoadUpperLimit = 90,
                    CpuFanLowerLimit = 300,
                    UpdateDate = notification.UpdateDate
                };
            // The lists start empty rather than null, so the setters below and GetNotification can
            // use them directly.
            if (notification.KrakenSetting == null) notification.KrakenSetting = new List<KrakenNotificationStructure>();
            if (notification.KrakenXSetting == null) notification.KrakenXSetting = new List<KrakenXNotificationStructure>();
            if (notification.Records == null) notification.Records = new List<NotificationRecordStructure>();
            EntryPoint.Notification = notification;
            // Written even when nothing was changed, so a first run leaves the defaults on disk.
            XMLProcessHelper.SaveJsonRecord<NotificationStructure>(notification, "Notification.xml");
        }

        private static void SaveNotification()
        {
            // Same order as SaveTuningSettings: file, then the upload when logged in and this PC
            // is added, then the push; no lock is taken around it.
            XMLProcessHelper.SaveJsonRecord<NotificationStructure>(EntryPoint.Notification, "Notification.xml");
            if (LoginAccountAPI.IfAnyAccountLogin && LoginAccountAPI.IfThisPcAdded)
                AzureCloud.UploadComponentSettings<NotificationStructure>(EntryPoint.Notification, LoginAccountAPI.HostName, "Notification", EntryPoint.Notification.UpdateDate.ToString(DateFormat), true);
            Boardcast(all => all.BoardcastNotification(EntryPoint.Notification));
        }

        public void SetNotificationSettings(NotificationStructure notification)
        {
            // A caller that sends no records keeps the current record list, so a settings change
            // does not drop the history.
            if (notification.Records == null) notification.Records = EntryPoint.Notification.Records;
            EntryPoint.Notification = notification;
            // Kraken detection follows the new setting at once, before the file is saved.
            HardwareDetectionOptions.Kraken = notification.BasicSetting.KrakenDetection;
            // Alert limits take the new values before the settings are saved and pushed.
            EntryPoint._notificationProcess.SetAlertLimits(notification);
            SaveNotification();
        }

        public void SetKrakenNotificationSettings(List<KrakenNotificationStructure> settings)
        {
            EntryPoint.Notification.KrakenSetting = settings;
            SaveNotification();
        }

        public void SetKrakenXNotificationSettings(List<KrakenXNotificationStructure> settings)
        {
            EntryPoint.Notification.KrakenXSetting = settings;
            // All entries are stored, but only those whose NameAndPort is "KrakenX" go to the
            // Kraken X controller.
            EntryPoint._controlKrakenX.KrakenNotifySettingList = settings.Where(a => a.NameAndPort == "KrakenX").ToList();
            SaveNotification();
        }

        public void SaveNotificationRecords(List<NotificationRecordStructure> records)
        {
            // Replaces the whole record list with the caller's.
            EntryPoint.Notification.Records = records;
            SaveNotification();
        }

        #endregion

        #region Account

        public string AuthenticateAccount(string account, string password)
        {
            var message = new Message();
            string result = LoginAccountAPI.AuthenticateAccount(message, account, password);
            // Only the exact string "True" counts as success; any other result goes back to the
            // caller unchanged and leaves the stored login as it was.
            if (result == "True")
            {
                LoginAccountAPI.Account = account;
                LoginAccountAPI.type = LoginAccountAPI.AccountType.CAM;
                // The token is the one the login call put into message.
                _authenticateToken = message.Token;
            }
            return result;
        }

        public string AuthenticateExternalAccount(string account, string socialID, string userName, string externalAccount)
        {
            var message = new Message();
            string result = LoginAccountAPI.AuthenticateExternalAccount(message, account, socialID, userName, externalAccount);
            if (result == "True")
            {
                LoginAccountAPI.Account = account;
                // The account type is the external account string as the caller passed it.
                LoginAccountAPI.type = externalAccount;
                LoginAccountAPI.socialID = socialID;
                // For an external account the social ID serves as the token.
                _authenticateToken = socialID;
            }
            return result;
        }

        public string GetAuthenticateToken()
        {
            return _authenticateToken;
        }

        public string GetUserName()
        {
            return LoginAccountAPI.UserName;
        }

        public AccountPcData[] CallUpdatePcAfterLogin()
        {
            LoginAccountAPI.UpdatePcAfterLogin();
            // Refreshes the account's PC list, then returns LoginAccountAPI's array as it stands
            // after the refresh.
            return LoginAccountAPI.PcDataOfAccount;
        }

        public AccountPcData[] GetAccountAllPcData(string account)
        {
            LoginAccountAPI.GetAllPcDataOfAccount(account);
            return LoginAccountAPI.PcDataOfAccount;
        }

        public void UpdateThisPcDataIfLinkThisPc()
        {
            // Nothing is updated unless an account is logged in and this PC is added to it.
            if (LoginAccountAPI.IfAnyAccountLogin && LoginAccountAPI.IfThisPcAdded) LoginAccountAPI.UpdateThisPc();
        }

        public void UpdateHostNickname(string hostName, string hostNickname)
        {
            LoginAccountAPI.UpdateHostNickName(hostName, hostNickname);
        }

        public void UpdateLastData()
        {
            EntryPoint.UpdateLastData();
        }

        #endregion

        #region Drive benchmark

        // sequential (1 MB blocks) then random (4 KB blocks) write and read of a 64 MB file on the drive, in MB/s.
        public void StartHddBenchmarkSequential(string drive, string diskName)
        {
            // Stored before the task starts, so GetDriveBenchmarkResult at once returns this
            // object with its results still at 0.
            var result = new DriveBenchmarkStructure() { Name = diskName, DeviceName = drive, UpdateDate = DateTime.Now };
            _benchmarkResult = result;
            Task.Run(() =>
            {
                // The temporary file is created in the given drive path and deleted in the finally
                // block, whether the run succeeds or fails.
                string path = Path.Combine(drive, "CAMBenchmark.tmp");
                try
                {
                    // 64 MB is 67,108,864 bytes; with a 1 MB block the sequential write is 64
                    // writes.
                    const int size = 64 << 20;
                    var block = new byte[1 << 20];
                    new Random().NextBytes(block);
                    // WriteThrough together with Flush(true) makes the writes reach the disk
                    // within the timed part, not later from a cache.
                    using (var file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.WriteThrough))
                    {
                        result.SequentialWrite = Measure(size, () => { for (int i = 0; i < size / block.Length; i++) file.Write(block, 0, block.Length); file.Flush(true); });
                        // Back to the start so the sequential read covers the whole 64 MB just
                        // written.
                        file.Position = 0;
                        result.SequentialRead = Measure(size, () => { while (file.Read(block, 0, block.Length) > 0) { } });
                        var random = new Random();
                        // 16 MB in 4 KB pieces is 4096 operations, each at a random 4 KB-aligned
                        // offset: random.Next(16384) * 4096 lies within the 64 MB file.
                        const int randomSize = 16 << 20;
                        // Each random write uses the first 4096 bytes of the random block.
                        result.RandomWrite = Measure(randomSize, () => { for (int i = 0; i < randomSize / 4096; i++) { file.Position = random.Next(size / 4096) * 4096L; file.Write(block, 0, 4096); } file.Flush(true); });
                        result.RandomRead = Measure(randomSize, () => { for (int i = 0; i < randomSize / 4096; i++) { file.Position = random.Next(size / 4096) * 4096L; file.Read(block, 0, 4096); } });
                    }
                }
                catch (Exception ex)
                {
                    // A result whose measurement had already finished keeps its value; only those
                    // still at 0 become -1.
                    GlobalMessageQueue.PostExceptionMessage("drive benchmark fail", ex);
                    // the page waits for non-zero results and shows -1 as N/A
                    if (result.SequentialWrite == 0) result.SequentialWrite = -1;
                    if (result.SequentialRead == 0) result.SequentialRead = -1;
                    if (result.RandomWrite == 0) result.RandomWrite = -1;
                    if (result.RandomRead == 0) result.RandomRead = -1;
                }
                finally { try { File.Delete(path); } catch (Exception) { } }
            });
        }

        private static double Measure(int bytes, Action action)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            action();
            // MB/s = bytes / 1,048,576 / seconds, with the time kept at 1 ms or more so it never
            // divides by zero, rounded to 0.1: 64 MB in 0.5 s gives 128.0.
            return Math.Round(bytes / 1048576d / Math.Max(watch.Elapsed.TotalSeconds, 0.001), 1);
        }

        public DriveBenchmarkStructure GetDriveBenchmarkResult()
        {
            // Null until the first benchmark has started.
            return _benchmarkResult;
        }

        #endregion
    }
}
