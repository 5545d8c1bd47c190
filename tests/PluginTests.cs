/*
 * Runs Plugin.Main end to end with standard output captured, and in one test standard error too.
 * The tests check what the page lists after uploading and what script an unhandled error produces.
 * They also check how MainPage's private ConstructAbsoluteUri, called through reflection, resolves
 * addresses against the package address.
 */
using System;
using System.IO;
using System.Reflection;
using SilverlightApplication5;
using Xunit;

// One class, so the tests that swap the console's writers never run side by side.
public class PluginTests
{
    /// <summary>
    /// The returned text is only what Main prints, one line per uploaded item, and Console.Out
    /// stays redirected to this writer afterwards.
    /// </summary>
    private static string Run(params string[] filePaths)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Plugin.Main(filePaths);
        return output.ToString();
    }

    [Fact]
    public void StartsWithNoFilesAndListsNothing()
    {
        Assert.Equal("", Run());
    }

    [Fact]
    public void ListsEachUploadedPictureAsTheSiteServesIt()
    {
        File.WriteAllText("a.png", "abc");
        File.WriteAllText("b c.png", "hello");
        // "b c.png" is listed with its space escaped as %20, and 3 and 5 are the byte lengths of
        // "abc" and "hello".
        Assert.Matches(@"^\S+/UserUploads/a\.png 200 3 bytes\n\S+/UserUploads/b%20c\.png 200 5 bytes\n$", Run("a.png", "b c.png"));
    }

    [Fact]
    public void ReportsAnUnhandledErrorToThePageScript()
    {
        var errors = new StringWriter();
        Console.SetError(errors);
        // The pattern expects the double quote in the missing file's name to show up as a single
        // quote in the script.
        Run("no/such\"file.png");
        Assert.Matches("^throw new Error\\(\"Unhandled Error in Silverlight Application .*no/such'file.png", errors.ToString());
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
        Assert.Equal(expected, typeof(MainPage).GetMethod("ConstructAbsoluteUri", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new Uri(url, UriKind.RelativeOrAbsolute) }).ToString());
    }
}
