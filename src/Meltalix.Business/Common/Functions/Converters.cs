/*
 * Decrypts Base64 text with AES in CBC mode, using a key and IV fixed in the class, and returns
 * the plaintext read as UTF-8.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Common.Functions
{
    public static class Converters
    {
        private static readonly byte[] Key = Convert.FromHexString("4d656c74616c69784556414b6c75637a3230323653796e6368726f4b6c75637a");
        private static readonly byte[] IV = Convert.FromHexString("4d656c74616c697857656b746f723136");

        public static string Decrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // DecryptCbc expects PKCS7 padding by default. Text that is not Base64 throws
                // FormatException, and a padding mismatch throws CryptographicException.
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), IV));
            }
        }
    }
}
