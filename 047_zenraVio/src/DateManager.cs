/*
 * Static helpers that parse and format dates and compute week-based expiry dates. The week
 * calculus counts days from 1970-01-01. One private helper gives a fractional week count and
 * leftover days for a date, the next subtracts two such counts and rounds or truncates the result,
 * and the expiration step turns that into a date. Every public expiration and week-count overload
 * routes through these steps, with DateTime.Now as the default generation date.
 */
using System;
using System.Globalization;

namespace zenraVio
{
    public static class DateManager
    {
        /// <summary>
        /// Custom pattern that yields text such as "Sat Feb 16 21:00:00 2008" under an English
        /// culture; the property exposes it read-only.
        /// </summary>
        static string m_strFPExpriryTimeStringDateFormat = "ddd MMM dd HH:mm:ss yyyy";
        public static string FPExpriryTimeStringDateFormat
        {
            get
            {
                return m_strFPExpriryTimeStringDateFormat;
            }
        }

        /// <summary>
        /// Parses with Culture.GlobalCultureInfo and AdjustToUniversal, which converts text
        /// carrying a zone offset to UTC. With bAdjustToUniversal the value also passes through
        /// ToUniversalTime, which shifts zone-less values from local time. Unparsable text returns
        /// the fixed date 2000-01-01; a null string raises ArgumentNullException, which is not
        /// caught here.
        /// </summary>
        public static DateTime GetDateFromString(string strDate, bool bAdjustToUniversal)
        {
            try
            {
                IFormatProvider ifp = Culture.GlobalCultureInfo;

                if (bAdjustToUniversal)
                {
                    DateTime date = DateTime.Parse(strDate, ifp, DateTimeStyles.AdjustToUniversal);

                    return date.ToUniversalTime();
                }
                else
                {
                    return DateTime.Parse(strDate, ifp, DateTimeStyles.AdjustToUniversal);
                }
            }
            catch (FormatException fe)
            {
                string strMessage = fe.Message;

                return new DateTime(2000, 1, 1);
            }
        }

        public static string GetStringFromDate(DateTime dt)
        {
            try
            {
                IFormatProvider ifp = Culture.GlobalCultureInfo;

                // The "u" pattern writes yyyy-MM-dd HH:mm:ss followed by a literal Z, e.g.
                // "2008-02-16 21:00:00Z", without converting the time zone.
                return dt.ToString("u", ifp);
            }
            catch (Exception e)
            {
                ExceptionHandler.Log(e, true);
            }
            return "";
        }

        /// <summary>
        /// Returns the date as text using a default DateTimeFormatInfo, without modifying the date contents.
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string SetDateFormat(DateTime dt)
        {
            // A new DateTimeFormatInfo does not depend on culture, so the general pattern gives
            // the same text on every machine, e.g. "02/16/2008 21:00:00".
            DateTimeFormatInfo info = new DateTimeFormatInfo();

            return dt.ToString(info);
        }

        /// <summary>
        /// In YYYY-MM-DD format e.g. 2008-02-16
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string SetDateFormatAsYYYYMMDD(DateTime dt)
        {
            string strDateResult = "";
            string strDoubleDigitNumber = "D2";

            strDateResult += dt.Year.ToString("D4");
            strDateResult += @"-";
            strDateResult += dt.Month.ToString(strDoubleDigitNumber);
            strDateResult += @"-";
            strDateResult += dt.Day.ToString(strDoubleDigitNumber);

            return strDateResult;
        }

        /// <summary>
        /// In MM/DD/YYYY HH:MM:SS format e.g. 02/16/2008 21:00:00
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string SetDateFormatAsMMDDYYYY_HHMMSS(DateTime dt)
        {
            string strDateResult = "";
            string strDoubleDigitNumber = "D2";

            strDateResult += dt.Month.ToString(strDoubleDigitNumber);
            strDateResult += @"/";
            strDateResult += dt.Day.ToString(strDoubleDigitNumber);
            strDateResult += @"/";
            strDateResult += dt.Year.ToString("D4");            // it uses four digits for years
            strDateResult += @" ";
            strDateResult += dt.Hour.ToString(strDoubleDigitNumber);
            strDateResult += @":";
            strDateResult += dt.Minute.ToString(strDoubleDigitNumber);
            strDateResult += @":";
            strDateResult += dt.Second.ToString(strDoubleDigitNumber);

            return strDateResult;
        }

