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
        private readonly ListBoxControl lstAppliedUpdates = new ListBoxControl { Width = 900, Height = 110, FormattingEnabled = true };
        private readonly ListBoxControl lstNewUpdates = new ListBoxControl { Width = 900, Height = 90, FormattingEnabled = true };
        private readonly ListBoxControl lstUserAlerts = new ListBoxControl { Width = 900, Height = 90, FormattingEnabled = true };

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
            AddField(content, "Job").Text = ViewModel.Job == null ? "No job linked" : $"{ViewModel.Job.number} {ViewModel.Job.name} ({ViewModel.Job.status})";

            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnSyncCatalog, btnSyncProfileItems, btnCloneProfileItems });
            content.Controls.Add(buttons);
            btnSyncCatalog.Enabled = ViewModel.CanSyncCatalog();
            btnSyncProfileItems.Enabled = ViewModel.CanSyncProfileItems();
            btnCloneProfileItems.Enabled = ViewModel.CanCloneProfileItems();
            btnSyncCatalog.Click += (sender, e) => ViewModel.SyncCatalog();
            btnSyncProfileItems.Click += (sender, e) => ViewModel.SyncProfileItems();
            btnCloneProfileItems.Click += (sender, e) => ViewModel.CloneProfileItems();

            content.Controls.Add(new LabelControl { Text = "Applied updates", AutoSize = true });
            content.Controls.Add(lstAppliedUpdates);
            lstAppliedUpdates.Format += (sender, e) =>
            {
                CatalogUpdate update = (CatalogUpdate)e.ListItem;
                e.Value = $"{update.title}   applied {update.applied:d}   total {update.meta?.total}, applied {update.meta?.applied}, excluded {update.meta?.excluded}   report {update.report?.url}";
            };
            fluentApi.SetBinding(lstAppliedUpdates, x => x.DataSource, x => x.AppliedUpdates);

            content.Controls.Add(new LabelControl { Text = "New updates", AutoSize = true });
            content.Controls.Add(lstNewUpdates);
            lstNewUpdates.Format += (sender, e) =>
            {
                CatalogUpdate update = (CatalogUpdate)e.ListItem;
                e.Value = $"{update.title}   published {update.published:d}";
            };
            fluentApi.SetBinding(lstNewUpdates, x => x.DataSource, x => x.NewUpdates);
            content.Controls.Add(btnApply);
            btnApply.Click += (sender, e) =>
            {
                if (lstNewUpdates.SelectedItem is CatalogUpdate update)
                {
                    ViewModel.ApplyUpdate(update);
                }
            };

            content.Controls.Add(new LabelControl { Text = "Alerts", AutoSize = true });
            content.Controls.Add(lstUserAlerts);
            lstUserAlerts.Format += (sender, e) =>
            {
                UserAlerts alert = (UserAlerts)e.ListItem;
                e.Value = $"{alert.created:d}   {alert.title}: {alert.message}";
            };
            fluentApi.SetBinding(lstUserAlerts, x => x.DataSource, x => x.UserAlerts);
        }
    }
}
