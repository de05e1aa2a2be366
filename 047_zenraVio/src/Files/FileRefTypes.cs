/*
 * Shared file types: callback delegates, the FreeFileType and SetupFileType enums, and
 * IUploadFile, whose events report upload length, start position, step size, each step, start and
 * finish.
 */
using zenraVio.Applications;

namespace zenraVio.Files
{
   public delegate void FileRefDel( FileRef fileRef );
   
   public enum FreeFileType
   {
      General,
      ObjectEnabler
   }

   public interface IUploadFile
   {
      event zenraVio.Files.SetDoubleDel FileLengthHasBeenChanged;
      event zenraVio.Files.SetDoubleDel FilePositionToStartUploadHasBeenChanged;
      event zenraVio.Files.SetDoubleDel StepHasBeenChanged;
      event zenraVio.Files.VoidDel PerformStep;
      event zenraVio.Files.VoidDel FileHasBeenUploaded;
      event zenraVio.Files.VoidDel FileUploadHasStarted;
   }

   public delegate void SetDoubleDel( double dValue );

   public enum SetupFileType
   {
      Exe,
      /// <summary>
      /// Unknown sits between Exe and Zip, so the default value 0 is Exe, not Unknown.
      /// </summary>
      Unknown,
      Zip
   }
   public delegate void VoidDel() ; //this delegate has no parameters and void as a return value.
}
