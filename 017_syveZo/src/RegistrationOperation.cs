namespace syveZo
{
	// The online licence operation a fingerprint request is composed for
	public enum RegistrationOperation
	{
		AuthorizeLicense,
		ExtendLicense,
	}
}
