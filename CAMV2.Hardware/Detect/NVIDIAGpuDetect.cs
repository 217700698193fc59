/*
 * Keeps static in-memory lists of NVIDIA vendor and GPU entries, downloaded from a remote
 * table-query service and mirrored to local JSON files. UpdateOrLoadCache downloads only on its
 * first call made while a login token exists. If any step throws, it falls back to the .dat files
 * written by an earlier successful run. GetVendor and GetGPUInfo then search the cached lists by
 * key, so calls made before any load see empty lists.
 */
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Table row for one GPU model, matched by GetGPUInfo through its RowKey.
    /// </summary>
    public class NVIDIAGPU : TableEntity
    {
        public string Die { get; set; }
        public string GPU { get; set; }
        public string Process { get; set; }
        public string RAM { get; set; }
        public string MemorySize { get; set; }
        public int ROP { get; set; }
        public int TMU { get; set; }
        public int TDP { get; set; }
        public string SubSystem { get; set; }
        public int MemoryBus { get; set; }
    }
    /// <summary>
    /// Carries only the TableEntity keys: GetVendor matches PartitionKey against a subsystem ID and
    /// returns RowKey.
    /// </summary>
    public class NVIDIAVendor : TableEntity
    {

    }

    public static class NVIDIAGpuDBHelper
    {
        static List<NVIDIAVendor> _cachedVendor = new List<NVIDIAVendor>();
        static List<NVIDIAGPU> _cachedGPU = new List<NVIDIAGPU>();
        /// <summary>
        /// Cleared before the download begins, so a failed attempt is not retried while the process
        /// runs.
        /// </summary>
        static bool bIsFirstTime = true;

        public static void UpdateOrLoadCache()
        {
            // Without a token nothing happens and the flag stays set, so a later call after login
            // can still load.
            if(bIsFirstTime && LoginAccountAPI.token != null)
            {
                bIsFirstTime = false;
                try
                {
                    ConnectionHitTest.HitTest();
                    var user = "CAM_GPU_DB_USER";
                    var postData = new Dictionary<string, string>
                    {
                        {"storage", user },
                        {"table", "nvidiavendors" },
                        {"filter", string.Empty}
                    };
                    var Result = AzureCloud.AzureStorage_API(postData, "https://api.example/v1/table/query", AzureCloud.getToken());
                    _cachedVendor = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NVIDIAVendor>>(Result);

                    // Reached only after the vendor list deserialized, so a failed query leaves
                    // the previous file in place for the fallback below.
                    if (File.Exists("nvidiavendor.dat")) File.Delete("nvidiavendor.dat");
                    using (StreamWriter file = new StreamWriter("nvidiavendor.dat"))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        serializer.Serialize(file, _cachedVendor);
                    }
                    postData = new Dictionary<string, string>
                    {
                        {"storage", user },
                        {"table", "nvidiagpus" },
                        {"filter", string.Empty }
                    };
                    Result = AzureCloud.AzureStorage_API(postData, "https://api.example/v1/table/query", AzureCloud.getToken());
                    // If this second query fails, the vendor list and its file from the first
                    // query are kept, and the catch reloads them from that file.
                    _cachedGPU = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NVIDIAGPU>>(Result);

                    if (File.Exists("nvidiagpu.dat")) File.Delete("nvidiagpu.dat");
                    using (StreamWriter file = new StreamWriter("nvidiagpu.dat"))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        serializer.Serialize(file, _cachedGPU);
                    }
                }
                catch (Exception)
                {
                    // Each file is read only if present. A missing file leaves that list as it
                    // was, either empty or already filled by a download that completed before the
                    // failure.
                    if (File.Exists("nvidiavendor.dat"))
                    {
                        using (StreamReader file = new StreamReader("nvidiavendor.dat"))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            _cachedVendor = (List<NVIDIAVendor>)serializer.Deserialize(file, typeof(List<NVIDIAVendor>));
                        }
                    }
                    if (File.Exists("nvidiagpu.dat"))
                    {
                        using (StreamReader file = new StreamReader("nvidiagpu.dat"))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            _cachedGPU = (List<NVIDIAGPU>)serializer.Deserialize(file, typeof(List<NVIDIAGPU>));
                        }
                    }
                }
            }
        }

        public static string GetVendor(string subSystemID)
        {
            try
            {
                // When nothing matches, FirstOrDefault yields null and reading RowKey throws. The
                // catch turns that into an empty string.
                return _cachedVendor.Where(a => a.PartitionKey == subSystemID).FirstOrDefault().RowKey;
            }
            catch(Exception)
            {
                return string.Empty;
            }
        }

        public static NVIDIAGPU GetGPUInfo(string name)
        {
            try
            {
                // Returns null when no row matches. The empty NVIDIAGPU below is returned only if
                // the lookup itself throws, such as when the cached list is null.
                return _cachedGPU.Where(a => a.RowKey == name).FirstOrDefault();
            }
            catch (Exception)
            {
                return new NVIDIAGPU();
            }
        }
    }
}
