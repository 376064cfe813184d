/*
 * Tests for job synchronization. The first test checks the model and platform counts on the sync
 * dashboard. The others check creating a platform job for an unlinked job, resending after a
 * failed call, and refusing to send a job with no items. The two helpers read a platform job by
 * guid from the server's state and return its item ids sorted. Sorting lets the tests compare
 * exact lists, which catches missing or repeated items. A successful sync switches to the project
 * dashboard. A failed one leaves the sync dashboard in place.
 */
using Autodesk.Fabrication;
using BraleVel.Database;
using CinxApi;
using BraleVel.Modules;
using BraleVel.ViewModels;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BraleVel.Tests
{
    public class SyncJobTests
    {
        private static JObject PlatformJob(string guid)
        {
            // First returns the first job with this guid, and throws if there is none.
            return (JObject)Session.Server.State["jobs"].First(x => (string)x["cinx_guid"] == guid);
        }

        private static string[] ItemIds(string guid)
        {
            return PlatformJob(guid)["items"].Select(x => (string)x["UniqueId"]).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void SyncDashboardShowsTheModelAndThePlatformJob()
        {
            Session.Start();
            SyncJobDashboard dashboard = Session.Show<SyncJobDashboard>(ModuleType.SyncJobDashboard);
            SyncJobDashboardViewModel viewModel = dashboard.ViewModel;
            // The label shows 10 while the view model counts 5 add-in job items, so the two counts
            // are not the same figure.
            Assert.Equal("10", Session.Find<Control>(dashboard, "lblJobItems").Text);
            Assert.Equal("3", viewModel.AutodeskJobServices);
            Assert.Equal("5", viewModel.GarrarenAddinJobItems);
            Assert.Equal(new[] { "Pipework", "Ductwork", "Equipment" }, viewModel.ServiceTypes);
            Assert.Equal(3, viewModel.Services.Count);
            Assert.Equal("Item Count: 5", Assert.Single(viewModel.SyncItems).ItemCount);
        }

        [Fact]
        public void SyncCreatesTheJobWithTheChosenServiceTypes()
        {
            Session.Start(() => ((CustomJobDataStringValue)Job.Info.Custom[0]).Value = "");
            // The handler unchecks Ductwork and returns false. Session then still clicks the
            // form's OK or Yes button.
            Session.Answer = form =>
            {
                if (form is Dialogs.ServiceTypesForm)
                {
                    CheckedListBox list = form.Controls.OfType<CheckedListBox>().Single();
                    list.SetItemChecked(list.Items.IndexOf("Ductwork"), false);
                }
                return false;
            };
            Session.Click(Session.Show<SyncJobDashboard>(ModuleType.SyncJobDashboard), "btnSync");

            string guid = Session.MainForm.ViewModel.JobGuid;
            // The file is reloaded to check that the new guid was saved into custom field 0 of the
            // job file.
            Host.Load(Session.JobFile);
            Assert.Equal(guid, ((CustomJobDataStringValue)Job.Info.Custom[0]).Value);
            Assert.Equal("J-1001", (string)PlatformJob(guid)["number"]);
            Assert.Equal(new[] { "U-0001", "U-0001-ADSK-0007", "U-0001-ADSK-0008", "U-0002", "U-0002-ADSK-0008", "U-0004", "U-0004-ADSK-0007", "U-0005" }, ItemIds(guid));
            JToken pipe = PlatformJob(guid)["items"].First(x => (string)x["UniqueId"] == "U-0001");
            Assert.Equal(10, (double)pipe["Qty"]);
            Assert.Contains("AD_UOM:Feet", (string)pipe["Attributes"]);
            // The last external reference lists the chosen types, each ending with ';', and
            // Ductwork is left out.
            Assert.Equal("Pipework;Equipment;", (string)PlatformJob(guid)["external_references"].Last()["value"]);
            Assert.IsType<ProjectDashboard>(Session.MainForm.CurrentModule);
        }

        /// <summary>
        /// The job's name holds a quote and a backslash. The first sync fails at the job update, as
        /// the platform is out of reach then; the retry sends each item once.
        /// </summary>
        [Fact]
        public void SyncOfALinkedJobSendsTheItemsTheModelNoLongerHas()
        {
            // The job is changed before start: U-0002 is removed, and the name is given a quote
            // and a backslash to check they reach the platform unchanged.
            Session.Start(() =>
            {
                Job.Items.RemoveAll(x => x.UniqueId == "U-0002");
                Job.Info.Name = "Tower \"B\" \\ East";
            });
            string guid = Session.MainForm.ViewModel.JobGuid;
            CinxApiClient api = Session.MainForm.ViewModel.CinxApiClient;
            // Port 1 on the loopback address cannot be reached, so the first sync fails. The real
            // client is kept to restore afterwards.
            Session.MainForm.ViewModel.CinxApiClient = new CinxApiClient("http://127.0.0.1:1");
            SyncJobDashboard first = Session.Show<SyncJobDashboard>(ModuleType.SyncJobDashboard);
            Session.Click(first, "btnSync");
            // After the failure, the sync dashboard stays current.
            Assert.Same(first, Session.MainForm.CurrentModule);
            Session.MainForm.ViewModel.CinxApiClient = api;
            Session.Click(first, "btnSync");
            // U-0002 is gone, and each remaining id appears once even though the first attempt
            // failed partway.
            Assert.Equal(new[] { "U-0001", "U-0001-ADSK-0007", "U-0001-ADSK-0008", "U-0003", "U-0004", "U-0004-ADSK-0007", "U-0005", "U-0006" }, ItemIds(guid));
            Assert.Equal("Tower \"B\" \\ East", (string)PlatformJob(guid)["name"]);
            Assert.IsType<ProjectDashboard>(Session.MainForm.CurrentModule);

            SyncJobDashboard dashboard = Session.Show<SyncJobDashboard>(ModuleType.SyncJobDashboard);
            Assert.Equal(2, dashboard.ViewModel.SyncItems.Count);
            // The platform item count loads asynchronously, so WaitFor polls until the label reads
            // 8/8.
            Session.WaitFor(() => Session.Find<Control>(dashboard, "lblCINXJobItems").Text == "8/8");
        }

        [Fact]
        public void AJobWithoutItemsIsNotSent()
        {
            Session.Start(() => Job.Items.Clear());
            Session.Click(Session.Show<SyncJobDashboard>(ModuleType.SyncJobDashboard), "btnSync");
            // The only dialog is the refusal. The platform job keeps its 5 items because nothing
            // was sent.
            Assert.Equal(new[] { "Please take off some items in the job to be able to synchronize with CINX" }, Session.Messages);
            Assert.Equal(5, ItemIds(Session.MainForm.ViewModel.JobGuid).Length);
        }
    }
}
