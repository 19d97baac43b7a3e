using System;
using System.Security.Cryptography;
using System.Text;

namespace DigiLockerApp
{
    /// <summary>
    /// AES-256-CBC with PKCS7 padding: the key is the SHA-256 and the IV the MD5 of the UTF-8 key
    /// string; ciphertext is standard Base64 and plaintext UTF-8.
    /// </summary>
    public class ClsCrypto
    {
        private readonly byte[] Key;
        private readonly byte[] IV;

        public ClsCrypto(string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            Key = SHA256.Create().ComputeHash(keyBytes);
            IV = MD5.Create().ComputeHash(keyBytes);
        }

        public string Decrypt(string cipherText)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
            }
        }
    }
}
