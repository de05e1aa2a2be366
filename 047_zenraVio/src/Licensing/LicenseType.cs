/*
 * Licensing data types and the lookups done on them. LicenseType is a mostly read-only record that
 * displays as its Type text. ProductLicenseReference pairs a product id with a license id and can
 * be round-tripped through a DataSet by XML serialization. ProductLicenseReferenceManager is a
 * static-instance helper that searches lists, collections and a hashtable of these pairs, decides
 * whether a pair is accepted, and builds a UNION SQL query from per-pair sentences supplied by
 * ProductManager.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using System.IO;

namespace zenraVio.Licensing
{
	#region LICENSE TYPE CLASS

	/// <summary>
	/// Id and Description are fixed by the constructor; only Type can change afterwards, and
	/// ToString returns it.
	/// </summary>
	public class LicenseType
	{
		private int m_iId = -1;
		private string m_strType = "";
		private string m_strDescription = "";

		public int Id
		{
			get
			{
				return m_iId;
			}
		}
		public string Type
		{
			set
			{
				m_strType = value;
			}
			get
			{
				return m_strType;
			}
		}
		public string Description
		{
			get
			{
				return m_strDescription;
			}
		}

		public LicenseType( int iId, string strType, string strDescription )
		{
			m_iId = iId;
			m_strType = strType;
			m_strDescription = strDescription;
		}

		public override string ToString()
		{
			return m_strType;
		}
	}

	#endregion

	#region LICENSE PRODUCT, OPTION AND VALUE CLASS

	/// <summary>
	/// Both ids default to -1. The [NonSerialized] marks affect only field-based serialization;
	/// XmlSerializer, used below, writes the public read/write ProductId and LicenseId properties
	/// instead.
	/// </summary>
	[Serializable]
	public class ProductLicenseReference
	{
		[NonSerialized]
		private int m_iProductId = -1;
		[NonSerialized]
		private int m_iLicenseId = -1;

		public int ProductId
		{
			set
			{
				m_iProductId = value;
			}
			get
			{
				return m_iProductId;
			}
		}

		public int LicenseId
		{
			set
			{
				m_iLicenseId = value;
			}
			get
			{
				return m_iLicenseId;
			}
		}

		public ProductLicenseReference()
			: base() {}

		public ProductLicenseReference( int iProductId, int iLicenseId )
			: base()
		{
			m_iProductId = iProductId;
			m_iLicenseId = iLicenseId;
		}

		#region PRODUCT LICENSE REFERENCE SERIALIZATION

		/// <summary>
		/// Returns null with a message for a null or empty list. Otherwise the list is serialized
		/// to XML in a memory stream, the stream is rewound so the DataSet reads from its start,
		/// and ReadXml infers the tables from that XML. Any exception returns null with a message.
		/// </summary>
		public static DataSet SerializeProductLicenseReferencesListAsDataSet( List<ProductLicenseReference> lstProductLicenseReferences,
			ref string strReturnMsg )
		{
			strReturnMsg = "";
			if(lstProductLicenseReferences == null)
			{ strReturnMsg = Translator.TM( "|The Product License References List is null.|" ); return null; }
			if(lstProductLicenseReferences.Count == 0)
			{ strReturnMsg = Translator.TM( "|The Product License References List does not have any Element.|"); return null; }

			StreamWriter streamWriter = null;
			MemoryStream memStream = null;
			StreamReader streamReader = null;

			try
			{
				XmlSerializer productLicenseReferenceSerializer = new
					XmlSerializer( lstProductLicenseReferences.GetType() );

				memStream = new MemoryStream();
				streamWriter = new StreamWriter( memStream );
				productLicenseReferenceSerializer.Serialize( streamWriter,
					lstProductLicenseReferences );

				streamWriter.BaseStream.Position = 0;

				streamReader = new StreamReader( streamWriter.BaseStream );
				DataSet dsProductLicenseReferences = new DataSet();
				streamReader.BaseStream.Position = 0;
				dsProductLicenseReferences.ReadXml( streamReader );
				return dsProductLicenseReferences;
			}
			catch( Exception ex )
			{
				strReturnMsg = Translator.TM( "|The Product License References List could not be Serialized.|" ) + "\n\n" + Utilities.GetExceptionMsg( ex );
				return null;
			}
			finally
			{
				if( memStream != null )
				{
					memStream.Close();
					memStream = null;
				}
				if( streamWriter != null )
				{
					streamWriter.Close();
					streamWriter = null;
				}
				if( streamReader != null )
				{
					streamReader.Close();
					streamReader = null;
				}
			}
		}

		/// <summary>
		/// Never returns null: a null DataSet, missing tables, or an empty first table each return
		/// an empty list with a message, and so does any exception. strReturnMsg is written only on
		/// those paths and is left as passed in on success.
		/// </summary>
		public static List<ProductLicenseReference> DeserializeProductLicenseReferencesListFromDataSet( DataSet dsProductLicenseReferences,
			ref string strReturnMsg )
		{
			List<ProductLicenseReference> objProductLicenseReferencesList = new List<ProductLicenseReference>();

			if( dsProductLicenseReferences == null )
			{ strReturnMsg = Translator.TM( "|The Product License References Data Set is Null.|" ); return objProductLicenseReferencesList; }
			if( dsProductLicenseReferences.Tables == null )
			{ strReturnMsg = Translator.TM( "|The Product License References Data Set does not have Data Tables.|" ); return objProductLicenseReferencesList; }
			if( dsProductLicenseReferences.Tables.Count == 0 )
			{ strReturnMsg = Translator.TM( "|The Product License References Data Set does not have any Data Table with Elements.|" ); return objProductLicenseReferencesList; }
			if( dsProductLicenseReferences.Tables[0].Rows == null )
			{ strReturnMsg = Translator.TM( "|The Product License References Data Set does not have Elements.|" ); return objProductLicenseReferencesList; }
			if( dsProductLicenseReferences.Tables[0].Rows.Count == 0 )
			{ strReturnMsg = Translator.TM( "|The Product License References Data Set does not any Element.|" ); return objProductLicenseReferencesList; }

			MemoryStream memStream = null;

			try
			{
				XmlSerializer formatter = new XmlSerializer( objProductLicenseReferencesList.GetType() );

				using( memStream = new MemoryStream() )
				{
					// The DataSet is written back out as XML and rewound. The XmlSerializer must
					// find the same list shape it would produce itself; a mismatch throws and is
					// handled in the catch.
					dsProductLicenseReferences.WriteXml( memStream );
					memStream.Position = 0;
					objProductLicenseReferencesList = (List<ProductLicenseReference>) formatter.Deserialize( memStream );
					return objProductLicenseReferencesList;
				}
			}
			catch( Exception ex )
			{
				strReturnMsg = Translator.TM( "|The Product License References List could not be Deserialized.|" ) + "\n\n" + Utilities.GetExceptionMsg( ex );
				objProductLicenseReferencesList = new List<ProductLicenseReference>();
				return objProductLicenseReferencesList;
			}
		}

		#endregion
	}
	#endregion

	#region PRODUCT LICENSE REFERENCE MANAGER

	public class ProductLicenseReferenceManager
	{
		private static ProductLicenseReferenceManager m_Instance;

		# region GETTERS AND SETTERS

		public static ProductLicenseReferenceManager Instance
		{
			get
			{
				return m_Instance;
			}
		}

		# endregion

		static ProductLicenseReferenceManager()
		{
			m_Instance = new ProductLicenseReferenceManager();
		}

		#region METHODS

		#region PLR LICENSES LISTS ONES

		/// <summary>
		/// Each non-null pair with ProductId 0 or more and LicenseId 1 or more adds
		/// ProductManager's sentence for that pair, unless the sentence is blank. Then one sentence
		/// for unrestricted products over all collected license ids is added. Each part is wrapped
		/// in parentheses and joined with UNION, so parts A and B plus unrestricted U give " SELECT
		/// * FROM (A ) UNION (B ) UNION (U ) ORDER BY PRODUCT".
		/// </summary>
		public string GetUnionOfProductLicenseReferenceSqlSentences( List<ProductLicenseReference> lstProductLicenseReferences )
		{
			if(	lstProductLicenseReferences == null || lstProductLicenseReferences.Count == 0 )
				return "";

			string strSentenceReturn = "";
			string strCurrentSentence = "";
            foreach(ProductLicenseReference prl in lstProductLicenseReferences)
			{
				if(    prl != null
					&& prl.ProductId >= 0
					&& prl.LicenseId >= 1 )
				{
					strCurrentSentence = zenraVio.Applications.ProductManager.Instance.GetProductAndPermissionsForLicenseSqlSentence( prl.ProductId, prl.LicenseId );
					if( strCurrentSentence.Trim().Length != 0 )
					{
						if( strSentenceReturn.Trim().Length > 0 )
							strSentenceReturn += " UNION (";
						else
							strSentenceReturn += " (";

						strSentenceReturn += strCurrentSentence + " )";
					}
				}
			}

			List<int> lstLicensesIds = Instance.GetLicenseIdsFromProductLicenseReferences( lstProductLicenseReferences );
			if( lstLicensesIds == null )
				lstLicensesIds = new List<int>();
			strCurrentSentence = zenraVio.Applications.ProductManager.Instance.GetUnrestrictedProductsAndPermissonsForLicenseSqlSentence( lstLicensesIds );
			// When the unrestricted sentence is blank, the joined parts are returned as they are,
			// with no SELECT * FROM prefix and no ORDER BY.
			if( strCurrentSentence.Trim().Length == 0 )
				return strSentenceReturn;

			if( strSentenceReturn.Trim().Length > 0 )
				strSentenceReturn += " UNION (";
			else
				strSentenceReturn += " (";

			strSentenceReturn += strCurrentSentence + " )";

			strSentenceReturn = " SELECT * FROM" + strSentenceReturn + " ORDER BY PRODUCT";
			return strSentenceReturn;
		}

		/// <summary>
		/// Collects distinct license ids in first-seen order, skipping null entries and negative
		/// ids. An id of 0 is kept only when its ProductId is 5. For the pairs (1,2), (3,2), (4,0)
		/// and (5,0) the result is [2, 0].
		/// </summary>
		public List<int> GetLicenseIdsFromProductLicenseReferences( List<ProductLicenseReference> lstProductLicenseReferences )
		{
			List<int> lstLicensesIds = new List<int>();

            if(    lstProductLicenseReferences == null
				|| lstProductLicenseReferences.Count == 0 )
				return lstLicensesIds;

            foreach(ProductLicenseReference prl in lstProductLicenseReferences)
			{
                if(    prl != null
					&& prl.LicenseId >= 0				)
				{
                    if( prl.LicenseId != 0 || prl.ProductId == 5 )
				{
						if( ! lstLicensesIds.Contains( prl.LicenseId ) )
							lstLicensesIds.Add( prl.LicenseId );
					}
				}
			}
			return lstLicensesIds;
		}

		#endregion

		#region PLR LISTS ONES

		/// <summary>
		/// True when at least one element matches both the ProductId and the LicenseId of
		/// prlToCheck; null or empty input returns false.
		/// </summary>
		public bool ProductLicenseReferencesListContainsProductLicenseReference( List<ProductLicenseReference> lstProductLicenseReferences, ProductLicenseReference prlToCheck )
		{
			if( lstProductLicenseReferences == null || lstProductLicenseReferences.Count == 0 )
				return false;

			if( prlToCheck == null )
				return false;

			IEnumerable<ProductLicenseReference> reqPrLs = lstProductLicenseReferences.Where( plr =>
			plr.ProductId == prlToCheck.ProductId && plr.LicenseId == prlToCheck.LicenseId );

			if( reqPrLs == null || reqPrLs.Count() == 0 )
				return false;

			return true;
		}

		#endregion

		#region PLR COLLECTIONS ONES

		public bool ProductLicenseReferencesCollectionContainsProductLicenseReference( ICollection colProductLicenseReferences,
			ProductLicenseReference prlToCheck )
		{
			if( colProductLicenseReferences == null )
				return false;

			if( colProductLicenseReferences.Count == 0 )
				return false;
			
			// Cast requires every element to be a ProductLicenseReference or null and throws on
			// anything else. The copied list is then searched by the list overload.
			List<ProductLicenseReference> lstProductLicenseReferences = colProductLicenseReferences.Cast<ProductLicenseReference>().ToList();
			if( lstProductLicenseReferences == null )
				return false;

			if( lstProductLicenseReferences.Count == 0 )
				return false;

			return ProductLicenseReferencesListContainsProductLicenseReference( lstProductLicenseReferences, prlToCheck );
		}

		#endregion

		#region OTHER METHODS ONES

		/// <summary>
		/// Returns the first element in list order that matches both ids, or null when none
		/// matches.
		/// </summary>
		public ProductLicenseReference GetProductLicenseReferenceFromProductLicenseReferencesList( List<ProductLicenseReference> lstProductLicenseReferences,
			int iProductId, int iLicenseId)
		{
			if( lstProductLicenseReferences == null )
				return null;

			if( lstProductLicenseReferences.Count == 0 )
				return null;

			IEnumerable<ProductLicenseReference> reqPrLs = lstProductLicenseReferences.Where( plr =>
			plr.ProductId == iProductId && plr.LicenseId == iLicenseId );

			if( reqPrLs == null )
				return null;

			if( reqPrLs.Count() == 0 )
				return null;

			return reqPrLs.ToList()[0];
		}


		/// <summary>
		/// Always returns a list, possibly empty and never null, holding every pair whose ProductId
		/// equals the product's.
		/// </summary>
		public List<ProductLicenseReference> GetProductLicenseReferencesByProductFromProductLicenseReferencesList( List<ProductLicenseReference> lstProductLicenseReferences,
					zenraVio.Applications.Product pr )
		{
			List<ProductLicenseReference> reqPRL = new List<ProductLicenseReference>();
			if( lstProductLicenseReferences == null )
				return reqPRL;

			if( lstProductLicenseReferences.Count == 0 )
				return reqPRL;

			if( pr == null )
				return reqPRL;

			IEnumerable<ProductLicenseReference> reqPrLs = lstProductLicenseReferences.Where( plr =>
			plr.ProductId == pr.ProductId );

			if( reqPrLs == null )
				return reqPRL;

			if( reqPrLs.Count() == 0 )
				return reqPRL;

			reqPRL = reqPrLs.ToList();
			return reqPRL;
		}

		public ProductLicenseReference GetProductLicenseReferenceFromProductLicenseReferencesCollection( ICollection colProductLicenseReferences,
			int iProductId, int iLicenseId )
		{
			if( colProductLicenseReferences == null )
				return null;

			if( colProductLicenseReferences.Count == 0 )
				return null;

			List<ProductLicenseReference> lstProductLicenseReferences = colProductLicenseReferences.Cast<ProductLicenseReference>().ToList();

			if( lstProductLicenseReferences == null )
				return null;
			if( lstProductLicenseReferences.Count == 0 )
				return null;

			return GetProductLicenseReferenceFromProductLicenseReferencesList( lstProductLicenseReferences,
				iProductId, iLicenseId);
		}

		/// <summary>
		/// Only entries keyed by a ProductLicenseReference with a WebProduct value are considered.
		/// A key with license 0 matches any iLicenseId; otherwise the ids must be equal. Names are
		/// compared after invariant uppercasing, so case does not matter, and the first hit in the
		/// hashtable's enumeration order, which is not defined, is returned.
		/// </summary>
		public ProductLicenseReference GetProductLicenseReferenceFromWebProductsHashtable( Hashtable htWebProducts,
			string strProductName, int iLicenseId )
		{
			if( htWebProducts == null )
				return null;

			if( htWebProducts.Count == 0 )
				return null;

			if( strProductName.Trim().Length == 0 )
				return null;

			foreach( DictionaryEntry entry in htWebProducts )
			{
				if( entry.Key is ProductLicenseReference && entry.Value is zenraVio.Applications.WebProduct )
				{
					ProductLicenseReference prlAux = (ProductLicenseReference) entry.Key;
					if( prlAux.LicenseId != iLicenseId && prlAux.LicenseId != 0 )
						continue;

					if(    ((zenraVio.Applications.WebProduct) entry.Value).Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture)
						== strProductName.ToUpper(System.Globalization.CultureInfo.InvariantCulture) )
						return (ProductLicenseReference) entry.Key;
				}
			}
			return null;
		}

		/// <summary>
		/// A pair is accepted when some list entry has its product and either the same license or
		/// plrToCheck has license 0. It is rejected when its product appears only with other
		/// licenses, and accepted when its product is absent from the list. For a list holding
		/// (1,2), the pairs (1,2), (1,0) and (7,3) are accepted and (1,3) is rejected.
		/// </summary>
		public bool IsProductLicenseReferenceFromListAccepted( List<ProductLicenseReference> lstProductLicenseReferences,
			ProductLicenseReference plrToCheck )
		{
			if( lstProductLicenseReferences == null )
				return false;

			if( lstProductLicenseReferences.Count == 0 )
				return false;

			if( plrToCheck == null )
				return false;

			// Set once the product is seen without a matching license, which turns the final
			// result into false.
			bool blnThereIsAnPLREmbebed = false;
			foreach( ProductLicenseReference plr in lstProductLicenseReferences )
			{
				if( plr == null )
					continue;

				if( plr.ProductId == plrToCheck.ProductId )
				{
					if(    plr.LicenseId == plrToCheck.LicenseId
						|| plrToCheck.LicenseId == 0 )
						return true;

					blnThereIsAnPLREmbebed = true;
				}
			}
			return !( blnThereIsAnPLREmbebed );
		}

		#endregion

		#endregion
	}
	#endregion
}
