/*
 * Computes the MD5 hash of a string's UTF-8 bytes and returns it as text.
 */
using System.Text;
using System.Security.Cryptography;

namespace BralaVio.FightCorpse.Utils
{
    public class MD5Helper
    {
        #region Fields

        #endregion
        #region Constructors
        public MD5Helper()
        {

        }
        #endregion
        #region Properties
        #endregion
        #region Methods
        public static string GetMD5(string myString)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] fromData = System.Text.Encoding.UTF8.GetBytes(myString);
            byte[] targetData = md5.ComputeHash(fromData);
            string byte2String = string.Empty;

            for (int i = 0; i < targetData.Length; i++)
            {
                // Each of the 16 hash bytes becomes two lowercase hex digits, giving a
                // 32-character string.
                byte2String += targetData[i].ToString("x2");
            }

            return byte2String;
        }
        #endregion
    }
}
