/*
 * Asks a remote service whether a newer app release exists by posting the app name and version to
 * its "checkappversion" API, and returns the response only when its "currentversion" parses higher
 * than the caller's version.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;

namespace AppUpdateHelper
{
    public static class UpdateHelper
    {
        static MobileServiceClient _client = new MobileServiceClient("https://updateservice.example/", "YOUR_APPLICATION_KEY");

        public static async Task<Newtonsoft.Json.Linq.JToken> HasUpdate(string appName, string version)
        {
            try
            {
                Dictionary<string, string> jsonbody = new Dictionary<string, string>();
                jsonbody.Add("appname", appName);
                jsonbody.Add("version", version);

                var update = await UpdateHelper._client.InvokeApiAsync("checkappversion", System.Net.Http.HttpMethod.Post, jsonbody);

                // A response with a "message" field skips the comparison and ends as null.
                if (update["message"] == null)
                {
                    Version current = ParseVersion(version);
                    Version newver = ParseVersion(update.Value<string>("currentversion"));

                    if (newver > current)
                    {
                        return update;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch
            {
            }
            // Also reached after any exception, such as a failed call or an unparsable version, so
            // errors look the same as no update.
            return null;
        }

        private static Version ParseVersion(string value)
        {
            string trimmed = value.Trim();
            // Version.Parse needs at least two parts, so "3" becomes "3.0" while "1.2" passes
            // unchanged.
            return Version.Parse(trimmed.Contains(".") ? trimmed : trimmed + ".0");
        }
    }
}
