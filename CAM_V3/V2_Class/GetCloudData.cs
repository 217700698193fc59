using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CAMV2.Core.XMLRecord;
using CAMV2.Data;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using Ionic.Zip;
using Newtonsoft.Json;

namespace CAMV2.V2_Class
{
    /// <summary>Chart data and PC pictures read from the cloud account (another PC's data when no direct connection).</summary>
    public static class GetCloudData
    {
        private const string Storage = "CAM_DATA_US_USER";
        private const string BlobApi = "https://api.example/v1/blob/";

        public static object Lock = new object();
        public static MyComputer Data = new MyComputer();
        public static List<GraphXMLStructure> ListFromCloudByDay = new List<GraphXMLStructure>();
        public static List<GraphXMLStructure> ListFromCloudByHour = new List<GraphXMLStructure>();
        public static List<GraphXMLStructure> ListFromCloudByMinute = new List<GraphXMLStructure>();
        public static List<GraphXMLStructure> ListFromCloudByLast = new List<GraphXMLStructure>();

        /// <summary>Last-modified dates of the downloaded pictures (banner of the account, picture of the PC).</summary>
        public static string AccountPictureDate = "";
        public static string HostPictureDate = "";

        /// <summary>Fills the missing periods of a newest-first history with empty nodes, up to count nodes back from the newest.</summary>
        public static void InsertNoDataPoint(List<GraphXMLStructure> list, string unit, int count, MyComputer data)
        {
            CAMV2.Core.CheckIfDataContiuous.SetByPeriod(list, unit, count, data);
        }

        /// <summary>The Grid+, Kraken and Hue+ data the PC uploaded (GridData, KrakenData, HueData) into Data.</summary>
        public static void SetAllComponentDataFromCloudData(string account, string computerName)
        {
            // Every cloud call converts the account through ReName, so uploads, downloads and
            // deletes all address the same container.
            string container = AzureCloud.ReName(account);
            try
            {
                GridPlus[] grids = Data.GridFanHub;
                Kraken[] krakens = Data.KrakenCooler;
                HuePlus[] hues = Data.HuePlusLed;
                // Data's arrays are replaced only after all three downloads return. If any of them
                // throws, the earlier array references stay in place.
                AzureCloud.DownLoadComponentData(container, ref grids, computerName, "GridData");
                AzureCloud.DownLoadComponentData(container, ref krakens, computerName, "KrakenData");
                AzureCloud.DownLoadComponentData(container, ref hues, computerName, "HueData");
                Data.GridFanHub = grids;
                Data.KrakenCooler = krakens;
                Data.HuePlusLed = hues;
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("download component data fail", ex, 15);
            }
        }

        #region pictures (pcimages\{name}Pic.bmp, blob {name}Pic.zip; name: the PC, or the account before '@' for the banner)

        private static string AccountName(string account)
        {
            // "user@host" becomes "user". Without '@' the whole string is used, and a null account
            // throws.
            return account.Contains("@") ? account.Remove(account.IndexOf("@")) : account;
        }

        private static string LocalPath(string name)
        {
            // The path is relative, so it resolves against the current working directory.
            return string.Format(@".\pcimages\{0}Pic.bmp", name);
        }

        /// <summary>
        /// With both dates empty, the next DownLoadPicture call fetches both pictures whenever they
        /// exist in the cloud.
        /// </summary>
        public static void ResetPictureDate()
        {
            AccountPictureDate = "";
            HostPictureDate = "";
        }

        /// <summary>Shows the pictures saved beside the exe: the PC picture and the banner of the account.</summary>
        public static void LoadLocalImage(string account, string hostName)
        {
            // The bytes are read fully before the MemoryStream is made, so the file is closed at
            // once and can later be overwritten by DownLoadPicture.
            if (File.Exists(LocalPath(hostName)))
                SetGraph2.MainWindow.SetPictureBackground(new MemoryStream(File.ReadAllBytes(LocalPath(hostName))), false);
            if (account != null && File.Exists(LocalPath(AccountName(account))))
                SetGraph2.MainWindow.SetPictureBackground(new MemoryStream(File.ReadAllBytes(LocalPath(AccountName(account)))), true);
        }

