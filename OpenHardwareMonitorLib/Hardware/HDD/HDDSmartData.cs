/*
 * Holds eight text values for one entry as plain read-write string properties. It does no parsing,
 * checking or conversion, so callers fill and read the fields directly.
 */
namespace OpenHardwareMonitor.Hardware.HDD
{
    public class HDDSmartData
    {
        /// <summary>
        /// Each backing field starts as null and stays null until its property is set, so readers
        /// must handle null for any unset value.
        /// </summary>
        private string _firmware;
        private string _id;
        private string _description;
        private string _rawValue;
        private string _worst;
        private string _value;
        private string _thres;
        private string _physical;

        public string Firmware
        {
            get => _firmware;
            set => _firmware = value;
        }

        public string ID
        {
            get => _id;
            set => _id = value;
        }

        public string Description
        {
            get => _description;
            set => _description = value;
        }

        /// <summary>
        /// Kept as text like the rest, so any numeric meaning must be parsed by the caller.
        /// </summary>
        public string RawValue
        {
            get => _rawValue;
            set => _rawValue = value;
        }

        public string Worst
        {
            get => _worst;
            set => _worst = value;
        }

        /// <summary>
        /// Value, Worst and Thres are independent strings, and nothing here compares them.
        /// </summary>
        public string Value
        {
            get => _value;
            set => _value = value;
        }

        public string Thres
        {
            get => _thres;
            set => _thres = value;
        }

        public string Physical
        {
            get => _physical;
            set => _physical = value;
        }
    }
}
