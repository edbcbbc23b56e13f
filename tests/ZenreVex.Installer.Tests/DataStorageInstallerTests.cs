/*
 * Drives the DataStorage installer's MainWindowDataContext against temp folders from TestData.
 * Each test fills SiteToAdd, calls InstallSite, then calls Load to refresh Sites, and checks the
 * listed SiteModel rows and the Site objects behind them. xUnit builds a new instance per test, so
 * every test gets its own temp root and context, and Dispose deletes that folder afterwards.
 */
using Microsoft.Web.Administration;
using ZenreVex.Installer.DataStorage.Windows;
using ZenreVex.Installer.DataStorage.Windows.Model;

namespace ZenreVex.Installer.Tests
{
    /// <summary>
    /// The DataStorage installer's jobs through its MainWindowDataContext.
    /// </summary>
    public sealed class DataStorageInstallerTests : IDisposable
    {
        private readonly TestData data = new TestData();
        private readonly MainWindowDataContext context = new MainWindowDataContext();

        public void Dispose() => data.Dispose();

        /// <summary>
        /// The new row only shows up after Load. Single throws when no row, or more than one row,
        /// carries the name, and that fails the test.
        /// </summary>
        private SiteModel Install(string name, int port, string path)
        {
            context.SiteToAdd = new SiteToAdd { Name = name, Port = port, Path = path };
            context.InstallSite();
            context.Load();
            return context.Sites.Single(s => s.Name == name);
        }

        private SiteModel Install() =>
            Install("Store", 5090, data.Installation("store", TestData.OldAssembly));

        [Fact]
        public void Load_ListsOnlySitesHoldingTheServiceWithTheirModuleVersions()
        {
            string store = data.Installation("store", TestData.OldAssembly, ("Alpha", TestData.OldAssembly));
            // This folder holds no core executable, so the site it backs must stay out of Sites
            // even though it was installed.
            context.SiteToAdd = new SiteToAdd { Name = "Other", Port = 5091, Path = Directory.CreateDirectory(Path.Combine(data.Root, "other")).FullName };
            context.InstallSite();

            SiteModel row = Install("Store", 5090, store);

            Assert.Single(context.Sites);
            Assert.Equal("1.0.0.0", row.CoreVersion);
            Assert.Equal(new KeyValuePair<string, string>("Alpha", "1.0.0.0"), Assert.Single(row.ModuleVersions));

            // Without a modules folder or a binding the site is still listed.
            Directory.Delete(Path.Combine(store, "Modules"), true);
            // The bindings are cleared on the row's own Site object, and Load must see this. The
            // row must still appear, with an empty Endpoint, rather than being dropped.
            row.Site.Bindings.Clear();
            context.Load();
            row = Assert.Single(context.Sites);
            Assert.Empty(row.ModuleVersions);
            Assert.Equal("", row.Endpoint);
        }

        [Fact]
        public void InstallSite_AddsTheSiteAndResetsTheForm()
        {
            SiteModel row = Install();

            Assert.Equal("http://localhost:5090", row.Endpoint);
            Assert.Equal(Path.Combine(data.Root, "store"), row.Path);
            Assert.Equal("1.0.0.0", row.CoreVersion);
            Assert.Equal(ObjectState.Started, row.State);
            Assert.NotEqual("Store", context.SiteToAdd.Name);
            Assert.Null(context.SiteToAdd.Path);
        }

        [Fact]
        public void StopSiteThenStartSite_TheSiteFollows()
        {
            SiteModel row = Install();

            context.StopSite(row);
            Assert.Equal(ObjectState.Stopped, row.Site.State);
            context.Load();
            row = Assert.Single(context.Sites);
            Assert.Equal(ObjectState.Stopped, row.State);

            context.StartSite(row);
            Assert.Equal(ObjectState.Started, row.Site.State);
            // The Site reports Started at once, yet the row keeps showing Starting until the next
            // Load, so the two states are checked separately.
            Assert.Equal(ObjectState.Starting, row.State);
        }

        [Fact]
        public void RestartSite_StopsAndStartsTheSite()
        {
            SiteModel row = Install();

            context.RestartSite(row);

            Assert.Equal(ObjectState.Starting, row.State);
            Assert.Equal(ObjectState.Started, row.Site.State);
        }

        [Fact]
        public void DeinstallSite_StopsARunningSiteAndRemovesIt()
        {
            SiteModel row = Install();

            context.DeinstallSite(row);
            context.Load();

            // The row still holds its Site after removal, which lets the test confirm that the
            // site was stopped before it left the list.
            Assert.Equal(ObjectState.Stopped, row.Site.State);
            Assert.Empty(context.Sites);
        }
    }
}
