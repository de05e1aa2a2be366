/*
 * Builds two text values at run time from byte data and arithmetic instead of string literals.
 * GetName turns a byte array into ASCII text, and GetBuild joins a second ASCII-decoded value with
 * a number built from two square roots.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace zenraVio.Security
{
    //--------------------------------
    public class galvatecMASBuild
    {
        //--------------------------------
        private galvatecMASBuild()
        {
        }

        /// <summary>
        /// To Get the Driver Name without using a Constant
        /// </summary>
        //--------------------------------
        public static string GetName()
        {
            byte[] arName = { 0x68, 0x73, 0x62, 0x6D, 0x61, 0x73, 0x63, 0x6F, 0x6D, 0x30, 0x30 };
            ASCIIEncoding ascEnc = new ASCIIEncoding();
            // ASCII decoding maps each byte to one character, so the result has as many characters
            // as the array has bytes.
            return ascEnc.GetString(arName);
        }

        /// <summary>
        /// To Get the Driver Build Licence without using a Constant
        /// </summary>
        //--------------------------------
        private static string GetGalvatecLocalizedId()
        {
            byte[] arLaId = { 0x58, 0x58, 0x58, 0x58 };
            ASCIIEncoding ascEnc = new ASCIIEncoding();
            return ascEnc.GetString(arLaId);
        }
        //--------------------------------
        private static int GetGalvatecBuildNumber()
        {
            // Each literal is a perfect square, so both roots are whole numbers and ToString
            // writes only digits, with no decimal separator.
            double dSquareRootOf86 = Math.Sqrt(7396);
            double dSquareRootOf99 = Math.Sqrt(9801);

            // The two digit strings are joined, not added, and the joined digits are parsed back
            // as one integer.
            return Convert.ToInt32(dSquareRootOf86.ToString() +
                dSquareRootOf99.ToString());
        }
        //--------------------------------
        public static string GetBuild()
        {
            // The number is appended as text after the decoded value, with no separator between
            // them.
            return GetGalvatecLocalizedId() +
                    GetGalvatecBuildNumber().ToString();
        }
    }
}
