using lordaLio.Collections;

namespace lordaLio.Formatters {
  /// <summary>
  /// Any object that hands out and takes in an HsbMap.
  /// </summary>
  public interface IMapClient {
    HsbMap GetMap();
    void SetMap(HsbMap map);
  }
}
