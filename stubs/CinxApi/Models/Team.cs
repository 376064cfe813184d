// Replacement for the platform client library's job team model: not served by any registry; only the members the add-in calls.
using System.Drawing;
using Newtonsoft.Json;

namespace CinxApi.Models
{
    public class Team
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("role")]
        public string Role { get; set; }

        [JsonProperty("organization")]
        public Organization Organization { get; set; }

        /// <summary>
        /// Not in the reply: the caller downloads Organization.Logo into it.
        /// </summary>
        [JsonIgnore]
        public Image OrganizationLogo { get; set; }
    }

    public class Organization
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Absolute URL of the logo image.
        /// </summary>
        [JsonProperty("logo")]
        public string Logo { get; set; }
    }
}
