/*
 * Wraps the Windows Firewall COM API for the server. GetFirewallManager creates the firewall
 * manager from a fixed CLSID and serves the status check and port removal. AuthorizeApplication
 * goes through the policy object instead, adding rules for TCP port 9143 and UDP port 2333 unless
 * a rule with "CAMV2 SERVER" in its name already exists. DeAuthorizeApplication removes globally
 * open TCP ports 5050 and 5051 from the current profile. Errors inside each method's try block
 * become a false result.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using CAMV2.Hardware.Detect;
using NetFwTypeLib;

namespace CAMV2.Core
{
    public class FirewallController
    {
        private const string CLSID_FIREWALL_MANAGER = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";
        private const string PROGID_AUTHORIZED_APPLICATION = "HNetCfg.FwAuthorizedApplication";

        /// <summary>
        /// Posts the stack trace and returns null when the COM class cannot be created; callers
        /// then hit that null inside their own try blocks.
        /// </summary>
        private static NetFwTypeLib.INetFwMgr GetFirewallManager()
        {
            try
            {
                var type = Type.GetTypeFromCLSID(new Guid(CLSID_FIREWALL_MANAGER));
                return Activator.CreateInstance(type) as NetFwTypeLib.INetFwMgr;
            }
            catch (Exception ex)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace,
                MessageType.ERROR, -1);

            }
            return null;
        }

        public static bool IsFirewallEnabled()
        {
            try
            {
                NetFwTypeLib.INetFwMgr fwMgr = GetFirewallManager();

                // Reads the enabled flag of the profile that is currently active. A null manager
                // or COM error ends in the catch, and the method reports false.
                return fwMgr.LocalPolicy.CurrentProfile.FirewallEnabled;
            }
            catch (Exception ex)
            {
                CAMV2.Hardware.Detect.GlobalMessageQueue.PostMessage(ex.StackTrace,
                MessageType.ERROR, -1);
            }
            return false;
        }

        public static bool AuthorizeApplication(string title, string applicationPath, NET_FW_SCOPE_ scope,
            NET_FW_IP_VERSION_ ipVersion)
        {
            // These lines run before the try block, so a missing ProgID or a failed activation
            // throws to the caller instead of returning false.
            var appType = Type.GetTypeFromProgID(PROGID_AUTHORIZED_APPLICATION);

            var auth = Activator.CreateInstance(appType) as NetFwTypeLib.INetFwAuthorizedApplication;
            auth.Name = title;
            auth.ProcessImageFileName = applicationPath;
            auth.Scope = scope;
            auth.IpVersion = ipVersion;
            auth.Enabled = true;

            NetFwTypeLib.INetFwMgr firewall = GetFirewallManager();

            try
            {
                Type tPolicy2 = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                INetFwPolicy2 fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(tPolicy2);
                // The bit mask of the currently active network profiles is copied onto both rules
                // below, so they apply to those profiles.
                int CurrentProfileTypes = fwPolicy2.CurrentProfileTypes;

                Type tFWRule80TCP = Type.GetTypeFromProgID("HNetCfg.FWRule");
                INetFwRule2 firewallRule80TCP = (INetFwRule2)Activator.CreateInstance(tFWRule80TCP);
                firewallRule80TCP.Name = "CAMV2 SERVER";
                firewallRule80TCP.Enabled = true;
                firewallRule80TCP.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
                firewallRule80TCP.LocalPorts = "9143";
                firewallRule80TCP.Profiles = CurrentProfileTypes;

                Type tFWRule80TCP2333UDP = Type.GetTypeFromProgID("HNetCfg.FWRule");
                INetFwRule2 firewallRule80TCP2333UDP = (INetFwRule2)Activator.CreateInstance(tFWRule80TCP2333UDP);
                firewallRule80TCP2333UDP.Name = "CAMV2 SERVER BOARDCASTING";
                firewallRule80TCP2333UDP.Enabled = true;
                firewallRule80TCP2333UDP.Protocol = (int)NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_UDP;
                firewallRule80TCP2333UDP.LocalPorts = "2333";
                firewallRule80TCP2333UDP.Profiles = CurrentProfileTypes;

                INetFwPolicy2 test = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));

                // Any existing rule whose name contains "CAMV2 SERVER" counts as done. Both new
                // rule names contain that text, so finding either one skips adding both, and the
                // method still returns true.
                foreach (INetFwRule2 item in test.Rules)
                {
                    if (item.Name.Contains("CAMV2 SERVER"))
                        return true;
                }

                // If the second Add fails, the first rule stays added and the catch returns false.
                test.Rules.Add(firewallRule80TCP);
                test.Rules.Add(firewallRule80TCP2333UDP);
            }
            catch (Exception e) { 
                return false;
            }
            return true;
        }

        public static bool DeAuthorizeApplication(string applicationPath)
        {
            var appType = Type.GetTypeFromProgID(PROGID_AUTHORIZED_APPLICATION);
 
            NetFwTypeLib.INetFwMgr firewall = GetFirewallManager();
             
            try
            {
                // Entries are removed by port number and protocol. If the first removal throws,
                // the second is not tried and the method returns false.
                firewall.LocalPolicy.CurrentProfile.GloballyOpenPorts.Remove(5050, NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP);
                firewall.LocalPolicy.CurrentProfile.GloballyOpenPorts.Remove(5051, NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP);
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }
    }
}
