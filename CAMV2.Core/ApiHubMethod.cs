using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using Newtonsoft.Json;

namespace CAMV2.Core
{
    /// <summary>
    /// GET /&lt;method&gt;: the JSON result of the hub method of that name, for the Get&lt;T&gt; calls of a client on
    /// another PC (Get60MinuteList, GetCpuOverclockLimit, GetCpuOverclockDefault) that no other handler serves.
    /// </summary>
    public class ApiHubMethod : OwinMiddleware
    {
        public ApiHubMethod(OwinMiddleware next)
            : base(next)
        { }

        public override Task Invoke(IOwinContext context)
        {
            // The trimmed PathBase names a public parameterless ComputerDataHub method, e.g.
            // "/Get60MinuteList" calls Get60MinuteList(). An unknown name throws, since nothing
            // here catches.
            object result = typeof(ComputerDataHub).GetMethod(context.Request.PathBase.Trim('/'), Type.EmptyTypes)
                .Invoke(new ComputerDataHub(), null);
            context.Response.ContentType = "application/json";
            context.Response.StatusCode = 200;
            return context.Response.WriteAsync(JsonConvert.SerializeObject(result));
        }
    }
}
