using System;
using System.Linq;

namespace zenraVio.Applications
{
   /// <summary>
   /// Enumerates the version component types from the existing ones ( Version : 8.1.0.0 ( Version, ServicePack, Build ) )
   /// </summary>
   public enum versionType
   {
      /// <summary>
      /// Corresponds to the first and more obvious version component: Major.Minor.0.0
      /// </summary>
      Version,

      /// <summary>
      /// Corresponds to the second version component: 8.1.MajorPatch.0
      /// </summary>
      ServicePack,

      /// <summary>
      /// Corresponds to third and forth version components : 8.1.0.Patch
      /// </summary>
      Build
   }
}
