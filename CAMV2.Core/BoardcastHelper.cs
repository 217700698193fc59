/*
 * Announces this machine over UDP broadcast on a background loop that runs every half second. Each
 * round enumerates the active IPv4 addresses and derives each subnet's broadcast address from the
 * address and its mask. It then sends one JSON datagram per address, carrying the host name and
 * that address. StartBoardcasting drives the loop, BroadcastMessage builds and sends the
 * datagrams, and ListIP and GetBroadcastAddress supply the targets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using Newtonsoft.Json;

namespace CAMV2.Core
{
    public static class BoardcastHelper
    {
        /// <summary>
        /// Maps each IPv4 unicast address of every up, non-loopback interface to its subnet mask.
        /// Add throws if the same address appears on two interfaces, which aborts that whole round
        /// of broadcasting.
        /// </summary>
        static Dictionary<string, string> ListIP()
        {
            Dictionary<string, string> dicSubMask = new Dictionary<string, string>();
            var interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            foreach (System.Net.NetworkInformation.NetworkInterface local in interfaces)
            {
                if (local.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Loopback) continue;

                if (local.OperationalStatus != OperationalStatus.Up) continue;

                UnicastIPAddressInformationCollection ipCol = local.GetIPProperties().UnicastAddresses;
                foreach (UnicastIPAddressInformation ip in ipCol)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        dicSubMask.Add(ip.Address.ToString(), ip.IPv4Mask.ToString());
                }
            }
            return dicSubMask;
        }

        static string GetBroadcastAddress(string ipAddress, string subnetMask)
        {
            IPAddress ip = IPAddress.Parse(ipAddress);
            IPAddress subnet = IPAddress.Parse(subnetMask);
            byte[] ipBytes = ip.GetAddressBytes();
            byte[] subnetBytes = subnet.GetAddressBytes();

            if (ipBytes.Length != subnetBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastBytes = new byte[ipBytes.Length];
            for (int i = 0; i < broadcastBytes.Length; i++)
            {
                broadcastBytes[i] = (byte)(ipBytes[i] | (subnetBytes[i] ^ 255));
            }
            return new IPAddress(broadcastBytes).ToString();
        }

        static void BroadcastMessage(int port)
        {
            using (Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                sock.EnableBroadcast = true;
                sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
                foreach (var item in ListIP())
                {
                    // CAM_BROADCAST_ADDRESS (a setting) sends the broadcast to that address instead, e.g. 127.0.0.1 in tests.
                    string target = Environment.GetEnvironmentVariable("CAM_BROADCAST_ADDRESS");
                    // The override is read on every iteration; when it is set, each local address
                    // still sends its own datagram, but all of them go to that one endpoint.
                    IPEndPoint iep = new IPEndPoint(IPAddress.Parse(target ?? GetBroadcastAddress(item.Key, item.Value)), port);
                    BoardcastingData bd = new BoardcastingData()
                    {
                        HostName = Dns.GetHostName(),
                        IP = item.Key
                    };
                    // The payload is BoardcastingData serialized to JSON and encoded as ASCII; its
                    // IP field tells receivers which local address the announcement belongs to.
                    sock.SendTo(Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(bd)), iep);
                }
            }
        }

        public static void StartBoardcasting()
        {
            Task.Run(() =>
            {
                while (true)
                {
                    // Any exception in a round, such as an unparsable override address, is
                    // printed, and the loop tries again after the sleep, so one failure does not
                    // end broadcasting.
                    try
                    {
                        BroadcastMessage(2333);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    System.Threading.Thread.Sleep(500);
                }
            });
            // Blocks the caller until a line is read from the console; returning does not end the
            // background loop.
            Console.ReadLine();
        }
    }
}
