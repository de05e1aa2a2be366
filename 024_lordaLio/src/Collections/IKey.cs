namespace lordaLio.Collections
{
  /// <summary>
  /// Interface to get and set Key property for a derived class.
  /// This interface acts as a glue between lordaLio.Collections namespace and its derived classes.
  /// The real reason behind this interface is that the lordaLio.Collections namespace contains classes 
  /// (HsbDictionary) that needs access to the Key property of derived HsbMapEntries. Adding this
  /// interface provides the necessary information to the HsbDictionary class (and all its derived classes)
  /// about the Key property of their items.
  /// </summary>
  public interface IKey
  {
        /// <summary>
        /// Gets or sets the Key.
        /// </summary>
        string Key { get; set; }
    }
}
