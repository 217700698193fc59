namespace CAMV2.V2_Class
{
    /// <summary>Chart data for periods without records.</summary>
    public static class EmptyData
    {
    }
}
