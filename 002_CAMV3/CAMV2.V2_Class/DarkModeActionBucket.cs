namespace CAMV2.V2_Class
{
    /// <summary>Actions run when dark mode is switched.</summary>
    public static class DarkModeActionBucket
    {
    }
}
