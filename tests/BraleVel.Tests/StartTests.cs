/*
 * Tests of the add-in's start. They check the user, profile and job values loaded into the main
 * view model, and the files created in the settings folder. They also check that every module
 * opens without a dialog, and that LastLogin keeps the previous start's time.
 */
using BraleVel.Database;
using BraleVel.Modules;
using System;
using System.IO;
using Xunit;

namespace BraleVel.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsTheSessionAndOpensEveryModule()
        {
            Session.Start();
            var viewModel = Session.MainForm.ViewModel;
            Assert.Equal("jdoe", viewModel.LocalSettings.Username);
            Assert.Equal("Brale Profile", viewModel.CurrentUserInformation.CurrentProfileName);
            Assert.Equal("Main Supplier", viewModel.CurrentUserInformation.SupplierGroup);
            Assert.Equal("5f0c2a9e-0000-4000-8000-000000001001", viewModel.JobGuid);
            Assert.Equal("J-1001", viewModel.JobNumber);
            Assert.Equal("Sample Tower", viewModel.JobName);
            Assert.NotNull(viewModel.CinxApiClient);
            Assert.IsType<AddinDashboard>(Session.MainForm.CurrentModule);
            // ApplicationData resolves to the settings folder Session set up through
            // XDG_CONFIG_HOME.
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            Assert.True(File.Exists(Path.Combine(appData, "GARRAREN", "PriceUpdateReport.xlsx")));
            Assert.True(Directory.Exists(Path.Combine(appData, "CINX")));

            Assert.IsType<ProjectDashboard>(Session.Show<BaseModule>(ModuleType.ProjectDashboard));
            Assert.IsType<SyncJobDashboard>(Session.Show<BaseModule>(ModuleType.SyncJobDashboard));
            Assert.IsType<ProfileSettings>(Session.Show<BaseModule>(ModuleType.ProfileSettings));
            UserSettings settings = Session.Show<UserSettings>(ModuleType.Settings);
            // Assert.Same shows that the property grid edits the live Settings object itself.
            Assert.Same(viewModel.CurrentUserInformation.Settings, Session.Find<System.Windows.Forms.PropertyGrid>(settings, "grdSettings").SelectedObject);
            Assert.Empty(Session.Messages);
        }

        [Fact]
        public void LastLoginIsThePreviousStartsTime()
        {
            Session.Start();
            // Each start writes its time under LastLogin, so the stored value must be under a
            // minute old.
            string stamp = DatabaseClient.GetConfigValue("LastLogin");
            Assert.True(DateTime.Now - DateTime.Parse(stamp) < TimeSpan.FromMinutes(1));
            Session.Start(keepServer: true);
            // The second start must show the time written by the first one, read before it is
            // overwritten.
            Assert.Equal(stamp, Session.MainForm.ViewModel.LastLogin);
        }
    }
}
