/*
 * Runs bytes through an AES decryptor in memory: AESDecryptBytes builds the cipher with create,
 * then transform writes the whole input through a CryptoStream and returns the output.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// Decrypts stored files: AES-256 (CBC) whose key and IV are derived from a password and salt
    /// (PBKDF2, 1000 rounds).
    /// </summary>
    public static class AESEncryption
    {
        /// <summary>Salt of the stored files (setting Encryption:SaltBase64).</summary>
        public static byte[] saltBytes = Convert.FromBase64String(SharedDataStructures.AppSettings["Encryption:SaltBase64"] ?? "");

        private static Aes create(byte[] passwordBytes, byte[] salt)
        {
            var aes = Aes.Create();
            aes.KeySize = 256;
            aes.BlockSize = 128;
            using (var key = new Rfc2898DeriveBytes(passwordBytes, salt, 1000))
            {
                // Key and IV come from one PBKDF2 stream in order: the first 32 bytes (256/8) form
                // the key, the next 16 (128/8) the IV.
                aes.Key = key.GetBytes(aes.KeySize / 8);
                aes.IV = key.GetBytes(aes.BlockSize / 8);
            }
            aes.Mode = CipherMode.CBC;
            return aes;
        }

        private static byte[] transform(byte[] data, ICryptoTransform transform)
        {
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                }
                // ms is read only after the CryptoStream is disposed, which flushes the final
                // block into it.
                return ms.ToArray();
            }
        }

        public static byte[] AESDecryptBytes(byte[] bytesToBeDecrypted, byte[] passwordBytes, byte[] salt)
        {
            using (var aes = create(passwordBytes, salt))
            {
                return transform(bytesToBeDecrypted, aes.CreateDecryptor());
            }
        }
    }
}
