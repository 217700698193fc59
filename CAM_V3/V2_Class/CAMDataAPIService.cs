/*
 * Reads the API server's clock by sending a HEAD request and parsing the Date header of its reply,
 * converted to UTC.
 */
using System;
using System.Net;

namespace CAMV2.V2_Class
{
    /// <summary>Calls to the CAM data API.</summary>
    public static class CAMDataAPIService
    {
        private const string ApiUrl = "https://apin.garvanor.com/v1/";

        /// <summary>The date of the API server (its Date header), in UTC.</summary>
        public static DateTime GetAPIServerTime()
        {
            var request = (HttpWebRequest)WebRequest.Create(ApiUrl);
            request.Method = "HEAD";
            request.Timeout = 10000;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                    return DateTime.Parse(response.Headers[HttpResponseHeader.Date]).ToUniversalTime();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // An error status still carries a Date header, so the time is read from the error
                // response too; a failure with no response at all propagates to the caller.
                using (ex.Response)
                    return DateTime.Parse(ex.Response.Headers[HttpResponseHeader.Date]).ToUniversalTime();
            }
        }
    }
}
