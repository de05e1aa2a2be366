using System.Windows.Forms;
using zenraVio.Applications;
using zenraVio.galvatecRegistry;

namespace zenraVio.Installation
{
    /// <summary>
    /// Types of installation of products in the MUI application
    /// </summary>
    public enum InstallationMode
    {
      /// <summary>
      /// Unknown is -1 and no member is 0, so an unset value names no member.
      /// Setup.InstallationMode differs, with Client at 0.
      /// </summary>
      Unknown = -1,
      /// <summary>
      /// Description for Client.
      /// </summary>
      Client = 1,
      /// <summary>
      /// Description for Server.
      /// </summary>
      Server = 2
    }
}
