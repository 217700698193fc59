/*
 * Shows a popup that compares a CPU's or GPU's own minimum and maximum temperatures with community
 * figures. UpdateData accepts a component name and starts a background task. It does so at most
 * once per 24 hours, or sooner when the name changes. The task uses a cached reply from
 * DailyStateContext if it is under 24 hours old; otherwise it downloads one from the web API and
 * caches it. Either reply goes through CalculateResault, which moves to the UI thread, hides the
 * loading masks and fills the labels. Until community data has been recorded, UpdateDataWithout
 * fills the same labels from live sensor readings, gated by the two community flags.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using CAMV2.V2_Class;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Telerik.Windows.Controls;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// TemperatureDataPopup.xaml 的互動邏輯
    /// </summary>
    public partial class TemperatureDataPopup : System.Windows.Controls.UserControl
    {
        public bool IfPopupVisible = false;
        //元件名
        public string ComponentName = "";
        //元件idleTemp
        public string IdleTemp = "25°C";
        //元件loadTemp
        public string LoadTemp = "45°C";
        public string BaseOnDataCount = "1000";
        public string CpuOrGpu = "";
        /// <summary>
        /// Device count from the reply's Count field, shown in the BaseCount text; stays "0" until
        /// a reply arrives.
        /// </summary>
        public string PcCount = "0";

        public static string CPUCurrentTmp = "";
        public static string GPUCurrentTmp = "";
        /// <summary>
        /// Starts far in the past so the first UpdateData call always sees more than 24 hours
        /// elapsed and starts a fetch.
        /// </summary>
        private DateTime _updateTime = new DateTime(2000, 1, 1);
        /// <summary>
        /// Shared by every fetch task and passed by ref to CommonMethod.RetryTime to get the wait;
        /// a fetch loop gives up once this is above 30.
        /// </summary>
        private int _retryCount = 0;

        /// <summary>
        /// While true, UpdateDataWithout writes live readings into the labels for that component;
        /// CalculateResault clears it.
        /// </summary>
        private bool IsCpuCommunityNull = true;
        private bool IsGpuCommunityNull = true;

        public TemperatureDataPopup()
        {
            this.InitializeComponent();
        }

        public void Popup_Closed(object sender, EventArgs e)
        {
        }

        public void Popup_Opened(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Names that are empty or "N/A" are ignored, so an undetected device never starts a fetch.
        /// </summary>
        public void UpdateData(string name, string cpuOrGpu, string avgtemperature)
        {
            try
            {
                if (string.IsNullOrEmpty(name) || name == @"N/A")
                    return;
                // Only fills the name when none is known yet; a different later name is taken
                // inside the fetch block instead.
                if (ComponentName == null || ComponentName == "" || ComponentName == @"N/A")
                    DeviceName.Text = ComponentName = name;

                // 限制一天更新一次
                if (!string.IsNullOrEmpty(ComponentName) &&
                    ComponentName != @"N/A" &&
                    ((DateTime.Now - _updateTime).TotalHours > 24 || ComponentName != name))
                {
                    // Reached when 24 hours have passed since _updateTime or the name differs; for
                    // example, a new GPU name fetches at once even an hour after the last fetch.
                    if (ComponentName != name)
                        ComponentName = name;
                    // Stamped before the task starts, so calls that arrive while a fetch is
                    // running do not start another one unless the name changes.
                    _updateTime = DateTime.Now;
                    // Runs off the UI thread; every control update goes through CalculateResault's
                    // Dispatcher call.
                    Task.Run(async () =>
                    {
                        // Set when a pass throws, which makes the loop wait and try again instead
                        // of ending.
                        bool willRetry = false;
                        do
                        {
                            try
                            {
                                var wc = new WebClient();
                                string apiEndpoint = "";

                                //海外登入啟動帶參數會導致Null
                                if (LoginAccountAPI.Account == "" || LoginAccountAPI.Account == null)
                                {
                                    // In a do-while, continue jumps to the while (true) test, so
                                    // this polls every 100 ms until the account is set, without
                                    // touching the retry count.
                                    await Task.Delay(100);
                                    continue;
                                }

                                // Exact match on "Cpu"; any other value, including "Gpu", takes
                                // the GPU branch.
                                if (cpuOrGpu == "Cpu")
                                {
                                    try
                                    {
                                        // Cache entries are keyed by cpuOrGpu plus a suffix, so
                                        // CPU and GPU keep separate time and data entries.
                                        string timeStr = DailyStateContext.Get(cpuOrGpu + "_Time");
                                        if (timeStr != null)
                                        {
                                            // The stored time is UTC (written below) and is
                                            // compared against UtcNow; for example, stored at
                                            // 10:00 and checked at 09:00 the next day gives 23
                                            // hours, so the cache is used.
                                            DateTime timeData = DateTime.Parse(timeStr);
                                            if (DateTime.UtcNow - timeData < TimeSpan.FromHours(24))
                                            {
                                                string processData = DailyStateContext.Get(cpuOrGpu + "_Data");
                                                JObject cachedItem = JObject.Parse(processData);
                                                CalculateResault(cachedItem.Value<string>("UserMinTemp"),
                                                    cachedItem.Value<string>("ComnMinTemp"),
                                                    cachedItem.Value<string>("UserMaxTemp"),
                                                    cachedItem.Value<string>("ComnMaxTemp"),
                                                    cachedItem.Value<string>("Count"),
                                                    name, cpuOrGpu, avgtemperature);
                                                // Leaves the do-while entirely, skipping the
                                                // download.
                                                break;
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // A failed cache read or parse is only logged and falls
                                        // through to a fresh download.
                                        GlobalMessageQueue.PostExceptionMessage("process community temperature fail", e);
                                    }

                                    // The component name goes through CommonMethod.ReplaceSymbols
                                    // before it is placed in the request path.
                                    apiEndpoint =
                                        $"http://camwebapi2.example/nzxtcamapi/v1/computer/cpumaxmintemp/API_KEY_PLACEHOLDER/{LoginAccountAPI.Account}/{CommonMethod.ReplaceSymbols(name)}";
                                    // A network or HTTP failure throws here and reaches the outer
                                    // catch, which triggers a retry.
                                    string webClient = wc.DownloadString(apiEndpoint);
                                    JObject item = JObject.Parse(webClient);
                                    try
                                    {
                                        // Stores the raw JSON string, so the cache path can parse
                                        // it with the same field names.
                                        DailyStateContext.Add(cpuOrGpu + "_Time", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
                                        DailyStateContext.Add(cpuOrGpu + "_Data", webClient);
                                        // A failed cache write is only logged; the downloaded
                                        // values are still shown below.
                                        DailyStateContext.Save(true);
                                    }
                                    catch (Exception e)
                                    {
                                        GlobalMessageQueue.PostExceptionMessage("process community temperature fail", e);
                                    }

                                    // Value<string> yields null for a missing field, and
                                    // CalculateResault's TryParse turns that into 0.
                                    CalculateResault(item.Value<string>("UserMinTemp"), item.Value<string>("ComnMinTemp"),
                                        item.Value<string>("UserMaxTemp"), item.Value<string>("ComnMaxTemp"),
                                        item.Value<string>("Count"), name, cpuOrGpu, avgtemperature);
                                }
                                else
                                {
                                    // Same cache-then-download steps as the CPU branch, using the
                                    // GPU endpoint.
                                    try
                                    {
                                        string timeStr = DailyStateContext.Get(cpuOrGpu + "_Time");
                                        if (timeStr != null)
                                        {
                                            DateTime timeData = DateTime.Parse(timeStr);
                                            if (DateTime.UtcNow - timeData < TimeSpan.FromHours(24))
                                            {
                                                string processData = DailyStateContext.Get(cpuOrGpu + "_Data");
                                                JObject cachedItem = JObject.Parse(processData);
                                                CalculateResault(cachedItem.Value<string>("UserMinTemp"),
                                                    cachedItem.Value<string>("ComnMinTemp"),
                                                    cachedItem.Value<string>("UserMaxTemp"),
                                                    cachedItem.Value<string>("ComnMaxTemp"),
                                                    cachedItem.Value<string>("Count"),
                                                    name, cpuOrGpu, avgtemperature);
                                                break;
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        GlobalMessageQueue.PostExceptionMessage("process community temperature fail", e);
                                    }

                                    apiEndpoint =
                                        $"http://camwebapi2.example/nzxtcamapi/v1/computer/gpumaxmintemp/API_KEY_PLACEHOLDER/{LoginAccountAPI.Account}/{CommonMethod.ReplaceSymbols(name)}";
                                    string webClient = wc.DownloadString(apiEndpoint);
                                    JObject item = JObject.Parse(webClient);
                                    try
                                    {
                                        DailyStateContext.Add(cpuOrGpu + "_Time", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
                                        DailyStateContext.Add(cpuOrGpu + "_Data", webClient);
                                        DailyStateContext.Save(true);
                                    }
                                    catch (Exception e)
                                    {
                                        GlobalMessageQueue.PostExceptionMessage("process community temperature fail", e);
                                    }

                                    CalculateResault(item.Value<string>("UserMinTemp"), item.Value<string>("ComnMinTemp"),
                                        item.Value<string>("UserMaxTemp"), item.Value<string>("ComnMaxTemp"),
                                        item.Value<string>("Count"), name, cpuOrGpu, avgtemperature);
                                }
                            }
                            catch (Exception e)
                            {
                                // Logs the error, then falls through to the wait below.
                                ErrorXMLProcess.ExceptionForClient(e);
                                willRetry = true;
                            }

                            if (!willRetry)
                                break;

                            // Waits between failed passes for the time CommonMethod.RetryTime
                            // computes from the shared counter.
                            await Task.Delay(CommonMethod.RetryTime(ref _retryCount));
                            // Checked after the wait, so the last failed pass still waits before
                            // the loop ends.
                            if (_retryCount > 30)
                                break;
                        } while (true);
                    });
                }

                // Keeps the first kind ever passed; ChangeLanguage uses it for the BaseCount text.
                if (CpuOrGpu == "")
                    CpuOrGpu = cpuOrGpu;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }
        }

        /// <summary>
        /// Takes the reply's temperatures as strings; a parsed value of -1 is treated as missing
        /// and replaced by the caller's avgtemperature. The CpuOrGpu parameter shadows the field of
        /// the same name.
        /// </summary>
        private void CalculateResault(string selfIdle, string commIdle
            , string selfLoad, string commLoad
            , string count, string name, string CpuOrGpu, string avgtemperature)
        {
            // BeginInvoke queues the work on the UI thread without waiting, because this is called
            // from the background fetch task.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Mask.Visibility = Visibility.Hidden;
                Mask2.Visibility = Visibility.Hidden;
                DeviceName.Text = ComponentName = name;
                double idle_self = 0, idle_comm = 0, load_self = 0, load_comm = 0;
                PcCount = count;
                // A failed parse, including a null field, leaves 0, which is then shown as "0°C"
                // rather than the -1 fallback.
                double.TryParse(selfIdle, out idle_self);
                double.TryParse(commIdle, out idle_comm);
                double.TryParse(selfLoad, out load_self);
                double.TryParse(commLoad, out load_comm);
                // Math.Round rounds half to even by default, so 41.6 becomes 42 and 42.5 becomes
                // 42.
                idle_self = Math.Round(idle_self, 0);
                idle_comm = Math.Round(idle_comm, 0);
                load_self = Math.Round(load_self, 0);
                load_comm = Math.Round(load_comm, 0);
                // Clears the CPU flag only for a Cpu reply whose community idle value is not -1;
                // every other case clears the GPU flag.
                if (idle_comm != -1 && CpuOrGpu == "Cpu")
                {
                    IsCpuCommunityNull = false;
                }
                else
                {
                    IsGpuCommunityNull = false;
                }

                // For example, with idle_self -1 and avgtemperature "38", the label reads "38°C".
                SelfAvgIdleTemp.Content = idle_self == -1 ? avgtemperature + "°C" : idle_self.ToString() + "°C";
                CommunityAvgIdleTemp.Content = idle_comm == -1 ? avgtemperature + "°C" : idle_comm.ToString() + "°C";
                SelfAvgLoadTemp.Content = load_self == -1 ? avgtemperature + "°C" : load_self.ToString() + "°C";
                CommunityAvgLoadTemp.Content = load_comm == -1 ? avgtemperature + "°C" : load_comm.ToString() + "°C";
                // Uses the rounded values: self 52 and community 47 give "5°C"; if either side is
                // -1 the difference shows "0°C".
                DifferenceAvgIdleTemp.Content = idle_self == -1 || idle_comm == -1
                    ? "0°C"
                    : Math.Round((idle_self - idle_comm), 0).ToString() + "°C";
                DifferenceAvgLoadTemp.Content = load_self == -1 || load_comm == -1
                    ? "0°C"
                    : Math.Round((load_self - load_comm), 0).ToString() + "°C";
                // Uses the CpuOrGpu parameter here, whereas ChangeLanguage formats the same text
                // with the field.
                BaseCount.Content = string.Format(MainWindow.MyresourceManager.GetString("BasedOnPCsWithTheSame", MainWindow.MycultureInfo), PcCount
                    , CpuOrGpu);
            }));
        }

        /// <summary>
        /// 語系
        /// </summary>
        public void ChangeLanguage()
        {
            // Titles come from the current culture's resources, except the four min and max
            // labels, which stay fixed English text.
            AVGTitle.Content = MainWindow.MyresourceManager.GetString("AVGTEMPS", MainWindow.MycultureInfo);
            SelfAvgIdleTempLabel.Text = "YOUR MIN TEMP";
            CommunityAvgIdleTempLabel.Text = "COMMUNITY MIN TEMP";
            DifferenceAvgIdleTempLabel.Text =
                MainWindow.MyresourceManager.GetString("DIFFERENCEINTEMP", MainWindow.MycultureInfo);
            SelfAvgLoadTempLabel.Text = "YOUR MAX TEMP";
            CommunityAvgLoadTempLabel.Text = "COMMUNITY MAX TEMP";
            DifferenceAvgLoadTempLabel.Text =
                MainWindow.MyresourceManager.GetString("DIFFERENCEINTEMP", MainWindow.MycultureInfo);
            // The day count is always passed as "30".
            BaseTime.Content = string.Format(
                MainWindow.MyresourceManager.GetString("AverageBasedOnPastDays", MainWindow.MycultureInfo), "30");
            // Reuses PcCount and the CpuOrGpu field, so after a language switch the text reflects
            // the last reply received.
            BaseCount.Content = string.Format(
                MainWindow.MyresourceManager.GetString("BasedOnPCsWithTheSame", MainWindow.MycultureInfo), PcCount
                , CpuOrGpu);
            Loading.Content = MainWindow.MyresourceManager.GetString("Loading", MainWindow.MycultureInfo);
        }


        /// <summary>
        /// Fills the labels from a live MyComputer reading while community data for that component
        /// has not been recorded. Both the own and community labels get the same live value, and
        /// the CpuOrGpu parameter shadows the field.
        /// </summary>
        internal void UpdateDataWithout(MyComputer data, string CpuOrGpu)
        {
            try
            {
                if (IsCpuCommunityNull)
                {
                    if (CpuOrGpu == "Cpu")
                    {
                        // An average load above 90 counts as loaded and goes to the max labels;
                        // otherwise it goes to the min labels. For example, loads of 95 and 88
                        // average 91.5 and go to the max labels.
                        if (data.CPUs.Average(a => a.Load) > 90)
                        {
                            // "N0" gives a whole number without the "°C" suffix that
                            // CalculateResault adds.
                            SelfAvgLoadTemp.Content = data.CPUs.Average(a => a.Temperature).ToString("N0");
                            CommunityAvgLoadTemp.Content = data.CPUs.Average(a => a.Temperature).ToString("N0");
                        }
                        else
                        {
                            SelfAvgIdleTemp.Content = data.CPUs.Average(a => a.Temperature).ToString("N0");
                            CommunityAvgIdleTemp.Content = data.CPUs.Average(a => a.Temperature).ToString("N0");
                        }

                        // Only the first pass that finds the mask visible hides it and takes the
                        // first CPU's name; later passes leave the name alone.
                        if (Mask.Visibility != Visibility.Hidden)
                        {
                            Mask.Visibility = Visibility.Hidden;
                            Mask2.Visibility = Visibility.Hidden;
                            DeviceName.Text = ComponentName = data.CPUs[0].Name;
                        }
                    }
                }

                if (IsGpuCommunityNull)
                {
                    if (CpuOrGpu == "Gpu")
                    {
                        // The GPU list is checked for null and empty before averaging, since
                        // Average throws on an empty sequence.
                        if (data.GPUs != null && data.GPUs.Length > 0)
                        {
                            // Uses CoreLoad with the same above-90 rule as the CPU branch.
                            if (data.GPUs.Average(a => a.CoreLoad) > 90)
                            {
                                SelfAvgLoadTemp.Content = data.GPUs.Average(a => a.Temperature).ToString("N0");
                                CommunityAvgLoadTemp.Content = data.GPUs.Average(a => a.Temperature).ToString("N0");
                            }
                            else
                            {
                                SelfAvgIdleTemp.Content = data.GPUs.Average(a => a.Temperature).ToString("N0");
                                CommunityAvgIdleTemp.Content = data.GPUs.Average(a => a.Temperature).ToString("N0");
                            }

                            // Same first-pass mask and name handling as the CPU branch, taking the
                            // first GPU's name.
                            if (Mask.Visibility != Visibility.Hidden)
                            {
                                Mask.Visibility = Visibility.Hidden;
                                Mask2.Visibility = Visibility.Hidden;
                                DeviceName.Text = ComponentName = data.GPUs[0].Name;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Only the stack trace is posted; the labels keep whatever was written before the
                // failure.
                GlobalMessageQueue.PostMessage(e.StackTrace);
            }
        }
    }
}
