using BraleVel.API;
using BraleVel.Database;
using BraleVel.Models;
using BraleVel.Modules;
using BraleVel.Utils;
using CinxApi;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;

namespace BraleVel.ViewModels
{
    /// <summary>
    /// The session the modules share: the saved login, the platform's view of the user, the open
    /// job, the last login and the navigation between modules.
    /// </summary>
    public partial class MainViewModel
    {
        public LocalSettings LocalSettings { get; set; } = new LocalSettings();
        public CurrentUserInformation CurrentUserInformation { get; set; } = new CurrentUserInformation();
        /// <summary>
        /// The open job's "CINX Guid" custom field; empty while the job is not on the platform.
        /// </summary>
        public string JobGuid { get; set; }
        public string JobNumber { get; set; }
        public string JobName { get; set; }
        /// <summary>
        /// The previous start's time as text; null on the first start.
        /// </summary>
        public string LastLogin { get; set; }
        public CinxApiClient CinxApiClient { get; set; }

        /// <summary>
        /// Reads the saved login from AppData\GARRAREN\LocalSettings.json, the open job and the
        /// last login (then stamps this start), and the user's information from the platform.
        /// </summary>
        public void Load()
        {
            string settingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GARRAREN", "LocalSettings.json");
            if (File.Exists(settingsFile))
            {
                LocalSettings = JsonConvert.DeserializeObject<LocalSettings>(File.ReadAllText(settingsFile));
            }
            JobNumber = Autodesk.Fabrication.Job.Info.Number;
            JobName = Autodesk.Fabrication.Job.Info.Name;
            JobGuid = Autodesk.Fabrication.Job.Info.Custom.OfType<Autodesk.Fabrication.CustomJobDataStringValue>().FirstOrDefault(x => x.Data.Description == "CINX Guid")?.Value;
            LastLogin = DatabaseClient.GetConfigValue("LastLogin");
            DatabaseClient.SetConfigValue("LastLogin", DateTime.Now.ToString());
            CinxApiClient = new CinxApiClient(ApiClient.RootApiPath);
            CurrentUserInformation = ApiClient.GetWithModel<CurrentUserInformation>(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("GetCurrentUserInformation"), LocalSettings.ApiToken, LocalSettings.ApplicationGuid), null).rows[0];
        }

        public bool HasPermission(string username, string permission)
        {
            return CurrentUserInformation.CinxUsers.Any(x => x.user_name == username && x.permissions != null && x.permissions.Contains(permission));
        }

        public bool IsValid(string email)
        {
            try
            {
                return new System.Net.Mail.MailAddress(email).Address == email;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public void SelectModule(ModuleType moduleType)
        {
            AppProvider.MainForm.ShowModule(moduleType);
        }
    }
}
