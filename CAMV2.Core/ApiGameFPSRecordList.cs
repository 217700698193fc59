/*
 * Returns the per-second and per-minute FPS sample lists for one recording chosen by the id query,
 * as a two-element JSON array. Both lists come from the same index of
 * FPSRecordProcessor.FPSRecordListsSec and FPSRecordListsMin, so those collections are read as
 * parallel. With no id or no match, both elements stay null and the output is [null,null].
 */
using CAMV2.Hardware.Detect;
using Microsoft.Owin;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace CAMV2.Core
{
    public class ApiGameFPSRecordList : OwinMiddleware
    {
        public ApiGameFPSRecordList(OwinMiddleware next)
            : base(next)
        { }

        public override Task Invoke(IOwinContext context)
        {
            IOwinResponse response = context.Response;
            response.ContentType = "application/json";

            string strResult = string.Empty;
            // Slot 0 receives the per-second list and slot 1 the per-minute list found at the same
            // index.
            var data = new System.Collections.Generic.List<Data.Remoting.FPSDataEntity>[2];
            string v;

            try
            {
                v = context.Request.Query["id"];

                // select specific one
                if (!string.IsNullOrEmpty(v))
                {
                    for (int i = 0; i < XMLRecord.FPSRecordProcessor.FPSRecordListsSec.Count; i++)
                    {
                        // A list is matched by the InstanceID of its first entry. The loop does
                        // not stop on a match, so if several lists share the id, the last one
                        // wins.
                        if (XMLRecord.FPSRecordProcessor.FPSRecordListsSec[i][0].InstanceID == v)
                        {
                            data[0] = XMLRecord.FPSRecordProcessor.FPSRecordListsSec[i];
                            data[1] = XMLRecord.FPSRecordProcessor.FPSRecordListsMin[i];

                        }

                    }
                }

                strResult = JsonConvert.SerializeObject(data);
                return response.WriteAsync(strResult);
            }
            catch (Exception ex)
            {
                // After any exception nothing is written and the request completes with an empty
                // body.
                GlobalMessageQueue.PostMessage(ex.StackTrace,
                MessageType.ERROR, -1);
            }

            return Task.CompletedTask;
        }
    }
}
