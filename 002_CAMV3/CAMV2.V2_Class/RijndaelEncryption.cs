namespace CAMV2.V2_Class
{
    /// <summary>Encrypts and decrypts stored strings.</summary>
    public static class RijndaelEncryption
    {
    }
}
