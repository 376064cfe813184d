using DevExpress.XtraSplashScreen;
using System.Windows.Forms;

namespace BraleVel.Utils
{
    /// <summary>
    /// What the whole add-in shares: the main form, and the progress panel shown over a control
    /// while a command runs.
    /// </summary>
    public static class AppProvider
    {
        public static MainForm MainForm { get; set; }

        public static IOverlaySplashScreenHandle ShowProgressPanel(Control control, string description)
        {
            return SplashScreenManager.ShowOverlayForm(control);
        }

        public static void CloseProgressPanel(IOverlaySplashScreenHandle handle)
        {
            if (handle != null)
            {
                SplashScreenManager.CloseOverlayForm(handle);
            }
        }
    }

    public static class Shared
    {
        /// <summary>
        /// The id of the last job items import, as the platform returned it.
        /// </summary>
        public static string ImportFileId { get; set; }
    }
}
