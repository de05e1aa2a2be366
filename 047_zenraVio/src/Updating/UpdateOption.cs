namespace zenraVio.Updating
{
    /// <summary>
    /// Represents "Agree" option as an enumeration.
    /// </summary>
    public enum UpdateOption
    {
      /// <summary>
      /// Will update.
      /// </summary>
        Update = 0,
      /// <summary>
      /// Will not update.
      /// </summary>
        NotUpdate = 1,
      /// <summary>
      /// Update all.
      /// </summary>
        All = 2
    }
}
