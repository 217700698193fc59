/*
 * Writes a command byte and its arguments into the start of a caller-supplied buffer. Only the
 * device-id setter clears the buffer first; the other two leave every byte after those they set
 * unchanged.
 */
namespace MyProtocol
{
    /// <summary>
    /// Fills the command buffers of the GARVANOR serial protocol.
    /// </summary>
    public static class MyProtocolBytesTransfer
    {
        public static void SetReadBytes(byte[] bytes, byte command, byte target)
        {
            bytes[0] = command;
            bytes[1] = target;
        }

        public static void SetWriteDeviceIdBytes(byte[] bytes, byte command, byte idHigh, byte idLow)
        {
            System.Array.Clear(bytes, 0, bytes.Length);
            bytes[0] = command;
            bytes[1] = idHigh;
            bytes[2] = idLow;
        }

        public static void SetFirmwareUpdateWrite(byte[] bytes, byte command)
        {
            bytes[0] = command;
        }
    }
}
