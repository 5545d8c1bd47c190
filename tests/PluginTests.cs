using System;
using System.IO;
using System.Windows;
using Xunit;

namespace Tests
{
    // One class, so that the tests which swap the console's writer never run side by side.
    public class PluginTests
    {
        private static string Run(params string[] filePaths)
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Plugin.Main(filePaths);
            return output.ToString();
        }

        [Fact]
        public void StartsWithNoFilesAndListsNothing()
        {
            Assert.Equal("", Run());
        }
    }
}
