/*
 * Builds the dashboard in InitViewModel, after the view model's Init has loaded its data. Value
 * labels and lists are bound to view model properties through the MVVM context. The three sync
 * buttons are enabled once from the view model's checks and run its commands on click. Apply sends
 * whichever new update is selected to the view model.
 */
using BraleVel.Models;
using BraleVel.ViewModels;
using DevExpress.XtraEditors;
using System.Drawing;
using System.Windows.Forms;

namespace BraleVel.Modules
{
    /// <summary>
    /// The first screen: the user, the product database and profile, the job, the applied and new
    /// price updates with Apply on a new one, the alerts, and the catalog and profile syncs.
    /// </summary>
    public class AddinDashboard : BaseModule
    {
        private readonly FlowLayoutPanel content;
        private readonly SimpleButton btnSyncCatalog = new SimpleButton { Text = "Sync Catalog", Width = 160 };
        private readonly SimpleButton btnSyncProfileItems = new SimpleButton { Text = "Sync Profile Items", Width = 160 };
        private readonly SimpleButton btnCloneProfileItems = new SimpleButton { Text = "Clone Profile Items", Width = 160 };
        private readonly SimpleButton btnApply = new SimpleButton { Text = "Apply", Width = 160 };
        /// <summary>
        /// Kept as a field because the Apply handler reads its selection after InitViewModel has
        /// returned.
        /// </summary>
        private ListBoxControl lstNewUpdates;

        public AddinDashboard() : base(typeof(DashboardViewModel))
        {
            lblTitle.Text = "Add-in Dashboard";
            content = AddContent();
        }

        public DashboardViewModel ViewModel => GetViewModel<DashboardViewModel>();

        public override void InitViewModel()
        {
            ViewModel.Init();
            var fluentApi = mvvmContext.OfType<DashboardViewModel>();
            fluentApi.SetBinding(AddField(content, "Logged in user"), x => x.Text, x => x.LoggedInUser);
            fluentApi.SetBinding(AddField(content, "Product database items"), x => x.Text, x => x.DBItemsNo);
            fluentApi.SetBinding(AddField(content, "Profile"), x => x.Text, x => x.DBProfileItemName);
            fluentApi.SetBinding(AddField(content, "Profile items"), x => x.Text, x => x.DBProfileItemsNo);
            // The job line is set once rather than bound, so it shows the job as it was when the
            // module was built.
            AddField(content, "Job").Text = ViewModel.Job == null ? "No job linked" : $"{ViewModel.Job.number} {ViewModel.Job.name} ({ViewModel.Job.status})";

            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnSyncCatalog, btnSyncProfileItems, btnCloneProfileItems });
            content.Controls.Add(buttons);
            // Enabled is read once here; a later change in the view model does not enable or
            // disable these buttons until the module is made again.
            btnSyncCatalog.Enabled = ViewModel.CanSyncCatalog();
            btnSyncProfileItems.Enabled = ViewModel.CanSyncProfileItems();
            btnCloneProfileItems.Enabled = ViewModel.CanCloneProfileItems();
            btnSyncCatalog.Click += (sender, e) => ViewModel.SyncCatalog();
            btnSyncProfileItems.Click += (sender, e) => ViewModel.SyncProfileItems();
            btnCloneProfileItems.Click += (sender, e) => ViewModel.CloneProfileItems();

            // meta and report may be null; the ?. operators then leave those parts empty instead
            // of throwing, and {x.applied:d} prints the short date.
            fluentApi.SetBinding(AddList<CatalogUpdate>(content, "Applied updates", 110, x => $"{x.title}   applied {x.applied:d}   total {x.meta?.total}, applied {x.meta?.applied}, excluded {x.meta?.excluded}   report {x.report?.url}"), x => x.DataSource, x => x.AppliedUpdates);
            lstNewUpdates = AddList<CatalogUpdate>(content, "New updates", 90, x => $"{x.title}   published {x.published:d}");
            fluentApi.SetBinding(lstNewUpdates, x => x.DataSource, x => x.NewUpdates);
            content.Controls.Add(btnApply);
            btnApply.Click += (sender, e) =>
            {
                // Nothing happens when no update is selected, since a null SelectedItem fails the
                // pattern match.
                if (lstNewUpdates.SelectedItem is CatalogUpdate update)
                {
                    ViewModel.ApplyUpdate(update);
                }
            };

            fluentApi.SetBinding(AddList<UserAlerts>(content, "Alerts", 90, x => $"{x.created:d}   {x.title}: {x.message}"), x => x.DataSource, x => x.UserAlerts);
        }
    }
}
