namespace CAMV2.V2_Class
{
    /// <summary>Calls to the CAM data API.</summary>
    public static class CAMDataAPIService
    {
    }
}
