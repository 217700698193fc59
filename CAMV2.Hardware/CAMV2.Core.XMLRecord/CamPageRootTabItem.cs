/*
 * Defines the object graph that XmlSerializer reads and writes for the CAM window's saved
 * configuration, rooted at an element named File. Properties marked as attributes are written on
 * the File element itself. The rest, including the nested setting objects, become child elements.
 * The small classes below hold the grouped values for those child elements.
 */
using System.Xml.Serialization;

namespace CAMV2.Core.XMLRecord
{
    /// <summary>
    /// This is main XML for CAM UX configuration.
    /// </summary>
    [XmlRoot("File")]
    [XmlType("File")]
    public class CamPageRootTabItem
    {
        public bool IsAccountLogin { get; set; }

        /// <summary>
        /// This attribute applies to LocalHostName below; the blank line does not separate them.
        /// </summary>
        [XmlAttribute]

        public string LocalHostName { get; set; }
        [XmlAttribute]
        public string LocalHostNickname { get; set; }

        [XmlAttribute]
        public string LocalIps { get; set; }
        [XmlAttribute]
        public string LocalMacAddress { get; set; }
        [XmlAttribute]
        public string LocalSubnetMask { get; set; }

        public bool EnableMinimizeAlert { get; set; }

        public LoginWindowRoot LoginWindowRoot { get; set; }

        public DashboardSetting DashboardSetting { get; set; }

        public SpecsSetting SpecsSetting { get; set; }

        public int ServerSelectedIndex { get; set; }

        /// <summary>
        /// Because this is marked as an attribute, its value is stored as text on the root element
        /// rather than as a child element.
        /// </summary>
        [XmlAttribute]
        public SizeOfCAM WhichCAMSize { get; set; }

        public WindowsSetting WindowsSetting { get; set; }

        public CAMSetting CAMSetting { get; set; }
        [XmlAttribute]
        public string NewVersionChanged { get; set; }

    }

    public class ExitOrMinimize
    {
        public bool IsRememberPreference { get; set; }
        public bool Minimize { get; set; }

        public bool IsRemeberWOL { get; set; }
    }
    public class SpecsSetting
    {
        //Advanced (Full) Mode Setting.
        public bool IsAdvancedOpen { get; set; }

        public int AdvancedSectionIndex { get; set; }

        /// <summary>
        /// The explicit false matches the bool default, so a document without this element
        /// deserializes with the public IP hidden.
        /// </summary>
        public bool IsShowPublicIP { get; set; } = false;
    }
    public class DashboardSetting
    {
        //Advanced (Full) Mode Setting.
        public bool IsManualCollapse { get; set; }

        public int AdvancedSectionIndex { get; set; }

        public int AdvancedSectionIndex2 { get; set; }

    }
    public class WindowsSetting
    {
        //Windows Record Settings.
        public double Height { get; set; }
        public double Width { get; set; }
        /// <summary>
        /// Top and Left are kept as strings, unlike the double Height and Width, so whatever
        /// restores the window must parse this text.
        /// </summary>
        public string Top { get; set; }
        public string Left { get; set; }
    }
}
