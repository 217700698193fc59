/*
 * Exposes update and beta-user flags read from AzureCloud, and defines the Azure Table entity that
 * stores a beta flag per key.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;

namespace CAMV2.Hardware.Detect
{
    public static class CloudStorageService
    {
        /// <summary>
        /// True if an update is available.
        /// </summary>
        public static bool IsHardwareUpdate { get { return AzureCloud.IsAzureUpdate; } }

        public static bool IsBetaUser { get { return AzureCloud.IsBetaUser; } }

        private static void Initialize()
        {
        }
    }

    public class BetaUser : TableEntity
    {
        private bool _isBeta;

        /// <summary>
        /// PartitionKey and RowKey together identify one table row; the one-argument form leaves
        /// RowKey unset.
        /// </summary>
        public BetaUser(string partitionKey, string rowKey)
        {
            PartitionKey = partitionKey;
            RowKey = rowKey;
        }

        public BetaUser(string partitionKey)
        {
            PartitionKey = partitionKey;
        }

        /// <summary>
        /// The table client needs this constructor to build entities when reading rows.
        /// </summary>
        public BetaUser() { }


        public bool isBeta { get => _isBeta; set => _isBeta = value; }
    }
}
