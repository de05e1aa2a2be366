using System;

namespace zenraVio.Version
{
   /// <summary>
   /// Allows to specify version component to return.
   /// </summary>
   public enum versionType
   {
      /// <summary>
      /// From the ( Major, Minor, Patch, Release ) group this enumeration works with Major component.
      /// </summary>
      Version,
      /// <summary>
      /// From the ( Major, Minor, Patch, Release ) group this enumeration works with Minor and Patch components.
      /// </summary>
      ServicePack,
      /// <summary>
      /// From the ( Major, Minor, Patch, Release ) group this enumeration works with Release component.
      /// </summary>
      Build
   }
}
