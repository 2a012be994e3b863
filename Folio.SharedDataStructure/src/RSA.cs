/*
 * Encrypts a string with RSA under the class's fixed public key and decrypts it with a private key
 * the caller passes in. Both keys are Base64 text wrapping RSA XML key markup, and the ciphertext
 * travels as Base64 with PKCS#1 v1.5 padding.
 */
using System;
using System.Text;

namespace Folio.SharedDataStructure
{
    public class RSA
    {
        private const int KeySizeInBits = 2048; // 2048-bit key size
        public const string publicKey = "";
        public static string EncryptString(string plainText)
        {
            byte[] dataToEncrypt = Encoding.UTF8.GetBytes(plainText);

            var rsa = System.Security.Cryptography.RSA.Create();
            rsa.FromXmlString(Encoding.UTF8.GetString(Convert.FromBase64String(publicKey)));


            return Convert.ToBase64String(rsa.Encrypt(dataToEncrypt, System.Security.Cryptography.RSAEncryptionPadding.Pkcs1));
        }

        public static string DecryptString(string privateKey, string encryptedData)
        {

            


            var rsa = System.Security.Cryptography.RSA.Create();
            rsa.FromXmlString(Encoding.UTF8.GetString(Convert.FromBase64String(privateKey)));

            // The padding must match the one EncryptString uses, or decryption throws.
            byte[] decryptedData = rsa.Decrypt(Convert.FromBase64String(encryptedData), System.Security.Cryptography.RSAEncryptionPadding.Pkcs1);
            return Encoding.UTF8.GetString(decryptedData);
        }
    }
}
