/*
 * Drives the advanced hardware dashboard. It puts the CPU, GPU, motherboard, RAM, HDD and network
 * part controls into the full-page panels, reopens the last chosen section, and feeds each
 * incoming computer snapshot to those parts and to the shared charts. NotifyUpdate hands every
 * snapshot it accepts, on the UI thread, to a one-time chart build. It then compares the snapshot
 * time with the remembered day, hour and minute to start history loads, and finishes with the
 * per-second update. When a realtime server is in use, history and minute lists come from the
 * connection passed in by Ready; otherwise they come from the cloud lists. Two instances can
 * exist, told apart by the last character of their name; they share the static lists and flags,
 * and most caching is done only by the instance whose index is not 2.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Windows;
using CAMV2;
using AD = CAMV2.Data.HardwareStructure;

namespace CAMV2.V2_UserControl
{
    public partial class AdvancedPanelDashboard : UserControl, IComputerDataHandler, IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// Part controls created once with the dashboard; FisrtLoad places them into the full-page
        /// panels, and SecondUnitUpdate pushes every snapshot to them.
        /// </summary>
        public V2AdvancedCPU V2AdvancedCpuPart = new V2AdvancedCPU();
        public V2AdvancedGPU V2AdvancedGpuPart = new V2AdvancedGPU();
        public V2AdvancedMotherboard V2AdvancedMotherboardPart = new V2AdvancedMotherboard();
        public V2AdvancedRAM V2AdvancedRamPart = new V2AdvancedRAM();
        public BenchmarkHddPage HddPage = new BenchmarkHddPage();
        public AdvancedTableHddContain HddContain = new AdvancedTableHddContain();
        public V2AdvancedNET V2AdvancedNetPart = new V2AdvancedNET();
        /// <summary>
        /// Gate for NotifyUpdate: while false, every incoming snapshot is dropped. It is static, so
        /// it opens or closes both dashboard instances together.
        /// </summary>
        public static bool IsClicked = false;
        /// <summary>
        /// Set by Ready; every server Get/Invoke in this class goes through it, so those paths need
        /// Ready to have run first.
        /// </summary>
        ServerConnection _connection = null;
        /// <summary>
        /// Day and hour history lists, replaced as a whole by DayUnitUpdate and HourUnitUpdate and
        /// passed together to TraceGraphPointV2.CopyLists after each load.
        /// </summary>
        public static List<GraphXMLStructure> _dayList = new List<GraphXMLStructure>();
        public static List<GraphXMLStructure> _hourList = new List<GraphXMLStructure>();
        /// <summary>
        /// Minute cache, newest first; SaveDataPerMin and SaveDataPerMinForInternet keep it at no
        /// more than 60 entries, with DataTimePerMin holding the matching time strings.
        /// </summary>
        public static List<GraphDataCache> DataListPerMin = new List<GraphDataCache>();
        public static List<string> DataTimePerMin = new List<string>();
        /// <summary>
        /// Per-second cache, newest first, capped at 90 entries by SaveDataPerRound, with
        /// DataTimePerRound holding matching time strings.
        /// </summary>
        public static List<GraphDataCache> DataListPerRound = new List<GraphDataCache>();
        public static List<string> DataTimePerRound = new List<string>();
        /// <summary>
        /// Last section opened by TabClick or TabClick2 (both share it). Starting at -1 lets the
        /// first call always go through.
        /// </summary>
        int _previousType = -1;

        #region--Bool for control--
        /// <summary>
        /// True until FirstRunOnce has run; OpenFirstLoad sets it back so the chart build is
        /// repeated.
        /// </summary>
        bool _firstRunOnce = true;
        /// <summary>
        /// The day and hour flags are false while a history load is in flight, which stops
        /// NotifyUpdate from starting a second one; they return to true on success or on error.
        /// </summary>
        public static bool _isLoadDayListOK = true;
        public static bool _isLoadHourListOK = true;
        /// <summary>
        /// Cleared by FirstRunOnce and set by the cloud branch of MinuteUnitUpdate before it
        /// rebuilds the minute list, so that rebuild starts only once per first-run cycle.
        /// </summary>
        public static bool _isLoadMinuteListOK = false;
        public static bool IsFirstRun = true;
        /// <summary>
        /// Becomes true on the UI thread once the first minute list has been printed; OpenFirstLoad
        /// resets it for the first instance.
        /// </summary>
        public static bool IfFirstGetListDone = false;
        #endregion--Bool for control--

        #region--For Read and cook data from server--
        /// <summary>
        /// Chart and part counts filled by SetCount.SetCountValue in FirstRunOnce and read by every
        /// chart update afterwards.
        /// </summary>
        public static AllCount AllCounts = new AllCount();
        #endregion--For Read and cook data from server--

        #region- Timer for check update every sec -
        /// <summary>
        /// The remembered day, hour and minute start at -1, so the first snapshot after
        /// OpenFirstLoad always differs and triggers each history load.
        /// </summary>
        int _previDay = -1;
        /// <summary>
        /// Time of the snapshot that last ran MinuteUnitUpdate; NotifyUpdate measures the gap from
        /// it to decide whether 60 seconds have passed.
        /// </summary>
        DateTime _preSecond;
        DateTime _hostSecond;
        TimeSpan _timeSpan;
        TimeSpan _hostTimeSpan;
        int _previHour = -1;
        int _previMin = -1;
        int _previSec = -1;
        /// <summary>
        /// Time of the last snapshot NotifyUpdate accepted; a snapshot carrying the same time is
        /// ignored.
        /// </summary>
        DateTime _lastUpdateTime = DateTime.MinValue;
        #endregion- Timer for check update every sec -

        #region--temp data array create--
        /// <summary>
        /// Single-slot array that SaveDataPerMin writes a deep clone into before caching it.
        /// </summary>
        AD.MyComputer[] _tempDataArray = new AD.MyComputer[1];
        #endregion--temp data array create--

        #region--Theme Resources--
        DataTemplate _resources;
        /// <summary>
        /// Maps the Name of each tab Border to its section index for SelectWhichTabClick; the FPS
        /// panel has no entry, so only sections 0 to 5 can be chosen by clicking.
        /// </summary>
        Dictionary<string, int> AllTabDictionary = new Dictionary<string, int>()
                                        {
                                            {"CpuTab",0},
                                            {"GpuTab",1},
                                            {"MotherboardTab",2},
                                            {"RamTab",3},
                                            {"HddTab",4},
                                            {"NetTab",5}
                                        };
        #endregion--Theme Resources--

        //V3.0 add, control multiple server view
        public AD.MyComputer _popoutData = new AD.MyComputer();
        /// <summary>
        /// Used to write the CamPageRoot settings to the XML file each time the shown section
        /// changes.
        /// </summary>
        CAM.AllWindowProcess _process = new CAM.AllWindowProcess();
        public int IndexOfThis = 1;
        private string _camPageXMLPath = "V2CamPageSaving.xml";

        public AdvancedPanelDashboard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On Loaded, picks the index, wires the tab clicks and fills the panels before the
        /// template resource is read. FirstRunOnce uses that resource later, when data arrives.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps only the last character of Name: a control whose name ends in "2" becomes the
            // second instance, any other becomes the first. Name must not be empty, since Remove
            // would get a negative count and throw.
            if (this.Name.Remove(0, this.Name.Length - 1) == "2")
                SetIndexes(2);
            else
                SetIndexes(1);

            Events();
            FisrtLoad();

            _resources = this.Resources["TextBlockResource"] as DataTemplate;

            SetGraph2.SetGraph2InitTrackBall();
        }

        /// <summary>
        /// Copies the index to the CPU, GPU, RAM and network parts so they know which instance they
        /// belong to.
        /// </summary>
        public void SetIndexes(int index)
        {
            IndexOfThis = index;
            V2AdvancedCpuPart.IndexOfThis = index;
            V2AdvancedGpuPart.IndexOfThis = index;
            V2AdvancedRamPart.IndexOfThis = index;
            V2AdvancedNetPart.IndexOfThis = index;
        }

        /// <summary>
        /// Resets the time trackers so the next snapshot passes through NotifyUpdate's day, hour
        /// and minute checks again. The year-1 _preSecond makes the gap to any real snapshot at
        /// least 60 seconds, so a minute update is certain.
        /// </summary>
        public void OpenFirstLoad()
        {
            _previDay = -1;
            _previHour = -1;
            _previMin = -1;
            _previSec = -1;
            _preSecond = new DateTime(1, 1, 1, 1, 1, 1);
            _hostSecond = DateTime.Now;
            // Shows the minute option label on each part again.
            V2AdvancedCpuPart.LabelButtonMinute.Visibility = Visibility.Visible;
            V2AdvancedGpuPart.LabelButtonMinute.Visibility = Visibility.Visible;
            V2AdvancedRamPart.LabelButtonMinute.Visibility = Visibility.Visible;
            V2AdvancedNetPart.LabelButtonMinute.Visibility = Visibility.Visible;
            _firstRunOnce = true;

            // The cleared lists and the FPS time are static and shared, so only the first instance
            // resets them; the second instance would otherwise wipe data the first is filling.
            if (IndexOfThis != 2)
            {
                IfFirstGetListDone = false;
                ClearPerMinDataList();
                ClearRoundDataList();
                SetGraphFPS.FPSLatestTime = new DateTime();
            }
        }

        public void DisableMinuteOptions()
        {
            V2AdvancedCpuPart.DisableMinuteChartOption();
        }

        /// <summary>
        /// 只會被初次呼叫一次, Part-page assign, 檢查頁面index設定, 切換到上次儲存的區塊
        /// </summary>
        private void FisrtLoad()
        {
            #region--clear all part--
            // Clearing first means the panels never hold leftover children when the parts are
            // added again.
            AdvancedFullPage.CpuPanel.Children.Clear();
            AdvancedFullPage.GpuPanel.Children.Clear();
            AdvancedFullPage.MotherboardPanel.Children.Clear();
            AdvancedFullPage.RamPanel.Children.Clear();
            AdvancedFullPage.HddPanel.Children.Clear();
            AdvancedFullPage.NetPanel.Children.Clear();
            AdvancedFullPage.FpsPanel.Children.Clear();
            #endregion--clear all part--

            #region--Assign part for user control--
            AdvancedFullPage.CpuPanel.Children.Add(V2AdvancedCpuPart);
            AdvancedFullPage.GpuPanel.Children.Add(V2AdvancedGpuPart);
            AdvancedFullPage.MotherboardPanel.Children.Add(V2AdvancedMotherboardPart);
            AdvancedFullPage.RamPanel.Children.Add(V2AdvancedRamPart);
            AdvancedFullPage.HddPanel.Children.Add(HddContain);
            // The HDD panel holds two controls; the benchmark page is pinned to the bottom under
            // the table.
            AdvancedFullPage.HddPanel.Children.Add(HddPage);
            HddPage.VerticalAlignment = VerticalAlignment.Bottom;
            AdvancedFullPage.NetPanel.Children.Add(V2AdvancedNetPart);
            #endregion--Assign part for user control--

            #region --生成校正基本設定項--
            // Creates missing settings objects so the section lookup below cannot hit null; a new
            // DashboardSetting starts the second instance on section 1.
            if (SetMultipleServer.CamPageRoot == null)
                SetMultipleServer.CamPageRoot = new CamPageRootTabItem();

            if (SetMultipleServer.CamPageRoot.DashboardSetting == null)
                SetMultipleServer.CamPageRoot.DashboardSetting = new DashboardSetting() { AdvancedSectionIndex2 = 1 };
            #endregion --生成校正基本設定項--

            // The first instance restores AdvancedSectionIndex and the second
            // AdvancedSectionIndex2, each through its own TabClick variant.
            if (IndexOfThis != 2)
                TabClick(SetMultipleServer.CamPageRoot.DashboardSetting.AdvancedSectionIndex);
            else
                TabClick2(SetMultipleServer.CamPageRoot.DashboardSetting.AdvancedSectionIndex2);
        }

        /// <summary>
        /// 就診時即跑的一次
        /// </summary>
        /// <param name="data"></param>
        private void FirstRunOnce(AD.MyComputer data)
        {
            try
            {
                if (_firstRunOnce)
                {
                    // Cleared at once so later snapshots skip this block even if a step below
                    // throws.
                    _firstRunOnce = false;
                    _isLoadMinuteListOK = false;

                    SetCount.SetCountValue(AllCounts, data);

                    if (IndexOfThis != 2)
                    {
                        // Both chart sets, the first and the "2" set, are built by the first
                        // instance, since they are static and shared with the second one.
                        SetGraph2.SetAndCleanCharts.SetChartCounts(AllCounts);
                        SetGraph2.SetAndCleanCharts.CleanFirstBuild();
                        SetGraph2.BuildNewGraph(AllCounts, _resources);

                        SetGraph2.SetAndCleanCharts2.SetChartCounts(AllCounts);
                        SetGraph2.SetAndCleanCharts2.CleanFirstBuild2();
                        SetGraph2.BuildNewGraph2(AllCounts, _resources);

                        GetMaxMinReadings.SetNeedToBuildMaxMin();
                        GetMaxMinReadings.BuildMaxMinStructureForPerRound(data);

                        // Loading bar steps: 10 after the charts, 20 after the minute list is
                        // fetched, 100 after it is printed.
                        UpdateLoadingBar(10);
                    }

                    TraceGraphPointV2.CopyLists(_hourList, _dayList);
                    V2AdvancedMotherboardPart.BuildMainboard(data);

                    if (IndexOfThis != 2)
                        //set the min list to min graph
                        Task.Run(async () =>
                        {
                            var minList = new List<GraphDataCache>();
                            if (MainWindow.IfConnectingToRealtimeServer)
                            {
                                var datalist = minList;
                                var count = 0;
                                var minuteData = await _connection.Invoke<AD.MyComputer>("GetMinuteList", 59, true);
                                datalist.Insert(count, GraphDataCacheHelper.CloneGraphDataCache(minuteData));
                                for (int i = 58; i > -1; i--)
                                {
                                    var list = minList;
                                    var got = 0;
                                    var getData = await _connection.Invoke<AD.MyComputer>("GetMinuteList", i, false);
                                    list.Insert(got, GraphDataCacheHelper.CloneGraphDataCache(getData));
                                }
                            }
                            else
                            {
                                var _tempData = new AD.MyComputer();
                                // Walks the cloud minute records from last to first, inserting
                                // each at the front, so minList ends in the same order as the
                                // cloud list; the one _tempData is refilled by ref on each pass.
                                for (int i = GetCloudData.ListFromCloudByMinute.Count - 1; i >= 0; --i)
                                {
                                    TransferRecordAndData.TransferGraphRecordToData(GetCloudData.ListFromCloudByMinute[i], ref _tempData);
                                    minList.Insert(0, GraphDataCacheHelper.CloneGraphDataCache(_tempData));
                                }
                            }

                            UpdateLoadingBar(20);

                            var timeList = new List<string>();
                            // Builds the matching time strings, such as 2024.01.05-13:07:00 for a
                            // snapshot taken at that moment.
                            for (int i =0; i < minList.Count; i++)
                            {
                                timeList.Add(minList[i].LastUpdateTime.ToString("yyyy.MM.dd-HH:mm:ss"));
                            }
                            DataListPerMin = minList;
                            DataTimePerMin = timeList;

                            // Printing has to run on the UI thread; it goes from the last entry to
                            // index 0, so the entry at index 0 is printed last.
                            await Dispatcher.BeginInvoke(new Action(() =>
                            {
                                IfFirstGetListDone = true;

                                for (int i = DataListPerMin.Count - 1; i >= 0; --i)
                                {
                                    SetGraphRealTime.Print60MinuteCharts(AllCounts, DataListPerMin[i]);
                                    SetGraphRealTime.Print60MinuteCharts2(AllCounts, DataListPerMin[i]);
                                }
                            }));

                            UpdateLoadingBar(100);
                        });

                    // Hides the HDD tab at startup when detection is turned off; SecondUnitUpdate
                    // keeps it in step afterwards.
                    if (!SetMultipleServer.CamPageRoot.CAMSetting.HddDetection)
                    {
                        AdvancedFullPage.HddTab.Visibility = Visibility.Collapsed;
                    }

                    AdvancedFullPage.CheckTypeSelection();

                    IsFirstRun = false;
                }
            }
            catch (Exception ex)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Error, -1);
            }

        }

        /// <summary>
        /// 一天一次的更新
        /// </summary>
        /// <param name="data"></param>
        private void DayUnitUpdate(AD.MyComputer data)
        {
            _previDay = data.LastUpdateTime.Day;
            _isLoadDayListOK = false;
            Task.Run(async () =>
            {
                try
                {
                    // Realtime mode fetches the month list from the server; otherwise it takes a
                    // copy of the cloud day list.
                    if (MainWindow.IfConnectingToRealtimeServer)
                        _dayList = await _connection.Get<List<GraphXMLStructure>>("GetMonthList");
                    else
                        _dayList = GetCloudData.ListFromCloudByDay.ToList();

                    TraceGraphPointV2.CopyLists(_hourList, _dayList);
                    await Dispatcher.BeginInvoke(new Action(() =>
                    {
                        SetGraphHistory.PrintHistoryByDay(AllCounts, _dayList, data);
                        _isLoadDayListOK = true;
                    }));
                }
                catch (Exception ex)
                {
                    // Even on error the flag is set back to true, so a later snapshot with a
                    // different day can try again.
                    CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Error, -1);
                    _isLoadDayListOK = true;
                }
            });
        }

        /// <summary>
        /// 一小時一次的更新
        /// </summary>
        /// <param name="data"></param>
        private void HourUnitUpdate(AD.MyComputer data)
        {
            _previHour = data.LastUpdateTime.Hour;
            _isLoadHourListOK = false;

            Task.Run(async () =>
            {
                try
                {
                    if (MainWindow.IfConnectingToRealtimeServer)
                        _hourList = await _connection.Get<List<GraphXMLStructure>>("GetHourList");
                    else
                        _hourList = GetCloudData.ListFromCloudByHour.ToList();

                    TraceGraphPointV2.CopyLists(_hourList, _dayList);
                    await Dispatcher.BeginInvoke(new Action(() =>
                    {
                        SetGraphHistory.PrintHistoryByHour(AllCounts, _hourList, data);

                        // The clear request is sent only when the local hour is 1 or later, so it
                        // never runs during hour 0.
                        if (DateTime.Now.Hour >= 1)
                        {
                            Task.Run(() =>
                            {
                                if (MainWindow.IfConnectingToRealtimeServer)
                                    _connection.Invoke("ClearServerOldRawData");
                            });
                        }

                        _isLoadHourListOK = true;
                    }));
                }
                catch (Exception ex)
                {
                    CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Error, -1);
                    _isLoadHourListOK = true;
                }
            });
        }

        /// <summary>
        /// 一分钟一次从cloud或server取得新数据而开始更新, 会自动修正与每秒更新项目的主机时间差距
        /// </summary>
        /// <param name="data"></param>
        private async void MinuteUnitUpdate(AD.MyComputer data)
        {
            _previMin = data.LastUpdateTime.Minute;
            _preSecond = data.LastUpdateTime;

            //測試用-------
            if (IndexOfThis == 2)
                return;
            //--------

            //從雲端只取得一筆或一分鐘sampling(60筆)的資料
            if (MainWindow.IfConnectingToRealtimeServer)
            {
                try
                {
                    // Replaces the minute cache with the server's 60-minute list. The reply's
                    // first item is then passed to SaveDataPerMin, which puts it at the front
                    // again and rebuilds the minute max/min. An empty reply throws at index 0
                    // after the cache was cleared, and the exception is posted.
                    List<AD.MyComputer> _tempData = await _connection.Get<List<AD.MyComputer>>("Get60MinuteList");
                    DataListPerMin.Clear();
                    _tempData.ForEach((i) => DataListPerMin.Add(GraphDataCacheHelper.CloneGraphDataCache(i)));
                    data = _tempData[0];
                    SaveDataPerMin(data);
                    // Measured from the _hostSecond that OpenFirstLoad recorded.
                    _hostTimeSpan = DateTime.Now - _hostSecond;
                    // Only index 0 is printed, where the first-run path prints the whole list.
                    SetGraphRealTime.Print60MinuteCharts(AllCounts, DataListPerMin[0]);
                    SetGraphRealTime.Print60MinuteCharts2(AllCounts, DataListPerMin[0]);
                }
                catch (Exception ex)
                {
                    CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Error, -1);
                }
            }
            else
            {
                // Rebuilds from the cloud only when the cloud list is not empty, its first record
                // has the current minute, and no rebuild has been started since FirstRunOnce. The
                // flag is set before the task starts so the next second's call does not start a
                // second one.
                if (GetCloudData.ListFromCloudByMinute.Count > 0
                     && GetCloudData.ListFromCloudByMinute[0].NowTime.Minute == _previMin && !_isLoadMinuteListOK)
                {
                    _isLoadMinuteListOK = true;
                    Task.Run(async () =>
                    {
                        var _tempData = new AD.MyComputer();
                        var minList = new List<GraphDataCache>();
                        // Same reverse walk and front insertion as in FirstRunOnce, so the cache
                        // matches the cloud list's order.
                        for (int i = GetCloudData.ListFromCloudByMinute.Count - 1; i >= 0; --i)
                        {
                            TransferRecordAndData.TransferGraphRecordToData(GetCloudData.ListFromCloudByMinute[i], ref _tempData);
                            minList.Insert(0, GraphDataCacheHelper.CloneGraphDataCache(_tempData));
                        }
                        var timeList = new List<string>();
                        for (int i = 0; i < minList.Count; i++)
                        {
                            timeList.Add(minList[i].LastUpdateTime.ToString("yyyy.MM.dd-HH:mm:ss"));
                        }
                        DataListPerMin = minList;
                        DataTimePerMin = timeList;

                        await Dispatcher.BeginInvoke(new Action(() =>
                        {
                            //参考Grpah Option build graph 的状态
                            for (int i = DataListPerMin.Count - 1; i >= 0; --i)
                            {
                                SetGraphRealTime.Print60MinuteCharts(AllCounts, DataListPerMin[i]);
                                SetGraphRealTime.Print60MinuteCharts2(AllCounts, DataListPerMin[i]);
                            }
                        }));
                    });
                }
            }
        }

        /// <summary>
        /// 一秒一次, 會取得新的sensor數據展現於圖上或調整別的正在一秒間的資訊
        /// </summary>
        /// <param name="data"></param>
        private void SecondUnitUpdate(AD.MyComputer data)
        {
            // When the HDD detection setting and the tab's visibility disagree, the visibility is
            // flipped and section 0 is opened, so a hidden HDD section is never left on screen.
            if (SetMultipleServer.CamPageRoot.CAMSetting.HddDetection && AdvancedFullPage.HddTab.Visibility == Visibility.Collapsed)
            {
                AdvancedFullPage.HddTab.Visibility = Visibility.Visible;
                TabClick(0);
            }
            else if (!SetMultipleServer.CamPageRoot.CAMSetting.HddDetection && AdvancedFullPage.HddTab.Visibility == Visibility.Visible)
            {
                AdvancedFullPage.HddTab.Visibility = Visibility.Collapsed;
                TabClick(0);
            }

            if (IndexOfThis != 2)
            {
                //Convert for save
                GraphDataCache _data = GraphDataCacheHelper.CloneGraphDataCache(data);

                // Only the first instance fills the shared per-round cache and checks the
                // per-round max/min, so one snapshot is not stored twice.
                SaveDataPerRound(_data);
                GetMaxMinReadings.CheckMaxMinTempLoadPerRound();

                #region--realtime data save one sec for remote connect--
                if (MainWindow.IfConnectingToRealtimeServer)
                {
                    SetGraphNow.UpdateNowPoint(AllCounts, data);

                    // The 90 passed here matches the 90-entry cap of the per-round cache.
                    SetGraphRealTime.UpdateCpuCollection(90, AllCounts.GraphCount.CpuCount, _data, SetGraph2.SetAndCleanCharts.CollectionCpuSecH, SetGraph2.SetAndCleanCharts.CollectionCpuSecL);
                    SetGraphRealTime.UpdateGpuCollection(90, AllCounts.GraphCount.GpuCount, _data, SetGraph2.SetAndCleanCharts.CollectionGpuSecH, SetGraph2.SetAndCleanCharts.CollectionGpuSecL);
                    SetGraphRealTime.UpdateRamCollection(90, AllCounts.GraphCount.RamCount, _data, SetGraph2.SetAndCleanCharts.CollectionRamSec);
                    SetGraphRealTime.UpdateNetCollection(90, AllCounts.GraphCount.NetCount, _data, SetGraph2.SetAndCleanCharts.CollectionNetSec);

                    SetGraphRealTime.PrintRealTimeSec(AllCounts, _data);

                    SetGraphBigChart.PrintV2BigChart();
                }
                else
                {
                    // Without a realtime server there are no per-second readings, so the CPU and
                    // GPU heat/load legend labels are blanked instead.
                    SetHeatLoadLabelEmpty();
                }
                #endregion--realtime data save one sec for remote connect--
            }
            else if (IndexOfThis == 2)
            {
                // The second instance draws only its own "2" chart set and big chart, without
                // caching.
                if (MainWindow.IfConnectingToRealtimeServer)
                {
                    GraphDataCache _data = GraphDataCacheHelper.CloneGraphDataCache(data);
                    SetGraphRealTime.PrintRealTimeSec2(AllCounts, _data);
                    SetGraphBigChart.PrintV2BigChart2();
                }
                else
                {
                    SetHeatLoadLabelEmpty2();
                }
            }

            V2AdvancedCpuPart.UpdateAdvancedCpuData(data);
            V2AdvancedGpuPart.UpdateAdvancedGpuData(data);
            V2AdvancedMotherboardPart.UpdateAdvancedMotherboardData(data);
            V2AdvancedRamPart.UpdateAdvancedRamData(data);
            V2AdvancedNetPart.UpdateAdvancedNetData(data);

            HddPage.UpdateData(data);
            // The HDD table is built from the first snapshot that has HDD data, and only updated
            // after that; snapshots without HDDs skip the table and leave isHDDBuild unchanged.
            if (data.HDDs != null)
            {
                if (!HddContain.isHDDBuild)
                {
                    HddContain.Build(data);
                    HddContain.isHDDBuild = true;
                }
                HddContain.Update(data);
            }
        }

        /// <summary>
        /// Blanks every CPU and GPU heat and load legend label of the first chart set. The loops
        /// use the heat array lengths, so each load array must be at least as long as its heat
        /// array.
        /// </summary>
        public void SetHeatLoadLabelEmpty()
        {
            int i = 0;
            for (i = 0; i < SetGraph2.SetAndCleanCharts.LegendCpuSecHeat.Length; i++)
            {
                SetGraph2.SetAndCleanCharts.LegendCpuSecHeat[i].Content = "";
                SetGraph2.SetAndCleanCharts.LegendCpuSecLoad[i].Content = "";
            }
            for (i = 0; i < SetGraph2.SetAndCleanCharts.LegendGpuSecHeat.Length; i++)
            {
                SetGraph2.SetAndCleanCharts.LegendGpuSecHeat[i].Content = "";
                SetGraph2.SetAndCleanCharts.LegendGpuSecLoad[i].Content = "";
            }
        }

        /// <summary>
        /// Does the same as SetHeatLoadLabelEmpty for the second chart set.
        /// </summary>
        public void SetHeatLoadLabelEmpty2()
        {
            int i = 0;
            for (i = 0; i < SetGraph2.SetAndCleanCharts2.LegendCpuSecHeat.Length; i++)
            {
                SetGraph2.SetAndCleanCharts2.LegendCpuSecHeat[i].Content = "";
                SetGraph2.SetAndCleanCharts2.LegendCpuSecLoad[i].Content = "";
            }
            for (i = 0; i < SetGraph2.SetAndCleanCharts2.LegendGpuSecHeat.Length; i++)
            {
                SetGraph2.SetAndCleanCharts2.LegendGpuSecHeat[i].Content = "";
                SetGraph2.SetAndCleanCharts2.LegendGpuSecLoad[i].Content = "";
            }
        }

        private void ClearPerMinDataList()
        {
            DataListPerMin.Clear();
            DataTimePerMin.Clear();
        }

        private void ClearRoundDataList()
        {
            DataListPerRound.Clear();
            DataTimePerRound.Clear();
        }

        /// <summary>
        /// Inserts at the front and removes index 60 while more than 60 remain. For example, the
        /// 61st insert drops the oldest entry from both lists.
        /// </summary>
        private void SaveDataPerMinForInternet(AD.MyComputer data, string time)
        {
            DataListPerMin.Insert(0, GraphDataCacheHelper.CloneGraphDataCache(data));
            DataTimePerMin.Insert(0, time);
            while (DataListPerMin.Count > 60)
            {
                DataListPerMin.RemoveAt(59 + 1);
                DataTimePerMin.RemoveAt(59 + 1);
            }
        }

        /// <summary>
        /// Does nothing on an empty cache, so it never seeds the list. It only adds to one filled
        /// by a full minute-list load.
        /// </summary>
        private void SaveDataPerMin(AD.MyComputer data)
        {

            if (DataListPerMin.Count > 0)
            {
                // The snapshot is deep-cloned into the one-slot array before conversion, so later
                // changes to the caller's object do not reach the cached entry.
                _tempDataArray[0] = DeepCloneHelper.DeepClone<AD.MyComputer>(data);
                DataListPerMin.Insert(0, GraphDataCacheHelper.CloneGraphDataCache(_tempDataArray.ToList()[0]));
                DataTimePerMin.Insert(0, DataListPerMin[0].LastUpdateTime.ToString("yyyy.MM.dd-HH:mm:ss"));
                // The two lists are trimmed separately, so they are each held to 60 even when
                // their lengths already differ.
                while (DataListPerMin.Count > 60)
                {
                    DataListPerMin.RemoveAt(DataListPerMin.Count - 1);
                }
                while (DataTimePerMin.Count > 60)
                {
                    DataTimePerMin.RemoveAt(DataTimePerMin.Count - 1);
                }

                // After the cache changes, the minute max/min structure is marked for rebuild,
                // rebuilt from this snapshot, and then checked against every cached point.
                GetMaxMinReadings.SetNeedToBuildMaxMin();
                GetMaxMinReadings.BuildMaxMinStructureForMinute(data);
                GetMaxMinReadings.CheckAllPointsMaxMinTempLoadPerMinute();
            }

        }

        /// <summary>
        /// The per-round cache holds the last 90 snapshots with the newest at index 0; the 91st
        /// insert removes the oldest from both lists.
        /// </summary>
        private void SaveDataPerRound(GraphDataCache data)
        {
            DataListPerRound.Insert(0, data); //Save into first index
            DataTimePerRound.Insert(0, DataListPerRound[0].LastUpdateTime.ToString("yyyy.MM.dd-HH:mm:ss")); //save the DateTime String
            while (DataListPerRound.Count > 90)//Set the max determma, if over, remove from last
            {
                DataListPerRound.RemoveAt(DataListPerRound.Count - 1);
                DataTimePerRound.RemoveAt(DataTimePerRound.Count - 1);
            }
        }

        /// <summary>
        /// Switches the first instance's section. A repeat of the current type returns at once.
        /// Types 0 to 6 set the trace component index, while any other value leaves it as it is but
        /// is still saved and forwarded.
        /// </summary>
        public void TabClick(int type)
        {
            if (type == _previousType)
                return;

            switch (type)
            {
                case 0:
                    TraceGraphPointV2.ComponentIndex = 0;
                    break;
                case 1:
                    TraceGraphPointV2.ComponentIndex = 1;
                    break;
                case 2:
                    TraceGraphPointV2.ComponentIndex = 2;
                    break;
                case 3:
                    TraceGraphPointV2.ComponentIndex = 3;
                    break;
                case 4:
                    TraceGraphPointV2.ComponentIndex = 4;
                    break;
                case 5:
                    TraceGraphPointV2.ComponentIndex = 5;
                    break;
                case 6:
                    TraceGraphPointV2.ComponentIndex = 6;
                    break;
                default:
                    break;
            }
            //更新目前展現的區塊至xml, 方便下次近來進初始化montior之選項
            SetMultipleServer.CamPageRoot.DashboardSetting.AdvancedSectionIndex = type;
            _process.SaveXMLRecord<CamPageRootTabItem>(SetMultipleServer.CamPageRoot, _camPageXMLPath);

            AdvancedFullPage.TabClick(type);
            _previousType = type;
        }

        /// <summary>
        /// Same as TabClick for the second instance: it writes ComponentIndex2 and
        /// AdvancedSectionIndex2 and shares _previousType with TabClick.
        /// </summary>
        public void TabClick2(int type)
        {
            if (type == _previousType)
                return;

            switch (type)
            {
                case 0:
                    TraceGraphPointV2.ComponentIndex2 = 0;
                    break;
                case 1:
                    TraceGraphPointV2.ComponentIndex2 = 1;
                    break;
                case 2:
                    TraceGraphPointV2.ComponentIndex2 = 2;
                    break;
                case 3:
                    TraceGraphPointV2.ComponentIndex2 = 3;
                    break;
                case 4:
                    TraceGraphPointV2.ComponentIndex2 = 4;
                    break;
                case 5:
                    TraceGraphPointV2.ComponentIndex2 = 5;
                    break;
                case 6:
                    TraceGraphPointV2.ComponentIndex2 = 6;
                    break;
                default:
                    break;
            }
            //更新目前展現的區塊至xml, 方便下次近來進初始化montior之選項
            SetMultipleServer.CamPageRoot.DashboardSetting.AdvancedSectionIndex2 = type;
            _process.SaveXMLRecord<CamPageRootTabItem>(SetMultipleServer.CamPageRoot, _camPageXMLPath);

            AdvancedFullPage.TabClick(type);
            _previousType = type;
        }

        /// <summary>
        /// Each handler is detached before it is attached, so a second Loaded does not wire the
        /// same click twice.
        /// </summary>
        private void Events()
        {
            AdvancedFullPage.CpuTab.MouseLeftButtonDown -= SelectWhichTabClick;
            AdvancedFullPage.GpuTab.MouseLeftButtonDown -= SelectWhichTabClick;
            AdvancedFullPage.MotherboardTab.MouseLeftButtonDown -= SelectWhichTabClick;
            AdvancedFullPage.RamTab.MouseLeftButtonDown -= SelectWhichTabClick;
            AdvancedFullPage.HddTab.MouseLeftButtonDown -= SelectWhichTabClick;
            AdvancedFullPage.NetTab.MouseLeftButtonDown -= SelectWhichTabClick;

            AdvancedFullPage.CpuTab.MouseLeftButtonDown += SelectWhichTabClick;
            AdvancedFullPage.GpuTab.MouseLeftButtonDown += SelectWhichTabClick;
            AdvancedFullPage.MotherboardTab.MouseLeftButtonDown += SelectWhichTabClick;
            AdvancedFullPage.RamTab.MouseLeftButtonDown += SelectWhichTabClick;
            AdvancedFullPage.HddTab.MouseLeftButtonDown += SelectWhichTabClick;
            AdvancedFullPage.NetTab.MouseLeftButtonDown += SelectWhichTabClick;
        }

        /// <summary>
        /// Looks up the clicked Border's Name in AllTabDictionary, so it only works for the six tab
        /// borders wired in Events; any other name would throw KeyNotFoundException.
        /// </summary>
        private void SelectWhichTabClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int type = AllTabDictionary[((Border)sender).Name];
            if (IndexOfThis != 2)
                TabClick(type);
            else
                TabClick2(type);
        }

        /// <summary>
        /// Passes the language change to the page and every part; the motherboard part rebuilds its
        /// labels from the snapshot held by the main window's spec view.
        /// </summary>
        public void ChangeLanguage()
        {
            AdvancedFullPage.ChangeLanguage();
            V2AdvancedCpuPart.ChangeLanguage();
            V2AdvancedGpuPart.ChangeLanguage();
            HddContain.ChangeLanguage();
            HddPage.ChangeLanguage();
            V2AdvancedMotherboardPart.ChangeLanguage(SetGraph2.MainWindow.SpecAllView.OnceData); //一定要放 清單生成之後
            V2AdvancedNetPart.ChangeLanguage();
            V2AdvancedRamPart.ChangeLanguage();
        }

        /// <summary>
        /// Moves the main window's loading bar one step at a time from its last value up to
        /// percent, pausing 30 ms per step. For example, going from 10 to 20 takes 11 steps, about
        /// 330 ms. The lock makes calls run one at a time, and the bar is hidden once it reaches
        /// 100.
        /// </summary>
        private void UpdateLoadingBar(int percent)
        {
            Task.Run(() =>
            {
                lock (_lock)
                {
                    for (int i = _loadingValue; i <= percent; i++)
                    {
                        ///透过 Invoke或者 BeginInvoke 在 UI 执行绑定源属性的更改
                        if (Application.Current != null)
                        {
                            // Invoke waits for the UI thread, so the label and bar show the
                            // current loop value and _loadingValue is read back before the next
                            // step.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                SetGraph2.MainWindow.LoadingValue.Content = i.ToString();
                            });
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                SetGraph2.MainWindow.LoadingBar.Value = i;
                                _loadingValue = (int)SetGraph2.MainWindow.LoadingBar.Value;
                            });
                            System.Threading.Thread.Sleep(30);
                            if (_loadingValue >= 100)
                            {
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    SetGraph2.MainWindow.AdvancedLoading.Visibility = Visibility.Collapsed;
                                }));
                            }
                        }
                    }

                }
            });
        }

        /// <summary>
        /// Lock and last shown value for UpdateLoadingBar; _loadingValue is only written from
        /// within the locked loop.
        /// </summary>
        object _lock = new object();
        int _loadingValue = 0;
        #region--Connection IComputerDataHandle & Setting--
        /// <summary>
        /// Entry point for each snapshot from the connection. Repeats of the last time and all
        /// snapshots while IsClicked is false are dropped; the rest run on the UI thread. Snapshots
        /// without CPUs are ignored there.
        /// </summary>
        async void IComputerDataHandler.NotifyUpdate(AD.MyComputer data)
        {
            if (_lastUpdateTime == data.LastUpdateTime || !IsClicked)
                return;

            _lastUpdateTime = data.LastUpdateTime;
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                if (data.CPUs != null)
                {
                    IsFirstRun = false;
                    FirstRunOnce(data);
                    // Day and hour loads start only for the first instance, only when the
                    // remembered value differs, and only when no earlier load of that kind is
                    // still running.
                    if (_previDay != data.LastUpdateTime.Day && _isLoadDayListOK && IndexOfThis != 2)
                        DayUnitUpdate(data);
                    if (_previHour != data.LastUpdateTime.Hour && _isLoadHourListOK && IndexOfThis != 2)
                        HourUnitUpdate(data);
                    _timeSpan = data.LastUpdateTime - _preSecond;
                    // A minute update runs on a minute change, or when 60 or more seconds have
                    // passed since _preSecond, which covers a gap long enough that the minute
                    // value lines up again.
                    if (_timeSpan.TotalSeconds >= 60
                       || _previMin != data.LastUpdateTime.Minute)
                    {
                        MinuteUnitUpdate(data);
                    }

                    SecondUnitUpdate(data);
                }
            }));
        }

        /// <summary>
        /// Stores the connection for the server calls in the day, hour, minute and first-run loads.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _connection = connection;
        }

        #endregion--Connection IComputerDataHandle & Setting--
    }
}
