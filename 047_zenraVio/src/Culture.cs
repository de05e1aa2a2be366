using System;
using System.Globalization;
using System.Threading;

namespace zenraVio
{
    /// <summary>
    /// Clase que estandariza las configuraciones en cultura (moneda, fechas y horas), además de proveer distintos formatos de representación.
    /// </summary>
    public class Culture
    {
        /* Un #Region me permite definir un bloque de código,
       * generalmente que agrupe las variables, los métodos, etc., que están relalionados
       * en cierta manera. En este caso estoy agrupando las variables que sólo afectan
       * a la clase, y no debe ser accesadas por métodos externos a la clase.
       */
        #region definición de variables private

        private static CultureInfo m_ciLocal;

        #endregion

        /// <summary>
        /// Constructor privado de la clase.
        /// </summary>
        private Culture()
        {
        }

        /// <summary>
        /// Captures the culture of whichever thread first touches this class; LocalCultureInfo
        /// returns that value for the rest of the process.
        /// </summary>
        static Culture()
        {
            m_ciLocal = Thread.CurrentThread.CurrentCulture;
        }


        /// <summary>
        /// Regresa la cultura denominada Global, llavada en-US. Es útil para convertir objetos de tipo decimal, en su representación
        /// compatible con TSL.
        /// </summary>
        /// <value>Regresa un objeto CultureInfo con la cultura Global.</value> 
        /// <returns>Regresa un objeto CultureInfo con la cultura Global.</returns>
        public static CultureInfo GlobalCultureInfo
        {
            // A new non-user-overridden instance per call, so en-US formatting ignores user
            // changes in the control panel.
            get { return new CultureInfo("en-US", false); }
        }

        /// <summary>
        /// Regresa la cultura "Current-Culture" del sistema.
        /// </summary>
        /// <value>Un objeto CultureInfo de sólo lectura.</value> 
        /// <returns>Regresa un objeto CultureInfo con la cultura Current-Culture del sistema.</returns>
        public static CultureInfo LocalCultureInfo
        {
            get { return m_ciLocal; }
        }

        /// <summary>
        /// Regresa un objeto CultureInfo para un Language-Culture específico de una cultura.
        /// </summary>
        /// <param name="strLanguageCultureName">Cadena con el Language-Culture.</param>
        /// <value>Un objeto CultureInfo de sólo lectura.</value> 
        /// <returns>Regresa un objeto CultureInfo con la cultura indicada, o null si no es válida.</returns>
        public static CultureInfo GetCultureInfoFromLanguageCultureName(string strLanguageCultureName)
        {
            try
            {
                // Null and empty give null instead of the invariant culture that an empty name
                // would produce.
                if (string.IsNullOrEmpty(strLanguageCultureName))
                    return null;
                else
                    return new CultureInfo(strLanguageCultureName);
            }
            catch (Exception)
            {
                // Unknown culture names yield null rather than an exception.
                return null;
            }
        }
    }
}