        /// <summary>
        /// Weeks elapsed from 1970-01-01 until the given date; the remaining days are returned in iResidue.
        /// </summary>
        /// <param name="dtToCheck"></param>
        /// <param name="bAdjustToUniversal"></param>
        /// <param name="iResidue"></param>
        /// <returns>Number of weeks as a double</returns>
        static double GetWeeksUntilDateTimeBasedOnGalvatecWebCalculus(DateTime dtToCheck, bool bAdjustToUniversal, ref int iResidue)
        {
            iResidue = 0;

            TimeSpan tSpan = new TimeSpan();

            if (bAdjustToUniversal)
            {
                tSpan = dtToCheck.ToUniversalTime() - new DateTime(1970, 1, 1);
            }
            else
            {
                tSpan = dtToCheck - new DateTime(1970, 1, 1);
            }

            // The residue is the number of whole days since 1970-01-01 modulo 7, made non-negative
            // for earlier dates. Example: 1970-01-10 12:00 gives TotalDays 9.5, a residue of 9 % 7
            // = 2 and a return of 9.5 / 7, about 1.357 weeks.
            iResidue = Math.Abs((int)tSpan.TotalDays % 7);

            return tSpan.TotalDays / 7;
        }

        static int GetWeeksBasedOnGalvatecWebCalculusManager(DateTime dtGenerationDate, DateTime dtExpirationDate, bool bAdjustToUniversal, ref int iResidue)
        {
            iResidue = 0;

            double iWeeksUntilGenerationDate = GetWeeksUntilDateTimeBasedOnGalvatecWebCalculus(dtGenerationDate, bAdjustToUniversal, ref iResidue);
            int iResidueResult = 0;
            double dWeeksUntilExpirationDate = GetWeeksUntilDateTimeBasedOnGalvatecWebCalculus(dtExpirationDate, bAdjustToUniversal, ref iResidueResult) - iWeeksUntilGenerationDate;
            int iWeeks = (int)Math.Round(dWeeksUntilExpirationDate);

            // The difference is snapped to the nearest whole week only when it lies within
            // 0.00694444 of it; otherwise it is truncated: 3.999 gives 4, 3.5 gives 3, 1.4286
            // gives 1. The generation date's residue is returned through iResidue, and the
            // expiration date's residue is discarded.
            if (Math.Abs(iWeeks - dWeeksUntilExpirationDate) < 0.00694444)
            {
                // Weeks are based on values, and the default is to return round weeks before adding one if residue, this is especially used for tsl file protection
                return iWeeks;
            }
            else
            {
                return (int)dWeeksUntilExpirationDate;
            }
        }

        /// <summary>
        /// Returns dt1 minus dt2 in days. When rounding, Math.Round rounds halves to even (2.5
        /// gives 2, 3.5 gives 4); otherwise the value is truncated toward zero (-1.7 gives -1).
        /// </summary>
        static int GetDaysBetweenDate1AndDate2(DateTime dt1, DateTime dt2, bool bRound)
        {
            TimeSpan tSpan = new TimeSpan();

            tSpan = dt1 - dt2;

            double dDays = tSpan.TotalDays;

            if (bRound)
            {
                return (int)Math.Round(dDays);
            }
            else
            {
                return (int)dDays;
            }
        }

        static DateTime GetExpirationDateTimeBasedOnGalvatecWebCalculusManager(DateTime dtGenerationDate, DateTime dtExpirationDate, bool bAdjustToUniversal)
        {
            // Trace: generation 1970-01-03 and expiration 1970-01-13, both at midnight. The day
            // span is 10, so the residue is 3; the week count of 1 becomes 2; iResidueWeeks is 2,
            // so the result is generation plus 14 - 2 days, 1970-01-15. Subtracting that residue
            // places whole-day results after 1970 a whole number of weeks after 1970-01-01.
            int iResidueDays = GetDaysBetweenDate1AndDate2(dtExpirationDate, dtGenerationDate, true) % 7;
            int iResidueWeeks = 0;
            int iWeeks2AddToDate = GetWeeksBasedOnGalvatecWebCalculusManager(dtGenerationDate, dtExpirationDate, bAdjustToUniversal, ref iResidueWeeks);

            // If the expiration is before the generation date, the residue is zero or negative, so
            // no week is added.
            if (iResidueDays > 0)
            {
                iWeeks2AddToDate++;
            }

            if (bAdjustToUniversal)
            {
                dtExpirationDate = dtGenerationDate.ToUniversalTime().AddDays(Convert.ToDouble((iWeeks2AddToDate * 7)) - iResidueWeeks);
            }
            else
            {
                dtExpirationDate = dtGenerationDate.AddDays(Convert.ToDouble((iWeeks2AddToDate * 7)) - iResidueWeeks);
            }

            return dtExpirationDate;
        }

