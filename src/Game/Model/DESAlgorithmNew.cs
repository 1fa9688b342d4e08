using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Game.Model
{
    /// <summary>
    /// Encrypts the password that is sent and remembered: DES with the 8-character key as key and
    /// IV, the result as Base64 text.
    /// </summary>
    public class DESAlgorithmNew
    {
        public string EncodePwd(string pwd, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(pwd);
            using (DES des = CreateDes(key))
            using (ICryptoTransform transform = des.CreateEncryptor())
            {
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Returns string.Empty for text that is not a password encoded with this key, so a
        /// damaged remembered password is simply forgotten.
        /// </summary>
        public string DecodePwd(string pwd, string key)
        {
            try
            {
                byte[] data = Convert.FromBase64String(pwd);
                using (DES des = CreateDes(key))
                using (ICryptoTransform transform = des.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (FormatException)
            {
                return string.Empty;
            }
            catch (CryptographicException)
            {
                return string.Empty;
            }
        }

        private static DES CreateDes(string key)
        {
            byte[] key_bytes = Encoding.UTF8.GetBytes(key);
            DES des = DES.Create();
            des.Key = key_bytes;
            des.IV = key_bytes;
            return des;
        }
    }
}
