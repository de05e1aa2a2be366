/*
 * Engine kinds: Auto is -1, then Dxx 0 up to Hmlx 5.
 */
namespace lordaLio.Formatters {
  public enum FormatterEngineType { Auto = -1, Dxx = 0, Xml, Hmm, JSON, Mmx, Hmlx };
}
