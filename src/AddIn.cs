using Autodesk.Fabrication.ApplicationServices;
using BraleVel.Modules;
using BraleVel.Utils;
using BraleVel.ViewModels;
using System;
using System.IO;
using System.Windows.Forms;

namespace BraleVel
{
    /// <summary>
    /// The start: the class the host calls. It prepares the add-in's folders, creates the main
    /// form and its view model, and shows the add-in dashboard.
    /// </summary>
    public class AddIn : IExternalApplication
    {
        public void Execute()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            Directory.CreateDirectory(Path.Combine(appData, "CINX"));
            string template = Path.Combine(Directory.CreateDirectory(Path.Combine(appData, "GARRAREN")).FullName, "PriceUpdateReport.xlsx");
            if (!File.Exists(template))
            {
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(AddIn).Assembly.Location), "PriceUpdateReport.xlsx"), template);
            }

            MainViewModel viewModel = new MainViewModel();
            AppProvider.MainForm = new MainForm(viewModel);
            try
            {
                viewModel.Load();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            AppProvider.MainForm.Show();
            viewModel.SelectModule(ModuleType.AddinDashboard);
        }
    }
}
