/*
 * Creates one SecurityManager in the static constructor and returns it through Instance; the
 * private constructor stops other code from creating more.
 */
namespace zenraVio.Security
{
    public class SecurityManager
    {
        static private SecurityManager m_Instance;
        static public SecurityManager Instance
        {
            get
            {
                return m_Instance;
            }
        }
        static SecurityManager()
        {
            m_Instance = new SecurityManager();
        }

        private SecurityManager()
        { }

    }

}
