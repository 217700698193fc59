using System;
using System.Linq;
using System.Net;
using CAMV2.Hardware.Detect;
using DataXMLRecord;
using Newtonsoft.Json;

namespace CAMV2.Utilities
{
    /// <summary>
    /// Push notifications to the account's mobile devices through the maker's mobile API.
    /// </summary>
    public static class NotificationAPI
    {
        /// <summary>
        /// The text is "host: TypeName Name". A Value of 0 is treated as absent; any other value is
        /// appended, e.g. Value 85 adds " (85)". First throws when Type has no declared constant of
        /// that value.
        /// </summary>
        public static string NotificationText(NotificationRecordStructure record, string hostName)
        {
            // the name the core records the type under: the mailbox's aliases of AlertType are declared after it
            string text = hostName + ": " + typeof(AlertType).GetFields().First(f => f.IsLiteral && f.GetValue(null).Equals(record.Type)).Name + " " + record.Name;
            return record.Value != 0 ? text + " (" + record.Value + ")" : text;
        }

        public static void SendNotification(string account, string text, string data)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                    string url = string.Format("http://mobileapi.vendor.example/YOUR_API_ID/mobile/PushNotification/YOUR_APP_KEY/{0}", account);
                    webClient.UploadString(url, JsonConvert.SerializeObject(new { message = text, data = data }));
                }
            }
            catch (Exception ex)
            {
                // Send failures are only posted to the message queue, so the caller never sees an
                // exception.
                GlobalMessageQueue.PostExceptionMessage("SendNotification fail", ex, 15);
            }
        }
    }
}
