/*
 * Checks the helpers under the Launcher one at a time. These are VersionComperator's numeric
 * comparison and input checks, DataStorageVersionChecker.Check reading a template folder,
 * DirectoryHelper.DirectoryCopy with and without subfolders, and the ToModel extension turning a
 * Site into a model with CanUpdate. Folders come from TestData, and Dispose deletes them after
 * each test.
 */
using Microsoft.Web.Administration;
using ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers;
using ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers.Extensions;

namespace ZenreVex.Installer.Tests
{
    /// <summary>
    /// The rules under the Launcher's jobs: version comparison, the template check, the folder
    /// copy and the site model.
    /// </summary>
    public sealed class LauncherRuleTests : IDisposable
    {
        private readonly TestData data = new TestData();

        public void Dispose() => data.Dispose();

        [Fact]
        public void VersionComperator_ComparesPartsAsNumbers()
        {
            Assert.Equal(0, VersionComperator.Compare("1.2.3.4", "1.2.3.4"));
            Assert.Equal(1, VersionComperator.Compare("1.10.0.0", "1.9.0.0"));
            Assert.Equal(-1, VersionComperator.Compare("1.9.0.0", "1.10.0.0"));
        }

        [Fact]
        public void VersionComperator_RefusesEmptyAndMalformedVersions()
        {
            Assert.Throws<ArgumentNullException>(() => VersionComperator.Compare("", "1.0.0.0"));
            // A blank version counts as empty, just like "".
            Assert.Throws<ArgumentNullException>(() => VersionComperator.Compare("1.0.0.0", " "));
            // Assert.Throws matches the exact type, so a version with three parts must raise plain
            // ArgumentException and not its ArgumentNullException subclass.
            Assert.Throws<ArgumentException>(() => VersionComperator.Compare("2.9.3", "1.0.0.0"));
        }

        [Fact]
        public void Check_GivesNullWithoutATemplate()
        {
            Assert.Null(DataStorageVersionChecker.Check(""));
            Assert.Null(DataStorageVersionChecker.Check(Path.Combine(data.Root, "missing")));
            // Root is still empty at this point, so it serves as an existing folder that has no
            // core executable.
            Assert.Null(DataStorageVersionChecker.Check(data.Root));
        }

        [Fact]
        public void Check_ReadsTheCoreAndEachModuleFolderHoldingItsDll()
        {
            string template = data.Installation("template", TestData.OldAssembly, ("Alpha", TestData.OldAssembly));
            // A module folder without its DLL must be skipped, which leaves Alpha as the only
            // module.
            Directory.CreateDirectory(Path.Combine(template, "Modules", "Empty"));

            var version = DataStorageVersionChecker.Check(template);

            Assert.Equal("1.0.0.0", version!.Core);
            var module = Assert.Single(version.Modules);
            Assert.Equal(("Alpha", "1.0.0.0"), (module.Name, module.Version));
        }

        [Fact]
        public void DirectoryCopy_CopiesSubfoldersOnlyWhenAsked()
        {
            string source = data.Installation("source", TestData.OldAssembly, ("Alpha", TestData.OldAssembly));

            // With false, only top-level files are copied, so "flat" gets appsettings.json but no
            // Modules folder.
            DirectoryHelper.DirectoryCopy(source, Path.Combine(data.Root, "flat"), false);
            DirectoryHelper.DirectoryCopy(source, Path.Combine(data.Root, "deep"), true);

            Assert.True(File.Exists(Path.Combine(data.Root, "flat", "appsettings.json")));
            Assert.False(Directory.Exists(Path.Combine(data.Root, "flat", "Modules")));
            Assert.True(File.Exists(Path.Combine(data.Root, "deep", "Modules", "Alpha", "ZenreVex.Modules.Alpha.DataStorage.dll")));
        }

        [Fact]
        public void DirectoryCopy_ThrowsForAMissingSourceAndAnExistingTargetFile()
        {
            string source = data.Installation("source", TestData.OldAssembly);
            string target = Directory.CreateDirectory(Path.Combine(data.Root, "target")).FullName;
            File.WriteAllText(Path.Combine(target, "appsettings.json"), "kept");

            // DirectoryNotFoundException derives from IOException, so the exact-type match tells
            // the missing-source failure apart from the clash below.
            Assert.Throws<DirectoryNotFoundException>(() => DirectoryHelper.DirectoryCopy(Path.Combine(data.Root, "missing"), target, true));
            // The appsettings.json already in the target makes the copy fail rather than overwrite
            // it, and its "kept" content must survive.
            Assert.Throws<IOException>(() => DirectoryHelper.DirectoryCopy(source, target, true));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(target, "appsettings.json")));
        }

        [Fact]
        public void ToModel_GivesNullForASiteWithoutAnInstallation()
        {
            var available = DataStorageVersionChecker.Check(data.Installation("template", TestData.NewAssembly))!;
            // "*:5000:" binds any address on port 5000 with no host. The physical path is Root,
            // whose top level has no core executable, so ToModel gives null.
            Site site = new ServerManager().Sites.Add("Empty", "http", "*:5000:", data.Root);

            Assert.Null(site.ToModel(available));
        }

        [Fact]
        public void ToModel_CanUpdateWhenTheCoreOrAModuleIsOlder()
        {
            var available = DataStorageVersionChecker.Check(data.Installation("template", TestData.NewAssembly, ("Alpha", TestData.NewAssembly)))!;
            var sites = new ServerManager().Sites;
            // Each call adds a site over its own installation folder, named after the site, with
            // an Alpha module copied from the given file. The template it is compared with holds
            // the newer core and module.
            bool CanUpdate(string name, string core, string module) =>
                sites.Add(name, "http", "*:5000:", data.Installation(name, core, ("Alpha", module))).ToModel(available).CanUpdate;

            Assert.True(CanUpdate("oldcore", TestData.OldAssembly, TestData.NewAssembly));
            Assert.True(CanUpdate("oldmodule", TestData.NewAssembly, TestData.OldAssembly));
            // CanUpdate is false only when both the core and the module match the template. One
            // older part is enough to make it true.
            Assert.False(CanUpdate("current", TestData.NewAssembly, TestData.NewAssembly));
        }
    }
}
