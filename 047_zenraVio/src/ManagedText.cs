using System;
using System.IO;
using System.Collections;


namespace zenraVio
{
    /// <summary>
    /// Texto administrado para realizar acciones sobre el texto indicado en bloques delimitados por Tags.
    /// </summary>
    public class ManagedText
    {
        #region Members
        /// <summary>
        /// Text is replaced by ModifyTokensContentInText; tokens keep positions measured against
        /// the text as it was when BuildTokens ran.
        /// </summary>
        private string m_strText = "";
        /// <summary>
        /// Holds at most one key pair, since BuildTokens clears it before adding.
        /// </summary>
        private ArrayList m_arTokenKeys = new ArrayList();
        /// <summary>
        /// Tokens accumulate across BuildTokens calls because this list is never cleared.
        /// </summary>
        private ArrayList m_arTokens = new ArrayList();

        /// <summary>
        /// Colección de tokens.
        /// </summary>
        public ArrayList Tokens
        {
            get { return m_arTokens; }
        }

        /// <summary>
        /// Texto administrado.
        /// </summary>
        public string Text
        {
            get { return m_strText; }
        }
        #endregion

        /// <summary>
        /// Constructor de la Clase
        /// </summary>
        /// <param name="strText">Texto que en donde se buscarán los elementos (Tokens) a administrar.</param>
        public ManagedText(string strText)
        {
            m_strText = strText;
        }

        /// <summary>
        /// Separa en una colección los bloques de texto delimitados por TAGS
        /// Ejemplo: 
        ///     strInitialKey = &lt;separator&gt;    .....   &lt;separator&gt;
        /// </summary>
        /// <param name="strInitialKey">Tag que indica el comienzo del bloque de texto.</param>
        /// <param name="strFinalKey">Tag que indica el final del bloque de texto.</param>
        public void BuildTokens(
            string strInitialKey,
            string strFinalKey)
        {
            // The list is created at construction, so this only matters if it were nulled
            // elsewhere.
            if (m_arTokenKeys == null)
            {
                m_arTokenKeys = new ArrayList();
            }

            m_arTokenKeys.Clear();
            TokenKeys key = new TokenKeys();
            key.InitialKey = strInitialKey;
            key.FinalKey = strFinalKey;
            // After Clear the list is empty, so this Contains check is always false and the key is
            // always added.
            if (!m_arTokenKeys.Contains(key))
            {
                m_arTokenKeys.Add(key);
            }

            // Appends to m_arTokens; calling BuildTokens twice with the same keys duplicates every
            // token.
            GetTokensFromText(m_strText, strInitialKey, strFinalKey);
        }

        /// <summary>
        /// Crea un Token.
        /// </summary>
        /// <param name="strToken">Cadena de texto que representa al Token.</param>
        /// <param name="strInitialKey">Tag de Inicio.</param>
        /// <param name="strFinalKey">Tag Final.</param>
        /// <returns>Un objecto de tipo Token.</returns>
        private Token CreateToken(string strToken, string strInitialKey, string strFinalKey)
        {
            /* Llaves del token*/
            TokenKeys key = new TokenKeys();
            key.InitialKey = strInitialKey;
            key.FinalKey = strFinalKey;

            return new Token(strToken, key);
        }

        /// <summary>
        /// Crea un Token.
        /// </summary>
        /// <param name="strToken">Cadena de texto que representa al Token.</param>
        /// <param name="strInitialKey">Tag de Inicio.</param>
        /// <param name="strFinalKey">Tag Final.</param>
        /// <param name="iInitialPos">Posición inicial sin Tags donde se ubica el Token.</param>
        /// <param name="iFinalPos">Posición final sin Tags donde se ubica el Token.</param>
        /// <returns>Un objecto de tipo Token.</returns>
        private Token CreateToken(string strToken, string strInitialKey, string strFinalKey, int iInitialPos, int iFinalPos)
        {
            /* Llaves del token*/
            TokenKeys key = new TokenKeys();
            key.InitialKey = strInitialKey;
            key.FinalKey = strFinalKey;

            return new Token(strToken, key, iInitialPos, iFinalPos);
        }

