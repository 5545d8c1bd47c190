using System;
using System.IO;
using System.Reflection;
using System.Windows;
using SilverlightApplication5;
using Xunit;

namespace Tests
{
    // One class, so the tests that swap the console's writers never run side by side.
    public class PluginTests
    {
        private static string[] Run(params string[] filePaths)
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Plugin.Main(filePaths);
            return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void StartsWithNoFilesAndListsNothing()
        {
            Assert.Empty(Run());
        }

        [Fact]
        public void ListsEachUploadedPictureAsTheSiteServesIt()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(folder + "/a.png", "abc");
            File.WriteAllText(folder + "/b c.png", "hello");
            string[] lines = Run(folder + "/a.png", folder + "/b c.png");
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^http://127\.0\.0\.1:\d+/UserUploads/a\.png 200 3 bytes$", lines[0]);
            Assert.Matches(@"^http://127\.0\.0\.1:\d+/UserUploads/b%20c\.png 200 5 bytes$", lines[1]);
        }

        [Fact]
        public void ReportsAnUnhandledErrorToThePageScript()
        {
            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            Run("no/such\"file.png");
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application ", errors.ToString());
            Assert.Contains("no/such'file.png", errors.ToString());
        }

        [Theory]
        [InlineData("http://other/H", "http://other/H")]
        [InlineData("/H", "http://site/H")]
        [InlineData("~/H", "http://site/H")]
        [InlineData("./H", "http://site/app/bin/H")]
        [InlineData("../H", "http://site/app/H")]
        [InlineData("../../../../H", "http://site/H")]
        [InlineData("H", "http://site/H")]
        public void ConstructAbsoluteUriResolvesEachFormAgainstThePackage(string url, string expected)
        {
            new App().Host.Source = new Uri("http://site/app/bin/A.xap");
            MethodInfo construct = typeof(MainPage).GetMethod("ConstructAbsoluteUri", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(expected, construct.Invoke(null, new object[] { new Uri(url, UriKind.RelativeOrAbsolute) }).ToString());
        }
    }
}
