using System;
using System.Globalization;

namespace CAMV2.Hardware.Detect
{
    public static class Common
    {
        /// <summary>
        /// Speed (%) for a temperature from a curve of speeds at 0, 5, 10, ... degrees, linear between two points.
        /// </summary>
        public static int CalculateSlopeValue(double temperature, byte[] speedTempCurve)
        {
            // A missing or empty curve gives 0 %.
            if (speedTempCurve == null || speedTempCurve.Length == 0) return 0;
            // Negative temperatures count as 0. Example: 37 degrees gives position 7.4, so the
            // result lies 40 % of the way from curve[7] to curve[8].
            double position = Math.Max(0, temperature) / 5;
            int index = (int)position;
            // At or past the last point the curve stays flat at its last value.
            if (index >= speedTempCurve.Length - 1) return speedTempCurve[speedTempCurve.Length - 1];
            double low = speedTempCurve[index];
            double high = speedTempCurve[index + 1];
            return (int)Math.Round(low + (high - low) * (position - index));
        }

        /// <summary>
        /// True when the received time (yyyy.MM.dd-HH:mm:ss) is later than the previous one.
        /// </summary>
        public static bool IfReceiveTimeNewer(string previousTime, string receiveTime)
        {
            const string format = "yyyy.MM.dd-HH:mm:ss";
            DateTime previous, receive;
            // A received time that cannot be parsed is never newer. A previous time that cannot be
            // parsed lets any valid received time through.
            if (!DateTime.TryParseExact(receiveTime, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out receive)) return false;
            if (!DateTime.TryParseExact(previousTime, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out previous)) return true;
            return receive > previous;
        }
    }
}
