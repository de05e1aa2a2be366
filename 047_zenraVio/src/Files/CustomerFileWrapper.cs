/*
 * Extends a customer file with the wrapper of its file reference and a changeable object state,
 * taking the base file reference from that wrapper at construction.
 */
using zenraVio;
using zenraVio.DataBase;
using zenraVio.Users;

namespace zenraVio.Files
{
	public class CustomerFileWrapper : CustomerFile
	{
		private FileRefWrapper m_FileRefWrapper = null;
		private ObjectState m_ObjectState = ObjectState.Unknown;

		/// <summary>
		/// fileRefWrapper must not be null, because its FileRefAssociated is read to build the base
		/// object.
		/// </summary>
		public CustomerFileWrapper(int iId,
															 Customer customer,
															 FileRefWrapper fileRefWrapper,
															 ObjectState objectState)
			: base(iId, customer, fileRefWrapper.FileRefAssociated)
		{
			m_FileRefWrapper = fileRefWrapper;
			m_ObjectState = objectState;
		}

		#region Properties
		public FileRefWrapper FileRefWrapperAssociated
		{
			get { return m_FileRefWrapper; }
		}

		public ObjectState CurrentObjectState
		{
			get { return m_ObjectState; }
			set { m_ObjectState = value; }
		}
		#endregion Properties
	}
}
