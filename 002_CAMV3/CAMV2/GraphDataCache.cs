namespace CAMV2
{
    /// <summary>The hardware readings that the charts draw from, cached per update.</summary>
    public class GraphDataCache
    {
    }
}
