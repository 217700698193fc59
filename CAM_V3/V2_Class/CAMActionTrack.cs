/*
 * Defines the records and helpers for usage tracking: two groups of integer index constants, two
 * Azure Table entities that store per-account usage figures, a collection that can hold back its
 * change events, a wrapper around such a collection, a debug-switch entity, and a passphrase-based
 * string cipher. The two tracking entities share one key scheme: the account is the partition key
 * and a start time, formatted to the second, is the row key. Their property pairs are listed in
 * the same order as the index constants. The cipher's Encrypt and Decrypt derive the key and IV
 * the same way, so bytes from Encrypt only decrypt with the same passphrase.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CAMV2.V2_Class
{
    /// <summary>
    /// Holds two separate integer groups. Values 0 to 31 follow the order of the property pairs in
    /// CAMActionTrack, and values 0 to 7 follow the order of the counters in CAMSingleActionTrack.
    /// Because both groups start at 0, a bare number does not tell which group it belongs to, and
    /// the caller has to know.
    /// </summary>
    public class CAMTrackerActionIndex
    {
        //Chart View
        public const int ChartCPU = 0;
        public const int ChartGPU = 1;
        public const int ChartMotherboard = 2;
        public const int ChartRAM = 3;
        public const int ChartHDD = 4;
        public const int ChartNET = 5;
        //Chart View End

        //Setting Page        
        public const int FullScreenMode = 6;
        public const int MiniCamMode = 7;
        public const int ExpandedPage = 8;

        //Navigation
        public const int DashboardTab = 9;
        public const int BuildTab = 10;
        public const int GameTab = 11;
        public const int TuningTab = 12;
        public const int KrakenTab = 13;
        public const int GridTab = 14;
        public const int HueTab = 15;
        public const int AboutCAM = 16;
        public const int ManagePc = 17;
        public const int Notification = 18;
        public const int SettingsPage = 19;

        //Device Manage
        public const int CoolingTab = 20;
        public const int LightingTab = 21;
        public const int OverClockingTab = 22;
        public const int KrakenCoolingEdit = 23;
        public const int KrakenXCoolingEdit = 24;
        public const int GridV1CoolingEdit = 25;
        public const int GridV2CoolingEdit = 26;
        public const int KrakenLightingEdit = 27;
        public const int KrakenXLightingEdit = 28;
        public const int HuePlusLightingEdit = 29;
        public const int LumiH7LightingEdit = 30;
        public const int SyncLightingEdit = 31;

        //Single Action
        public const int ScreenShotLocal = 0;
        public const int ScreenShotCloud = 1;
        public const int PcpartPicker = 2;
        public const int CommunityCpu = 3;
        public const int CommunityGpu = 4;

        public const int GameSession = 5;
        public const int SunMoon = 6;

        public const int TunningSave = 7;
    }

    /// <summary>
    /// A table row that pairs a double and an int click counter for each charted or navigated UI
    /// element. The row covers one account and one tracking start time. Every public get/set
    /// property is written by the table client as its own column.
    /// </summary>
    public class CAMActionTrack : TableEntity
    {
        //PartitionKey is Account, RowKey is time

        private double _ChartCPU;
        private int _ChartCPUClick;

        private double _ChartGPU;
        private int _ChartGPUClick;

        private double _ChartMotherboard;
        private int _ChartMotherboardClick;

        private double _ChartRAM;
        private int _ChartRAMClick;

        private double _ChartHDD;
        private int _ChartHDDClick;

        private double _ChartNET;
        private int _ChartNETClick;

        private double _FullScreenMode;
        private int _FullScreenModeClick;

        private double _MiniCamMode;
        private int _MiniCamModeClick;

        private double _ExpandedPage;
        private int _ExpandedPageClick;

        private double _DashboardTab;
        private int _DashboardTabClick;

        private double _BuildTab;
        private int _BuildTabClick;

        private double _GameTab;
        private int _GameTabClick;

        private double _TuningTab;
        private int _TuningTabClick;

        private double _KrakenTab;
        private int _KrakenTabClick;

        private double _GridTab;
        private int _GridTabClick;

        private double _HueTab;
        private int _HueTabClick;

        private double _AboutCAM;
        private int _AboutCAMClick;

        private double _ManagePc;
        private int _ManagePcClick;

        private double _Notification;
        private int _NotificationClick;

        private double _SettingPage;
        private int _SettingPageClick;

        private double _CoolingTab;
        private int _CoolingTabClick;

        private double _LightingTab;
        private int _LightingTabClick;

        private double _OverClockingTab;
        private int _OverClockingTabClick;

        private double _KarkenCoolingEdit;
        private int _KarkenCoolingEditClick;

        private double _KarkenXCoolingEdit;
        private int _KarkenXCoolingEditClick;

        private double _GridV1CoolingEdit;
        private int _GridV1CoolingEditClick;

        private double _GridV2CoolingEdit;
        private int _GridV2CoolingEditClick;

        private double _KarkenLightingEdit;
        private int _KarkenLightingEditClick;

        private double _KarkenXLightingEdit;
        private int _KarkenXLightingEditClick;

        private double _HuePlusLightingEdit;
        private int _HuePlusLightingEditClick;

        private double _LumiH7LightingEdit;
        private int _LumiH7LightingEditClick;

        private double _SyncLightingEdit;
        private int _SyncLightingEditClick;

        /// <summary>
        /// The property names are the stored column names. Renaming one, for example the Karken
        /// ones or SettingPage (whose constant is SettingsPage), changes the column it reads and
        /// writes, and existing rows lose that value.
        /// </summary>
        public double ChartCPU { get => _ChartCPU; set => _ChartCPU = value; }
        public int ChartCPUClick { get => _ChartCPUClick; set => _ChartCPUClick = value; }
        public double ChartGPU { get => _ChartGPU; set => _ChartGPU = value; }
        public int ChartGPUClick { get => _ChartGPUClick; set => _ChartGPUClick = value; }
        public double ChartMotherboard { get => _ChartMotherboard; set => _ChartMotherboard = value; }
        public int ChartMotherboardClick { get => _ChartMotherboardClick; set => _ChartMotherboardClick = value; }
        public double ChartRAM { get => _ChartRAM; set => _ChartRAM = value; }
        public int ChartRAMClick { get => _ChartRAMClick; set => _ChartRAMClick = value; }
        public double ChartHDD { get => _ChartHDD; set => _ChartHDD = value; }
        public int ChartHDDClick { get => _ChartHDDClick; set => _ChartHDDClick = value; }
        public double ChartNET { get => _ChartNET; set => _ChartNET = value; }
        public int ChartNETClick { get => _ChartNETClick; set => _ChartNETClick = value; }
        public double FullScreenMode { get => _FullScreenMode; set => _FullScreenMode = value; }
        public int FullScreenModeClick { get => _FullScreenModeClick; set => _FullScreenModeClick = value; }
        public double MiniCamMode { get => _MiniCamMode; set => _MiniCamMode = value; }
        public int MiniCamModeClick { get => _MiniCamModeClick; set => _MiniCamModeClick = value; }
        public double ExpandedPage { get => _ExpandedPage; set => _ExpandedPage = value; }
        public int ExpandedPageClick { get => _ExpandedPageClick; set => _ExpandedPageClick = value; }
        public double DashboardTab { get => _DashboardTab; set => _DashboardTab = value; }
        public int DashboardTabClick { get => _DashboardTabClick; set => _DashboardTabClick = value; }
        public double BuildTab { get => _BuildTab; set => _BuildTab = value; }
        public int BuildTabClick { get => _BuildTabClick; set => _BuildTabClick = value; }
        public double GameTab { get => _GameTab; set => _GameTab = value; }
        public int GameTabClick { get => _GameTabClick; set => _GameTabClick = value; }
        public double TuningTab { get => _TuningTab; set => _TuningTab = value; }
        public int TuningTabClick { get => _TuningTabClick; set => _TuningTabClick = value; }
        public double KrakenTab { get => _KrakenTab; set => _KrakenTab = value; }
        public int KrakenTabClick { get => _KrakenTabClick; set => _KrakenTabClick = value; }
        public double GridTab { get => _GridTab; set => _GridTab = value; }
        public int GridTabClick { get => _GridTabClick; set => _GridTabClick = value; }
        public double HueTab { get => _HueTab; set => _HueTab = value; }
        public int HueTabClick { get => _HueTabClick; set => _HueTabClick = value; }
        public double AboutCAM { get => _AboutCAM; set => _AboutCAM = value; }
        public int AboutCAMClick { get => _AboutCAMClick; set => _AboutCAMClick = value; }
        public double ManagePc { get => _ManagePc; set => _ManagePc = value; }
        public int ManagePcClick { get => _ManagePcClick; set => _ManagePcClick = value; }
        public double Notification { get => _Notification; set => _Notification = value; }
        public int NotificationClick { get => _NotificationClick; set => _NotificationClick = value; }
        public double SettingPage { get => _SettingPage; set => _SettingPage = value; }
        public int SettingPageClick { get => _SettingPageClick; set => _SettingPageClick = value; }
        public double CoolingTab { get => _CoolingTab; set => _CoolingTab = value; }
        public int CoolingTabClick { get => _CoolingTabClick; set => _CoolingTabClick = value; }
        public double LightingTab { get => _LightingTab; set => _LightingTab = value; }
        public int LightingTabClick { get => _LightingTabClick; set => _LightingTabClick = value; }
        public double OverClockingTab { get => _OverClockingTab; set => _OverClockingTab = value; }
        public int OverClockingTabClick { get => _OverClockingTabClick; set => _OverClockingTabClick = value; }
        public double KarkenCoolingEdit { get => _KarkenCoolingEdit; set => _KarkenCoolingEdit = value; }
        public int KarkenCoolingEditClick { get => _KarkenCoolingEditClick; set => _KarkenCoolingEditClick = value; }
        public double KarkenXCoolingEdit { get => _KarkenXCoolingEdit; set => _KarkenXCoolingEdit = value; }
        public int KarkenXCoolingEditClick { get => _KarkenXCoolingEditClick; set => _KarkenXCoolingEditClick = value; }
        public double GridV1CoolingEdit { get => _GridV1CoolingEdit; set => _GridV1CoolingEdit = value; }
        public int GridV1CoolingEditClick { get => _GridV1CoolingEditClick; set => _GridV1CoolingEditClick = value; }
        public double GridV2CoolingEdit { get => _GridV2CoolingEdit; set => _GridV2CoolingEdit = value; }
        public int GridV2CoolingEditClick { get => _GridV2CoolingEditClick; set => _GridV2CoolingEditClick = value; }
        public double KarkenLightingEdit { get => _KarkenLightingEdit; set => _KarkenLightingEdit = value; }
        public int KarkenLightingEditClick { get => _KarkenLightingEditClick; set => _KarkenLightingEditClick = value; }
        public double KarkenXLightingEdit { get => _KarkenXLightingEdit; set => _KarkenXLightingEdit = value; }
        public int KarkenXLightingEditClick { get => _KarkenXLightingEditClick; set => _KarkenXLightingEditClick = value; }
        public double HuePlusLightingEdit { get => _HuePlusLightingEdit; set => _HuePlusLightingEdit = value; }
        public int HuePlusLightingEditClick { get => _HuePlusLightingEditClick; set => _HuePlusLightingEditClick = value; }
        public double LumiH7LightingEdit { get => _LumiH7LightingEdit; set => _LumiH7LightingEdit = value; }
        public int LumiH7LightingEditClick { get => _LumiH7LightingEditClick; set => _LumiH7LightingEditClick = value; }
        public double SyncLightingEdit { get => _SyncLightingEdit; set => _SyncLightingEdit = value; }
        public int SyncLightingEditClick { get => _SyncLightingEditClick; set => _SyncLightingEditClick = value; }

        /// <summary>
        /// Builds the keys from the arguments. The row key uses a fixed, zero-padded,
        /// most-significant-first format, so row keys for one account sort in time order. The
        /// format has one-second resolution: two entities for the same account started within the
        /// same second get identical keys and address the same row.
        /// </summary>
        public CAMActionTrack(string Account, DateTime startRuntTrackTime)
        {
            this.PartitionKey = Account;
            this.RowKey = startRuntTrackTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

    }
    /// <summary>
    /// Plain integer counters for one-off actions, in the order of constants 0 to 7. The row is
    /// keyed exactly like CAMActionTrack, so the two types need separate tables or they would
    /// collide on the same keys.
    /// </summary>
    public class CAMSingleActionTrack : TableEntity
    {
        //PartitionKey is Account, RowKey is time

        private int _ScreenShotLocalCount;
        private int _ScreenShotCloudCount;
        private int _PcpartPickerCount;
        private int _CommunityCpuCount;
        private int _CommunityGpuCount;
        private int _GameSessionCount;
        private int _SunMoonCount;
        private int _TunningSaveCount;

        public int ScreenShotLocalCount { get => _ScreenShotLocalCount; set => _ScreenShotLocalCount = value; }
        public int ScreenShotCloudCount { get => _ScreenShotCloudCount; set => _ScreenShotCloudCount = value; }
        public int PcpartPickerCount { get => _PcpartPickerCount; set => _PcpartPickerCount = value; }
        public int CommunityCpuCount { get => _CommunityCpuCount; set => _CommunityCpuCount = value; }
        public int CommunityGpuCount { get => _CommunityGpuCount; set => _CommunityGpuCount = value; }
        public int GameSessionCount { get => _GameSessionCount; set => _GameSessionCount = value; }
        public int SunMoonCount { get => _SunMoonCount; set => _SunMoonCount = value; }
        public int TunningSaveCount { get => _TunningSaveCount; set => _TunningSaveCount = value; }

        /// <summary>
        /// Uses the same partition and row key format as CAMActionTrack, with the same one-second
        /// resolution.
        /// </summary>
        public CAMSingleActionTrack(string Account, DateTime startRuntTrackTime)
        {
            this.PartitionKey = Account;
            this.RowKey = startRuntTrackTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

    }

    /// <summary>
    /// An ObservableCollection that can hold back its change events. While IsBatchModeActive is
    /// true, adds, removes and other edits raise no CollectionChanged. Switching it back to false
    /// raises a single Reset, so bound views reload everything at once. Only the collection-change
    /// event is held back; the base class's Count and indexer property-change notifications still
    /// fire on each edit.
    /// </summary>
    public class UIObservableCollection<T> : ObservableCollection<T>
    {
        private bool _isBatchModeActive;

        public bool IsBatchModeActive
        {
            get { return _isBatchModeActive; }

            set
            {
                // The field has to be updated before the Reset is raised. Otherwise the override
                // below would still see batch mode as active and swallow the Reset.
                _isBatchModeActive = value;

                // This runs on every assignment of false, even if batch mode was already off, so
                // setting false twice raises two Resets. Setting true raises nothing.
                if (!_isBatchModeActive) // batch mode is no longer active
                {
                    OnCollectionChanged(new System.Collections.Specialized
                            .NotifyCollectionChangedEventArgs
                            (System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
                }
            }
        }

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Dropped events are not queued. The only catch-up is the Reset sent when batch mode
            // ends, so a listener must be able to rebuild from the whole collection.
            if (!IsBatchModeActive) base.OnCollectionChanged(e);
        }
    }

    /// <summary>
    /// Wraps a single UIObservableCollection&lt;double&gt;. Nothing here creates the collection, so
    /// both properties return null until a caller assigns one.
    /// </summary>
    public class LineCollection
    {
        private UIObservableCollection<double> _valueList;
        /// <summary>
        /// The lowercase property has a private setter, but ValueList below assigns through it.
        /// Outside code can therefore still replace the collection through ValueList.
        /// </summary>
        public UIObservableCollection<double> valueList { get => _valueList; private set => _valueList = value; }

        /// <summary>
        /// An alias for valueList over the same backing field. Reading or writing either name
        /// affects the same collection.
        /// </summary>
        public UIObservableCollection<double> ValueList
        {
            get { return valueList; }
            set { valueList = value; }
        }
    }

    /// <summary>
    /// A table row with a single string column. IsEnable is stored as text rather than bool, so
    /// readers compare strings, and a row without the column reads as null.
    /// </summary>
    public class DebugControlEntity : TableEntity
    {
        private string _IsEnable;
        public string IsEnable { get => _IsEnable; set => _IsEnable = value; }
    }

    /// <summary>
    /// Symmetric encryption with Rijndael in CBC mode. It uses a 256-bit key derived from a
    /// passphrase with PasswordDeriveBytes (no salt) and a fixed IV. With default padding (PKCS7),
    /// the ciphertext is the plaintext length rounded up to the next multiple of 16, plus a full
    /// block when it is already a multiple. For example, 20 UTF-8 bytes give 32, 16 give 32, and an
    /// empty string gives 16.
    /// </summary>
    public static class StringCipher
    {
        // This constant is used to determine the keysize of the encryption algorithm in bits.
        // We divide this by 8 within the code below to get the equivalent number of bytes.
        private const int keysize = 256;

        /// <summary>
        /// The string is 16 ASCII characters, giving 16 bytes, which matches the 128-bit block size
        /// the RijndaelManaged default expects. Since Encrypt and Decrypt use the same IV and
        /// derive the same key from the same passphrase, the same plaintext and passphrase always
        /// produce the same bytes.
        /// </summary>
        private static readonly byte[] initVectorBytes = Encoding.ASCII.GetBytes("tut9gaji330ta9uc");

        /// <summary>
        /// Turns the plain text into UTF-8 bytes, runs them through a write-mode CryptoStream into
        /// memory, and returns the raw cipher bytes. A null plainText makes Encoding.UTF8.GetBytes
        /// throw ArgumentNullException. To store the result as text, the caller has to encode it,
        /// for example as Base64, because the bytes are not valid text.
        /// </summary>
        public static byte[] Encrypt(string plainText, string passPhrase)
        {

            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            // First, we must create a password, from which the key will be derived.
            // This password will be generated from the specified passphrase.
            using (PasswordDeriveBytes password =
               new PasswordDeriveBytes(passPhrase, null))
            {
                // keysize / 8 = 256 / 8 = 32 key bytes, which selects AES-256-sized Rijndael keys.
                // Decrypt has to request the same count from a fresh PasswordDeriveBytes on the
                // same passphrase. Asking the same instance again would return different bytes.
                byte[] keyBytes = password.GetBytes(keysize / 8);
                // Create uninitialized Rijndael encryption object.
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    // It is reasonable to set encryption mode to Cipher Block Chaining
                    // (CBC). Use default options for other symmetric key parameters.
                    symmetricKey.Mode = CipherMode.CBC;

                    // Generate encryptor from the existing key bytes and initialization
                    // vector. Key size will be defined based on the number of the key
                    // bytes.
                    using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(
                                                     keyBytes,
                                                     initVectorBytes))
                    {
                        // Define memory stream which will be used to hold encrypted data.
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            // Define cryptographic stream (always use Write mode for encryption).
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream,
                                                             encryptor,
                                                             CryptoStreamMode.Write))
                            {
                                // Start encrypting.
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

                                // Finish encrypting.
                                cryptoStream.FlushFinalBlock();

                                // Convert our encrypted data from a memory stream into a byte array.
                                byte[] cipherTextBytes = memoryStream.ToArray();

                                // Return encrypted string.
                                return cipherTextBytes;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverses Encrypt and expects bytes produced by it with the same passphrase. A wrong
        /// passphrase or altered bytes usually fail the padding check and throw
        /// CryptographicException rather than returning text. The plaintext buffer is sized to the
        /// ciphertext length, and only decryptedByteCount bytes are turned back into a UTF-8
        /// string. For a 32-byte input holding 20 bytes of text, the buffer is 32 and 20 bytes are
        /// decoded.
        /// </summary>
        public static string Decrypt(byte[] cipherTextBytes, string passPhrase)
        {
            // First, we must create a password, from which the key will be
            // derived. This password will be generated from the specified
            // passphrase.
            using (PasswordDeriveBytes password =
                      new PasswordDeriveBytes(passPhrase, null))
            {
                // The derivation mirrors Encrypt step for step: same passphrase, null salt, 32
                // bytes. Changing either method alone makes every previously encrypted value
                // unreadable.
                byte[] keyBytes = password.GetBytes(keysize / 8);
                // Create uninitialized Rijndael encryption object.
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    // It is reasonable to set encryption mode to Cipher Block Chaining
                    // (CBC). Use default options for other symmetric key parameters.
                    symmetricKey.Mode = CipherMode.CBC;

                    // Generate decryptor from the existing key bytes and initialization
                    // vector. Key size will be defined based on the number of the key
                    // bytes.
                    using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(
                                                     keyBytes,
                                                     initVectorBytes))
                    {
                        // Define memory stream which will be used to hold encrypted data.
                        using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            // Define cryptographic stream (always use Read mode for decryption).
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream,
                                                              decryptor,
                                                              CryptoStreamMode.Read))
                            {
                                // Since at this point we don't know what the size of decrypted data
                                // will be, allocate the buffer long enough to hold ciphertext;
                                // plaintext is never longer than ciphertext.
                                byte[] plainTextBytes = new byte[cipherTextBytes.Length];

                                // Start decrypting.
                                int decryptedByteCount = cryptoStream.Read(plainTextBytes,
                                                                           0,
                                                                           plainTextBytes.Length);

                                // Return decrypted string.
                                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
        }
    }

}
