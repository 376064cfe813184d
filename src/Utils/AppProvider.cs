using DevExpress.XtraSplashScreen;
using System.IO;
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

        /// <summary>
        /// Removes an export's CSV and the zip written beside it, where they exist.
        /// </summary>
        public static void DeleteExportFiles(string csvFile)
        {
            foreach (string file in new[] { csvFile, csvFile + ".zip" })
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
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
