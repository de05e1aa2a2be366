/*
 * EncodingManager offers two reversible text encodings through one shared instance. One is a hex
 * form with two lowercase digits per character, limited to character codes 0-255. The other is
 * Base64 over UTF-8 bytes, which works for any text. Null or empty input gives "" everywhere, and
 * the decoders also return "" when parsing fails.
 */
using zenraVio.Diagnostics;
using System;
using System.Linq;
using System.Text;

namespace zenraVio.Encoding
{
    /// <summary>
    /// Manages the encoding operations
    /// </summary>
    public class EncodingManager
    {
        #region Constructor
        private static EncodingManager m_Instance;

        public static EncodingManager Instance
        {
            get { return m_Instance; }
        }

        static EncodingManager()
        {
            m_Instance = new EncodingManager();
        }
        #endregion Constructor

        #region ConvertTextToHexadecimalText
        /// <summary>
        /// Each character becomes two lowercase hex digits of its code, so "Hi" gives "4869".
        /// Convert.ToByte(char) throws OverflowException for codes above 255, and nothing here
        /// catches it.
        /// </summary>
        public string ConvertTextToHexadecimalText(string strText)
        {
            if (String.IsNullOrEmpty(strText))
                return "";

            char[] chTextData = strText.ToCharArray();

            if (chTextData == null)
                return "";

            if (chTextData.Length == 0)
                return "";

            byte b;

            StringBuilder sb = new StringBuilder();
            foreach (char ch in chTextData)
            {
                b = Convert.ToByte(ch);
                sb.AppendFormat("{0:x2}", b);
            }

            return sb.ToString();
        }
        #endregion ConvertTextToHexadecimalText

        #region ConvertHexadecimalTextToText
        public string ConvertHexadecimalTextToText(string strHexadecimalText)
        {
            if (String.IsNullOrEmpty(strHexadecimalText))
                return "";

            char[] chTextData = strHexadecimalText.ToCharArray();

            if (chTextData == null)
                return "";

            if (chTextData.Length == 0)
                return "";

            byte b;

            StringBuilder sb = new StringBuilder();

            string strSub = "";

            // Digits are read in pairs, and an odd trailing digit is ignored, so "486" gives "H".
            // Any invalid pair makes the whole result "".
            for (int i = 0; i < (chTextData.Length - 1); i += 2)
            {
                strSub = chTextData[i] + chTextData[i + 1].ToString();

                try
                {
                    b = byte.Parse(strSub, System.Globalization.NumberStyles.HexNumber);
                }
                catch (Exception exception)
                {
                    string s = exception.Message;
                    return "";
                }

                // Each byte maps back to the character with the same code, matching the encoder.
                sb.Append((char)b);
            }

            return sb.ToString();
        }
        #endregion ConvertHexadecimalTextToText

        #region EncodeTextIntoBase64
        /// <summary>
        /// Text is turned into UTF-8 bytes before Base64, so a non-ASCII character such as "é"
        /// takes two bytes. Any exception gives "".
        /// </summary>
        public string EncodeTextAsBase64(string strText)
        {
            if (String.IsNullOrEmpty(strText))
                return "";

            try
            {
                byte[] bPassword = new byte[strText.Length];

                // encode text using base 64 (using UTF-8 type encoding)
                return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(strText));
            }
            catch (Exception)
            {
                return "";
            }
        }
        #endregion EncodeTextIntoBase64

        #region DecodeTextFromBase64
        /// <summary>
        /// Invalid Base64 throws a FormatException, which is caught and gives "". Invalid UTF-8
        /// bytes do not throw with a default UTF8Encoding; they decode to U+FFFD replacement
        /// characters.
        /// </summary>
        public string DecodeTextFromBase64(string strBase64Text)
        {
            if (String.IsNullOrEmpty(strBase64Text))
                return "";

            try
            {
                UTF8Encoding utf8Encoding = new System.Text.UTF8Encoding();

                Decoder utf8Decoder = utf8Encoding.GetDecoder();
                Byte[] bytes = Convert.FromBase64String(strBase64Text);

                // The decoder counts the characters first so the char array can be sized exactly
                // before GetChars fills it.
                int iCharCount = utf8Decoder.GetCharCount(bytes, 0, bytes.Length);

                Char[] chars = new Char[iCharCount];
                utf8Decoder.GetChars(bytes, 0, bytes.Length, chars, 0);
                return new String(chars);
            }
            catch (Exception)
            {
                return "";
            }
        }
        #endregion DecodeTextFromBase64
    }
}
