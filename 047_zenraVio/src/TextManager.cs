using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using zenraVio.Text;

namespace zenraVio
{
    /// <summary>
    /// Static-only helpers for pattern tests, tag extraction, number formatting and
    /// default-encoding file access; the class is abstract so it is never instantiated.
    /// </summary>
    public abstract class TextManager
    {
        #region Public Static Methods
        /// <summary>
        /// Indica si existe un TextPattern en la cadena de texto.
        /// </summary>
        /// <param name="strText">Cadena de Texto en donde se buscará.</param>
        /// <param name="strTextPattern">Patrón de Texto que se buscará.</param>
        /// <param name="bBeginAsNewWord">Indica si el Patrón de Texto debe empezar, o no, como inicio de palabra.</param>
        /// <param name="bEndAsWord">Decirta si el Patrón de Texto debe terminar, o no, como fin de palabra.</param>
        /// <param name="bCaseSensitive">Indica si el Patrón de Texto debe buscarse o no sencible a mayúsculas y minúsculas.</param>
        /// <returns>Un bool que de ser verdadero, indica la existencia del Patrón de Texto en la cadena de texto.</returns>
        public static bool TextPatternExists(
            string strText, string strTextPattern,
            bool bBeginAsNewWord, bool bEndAsWord, bool bCaseSensitive)
        {
            /* Agregar \b al comienzo de la palabra, si bBeginAsNewWord == true*/
            if (bBeginAsNewWord)
            {
                // The pattern is used as a raw regular expression, so any metacharacters in the
                // caller's text keep their regex meaning; \b only adds a word-boundary anchor.
                strTextPattern = "\\b" + strTextPattern;
            }

            /* Agregar \b al final de la palabra, si bEndAsWord == true*/
            if (bEndAsWord)
            {
                strTextPattern += "\\b";
            }

            // A new Regex is compiled on every call, so calls in a tight loop pay the construction
            // cost each time.
            Regex reg = null;
            /* Instancia del objeto Regex definiendo case sensitive */
            if (bCaseSensitive)
            {
                // CultureInvariant keeps case folding independent of the current thread culture,
                // which other code in this library switches at run time.
                reg = new Regex(
                    strTextPattern,
                    RegexOptions.CultureInvariant);
            }
            /* Instancia del objeto Regex no definiendo case sensitive */
            else
            {
                reg = new Regex(
                    strTextPattern,
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            }

            // A failed Match has zero captures and a successful one has at least one, so this is a
            // plain "found or not" test.
            if (reg.Match(strText).Captures.Count < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Elimina los caracteres escape de la cadena de texto.
        /// </summary>
        /// <param name="strText">Cadena de Texto a la que se le eliminarán los caracteres escape.</param>
        /// <returns>Una cadena de texto sin los caracteres escape.</returns>
        private static string DeleteScapeCharacters(string strText)
        {
            // Strings of length 0 or 1 are returned unchanged, so a single control character such
            // as a lone tab survives here.
            if (strText.Length <= 1)
            {
                return strText;
            }

            StringReader sr = new StringReader(strText);
            string strTextReturn = "";
            char[] c = new char[1];

            while (sr.Read(c, 0, 1) > 0)
            {
                // Drops every character below code 32 (tab, CR, LF and other control characters);
                // spaces and everything above are kept.
                if (Convert.ToInt32(c[0]) >= 32)
                {
                    // String concatenation per character is quadratic in the line length.
                    strTextReturn += c[0];
                }
            }

            return strTextReturn;
        }

        /// <summary>
        /// Devuelve el texto que se encuentre depues de la Llave Inicial y antes de la Llave Final dentro la cadena de texto.
        /// </summary>
        /// <param name="strText">Cadena de Texto de donde se extraerá el texto.</param>
        /// <param name="strInitialKey">Llave de Inicio de entre la que se encontrará el texto a extraer.</param>
        /// <param name="strFinalKey">Llave Final de entre la que se encontrará el texto a extraer.</param>
        /// <returns>Una cadena de texto con el texto buscado a extraer.</returns>
        public static string GetTokenContainsFromText(string strText, string strInitialKey, string strFinalKey)
        {

            StringReader sr = new StringReader(strText);
            string strTokenComplete = "";
            string strReaded = "";
            bool bInitialKeyFind = false;
            int iInitialKeyPositionFind = -1;
            int iFinalKeyPositionFind = -1;

            while ((strReaded = sr.ReadLine()) != null)
            {
                /* Elimina los ScapeCharacteres*/
                strReaded = DeleteScapeCharacters(strReaded);

                // Both positions are reset per line so a block that continues from the previous
                // line is read from column 0.
                iInitialKeyPositionFind = iFinalKeyPositionFind = 0;

                /* Si no se ha encontrado activa la bandera de encontro la Llave Inicial, se procede a buscarla.*/
                if (!bInitialKeyFind)
                {
                    // The first occurrence on the line wins; later initial keys on the same line
                    // are ignored.
                    iInitialKeyPositionFind = strReaded.IndexOf(strInitialKey);
                    if (iInitialKeyPositionFind < 0)
                    {
                        continue;
                    }
                    // Skips the key itself. For "<a>x</a>" with key "<a>" the start is 0 + 3 = 3.
                    iInitialKeyPositionFind += strInitialKey.Length;
                    bInitialKeyFind = true;
                }

                /* Busca La Llave Final a partir de la posición que se encuentra la Llave Inicial.*/
                iFinalKeyPositionFind = iInitialKeyPositionFind <= strReaded.Length
                    ? strReaded.IndexOf(strFinalKey, iInitialKeyPositionFind)
                    : -1;

                /* Si no se encuentra la Llave Final, se agrega el texto a la variable a retornar .*/
                if (iFinalKeyPositionFind < 0)
                {
                    // Lines shorter than the computed start contribute nothing rather than
                    // throwing.
                    if (strReaded.Length >= iInitialKeyPositionFind)
                    {
                        strTokenComplete += strReaded.Substring(iInitialKeyPositionFind) + "\n";
                    }
                }
                else
                {
                    // The final key is searched from the computed start, so this length is never
                    // negative.
                    strTokenComplete += strReaded.Substring(iInitialKeyPositionFind, iFinalKeyPositionFind - iInitialKeyPositionFind);
                    return strTokenComplete;
                }
            }

            // When no final key is found, any partial text gathered is discarded and an empty
            // string is returned.
            return strTokenComplete = "";
        }

        /// <summary>
        /// Indica is la Cadena de Texto puede formatarse a un Número Decimal (separado cada 3 dígitos por la Coma: "1,000", "-123,456", "5,099", etc).
        /// </summary>
        /// <param name="strNumber">Cadena que representa al número a evaluar para convertirlo a número decimal.</param>
        /// <returns>Cadena formateada como número decimal, de no poderse formatear devuelve la misma cadena de entrada.</returns>
        public static string FormatAsIntegerNumber(string strNumber)
        {
            int iValue = 0;

            try
            {
                // Convert.ToInt32 parses with the current culture and throws on null-free invalid
                // text or overflow past Int32; both fall through to returning the input.
                iValue = Convert.ToInt32(strNumber);
            }
            catch (Exception)
            {
                return strNumber;
            }

            // N0 uses the current culture's group separator, so the "1,000" form only holds under
            // a culture like en-US.
            return String.Format("{0:N0}", iValue);
        }

        /// <summary>
        /// Indica is la Cadena de Texto puede formatarse a un Número Exacto con dos dígitos (separado cada 3 dígitos por la Coma, y separado sus decimales por el Punto: "1,000.00", "-123,456.48", "5,099.01", etc).
        /// </summary>
        /// <param name="strNumber">Cadena que representa al número a evaluar para convertirlo a número exacto.</param>
        /// <returns>Cadena formateada como número exacto con dos dígitos, de no poderse formatear devuelve la misma cadena de entrada.</returns>
        public static string FormatAsDoubleNumber(string strNumber)
        {
            double dValue = 0;

            try
            {
                // Parsing uses the current culture, so "1.5" and "1,5" are read differently
                // depending on the thread culture.
                dValue = Convert.ToDouble(strNumber);
            }
            catch (Exception)
            {
                return strNumber;
            }

            // Two decimals with culture grouping: 1234.567 becomes "1,234.57" under en-US.
            return String.Format("{0:N2}", dValue);
        }

        /// <summary>
        /// Obtiene una instancia del objeto StreamReader utilizando la codificación Encoding.Default.
        /// </summary>
        /// <param name="strPath">Ruta del archivo a buscar.</param>
        /// <returns>La instancia del StreamReader creado.</returns>
        public static StreamReader GetStreamReaderWithDefEncoding(string strPath)
        {
            // Encoding.Default on .NET 8 is UTF-8, not the system ANSI code page.
            return new StreamReader(strPath, System.Text.Encoding.Default);
        }

        /// <summary>
        /// Obtiene una instancia del objeto StreamReader utilizando la codificación Encoding.Defaul.
        /// </summary>
        /// <param name="sr">Stream al que se le desea asignar la codificación.</param>
        /// <returns>La instancia del StreamReader creado.</returns>
        public static StreamReader GetStreamReaderWithDefEncoding(Stream sr)
        {
            return new StreamReader(sr, System.Text.Encoding.Default);
        }

        /// <summary>
        /// Obtiene una instancia del objeto StreamWriter utilizando la codificación Encoding.Default.
        /// </summary>
        /// <param name="strPath">Ruta del archivo a manipular.</param>
        /// <param name="bAppend">Indica si se se añadir texto al final del archivo (true) o si se sobreescribe el archivo (false)</param>
        /// <returns>La instancia del StreamWriter creado.</returns>
        public static StreamWriter GetStreamWriterWithDefEncoding(string strPath, bool bAppend)
        {
            return new StreamWriter(strPath, bAppend, System.Text.Encoding.Default);
        }

        /// <summary>
        /// Obtiene todo el texto contenido en el archivo indicado.
        /// </summary>
        /// <param name="strFilePath">Ruta del archivo del que se extraerá el contenido.</param>
        /// <param name="strReturnMsg">Mensaje de retorno en caso de haberse producido un error.</param>
        /// <returns>Texto que reflejo el contenido del archivo.</returns>
        public static string GetFileContentFromFile(string strFilePath, ref string strReturnMsg)
        {
            // A missing file yields an empty string and leaves strReturnMsg untouched, so callers
            // cannot tell it apart from an empty file.
            if (!File.Exists(strFilePath))
            {
                return "";
            }

            FileInfo fi = new FileInfo(strFilePath);
            StreamReader sr = null;
            string strFileContent = "";
            try
            {
                // This reader uses the StreamReader default encoding detection, unlike the
                // DefEncoding helpers above.
                sr = new StreamReader(fi.FullName);
                if (sr == null)
                {
                    return "";
                }

                strFileContent = sr.ReadToEnd();

                // The extension check is case-insensitive through ToUpper, so ".rtf" and ".Rtf"
                // are also converted.
                if (fi.Extension.ToUpper() == ".RTF")  //Si el archivo es un RTF, entonces se convierte a texto plano
                {
                    strFileContent =
                        RichTextBoxManager.Instance.ConvertRtfTextToPlainText(strFileContent);
                }

                return strFileContent;
            }
            catch (Exception ex)
            {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                strReturnMsg = Utilities.GetExceptionMsg(ex);
#pragma warning restore CA1303 // Do not pass literals as localized parameters
            }
            finally
            {
                // The reader is closed on every path, including early returns and exceptions.
                if(sr != null)
                {
                    sr.Close();
                }
            }
            // Reached only after an exception, with the error text already placed in strReturnMsg.
            return "";
        }
        #endregion
    }
}
