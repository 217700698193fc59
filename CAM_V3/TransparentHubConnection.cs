using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using CAMV2.Core;
using CAMV2.Core.XMLRecord;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Hubs;
namespace CAMV2
{
    public class TransparentHubConnection
    {
        private string _host;
        private EventHandler<Exception> _connectionError;
        public event EventHandler<Exception> ConnectionError
        {
            add { _connectionError += value; }
            remove { _connectionError -= value; }
        }
        /// <summary>
        /// IDictionary of headers which will be sent on every request made with the HubConnection.
        /// </summary>
        public IDictionary<string, string> Headers
        {
            get
            {
                if (_externalConnection != null)
                    return _externalConnection.Headers;
                // With no external connection, headers are kept only in this private dictionary.
                return _dummyHeaders;
            }
        }
        /// <summary>
        /// The Url to where this <see cref="HubConnection"/> will connect to.
        /// </summary>
        public string Url
        {
            get
            {
                if (_externalConnection != null)
                    return _externalConnection.Url;
                return _host + "/signalr";
            }
        }
        public string Host
        {
            get
            {
                return _host.TrimEnd('/');
            }
        }
        private Microsoft.AspNet.SignalR.Client.HubConnection _externalConnection = null;
        private Dictionary<string, string> _dummyHeaders = new Dictionary<string, string>();
        internal ComputerDataHub _localHub = null;
        private List<TransparentHubProxy> _transparentProxys = new List<TransparentHubProxy>();
        public TransparentHubConnection(string host)
        {
            _host = host;

            // The choice of mode is made once here, so every later member branches on whether
            // _externalConnection or _localHub was set.
            if (!host.StartsWith("http://localhost:9143"))
            {
                _externalConnection = new Microsoft.AspNet.SignalR.Client.HubConnection(host);
                _externalConnection.Error += (ex) =>
                {
                    if (_connectionError != null)
                        _connectionError(this, ex);
                };
            }
            else
                _localHub = new ComputerDataHub();
        }

        public Task Start()
        {
            if (_externalConnection != null)
                return _externalConnection.Start();
            // Local mode has nothing to connect, so an empty task is returned that completes as
            // soon as it runs.
            return Task.Run(() =>
            {

            });
        }
        protected virtual void OnConnectionError(Exception ex)
        {
            if (_connectionError != null)
                _connectionError(this, ex);
        }
        public Task StartSafe()
        {
            if (_externalConnection != null)
            {
                // Before starting, the host's "/lifetime" address is probed with a three-second
                // timeout, and only a 200 OK response leads on to Start.
                WebRequest webRequest = WebRequest.Create(_host + "/lifetime");
                webRequest.Timeout = 3000;
                try
                {
                    using (WebResponse webResponse = webRequest.GetResponse())
                    if (((HttpWebResponse)webResponse).StatusCode == HttpStatusCode.OK)
                    {
                        return _externalConnection.Start();
                    }
                    else
                    {
                        OnConnectionError(new Exception("connection fail"));
                    }
                }
                catch (Exception ex)
                {
                    // GetResponse throws a WebException for timeouts and error statuses; it is
                    // reported here and then falls through to raise ConnectionError and return a
                    // completed task, so awaiting callers see no failure.
                    ErrorXMLProcess.ExceptionForClient(ex);
                }
                OnConnectionError(new Exception("connection fail"));
                return Task.Run(() =>
                {

                });
            }
            else
                return Start();
        }
        public TransparentHubProxy CreateHubProxy(string hubName)

        {
            try
            {
                if (_externalConnection != null)
                    return new TransparentHubProxy(this, _externalConnection.CreateHubProxy(hubName), null);
                // A local proxy receives a delegate that takes a method name and arguments and
                // runs the call on the thread pool.
                TransparentHubProxy hubProxy = new TransparentHubProxy(this, null, (string method, object[] args) =>
                {
                    return Task.Run<object>(() =>
                    {
                        // GetMethod looks up the method by name alone, so an overloaded name
                        // throws AmbiguousMatchException, and an unknown name yields null before
                        // Invoke.
                        var methodInfo = _localHub.GetType().GetMethod(method);
                        object[] rargs= new object[args.Length];
                        for (int i = 0; i < args.Length; i++)
                            rargs[i] = DeepCloneHelper.DeepClone<object>(args[i]);
                        return methodInfo.Invoke(_localHub, rargs);
                    });
                });
                // Only local proxies are tracked, so Stop reaches just these; the list is never
                // cleared.
                _transparentProxys.Add(hubProxy);
                return hubProxy;
            }
            catch
            {
                return new TransparentHubProxy(this, _externalConnection.CreateHubProxy(hubName), null);
            }
        }

        public void Stop()
        {
            if (_externalConnection != null)
                _externalConnection.Stop();
            if (_localHub != null)
            {
                foreach (TransparentHubProxy hubProxy in _transparentProxys)
                    hubProxy.Stop();
            }
        }
        private static StreamWriter _logFile = null;

    }
}
