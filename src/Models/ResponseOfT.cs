/*
 * Envelope whose rows is a list of T, alongside the response metadata and BasicModel's error and
 * HTTP info.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BraleVel.Models
{
    public class Response<T> : BasicModel
    {
        [JsonProperty("response")]
        public Response response { get; set; }

        [JsonProperty("rows")]
        public List<T> rows { get; set; }

        public Response()
        {

        }
    }
}
