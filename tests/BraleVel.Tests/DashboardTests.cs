/*
 * Tests for the add-in's main dashboard and the catalog and price syncs it starts. Each test
 * starts a new add-in session through Session, then reads the dashboard's view model or clicks its
 * buttons, or those of Profile Settings. Results are checked in three places: the platform
 * server's JSON state, the dialog texts Session records in Messages, and the product database of
 * the host. A test that passes keepServer: true keeps the server state and job file from the
 * session before it. This lets one test see what an earlier sync left behind.
 */
using Autodesk.Fabrication.DB;
using BraleVel.Modules;
using BraleVel.ViewModels;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BraleVel.Tests
{
    public class DashboardTests
    {
        [Fact]
        public void DashboardListsUpdatesJobAndAlerts()
        {
            Session.Start();
            // Once Start has run, the current module is the add-in dashboard, so its view model
            // can be read at once without selecting a module.
            DashboardViewModel viewModel = ((AddinDashboard)Session.MainForm.CurrentModule).ViewModel;
            // The expected order puts upd-0003 ahead of upd-0002, so this also checks that the
            // dashboard sorts new updates.
            Assert.Equal(new[] { "upd-0003", "upd-0002" }, viewModel.NewUpdates.Select(x => x.cinx_guid));
            var applied = Assert.Single(viewModel.AppliedUpdates);
            // The single applied update's meta gives total 5, applied 4 and excluded 1 from the
            // server's data.
            Assert.Equal(new[] { 5, 4, 1 }, new[] { applied.meta.total, applied.meta.applied, applied.meta.excluded });
            Assert.EndsWith("/files/reports/rep-0001.xlsx", applied.report.url);
            Assert.Equal("J-1001", viewModel.Job.number);
            Assert.Equal(3, viewModel.UserAlerts.Count);
            // No private field has this name, so Find falls back to the first control whose text,
            // with '&' removed, matches exactly.
            Assert.Equal("Jane Doe", Session.Find<Label>(Session.MainForm.CurrentModule, "Jane Doe").Text);
        }

        [Fact]
        public void AWrongTokenIsRefusedAndShown()
        {
            Session.Start();
            // The token changes after start, so Show must reselect the dashboard to make it call
            // the server again with "wrong".
            Session.MainForm.ViewModel.LocalSettings.ApiToken = "wrong";
            Session.Show<AddinDashboard>(ModuleType.AddinDashboard);
            // The refusal appears in a modal dialog, and Session's timer records its text in
            // Messages.
            Assert.Contains("Invalid token", Session.Messages);
        }

        /// <summary>
        /// The OEM code is named by the first supplier column; the first definition's product
        /// name is the "-" placeholder, which goes out empty and stays in the product database.
        /// </summary>
        private static void StartWithOemFromFirstColumn(bool keepServer = false)
        {
            // The change runs after Host.Load and before the add-in starts, so both edits are in
            // place when the add-in first reads them.
            Session.Start(() =>
            {
                Session.Server.State["current_user"]["Settings"]["oem_code"] = "Autodesk";
                ProductDatabase.ProductDefinitions[0].ProductName = "-";
            }, keepServer);
        }

        private static void AssertCatalogSent()
        {
            // The sync finishes asynchronously, so WaitFor polls on the UI thread every 100 ms for
            // up to 60 seconds before the test fails.
            Session.WaitFor(() => Session.Messages.Contains("Catalog was successfully synchronized"));
            JToken[] rows = Session.Server.State["catalog"]["rows"].ToArray();
            // There are 8 rows, one for each definition. When a catalog is sent again, its rows
            // replace the earlier ones rather than being added to them.
            Assert.Equal(8, rows.Length);
            Assert.Equal("ADSK-0001", (string)rows[0]["Mfr Catalog"]);
            // The "-" name goes out as an empty Product Name value inside the Attributes text.
            Assert.Contains("Product Name: |", (string)rows[0]["Attributes"]);
            Assert.Equal("-", ProductDatabase.ProductDefinitions[0].ProductName);
        }

        [Fact]
        public void SyncCatalogSendsEveryDefinitionOnce()
        {
            StartWithOemFromFirstColumn();
            AddinDashboard dashboard = (AddinDashboard)Session.MainForm.CurrentModule;
            Session.Click(dashboard, "btnSyncCatalog");
            AssertCatalogSent();
            Assert.True((bool)Session.Server.State["current_user"]["CinxCatalogExists"]);

            // This restart keeps the server, and with it CinxCatalogExists = true, so the
            // dashboard disables its sync button. The catalog can then only be resent from Profile
            // Settings.
            StartWithOemFromFirstColumn(keepServer: true);
            Assert.False(Session.Find<Button>(Session.MainForm.CurrentModule, "btnSyncCatalog").Enabled);
            Session.Click(Session.Show<ProfileSettings>(ModuleType.ProfileSettings), "Sync Catalog");
            AssertCatalogSent();
        }

        [Fact]
        public void SyncProfileItemsSendsThePriceListsStatuses()
        {
            Session.Start();
            Session.Click(Session.MainForm.CurrentModule, "btnSyncProfileItems");
            Assert.Contains("Profile Prices exported successfully", Session.Messages);
            // ToDictionary throws on a repeated SystemId, so this line also checks that each item
            // was sent only once.
            var prices = Session.Server.State["profile_prices"].ToDictionary(x => (string)x["SystemId"], x => (string)x["Status"]);
            Assert.Equal(8, prices.Count);
            Assert.Equal("A", prices["ADSK-0004"]);
            Assert.Equal("D", prices["ADSK-0003"]);
            Assert.Equal("P", prices["ADSK-0005"]);
            Assert.Equal(8, (int)Session.Server.State["current_user"]["CurrentProfileItemCount"]);
        }

        [Fact]
        public void CloneProfileItemsDeletesItsFiles()
        {
            Session.Start();
            // StartUiThread creates this folder and points XDG_CONFIG_HOME at its parent, so it is
            // the add-in's own settings folder.
            string folder = Path.Combine(Session.Root, "config", "GARRAREN");
            int files = Directory.GetFiles(folder).Length;
            Session.Click(Session.Show<ProfileSettings>(ModuleType.ProfileSettings), "Clone Profile Items");
            Assert.Contains("Profile Prices exported successfully", Session.Messages);
            Assert.Equal(8, Session.Server.State["profile_prices"].Count());
            // The file count must match the count taken before the clone, so any file the clone
            // writes must be removed again.
            Assert.Equal(files, Directory.GetFiles(folder).Length);
        }

        [Fact]
        public void AUserWithoutThePermissionCannotSync()
        {
            Session.Start();
            // The username changes after start, and Show then reloads the dashboard for the
            // "viewer" user. All three sync buttons must be disabled.
            Session.MainForm.ViewModel.LocalSettings.Username = "viewer";
            AddinDashboard dashboard = Session.Show<AddinDashboard>(ModuleType.AddinDashboard);
            Assert.False(Session.Find<Button>(dashboard, "btnSyncCatalog").Enabled);
            Assert.False(Session.Find<Button>(dashboard, "btnSyncProfileItems").Enabled);
            Assert.False(Session.Find<Button>(dashboard, "btnCloneProfileItems").Enabled);
        }
    }
}
