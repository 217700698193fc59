namespace CAMV2.V2_Class
{
    /// <summary>Turns graph records into chart data.</summary>
    public static class TransferRecordAndData
    {
    }
}
