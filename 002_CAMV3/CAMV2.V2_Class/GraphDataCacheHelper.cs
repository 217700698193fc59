namespace CAMV2.V2_Class
{
    /// <summary>Copies of a GraphDataCache.</summary>
    public static class GraphDataCacheHelper
    {
    }
}
