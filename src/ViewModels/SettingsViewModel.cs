/*
 * Exposes the current user's settings object, taken from the main form's view model when Init is
 * called.
 */
using BraleVel.Models;
using BraleVel.Utils;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;

namespace BraleVel.ViewModels
{
    [POCOViewModel]
    public class SettingsViewModel
    {
        public virtual Settings Settings { get; set; }

        public void Init()
        {
            this.Settings = AppProvider.MainForm.ViewModel.CurrentUserInformation.Settings;
        }
    }
}
