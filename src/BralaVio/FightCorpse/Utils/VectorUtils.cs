/*
 * Turns text like "1.5,0,2" into a Vector3, reading numbers with the invariant culture so a dot is
 * the decimal mark. Null or empty text gives zero, and parts past the third are ignored.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Utils
{
    public class VectorUtils
    {
        /// <summary>
        /// "x,y,z" 转 Vector3，缺的分量为 0
        /// </summary>
        public static Vector3 String2Vet3(string str)
        {
            float[] v = new float[3];
            string[] arr = string.IsNullOrEmpty(str) ? new string[0] : str.Split(',');
            for (int i = 0; i < arr.Length && i < 3; i++)
            {
                v[i] = float.Parse(arr[i], System.Globalization.CultureInfo.InvariantCulture);
            }
            return new Vector3(v[0], v[1], v[2]);
        }
    }
}
