/*
 * Tests for the project dashboard. They check the counts, dates, statuses and teams its view model
 * loads for the linked job, how the availability counts change after profile items are synced, and
 * the screen shown when the job has no platform guid. Each test starts a new session, and any
 * setting it needs is changed before the dashboard module is selected.
 */
using BraleVel.Modules;
using BraleVel.ViewModels;
using System;
using System.Linq;
using Xunit;

namespace BraleVel.Tests
{
    public class ProjectDashboardTests
    {
        [Fact]
        public void ProjectDashboardShowsTheJobsCountsQuotesDeliveriesAndTeam()
        {
            Session.Start();
            // LastLogin is set before the module loads, so only quotes made after this time count
            // toward QuotesSinceLastLogin.
            Session.MainForm.ViewModel.LastLogin = new DateTime(2026, 11, 25).ToString();
            ProjectDashboardViewModel viewModel = Session.Show<ProjectDashboard>(ModuleType.ProjectDashboard).ViewModel;
            Assert.Equal("5", viewModel.TotalItems);
            Assert.Equal("2", viewModel.CurrentFabShopBackOrders);
            Assert.Equal("2", viewModel.QuotesSinceLastLogin);
            Assert.Equal("3", viewModel.ExpectedVendorDeliveries);
            Assert.Equal("January 5, 2026", viewModel.JobItemsLastSentToCINX);
            // The statuses must come in this fixed order.
            Assert.Equal(new[] { "Active and Priced", "Price-On-Application", "User Managed", "Discontinued" }, viewModel.JobAvailabilityStatuses.Select(x => x.Argument));
            Assert.Equal(2, viewModel.Teams.Count);
            Assert.All(viewModel.Teams, x => Assert.NotNull(x.OrganizationLogo));
        }

        [Fact]
        public void ItemsWithoutAnActivePriceCountTheProfilesDiscontinuedAndPoaPrices()
        {
            Session.Start();
            Session.Click(Session.MainForm.CurrentModule, "btnSyncProfileItems");
            ProjectDashboardViewModel viewModel = Session.Show<ProjectDashboard>(ModuleType.ProjectDashboard).ViewModel;
            // After the sync, the counts are 3 active, 0 price-on-application, 0 user managed and
            // 2 discontinued.
            Assert.Equal(new[] { 3, 0, 0, 2 }, viewModel.JobAvailabilityStatuses.Select(x => x.Value));
            // The 2 items without an active price are the 0 price-on-application plus the 2
            // discontinued.
            Assert.Equal("2", viewModel.ItemsWithoutActivePrice);
        }

        [Fact]
        public void WithNoLinkedJobTheDashboardSaysSo()
        {
            // Custom field 0 holds the job's platform guid, so clearing it leaves the job
            // unlinked.
            Session.Start(() => ((Autodesk.Fabrication.CustomJobDataStringValue)Autodesk.Fabrication.Job.Info.Custom[0]).Value = "");
            ProjectDashboard dashboard = Session.Show<ProjectDashboard>(ModuleType.ProjectDashboard);
            Assert.False(dashboard.ViewModel.JobExists);
            Assert.StartsWith("No job is linked", Session.Find<System.Windows.Forms.Label>(dashboard, "No job is linked: use Job Synchronization to send the job to the platform.").Text);
        }
    }
}
