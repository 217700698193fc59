using System;
using DataXMLRecord;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// A PC linked to the account (names as the account API sends them).
    /// </summary>
    public class AccountPcData
    {
        /// <summary>
        /// Names match the JSON keys of the account API. A renamed property no longer receives its
        /// field.
        /// </summary>
        public string hostname { get; set; }
        public string ips { get; set; }
        public string email { get; set; }
        public string macaddr { get; set; }
        public string netmask { get; set; }
        public string linkstatus { get; set; }
        public string hostnickname { get; set; }
        public string picture_url { get; set; }
        public DateTime picture_modified_time { get; set; }
    }

    /// <summary>
    /// A mobile device that has accessed the account (only counted).
    /// </summary>
    public class MobileInfo
    {
    }

    /// <summary>
    /// NotificationAPI prints Type by its constant name and leaves out Value when it is 0.
    /// </summary>
    public class NotificationRecordStructure
    {
        public AlertType Type { get; set; }
        public string Name { get; set; }
        public DateTime UpdateDate { get; set; }
        public int TimesLeft { get; set; }
        public double Value { get; set; }
        public string isRead { get; set; }
    }

    /// <summary>
    /// CS:GO player state from the game-state integration.
    /// </summary>
    public class Player
    {
        public string SteamId { get; set; }
        public string UserName { get; set; }
        public string Team { get; set; }
        public string Activity { get; set; }
        public int Health { get; set; }
        public int Armor { get; set; }
        public bool Helmet { get; set; }
        public int Flashed { get; set; }
        public int Smoked { get; set; }
        public int Burning { get; set; }
        public int Money { get; set; }
        public int RoundKills { get; set; }
        public int RoundKillhs { get; set; }
        public bool IsGrenadeOn { get; set; }
    }
}
