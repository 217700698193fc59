/*
 * Gives callers one API for hub calls, whether a remote SignalR hub is present or calls are
 * handled in-process. When an IHubProxy is given, On and Invoke go to that proxy, and Get sends
 * HTTP GET requests to the connection host and deserializes the JSON response. When the proxy is
 * null, handlers registered through On are kept in a dictionary, and Invoke goes to the supplied
 * delegate. In that local mode the constructor also counts pending WPF dispatcher operations. It
 * then starts a background loop that repeatedly raises Report, BoardcastNotification and
 * BoardcastTuningSettings through Run until Stop is called.
 */
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace CAMV2
{
    public class TransparentHubProxy
    {
        private TransparentHubConnection _connection;
        private IHubProxy _externalProxy = null;

        /// <summary>
        /// Maps each event name to a boxed Action&lt;T&gt; stored by On and read back by Run; Add
        /// throws if the same name is registered twice.
        /// </summary>
        private Dictionary<string, object> _methods = new Dictionary<string, object>();
        /// <summary>
        /// In-process replacement for hub calls, used by both Invoke overloads when no external
        /// proxy exists.
        /// </summary>
        private Func<string, object[], Task<object>> _apiHandle = null;

        /// <summary>
        /// Set by Stop and read by the background loop only after its delay, so the loop can finish
        /// one more sleep before it exits.
        /// </summary>
        private bool _isStop = false;

        /// <summary>
        /// Approximate count of dispatcher operations that were posted but have not yet completed
        /// or aborted, kept by the two hook handlers.
        /// </summary>
        private int _dispatchQueue = 0;
        public void Stop()
        {
            _isStop = true;
        }

        public TransparentHubProxy(TransparentHubConnection connection, IHubProxy proxy, Func<string, object[], Task<object>> apiHandle)
        {
            _connection = connection;
            _externalProxy = proxy;
            _apiHandle = apiHandle;

            try
            {
                // Hooks are attached and the loop is started only in local mode; removing each
                // handler before adding it keeps a single subscription per handler.
                if (proxy == null)
                {
                    System.Windows.Application.Current.Dispatcher.Hooks.OperationPosted -= Hooks_OperationStarted;
                    System.Windows.Application.Current.Dispatcher.Hooks.OperationCompleted -= Hooks_OperationCompleted;
                    System.Windows.Application.Current.Dispatcher.Hooks.OperationAborted -= Hooks_OperationCompleted;

                    System.Windows.Application.Current.Dispatcher.Hooks.OperationPosted += Hooks_OperationStarted;
                    System.Windows.Application.Current.Dispatcher.Hooks.OperationCompleted += Hooks_OperationCompleted;
                    System.Windows.Application.Current.Dispatcher.Hooks.OperationAborted += Hooks_OperationCompleted;

                    // Only used to fake CPU load while load testing.
                    var r = new Random((int)DateTime.Now.Ticks);
                    Task.Run(async () =>
                    {
                        while (true)
                        {
                            var _myComputer = CAMV2.Data.HardwareStructure.MyComputer.Current;

                            //clone current report for test ------------------------------------------------------//

                            if (V2_Class.ContextGlobalHelper.LoadTesting)
                                _myComputer = Core.XMLRecord.DeepCloneHelper.DeepClone(CAMV2.Core.EntryPoint._computer._aComputer);

                            // In load testing, each pass moves the cloned report's time forward by
                            // 20 seconds and sets the first CPU's load to a random value from 0 to
                            // 98, then waits the configured interval; otherwise the loop waits one
                            // second.
                            if (V2_Class.ContextGlobalHelper.LoadTesting &&
                                _myComputer.CPUs != null && _myComputer.CPUs[0] != null)
                            {
                                _myComputer.LastUpdateTime = _myComputer.LastUpdateTime.AddSeconds(20);
                                _myComputer.CPUs[0].Load = (double)r.Next(0, 99);
                                await Task.Delay(V2_Class.ContextGlobalHelper.LoadingTestTimeInterval);
                            }
                            else
                            {
                                _myComputer = Core.XMLRecord.DeepCloneHelper.DeepClone(CAMV2.Core.EntryPoint._computer._aComputer);
                                await Task.Delay(1000);
                            }



                            if (_isStop)
                                break;

                            // Publishes the count. When throttling is on and the count exceeds the
                            // limit, the loop polls every 100 ms until the count drops below the
                            // limit. For example, with a limit of 50, a count of 51 pauses the
                            // loop until the count reaches 49, while a count of exactly 50 does
                            // not pause it.
                            V2_Class.ContextGlobalHelper.DispatcherQueue = _dispatchQueue;
                            if (V2_Class.ContextGlobalHelper.DispatcherQueueAbout &&
                                (_dispatchQueue > V2_Class.ContextGlobalHelper.DispatcherQueueLimit))
                            {
                                while (true)
                                {
                                    await Task.Delay(100);
                                    if ((V2_Class.ContextGlobalHelper.DispatcherQueueAbout && _dispatchQueue < V2_Class.ContextGlobalHelper.DispatcherQueueLimit))
                                        break;
                                }
                            }

                            // Run only reaches handlers registered through On; an event with no
                            // handler is ignored.
                            if (V2_Class.ContextGlobalHelper.Report)
                            {
                                Run("Report", Core.EntryPoint._computer._aComputer);
                                Run("BoardcastNotification", Core.EntryPoint.Notification);
                                Run("BoardcastTuningSettings", Core.EntryPoint.TuningSettings);
                            }
                        }
                    });
                }

            }
            catch(Exception ex)
            {
                // Setup exceptions are posted as debug messages instead of being thrown;
                // exceptions inside the Task.Run loop stay on that task and are not caught here.
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Debug, -1);
            }
        }

        /// <summary>
        /// Handles both completed and aborted operations, and clamps at zero so the count never
        /// goes negative.
        /// </summary>
        private void Hooks_OperationCompleted(object sender, DispatcherHookEventArgs e)
        {
            _dispatchQueue--;
            if (_dispatchQueue < 0)
                _dispatchQueue = 0;
        }

        private void Hooks_OperationStarted(object sender, DispatcherHookEventArgs e)
        {
            _dispatchQueue++;
        }

        public void On<T>(string eventName, Action<T> func)
        {
            // Remote mode registers the callback with the hub; local mode stores it for Run.
            if (_externalProxy != null)
                _externalProxy.On(eventName, func);
            else
                _methods.Add(eventName,func);
        }

        public Task<T> Invoke<T>(string methodName, params object[] args)
        {
            if (_externalProxy != null)
                return _externalProxy.Invoke<T>(methodName, args);
            else
            {
                // Starts the handler at once, then blocks on its Result in a thread-pool task and
                // casts it to T. A handler fault surfaces as an AggregateException, and a wrong
                // type surfaces as an InvalidCastException.
                var result = _apiHandle(methodName, args.ToArray());
                return Task.Run<T>(() =>
                {
                    return (T)result.Result;
                });
            }
        }

        public Task Invoke(string methodName, params object[] args)
        {
            if (_externalProxy != null)
            {
                try
                {
                    return _externalProxy.Invoke(methodName, args);
                }
                catch(InvalidOperationException)
                {
                    // A synchronous InvalidOperationException makes this return null instead of a
                    // Task, so callers awaiting it must check for null.
                    return null;
                }
            }
            else
                return _apiHandle(methodName, args.ToArray());
        }

        public async Task<T> Get<T>(string apiMethod)
        {
            T result = default(T);

            if (_externalProxy != null)
            {
                // Fetches Host/apiMethod and deserializes the JSON body into T.
                var client = new HttpClient();
                {
                    string content = await client.GetStringAsync(_connection.Host + "/" + apiMethod);
                    result = JsonConvert.DeserializeObject<T>(content);
                }
            }
            else
            {
                // Local mode calls the handler with no arguments.
                result = await Invoke<T>(apiMethod);
            }

            return result;
        }

        public async Task<T> Get<T>(string apiMethod, params object[] args)
        {
            T result = default(T);

            if (_externalProxy != null)
            {
                try
                {
                    var client = new HttpClient();

                    StringBuilder sb = new StringBuilder();

                    int index = 0;
                    foreach (var item in args)
                    {
                        // Builds positional query parameters from each argument's ToString, so (5,
                        // "x") gives "p0=5&p1=x&", and the trailing ampersand is removed next. A
                        // null argument throws, and the catch below handles it.
                        sb.Append("p" + index.ToString() + "=" + item.ToString() + "&");
                        index++;
                    }

                    if (sb.Length > 0)
                        sb.Remove(sb.Length - 1, 1);
                    string content = string.Empty;

                    if (sb.Length > 0)
                        content = await client.GetStringAsync(_connection.Host + "/" + apiMethod + "?" + sb.ToString());
                    else
                        content = await client.GetStringAsync(_connection.Host + "/" + apiMethod);
                    result = JsonConvert.DeserializeObject<T>(content);

                    return result;
                }
                catch(Exception ex)
                {
                    // HTTP, formatting or deserialization failures are logged, and the method then
                    // falls back to a hub Invoke with the same name and arguments.
                    CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace, CAMV2.Hardware.Detect.MessageType.Debug, -1);
                }

                result = await Invoke<T>(apiMethod, args);
            }
            else
            {
                result = await Invoke<T>(apiMethod, args);
            }

            return result;
        }

        public void Run<T>(string eventName, T args)
        {
            // The cast fails with InvalidCastException if On registered this name with a different
            // T.
            if (_methods.ContainsKey(eventName))
            {
                ((Action<T>)_methods[eventName])(args);
            }

        }
    }
}
