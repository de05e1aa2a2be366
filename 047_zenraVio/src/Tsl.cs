/*
 * Reads a tagged text format into a description, a thumbnail and a major and minor version.
 * parseTslString scans character by character, and each '#' starts a tag whose name extractToEnd
 * reads. A name starting with "Begin" gathers the lines up to one starting with "#End"; any other
 * tag takes the rest of its line. interpretKeyToken keeps the four known tags and ignores the
 * others. The properties hold empty strings and zeros until parseTslString has run.
 */
using System;
using System.IO;
using System.Text;

namespace zenraVio
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class Tsl
    {
        public String FileContents
        {
            get { return m_strFileContents; }
        }
        public String Description
        {
            get { return m_strDescription; }
        }
        public String Thumbnail
        {
            get { return m_strThumbnail; }
        }
        public int MajorVersion
        {
            get { return m_iMajorVersion; }
        }
        public int MinorVersion
        {
            get { return m_iMinorVersion; }
        }

        private String m_strFileContents = "";
        private String m_strDescription = "";
        private String m_strThumbnail = "";
        private int m_iMajorVersion = 0;
        private int m_iMinorVersion = 0;

        public Tsl() { }

        /// <summary>
        /// Returns true when the whole text is read. Any exception, such as a non-numeric version,
        /// reaches the caller after the reader is closed.
        /// </summary>
        public bool parseTslString(String strFileContents)
        {
            m_strFileContents = strFileContents;

            StringReader sr = null;
            try
            {
                sr = new StringReader(m_strFileContents);
                int i = 0;

                while ((i = sr.Read()) > 0)
                {
                    char c = Convert.ToChar(i);
                    if (c == '#')
                    {
                        // The whitespace that ends the name is consumed. For "#MajorVersion 3",
                        // the space is read and the following ReadLine returns "3".
                        string tagName = extractToEnd(sr);
                        bool multiLine = false;

                        if (tagName.StartsWith("Begin"))
                            multiLine = true;

                        StringBuilder value = null;
                        if (!multiLine)
                            value = new StringBuilder(sr.ReadLine());
                        else
                        {
                            value = new StringBuilder(strFileContents.Length);
                            String readedLine = "";
                            bool anyLineAppended = false;
                            // For "#BeginDescription\nA\nB\n#EndDescription", the newline after
                            // the name is already consumed, so the loop reads "A" and "B" and
                            // stops at the "#End" line.
                            while ((readedLine = sr.ReadLine()) != null)
                            {
                                if (readedLine.StartsWith("#End"))
                                    break;

                                // Joins lines with "\n" without a leading one, so the example
                                // yields "A\nB".
                                if (!anyLineAppended)
                                {
                                    value.Append(readedLine);
                                    anyLineAppended = true;
                                }
                                else
                                {
                                    value.Append("\n");
                                    value.Append(readedLine);
                                }
                            }
                        }
                        interpretKeyToken(tagName, value.ToString().Trim());
                    }
                }
                return true;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                sr.Close();
            }
        }

        /// <summary>
        /// Keys are compared case-sensitively, and a repeated tag overwrites the earlier value.
        /// Returns false for an unknown key, which parseTslString ignores.
        /// </summary>
        private bool interpretKeyToken(String strKey, String strValue)
        {
            if (String.Compare(strKey, "BeginThumbnail") == 0)
            {
                m_strThumbnail = strValue;
                return true;
            }
            if (String.Compare(strKey, "BeginDescription") == 0)
            {
                m_strDescription = strValue;
                return true;
            }
            if (String.Compare(strKey, "MajorVersion") == 0)
            {
                // Convert.ToInt32 throws on non-numeric text. An empty value becomes 0.
                m_iMajorVersion = Convert.ToInt32(strValue);
                return true;
            }
            if (String.Compare(strKey, "MinorVersion") == 0)
            {
                m_iMinorVersion = Convert.ToInt32(strValue);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Leaves the reader just past the first whitespace character, or at the end of the text if
        /// none follows.
        /// </summary>
        private string extractToEnd(StringReader sr)
        {
            StringBuilder sb = new StringBuilder(5);
            int i = 0;
            while ((i = sr.Read()) > 0)
            {
                char c = Convert.ToChar(i);
                if (Char.IsWhiteSpace(c))
                    return sb.ToString();
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
