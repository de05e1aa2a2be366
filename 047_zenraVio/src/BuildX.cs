/*
 * Has the same shape as Build: a name and an id decoded from ASCII byte arrays, and a build number
 * made from joined square roots. GetBuild returns the id followed by that number.
 */
using System;
using System.Text;

namespace zenraVio
{
    /// <summary>
    /// This class checks to see if the "galvatec_Build" setting in your Autocad
    /// is set to Internal and Beta...
    /// </summary>
    public class BuildX
    {
        private BuildX()
        {            
        }
        public static string GetName() { return ((new System.Text.ASCIIEncoding()).GetString(new byte[] { 104, 115, 98, 70, 84, 80, 83, 117, 112, 112, 111, 114, 116 })); }

        private static string GetGalvatecLocalizedId() { return ((new System.Text.ASCIIEncoding()).GetString(new byte[] { 75, 97, 107, 115 })); }

        private static int GetGalvatecBuildNumber() 
        {
            int iGalvatecKeyCode1 = Convert.ToInt32(System.Math.Sqrt(400)); 
            int iUserKeyCode2 = Convert.ToInt32(System.Math.Sqrt(289));
            int iUserKeyCode3 = Convert.ToInt32(System.Math.Sqrt(6561));
            int iUserKeyCode3a = Convert.ToInt32(System.Math.Sqrt(00004));
            // The literal "0" is placed before the last root's digits. Convert.ToInt32 throws
            // OverflowException if the joined digits exceed the int range.
            return (Convert.ToInt32(iGalvatecKeyCode1.ToString() + iUserKeyCode2.ToString() + iUserKeyCode3.ToString() + "0" + iUserKeyCode3a.ToString()));
        }

        private static int GetOldGalvatecBuildNumber()
        {
            return (GetGalvatecBuildNumber());
        }

        public static string GetBuild() 
        {
            return (GetGalvatecLocalizedId() + GetGalvatecBuildNumber().ToString()); 
        }
    }
}