        /// <summary>
        /// Obtiene una lista de tokens (bloques de texto) que se encuentren entre los tags.
        /// </summary>
        /// <param name="strText">Texto en el que se buscarán los Tokens.</param>
        /// <param name="strInitialKey">Tag de Inicio.</param>
        /// <param name="strFinalKey">Tag Final.</param>
        private void GetTokensFromText(string strText, string strInitialKey, string strFinalKey)
        {
            StringReader sr = null;
            string strTokenComplete = "";
            string strReaded = "";
            string strToken = "";
            bool bInitialKeyFind = false;
            int iInitialKeyPositionFind = -1;
            int iFinalKeyPositionFind = -1;
            int iTokenLength = -1;
            int iCurrentPosition = 0;
            int iReadedChar;
            // Number of line-break characters seen in the current line: 1 for "\n", 2 for "\r\n".
            // It is added to positions so they stay offsets into the original text.
            int iCountSalto = 0;
            bool bIsMultiLaine = false;
            using (sr = new StringReader(strText))
            {
                strReaded = "";
                iCountSalto = 0;
                bIsMultiLaine = false;

                // Characters are buffered until a '\n' arrives; processing happens once per
                // completed line.
                while ((iReadedChar = sr.Peek()) >= 0)
                {
                    // A '\r' alone does not end a line; it only counts toward the break length.
                    if (iReadedChar == 13)  //Se encontró caracter '\r'  o retorno de carro
                    {
                        sr.Read();
                        iCountSalto++;
                    }
                    else if (iReadedChar == 10) //Se encontró caracter '\n'  o salto de línea
                    {
                        sr.Read();
                        iCountSalto++;
                        bIsMultiLaine = true;
                    }
                    else
                    {
                        char chText = Convert.ToChar(sr.Read());
                        strReaded += chText;
                    }

                    // Text after the last '\n' is processed once the reader reaches the end.
                    if (bIsMultiLaine || sr.Peek() < 0)
                    {
                        try
                        {
                            // Loops so several tokens on one line are all collected.
                            do
                            {
                                /* Si no se ha encontrado activa la bandera de encontro la Llave Inicial, se procede a buscarla.*/
                                if (!bInitialKeyFind)
                                {
                                    iInitialKeyPositionFind = strReaded.IndexOf(strInitialKey);
                                    if (iInitialKeyPositionFind < 0)
                                    {
                                        iCurrentPosition += strReaded.Length + iCountSalto; //Si no hay inicio de token aumentar la posición actual.
                                        strReaded = "";
                                        iFinalKeyPositionFind = -1;
                                        // continue in a do-while jumps to the condition; strReaded
                                        // is now empty, so the loop ends.
                                        continue;
                                    }

                                    bInitialKeyFind = true;

                                    // From here iCurrentPosition tracks the original-text offset
                                    // of strReaded's first character.
                                    strReaded = strReaded.Substring(iInitialKeyPositionFind);
                                    iCurrentPosition += iInitialKeyPositionFind;

                                    iInitialKeyPositionFind = 0;

                                    // A line holding only the initial key leaves the token open;
                                    // the next line's text becomes the start of its content.
                                    if (strReaded.Length <= strInitialKey.Length) //Si después de la llave inicial no hay texto, buscar nuevamente.
                                    {
                                        iCurrentPosition += strReaded.Length + iCountSalto;
                                        strReaded = "";
                                    }
                                    else
                                    {
                                        strReaded = strReaded.Substring(iInitialKeyPositionFind + strInitialKey.Length);
                                        iCurrentPosition += iInitialKeyPositionFind + strInitialKey.Length;
                                    }
                                }

                                /* Busca La Llave Final a partir de la posición que se encuentra la Llave Inicial.*/
                                if (strReaded.Length < strFinalKey.Length) //Si el tamaño del texto leido es menor al de la llave final, el token está incompleto y se prodece a salir del ciclo angular e ir al principal para seguir leyendo el texto.
                                    iFinalKeyPositionFind = -1;
                                else
                                    iFinalKeyPositionFind = strReaded.IndexOf(strFinalKey);

                                /* Si se encuentra la Llave Final, se agrega el texto a la variable a retornar .*/
                                if (iFinalKeyPositionFind >= 0)  //Si existe llave final
                                {
                                    strToken = strReaded.Substring(0, iFinalKeyPositionFind);
                                    strTokenComplete += strToken;

                                    /* El token se agregará a la colección hasta que se lea el bloque completo.*/
                                    iTokenLength += strToken.Length;
                                    // iTokenLength starts at -1, so start = end - length + ...
                                    // gives an inclusive range. Example: content "abc" at offsets
                                    // 10..12 gives initial 10 and final 12, which
                                    // ModifyTokenContentInText relies on with FinalPosition + 1.
                                    Token tok = CreateToken(strTokenComplete, strInitialKey, strFinalKey, iCurrentPosition + iFinalKeyPositionFind - 1 - iTokenLength, iCurrentPosition + iFinalKeyPositionFind - 1);
                                    m_arTokens.Add(tok);

                                    bInitialKeyFind = false;
                                    strTokenComplete = "";
                                    iTokenLength = -1;
                                    // Keeps the final key at the front of strReaded so the
                                    // position math below skips it in one step.
                                    strReaded = strReaded.Substring(iFinalKeyPositionFind);
                                    iCurrentPosition += iFinalKeyPositionFind;

                                    if (strReaded.Length > strFinalKey.Length)
                                    {
                                        // Skips the final key; text right after the key is kept.
                                        strReaded = strReaded.Substring(strFinalKey.Length);
                                        iCurrentPosition += strFinalKey.Length;
                                    }
                                    else
                                    {
                                        iCurrentPosition += strReaded.Length + iCountSalto;
                                        strReaded = "";
                                    }
                                }
                                else //Si no existe llave final
                                {
                                    strTokenComplete += strReaded; //Se acumula en la variable de retorno
                                    // Line breaks inside a multi-line token count toward its
                                    // length but are not added to its text.
                                    iTokenLength += strReaded.Length + iCountSalto;

                                    iCurrentPosition += strReaded.Length + iCountSalto;
                                    strReaded = "";
                                }
                            } while (strReaded.Length > 0);//Se repite el ciclo hasta que se haya leido todo lo leido.  
                        }
                        finally
                        {
                            // Resets per-line state whether the line finished normally or threw.
                            strReaded = "";
                            iCountSalto = 0;
                            bIsMultiLaine = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the token list wholesale; only a count match is checked, not that the items are
        /// Token objects with matching positions.
        /// </summary>
        public bool ForceToSetModifiedTokens(ArrayList arTokens)
        {
            if (arTokens.Count != m_arTokens.Count)
            {
                return false;
            }

            m_arTokens = arTokens;

            return true;
        }

        /// <summary>
        /// Modifica el contenido del texto administrado en función a la información del Token.
        /// </summary>
        /// <param name="strText">Texto al que se le realizará la acción.</param>
        /// <param name="token">Token con la información contenida a modificar.</param>
        /// <param name="strReturnMsg">Mensaje de Retorno de aceptarse la acción.</param>
        /// <returns>Un Bool que indica si la acción pudo realizarse.</returns>
        private bool ModifyTokenContentInText(ref string strText, Token token, ref string strReturnMsg)
        {
            strReturnMsg = "";

            // Whitespace-only text counts as success with nothing changed.
            if (strText.Trim().Length == 0)
            {
                return true;
            }
            if (token == null)
            {
                strReturnMsg = "The Token is null.";
                return false;
            }

            // Only upper bounds are checked; a negative position from a token never positioned
            // (-1) would make Substring throw.
            if (strText.Length < token.InitialPosition || strText.Length <= token.FinalPosition)
            {
                strReturnMsg = String.Format("The {0} Text is shorter than the {1} Token Initial Postion and/or  the {2} Token Final Position.", strText, token.InitialPosition, token.FinalPosition);
                return false;
            }
            else
            {
                // Replaces the inclusive range InitialPosition..FinalPosition with the token text.
                strText = strText.Substring(0, token.InitialPosition) + token.Text + strText.Substring(token.FinalPosition + 1);
            }

            return true;
        }

        /// <summary>
        /// Modifica el contenido de los tokens del texto administrado.
        /// </summary>
        /// <param name="strReturnMsg">Mensaje de Retorno de aceptarse la acción.</param>
        /// <returns>Un Bool que indica si la acción pudo realizarse.</returns>
        public bool ModifyTokensContentInText(ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (m_strText.Trim().Length == 0)
            {
                return true;
            }
            if (m_arTokens == null || m_arTokens.Count == 0)
            {
                return true;
            }

            string strMsg = "";
            bool bAllSet = true;
            Token tok = null;
            // Tokens are applied from the highest initial position down, so a replacement that
            // changes length never shifts the positions of tokens still to be applied.
            object[] arOrdered = m_arTokens.ToArray();
            int[] arPositions = new int[arOrdered.Length];
            for (int i = 0; i < arOrdered.Length; i++)
            {
                arPositions[i] = arOrdered[i] == null ? -1 : ((Token)arOrdered[i]).InitialPosition;
            }
            Array.Sort(arPositions, arOrdered);
            Array.Reverse(arOrdered);
            foreach (object token in arOrdered)
            {
                tok = (Token)token;

                strMsg = "";
                if (tok != null)
                {
                    if (!ModifyTokenContentInText(ref m_strText, tok, ref strMsg))
                    {
                        bAllSet = false;

                        // Messages from failing tokens are joined, one per line, each prefixed
                        // with "- ".
                        if (strMsg.Trim().Length > 0)
                        {
                            // Null entries in the list are skipped silently and do not affect the
                            // result.
                            if (strReturnMsg.Trim().Length > 0)
                            {
                                strReturnMsg += "\n";
                            }
                            strReturnMsg += "- " + strMsg;
                        }
                    }
                }
            }

            return bAllSet;
        }
    }
}
