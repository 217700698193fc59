/*
 * Serves a JSON list of FPS history records, newest first, keeping one record per InstanceID. The
 * list can be limited to records ending after a compact date-time given in the date query.
 * QueryDateHelper turns that value into a DateTime. The middleware then filters
 * FPSRecordProcessor.GameFPSRecordList, drops entries named "N/A", and keeps the first record met
 * for each instance.
 */
using CAMV2.Core.XMLRecord;
using CAMV2.Data.Remoting;
using Microsoft.Owin;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CAMV2.Core
{
    public static class QueryDateHelper
    {
        /// <summary>
        /// Expects fixed-width digits: characters 0–3 are the year, 4–5 the month, 6–7 the day, 8–9
        /// the hour, 10–11 the minute and 12–13 the second, and anything after is ignored. Shorter
        /// input throws ArgumentOutOfRangeException from Substring, non-digits throw
        /// FormatException, and impossible field values throw from the DateTime constructor.
        /// </summary>
        public static DateTime Parse(string date)
        {
            string year = date.Substring(0, 4);
            string month = date.Substring(4, 2);
            string day = date.Substring(6, 2);
            string hour = date.Substring(8, 2); 
            string minute = date.Substring(10, 2);
            string second = date.Substring(12, 2);
            return new DateTime(int.Parse(year), int.Parse(month), int.Parse(day), int.Parse(hour), int.Parse(minute), int.Parse(second));
        }
    }
    public class ApiGameFPSHistroyRecord : OwinMiddleware
    {
        public ApiGameFPSHistroyRecord(OwinMiddleware next)
            : base(next)
        { }

        public override Task Invoke(IOwinContext context)
        {
            IOwinResponse response = context.Response;
            response.ContentType = "application/json";
            // GetdateTime from request query
            DateTime? date = null;
            if (!string.IsNullOrEmpty(context.Request.Query["date"]))
            {
                try
                {
                    // If parsing fails, the error goes to the client error handler and date stays
                    // null, so the unfiltered list is returned.
                    date = QueryDateHelper.Parse(context.Request.Query["date"]);
                }
                catch (Exception ex)
                {
                    ErrorXMLProcess.ExceptionForClient(ex);
                }
            }



            List<FPSHistory> fPSesDistinctByGameName = new List<FPSHistory>();
            // Walking records newest start time first means the record kept for an InstanceID is
            // its latest one. With a date, only records whose RecordEndTime is strictly later are
            // considered.
            foreach (var item in date.HasValue
                ? FPSRecordProcessor.GameFPSRecordList.Where(a => a.GameName != "N/A" && a.RecordEndTime > date.Value).OrderByDescending(a => a.RecordStartTime)
                : FPSRecordProcessor.GameFPSRecordList.Where(a => a.GameName != "N/A").OrderByDescending(a => a.RecordStartTime))
            {
                // Both branches look up the same InstanceID in the output list; a hit means a
                // newer record for that instance is already kept.
                var record = date.HasValue 
                    ? fPSesDistinctByGameName.Where(a => a.InstanceID == item.InstanceID).FirstOrDefault()
                    : fPSesDistinctByGameName.Where(a => a.InstanceID == item.InstanceID).FirstOrDefault();

                if (record is null)
                {
                    fPSesDistinctByGameName.Add(item);
                }
            }

            // Items were added in descending start order already, and the stable sort keeps that
            // order.
            string result = JsonConvert.SerializeObject(fPSesDistinctByGameName.OrderByDescending(a => a.RecordStartTime));


            return response.WriteAsync(result);
        }
    }

}
