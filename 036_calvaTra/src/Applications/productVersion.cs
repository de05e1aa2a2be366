/*
 * Describes a product version record. Most of its members are plain properties, but the creation
 * date is kept as a DateTime and parsed from strings in two ways. The creationDate setter sends
 * exact "dd-mm-yy" strings to a manual splitter that places the year in the 2000s, and gives any
 * other string to DateTime.TryParse. When parsing fails the date falls back to DateTime.MinValue.
 * GetId reads _id as hexadecimal.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace calvaTra.Applications
{
    public class productVersion
    {
        public string _id { get; set; }
    
        public string name { get; set; }
    
        public string internalVersion { get; set; }
    
        public bool restricted { get; set; }
    
        public string description { get; set; }
        
        public string displayName { get; set; }
        
        public bool released { get; set; }
    
        public bool supports64Bit { get; set; }

        public bool needsAdminRights { get; set; }

        public string creationDate 
        { 
            get
            {
                // The short date is formatted with the current culture, so an unset date shows
                // DateTime.MinValue, for example 01/01/0001.
                return m_dtCreationDate.ToShortDateString();
            }
        
            set
            {
                // A null or empty value leaves the previously stored date unchanged.
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                // The regex has no anchors, so the length check of 8 is what makes the whole value
                // match, as in "05-03-21".
                Regex rx = new Regex(@"\d\d-\d\d-\d\d");
                if ((rx.IsMatch(value) == true) && value.Length == 8)
                {
                    m_dtCreationDate = GetDateFromStringDateWithHyphenSeparator(value);
                    return;
                }

                try
                {
                    // If TryParse fails it sets the field to DateTime.MinValue, which overwrites
                    // any earlier date.
                    DateTime.TryParse(value, out m_dtCreationDate);
                }
                catch (Exception exc)
                {
                    Console.WriteLine("Date is not in valid format. Error = " + exc.ToString());
                    m_dtCreationDate = Convert.ToDateTime(null);
                }
            }
        }

        public bool isOld { get; set; }

        public bool preferLightSetup { get; set; }

        public bool includeCompanyDirectory { get; set; }

        public bool hasNewARXDirectoryNameFormat { get; set; }

        public bool requiresPassword { get; set; }

        public bool usesBundle { get; set; }

        /// <summary>
        /// For example, "1A" gives 26, while a null id, a non-hex id or an overflowing id gives -1.
        /// </summary>
        public Int32 GetId()
        {
            try
            {
                return Int32.Parse(_id, System.Globalization.NumberStyles.HexNumber);
            }

            catch (Exception) 
            {
                return -1;
            }
        }

        public DateTime GetCreationDate()
        {
            return m_dtCreationDate;
        }

        /// <summary>
        /// The tokens are read as day-month-year, so "05-03-21" gives 5 March 2021. A bad token or
        /// an impossible date such as "31-02-21" returns DateTime.MinValue.
        /// </summary>
        private DateTime GetDateFromStringDateWithHyphenSeparator(string strDate)
        {
            DateTime dtDate = Convert.ToDateTime(null);

            if (String.IsNullOrEmpty(strDate))
            {
                return dtDate;
            }

            string[] strTokens = strDate.Split('-');
            if (strTokens == null || strTokens.Length < 3)
            {
                return dtDate;
            }

            Int32 iYear = 0;
            Int32 iMonth = 0;
            Int32 iDay = 0;

            try
            {
                iYear = Convert.ToInt32(strTokens[2]);
            }
            catch (Exception)
            {
                return dtDate;
            }

            // A two-digit year is always mapped into the range 2000 to 2099.
            iYear += 2000;

            try
            {
                iMonth = Convert.ToInt32(strTokens[1]);
            }
            catch (Exception)
            {
                return dtDate;
            }

            try
            {
                iDay = Convert.ToInt32(strTokens[0]);
            }
            catch (Exception)
            {
                return dtDate;
            }

            try
            {
                dtDate = new DateTime(iYear, iMonth, iDay);
            }
            catch (Exception exc)
            {
                exc.ToString();
                return Convert.ToDateTime(null);
            }

            return dtDate;
        }

        /// <summary>
        /// The date starts as DateTime.MinValue, and both the getter and GetCreationDate report
        /// that value until a date is parsed.
        /// </summary>
        private DateTime m_dtCreationDate = Convert.ToDateTime(null);
    }
}
