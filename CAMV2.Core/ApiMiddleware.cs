/*
 * Answers every request with the text "alive" and status 200 without reading the request, so a
 * caller can check that the local server is up. An exception is posted to the global message queue
 * and the request completes with nothing written.
 */
using Microsoft.Owin;
using CAMV2.Hardware.Detect;
using Microsoft.AspNet.SignalR;

using System;
using System.Threading.Tasks;

namespace CAMV2.Core
{
    public class ApiMiddleware : OwinMiddleware
    {
        public ApiMiddleware(OwinMiddleware next)
            : base(next)
        { }

        public override Task Invoke(IOwinContext context)
        {
            try
            {
                IOwinResponse response = context.Response;
                response.ContentType = "text/xml";
                response.StatusCode = 200;
                
                return response.WriteAsync("alive");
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
