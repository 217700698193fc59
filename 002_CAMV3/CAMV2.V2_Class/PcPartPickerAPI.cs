namespace CAMV2.V2_Class
{
    /// <summary>Reads a PCPartPicker list (the parts of a build) from its link.</summary>
    public static class PcPartPickerAPI
    {
    }
}
