/*
 * Checks whether a URL answers, through one shared instance built by the static constructor. The
 * private constructor stops other code from making more instances.
 */
using System;
using System.Net;

namespace zenraVio.Http
{
	#region HTTP MANAGER CLASS
	
	public class HttpManager
	{
		#region PRIVATE MEMBERS

		private static HttpManager m_Instance;
		
		#endregion
		
		#region PUBLIC GETTERS AND SETTERS
		
		public static HttpManager Instance
		{
			get
			{
				return m_Instance;
			}
		}

		#endregion

		#region PRIVATE METHODS

		private HttpManager(){}

		#endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Any response that comes back without an exception counts as existing. Error statuses,
		/// timeouts, bad URIs and every other failure return false.
		/// </summary>
		public bool HttpLinkExists(string strHttpPath)
		{
			if (string.IsNullOrEmpty(strHttpPath))
				return false;

			try
			{
				var request = WebRequest.Create(new Uri(strHttpPath));
				if (Proxy.ProxyEnable)
					request.Proxy = Proxy.GetProxy();

				request.Timeout = 30000;
				using (var response = request.GetResponse())
				{
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}
		
		#endregion

		#region STATIC CONSTRUCTORS

		static HttpManager()
		{
			m_Instance = new HttpManager();
		}

		#endregion
	}
	#endregion
}
