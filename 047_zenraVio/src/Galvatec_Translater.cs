using System;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Collections;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace zenraVio
{
  /// <summary>
  /// <para>GALVATEC_Translater is a complete multi-language solution</para>
  /// <para>A language file is a user defined file with an extension of *.map.</para>
  /// <para>Each line of a language file holds the string to translate and the translated string, separated by ';'.</para>
  /// <para>Every time you need to show a translated message, a key/value hash table is themed as a "dictionary" to search the string to translate from the string about to be shown. If not found,</para>
  /// <para>the string will will be shown as its original value. Language file name is "idn_xx.map", where "idn" is the product name, and "xx" is the language name in two word combination, i.e. "en" for English and "nl" for Dutch.</para>
  /// </summary>
  public static class Galvatec_Translater
  {
    private static CultureInfo m_CultureInfo = Culture.GlobalCultureInfo;
    public static string Language
    {
      get
      {
        if (m_CultureInfo == null)
          return "";

        return m_CultureInfo.TwoLetterISOLanguageName;
      }
    }

    public static CultureInfo SelectedCulture
    {
      get { return m_CultureInfo; }
    }


    private static string m_strLanguageFilesDirPath = "";
    private static string m_strLanguageFileName = "";
    private static Hashtable m_hashTable = new Hashtable();
    private static ArrayList m_arForms = new ArrayList();
    private static ConditionalWeakTable<Control, string[]> m_ctrlTexts = new ConditionalWeakTable<Control, string[]>();

    private static string TranslateText(Control ctrl)
    {
      string strText = ctrl.Text;
      string[] arEntry;
      if (m_ctrlTexts.TryGetValue(ctrl, out arEntry) && arEntry[1] == strText)
        strText = arEntry[0];
      string strTranslated = TM(strText);
      if (strTranslated != strText)
      {
        m_ctrlTexts.Remove(ctrl);
        m_ctrlTexts.Add(ctrl, new string[] { strText, strTranslated });
      }
      return strTranslated;
    }

    /// <summary>
    /// Rebuilds the translation table; English and a missing file both count as success with an
    /// empty table, so TM returns keys unchanged.
    /// </summary>
    private static bool LoadLanguageFile(string strLanguageFilePath)
    {
      m_hashTable.Clear();

      if (m_CultureInfo.TwoLetterISOLanguageName == "en")
        return true;

      if (!File.Exists(strLanguageFilePath))
        return true;

      bool bRet = true;
      StreamReader sr = null;
      char[] cSeparator = { '|' };
      try
      {
        sr = TextManager.GetStreamReaderWithDefEncoding(strLanguageFilePath);
        string strLine;
        while ((strLine = sr.ReadLine()) != null)
        {
          // Only lines with exactly one ';' are used; lines with none or several are skipped.
          string[] strTokens = strLine.Split(new char[] { ';' });
          if (strTokens.Length == 2)
          {
            strTokens[0] = strTokens[0].Trim();
            strTokens[1] = strTokens[1].Trim();
            // Strips '|' delimiters from the key so it matches the inner token that TM extracts.
            strTokens[0] = strTokens[0].Trim(cSeparator);
            // The first entry for a key wins; later duplicates in the file are ignored.
            if (!m_hashTable.Contains(strTokens[0]))
              m_hashTable.Add(strTokens[0], strTokens[1]);
          }
        }
      }
      catch (Exception e)
      {
        // A read error is logged and reported as failure, keeping any entries already loaded.
        ExceptionHandler.Log(e, true);
        bRet = false;
      }
      finally
      {
        if (sr != null)
          sr.Close();
      }
      return bRet;
    }
    /// <summary>
    /// Set the language according to the language file and language name
    /// </summary>
    /// <param name="strLangFolderPath">The lang path.</param>
    /// <param name="strProductName">The product name.</param>
    /// <param name="strTwoLetterISOLanguageName">The two letter ISO language name.</param>
    /// <returns>true if the language is set succesfully, else false.</returns>
    public static bool SetLanguage(string strLangFolderPath, string strProductName, string strTwoLetterISOLanguageName)
    {
      m_strLanguageFilesDirPath = strLangFolderPath;
      if (!Directory.Exists(m_strLanguageFilesDirPath))
        return false;

      try
      {
        // An invalid language name falls back to the global culture instead of throwing.
        m_CultureInfo = new CultureInfo(strTwoLetterISOLanguageName, false);
      }
      catch (Exception)
      {
        m_CultureInfo = Culture.GlobalCultureInfo;
      }

      // File name is product, underscore, language and ".map", e.g. "idn" and "nl" give
      // "idn_nl.map".
      m_strLanguageFileName = strProductName + "_" + m_CultureInfo.TwoLetterISOLanguageName + ".map";
      string strLanguageFilePath = m_strLanguageFilesDirPath + @"\" + m_strLanguageFileName;
      if (!File.Exists(strLanguageFilePath))
        return false;

      // Registered forms are translated again only when loading succeeded.
      bool bRes = LoadLanguageFile(strLanguageFilePath);
      if (bRes)
      {
        TranslateForms();
      }
      return bRes;
    }
    /// <summary>
    /// Set the language according to the language file path and language name
    /// </summary>
    /// <param name="strLanguageMapFilePath">The language map file path</param>
    /// <param name="strTwoLetterISOLanguageName">The two letter ISO language name</param>
    /// <returns>true if the language is set succesfully, else false.</returns>
    public static bool SetLanguage(string strLanguageMapFilePath, string strTwoLetterISOLanguageName)
    {
      if (string.IsNullOrEmpty(strLanguageMapFilePath))
        return false;

      FileInfo fi = new FileInfo(strLanguageMapFilePath);
      // The folder is taken from the path before the existence check, so it is updated even when
      // the method returns false.
      m_strLanguageFilesDirPath = fi.Directory.FullName;

      try
      {
        m_CultureInfo = new CultureInfo(strTwoLetterISOLanguageName, false);
      }
      catch (Exception)
      {
        m_CultureInfo = Culture.GlobalCultureInfo;
      }

      m_strLanguageFileName = fi.Name;
      if (!File.Exists(strLanguageMapFilePath))
        return false;

      bool bRes = LoadLanguageFile(strLanguageMapFilePath);
      if (bRes)
      {
        TranslateForms();
      }
      return bRes;
    }
    /// <summary>
    /// Translates only text shaped as "before|key|after"; anything without two '|' separators is
    /// returned unchanged, e.g. "|Save|..." becomes the mapped "Save" followed by "...".
    /// </summary>
    public static string TM(string strToTranslate)
    {
      if (strToTranslate == null)
        return null;

      string[] arTokens = strToTranslate.Split(new char[] { '|' }, 3);
      if (arTokens.Length != 3)
        return strToTranslate;

      string strBefore = arTokens[0];
      strToTranslate = arTokens[1];
      string strAfter = arTokens[2];
      if (m_CultureInfo.TwoLetterISOLanguageName != "en")
      {
        if (m_hashTable.ContainsKey(strToTranslate))
          strToTranslate = (string)m_hashTable[strToTranslate];
      }

      // Applied to translated and untranslated text alike, so an "@@" marker is removed even in
      // English.
      strToTranslate = CutOffAfterAtAt(strToTranslate);

      return strBefore + strToTranslate + strAfter;
    }
    private static string CutOffAfterAtAt(string strTranslated)
    {
      int iPos = strTranslated?.IndexOf("@") ?? -1;
      if (iPos >= 0)
      {
        if (strTranslated.Length > iPos + 1)
        {
          if (strTranslated.ElementAt(iPos + 1) == '@')
          {
            if (iPos == 0)
            {
              strTranslated = string.Empty;//cut off totally
            }
            else
            {
              strTranslated = strTranslated.Substring(0, iPos);
            }
            strTranslated = strTranslated.TrimEnd();
          }
        }
      }
      return strTranslated;
    }
    /// <summary>
    /// Forms stay in the list for later language changes; nothing here removes them.
    /// </summary>
    public static void RegisterFormForTranslation(Form form)
    {
      m_arForms.Add(form);
    }

    private static void TranslateCtrl(Control ctrl)
    {
      if (ctrl == null)
        return;

      try
      {
        // Each control's text is passed through TM; the original "|key|" text is kept so a later
        // call can translate it again.
        ctrl.Text = TranslateText(ctrl);
        if (ctrl.Controls != null)
        {
          foreach (Control childControl in ctrl.Controls)
          {
            TranslateCtrl(childControl);
          }
        }
      }
      catch (Exception e)
      {
        string strError = Utilities.GetExceptionMsg(e);
        MessageManager.ShowMessage(Application.ProductName, messageType.Error, strError);
      }
    }

    public static void TranslateForm(Form form)
    {
      if (form == null)
        return;

      form.Text = TranslateText(form);
      if (form.Controls != null)
      {
        foreach (Control ctrl in form.Controls)
        {
          if (ctrl != null)
            TranslateCtrl(ctrl);
        }
      }
    }
    public static void TranslateForms()
    {
      if (m_arForms == null || m_arForms.Count == 0)
        return;

      for (int i = 0; i < m_arForms.Count; i++)
      {
        TranslateForm((Form)m_arForms[i]);
      }
    }
  }
}
