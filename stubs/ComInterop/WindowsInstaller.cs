// Stand-in for the COM interop assembly WindowsInstaller (the Windows Installer automation
// interface). Only the types are declared: the code creates the installer from its COM ProgID,
// which does not exist off Windows, so it takes its failure path.
namespace WindowsInstaller
{
    public enum MsiOpenDatabaseMode
    {
        msiOpenDatabaseModeReadOnly = 0,
        msiOpenDatabaseModeTransact = 1,
        msiOpenDatabaseModeDirect = 2,
        msiOpenDatabaseModeCreate = 3,
        msiOpenDatabaseModeCreateDirect = 4
    }

    public interface Installer
    {
        Database OpenDatabase(string DatabasePath, object OpenMode);
        Record CreateRecord(int Count);
    }

    public interface Database
    {
        View OpenView(string Sql);
    }

    public interface View
    {
        void Execute(Record Params);
        Record Fetch();
    }

    public interface Record
    {
        string get_StringData(int Field);
        void set_StringData(int Field, string Value);
    }
}
