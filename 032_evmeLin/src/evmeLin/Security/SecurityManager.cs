/*
 * A shared instance with no other members; its public setter lets callers replace it.
 */
using System.Security;
using System.Security.Cryptography;

namespace evmeLin.Security
{
    public class SecurityManager
    {
        public static SecurityManager Instance { get; set; } = new SecurityManager();

        private SecurityManager()
        {
        }
    }
}
