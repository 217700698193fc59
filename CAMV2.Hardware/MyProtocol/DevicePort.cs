using System;

namespace MyProtocol
{
    /// <summary>
    /// Plain holder for one port's settings; the strings stay null and the speed stays zero until
    /// assigned.
    /// </summary>
    public class DevicePort
    {
        private String _device;
        private String _portName;
        private Int32 _baudRate;

        /// <summary>
        /// Gets/Sets device information regarding model number, lot number etc.
        /// </summary>
        public String Device
        {
            get { return _device; }
            set { _device = value; }
        }

        /// <summary>
        /// Gets/Sets serial port name e.g. com1, com2
        /// </summary>
        public String PortName
        {
            get { return _portName; }
            set { _portName = value; }
        }

        /// <summary>
        /// Gets/Sets serial port speed in bits per second 
        /// </summary>
        public Int32 BaudRate
        {
            get { return _baudRate; }
            // Any value is stored as given, including zero or negative.
            set { _baudRate = value; }
        }
    }
}
