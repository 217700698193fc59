/*
 * Builds a collapsible WPF pop-out panel that shows one hardware component in one of two modes:
 * live sensor rows with current, maximum and minimum columns, or a static specification sheet. The
 * constructor picks the component and the mode. A Build method then adds a header row and one
 * PopoutComponentDetail per reading to both _allContentBar and the MaxDetailPage panel, colours
 * the rows, sizes the panel and fills it once. Callers then pass fresh MyComputer data to the
 * public Update methods, which find rows by position or by the TitleLB.Name key set when the row
 * was created. Row index 0 is the header, and the min/max arrays share _allContentBar's indexing.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// Popoutcomponent.xaml 的互動邏輯
    /// </summary>
    public partial class PopoutComponent : UserControl
    {
        /// <summary>
        /// Expanded height computed by PopComponentHeight. It stays 0 until that method runs, and
        /// MinPage_MouseLeftButtonDown restores it when the panel is reopened.
        /// </summary>
        private int _popUpComponentMaxHeight = 0;
        /// <summary>
        /// Height of the control while collapsed, applied by
        /// MaxComponentChangeBtn_MouseLeftButtonDown when the row area is hidden.
        /// </summary>
        private const int _popUpComponentMinHeight = 41;
        /// <summary>
        /// Fixed extra height that PopComponentHeight adds on top of 32 per row when it sizes the
        /// expanded panel.
        /// </summary>
        private const int _popUpComponenMaxHeightMargin = 38;
        /// <summary>
        /// Highest reading seen per row, indexed like _allContentBar. Slot 0 belongs to the header
        /// and the update loops never write it, and a stored 0 means no reading has been recorded
        /// yet.
        /// </summary>
        public double[] _maxValue { get; set; }
        /// <summary>
        /// Lowest reading per row, with the same indexing. A 0 here also marks an empty slot, while
        /// ResetMaxAndMinValue parks it at 100000 so the next reading wins.
        /// </summary>
        public double[] _minValue { get; set; }


        /// <summary>
        /// Every row in display order, header first, holding the same objects as
        /// MaxDetailPage.Children. The colouring code walks the panel children while the update
        /// code indexes this list, so each row must be added to both, in the same order.
        /// </summary>
        List<PopoutComponentDetail> _allContentBar = new List<PopoutComponentDetail>();

        /// <summary>
        /// Creates the control with only its XAML-defined content: no rows are added, no colour
        /// actions are registered and the stored expanded height stays 0.
        /// </summary>
        public PopoutComponent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the panel for one component. A type of 0 gives live sensor rows and 1 gives the
        /// specification sheet. A whichComponent of 0 to 5 selects CPU, GPU, motherboard, RAM, disk
        /// and network, and network exists only for type 0. Any other type adds no rows; an
        /// unmatched component in type 1 leaves only the header. A dark-mode colour action is
        /// registered whatever the mode.
        /// </summary>
        public PopoutComponent(MyComputer data, int whichComponent , int type)
        {
            // Any exception during construction is caught below and only its stack trace is
            // posted, so a failed build leaves a partly filled panel instead of throwing to the
            // caller.
            try
            {
                InitializeComponent();
                //0 is detail component , 1 is specification compontne
                if (type == 0)
                {
                    // In detail mode each Build method adds the header, creates the rows, colours
                    // them, sizes the panel and fills the first readings itself, so nothing
                    // follows this switch. An unmatched value adds no rows and leaves the expanded
                    // height at 0.
                    switch (whichComponent)
                    {
                        case 0:
                            MaxComponentName.Content = "CPU";
                            BuildCpuComponent(data);
                            break;
                        case 1:
                            MaxComponentName.Content = "GPU";
                            BuildGpuComponent(data);
                            break;
                        case 2:
                            // The motherboard heading comes from the resources, so the same lookup
                            // is also registered with LanguageActionBucket to be repeated later.
                            // The other headings are fixed text.
                            MaxComponentName.Content = MainWindow.MyresourceManager.GetString("MOTHERBOARD2", MainWindow.MycultureInfo);
                            LanguageActionBucket.PushAction(MaxComponentName, () => { MaxComponentName.Content = MainWindow.MyresourceManager.GetString("MOTHERBOARD2", MainWindow.MycultureInfo); });
                            BuildMbComponent(data);
                            break;
                        case 3:
                            MaxComponentName.Content = "RAM";
                            BuildRAMComponent(data);
                            break;
                        case 4:
                            MaxComponentName.Content = "HDD";
                            BuildHddComponent(data);
                            break;
                        case 5:
                            MaxComponentName.Content = "NET";
                            BuildNetComponent(data);
                            break;
                    }

                } else if(type == 1)
                {
                    // The spec header is added before the switch so that it sits at index 0, which
                    // every spec update loop skips by starting at 1.
                    BuildSpecTitleBar();
                    //0 is cPU , 1 is GPU
                    switch (whichComponent)
                    {
                        case 0:
                            MaxComponentName.Content = "CPU";
                            BuildCpuSpec(data);
                            break;
                        case 1:
                            MaxComponentName.Content = "GPU";
                            BuildGpuSpec(data);
                            break;
                        case 2:
                            MaxComponentName.Content = MainWindow.MyresourceManager.GetString("MOTHERBOARD2", MainWindow.MycultureInfo);
                            AccentColorActionBucket.PushAction(MaxComponentName, () => { MaxComponentName.Content = MainWindow.MyresourceManager.GetString("MOTHERBOARD2", MainWindow.MycultureInfo); });
                            BuildMbSpec(data);
                            break;
                        case 3:
                            MaxComponentName.Content = "RAM";
                            BuildRAMSpec(data);
                            break;
                        case 4:
                            MaxComponentName.Content = "HDD";
                            BuildHddSpec(data);
                            break;
                    }
                  // The spec Build methods neither colour nor size the panel, so both happen here
                  // once the rows exist. An unmatched whichComponent still gets a header-only
                  // panel of 1 × 32 + 38 = 70.
                  SetBackgroundAndForegroubdColor();
                  PopComponentHeight();

                }
               
                // Registers a repeat of the row colouring with DarkModeActionBucket. Each brush is
                // looked up in Application.Current.Resources when the action runs, so rerunning it
                // applies whatever brushes the resources hold at that moment. The action walks
                // MaxDetailPage.Children at run time, which means it also reaches rows present by
                // then. It casts every child to PopoutComponentDetail, so only such rows may be
                // added to the panel.
                DarkModeActionBucket.PushAction(this,()=> {

                    for (int i = 0; i < MaxDetailPage.Children.Count; i++)
                    {
                        PopoutComponentDetail PocComponentForAll;
                        // Index 0 is the header: its text uses the background brush and its
                        // background uses the accent brush.
                        if (i == 0)
                        {
                            PocComponentForAll = (PopoutComponentDetail)MaxDetailPage.Children[i];
                            PocComponentForAll.TitleLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                            PocComponentForAll.CurrentLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                            PocComponentForAll.MaxLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                            PocComponentForAll.MinLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
							PocComponentForAll.DetailBackground.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        }
                        else
                        {
                            PocComponentForAll = (PopoutComponentDetail)MaxDetailPage.Children[i];
                            PocComponentForAll.TitleLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["FontColorBlack"];
                            PocComponentForAll.CurrentLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["FontColorBlack"];
                            PocComponentForAll.MaxLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["FontColorBlack"];
                            PocComponentForAll.MinLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["FontColorBlack"];
                            // Data rows alternate by index. Even rows get BarColor238 and odd rows
                            // BackgroundColor, so row 1 is plain, row 2 shaded and row 3 plain
                            // again.
                            if (i % 2 == 0)
                                PocComponentForAll.DetailBackground.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BarColor238"];
                            else
                                PocComponentForAll.DetailBackground.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
						}
                    }

                });
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Applies the header-and-stripes scheme at once, using the same rules as the dark-mode
        /// action in the constructor. It then registers an AccentColorActionBucket action that
        /// reapplies only the header background, the one place the accent brush is used. It must
        /// run after the rows exist; rows added later get no colours until a registered action runs
        /// again.
        /// </summary>
        private void SetBackgroundAndForegroubdColor()
        {
            try
            {           
                // Brushes are read fresh from the application resources on each call, so calling
                // this again simply reapplies the current brushes.
                for (int i = 0; i < MaxDetailPage.Children.Count; i++)
                {
                    PopoutComponentDetail PocComponentForAll;
                    if (i == 0)
                    {
                        PocComponentForAll = (PopoutComponentDetail)MaxDetailPage.Children[i];
                        PocComponentForAll.TitleLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        PocComponentForAll.CurrentLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        PocComponentForAll.MaxLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        PocComponentForAll.MinLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                        PocComponentForAll.DetailBackground.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                    }
                    else
                    {
                        PocComponentForAll = (PopoutComponentDetail)MaxDetailPage.Children[i];
                        PocComponentForAll.TitleLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["FontColorBlack"];
                        PocComponentForAll.CurrentLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["FontColorBlack"];
                        PocComponentForAll.MaxLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["FontColorBlack"];
                        PocComponentForAll.MinLB.Foreground = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["FontColorBlack"];
                        if (i %2 == 0)
                            PocComponentForAll.DetailBackground.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BarColor238"];
                        else
                            PocComponentForAll.DetailBackground.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["BackgroundColor"];
                    }
                }
                // The loop checks i == 0, so only the header background is refreshed when the
                // accent changes; the striped rows never use the accent brush.
                AccentColorActionBucket.PushAction(this, () => {

                    for (int i = 0; i < MaxDetailPage.Children.Count; i++)
                    {
                        if (i == 0)
                        {
                            PopoutComponentDetail PocComponentForAll = (PopoutComponentDetail)MaxDetailPage.Children[i];
                            PocComponentForAll.DetailBackground.Background = (System.Windows.Media.SolidColorBrush)Application.Current.Resources["AccentColorBrush"];
                        }
                    }
                });
                }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }

        }


        /// <summary>
        /// Sizes the expanded panel at 32 per row, header included, plus the 38 margin. Example: a
        /// CPU detail panel with 4 entries has 1 header + 5 temperature rows + 4 other rows = 10
        /// rows, so the height is 10 × 32 + 38 = 358. The value is also stored so that reopening
        /// after a collapse restores it, which means rows added later need another call.
        /// </summary>
        private void PopComponentHeight()
        {

            try
            {
                int totalLine = MaxDetailPage.Children.Count;
                    totalLine *= 32;
                _popUpComponentMaxHeight = totalLine + _popUpComponenMaxHeightMargin;
                PopComponent.Height = _popUpComponentMaxHeight;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Adds the detail-mode header row with resource captions for the component, current, max
        /// and min columns, and pushes it into both _allContentBar and MaxDetailPage. The same four
        /// lookups are registered with LanguageActionBucket, keyed on the row. It must be the first
        /// row added, because the update methods treat index 0 as the header.
        /// </summary>
        private void BuildTitleBar()
        {
            try
            {
                PopoutComponentDetail title = new PopoutComponentDetail();
                title.TitleLB.Content = MainWindow.MyresourceManager.GetString("Component", MainWindow.MycultureInfo);
                title.CurrentLB.Content = MainWindow.MyresourceManager.GetString("Current", MainWindow.MycultureInfo);
                title.MaxLB.Content = MainWindow.MyresourceManager.GetString("Max1", MainWindow.MycultureInfo);
                title.MinLB.Content = MainWindow.MyresourceManager.GetString("Min1", MainWindow.MycultureInfo);
                _allContentBar.Add(title);
                MaxDetailPage.Children.Add(title);
                LanguageActionBucket.PushAction(title, () => {
                    title.TitleLB.Content = MainWindow.MyresourceManager.GetString("Component", MainWindow.MycultureInfo);
                    title.CurrentLB.Content = MainWindow.MyresourceManager.GetString("Current", MainWindow.MycultureInfo);
                    title.MaxLB.Content = MainWindow.MyresourceManager.GetString("Max1", MainWindow.MycultureInfo);
                    title.MinLB.Content = MainWindow.MyresourceManager.GetString("Min1", MainWindow.MycultureInfo);
                });
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Spec-mode header. Only the component caption comes from the resources and the current
        /// caption is blanked; MaxLB and MinLB keep whatever the row template gives them. There is
        /// no try/catch here, so a failure reaches the constructor's catch and stops the whole
        /// build.
        /// </summary>
        private void BuildSpecTitleBar()
        {
            PopoutComponentDetail title = new PopoutComponentDetail();
            title.TitleLB.Content = MainWindow.MyresourceManager.GetString("Component", MainWindow.MycultureInfo);
            title.CurrentLB.Content = "";
            _allContentBar.Add(title);
            MaxDetailPage.Children.Add(title);
            LanguageActionBucket.PushAction(title, () => {
                title.TitleLB.Content = MainWindow.MyresourceManager.GetString("Component", MainWindow.MycultureInfo);
            });
        }

        /// <summary>
        /// Detail-mode assembly for the CPU, and the order of steps matters. The header must come
        /// first so the indexes line up, the rows must exist before colouring and sizing, and
        /// UpdateCpuData comes last because it writes into rows by index. The other Build…Component
        /// methods below repeat this sequence.
        /// </summary>
        private void BuildCpuComponent(MyComputer data)
        {
            try
            {
                BuildTitleBar();
                CreateCpuAllBar(data);
                SetBackgroundAndForegroubdColor();
                PopComponentHeight();
                UpdateCpuData(data);

            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same sequence for the GPU. The first reading comes from GPU index 0; later calls to
        /// UpdateGpuData may pass another index.
        /// </summary>
        private void BuildGpuComponent(MyComputer data)
        {
            try
            {
                BuildTitleBar();
                CreateGpuAllBar();
                SetBackgroundAndForegroubdColor();
                PopComponentHeight();
                UpdateGpuData(data, 0);

            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same sequence for the motherboard. CreateMBAllBar sizes its rows from the voltage and
        /// temperature arrays, and UpdatMbData needs arrays of the same lengths to land in the
        /// right rows.
        /// </summary>
        private void BuildMbComponent(MyComputer data)
        {
            try
            {
                BuildTitleBar();
                CreateMBAllBar(data);
                SetBackgroundAndForegroubdColor();
                PopComponentHeight();
                UpdatMbData(data);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same sequence for memory. The three rows are fixed, so data is only needed when filling
        /// in values.
        /// </summary>
        private void BuildRAMComponent(MyComputer data)
        {
            try
            {
                BuildTitleBar();
                CreateRamAllbar();
                SetBackgroundAndForegroubdColor();
                PopComponentHeight();
                UpdateRamData(data);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same sequence for drives, with one row per entry in data.HDDs.
        /// </summary>
        private void BuildHddComponent(MyComputer data)
        {
            try
            {
                BuildTitleBar();
                CreateHddAllBar(data);
                SetBackgroundAndForegroubdColor();
                PopComponentHeight();
                UpdateHddData(data);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same sequence for the two network rows; this component exists only in detail mode.
        /// </summary>
        private void BuildNetComponent(MyComputer data)
        {
            try
            {
                BuildTitleBar();
                CreateNetAllBar();
                SetBackgroundAndForegroubdColor();
                PopComponentHeight();
                UpdateNetData(data);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Adds 1 + CPUs.Length temperature rows (the average, then one per entry), followed by
        /// four unkeyed rows for clock, multiplier, bus speed and voltage, then sizes the min/max
        /// arrays to the final row count. Example: with 4 entries the list holds the header at 0,
        /// the average at 1, per-entry rows at 2–5, clock at 6, multiplier at 7, bus speed at 8 and
        /// voltage at 9, and both arrays get length 10. UpdateCpuData relies on exactly this
        /// layout.
        /// </summary>
        private void CreateCpuAllBar(MyComputer data)
        {
            try
            {
                // The loop runs Length + 1 times. Pass 0 builds the average row, and pass i from 1
                // upward builds the row labelled with core number i, so the labels count from 1.
                for (int i = 0; i < data.CPUs.Length + 1; i++)
                {
                    PopoutComponentDetail temp = new PopoutComponentDetail();
                    if (i == 0)
                    {
                        temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Average", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo);//"Average Temperature";
                        LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Average", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo); });
                    }
                    else
                    {
                        // The loop variable is copied because a C# for-loop variable is shared by
                        // all iterations. Without the copy, every refresh callback would read its
                        // final value, CPUs.Length + 1.
                        int coreIndex = i;
                        temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("CORE", MainWindow.MycultureInfo) + " " + i + " " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo);//"Core " + i +" Temperature";
                        LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("CORE", MainWindow.MycultureInfo) + " " + coreIndex + " " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo); });
                    }
                    _allContentBar.Add(temp);
                    MaxDetailPage.Children.Add(temp);
                }
            

            // These four rows carry no TitleLB.Name key; UpdateCpuData finds them purely by
            // position after the per-entry rows.
            for (int i = 0; i < 4; i++)
            {
                PopoutComponentDetail other = new PopoutComponentDetail();
                switch (i)
                {
                    case 0:
                        other.TitleLB.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo);// "Core Clock";
                        LanguageActionBucket.PushAction(other, () => { other.TitleLB.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo); });
                        break;
                    case 1:
                        other.TitleLB.Content = MainWindow.MyresourceManager.GetString("Multiplier", MainWindow.MycultureInfo);// "Multiplier";
                        LanguageActionBucket.PushAction(other, () => { other.TitleLB.Content = MainWindow.MyresourceManager.GetString("Multiplier", MainWindow.MycultureInfo); });
                        break;
                    case 2:
                        other.TitleLB.Content = MainWindow.MyresourceManager.GetString("BusSpeed", MainWindow.MycultureInfo);// "Bus Speed";
                        LanguageActionBucket.PushAction(other, () => { other.TitleLB.Content = MainWindow.MyresourceManager.GetString("BusSpeed", MainWindow.MycultureInfo); });
                        break;
                    case 3:
                        other.TitleLB.Content = MainWindow.MyresourceManager.GetString("Voltage", MainWindow.MycultureInfo)+" (VID)";// "Voltage (VID)";
                        LanguageActionBucket.PushAction(other, () => { other.TitleLB.Content = MainWindow.MyresourceManager.GetString("Voltage", MainWindow.MycultureInfo) + " (VID)"; });
                        break;
                }
                _allContentBar.Add(other);
                MaxDetailPage.Children.Add(other);
            }
            // The arrays are allocated only after all rows are added, so every row index, header
            // included, has a slot. Each slot starts at 0, which UpdateMaxAndMinData treats as
            // empty.
            _maxValue = new double[_allContentBar.Count];
            _minValue = new double[_allContentBar.Count];
        }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Averages Temperature over every entry in data.CPUs and rounds the result to two
        /// decimals. Example: 40, 42, 45 and 47 sum to 174, and 174 / 4 = 43.5. An empty array
        /// divides 0 by 0 in double arithmetic and yields NaN. On an exception the error is posted,
        /// also passed to ErrorXMLProcess, and the partial sum gathered so far is returned.
        /// </summary>
        private double CaculateCpuAverageTemp(MyComputer data)
        {
            double average = 0;
            try
            {
                for (int i = 0; i < data.CPUs.Length; i++)
                {
                    average += data.CPUs[i].Temperature;
                }
                average = Math.Round(average / data.CPUs.Length, 2);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
                ErrorXMLProcess.ExceptionForClient(e);
            }
            return average;
        }

        /// <summary>
        /// Tracks the extremes for one row and refreshes its max and min labels. Because a stored 0
        /// counts as empty, the first reading fills both: readings of 45 then 50 move max from 45
        /// to 50 and leave min at 45. Values sent with the literal unit "°C" are stored raw and
        /// converted only for display, through DegreeValue and DegreeUnit. Any other unit string is
        /// shown exactly as passed.
        /// </summary>
        private void UpdateMaxAndMinData(int index , PopoutComponentDetail whichDetail, double currentData, string unit)
        {
            try
            {
                // A genuine reading of 0 is stored but still looks empty, so the next reading
                // replaces it on both sides. After ResetMaxAndMinValue, the −100000 and 100000
                // sentinels let any ordinary reading win.
                if (_maxValue[index] < currentData || _maxValue[index] == 0)
                {
                    _maxValue[index] = currentData;
                    if(unit != "°C")
                        whichDetail.MaxLB.Content = CommonMethod.IsDataExist(_maxValue[index],unit);
                    else
                        whichDetail.MaxLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(_maxValue[index]), CommonMethod.DegreeUnit());
                }
                if (_minValue[index] > currentData || _minValue[index] == 0)
                {
                    _minValue[index] = currentData;
                    if (unit != "°C")
                        whichDetail.MinLB.Content = CommonMethod.IsDataExist(_minValue[index], unit);
                    else
                        whichDetail.MinLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(_minValue[index]), CommonMethod.DegreeUnit());
                }
                // Temperature labels are rewritten on every call, not only when an extreme
                // changes, so they follow what DegreeValue and DegreeUnit return now even when the
                // stored raw values stay the same.
                if(unit == "°C")
                {
                    whichDetail.MaxLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(_maxValue[index]), CommonMethod.DegreeUnit());
                    whichDetail.MinLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(_minValue[index]), CommonMethod.DegreeUnit());
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Refreshes the CPU rows by position, using the layout from CreateCpuAllBar. Index 1 gets
        /// the average, indexes 2 to CPUs.Length + 1 get the per-entry temperatures, and the next
        /// four get clock, multiplier, bus speed and voltage, all taken from CPUs[0]. The number of
        /// entries must match the count used at creation. If it doesn't, readings shift into other
        /// rows or the index runs past the list and the catch ends the pass.
        /// </summary>
        public void UpdateCpuData(MyComputer data)
        {
            try
            {
                double averageTemp = CaculateCpuAverageTemp(data);
                _allContentBar[1].CurrentLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(averageTemp), CommonMethod.DegreeUnit());
                UpdateMaxAndMinData(1, _allContentBar[1], averageTemp, "°C");
                // A start index of 2 skips both the header and the average row.
                int startIndex = 2;
                for (int i = startIndex; i < data.CPUs.Length + startIndex; i++)
                {
                    _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(data.CPUs[i - startIndex].Temperature), CommonMethod.DegreeUnit());
                    UpdateMaxAndMinData(i, _allContentBar[i], data.CPUs[i - startIndex].Temperature, "°C");
                }

                // Example: with 4 entries, otherIndex = 4 + 2 = 6, so the clock goes to row 6 and
                // the voltage to row 9.
                int otherIndex = data.CPUs.Length + startIndex;
                // The clock is rounded to two decimals before it is both shown and recorded, so
                // the label and the extremes use the same value.
                _allContentBar[otherIndex].CurrentLB.Content = CommonMethod.IsDataExist(Math.Round(data.CPUs[0].Clock, 2), " MHz");
                UpdateMaxAndMinData(otherIndex, _allContentBar[otherIndex], Math.Round(data.CPUs[0].Clock, 2), " MHz");
                // The first two characters of Multiplier are dropped before parsing. double.Parse
                // uses the current culture, and a string it cannot read throws, which skips the
                // bus speed and voltage rows for this pass.
                _allContentBar[otherIndex + 1].CurrentLB.Content = CommonMethod.IsDataExist(double.Parse(data.CPUs[0].Multiplier.Remove(0, 2)), "x ");
                UpdateMaxAndMinData(otherIndex + 1, _allContentBar[otherIndex + 1], double.Parse(data.CPUs[0].Multiplier.Remove(0, 2)), "x ");
                _allContentBar[otherIndex + 2].CurrentLB.Content = CommonMethod.IsDataExist(double.Parse(data.CPUs[0].BusSpeed), " MHz");
                UpdateMaxAndMinData(otherIndex + 2, _allContentBar[otherIndex + 2], double.Parse(data.CPUs[0].BusSpeed), " MHz");
                _allContentBar[otherIndex + 3].CurrentLB.Content = CommonMethod.IsDataExist(double.Parse(data.CPUs[0].CoreVoltage), " V");
                UpdateMaxAndMinData(otherIndex + 3, _allContentBar[otherIndex + 3], double.Parse(data.CPUs[0].CoreVoltage), " V");
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Adds four GPU rows and tags each TitleLB.Name with a fixed key. UpdateGpuData switches
        /// on that key, so these rows can be reordered as long as the keys still match its case
        /// labels. The arrays end with 5 slots, counting the header.
        /// </summary>
        private void CreateGpuAllBar()
        {
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    PopoutComponentDetail all = new PopoutComponentDetail();
                    switch (i)
                    {
                        case 0:
                            all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo);// "Temperature";
                            all.TitleLB.Name = "Temperature";
                            LanguageActionBucket.PushAction(all, () => { all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo); });
                            break;
                        case 1:
                            all.TitleLB.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo);// "Core Clock";
                            all.TitleLB.Name = "CoreClock";
                            LanguageActionBucket.PushAction(all, () => { all.TitleLB.Content = MainWindow.MyresourceManager.GetString("CoreClock", MainWindow.MycultureInfo); });
                            break;
                        case 2:
                            all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Memory", MainWindow.MycultureInfo);// "Memory";
                            all.TitleLB.Name = "Memory";
                            LanguageActionBucket.PushAction(all, () => { all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Memory", MainWindow.MycultureInfo); });
                            break;
                        case 3:
                            all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo) +" "+ MainWindow.MyresourceManager.GetString("Speed3", MainWindow.MycultureInfo);// "Fan Speed";
                            all.TitleLB.Name = "FanSpeed";
                            LanguageActionBucket.PushAction(all, () => { all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed3", MainWindow.MycultureInfo); });
                            break;
                    }
                    _allContentBar.Add(all);
                    MaxDetailPage.Children.Add(all);
                }
            _maxValue = new double[_allContentBar.Count];
            _minValue = new double[_allContentBar.Count];
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

    

        /// <summary>
        /// Walks every row after the header and fills it, according to its key, from the GPU at
        /// whichGpu; rows with an unknown key are left alone. Clocks are rounded to two decimals,
        /// with halves rounded away from zero rather than to even. Fan speed uses only the first
        /// fan. An out-of-range whichGpu or an empty fan list throws, and the rows not yet reached
        /// keep their old values.
        /// </summary>
        public void UpdateGpuData(MyComputer data , int whichGpu)
        {
            try
            {
                for (int i = 1; i < _allContentBar.Count; i++)
                {
                    switch (_allContentBar[i].TitleLB.Name.ToString())
                    {
                        case "Temperature":
                            // The temperature is passed raw with the "°C" unit, so its extremes
                            // are kept raw and converted only for display.
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(data.GPUs[whichGpu].Temperature), CommonMethod.DegreeUnit());
                            UpdateMaxAndMinData(i, _allContentBar[i], data.GPUs[whichGpu].Temperature, "°C");
                            break;
                        case "CoreClock":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(Math.Round(data.GPUs[whichGpu].CoreClock, 2,MidpointRounding.AwayFromZero), " MHz");
                            UpdateMaxAndMinData(i, _allContentBar[i], Math.Round(data.GPUs[whichGpu].CoreClock, 2, MidpointRounding.AwayFromZero), " MHz");
                            break;
                        case "Memory":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(Math.Round(data.GPUs[whichGpu].MemoryClock, 2, MidpointRounding.AwayFromZero), " MHz");
                            UpdateMaxAndMinData(i, _allContentBar[i], Math.Round(data.GPUs[whichGpu].MemoryClock, 2, MidpointRounding.AwayFromZero), " MHz");
                            break;
                        case "FanSpeed":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(data.GPUs[whichGpu].GpuFan[0].Speed, " RPM");
                            UpdateMaxAndMinData(i, _allContentBar[i], data.GPUs[whichGpu].GpuFan[0].Speed, " RPM");
                            break;

                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Builds the motherboard rows from the data: one per voltage name, one per temperature
        /// reading and a single fan row. Example: 3 voltage names and 2 temperatures give voltage
        /// rows at 1–3, temperature rows at 4–5 and the fan row at 6, with arrays of length 7.
        /// Voltage titles come straight from the data and get no LanguageActionBucket action.
        /// </summary>
        private void CreateMBAllBar(MyComputer data)
        {
            try
            {
                for (int i = 0; i < data.MainBoard.VoltageName.Length; i++)
                {
                    PopoutComponentDetail all = new PopoutComponentDetail();
                    all.TitleLB.Content = data.MainBoard.VoltageName[i];
                    _allContentBar.Add(all);
                    MaxDetailPage.Children.Add(all);
                }
                for (int i = 0; i < data.MainBoard.Temperature.Length; i++)
                {
                    // Copied so each refresh callback keeps its own sensor number instead of the
                    // shared loop variable. Titles count from 1 and the number is appended with no
                    // space after the resource text.
                    int sensorIndex = i;
                    PopoutComponentDetail allTemp = new PopoutComponentDetail();
                    allTemp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo) + (i + 1);
                    _allContentBar.Add(allTemp);
                    MaxDetailPage.Children.Add(allTemp);
                    LanguageActionBucket.PushAction(allTemp, () => { allTemp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo) + (sensorIndex + 1); });
                }

                PopoutComponentDetail FanSpeed = new PopoutComponentDetail();
                FanSpeed.TitleLB.Content = (MainWindow.MyresourceManager.GetString("Fans", MainWindow.MycultureInfo) + " RPM");
                _allContentBar.Add(FanSpeed);
                MaxDetailPage.Children.Add(FanSpeed);
                // The arrays are allocated once all rows exist. The fan row's refresh action is
                // registered after that, which does not affect the layout.
                _maxValue = new double[_allContentBar.Count];
                _minValue = new double[_allContentBar.Count];
                LanguageActionBucket.PushAction(FanSpeed, () => { FanSpeed.TitleLB.Content = (MainWindow.MyresourceManager.GetString("Fans", MainWindow.MycultureInfo) + " RPM"); });
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Fills the motherboard rows by position, in the order CreateMBAllBar used: voltages from
        /// index 1, temperatures from startIndex2 and the fan at startIndex3. VoltageValue holds
        /// strings parsed with double.Parse and needs at least as many entries as VoltageName.
        /// Example: 3 voltages and 2 temperatures give startIndex2 = 1 + 3 = 4 and startIndex3 = 4
        /// + 2 = 6.
        /// </summary>
        public void UpdatMbData(MyComputer data)
        {
            try
            {
                int startIndex = 1;
                for (int i = startIndex; i < data.MainBoard.VoltageName.Length + startIndex; i++)
                {
                    _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(double.Parse(data.MainBoard.VoltageValue[i - startIndex]), " V");
                    UpdateMaxAndMinData(i, _allContentBar[i], double.Parse(data.MainBoard.VoltageValue[i - startIndex]), " V");
                }

                int startIndex2 = startIndex + data.MainBoard.VoltageName.Length;

                for (int i = startIndex2; i < data.MainBoard.Temperature.Length + startIndex2; i++)
                {
                    // Here the temperature is converted with DegreeValue before being handed over,
                    // and the unit passed is DegreeUnit(). The extremes are therefore kept as
                    // converted values, and UpdateMaxAndMinData picks its branch by comparing this
                    // unit string with "°C".
                    _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(data.MainBoard.Temperature[i - startIndex2]), CommonMethod.DegreeUnit());
                    UpdateMaxAndMinData(i, _allContentBar[i], CommonMethod.DegreeValue(data.MainBoard.Temperature[i - startIndex2]), CommonMethod.DegreeUnit());
                }

                int startIndex3 = startIndex2 + data.MainBoard.Temperature.Length;
                // Only the first fan is read. An empty Fans array throws, and the catch ends the
                // pass after the temperatures.
                _allContentBar[startIndex3].CurrentLB.Content = CommonMethod.IsDataExist(Math.Round(data.MainBoard.Fans[0].Speed,2), " RPM");
                UpdateMaxAndMinData(startIndex3, _allContentBar[startIndex3], Math.Round(data.MainBoard.Fans[0].Speed, 2), " RPM");
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Adds three fixed rows keyed Frequency, Load and Voltage. These rows do not depend on the
        /// data, so the method takes none; the arrays get 4 slots, counting the header.
        /// </summary>
        private void CreateRamAllbar()
        {
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    PopoutComponentDetail all = new PopoutComponentDetail();
                    switch (i)
                    {
                        case 0:
                            all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Frequency", MainWindow.MycultureInfo);// "Frequency";
                            all.TitleLB.Name = "Frequency";
                            LanguageActionBucket.PushAction(all, () => { all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Frequency", MainWindow.MycultureInfo); });
                            break;
                        case 1:
                            all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo);// "Load";
                            all.TitleLB.Name = "Load";
                            LanguageActionBucket.PushAction(all, () => { all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo); });
                            break;
                        case 2:
                            all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Voltage", MainWindow.MycultureInfo);// "Voltage";
                            all.TitleLB.Name = "Voltage";
                            LanguageActionBucket.PushAction(all, () => { all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Voltage", MainWindow.MycultureInfo); });
                            break;
                    }
                    _allContentBar.Add(all);
                    MaxDetailPage.Children.Add(all);
                }
            _maxValue = new double[_allContentBar.Count];
            _minValue = new double[_allContentBar.Count];
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        public void UpdateRamData(MyComputer data)
        {
            try
            {
                for (int i = 1; i < _allContentBar.Count; i++)
                {
                    switch (_allContentBar[i].TitleLB.Name.ToString())
                    {
                        case "Frequency":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(double.Parse(data.RAM.Frequency), " MHz");
                            UpdateMaxAndMinData(i, _allContentBar[i], double.Parse(data.RAM.Frequency), " MHz");
                            break;
                        case "Load":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(Math.Round(data.RAM.Load, 2), " %");
                            UpdateMaxAndMinData(i, _allContentBar[i], Math.Round(data.RAM.Load, 2), " %");
                            break;
                        case "Voltage":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(Math.Round(Convert.ToDouble(data.RAM.RamSlot[0].VDD), 2), " V");
                            UpdateMaxAndMinData(i, _allContentBar[i], Math.Round(Convert.ToDouble(data.RAM.RamSlot[0].VDD), 2), " V");
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Adds one row per drive, titled with its name, in data.HDDs order, so drive k sits at
        /// index k + 1. With no drives only the header remains and the arrays have length 1.
        /// </summary>
        private void CreateHddAllBar(MyComputer data)
        {
            try
            {
                for (int i = 0; i < data.HDDs.Length; i++)
                {
                    PopoutComponentDetail all = new PopoutComponentDetail();
                    all.TitleLB.Content = data.HDDs[i].Name;
                    _allContentBar.Add(all);
                    MaxDetailPage.Children.Add(all);
                }
            _maxValue = new double[_allContentBar.Count];
            _minValue = new double[_allContentBar.Count];
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Fills drive temperatures by position, so the drive list must keep the order and length
        /// it had at creation.
        /// </summary>
        public void UpdateHddData(MyComputer data)
        {
            try
            {
                int startIndex = 1;
                for (int i = startIndex; i < data.HDDs.Length + startIndex; i++)
                {
                    // A temperature of exactly 0 is skipped. That row's labels and extremes stay
                    // untouched for this pass, keeping the last value shown or the empty label the
                    // row was built with.
                    if (data.HDDs[i - startIndex].Temperature == 0)
                        continue;
                    _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(CommonMethod.DegreeValue(data.HDDs[i - startIndex].Temperature), CommonMethod.DegreeUnit());
                    UpdateMaxAndMinData(i, _allContentBar[i], data.HDDs[i - startIndex].Temperature, "°C");

                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Adds two rows keyed UploadSpeed and DownloadSpeed, giving arrays of length 3.
        /// </summary>
        private void CreateNetAllBar()
        {
   
                try
                {
                    for (int i = 0; i < 2; i++)
                    {
                        PopoutComponentDetail all = new PopoutComponentDetail();
                        switch (i)
                        {
                            case 0:
                                all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Upload", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed3", MainWindow.MycultureInfo);// "Upload Speed";
                                all.TitleLB.Name = "UploadSpeed";
                                LanguageActionBucket.PushAction(all, () => { all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Upload", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed3", MainWindow.MycultureInfo); });
                                break;
                            case 1:
                                all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Download", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed3", MainWindow.MycultureInfo);// "Download Speed";
                                all.TitleLB.Name = "DownloadSpeed";
                                LanguageActionBucket.PushAction(all, () => { all.TitleLB.Content = MainWindow.MyresourceManager.GetString("Download", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Speed3", MainWindow.MycultureInfo); });
                                break;
                        }
                        _allContentBar.Add(all);
                        MaxDetailPage.Children.Add(all);
                    }
                    _maxValue = new double[_allContentBar.Count];
                    _minValue = new double[_allContentBar.Count];
                }
                catch (Exception e)
                {
                    GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
                }
            
        }


        /// <summary>
        /// The current label is built by plain concatenation rather than CommonMethod.IsDataExist,
        /// so the raw value is shown with " KB/s" whatever it holds. The extremes still go through
        /// UpdateMaxAndMinData as usual.
        /// </summary>
        public void UpdateNetData(MyComputer data)
        {
            try
            {
                for(int i = 1;i < _allContentBar.Count;i++)
                {
                    switch (_allContentBar[i].TitleLB.Name.ToString())
                    {
                        case "UploadSpeed":
                            _allContentBar[i].CurrentLB.Content = data.NetStatus.Upload +" KB/s";
                            UpdateMaxAndMinData(i, _allContentBar[i], data.NetStatus.Upload, " KB/s");
                            break;
                        case "DownloadSpeed":
                            _allContentBar[i].CurrentLB.Content = data.NetStatus.Download + " KB/s";
                            UpdateMaxAndMinData(i, _allContentBar[i], data.NetStatus.Download, " KB/s");
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Spec-mode pair: create the keyed rows, then fill them once. There is no try/catch here
        /// because both callees catch their own exceptions.
        /// </summary>
        private void BuildCpuSpec(MyComputer data)
        {
            CreateCpuSpecBar(data);
            UpdateCpuSpecData(data);
        }

        /// <summary>
        /// Fills the CPU spec rows from CPUs[0], according to each row's key. A row whose key
        /// matches no case is left as built.
        /// </summary>
        public void UpdateCpuSpecData(MyComputer data)
        {
            try
            {
                for (int i = 1; i < _allContentBar.Count; i++)
                {
                    switch (_allContentBar[i].TitleLB.Name.ToString())
                    {
                        case "Model":
                            _allContentBar[i].CurrentLB.Content = data.CPUs[0].Name;
                            break;
                        case "CodeName":
                            _allContentBar[i].CurrentLB.Content = data.CPUs[0].CodeName;
                            break;
                        case "MaxTDP":
                            // ThermalDesignPower is a string; it is parsed and rounded to two
                            // decimals before " W" is appended, so "65" shows as 65 W. A string
                            // that double.Parse rejects throws and stops the remaining rows.
                            double TDP = 0;
                            TDP = double.Parse(data.CPUs[0].ThermalDesignPower);
                            _allContentBar[i].CurrentLB.Content = (Math.Round(TDP , 2).ToString() + " W");
                            break;
                        case "SocketType":
                            _allContentBar[i].CurrentLB.Content = data.CPUs[0].Package;
                            break;
                        case "ManufacturingTechnology":
                            // Puts a space before the unit, so "14nm" becomes "14 nm".
                            _allContentBar[i].CurrentLB.Content = data.CPUs[0].ManufacturingProcess.Replace("nm", " nm");
                            break;
                        case "StockFrequency":
                            // BaseClock is shown as it is, with " MHz" appended and without
                            // IsDataExist.
                            _allContentBar[i].CurrentLB.Content =data.CPUs[0].BaseClock + " MHz";
                            break;
                        case "TurboClock":
                            _allContentBar[i].CurrentLB.Content = data.CPUs[0].MaxClock.ToString();
                            break;
                        default:
                            break;
                    }
                }
            }

            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Creates the twelve keyed GPU spec rows, then fills them from GPU index 0; later calls to
        /// UpdateGpuSpecData may pass another index.
        /// </summary>
        private void BuildGpuSpec(MyComputer data)
        {
            CreateGpuSpecBar(data);
            UpdateGpuSpecData(data, 0);
        }

        /// <summary>
        /// Fills each GPU spec row according to its key, from the GPU at whichGpu. Numeric fields
        /// go through CommonMethod.IsDataExist with their unit; text fields are shown directly.
        /// </summary>
        public void UpdateGpuSpecData(MyComputer data, int whichGpu)
        {
            try
            {
                for (int i = 1; i < _allContentBar.Count; i++)
                {
                    switch (_allContentBar[i].TitleLB.Name.ToString())
                    {
                        case "Model":
                            _allContentBar[i].CurrentLB.Content = data.GPUs[whichGpu].Name;
                            break;
                        case "CodeName":
                            _allContentBar[i].CurrentLB.Content = data.GPUs[whichGpu].CodeName;
                            break;
                        case "MaxTDP":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(data.GPUs[whichGpu].TDP, " W");
                            break;
                        case "MemoryType":
                            _allContentBar[i].CurrentLB.Content = data.GPUs[whichGpu].MemoryType;
                            break;
                        case "ManufacturingTechnology":
                            // A null or empty Technology shows "N/A"; otherwise a space is put
                            // before "nm", as in the CPU sheet.
                            _allContentBar[i].CurrentLB.Content = (data.GPUs[whichGpu].Technology == null || data.GPUs[whichGpu].Technology == "")? "N/A": data.GPUs[whichGpu].Technology.Replace("nm", " nm");
                            break;
                        case "DefaultClock":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(data.GPUs[whichGpu].MaxCoreClock, " MHz");
                            break;
                        case "TurboClock":
                            // A BooseCoreClock of −1 is passed through unchanged. Any other value
                            // is divided by 1000 first, so 1733000 becomes 1733 before " MHz" is
                            // appended.
                            _allContentBar[i].CurrentLB.Content =
                                CommonMethod.IsDataExist(((data.GPUs[whichGpu].BooseCoreClock == -1) ? data.GPUs[whichGpu].BooseCoreClock: data.GPUs[whichGpu].BooseCoreClock/1000d), " MHz");
                            break;
                        case "UnifiedShaders":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(data.GPUs[whichGpu].Shaders,"");
                            break;
                        case "BusWidth":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist(data.GPUs[whichGpu].BusWidth, " bit");
                            break;
                        case "PixelFillrate":
                            // PixelRate, and TextureRate on the next row, are cast to double and
                            // multiplied by 1000 before formatting, so 0.12 becomes 120.
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist((double)data.GPUs[whichGpu].PixelRate * 1000, " GPixel/s");
                            break;
                        case "TextureFillrate":
                            _allContentBar[i].CurrentLB.Content = CommonMethod.IsDataExist((double)data.GPUs[whichGpu].TextureRate * 1000, " GTexel/s");
                            break;
                        case "DriverVersion":
                            _allContentBar[i].CurrentLB.Content = data.GPUs[whichGpu].DriverVersion;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }



        /// <summary>
        /// Creates the four keyed motherboard spec rows, then fills them once.
        /// </summary>
        private void BuildMbSpec(MyComputer data)
        {
            CreateMbSpecBar(data);
            UpdateMbSpecData(data);
        }

        /// <summary>
        /// Splits MainBoard.Name at its first space. The part after it becomes the model; the part
        /// before it, followed by " Technology Co. Ltd.", becomes the manufacturer. Example: the
        /// name "AB CD-1" gives model "CD-1" and manufacturer "AB Technology Co. Ltd.". Chipset and
        /// southbridge are copied as they are.
        /// </summary>
        public void UpdateMbSpecData(MyComputer data)
        {
            try
            {
                for (int i = 1; i < _allContentBar.Count; i++)
                {
                    // This is computed again for every row, though it depends only on the name.
                    // With no space, IndexOf returns −1: Substring(0) shows the whole name as the
                    // model, Substring(0, −1) throws, and the catch then ends the pass before the
                    // chipset and southbridge rows.
                    int whiteSpaceIndex = data.MainBoard.Name.IndexOf(" ");
                    switch (_allContentBar[i].TitleLB.Name.ToString())
                    {
                        case "Model":
                            _allContentBar[i].CurrentLB.Content = data.MainBoard.Name.Substring(whiteSpaceIndex+1);
                            break;
                        case "Manufacturer":
                            _allContentBar[i].CurrentLB.Content = data.MainBoard.Name.Substring(0, whiteSpaceIndex)+" Technology Co. Ltd.";
                            break;
                        case "Chipset":
                            _allContentBar[i].CurrentLB.Content = data.MainBoard.ChipSet;
                            break;
                        case "Southbridge":
                            _allContentBar[i].CurrentLB.Content = data.MainBoard.SouthBridge;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Creates the five keyed memory spec rows, then fills them once.
        /// </summary>
        private void BuildRAMSpec(MyComputer data)
        {
            CreateRamSpecBar(data);
            UpdateRamSpecData(data);
        }

        /// <summary>
        /// Fills the memory spec rows according to each row's key. Manufacturer and type come from
        /// the first slot, and timings join four values with dashes, so 16, 18, 18 and 38 give
        /// 16-18-18-38.
        /// </summary>
        public void UpdateRamSpecData(MyComputer data)
        {
            try
            {
                for (int i = 1; i < _allContentBar.Count; i++)
                {
                    // Total capacity is summed per slot, each Capacity divided by 1024 and rounded
                    // to a whole number first, so two slots of 8192 give 8 + 8 = 16 GB. It is
                    // recomputed for every row, although only the Capacity row uses it.
                    double ConvertGB = 0;
                    for (int j = 0; j < data.RAM.RamSlot.Length; j++)
                        ConvertGB += Math.Round(data.RAM.RamSlot[j].Capacity / (double)1024, 0);
                    switch (_allContentBar[i].TitleLB.Name.ToString())
                    {
                        case "Manufacturer":
                            _allContentBar[i].CurrentLB.Content = data.RAM.RamSlot[0].Manufacturer;
                            break;

                        case "Capacity":
                            _allContentBar[i].CurrentLB.Content = ConvertGB.ToString() + " GB";
                            break;
                        case "DefaultFrequency":
                            _allContentBar[i].CurrentLB.Content = data.RAM.Frequency.ToString()+" MHz";
                            break;
                        case "Type":
                            _allContentBar[i].CurrentLB.Content = data.RAM.RamSlot[0].Type;
                            break;
                        case "Timings":
                            _allContentBar[i].CurrentLB.Content = data.RAM.CASLatency+"-"+ data.RAM.RASToCASDelay+"-"+ data.RAM.RASPrecharge+"-"+data.RAM.TRAS;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Creates the four keyed drive spec rows, then fills them from the drive at index 0.
        /// </summary>
        private void BuildHddSpec(MyComputer data)
        {
            CreateHddSpecBar(data);
            UpdateHddSpecData(data, 0);
        }

        /// <summary>
        /// Fills the drive spec from the drive at whichHdd. The used figure is TotalSpace scaled by
        /// UsedSpace / 100 and rounded to a whole number. Free space is the total, rounded to two
        /// decimals, minus that used figure.
        /// </summary>
        public void UpdateHddSpecData(MyComputer data, int whichHdd)
        {
            try
            {
                // Carries the used figure from the UsedSpace row to the FreeSpace row, so
                // UsedSpace must stay ahead of FreeSpace in CreateHddSpecBar. If it came later,
                // free space would be computed against 0 and show the whole total. Example: a
                // total of 500 and a used figure of 200 give 500 − 200 = 300 GB free.
                double UsedSpace = 0;
                for (int i = 1; i < _allContentBar.Count; i++)
                {
                    switch (_allContentBar[i].TitleLB.Name.ToString())
                    {
                        case "Model":
                            _allContentBar[i].CurrentLB.Content = data.HDDs[whichHdd].Name;
                            break;
                        case "Capacity":
                            _allContentBar[i].CurrentLB.Content = data.HDDs[whichHdd].TotalSpace+ " GB";
                            break;
                        case "UsedSpace":
                            _allContentBar[i].CurrentLB.Content = Math.Round(data.HDDs[whichHdd].TotalSpace*(data.HDDs[whichHdd].UsedSpace/100),0)+ " GB";
                            UsedSpace = Math.Round(data.HDDs[whichHdd].TotalSpace * (data.HDDs[whichHdd].UsedSpace / 100), 0);
                            break;
                        case "FreeSpace":
                            _allContentBar[i].CurrentLB.Content = (Math.Round((double)data.HDDs[whichHdd].TotalSpace,2)-UsedSpace) + " GB";
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Adds six keyed CPU spec rows: model, code name, max TDP, socket, technology and stock
        /// frequency. The min/max arrays are reallocated on every pass, so only their final length
        /// of header + 6 = 7 matters; spec updates do not record extremes.
        /// </summary>
        private void CreateCpuSpecBar(MyComputer data)
        {
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    PopoutComponentDetail temp = new PopoutComponentDetail();
                    switch (i)
                    {
                        case 0:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Model", MainWindow.MycultureInfo);// "Model";
                            temp.TitleLB.Name = "Model";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Model", MainWindow.MycultureInfo); });
                            break;
                        case 1:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("CodeName", MainWindow.MycultureInfo);// "CodeName";
                            temp.TitleLB.Name = "CodeName";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("CodeName", MainWindow.MycultureInfo); });
                            break;
                        case 2:
                            // The resource text and "TDP" are joined without a space.
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Max1", MainWindow.MycultureInfo)+"TDP";// "Max TDP";
                            temp.TitleLB.Name = "MaxTDP";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Max1", MainWindow.MycultureInfo) + "TDP"; });
                            break;
                        case 3:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("SocketType", MainWindow.MycultureInfo);// "Socket type";
                            temp.TitleLB.Name = "SocketType";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("SocketType", MainWindow.MycultureInfo); });
                            break;
                        case 4:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Technology", MainWindow.MycultureInfo);// "Technology";
                            temp.TitleLB.Name = "ManufacturingTechnology";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Technology", MainWindow.MycultureInfo); });
                            break;
                        case 5:
                            // For the en-US culture the title is the fixed text "Stock Frequency";
                            // any other culture uses the Frequency resource. The same test is
                            // repeated inside the refresh callback, so it picks the form matching
                            // the culture at that time.
                            temp.TitleLB.Content = MainWindow.MycultureInfo.Name == "en-US" ? "Stock Frequency" : MainWindow.MyresourceManager.GetString("Frequency", MainWindow.MycultureInfo);// "Stock Frequency";
                            temp.TitleLB.Name = "StockFrequency";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MycultureInfo.Name == "en-US" ? "Stock Frequency" : MainWindow.MyresourceManager.GetString("Frequency", MainWindow.MycultureInfo); });
                            break;
                    }
                    _allContentBar.Add(temp);
                    MaxDetailPage.Children.Add(temp);
                    _maxValue = new double[_allContentBar.Count];
                    _minValue = new double[_allContentBar.Count];
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Adds twelve keyed GPU spec rows in display order. A row is filled only if its key
        /// matches a case label in UpdateGpuSpecData, and the arrays end with header + 12 = 13
        /// slots.
        /// </summary>
        private void CreateGpuSpecBar(MyComputer data)
        {
            try
            {
                for (int i = 0; i < 12; i++)
                {
                    PopoutComponentDetail temp = new PopoutComponentDetail();
                    switch (i)
                    {
                        case 0:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Model", MainWindow.MycultureInfo);// "Model";
                            temp.TitleLB.Name = "Model";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Model", MainWindow.MycultureInfo); });
                            break;
                        case 1:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("CodeName", MainWindow.MycultureInfo);// "CodeName";
                            temp.TitleLB.Name = "CodeName";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("CodeName", MainWindow.MycultureInfo); });
                            break;
                        case 2:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Max1", MainWindow.MycultureInfo) + "TDP";// "Max TDP";
                            temp.TitleLB.Name = "MaxTDP";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Max1", MainWindow.MycultureInfo) + "TDP"; });
                            break;
                        case 3:
                            // Joins the Memory and Type2 resources with a space; the RAM sheet's
                            // type row uses the same Type2 key.
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Memory", MainWindow.MycultureInfo) +" "+ MainWindow.MyresourceManager.GetString("Type2", MainWindow.MycultureInfo);// "Memory Type";
                            temp.TitleLB.Name = "MemoryType";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Memory", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Type2", MainWindow.MycultureInfo); });
                            break;
                        case 4:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Technology", MainWindow.MycultureInfo);// "Technology";
                            temp.TitleLB.Name = "ManufacturingTechnology";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Technology", MainWindow.MycultureInfo); });
                            break;
                        case 5:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("DefaultClock", MainWindow.MycultureInfo);// "Default Clock";
                            temp.TitleLB.Name = "DefaultClock";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("DefaultClock", MainWindow.MycultureInfo); });
                            break;
                        case 6:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("TurboClock", MainWindow.MycultureInfo);// "Turbo Clock";
                            temp.TitleLB.Name = "TurboClock";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("TurboClock", MainWindow.MycultureInfo); });
                            break;
                        case 7:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("UnifiedShaders", MainWindow.MycultureInfo);// "Unified Shaders";
                            temp.TitleLB.Name = "UnifiedShaders";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("UnifiedShaders", MainWindow.MycultureInfo); });
                            break;
                        case 8:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("BusWidth", MainWindow.MycultureInfo);// "Bus Width";
                            temp.TitleLB.Name = "BusWidth";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("BusWidth", MainWindow.MycultureInfo); });
                            break;
                        case 9:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("PixelFillrate", MainWindow.MycultureInfo);// "Pixel Fillrate";
                            temp.TitleLB.Name = "PixelFillrate";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("PixelFillrate", MainWindow.MycultureInfo); });
                            break;
                        case 10:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("TextureFillrate", MainWindow.MycultureInfo);// "Texture Fillrate";
                            temp.TitleLB.Name = "TextureFillrate";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("TextureFillrate", MainWindow.MycultureInfo); });
                            break;
                        case 11:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("DriverVersion", MainWindow.MycultureInfo);// "Driver Version";
                            temp.TitleLB.Name = "DriverVersion";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("DriverVersion", MainWindow.MycultureInfo); });
                            break;
                    }
                    _allContentBar.Add(temp);
                    MaxDetailPage.Children.Add(temp);
                    _maxValue = new double[_allContentBar.Count];
                    _minValue = new double[_allContentBar.Count];
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Adds four keyed rows (model, manufacturer, chipset and southbridge) matching the cases
        /// in UpdateMbSpecData; the arrays end with 5 slots.
        /// </summary>
        private void CreateMbSpecBar(MyComputer data)
        {
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    PopoutComponentDetail temp = new PopoutComponentDetail();
                    switch (i)
                    {
                        case 0:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Model", MainWindow.MycultureInfo);// "Model";
                            temp.TitleLB.Name = "Model";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Model", MainWindow.MycultureInfo); });
                            break;
                        case 1:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Manufacturer", MainWindow.MycultureInfo);// "Manufacturer";
                            temp.TitleLB.Name = "Manufacturer";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Manufacturer", MainWindow.MycultureInfo); });
                            break;
                        case 2:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Chipset", MainWindow.MycultureInfo);// "Chipset";
                            temp.TitleLB.Name = "Chipset";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Chipset", MainWindow.MycultureInfo); });
                            break;
                        case 3:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Southbridge", MainWindow.MycultureInfo);// "Southbridge";
                            temp.TitleLB.Name = "Southbridge";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Southbridge", MainWindow.MycultureInfo); });
                            break;
                    }
                    _allContentBar.Add(temp);
                    MaxDetailPage.Children.Add(temp);
                    _maxValue = new double[_allContentBar.Count];
                    _minValue = new double[_allContentBar.Count];
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Adds five keyed rows in the order manufacturer, capacity, default frequency, type and
        /// timings. The type row takes its title from the Type2 resource but is keyed Type, which
        /// is what UpdateRamSpecData matches.
        /// </summary>
        private void CreateRamSpecBar(MyComputer data)
        {
            try
            {
                for (int i = 0; i < 5; i++)
                {
                    PopoutComponentDetail temp = new PopoutComponentDetail();
                    switch (i)
                    {
                        case 0:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Manufacturer", MainWindow.MycultureInfo);// "Manufacturer";
                            temp.TitleLB.Name = "Manufacturer";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Manufacturer", MainWindow.MycultureInfo); });
                            break;
                        case 1:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Capacity", MainWindow.MycultureInfo);// "Capacity";
                            temp.TitleLB.Name = "Capacity";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Capacity", MainWindow.MycultureInfo); });
                            break;
                        case 2:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("DefaultFrequency", MainWindow.MycultureInfo);// "Default Frequency";
                            temp.TitleLB.Name = "DefaultFrequency";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("DefaultFrequency", MainWindow.MycultureInfo); });
                            break;
                        case 3:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Type2", MainWindow.MycultureInfo);//Type
                            temp.TitleLB.Name = "Type";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Type2", MainWindow.MycultureInfo); });
                            break;
                        case 4:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Timings", MainWindow.MycultureInfo);// "Timings";
                            temp.TitleLB.Name = "Timings";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Timings", MainWindow.MycultureInfo); });
                            break;
                    }
                    _allContentBar.Add(temp);
                    MaxDetailPage.Children.Add(temp);
                    _maxValue = new double[_allContentBar.Count];
                    _minValue = new double[_allContentBar.Count];
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Adds four keyed rows. The Used and Free rows are keyed UsedSpace and FreeSpace, and
        /// their order decides when the used figure is ready in UpdateHddSpecData.
        /// </summary>
        private void CreateHddSpecBar(MyComputer data)
        {
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    PopoutComponentDetail temp = new PopoutComponentDetail();
                    switch (i)
                    {
                        case 0:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Model", MainWindow.MycultureInfo);// "Model";
                            temp.TitleLB.Name = "Model";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Model", MainWindow.MycultureInfo); });
                            break;
                        case 1:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Capacity", MainWindow.MycultureInfo);// "Capacity";
                            temp.TitleLB.Name = "Capacity";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Capacity", MainWindow.MycultureInfo); });
                            break;
                        case 2:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Used", MainWindow.MycultureInfo);// "Used";
                            temp.TitleLB.Name = "UsedSpace";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Used", MainWindow.MycultureInfo); });
                            break;
                        case 3:
                            temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Free", MainWindow.MycultureInfo);// "Free";
                            temp.TitleLB.Name = "FreeSpace";
                            LanguageActionBucket.PushAction(temp, () => { temp.TitleLB.Content = MainWindow.MyresourceManager.GetString("Free", MainWindow.MycultureInfo); });
                            break;
                    }
                    _allContentBar.Add(temp);
                    MaxDetailPage.Children.Add(temp);
                    _maxValue = new double[_allContentBar.Count];
                    _minValue = new double[_allContentBar.Count];
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Collapses the panel by hiding the row area and shrinking the control to the fixed height
        /// of 41. The rows are only hidden, not removed, so Update calls still write to them.
        /// </summary>
        private void MaxComponentChangeBtn_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MaxFullPage.Visibility = Visibility.Hidden;
            PopComponent.Height = _popUpComponentMinHeight;
        }

        /// <summary>
        /// Expands the panel again to the height stored by PopComponentHeight. If that never ran,
        /// the stored value is 0 and the control gets height 0.
        /// </summary>
        private void MinPage_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MaxFullPage.Visibility = Visibility.Visible;
            PopComponent.Height = _popUpComponentMaxHeight;
        }

        /// <summary>
        /// Clears the statistics for every row after the header. All three value labels show the
        /// ResetStats resource text, and the extremes are set to −100000 and 100000. The next
        /// UpdateMaxAndMinData call therefore replaces both with the first new reading: 45 gives
        /// max 45 and min 45. The arrays must have at least as many slots as _allContentBar has
        /// rows.
        /// </summary>
        public void ResetMaxAndMinValue()
        {
            try
            {
                for(int i =1;i<_allContentBar.Count;i++)
                {
                    // Copied so each callback refreshes its own row rather than reading the shared
                    // loop variable's final value. A new callback keyed on the row is registered
                    // on every call.
                    int index = i;
                    _allContentBar[i].MaxLB.Content = MainWindow.MyresourceManager.GetString("ResetStats", MainWindow.MycultureInfo);
                    _allContentBar[i].MinLB.Content = MainWindow.MyresourceManager.GetString("ResetStats", MainWindow.MycultureInfo);
                    _allContentBar[i].CurrentLB.Content = MainWindow.MyresourceManager.GetString("ResetStats", MainWindow.MycultureInfo);
                    // These sentinels differ from the 0 used at allocation, but
                    // UpdateMaxAndMinData accepts either: any reading above −100000 becomes the
                    // max and any below 100000 becomes the min.
                    _maxValue[i] = -100000;
                    _minValue[i] = 100000;
                    LanguageActionBucket.PushAction(_allContentBar[i], () => {
                        _allContentBar[index].MaxLB.Content = MainWindow.MyresourceManager.GetString("ResetStats", MainWindow.MycultureInfo);
                        _allContentBar[index].MinLB.Content = MainWindow.MyresourceManager.GetString("ResetStats", MainWindow.MycultureInfo);
                        _allContentBar[index].CurrentLB.Content = MainWindow.MyresourceManager.GetString("ResetStats", MainWindow.MycultureInfo);
                    });
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }
    }
    }
