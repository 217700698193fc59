/*
 * Builds a drive selector with one page of SMART attribute rows per drive, then refreshes the row
 * text and a short summary on each update. Build makes one scroll page and one selector label per
 * drive, and appends the rows for every drive to a single flat list, so drive k's rows start after
 * all rows of the drives before it. Update walks the drives in the same order with a running
 * offset to fill those rows, and stores the drive array so that page switching can refresh the
 * summary labels. Build must run before Update or a page click, because both index arrays that
 * Build allocates.
 */
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CAMV2.V2_Class;

namespace CAMV2.V2_UserControl
{
    /// <summary>
    /// AdvancedTableHddContain.xaml 的互動邏輯
    /// </summary>
    public partial class AdvancedTableHddContain : UserControl
    {
        public bool isHDDBuild = false;
        /// <summary>
        /// Flat list of rows for all drives, in drive order. It is indexed by a running offset in
        /// both Build and Update, so the two loops must add the same count per drive.
        /// </summary>
        private List<AdvancedTableHddDetail> _containDetail = new List<AdvancedTableHddDetail>();
        private ScrollViewer[] _containPageScroll;
        private StackPanel[] _containPage;
        private Label[] _comboBoxItem;
        /// <summary>
        /// Drive array from the last Update. While it is null, a page switch shows the page without
        /// refreshing the summary labels.
        /// </summary>
        private HDD[] _preHDD = null;

        public AdvancedTableHddContain()
        {
            InitializeComponent();
        }

