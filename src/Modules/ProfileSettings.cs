/*
 * Shows four buttons that run the profile view model's sync commands. InitViewModel first loads
 * the view model, then adds each button with its enabled state read once from the view model's
 * checks.
 */
using BraleVel.ViewModels;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace BraleVel.Modules
{
    /// <summary>
    /// The profile's syncs: the catalog, the profile items, their clone, and the staging of the
    /// price lists that a price update is applied to.
    /// </summary>
    public class ProfileSettings : BaseModule
    {
        private readonly FlowLayoutPanel content;

        public ProfileSettings() : base(typeof(ProfileSettingsViewModel))
        {
            lblTitle.Text = "Profile Settings";
            content = AddContent();
        }

        public ProfileSettingsViewModel ViewModel => GetViewModel<ProfileSettingsViewModel>();

        public override void InitViewModel()
        {
            ViewModel.Init();
            AddButton("Sync Catalog", ViewModel.CanSyncCatalog(), ViewModel.SyncCatalog);
            AddButton("Sync Profile Items", ViewModel.CanSyncProfileItems(), ViewModel.SyncProfileItems);
            AddButton("Clone Profile Items", ViewModel.CanCloneProfileItems(), ViewModel.CloneProfileItems);
            // Sync Price Lists has no check and is always enabled.
            AddButton("Sync Price Lists", true, ViewModel.SyncPriceLists);
        }

        /// <summary>
        /// Takes the command as a delegate bound to the view model when the button is made, and
        /// calls it on each click.
        /// </summary>
        private void AddButton(string text, bool enabled, Action command)
        {
            SimpleButton button = new SimpleButton { Text = text, Width = 200, Enabled = enabled };
            button.Click += (sender, e) => command();
            content.Controls.Add(button);
        }
    }
}
