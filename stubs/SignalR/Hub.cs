// Stand-in for Microsoft.AspNet.SignalR (server side; not served): Hub, HubName, GlobalHost and hub contexts as CAM calls them.
using System;
using System.Dynamic;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Configuration;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR.Infrastructure;

namespace Microsoft.AspNet.SignalR.Hubs
{
    [AttributeUsage(AttributeTargets.Class)]
    public class HubNameAttribute : Attribute
    {
        public HubNameAttribute(string hubName)
        {
            HubName = hubName;
        }

        public string HubName { get; }
    }

    public class HubCallerContext
    {
        public HubCallerContext(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; }
    }

    public interface IHubConnectionContext<T>
    {
        T All { get; }
        T Client(string connectionId);
    }

    public interface IHubCallerConnectionContext<T> : IHubConnectionContext<T>
    {
        T Caller { get; }
        T Others { get; }
    }

    // Clients of one hub; Caller/Others relative to the calling connection (none outside a call).
    internal class HubClients : IHubCallerConnectionContext<object>
    {
        private readonly string _hub;
        private readonly string _caller;

        public HubClients(string hub, string caller)
        {
            _hub = hub;
            _caller = caller;
        }

        public object All => new ClientProxy(_hub, c => true);
        public object Caller => new ClientProxy(_hub, c => c == _caller);
        public object Others => new ClientProxy(_hub, c => c != _caller);
        public object Client(string connectionId) => new ClientProxy(_hub, c => c == connectionId);
    }

    // Clients.X.Method(args) queues the call {H, M, A} for every connection of the hub that the filter picks.
    internal class ClientProxy : DynamicObject
    {
        private readonly string _hub;
        private readonly Func<string, bool> _filter;

        public ClientProxy(string hub, Func<string, bool> filter)
        {
            _hub = hub;
            _filter = filter;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            SignalRServer.Send(_hub, binder.Name, args, _filter);
            result = Task.CompletedTask;
            return true;
        }
    }
}

namespace Microsoft.AspNet.SignalR
{
    public abstract class Hub : IDisposable
    {
        private IHubCallerConnectionContext<dynamic> _clients;

        public IHubCallerConnectionContext<dynamic> Clients
        {
            // Outside a call, this lazily builds clients for the hub's own name with no caller,
            // whereas in SignalR Clients is simply null on a hub that SignalR did not set up.
            get => _clients ?? (_clients = new HubClients(SignalRServer.HubNameOf(GetType()), null));
            set => _clients = value;
        }

        public HubCallerContext Context { get; set; }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    public interface IHubContext
    {
        /// <summary>
        /// Only Clients is declared; SignalR's IHubContext also has Groups.
        /// </summary>
        IHubConnectionContext<dynamic> Clients { get; }
    }

    internal class HubContext : IHubContext
    {
        public HubContext(string hub)
        {
            Clients = new HubClients(hub, null);
        }

        public IHubConnectionContext<dynamic> Clients { get; }
    }

    public static class GlobalHost
    {
        public static IConfigurationManager Configuration { get; } = new ConfigurationManager();
        public static IConnectionManager ConnectionManager { get; } = new ConnectionManager();
    }
}

namespace Microsoft.AspNet.SignalR.Configuration
{
    public interface IConfigurationManager
    {
        int DefaultMessageBufferSize { get; set; }
    }

    internal class ConfigurationManager : IConfigurationManager
    {
        public int DefaultMessageBufferSize { get; set; } = 1000;
    }
}

namespace Microsoft.AspNet.SignalR.Infrastructure
{
    public interface IConnectionManager
    {
        IHubContext GetHubContext<T>() where T : Hub;
        IHubContext GetHubContext(string hubName);
    }

    internal class ConnectionManager : IConnectionManager
    {
        public IHubContext GetHubContext<T>() where T : Hub => new HubContext(SignalRServer.HubNameOf(typeof(T)));
        public IHubContext GetHubContext(string hubName) => new HubContext(hubName);
    }
}
