using System.Collections.Generic;
using System.Linq;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Mode codes and colour byte offsets of the 65-byte lighting report (0x02 0x4C ...) of Kraken X and Lumi H7.
    /// </summary>
    public static class USB_ConstValue
    {
        /// <summary>
        /// Keys are matched verbatim and in upper case. SendLedToDriver falls back to 0 (FIXED) for
        /// an unknown name, and the value is written to byte 3.
        /// </summary>
        public static Dictionary<string, int> allModeDic = new Dictionary<string, int>()
        {
            {"FIXED", 0x00}, {"FADING", 0x01}, {"SPECTRUM WAVE", 0x02}, {"MARQUEE", 0x03}, {"COVERING MARQUEE", 0x04},
            {"ALTERNATING", 0x05}, {"BREATHING", 0x06}, {"PULSE", 0x07}, {"TAI CHI", 0x08}, {"WATER COOLER", 0x09},
            {"LOADING", 0x0A}, {"RPM", 0x0B}, {"WINGS", 0x0C}
        };

        // Kraken X: bytes 5-7 hold the logo colour (G, R, B); the eight ring LEDs follow as R, G, B from byte 8.
        public static int[] Write_KrakenXSettings_CycleColor_R = Enumerable.Range(0, 8).Select(i => 8 + 3 * i).ToArray();
        /// <summary>
        /// Ring LED k sits at bytes 8+3k, 9+3k and 10+3k. Example: LED 2 uses 14, 15 and 16, and
        /// LED 7 ends at byte 31.
        /// </summary>
        public static int[] Write_KrakenXSettings_CycleColor_G = Enumerable.Range(0, 8).Select(i => 9 + 3 * i).ToArray();
        public static int[] Write_KrakenXSettings_CycleColor_B = Enumerable.Range(0, 8).Select(i => 10 + 3 * i).ToArray();

        // Lumi H7: five LEDs a channel, G, R, B each; channel 1 from byte 5, channel 2 from byte 20.
        public static int[] Write_Settings_LumiH7Channel1Color_G = Enumerable.Range(0, 5).Select(i => 5 + 3 * i).ToArray();
        public static int[] Write_Settings_LumiH7Channel1Color_R = Enumerable.Range(0, 5).Select(i => 6 + 3 * i).ToArray();
        public static int[] Write_Settings_LumiH7Channel1Color_B = Enumerable.Range(0, 5).Select(i => 7 + 3 * i).ToArray();
        /// <summary>
        /// Channel 2 starts at 20 = 5 + 5*3, right after channel 1's last byte, 19.
        /// </summary>
        public static int[] Write_Settings_LumiH7Channel2Color_G = Enumerable.Range(0, 5).Select(i => 20 + 3 * i).ToArray();
        public static int[] Write_Settings_LumiH7Channel2Color_R = Enumerable.Range(0, 5).Select(i => 21 + 3 * i).ToArray();
        public static int[] Write_Settings_LumiH7Channel2Color_B = Enumerable.Range(0, 5).Select(i => 22 + 3 * i).ToArray();
    }
}
