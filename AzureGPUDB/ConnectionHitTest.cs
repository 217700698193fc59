/*
 * Probes network reachability with a 700 ms web request; any failure reaches the caller as an
 * exception.
 */
using System.Net;
namespace AzureGPUDB
{
    public static class ConnectionHitTest
    {
        public static void HitTest()
        {
            WebRequest request = WebRequest.Create("http://www.microsoft.com");
            request.Timeout = 700;
            request.GetResponse();
        }
    }
}
