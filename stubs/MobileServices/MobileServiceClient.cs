// Stand-in for the Azure Mobile Services client (Microsoft.WindowsAzure.MobileServices), which no registry serves:
// only what AppUpdateHelper calls. InvokeApiAsync makes the real HTTP call to "<url>api/<apiName>".
// The environment variable CAM_MOBILESERVICE_URL, when set, replaces the service address (e.g. a local listener).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices
{
    public class MobileServiceClient
    {
        private readonly Uri _applicationUri;
        private readonly string _applicationKey;
        private static readonly HttpClient _http = new HttpClient();

        public MobileServiceClient(string applicationUrl, string applicationKey)
        {
            string url = Environment.GetEnvironmentVariable("CAM_MOBILESERVICE_URL") ?? applicationUrl;
            _applicationUri = new Uri(url.EndsWith("/") ? url : url + "/");
            _applicationKey = applicationKey;
        }

        public async Task<JToken> InvokeApiAsync(string apiName, HttpMethod method, IDictionary<string, string> parameters)
        {
            string query = parameters == null ? "" : string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
            var request = new HttpRequestMessage(method, new Uri(_applicationUri, "api/" + apiName + (query.Length > 0 ? "?" + query : "")));
            request.Headers.Add("X-ZUMO-APPLICATION", _applicationKey);
            using (HttpResponseMessage response = await _http.SendAsync(request).ConfigureAwait(false))
            {
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException((int)response.StatusCode + " " + body);
                return string.IsNullOrEmpty(body) ? null : JToken.Parse(body);
            }
        }
    }
}
