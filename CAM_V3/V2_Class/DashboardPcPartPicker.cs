/*
 * Fetches a parts list for a link, accepts it only when its CPU vendor matches the local
 * machine's, and renders the peripheral entries into text blocks. The parsed JSON lives in the
 * static Result, shared by all instances, and is split by its "type" field into static
 * per-category lists. GetPcPartPickerData saves, uploads and then refreshes. The refresh path can
 * also reload Result from a local JSON file or from cloud storage when it is still null. A refresh
 * must run the count, build and print steps in that order, because the count sizes the array the
 * other two fill by a shared index.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using System.Windows.Media;
using System.Windows.Input;
using CAMV2.Core;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls.ChartView;
using CAMV2.Core.XMLRecord;
using CAM;
using CAMV2.Data;
using CAMV2.Hardware.Detect;

namespace CAMV2.V2_Class
{
    public class PcPartPicker
    {
        /// <summary>
        /// Holds at least "success" and a "parts" array whose entries carry "type" and "h2"; it is
        /// null until fetched or loaded.
        /// </summary>
        public static JToken Result = null;
        public const string DataPath = "PcPartPickerData.json";
        public const string DataPath_damaged = "PcPartPickerData_damaged.json";
        public const string DataUplaodType = "PcPartPickerData";
        /// <summary>
        /// Set only after a fetched result passed the vendor check and was saved, uploaded and
        /// refreshed.
        /// </summary>
        public static bool IfGetPcPartPickerDone = false;
        /// <summary>
        /// Per-category slices of Result["parts"], rebuilt by SetPcPartPickerData; only the eight
        /// lists from CpuCooler on are counted and printed.
        /// </summary>
        private static List<JToken> Cpu = new List<JToken>();
        private static List<JToken> MotherBoard = new List<JToken>();
        private static List<JToken> Memory = new List<JToken>();
        private static List<JToken> VideoCard = new List<JToken>();
        private static List<JToken> Storage = new List<JToken>();
        private static List<JToken> CpuCooler = new List<JToken>();
        private static List<JToken> Case = new List<JToken>();
        private static List<JToken> PowerSupply = new List<JToken>();
        private static List<JToken> OpticalDrive = new List<JToken>();
        private static List<JToken> Monitor = new List<JToken>();
        private static List<JToken> KeyBoard = new List<JToken>();
        private static List<JToken> Mouse = new List<JToken>();
        private static List<JToken> HeadPhones = new List<JToken>();


        private StackPanel[] HardwareStackPanel;
        private StackPanel[] BlockStackPanel;
        private TextBlock[] TextBlockLeft;
        private TextBlock[] TextBlockRight;

        /// <summary>
        /// Compares the first local CPU name with the "h2" of the first part typed "CPU". It
        /// returns true when both contain "intel" or both contain "amd", ignoring case, otherwise
        /// false. The two lookups sit outside the try, so an empty local CPU list or a result
        /// without a CPU part throws to the caller.
        /// </summary>
        private bool IfPcPartPickerDataFitLocalData(HardwareStructure.MyComputer data)
        {
            string localCPU = data.CPUs[0].Name;
            string pcpCPU = Result["parts"].Where(a => a["type"].Value<string>() == "CPU").ToList()[0]["h2"].ToString();
            try
            {
                if (localCPU.ToLower().Contains("intel") && pcpCPU.ToLower().Contains("intel"))
                {
                    return true;
                }
                else if (localCPU.ToLower().Contains("amd") && pcpCPU.ToLower().Contains("amd"))
                {
                    return true;
                }

            }
            catch (Exception exp)
            {
                GlobalMessageQueue.PostMessage(exp.StackTrace, MessageType.error);
            }
            return false;
        }

        public void GetPcPartPickerData(HardwareStructure.MyComputer data, string link)
        {

            try
            {
                // The shared Result is replaced before it is checked, so an unsuccessful fetch
                // still overwrites previously loaded data.
                PcPartPicker.Result = PcPartPickerAPI.GetPartsDescribe(link);
                string success = PcPartPicker.Result["success"].ToString();
                // A JSON boolean true converts to the string "True", so only a successful response
                // passes.
                if (success == "True")
                {
                    // A mismatching vendor shows the same invalid-link message as a failed fetch,
                    // and nothing is saved or uploaded.
                    if (IfPcPartPickerDataFitLocalData(data))
                    {
                        // Saves locally first and then uploads under the connected host name, so
                        // both copies hold the result the refresh below renders.
                        XMLProcessHelper.SaveJsonRecord(PcPartPicker.Result, DataPath);
                        AzureCloud.UploadComponentData(PcPartPicker.Result, SetMultipleServer.ConnectToHostName, DataUplaodType);
                        this.ReFreshPcPartPickerData();
                        PcPartPicker.IfGetPcPartPickerDone = true;
                    }
                    else
                        SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.ErrorMessage.Text = MainWindow.MyresourceManager.GetString("PleaseEnterAValidPcpUrl", MainWindow.MycultureInfo);
                }
                else
                {
                    SetGraph2.MainWindow.SpecAllView.ConfigureSpecSection.ErrorMessage.Text = MainWindow.MyresourceManager.GetString("PleaseEnterAValidPcpUrl", MainWindow.MycultureInfo);
                }
            }
            catch (ArgumentNullException)
            {
            }
            catch (Exception exp)
            {
               // An ArgumentNullException is dropped silently above; every other exception goes to
               // the client error handler.
               ErrorXMLProcess.ExceptionForClient(exp);
            }
        }
        /// <summary>
        /// The text blocks are built and filled only when Result is non-null after the count step,
        /// which may itself have loaded it.
        /// </summary>
        public void ReFreshPcPartPickerData()
        {
            try
            {
                // Must come first: it fills the category lists and allocates TextBlockRight, which
                // both calls below index.
                this.SetElementCountForPcPartPicker();
                if (PcPartPicker.Result != null)
                {
                    this.BuildElementForPcPartPicker();
                    this.PrintPcPartPickerData();
                }
            }
            catch (Exception exp)
            {
                ErrorXMLProcess.ExceptionForClient(exp);
            }
        }

        public void SetElementCountForPcPartPicker()
        {
            try
            {
                // Runs only when nothing is loaded yet. The local host reads the saved JSON file,
                // with DataPath_damaged as a second path, while a remote host downloads the same
                // upload type from the configured cloud container.
                if (PcPartPicker.Result == null)
                {
                    if (SetMultipleServer.ConnectToHostName == SetMultipleServer.CamPageRoot.LocalHostName)
                        XMLProcessHelper.LoadJsonRecord<JToken>(ref PcPartPicker.Result, DataPath, DataPath_damaged);
                    else
                        AzureCloud.DownLoadComponentData(SetMultipleAccounts.Default.AzureContainer, ref PcPartPicker.Result, SetMultipleServer.ConnectToHostName, DataUplaodType);
                }
                if (PcPartPicker.Result != null)
                {
                    this.SetPcPartPickerData();
                    // Sums the eight categories that PrintPcPartPickerData walks. For example, 1
                    // cooler, 1 case, 1 power supply, no optical drive, 2 monitors, 1 keyboard, 1
                    // mouse and no headphones gives 7 text blocks, indexed 0 to 6. A category
                    // printed but not counted here would index past the array.
                    this._totalColumns = CpuCooler.Count + Case.Count + PowerSupply.Count + OpticalDrive.Count + Monitor.Count + KeyBoard.Count + Mouse.Count + HeadPhones.Count;
                    // A fresh array of null slots on each call; BuildElementForPcPartPicker must
                    // fill it before printing.
                    this.TextBlockRight = new TextBlock[this._totalColumns];
                }
            }
            catch (Exception exp)
            {
                ErrorXMLProcess.ExceptionForClient(exp);
            }
        }

        public void SetPcPartPickerData()
        {
            try
            {
                // Each list is a new filter over Result["parts"] by exact, case-sensitive type
                // string, across thirteen categories; an entry whose type matches none of them is
                // not shown.
                PcPartPicker.Cpu = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "CPU").ToList();
                PcPartPicker.MotherBoard = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Motherboard").ToList();
                PcPartPicker.Memory = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Memory").ToList();
                PcPartPicker.VideoCard = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Video Card").ToList();
                PcPartPicker.Storage = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Storage").ToList();
                PcPartPicker.CpuCooler = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "CPU Cooler").ToList();
                PcPartPicker.Case = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Case").ToList();
                PcPartPicker.PowerSupply = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Power Supply").ToList();
                PcPartPicker.OpticalDrive = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Optical Drive").ToList();
                PcPartPicker.Monitor = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Monitor").ToList();
                PcPartPicker.KeyBoard = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Keyboard").ToList();
                PcPartPicker.Mouse = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Mouse").ToList();
                PcPartPicker.HeadPhones = PcPartPicker.Result["parts"].Where(a => a["type"].Value<string>() == "Headphones").ToList();
            }
            catch (Exception exp)
            {
                ErrorXMLProcess.ExceptionForClient(exp);
            }
        }

        //***********************Print  out Data*******************     
        private int _totalColumns = 0;
        /// <summary>
        /// Creates one styled text block per counted part. Each is 230 wide and 40 high, enough for
        /// two wrapped lines at size 12, and the height is cut to 20 later for short names.
        /// </summary>
        public void BuildElementForPcPartPicker()
        {
            try
            {
                for (int i = 0; i < this._totalColumns; i++)
                {
                    this.TextBlockRight[i] = new TextBlock();
                    this.TextBlockRight[i].FontSize = 12;
                    this.TextBlockRight[i].Width = 230;
                    this.TextBlockRight[i].Height = 40;
                    // Loads the embedded font by family name from the application's V2Fonts
                    // resource folder.
                    this.TextBlockRight[i].FontFamily = new FontFamily(new Uri("pack://application:,,,/V2Fonts/"), "#Source Sans Pro");
                    TextOptions.SetTextFormattingMode(this.TextBlockRight[i], TextFormattingMode.Display);  // optimize the font 
                    // RGB 51,51,51 is a dark grey.
                    this.TextBlockRight[i].Foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                    this.TextBlockRight[i].TextWrapping = TextWrapping.Wrap;
                    this.TextBlockRight[i].Padding = new Thickness(0, 0, 0, 0);

                }
            }
            catch (Exception exp)
            {
                ErrorXMLProcess.ExceptionForClient(exp);
            }
        }

        private void AddType(string type, TextBlock hardwareS)
        {
            try
            {
              
            }
            catch (Exception exp)
            {
                ErrorXMLProcess.ExceptionForClient(exp);
            }
        }

        /// <summary>
        /// Writes each entry's "h2" into the next text block and advances the caller's counter, so
        /// consecutive calls fill the array back to back.
        /// </summary>
        private void PrintSingleItemData(List<JToken> list, ref int counter)
        {
            try
            {
                for (int i = 0; i < list.Count; i++)
                {
                    this.AddType(list[i]["type"].ToString(), this.TextBlockRight[counter]);
                    this.TextBlockRight[counter].Text = list[i]["h2"].ToString();
                    // A name under 47 characters is treated as fitting on one line and gets height
                    // 20. For example, a 30-character name shrinks to 20 while a 60-character one
                    // keeps 40.
                    if (this.TextBlockRight[counter].Text.ToString().Length < 47)
                        this.TextBlockRight[counter].Height = 20;
                    counter++;
                }
            }
            catch (Exception exp)
            {
                ErrorXMLProcess.ExceptionForClient(exp);
            }
        }

        /// <summary>
        /// The category order here fixes the on-screen order and must cover the same categories
        /// summed in SetElementCountForPcPartPicker.
        /// </summary>
        public void PrintPcPartPickerData()
        {
            try
            {
                // Passed by ref through all eight calls; it ends equal to _totalColumns when
                // Result has not changed since counting.
                int counter = 0;
                this.PrintSingleItemData(PcPartPicker.CpuCooler, ref counter);
                this.PrintSingleItemData(PcPartPicker.Case, ref counter);
                this.PrintSingleItemData(PcPartPicker.PowerSupply, ref counter);
                this.PrintSingleItemData(PcPartPicker.OpticalDrive, ref counter);
                this.PrintSingleItemData(PcPartPicker.Monitor, ref counter);
                this.PrintSingleItemData(PcPartPicker.KeyBoard, ref counter);
                this.PrintSingleItemData(PcPartPicker.Mouse, ref counter);
                this.PrintSingleItemData(PcPartPicker.HeadPhones, ref counter);
            }
            catch (Exception exp)
            {
                ErrorXMLProcess.ExceptionForClient(exp);
            }
        }
    }
}
