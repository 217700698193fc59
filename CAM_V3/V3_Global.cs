/*
 * Wraps a SignalR hub connection to "ComputerHub" and passes incoming server broadcasts to four
 * public lists of handlers; a static helper also reads the screen DPI. Callers add handlers to the
 * lists, may set account headers, and then call Start. Start connects, calls Ready on every
 * non-null handler, and asks the hub to begin reporting. While the public _isCAMMoving flag is
 * true, all four broadcast kinds are dropped. DPIHelper keeps the DPI and its scale factors in
 * static fields for other code to read.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware;
using CAMV2.Hardware.Detect;
using Microsoft.AspNet.SignalR.Client.Hubs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CAMV2.Data;
using System.Xml.Serialization;
using Telerik.Windows.Controls.ChartView;
using System.Windows.Controls.Primitives;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.WindowsAzure.Storage.Blob;
using System.Windows.Forms;
using System.Diagnostics;
using System.Windows.Media.Effects;
using Telerik.Windows.Controls;
using System.Management;
using Newtonsoft.Json;
using CAMV2.Core.XMLRecord;
using CAMV2.Hardware.Detect;

namespace CAMV2
{
    public class ServerConnection : IDisposable
    {
        /// <summary>
        /// Set in the constructor and cleared only by Dispose. Host tolerates the null; every other
        /// member dereferences these directly.
        /// </summary>
        private TransparentHubConnection _conn;
        private TransparentHubProxy _proxy;

        /// <summary>
        /// Callers register handlers by adding to these exposed lists. Ready is only sent from
        /// Start, so a handler added after Start never gets Ready.
        /// </summary>
        private List<IComputerDataHandler> _computerDataHandlers = new List<IComputerDataHandler>();
        public List<IComputerDataHandler> ComputerDataHandlers { get { return _computerDataHandlers; } }

        private List<ITuningDataHandelr> _tuningDataHandlers = new List<ITuningDataHandelr>();
        public List<ITuningDataHandelr> TuningDataHandlers { get { return _tuningDataHandlers; } }

        private List<IHuePlusDataHandelr> _huePlusDataHandlers = new List<IHuePlusDataHandelr>();
        public List<IHuePlusDataHandelr> HuePlusDataHandlers { get { return _huePlusDataHandlers; } }

        private List<INotificationHandelr> _notificationHandlers = new List<INotificationHandelr>();
        public List<INotificationHandelr> NotificationHandlers { get { return _notificationHandlers; } }

        public string Host { get { return _conn == null ? string.Empty : _conn.Url; } }

        public bool IfThisServerRealtimeconnected = false;

        public ServerConnection(string url)
        {
            IfThisServerRealtimeconnected = false;
            _conn = new TransparentHubConnection(url);
            _proxy = _conn.CreateHubProxy("ComputerHub");
            // Each broadcast name is bound to a callback before any connection exists. Each
            // callback checks _isCAMMoving at the moment the message arrives.
            _proxy.On<GarvanorComponentSetting.TuningSettingStructure>("BoardcastTuningSettings", (obj) =>
            {
                if (!_isCAMMoving)
                {
                    foreach (var handler in TuningDataHandlers)
                    {
                        handler.NotifyUpdate(obj);
                    }
                }
            });
            _proxy.On<List<CAMV2.Core.XMLRecord.HuePlusXmlStructure>>("BoardcastPrismSettings", (obj) =>
            {
                if (!_isCAMMoving)
                {
                    foreach (var handler in HuePlusDataHandlers)
                    {
                        handler.NotifyUpdate(obj);
                    }
                }
            });
            _proxy.On<HardwareStructure.MyComputer>("Report", (obj) =>
            {
                if (!_isCAMMoving)
                {
                    // A Report without CPUs is discarded whole, so no computer handler sees that
                    // snapshot.
                    if (obj.CPUs == null)
                        return;

                    foreach (var handler in ComputerDataHandlers)
                    {
                        handler.NotifyUpdate(obj);
                    }
                }
           });
            _proxy.On<NotificationStructure>("BoardcastNotification", (obj) =>
            {
                if (!_isCAMMoving)
                {
                    foreach (var handler in NotificationHandlers)
                    {
                        handler.NotifyUpdate(obj);
                    }
                }
            });
        }
        /// <summary>
        /// Set true to mute all broadcasts and false to resume. Messages that arrive while it is
        /// true are discarded, not queued.
        /// </summary>
        public bool _isCAMMoving = false;

        public void BuildAuthenticatedConnection(string userAccount, string token)
        {
            try
            {
                // A null or empty account leaves the existing headers untouched. Otherwise the
                // headers are cleared first, so repeated calls replace the pair instead of adding
                // duplicates.
                if (!string.IsNullOrEmpty(userAccount))
                {
                    _conn.Headers.Clear();
                    _conn.Headers.Add("user", userAccount);
                    _conn.Headers.Add("password", token);
                }
            }
            catch(Exception ex)
            {
                // Errors are logged rather than thrown, so the caller cannot tell whether the
                // headers were set.
                ErrorXMLProcess.ExceptionForClient(ex);   
            }
        }

        public async Task Start()
        {
            // The order matters: the connection completes, then handlers get Ready, then reporting
            // is requested.
            await _conn.Start();
            NotifyConnectionReady();
            // This call is not awaited, so Start returns before the hub answers, and a failure of
            // StartReport is not observed here.
            _proxy.Invoke("StartReport");
        }

        public void NotifyConnectionReady()
        {
            // One try wraps all four loops, so an exception from any handler silently skips every
            // handler after it.
            try
            {
                foreach (var handler in ComputerDataHandlers)
                {
                    if (handler != null)
                        handler.Ready(this);
                }
                foreach (var handler in TuningDataHandlers)
                {
                    if (handler != null)
                        handler.Ready(this);
                }
                foreach (var handler in HuePlusDataHandlers)
                {
                    if (handler != null)
                        handler.Ready(this);
                }
                foreach (var handler in NotificationHandlers)
                {
                    if (handler != null)
                        handler.Ready(this);
                }
            }
            catch(Exception)
            {

            }
        }

        public void Stop()
        {
            _proxy.Stop();
            _conn.Stop();
        }

        /// <summary>
        /// Both Invoke overloads pass straight through to the proxy and return its task without
        /// awaiting it.
        /// </summary>
        public Task<T> Invoke<T>(string methodName, params object[] args)
        {
            return _proxy.Invoke<T>(methodName, args);
        }

        public Task Invoke(string methodName, params object[] args)
        {
            return _proxy.Invoke(methodName, args);
        }

        public async Task<T> Get<T>(string apiMethod)
        {
            return await _proxy.Get<T>(apiMethod);
        }

        public async Task<T> Get<T>(string apiMethod, params object[] args)
        {
            return await _proxy.Get<T>(apiMethod, args);
        }

        /// <summary>
        /// Stop and Dispose both need the connection objects. Calling either again after Dispose
        /// throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            _proxy.Stop();
            _conn.Stop();
            _proxy = null;
            _conn = null;
        }
    }

   public class DPIHelper
    {
        /// <summary>
        /// These stay at 0 until GetDPI succeeds. The 1.5 scale factors remain in use if GetDPI is
        /// never called or fails.
        /// </summary>
        public static double DpiX = 0;
        public static double DpiY = 0;
        public static double ScaleX = 1.5d;
        public static double ScaleY = 1.5d;

        public static void GetDPI()
        {
            try
            {
                GlobalMessageQueue.PostMessage("get monitor dpi", MessageType.Info);
                // IntPtr.Zero gives a Graphics object for the desktop, whose DpiX and DpiY report
                // the display setting.
                var s = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
                DpiX = s.DpiX;
                DpiY = s.DpiY;
                s.Dispose();
                // Scale is measured against 96 DPI, so 144 DPI gives 1.5 and 96 DPI gives 1.0.
                ScaleX = (DpiX / 96d);
                ScaleY = (DpiY / 96d);
            }
            catch (Exception ex)
            {
                // Only the stack trace is posted, not the exception message, and the old DPI and
                // scale values are kept.
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
        }
    }
}
