using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using zenraVio;

namespace Galvatec.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel; these share open forms and static
    /// managers with the other WinForms test classes.
    /// </summary>
    [Collection("WinForms")]
    public class CoreTests
    {
        [Fact]
        public void UtilitiesCopyMeasureAndDeleteDirectories()
        {
            string root = TestFolder.Make();
            string src = Path.Combine(root, "src"), dst = Path.Combine(root, "dst");
            Directory.CreateDirectory(Path.Combine(src, "keep"));
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "12345");
            File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "678");
            File.WriteAllText(Path.Combine(src, "keep", "c.txt"), "9");

            Utilities.CopyDirectory(new DirectoryInfo(src), new DirectoryInfo(dst));
            Assert.Equal("678", File.ReadAllText(Path.Combine(dst, "sub", "b.txt")));
            // Every file under dst counts, nested ones too: 5 + 3 + 1 = 9 bytes.
            Assert.Equal(9, Utilities.GetDirectorySize(dst));
            // root\src is not an ancestor of dst\sub but a child of one, so the subfolders of each
            // parent level are searched by name.
            Assert.Equal(Path.Combine(root, "src"), Utilities.GetFirstDirPathOfADirNameFromParentDirectoryLevels(Path.Combine(dst, "sub"), "src"));

            // the content goes except the folders named; the folder itself stays
            Assert.True(Utilities.DeleteDirectoryContent(dst, false, DeleteFileMode.ForceToDeleteFileInAnyCase, new List<string> { "keep" }, null));
            // Only the top-level "keep" entry survives.
            Assert.Equal(new[] { "keep" }, Directory.GetFileSystemEntries(dst).Select(Path.GetFileName).ToArray());
            // dst still holds "keep", so it is not deleted and false comes back.
            Assert.False(Utilities.DeleteDirectoryIfItIsEmpty(dst));

            // a read-only file does not stop the removal
            File.SetAttributes(Path.Combine(src, "a.txt"), FileAttributes.ReadOnly);
            Assert.True(Utilities.DeleteDirectoryWithoutNotifications(src));
            Assert.False(Directory.Exists(src));
        }

        /// <summary>
        /// Shows a message through MessageManager and presses one of its buttons once the box is open.
        /// </summary>
        static DialogResult ShowAndPress(messageType type, string buttonName, out string[] buttons)
        {
            string[] seen = null;
            // ShowMessage returns only once the box has closed, so the button has to be pressed
            // from a WinForms timer whose Tick runs while the box's message loop is pumping.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.OfType<FrmDisplayMessage>().FirstOrDefault(f => f.Visible);
                // The first ticks can come before the box is shown, so polling goes on.
                if (box == null)
                    return;
                // Stopped before the click so no later tick presses a button on another box.
                timer.Stop();
                // Sorted by name so the comparison does not depend on control order.
                seen = box.Controls.OfType<Button>().Where(b => b.Visible).Select(b => b.Name).OrderBy(n => n).ToArray();
                box.Controls.OfType<Button>().First(b => b.Name == buttonName).PerformClick();
            };
            timer.Start();
            DialogResult result = MessageManager.ShowMessage("CoreTests", type, "Message text");
            timer.Dispose();
            // Stays null if no visible box ever appeared.
            buttons = seen;
            return result;
        }

        [Fact]
        public void ShowMessageOpensItsBoxAndQuestionsAnswerYesOrNo()
        {
            Assert.Equal(DialogResult.OK, ShowAndPress(messageType.Information, "btnOk", out string[] infoButtons));
            Assert.Equal(new[] { "btnOk" }, infoButtons);

            Assert.Equal(DialogResult.No, ShowAndPress(messageType.Question, "btnNo", out string[] questionButtons));
            Assert.Equal(new[] { "btnNo", "btnYes" }, questionButtons);
        }

        [Fact]
        public void LocalSQLiteDataBaseAnswersZipQueries()
        {
            string db = LocalDataBase.FilePath;
            LocalDataBase.Sql("INSERT INTO GALVATEC_ZIP VALUES (7, 'galvatec_Content_3.zip', '0', 'Content\\3', 'True')");

            string msg = "";
            Assert.NotNull(zenraVio.DataBase.GalvatecUserFPDBManager.Instance.GetSqLiteDBManager(db, false, ref msg));
            var local = zenraVio.DataBase.GALVATECUserFPLocal.Instance;
            Assert.True(local.ExistsDataBaseFile);
            Assert.Equal("galvatec_Content_3.zip", local.GetZipFileNameFromZipFileDirectoryName("Content\\3"));
            Assert.True(local.ZipFileIncludesFilesToInstall("galvatec_Content_3.zip"));
            // An unknown directory name gives an empty string, not null.
            Assert.Equal("", local.GetZipFileNameFromZipFileDirectoryName("it's missing"));

            // The connection is closed after each query, also inside an ambient transaction, so
            // another writer gets the file at once.
            using (new System.Transactions.TransactionScope())
            {
                Assert.False(local.ZipFileIncludesFilesToInstall("galvatec_Other.zip"));
                Assert.Equal(1, LocalDataBase.Sql("UPDATE GALVATEC_ZIP SET ZIP_INCLUDE_FILES_TO_INSTALL = 'False' WHERE ZIP_ID = 7"));
            }
            // The update survives the scope ending without Complete.
            Assert.False(local.ZipFileIncludesFilesToInstall("galvatec_Content_3.zip"));
        }

        [Fact]
        public void SetupDataCutsTheWholeGalvatecPrefixFromZipNames()
        {
            Assert.Equal("2008", norraNia.SetupData.Instance.GetZipInternalDirPathFromGalvatecZipFileName("galvatec_2008.zip"));
            // Only the leading "galvatec_" and the ".zip" are cut; the remaining underscore
            // becomes a path separator.
            Assert.Equal("acrobatWrap\\2008", norraNia.SetupData.Instance.GetZipInternalDirPathFromGalvatecZipFileName("galvatec_acrobatWrap_2008.zip"));
        }
    }
}
