/*
 * Holds local account settings as plain strings: the sign-in name, password and API token, user,
 * organization and application identifiers and names, a catalog reference and the logged-in user.
 */
namespace BraleVel.Models
{
    public class LocalSettings
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string ApiToken { get; set; }      
        public string UserGuid { get; set; }
        public string OrganizationGuid { get; set; }
        public string OrganizationName { get; set; }       
        public string ApplicationGuid { get; set; }
        public string ApplicationName { get; set; }
        public string CatalogReference { get; set; }
        public string LoggedInUser { get; set; }
    }
}
