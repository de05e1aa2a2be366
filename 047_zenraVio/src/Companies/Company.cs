/*
 * Holds a company id and name in its property bag, with backing fields used when the bag has no
 * usable value.
 */
using System;
using zenraVio.DataBase;
using zenraVio.Persistence;

namespace zenraVio.Companies
{
	[Serializable]
	public class Company
	{
		[NonSerialized]
		private int m_iId = -1;
		[NonSerialized]
		private string m_strName = "";
		[NonSerialized]
		private PropertyBag m_PropertiesBag;

		public int Id
		{
			// Prefers the bag's "Id Associated" value when it is an int and copies it into the
			// field. Otherwise it falls back to the field, which starts at -1.
			get
			{
				if ( PropertiesBag.ContainsProperty( "Id Associated" ) == false )
				{
					return m_iId;
				}
				if ( ( PropertiesBag[ "Id Associated" ].Value is int ) == false )
				{
					return m_iId;
				}
				m_iId = ( int )PropertiesBag[ "Id Associated" ].Value;
				return m_iId;
			}
			// Writes both the field and the bag, so the bag must already exist when the setter
			// runs.
			set
			{
				m_iId = value;
				PropertiesBag[ "Id Associated" ].Value = m_iId;
			}
		}

		public string Name
		{
			get
			{
				if ( PropertiesBag.ContainsProperty( "Name Associated" ) == false )
				{
					return m_strName;
				}
				if ( ( PropertiesBag[ "Name Associated" ].Value is string ) == false )
				{
					return m_strName;
				}
				m_strName = ( string )PropertiesBag[ "Name Associated" ].Value;
				return m_strName;
			}
			set
			{
				m_strName = value;
				PropertiesBag[ "Name Associated" ].Value = m_strName;
			}
		}

		public PropertyBag PropertiesBag
		{
			get { return m_PropertiesBag; }
		}

		public Company()
		{
			// PropertiesBag
			m_PropertiesBag = new zenraVio.Persistence.PropertyBag( this );
		}

		/// <summary>
		/// Chaining to this() creates the property bag before the Id and Name setters write to it.
		/// </summary>
		public Company( int iId, string strName ) : this()
		{
			Id = iId;
			Name = strName;
		}
	}

}
