using System;
using System.Security.Cryptography;
using System.Text;

namespace Any.Helper
{
    /// <summary>
    /// Hashes and the 3DES decryption of stored secrets.
    /// </summary>
    public static class SecurityHelper
    {
        /// <summary>
        /// The framework's own 3DES key, for the secrets it ships encrypted.
        /// </summary>
        public static string DESKey
        {
            get { return "PLACEHOLDER_DES_KEY"; }
        }

        /// <summary>
        /// The MD5 of the text's UTF-8 bytes as 32 lower-case hex digits.
        /// </summary>
        public static string GetMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
            }
        }

        /// <summary>
        /// Decrypts base64 text made with 3DES (ECB, PKCS7) under the MD5 of the key's UTF-8 bytes,
        /// and reads the result as UTF-8. Text that is not such a cipher throws.
        /// </summary>
        public static string Get3DESDecrypt(string cipherText, string key)
        {
            using (MD5 md5 = MD5.Create())
            using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
            {
                des.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                byte[] data = Convert.FromBase64String(cipherText ?? string.Empty);
                using (ICryptoTransform decryptor = des.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
    }
}
