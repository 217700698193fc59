/*
 * Loads AMD GPU rows and vendor rows from Azure Table storage into two static lists, then answers
 * every lookup from those lists alone. The static constructor does the first load;
 * UpdateOrLoadCache can be called again to refresh. A refresh first probes connectivity, then
 * queries each table in full and saves it to a local JSON file. If any step throws, the lists are
 * reloaded from whichever files exist. GetVendor maps a subsystem ID to a vendor row's RowKey, and
 * GetGPUInfo selects a GPU row by partition key, then narrows it by Identity.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Classe représentant une ligne dans la db
    /// AMDGPU
    /// </summary>
    public class AMDGPU : TableEntity
    {
        /// <summary>
        /// Die
        /// exemple AD102
        /// </summary>
        private string _die;
        public string Die
        {
            set { _die = value; }
            get { return _die; }
        }

        /// <summary>
        /// GPU
        /// Numéro du GPU
        /// exemple 2.2
        /// </summary>
        private string _gpu;
        public string GPU
        {
            set { _gpu = value; }
            get { return _gpu; }
        }

        /// <summary>
        /// Process
        /// Taille gravure
        /// exemple 4nm
        /// </summary>
        private string _process;
        public string Process
        {
            set { _process = value; }
            get { return _process; }
        }

        /// <summary>
        /// ROP
        /// exemple 256
        /// </summary>
        private int _rop;
        public int ROP
        {
            set { _rop = value; }
            get { return _rop; }
        }

        /// <summary>
        /// TMU
        /// exemple 512
        /// </summary>
        private int _tmu;
        public int TMU
        {
            set { _tmu = value; }
            get { return _tmu; }
        }

        /// <summary>
        /// TDP
        /// exemple 220
        /// </summary>
        private int _tdp;
        public int TDP
        {
            set { _tdp = value; }
            get { return _tdp; }
        }

        /// <summary>
        /// ShadersProcessors
        /// exemple 220
        /// </summary>
        private int _shaders;
        public int Shaders
        {
            set { _shaders = value; }
            get { return _shaders; }
        }

        /// <summary>
        /// MemoryBus
        /// exemple 384
        /// </summary>
        private int _memoryBus;
        public int MemoryBus
        {
            set { _memoryBus = value; }
            get { return _memoryBus; }
        }

        /// <summary>
        /// Nom
        /// partitionkey 
        /// exemple HD 7950
        /// </summary>
        private string _name;
        /// <summary>
        /// GetGPUInfo filters on the entity's PartitionKey, not on this property.
        /// </summary>
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        /// <summary>
        /// Identity
        /// exemple 7950
        /// </summary>
        private string _identity;
        /// <summary>
        /// GetGPUInfo keeps a row when the caller's GPU name contains this value. For example,
        /// "7950" matches "Radeon HD 7950". Rows in a queried partition need a non-null value here,
        /// because string.Contains throws ArgumentNullException on null.
        /// </summary>
        public string Identity
        {
            set { _identity = value; }
            get { return _identity; }
        }
    }

    /// <summary>
    /// class container AMD vendor
    /// </summary>
    public class AMDVendor : TableEntity
    {

    }

    /// <summary>
    /// Classe servant à récupérer les données Vendor et GPU représenté par le subsystem de la carte
    /// </summary>
    public static class AMDGpuDBHelper
    {
        private const string AccountName = @"your-storage-account";
        private const string AccountKey = @"<storage-account-key>";

        /// <summary>
        /// The true argument makes the account use HTTPS endpoints.
        /// </summary>
        private static CloudStorageAccount _storageAccount = new CloudStorageAccount(new StorageCredentials(AccountName, AccountKey), true);
        private static CloudTableClient _tableClient = null;
        /// <summary>
        /// Handle on the table that the static constructor names for vendor rows; AMDVendor
        /// entities are read from it.
        /// </summary>
        private static CloudTable _nvidiaVendors = null;
        private static CloudTable _amdGpus = null;
        /// <summary>
        /// Both caches start empty, so lookups return empty or null results rather than failing
        /// when neither Azure nor the local files supply data.
        /// </summary>
        private static List<AMDVendor> _cachedVendor = new List<AMDVendor>();
        private static List<AMDGPU> _cachedGPU = new List<AMDGPU>();

        /// <summary>
        /// Runs once, before the class is first used, so the first lookup waits for the probe, the
        /// table queries and the file writes.
        /// </summary>
        static AMDGpuDBHelper()
        {
            _tableClient = _storageAccount.CreateCloudTableClient();
            _nvidiaVendors = _tableClient.GetTableReference("nvidiavendors");
            _amdGpus = _tableClient.GetTableReference("amdgpusex2");

            UpdateOrLoadCache();
        }

        public static void UpdateOrLoadCache()
        {
            try
            {
                // When the probe throws, no table query is attempted and control goes straight to
                // the file fallback.
                ConnectionHitTest.HitTest();
                var q = new TableQuery<AMDVendor>();
                // An empty TableQuery returns every row from all partitions; ToList reads them all
                // into memory.
                _cachedVendor = _nvidiaVendors.ExecuteQuery(q).ToList();

                // The file is written only after a successful query, so it always holds the last
                // snapshot fetched from Azure.
                if (File.Exists("amdvendor.dat"))
                    File.Delete("amdvendor.dat");
                using (StreamWriter sw = new StreamWriter("amdvendor.dat"))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(sw, _cachedVendor);
                }

                var q2 = new TableQuery<AMDGPU>();
                // If this query throws, the vendor list and amdvendor.dat are already fresh; the
                // catch block then reloads that new vendor file along with whatever amdgpu.dat an
                // earlier run left.
                _cachedGPU = _amdGpus.ExecuteQuery(q2).ToList();

                if (File.Exists("amdgpu.dat"))
                    File.Delete("amdgpu.dat");
                using (StreamWriter sw = new StreamWriter("amdgpu.dat"))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(sw, _cachedGPU);
                }
            }
            catch (Exception)
            {
                // When a file is missing, its list keeps its current contents, which are empty on
                // the very first load.
                if (File.Exists("amdvendor.dat"))
                {
                    // The relative path resolves against the process's current working directory.
                    using (StreamReader sr = new StreamReader("amdvendor.dat"))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        _cachedVendor = (List<AMDVendor>)serializer.Deserialize(sr, typeof(List<AMDVendor>));
                    }
                }

                if (File.Exists("amdgpu.dat"))
                {
                    using (StreamReader sr = new StreamReader("amdgpu.dat"))
                    {
                        JsonSerializer serializer = new JsonSerializer();
                        _cachedGPU = (List<AMDGPU>)serializer.Deserialize(sr, typeof(List<AMDGPU>));
                    }
                }
            }
        }

        /// <summary>
        /// Récupère le construteur de la carte en fonction du subsystème de la carte
        /// </summary>
        public static string GetVendor(string subSystemID)
        {
            // Only the first matching row counts; any duplicates for the same subsystem ID are
            // ignored.
            var vendor = _cachedVendor.Where(a => a.PartitionKey == subSystemID).FirstOrDefault();
            // An unknown subsystem ID yields an empty string rather than null.
            return vendor != null ? vendor.RowKey : string.Empty;
        }

        /// <summary>
        /// Récupère les infos GPU
        /// exemple TahitiXT1
        /// </summary>
        public static AMDGPU GetGPUInfo(string name, string gpuName)
        {
            if(gpuName == null || name == null)
                return null;
            // This query is lazy and is enumerated up to twice below.
            var n = _cachedGPU.Where(a => a.PartitionKey == name);
            // With name "Tahiti" and gpuName "Radeon HD 7950", a row in that partition whose
            // Identity is "7950" is kept.
            var o = n.Where(a => gpuName.Contains(a.Identity)).ToList();
            if(o.Count > 0)
                return o.FirstOrDefault();
            // With no Identity match, the first row of the partition is returned; this is null
            // when the partition has no rows.
            return n.FirstOrDefault();
        }
    }
}
