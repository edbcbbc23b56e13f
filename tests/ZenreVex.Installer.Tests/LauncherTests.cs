/*
 * Drives the Launcher's MainWindowDataContext without its window. The constructor gives the
 * context an in-memory configuration, the template's version and a filled SiteToAdd. Tests then
 * await InstallSite and UninstallSite, or call StopSite, StartSite and ReloadSites, and check the
 * rows in Sites, the Site objects behind them and the copied folders.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Web.Administration;
using ZenreVex.Installer.Launcher.DataStorage.Windows;
using ZenreVex.Installer.Launcher.DataStorage.Windows.Helpers;
using ZenreVex.Installer.Launcher.DataStorage.Windows.Model;

namespace ZenreVex.Installer.Tests
{
    /// <summary>
    /// The Launcher's jobs through its MainWindowDataContext. Load names the WPF window, so each
    /// test sets Configuration and AvailableVersion the way Load does.
    /// </summary>
    public sealed class LauncherTests : IDisposable
    {
        private readonly TestData data = new TestData();
        private readonly string template;
        private readonly string installDirectory;
        private readonly MainWindowDataContext context = new MainWindowDataContext();

        public LauncherTests()
        {
            template = data.Installation("template", TestData.NewAssembly, ("Alpha", TestData.NewAssembly));
            installDirectory = Directory.CreateDirectory(Path.Combine(data.Root, "inetpub")).FullName;
            // DataStoragePath points at the template, and InstallDirectory points at an empty
            // "inetpub" folder under the temp root, where new installations are expected to land.
            context.Configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string?> { ["DataStoragePath"] = template, ["InstallDirectory"] = installDirectory })
                .Build();
            context.AvailableVersion = DataStorageVersionChecker.Check(context.Configuration["DataStoragePath"]!);
            context.SiteToAdd = new SiteToAdd { Name = "My Store-1", Port = 5081 };
            // Starting on tab 1 lets the install test see the context switch back to tab 0.
            context.SelectedTabIndex = 1;
        }

        public void Dispose() => data.Dispose();

        private async Task<SiteModel> Install()
        {
            await context.InstallSite();
            // No Load is called here, so InstallSite itself must put the new row into Sites.
            return Assert.Single(context.Sites);
        }

        [Fact]
        public async Task InstallSite_CopiesTheTemplateAndListsTheNewSite()
        {
            SiteModel row = await Install();

            // "My Store-1" is expected to become the folder "my_store_1": lower case, with the
            // space and the hyphen turned into underscores.
            string destination = Path.Combine(installDirectory, "my_store_1");
            Assert.True(File.Exists(Path.Combine(destination, "Modules", "Alpha", "ZenreVex.Modules.Alpha.DataStorage.dll")));
            Assert.Equal("My Store-1", row.Name);
            Assert.Equal("http://localhost:5081", row.Endpoint);
            Assert.Equal(destination, row.Path);
            Assert.Equal(context.AvailableVersion!.Core, row.Version!.Core);
            Assert.Equal(ObjectState.Started, row.State);
            Assert.NotEqual("My Store-1", context.SiteToAdd!.Name);
            Assert.Equal(0, context.SelectedTabIndex);
            Assert.False(context.Installing);
        }

        [Fact]
        public async Task InstallSite_RefusesAnExistingFolder()
        {
            // A target folder that already exists must stop the install before any site is added.
            // The message goes to Output and the form keeps its values.
            Directory.CreateDirectory(Path.Combine(installDirectory, "my_store_1"));

            await context.InstallSite();

            Assert.Empty(context.Sites);
            Assert.Contains("besteht bereits", context.Output);
            Assert.Equal("My Store-1", context.SiteToAdd!.Name);
        }

        [Fact]
        public async Task StopSiteThenStartSite_TheRowFollowsTheSite()
        {
            SiteModel row = await Install();

            context.StopSite(row);
            Assert.Equal(ObjectState.Stopped, row.State);
            Assert.Equal(ObjectState.Stopped, row.Site.State);

            context.StartSite(row);
            // Unlike the DataStorage installer, the Launcher's row shows Started at once rather
            // than Starting.
            Assert.Equal(ObjectState.Started, row.State);
            Assert.Equal(ObjectState.Started, row.Site.State);
        }

        [Fact]
        public async Task UninstallSite_RemovesTheRowAndTheFolder()
        {
            SiteModel row = await Install();

            await context.UninstallSite(row);

            Assert.Empty(context.Sites);
            // The row keeps its Path after leaving Sites, so the test can check that the folder
            // was deleted and that Uninstalling was cleared.
            Assert.False(Directory.Exists(row.Path));
            Assert.False(row.Uninstalling);
        }

        [Fact]
        public async Task ReloadSites_UpdatesTheSameRowInPlace()
        {
            SiteModel row = await Install();
            // The site is stopped, unbound and stripped of its Modules folder without the row's
            // knowledge, so ReloadSites has to read all of it again.
            row.Site.Stop();
            row.Site.Bindings.Clear();
            Directory.Delete(Path.Combine(row.Path!, "Modules"), true);

            context.ReloadSites();

            // Assert.Same requires the reload to update the existing row object rather than
            // replace it.
            Assert.Same(row, Assert.Single(context.Sites));
            Assert.Equal(ObjectState.Stopped, row.State);
            Assert.Equal("", row.Endpoint);
        }
    }
}
