using System;
using System.Collections.Generic;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.Storage.Blob;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;
using System.Linq;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;
using System.Collections.ObjectModel;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Static hub for messages. Every post goes to MessageReceive subscribers on the posting
    /// thread.
    /// </summary>
    public static class GlobalMessageQueue
    {
        private static Dictionary<string, DateTime> _suppressList = new Dictionary<string, DateTime>();
        public static ObservableCollection<string> LoadingProcessList = new ObservableCollection<string>();
        static object _lock = new object();
        /// <summary>
        /// Subscribe Event
        /// </summary>
        public static event EventHandler<MessageSubscribeArgs> MessageReceive;

        public static void PostMessage(object sender, MessageSubscribeArgs args)
        {
            // With no subscriber the message is dropped.
            if (MessageReceive != null)
                MessageReceive(sender, args);
        }

        /// <summary>
        /// Runs the action and swallows any exception it throws, posting it as a Trace message. The
        /// suppression interval is passed through unchanged.
        /// </summary>
        public static void EnsureRun(Action action, string message = null, int suppressInternalVal = -1)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                PostExceptionMessage(string.IsNullOrEmpty(message) ? "ensure run fail, see the detail for method" : message, ex, suppressInternalVal);
            }
        }

        public static void PostExceptionMessage(string message, Exception ex, int suppressInterval = -1)
        {
            // Only one level of InnerException is reported. Because the stack trace is part of the
            // text, suppression only matches repeats from the same call path.
            PostMessage(message + ":" + ex.Message + "-" + ex.StackTrace, MessageType.Trace, suppressInterval);
            if (ex.InnerException != null)
                PostMessage("detail innner message" + ex.InnerException.Message + "-" + ex.InnerException.StackTrace, MessageType.Trace, suppressInterval);
        }

        /// <summary>
        /// Post(Generate) message
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="messageType">message type</param>
        /// <param name="suppressInterval">
        /// suppress interval
        /// if -1, always send this message
        /// otherwise will suppress this message in given minutes.
        /// </param>
        public static void PostMessage(string message, MessageType messageType = MessageType.Normal, int suppressInterval = -1)
        {
            // The whole post runs under _lock, including the subscriber calls. Handlers therefore
            // run one at a time, and a handler that posts again on the same thread re-enters the
            // lock.
            lock (_lock)
            {
                // Suppression is keyed by the exact message text. A repeat inside its window is
                // dropped. Once the window has passed, the entry is removed and the message goes
                // out again.
                if (_suppressList.ContainsKey(message))
                {
                    if (DateTime.Now < _suppressList[message])
                        return;
                    else
                        _suppressList.Remove(message);
                }

                // Only an interval of zero or more arms suppression. Example: posting with
                // interval 5 at 10:00 drops identical text until 10:05, and -1 never suppresses.
                if (suppressInterval >= 0 && !_suppressList.ContainsKey(message))
                {
                    _suppressList.Add(message, DateTime.Now.AddMinutes(suppressInterval));
                    // A Loading message is recorded in LoadingProcessList only when posted with an
                    // interval, and each text is recorded once.
                    if (!LoadingProcessList.Contains(message) && messageType == MessageType.Loading)
                        LoadingProcessList.Add(message);
                }

                var args = new MessageSubscribeArgs();
                args.Message = message;
                args.MessageType = messageType;
                // Sent with a null sender.
                PostMessage(null, args);
            }
        }
    }


    /// <summary>
    /// Persisted notification settings. KrakenX_Control saves this to Notification.xml through
    /// SaveJsonRecord.
    /// </summary>
    public class NotificationStructure
    {
        /// <summary>
        /// it should be occured first time during change program setting, adding time check.
        /// </summary>
        public DateTime UpdateDate { get; set; }

        public BasicNotificationStructure BasicSetting { get; set; }
        public List<KrakenNotificationStructure> KrakenSetting { get; set; }
        /// <summary>
        /// KrakenX_Control keeps one entry per connected KrakenX, all named "KrakenX", and matches
        /// entries to devices by their position in the list.
        /// </summary>
        public List<KrakenXNotificationStructure> KrakenXSetting { get; set; }
        public List<NotificationRecordStructure> Records { get; set; }
    }

    public class BasicNotificationStructure
    {
        /// <summary>
        /// in normally string.empty.
        /// after updating confirm sending, have a connection with console to update.
        /// is update is complete, clear all without deleting array.
        /// </summary>
        public string NewVersionChanged { get; set; }
        public bool IsNotifyDisable { get; set; }
        /// <summary>
        /// Switch: on/off kraken detection 
        /// </summary>
        public bool KrakenDetection { get; set; }
        /// <summary>
        /// Switch: on/off alert popup
        /// </summary>
        public bool StopPopup { get; set; }
        /// <summary>
        /// Switch: if grid or hueplus put under disconnection, notify user.
        /// </summary>
        public bool GarvanorComponentsNotification { get; set; }
        /// <summary>
        /// Boolean: when CPU load is higher than given value, popup.
        /// </summary>
        public bool CpuLoadNotification { get; set; }
        /// <summary>
        /// Boolean: when CPU temperature is higher than given value, popup.
        /// </summary>
        public bool CpuTemperatureNotification { get; set; }
        /// <summary>
        /// Boolean: when CPU fan speed is lower than given value, popup.
        /// </summary>
        public bool CpuFanNotification { get; set; }
        /// <summary>
        /// Boolean: when GPU laod is higher than dgiven value, popup.
        /// </summary>
        public bool GpuLoadNotification { get; set; }
        public bool GpuTemperatureNotification { get; set; }
        /// <summary>
        /// Boolean: when HDD load is higher than given value, popup.
        /// (If matched automatically, popup)
        /// </summary>
        public bool HddLoadNotification { get; set; }

        public int CpuLoadUpperLimit { get; set; }

        public int CpuTemperatureUpperLimit { get; set; }
        public int CpuFanLowerLimit { get; set; }
        public int GpuLoadUpperLimit { get; set; }
        public int GpuTemperatureUpperLimit { get; set; }
        public int HddLoadUpperLimit { get; set; }
        public int GridLastCount { get; set; }
        public int KrakenLastCount { get; set; }
        public int HueLastCount { get; set; }
        public bool IsWelcome { get; set; }
        public DateTime UpdateDate { get; set; }
    }

    public class KrakenNotificationStructure
    {
        /// <summary>
        /// Computer Name + Port Number
        /// </summary>
        public string NameAndPort { get; set; }
        public bool PumpNotify { get; set; }
        public bool WaterTempNotify { get; set; }
        public bool FanNotify { get; set; }
        public double WaterTempUpperLimit { get; set; }
        public int PumpRpmLowerLimit { get; set; }
        public int FanRpmLowerLimit { get; set; }
        public DateTime UpdateDate { get; set; }
    }

    /// <summary>
    /// Entries created by KrakenX_Control default to the water alert on at 60, with pump and fan
    /// alerts off at 400 rpm.
    /// </summary>
    public class KrakenXNotificationStructure
    {
        /// <summary>
        /// Computer Name + Port Number
        /// </summary>
        public string NameAndPort { get; set; }
        public bool PumpNotify { get; set; }
        public bool WaterTempNotify { get; set; }
        public bool FanNotify { get; set; }
        public double WaterTempUpperLimit { get; set; }
        public int PumpRpmLowerLimit { get; set; }
        public int FanRpmLowerLimit { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
