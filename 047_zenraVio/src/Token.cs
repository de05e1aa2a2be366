namespace zenraVio
{
    /// <summary>
    /// Estructura de las llaves del token.
    /// </summary>
    public struct TokenKeys
    {
        #region Properties
        /// <summary>
        /// A struct, so TokenKeys is copied by value; with default construction both keys are null.
        /// </summary>
        private string m_strInitialKey;
        private string m_strFinalKey;

        /// <summary>
        /// Llave Inicial del token.
        /// </summary>
        public string InitialKey
        {
            get { return m_strInitialKey; }
            set { m_strInitialKey = value; }
        }

        /// <summary>
        /// Llave Final del token.
        /// </summary>
        public string FinalKey
        {
            get { return m_strFinalKey; }
            set { m_strFinalKey = value; }
        }
        #endregion
    }

    /// <summary>
    /// Token.
    /// </summary>
    public class Token
    {
        #region Properties
        private string m_strText = "";
        /// <summary>
        /// -1 marks a token built with the two-argument constructor, which has no position.
        /// </summary>
        private int m_iInicialPos = -1;
        private int m_iFinalPos = -1;
        private TokenKeys m_Keys;

        /// <summary>
        /// Texto contenido entre las llaves (insensible).
        /// </summary>
        public string Text
        {
            // Text is writable so callers can change the content later written back by
            // ModifyTokensContentInText.
            get { return m_strText; }
            set { m_strText = value; }
        }

        /// <summary>
        /// Llaves que delimitan al token.
        /// </summary>
        public TokenKeys Keys
        {
            get { return m_Keys; }
        }

        /// <summary>
        /// Posición inicial del Token en el texto (sensible) (sin incluir la  llave de inicio).
        /// </summary>
        public int InitialPosition
        {
            get { return this.m_iInicialPos; }
        }

        /// <summary>
        /// Posición final del Token en el texto (sensible) (sin incluir la  llave de final).
        /// </summary>
        public int FinalPosition
        {
            get { return this.m_iFinalPos; }
        }

        /// <summary>
        /// Posición inicial del Token en el texto (sensible) (incluyendo la  llave de inicio).
        /// </summary>
        public int InitialPositionWithKeys
        {
            get
            {
                // Returns -1 rather than a negative offset when the key would start before the
                // text.
                if (this.m_iInicialPos - this.m_Keys.InitialKey.Length < 0)
                {
                    return -1;
                }
                return this.m_iInicialPos - this.m_Keys.InitialKey.Length;
            }
        }

        /// <summary>
        /// Posición final del Token en el texto (sensible) (incluyendo la  llave de final).
        /// </summary>
        public int FinalPositionWithKeys
        {
            // Unlike InitialPositionWithKeys, there is no upper bound check against any text
            // length.
            get { return this.m_iFinalPos + this.m_Keys.FinalKey.Length; }
        }

        /// <summary>
        /// Largo del token completo incluyendo llaves.
        /// </summary>
        public int LenghtWithKeys
        {
            // Throws NullReferenceException if the keys were never set, as with a default
            // TokenKeys.
            get { return m_Keys.InitialKey.Length + m_strText.Length + m_Keys.FinalKey.Length; }
        }

        /// <summary>
        /// Largo de Text sin las llaves.
        /// </summary>
        public int LenghtWithOutKeys
        {
            get { return m_strText.Length; }
        }
        #endregion

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="strText">Texto el cual se encuentra el token (parte insensible).</param>
        /// <param name="keys">Llaves de inicio y fin que limitan el token (parte sensible).</param>
        /// <param name="iInicialPos">Posicion inicial del text (parte sensible).</param>
        /// <param name="iFinalPos">Posición final del text (parte sensible).</param>
        public Token(string strText, TokenKeys keys, int iInicialPos, int iFinalPos)
        {
            this.m_strText = strText;
            this.m_Keys = keys;
            this.m_iInicialPos = iInicialPos;
            this.m_iFinalPos = iFinalPos;
        }

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="strText">Texto que contiene el token (inicializa la parte insensible).</param>
        /// <param name="keys">Llaves que delimitan al token (inicializa la parte sensible).</param>
        public Token(string strText, TokenKeys keys)
        {
            this.m_strText = strText;
            this.m_Keys = keys;
        }
    }
}
