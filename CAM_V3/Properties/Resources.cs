using System.Resources;

namespace CAMV2.Properties
{
    /// <summary>The strings of CAM (Properties/Resources.resx, neutral culture English).</summary>
    internal static class Resources
    {
        /// <summary>
        /// There is no manager of its own here: every lookup goes through
        /// MainWindow.MyresourceManager.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get { return MainWindow.MyresourceManager; }
        }
    }
}
