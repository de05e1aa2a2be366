/*
 * A single shared instance, created in the static constructor, offers helpers over collections of
 * AcadProductInfo. One helper picks the product with the highest Version, and another filters
 * products by matching release names. The Hashtable overload converts its input to a typed
 * dictionary and then delegates to the dictionary overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Microsoft.Win32;

namespace zenraVio
{
  public class AcadProductManager
  {
      #region Static fields

      /// <summary>
      /// Set once by the static constructor before first use of the class and never reassigned.
      /// </summary>
      private static AcadProductManager m_Instance;
      public static AcadProductManager Instance
      {
          get { return m_Instance; }
      }

      #endregion

      #region Constructor/Destructor
      static AcadProductManager()
      {
          m_Instance = new AcadProductManager();
      }

      /// <summary>
      /// Private constructor
      /// </summary>
      private AcadProductManager()
      {
      }

      #endregion

    #region Helper methods

    /// <summary>
    /// Null entries are skipped, and the strict less-than test keeps the earlier product on a tie.
    /// For example, versions 2019, 2021 and 2021 in that order return the first 2021 entry. A
    /// dictionary whose values are all null gives null.
    /// </summary>
    public AcadProductInfo GetMajorAcadProductInfo(Dictionary<string, AcadProductInfo> dicAcadProductInfo)
    {
        if (dicAcadProductInfo == null || dicAcadProductInfo.Count ==0)
        {
            return null;
        }
        AcadProductInfo majorAcadProduct = null;
        foreach (AcadProductInfo acadProduct in dicAcadProductInfo.Values)
        {
            if (acadProduct != null)
            {
                if (majorAcadProduct == null)
                {
                    majorAcadProduct = acadProduct;
                }
                else if(majorAcadProduct.Version < acadProduct.Version)
                {
                    majorAcadProduct = acadProduct;
                }
            }
        }
        return majorAcadProduct;
    }

    public AcadProductInfo GetMajorAcadProductInfo(Hashtable htAcadProductInfo)
    {
        if (htAcadProductInfo == null || htAcadProductInfo.Count ==0)
        {
            return null;
        }
        // Every key must be a string and every value an AcadProductInfo, otherwise the cast throws
        // InvalidCastException.
        Dictionary<string, AcadProductInfo> dicAcadProductInfo = htAcadProductInfo.Cast<System.Collections.DictionaryEntry>().ToDictionary(kvp => (string)kvp.Key, kvp => (AcadProductInfo)kvp.Value);

        return (GetMajorAcadProductInfo(dicAcadProductInfo));
    }

    /// <summary>
    /// Returns the products whose version name matches one of the given version infos.
    /// If no version infos are given, all products are returned.
    /// </summary>
    /// <param name="lstAllAcadProductInfos"></param>
    /// <param name="lstAcadVersionInfos"></param>
    /// <returns></returns>
    public List<AcadProductInfo> GetAcadProductInfosByAcadVersionInfos(List<AcadProductInfo> lstAllAcadProductInfos, List<zenraVio.Acad.AcadVersionInfo> lstAcadVersionInfos)
    {      
      // The comparison is an ordinal string equality on VersionName. A product is added once for
      // each matching version info, so duplicate version infos add the same product more than
      // once.
      List<AcadProductInfo> lstAcadProductInfosToUpdate = new List<AcadProductInfo>();
      if (lstAllAcadProductInfos == null || lstAllAcadProductInfos.Count == 0)
      {
          return lstAcadProductInfosToUpdate;
      }
      if (lstAcadVersionInfos == null || lstAcadVersionInfos.Count == 0)
      {
          // Returns the caller's own list instance, not a copy.
          return lstAllAcadProductInfos;
      }

      foreach (AcadProductInfo acadProduct in lstAllAcadProductInfos)
      {
          if (acadProduct != null)
          {
              foreach (zenraVio.Acad.AcadVersionInfo acadVersionInfo in lstAcadVersionInfos)
              {
                  if (acadVersionInfo != null)
                  {
                      if (acadProduct.VersionName != acadVersionInfo.VersionName)
                      {
                          continue;
                      }
                      else
                      {
                          lstAcadProductInfosToUpdate.Add(acadProduct);
                      }
                  }
              }
          }
      }
      return lstAcadProductInfosToUpdate;
    }
    #endregion
  }
}
