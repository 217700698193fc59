/*
 * Pulls a computer's history and latest snapshot from cloud blob storage and pushes them to
 * registered display handlers. Start clears the shared GetCloudData lists and launches
 * DownloadHistory in the background. It then loads the current snapshot from the last-upload
 * record, or else from the newest minute archive, and notifies every IComputerDataHandler.
 * DownloadHistory fetches day, hour and minute archives through DownloadPeriodData and stores them
 * under _updateLock. It caches them locally and replays them to handlers if the computer still
 * matches. GetHueSettingsFromCloud fills and pads LightingPage.OldHuePlusSettings, and LoadCache
 * reads back what SaveCloudDataAsCache wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CAMV2.V2_UserControl;
using System.IO;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware;
using CAMV2.Hardware.Detect;
using Ionic.Zip;

namespace CAMV2.V2_Class
{
    /// <summary>
    /// Holds one account's connection state. The computer name is set by Start and cleared by Stop,
    /// and it selects which archives are read. Most results go into the static GetCloudData and
    /// LightingPage members rather than into this object, so every instance writes to the same
    /// lists.
    /// </summary>
    public class CloudConnection
    {
        /// <summary>
        /// Account whose storage is read; AzureCloud.ReName turns it into both the container name
        /// and the cache file prefix.
        /// </summary>
        private string _account;       
        public static string CurrentSyncServer = "";
        /// <summary>
        /// Matched, with a dot appended, against archive names in DownloadPeriodData, and compared
        /// with MainWindow.IsSameServer before history is shown; empty after Stop.
        /// </summary>
        private string _computerName;
        private const int MAX_MIN_DATA = 60;//分鐘歷程最多60筆資料
        private const int MAX_HOUR_DATA = 24;//時歷程最多24筆資料
        private const int MAX_WEEK_DATA = 7;//天歷程最多7筆資料
        private const int MAX_YEAR_DATA = 360;//年歷程最多360筆資料

        public string Account
        {
            get { return _account; }
            set { _account = value; }
        }

        public string ComputerName
        {
            get { return _computerName; }
            set { _computerName = value; }
        }

        /// <summary>
        /// Receivers of MyComputer snapshots; null entries are skipped at every notify, and callers
        /// register by adding to the returned list.
        /// </summary>
        public List<IComputerDataHandler> ComputerDataHandlers
        {
            get { return _computerDataHandlers; }
        }

        /// <summary>
        /// Receivers of the lighting settings list, notified only when
        /// LightingPage.OldHuePlusSettings is non-empty.
        /// </summary>
        public List<IHuePlusDataHandelr> HuePlusDataHandlers
        {
            get { return _huePlusDataHandlers; }
        }

        private List<IComputerDataHandler> _computerDataHandlers = new List<IComputerDataHandler>();
        private List<IHuePlusDataHandelr> _huePlusDataHandlers = new List<IHuePlusDataHandelr>();
        /// <summary>
        /// Reference times for DownloadPeriodData: when a downloaded archive's time equals the
        /// matching one, the new records are merged into the list already held in GetCloudData and
        /// that list is returned. They start at a year-1 value.
        /// </summary>
        private DateTime _lastMinuteTime = new DateTime(1, 1, 1, 1, 1, 1);
        private DateTime _lastHourTime = new DateTime(1, 1, 1, 1, 1, 1);
        private DateTime _lastDayTime = new DateTime(1, 1, 1, 1, 1, 1);
        /// <summary>
        /// Exposes the TaskCompletionSource task, so it completes when DownloadHistory really ends,
        /// not when its first await returns.
        /// </summary>
        public Task RunHistory = null;
        /// <summary>
        /// Completed in DownloadHistory's finally block, so RunHistory finishes even after an
        /// exception and Start can launch another download.
        /// </summary>
        private TaskCompletionSource<bool> _historyCompletion;
        /// <summary>
        /// Held by DownloadHistory while it swaps the shared GetCloudData lists, writes caches and
        /// notifies handlers.
        /// </summary>
        private object _updateLock = new object();

        /// <summary>
        /// Only the account is fixed here; the computer name arrives with Start.
        /// </summary>
        public CloudConnection(string account)
        {
            _account = account;
        }
        /// <summary>
        /// Turns the last-upload text into the current snapshot. Start clears ListFromCloudByLast
        /// first, so the entry appended here is index 0, the one converted into GetCloudData.Data.
        /// Only the record's NowTime is kept in that entry. The component arrays are taken straight
        /// from the record's AllComponentData. A failure part way through can leave Data partly
        /// updated.
        /// </summary>
        private void SetLastuploadFileToStructure(string lastuploadFileString)
        {
            try
            {
                LastUploadStructure returnStructure = XMLProcessHelper.JObjectToStructure<LastUploadStructure>(lastuploadFileString);
                TimeNow Nowtime = returnStructure.NowTime;
                GraphXMLStructure temp = new GraphXMLStructure()
                {
                    NowTime = Nowtime
                };
                GetCloudData.ListFromCloudByLast.Add(temp);
                TransferRecordAndData.TransferGraphRecordToData(GetCloudData.ListFromCloudByLast[0], ref GetCloudData.Data);
                GetCloudData.Data.GridFanHub = returnStructure.AllComponentData.GridFanHub;
                GetCloudData.Data.KrakenCooler = returnStructure.AllComponentData.KrakenCooler;
                GetCloudData.Data.HuePlusLed = returnStructure.AllComponentData.HuePlusLed;
                GetCloudData.Data.LumiH7_Cooler = returnStructure.AllComponentData.LumiH7_Cooler;
                GetCloudData.Data.KrakenX_Cooler = returnStructure.AllComponentData.KrakenX_Cooler;
                // Start clones Data right after this call, so its copy also carries this year-1
                // time.
                GetCloudData.Data.LastUpdateTime = new DateTime(1, 1, 1, 0, 0, 0);
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted; the exception message is not included.
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Resets the shared lists, starts the history download if none is running and loads the
        /// current snapshot. It then notifies handlers with the shared Data, then any minute
        /// history, then the saved clone, so displays end on the clone. Being async void, it cannot
        /// be awaited; exceptions are caught and posted instead of thrown.
        /// </summary>
        public async void Start(string computerName)//開始
        {
            _computerName = computerName;
            MyComputer saveData = new MyComputer();
            // Clearing all four lists keeps a previously shown computer's entries out of the new
            // view. It also leaves ListFromCloudByLast empty, so the snapshot added next lands at
            // index 0.
            GetCloudData.ListFromCloudByDay.Clear();
            GetCloudData.ListFromCloudByHour.Clear();
            GetCloudData.ListFromCloudByMinute.Clear();
            GetCloudData.ListFromCloudByLast.Clear();
            SetGraph2.MainWindow.DashboardAdvancedPanel.DisableMinuteOptions();
            SetGraph2.MainWindow.DashboardAdvancedPanel2.DisableMinuteOptions();
            try
            {
                // A new download is launched only when none exists or the last one ran to
                // completion; a download still running is left alone.
                if (RunHistory == null || RunHistory.Status == TaskStatus.RanToCompletion)
                {
                    _historyCompletion = new TaskCompletionSource<bool>();
                    RunHistory = _historyCompletion.Task;
                    // DownloadHistory is async void, so a Task wrapping it would complete at its
                    // first await. RunHistory therefore tracks _historyCompletion instead of this
                    // Task.
                    new Task(DownloadHistory).Start();
                }
                // A non-null last-upload record is preferred; otherwise the minute archives are
                // downloaded as a fallback.
                string lastuploadFile = AzureCloud.SyncLastUploadFile(computerName);
                if (lastuploadFile != null)
                {
                    SetLastuploadFileToStructure(lastuploadFile);
                    saveData = GetCloudData.Data.DeepClone();//-------3.刷新資料到已經下載的各表格內
                }
                else
                {
                    // Fallback: asks DownloadPeriodData for minute archives with a count of 1. The
                    // result replaces ListFromCloudByLast and its first entry becomes Data; with
                    // no archives, Data becomes the empty structure.
                    List<GraphXMLStructure> downloadList = await DownloadPeriodData(1, "Min");
                    GetCloudData.ListFromCloudByLast = downloadList;
                    if (GetCloudData.ListFromCloudByLast.Count > 0)
                    {
                        TransferRecordAndData.TransferGraphRecordToData(GetCloudData.ListFromCloudByLast[0], ref GetCloudData.Data);
                    }
                    else GetCloudData.Data = EmptyData.BuildEmptyData();
                    // In this path component data is filled from the cloud for the account and
                    // computer; the other path takes it from the last-upload record.
                    GetCloudData.SetAllComponentDataFromCloudData(_account, computerName);
                    saveData = GetCloudData.Data.DeepClone();//-------3.刷新資料到已經下載的各表格內
                    // The clone taken just before keeps Data's converted time, while the shared
                    // Data is stamped with the year-1 value afterwards.
                    GetCloudData.Data.LastUpdateTime = new DateTime(1, 1, 1, 0, 0, 0);
                }
                // First notification: handlers receive the shared Data object itself.
                foreach (IComputerDataHandler dataHandle in ComputerDataHandlers)
                {
                    if (dataHandle != null)
                        dataHandle.NotifyUpdate(GetCloudData.Data);
                }
                // Replays minute history from the last index down to index 0. The list was cleared
                // above, so entries exist here only if the background download has already
                // assigned a new minute list. Each replayed snapshot takes the component arrays
                // from the current Data and its own record time as LastUpdateTime.
                for (int i = GetCloudData.ListFromCloudByMinute.Count - 1; i > -1; i--)
                {
                    MyComputer conver = new MyComputer();
                    TransferRecordAndData.TransferGraphRecordToData(GetCloudData.ListFromCloudByMinute[i], ref conver);
                    conver.GridFanHub = GetCloudData.Data.GridFanHub.DeepClone<GridPlus[]>();
                    conver.KrakenCooler = GetCloudData.Data.KrakenCooler.DeepClone<Kraken[]>();
                    conver.HuePlusLed = GetCloudData.Data.HuePlusLed.DeepClone<HuePlus[]>();
                    // The time is rebuilt field by field from NowTime; a field outside DateTime's
                    // ranges throws, and the outer catch ends the replay.
                    conver.LastUpdateTime = new DateTime(GetCloudData.ListFromCloudByMinute[i].NowTime.Year, GetCloudData.ListFromCloudByMinute[i].NowTime.Month, GetCloudData.ListFromCloudByMinute[i].NowTime.Day, GetCloudData.ListFromCloudByMinute[i].NowTime.Hour, GetCloudData.ListFromCloudByMinute[i].NowTime.Minute, GetCloudData.ListFromCloudByMinute[i].NowTime.Second);
                    foreach (IComputerDataHandler dataHandle in ComputerDataHandlers)
                    {
                        if (dataHandle != null)
                            dataHandle.NotifyUpdate(conver);
                    }
                }
                foreach (IComputerDataHandler dataHandle in ComputerDataHandlers)//最後顯示真正的值。
                {
                    if (dataHandle != null)
                        dataHandle.NotifyUpdate(saveData);
                }
                // Lighting handlers are notified only when settings are already present; Start
                // does not load them itself.
                if (LightingPage.OldHuePlusSettings.Count > 0)
                {
                    foreach (IHuePlusDataHandelr dataHandle in HuePlusDataHandlers)
                    {
                        if (dataHandle != null)
                            dataHandle.NotifyUpdate(LightingPage.OldHuePlusSettings);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Only clears the computer name; running downloads are not cancelled. A DownloadHistory
        /// that finishes later compares MainWindow.IsSameServer with this empty name before
        /// touching the display.
        /// </summary>
        public void Stop()//停止
        {
            _computerName = string.Empty;
        }
        /// <summary>
        /// Rebuilds LightingPage.OldHuePlusSettings. It fills the list from the cloud for the
        /// connected host when the snapshot has a HuePlusLed array, then pads it with default
        /// entries until there is one per array element. With a null HuePlusLed the list stays
        /// empty. On failure the stack trace is posted and the entries added so far are kept.
        /// </summary>
        public void GetHueSettingsFromCloud(MyComputer data)//從CAM 如果只有 Hue, 只要Raw data
        {
            // Replacing the list drops settings from a previous computer before the download fills
            // it by reference.
            LightingPage.OldHuePlusSettings = new List<HuePlusXmlStructure>();
            try
            {
                if (data.HuePlusLed != null)
                {
                    // The download is keyed by SetMultipleServer.ConnectToHostName, not by
                    // _computerName.
                    if(LightingPage.OldHuePlusSettings.Count<1)
                        AzureCloud.DownLoadComponentSettings<List<HuePlusXmlStructure>>(ref LightingPage.OldHuePlusSettings, SetMultipleServer.ConnectToHostName, "HuePlus", "0000.00.00-00:00:00");
                    else
                        AzureCloud.DownLoadComponentSettings<List<HuePlusXmlStructure>>(ref LightingPage.OldHuePlusSettings, SetMultipleServer.ConnectToHostName, "HuePlus", LightingPage.OldHuePlusSettings[0].UpdateDate);

                    // shouldingCount is the index the next default entry takes; it starts at the
                    // downloaded count and rises with each Add. Example: 1 downloaded entry and a
                    // HuePlusLed length of 3 adds entries at indexes 1 and 2. A download longer
                    // than the array adds nothing and removes nothing.
                    int shouldingCount =  LightingPage.OldHuePlusSettings.Count;
                    while (LightingPage.OldHuePlusSettings.Count < data.HuePlusLed.Length)
                    {
                        // Each padding entry has all three channel flags on, FIXED on every
                        // channel, the PRESET page, both channel switches On and empty lists for
                        // every mode. The lines below give each mode list one Default profile at
                        // speed 2 with its starting colors.
                        LightingPage.OldHuePlusSettings.Add(new HuePlusXmlStructure() { IfChannelsSettingWork = new bool[3] { true, true, true }, ChannelModeProfileIndex = new int[3], SelectedModeName = new string[] { "FIXED", "FIXED", "FIXED" }, Fixed = new List<PresetSettings>(), Breathing = new List<PresetSettings>(), Fading = new List<PresetSettings>(), Marquee = new List<PresetSettings>(), CoveringMarquee = new List<PresetSettings>(), Pulse = new List<PresetSettings>(), SpectrumWave = new List<PresetSettings>(), Alternating = new List<PresetSettings>(), Candle = new List<PresetSettings>(), Audio = new List<AudioSettings>(), AudioSmartLighting = new SmartLighting() { ModeName = "AUDIO" }, SmartModeGpuTemp = new List<PresetSettings>(), SmartModeCpuTemp = new List<PresetSettings>(), SmartModeFps = new List<PresetSettings>(), Custom = new List<HuePlusCustom>(), WhichPage = "PRESET", Channel1OnOff = "On", Channel2OnOff = "On",UpdateDate = "0000.00.00-00:00:00" });
                        // Each mode is reached through index [0] right after its Add, which relies
                        // on every list having been created empty in the entry above.
                        LightingPage.OldHuePlusSettings[shouldingCount].Fixed.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Fixed[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });


                        LightingPage.OldHuePlusSettings[shouldingCount].Breathing.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Breathing[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });

                        LightingPage.OldHuePlusSettings[shouldingCount].Fading.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Fading[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Fading[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 255, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Fading[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });


                        LightingPage.OldHuePlusSettings[shouldingCount].Marquee.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Marquee[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Marquee[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Marquee[0].OptionByte = 128;

                        LightingPage.OldHuePlusSettings[shouldingCount].CoveringMarquee.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].CoveringMarquee[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].CoveringMarquee[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 255, B = 0 });

                        LightingPage.OldHuePlusSettings[shouldingCount].Pulse.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Pulse[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });


                        LightingPage.OldHuePlusSettings[shouldingCount].SpectrumWave.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SpectrumWave[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });


                        LightingPage.OldHuePlusSettings[shouldingCount].Alternating.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Alternating[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Alternating[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });

                        LightingPage.OldHuePlusSettings[shouldingCount].Candle.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Candle[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 228, G = 60, B = 0 });


                        // Audio uses AudioSettings with a pattern mode instead of a speed, and its
                        // default holds eight colors.
                        LightingPage.OldHuePlusSettings[shouldingCount].Audio.Add(new AudioSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", PatternMode = "AUDIO-DEFAULT" });
                        LightingPage.OldHuePlusSettings[shouldingCount].Audio[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Audio[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 162, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Audio[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 255, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Audio[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 255, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Audio[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 255, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Audio[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Audio[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 150, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Audio[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 200, G = 0, B = 255 });

                        // The GPU and CPU temperature defaults each hold nine colors in three runs
                        // of three; the FPS default below also has nine, in runs of two, two and
                        // five.
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeGpuTemp.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeGpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeGpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeGpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeGpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 170, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeGpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 170, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeGpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 170, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeGpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeGpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeGpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });

                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeCpuTemp.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeCpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeCpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeCpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeCpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 170, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeCpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 170, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeCpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 170, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeCpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeCpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeCpuTemp[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });

                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeFps.Add(new PresetSettings() { ColorThList = new List<GarvanorComponentSetting.ColorRGB>(), ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeFps[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeFps[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 255, G = 0, B = 0 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeFps[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 170, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeFps[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 170, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeFps[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeFps[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeFps[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeFps[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });
                        LightingPage.OldHuePlusSettings[shouldingCount].SmartModeFps[0].ColorThList.Add(new GarvanorComponentSetting.ColorRGB() { R = 0, G = 0, B = 255 });

                        // The Custom default holds one color set of 40 LEDs per channel. New byte
                        // arrays start at zero, so after the loop every LED is R 0, G 0, B 255.
                        LightingPage.OldHuePlusSettings[shouldingCount].Custom.Add(new HuePlusCustom() { ColorThSets = new List<HuePlusCustomSet>(), PatternMode = "FIXED", ProfileName = "Default", Speed = 2 });
                        LightingPage.OldHuePlusSettings[shouldingCount].Custom[0].ColorThSets.Add(new HuePlusCustomSet() { LedThR = new byte[40], LedThG = new byte[40], LedThB = new byte[40] });
                        for (int j = 0; j < 40; j++)
                            LightingPage.OldHuePlusSettings[shouldingCount].Custom[0].ColorThSets[0].LedThB[j] = 255;
                        shouldingCount++;
                    }
                }

            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Fetches day, hour and minute archives in that order, each awaited before the next
        /// starts. Under _updateLock it stores copies in GetCloudData, caches non-empty lists and,
        /// if this is still the selected computer, pads the lists, refreshes component data and
        /// replays everything to handlers. The finally block completes _historyCompletion on
        /// success or failure.
        /// </summary>
        private async void DownloadHistory()
        {
            try
            {
                // Counts come from the constants: 7 days, 24 hours, 60 minutes. The blob prefixes
                // are Day, Hrs and Min, while the cache units below are Day, Hour and Minute.
                Task<List<GraphXMLStructure>> taskDay = DownloadPeriodData(MAX_WEEK_DATA, "Day");
                List<GraphXMLStructure> listDay = await taskDay;
                Task<List<GraphXMLStructure>> taskHour = DownloadPeriodData(MAX_HOUR_DATA, "Hrs");
                List<GraphXMLStructure> listHour = await taskHour;
                Task<List<GraphXMLStructure>> taskMinute = DownloadPeriodData(MAX_MIN_DATA, "Min");
                List<GraphXMLStructure> listMinnute = await taskMinute;
                // The lock spans list replacement, cache writes and every handler notification, so
                // any other holder of _updateLock waits for the whole replay.
                lock (_updateLock)
                {
                    // ToList builds a new list each time, which matters because DownloadPeriodData
                    // may return the very GetCloudData list it merged into.
                    GetCloudData.ListFromCloudByDay = listDay.ToList();
                    GetCloudData.ListFromCloudByHour = listHour.ToList();
                    GetCloudData.ListFromCloudByMinute = listMinnute.ToList();

                    if (GetCloudData.ListFromCloudByDay.Count > 0) SaveCloudDataAsCache(GetCloudData.ListFromCloudByDay, "Day");
                    if (GetCloudData.ListFromCloudByHour.Count > 0) SaveCloudDataAsCache(GetCloudData.ListFromCloudByHour, "Hour");
                    // Minute record 0 becomes the current Data; with no minute records Data is
                    // reset to the empty structure.
                    if (GetCloudData.ListFromCloudByMinute.Count > 0)
                    {
                        TransferRecordAndData.TransferGraphRecordToData(GetCloudData.ListFromCloudByMinute[0], ref GetCloudData.Data);
                        SaveCloudDataAsCache(GetCloudData.ListFromCloudByMinute, "Minute");
                    }
                    else GetCloudData.Data = EmptyData.BuildEmptyData();

                    // The display is refreshed only when MainWindow.IsSameServer equals the
                    // current _computerName. Otherwise the lists and cache files are still written
                    // but no handler is called.
                    if (MainWindow.IsSameServer == _computerName)
                    {
                        // Each list is filled up to its expected count, 7 days, 24 hours and 60
                        // minutes, with Data passed along.
                        GetCloudData.InsertNoDataPoint(GetCloudData.ListFromCloudByDay, "Day", 7, GetCloudData.Data);
                        GetCloudData.InsertNoDataPoint(GetCloudData.ListFromCloudByHour, "Hour", MAX_HOUR_DATA, GetCloudData.Data);
                        GetCloudData.InsertNoDataPoint(GetCloudData.ListFromCloudByMinute, "Minute", MAX_MIN_DATA, GetCloudData.Data);
                        GetCloudData.SetAllComponentDataFromCloudData(_account, _computerName);
                        MyComputer saveData = new MyComputer();
                        saveData = GetCloudData.Data.DeepClone();//-------3.刷新資料到已經下載的各表格內
                        // Same ordering as Start: the clone keeps Data's time, then Data gets the
                        // year-1 stamp.
                        GetCloudData.Data.LastUpdateTime = new DateTime(1, 1, 1, 0, 0, 0);
                        // The first-run flag is set and both advanced panels are put into
                        // first-load state before any handler is notified; minute options stay
                        // disabled.
                        Dashboard_AllPage.IsFirstRun = true;
                        SetGraph2.MainWindow.DashboardAdvancedPanel.OpenFirstLoad();
                        SetGraph2.MainWindow.DashboardAdvancedPanel2.OpenFirstLoad();
                        SetGraph2.MainWindow.DashboardAdvancedPanel.DisableMinuteOptions();
                        SetGraph2.MainWindow.DashboardAdvancedPanel2.DisableMinuteOptions();
                        foreach (IComputerDataHandler dataHandle in ComputerDataHandlers)
                        {
                            if (dataHandle != null)
                                dataHandle.NotifyUpdate(GetCloudData.Data);
                        }
                        // Replays from the last index to index 0 as Start does; each snapshot here
                        // takes the fan hub and cooler arrays from Data.
                        for (int i = GetCloudData.ListFromCloudByMinute.Count - 1; i > -1; i--)
                        {
                            MyComputer conver = new MyComputer();
                            TransferRecordAndData.TransferGraphRecordToData(GetCloudData.ListFromCloudByMinute[i], ref conver);
                            conver.GridFanHub = GetCloudData.Data.GridFanHub.DeepClone<GridPlus[]>();
                            conver.KrakenCooler = GetCloudData.Data.KrakenCooler.DeepClone<Kraken[]>();
                            conver.LastUpdateTime = new DateTime(GetCloudData.ListFromCloudByMinute[i].NowTime.Year, GetCloudData.ListFromCloudByMinute[i].NowTime.Month, GetCloudData.ListFromCloudByMinute[i].NowTime.Day, GetCloudData.ListFromCloudByMinute[i].NowTime.Hour, GetCloudData.ListFromCloudByMinute[i].NowTime.Minute, GetCloudData.ListFromCloudByMinute[i].NowTime.Second);
                            foreach (IComputerDataHandler dataHandle in ComputerDataHandlers)
                            {
                                if (dataHandle != null)
                                    dataHandle.NotifyUpdate(conver);
                            }
                        }
                        foreach (IComputerDataHandler dataHandle in ComputerDataHandlers)//最後顯示真正的值。
                        {
                            if (dataHandle != null)
                                dataHandle.NotifyUpdate(saveData);
                        }
                        if (LightingPage.OldHuePlusSettings.Count > 0)
                        {
                            foreach (IHuePlusDataHandelr dataHandle in HuePlusDataHandlers)
                            {
                                if (dataHandle != null)
                                    dataHandle.NotifyUpdate(LightingPage.OldHuePlusSettings);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
            finally
            {
                // Completing in finally releases anything waiting on RunHistory even when a
                // download throws; TrySetResult does nothing if the source is already complete.
                if (_historyCompletion != null)
                    _historyCompletion.TrySetResult(true);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread and returns one period's records for this computer. It
        /// lists the container's blobs with the given prefix and reads the zip archives whose names
        /// contain the computer name plus a dot, in descending name order. Each archive is unzipped
        /// in memory, decoded as UTF-8 and deserialized from JSON as a GraphXMLStructure. It
        /// returns early on a match with the stored last time, or once enough records or a wide
        /// enough span are collected; otherwise it returns what was read.
        /// </summary>
        private Task<List<GraphXMLStructure>> DownloadPeriodData(int periodCounts, string periodPrefix)
        {
            return Task.Run<List<GraphXMLStructure>>(() =>
            {
                // j counts archives read successfully; a failed archive does not advance it.
                int j = 0;
                List<GraphXMLStructure> cloudList = new List<GraphXMLStructure>();

                var storage = "CAM_DATA_US_USER";
                // The container name is the account passed through AzureCloud.ReName, the same
                // transform used for cache file names.
                var container = AzureCloud.ReName(_account);
                var param1 = new Dictionary<string, string>()
                {
                    { "storage" , storage },
                    { "container" , container },
                    { "prefix" , periodPrefix}
                };
                string Result1 = AzureCloud.AzureStorage_API(param1, "https://cloud-api.example/v1/blob/list", AzureCloud.getToken());
                // A listing that deserializes to null or to an empty array skips the loop, so the
                // result is an empty list.
                List<AzureCloud.AzureBlob> listBlob = JsonConvert.DeserializeObject<List<AzureCloud.AzureBlob>>(Result1);
                if (listBlob != null && listBlob.Count > 0)
                {
                    // The dot after the computer name keeps similar names apart: for computer PC1,
                    // PC10.zip does not match but PC1.x.zip does.
                    foreach (AzureCloud.AzureBlob name_date in listBlob.Where(a => a.name.Contains(_computerName + ".")).OrderByDescending(a => a.name))
                    {
                        if (name_date.name.Contains(".zip"))
                        {
                            // Once j exceeds periodCounts the scan stops and the collected list is
                            // returned at the end.
                            if (j > periodCounts)
                            {
                                break;
                            }
                            try
                            {
                                var param2 = new Dictionary<string, string>()
                                {
                                    { "storage" , storage },
                                    { "container" , container },
                                    { "blob" , name_date.name }
                                };
                                // The whole archive is downloaded into memory first; Position is
                                // reset so ZipFile.Read starts at the first byte.
                                using (Stream fs = new MemoryStream(AzureCloud.AzureStorage_API_Download(param2, "https://cloud-api.example/v1/blob/download", AzureCloud.getToken())))
                                {
                                    fs.Position = 0;
                                    using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(fs))
                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        // Every entry is extracted into the same stream, so an
                                        // archive with several entries yields their bytes joined
                                        // and parsed as one JSON text.
                                        foreach (ZipEntry e in zip)
                                            e.Extract(ms);
                                        ms.Position = 0;
                                        string text = Encoding.UTF8.GetString(ms.ToArray());
                                        cloudList.Add(JsonConvert.DeserializeObject<GraphXMLStructure>(text));
                                    }
                                    j++;
                                }
                                // j - 1 is the record just added, since j rises once per Add. When
                                // its time equals the stored last time for the period (difference
                                // exactly zero), that record is dropped, the rest are inserted at
                                // the front of the matching GetCloudData list, and that list is
                                // returned.
                                if (cloudList.Count > 0)
                                {
                                    DateTime DownloadTime = new DateTime(cloudList[j - 1].NowTime.Year, cloudList[j - 1].NowTime.Month, cloudList[j - 1].NowTime.Day, cloudList[j - 1].NowTime.Hour, cloudList[j - 1].NowTime.Minute, cloudList[j - 1].NowTime.Second);
                                    if (periodPrefix == "Day")
                                    {
                                        TimeSpan dayDiff = DownloadTime - _lastDayTime;
                                        if (dayDiff.TotalDays == 0)
                                        {
                                            cloudList.RemoveAt(j - 1);
                                            GetCloudData.ListFromCloudByDay.InsertRange(0, cloudList);
                                            return GetCloudData.ListFromCloudByDay;
                                        }
                                    }
                                    else if (periodPrefix == "Hrs")
                                    {
                                        TimeSpan dayDiff = DownloadTime - _lastHourTime;
                                        if (dayDiff.TotalHours == 0)
                                        {
                                            cloudList.RemoveAt(j - 1);
                                            GetCloudData.ListFromCloudByHour.InsertRange(0, cloudList);
                                            return GetCloudData.ListFromCloudByHour;
                                        }
                                    }
                                    else
                                    {
                                        TimeSpan dayDiff = DownloadTime - _lastMinuteTime;
                                        if (dayDiff.TotalMinutes == 0)
                                        {
                                            cloudList.RemoveAt(j - 1);
                                            GetCloudData.ListFromCloudByMinute.InsertRange(0, cloudList);
                                            return GetCloudData.ListFromCloudByMinute;
                                        }
                                    }
                                }
                                // With two or more records, the span between the second-to-last
                                // and last record is measured in the period's unit. Example for
                                // Day with periodCounts 7: eight records, or records dated the
                                // 10th and the 1st (9 days), return the list at once.
                                if (cloudList.Count > 1)
                                {
                                    DateTime lastdate = new DateTime(cloudList[cloudList.Count - 1].NowTime.Year, cloudList[cloudList.Count - 1].NowTime.Month, cloudList[cloudList.Count - 1].NowTime.Day, cloudList[cloudList.Count - 1].NowTime.Hour, cloudList[cloudList.Count - 1].NowTime.Minute, cloudList[cloudList.Count - 1].NowTime.Second);
                                    DateTime predate = new DateTime(cloudList[cloudList.Count - 2].NowTime.Year, cloudList[cloudList.Count - 2].NowTime.Month, cloudList[cloudList.Count - 2].NowTime.Day, cloudList[cloudList.Count - 2].NowTime.Hour, cloudList[cloudList.Count - 2].NowTime.Minute, cloudList[cloudList.Count - 2].NowTime.Second);

                                    TimeSpan dayDiff = predate - lastdate;//可能只有兩筆資料，畫面格式會跑掉。
                                    if (periodPrefix == "Day" && (cloudList.Count > periodCounts || dayDiff.TotalDays > periodCounts))
                                        return cloudList;
                                    else if (periodPrefix == "Hrs" && (cloudList.Count > periodCounts || dayDiff.TotalHours > periodCounts))
                                        return cloudList;
                                    else if (periodPrefix == "Min" && (cloudList.Count > periodCounts || dayDiff.TotalMinutes > periodCounts))
                                        return cloudList;
                                }
                            }
                            catch (Exception e)
                            {
                                // A failed download, unzip or parse of one archive is reported,
                                // and the scan moves on to the next archive.
                                ErrorXMLProcess.ExceptionForClient(e);
                            }
                        }
                    }
                }
                return cloudList;
            });
        }

        /// <summary>
        /// Writes the list as JSON with DataContractJsonSerializer to Cache\&lt;renamed
        /// account&gt;-&lt;connected host&gt;.&lt;unit&gt;List, relative to the working directory.
        /// It creates the Cache folder if needed and overwrites any older file. Example: account
        /// renamed to abc, host PC1 and unit Hour give Cache\abc-PC1.HourList. Errors are posted,
        /// not thrown.
        /// </summary>
        public void SaveCloudDataAsCache(List<GraphXMLStructure> historyList, string unit)
        {
            var account = _account;
            account = AzureCloud.ReName(account);
            try
            {
                if (!System.IO.Directory.Exists(@"Cache"))
                    Directory.CreateDirectory(@"Cache");
                using (var fs = new FileStream(@"Cache\" + account + "-" + SetMultipleServer.ConnectToHostName + "." + unit + "List", FileMode.Create, FileAccess.ReadWrite))
                {
                    var serializer = new DataContractJsonSerializer(typeof(List<GraphXMLStructure>));
                    serializer.WriteObject(fs, historyList);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Reads a file written by SaveCloudDataAsCache for the same account, host and unit. If the
        /// file exists, historyList becomes its contents and lastPeriodTime comes from entry 0's
        /// NowTime; if it is missing, both arguments stay as passed. A file holding an empty list
        /// replaces historyList, then throws on entry 0; that is caught and posted, and
        /// lastPeriodTime is left unchanged.
        /// </summary>
        public void LoadCache(ref List<GraphXMLStructure> historyList, string unit, ref DateTime lastPeriodTime)
        {
            var account = _account;
            account = AzureCloud.ReName(account);
            try
            {
                if (File.Exists(@"Cache\" + account + "-" + SetMultipleServer.ConnectToHostName + "." + unit + "List"))
                {
                    using (var fs = new FileStream(@"Cache\" + account + "-" + SetMultipleServer.ConnectToHostName + "." + unit + "List", FileMode.Open, FileAccess.Read))
                    {
                        var serializer = new DataContractJsonSerializer(typeof(List<GraphXMLStructure>));
                        historyList = (List<GraphXMLStructure>)serializer.ReadObject(fs);
                        lastPeriodTime = new DateTime(historyList[0].NowTime.Year, historyList[0].NowTime.Month, historyList[0].NowTime.Day, historyList[0].NowTime.Hour, historyList[0].NowTime.Minute, historyList[0].NowTime.Second);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
    }
}
