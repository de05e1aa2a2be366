namespace lordaLio.Collections
{
  /// <summary>
  /// Implemented by types that can be saved to and restored from an HsbMap.
  /// </summary>
  public interface IMapObject
  {
    /// <summary>
    /// Gets the map object as an hsb Map.
    /// </summary>
    HsbMap ToMap();
    /// <summary>
    /// Fill the map from hsb Map.
    /// </summary>
    void FromMap(HsbMap map);
  }
}
