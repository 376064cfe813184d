namespace BraleVel.Models
{
    /// <summary>
    /// A service type of the job and whether the user chose to send it.
    /// </summary>
    public class Services
    {
        public string Name { get; set; }
        public bool IsSelected { get; set; }
    }
}