        public static DateTime GetExpirationDateTimeBasedOnGalvatecWebCalculus(DateTime dtExpirationDate, bool bAdjustToUniversal)
        {
            return GetExpirationDateTimeBasedOnGalvatecWebCalculus(DateTime.Now, dtExpirationDate, bAdjustToUniversal);
        }

        public static DateTime GetExpirationDateTimeBasedOnGalvatecWebCalculus(DateTime dtGenerationDate, DateTime dtExpirationDate, bool bAdjustToUniversal)
        {
            return GetExpirationDateTimeBasedOnGalvatecWebCalculusManager(dtGenerationDate, dtExpirationDate, bAdjustToUniversal);
        }

        public static DateTime GetExpirationDateTimeBasedOnGalvatecWebCalculus(int iWeeks, bool bAdjustToUniversal)
        {
            return GetExpirationDateTimeBasedOnGalvatecWebCalculus(DateTime.Now, iWeeks, bAdjustToUniversal);
        }

        /// <summary>
        /// For a positive iWeeks the span is an exact number of weeks, so the result is generation
        /// plus iWeeks weeks minus the generation residue, up to six days earlier; 4 weeks from
        /// 1970-01-03 gives 1970-01-29.
        /// </summary>
        public static DateTime GetExpirationDateTimeBasedOnGalvatecWebCalculus(DateTime dtGenerationDate, int iWeeks, bool bAdjustToUniversal)
        {
            DateTime dtExpirationDate = Convert.ToDateTime(null);

            dtExpirationDate = dtGenerationDate.AddDays(Convert.ToDouble((iWeeks * 7)));

            return GetExpirationDateTimeBasedOnGalvatecWebCalculusManager(dtGenerationDate, dtExpirationDate, bAdjustToUniversal);
        }

        /// <summary>
        /// Gives the same week count as the expiration step; with bIncludeResidualDaysAsAWeek,
        /// leftover days count as one more week, so a 10-day span gives 2 with the flag and 1
        /// without.
        /// </summary>
        public static int GetWeeksBasedOnGalvatecWebCalculus(DateTime dtGenerationDate, DateTime dtExpirationDate, bool bIncludeResidualDaysAsAWeek, bool bAdjustToUniversal)
        {
            int iWeeks = 0;
            int iResidueDays = GetDaysBetweenDate1AndDate2(dtExpirationDate, dtGenerationDate, true) % 7;
            int iResidueWeeks = 0;

            iWeeks = GetWeeksBasedOnGalvatecWebCalculusManager(dtGenerationDate, dtExpirationDate, bAdjustToUniversal, ref iResidueWeeks);

            if (bIncludeResidualDaysAsAWeek && iResidueDays > 0)
            {
                iWeeks++;
            }

            return iWeeks;
        }

        /// <summary>
        /// This method determins if the first date is major than the second
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public static bool IsDate1MajorToDate2(DateTime dt1, DateTime dt2)
        {
            // Only year, month and day are compared, so the time of day is ignored and equal dates
            // give false; 2008-02-16 23:00 is not after 2008-02-16 01:00.
            if (dt1.Year > dt2.Year)
            {
                return true;
            }
            else if (dt1.Year < dt2.Year)
            {
                return false;
            }

            if (dt1.Month > dt2.Month)
            {
                return true;
            }
            else if (dt1.Month < dt2.Month)
            {
                return false;
            }

            if (dt1.Day > dt2.Day)
            {
                return true;
            }

            return false;
        }
    }
}
