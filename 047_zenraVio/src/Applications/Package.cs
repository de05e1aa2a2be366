/*
 * Holds one package's editable data and tracks whether any of it has changed since construction.
 * The setters of Name, AvailabilityEndDate, IsLite and Description go through SetValue, which
 * raises the change flag only on a real change. The constructors and the object-state setter write
 * fields directly, so they never raise it. Id and CreationDate are fixed at construction.
 */
using System;
using System.ComponentModel;

namespace zenraVio.Applications
{
	/// <summary>
	/// Package Class.
	/// </summary>
	public class Package
	{

		//--------------------
		// ATTRIBUTES
		private int m_iId = -1;
		private string m_strName = "";
		/// <summary>
		/// Every constructor overwrites both dates, so this 1 January 2000 default is never seen by
		/// callers.
		/// </summary>
		private DateTime m_dtCreationDate = new DateTime(2000, 1, 1);
		private DateTime m_dtAvailabilityEndDate = new DateTime(2000, 1, 1);
		private bool m_bIsLite = false;
		private string m_strDescription = "";


        /// <summary>
        /// Starts false and nothing in this class resets it. Once a setter changes a value it stays
        /// true for the life of the object, even if the old value is set back.
        /// </summary>
        private bool m_bAnyValueHasChanged = false;
		private ObjectState m_ObjectState = ObjectState.Unknown;


		//--------------------
		// PROPERTIES

		/// <summary>
		/// Get the package unique identifier.
		/// </summary>
		[Category("Package Information")]
		public int Id
		{
			get
			{
				return m_iId;
			}
		}

		/// <summary>
		/// Get or set the package Name.
		/// </summary>
		[Category("Package Information")]
		public string Name
		{
			get
			{
				return m_strName;
			}
			set
			{
                SetValue<string>(ref m_strName, value);
			}
		}

		/// <summary>
		/// Get the package creation date.
		/// </summary>
		[Category("Package Information")]
		public DateTime CreationDate
		{
			get
			{
				return m_dtCreationDate;
			}

		}

		/// <summary>
		/// Get or set the package Availablity End Date.
		/// </summary>
		[Category("Package Information")]
		public DateTime AvailabilityEndDate
		{
			get
			{
				return m_dtAvailabilityEndDate;
			}
            set
            {
                SetValue<DateTime>(ref m_dtAvailabilityEndDate, value);
            }
		}

		/// <summary>
		/// Get or set the package Is Lite setting.
		/// </summary>
		[Category("Package Information")]
		public bool IsLite
		{
			get
			{
				return m_bIsLite;
			}
			set
			{
                SetValue<bool>(ref m_bIsLite, value);
			}
		}

		/// <summary>
		/// Get or set the package description.
		/// </summary>
		[Category("Package Information")]
		public string Description
		{
			get
			{
				return m_strDescription;
			}
			set
			{
                SetValue<string>(ref m_strDescription, value);
			}
		}

        [Category("Package Information")]
        public bool AnyValueHasChanged
        {
            get
            {
                return m_bAnyValueHasChanged;
            }
        }

		[ReadOnly(true)]
		[Category("Package Information")]
		public ObjectState CurrentObjectState
		{
			get
			{
				return m_ObjectState;
			}
			// The state is written directly rather than through SetValue, so changing it does not
			// mark the package as changed.
			set
			{
				m_ObjectState = value;
			}
		}



		//--------------------
		// CONSTRUCTORS
		public Package(int iId, string strName)
		{
			m_iId = iId;
			m_strName = strName;
			// Convert.ToDateTime(null) yields DateTime.MinValue, so a package built from id and
			// name alone has both dates at MinValue and IsLite false.
			m_dtCreationDate = Convert.ToDateTime(null);
			m_dtAvailabilityEndDate = Convert.ToDateTime(null);
			m_strDescription = "";
		}

		public Package(int iId, string strName, DateTime dtCreationDate, DateTime dtAvailabilityEndDate, bool bIsLite, string strDescription)
		{
			m_iId = iId;
			m_strName = strName;
			m_dtCreationDate = dtCreationDate;
			m_dtAvailabilityEndDate = dtAvailabilityEndDate;
			m_bIsLite = bIsLite;
			m_strDescription = strDescription;
		}

		public Package(int iId, string strName, DateTime dtCreationDate, DateTime dtAvailabilityEndDate, bool bIsLite, string strDescription, ObjectState objectState)
			: this(iId, strName, dtCreationDate, dtAvailabilityEndDate, bIsLite, strDescription)
		{
			m_ObjectState = objectState;
		}


        //--------------------
        // METHODS
        private void SetValue<T>(ref T varName, T value)
        {
            // Equals decides whether anything changed. For example, setting Name to "Main" when it
            // already is "Main" returns here and leaves AnyValueHasChanged untouched.
            if (varName.Equals(value))
            {
                return;
            }
            m_bAnyValueHasChanged = true;
            varName = value;
        }


		public override string ToString()
		{
			return this.m_strName;
		}

		public Package Clone()
		{
			// The copy starts with ObjectState.Unknown and AnyValueHasChanged false, since neither
			// the state nor the flag is passed to the constructor.
			return new Package(m_iId, m_strName, m_dtCreationDate, m_dtAvailabilityEndDate, m_bIsLite, m_strDescription);
		}


	}


}
