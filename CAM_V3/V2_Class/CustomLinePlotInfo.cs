using System.Collections.Generic;
using System.ComponentModel;

namespace CAMV2.V2_Class
{
    /// <summary>A point of a custom fan curve (temperature, percentage).</summary>
    public class CustomLinePlotInfo : INotifyPropertyChanged
    {
        private double _percentage;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Temperature of the point (the chart's category); the points span 0..100 °C evenly
        /// (21 points: every 5 °C, 11 points: every 10 °C).</summary>
        public int Temp { get; set; }

        /// <summary>Fan speed at this temperature, in percent.</summary>
        public double Percentage
        {
            get { return _percentage; }
            set
            {
                _percentage = value;
                // The name is a hard-coded string and must match the property if it is renamed.
                // Temp raises no event, so a bound chart only sees Temp values that were set
                // before binding.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Percentage"));
            }
        }

        /// <summary>
        /// Widens each byte (0..255) to int and builds the points through the int overload.
        /// </summary>
        public static List<CustomLinePlotInfo> SetLine(byte[] speedLevels)
        {
            int[] levels = new int[speedLevels.Length];
            for (int i = 0; i < levels.Length; i++)
                levels[i] = speedLevels[i];
            return SetLine(levels);
        }

        public static List<CustomLinePlotInfo> SetLine(int[] speedLevels)
        {
            List<CustomLinePlotInfo> line = new List<CustomLinePlotInfo>();
            // Integer division. 21 levels give 100/20 = 5 and 11 give 10, but 7 give 100/6 = 16,
            // so the last Temp is 96. One level gives step 0 (Temp 0), and an empty array gives an
            // empty list.
            int step = speedLevels.Length > 1 ? 100 / (speedLevels.Length - 1) : 0;
            for (int i = 0; i < speedLevels.Length; i++)
                line.Add(new CustomLinePlotInfo { Temp = i * step, Percentage = speedLevels[i] });
            return line;
        }
    }
}
