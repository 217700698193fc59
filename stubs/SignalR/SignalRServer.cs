// Stand-in for Microsoft.AspNet.SignalR (server side; not served): MapSignalR and the long-polling transport the SignalR 2.x client speaks.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.Owin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Owin
{
    public static class OwinExtensions
    {
        public static IAppBuilder MapSignalR(this IAppBuilder builder)
        {
            return builder.Map("/signalr", sub => sub.Use(next => new SignalRMiddleware(next)));
        }
    }
}

namespace Microsoft.AspNet.SignalR
{
    internal class Connection
    {
        public readonly HashSet<string> Hubs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public readonly List<KeyValuePair<long, JObject>> Messages = new List<KeyValuePair<long, JObject>>();
        public long LastId;
        public DateTime LastSeen = DateTime.UtcNow;
        public int Polling;
        public bool Closed;
        private TaskCompletionSource<bool> _arrived = new TaskCompletionSource<bool>();

        // Queues a message; null closes the connection, ending its poll.
        public void Add(JObject message)
        {
            lock (this)
            {
                if (message == null)
                    Closed = true;
                else
                    Messages.Add(new KeyValuePair<long, JObject>(++LastId, message));
                if (Messages.Count > GlobalHost.Configuration.DefaultMessageBufferSize)
                    Messages.RemoveAt(0);
                _arrived.TrySetResult(true);
                _arrived = new TaskCompletionSource<bool>();
            }
        }

        // Messages after the cursor; waits up to the timeout for one to arrive (or for the connection to close).
        public async Task<JObject> Poll(long after, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (true)
            {
                Task arrived;
                lock (this)
                {
                    Messages.RemoveAll(m => m.Key <= after);
                    if (Messages.Count > 0 || Closed || DateTime.UtcNow >= end)
                        return new JObject { ["C"] = LastId.ToString(), ["M"] = new JArray(Messages.Select(m => m.Value)) };
                    arrived = _arrived.Task;
                }
                await Task.WhenAny(arrived, Task.Delay(end - DateTime.UtcNow));
            }
        }
    }

    internal static class SignalRServer
    {
        public static readonly ConcurrentDictionary<string, Connection> Connections = new ConcurrentDictionary<string, Connection>();
        public static readonly JsonSerializer Serializer = new JsonSerializer();
        private static readonly ConcurrentDictionary<string, Type> _hubTypes = new ConcurrentDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public static string HubNameOf(Type type)
        {
            return type.GetCustomAttribute<HubNameAttribute>()?.HubName ?? type.Name;
        }

