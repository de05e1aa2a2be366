/*
 * Result codes that the fixer returns as integers and the program uses as its exit code.
 */
namespace syvoNia
{
    public enum ErrorCode
    {
        None,
        NotValidArguments,
        UpdaterFixInfoXmlFilePathIsInvalid,
        UpdaterFixInfoCouldNotBeGotten,
        OldTalneNexBasicDataZipFileNotFound,
        MinimunOldTalneNexStructureNotCreated
    }
}
