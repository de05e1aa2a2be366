/*
 * Builds SQL text that links and unlinks products and modules in GALVATEC_PRODUCT_MODULE,
 * resolving both ids by name through subqueries. The one instance is made by the static
 * constructor, each method returns a string for a caller to run, and a null argument yields an
 * empty string instead of SQL.
 */
using System;

namespace zenraVio.Applications
{
    public class ProductModuleManager
    {
        #region VARIABLES

        private static ProductModuleManager m_Instance; 

        #endregion

        #region PROPERTIES

        public static ProductModuleManager Instance { get { return m_Instance; } } 

        #endregion

        static ProductModuleManager()
        {
            m_Instance = new ProductModuleManager();
        }

        #region CONSTRUCTORS



        #endregion

        #region INSTANCE SQL SENTENCES

        /// <summary>
        /// Same quote doubling as in the dependence manager: a'b is written as a''b.
        /// </summary>
        private static string EscapeSqlText(string strValue)
        {
            return strValue == null ? "" : strValue.Replace("'", "''");
        }

        public string InsertNewProductModuleSqlSentence(Product product, Module module)
        {
            if (product == null || module == null)
            {
                return "";
            }
            // The new PMO_ID is MAX(PMO_ID) + 1 over the whole table. On an empty table the result
            // is 1 (the one-row GALVATEC_DUMMY adds a 0), and concurrent inserts can collide on the
            // same key.
            return " INSERT INTO GALVATEC_PRODUCT_MODULE (PMO_ID, PRO_ID, MOD_ID) SELECT MAX(PMO_ID) + 1, ( SELECT PRO_ID FROM GALVATEC_PRODUCT WHERE PRO_NAME = '" + EscapeSqlText(product.Name) + "' ), ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlText(module.Name) + "' ) FROM ( SELECT PMO_ID FROM GALVATEC_PRODUCT_MODULE UNION SELECT 0 FROM GALVATEC_DUMMY );";
        }

        /// <summary>
        /// Dependence rows find their PMO_ID through this table, so the delete statements from
        /// ProductModuleDependenceManager must run before this one; afterwards their subquery finds
        /// no row and they delete nothing.
        /// </summary>
        public string DeleteProductModuleSqlSentence(Product product, Module module)
        {
            if (product == null || module == null)
            {
                return "";
            }
            return " DELETE FROM GALVATEC_PRODUCT_MODULE WHERE MOD_ID = ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlText(module.Name) + "' ) AND PRO_ID = ( SELECT PRO_ID FROM GALVATEC_PRODUCT WHERE PRO_NAME = '" + EscapeSqlText(product.Name) + "' )";
        }

        /// <summary>
        /// Unlinks the module from every product at once.
        /// </summary>
        public string DeleteAllProductModuleByModuleSqlSentence(Module module)
        {
            if (module == null)
            {
                return "";
            }
            return " DELETE FROM GALVATEC_PRODUCT_MODULE WHERE MOD_ID = ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlText(module.Name) + "' )";
        }

        #endregion
    }
}
