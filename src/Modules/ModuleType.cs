namespace BraleVel.Modules
{
    /// <summary>
    /// The modules the main form's navigation offers, in its order.
    /// </summary>
    public enum ModuleType
    {
        AddinDashboard,
        ProjectDashboard,
        SyncJobDashboard,
        ProfileSettings,
        Settings
    }
}
