/*
 * Envelope whose rows is a single T, unlike the list in Response<T>, alongside BasicModel's error
 * and HTTP info.
 */
using Newtonsoft.Json;

namespace BraleVel.Models
{
    public class ClassResponse<T> : BasicModel
    { 
        [JsonProperty("response")]
        public Response response { get; set; }

        [JsonProperty("rows")]
        public T rows { get; set; }

        public ClassResponse()
        {

        }
    }
}
