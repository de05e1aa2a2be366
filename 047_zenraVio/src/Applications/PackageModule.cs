/*
 * Pairs one package with one module under an id, as a plain record with a settable object state.
 * The id and both associations are set only by the constructor and have no setters.
 */
using System.ComponentModel;

namespace zenraVio.Applications
{
	/// <summary>
	/// PackageModule class.
	/// </summary>
	public class PackageModule 
	{

		//--------------------
		// ATTRIBUTES
		private int m_iId = -1;
		private Package m_Package;
		private Module m_Module;
		/// <summary>
		/// Stays Unknown when the three-argument constructor is used; only the four-argument
		/// constructor or the setter changes it.
		/// </summary>
		private ObjectState m_ObjectState = ObjectState.Unknown;


		//--------------------
		// PROPERTIES
		/// <summary>
		/// Get the PackageModule unique Id.
		/// </summary>
		public int Id
		{
			get
			{
				return m_iId;
			}
		}

		public Package PackageAssociated
		{
			get
			{
				return m_Package;
			}
		}


		public Module ModuleAssociated
		{
			get
			{
				return m_Module;
			}
		}

		[ReadOnly(true)]
		public ObjectState CurrentObjectState
		{
			get
			{
				return m_ObjectState;
			}
			set
			{
				m_ObjectState = value;
			}
		}


		//--------------------
		// CONSTRUCTORS
		public PackageModule(int iId, Package package, Module module)
		{
			m_iId = iId;
			m_Package = package;
			m_Module = module;
		}

		public PackageModule(int iId, Package package, Module module, ObjectState objectState)
			: this(iId, package, module)
		{
			m_ObjectState = objectState;
		}

	}


}
