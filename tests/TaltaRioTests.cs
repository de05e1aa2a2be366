/*
 * Runs the taltaRio program through its entry point and checks its exit codes and file system
 * effects. Directory operations take ";"-separated paths, and copy and move take comma-joined
 * pairs. Each test works in its own folder from TestFolder.Make.
 */
using System.IO;
using Xunit;

namespace Galvatec.Tests
{
    public class TaltaRioTests
    {
        /// <summary>
        /// Invokes the program's Main by reflection with the arguments as one string array and
        /// returns its exit code as int.
        /// </summary>
        static int Run(params string[] args) =>
            (int)typeof(taltaRio.StartUp).Assembly.EntryPoint.Invoke(null, new object[] { args });

        [Fact]
        public void CreatesCopiesAndDeletesThroughMain()
        {
            string root = TestFolder.Make();
            string a = Path.Combine(root, "a"), b = Path.Combine(root, "b");
            Assert.Equal(0, Run("CreateDirectories", a + ";" + b));
            Assert.True(Directory.Exists(a) && Directory.Exists(b));

            File.WriteAllText(Path.Combine(a, "f.txt"), "data");
            Assert.Equal(0, Run("CopyFiles", Path.Combine(a, "f.txt") + "," + Path.Combine(b, "f.txt")));
            Assert.Equal("data", File.ReadAllText(Path.Combine(b, "f.txt")));

            Assert.Equal(0, Run("MoveFiles", Path.Combine(b, "f.txt") + "," + Path.Combine(b, "g.txt")));
            Assert.True(File.Exists(Path.Combine(b, "g.txt")) && !File.Exists(Path.Combine(b, "f.txt")));

            string result = Path.Combine(root, "result.txt");
            // DeleteFiles takes a second argument, a result file path, which the operation
            // creates.
            Assert.Equal(0, Run("DeleteFiles", Path.Combine(b, "g.txt"), result));
            Assert.True(File.Exists(result));
            // Both folders are deleted; a is checked, and b was emptied by the move before.
            Assert.Equal(0, Run("DeleteDirectories", a + ";" + b));
            Assert.False(Directory.Exists(a));
        }

        // 026: a token list ending in ";", as each operation's documented schema shows, is no error.
        [Theory]
        [InlineData("CopyFiles")]
        [InlineData("MoveFiles")]
        [InlineData("DeleteFiles")]
        [InlineData("CreateDirectories")]
        [InlineData("DeleteDirectories")]
        public void TakesTokensEndingInASeparator(string operation)
        {
            string root = TestFolder.Make(), f = Path.Combine(root, "f.txt"), d = Path.Combine(root, "d");
            File.WriteAllText(f, "data");
            Directory.CreateDirectory(d);
            // Directory operations get the folder; DeleteFiles gets the single file; copy and move
            // get a pair from f to f.2.
            string tokens = operation.EndsWith("Directories") ? d : operation == "DeleteFiles" ? f : f + "," + f + ".2";
            Assert.Equal(0, Run(operation, tokens + ";"));
        }

        [Fact]
        public void RejectsBadArguments()
        {
            // Exit code 2 comes with the token argument missing, and 3 with an unknown operation
            // name.
            Assert.Equal(2, Run("CopyFiles"));
            Assert.Equal(3, Run("Explode", "x"));
            string missing = Path.Combine(TestFolder.Make(), "none.txt");
            // A copy from a file that doesn't exist ends with exit code 5.
            Assert.Equal(5, Run("CopyFiles", missing + "," + missing + ".2"));
        }

        [Fact]
        public void ReportsACopyThatFailsOnAPathWithBraces()
        {
            string root = TestFolder.Make();
            string source = Path.Combine(root, "f.txt");
            File.WriteAllText(source, "data");
            // The destination lies in a folder named "no{x}" that doesn't exist; the copy must
            // fail with exit code 5 and not throw out of Main.
            Assert.Equal(5, Run("CopyFiles", source + "," + Path.Combine(root, "no{x}", "f.txt")));
        }
    }
}
