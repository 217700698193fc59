using System;

namespace CAMV2.V2_Class
{
    /// <summary>Encrypts and decrypts stored strings (the remembered password), as Base64 of StringCipher's Rijndael bytes.</summary>
    public static class RijndaelEncryption
    {
        private const string PassPhrase = "CAMV2.LoginWindowRoot";

        public static string Encrypt(string plainText)
        {
            // Null input is encrypted as an empty string.
            return Convert.ToBase64String(StringCipher.Encrypt(plainText ?? string.Empty, PassPhrase));
        }

        public static string Decrypt(string cipherText)
        {
            // Null or empty input returns empty without decrypting; text that is not Base64 throws
            // FormatException.
            return string.IsNullOrEmpty(cipherText) ? string.Empty : StringCipher.Decrypt(Convert.FromBase64String(cipherText), PassPhrase);
        }
    }
}