        public void Build(MyComputer data)
        {
            try
            {
                // Clearing first stops a repeated Build from stacking duplicate pages, selector
                // items and rows.
                WhichPage.Children.Clear();
                NewComboBox.OpenPanelDetail.Children.Clear();
                _containDetail.Clear();
                
                // Allocates the per-drive arrays and wires the click handler; the loop below
                // writes into these arrays.
                BuildAllCoponentAndEvent(data);
                // Running offset of the first row of drive i inside _containDetail.
                int j = 0;

                for (int i = 0; i < _containPage.Length; i++)
                {
                    // Counts rows within one drive, so the stripe pattern restarts at the top of
                    // each page.
                    int order = 0;
                    _containPage[i] = new StackPanel();
                    _comboBoxItem[i] = new Label();
                    _comboBoxItem[i].Content = data.HDDs[i].Name;
                    _comboBoxItem[i].Name = "ComobBoxItem" + i;
                    _comboBoxItem[i].Height = 30;
                    _comboBoxItem[i].Foreground = (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["FontColorBlack"];
                    _containPageScroll[i] = new ScrollViewer();
                    _containPageScroll[i].VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    _containPageScroll[i].HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    _containPageScroll[i].Visibility = Visibility.Collapsed;

                    if (data.HDDs[i].SmartData != null)
                    {
                        // Example: drive 0 has 30 attributes and drive 1 has 12, so rows 0–29 go
                        // on page 0, j becomes 30, and rows 30–41 go on page 1. Because rows are
                        // only appended, _containDetail[adv] is the tempDetail just added.
                        for (int adv = j; adv < j + data.HDDs[i].SmartData.Length; adv++)
                        {
                            var tempDetail = new AdvancedTableHddDetail();

                            // Even rows use BarColor238 and odd rows use BackgroundColor. The
                            // pushed action re-reads the same resource when the theme changes.
                            if (order % 2 == 0)
                            {
                                tempDetail.UI.Background = (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["BarColor238"];
                                V2_Class.DarkModeActionBucket.PushAction(tempDetail, () => tempDetail.UI.Background = (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["BarColor238"]);
                            }
                            else
                            {
                                tempDetail.UI.Background = (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"];
                                V2_Class.DarkModeActionBucket.PushAction(tempDetail, () => tempDetail.UI.Background = (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["BackgroundColor"]);
                            }

                            _containDetail.Add(tempDetail);
                            _containPage[i].Children.Add(_containDetail[adv]);
                            order++;
                        }

                        // A drive with null SmartData adds no rows and leaves j unchanged, but it
                        // still gets an empty page and a selector item.
                        j += data.HDDs[i].SmartData.Length;
                    }

                    _containPageScroll[i].Content = _containPage[i];
                    WhichPage.Children.Add(_containPageScroll[i]);
                    NewComboBox.OpenPanelDetail.Children.Add(_comboBoxItem[i]);
                }

                // Page 0 is the initial page. With no drives this index throws, and the catch
                // below posts the stack trace.
                NewComboBox.InitializeComboItem(_containPageScroll[0]);
                // Re-applies the foreground brush to every selector label when the theme changes.
                V2_Class.DarkModeActionBucket.PushAction(_comboBoxItem, () =>
                {
                    for (int i = 0; i < _comboBoxItem.Length; i++)
                        _comboBoxItem[i].Foreground = (System.Windows.Media.SolidColorBrush)System.Windows.Application.Current.Resources["FontColorBlack"];
                });
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void BuildAllCoponentAndEvent(MyComputer data)
        {
            try
            {
                // Removing before adding keeps a single subscription across repeated Build calls.
                NewComboBox.OpenPanel.MouseLeftButtonDown -= new MouseButtonEventHandler(SwitchSelectPage);
                NewComboBox.OpenPanel.MouseLeftButtonDown += new MouseButtonEventHandler(SwitchSelectPage);

                _containPageScroll = new ScrollViewer[data.HDDs.Length];
                _containPage = new StackPanel[data.HDDs.Length];
                _comboBoxItem = new Label[data.HDDs.Length];
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void SwitchSelectPage(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Hides every page, refreshes the summary from the last Update's data for the
                // selected drive, then shows only the selected page.
                SetDefaultPage();
                if (_preHDD != null)
                    SetTitleData(_preHDD[NewComboBox.SelectedIndex].SmartData);
                _containPageScroll[NewComboBox.SelectedIndex].Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void SetDefaultPage()
        {
            for (int i = 0; i < _containPage.Length; i++)
            {
                _containPageScroll[i].Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Rows are only filled when the selected drive has SmartData. Otherwise this call changes
        /// nothing, including the rows of other drives.
        /// </summary>
        public void Update(MyComputer data)
        {
            int j = 0;
            _preHDD = data.HDDs;

            try
            {
                if (data.HDDs[NewComboBox.SelectedIndex].SmartData != null)
                {
                    SetTitleData(data.HDDs[NewComboBox.SelectedIndex].SmartData);
                    for (int hdd = 0; hdd < data.HDDs.Length; hdd++)
                    {
                        if (data.HDDs[hdd].SmartData != null)
                        {
                            for (int i = j; i < j + data.HDDs[hdd].SmartData.Length; i++)
                            {
                                // i - j is the attribute index within drive hdd. If this call
                                // reports more attributes than Build created rows for, the List
                                // indexer throws and the catch posts the error.
                                _containDetail[i].ID.Content = data.HDDs[hdd].SmartData[i - j].ID;
                                _containDetail[i].Description.Content = data.HDDs[hdd].SmartData[i - j].Description;
                                _containDetail[i].Value.Content = data.HDDs[hdd].SmartData[i - j].Value;
                                _containDetail[i].Worst.Content = data.HDDs[hdd].SmartData[i - j].Worst;
                                _containDetail[i].Threshold.Content = data.HDDs[hdd].SmartData[i - j].Thres;
                                _containDetail[i].RawValue.Content = data.HDDs[hdd].SmartData[i - j].RawValue;
                            }

                            j = j + data.HDDs[hdd].SmartData.Length;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        private void SetTitleData(HDDSmartData[] hDDSmartData)
        {
            // Both labels are reset to N/A first, so values from a previously shown drive do not
            // stay when an attribute is absent. FirmwareLB is not reset, so it keeps its old text
            // when the data is empty.
            StartLB.Content = MainWindow.MyresourceManager.GetString("StartStopCount", MainWindow.MycultureInfo) + ": N/A";
            PowerLB.Content = MainWindow.MyresourceManager.GetString("PowerOnHours", MainWindow.MycultureInfo) + ": N/A";

            try
            {
                if (hDDSmartData == null || hDDSmartData.Length == 0)
                    return;

                // The firmware string is taken from the first attribute entry.
                FirmwareLB.Content = MainWindow.MyresourceManager.GetString("Firmware", MainWindow.MycultureInfo) + ": " + hDDSmartData[0].Firmware;

                bool isFindStart = false;
                bool isFindPower = false;
                for (int i = 0; i < hDDSmartData.Length; i++)
                {
                    // Attributes are matched by English substrings of Description, not by ID. The
                    // loop stops as soon as both have been found.
                    if (hDDSmartData[i].Description.Contains("Start/Stop Count"))
                    {
                        StartLB.Content = MainWindow.MyresourceManager.GetString("StartStopCount", MainWindow.MycultureInfo) + ": " + hDDSmartData[i].Physical;
                        isFindStart = true;
                    }

                    if (hDDSmartData[i].Description.Contains("Power-On Hours (POH)"))
                    {
                        // Spaces are stripped from the physical value, so "1 234" is shown as
                        // "1234 hr".
                        PowerLB.Content = MainWindow.MyresourceManager.GetString("PowerOnHours", MainWindow.MycultureInfo) + ": " + hDDSmartData[i].Physical.Replace(" ", "") + " hr";
                        isFindPower = true;
                    }

                    if (isFindStart && isFindPower) break;
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Only the column headers are translated here. The summary labels pick up the new language
        /// on the next SetTitleData call.
        /// </summary>
        public void ChangeLanguage()
        {
            AttributeNameText.Content = MainWindow.MyresourceManager.GetString("AttributeName", MainWindow.MycultureInfo);
            CurrentText.Content = MainWindow.MyresourceManager.GetString("Current", MainWindow.MycultureInfo);
            WorstText.Content = MainWindow.MyresourceManager.GetString("Worst", MainWindow.MycultureInfo);
            ThresholdText.Content = MainWindow.MyresourceManager.GetString("Threshold", MainWindow.MycultureInfo);
            RawValuesText.Content = MainWindow.MyresourceManager.GetString("RawValues", MainWindow.MycultureInfo);
        }
    }
}
