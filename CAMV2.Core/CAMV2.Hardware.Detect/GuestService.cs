using System;
using System.IO;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Use of CAM without an account: set by the UI's tracker, read by the core's cloud upload.
    /// </summary>
    public static class GuestService
    {
        /// <summary>
        /// A relative path, so it resolves against the process's current directory.
        /// </summary>
        private const string GuestIDFile = "GuestID.txt";

        public static bool IsGuest { get; set; }

        // one ID per installation, kept beside the settings; the "@guest.garvanor" tail marks it as a guest key.
        public static string GetGuestUniqueID()
        {
            // A missing file, or one holding only whitespace, gets a new ID written over it.
            // Format "N" gives 32 hex digits without hyphens.
            if (File.Exists(GuestIDFile))
            {
                string id = File.ReadAllText(GuestIDFile).Trim();
                if (id != "") return id;
            }
            string newID = Guid.NewGuid().ToString("N") + "@guest.garvanor";
            File.WriteAllText(GuestIDFile, newID);
            return newID;
        }
    }
}
