/*
 * Plain FTP or FTPS, numbered from 1; zero matches neither.
 */
namespace zenraVio.Network
{
   public enum FTPProtocol
   {
      FTP = 1,
      FTPS = 2
   }
}
