using Newtonsoft.Json;

namespace BraleVel.Models
{
    /// <summary>
    /// A job item as the platform holds it; model_item_guid is the model's UniqueId.
    /// </summary>
    public class JobItemDetailView
    {
        [JsonProperty("model_item_guid")]
        public string model_item_guid { get; set; }
    }
}
