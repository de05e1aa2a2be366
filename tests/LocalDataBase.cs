using System;
using System.Data.SQLite;
using System.IO;

namespace Galvatec.Tests
{
    /// <summary>
    /// The local database (GALVATECUserFP.db3) of the test process: GalvatecUserFPDBManager keeps the
    /// first one it opens for the rest of the process, so the tests that read it share this one, each
    /// adding the rows it needs.
    /// </summary>
    static class LocalDataBase
    {
        static readonly Lazy<string> s_filePath = new Lazy<string>(() =>
        {
            string db = Path.Combine(Directory.CreateDirectory(Path.Combine(TestFolder.Make(), "DataBase")).FullName, "GALVATECUserFP.db3");
            SQLiteConnection.CreateFile(db);
            Sql(db, "CREATE TABLE GALVATEC_ZIP (ZIP_ID INTEGER, ZIP_FILE_NAME TEXT, ZIP_AUTOCAD TEXT, ZIP_DIRECTORY_NAME TEXT, ZIP_INCLUDE_FILES_TO_INSTALL TEXT)");
            return db;
        });

        public static string FilePath => s_filePath.Value;

        /// <summary>Runs a statement and returns the rows it changed.</summary>
        public static int Sql(string statement) => Sql(FilePath, statement);

        static int Sql(string db, string statement)
        {
            // Enlist=False: under Mono a WSHttpBinding client (the licence service of other tests)
            // leaves an ambient transaction on its thread, which would hold this write uncommitted.
            using (var con = new SQLiteConnection("Data Source=" + db + ";Enlist=False;Default Timeout=2"))
            {
                con.Open();
                using (var cmd = new SQLiteCommand(statement, con))
                    return cmd.ExecuteNonQuery();
            }
        }
    }
}
