/*
 * Talks to a cloud API that fronts blob and table storage for the signed-in account. Every request
 * is a form POST built by AzureStorage_API_Download, which sends a bearer token from getToken.
 * getToken caches that token in LoginAccountAPI.token and renews it shortly before it expires.
 * Blobs go to one storage account, in a container derived from the account name by ReName, and
 * hold component settings, zipped history snapshots, the last upload and FPS records. Table rows
 * go to a second storage account. Most upload and download methods let exceptions reach the
 * caller. A few catch them, post them to GlobalMessageQueue and return null or leave their output
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;
using Newtonsoft.Json;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Client of the maker's cloud API (tables and blobs behind https://api.example/v1/...): settings, FPS records,
    /// PC data history and profile tables of the signed-in account.
    /// </summary>
    public static class AzureCloud
    {
        private const string ApiUrl = "https://api.example/v1/";
        private const string DataStorage = "CAM_DATA_US_USER";
        private const string AppStorage = "CAM_APP_DATA_USER";
        private const string FpsFolder = "FPSRecord";
        /// <summary>
        /// Same text format that Common.IfReceiveTimeNewer parses; here it is used to read the
        /// local update date in DownLoadComponentSettings.
        /// </summary>
        private const string DateFormat = "yyyy.MM.dd-HH:mm:ss";

        /// <summary>
        /// Set only after UploadProfileTable's insert returns without throwing; IsBetaUser is set
        /// likewise by UploadBetaUserTable.
        /// </summary>
        public static bool IsAzureUpdate = false;
        public static bool IsBetaUser = false;

        /// <summary>
        /// Property names match the fields of the token reply JSON. RequestTime is not in the
        /// reply; getToken stamps it from the local clock.
        /// </summary>
        public class TokenRequeest
        {
            public string access_token { get; set; }
            public string token_type { get; set; }
            public int expires_in { get; set; }
            public DateTime RequestTime { get; set; }
        }

        /// <summary>
        /// One entry of the blob/list reply: the blob's full name and its last-modified time.
        /// </summary>
        public class AzureBlob
        {
            public string name { get; set; }
            public DateTime lastmodified { get; set; }
        }

        /// <summary>
        /// Type and Value are plain strings sent as they are, e.g. "bool" with "True".
        /// </summary>
        public class AzureTableProperty
        {
            public AzureTableProperty(string name, string type, string value)
            {
                Name = name;
                Type = type;
                Value = value;
            }

            public string Name { get; set; }
            public string Type { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Token of the cloud API, asked again when it has expired.
        /// </summary>
        public static string getToken()
        {
            var token = LoginAccountAPI.token;
            // Renews when there is no token, or once within 60 s of expiry: a token with
            // expires_in 3600 requested at 10:00:00 is renewed from 10:59:01 on. An expires_in of
            // 60 or less renews on every call.
            if (token == null || DateTime.Now > token.RequestTime.AddSeconds(token.expires_in - 60))
            {
                try
                {
                    using (var client = new WebClient())
                    {
                        // The token request alone uses HTTP Basic authorization; every other call
                        // sends the token obtained here as Bearer.
                        client.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("YOUR_API_KEY:"));
                        // A null account is posted as an empty string rather than omitting the
                        // field.
                        var reply = client.UploadValues(ApiUrl + "token", new NameValueCollection { { "account", LoginAccountAPI.Account ?? string.Empty } });
                        token = JsonConvert.DeserializeObject<TokenRequeest>(Encoding.UTF8.GetString(reply));
                        // Expiry is measured from this local timestamp, taken after the reply
                        // arrives.
                        token.RequestTime = DateTime.Now;
                        LoginAccountAPI.token = token;
                    }
                }
                catch (Exception ex)
                {
                    GlobalMessageQueue.PostExceptionMessage("getToken fail", ex, 15);
                    // On failure, returns null and leaves the cached token as it was; callers then
                    // send that null as their token.
                    return null;
                }
            }
            return token.access_token;
        }

        /// <summary>
        /// POST the fields to an API address; the reply text.
        /// </summary>
        public static string AzureStorage_API(Dictionary<string, string> postData, string url, string token)
        {
            return Encoding.UTF8.GetString(AzureStorage_API_Download(postData, url, token));
        }

        /// <summary>
        /// POST the fields to an API address; the reply bytes.
        /// </summary>
        public static byte[] AzureStorage_API_Download(Dictionary<string, string> postData, string url, string token)
        {
            // Creates a new WebClient per call. UploadValues posts the fields form-encoded and
            // throws WebException on an HTTP error status, which reaches the caller.
            using (var client = new WebClient())
            {
                client.Headers["Authorization"] = "Bearer " + token;
                var fields = new NameValueCollection();
                foreach (var item in postData) fields.Add(item.Key, item.Value);
                return client.UploadValues(url, fields);
            }
        }

        public static string AzureStorage_BuildProperties(List<AzureTableProperty> properties)
        {
            // A list holding IsBetaTest/bool/True becomes
            // [{"name":"IsBetaTest","type":"bool","value":"True"}].
            return JsonConvert.SerializeObject(properties.Select(a => new { name = a.Name, type = a.Type, value = a.Value }));
        }

        /// <summary>
        /// Blob container name of an account: lower case, other signs as '-'.
        /// </summary>
        public static string ReName(string account)
        {
            var name = new StringBuilder();
            foreach (char c in (account ?? string.Empty).ToLowerInvariant())
                name.Append(char.IsLetterOrDigit(c) ? c : '-');
            return name.ToString();
        }

        #region blobs

        private static List<AzureBlob> ListBlobs(string container, string prefix)
        {
            var result = AzureStorage_API(new Dictionary<string, string> { { "storage", DataStorage }, { "container", container }, { "prefix", prefix } }, ApiUrl + "blob/list", getToken());
            // A reply of JSON null yields an empty list instead of null, so callers can call Count
            // or FirstOrDefault directly.
            return JsonConvert.DeserializeObject<List<AzureBlob>>(result) ?? new List<AzureBlob>();
        }

        private static byte[] DownloadBlob(string container, string blob)
        {
            return AzureStorage_API_Download(new Dictionary<string, string> { { "storage", DataStorage }, { "container", container }, { "blob", blob } }, ApiUrl + "blob/download", getToken());
        }

        private static void UploadBlob(string container, string blob, byte[] content)
        {
            // The content travels Base64-encoded inside a form field, not as a raw body.
            AzureStorage_API(new Dictionary<string, string> { { "storage", DataStorage }, { "container", container }, { "blob", blob }, { "content", Convert.ToBase64String(content) } }, ApiUrl + "blob/upload", getToken());
        }

        private static void DeleteBlob(string container, string blob)
        {
            AzureStorage_API(new Dictionary<string, string> { { "storage", DataStorage }, { "container", container }, { "blob", blob } }, ApiUrl + "blob/delete", getToken());
        }

        private static byte[] Json<T>(T data)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
        }

        private static byte[] ZipJson<T>(T data, string entryName)
        {
            using (var stream = new MemoryStream())
            {
                // leaveOpen is true, so disposing the archive does not close the MemoryStream.
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                using (var entry = zip.CreateEntry(entryName).Open())
                {
                    var bytes = Json(data);
                    entry.Write(bytes, 0, bytes.Length);
                }
                // Read only after the entry and archive are disposed, which writes the zip's
                // central directory; reading earlier would give an incomplete zip.
                return stream.ToArray();
            }
        }

        private static string AccountContainer
        {
            // Recomputed on each access, so a change of LoginAccountAPI.Account takes effect at
            // once.
            get { return ReName(LoginAccountAPI.Account); }
        }

        public static void GetPictureBlobUrl(string mailAddress, string hostName, ref string fileUri, ref DateTime time)
        {
            try
            {
                // Prefix search, so the first blob whose name starts with hostName + "Pic.zip" is
                // taken. The container comes from the given mail address, not the signed-in
                // account.
                var blob = ListBlobs(ReName(mailAddress), hostName + "Pic.zip").FirstOrDefault();
                // With no match, or on an error, fileUri and time keep the values the caller
                // passed in.
                if (blob == null) return;
                fileUri = blob.name;
                time = blob.lastmodified;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("GetPictureBlobUrl fail", ex, 15);
            }
        }

        public static void UploadComponentSettings<T>(T settings, string hostName, string type, string updateDate, bool isOverwrite)
        {
            var blob = hostName + "." + type + ".json";
            // Without overwrite, any existing blob whose name starts with this name stops the
            // upload.
            if (!isOverwrite && ListBlobs(AccountContainer, blob).Count > 0) return;
            UploadBlob(AccountContainer, blob, Json(settings));
        }

        /// <summary>
        /// Replaces the settings by the cloud copy when the cloud copy is newer than the local update date.
        /// </summary>
        public static void DownLoadComponentSettings<T>(ref T settings, string hostName, string type, string updateDate)
        {
            var blob = ListBlobs(AccountContainer, hostName + "." + type + ".json").FirstOrDefault();
            DateTime localDate;
            // With no cloud copy, the settings are left unchanged.
            if (blob == null) return;
            // If updateDate cannot be parsed in DateFormat, the cloud copy is always taken.
            // Otherwise it is taken only when its last-modified time is later than the local date.
            if (DateTime.TryParseExact(updateDate, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out localDate) && blob.lastmodified <= localDate) return;
            settings = JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(DownloadBlob(AccountContainer, blob.name)));
        }

        public static void DownLoadTuningSettings<T>(ref T settings, string hostName, string type, string updateDate)
        {
            DownLoadComponentSettings(ref settings, hostName, type, updateDate);
        }

        public static void UploadComponentData<T>(T data, string hostName, string type)
        {
            UploadBlob(AccountContainer, hostName + "." + type + ".json", Json(data));
        }

        /// <summary>
        /// The container is given by the caller instead of using the signed-in account's container.
        /// </summary>
        public static void DownLoadComponentData<T>(string container, ref T data, string hostName, string type)
        {
            var bytes = DownloadBlob(container, hostName + "." + type + ".json");
            // An empty reply leaves data unchanged.
            if (bytes != null && bytes.Length > 0) data = JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes));
        }

        /// <summary>
        /// Content of a Min/Hrs/Day blob: the history node of the data, zipped (read back by CloudConnection).
        /// </summary>
        public static byte[] HistoryBlob(MyComputer data)
        {
            // Wraps a TimeNow snapshot in a GraphXMLStructure and zips it as a single "data.json"
            // entry.
            return ZipJson(new GraphXMLStructure() { NowTime = TimeNow.FromData(data) }, "data.json");
        }

        public static void UploadCloudBlobByMinute(MyComputer data)
        {
            // The name is "Min" + host name + local time to the minute, e.g. ending
            // ".yyyyMMdd1405.zip" at 14:05. Two uploads in the same minute use the same name; the
            // hourly and daily variants do the same per hour and per day.
            UploadBlob(AccountContainer, "Min" + data.NetStatus.HostName + "." + DateTime.Now.ToString("yyyyMMddHHmm") + ".zip", HistoryBlob(data));
        }

        public static void UploadCloudBlobByHour(HardwareDetector.Computer computer)
        {
            var data = computer._aComputer;
            UploadBlob(AccountContainer, "Hrs" + data.NetStatus.HostName + "." + DateTime.Now.ToString("yyyyMMddHH") + ".zip", HistoryBlob(data));
        }

        public static void UploadCloudBlobByDay(HardwareDetector.Computer computer, ref string uploadDayTime)
        {
            var data = computer._aComputer;
            UploadBlob(AccountContainer, "Day" + data.NetStatus.HostName + "." + DateTime.Now.ToString("yyyyMMdd") + ".zip", HistoryBlob(data));
            // Only the day of the month is stored, e.g. "7" on the 7th, without month or year.
            uploadDayTime = DateTime.Now.Day.ToString();
        }

        /// <summary>
        /// The latest data of this PC with its readings now (LastUploadData.json), read by other PCs with SyncLastUploadFile
        /// and by the core at start.
        /// </summary>
        public static void UploadCloudBlobByLast(MyComputer data, LastUploadStructure current, ref LastUploadStructure previous)
        {
            // NowTime is filled first so that both the cloud copy and the local copy carry the
            // same snapshot.
            current.NowTime = TimeNow.FromData(data);
            UploadBlob(AccountContainer, data.NetStatus.HostName + ".LastUploadData.json", Json(current));
            XMLProcessHelper.SaveJsonRecord(current, "LastUploadData.json");
            // Runs only if the upload and the local save did not throw. The deep copy keeps later
            // changes to current from altering previous.
            previous = DeepCloneHelper.DeepClone(current);
        }

        public static string SyncLastUploadFile(string hostName)
        {
            try
            {
                // Returns the other host's LastUploadData JSON as text, or null after posting the
                // error.
                return Encoding.UTF8.GetString(DownloadBlob(AccountContainer, hostName + ".LastUploadData.json"));
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("SyncLastUploadFile fail", ex, 15);
                return null;
            }
        }

        #endregion

        #region FPS records

        /// <summary>
        /// In the format of the local file: GameFpsHistory.json is Newtonsoft JSON, the FPSList files DataContract JSON.
        /// </summary>
        public static void UploadFpsRecord<T>(T records, string fileName)
        {
            // The choice rests on the exact name "GameFpsHistory", without extension; every other
            // name uses DataContractJsonSerializer.
            UploadBlob(AccountContainer, FpsFolder + "/" + fileName, fileName == "GameFpsHistory" ? Json(records) : DataContractJson(records));
        }

        private static byte[] DataContractJson<T>(T records)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, records);
                return stream.ToArray();
            }
        }

        public static void DeleteSpecificFpsRecord(string instanceID)
        {
            // Makes one delete request per blob in the folder whose name ends with the ID; several
            // records can match.
            foreach (var blob in ListBlobs(AccountContainer, FpsFolder + "/").Where(a => a.name.EndsWith(instanceID)))
                DeleteBlob(AccountContainer, blob.name);
        }

        public static void DeleteFpsRecordAfter30Days()
        {
            // Age is measured from the blob's last-modified time against UTC now minus 30 days.
            foreach (var blob in ListBlobs(AccountContainer, FpsFolder + "/").Where(a => a.lastmodified < DateTime.UtcNow.AddDays(-30)))
                DeleteBlob(AccountContainer, blob.name);
        }

        /// <summary>
        /// Copies the account's FPS records to the FPSRecord folder beside the program (GameFpsHistory.json: working folder).
        /// </summary>
        public static void DownloadFpsRecord(ref bool isSuccess)
        {
            // Becomes true only when every blob has been written; files written before a failure
            // stay on disk.
            isSuccess = false;
            try
            {
                var folder = AppDomain.CurrentDomain.BaseDirectory + FpsFolder;
                Directory.CreateDirectory(folder);
                foreach (var blob in ListBlobs(AccountContainer, FpsFolder + "/"))
                {
                    // Drops the "FPSRecord/" prefix (10 characters): "FPSRecord/abc.json" becomes
                    // "abc.json".
                    var fileName = blob.name.Substring(FpsFolder.Length + 1);
                    // "GameFpsHistory.json" is a relative path, so it lands in the current working
                    // directory, not beside the program.
                    File.WriteAllBytes(fileName == "GameFpsHistory" ? "GameFpsHistory.json" : Path.Combine(folder, fileName), DownloadBlob(AccountContainer, blob.name));
                }
                isSuccess = true;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("DownloadFpsRecord fail", ex, 15);
            }
        }

        #endregion

        #region tables

        private static void InsertTableRow(string table, string partitionKey, string rowKey, List<AzureTableProperty> properties)
        {
            // Row values travel as one JSON array built by AzureStorage_BuildProperties.
            AzureStorage_API(new Dictionary<string, string>
            {
                { "storage", AppStorage }, { "table", table }, { "partitiokey", partitionKey }, { "rowkey", rowKey },
                { "properties", AzureStorage_BuildProperties(properties) }, { "action", "insert" }
            }, ApiUrl + "table/insert", getToken());
        }

        public static void UploadBetaUserTable(bool isBetaTest, string partitionKey, string hostName)
        {
            // One row per host: partition as given, row key the host name, and one bool property.
            InsertTableRow("CamBetaUser", partitionKey, hostName, new List<AzureTableProperty> { new AzureTableProperty("IsBetaTest", "bool", isBetaTest.ToString()) });
            IsBetaUser = true;
        }

        public static void UploadProfileTable(HardwareDetector.Computer computer, string partitionKey, string rowKey)
        {
            var data = computer._aComputer;
            InsertTableRow("CamProfile", partitionKey, rowKey, new List<AzureTableProperty>
            {
                new AzureTableProperty("HostName", "string", data.NetStatus.HostName),
                new AzureTableProperty("OS", "string", data.NetStatus.OsVersion),
                new AzureTableProperty("CPU", "string", data.CPUs != null && data.CPUs.Length > 0 ? data.CPUs[0].Name : "N/A"),
                new AzureTableProperty("GPU", "string", data.GPUs != null && data.GPUs.Length > 0 ? data.GPUs[0].Name : "N/A"),
                new AzureTableProperty("Mainboard", "string", data.MainBoard != null ? data.MainBoard.Name : "N/A"),
                new AzureTableProperty("CAMVersion", "string", data.CAMVersion)
            });
            IsAzureUpdate = true;
        }

        public static void UploadDeviceSerialTable(string serialNumber, string deviceName)
        {
            // Partitioned by device name, keyed by serial, with the signed-in account as the only
            // property.
            InsertTableRow("DeviceSerial", deviceName, serialNumber, new List<AzureTableProperty> { new AzureTableProperty("Account", "string", LoginAccountAPI.Account) });
        }

        public static List<MobileInfo> GetMobileInfo()
        {
            var result = AzureStorage_API(new Dictionary<string, string> { { "storage", AppStorage }, { "table", "mobileinfo" }, { "filter", LoginAccountAPI.Account } }, ApiUrl + "table/query", getToken());
            // A reply of JSON null returns null here, unlike ListBlobs; request errors propagate.
            return JsonConvert.DeserializeObject<List<MobileInfo>>(result);
        }

        #endregion
    }
}
