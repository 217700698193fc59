namespace CAMV2.V2_Class
{
    /// <summary>Accounts known to this PC.</summary>
    public class SetMultipleAccounts
    {
    }
}
