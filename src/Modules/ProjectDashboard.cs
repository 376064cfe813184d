/*
 * Fills the project dashboard in InitViewModel once the view model has loaded. When no job is
 * linked it shows a single hint. Otherwise it binds six counter labels and the availability list
 * to the view model and adds a row per team member. Team rows are built once from the list, not
 * bound.
 */
using BraleVel.ViewModels;
using CinxApi.Charts;
using CinxApi.Models;
using DevExpress.XtraEditors;
using System.Drawing;
using System.Windows.Forms;

namespace BraleVel.Modules
{
    /// <summary>
    /// The linked job's counters, its availability statuses and its team, or that no job is
    /// linked.
    /// </summary>
    public class ProjectDashboard : BaseModule
    {
        private readonly FlowLayoutPanel content;

        public ProjectDashboard() : base(typeof(ProjectDashboardViewModel))
        {
            lblTitle.Text = "Project Dashboard";
            content = AddContent();
        }

        public ProjectDashboardViewModel ViewModel => GetViewModel<ProjectDashboardViewModel>();

        public override void InitViewModel()
        {
            ViewModel.Init();
            // Returning here leaves the counters and team unbuilt, so nothing below reads job data
            // that is not there.
            if (!ViewModel.JobExists)
            {
                content.Controls.Add(new LabelControl { Text = "No job is linked: use Job Synchronization to send the job to the platform.", AutoSize = true });
                return;
            }
            var fluentApi = mvvmContext.OfType<ProjectDashboardViewModel>();
            fluentApi.SetBinding(AddField(content, "Total items"), x => x.Text, x => x.TotalItems);
            fluentApi.SetBinding(AddField(content, "Items without an active price"), x => x.Text, x => x.ItemsWithoutActivePrice);
            fluentApi.SetBinding(AddField(content, "Current fab shop back orders"), x => x.Text, x => x.CurrentFabShopBackOrders);
            fluentApi.SetBinding(AddField(content, "Quotes since last login"), x => x.Text, x => x.QuotesSinceLastLogin);
            fluentApi.SetBinding(AddField(content, "Expected vendor deliveries"), x => x.Text, x => x.ExpectedVendorDeliveries);
            fluentApi.SetBinding(AddField(content, "Job items last sent"), x => x.Text, x => x.JobItemsLastSentToCINX);

            // Each pie chart entry becomes one line; for example, Argument A with Value 3 shows as
            // "A: 3".
            fluentApi.SetBinding(AddList<CinxPieChart>(content, "Job availability statuses", 80, x => $"{x.Argument}: {x.Value}"), x => x.DataSource, x => x.JobAvailabilityStatuses);

            content.Controls.Add(new LabelControl { Text = "Project team", AutoSize = true });
            // A null Teams list is treated as empty, so the caption still shows, with no rows
            // under it.
            foreach (Team team in ViewModel.Teams ?? new System.Collections.Generic.List<Team>())
            {
                FlowLayoutPanel line = new FlowLayoutPanel { AutoSize = true };
                line.Controls.Add(new PictureBox { Image = team.OrganizationLogo, Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom });
                // A team without an organization shows an empty name after the last comma, because
                // ?. yields null.
                line.Controls.Add(new LabelControl { Text = $"{team.Name}, {team.Role}, {team.Organization?.Name}", AutoSize = true });
                content.Controls.Add(line);
            }
        }
    }
}
