namespace CAMV2.V2_Class
{
    /// <summary>Actions run when the accent colour changes.</summary>
    public static class AccentColorActionBucket
    {
    }
}
