/*
 * Base for API result models. Newtonsoft fills the "error" object from the body, AddResponseInfo
 * later attaches the HTTP headers and status, and the accessors read from that attached
 * ResponseInfo.
 */
using Newtonsoft.Json;
using System.Net;

namespace BraleVel.Models
{
    public abstract class BasicModel
    {
        internal void AddResponseInfo(ResponseInfo info)
        {
            this.responseInfo = info;
        }

        public bool HasError()
        {
            return this.Error != null;
        }

        /// <summary>
        /// Header, Headers and StatusCode need AddResponseInfo to have run first. A missing header,
        /// or a ResponseInfo with no Headers, yields null.
        /// </summary>
        public string Header(string key)
        {
            return this.responseInfo.Headers?.Get(key);
        }

        public WebHeaderCollection Headers()
        {
            return this.responseInfo.Headers;
        }

        public HttpStatusCode StatusCode()
        {
            return this.responseInfo.StatusCode;
        }

        [JsonProperty("error")]
        public Error Error { get; set; }

        private ResponseInfo responseInfo;
    }

    public class ResponseInfo
    {
        /// <summary>
        /// A single shared instance whose Headers is null and whose StatusCode is 0.
        /// </summary>
        public static readonly ResponseInfo Empty = new ResponseInfo();

        public WebHeaderCollection Headers { get; set; }

        public HttpStatusCode StatusCode { get; set; }
    }
}
