/*
 * Holds uint identifiers for CPU clocking settings: reference clock, ten active core ratio limits,
 * core voltage mode and processor voltage offset.
 */
namespace CAMV2.Hardware.Detect
{
    public class ClockingID
    {
        // reference clock
        public const uint ReferenceClock = 0x01;

        // active core ratio limit
        public const uint ActiveCoreRatioLimit1 = 0x1D;
        public const uint ActiveCoreRatioLimit2 = 0x1E;
        public const uint ActiveCoreRatioLimit3 = 0x1F;
        public const uint ActiveCoreRatioLimit4 = 0x20;
        /// <summary>
        /// The limit IDs are not contiguous: limits 1 to 4 use 0x1D through 0x20, then the later
        /// limits jump in pairs to 0x2A, 0x60 and 0x6B.
        /// </summary>
        public const uint ActiveCoreRatioLimit5 = 0x2A;
        public const uint ActiveCoreRatioLimit6 = 0x2B;
        public const uint ActiveCoreRatioLimit7 = 0x60;
        public const uint ActiveCoreRatioLimit8 = 0x61;
        public const uint ActiveCoreRatioLimit9 = 0x6B;
        public const uint ActiveCoreRatioLimit10 = 0x6C;

        // core voltage mode
        public const uint CoreVoltageMode = 0x58;

        // Processor Voltage Offset
        public const uint ProcessorVoltageOffset = 0x22;
    }
}
