/*
 * Builds SQL text for inserting and deleting rows of GALVATEC_PRODUCT_MODULE_DEPENDENCE, which
 * pairs a product-module row with a module it depends on. Each method takes objects, looks up
 * their ids by name through nested subqueries, and returns the statement as a string for a caller
 * to run; nothing here touches a database. Names pass through EscapeSqlText before they are
 * spliced between quotes. A null required argument yields an empty string instead of SQL.
 */
using System;

namespace zenraVio.Applications
{
    public class ProductModuleDependenceManager
    {
        #region VARIABLES

        private static ProductModuleDependenceManager m_Instance; 

        #endregion

        #region PROPERTIES

        public static ProductModuleDependenceManager Instance { get { return m_Instance; } } 

        #endregion 

        /// <summary>
        /// Runs once before the type is first used, so Instance is already set when any caller
        /// reads it.
        /// </summary>
        static ProductModuleDependenceManager()
        {
            m_Instance = new ProductModuleDependenceManager();
        }

        #region CONSTRUCTORS



        #endregion

        #region INSTANCE SQL SENTENCES

        /// <summary>
        /// Doubles each single quote so that a'b is written as a''b and stays inside its quoted
        /// literal; a null name becomes an empty literal.
        /// </summary>
        private static string EscapeSqlText(string strValue)
        {
            return strValue == null ? "" : strValue.Replace("'", "''");
        }

        public string InsertNewProductModuleDependenceSqlSentence(Product product, Module module, Module parentModule)
        {
            // Callers must check for an empty return before running the result, since any null
            // argument produces one.
            if (product == null ||  module == null || parentModule == null)
            {
                return "";
            }
            // The new key is MAX(PMD_ID) + 1, read from the same table. If the table is empty, MAX
            // is taken as 0 (the one-row GALVATEC_DUMMY adds it), so the key is 1. If two inserts
            // run at the same time, they can both pick the same key.
            return " INSERT INTO GALVATEC_PRODUCT_MODULE_DEPENDENCE ( PMD_ID, PMO_ID, MOD_DEPENDENCE_ID ) SELECT MAX(PMD_ID) + 1,( SELECT PMO_ID FROM GALVATEC_PRODUCT_MODULE WHERE PRO_ID = ( SELECT PRO_ID FROM GALVATEC_PRODUCT WHERE PRO_NAME = '" + EscapeSqlText(product.Name) + "' ) AND MOD_ID = ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlText(module.Name) + "' ) ), ( SELECT MOD_ID AS MOD_DEPENDENCE_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlText(parentModule.Name) + "' ) FROM ( SELECT PMD_ID FROM GALVATEC_PRODUCT_MODULE_DEPENDENCE UNION SELECT 0 FROM GALVATEC_DUMMY );";
        }

        public string DeleteProductModuleDependenceSqlSentence(Product product, Module module, string strModuleNameToGetModuleDependenceId)
        {
            if (product == null || module == null)
            {
                return "";
            }
            // A blank or whitespace-only dependency name returns an empty string; a null name
            // throws from Trim, because only product and module are checked for null.
            if (strModuleNameToGetModuleDependenceId.Trim().Length == 0)
            {
                return "";
            }
            return " DELETE * FROM GALVATEC_PRODUCT_MODULE_DEPENDENCE WHERE PMO_ID = ( SELECT PMO_ID FROM GALVATEC_PRODUCT_MODULE WHERE PRO_ID  = ( SELECT PRO_ID FROM GALVATEC_PRODUCT WHERE PRO_NAME = '" + EscapeSqlText(product.Name) + "' ) AND MOD_ID = ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlText(module.Name) + "' ) ) AND MOD_DEPENDENCE_ID = ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlText(strModuleNameToGetModuleDependenceId) + "' );";
        }

        /// <summary>
        /// Removes every dependency of the one product-module row, whatever module it depends on.
        /// </summary>
        public string DeleteProductModuleDependencesForProductModuleSqlSentence(Product product, Module module)
        {
            if (product == null || module == null)
            {
                return "";
            }
            return " DELETE * FROM GALVATEC_PRODUCT_MODULE_DEPENDENCE WHERE PMO_ID = ( SELECT PMO_ID FROM GALVATEC_PRODUCT_MODULE WHERE PRO_ID = ( SELECT PRO_ID FROM GALVATEC_PRODUCT WHERE PRO_NAME = '" + EscapeSqlText(product.Name) + "' ) AND MOD_ID = (SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlText(module.Name) + "' ) )";
        }

        /// <summary>
        /// Clears the module from both sides across all products: rows where it is the dependency,
        /// and rows of any product-module pair that uses it, which can be several PMO_IDs and so
        /// are matched with IN.
        /// </summary>
        public string DeleteAllProductModuleDependencesByModuleSqlSentence(Module module)
        {
            if (module == null)
            {
                return "";
            }
            return " DELETE * FROM GALVATEC_PRODUCT_MODULE_DEPENDENCE WHERE MOD_DEPENDENCE_ID = ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlText(module.Name) + "' ) OR PMO_ID IN ( SELECT PMO_ID FROM GALVATEC_PRODUCT_MODULE WHERE MOD_ID = ( SELECT MOD_ID FROM GALVATEC_MODULE WHERE MOD_MODULE = '" + EscapeSqlText(module.Name) + "' ) )";
        }

        #endregion
    }
}
