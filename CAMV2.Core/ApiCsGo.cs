/*
 * Receives a posted game-state body and passes it to the game detector held by EntryPoint. When
 * the lighting controller has finished initializing and has a non-empty settings list, it also
 * pushes LED updates based on that state. The raw body is echoed back with status 200.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CAMV2.Core;
using CAMV2.Hardware.Detect;

using CAMV2.Hardware;

namespace CAMV2.Core
{
    using CAMV2.Data;
    using Microsoft.Owin;

    public class ApiCsGo : OwinMiddleware
    {
        object lockCsgo = new object();
        public ApiCsGo(OwinMiddleware next)
            : base(next)
        { }

        public override Task Invoke(IOwinContext context)
        {
            try
            {
                // The whole body is read once as a string and used twice: it is parsed for game
                // info and later written back unchanged as the response.
                string query = new StreamReader(context.Request.Body).ReadToEnd();

                IOwinResponse response = context.Response;
                response.ContentType = "application/json";

                EntryPoint.CsgoDectect.SetGameInfo(query);
                // LED updates wait for InitialDone so that a controller still being set up is not
                // driven. An empty or null settings list also skips the update, while the detector
                // state set above stays recorded.
                if (EntryPoint._controlHuePlus != null && EntryPoint._controlHuePlus.InitialDone)
                {
                    if (EntryPoint.TuningSettings.HuePlusSettingsList != null && EntryPoint.TuningSettings.HuePlusSettingsList.Count != 0)
                    {
                        EntryPoint._controlHuePlus.SetCsgoLed(EntryPoint.CsgoDectect, EntryPoint.TuningSettings.HuePlusSettingsList);
                    }
                }

                response.StatusCode = 200;
                return response.WriteAsync(query);
            }
            catch (Exception ex)
            {
                // On any exception the stack trace goes to the global message queue, nothing is
                // written, and the request completes with an empty body.
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace,
                MessageType.ERROR, -1);

            }
            return Task.CompletedTask;
        }
    }
}
