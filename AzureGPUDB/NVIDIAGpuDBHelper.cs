using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace AzureGPUDB
{
	/// <summary>
	/// Classe représentant une ligne dans la db
	/// NVIDIAGPU
	/// </summary>
	public class NVIDIAGPU : TableEntity
	{
		/// <summary>
		/// Die
		/// partitionkey 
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
		/// RAM
		/// DDR
		/// exemple DDR6
		/// </summary>
        private string _ram;
		public string RAM
		{
			set { _ram = value; }
			get { return _ram; }
		}

		/// <summary>
		/// Size
		/// Taille en mo
		/// exemple 2048
		/// </summary>
        private string _memorySize;
		public string MemorySize
		{
			set { _memorySize = value; }
			get { return _memorySize; }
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
		/// SubSystem
		/// exemple 3620
		/// </summary>
        private string _subSystem;
		public string SubSystem
		{
			set { _subSystem = value; }
			get { return _subSystem; }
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
	}

    /// <summary>
    /// class container nvidia vendor
    /// </summary>
	public class NVIDIAVendor : TableEntity
	{
		
	}

	/// <summary>
	/// Classe servant à récupérer les données Vendor et GPU représenté par le subsystem de la carte
	/// </summary>
	public static class NVIDIAGpuDBHelper
	{
		private const string AccountName = @"your-storage-account";
		private const string AccountKey = @"<storage-account-key>";

        /// <summary>
        /// The second argument selects HTTPS endpoints.
        /// </summary>
        private static CloudStorageAccount _storageAccount = new CloudStorageAccount(new StorageCredentials(AccountName, AccountKey), true);
        private static CloudTableClient _tableClient = null;
        private static CloudTable _nvidiaVendors = null;
		private static CloudTable _nvidiagpus = null;
		private static List<NVIDIAVendor> _cachedVendor = new List<NVIDIAVendor>();
		private static List<NVIDIAGPU> _cachedGPU = new List<NVIDIAGPU>();

		/// <summary>
		/// Only this constructor calls UpdateOrLoadCache, so both lists are filled once per
		/// process, on first use of any member.
		/// </summary>
		static NVIDIAGpuDBHelper()
		{
			_tableClient = _storageAccount.CreateCloudTableClient();
			_nvidiaVendors = _tableClient.GetTableReference("nvidiavendors");
			_nvidiagpus = _tableClient.GetTableReference("nvidiagpus");

			UpdateOrLoadCache();
		}

		private static void UpdateOrLoadCache()
		{
			try
			{
				// The probe throws when offline, so control jumps to the catch and the local files
				// are used instead of querying the tables.
				ConnectionHitTest.HitTest();
				var q = new TableQuery<NVIDIAVendor>();
				_cachedVendor = _nvidiaVendors.ExecuteQuery(q).ToList();

				// Each successful query rewrites its file, kept relative to the working directory,
				// as the fallback for later runs.
				if (File.Exists("nvidiavendor.dat"))
					File.Delete("nvidiavendor.dat");
				using (StreamWriter sw = new StreamWriter("nvidiavendor.dat"))
				{
					JsonSerializer serializer = new JsonSerializer();
					serializer.Serialize(sw, _cachedVendor);
				}

				var q2 = new TableQuery<NVIDIAGPU>();
				_cachedGPU = _nvidiagpus.ExecuteQuery(q2).ToList();

				if (File.Exists("nvidiagpu.dat"))
					File.Delete("nvidiagpu.dat");
				using (StreamWriter sw = new StreamWriter("nvidiagpu.dat"))
				{
					JsonSerializer serializer = new JsonSerializer();
					serializer.Serialize(sw, _cachedGPU);
				}
			}
			catch (Exception)
			{
				// Any failure lands here, including one after the vendor file was already
				// rewritten. A missing file leaves that list unchanged, which is empty on the
				// first load.
				if (File.Exists("nvidiavendor.dat"))
				{
					using (StreamReader sr = new StreamReader("nvidiavendor.dat"))
					{
						JsonSerializer serializer = new JsonSerializer();
						_cachedVendor = (List<NVIDIAVendor>)serializer.Deserialize(sr, typeof(List<NVIDIAVendor>));
					}
				}

				if (File.Exists("nvidiagpu.dat"))
				{
					using (StreamReader sr = new StreamReader("nvidiagpu.dat"))
					{
						JsonSerializer serializer = new JsonSerializer();
						_cachedGPU = (List<NVIDIAGPU>)serializer.Deserialize(sr, typeof(List<NVIDIAGPU>));
					}
				}
			}
		}

		/// <summary>
		/// Récupère le construteur de la carte en fonction du subsystème de la carte
		/// </summary>
		public static string GetVendor(string subSystemID)
		{
			try
			{
				// PartitionKey holds the subsystem id and RowKey the vendor. With no match,
				// FirstOrDefault gives null and the exception path returns an empty string.
				return _cachedVendor.Where(a => a.PartitionKey == subSystemID).FirstOrDefault().RowKey;
			}
			catch (Exception) { return string.Empty; }
		}

		/// <summary>
		/// Récupère les infos GPU
		/// </summary>
		public static NVIDIAGPU GetGPUInfo(string name)
		{
			try
			{
                // Gives null when no RowKey matches; the new entity below is only returned if an
                // exception is thrown.
                return _cachedGPU.Where(a => a.RowKey == name).FirstOrDefault();
			}
			catch (Exception) { return new NVIDIAGPU(); }
		}
	}
}