        // Finds a hub class by its name among the loaded assemblies.
        public static Type FindHub(string name)
        {
            if (name == null) return null;
            if (_hubTypes.TryGetValue(name, out Type found)) return found;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type type in types)
                    if (typeof(Hub).IsAssignableFrom(type) && !type.IsAbstract && string.Equals(HubNameOf(type), name, StringComparison.OrdinalIgnoreCase))
                        return _hubTypes[name] = type;
            }
            return null;
        }

        public static void Send(string hub, string method, object[] args, Func<string, bool> filter)
        {
            var message = new JObject { ["H"] = hub, ["M"] = method, ["A"] = JArray.FromObject(args, Serializer) };
            foreach (var pair in Connections)
            {
                Connection connection = pair.Value;
                // An idle connection is dropped only here, when some message is sent and it has
                // gone 60 seconds without a poll; SignalR drops it by its own disconnect timeout.
                if (connection.Polling == 0 && DateTime.UtcNow - connection.LastSeen > TimeSpan.FromSeconds(60))
                    Connections.TryRemove(pair.Key, out _);
                else if (connection.Hubs.Contains(hub) && filter(pair.Key))
                    connection.Add(message);
            }
        }

        // Runs {H, M, A, I} on a new hub object; the reply is {I, R} or {I, E}.
        public static async Task<JObject> Invoke(string connectionId, JObject call)
        {
            // The caller-state field S is neither read nor returned, unlike in SignalR's hub
            // invocation replies.
            var reply = new JObject { ["I"] = (string)call["I"] };
            try
            {
                string hubName = (string)call["H"], methodName = (string)call["M"];
                JArray args = call["A"] as JArray ?? new JArray();
                Type hubType = FindHub(hubName);
                if (hubType == null)
                    throw new InvalidOperationException("'" + hubName + "' Hub could not be resolved.");
                MethodInfo method = hubType.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m =>
                    string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase) && !m.IsSpecialName &&
                    m.DeclaringType != typeof(Hub) && m.DeclaringType != typeof(object) && m.GetParameters().Length == args.Count);
                if (method == null)
                    throw new InvalidOperationException("'" + methodName + "' method could not be resolved.");
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[args.Count];
                for (int i = 0; i < values.Length; i++)
                    values[i] = args[i].ToObject(parameters[i].ParameterType, Serializer);
                var hub = (Hub)Activator.CreateInstance(hubType);
                hub.Context = new HubCallerContext(connectionId);
                hub.Clients = new HubClients(HubNameOf(hubType), connectionId);
                object result;
                try
                {
                    result = method.Invoke(hub, values);
                    if (result is Task task)
                    {
                        await task;
                        result = method.ReturnType.IsGenericType ? task.GetType().GetProperty("Result").GetValue(task) : null;
                    }
                }
                finally
                {
                    hub.Dispose();
                }
                if (method.ReturnType != typeof(void) && method.ReturnType != typeof(Task))
                    reply["R"] = result == null ? JValue.CreateNull() : JToken.FromObject(result, Serializer);
            }
            catch (Exception e)
            {
                // Always sends the exception's own message; SignalR sends a generic error text
                // unless detailed errors are enabled.
                reply["E"] = (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message;
            }
            return reply;
        }
    }

    // Serves /signalr/negotiate, connect, reconnect, poll, start, send, ping and abort for the longPolling transport.
    internal class SignalRMiddleware : OwinMiddleware
    {
        public SignalRMiddleware(OwinMiddleware next) : base(next) { }

        public override async Task Invoke(IOwinContext context)
        {
            IOwinRequest request = context.Request;
            var form = new Dictionary<string, string>();
            if (request.Method == "POST")
            {
                foreach (string pair in new StreamReader(request.Body).ReadToEnd().Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0) form[Decode(pair.Substring(0, eq))] = Decode(pair.Substring(eq + 1));
                }
            }
            Func<string, string> param = name => request.Query[name] ?? (form.TryGetValue(name, out string v) ? v : null);
            string token = param("connectionToken");
            Connection connection = null;
            if (token != null) SignalRServer.Connections.TryGetValue(token, out connection);
            string action = request.Path.Trim('/').ToLowerInvariant();
            JToken reply;
            switch (action)
            {
                case "negotiate":
                    string id = Guid.NewGuid().ToString();
                    // The token is the bare connection id and WebSockets are never offered;
                    // SignalR protects the token and, with its default keep-alive, sends a
                    // KeepAliveTimeout number instead of null.
                    reply = new JObject
                    {
                        ["Url"] = request.PathBase, ["ConnectionToken"] = id, ["ConnectionId"] = id,
                        ["KeepAliveTimeout"] = null, ["DisconnectTimeout"] = 30.0, ["ConnectionTimeout"] = 110.0,
                        ["TryWebSockets"] = false, ["ProtocolVersion"] = param("clientProtocol") ?? "1.5",
                        ["TransportConnectTimeout"] = 5.0, ["LongPollDelay"] = 0.0
                    };
                    break;
                case "connect":
                    if (param("transport") != "longPolling" || token == null)
                    {
                        context.Response.StatusCode = 400;
                        return;
                    }
                    // No hub's OnConnected runs here, and abort runs no OnDisconnected, unlike
                    // SignalR.
                    connection = new Connection();
                    foreach (JToken hub in JArray.Parse(param("connectionData") ?? "[]"))
                        connection.Hubs.Add((string)((JObject)hub).GetValue("name", StringComparison.OrdinalIgnoreCase));
                    SignalRServer.Connections[token] = connection;
                    reply = new JObject { ["C"] = "0", ["S"] = 1, ["M"] = new JArray() };
                    break;
                case "reconnect":
                case "poll":
                    if (connection == null)
                    {
                        context.Response.StatusCode = 403;
                        return;
                    }
                    System.Threading.Interlocked.Increment(ref connection.Polling);
                    try
                    {
                        long.TryParse(param("messageId"), out long after);
                        // A poll is held for at most 20 seconds, while SignalR holds it up to the
                        // ConnectionTimeout, 110 seconds by default, as negotiate reports.
                        reply = await connection.Poll(after, TimeSpan.FromSeconds(20));
                    }
                    finally
                    {
                        System.Threading.Interlocked.Decrement(ref connection.Polling);
                        connection.LastSeen = DateTime.UtcNow;
                    }
                    break;
                case "start":
                    reply = new JObject { ["Response"] = "started" };
                    break;
                case "ping":
                    reply = new JObject { ["Response"] = "pong" };
                    break;
                case "send":
                    if (connection == null)
                    {
                        context.Response.StatusCode = 403;
                        return;
                    }
                    reply = await SignalRServer.Invoke(token, JObject.Parse(param("data")));
                    break;
                case "abort":
                    if (SignalRServer.Connections.TryRemove(token ?? "", out connection))
                        connection.Add(null);
                    return;
                default:
                    await Next.Invoke(context);
                    return;
            }
            context.Response.ContentType = "application/json; charset=UTF-8";
            await context.Response.WriteAsync(reply.ToString(Formatting.None));
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }
}