        /// <summary>Saves the cloud pictures of the PC and of the account when newer than the ones downloaded.</summary>
        public static void DownLoadPicture(string account, string hostName)
        {
            // The PC picture and the banner each keep their own date, so one picture's state does
            // not affect the other.
            HostPictureDate = DownLoadPicture(account, hostName, HostPictureDate);
            AccountPictureDate = DownLoadPicture(account, AccountName(account), AccountPictureDate);
        }

        private static string DownLoadPicture(string account, string name, string downloadedDate)
        {
            try
            {
                string container = AzureCloud.ReName(account);
                string list = AzureCloud.AzureStorage_API(new Dictionary<string, string>() { { "storage", Storage }, { "container", container }, { "prefix", name + "Pic.zip" } }, BlobApi + "list", AzureCloud.getToken());
                // A null JSON result counts as an empty list. The first blob listed under the
                // prefix is used.
                AzureCloud.AzureBlob blob = (JsonConvert.DeserializeObject<List<AzureCloud.AzureBlob>>(list) ?? new List<AzureCloud.AzureBlob>()).FirstOrDefault();
                // Dates are compared as exact round-trip "o" strings. An empty date means the blob
                // is downloaded whenever it exists. With no blob, the old date is returned.
                if (blob == null || blob.lastmodified.ToString("o") == downloadedDate) return downloadedDate;
                byte[] zipped = AzureCloud.AzureStorage_API_Download(new Dictionary<string, string>() { { "storage", Storage }, { "container", container }, { "blob", blob.name } }, BlobApi + "download", AzureCloud.getToken());
                using (ZipFile zip = ZipFile.Read(new MemoryStream(zipped)))
                using (MemoryStream picture = new MemoryStream())
                {
                    // Every entry is written into one stream back to back. An upload from
                    // UploadPictureToAzure holds a single bmp entry.
                    foreach (ZipEntry entry in zip)
                        entry.Extract(picture);
                    Directory.CreateDirectory("pcimages");
                    File.WriteAllBytes(LocalPath(name), picture.ToArray());
                }
                // The date advances only after the file is written. On any failure the old date is
                // returned, so the next call tries again.
                return blob.lastmodified.ToString("o");
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("picture download fail", ex, 15);
                return downloadedDate;
            }
        }

        /// <summary>Uploads a picture (zipped) as the cloud picture of the PC or of the account banner.</summary>
        public static void UploadPictureToAzure(string account, string name, MemoryStream picture)
        {
            try
            {
                using (MemoryStream zipped = new MemoryStream())
                {
                    using (ZipFile zip = new ZipFile())
                    {
                        // These entry and blob names match the ones DownLoadPicture lists and
                        // LoadLocalImage reads. ToArray copies the whole buffer whatever the
                        // Position is.
                        zip.AddEntry(name + "Pic.bmp", picture.ToArray());
                        zip.Save(zipped);
                    }
                    AzureCloud.AzureStorage_API(new Dictionary<string, string>() { { "storage", Storage }, { "container", AzureCloud.ReName(account) }, { "blob", name + "Pic.zip" }, { "content", Convert.ToBase64String(zipped.ToArray()) } }, BlobApi + "upload", AzureCloud.getToken());
                }
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("picture upload fail", ex, 15);
            }
        }

        /// <summary>Removes the cloud banner picture (the default banner is shown again).</summary>
        public static void DeletePicture(string account, string name, MemoryStream notSavedPicture)
        {
            try
            {
                AzureCloud.AzureStorage_API(new Dictionary<string, string>() { { "storage", Storage }, { "container", AzureCloud.ReName(account) }, { "blob", name + "Pic.zip" } }, BlobApi + "delete", AzureCloud.getToken());
                // Cleared so that a later picture under this name is downloaded whatever its date.
                AccountPictureDate = "";
            }
            catch (Exception ex)
            {
                GlobalMessageQueue.PostExceptionMessage("picture delete fail", ex, 15);
            }
        }

        public static ImageBrush ConvertToImageBrush(MemoryStream picture)
        {
            // The stream may be positioned at its end after being written, so it is rewound before
            // decoding.
            picture.Position = 0;
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad decodes the whole image at EndInit, so the stream is not needed afterwards.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = picture;
            image.EndInit();
            // A frozen bitmap is read-only and can be used from threads other than the one that
            // created it.
            image.Freeze();
            // UniformToFill keeps the aspect ratio and crops whatever overflows the area.
            return new ImageBrush(image) { Stretch = Stretch.UniformToFill };
        }

        #endregion
    }
}
