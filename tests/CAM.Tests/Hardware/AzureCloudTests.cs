/*
 * Builds a MyComputer reading and packs it with AzureCloud.HistoryBlob. It then unzips the blob
 * and parses the JSON as GraphXMLStructure, to check that CPU temperature, GPU load and RAM load
 * come back under NowTime.
 */
using System.IO;
using System.Text;
using CAMV2.Core.XMLRecord;
using CAMV2.Data.HardwareStructure;
using CAMV2.Hardware.Detect;
using Ionic.Zip;
using Newtonsoft.Json;
using Xunit;

namespace CAM.Tests.Hardware
{
    public class AzureCloudTests
    {
        // A Min/Hrs/Day blob read back as CloudConnection.DownloadPeriodData (CAM_V3) reads it.
        [Fact]
        public void HistoryBlobIsReadBackAsHistoryNode()
        {
            var data = new MyComputer() { CPUs = new[] { new CPU() { Name = "CPU", Temperature = 45 } }, GPUs = new[] { new GPU() { CoreLoad = 30 } }, RAM = new RAM() { Load = 40 } };
            GraphXMLStructure node;
            using (ZipFile zip = ZipFile.Read(new MemoryStream(AzureCloud.HistoryBlob(data))))
            using (MemoryStream ms = new MemoryStream())
            {
                // Every entry is extracted into the same stream, so the text parses only if the
                // entries together form one JSON document.
                foreach (ZipEntry e in zip)
                    e.Extract(ms);
                node = JsonConvert.DeserializeObject<GraphXMLStructure>(Encoding.UTF8.GetString(ms.ToArray()));
            }
            Assert.NotNull(node.NowTime);
            Assert.Equal(45, node.NowTime.Cpus[0].Temperature);
            Assert.Equal(30, node.NowTime.Gpus[0].Load);
            Assert.Equal(40, node.NowTime.Ram.Load);
        }
    }
}
