namespace CAMV2.V2_Class
{
    /// <summary>Chart data and PC pictures read from the cloud account.</summary>
    public static class GetCloudData
    {
    }
}
