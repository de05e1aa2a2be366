/*
 * Holds one fixed phone number mask, readable but not settable.
 */
namespace zenraVio.Contacts
{
    public static class PhoneNumbersManager
    {
        /// <summary>
        /// Nothing in the class reassigns it, so PhoneNumberMask returns this literal.
        /// </summary>
        static string m_strPhoneNumberMask = "+000 (0)00000000";
        public static string PhoneNumberMask
        {
            get { return m_strPhoneNumberMask; }
        }
    }

}
