/*
 * Shows a specifications page of hardware cards (processor, video card, motherboard, memory and
 * one card per disk) and refreshes them from each MyComputer snapshot passed to
 * IComputerDataHandler.NotifyUpdate. ChangeLanguage must run first: it fills the localized title
 * dictionaries, and until AllNameDictionary exists an update only refreshes host info. On an
 * update, each card is created once through BuildComponentSpec or BuildMutiComponent and filled by
 * its Update method. After that, single-component cards are rewritten only after a language
 * change, while disk cards are refilled on every update. Each detail row carries an internal key
 * in its Name, and the Update methods switch on that key to pick the value shown. The page also
 * swaps between a default view and an edit view whose look depends on account login state.
 */
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CAMV2.V2_UserControl
{
    public partial class Spec_AllPage : UserControl, IComputerDataHandler, IConnectionReadyNotifyHandler
    {
        /// <summary>
        /// Set by IConnectionReadyNotifyHandler.Ready when the connection becomes ready.
        /// </summary>
        private ServerConnection _connection;

        /// <summary>
        /// Last snapshot passed to NotifyUpdate. The GPU page arrows redraw from it, and their
        /// clicks arrive after the update that wired them has finished, so it is set by then.
        /// </summary>
        public MyComputer OnceData { get; set; }
        private bool firstRun = true;
        /// <summary>
        /// Static, so every instance shares it. While true, the next NotifyUpdate clears
        /// AllSpecPanel and drops every card reference so all cards are rebuilt from scratch;
        /// NotifyUpdate then sets it back to false.
        /// </summary>
        public static bool IsFirstRun = true;
        /// <summary>
        /// One card per single component, null until the first update builds it. A null reference
        /// is what tells BuildComponentSpec to create the card.
        /// </summary>
        public Spec_Component CpuSpec = null;
        public Spec_Component GpuSpec = null;
        public Spec_Component MbSpec = null;
        public Spec_Component RamSpec = null;
        /// <summary>
        /// Arrays hold one card per item. DiskSpec gets its length from data.Disks.Length when it
        /// is built, and that length stays fixed until IsFirstRun forces a rebuild.
        /// </summary>
        public Spec_Component[] DiskSpec = null;
        public Spec_Component[] KrakenSpec = null;
        public Spec_Component[] GridSpec = null;
        private object _obj = new object();

        //for edit view
        private Dictionary<string, string> AllNameDictionary = null;

        //for spec component dictionary
        private Dictionary<int, string> CpuDictionary = null;

        /// <summary>
        /// Each of these maps a row index to a localized row title. BuildComponentSpec creates one
        /// detail row per entry in index order, and the Update methods write titles back from fixed
        /// indexes, so each entry's position must match the row key it names. All of them are
        /// filled by ChangeLanguage.
        /// </summary>
        private Dictionary<int, string> GpuDictionary = null;
        private Dictionary<int, string> MbDictionary = null;
        private Dictionary<int, string> RamDictionary = null;
        private Dictionary<int, string> DiskDictionary = null;
        private Dictionary<int, string> NoDictionary = new Dictionary<int, string>();

        /// <summary>
        /// Set by ChangeLanguage and cleared at the end of the next NotifyUpdate, so existing cards
        /// are rewritten with the new titles once after each language switch.
        /// </summary>
        private bool _isChangeLanguage = false;
        /// <summary>
        /// Loads the XAML, subscribes to login changes, then registers an accent-color action keyed
        /// by this control.
        /// </summary>
        public Spec_AllPage()
        {
            this.InitializeComponent();
            SetEditBtnStyle();

            // The pushed action chooses the button color from the login state at the moment it
            // runs: AccentColorBrush from application resources when an account is logged in,
            // otherwise a fixed grey of 153,153,153.
            CAMV2.V2_Class.AccentColorActionBucket.PushAction(this, () =>
            {
                try
                {
                    if (SetMultipleServer._isAnyAccountLogin)
                    {
                        EditBtn.Background = Application.Current.Resources["AccentColorBrush"] as SolidColorBrush;
                    }

                    else
                    {
                        EditBtn.Background = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                    }
                }
                catch (Exception ex)
                {
                    // Errors are posted as stack traces to GlobalMessageQueue instead of being
                    // rethrown. Every try block in this class does the same, so a failure only
                    // leaves the rest of that block's UI work undone.
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
                }
            });
        }

        /// <summary>
        /// Stores the connection it is handed and does nothing else.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// The handler is async void and queues its work onto the UI thread through
        /// Dispatcher.BeginInvoke. This keeps all card controls, which are WPF elements, touched
        /// only on the dispatcher thread.
        /// </summary>
        async void IComputerDataHandler.NotifyUpdate(MyComputer data)
        {
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Host info is refreshed even before the title dictionaries exist.
                    SetUserInfo(data);

                    // Until ChangeLanguage has run there are no row titles or row keys, so no card
                    // can be built yet.
                    if (AllNameDictionary == null) return;
                    if (IsFirstRun)//如果有重建過就把整個畫面更新一遍
                    {
                        // Clearing the panel and nulling every card reference makes each Build
                        // call below see null and create its card again.
                        AllSpecPanel.Children.Clear();
                        CpuSpec = null;
                        GpuSpec = null;
                        MbSpec = null;
                        RamSpec = null;
                        DiskSpec = null;
                        KrakenSpec = null;
                        GridSpec = null;

                        IsFirstRun = false;
                    }
                    // Each Build call appends its card to AllSpecPanel, so this call order is the
                    // on-screen order: processor, video card, motherboard, memory, then disks.
                    BuildComponentSpec(data, ref CpuSpec, CpuDictionary, CommonMethod.ComponentType.CPU);
                    BuildComponentSpec(data, ref GpuSpec, GpuDictionary, CommonMethod.ComponentType.GPU);
                    BuildComponentSpec(data, ref MbSpec, MbDictionary, CommonMethod.ComponentType.MB);
                    BuildComponentSpec(data, ref RamSpec, RamDictionary, CommonMethod.ComponentType.RAM);
                    // On the first build this already fills the disk cards through
                    // UpdateMutiComponentSpec.
                    BuildMutiComponent(data, ref DiskSpec, DiskDictionary, CommonMethod.ComponentType.DISK);

                    //記下Data
                    OnceData = data;

                    // Cleared only after every Build call above has seen the flag, so each card
                    // gets one language refill per switch.
                    _isChangeLanguage = false;

                    //每秒更新Disk
                    UpdateDisk(data);
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
                }
            }));
        }

        /// <summary>
        /// When the reference is null, creates a card with one Spec_ComponentDetail per dictionary
        /// entry. Each row is titled with the localized text and named with the internal key looked
        /// up from that text in AllNameDictionary; a title missing there throws
        /// KeyNotFoundException, which is caught and logged. An existing card is only refilled when
        /// _isChangeLanguage is set.
        /// </summary>
        private void BuildComponentSpec(MyComputer data, ref Spec_Component component, Dictionary<int, string> componentDic, CommonMethod.ComponentType whichComponent)
        {
            try
            {
                if (component == null)
                {
                    component = new Spec_Component();
                    component.whichComponent = whichComponent;

                    // Relies on keys 0 through Count-1 all being present. For example,
                    // CpuDictionary's four entries give rows 0 to 3.
                    for (int i = 0; i < componentDic.Count; i++)
                    {
                        Spec_ComponentDetail detailPanel = new Spec_ComponentDetail();
                        detailPanel.DetailTitle.Text = componentDic[i];
                        // The Name holds the internal key, such as "MaxTDP", which the Update
                        // methods match on. It therefore stays valid across languages even though
                        // the title text changes.
                        detailPanel.Name = AllNameDictionary[componentDic[i]];
                        component.DetailPanel.Children.Add(detailPanel);
                    }
                    // Height is computed after all rows are added so that it reflects the row
                    // count.
                    component.SetTotalHeight();
                    AllSpecPanel.Children.Add(component);

                    if (whichComponent == CommonMethod.ComponentType.KRAKEN || whichComponent == CommonMethod.ComponentType.GRID)
                    {
                        // These two card kinds are drawn one unit shorter than the computed
                        // height.
                        component.FullComponent.Height = component.FullComponent.Height - 1;
                    }

                    //run once() 所以一開始建構構這個畫面時先做一次資料更新
                    else if (whichComponent == CommonMethod.ComponentType.DISK)
                    {
                        //如果是硬碟這裡不執行，因為有多顆硬碟，留在Update做列舉
                    }
                    else
                    {
                        // Later updates skip single-component cards unless the language changed,
                        // so this is the card's first and usually only fill.
                        UpdateComponentSpec(data, ref component);
                    }
                }
                else if (_isChangeLanguage)//每秒更新正常資料，但切語系會需要更新視窗
                {
                    UpdateComponentSpec(data, ref component);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        /// <summary>
        /// Dispatches on the card's kind. DISK and the other multi-card kinds are not handled here;
        /// UpdateMutiComponentSpec fills them.
        /// </summary>
        private void UpdateComponentSpec(MyComputer data, ref Spec_Component component)
        {
            try
            {
                switch (component.whichComponent)
                {
                    case CommonMethod.ComponentType.CPU:
                        UpdateCpu(data);
                        break;

                    case CommonMethod.ComponentType.GPU:
                        // With two or more GPUs the page switch is shown. The card itself is
                        // filled for index 0 here, on both build and language change.
                        if (data.GPUs != null && data.GPUs.Length >= 2)
                        {
                            PluralGpuSet(data.GPUs.Length);
                        }
                        UpdateGpu(data, 0);
                        break;

                    case CommonMethod.ComponentType.MB:
                        UpdateMb(data);
                        break;

                    case CommonMethod.ComponentType.RAM:
                        UpdateRam(data);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        //for 彈性大小的東西，硬碟，其他零件必須要是muti這個method
        private void BuildMutiComponent(MyComputer data, ref Spec_Component[] component, Dictionary<int, string> componentDic, CommonMethod.ComponentType whichComponent)
        {
            try
            {
                // Each array slot starts null, so BuildComponentSpec creates a card for it. For
                // DISK that call skips filling, and the whole array is filled afterwards in one
                // UpdateMutiComponentSpec call.
                if (component == null)
                {
                    // With zero disks the array is empty and no cards are built. The following
                    // update then reads component[0], which throws and is logged, and no disk card
                    // is shown.
                    if (whichComponent == CommonMethod.ComponentType.DISK) component = new Spec_Component[data.Disks.Length];
                    else if (whichComponent == CommonMethod.ComponentType.KRAKEN) component = new Spec_Component[data.KrakenCooler.Length];
                    else if (whichComponent == CommonMethod.ComponentType.GRID) component = new Spec_Component[data.GridFanHub.Length];

                    for (int i = 0; i < component.Length; i++)
                    {
                        BuildComponentSpec(data, ref component[i], componentDic, whichComponent);
                    }

                    UpdateMutiComponentSpec(data, ref component);
                }
                else if (_isChangeLanguage)
                {
                    // On a language switch the existing cards are refilled, which rewrites their
                    // titles from the new dictionaries.
                    UpdateMutiComponentSpec(data, ref component);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        /// <summary>
        /// Reads the kind from the first card, so the array must be non-empty. Every card in one
        /// array was built with the same kind.
        /// </summary>
        private void UpdateMutiComponentSpec(MyComputer data, ref Spec_Component[] component)
        {
            try
            {
                switch (component[0].whichComponent)
                {
                    case CommonMethod.ComponentType.DISK:
                        UpdateDisk(data);
                        break;

                    case CommonMethod.ComponentType.KRAKEN:
                        UpdateKraken(data);
                        break;

                    case CommonMethod.ComponentType.GRID:
                        UpdateGrid(data);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        /// <summary>
        /// Fills the processor rows from data.CPUs[0] only. Each row's title is rewritten from
        /// CpuDictionary at a fixed index, which must be the entry whose text gave the row its key.
        /// </summary>
        private void UpdateCpu(MyComputer data)
        {
            try
            {
                for (int i = 0; i < CpuDictionary.Count; i++)
                {
                    Spec_ComponentDetail detailPanel = (Spec_ComponentDetail)CpuSpec.DetailPanel.Children[i];

                    switch (detailPanel.Name)
                    {
                        case "CodeName":

                            detailPanel.DetailTitle.Text = CpuDictionary[0];
                            // A null code name shows N/A. A name longer than 15 characters is cut
                            // to its first 15 characters plus "...", with the full text in the
                            // tooltip.
                            detailPanel.DetialResult.Text = data.CPUs[0].CodeName == null ? "N/A" : data.CPUs[0].CodeName;
                            if (data.CPUs[0].CodeName != null && data.CPUs[0].CodeName.Length > 15)
                            {
                                detailPanel.DetialResult.Text = data.CPUs[0].CodeName.Substring(0, 15) + "...";
                                detailPanel.DetialResult.ToolTip = data.CPUs[0].CodeName;
                            }

                            break;

                        case "MaxTDP":

                            detailPanel.DetailTitle.Text = CpuDictionary[1];
                            // A null string becomes -1 before rounding to two places. A
                            // non-numeric string makes double.Parse throw, which jumps to the
                            // catch below and leaves the later rows and the card header unchanged.
                            double tpd = data.CPUs[0].ThermalDesignPower == null ? -1 : double.Parse(data.CPUs[0].ThermalDesignPower);
                            detailPanel.DetialResult.Text = CommonMethod.IsDataExist(Math.Round(tpd, 2), " W");
                            break;

                        case "SocketType":

                            detailPanel.DetailTitle.Text = CpuDictionary[2];
                            detailPanel.DetialResult.Text = data.CPUs[0].Package == null ? "N/A" : data.CPUs[0].Package;
                            if (data.CPUs[0].Package != null && data.CPUs[0].Package.Length > 15)
                            {
                                detailPanel.DetialResult.Text = data.CPUs[0].Package.Substring(0, 15) + "...";
                                detailPanel.DetialResult.ToolTip = data.CPUs[0].Package;
                            }
                            break;

                        case "StockFrequency":

                            detailPanel.DetailTitle.Text = CpuDictionary[3];
                            // BaseClock is shown as given, with " MHz" appended and no unit
                            // conversion.
                            detailPanel.DetialResult.Text = data.CPUs[0].BaseClock == null ? "N/A" : data.CPUs[0].BaseClock + " MHz";
                            break;
                    }
                }

                // SystemText sits outside the cards, but it gets the OS version here, so it
                // changes only when the processor card is filled.
                SystemText.Text = data.NetStatus.OsVersion;

                CpuSpec.TitleText.Text = MainWindow.MyresourceManager.GetString("Processor", MainWindow.MycultureInfo);
                CpuSpec.SpecName.Text = data.CPUs[0].Name;
                // Names of 20 or more characters are cut to 20 plus "...", with the full name in
                // the tooltip.
                if (data.CPUs[0].Name.Length >= 20)
                {
                    CpuSpec.SpecName.Text = data.CPUs[0].Name.Substring(0, 20) + "...";
                    CpuSpec.SpecName.ToolTip = data.CPUs[0].Name;
                }

                //只需要Set一次IconStyle
                if (CpuSpec.TitlePic.Children.Count == 0)
                {
                    // The icon is added only while TitlePic is empty, so repeated fills don't
                    // stack icons. The margin is set once together with it.
                    CommonMethod.Icon iconStyle = new CommonMethod.Icon();
                    CpuSpec.TitlePic.Children.Add(iconStyle.IconDictionary[CommonMethod.BrandIcon.CPU]);
                    CpuSpec.TitlePic.Margin = new Thickness()
                    {
                        Left = 10,
                        Top = 4,
                    };
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        /// <summary>
        /// whichGpu indexes data.GPUs. It is 0 when the card is built or the language changes, and
        /// it comes from the switch's SelectIndex when the user pages.
        /// </summary>
        private void UpdateGpu(MyComputer data, int whichGpu)
        {
            try
            {
                // With no GPU data the rows are left as they are, and the card shows the NoGPU
                // icon with a plain title.
                if (data.GPUs != null && data.GPUs.Length > 0)
                {
                    for (int i = 0; i < GpuDictionary.Count; i++)
                    {
                        Spec_ComponentDetail detailPanel = (Spec_ComponentDetail)GpuSpec.DetailPanel.Children[i];

                        switch (detailPanel.Name)
                        {
                            case "MaxTDP":

                                detailPanel.DetailTitle.Text = GpuDictionary[0];
                                detailPanel.DetialResult.Text = CommonMethod.IsDataExist(data.GPUs[whichGpu].TDP, " W");
                                break;

                            case "DefaultClock":

                                detailPanel.DetailTitle.Text = GpuDictionary[1];
                                detailPanel.DetialResult.Text = CommonMethod.IsDataExist(data.GPUs[whichGpu].MaxCoreClock, " MHz");
                                break;

                            case "TurboClock":

                                detailPanel.DetailTitle.Text = GpuDictionary[2];
                                // A value of -1 passes through unchanged; any other value is
                                // divided by 1000. For example, 1785000 becomes 1785 MHz.
                                detailPanel.DetialResult.Text = CommonMethod.IsDataExist(data.GPUs[whichGpu].BooseCoreClock == -1 ? data.GPUs[whichGpu].BooseCoreClock : data.GPUs[whichGpu].BooseCoreClock / 1000.0, " MHz");
                                break;

                            case "UnifiedShaders":

                                detailPanel.DetailTitle.Text = GpuDictionary[3];
                                detailPanel.DetialResult.Text = CommonMethod.IsDataExist(data.GPUs[whichGpu].Shaders, "");
                                break;
                        }
                    }

                    // With two or more GPUs the title gets the 1-based position, so index 1 shows
                    // the VideoCard text followed by " 2".
                    GpuSpec.TitleText.Text = data.GPUs.Length >= 2 ? MainWindow.MyresourceManager.GetString("VideoCard", MainWindow.MycultureInfo) + " " + (whichGpu + 1) : MainWindow.MyresourceManager.GetString("VideoCard", MainWindow.MycultureInfo);
                    GpuSpec.SpecName.Text = data.GPUs[whichGpu].Name;

                    //只需要Set一次IconStyle
                    if (GpuSpec.TitlePic.Children.Count == 0)
                    {
                        CommonMethod.Icon iconStyle = new CommonMethod.Icon();
                        GpuSpec.TitlePic.Children.Add(iconStyle.IconDictionary[CommonMethod.BrandIcon.GPU]);
                    }
                }
                else
                {
                    CommonMethod.Icon iconStyle = new CommonMethod.Icon();
                    // The NoGPU icon is only added to an empty TitlePic, so a GPU icon placed by
                    // an earlier fill stays.
                    if (GpuSpec.TitlePic.Children.Count == 0) GpuSpec.TitlePic.Children.Add(iconStyle.IconDictionary[CommonMethod.BrandIcon.NoGPU]);
                    GpuSpec.TitleText.Text = MainWindow.MyresourceManager.GetString("VideoCard", MainWindow.MycultureInfo);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        /// <summary>
        /// Fills the motherboard rows and header from data.MainBoard, using the same fixed-index
        /// titles and cut-off rules as the processor card.
        /// </summary>
        private void UpdateMb(MyComputer data)
        {
            try
            {
                for (int i = 0; i < MbDictionary.Count; i++)
                {
                    Spec_ComponentDetail detailPanel = (Spec_ComponentDetail)MbSpec.DetailPanel.Children[i];

                    switch (detailPanel.Name)
                    {
                        case "Model":

                            detailPanel.DetailTitle.Text = MbDictionary[0];
                            // The model is everything after the first space of the board name, so
                            // "Vendor B550 Pro" gives "B550 Pro". With no space, IndexOf returns
                            // -1 and Substring(0) keeps the whole name.
                            int index = data.MainBoard.Name.IndexOf(" ");
                            detailPanel.DetialResult.Text = data.MainBoard.Name.Substring(index + 1);
                            // Model text longer than 19 characters is cut to 19 plus "...", with
                            // the full model in the tooltip.
                            if (data.MainBoard.Name.Substring(index + 1).Length > 19)
                            {
                                detailPanel.DetialResult.Text = data.MainBoard.Name.Substring(index + 1).Substring(0, 19) + "...";
                                detailPanel.DetialResult.ToolTip = data.MainBoard.Name.Substring(index + 1);
                            }

                            break;

                        case "Chipset":

                            detailPanel.DetailTitle.Text = MbDictionary[1];
                            detailPanel.DetialResult.Text = data.MainBoard.ChipSet;
                            break;

                        case "Southbridge":

                            detailPanel.DetailTitle.Text = MbDictionary[2];
                            detailPanel.DetialResult.Text = data.MainBoard.SouthBridge;
                            // The south bridge text follows the same 15-character cut-off as the
                            // processor fields.
                            if (data.MainBoard.SouthBridge.Length > 15)
                            {
                                detailPanel.DetialResult.Text = data.MainBoard.SouthBridge.Substring(0, 15) + "...";
                                detailPanel.DetialResult.ToolTip = data.MainBoard.SouthBridge;
                            }

                            break;

                        case "BiosVersion":

                            detailPanel.DetailTitle.Text = MbDictionary[3];
                            detailPanel.DetialResult.Text = data.MainBoard.BIOSVersion;
                            break;

                        case "BiosDate":

                            detailPanel.DetailTitle.Text = MbDictionary[4];
                            detailPanel.DetialResult.Text = data.MainBoard.BIOSDate;
                            break;
                    }
                }

                MbSpec.TitleText.Text = MainWindow.MyresourceManager.GetString("MOTHERBOARD2", MainWindow.MycultureInfo);
                MbSpec.SpecName.Text = data.MainBoard.Name;
                // The header name uses the full board name, with a 20-character cut-off.
                if (data.MainBoard.Name.Length >= 20)
                {
                    MbSpec.SpecName.Text = data.MainBoard.Name.Substring(0, 20) + "...";
                    MbSpec.SpecName.ToolTip = data.MainBoard.Name;
                }

                //只需要Set一次IconStyle
                if (MbSpec.TitlePic.Children.Count == 0)
                {
                    CommonMethod.Icon iconStyle = new CommonMethod.Icon();
                    MbSpec.TitlePic.Children.Add(iconStyle.IconDictionary[CommonMethod.BrandIcon.MB]);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        private void UpdateRam(MyComputer data)
        {
            try
            {
                // Declared outside the row loop and reset on every call, so the capacity sum never
                // carries over between updates.
                double totalMemory = 0;
                for (int i = 0; i < RamDictionary.Count; i++)
                {
                    Spec_ComponentDetail detailPanel = (Spec_ComponentDetail)RamSpec.DetailPanel.Children[i];

                    switch (detailPanel.Name)
                    {
                        case "Manufacturer":

                            detailPanel.DetailTitle.Text = RamDictionary[0];
                            // When slot data or the first slot's manufacturer is missing, the row
                            // keeps whatever result text it already had.
                            if (data.RAM.RamSlot == null || data.RAM.RamSlot.Length <= 0 || data.RAM.RamSlot[0].Manufacturer == null) { break; }
                            else
                            {
                                detailPanel.DetialResult.Text = data.RAM.RamSlot[0].Manufacturer;
                                if (data.RAM.RamSlot[0].Manufacturer.Length > 15)
                                {
                                    detailPanel.DetialResult.Text = data.RAM.RamSlot[0].Manufacturer.Substring(0, 15) + "...";
                                    detailPanel.DetialResult.ToolTip = data.RAM.RamSlot[0].Manufacturer;
                                }
                            }
                            break;

                        case "Capacity":

                            detailPanel.DetailTitle.Text = RamDictionary[1];
                            if (data.RAM.RamSlot == null || data.RAM.RamSlot.Length <= 0) { break; }
                            // Each slot's Capacity is divided by 1024 and rounded to whole GB
                            // before summing. For example, slots of 8192 and 16384 give 8 + 16 =
                            // 24 GB.
                            for (int j = 0; j < data.RAM.RamSlot.Length; j++)
                                totalMemory += Math.Round(data.RAM.RamSlot[j].Capacity / 1024d, 0);
                            detailPanel.DetialResult.Text = totalMemory.ToString() + " GB";
                            break;

                        case "DefaultFrequency":

                            detailPanel.DetailTitle.Text = RamDictionary[2];
                            // A null Frequency shows only the unit.
                            detailPanel.DetialResult.Text = data.RAM.Frequency == null ? " MHz" : data.RAM.Frequency.ToString() + " MHz";
                            break;

                        case "Type":

                            detailPanel.DetailTitle.Text = RamDictionary[3];
                            if (data.RAM.RamSlot == null || data.RAM.RamSlot.Length <= 0 || data.RAM.RamSlot[0].Type == null) { break; }
                            else
                                detailPanel.DetialResult.Text = data.RAM.RamSlot[0].Type;
                            break;

                        case "Timings":

                            detailPanel.DetailTitle.Text = RamDictionary[4];
                            // The four timing values are joined by dashes, so 16, 18, 18 and 38
                            // give "16-18-18-38".
                            detailPanel.DetialResult.Text = data.RAM.CASLatency + "-" + data.RAM.RASToCASDelay + "-" + data.RAM.RASPrecharge + "-" + data.RAM.TRAS;
                            break;
                    }
                }

                RamSpec.TitleText.Text = MainWindow.MyresourceManager.GetString("MEMORY2", MainWindow.MycultureInfo);
                // The header is the first slot's manufacturer plus the size text from the
                // dashboard's RamUI. It is left unchanged when that manufacturer is missing.
                if (data.RAM.RamSlot != null && data.RAM.RamSlot.Length > 0 && data.RAM.RamSlot[0].Manufacturer != null)
                    RamSpec.SpecName.Text = data.RAM.RamSlot[0].Manufacturer + " " + SetGraph2.MainWindow.DashBoardComponentPage.RamUI.GetVolumeInfo(data);
                if (RamSpec.SpecName.Name.Length >= 20)
                {
                    if (data.RAM.RamSlot != null && data.RAM.RamSlot.Length > 0 && data.RAM.RamSlot[0].Manufacturer != null)
                        RamSpec.SpecName.Text = (data.RAM.RamSlot[0].Manufacturer + " " + SetGraph2.MainWindow.DashBoardComponentPage.RamUI.GetVolumeInfo(data)).Substring(0, 20) + "...";
                    RamSpec.SpecName.ToolTip = data.MainBoard.Name;
                }

                //只需要Set一次IconStyle
                if (RamSpec.TitlePic.Children.Count == 0)
                {
                    CommonMethod.Icon iconStyle = new CommonMethod.Icon();
                    RamSpec.TitlePic.Children.Add(iconStyle.IconDictionary[CommonMethod.BrandIcon.RAM]);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        /// <summary>
        /// Paints the given grid with the DefaultWhite2 brush from application resources. The "as"
        /// cast yields null if that resource is not a SolidColorBrush.
        /// </summary>
        public void ChangeRamIconColor(Grid ramIcon)
        {
            ramIcon.Background = Application.Current.Resources["DefaultWhite2"] as SolidColorBrush;
        }

        /// <summary>
        /// Runs on every NotifyUpdate and refills each disk card u from data.Disks[u], so
        /// data.Disks needs at least DiskSpec.Length entries. Fewer entries throw, and the error is
        /// logged.
        /// </summary>
        private void UpdateDisk(MyComputer data)
        {
            try
            {
                for (int u = 0; u < DiskSpec.Length; u++)//分別更新兩個硬碟區塊
                {
                    // powerOn is reset for each disk and filled through the ref argument by
                    // GetHddDataForDisk, which also returns the model name.
                    string powerOn = "";
                    //以下為硬碟的Smart
                    string HddModelName = GetHddDataForDisk(data, u, ref powerOn);

                    for (int i = 0; i < DiskDictionary.Count; i++)
                    {
                        Spec_ComponentDetail detailPanel = (Spec_ComponentDetail)DiskSpec[u].DetailPanel.Children[i];

                        switch (detailPanel.Name)
                        {
                            case "Type":

                                detailPanel.DetailTitle.Text = DiskDictionary[0];
                                detailPanel.DetialResult.Text = data.Disks[u].DiskFromat;
                                break;

                            case "Free":
                                detailPanel.DetailTitle.Text = DiskDictionary[1];
                                // AvailableGB is shown as given, followed by " GB".
                                detailPanel.DetialResult.Text = data.Disks[u].AvailableGB + " GB";
                                break;

                            case "Used":
                                detailPanel.DetailTitle.Text = DiskDictionary[2];
                                // Used space is total minus free, rounded to two places. Above
                                // 1024 GB it is shown in TB with one decimal, so 1536 GB used
                                // gives 1.5 TB, while 512.25 stays "512.25 GB".
                                double usedSpace = Math.Round(data.Disks[u].TotalGB - data.Disks[u].AvailableGB, 2);
                                detailPanel.DetialResult.Text = usedSpace > 1024 ? (Math.Round(usedSpace / 1024.0, 1)).ToString() + " TB" : (usedSpace).ToString() + " GB";
                                // Any "-1" in the text is replaced with "N/A ". A used value of -1
                                // therefore reads "N/A  GB".
                                detailPanel.DetialResult.Text = detailPanel.DetialResult.Text.Replace("-1", "N/A ");
                                break;

                            case "PowerOn":
                                // The row is shown only while HddDetection is on. Hidden rather
                                // than Collapsed keeps the row's layout space, so the card's size
                                // doesn't change when the setting toggles.
                                if (SetMultipleServer.CamPageRoot.CAMSetting.HddDetection)
                                {
                                    detailPanel.DetailTitle.Text = DiskDictionary[3];
                                    // If no matching SMART attribute was found, powerOn stays
                                    // empty and the row shows only " hr".
                                    detailPanel.DetialResult.Text = powerOn + " hr";
                                    if (detailPanel.Visibility == Visibility.Hidden) detailPanel.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    if (detailPanel.Visibility == Visibility.Visible) detailPanel.Visibility = Visibility.Hidden;
                                }

                                break;
                        }
                    }
                    // The header joins the drive name, the localized drive word and the total
                    // size. For example, a TotalGB of 476 ends the header with "476GB".
                    DiskSpec[u].TitleText.Text = data.Disks[u].DiskName + " " + MainWindow.MyresourceManager.GetString("Drive2", MainWindow.MycultureInfo) + " " + data.Disks[u].TotalGB.ToString() + "GB";
                    DiskSpec[u].SpecName.Text = HddModelName;
                    // HddModelName is empty when detection is off and "N/A" when no HDD matched.
                    // Only names of 20 or more characters are cut.
                    if (HddModelName.Length >= 20)
                    {
                        DiskSpec[u].SpecName.Text = HddModelName.Substring(0, 20) + "...";
                        DiskSpec[u].SpecName.ToolTip = HddModelName;
                    }

                    //只需要Set一次IconStyle
                    if (DiskSpec[u].TitlePic.Children.Count == 0)
                    {
                        CommonMethod.Icon iconStyle = new CommonMethod.Icon();
                        DiskSpec[u].TitlePic.Children.Add(iconStyle.IconDictionary[CommonMethod.BrandIcon.DISK]);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        /// <summary>
        /// Sets a fixed header and a name built from each cooler's Name. KrakenSpec must already
        /// hold one card per data.KrakenCooler entry.
        /// </summary>
        private void UpdateKraken(MyComputer data)
        {
            try
            {
                for (int u = 0; u < KrakenSpec.Length; u++)
                {
                    KrakenSpec[u].TitleText.Text = "COOLING";
                    KrakenSpec[u].SpecName.Text = "GARVANOR " + data.KrakenCooler[u].Name;

                    //只需要Set一次IconStyle
                    if (KrakenSpec[u].TitlePic.Children.Count == 0)
                    {
                        CommonMethod.Icon iconStyle = new CommonMethod.Icon();
                        KrakenSpec[u].TitlePic.Children.Add(iconStyle.IconDictionary[CommonMethod.BrandIcon.KRAKEN]);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        private void UpdateGrid(MyComputer data)
        {
            try
            {
                // The loop bound comes from data.GridFanHub, so GridSpec needs at least that many
                // cards.
                for (int u = 0; u < data.GridFanHub.Length; u++)
                {
                    GridSpec[u].TitleText.Text = "FAN CONTROL";
                    // Hubs whose Name contains "Rev2" get the V2 label text; all others get the
                    // plain label.
                    GridSpec[u].SpecName.Text = data.GridFanHub[u].Name.Contains("Rev2") ? "GARVANOR Grid+ V2" : "GARVANOR Grid+";
                    //只需要Set一次IconStyle
                    if (GridSpec[u].TitlePic.Children.Count == 0)
                    {
                        CommonMethod.Icon iconStyle = new CommonMethod.Icon();
                        GridSpec[u].TitlePic.Children.Add(iconStyle.IconDictionary[CommonMethod.BrandIcon.GRID]);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        /// <summary>
        /// Finds the HDD whose Drives list contains the DiskName of data.Disks[whichIndex], returns
        /// that HDD's Name and writes its power-on hours to powerOn. It returns "" without touching
        /// powerOn when HddDetection is off, and "N/A" when nothing matches or an exception is
        /// logged.
        /// </summary>
        public string GetHddDataForDisk(MyComputer data, int whichIndex, ref string powerOn)
        {
            try
            {
                if (!SetMultipleServer.CamPageRoot.CAMSetting.HddDetection)
                {
                    return "";
                }

                if (data.HDDs != null && data.HDDs.Length > 0)
                {
                    // The first HDD that lists the drive wins. Its SMART attributes are scanned in
                    // full, so if several descriptions match, the last match's Physical value is
                    // kept.
                    for (int u = 0; u < data.HDDs.Length; u++)//先把SmartData的對應找出來
                    {
                        if (data.HDDs[u].Drives != null)
                        {
                            foreach (string drive in data.HDDs[u].Drives)//裡面的顆數
                            {
                                if (drive == data.Disks[whichIndex].DiskName)
                                {
                                    if (data.HDDs[u].SmartData != null)
                                    {
                                        for (int j = 0; j < data.HDDs[u].SmartData.Length; j++)//再把Smart內的Attribute對應找出來
                                        {
                                            if (data.HDDs[u].SmartData[j].Description.Contains("Power-On Hours (POH)"))
                                            {
                                                // Spaces are stripped from the raw value, so "12
                                                // 345" becomes "12345".
                                                powerOn = data.HDDs[u].SmartData[j].Physical.Replace(" ", "");
                                            }
                                        }
                                    }
                                    return data.HDDs[u].Name;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
            return "N/A";
        }

        /// <summary>
        /// Shows the GPU switch with its upper bound and wires its arrows. This runs on every GPU
        /// fill with two or more GPUs, and removing each handler before adding it keeps exactly one
        /// subscription, since removing an absent handler does nothing.
        /// </summary>
        private void PluralGpuSet(int maxlength)
        {
            GpuSpec.GpuSwitchBtn.MaxIndex = maxlength;
            GpuSpec.GpuSwitchBtn.Visibility = Visibility.Visible;
            GpuSpec.GpuSwitchBtn.PrePage.MouseLeftButtonDown -= PrePage_MouseLeftButtonDown;
            GpuSpec.GpuSwitchBtn.NextbPage.MouseLeftButtonDown -= NextbPage_MouseLeftButtonDown;
            GpuSpec.GpuSwitchBtn.PrePage.MouseLeftButtonDown += PrePage_MouseLeftButtonDown;
            GpuSpec.GpuSwitchBtn.NextbPage.MouseLeftButtonDown += NextbPage_MouseLeftButtonDown;
        }

        /// <summary>
        /// The switch moves its SelectIndex first, then the GPU card is redrawn for that index from
        /// OnceData. Swapping the two calls would draw the previous index.
        /// </summary>
        private void NextbPage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GpuSpec.GpuSwitchBtn.NextbPage_MouseLeftButtonDown(sender, e);
            UpdateGpu(OnceData, GpuSpec.GpuSwitchBtn.SelectIndex);
        }

        /// <summary>
        /// Same order as the next arrow: the switch steps back first, then the card is redrawn for
        /// the new SelectIndex.
        /// </summary>
        private void PrePage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GpuSpec.GpuSwitchBtn.PrePage_MouseLeftButtonDown(sender, e);
            UpdateGpu(OnceData, GpuSpec.GpuSwitchBtn.SelectIndex);
        }

        /// <summary>
        /// Subscribes to the static AccountLoginChanged event. The handler queues the button color
        /// change through this control's Dispatcher, so the button is only touched on the
        /// dispatcher thread.
        /// </summary>
        private void SetEditBtnStyle()
        {
            SetMultipleServer.AccountLoginChanged += async delegate (object s, bool isLogin)
            {
                try
                {
                    if (isLogin)
                    {
                        await Dispatcher.BeginInvoke(new Action(() =>
                        {
                            EditBtn.Background = Application.Current.Resources["AccentColorBrush"] as SolidColorBrush;
                        }));
                    }
                    else
                    {
                        await Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Logged out gives the same grey as the accent action in the
                            // constructor; logged in gives the accent brush.
                            EditBtn.Background = new SolidColorBrush(Color.FromRgb(153, 153, 153));
                        })); ;
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
                }
            };
        }

        /// <summary>
        /// Copies host details from the snapshot into the shared SetMultipleServer state and the
        /// header labels. Null data or a null NetStatus does nothing.
        /// </summary>
        private void SetUserInfo(MyComputer data)
        {
            try
            {
                if (data != null && data.NetStatus != null)
                {
                    if (data.NetStatus.HostName != null && data.NetStatus.HostName != "")
                    {
                        // Net effect: LocalHostName is set to the reported name whenever it is
                        // empty or different from it.
                        if (SetMultipleServer.CamPageRoot.LocalHostName == null || SetMultipleServer.CamPageRoot.LocalHostName == "" ||
                            (SetMultipleServer.CamPageRoot.LocalHostName != null && SetMultipleServer.CamPageRoot.LocalHostName != data.NetStatus.HostName))
                            SetMultipleServer.CamPageRoot.LocalHostName = data.NetStatus.HostName;
                        // Only the first reported name is adopted as the connection target,
                        // because a non-empty ConnectToHostName is never replaced here. The
                        // nickname is set only if it is also empty.
                        if (SetMultipleServer.ConnectToHostName == "")
                        {
                            SetMultipleServer.ConnectToHostName = data.NetStatus.HostName;
                            if (SetMultipleServer.ConnectToHostNickname == "") SetMultipleServer.ConnectToHostNickname =
                                    data.NetStatus.HostName;
                            // While logged out, the main window's host labels show the raw host
                            // name.
                            if (!SetMultipleServer.IsAnyAccountLogin)
                            {
                                SetGraph2.MainWindow.ShowCurrentHost.Content = data.NetStatus.HostName;
                                SetGraph2.MainWindow.ChangeHostList.HostNow.Content = data.NetStatus.HostName;
                            }
                        }
                        // When logged out and the label differs from the target name, the label
                        // gets the snapshot's host name.
                        if (!SetMultipleServer.IsAnyAccountLogin && YourComputerText != null &&
                            YourComputerText.Text.ToString() != SetMultipleServer.ConnectToHostName)
                        {
                            YourComputerText.Text = data.NetStatus.HostName;
                        }
                    }

                    // With a reported IP and no stored local IPs, the three local network fields
                    // get "N/A". The reported IP itself is not stored here.
                    if (data.NetStatus.HostIP != null && data.NetStatus.HostIP != "")
                    {
                        if (SetMultipleServer.CamPageRoot.LocalIps == null || SetMultipleServer.CamPageRoot.LocalIps == "")
                        {
                            SetMultipleServer.CamPageRoot.LocalIps = "N/A";
                            SetMultipleServer.CamPageRoot.LocalSubnetMask = "N/A";
                            SetMultipleServer.CamPageRoot.LocalMacAddress = "N/A";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        /// <summary>
        /// Re-reads every visible string from MainWindow.MyresourceManager for
        /// MainWindow.MycultureInfo and rebuilds all title dictionaries. It must run before any
        /// update can build cards.
        /// </summary>
        public void ChangeLanguage()
        {
            ConfigureSpecSection.ChangeLanguage();
            OfflineDescribeTB.Text = MainWindow.MyresourceManager.GetString("NamingPcsLoginToYourCamAccountForAdditionalPersonalizationFeature", MainWindow.MycultureInfo)
                                     + MainWindow.MyresourceManager.GetString("CamCanBePersonalizedWithCustomPcNamesAndBackground", MainWindow.MycultureInfo);
            MoreBtn.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            LearnMoreTB.Text = MainWindow.MyresourceManager.GetString("LearnMore", MainWindow.MycultureInfo);
            LoinToContinueText.Content = MainWindow.MyresourceManager.GetString("PleaseLogInToContinue", MainWindow.MycultureInfo);
            TitleTB.Text = MainWindow.MyresourceManager.GetString("Specifiations", MainWindow.MycultureInfo);
            LoginText.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            LoginText2.Text = MainWindow.MyresourceManager.GetString("LOGIN1", MainWindow.MycultureInfo);
            EditBtnText.Content = MainWindow.MyresourceManager.GetString("EditPC", MainWindow.MycultureInfo);

            // Maps each localized title to an internal row key, which BuildComponentSpec uses to
            // name the rows. The keys are translated strings, so two entries that translate to the
            // same text would make this initializer throw ArgumentException. Titles shared by two
            // components, such as the TDP and Type2 texts, appear once and serve both.
            AllNameDictionary = new Dictionary<string, string>
            {
                {MainWindow.MyresourceManager.GetString("CodeName",MainWindow.MycultureInfo),"CodeName"},
                {MainWindow.MyresourceManager.GetString("Max1",MainWindow.MycultureInfo)+" TDP","MaxTDP"},
                {MainWindow.MyresourceManager.GetString("SocketType",MainWindow.MycultureInfo),"SocketType"},
                {
                    MainWindow.MycultureInfo.Name == "en-US" ?
                        "Stock Frequency" :
                        MainWindow.MyresourceManager.GetString("Frequency", MainWindow.MycultureInfo),
                    "StockFrequency"
                },
                {MainWindow.MyresourceManager.GetString("DefaultClock",MainWindow.MycultureInfo),"DefaultClock"},
                {MainWindow.MyresourceManager.GetString("TurboClock",MainWindow.MycultureInfo),"TurboClock"},
                {MainWindow.MyresourceManager.GetString("UnifiedShaders",MainWindow.MycultureInfo),"UnifiedShaders"},
                {MainWindow.MyresourceManager.GetString("Model",MainWindow.MycultureInfo),"Model"},
                {MainWindow.MyresourceManager.GetString("Chipset",MainWindow.MycultureInfo),"Chipset"},
                {MainWindow.MyresourceManager.GetString("Southbridge",MainWindow.MycultureInfo),"Southbridge"},
                {"BIOS "+MainWindow.MyresourceManager.GetString("Version",MainWindow.MycultureInfo),"BiosVersion"},
                {"BIOS "+MainWindow.MyresourceManager.GetString("Date",MainWindow.MycultureInfo),"BiosDate"},
                {MainWindow.MyresourceManager.GetString("Manufacturer",MainWindow.MycultureInfo),"Manufacturer"},
                {MainWindow.MyresourceManager.GetString("Capacity",MainWindow.MycultureInfo),"Capacity"},
                {MainWindow.MyresourceManager.GetString("DefaultFrequency",MainWindow.MycultureInfo),"DefaultFrequency"},
                {MainWindow.MyresourceManager.GetString("Type2",MainWindow.MycultureInfo),"Type"},
                {MainWindow.MyresourceManager.GetString("Timings",MainWindow.MycultureInfo),"Timings"},
                {MainWindow.MyresourceManager.GetString("Free",MainWindow.MycultureInfo),"Free"},
                {MainWindow.MyresourceManager.GetString("Used",MainWindow.MycultureInfo),"Used"},
                {MainWindow.MyresourceManager.GetString("PowerOnHours",MainWindow.MycultureInfo),"PowerOn"}
            };

            // For en-US the fourth row uses the fixed text "Stock Frequency". AllNameDictionary
            // makes the same choice, so the lookup in BuildComponentSpec finds it.
            CpuDictionary = new Dictionary<int, string>
            {
                {0,MainWindow.MyresourceManager.GetString("CodeName",MainWindow.MycultureInfo)},
                {1,MainWindow.MyresourceManager.GetString("Max1",MainWindow.MycultureInfo)+" TDP"},
                {2,MainWindow.MyresourceManager.GetString("SocketType",MainWindow.MycultureInfo)},
                {3,MainWindow.MycultureInfo.Name == "en-US" ?"Stock Frequency" : MainWindow.MyresourceManager.GetString("Frequency", MainWindow.MycultureInfo)}
            };

            GpuDictionary = new Dictionary<int, string>
            {
                {0,MainWindow.MyresourceManager.GetString("Max1",MainWindow.MycultureInfo)+" TDP"},
                {1,MainWindow.MyresourceManager.GetString("DefaultClock",MainWindow.MycultureInfo)},
                {2,MainWindow.MyresourceManager.GetString("TurboClock",MainWindow.MycultureInfo)},
                {3,MainWindow.MyresourceManager.GetString("UnifiedShaders",MainWindow.MycultureInfo)}
            };

            MbDictionary = new Dictionary<int, string>
            {
                {0,MainWindow.MyresourceManager.GetString("Model",MainWindow.MycultureInfo)},
                {1,MainWindow.MyresourceManager.GetString("Chipset",MainWindow.MycultureInfo)},
                {2,MainWindow.MyresourceManager.GetString("Southbridge",MainWindow.MycultureInfo)},
                {3,"BIOS "+MainWindow.MyresourceManager.GetString("Version",MainWindow.MycultureInfo)},
                {4,"BIOS "+MainWindow.MyresourceManager.GetString("Date",MainWindow.MycultureInfo)}
            };

            RamDictionary = new Dictionary<int, string>
            {
                {0,MainWindow.MyresourceManager.GetString("Manufacturer",MainWindow.MycultureInfo)},
                {1,MainWindow.MyresourceManager.GetString("Capacity",MainWindow.MycultureInfo)},
                {2,MainWindow.MyresourceManager.GetString("DefaultFrequency",MainWindow.MycultureInfo)},
                {3,MainWindow.MyresourceManager.GetString("Type2",MainWindow.MycultureInfo)},
                {4,MainWindow.MyresourceManager.GetString("Timings",MainWindow.MycultureInfo)}
            };

            DiskDictionary = new Dictionary<int, string>
            {
                {0,MainWindow.MyresourceManager.GetString("Type2",MainWindow.MycultureInfo)},
                {1,MainWindow.MyresourceManager.GetString("Free",MainWindow.MycultureInfo)},
                {2,MainWindow.MyresourceManager.GetString("Used",MainWindow.MycultureInfo)},
                {3,MainWindow.MyresourceManager.GetString("PowerOnHours",MainWindow.MycultureInfo)}
            };

            // Makes the next NotifyUpdate refill the existing cards with these titles.
            _isChangeLanguage = true;
        }

        /// <summary>
        /// Opens the edit view with the nickname box prefilled from the host label's text. When
        /// logged out, LoginMask covers the edit view.
        /// </summary>
        private void EditBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            EditView.Visibility = Visibility.Visible;
            ConfigureSpecSection.NickNameTextBox.Text = SetGraph2.MainWindow.ShowCurrentHost.Content.ToString();

            try
            {
                if (SetMultipleServer.IsAnyAccountLogin)
                {
                    LoginMask.Visibility = Visibility.Hidden;
                    DefaultView.Visibility = Visibility.Collapsed;
                    EditView.Visibility = Visibility.Visible;
                }
                else
                {
                    LoginMask.Visibility = Visibility.Visible;
                    DefaultView.Visibility = Visibility.Collapsed;
                    EditView.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.RELEASE_ERROR);
            }
        }

        /// <summary>
        /// Shows the more panel on top of the current view.
        /// </summary>
        private void MoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Leaving the more panel also closes the edit view and returns to the default view.
        /// </summary>
        private void ExitMoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CloseEditView();
        }

        /// <summary>
        /// Restores the default view and hides the login mask, the more panel and the edit view.
        /// </summary>
        public void CloseEditView()
        {
            LoginMask.Visibility = Visibility.Hidden;
            MorePanel.Visibility = Visibility.Hidden;
            DefaultView.Visibility = Visibility.Visible;
            EditView.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Closes the edit view before starting the toolbar's login/logout action, passing a null
        /// sender and null event args.
        /// </summary>
        private void LoginEnter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CloseEditView();
            SetGraph2.MainWindow.MainWinToolbar.BtnLogInOut_MouseLeftButtonDown(null, null);
        }
    }
}
