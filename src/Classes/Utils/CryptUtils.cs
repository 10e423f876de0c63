/*
 * Encrypts text to Base64 and back with Triple DES in ECB mode with PKCS7 padding, using the UTF-8
 * bytes of a key string as the key. DecryptText reverses EncryptText only when given the same key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DalraTra.Classes.Utils
{
    public class CryptUtils
    {
        public static string EncryptText(string input, string key)
        {
            byte[] inputArray = UTF8Encoding.UTF8.GetBytes(input);
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            // The key string's UTF-8 bytes become the key directly, so it must encode to 16 or 24
            // bytes or this assignment throws.
            tripleDES.Key = UTF8Encoding.UTF8.GetBytes(key);
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tripleDES.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
            tripleDES.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        public static string DecryptText(string input, string key)
        {
            // Input must be Base64 text; anything else makes FromBase64String throw
            // FormatException.
            byte[] inputArray = Convert.FromBase64String(input);
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = UTF8Encoding.UTF8.GetBytes(key);
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding =  PaddingMode.PKCS7;
            ICryptoTransform cTransform = tripleDES.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
            tripleDES.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);
        }
    }
}
