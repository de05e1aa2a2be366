using System;
using System.Text;

namespace meldaVex.Utilities
{
    public class Build
    {
        /// <summary>
        /// Only static members are exposed, so instances are never created.
        /// </summary>
        private Build() { }

        public static string getName()
        {
            byte[] tab = { 0x64, 0x65, 0x6C, 0x76, 0x6F, 0x72 };
            return new ASCIIEncoding().GetString(tab);
        }

        /// <summary>
        /// Delegates to getName, so any change to the current name also changes the old one.
        /// </summary>
        public static string getOldName()
        {
            return getName();
        }

        private static string getHsbLocalizedId()
        {
            byte[] tab = { 0x6B, 0x61, 0x6B, 0x73 };
            return new ASCIIEncoding().GetString(tab);
        }

        private static string getOldHsbLocalizedId()
        {
            byte[] tab = { 0x73, 0x65, 0x62, 0x76 };
            return new ASCIIEncoding().GetString(tab);
        }

        private static int getHsbBuildNumber()
        {
            var number = Math.Sqrt(7396);
            var number1 = Math.Sqrt(9801);
            // The two roots are joined as decimal text, not added. If either root were not a whole
            // number, its text would hold a decimal separator and Convert.ToInt32 would throw.
            return Convert.ToInt32(number.ToString() + number1.ToString());
        }

        private static int getOldHsbBuildNumber()
        {
            return getHsbBuildNumber();
        }

        public static string getBuild()
        {
            return getHsbLocalizedId() + getHsbBuildNumber().ToString();
        }

        public static string getOldBuild()
        {
            return getOldHsbLocalizedId() + getOldHsbBuildNumber().ToString();
        }
    }
}
