/*
 * Builds a new ComputerDataHub per request, takes its Hue data, and writes it back as JSON with
 * status 200. Because the hub is created each time, every call reads current data rather than a
 * cached copy. On failure the stack trace is posted to the global message queue and no body is
 * written.
 */
using CAMV2.Hardware.Detect;
using Microsoft.Owin;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace CAMV2.Core
{
    public class ApiHueList : OwinMiddleware
    {
        public ApiHueList(OwinMiddleware next)
            : base(next)
        { }

        public override Task Invoke(IOwinContext context)
        {
            try
            {
                IOwinResponse response = context.Response;
                response.ContentType = "application/json";
                ComputerDataHub cms = new ComputerDataHub();
                var temp = cms.GetHueData();
                string jsonstring;

                jsonstring = JsonConvert.SerializeObject(temp);

                response.StatusCode = 200;
                return response.WriteAsync(jsonstring);
            }
            catch (Exception ex)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace,
                MessageType.ERROR, -1);

            }
            return Task.CompletedTask;
        }

    }
}
