namespace garviNix.cysaRel
{
    /// <summary>
    /// Where the licence client keeps the logged-in user's refresh token (under HKCU).
    /// </summary>
    public static class RegistryPaths
    {
        public const string Credentials = @"Software\garvinix\cysaRel\Credentials";
        public const string RefreshToken = "RefreshToken";
    }
}
