using System;
using System.IO;
using Xunit;

// Mono's test host races when test collections load assemblies in parallel: run them one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galvatec.Tests
{
    static class TestFolder
    {
        public static string Make()
        {
            string dir = Path.Combine(Path.GetTempPath(), "galvatec-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
