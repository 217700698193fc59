/*
 * A WPF settings page for notification thresholds: load, temperature and fan limits for CPU, GPU
 * and HDD, plus per-cooler liquid temperature, pump and fan switches for two separate cooler
 * lists. Incoming data reaches NotifyUpdate, which keeps the newest NotificationStructure in a
 * static field and repaints the controls through the dispatcher. Cooler panels only appear after
 * InsertKrakenNotifyComponent has built them, and only then can their settings be shown. Each edit
 * runs SelectChange, which compares the controls with the stored structure and turns Save and
 * Cancel on only when something differs. Save copies the controls back into the shared structure,
 * writes the page XML and, when the connected host is the local host, sends the settings over the
 * connection set by Ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using CAMV2.V2_Class;
using System.Windows.Controls.Primitives;
using CAMV2.Hardware.Detect;
using CAMV2.Core.XMLRecord;
using CAMV2.Core;
using System.Net.NetworkInformation;
using System.Net.Mail;
using CAMV2.Data;


namespace CAMV2.V2_UserControl
{
    public partial class SettingsNotifications : UserControl, INotificationHandelr, IConnectionReadyNotifyHandler
    {
        private const int _notificationComponentPageChildCount = 12;


        /// <summary>
        /// Static, so every instance of this page shares one structure. NotifyUpdate replaces it
        /// when newer data arrives, and SaveNotificationSettings changes its parts in place from
        /// the controls.
        /// </summary>
        public static NotificationStructure Notification = new NotificationStructure();
        /// <summary>
        /// Relative file name that SaveNotificationSettings passes to SaveXMLRecord together with
        /// the whole page root.
        /// </summary>
        public const string CamPageXMLPath = "V2CamPageSaving.xml";
        public const string CamPageXMLPathDamaged = "V2CamPageSavingDamaged.xml";
        /// <summary>
        /// Stays null until Ready runs. SaveNotificationSettings calls Invoke on it whenever the
        /// connected host name equals the local host name, so Ready must come first or the save
        /// fails inside its catch.
        /// </summary>
        public ServerConnection _connection;

        /// <summary>
        /// Set to true each time InsertKrakenNotifyComponent rebuilds the panels, which forces the
        /// next NotifyUpdate to repaint them even when the cooler timestamp is not newer.
        /// NotifyUpdate clears it after that repaint.
        /// </summary>
        public bool IsKrakenReBuild = true;
        public bool IsKrakenXReBuild = true;

        /// <summary>
        /// The unit last applied to the temperature sliders, where true means Fahrenheit.
        /// SetBasicSettingText compares it with the current app setting so slider values are
        /// converted once per real unit switch, not on every call.
        /// </summary>
        public bool isTempChange = false;


        /// <summary>
        /// One panel per cooler for each cooler list. Both arrays stay null until
        /// InsertKrakenNotifyComponent runs, and every method that touches them checks for null
        /// first.
        /// </summary>
        private SettingsNotificationsKrakenComponent[] _krakenSettingComponent = null;
        private SettingsNotificationsKrakenComponent[] _krakenXSettingComponent = null;
        /// <summary>
        /// Used here only to write the page root to the XML file on save.
        /// </summary>
        private CAM.AllWindowProcess _processXML = new CAM.AllWindowProcess();

        


        /// <summary>
        /// Update dates of the last accepted structure and of each part painted onto the controls.
        /// They start at DateTime's default, the minimum value, so the first dated update always
        /// counts as newer.
        /// </summary>
        private System.DateTime _notificationSettingPreUpdateTime;
        /// <summary>
        /// Forces the first basic repaint even when the incoming basic timestamp does not beat the
        /// default timestamp.
        /// </summary>
        private bool _isBasicFirstRun = true;
        private System.DateTime _basicSettingPreUpdateTime;
        private System.DateTime _krakenSettingPreUpdateTime;
        private System.DateTime _krakenXSettingPreUpdateTime;



        /// <summary>
        /// Subscribes SetBasicSettingText to the degree-change event so units and slider ranges
        /// follow the app setting while the page is alive, then applies the labels once. This needs
        /// SetMultipleServer.CamPageRoot.CAMSetting to exist when the page is constructed.
        /// </summary>
        public SettingsNotifications()
        {
            InitializeComponent();
            InitializeEvent();
            SetMultipleServer.CamPageRoot.CAMSetting.IsDegreeChanged += SetBasicSettingText;

            SetBasicSettingText();

        }
        /// <summary>
        /// Removing each handler before adding it keeps a repeated call from attaching SelectChange
        /// twice to the same click.
        /// </summary>
        void InitializeEvent()
        {
            PopUpCheck.Click -= SelectChange;
            PopUpCheck.Click += SelectChange;
            DisableGarvanorComponentNotifyCheck.Click -= SelectChange;
            DisableGarvanorComponentNotifyCheck.Click += SelectChange;
        }


        private void SetSliderValue()
        {
            // Only writes a fixed marker to the console.
            Console.WriteLine("1");
        }

        /// <summary>
        /// When the temperature unit has changed since the last call, converts the current CPU and
        /// GPU slider values first, then sets titles, unit labels and slider ranges for the active
        /// unit. Going to Fahrenheit, 80 becomes 80 × 9 / 5 + 32 = 176; going back, (176 − 32) × 5
        /// / 9 = 80. Values are rounded to whole degrees, so a round trip can shift a value by one.
        /// </summary>
        void SetBasicSettingText()
        {

            // Temperature
            
            if (isTempChange != CAMV2.V2_Class.SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit)
            {
                // The unit check above limits conversion to a real switch. Without it, repeated
                // calls such as those from ChangeLanguage would convert an already converted value
                // again.
                if (CAMV2.V2_Class.SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit)
                {
                    CpuHeat.NotifySlider.Value = Math.Round(CpuHeat.NotifySlider.Value * 9 / 5 + 32, 0);
                    GpuHeat.NotifySlider.Value = Math.Round(GpuHeat.NotifySlider.Value * 9 / 5 + 32, 0);
                }
                else
                {
                    CpuHeat.NotifySlider.Value = Math.Round((CpuHeat.NotifySlider.Value - 32) * 5 / 9, 0);
                    GpuHeat.NotifySlider.Value = Math.Round((GpuHeat.NotifySlider.Value - 32) * 5 / 9, 0);
                }

            }


            // The Celsius range 30–100 maps to 86–212 in Fahrenheit by the same formula used for
            // the values.
            if (CAMV2.V2_Class.SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit)
            {
                CpuHeat.NotifyTitle.Content = "CPU " + MainWindow.MyresourceManager.GetString("Temperature",MainWindow.MycultureInfo);
                CpuHeat.NotifyUnit.Content = "°F";
                CpuHeat.NotifySlider.Minimum = Math.Round(30d * 9 / 5 + 32, 0);
                CpuHeat.NotifySlider.Maximum = Math.Round(100.0d * 9 / 5 + 32, 0);


                GpuHeat.NotifyTitle.Content = "GPU " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo);
                GpuHeat.NotifyUnit.Content = "°F";
                GpuHeat.NotifySlider.Minimum = Math.Round(30d * 9 / 5 + 32, 0);
                GpuHeat.NotifySlider.Maximum = Math.Round(100.0d * 9 / 5 + 32, 0);
            }

            else
            {
                CpuHeat.NotifyTitle.Content = "CPU " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo);
                CpuHeat.NotifyUnit.Content = "°C";
                CpuHeat.NotifySlider.Minimum = 30;
                CpuHeat.NotifySlider.Maximum = 100;


                GpuHeat.NotifyTitle.Content = "GPU " + MainWindow.MyresourceManager.GetString("Temperature", MainWindow.MycultureInfo);
                GpuHeat.NotifyUnit.Content = "°C";
                GpuHeat.NotifySlider.Minimum = 30;
                GpuHeat.NotifySlider.Maximum = 100;

            }
            // Records the unit just applied, so the next call converts only if the setting changes
            // again.
            isTempChange = CAMV2.V2_Class.SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit;

            // CPU
            CpuLoad.NotifyTitle.Content = "CPU " + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo);
            CpuLoad.NotifyUnit.Content = "%";





            CpuFan.NotifyTitle.Content = "CPU " + MainWindow.MyresourceManager.GetString("Fan", MainWindow.MycultureInfo);
            CpuFan.NotifyUnit.Content = "RPM";
            // The bottom margin here applies only to the fan unit label.
            CpuFan.NotifyUnit.Margin = new Thickness(0, 0, 0, 11);

            // Only the maximum is set for the fan slider. The reset default for the fan lower
            // limit, 500, sits at this maximum.
            CpuFan.NotifySlider.Maximum = 500;

            GpuLoad.NotifyTitle.Content = "GPU " + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo);
            GpuLoad.NotifyUnit.Content = "%";

            HddLoad.NotifyTitle.Content = "HDD " + MainWindow.MyresourceManager.GetString("Load", MainWindow.MycultureInfo);
            // A literal English label here; ChangeLanguage later replaces it with the localized
            // NotifyLoad string.
            HddLoad.NotifyContent.Content = "Notify when load reaches:";
            HddLoad.NotifyUnit.Content = "%";
        }

        /// <summary>
        /// Only keeps the connection; nothing is sent until SaveNotificationSettings runs.
        /// </summary>
        void IConnectionReadyNotifyHandler.Ready(ServerConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// May run off the UI thread, so each control update goes through Dispatcher.BeginInvoke
        /// and is awaited before its timestamp is recorded. The whole structure is taken only if no
        /// basic setting is stored yet or its date is newer. Each part is then repainted from the
        /// stored structure, which is the incoming data only when it was accepted by that first
        /// check.
        /// </summary>
        async void INotificationHandelr.NotifyUpdate(NotificationStructure data)
        {
            try
            {
                if (data != null && data.BasicSetting != null)
                {
                    // A null data or BasicSetting skips everything, so a partial update never
                    // clears the stored structure.
                    if (Notification.BasicSetting == null || DateTime.Compare(data.UpdateDate, _notificationSettingPreUpdateTime) > 0)
                    {
                        Notification = data;
                        _notificationSettingPreUpdateTime = data.UpdateDate;
                    }
                    // The basic timestamp comes from the incoming data even when the stored
                    // structure was not replaced above.
                    if ((_isBasicFirstRun && Notification.BasicSetting != null) || DateTime.Compare(data.BasicSetting.UpdateDate, _basicSettingPreUpdateTime) > 0)
                    {
                        await Dispatcher.BeginInvoke(new Action(() => BasicSettingDataToUi(Notification.BasicSetting)));
                        _basicSettingPreUpdateTime = data.BasicSetting.UpdateDate;
                        _isBasicFirstRun = false;
                    }

                    // Cooler settings are painted only once the panels exist. Before that,
                    // incoming cooler lists are still stored but not shown.
                    if (_krakenSettingComponent != null)
                    {
                        if (Notification.KrakenSetting != null && Notification.KrakenSetting.Count > 0)
                        {
                            // Only the first cooler entry's date decides whether the list is
                            // newer, so a change dated only on a later entry is not repainted
                            // unless a rebuild forces it.
                            if (data.KrakenSetting != null && data.KrakenSetting.Count > 0 && (IsKrakenReBuild || DateTime.Compare(data.KrakenSetting[0].UpdateDate, _krakenSettingPreUpdateTime) > 0))
                            {
                                IsKrakenReBuild = false;
                                await Dispatcher.BeginInvoke(new Action(() => KrakenSettingDataToUi(_krakenSettingComponent, Notification.KrakenSetting)));
                                _krakenSettingPreUpdateTime = data.KrakenSetting[0].UpdateDate;
                            }
                        }
                    }
                    if (_krakenXSettingComponent != null)
                    {
                        if (Notification.KrakenXSetting != null && Notification.KrakenXSetting.Count > 0)
                        {
                            if (data.KrakenXSetting != null && data.KrakenXSetting.Count > 0 && (IsKrakenXReBuild || DateTime.Compare(data.KrakenXSetting[0].UpdateDate, _krakenXSettingPreUpdateTime) > 0))
                            {
                                IsKrakenXReBuild = false;
                                await Dispatcher.BeginInvoke(new Action(() => KrakenXSettingDataToUi(_krakenXSettingComponent, Notification.KrakenXSetting)));
                                _krakenXSettingPreUpdateTime = data.KrakenXSetting[0].UpdateDate;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are posted as a stack trace and not rethrown, because an exception
                // leaving an async void method would otherwise go unobserved.
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Rebuilds the cooler panels from a hardware snapshot. The container is emptied first, so
        /// panels from both lists are recreated whenever this runs. Panels are matched to settings
        /// entries by position only, not by cooler identity. When a cooler list is null, its array
        /// field keeps its old value even though its panels were removed from the container.
        /// </summary>
        public void InsertKrakenNotifyComponent(HardwareStructure.MyComputer data)
        {
            NotificationComponentRoot.Children.Clear();

            int count = 0;
            int count2 = 0;
            try
            {
                if (data.KrakenCooler != null)
                {
                    for (int i = 0; i < data.KrakenCooler.Length; i++)
                    {
                        // A cooler counts only with a dynamic ID other than "0" and none of pump
                        // speed, water temperature or fan speed reported as −1. For example, three
                        // coolers where one reports pump speed −1 give two panels.
                        if (data.KrakenCooler[i].DynamicID.ToString() != "0" && data.KrakenCooler[i].PumpSpeed != -1 && data.KrakenCooler[i].WaterTemperature != -1 && data.KrakenCooler[i].FanSpeed != -1)
                            count++;
                    }
                    _krakenSettingComponent = new SettingsNotificationsKrakenComponent[count];

                    for (int i = 0; i < _krakenSettingComponent.Length; i++)
                    {
                        _krakenSettingComponent[i] = new SettingsNotificationsKrakenComponent();
                        NotificationComponentRoot.Children.Add(_krakenSettingComponent[i]);

                    }
                    // Makes the next NotifyUpdate repaint the new, empty panels without waiting
                    // for a newer timestamp.
                    IsKrakenReBuild = true;
                }
                if (data.KrakenX_Cooler != null)
                {
                    for (int i = 0; i < data.KrakenX_Cooler.Length; i++)
                    {
                        // Counts every entry with no filter, so count2 equals the list length.
                        count2++;
                    }
                    _krakenXSettingComponent = new SettingsNotificationsKrakenComponent[count2];

                    for (int i = 0; i < _krakenXSettingComponent.Length; i++)
                    {
                        _krakenXSettingComponent[i] = new SettingsNotificationsKrakenComponent();
                        NotificationComponentRoot.Children.Add(_krakenXSettingComponent[i]);

                    }
                    // Same forced repaint as above, for the second cooler list.
                    IsKrakenXReBuild = true;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Copies a basic settings record onto the controls without changing the record. The popup
        /// checkbox is the inverse of StopPopup. For each metric, a disabled notification shows the
        /// fading cover over its slider and an enabled one hides it. Callers on other threads must
        /// go through the dispatcher, as NotifyUpdate does.
        /// </summary>
        private void BasicSettingDataToUi(BasicNotificationStructure data)
        {
            DisableNotifyCheck.IsChecked = data.IsNotifyDisable;
            PopUpCheck.IsChecked = !data.StopPopup;
            DisableGarvanorComponentNotifyCheck.IsChecked = data.GarvanorComponentsNotification;
            KrakenDetectionCheckBox.IsChecked = data.KrakenDetection;
            CpuLoad.NotifySlider.Value = data.CpuLoadUpperLimit;
            CpuHeat.NotifySlider.Value = data.CpuTemperatureUpperLimit;
            CpuFan.NotifySlider.Value = data.CpuFanLowerLimit;

            CpuLoad.NotifyTitle.IsChecked = data.CpuLoadNotification;
            if (!data.CpuLoadNotification)
                CpuLoad.FadingCoverSlider.Visibility = Visibility.Visible;
            else
                CpuLoad.FadingCoverSlider.Visibility = Visibility.Collapsed;

            CpuHeat.NotifyTitle.IsChecked = data.CpuTemperatureNotification;
            if (!data.CpuTemperatureNotification)
                CpuHeat.FadingCoverSlider.Visibility = Visibility.Visible;
            else
                CpuHeat.FadingCoverSlider.Visibility = Visibility.Collapsed;

            CpuFan.NotifyTitle.IsChecked = data.CpuFanNotification;
            if (!data.CpuFanNotification)
                CpuFan.FadingCoverSlider.Visibility = Visibility.Visible;
            else
                CpuFan.FadingCoverSlider.Visibility = Visibility.Collapsed;

            GpuLoad.NotifySlider.Value = data.GpuLoadUpperLimit;
            GpuHeat.NotifySlider.Value = data.GpuTemperatureUpperLimit;

            GpuLoad.NotifyTitle.IsChecked = data.GpuLoadNotification;
            if (!data.GpuLoadNotification)
                GpuLoad.FadingCoverSlider.Visibility = Visibility.Visible;
            else
                GpuLoad.FadingCoverSlider.Visibility = Visibility.Collapsed;

            GpuHeat.NotifyTitle.IsChecked = data.GpuTemperatureNotification;
            if (!data.GpuTemperatureNotification)
                GpuHeat.FadingCoverSlider.Visibility = Visibility.Visible;
            else
                GpuHeat.FadingCoverSlider.Visibility = Visibility.Collapsed;

            HddLoad.NotifySlider.Value = data.HddLoadUpperLimit;

            HddLoad.NotifyTitle.IsChecked = data.HddLoadNotification;
            if (!data.HddLoadNotification)
                HddLoad.FadingCoverSlider.Visibility = Visibility.Visible;
            else
                HddLoad.FadingCoverSlider.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Pads the list with default entries until it has one per panel: notify on water
        /// temperature at 60, pump and fan off. It then paints each panel. The padding changes the
        /// list passed in, so when that list is the stored one, the stored settings grow too. For
        /// example, two panels and one entry add one default entry. The stored limit goes through
        /// CommonMethod.DegreeValue before it reaches the slider. A null list throws and is posted.
        /// </summary>
        private void KrakenSettingDataToUi(SettingsNotificationsKrakenComponent[] container, List<KrakenNotificationStructure> _krakenSettingDataList)
        {
            try
            {
                while (_krakenSettingDataList.Count < container.Length)
                    _krakenSettingDataList.Add(new KrakenNotificationStructure() { FanNotify = false, PumpNotify = false, WaterTempNotify = true, WaterTempUpperLimit = 60, });
                for (int i = 0; i < container.Length; i++)
                {
                    container[i].KrakenLiquidHeat.NotifySlider.Value = CommonMethod.DegreeValue(_krakenSettingDataList[i].WaterTempUpperLimit);
                    container[i].KrakenLiquidHeat.NotifyTitle.IsChecked = _krakenSettingDataList[i].WaterTempNotify;
                    if (!_krakenSettingDataList[i].WaterTempNotify)
                        container[i].KrakenLiquidHeat.FadingCoverSlider.Visibility = Visibility.Visible;
                    else
                        container[i].KrakenLiquidHeat.FadingCoverSlider.Visibility = Visibility.Collapsed;

                    container[i].KrakenPump.IsChecked = _krakenSettingDataList[i].PumpNotify;
                    container[i].KrakenFan.IsChecked = _krakenSettingDataList[i].FanNotify;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same padding and painting as KrakenSettingDataToUi, for the second cooler list and its
        /// entry type.
        /// </summary>
        private void KrakenXSettingDataToUi(SettingsNotificationsKrakenComponent[] container, List<KrakenXNotificationStructure> _krakenSettingDataList)
        {
            try
            {
                while (_krakenSettingDataList.Count < container.Length)
                    _krakenSettingDataList.Add(new KrakenXNotificationStructure() { FanNotify = false, PumpNotify = false, WaterTempNotify = true, WaterTempUpperLimit = 60, });
                for (int i = 0; i < container.Length; i++)
                {
                    container[i].KrakenLiquidHeat.NotifySlider.Value = CommonMethod.DegreeValue(_krakenSettingDataList[i].WaterTempUpperLimit);
                    container[i].KrakenLiquidHeat.NotifyTitle.IsChecked = _krakenSettingDataList[i].WaterTempNotify;
                    if (!_krakenSettingDataList[i].WaterTempNotify)
                        container[i].KrakenLiquidHeat.FadingCoverSlider.Visibility = Visibility.Visible;
                    else
                        container[i].KrakenLiquidHeat.FadingCoverSlider.Visibility = Visibility.Collapsed;

                    container[i].KrakenPump.IsChecked = _krakenSettingDataList[i].PumpNotify;
                    container[i].KrakenFan.IsChecked = _krakenSettingDataList[i].FanNotify;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Returns true at the first control that differs from the record and false when all match.
        /// Slider values are cut to int before comparing, so 79.6 counts as 79 and matches a limit
        /// of 79. The popup check is compared against the inverse of StopPopup. An exception is
        /// posted and reported as no change.
        /// </summary>
        private bool IsBasicUiChange(BasicNotificationStructure data)
        {
            try
            {
                if (DisableNotifyCheck.IsChecked != data.IsNotifyDisable)
                    return true;
                if (DisableGarvanorComponentNotifyCheck.IsChecked != data.GarvanorComponentsNotification)
                    return true;
                if (PopUpCheck.IsChecked != !data.StopPopup)
                    return true;
                if (KrakenDetectionCheckBox.IsChecked != data.KrakenDetection)
                    return true;
                if ((int)CpuLoad.NotifySlider.Value != data.CpuLoadUpperLimit)
                    return true;
                if ((int)CpuHeat.NotifySlider.Value != data.CpuTemperatureUpperLimit)
                    return true;
                if ((int)CpuFan.NotifySlider.Value != data.CpuFanLowerLimit)
                    return true;

                if (CpuLoad.NotifyTitle.IsChecked != data.CpuLoadNotification)
                    return true;
                if (CpuHeat.NotifyTitle.IsChecked != data.CpuTemperatureNotification)
                    return true;
                if (CpuFan.NotifyTitle.IsChecked != data.CpuFanNotification)
                    return true;

                if ((int)GpuLoad.NotifySlider.Value != data.GpuLoadUpperLimit)
                    return true;
                if ((int)GpuHeat.NotifySlider.Value != data.GpuTemperatureUpperLimit)
                    return true;
                if (GpuLoad.NotifyTitle.IsChecked != data.GpuLoadNotification)
                    return true;
                if (GpuHeat.NotifyTitle.IsChecked != data.GpuTemperatureNotification)
                    return true;

                if ((int)HddLoad.NotifySlider.Value != data.HddLoadUpperLimit)
                    return true;
                if (HddLoad.NotifyTitle.IsChecked != data.HddLoadNotification)
                    return true;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }

            return false;
        }

        /// <summary>
        /// Compares each panel with the entry at the same index and returns true at the first
        /// difference. The slider is compared as a double against the converted limit, with no
        /// truncation. An exception, such as a list shorter than the panel array, is posted and
        /// reported as no change.
        /// </summary>
        private bool IsKrakenUiChange(SettingsNotificationsKrakenComponent[] container, List<KrakenNotificationStructure> data)
        {
            try
            {
                if (data != null)
                {
                    for (int i = 0; i < container.Length; i++)
                    {
                        if (container[i] != null && data[i] != null)
                        {
                            if (container[i].KrakenLiquidHeat.NotifySlider.Value != CommonMethod.DegreeValue(data[i].WaterTempUpperLimit))
                                return true;
                            if (container[i].KrakenLiquidHeat.NotifyTitle.IsChecked != data[i].WaterTempNotify)
                                return true;
                            if (container[i].KrakenPump.IsChecked != data[i].PumpNotify)
                                return true;
                            if (container[i].KrakenFan.IsChecked != data[i].FanNotify)
                                return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }

            return false;
        }

        /// <summary>
        /// Same comparison as IsKrakenUiChange, for the second cooler list.
        /// </summary>
        private bool IsKrakenXUiChange(SettingsNotificationsKrakenComponent[] container, List<KrakenXNotificationStructure> data)
        {
            try
            {
                if (data != null)
                {
                    for (int i = 0; i < container.Length; i++)
                    {
                        if (container[i] != null && data[i] != null)
                        {
                            if (container[i].KrakenLiquidHeat.NotifySlider.Value != CommonMethod.DegreeValue(data[i].WaterTempUpperLimit))
                                return true;
                            if (container[i].KrakenLiquidHeat.NotifyTitle.IsChecked != data[i].WaterTempNotify)
                                return true;
                            if (container[i].KrakenPump.IsChecked != data[i].PumpNotify)
                                return true;
                            if (container[i].KrakenFan.IsChecked != data[i].FanNotify)
                                return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }

            return false;
        }

        /// <summary>
        /// Handler for control edits. It checks the basic controls and each cooler panel set
        /// against the stored structure, and enables Save and Cancel when any of them differ. Each
        /// comparison runs only when both its controls and its stored data exist; otherwise that
        /// part counts as unchanged.
        /// </summary>
        public void SelectChange(object sender, EventArgs e)
        {
            try
            {
                if (Notification != null)
                {
                    bool isBasicChange = false;
                    bool isKrakenChange = false;
                    bool isKrakenXChange = false;

                    if (Notification.BasicSetting != null && Notification.BasicSetting != null)
                        isBasicChange = IsBasicUiChange(Notification.BasicSetting);
                    if (_krakenSettingComponent != null && Notification.KrakenSetting != null)
                        isKrakenChange = IsKrakenUiChange(_krakenSettingComponent, Notification.KrakenSetting);
                    if (_krakenXSettingComponent != null && Notification.KrakenXSetting != null)
                        isKrakenXChange = IsKrakenXUiChange(_krakenXSettingComponent, Notification.KrakenXSetting);

                    if (isBasicChange || isKrakenChange || isKrakenXChange)
                        DisableButton(true);
                    else
                        DisableButton(false);
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Despite the name, passing true enables the change panel, gives Save its enabled style
        /// and shows Cancel; false does the reverse. Cancel is hidden rather than collapsed, so the
        /// layout keeps its space.
        /// </summary>
        private void DisableButton(bool isEnable)
        {
            ChangePanel.IsEnabled = isEnable;
            SaveChangeButton.Style = isEnable ? (Style)Resources["EnableButton"] : (Style)Resources["DisableButton"];
            CancelButton.Visibility = isEnable ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Mouse handler for the reset control; all work is in ResetNotificationToDefault.
        /// </summary>
        private void ResetDefault_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ResetNotificationToDefault();
        }

        /// <summary>
        /// Paints default values onto the controls without touching the stored structure; nothing
        /// is kept until Save copies the controls back. Overlays are cleared first, so the defaults
        /// appear as editable. The change checks run before painting. Save and Cancel are then
        /// enabled no matter what they returned.
        /// </summary>
        private void ResetNotificationToDefault()
        {
            try
            {
                RevertDisableAllUI();
                bool isBasicChange = false;
                bool isKrakenChange = false;
                var _tempBasicSetting = new BasicNotificationStructure();
                _tempBasicSetting.IsNotifyDisable = false;
                _tempBasicSetting.StopPopup = false;
                _tempBasicSetting.KrakenDetection = true;
                _tempBasicSetting.CpuLoadUpperLimit = 90;
                _tempBasicSetting.CpuFanLowerLimit = 500;
                _tempBasicSetting.CpuLoadNotification = false;
                _tempBasicSetting.CpuTemperatureNotification = true;
                _tempBasicSetting.CpuFanNotification = false;
                _tempBasicSetting.GpuLoadUpperLimit = 90;
                _tempBasicSetting.GpuLoadNotification = false;
                _tempBasicSetting.GpuTemperatureNotification = true;
                _tempBasicSetting.HddLoadUpperLimit = 80;
                _tempBasicSetting.HddLoadNotification = true;
                _tempBasicSetting.GarvanorComponentsNotification = true;
                _tempBasicSetting.IsWelcome = true;
                // Temperature limits are stored in the unit the sliders show, so the default 80 °C
                // becomes 80 × 9 / 5 + 32 = 176 in Fahrenheit.
                if(SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit)
                {
                    _tempBasicSetting.CpuTemperatureUpperLimit = (int)Math.Round(80.0d * 9 / 5 + 32, 0);
                    _tempBasicSetting.GpuTemperatureUpperLimit = (int)Math.Round(80.0d * 9 / 5 + 32, 0);
                }
                else
                {
                    _tempBasicSetting.CpuTemperatureUpperLimit = 80;
                    _tempBasicSetting.GpuTemperatureUpperLimit = 80;
                }

                isBasicChange = IsBasicUiChange(_tempBasicSetting);
                BasicSettingDataToUi(_tempBasicSetting);
                if (_krakenSettingComponent != null)
                {
                    // A deep clone keeps the stored cooler entries unchanged while the defaults
                    // are painted. The clone holds as many entries as the stored list, and
                    // KrakenSettingDataToUi pads it if there are more panels.
                    var tempKrakenSetting = CAMV2.Core.XMLRecord.DeepCloneHelper.DeepClone(Notification.KrakenSetting);
                    for (int i = 0; i < tempKrakenSetting.Count; i++)
                    {
                        tempKrakenSetting[i].WaterTempUpperLimit = 60;
                        tempKrakenSetting[i].WaterTempNotify = true;
                        tempKrakenSetting[i].PumpNotify = false;
                        tempKrakenSetting[i].FanNotify = false;
                    }
                    isKrakenChange = IsKrakenUiChange(_krakenSettingComponent, tempKrakenSetting);
                    KrakenSettingDataToUi(_krakenSettingComponent, tempKrakenSetting);

                }
                if (_krakenXSettingComponent != null)
                {
                    var tempKrakenSetting = CAMV2.Core.XMLRecord.DeepCloneHelper.DeepClone(Notification.KrakenXSetting);
                    for (int i = 0; i < tempKrakenSetting.Count; i++)
                    {
                        tempKrakenSetting[i].WaterTempUpperLimit = 60;
                        tempKrakenSetting[i].WaterTempNotify = true;
                        tempKrakenSetting[i].PumpNotify = false;
                        tempKrakenSetting[i].FanNotify = false;
                    }
                    // Overwrites the first cooler list's result; neither value is used before the
                    // buttons are enabled below.
                    isKrakenChange = IsKrakenXUiChange(_krakenXSettingComponent, tempKrakenSetting);
                    KrakenXSettingDataToUi(_krakenXSettingComponent, tempKrakenSetting);
                }



                DisableButton(true);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }


        /// <summary>
        /// Discards edits by restoring the overlay state that matches the stored disable flag, then
        /// repainting every part from the stored structure. The cooler repaint can pad the stored
        /// lists with defaults. Afterwards the buttons follow only the basic comparison, which is
        /// normally false right after this repaint. A null stored BasicSetting throws and is
        /// posted.
        /// </summary>
        private void CancelButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (Notification.BasicSetting.IsNotifyDisable)
                    DisableAllUI();
                else
                    RevertDisableAllUI();

                BasicSettingDataToUi(Notification.BasicSetting);
                if (_krakenSettingComponent != null)
                    KrakenSettingDataToUi(_krakenSettingComponent, Notification.KrakenSetting);
                if (_krakenXSettingComponent != null)
                    KrakenXSettingDataToUi(_krakenXSettingComponent, Notification.KrakenXSetting);
                DisableButton(IsBasicUiChange(Notification.BasicSetting));
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Mouse handler for Save; all work is in SaveNotificationSettings.
        /// </summary>
        private void SaveChangeButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SaveNotificationSettings();
        }

        /// <summary>
        /// The basic controls are copied back first because the cooler steps read the
        /// IsNotifyDisable value that call has just set. The full page root is then saved to XML.
        /// Settings are sent over the connection only when the connected host name equals the local
        /// host name; in every case the buttons are turned off at the end.
        /// </summary>
        private void SaveNotificationSettings()
        {
            try
            {
                BasicUIToSettingData(Notification.BasicSetting);

                _processXML.SaveXMLRecord<CamPageRootTabItem>( SetMultipleServer.CamPageRoot, CamPageXMLPath);
                if (SetMultipleServer.ConnectToHostName == SetMultipleServer.CamPageRoot.LocalHostName)
                    _connection.Invoke("SetNotificationSettings", Notification);
                // An empty panel array skips the cooler list, so its stored entries and dates are
                // left as they were.
                if (_krakenSettingComponent != null && _krakenSettingComponent.Length > 0)
                {
                    KrakenUIToSettingData(Notification.KrakenSetting, Notification.BasicSetting.IsNotifyDisable);
                    if (SetMultipleServer.ConnectToHostName == SetMultipleServer.CamPageRoot.LocalHostName)
                        _connection.Invoke("SetKrakenNotificationSettings", Notification.KrakenSetting);
                }
                if (_krakenXSettingComponent != null && _krakenXSettingComponent.Length > 0)
                {
                    KrakenXUIToSettingData(Notification.KrakenXSetting, Notification.BasicSetting.IsNotifyDisable);
                    if (SetMultipleServer.ConnectToHostName == SetMultipleServer.CamPageRoot.LocalHostName)
                        _connection.Invoke("SetKrakenXNotificationSettings", Notification.KrakenXSetting);
                }
                DisableButton(false);
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Copies each panel back into the entry at the same index and stamps it with the current
        /// UTC time. A Fahrenheit slider is converted back to Celsius, so 140 becomes (140 − 32) ×
        /// 5 / 9 = 60. When notifications are disabled, only the three flags are cleared and the
        /// stored limit stays. A list shorter than the panel array throws at the first missing
        /// entry; entries before it stay updated.
        /// </summary>
        private void KrakenUIToSettingData(List<KrakenNotificationStructure> data, bool IsNotifyDisable)
        {
            try
            {
                for (int i = 0; i < _krakenSettingComponent.Length; i++)
                {
                    if (!IsNotifyDisable)
                    {
                        data[i].WaterTempUpperLimit = SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit ? (_krakenSettingComponent[i].KrakenLiquidHeat.NotifySlider.Value - 32) * 5 / 9 : _krakenSettingComponent[i].KrakenLiquidHeat.NotifySlider.Value;
                        data[i].WaterTempNotify = _krakenSettingComponent[i].KrakenLiquidHeat.NotifyTitle.IsChecked == true;
                        data[i].PumpNotify = _krakenSettingComponent[i].KrakenPump.IsChecked == true;
                        data[i].FanNotify = _krakenSettingComponent[i].KrakenFan.IsChecked == true;
                    }
                    else
                    {
                        data[i].WaterTempNotify = false;
                        data[i].PumpNotify = false;
                        data[i].FanNotify = false;
                    }
                    data[i].UpdateDate = DateTime.UtcNow;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Same copy-back as KrakenUIToSettingData, for the second cooler list and its panels.
        /// </summary>
        private void KrakenXUIToSettingData(List<KrakenXNotificationStructure> data, bool IsNotifyDisable)
        {
            try
            {
                for (int i = 0; i < _krakenXSettingComponent.Length; i++)
                {
                    if (!IsNotifyDisable)
                    {
                        data[i].WaterTempUpperLimit = SetMultipleServer.CamPageRoot.CAMSetting.IsFahrenheit ? (_krakenXSettingComponent[i].KrakenLiquidHeat.NotifySlider.Value - 32) * 5 / 9 : _krakenXSettingComponent[i].KrakenLiquidHeat.NotifySlider.Value;
                        data[i].WaterTempNotify = _krakenXSettingComponent[i].KrakenLiquidHeat.NotifyTitle.IsChecked == true;
                        data[i].PumpNotify = _krakenXSettingComponent[i].KrakenPump.IsChecked == true;
                        data[i].FanNotify = _krakenXSettingComponent[i].KrakenFan.IsChecked == true;
                    }
                    else
                    {
                        data[i].WaterTempNotify = false;
                        data[i].PumpNotify = false;
                        data[i].FanNotify = false;
                    }
                    data[i].UpdateDate = DateTime.UtcNow;
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Reads the disable checkbox outside the try, so its value is set even if a later step
        /// fails. With notifications on, every flag and slider is copied, sliders cut to int. With
        /// notifications off, only the six metric flags are cleared; limits, popup, component and
        /// detection settings keep their stored values. The UTC stamp lets later updates be ordered
        /// against this save.
        /// </summary>
        private void BasicUIToSettingData(BasicNotificationStructure data)
        {
            data.IsNotifyDisable = DisableNotifyCheck.IsChecked == true;

            try
            {
                if (!data.IsNotifyDisable)
                {
                    data.StopPopup = PopUpCheck.IsChecked != true;
                    data.GarvanorComponentsNotification = DisableGarvanorComponentNotifyCheck.IsChecked == true;
                    data.KrakenDetection = KrakenDetectionCheckBox.IsChecked == true;
                    data.CpuLoadNotification = CpuLoad.NotifyTitle.IsChecked == true;
                    data.CpuTemperatureNotification = CpuHeat.NotifyTitle.IsChecked == true;
                    data.CpuFanNotification = CpuFan.NotifyTitle.IsChecked == true;
                    data.GpuLoadNotification = GpuLoad.NotifyTitle.IsChecked == true;
                    data.GpuTemperatureNotification = GpuHeat.NotifyTitle.IsChecked == true;
                    data.HddLoadNotification = HddLoad.NotifyTitle.IsChecked == true;
                    data.CpuLoadUpperLimit = (int)CpuLoad.NotifySlider.Value;
                    data.CpuTemperatureUpperLimit = (int)CpuHeat.NotifySlider.Value;
                    data.CpuFanLowerLimit = (int)CpuFan.NotifySlider.Value;
                    data.GpuLoadUpperLimit = (int)GpuLoad.NotifySlider.Value;
                    data.GpuTemperatureUpperLimit = (int)GpuHeat.NotifySlider.Value;
                    data.HddLoadUpperLimit = (int)HddLoad.NotifySlider.Value;
                }
                else
                {
                    data.CpuFanNotification = false;
                    data.CpuLoadNotification = false;
                    data.CpuTemperatureNotification = false;
                    data.GpuLoadNotification = false;
                    data.GpuTemperatureNotification = false;
                    data.HddLoadNotification = false;
                }

                data.UpdateDate = DateTime.UtcNow;
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }

        /// <summary>
        /// Checking the box clears and covers the controls, then lets the basic comparison decide
        /// the buttons. Unchecking restores the stored values when they were saved with
        /// notifications enabled. Otherwise it paints defaults, because stored values saved while
        /// disabled have all their flags cleared.
        /// </summary>
        private void DisableNotifyCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DisableNotifyCheck.IsChecked == true)
                {
                    DisableAllUI();
                    DisableButton(IsBasicUiChange(Notification.BasicSetting));
                }
                else
                {
                    if (!Notification.BasicSetting.IsNotifyDisable)
                        CancelButton_MouseLeftButtonDown(null, null);
                    else
                        ResetNotificationToDefault();

                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Error);
            }
        }
        /// <summary>
        /// Clears the notification checks and shows the covering overlays for each metric and each
        /// cooler panel. Slider values and the detection checkbox are left as they are.
        /// RevertDisableAllUI removes the overlays, not the cleared checks.
        /// </summary>
        private void DisableAllUI()
        {
            PopUpCheck.IsChecked = false;
            CpuLoad.NotifyTitle.IsChecked = false;
            DisableGarvanorComponentNotifyCheck.IsChecked = false;
            CpuLoad.DisableAll.Visibility = Visibility.Visible;
            CpuHeat.NotifyTitle.IsChecked = false;
            CpuHeat.DisableAll.Visibility = Visibility.Visible;
            CpuFan.NotifyTitle.IsChecked = false;
            CpuFan.DisableAll.Visibility = Visibility.Visible;
            GpuLoad.NotifyTitle.IsChecked = false;
            GpuLoad.DisableAll.Visibility = Visibility.Visible;
            HddLoad.NotifyTitle.IsChecked = false;
            HddLoad.DisableAll.Visibility = Visibility.Visible;
            GpuHeat.NotifyTitle.IsChecked = false;
            GpuHeat.DisableAll.Visibility = Visibility.Visible;
            if (_krakenSettingComponent != null)
            {
                for (int i = 0; i < _krakenSettingComponent.Length; i++)
                {
                    _krakenSettingComponent[i].KrakenLiquidHeat.NotifyTitle.IsChecked = false;
                    _krakenSettingComponent[i].KrakenLiquidHeat.DisableAll.Visibility= Visibility.Visible; 
                    _krakenSettingComponent[i].KrakenPump.IsChecked = false;
                    _krakenSettingComponent[i].DisablePumpNotify.Visibility = Visibility.Visible; 
                    _krakenSettingComponent[i].KrakenFan.IsChecked = false;
                    _krakenSettingComponent[i].DisableFanNotify.Visibility = Visibility.Visible;
                }
            }
            if (_krakenXSettingComponent != null)
            {
                for (int i = 0; i < _krakenXSettingComponent.Length; i++)
                {
                    _krakenXSettingComponent[i].KrakenLiquidHeat.NotifyTitle.IsChecked = false;
                    _krakenXSettingComponent[i].KrakenLiquidHeat.DisableAll.Visibility = Visibility.Visible;
                    _krakenXSettingComponent[i].KrakenPump.IsChecked = false;
                    _krakenXSettingComponent[i].DisablePumpNotify.Visibility = Visibility.Visible;
                    _krakenXSettingComponent[i].KrakenFan.IsChecked = false;
                    _krakenXSettingComponent[i].DisableFanNotify.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Only hides the overlays; checkbox states stay as they are, so callers repaint values
        /// afterwards.
        /// </summary>
        private void RevertDisableAllUI()
        {
            CpuLoad.DisableAll.Visibility = Visibility.Collapsed;
            CpuHeat.DisableAll.Visibility = Visibility.Collapsed;
            CpuFan.DisableAll.Visibility = Visibility.Collapsed;
            GpuLoad.DisableAll.Visibility = Visibility.Collapsed;
            HddLoad.DisableAll.Visibility = Visibility.Collapsed;
            GpuHeat.DisableAll.Visibility = Visibility.Collapsed;
            if (_krakenSettingComponent != null)
            {
                for (int i = 0; i < _krakenSettingComponent.Length; i++)
                {
                    _krakenSettingComponent[i].KrakenLiquidHeat.DisableAll.Visibility = Visibility.Collapsed;
                    _krakenSettingComponent[i].DisablePumpNotify.Visibility = Visibility.Collapsed;
                    _krakenSettingComponent[i].DisableFanNotify.Visibility = Visibility.Collapsed;
                }
            }
            if (_krakenXSettingComponent != null)
            {
                for (int i = 0; i < _krakenXSettingComponent.Length; i++)
                {
                    _krakenXSettingComponent[i].KrakenLiquidHeat.DisableAll.Visibility = Visibility.Collapsed;
                    _krakenXSettingComponent[i].DisablePumpNotify.Visibility = Visibility.Collapsed;
                    _krakenXSettingComponent[i].DisableFanNotify.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Widths are set first, then SetBasicSettingText reapplies unit labels and titles. Slider
        /// values are not converted again unless the unit changed. Each cooler panel localizes its
        /// own labels.
        /// </summary>
        public void ChangeLanguage()
        {
            ChangeSliderWidth();
            SetBasicSettingText(); //temperature unit updated.
            NotificationTitleText.Text = MainWindow.MyresourceManager.GetString("NOTIFICATIONSETTINGS2", MainWindow.MycultureInfo);
            SaveChangeButton.Content = MainWindow.MyresourceManager.GetString("Save", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("Change2", MainWindow.MycultureInfo);
            CancelButton.Content = MainWindow.MyresourceManager.GetString("Cancel", MainWindow.MycultureInfo);
            ResetDefault.Content = MainWindow.MyresourceManager.GetString("Reset", MainWindow.MycultureInfo) + " " + MainWindow.MyresourceManager.GetString("SETTINGS", MainWindow.MycultureInfo);
            CpuTitleText.Text = "CPU " + MainWindow.MyresourceManager.GetString("NOTIFICATIONS", MainWindow.MycultureInfo);
            GpuTitleText.Text = "GPU " + MainWindow.MyresourceManager.GetString("NOTIFICATIONS", MainWindow.MycultureInfo);
            HddTitleText.Text = "HDD " + MainWindow.MyresourceManager.GetString("NOTIFICATIONS", MainWindow.MycultureInfo);
            NotifySettingWording.Text = MainWindow.MyresourceManager.GetString("NotifySetting", MainWindow.MycultureInfo);
            DisableNotifyCheck.Content = MainWindow.MyresourceManager.GetString("DisableNotify", MainWindow.MycultureInfo);
            CpuLoad.NotifyContent.Content = MainWindow.MyresourceManager.GetString("NotifyLoad", MainWindow.MycultureInfo);
            CpuHeat.NotifyContent.Content = MainWindow.MyresourceManager.GetString("NotifyTemp", MainWindow.MycultureInfo);
            CpuFan.NotifyContent.Content = MainWindow.MyresourceManager.GetString("NotifyFan", MainWindow.MycultureInfo);
            GpuLoad.NotifyContent.Content = MainWindow.MyresourceManager.GetString("NotifyLoad", MainWindow.MycultureInfo);
            GpuHeat.NotifyContent.Content = MainWindow.MyresourceManager.GetString("NotifyTemp", MainWindow.MycultureInfo);
            HddLoad.NotifyContent.Content = MainWindow.MyresourceManager.GetString("NotifyLoad", MainWindow.MycultureInfo);
            PopUpCheck.Content = MainWindow.MyresourceManager.GetString("AllowPopUpNotification", MainWindow.MycultureInfo);
            DisableGarvanorComponentNotifyCheck.Content = MainWindow.MyresourceManager.GetString("DisableComponentNotify", MainWindow.MycultureInfo);
            KrakenDetectionCheckBox.Content = MainWindow.MyresourceManager.GetString("EnableKrakenDetection", MainWindow.MycultureInfo);
            if (_krakenSettingComponent != null)
            {
                for (int i = 0; i < _krakenSettingComponent.Length; i++)
                    _krakenSettingComponent[i].ChangeLanguage();
            }
            if (_krakenXSettingComponent != null)
            {
                for (int i = 0; i < _krakenXSettingComponent.Length; i++)
                    _krakenXSettingComponent[i].ChangeLanguage();
            }
        }

        /// <summary>
        /// Picks a slider width from the culture name and applies it to every metric slider and
        /// cooler liquid slider. Cultures not listed, such as en-US, get 234, so the starting 200
        /// is always replaced. For example, de-DE gives 170 and ru-RU gives 120.
        /// </summary>
        private void ChangeSliderWidth()
        {
            try
            {
                int sliderwidth = 200;
                if (MainWindow.MycultureInfo.Name == "fr-FR")
                {
                    sliderwidth = 150;
                }
                else if (MainWindow.MycultureInfo.Name == "de-DE")
                {
                    sliderwidth = 170;
                }
                else if (MainWindow.MycultureInfo.Name == "ru-RU")
                {
                    sliderwidth = 120;
                }
                else if (MainWindow.MycultureInfo.Name == "es-ES")
                {
                    sliderwidth = 150;
                }
                else if (MainWindow.MycultureInfo.Name == "pt-BR")
                {
                    sliderwidth = 150;
                }
                else if (MainWindow.MycultureInfo.Name == "it-IT")
                {
                    sliderwidth = 170;
                }
                else
                    sliderwidth = 234;
                CpuLoad.NotifySlider.Width = sliderwidth;
                CpuLoad.NotifySlider.Width = sliderwidth;
                CpuHeat.NotifySlider.Width = sliderwidth;
                CpuFan.NotifySlider.Width = sliderwidth;
                GpuLoad.NotifySlider.Width = sliderwidth;
                HddLoad.NotifySlider.Width = sliderwidth;
                GpuHeat.NotifySlider.Width = sliderwidth;
                if (_krakenSettingComponent != null)
                {
                    for (int i = 0; i < _krakenSettingComponent.Length; i++)
                    {
                        _krakenSettingComponent[i].KrakenLiquidHeat.NotifySlider.Width = sliderwidth;
                    }
                }
                if (_krakenXSettingComponent != null)
                {
                    for (int i = 0; i < _krakenXSettingComponent.Length; i++)
                    {
                        _krakenXSettingComponent[i].KrakenLiquidHeat.NotifySlider.Width = sliderwidth;
                    }
                }
            }
            catch (Exception e)
            {
                GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Error);
            }
        }
    }
}
