/*
 * Tests the Donation Setup applet end to end against the same data file path that DonationSetup
 * uses, so each test first rewrites that file with its own keys. The Open helper builds the applet
 * for a user with the given comma-separated access ids, opens it, and keeps the open result in
 * m_Opened for the assertions.
 */
using System;
using System.IO;

using Welririx.Billing;
using Welririx.Core;
using Xunit;

/// <summary>
/// The Donation Setup applet's jobs, on a data file that each test writes.
/// </summary>
public class DonationSetupAppletTests
{
    private static readonly string m_DataFile = Path.Combine(
        AppDomain.CurrentDomain.BaseDirectory, "App_Data", "DonationSetup.txt");

    private Result m_Opened;

    private DonationSetupApplet Open(string accessIds, params string[] keys)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(m_DataFile));
        File.WriteAllLines(m_DataFile, keys);
        DonationSetupApplet applet = new DonationSetupApplet { CurrentUser = new User(accessIds) };
        m_Opened = applet.Open();
        return applet;
    }

    [Fact]
    public void OpenShowsTheSetupAndSavesAddThenUpdate()
    {
        DonationSetupApplet applet = Open("35705");
        Assert.True(m_Opened.IsSuccess);
        Assert.Equal("Donation Setup", applet.ViewTabTitle);
        // The first save adds key 1 and the second changes nothing on file, so one line remains.
        Assert.True(applet.DefaultSaveRule().IsSuccess);
        Assert.True(applet.DefaultSaveRule().IsSuccess);
        Assert.Equal(new[] { "1" }, File.ReadAllLines(m_DataFile));
        Assert.True(applet.IsClean);
    }

    [Fact]
    public void WithoutViewAccessNothingIsShownOrLoaded()
    {
        // The unparsable line would fail any load, so a successful open shows that nothing was
        // loaded.
        Assert.Null(Open("35706", "no key").ViewPage);
        Assert.True(m_Opened.IsSuccess);
    }

    [Theory]
    [InlineData(new string[0], new[] { "1" })]
    [InlineData(new[] { "1" }, new[] { "1" })]
    public void OnlyAKeyAboveZeroIsUpdated(string[] onFile, string[] afterSave)
    {
        Open("35705", onFile).DefaultSaveRule();
        Assert.Equal(afterSave, File.ReadAllLines(m_DataFile));
    }

    [Fact]
    public void CloseClearsTheModifyFlag()
    {
        DonationSetupApplet applet = Open("35705", "1", "2");
        applet.Close();
        applet.DefaultSaveRule();
        // Keys 1 and 2 give a highest key of 2, so the save after Close appends 3 instead of
        // updating.
        Assert.Equal(new[] { "1", "2", "3" }, File.ReadAllLines(m_DataFile));
    }

    [Fact]
    public void FailedLoadAndSaveAreReported()
    {
        Open("35705", "no key");
        Assert.False(m_Opened.IsSuccess);
        Assert.Contains("Failed loading", m_Opened.Message);

        DonationSetupApplet applet = Open("35705", "1", "2");
        // Key 2 is taken off the file after the open, so the update of that key fails and the
        // applet stays not clean.
        File.WriteAllLines(m_DataFile, new[] { "1" });
        Assert.False(applet.DefaultSaveRule().IsSuccess);
        Assert.False(applet.IsClean);
    }
}
