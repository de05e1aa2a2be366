namespace syveZo
{
	//////////////////////////////////////////////////////////////////////
	// Return code after a Registration operation
	//////////////////////////////////////////////////////////////////////

	//////////////////////////////////////////////////////////////////////
	// Return code values
	public enum AppRegistratorReturnCode
	{
		/// <summary>
		/// Negative values mark conditions outside the registration itself: no connection, or a
		/// restart needed elsewhere.
		/// </summary>
		NoInternetConnection = -1,
		/// <summary>
		/// Zero is the only success value; positive values are errors.
		/// </summary>
		Success = 0,
		ExceptionError = 1,
		ProductUnknown = 2,
		VersionUnknown = 3,
		ExternalRestartRequired = -2,
	}
}
