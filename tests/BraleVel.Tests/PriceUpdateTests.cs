/*
 * End-to-end tests of applying a price update. Each test syncs the price lists into the staging
 * table first. It then selects the first new update on the dashboard, applies it, and reloads the
 * saved host job file. After that the tests check product values and statuses, the update's record
 * on the server, the Excel report uploaded to the server, the mail written to the outbox, and the
 * profile prices the server holds. Apply takes an optional edit to the view model, which runs
 * after the add-in starts. The second test uses it to limit the update to one price list and to
 * change how please-order-alternate prices are handled.
 */
using Autodesk.Fabrication.DB;
using BraleVel.Database;
using BraleVel.Modules;
using ClosedXML.Excel;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace BraleVel.Tests
{
    public class PriceUpdateTests
    {
        /// <summary>
        /// Looks a product up by supplier group name, price list name and database id. Single
        /// throws if any of these is missing or matches more than once, and the cast fails if the
        /// named table is not a PriceList.
        /// </summary>
        private static ProductEntry Product(string group, string list, string id)
        {
            return ((PriceList)Autodesk.Fabrication.DB.Database.SupplierGroups.Single(x => x.Name == group).PriceLists.Single(x => x.Name == list)).Products.Single(x => x.DatabaseId == id);
        }

        /// <summary>
        /// Sync Price Lists, then Apply on the March update, as a user does; the host file is read
        /// back afterwards.
        /// </summary>
        private static void Apply(Action<ViewModels.MainViewModel> change = null)
        {
            Session.Start();
            // The edit runs after the add-in has started, so it changes the live view model that
            // Apply and the later steps read.
            change?.Invoke(Session.MainForm.ViewModel);
            Session.Click(Session.Show<ProfileSettings>(ModuleType.ProfileSettings), "Sync Price Lists");
            AddinDashboard dashboard = Session.Show<AddinDashboard>(ModuleType.AddinDashboard);
            // The list box belongs to the UI thread, so the selection is set through Run. Index 0
            // is upd-0003, the first entry in the dashboard's order.
            Session.Run(() => Session.Find<ListBox>(dashboard, "lstNewUpdates").SelectedIndex = 0);
            Session.Click(dashboard, "btnApply");
            Assert.Contains("Price Update completed successfully", Session.Messages);
            // Reloading the job file makes the tests check what the update saved to the host file,
            // not only what it left in memory.
            Autodesk.Fabrication.Host.Load(Session.JobFile);
        }

        [Fact]
        public void SyncPriceListsStagesEveryProductOfEveryPriceList()
        {
            Session.Start();
            Session.Click(Session.Show<ProfileSettings>(ModuleType.ProfileSettings), "Sync Price Lists");
            // Eleven rows are staged, the total across every price list of every supplier group.
            Assert.Equal(11, DatabaseClient.GetScalarInt("SELECT COUNT(*) FROM T_PRODUCT_ENTRIES_TEMP"));
            // No dialog is shown, so the sync does not report anything by itself.
            Assert.Empty(Session.Messages);
        }

        [Fact]
        public void ApplyingAnUpdateChangesThePriceListsReportsAndNotifies()
        {
            // The user's group also holds a table that is no price list.
            Apply(x => Autodesk.Fabrication.DB.Database.SupplierGroups[0].PriceLists.Insert(1, new PriceListBase { Name = "Breaks", Type = TableType.BreakPoint }));
            // With the default settings, ADSK-0002 and ADSK-0004 end up at 0. When poa_set_to_0 is
            // "No" in the next test, ADSK-0004 keeps 44 instead.
            Assert.Equal(new[] { 12.0, 0, 33, 0, 55 }, new[] { "ADSK-0001", "ADSK-0002", "ADSK-0003", "ADSK-0004", "ADSK-0005" }.Select(x => Product("Main Supplier", "Pipe and Fittings", x).Value));
            Assert.Equal("Normal Discontinued Normal PleaseOrderAlternate", string.Join(" ", new[] { "ADSK-0001", "ADSK-0002", "ADSK-0003", "ADSK-0004" }.Select(x => Product("Main Supplier", "Pipe and Fittings", x).Status)));
            Assert.Equal(new DateTime(2026, 3, 1), Product("Main Supplier", "Pipe and Fittings", "ADSK-0001").Date);
            Assert.Equal(60, Product("Main Supplier", "Valves", "ADSK-0006").Value);
            Assert.Equal(11, Product("Alt Supplier", "Alt Pipe", "ADSK-0001").Value);

            // The server marks upd-0003 as APPLIED. Its latest download meta gives 9 total, 5
            // applied and 3 excluded.
            JObject update = (JObject)Session.Server.State["updates"].Single(x => (string)x["cinx_guid"] == "upd-0003");
            Assert.Equal("APPLIED", (string)update["status"]);
            JToken download = update["downloads"].Last();
            Assert.Equal(new[] { 9, 5, 3 }, new[] { "total", "applied", "excluded" }.Select(x => (int)download["meta"][x]));

            // Single asserts that exactly one report file was uploaded to the server.
            using (XLWorkbook report = new XLWorkbook(new MemoryStream(Session.Server.ReportFiles.Values.Single())))
            {
                // Worksheets are numbered from 1 in ClosedXML, hence sheet + 1. Rows 1 to 3 are
                // skipped, and the ids are sorted so the row order in the report does not matter.
                Func<int, string[]> orgIds = sheet => report.Worksheet(sheet + 1).Column(1).CellsUsed().Where(x => x.Address.RowNumber > 3).Select(x => x.GetString()).OrderBy(x => x).ToArray();
                Assert.Equal(new[] { "ADSK-0001", "ADSK-0001", "ADSK-0002", "ADSK-0002", "ADSK-0003", "ADSK-0004", "ADSK-0004", "ADSK-0005" }, orgIds(0));
                Assert.Equal(new[] { "ADSK-0002", "ADSK-0003", "ADSK-0004", "ADSK-0005" }, orgIds(1));
                // Index 2 is the manufacturer sheet, which is checked by cell below instead of by
                // id list.
                Assert.Equal(new[] { "ADSK-0006", "ADSK-0007", "ADSK-0008" }, orgIds(3));
                Assert.Equal(new[] { "ADSK-0005" }, orgIds(4));
                // The row for ADSK-0001 whose column 6 reads "10" must read "20" in column 8.
                Assert.Equal("20", report.Worksheet(1).Rows().First(x => x.Cell(1).GetString() == "ADSK-0001" && x.Cell(6).GetString() == "10").Cell(8).GetString());
                // The manufacturer sheet must have exactly one used row below row 4.
                IXLRow manufacturer = report.Worksheet(3).RowsUsed().Single(x => x.RowNumber() > 4);
                Assert.Equal("Northfield Pipe Co|PS-100|6|2|3|1|1", string.Join("|", new[] { 1, 2, 5, 6, 8, 9, 10 }.Select(x => manufacturer.Cell(x).GetString())));
            }

            // Exactly one mail file is in the outbox, and it is parsed as JSON.
            JObject email = JObject.Parse(File.ReadAllText(Directory.GetFiles(Session.Server.OutboxFolder).Single()));
            Assert.Equal("jane@brale.example", (string)email["to"]);
            Assert.Equal("jane@brale.example,bob@brale.example", (string)email["cc"]);
            // The first href in the mail body is downloaded, and its bytes must equal the uploaded
            // report.
            string url = System.Text.RegularExpressions.Regex.Match((string)email["email_body"], "href=\"([^\"]+)\"").Groups[1].Value;
            Assert.Equal(Session.Server.ReportFiles.Values.Single(), new WebClient().DownloadData(url));

            // The server's profile price for ADSK-0001 now matches the new value of 12.
            Assert.Equal(12, (double)Session.Server.State["profile_prices"].Single(x => (string)x["SystemId"] == "ADSK-0001")["Price"]);
            // After the update is applied, the dashboard is reloaded and lists upd-0003 first
            // among the applied updates.
            Assert.Equal("upd-0003", ((AddinDashboard)Session.MainForm.CurrentModule).ViewModel.AppliedUpdates[0].cinx_guid);
        }

        [Fact]
        public void ApplyingToOnePriceListLeavesTheOthersAndKeepsPoaPricesWhenSetSo()
        {
            Apply(x =>
            {
                // Limits the update to the Valves list and keeps please-order-alternate prices
                // instead of zeroing them.
                x.CurrentUserInformation.PriceList = "Valves";
                x.CurrentUserInformation.Settings.poa_set_to_0 = "No";
            });
            Assert.Equal(44, Product("Main Supplier", "Valves", "ADSK-0004").Value);
            Assert.Equal(ProductEntryStatus.PleaseOrderAlternate, Product("Main Supplier", "Valves", "ADSK-0004").Status);
            Assert.Equal(70, Product("Main Supplier", "Valves", "ADSK-0007").Value);
            // Pipe and Fittings is not touched, so ADSK-0001 stays at 10 instead of the 12 from
            // the full update.
            Assert.Equal(10, Product("Main Supplier", "Pipe and Fittings", "ADSK-0001").Value);
        }
    }
}
