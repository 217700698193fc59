/*
 * One timestamped flow-log entry, serialized as an XML element named File.
 */
using System.Xml.Serialization;

namespace CAMV2.Core.XMLRecord
{
    [XmlRoot("File")]
    [XmlType("File")]
    public class FlowRecord
    {
        public string Time { get; set; }
        public string Process { get; set; }
    }
}
