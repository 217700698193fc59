/*
 * Checks internet reachability with a single web request; a failure shows up only as an exception.
 */
using System.Net;
using Newtonsoft.Json;
using System.IO;

namespace CAMV2.Hardware.Detect
{
    public static class ConnectionHitTest
    {
        /// <summary>
        /// 接続テスト
        /// </summary>
        public static void HitTest()
        {
            WebRequest client = WebRequest.Create("http://www.microsoft.com");
            // The timeout is in milliseconds, so a server that does not answer within 0.7 s makes
            // GetResponse throw.
            client.Timeout = 700;
            client.GetResponse();
        }
    }
}
