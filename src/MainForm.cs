/*
 * Hosts the add-in's modules: picking an entry in the left list, or a call to ShowModule, disposes
 * the module on show and builds a fresh one for the chosen type. The new module is docked in the
 * content panel before its view model is loaded. The list's selection and ShowModule keep each
 * other in step through the isSelecting flag.
 */
using BraleVel.Modules;
using BraleVel.ViewModels;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraleVel
{
    /// <summary>
    /// The add-in's window: the modules in a navigation list on the left, the chosen module in
    /// the content area. Each module is made anew when it is shown, so it reads the current job.
    /// </summary>
    public class MainForm : Form
    {
        private readonly ListBox lstModules = new ListBox { Dock = DockStyle.Left, Width = 180, IntegralHeight = false };
        private readonly Panel pnlContent = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
        /// <summary>
        /// True while ShowModule moves the list's selection itself, so the SelectedIndexChanged
        /// handler does not show the same module a second time.
        /// </summary>
        private bool isSelecting;

        public MainViewModel ViewModel { get; }
        public BaseModule CurrentModule { get; private set; }

        public MainForm(MainViewModel viewModel)
        {
            ViewModel = viewModel;
            Text = "BraleVel";
            Size = new Size(1500, 860);
            StartPosition = FormStartPosition.CenterScreen;
            lstModules.DataSource = Enum.GetValues(typeof(ModuleType));
            lstModules.SelectedIndexChanged += (sender, e) =>
            {
                if (!isSelecting && lstModules.SelectedItem != null)
                {
                    ShowModule((ModuleType)lstModules.SelectedItem);
                }
            };
            Controls.Add(pnlContent);
            Controls.Add(lstModules);
        }

        public void ShowModule(ModuleType moduleType)
        {
            // Disposing the old module also takes it out of the content panel, so only the new one
            // stays docked there.
            CurrentModule?.Dispose();
            CurrentModule = CreateModule(moduleType);
            CurrentModule.Dock = DockStyle.Fill;
            pnlContent.Controls.Add(CurrentModule);
            isSelecting = true;
            lstModules.SelectedItem = moduleType;
            isSelecting = false;
            // A failing load is shown as a message rather than thrown, so the new module stays in
            // place even when its data could not be read.
            try
            {
                CurrentModule.InitViewModel();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Maps each navigation entry to a new module; AddinDashboard is also the result for any
        /// value not listed.
        /// </summary>
        private static BaseModule CreateModule(ModuleType moduleType)
        {
            switch (moduleType)
            {
                case ModuleType.ProjectDashboard:
                    return new ProjectDashboard();
                case ModuleType.SyncJobDashboard:
                    return new SyncJobDashboard();
                case ModuleType.ProfileSettings:
                    return new ProfileSettings();
                case ModuleType.Settings:
                    return new UserSettings();
                default:
                    return new AddinDashboard();
            }
        }
    }
}
