using System;
using System.Net;
using System.Web;
using System.IO.Compression;
using Newtonsoft.Json;
using System.Threading;
using System.Threading.Tasks;



namespace CAMV2.V2_Class
{
    public static class UserEventTrackingHelper
    {
        const string END_POINT = "http://eventsapi.example/trackapi/events/create/{0}/{1}";
        static void Record(string account, string eventDescription)
        {
            // The background task returns at once to the caller; a failure is never reported back.
            Task.Run(() =>
             {
                 int tryCount = 0;
                 while (true)
                 {
                     try
                     {
                         var wc = new WebClient();
                         wc.DownloadString(string.Format(END_POINT, account.Replace("@", "-at-").Replace(".", "-dot-") , eventDescription));
                     }
                     catch (Exception)
                     {
                         // The count is checked before it goes up, so there are 12 attempts in
                         // all, with 11 waits of ten minutes between them.
                         if (tryCount > 10)
                             return;
                         tryCount++;
                         System.Threading.Thread.Sleep(600000);//wait 10 mins;
                         continue;
                     }
                     return;
                 }
             });
        }


        public static void RecordLogin(string account)
        {
            Record(account, "login");
        }

        public static void RecordClose(string account)
        {
            try
            {
                var wc = new WebClient();
                wc.DownloadString(string.Format(END_POINT, account.Replace("@", "-at-").Replace(".", "-dot-"),"close"));
            }
            catch (Exception ex)
            {
                // Unlike Record, a failure here is reported through the error handler and is not
                // retried.
                CAMV2.Core.XMLRecord.ErrorXMLProcess.ExceptionForClient(ex);
            }
        }

        public static void RecordLogout(string account)
        {

            Record(account, "logout");
        }

  
    }
}
