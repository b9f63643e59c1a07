/*
 * Encrypts and decrypts strings with a password. Each call derives a 128-bit key from the password
 * and a random 16-byte salt through Rfc2898DeriveBytes with 1000 iterations, then encrypts with a
 * 128-bit-block Rijndael cipher in CBC mode with PKCS7 padding. The result is Base64 of the salt,
 * IV and ciphertext joined in that order. Decrypt reverses this by splitting that layout, so both
 * methods must keep the same sizes and order.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ixbenex.Helpers
{
    public class StringCipherHelper
    {
        /// <summary>
        /// Keysize is in bits and sets both the block size and the derived key length. Keysize / 8
        /// = 16 bytes is also the salt and IV length that Decrypt uses to slice its input.
        /// </summary>
        private const int Keysize = 128;
        // This constant determines the number of iterations for the password bytes generation function.
        private const int DerivationIterations = 1000;

        //Encrypt
        public string Encrypt(string _plainText, string _encryptionKey)
        {
            var saltStringBytes = Generate128BitsOfRandomEntropy();
            var ivStringBytes = Generate128BitsOfRandomEntropy();
            var plainTextBytes = Encoding.UTF8.GetBytes(_plainText);

            using var password = new Rfc2898DeriveBytes(_encryptionKey, saltStringBytes, DerivationIterations);
            var keyBytes = password.GetBytes(Keysize / 8);
            using var symmetricKey = new RijndaelManaged();
            symmetricKey.BlockSize = Keysize;
            symmetricKey.Mode = CipherMode.CBC;
            symmetricKey.Padding = PaddingMode.PKCS7;
            using var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes);
            using var memoryStream = new MemoryStream();
            using var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            cryptoStream.FlushFinalBlock();
            // The output layout is salt (bytes 0 to 15), IV (16 to 31), then ciphertext. For a
            // 5-byte UTF-8 input, PKCS7 pads to one 16-byte block, giving 48 bytes and a
            // 64-character Base64 string.
            var cipherTextBytes = saltStringBytes.Concat(ivStringBytes).ToArray().Concat(memoryStream.ToArray()).ToArray();
            memoryStream.Close();
            cryptoStream.Close();

            return Convert.ToBase64String(cipherTextBytes);
        }

        //Decrypt
        public string Decrypt(string _cipherText, string _encryptionKey)
        {
            var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(_cipherText);
            // The first 16 bytes are the salt, the next 16 the IV, and the rest the ciphertext. A
            // different password or salt derives a different key, which leads to a padding error
            // or wrong text.
            var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
            var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
            var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize/8)*2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize/8)*2)).ToArray();
            using var password = new Rfc2898DeriveBytes(_encryptionKey, saltStringBytes, DerivationIterations);
            var keyBytes = password.GetBytes(Keysize / 8);
            using var symmetricKey = new RijndaelManaged();
            symmetricKey.BlockSize = Keysize;
            symmetricKey.Mode = CipherMode.CBC;
            symmetricKey.Padding = PaddingMode.PKCS7;
            using var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes);
            using var memoryStream = new MemoryStream(cipherTextBytes);
            using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // The buffer is sized to the ciphertext length, which under PKCS7 is never smaller
            // than the plaintext. Only decryptedByteCount bytes are turned back into text.
            var plainTextBytes = new byte[cipherTextBytes.Length];
            var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
            memoryStream.Close();
            cryptoStream.Close();
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        }

        private static byte[] Generate128BitsOfRandomEntropy()
        {
            var randomBytes = new byte[16]; // 16 Bytes will give us 128 bits.
            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                // Fill the array with cryptographically secure random bytes.
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }
    }
}
