using System;
using System.Security.Cryptography;

namespace Heroes.Client.Network.Hs
{
    /// <summary>
    /// Encrypts a frame body with AES (CBC, PKCS7) under the session key; the random IV leads the
    /// encrypted bytes.
    /// </summary>
    internal static class HsEncryptor
    {
        public static byte[] EncryptMessage(byte[] key, byte[] message)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                var encrypted = aes.EncryptCbc(message, aes.IV);
                var result = new byte[aes.IV.Length + encrypted.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                Buffer.BlockCopy(encrypted, 0, result, aes.IV.Length, encrypted.Length);
                return result;
            }
        }

        public static byte[] DecryptMessage(byte[] key, byte[] message)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                var ivLength = aes.BlockSize / 8;
                return aes.DecryptCbc(new ReadOnlySpan<byte>(message, ivLength, message.Length - ivLength),
                    new ReadOnlySpan<byte>(message, 0, ivLength));
            }
        }
    }
}
