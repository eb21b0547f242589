using System;
using System.Security.Cryptography;

namespace nonstopCommon.Util
{
    /// <summary>
    /// AES (CBC, PKCS7) over a byte range, as the template data file's format needs: each file
    /// carries its own random key and IV.
    /// </summary>
    public static class CryptoAES
    {
        public static void CreateKeyIV(out byte[] bufKey, out byte[] bufIV)
        {
            using (Aes aes = Aes.Create())
            {
                aes.GenerateKey();
                aes.GenerateIV();
                bufKey = aes.Key;
                bufIV = aes.IV;
            }
        }

        public static byte[] Encrypt(ref byte[] bufSrc, int nOffset, int nCount, byte[] bufKey, byte[] bufIV)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(bufKey, bufIV))
            {
                return encryptor.TransformFinalBlock(bufSrc, nOffset, nCount);
            }
        }

        /// <summary>
        /// Returns null when the key, IV or data don't decrypt.
        /// </summary>
        public static byte[] Decrypt(ref byte[] bufSrc, int nOffset, int nCount, byte[] bufKey, byte[] bufIV)
        {
            try
            {
                using (Aes aes = Aes.Create())
                using (ICryptoTransform decryptor = aes.CreateDecryptor(bufKey, bufIV))
                {
                    return decryptor.TransformFinalBlock(bufSrc, nOffset, nCount);
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
