/*
 * Tests the property-file custom actions by calling them with sessions built from plain
 * dictionaries, each test working in its own temporary folder that Dispose deletes. Run points
 * APPLICATIONFOLDER at that folder and sends logging to a StringWriter the tests can read. The
 * checks cover which parameters reach installconfig.properties and in what order, an existing file
 * kept when nothing is supplied, failure on a missing folder, and deletion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WiXSwingClientCustomActions;
using WixToolset.Dtf.WindowsInstaller;
using Xunit;

public class CustomActionsTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets a fresh folder and log.
    /// </summary>
    private String folder = Directory.CreateTempSubdirectory().FullName;
    private StringWriter log = new StringWriter();

    private String PropertyFile { get { return Path.Combine(folder, "installconfig.properties"); } }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    // Calls the action as the installer does, with APPLICATIONFOLDER set to this test's folder unless given.
    private ActionResult Run(Func<Session, ActionResult> action, Dictionary<String, String> data)
    {
        // TryAdd keeps a caller's own APPLICATIONFOLDER, which the missing-folder test relies on.
        data.TryAdd("APPLICATIONFOLDER", folder);
        return action(new Session(new CustomActionData(data), log));
    }

    [Fact]
    public void CreatePropertyFileWritesSupportedNonEmptyParametersAndMasksPassword()
    {
        File.WriteAllText(PropertyFile, "old=content\n");
        ActionResult result = Run(CustomActions.CreatePropertyFile, new Dictionary<String, String> {
            { "PROXYPASSWORD", "secret" }, { "ENABLESSO", "" }, { "UNSUPPORTED", "x" }, { "SERVERURL", "https://host" } });
        Assert.Equal(ActionResult.Success, result);
        // The file is rewritten in serverUrl-then-proxyPassword order whatever the input order,
        // and the empty ENABLESSO and UNSUPPORTED keys are left out.
        Assert.Equal(new[] { "serverUrl=https://host", "proxyPassword=secret" }, File.ReadAllLines(PropertyFile));
        // The password may reach the file but must never reach the log.
        Assert.DoesNotContain("secret", log.ToString());
    }

    [Fact]
    public void CreatePropertyFileWithNothingSuppliedLeavesExistingFile()
    {
        File.WriteAllText(PropertyFile, "old=content");
        ActionResult result = Run(CustomActions.CreatePropertyFile, new Dictionary<String, String> { { "SERVERURL", "" } });
        Assert.Equal(ActionResult.Success, result);
        Assert.Equal("old=content", File.ReadAllText(PropertyFile));
    }

    [Fact]
    public void CreatePropertyFileFailsWhenFolderIsMissing()
    {
        ActionResult result = Run(CustomActions.CreatePropertyFile, new Dictionary<String, String> {
            { "APPLICATIONFOLDER", Path.Combine(folder, "missing") }, { "SERVERURL", "https://host" } });
        Assert.Equal(ActionResult.Failure, result);
    }

    [Fact]
    public void DeletePropertyFileRemovesFileAndSucceedsWithoutOne()
    {
        File.WriteAllText(PropertyFile, "serverUrl=https://host");
        Assert.Equal(ActionResult.Success, Run(CustomActions.DeletePropertyFile, new Dictionary<String, String>()));
        Assert.False(File.Exists(PropertyFile));
        // The file is already gone here, and the action must still succeed.
        Assert.Equal(ActionResult.Success, Run(CustomActions.DeletePropertyFile, new Dictionary<String, String>()));
    }
}
