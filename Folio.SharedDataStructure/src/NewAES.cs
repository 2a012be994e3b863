/*
 * Encrypts strings with AES into Base64 text and decrypts them back, through one shared instance.
 * The four string-level methods hash a key string, either the shared global key or one the caller
 * supplies, and hash the shared global IV string, then pass the raw bytes to the byte-level
 * encrypt or decrypt method. Text from an EncryptString_AES overload decrypts only with the
 * DecryptString_AES overload that derives the same key. Empty input gives an empty string and
 * never reaches the byte-level methods, which reject it.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Folio.SharedDataStructure
{
    public class NewAES
    {
        private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();
        private static NewAES _instance;
        /// <summary>
        /// Creates the shared instance on first read; the setter lets callers replace it, and after
        /// setting null the next read creates a new one.
        /// </summary>
        public static NewAES Instance
        {
            get
            {
                // If the instance doesn't exist, create it
                if (_instance == null)
                {
                    _instance = new NewAES();
                }
                return _instance;
            }
            set => _instance = value;
        }
        /// <summary>
        /// Protected, so outside code reaches the class through Instance while subclasses can still
        /// construct it.
        /// </summary>
        protected NewAES()
        {
        }

        /// <summary>
        /// Returns raw ciphertext bytes. Null or empty text, key or IV throws
        /// ArgumentNullException, so callers whose text may be empty go through EncryptString_AES.
        /// </summary>
        public byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
        {
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException(nameof(plainText));
            }
            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException(nameof(Key));
            }
            if (IV == null || IV.Length == 0)
            {
                throw new ArgumentNullException(nameof(IV));
            }

            byte[] encrypted;
            // This fresh Aes object receives only the key and IV; its mode and padding stay at the
            // .NET defaults, CBC and PKCS7, the same values the string-level methods set.
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;
                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (var msEncrypt = new System.IO.MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer flushes the UTF-8 text and closes the CryptoStream,
                        // which writes the final padded block.
                        using (System.IO.StreamWriter swEncrypt = new System.IO.StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
                        // Read only after the writer is disposed; reading earlier would leave out
                        // the last block.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }



            return encrypted;
        }

        public string EncryptString_AES(string plainText)
        {
            string b;
            // Empty text returns "" here because the byte-level method would throw on it.
            if (string.IsNullOrEmpty(plainText))
            {
                return "";
            }
            using (var aes = Aes.Create())
            {
                // The key hash must be 16, 24 or 32 bytes and the IV hash 16 bytes, or assigning
                // Key or IV throws.
                var keyHash256 = SharedDataStructures.sha256.ComputeHash(Encoding.UTF8.GetBytes(SharedDataStructures.newAESglobalKey));
                var ivHash256 = SharedDataStructures.md5.ComputeHash(Encoding.UTF8.GetBytes(SharedDataStructures.newAESglobalIV));
                aes.KeySize = 128;
                aes.BlockSize = 128;
                // Assigning Key resets KeySize to the length of the key itself, so the size set
                // just above is replaced by the hash length.
                aes.Key = keyHash256;
                aes.IV = ivHash256;

                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                b = Convert.ToBase64String(EncryptStringToBytes_Aes(plainText, aes.Key, aes.IV));
            };
            return b;
        }

        /// <summary>
        /// Hashes customKey for the key, while the IV still comes from the global IV string; only
        /// DecryptString_AES with the same customKey reverses the result.
        /// </summary>
        public string EncryptString_AES(string plainText, string customKey)
        {
            string b;
            if (string.IsNullOrEmpty(plainText))
            {
                return "";
            }
            using (var aes = Aes.Create())
            {
                var keyHash256 = SharedDataStructures.sha256.ComputeHash(Encoding.UTF8.GetBytes(customKey));
                var ivHash256 = SharedDataStructures.md5.ComputeHash(Encoding.UTF8.GetBytes(SharedDataStructures.newAESglobalIV));
                aes.KeySize = 128;
                aes.BlockSize = 128;
                aes.Key = keyHash256;
                aes.IV = ivHash256;

                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                b = Convert.ToBase64String(EncryptStringToBytes_Aes(plainText, aes.Key, aes.IV));
            };
            return b;
        }

        /// <summary>
        /// Reverses EncryptStringToBytes_Aes. A wrong key or tampered bytes usually fail the
        /// padding check and throw CryptographicException.
        /// </summary>
        public string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException(nameof(cipherText));
            }
            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException(nameof(Key));
            }
            if (IV == null || IV.Length == 0)
            {
                throw new ArgumentNullException(nameof(IV));
            }

            // Declare the string used to hold
            // the decrypted text.
            string? plaintext = null;

            // Create an Aes object
            // with the specified key and IV.
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;
                // Create a decryptor to perform the stream transform.
                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (var msDecrypt = new System.IO.MemoryStream(cipherText))
                {
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // StreamReader decodes UTF-8 by default, matching the writer used on the
                        // encrypt side.
                        using (var srDecrypt = new System.IO.StreamReader(csDecrypt))
                        {

                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }



            return plaintext;
        }
        /// <summary>
        /// Expects Base64 text from EncryptString_AES(string); text that is not Base64 throws
        /// FormatException at the conversion.
        /// </summary>
        public string DecryptString_AES(string cipherText)
        {
            string b;
            if (string.IsNullOrEmpty(cipherText))
            {
                return "";
            }
            using (var aes = Aes.Create())
            {
                var keyHash256 = SharedDataStructures.sha256.ComputeHash(Encoding.UTF8.GetBytes(SharedDataStructures.newAESglobalKey));
                var ivHash256 = SharedDataStructures.md5.ComputeHash(Encoding.UTF8.GetBytes(SharedDataStructures.newAESglobalIV));
                aes.KeySize = 128;
                aes.BlockSize = 128;
                aes.Key = keyHash256;
                aes.IV = ivHash256;

                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                var cipherTextBits = Convert.FromBase64String(cipherText);
                // Decrypts through Instance rather than this object, so a replaced Instance does
                // the work.
                b = Instance.DecryptStringFromBytes_Aes(cipherTextBits, aes.Key, aes.IV);
            }

            return b;
        }


        /// <summary>
        /// Counterpart of EncryptString_AES(string, string); customKey must equal the one used to
        /// encrypt.
        /// </summary>
        public string DecryptString_AES(string cipherText, string customKey)
        {
            string b;
            if (string.IsNullOrEmpty(cipherText))
            {
                return "";
            }
            using (var aes = Aes.Create())
            {
                var keyHash256 = SharedDataStructures.sha256.ComputeHash(Encoding.UTF8.GetBytes(customKey));
                var ivHash256 = SharedDataStructures.md5.ComputeHash(Encoding.UTF8.GetBytes(SharedDataStructures.newAESglobalIV));
                aes.KeySize = 128;
                aes.BlockSize = 128;
                aes.Key = keyHash256;
                aes.IV = ivHash256;

                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                var cipherTextBits = Convert.FromBase64String(cipherText);
                b = Instance.DecryptStringFromBytes_Aes(cipherTextBits, aes.Key, aes.IV);
            }

            return b;
        }
    }
}
