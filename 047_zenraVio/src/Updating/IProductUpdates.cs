using System.Collections.Generic;
using zenraVio.Applications;

namespace zenraVio.Updating
{
   public interface IProductUpdates
   {
      /// <summary>
      /// Get or set data-base license id.
      /// </summary>
      int LicenseId { get; set; }
      /// <summary>
      /// Get or set license password.
      /// </summary>
      string Password { get; set; }

      /// <summary>
      /// Gets a list of products the system has installed.
      /// </summary>
      /// <param name="strReturnMsg">Return Ok if no exception were thrown.</param>
      /// <returns>A list of products.</returns>
      IEnumerable<CustomerProduct> GetInstalledProducts( ref string strReturnMsg );

      /// <summary>
      /// Get a web product update associated to a product name.
      /// </summary>
      /// <param name="strProductName">A product name.</param>
      /// <param name="bSerializeNewData">True, if serialization is necessary.</param>
      /// <param name="strReturnMsg">An empty no problems were found.</param>
      /// <returns>A web procut update reference</returns>
      WebProductUpdate GetWebProductUpdate( string strProductName, bool bSerializeNewData, ref string strReturnMsg );

      /// <summary>
      /// Installs the given update, which is the type GetWebProductUpdate returns. The result flag
      /// and strReturnMsg report failure to the caller, in the same way as the other methods of
      /// this interface.
      /// </summary>
      bool InstallUpdate( WebProductUpdate wpu, ref string strReturnMsg );
   }
}
