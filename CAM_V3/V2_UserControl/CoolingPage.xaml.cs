/*
 * Builds and refreshes a cooling page that holds one child control per detected cooler or fan hub,
 * in three kinds: Kraken, KrakenX and Grid, with Grid split into GridV1 and GridV2 by whether the
 * hub name contains "GridRev2". Hardware snapshots arrive through
 * IComputerDataHandler.NotifyUpdate and run on the control's dispatcher. For each kind the pages
 * are built once (Grid is rebuilt when its hub count changes) and then fed live readings. Settings
 * arrive separately through the public NotifyUpdate overload and are pushed into the same child
 * controls, gated by per-kind first-run flags and update dates. The page arrays, settings lists
 * and index maps are static, so all instances and the static helpers share them, and a kind's
 * pages must be built before its settings or readings can reach a control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Resources;
using CAMV2.Hardware.Detect;
using CAMV2.Core;
using CAMV2.V2_Class;
using Microsoft.AspNet.SignalR.Client;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// CoolingPage.xaml 的互動邏輯
    /// </summary>
    public partial class CoolingPage : UserControl,
        IComputerDataHandler,
        IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// One child control per shown cooler or hub, in the order they were added to their panels.
        /// Each array is null until the matching Build method runs, and that null is the "not built
        /// yet" test used by the Build methods and the settings updates.
        /// </summary>
        public static CoolingKraken[] KrakenPage = null;
        public static CoolingKrakenX[] KrakenXPage = null;
        public static CoolingGridV1[] GridV1Page = null;
        public static CoolingGridV2[] GridV2Page = null;

        /// <summary>
        /// Last accepted settings for each kind. Entry i of KrakenSettings and KrakenXSettings goes
        /// to page i, while GridSettings entries are matched to pages through GridDataIndex by
        /// DeviceNumber. The private NotifyUpdate overloads replace each list as a whole.
        /// </summary>
        public static List<CAMV2.Hardware.Detect.GarvanorComponentSetting.KrakenSettingStructure> KrakenSettings = new List<CAMV2.Hardware.Detect.GarvanorComponentSetting.KrakenSettingStructure>();
        public static List<CAMV2.Core.XMLRecord.KrakenXSettingStructure> KrakenXSettings = new List<CAMV2.Core.XMLRecord.KrakenXSettingStructure>();
        public static List<CAMV2.Hardware.Detect.GarvanorComponentSetting.GridSettingStructure> GridSettings = new List<CAMV2.Hardware.Detect.GarvanorComponentSetting.GridSettingStructure>();

        /// <summary>
        /// Set by Ready and passed to every UpdateDataUI call and to the KrakenX firmware check; it
        /// stays null until Ready has run.
        /// </summary>
        public ServerConnection _connection;
        /// <summary>
        /// LastUpdateTime of the last snapshot handled, so a repeated snapshot is skipped instead
        /// of being redrawn.
        /// </summary>
        private DateTime _preDataTime;
        public static object InitLock = new object();

        /// <summary>
        /// Gate for hardware snapshots: while false, NotifyUpdate ignores them and the pages are
        /// neither built nor refreshed.
        /// </summary>
        public bool IsCoolingPageOpen = false;

        /// <summary>
        /// KrakenDataIndex maps page position to an index in data.KrakenCooler. KrakenXDataIndex
        /// maps page position to an index in data.KrakenX_Cooler. GridDataIndex maps a hub Name to
        /// its position within GridV1Page or GridV2Page, chosen by whether the name contains
        /// "GridRev2".
        /// </summary>
        public static Dictionary<int, int> KrakenDataIndex = null;
        public static Dictionary<int, int> KrakenXDataIndex = null;
        public static Dictionary<string, int> GridDataIndex = null;
        /// <summary>
        /// Each flag stays true until that kind's settings have been pushed to its pages at least
        /// once, so the first settings list is applied even when its count and dates would not pass
        /// the gate in NotifyUpdate. The Grid flag is set back to true whenever the Grid pages are
        /// rebuilt.
        /// </summary>
        private bool _isGridFirstFun = true;
        private bool _isKrakenFirstFun = true;
        private bool _isKrakenXFirstFun = true;

        /// <summary>
        /// True while HideAllPage has collapsed the pages for editing; ViewAllPage clears it, and
        /// the tracker logic in the event handlers below branches on it.
        /// </summary>
        public static bool IsEditPageOpen = false;

        public CoolingPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Queues the snapshot onto the control's dispatcher and awaits it. The snapshot is handled
        /// only while the page is open and only if its LastUpdateTime differs from the previous
        /// one. Each Build call runs before its Update call so the Update sees the page array and
        /// index map it relies on. Every one of these methods catches its own exceptions, so one
        /// kind failing does not stop the others.
        /// </summary>
        async void IComputerDataHandler.NotifyUpdate(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            await Dispatcher.BeginInvoke((Action)(() =>
            {
                if (IsCoolingPageOpen && (_preDataTime != data.LastUpdateTime))
                {
                    _preDataTime = data.LastUpdateTime;
                    BuildKrakenPage(data);
                    UpdateKrakenPage(data);
                    BuildKrakenXPage(data);
                    UpdateKrakenXPage(data);
                    BuildGridPage(data);
                    UpdateGridPage(data);
                }
            }));
        }
        /// <summary>
        /// Splits a combined settings structure into the three per-kind overloads. Each overload
        /// applies its list only if that kind's pages already exist, so settings that arrive before
        /// the first snapshot are dropped, not held.
        /// </summary>
        public void NotifyUpdate(CAMV2.Hardware.Detect.GarvanorComponentSetting.TuningSettingStructure data)
        {
            NotifyUpdate(data.KrakenSettingsList);
            NotifyUpdate(data.KrakenXSettingsList);
            NotifyUpdate(data.GridSettingsList);
        }
        /// <summary>
        /// Replaces KrakenSettings and redraws when any of these holds: not connected to the
        /// realtime server, the list length changed, the incoming first entry is dated later than
        /// the stored first entry, or nothing has been applied yet. The length test comes before
        /// KrakenSettings[0], so an empty stored list with a non-empty input short-circuits instead
        /// of indexing. Example: stored two entries dated T0, incoming two dated T1 later than T0
        /// while connected gives Compare &gt; 0, so the list is copied with ToList and pushed;
        /// incoming dated T0 again is ignored.
        /// </summary>
        private void NotifyUpdate(List<CAMV2.Hardware.Detect.GarvanorComponentSetting.KrakenSettingStructure> data)
        {
            try
            {
                if (data != null)
                {
                    if (data.Count > 0)
                    {
                        if (KrakenPage != null)
                        {
                            if (!MainWindow.IfConnectingToRealtimeServer ||
                                KrakenSettings.Count != data.Count || DateTime.Compare(data[0].UpdateDate, KrakenSettings[0].UpdateDate) > 0 ||
                                _isKrakenFirstFun)
                            {
                                KrakenSettings = data.ToList();
                                UpdateKrakenSettingUI();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same gate as the Kraken overload, applied to KrakenXSettings and the KrakenX pages. Only
        /// the first entry's UpdateDate is compared, so a later date on another entry alone does
        /// not trigger a redraw.
        /// </summary>
        private void NotifyUpdate(List<CAMV2.Core.XMLRecord.KrakenXSettingStructure> data)
        {
            try
            {
                if (data != null)
                {
                    if (data.Count > 0)
                    {
                        if (KrakenXPage != null)
                        {
                            if (!MainWindow.IfConnectingToRealtimeServer ||
                                KrakenXSettings.Count != data.Count || DateTime.Compare(data[0].UpdateDate, KrakenXSettings[0].UpdateDate) > 0 ||
                                _isKrakenXFirstFun)
                            {
                                KrakenXSettings = data.ToList();
                                UpdateKrakenXSettingUI();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same gate for Grid settings. It proceeds when either Grid page array exists, because one
        /// list holds settings for both GridV1 and GridV2 hubs.
        /// </summary>
        private void NotifyUpdate(List<CAMV2.Hardware.Detect.GarvanorComponentSetting.GridSettingStructure> data)
        {
            try
            {
                if (data != null)
                {
                    if (data.Count > 0)
                    {
                        if (GridV1Page != null || GridV2Page != null)
                        {
                            if (!MainWindow.IfConnectingToRealtimeServer ||
                                GridSettings.Count != data.Count || DateTime.Compare(data[0].UpdateDate, GridSettings[0].UpdateDate) > 0
                                || _isGridFirstFun)
                            {
                                GridSettings = data.ToList();
                                UpdateGridPlusSettingUI();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Stores the connection for later data updates; nothing is rebuilt or refreshed here.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _connection = connection;
        }
        /// <summary>
        /// Pushes KrakenSettings[i] to page i and records each page's position as its SettingIndex.
        /// When the settings list is shorter than the page array, the indexer throws, the catch
        /// posts the stack trace, and later pages keep their earlier settings. The first-run flag
        /// is cleared only after at least one page has been updated.
        /// </summary>
        public void UpdateKrakenSettingUI()
        {
            try
            {
                for (int i = 0; i < KrakenPage.Length; i++)
                {
                    KrakenPage[i].SettingIndex = i;
                    KrakenPage[i].UpdateSettingUI(KrakenSettings[i]);
                    _isKrakenFirstFun = false;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same per-position push for KrakenX pages. KrakenXPage is sized from data.KrakenX_Cooler
        /// and settings are matched only by position, so entry i goes to the page for cooler i.
        /// </summary>
        public void UpdateKrakenXSettingUI()
        {
            try
            {
                for (int i = 0; i < KrakenXPage.Length; i++)
                {
                    KrakenXPage[i].SettingIndex = i;
                    KrakenXPage[i].UpdateSettingUI(KrakenXSettings[i]);
                    _isKrakenXFirstFun = false;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Routes each Grid setting to its page by looking up DeviceNumber in GridDataIndex. Names
        /// without "GridRev2" go to GridV1Page, names with it go to GridV2Page, and names not in
        /// the map are skipped by TryGetValue. SettingIndex records the entry's position in
        /// GridSettings, which can differ from the page position. Example: GridDataIndex {HubA:0,
        /// HubB GridRev2:0, HubC:1} with settings [HubC, HubA] sets GridV1Page[1].SettingIndex = 0
        /// and GridV1Page[0].SettingIndex = 1.
        /// </summary>
        public void UpdateGridPlusSettingUI()
        {
            int num = 0;
            try
            {
                if (GridV1Page != null &&
                    GridV1Page.Length > 0)
                {
                    for (int g = 0; g < GridSettings.Count; g++)
                    {
                        if (!GridSettings[g].DeviceNumber.Contains("GridRev2") &&
                            GridDataIndex.TryGetValue(GridSettings[g].DeviceNumber, out num))
                        {
                            GridV1Page[GridDataIndex[GridSettings[g].DeviceNumber]].SettingIndex = g;
                            GridV1Page[GridDataIndex[GridSettings[g].DeviceNumber]].UpdateSettingUI(GridSettings[g]);
                            // Tells each of the first six channel views which GridV1 page owns it.
                            // The cast requires those six children of ViewChannelPanel to be
                            // CoolingGridV1ViewChannel controls; if one is not, the cast throws
                            // and the catch ends the whole method.
                            for (int i = 0; i < 6; i++)
                            {
                                ((CoolingGridV1ViewChannel)
                                    GridV1Page[GridDataIndex[GridSettings[g].DeviceNumber]].ViewChannelPanel.Children[i]).index = GridDataIndex[GridSettings[g].DeviceNumber];
                            }
                        }
                    }
                    // Cleared once the V1 pass has run, even if no setting matched a page.
                    _isGridFirstFun = false;
                }
                // Second pass over the same list for GridRev2 names; V2 pages receive only the
                // settings and SettingIndex, with no per-channel index.
                if (GridV2Page != null &&
                    GridV2Page.Length > 0)
                {
                    for (int g = 0; g < GridSettings.Count; g++)
                    {
                        if (GridSettings[g].DeviceNumber.Contains("GridRev2") &&
                            GridDataIndex.TryGetValue(GridSettings[g].DeviceNumber, out num))
                        {
                            GridV2Page[GridDataIndex[GridSettings[g].DeviceNumber]].SettingIndex = g;
                            GridV2Page[GridDataIndex[GridSettings[g].DeviceNumber]].UpdateSettingUI(GridSettings[g]);
                        }
                    }
                    _isGridFirstFun = false;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Builds the Kraken pages on the first snapshot that has CPUs, a non-empty KrakenCooler
        /// array and at least one cooler whose pump speed, water temperature and fan speed are all
        /// not -1. Once KrakenPage is set, this method skips the build, even if the cooler count
        /// changes.
        /// </summary>
        public void BuildKrakenPage(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                if (data.CPUs != null)
                {
                    if (data.KrakenCooler != null)
                    {
                        if (data.KrakenCooler.Length > 0)
                        {
                            if (IfKrakenExists(data)
                                && KrakenPage == null)
                            {
                                // The array is sized by RealKrakenCount and filled by the same
                                // three -1 checks in the loop below, so both tests must stay
                                // identical or slots go unfilled or the index overruns. Example:
                                // three coolers where the second reports pump speed -1 give two
                                // pages and KrakenDataIndex {0→0, 1→2}.
                                int ikrakenCnt = RealKrakenCount(data);
                                KrakenPage = new CoolingKraken[ikrakenCnt];
                                KrakenDataIndex = new Dictionary<int, int>();
                                KrakenPanel.Children.Clear();
                                int cnt = 0;
                                for (int i = 0; i < data.KrakenCooler.Length; i++)
                                {
                                    if (data.KrakenCooler[i].PumpSpeed != -1
                                        && data.KrakenCooler[i].WaterTemperature != -1
                                        && data.KrakenCooler[i].FanSpeed != -1)
                                    {
                                        KrakenDataIndex.Add(cnt, i);
                                        // Each page is initialised, loses its GPU edit button when
                                        // the snapshot has no GPUs, is relabelled for the current
                                        // language and is added to the panel in cooler order.
                                        KrakenPage[cnt] = new CoolingKraken();
                                        KrakenPage[cnt].Init();
                                        if (data.GPUs == null)
                                            KrakenPage[cnt].EditGpuButton.Visibility = Visibility.Collapsed;
                                        KrakenPage[cnt].ChangeLanguage();
                                        KrakenPanel.Children.Add(KrakenPage[cnt]);
                                        cnt++;
                                    }
                                }
                                // Resets every existing page to view mode at full height, which
                                // also leaves edit mode if it was open.
                                ViewAllPage();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Builds one KrakenX page per KrakenX_Cooler entry with no filtering. KrakenXDataIndex is
        /// therefore an identity map, and UpdateKrakenXPage indexes the cooler array by page
        /// position directly. PageIndex on the fan and pump controls is set to the same position.
        /// </summary>
        public void BuildKrakenXPage(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                if (data.CPUs != null)
                {
                    if (data.KrakenX_Cooler != null)
                    {
                        if (data.KrakenX_Cooler.Length > 0)
                        {
                            if (KrakenXPage == null)
                            {
                                var ikrakenxCnt = data.KrakenX_Cooler.Length;
                                KrakenXPage = new CoolingKrakenX[ikrakenxCnt];
                                KrakenXDataIndex = new Dictionary<int, int>();
                                KrakenXPanel.Children.Clear();
                                int cnt = 0;
                                for (int i = 0; i < data.KrakenX_Cooler.Length; i++)
                                {
                                    KrakenXDataIndex.Add(cnt, i);
                                    cnt++;
                                    KrakenXPage[i] = new CoolingKrakenX();
                                    KrakenXPage[i].Init();
                                    if (data.GPUs == null)
                                    {
                                        KrakenXPage[i].FanControl.EditGpuButton.Visibility = Visibility.Collapsed;
                                        KrakenXPage[i].PumpControl.EditGpuButton.Visibility = Visibility.Collapsed;
                                    }
                                    KrakenXPage[i].ChangeLanguage();
                                    KrakenXPage[i].FanControl.PageIndex = i;
                                    KrakenXPage[i].PumpControl.PageIndex = i;
                                    KrakenXPanel.Children.Add(KrakenXPage[i]);
                                }
                                ViewAllPage();
                                // Runs the firmware check when the pages are built, with the
                                // connection stored by Ready (null if Ready has not yet run).
                                FirmwareUpdateProcessor.CheckFirmwareUpdateForAllKrakenX(data, _connection);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Unlike the Kraken kinds, Grid pages are rebuilt whenever the number of named hubs
        /// differs from the number of existing Grid pages, so hubs that appear or vanish get a
        /// fresh set of pages.
        /// </summary>
        public void BuildGridPage(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                if (data.CPUs != null)
                {
                    if (data.GridFanHub != null)
                    {
                        if (data.GridFanHub.Length > 0)
                        {
                            // && binds tighter than ||, so this reads: no Grid pages yet, or the
                            // counts differ.
                            if (GridV1Page == null &&
                                GridV2Page == null || GridDataCount(data) != GridPageCount())
                            {
                                // Rebuilds from scratch: the map, panel and both arrays are reset
                                // first so no stale page remains. Hubs with a null Name are
                                // skipped here and in GridDataCount alike, keeping the two counts
                                // comparable. Example: names [HubA, HubB GridRev2, HubC] give
                                // {HubA:0, HubB GridRev2:0, HubC:1}, v1cnt 2 and v2cnt 1. A
                                // duplicate Name makes Add throw; the catch posts the stack trace,
                                // the arrays stay null, and the count test triggers another
                                // attempt on the next snapshot.
                                GridDataIndex = new Dictionary<string, int>();
                                GridPanel.Children.Clear();
                                GridV1Page = null;
                                GridV2Page = null;
                                int v1cnt = 0;
                                int v2cnt = 0;
                                for (int i = 0; i < data.GridFanHub.Length; i++)
                                {
                                    if (data.GridFanHub[i].Name != null)
                                    {
                                        if (data.GridFanHub[i].Name.Contains("GridRev2"))
                                        {
                                            GridDataIndex.Add(data.GridFanHub[i].Name, v2cnt);
                                            v2cnt++;
                                        }
                                        else
                                        {
                                            GridDataIndex.Add(data.GridFanHub[i].Name, v1cnt);
                                            v1cnt++;
                                        }
                                    }
                                }
                                // V1 pages are added to GridPanel before V2 pages, so the panel
                                // lists all GridV1 hubs first regardless of their order in
                                // GridFanHub.
                                BuildGridV1Page(data, v1cnt);
                                BuildGridV2Page(data, v2cnt);
                                ViewAllPage();
                                // Forces the next Grid settings notification through the gate so
                                // the new pages receive settings even if the list itself has not
                                // changed.
                                _isGridFirstFun = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Creates count GridV1 pages and appends them to GridPanel. With count below 1 it returns
        /// early and GridV1Page stays null, which the other methods read as no V1 hubs.
        /// </summary>
        public void BuildGridV1Page(CAMV2.Data.HardwareStructure.MyComputer data, int count)
        {
            try
            {
                if (count < 1)
                    return;
                GridV1Page = new CoolingGridV1[count];
                for (int i = 0; i < count; i++)
                {
                    GridV1Page[i] = new CoolingGridV1();
                    GridV1Page[i].Init();
                    if (data.GPUs == null)
                        GridV1Page[i].EditGpuButton.Visibility = Visibility.Collapsed;
                    GridV1Page[i].ChangeLanguage();
                    GridPanel.Children.Add(GridV1Page[i]);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same as BuildGridV1Page for GridRev2 hubs, appending after the V1 pages.
        /// </summary>
        public void BuildGridV2Page(CAMV2.Data.HardwareStructure.MyComputer data, int count)
        {
            try
            {
                if (count < 1)
                    return;
                GridV2Page = new CoolingGridV2[count];
                for (int i = 0; i < count; i++)
                {
                    GridV2Page[i] = new CoolingGridV2();
                    GridV2Page[i].Init();
                    if (data.GPUs == null)
                        GridV2Page[i].EditGpuButton.Visibility = Visibility.Collapsed;
                    GridV2Page[i].ChangeLanguage();
                    GridPanel.Children.Add(GridV2Page[i]);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Feeds each Kraken page the cooler it was built for, using KrakenDataIndex to skip
        /// coolers filtered out at build time; the connection is passed through for the page's own
        /// use.
        /// </summary>
        public void UpdateKrakenPage(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                if (KrakenPage != null)
                {
                    for (int i = 0; i < KrakenPage.Length; i++)
                    {
                        KrakenPage[i].UpdateDataUI(data.KrakenCooler[KrakenDataIndex[i]], _connection);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Feeds KrakenX page i from KrakenX_Cooler[i]. If the snapshot has fewer entries than
        /// pages, the out-of-range access is caught and the remaining pages keep their last
        /// readings.
        /// </summary>
        public void UpdateKrakenXPage(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                if (KrakenXPage != null)
                {
                    for (int i = 0; i < KrakenXPage.Length; i++)
                    {
                        KrakenXPage[i].UpdateDataUI(data.KrakenX_Cooler[i], _connection);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Walks GridFanHub in order and hands each hub to the next page of its kind, with v1 and
        /// v2 counting the pages handed out so far. This relies on the hub order matching the order
        /// in which BuildGridPage assigned positions. Entries that are null or have a null PortName
        /// are skipped without advancing a counter. Example: [HubA, HubB GridRev2, HubC] sends HubA
        /// to GridV1Page[0], HubB to GridV2Page[0] and HubC to GridV1Page[1].
        /// </summary>
        public void UpdateGridPage(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            try
            {
                int v1 = 0;
                int v2 = 0;
                if (data.GridFanHub != null &&
                    data.GridFanHub.Length > 0)
                {
                    for (int i = 0; i < data.GridFanHub.Length; i++)
                    {
                        if (GridV1Page != null && GridV1Page.Length > 0)
                        {
                            if (data.GridFanHub[i] != null)
                            {
                                if (data.GridFanHub[i].PortName != null)
                                {
                                    if (!data.GridFanHub[i].Name.Contains("GridRev2"))
                                    {
                                        GridV1Page[v1].UpdateDataUI(data.GridFanHub[i], _connection);
                                        v1++;
                                    }
                                }
                            }
                        }
                        if (GridV2Page != null && GridV2Page.Length > 0)
                        {
                            if (data.GridFanHub[i] != null)
                            {
                                if (data.GridFanHub[i].PortName != null)
                                {
                                    if (data.GridFanHub[i].Name.Contains("GridRev2"))
                                    {
                                        GridV2Page[v2].UpdateDataUI(data.GridFanHub[i], _connection);
                                        v2++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Relabels every built page and the back-to-view label from the shared resource manager
        /// and culture. Pages not yet built are skipped; they pick up the language when a Build
        /// method calls their ChangeLanguage.
        /// </summary>
        public void ChangeLanguage()
        {
            try
            {
                if (KrakenPage != null)
                {
                    for (int i = 0; i < KrakenPage.Length; i++)
                    {
                        KrakenPage[i].ChangeLanguage();
                    }
                }
                if (KrakenXPage != null)
                {
                    for (int i = 0; i < KrakenXPage.Length; i++)
                    {
                        KrakenXPage[i].ChangeLanguage();
                    }
                }
                if (GridV1Page != null)
                {
                    for (int i = 0; i < GridV1Page.Length; i++)
                    {
                        GridV1Page[i].ChangeLanguage();
                    }
                }
                if (GridV2Page != null)
                {
                    for (int i = 0; i < GridV2Page.Length; i++)
                    {
                        GridV2Page[i].ChangeLanguage();
                    }
                }
                BackToViewLabel.Content = MainWindow.MyresourceManager.GetString("BackToView", MainWindow.MycultureInfo);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }

        /// <summary>
        /// Counts hubs with a non-null Name, both kinds together, for comparison with
        /// GridPageCount. A null hub entry throws on .Name, and the count reached so far is
        /// returned after the catch.
        /// </summary>
        private int GridDataCount(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            int cnt = 0;
            try
            {
                for (int i = 0; i < data.GridFanHub.Length; i++)
                {
                    if (data.GridFanHub[i].Name != null)
                    {
                        if (data.GridFanHub[i].Name.Contains("GridRev2"))
                        {
                            cnt++;
                        }
                        else
                        {
                            cnt++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
            return cnt;
        }
        /// <summary>
        /// Total of GridV1 and GridV2 pages currently built; a null array counts as zero.
        /// </summary>
        private int GridPageCount()
        {
            int cnt = 0;
            try
            {
                if (GridV1Page != null) cnt += GridV1Page.Length;
                if (GridV2Page != null) cnt += GridV2Page.Length;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
            return cnt;
        }
        /// <summary>
        /// Collapses every page to zero height with no bottom margin and marks edit mode as open.
        /// It changes only layout and leaves the visibility of the View and Edit parts as it was.
        /// </summary>
        public static void HideAllPage()
        {
            try
            {
                IsEditPageOpen = true;
                if (KrakenPage != null)
                {
                    for (int i = 0; i < KrakenPage.Length; i++)
                    {
                        KrakenPage[i].Panel.Height = 0;
                        KrakenPage[i].Margin = new Thickness { Top = 0, Left = 20, Right = 20, Bottom = 0 };
                    }
                }
                if (KrakenXPage != null)
                {
                    for (int i = 0; i < KrakenXPage.Length; i++)
                    {
                        KrakenXPage[i].Panel.Height = 0;
                        KrakenXPage[i].Margin = new Thickness { Top = 0, Left = 20, Right = 20, Bottom = 0 };
                    }
                }
                if (GridV1Page != null)
                {
                    for (int i = 0; i < GridV1Page.Length; i++)
                    {
                        GridV1Page[i].Panel.Height = 0;
                        GridV1Page[i].Margin = new Thickness { Top = 0, Left = 20, Right = 20, Bottom = 0 };
                    }
                }
                if (GridV2Page != null)
                {
                    for (int i = 0; i < GridV2Page.Length; i++)
                    {
                        GridV2Page[i].Panel.Height = 0;
                        GridV2Page[i].Margin = new Thickness { Top = 0, Left = 20, Right = 20, Bottom = 0 };
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Restores view mode for all pages. Kraken and KrakenX panels get height 214 and Grid
        /// panels 306, the View part is shown, the Edit part is collapsed and a 10-unit bottom
        /// margin is restored. IsEditPageOpen is cleared only at the end, so an exception partway
        /// leaves it set.
        /// </summary>
        public static void ViewAllPage()
        {
            try
            {
                if (KrakenPage != null)
                {
                    for (int i = 0; i < KrakenPage.Length; i++)
                    {
                        KrakenPage[i].Panel.Height = 214;
                        KrakenPage[i].ViewKraken.Visibility = Visibility.Visible;
                        KrakenPage[i].EditKraken.Visibility = Visibility.Collapsed;
                        KrakenPage[i].Margin = new Thickness { Top = 0, Left = 20, Right = 20, Bottom = 10 };
                    }
                }
                if (KrakenXPage != null)
                {
                    for (int i = 0; i < KrakenXPage.Length; i++)
                    {
                        KrakenXPage[i].Panel.Height = 214;
                        KrakenXPage[i].ViewKraken.Visibility = Visibility.Visible;
                        KrakenXPage[i].EditKraken.Visibility = Visibility.Collapsed;
                        KrakenXPage[i].Margin = new Thickness { Top = 0, Left = 20, Right = 20, Bottom = 10 };
                    }
                }
                if (GridV1Page != null)
                {
                    for (int i = 0; i < GridV1Page.Length; i++)
                    {
                        GridV1Page[i].Panel.Height = 306;
                        GridV1Page[i].ViewGrid.Visibility = Visibility.Visible;
                        GridV1Page[i].EditGrid.Visibility = Visibility.Collapsed;
                        GridV1Page[i].Margin = new Thickness { Top = 0, Left = 20, Right = 20, Bottom = 10 };
                    }
                }
                if (GridV2Page != null)
                {
                    for (int i = 0; i < GridV2Page.Length; i++)
                    {
                        GridV2Page[i].Panel.Height = 306;
                        GridV2Page[i].ViewGrid.Visibility = Visibility.Visible;
                        GridV2Page[i].EditGrid.Visibility = Visibility.Collapsed;
                        GridV2Page[i].Margin = new Thickness { Top = 0, Left = 20, Right = 20, Bottom = 10 };
                    }
                }
                IsEditPageOpen = false;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Stamps every non-null stored KrakenX setting with the current UTC time. The NotifyUpdate
        /// gate compares the incoming first entry's date with the stored one. While connected,
        /// after the first apply, an incoming list of the same length then replaces the stored one
        /// only if it is dated later than this stamp.
        /// </summary>
        public static void SetKrakenXAllUpdateDateInSettings()
        {
            try
            {
                if (KrakenXSettings != null &&
                    KrakenXSettings.Count > 0)
                {
                    for (int i = 0; i < KrakenXSettings.Count; i++)
                    {
                        if (KrakenXSettings[i] != null)
                            KrakenXSettings[i].UpdateDate = DateTime.UtcNow;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same stamping for the Kraken settings list, with the same effect on its NotifyUpdate
        /// gate.
        /// </summary>
        public static void SetKrakenAllUpdateDateInSettings()
        {
            try
            {
                if (KrakenSettings != null &&
                    KrakenSettings.Count > 0)
                {
                    for (int i = 0; i < KrakenSettings.Count; i++)
                    {
                        if (KrakenSettings[i] != null)
                            KrakenSettings[i].UpdateDate = DateTime.UtcNow;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same stamping for the Grid settings list, with the same effect on its NotifyUpdate gate.
        /// </summary>
        public static void SetGridAllUpdateDateInSettings()
        {
            try
            {
                if (GridSettings != null &&
                    GridSettings.Count > 0)
                {
                    for (int i = 0; i < GridSettings.Count; i++)
                    {
                        if (GridSettings[i] != null)
                            GridSettings[i].UpdateDate = DateTime.UtcNow;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
        }
        /// <summary>
        /// True if any cooler passes the three -1 checks also used by RealKrakenCount and
        /// BuildKrakenPage; the loop does not stop at the first match.
        /// </summary>
        public static bool IfKrakenExists(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            bool exists = false;
            try
            {
                if (data.KrakenCooler != null)
                {
                    for (int i = 0; i < data.KrakenCooler.Length; i++)
                    {
                        if (data.KrakenCooler[i].PumpSpeed != -1
                            && data.KrakenCooler[i].WaterTemperature != -1
                            && data.KrakenCooler[i].FanSpeed != -1)
                            exists = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
            return exists;
        }
        /// <summary>
        /// Counts coolers passing the same three -1 checks; this count sizes KrakenPage.
        /// </summary>
        public static int RealKrakenCount(CAMV2.Data.HardwareStructure.MyComputer data)
        {
            int count = 0;
            try
            {
                if (data.KrakenCooler != null)
                {
                    for (int i = 0; i < data.KrakenCooler.Length; i++)
                    {
                        if (data.KrakenCooler[i].PumpSpeed != -1
                            && data.KrakenCooler[i].WaterTemperature != -1
                            && data.KrakenCooler[i].FanSpeed != -1)
                            count += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace);
            }
            return count;
        }

        /// <summary>
        /// Leaves edit mode, hides the button, and records the CoolingPage action with the tracker.
        /// ViewAllPage normally clears IsEditPageOpen, so the record is skipped only when it threw
        /// before doing so.
        /// </summary>
        private void BackToViewButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ViewAllPage();
            BackToViewButton.Visibility = Visibility.Collapsed;
            if (!IsEditPageOpen)
                SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)CAMTracker.ActionIndex.CoolingPage, true);
        }
        /// <summary>
        /// Runs on both show and hide, but only while an account is logged in and the main window
        /// is visible. Outside edit mode, a pending CoolingCustom action is first recorded with
        /// false. Then, reading preActionIndex again, CoolingPage is recorded with true when it is
        /// -1; otherwise preActionIndex itself is recorded with false. In edit mode only the
        /// CoolingCustom step happens.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (SetMultipleServer.IsAnyAccountLogin && SetGraph2.MainWindow.Visibility == Visibility.Visible)
            {
                if (!IsEditPageOpen)
                {
                    if (SetGraph2.MainWindow._CamTracker.preActionIndex == (int)CAMTracker.ActionIndex.CoolingCustom)
                    {
                        SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)CAMTracker.ActionIndex.CoolingCustom, false);
                    }
                    if (SetGraph2.MainWindow._CamTracker.preActionIndex == -1)
                        SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)CAMTracker.ActionIndex.CoolingPage, true);
                    else
                        SetGraph2.MainWindow._CamTracker.RecordTimeAction(SetGraph2.MainWindow._CamTracker.preActionIndex, false);
                }
                else
                {
                    if (SetGraph2.MainWindow._CamTracker.preActionIndex == (int)CAMTracker.ActionIndex.CoolingCustom)
                    {
                        SetGraph2.MainWindow._CamTracker.RecordTimeAction((int)CAMTracker.ActionIndex.CoolingCustom, false);
                    }
                }
            }
        }
    }
}
