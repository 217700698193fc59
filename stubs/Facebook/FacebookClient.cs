// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): FacebookClient as the login window calls it.
// Get answers an empty object: no profile, so the Facebook sign-in never completes here.
using Newtonsoft.Json.Linq;

namespace Facebook
{
    public class FacebookClient
    {
        public FacebookClient(string accessToken)
        {
            AccessToken = accessToken;
        }

        public string AccessToken { get; }

        /// <summary>
        /// Sends no request and always returns an empty object, unlike the SDK, which queries the
        /// Graph API.
        /// </summary>
        public object Get(string path)
        {
            return new JObject();
        }
    }
}
