using BraleVel.ViewModels;
using System.Windows.Forms;

namespace BraleVel.Modules
{
    /// <summary>
    /// The current user's settings, edited in place: the grid edits the object the whole add-in
    /// reads.
    /// </summary>
    public class UserSettings : BaseModule
    {
        private readonly PropertyGrid grdSettings = new PropertyGrid { Width = 600, Height = 500, ToolbarVisible = false };

        public UserSettings() : base(typeof(SettingsViewModel))
        {
            lblTitle.Text = "Settings";
            AddContent().Controls.Add(grdSettings);
        }

        public SettingsViewModel ViewModel => GetViewModel<SettingsViewModel>();

        public override void InitViewModel()
        {
            ViewModel.Init();
            mvvmContext.OfType<SettingsViewModel>().SetBinding(grdSettings, x => x.SelectedObject, x => x.Settings);
        }
    }
}
