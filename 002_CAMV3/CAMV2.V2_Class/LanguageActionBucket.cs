namespace CAMV2.V2_Class
{
    /// <summary>Actions run when the language changes.</summary>
    public static class LanguageActionBucket
    {
    }
}
