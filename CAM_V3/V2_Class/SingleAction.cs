namespace CAMV2.V2_Class
{
    /// <summary>Tracked single actions (indexes into CAMTrackerHelper.AllSingleAction).</summary>
    public enum SingleAction
    {
        DarkMode = 6
    }
}
