using System;
using CAMV2.Hardware.Detect.GarvanorComponentSetting;

namespace CAMV2.Core.XMLRecord
{
    /// <summary>
    /// Sign-in state kept in V2CamPageSaving.xml.
    /// </summary>
    public class LoginWindowRoot
    {
        public bool IsRememberPreference { get; set; }
        public bool IsOffLine { get; set; }
        public string UserAccount { get; set; }
        public string SocialID { get; set; }
        public string UserPassword { get; set; }
        public string UserName { get; set; }
        public string ExternalAccount { get; set; }
        public bool IsAccountFirstRun { get; set; }
        public bool IsThisPcLinked { get; set; }
    }

    public enum SizeOfCAM
    {
        Normal,
        Mini,
        bigCAM,
        Full,
        Max,
        FullScreen
    }

    /// <summary>
    /// General settings kept in V2CamPageSaving.xml.
    /// </summary>
    public class CAMSetting
    {
        private bool _isFahrenheit;

        /// <summary>
        /// Raised when the temperature unit changes.
        /// </summary>
        public event Action IsDegreeChanged;

        public bool IsBetaTest { get; set; }
        public bool HddDetection { get; set; }
        public ColorRGB InterfaceAccentColor { get; set; }
        public bool AutoStart { get; set; }
        public string Language { get; set; }
        public bool TopApp { get; set; }
        public bool StartMinimized { get; set; }
        public bool IsDarkMode { get; set; }
        public string TutorialVersion { get; set; }
        public bool EnableHysteresis { get; set; }

        public bool IsFahrenheit
        {
            get { return _isFahrenheit; }
            set
            {
                bool changed = _isFahrenheit != value;
                _isFahrenheit = value;
                if (changed && IsDegreeChanged != null) IsDegreeChanged();
            }
        }
    }
}
