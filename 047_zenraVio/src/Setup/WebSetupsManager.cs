/*
 * A single shared instance that builds credentials, gathers the web products open to a customer,
 * and picks the most recent setup from a list. It keeps no state, so its methods depend only on
 * their arguments and ProductManager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using zenraVio.Applications;
using zenraVio.Users;
using zenraVio.Serialization;
using System.Collections;

namespace zenraVio.Setup
{
    public class WebSetupsManager
    {
        private static WebSetupsManager m_Instance = new WebSetupsManager();

        public static WebSetupsManager Instance
        {
            get { return m_Instance; }
        }

        private WebSetupsManager()
        {
        }


        /// <summary>
        /// Returns null when the user or the password is null or empty.
        /// </summary>
        public Credentials GetCredentials(string strUser, string strPassword)
        {
            if (string.IsNullOrEmpty(strUser))
                return null;

            if (string.IsNullOrEmpty(strPassword))
                return null;

            return new Credentials(strUser, strPassword);
        }

        public Dictionary<string, WebProduct> GetWebProducts(Credentials credentials)
        {
            Dictionary<string, WebProduct> dic = new Dictionary<string, WebProduct>();
            if (dic == null)
                return dic;

            // If the customer has no products, the empty dictionary is returned before the
            // NorraNia product is considered. So that product is added only next to at least one
            // other, and only when its name is not already a key.
            Hashtable wpht = ProductManager.Instance.GetWebProductsByCustomer(credentials.User, true);
            if (wpht == null)
                return dic;

            if (wpht.Count == 0)
                return dic;

            WebProduct wbNorraNia = ProductManager.Instance.GetNorraNiaWebProduct();
            if (wbNorraNia != null)
                if (!wpht.ContainsKey(wbNorraNia.Name))
                    wpht.Add(wbNorraNia.Name, wbNorraNia);

            

            // Rekeys by each product's Name; two values with the same Name would make ToDictionary
            // throw.
            dic = wpht.Values.Cast<WebProduct>().ToDictionary(p => p.Name, p => p);

            return dic;
        }
        
        public WebSetup GetNewestWebSetupFromWebSetups(List<WebSetup> lstWebSetups)
        {
            if (lstWebSetups == null || lstWebSetups.Count == 0)
                return null;

            WebSetup wsFinal = null;
            foreach (WebSetup ws in lstWebSetups)
            {
                if (ws == null)
                    continue;

                if (wsFinal == null)
                {
                    wsFinal = ws;
                    continue;
                }
                
                // Uses >=, so when last-write times are equal the earlier entry in the list wins.
                // Null entries are skipped, and a list of only nulls returns null.
                if (wsFinal.SetupFileLastWrite >= ws.SetupFileLastWrite)
                    continue;

                wsFinal = ws;
            }

            return wsFinal;
        }
    }
}
