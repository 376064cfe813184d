// Stand-in for the host program's application services: not served by any registry; only the members the add-in calls.
namespace Autodesk.Fabrication.ApplicationServices
{
    public static class Application
    {
        public static string CurrentProfile { get; set; }
    }

    /// <summary>
    /// The add-in's start class implements it; the host creates it and calls Execute.
    /// </summary>
    public interface IExternalApplication
    {
        void Execute();
    }
}
