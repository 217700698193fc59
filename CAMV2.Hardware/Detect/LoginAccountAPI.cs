/*
 * Handles sign-in and the account's list of registered PCs against a remote web API, keeping all
 * results in shared static fields. AuthenticateAccount and AuthenticateExternalAccount run a login
 * under a lock, fill Account, UserName and a token on the caller's Message, and set
 * IfAnyAccountLogin. The PC methods first reload PcDataOfAccount with GetAllPcDataOfAccount, edit
 * one record and upload the whole record again through RegisterPcDataOfAccount. Most methods post
 * exceptions to GlobalMessageQueue instead of throwing, so callers detect failure through null
 * fields or Message.Status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Web;
using System.Net.NetworkInformation;
using CAMV2.Hardware.RestAPI;

namespace CAMV2.Hardware.Detect
{
    public class LoginAccountAPI
    {
        /// <summary>
        /// Lock object taken by the two public authenticate methods, so only one login at a time
        /// writes the shared account fields.
        /// </summary>
        private static readonly object _object = new object();
        private static string _hostNickname = String.Empty;
        /// <summary>
        /// Raised on every HostNickname assignment, even when the value is unchanged.
        /// </summary>
        public static event Action HostNicknameChange;
        /// <summary>
        /// Raised only when IfAnyAccountLogin actually flips, not on a repeated assignment of the
        /// same value.
        /// </summary>
        public static event Action IsLoginChanged;
        public static string HostName = null;
        public static string Account = null;               // can not change
        public static string UserName = null;              // can be changed by user
        public static string LocalHostIps = null;
        public static string MacAddress = null;
        public static string SubnetMask = null;
        public static string UserPassword = null;
        /// <summary>
        /// Set true when GetAllPcDataOfAccount finds this host in the list or UpdateThisPc
        /// registers it; nothing in this class sets it back to false.
        /// </summary>
        public static bool IfThisPcAdded = false;
        /// <summary>
        /// Loaded by GetAllPcDataOfAccount with this machine's entry, if present, at index 0; null
        /// until loaded or after a failed reload.
        /// </summary>
        public static AccountPcData[] PcDataOfAccount = null;
        public static List<MobileInfo> MobileInfoList = null;

        private static bool _ifNewAccountLoginAtThisPc = false;

        public const string HasData = "HasData";
        public const string NewAccount = "NewAccount";
        public const string NoAnyData = "NoAnyData";
        public const string NoLocalHostName = "NoLocalHostName";
        public const string NeedConfirm = "NeedConfirm";
        public const string ErrorOccur = "ErrorOccur";
        /// <summary>
        /// Starts true and is set to false by either authentication path when the server returns
        /// status 200.
        /// </summary>
        public static bool IsAuthenticateFail = true;

        public static bool IsHostNameChanged = false;

        public class AccountType
        {
            public const string CAM = "cam";
            public const string Facebook = "facebook";
            public const string Google = "google";
            public const string QQ = "qq";
            public const string Guest = "guest";
        }

        public static string type;
        public static string socialID;
        public static AzureCloud.TokenRequeest token;

        private static bool _ifAnyAccountLogin = false;

        /// <summary>
        /// The setter compares before assigning, so IsLoginChanged fires once per real transition.
        /// </summary>
        public static bool IfAnyAccountLogin
        {
            get { return _ifAnyAccountLogin; }
            set
            {
                bool changed = _ifAnyAccountLogin != value;
                _ifAnyAccountLogin = value;

                if (IsLoginChanged != null && changed)
                    IsLoginChanged();
            }
        }
        public static string HostNickname
        {
            get { return _hostNickname; }
            set
            {
                _hostNickname = value;
                if (HostNicknameChange != null)
                    HostNicknameChange();
            }
        }

        // Facebook, Google, QQ
        private static void AuthenticateExternalUser(Message message, string mailAddress, string socialID, string userName, string accountType)
        {
            // Message.Status ends as "True" on success, the server's message text on a non-200
            // reply, or null when any exception is caught.
            try
            {
                message.Status = null;
                
                var webClient = new WebClient();
                webClient.Credentials = new NetworkCredential("YOUR_API_KEY", "");

                string jsonString = "";

                // An accountType other than the three listed leaves jsonString empty, so
                // JObject.Parse throws and Status stays null.
                if (accountType == LoginAccountAPI.AccountType.Facebook)
                {
                    jsonString = webClient.DownloadString(string.Format("https://api.vendor.example/v1/facebook_auth?email={0}&social_id={1}", HttpUtility.UrlEncode(mailAddress), socialID));
                }
                else if (accountType == LoginAccountAPI.AccountType.Google)
                {
                    jsonString = webClient.DownloadString(string.Format("https://api.vendor.example/v1/google_auth?email={0}&social_id={1}", HttpUtility.UrlEncode(mailAddress), socialID));
                }
                else if (accountType == LoginAccountAPI.AccountType.QQ)
                {
                    jsonString = webClient.DownloadString(string.Format("https://api.vendor.example/v2/qq_auth?openid={0}", socialID));
                }

                var response = JObject.Parse(jsonString);
                message.Status = response["status"].ToString() == "200" ? "True" : null;

                if (message.Status == "True")
                {
                    message.Token = response["token"].ToString();
                    if (mailAddress.Contains("@gtempaccount.com"))
                        LoginAccountAPI.Account = mailAddress.Replace("%", "@").Replace("@gtempaccount.com", "");
                    else
                        LoginAccountAPI.Account = mailAddress;
                    LoginAccountAPI.UserName = userName;
                    LoginAccountAPI.UserPassword = UserPassword;

                    IsAuthenticateFail = false;
                }
                else
                {
                    // Reads status, message and code from the reply; if any of these keys is
                    // missing, ToString on null throws and the catch below handles it.
                    string status = response["status"].ToString();
                    string msg = response["message"].ToString();
                    string code = response["code"].ToString();

                    CAMV2.Core.XMLRecord.ErrorXMLProcess.ExceptionProcessLogin(status, msg, code);

                    message.Status = response["message"].ToString();
                }
            }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostExceptionMessage("AuthenticateExternalUser fail", exception);
            }
        }

        private static void AuthenticateUser(Message message, string mailAddress, string password)
        {
            try
            {
                // Cleared first so a thrown exception leaves Status null rather than a value from
                // an earlier attempt.
                message.Status = null;

                // Authorization: Basic APIKEY
                string encoded = System.Convert.ToBase64String(System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes("YOUR_API_KEY:"));
                
                // The mail address is URL-encoded here; the password is inserted as given, so the
                // caller passes it already encoded.
                string url = string.Format("https://api.vendor.example/v1/auth?email={0}&password={1}", HttpUtility.UrlEncode(mailAddress), password);
                
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                req.ContentType = "application/json";
                req.Headers["Authorization"] = "Basic " + encoded;
                // Timeout is in milliseconds, so the request gives up after 10 seconds.
                req.Timeout = 10000;

                using (WebResponse response = req.GetResponse())
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream()))
                    {
                        var jsonResult = JObject.Parse(sr.ReadToEnd());
                        message.Status = jsonResult["status"].ToString() == "200" ? "True" : null;

                        if (message.Status == "True")
                        {
                            message.Token = jsonResult["token"].ToString();
                            LoginAccountAPI.Account = mailAddress;
                            // The display name comes from a second request keyed by the reply's
                            // sid and token; if that request fails, UserName becomes null.
                            LoginAccountAPI.UserName = LoginAccountAPI.GetUserID(jsonResult.Value<string>("sid"), jsonResult.Value<string>("token"));
                            LoginAccountAPI.UserName = CutSpaceOfUserName(LoginAccountAPI.UserName);
                            LoginAccountAPI.UserPassword = password;

                            IsAuthenticateFail = false;
                        }
                        else
                        {
                            string status = jsonResult["status"].ToString();
                            string msg = jsonResult["message"].ToString();
                            string code = jsonResult["code"].ToString();

                            CAMV2.Core.XMLRecord.ErrorXMLProcess.ExceptionProcessLogin(status, msg, code);

                            message.Status = jsonResult["message"].ToString();
                        }
                    }
                }
            }
            catch (WebException webEx) { }
            catch (Exception exception)
            {
                GlobalMessageQueue.PostExceptionMessage("AuthenticateUser fail", exception);
            }
        }

        /// <summary>
        /// Keeps only the characters before the first space: "John Smith" gives "John". A string
        /// that is empty or starts with a space gives null, because result starts as null and
        /// nothing is appended.
        /// </summary>
        private static string CutSpaceOfUserName(string userName)
        {
            if (userName != null)
            {
                string result = null;
                for (int i = 0; i < userName.Length; i++)
                {
                    if (userName[i] != ' ')
                        result += userName[i].ToString();
                    else if (userName[i] == ' ')
                    {
                        break;
                    }
                }
                return result;
            }
            return userName;
        }

        /// <summary>
        /// Returns the "username" field when the reply's status is 200; otherwise, or on any
        /// exception, returns null.
        /// </summary>
        private static string GetUserID(string sid, string token)
        {
            try
            {
                var webClient = new WebClient();
                webClient.Credentials = new NetworkCredential("YOUR_API_KEY", "");

                string url = string.Format("https://api.vendor.example/v1/users/{0}?token={1}", sid, token);

                var jsonString = webClient.DownloadString(url);
                var jsonResp = JObject.Parse(jsonString);
                if (jsonResp.Value<int>("status") == 200)
                    return jsonResp.Value<string>("username");
                else
                    return null;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("GetUserID fail", ex);
                return null;
            }
        }

        /// <summary>
        /// Uploads the whole record as JSON; the URL path uses the current Account and the record's
        /// hostname, not the record's email field.
        /// </summary>
        private static void RegisterPcDataOfAccount(AccountPcData aPcData)
        {
            try
            {
                string serializedAccountPcData = JsonConvert.SerializeObject(aPcData);

                var webClient = new WebClient();
                webClient.Headers[HttpRequestHeader.ContentType] = "application/json";

                // WebClient.UploadString sends a POST by default, so this call creates or
                // overwrites the server-side entry for that host.
                string url = string.Format("http://mobileapi.vendor.example/YOUR_API_ID/mobile/UploadPcStatus/YOUR_APP_KEY/{0}/{1}", LoginAccountAPI.Account, aPcData.hostname);

                string result = webClient.UploadString(url, serializedAccountPcData);
                dynamic r = JsonConvert.DeserializeObject(result);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("RegisterPcDataOfAccount fail", ex);
            }
        }

        /// <summary>
        /// Rebuilds PcDataOfAccount from the server list, adding picture details for each host, and
        /// moves this machine's entry to the front.
        /// </summary>
        public static void GetAllPcDataOfAccount(string mailAddress)
        {
            try
            {
                // The list is fetched for the logged-in Account, while mailAddress is used only
                // for the picture lookup below.
                string url = string.Format("http://mobileapi.vendor.example/YOUR_API_ID/mobile/list/YOUR_APP_KEY/{0}/", LoginAccountAPI.Account);

                var webClient = new WebClient();
                var result = webClient.DownloadString(url);

                dynamic dy = JsonConvert.DeserializeObject(result);
                // Cleared before the loop, so an exception while building entries leaves the field
                // null; a failure during the download leaves the previous list in place.
                LoginAccountAPI.PcDataOfAccount = null;

                List<AccountPcData> listPc = new List<AccountPcData>();

                int count = dy.Count;
                for (int i = 0; i < count; i++)
                {
                    JToken obj = dy[i];
                    string fileUri = string.Empty;
                    DateTime time = new DateTime();
                    AccountPcData pcData = new AccountPcData();

                    // Fills fileUri and time through ref parameters; if nothing is set they keep
                    // their empty defaults.
                    AzureCloud.GetPictureBlobUrl(mailAddress, obj["hostname"].ToString(), ref fileUri, ref time);        // add picture information

                    pcData.ips = obj["ips"].ToString();
                    pcData.email = obj["email"].ToString();
                    pcData.hostname = obj["hostname"].ToString();
                    pcData.macaddr = "N/A";      // unuse
                    // Optional keys in the reply become empty strings, while ips, email and
                    // hostname must be present or the whole reload fails.
                    pcData.netmask = obj["netmask"] == null ? "" : obj["netmask"].ToString();
                    pcData.linkstatus = obj["linkstatus"] == null ? "" : obj["linkstatus"].ToString();
                    pcData.hostnickname = obj["hostnickname"] == null ? "" : obj["hostnickname"].ToString();
                    pcData.picture_url = fileUri;
                    pcData.picture_modified_time = time;

                    // HostName is filled lazily from DNS the first time it is needed here.
                    if (HostName == null)
                    {
                        HostName = Dns.GetHostName();
                    }

                    if (obj["hostname"].ToString() == HostName)
                    {
                        listPc.Insert(0, pcData);
                        LoginAccountAPI.IfThisPcAdded = true;
                    }
                    else
                    {
                        listPc.Add(pcData);
                    }
                }
                LoginAccountAPI.PcDataOfAccount = listPc.ToArray();
            }
            catch (WebException ex) { }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("GetAllPcDataOfAccount fail", ex);
            }
        }

        /// <summary>
        /// Sends an empty POST body; the entry is chosen only by the mail address and host name in
        /// the URL.
        /// </summary>
        public static void DeleteSpecificPcDataOfAccount(string mailAddress, string hostName)
        {
            try
            {
                var webClient = new WebClient();
                webClient.Headers[HttpRequestHeader.ContentType] = "application/json";

                string url = string.Format("http://mobileapi.vendor.example/YOUR_API_ID/mobile/DeletePcStatus/YOUR_APP_KEY/{0}/{1}", mailAddress, hostName);

                var result = webClient.UploadString(url, string.Empty);

                dynamic dy = JsonConvert.DeserializeObject(result);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("DeleteSpecificPcDataOfAccount fail", ex);
            }
        }

        /// <summary>
        /// Reloads the list first so the uploaded record carries the server's current fields, then
        /// changes only the nickname of the first matching host.
        /// </summary>
        public static void UpdateHostNickName(string hostName, string hostNickname)
        {
            try
            {
                GetAllPcDataOfAccount(LoginAccountAPI.Account);
                if (PcDataOfAccount != null)
                {
                    foreach (AccountPcData pData in PcDataOfAccount)
                    {
                        if (pData.hostname == hostName)
                        {
                            pData.hostnickname = hostNickname;
                            RegisterPcDataOfAccount(pData);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("UpdateHostNickName fail", ex);
            }
        }

        /// <summary>
        /// Marks the matching host's linkstatus as "False" and re-uploads it instead of deleting
        /// the entry.
        /// </summary>
        public static void UnlinkSpecificPcOfAccount(string email, string hostName)
        {
            try
            {
                GetAllPcDataOfAccount(LoginAccountAPI.Account);
                if (PcDataOfAccount != null)
                {
                    foreach (AccountPcData pData in PcDataOfAccount)
                    {
                        if (pData.hostname == hostName)
                        {
                            pData.linkstatus = "False";
                            RegisterPcDataOfAccount(pData);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("UnlinkSpecificPcOfAccount fail", ex);
            }
        }

        /// <summary>
        /// Polls every 200 ms for up to 20 rounds, about 4 seconds, until both HostName and
        /// LocalHostIps are set; after that it returns without them.
        /// </summary>
        private static void WaitForHostDataReady()
        {
            int waitTime = 0;
            while (HostName == null || LocalHostIps == null)
            {
                if (waitTime == 20)
                {
                    break;
                }
                Thread.Sleep(200);
                waitTime++;
            }
        }

        /// <summary>
        /// Works on the list already in memory and does not reload it; if PcDataOfAccount is null
        /// the foreach throws and the exception is only posted.
        /// </summary>
        public static void UpdateThisPcIP()
        {
            try
            {
                foreach (AccountPcData pData in PcDataOfAccount)
                {
                    if(pData.hostname == HostName)
                    {
                        pData.ips = LocalHostIps;
                        pData.netmask = "N/A";
                        RegisterPcDataOfAccount(pData);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("UpdateThisPcIP fail", ex);
            }
        }

        /// <summary>
        /// Registers this machine with linkstatus "True"; nickname and picture fields are left
        /// unset in the uploaded record.
        /// </summary>
        public static void UpdateThisPc()
        {
            try
            {
                RegisterPcDataOfAccount(new AccountPcData
                {
                    email = LoginAccountAPI.Account,
                    hostname = LoginAccountAPI.HostName,
                    ips = LoginAccountAPI.LocalHostIps,
                    macaddr = "N/A",
                    netmask = "N/A",
                    linkstatus = "True"
                });
                // Set after the call returns, including when the upload failed inside
                // RegisterPcDataOfAccount, which catches its own exceptions.
                LoginAccountAPI.IfThisPcAdded = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("UpdateThisPc fail", ex);
            }
        }
        
        /// <summary>
        /// With a list of at most 4 entries that includes this host, the IP is refreshed if it
        /// changed. With fewer than 4 entries and no match, this PC is added. With 5 entries,
        /// nothing is done even if this host is among them.
        /// </summary>
        public static void UpdatePcAfterLogin()
        {
            try
            {
                bool ifNewIp = true;
                GetAllPcDataOfAccount(LoginAccountAPI.Account);

                if (PcDataOfAccount != null)
                {
                    foreach (AccountPcData aPcData in PcDataOfAccount)
                    {
                        // The length check is inside the match test, so with more than 4 entries
                        // no entry counts as this host and ifNewIp stays true.
                        if (aPcData.hostname == HostName && PcDataOfAccount.Length <= 4)
                        {
                            if (aPcData.ips == "7.7.7.7" || aPcData.ips != LocalHostIps)
                            {
                                aPcData.ips = LocalHostIps;
                                RegisterPcDataOfAccount(aPcData);
                            }
                            ifNewIp = false;
                            break;
                        }
                    }

                    if (ifNewIp && PcDataOfAccount.Length < 4)
                    {
                        UpdateThisPc();
                    }
                }
                
                // A null list here means the reload failed after clearing the field, and this PC
                // is then registered as a new entry.
                if(PcDataOfAccount == null && ifNewIp == true)
                    UpdateThisPc();
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("UpdatePcAfterLogin fail", ex);
            }
        }

        /// <summary>
        /// Status null means no result yet; the method polls every 500 ms, up to 10 times, before
        /// returning whatever Status holds.
        /// </summary>
        public static string AuthenticateExternalAccount(Message message, string mailAddress, string socialID, string userName, string accountType)
        {
            Int32 time = 0;
            
            lock (_object)
            {
                lock (_object)
                {                    
                    try                       
                    {
                        message.Status = null;

                        AuthenticateExternalUser(message, mailAddress, socialID, userName, accountType);

                        while (message.Status == null)
                        {
                            if (time == 10)
                            {                       // 5 second
                                break;
                            }
                            time++;
                            Thread.Sleep(500);     
                        }


                        // Only a "True" status marks the login; failures return the server message
                        // or null to the caller.
                        if (message.Status == "True")
                        {
                            IfAnyAccountLogin = true;
                        }
                        
                    }
                    catch (Exception exception)
                    {
                        GlobalMessageQueue.PostExceptionMessage("AuthenticateExternalAccount fail", exception);
                    }
                }
            }
            return message.Status;
        }

        public static string AuthenticateAccount(Message message, string mailAddress, string password)
        {
            lock (_object)
            {
                try
                {
                    message.Status = null;
                    
                    // Encoded here because AuthenticateUser inserts the password into the query
                    // string as given; UserPassword then stores this encoded form.
                    password = System.Web.HttpUtility.UrlEncode(password);
                    AuthenticateUser(message, mailAddress, password);

                    if (message.Status == "True")
                    {
                        IfAnyAccountLogin = true;
                    }
                }
                catch (Exception exception)
                {
                    GlobalMessageQueue.PostExceptionMessage("AuthenticateAccount fail", exception);
                }
            }
            // Returns "True", the server's failure message, or null when the request failed or
            // timed out.
            return message.Status;
        }
    }
}
