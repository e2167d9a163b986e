/*
 * Encrypts strings to bytes and back with Rijndael, using one static key and IV shared by both
 * directions and ISO10126 padding. Each public call builds a fresh algorithm through
 * CreateRijndael and runs the text through a CryptoStream over a MemoryStream, disposing
 * everything afterwards. Null or empty input short-circuits: text encrypts to an empty array, and
 * data decrypts to an empty string.
 */
using System.IO;
using System.Security.Cryptography;

namespace Common.Helpers
{
    public static class EncryptionHelper
    {
        /// <summary>
        /// 16 bytes, matching the 128-bit block size that Rijndael.Create uses by default.
        /// </summary>
        private static readonly byte[] Iv = new byte[16];

        /// <summary>
        /// 32 bytes, giving a 256-bit key.
        /// </summary>
        private static readonly byte[] Key = new byte[32];

        public static byte[] EncryptString(string text) => EncryptStringToBytes(text, Key, Iv);

        public static string DecryptString(byte[] data) => DecryptStringFromBytes(data, Key, Iv);

        private static byte[] EncryptStringToBytes(string text, byte[] key, byte[] iv)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new byte[0];
            }

            using (var rijndaelAlg = CreateRijndael(key, iv))
            {
                var encryptor = rijndaelAlg.CreateEncryptor(rijndaelAlg.Key, rijndaelAlg.IV);

                using (var msEncrypt = new MemoryStream())
                {
                    // The writer and crypto stream must be disposed before ToArray so the final
                    // padded block is flushed into msEncrypt.
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (var swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(text);
                    }

                    return msEncrypt.ToArray();
                }
            }
        }

        private static string DecryptStringFromBytes(byte[] ecryptedData, byte[] key, byte[] iv)
        {
            if (ecryptedData == null || ecryptedData.Length == 0)
            {
                return string.Empty;
            }

            using (var rijndaelAlg = CreateRijndael(key, iv))
            {
                var decryptor = rijndaelAlg.CreateDecryptor(rijndaelAlg.Key, rijndaelAlg.IV);

                using (var msDecrypt = new MemoryStream(ecryptedData))
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt))
                {
                    // Reading to the end pulls every block through the decryptor, which strips the
                    // padding from the last one.
                    return srDecrypt.ReadToEnd();
                }
            }
        }

        private static Rijndael CreateRijndael(byte[] key, byte[] iv)
        {
            var rijndaelAlg = Rijndael.Create();
            rijndaelAlg.Key = key;
            rijndaelAlg.IV = iv;
            // ISO10126 fills padding with random bytes plus a length byte, so encrypting the same
            // text twice can yield different bytes; decryption must use the same mode.
            rijndaelAlg.Padding = PaddingMode.ISO10126;

            return rijndaelAlg;
        }
    }
}
