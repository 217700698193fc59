using CAMV2.Hardware.Detect;

namespace CAMV2.V2_Class
{
    /// <summary>The account signed in on this PC and its cloud container.</summary>
    public class SetMultipleAccounts
    {
        public static readonly SetMultipleAccounts Default = new SetMultipleAccounts();

        /// <summary>Blob container of the signed-in account.</summary>
        public string AzureContainer
        {
            get { return AzureCloud.ReName(LoginAccountAPI.Account); }
        }
    }
}
