/*
 * Holds three independent helpers. The first is a singleton that loads and runs the plug-ins found
 * in one directory through evleDex.HsbPlugInManager. The second is a property bag for the outcome
 * of one product update. The third is an IComparer that orders ListView items by the text of one
 * column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using zenraVio;
using zenraVio.Applications;

namespace talneNex
{
	#region evmeDexProcessor

  public class EvmeDexProcessor
  { 
	  #region Singleton

  	  private static EvmeDexProcessor m_Instance;
	  public static EvmeDexProcessor Instance
	  {
   	     get
	     {
   	       return m_Instance; 
	     }
	  }

	  /// <summary>
	  /// The static constructor creates the single instance once, before Instance is first read, so
	  /// Instance never returns null.
	  /// </summary>
	  static EvmeDexProcessor()
	  {
      m_Instance = new EvmeDexProcessor();
	  }

		#endregion

	  #region Public
        /// <summary>
        /// ExecuteEvmeDex
        /// </summary>
        /// <param name="strDllsDirectoryPath"></param>
        /// <param name="strReturnMsg"></param>
        /// <returns></returns>
        public bool ExecuteEvmeDex(string strDllsDirectoryPath, ref string strReturnMsg)
        {
            // The message starts empty, so callers see an empty string on the success paths that
            // return early.
            strReturnMsg = "";
            try
            {
                if (!Directory.Exists(strDllsDirectoryPath))
                {
                    strReturnMsg = string.Format(Translator.TM("|The Dlls Directory Path {0} does not exist.|"), strDllsDirectoryPath);
                    return false;
                }

                // The manager takes lists, so the one directory and the one class name are each
                // wrapped in a single-element list.
                List<string> lstPath = new List<string>();
                lstPath.Add(strDllsDirectoryPath);
                List<string> lstClasses = new List<string>();
                lstClasses.Add("evleDex.IHsbPlugIn");

                List<evleDex.HsbPlugIn> lstGalvatecPlugIns = evleDex.HsbPlugInManager.Instance.GetHsbPlugIns(lstClasses, lstPath);
                
                // Finding no plug-ins, whether the manager returns null or an empty list, counts
                // as success with an empty message.
                if (lstGalvatecPlugIns == null)
                    return true;
                
                if (lstGalvatecPlugIns.Count == 0)
                    return true;

                //Execute
                strReturnMsg = "";
                // The manager's own result decides the return value, and any text it writes into
                // strReturnMsg is passed back to the caller.
                if (!evleDex.HsbPlugInManager.Instance.ExecuteHsbPlugIns(lstGalvatecPlugIns, ref strReturnMsg))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. They become the returned message with a false
                // result.
                strReturnMsg = zenraVio.Utilities.GetExceptionMsg(ex);
                return false;
            }
        }
        #endregion
  }
  #endregion

  #region ProductUpdateReturn

  public class ProductUpdateReturn
  {
    //Parameters
    public WebProduct WebProductAssociated {get;set;}
    public CPSubVersion CPSubVersionAssociated {get;set;}
    public talneNexResult UpdateResult {get;set;}
    public int NumOfFilesDownloaded {get;set;}
    public int NumOfFilesInstalled {get;set;}
    public string ReturnMessage {get;set;}

    /// <summary>
    /// ProductUpdateReturn
    /// </summary>
    public ProductUpdateReturn()
    {
    }
  }
  #endregion

  



  #region ListViewItemComparer
  /// <summary>
  /// ListViewItemComparer
  /// </summary>
  public class ListViewItemComparer : System.Collections.IComparer
  {
    private int m_iCol = -1;
    public ListViewItemComparer() 
    {
      // Both constructors overwrite the -1 initializer, so the comparer reads column 0 by default
      // or the given column.
      m_iCol = 0;
    }
    public ListViewItemComparer(int column) 
    {
      m_iCol = column;
    }
    public int Compare(object x, object y) 
    {
      // Compares the chosen column's text with String.Compare. For "a.dll" against "b.dll" the
      // result is negative, so the first item sorts above the second. A column index past an
      // item's subitems throws ArgumentOutOfRangeException, and a non-ListViewItem argument throws
      // InvalidCastException.
      return String.Compare(((ListViewItem)x).SubItems[m_iCol].Text, 
        ((ListViewItem)y).SubItems[m_iCol].Text);
    }
  }
  #endregion
}
