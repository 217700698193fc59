namespace CAMV2.V2_Class
{
    /// <summary>Tracked single actions.</summary>
    public enum SingleAction
    {
    }
}
