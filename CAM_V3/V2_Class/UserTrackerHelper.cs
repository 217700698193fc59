/*
 * Reports, once per server day, whether the client is used while logged out (offline) or logged in
 * (online), writing each state as a row in a remote table service and keeping what was already
 * reported in an encrypted local history file. The static constructor chooses a client ID from the
 * history, the registry or a new GUID, and writes it back to the registry. StartOfflineTrack and
 * StartOnlineTrack each run a background loop that reports, waits up to five minutes while
 * watching the login state, and hands control to the other loop when that state changes. Both
 * loops share the _th field and the User delegates, which EnsureMock fills in when no caller has
 * set them. PrismEngine and PrismEngine2 wrap native libraries: Initialize passes a copy of a byte
 * array to native code, and GetGeneratedValue reads back a fixed 240-byte buffer.
 */
using CAMV2.Hardware;
using CAMV2.Hardware.Detect;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CAMV2.V2_Class
{
    public static class UserTrackerHelper
    {
        /// <summary>
        /// One history entry: the id that was reported, the server day it was reported for, whether
        /// it was an offline or online report, and the client ID at that time.
        /// </summary>
        private class UserTrackRecord
        {
            /// <summary>
            /// For online entries this is the account; for offline entries it is the client ID,
            /// because the offline loop passes User.ClientID() as the id.
            /// </summary>
            public string Id { get; set; }
            /// <summary>
            /// 記錄日期
            /// </summary>
            public DateTime RecordDate { get; set; }

            public bool IsOffline { get; set; }

            public string ClientID { get; set; }
        }

        /// <summary>
        /// If a caller assigns User, all four delegates must be set, because EnsureMock only builds
        /// a default object when User is null and the loops call every delegate.
        /// </summary>
        public class UserObject
        {
            public Func<bool> IsAnyAccountLogined;
            public Func<string> Account;
            public Func<DateTime> ServerDate;
            public Func<string> ClientID;
        }

        /// <summary>
        /// The constructor calls LoadHistory, so the first use of this class also reads
        /// userstate.bin and calls CAMDataAPIService.GetAPIServerTime.
        /// </summary>
        static UserTrackerHelper()
        {
            _lastTrackTime = DateTime.MinValue;
            _lastDebugControlCheckTime = DateTime.MinValue;
            _inDebug = false;
            _isOfflineTrackRunning = false;
            _isOnlineTrackRunning = false;
            _clientID = string.Empty;
            _th = null;
            _debugRecordTime = DateTime.MinValue;

            var history = LoadHistory();
            // Only the first history record supplies the ID; the registry is tried only when there
            // is no record (no file, an unreadable file or an empty list), and a new GUID is made
            // only when the registry also yields null.
            var lastRec = history.FirstOrDefault();
            if (lastRec == null)
            {
                _clientID = GetClientIDFromRegistry();
                if (_clientID == null)
                    _clientID = Guid.NewGuid().ToString();
            }
            else
                _clientID = lastRec.ClientID;

            // Runs on every start, so the registry gets the ID even when it came from the history
            // file or was newly generated.
            SaveClientIDToRegistry();
        }

        private static DateTime _lastTrackTime;
        private static DateTime _lastDebugControlCheckTime;
        private static bool _inDebug;
        /// <summary>
        /// Each Start method checks its flag and returns at once if it is set; a loop clears its
        /// own flag just before it starts the other loop.
        /// </summary>
        private static bool _isOfflineTrackRunning;
        private static bool _isOnlineTrackRunning;
        private static string _clientID;
        /// <summary>
        /// Holds the most recently started loop; starting the other loop overwrites it.
        /// </summary>
        private static Task _th;
        private static DateTime _debugRecordTime;
        public static UserObject User { get; set; }

        /// <summary>
        /// Builds a default User from the login, multi-server and API services; an already assigned
        /// User is left as is.
        /// </summary>
        private static void EnsureMock()
        {
            if (User == null)
            {
                User = new UserObject()
                {
                    Account = () => { return LoginAccountAPI.Account; },
                    IsAnyAccountLogined = () => { return SetMultipleServer.IsAnyAccountLogin; },
                    ClientID = () => { return _clientID; },
                    ServerDate = () => { return CAMDataAPIService.GetAPIServerTime(); }
                };
            }
        }

        /// <summary>
        /// Reads the whole file, decrypts it to JSON and deserializes the list. A failure in
        /// reading, decrypting or parsing gives an empty list, while a failure only in getting the
        /// server time returns the list without filtering.
        /// </summary>
        private static List<UserTrackRecord> LoadHistory()
        {
            if (File.Exists("userstate.bin"))
            {
                using (FileStream fs = new FileStream("userstate.bin", FileMode.Open, FileAccess.Read))
                {
                    try
                    {
                        var data = new byte[fs.Length];
                        fs.Read(data, 0, (int)fs.Length);
                        string json = StringCipher.Decrypt(data, string.Empty);
                        data = null;

                        var arr = JsonConvert.DeserializeObject<List<UserTrackRecord>>(json);

                        try
                        {
                            DateTime now = CAMDataAPIService.GetAPIServerTime();
                            // Truncates the server time to midnight: for example, a server time of
                            // 15:40 becomes 00:00 of the same day.
                            DateTime today = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

                            List<UserTrackRecord> expHist = new List<UserTrackRecord>();
                            foreach (var atom in arr)
                            {
                                var rh = atom;
                                // Records dated after today's midnight are collected and then
                                // removed in a second pass, because removing from arr inside its
                                // own foreach would throw. The check methods save exactly
                                // midnight, so records for today are kept.
                                if (rh.RecordDate > today)
                                    expHist.Add(rh);
                            }

                            foreach (var atom in expHist)
                            {
                                var rh = atom;
                                arr.Remove(rh);
                            }
                        }
                        catch (Exception)
                        {
                        }

                        return arr;
                    }
                    catch (Exception ex)
                    {
                        return new List<UserTrackRecord>();
                    }
                }
            }

            return new List<UserTrackRecord>();
        }

        /// <summary>
        /// Overwrites the file with the full list each time. Write errors are swallowed, so a
        /// failed save only means that a later pass may report the same day again.
        /// </summary>
        private static void SaveHistory(List<UserTrackRecord> data)
        {
            try
            {
                using (FileStream fs = new FileStream("userstate.bin", FileMode.Create, FileAccess.Write))
                {
                    var encrypted = StringCipher.Encrypt(JsonConvert.SerializeObject(data), "<ENCRYPTION_PASSPHRASE>");
                    fs.Write(encrypted, 0, encrypted.Length);
                    encrypted = null;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns true when the report for serverDate can be skipped. In offline mode the id is
        /// not used; in online mode only the first record with a matching id is examined.
        /// </summary>
        private static bool IsTracked(string id, bool isOffline, DateTime serverDate, List<UserTrackRecord> history)
        {
            if (history.Count == 0)
                return false;

            if (isOffline)
            {
                // Offline mode skips at once when any online record carries exactly this day,
                // because the day is then already counted as online.
                foreach (var rh in history.Where(a => !a.IsOffline))
                {
                    if (rh.RecordDate == serverDate)
                        return true;
                }

                var rdHistory = history.Where(a => a.IsOffline).ToList();
                // With no offline record, the offline day has not been reported yet.
                if (rdHistory.Count == 0)
                    return false;

                foreach (var rh in rdHistory)
                {
                    // Example: an offline record dated today's midnight gives a difference of zero
                    // and the check passes; one from yesterday's midnight gives exactly one day,
                    // so the method returns false and the day is reported again.
                    if ((serverDate - rh.RecordDate) >= TimeSpan.FromDays(1))
                        return false;
                }

                return true;
            }
            else
            {
                var rp = history.Where(a => a.Id == id).FirstOrDefault();
                if (rp == null)
                    return false;

                // Uses the same one-day rule for the first record with this id.
                if ((serverDate - rp.RecordDate) >= TimeSpan.FromDays(1))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Moves the first record with this id to the new date, or appends a record that has the
        /// current client ID; its IsOffline flag is set only when the record is created. The whole
        /// list is saved in both cases.
        /// </summary>
        private static void UpdateTrackState(string id, DateTime date, bool isOffline, List<UserTrackRecord> history)
        {
            var rp = history.Where(a => a.Id == id).FirstOrDefault();
            if (rp != null)
            {
                rp.RecordDate = date;
            }
            else
            {
                history.Add(new UserTrackRecord()
                {
                    Id = id,
                    RecordDate = date,
                    IsOffline = isOffline,
                    ClientID = User.ClientID()
                });
            }

            SaveHistory(history);
        }

        /// <summary>
        /// Offline report: the partition key is the server day as yyyy-MM-dd and the row key is the
        /// given id. A row holding ClientID and CAMVersion is inserted only if the query finds
        /// none, and the local record is written either way, so later passes on the same day stop
        /// before any remote call.
        /// </summary>
        private static void CheckOfflineIsTracking(string accountHash)
        {
            DateTime now = User.ServerDate();
            DateTime today = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

            var history = LoadHistory();

            if (IsTracked(accountHash, true, today, history))
                return;

            var table = "CAM_APP_DATA_USER";
            var subTable = "offlinetracker";

            var param = new Dictionary<string, string>()
                    {
                        { "storage", table },
                        { "table", subTable},
                        {"filter",string.Format("PartitionKey eq '{0}' and RowKey eq '{1}'",today.ToString("yyyy-MM-dd"),accountHash)}
                    };

            var result = AzureCloud.AzureStorage_API(param, "https://apin.garvanor.com/v1/table/query", AzureCloud.getToken());
            // A response that is not a JSON list makes deserialization throw, which ends this pass
            // in the calling loop's catch.
            var onlineRequest = JsonConvert.DeserializeObject<List<OfflineTrackerEntity>>(result);

            if (onlineRequest == null || onlineRequest.Count == 0)
            {
                //記錄沒有存在則新增紀錄
                var properties = new List<AzureCloud.AzureTableProperty>();
                properties.Add(new AzureCloud.AzureTableProperty("ClientID", "string", User.ClientID()));
                properties.Add(new AzureCloud.AzureTableProperty("CAMVersion", "string", App._currentVesrion));
                var values = AzureCloud.AzureStorage_BuildProperties(properties);
                param = new Dictionary<string, string>()
                    {
                        { "storage", table },
                        { "table", subTable},
                        {"partitiokey",today.ToString("yyyy-MM-dd")},{"rowkey",accountHash},{"properties",values},{"action","insert"}
                    };

                result = AzureCloud.AzureStorage_API(param, "https://apin.garvanor.com/v1/table/insert", AzureCloud.getToken());
            }

            UpdateTrackState(accountHash, today, true, history);
        }
        #region Azure更新紀錄
        /// <summary>
        /// Online report. If the history holds an offline record for today, the matching
        /// offlinetracker row is removed first so the day is counted only as online. Then the
        /// onlinetracker row is queried and inserted if missing, and every offline record is
        /// dropped locally before the online record is saved.
        /// </summary>
        private static void CheckOnlineTracking(string account)
        {
            DateTime now = User.ServerDate();
            DateTime today = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

            var history = LoadHistory();

            if (IsTracked(account, false, today, history))
                return;

            var table = "CAM_APP_DATA_USER";
            var subTable = string.Empty;

            Dictionary<string, string> param;
            UserTrackRecord offlineRecord;

            // Only the first offline record is considered; its Id becomes the row key of the
            // query.
            offlineRecord = history.Where(a => a.IsOffline).FirstOrDefault();
            if (offlineRecord != null && offlineRecord.RecordDate == today)
            {
                subTable = "offlinetracker";

                param = new Dictionary<string, string>()
                    {
                        { "storage", table },
                        { "table", subTable},
                        {"filter",string.Format("PartitionKey eq '{0}' and RowKey eq '{1}'",today.ToString("yyyy-MM-dd"),offlineRecord.Id)}
                    };

                var result = AzureCloud.AzureStorage_API(param, "https://apin.garvanor.com/v1/table/query", AzureCloud.getToken());
                var onlineRequest = JsonConvert.DeserializeObject<List<OfflineTrackerEntity>>(result);

                if (onlineRequest != null && onlineRequest.Count > 0)
                {
                    // The removal uses the partition and row keys of the first row the query
                    // returned.
                    param = new Dictionary<string, string>()
                    {
                        { "storage", table },
                        { "table", subTable},
                        {"partitiokey",onlineRequest[0].PartitionKey},{"rowkey",onlineRequest[0].RowKey}
                    };

                    result = AzureCloud.AzureStorage_API(param, "https://apin.garvanor.com/v1/table/remove", AzureCloud.getToken());
                }
            }

            subTable = "onlinetracker";

            param = new Dictionary<string, string>()
                    {
                        { "storage", table },
                        { "table", subTable},
                        {"filter",string.Format("PartitionKey eq '{0}' and RowKey eq '{1}'",today.ToString("yyyy-MM-dd"),account)}
                    };

            var queryResult = AzureCloud.AzureStorage_API(param, "https://apin.garvanor.com/v1/table/query", AzureCloud.getToken());
            var onlRequest = JsonConvert.DeserializeObject<List<OnlineTrackerEntity>>(queryResult);

            if (onlRequest == null || onlRequest.Count == 0)
            {
                //記錄沒有存在則新增紀錄
                var properties = new List<AzureCloud.AzureTableProperty>();
                properties.Add(new AzureCloud.AzureTableProperty("ClientID", "string", User.ClientID()));
                properties.Add(new AzureCloud.AzureTableProperty("CAMVersion", "string", App._currentVesrion));
                var values = AzureCloud.AzureStorage_BuildProperties(properties);
                param = new Dictionary<string, string>()
                    {
                        { "storage", table },
                        { "table", subTable},
                        {"partitiokey",today.ToString("yyyy-MM-dd")},{"rowkey",account},{"properties",values},{"action","insert"}
                    };

                queryResult = AzureCloud.AzureStorage_API(param, "https://apin.garvanor.com/v1/table/insert", AzureCloud.getToken());
            }

            // The offline records are copied into a list first, because removing from history
            // while enumerating the Where query would throw.
            var offlBuffer = history.Where(a => a.IsOffline).ToList();
            foreach (var item in offlBuffer)
                history.Remove(item);

            // Because today's online record is saved, IsTracked makes the offline check skip for
            // the rest of this day.
            UpdateTrackState(account, today, false, history);
        }
        #endregion
        #region 離線計數
        /// <summary>
        /// Sets GuestService.IsGuest to true before the loop starts. Each pass hands over to the
        /// online loop if an account is logged in; otherwise it reports offline and then waits.
        /// </summary>
        public static void StartOfflineTrack()
        {
            if (_isOfflineTrackRunning)
                return;

            _isOfflineTrackRunning = true;
            GuestService.IsGuest = true;
            EnsureMock();

            // Task takes an Action here, so the async lambda runs as async void: _th is marked
            // finished at the first await, while the loop continues on its continuations.
            _th = new Task(async () =>
            {
                while (true)
                {
                    try
                    {
                        if (User.IsAnyAccountLogined())
                        {
                            _isOfflineTrackRunning = false;
                            // The flag is cleared before handing over so that a later logout can
                            // start this loop again.
                            StartOnlineTrack(User.Account());
                            break;
                        }

                        CheckOfflineIsTracking(User.ClientID());

                        // 60 * 5 = 300 one-second waits, so about five minutes between reports,
                        // cut short as soon as an account logs in.
                        for (int i = 0; i < 60 * 5; i++)
                        {
                            if (User.IsAnyAccountLogined())
                                break;
                            await Task.Delay(1000);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in a pass blocks the current thread for ten minutes before
                        // the loop tries again.
                        Thread.Sleep(TimeSpan.FromMinutes(10));
                    }
                }
            });
            _th.Start();
        }
        #endregion
        #region 在線計數
        /// <summary>
        /// Works the same way as the offline loop in reverse: each pass reads the account from
        /// User.Account(), and a logout starts the offline loop and marks the user as a guest.
        /// </summary>
        public static void StartOnlineTrack(string account)
        {
            if (_isOnlineTrackRunning)
                return;

            _isOnlineTrackRunning = true;
            EnsureMock();

            _th = new Task(async () =>
            {
                while (true)
                {
                    try
                    {
                        if (!User.IsAnyAccountLogined())
                        {
                            _isOnlineTrackRunning = false;
                            StartOfflineTrack();

                            GuestService.IsGuest = true;
                            break;
                        }

                        CheckOnlineTracking(User.Account());
                        // This line is reached only after a report that did not throw, so an
                        // exception leaves IsGuest unchanged.
                        GuestService.IsGuest = false;

                        // Waits about five minutes in one-second steps and stops early on logout.
                        for (int i = 0; i < 60 * 5; i++)
                        {
                            if (!User.IsAnyAccountLogined())
                                break;
                            await Task.Delay(1000);
                        }

                    }
                    catch (Exception ex)
                    {
                        // As in the offline loop, an exception blocks the thread for ten minutes
                        // before the next pass.
                        Thread.Sleep(TimeSpan.FromMinutes(10));
                    }
                }
            });
            _th.Start();
        }

        /// <summary>
        /// Opens the application's key under HKEY_CURRENT_USER, creating it if it is missing, and
        /// returns its ClientID value. A missing value returns null; a non-string value makes the
        /// cast throw, which is logged and also returns null.
        /// </summary>
        private static string GetClientIDFromRegistry()
        {
            try
            {
                var rg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\GARVANOR\CAM", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (rg == null)
                    rg = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\GARVANOR\CAM");
                try
                {
                    object _clientId = rg.GetValue("ClientID", null);
                    if (_clientId != null)
                        return (string)_clientId;
                }
                finally { rg.Close(); }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so the static constructor falls back to a new
                // GUID.
                Core.XMLRecord.ErrorXMLProcess.ExceptionForClient(ex);
            }
            return null;
        }

        /// <summary>
        /// Writes _clientID as a string value under the same key, creating the key if needed;
        /// errors are logged and do not stop the constructor.
        /// </summary>
        private static void SaveClientIDToRegistry()
        {
            try
            {
                var rg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\GARVANOR\CAM", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (rg == null)
                    rg = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\GARVANOR\CAM");
                try
                {
                    rg.SetValue("ClientID", _clientID, Microsoft.Win32.RegistryValueKind.String);
                }
                finally { rg.Close(); }
            }
            catch (Exception ex)
            {
                Core.XMLRecord.ErrorXMLProcess.ExceptionForClient(ex);
            }
        }
        #endregion
    }

    public static class PrismEngine
    {
        [System.Runtime.InteropServices.DllImport("PrismEngine.dll", EntryPoint = "Prism_SetInputData", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern void Prism_SetInputData(IntPtr buffer, int count, byte cstr_Pre1, byte cstr_Pre2);

        [System.Runtime.InteropServices.DllImport("PrismEngine.dll", EntryPoint = "Prism_Generate", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern void Prism_Generate(IntPtr buffer);

        /// <summary>
        /// Copies input into an unmanaged block of the same length and passes the pointer, the
        /// length and the two bytes. The block is freed as soon as the call returns, so the native
        /// side can use it only during the call. Exceptions are posted as stack traces to
        /// GlobalMessageQueue and are not rethrown.
        /// </summary>
        public static void Initialize(byte[] input, byte cstr_Pre1, byte cstr_Pre2)
        {
            IntPtr _inputData = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(input.Length);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(input, 0, _inputData, input.Length);
                Prism_SetInputData(_inputData, input.Length, cstr_Pre1, cstr_Pre2);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(_inputData);
            }
        }

        /// <summary>
        /// Allocates 240 unmanaged bytes, lets the native call fill them and copies all 240 into a
        /// new array. There is no catch, so an exception from the native call reaches the caller,
        /// while finally still frees the block.
        /// </summary>
        public static byte[] GetGeneratedValue()
        {
            IntPtr p_buf = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(240);
            byte[] output = new byte[240];
            output[1] = 0x0F;
            try
            {
                Prism_Generate(p_buf);
                System.Runtime.InteropServices.Marshal.Copy(p_buf, output, 0, 240); //Output data.
                return output;
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(p_buf);
            }
        }
    }

    /// <summary>
    /// Same wrapper as PrismEngine with the same entry point names, but bound to PrismEngine2.dll,
    /// so each class calls its own library.
    /// </summary>
    public static class PrismEngine2
    {

        [System.Runtime.InteropServices.DllImport("PrismEngine2.dll", EntryPoint = "Prism_SetInputData", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern void Prism_SetInputData(IntPtr buffer, int count, byte cstr_Pre1, byte cstr_Pre2);

        [System.Runtime.InteropServices.DllImport("PrismEngine2.dll", EntryPoint = "Prism_Generate", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern void Prism_Generate(IntPtr buffer);

        /// <summary>
        /// Same steps as PrismEngine.Initialize: copy into a temporary unmanaged block, call,
        /// report any exception to GlobalMessageQueue and free the block.
        /// </summary>
        public static void Initialize(byte[] input, byte cstr_Pre1, byte cstr_Pre2)
        {
            IntPtr _inputData = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(input.Length);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(input, 0, _inputData, input.Length);
                Prism_SetInputData(_inputData, input.Length, cstr_Pre1, cstr_Pre2);
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostMessage(ex.StackTrace, MessageType.Exception);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(_inputData);
            }
        }

        /// <summary>
        /// Same steps as PrismEngine.GetGeneratedValue: the 240 bytes come from the second library.
        /// </summary>
        public static byte[] GetGeneratedValue()
        {
            IntPtr p_buf = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(240);
            byte[] output = new byte[240];
            output[1] = 0x0F;
            try
            {
                Prism_Generate(p_buf);
                System.Runtime.InteropServices.Marshal.Copy(p_buf, output, 0, 240); //Output data.
                return output;
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(p_buf);
            }
        }
    }
}
