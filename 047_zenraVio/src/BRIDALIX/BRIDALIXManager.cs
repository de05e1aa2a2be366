namespace zenraVio.BRIDALIX
{
	#region ITW BUILD CHANGES GENERATOR MANAGER CLASS
	
	/// <summary>
	/// Singleton that exposes only the fixed name "BRIDALIX". The public constructor still allows
	/// other instances to be made.
	/// </summary>
	public class BRIDALIXManager
	{
		#region MEMBERS

		private static BRIDALIXManager m_Instance;
		private const string m_strBRIDALIXName = "BRIDALIX";

		#endregion

		#region PUBLIC GETTERS AND SETTERS

		public string BRIDALIXName
		{
			get
			{
				return m_strBRIDALIXName;
			}
		}

		public static BRIDALIXManager Instance
		{
			get
			{
				return m_Instance;
			}
		}

		#endregion

		#region CONSTRUCTORS

		public BRIDALIXManager()
		{}

		#endregion

		static BRIDALIXManager()
		{
			m_Instance = new BRIDALIXManager();
		}
	}

	#endregion
}
