/*
 * Holds the name and versions of one tagged text file and shows them in a property grid, comparing
 * the version recorded in a drawing with the newest version found on disk. The constructor gives
 * six properties their display names and marks them translatable and read-only. SearchUpdatedFiles
 * passes each file whose name matches FileName to GetTagsTslFile. That method reads the file's
 * header tags and keeps the description, full path and thumbnail line offset only from the file
 * with the highest major/minor pair. getThumbnailCode then reopens that file, skips to the stored
 * offset and decodes the thumbnail text, caching the bitmap.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.IO;
using zenraVio;
using Property = zenraVio.Property;

namespace gartaNix.belviTor 
{
    public class TslInfo : Property.galvatecCustomizeProperties 
    {
        string m_strFileName = "";
        string m_strFullName = "";
        string m_strDescription = "";
        /// <summary>
        /// The "New" pair holds the highest version adopted from disk; it starts at 0.0, so a file
        /// must have a higher version than that to be adopted.
        /// </summary>
        int m_iNewMajorVersion;
        int m_iNewMinorVersion;
        int m_iCurrentMajorVersion;
        int m_iCurrentMinorVersion;
        long m_lImagePosition;     // number of lines before the thumbnail data
        /// <summary>
        /// Holds the decoded thumbnail; it stays null until a decode succeeds.
        /// </summary>
        System.Drawing.Bitmap m_thumbnail;

        public TslInfo()
        {
            SetUpForUi();
        }

        /// <summary>
        /// Each key is the name of a public property below; the bar-wrapped display names are
        /// flagged for translation and the properties for read-only display.
        /// </summary>
        private void SetUpForUi()
        {
            Property.CustomPropertyAttributes propertyAttributes;

            propertyAttributes = GetCustomPropertyAttributes("FileName");
            propertyAttributes.DisplayName = "|File Name|";
            propertyAttributes.Translate = true;
            propertyAttributes.ReadOnlyAttributte = true;

            propertyAttributes = GetCustomPropertyAttributes("FullName");
            propertyAttributes.DisplayName = "|Full Name|";
            propertyAttributes.Translate = true;
            propertyAttributes.ReadOnlyAttributte = true;

            propertyAttributes = GetCustomPropertyAttributes("NewMajorVersion");
            propertyAttributes.DisplayName = "|New Major Version|";
            propertyAttributes.Translate = true;
            propertyAttributes.ReadOnlyAttributte = true;

            propertyAttributes = GetCustomPropertyAttributes("NewMinorVersion");
            propertyAttributes.DisplayName = "|New Minor Version|";
            propertyAttributes.Translate = true;
            propertyAttributes.ReadOnlyAttributte = true;

            propertyAttributes = GetCustomPropertyAttributes("MajorVersion");
            propertyAttributes.DisplayName = "|Major Version|";
            propertyAttributes.Translate = true;
            propertyAttributes.ReadOnlyAttributte = true;

            propertyAttributes = GetCustomPropertyAttributes("MinorVersion");
            propertyAttributes.DisplayName = "|Minor Version|";
            propertyAttributes.Translate = true;
            propertyAttributes.ReadOnlyAttributte = true;
        }

        [Category("General"), ReadOnly(true)]
        public string FileName
        {
            set { m_strFileName = value; }
            get { return m_strFileName; }
        }

        [Category("General"), ReadOnly(true)]
        public string FullName
        {
            set { m_strFullName = value; }
            get { return m_strFullName; }
        }

        [Category("New Version"), ReadOnly(true)]
        public int NewMajorVersion
        {
            set { m_iNewMajorVersion = value; }
            get { return m_iNewMajorVersion; }
        }

        [Category("New Version"), ReadOnly(true)]
        public int NewMinorVersion
        {
            set { m_iNewMinorVersion = value; }
            get { return m_iNewMinorVersion; }
        }

        [Category("Current Version"), ReadOnly(true)]
        public int MajorVersion
        {
            set { m_iCurrentMajorVersion = value; }
            get { return m_iCurrentMajorVersion; }
        }

        [Category("Current Version"), ReadOnly(true)]
        public int MinorVersion
        {
            set { m_iCurrentMinorVersion = value; }
            get { return m_iCurrentMinorVersion; }
        }

        public void setFileName(string strFileName)
        {
            m_strFileName = strFileName;
        }

        /// <summary>
        /// Writes the same field as the MajorVersion setter; the next method does the same for
        /// MinorVersion.
        /// </summary>
        public void setMajorVersionInDrawing(int iMajorVersionInDrawing)
        {
            m_iCurrentMajorVersion = iMajorVersionInDrawing;
        }

        public void setMinorVersionInDrawing(int iMinorVersionInDrawing)
        {
            m_iCurrentMinorVersion = iMinorVersionInDrawing;
        }

        public string description()
        {
            return m_strDescription;
        }

        public System.Drawing.Bitmap getThumbnailCode()
        {
            // Once a decode has succeeded, the cached bitmap is returned without reading the file
            // again.
            if (m_thumbnail != null)
                return m_thumbnail;

            // While no file has been adopted, m_strFullName is empty, File.Exists fails and null
            // is returned.
            if (!System.IO.File.Exists(m_strFullName))
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            String strEncodedTags;
            try
            {
                using (var sr = TextManager.GetStreamReaderWithDefEncoding(m_strFullName))
                {
                    // The offset counts every header line up to and including the #BeginThumbnail
                    // line, so reading resumes at the first line of thumbnail data.
                    for (long l = 0; l < m_lImagePosition; l++)
                        sr.ReadLine();
                    while (!sr.EndOfStream)
                    {
                        String strLine = sr.ReadLine();

                        if (strLine.Contains("#End"))
                            break;

                        if (strLine.Length == 0)
                            continue;

                        sb.Append(strLine);
                        sb.Append("\n");
                    }
                    sr.Close();
                }
            }
            catch (Exception)
            {
                // Any read failure gives null and leaves nothing cached, so a later call tries
                // again.
                return null;
            }

            strEncodedTags = sb.ToString();

            // Two characters or fewer count as no thumbnail; for example, a single data line "x"
            // gives "x\n", length 2, and the method returns null.
            if (strEncodedTags.Length <= 2)
            {
                return null;
            }

            // A failed decode leaves the cache null, so the next call decodes again.
            if (!Portal.Imp.decodeThumbnailString(strEncodedTags, ref m_thumbnail))
                m_thumbnail = null;

            return m_thumbnail;
        }

        public override string ToString()
        {
            return m_strFileName;
        }        

        public void SearchUpdatedFiles(List<FileInfo> files)
        {
            foreach (FileInfo fi in files)
            {
                // The names are compared ignoring case, and every match is read, so same-named
                // files in several folders compete and the highest version wins.
                if (fi.Name.ToUpperInvariant() != m_strFileName.ToUpper())
                    continue;

                GetTagsTslFile(fi.FullName);
            }
        }

        /// <summary>
        /// Unlike getThumbnailCode, this method does not catch read errors, so they reach the
        /// caller of SearchUpdatedFiles.
        /// </summary>
        private void GetTagsTslFile(string strFullName)
        {   
            int iNewMajorVersionInTsl = 0;
            int iNewMinorVersionInTsl = 0;
            string sbDescription = "";
            // Counts every line read, including lines inside the description block.
            long lImagePosition = 0;
            using (var sr = TextManager.GetStreamReaderWithDefEncoding(strFullName))
            {
                while (!sr.EndOfStream)
                {
                    String strLine = sr.ReadLine();
                    lImagePosition++;

                    if (strLine.Contains("#BeginDescription"))
                    {
                        while ((strLine = sr.ReadLine()) != null)
                        {
                            lImagePosition++;
                            // The block ends at a line starting with #End; the loop exits holding
                            // that line, and the tag checks below still test it.
                            if (strLine.StartsWith("#End"))
                            {
                                break;
                            }
                            else
                            {
                                sbDescription = sbDescription + strLine + "\n";
                            }
                        }
                        // The stream ended inside the description block, and strLine is null, so
                        // the scan stops before calling Contains on it.
                        if (strLine == null)
                            break;
                    }

                    if (strLine.Contains("#MajorVersion"))
                    {
                        // "#MajorVersion" is 13 characters long, so Substring(13) takes the text
                        // after a tag at the start of the line. For example, "#MajorVersion 4"
                        // leaves " 4", which parses to 4; text that does not parse gives 0.
                        if (!Int32.TryParse(strLine.Substring(13), out iNewMajorVersionInTsl))
                        {
                            iNewMajorVersionInTsl = 0;
                        }
                    }
                    if (strLine.Contains("#MinorVersion"))
                    {
                        if (!Int32.TryParse(strLine.Substring(13), out iNewMinorVersionInTsl))
                        {
                            iNewMinorVersionInTsl = 0;
                        }
                    }

                    // Stopping here makes lImagePosition the count of lines up to the thumbnail
                    // data; a file without this tag yields the total line count.
                    if (strLine.Contains("#BeginThumbnail"))
                        break;
                }
                
                sr.Close();
            }            
            
            // A file is adopted only if its version is strictly higher than the stored one.
            // Against a stored 2.5, a file at 1.9 or 2.5 is rejected, and one at 2.6 or 3.0 is
            // adopted.
            if (m_iNewMajorVersion > iNewMajorVersionInTsl)
                return;
            if (m_iNewMajorVersion == iNewMajorVersionInTsl &&
                m_iNewMinorVersion >= iNewMinorVersionInTsl)
                return;

            m_iNewMajorVersion = iNewMajorVersionInTsl;
            m_iNewMinorVersion = iNewMinorVersionInTsl;
            m_strDescription = sbDescription;
            m_lImagePosition = lImagePosition;
            m_strFullName = strFullName;
        }
    }
}
