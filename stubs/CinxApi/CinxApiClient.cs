// Replacement for the platform's client library (CinxApiClient): not served by any registry; only the members the add-in calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CinxApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace CinxApi
{
    /// <summary>
    /// Calls the platform's REST API under one root address. The paths that Url gives hold the
    /// token (and a guid) as string.Format places; callers format them before the call.
    /// </summary>
    public class CinxApiClient
    {
        private static readonly Dictionary<string, string> paths = new Dictionary<string, string>
        {
            { "BO", "/api/{0}/backorders" },
            { "JOB", "/api/{0}/job/{1}" },
            { "QUOTES", "/api/{0}/quotes" },
            { "JOB_DELIVERIES", "/api/{0}/job/{1}/deliveries" },
            { "JOB_TEAM", "/api/{0}/job/{1}/team" },
            { "IMPORT_STATUS", "/api/{0}/import/{1}" },
            { "JOB_UPDATE", "/api/{0}/job" }
        };

        private readonly string rootUrl;

        public CinxApiClient(string rootUrl)
        {
            this.rootUrl = rootUrl.TrimEnd('/');
        }

        /// <summary>
        /// GETs rootUrl + url with the parameters as query string and reads the reply's rows. An
        /// error status or a failed request gives null.
        /// </summary>
        public Response<T> Get<T>(string url, Dictionary<string, string> parameters = null)
        {
            var request = new RestRequest(Method.GET);
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    request.AddQueryParameter(parameter.Key, parameter.Value);
                }
            }

            IRestResponse response = new RestClient(rootUrl + url).Execute(request);
            if (!response.IsSuccessful)
            {
                return null;
            }

            return JsonConvert.DeserializeObject<Response<T>>(response.Content);
        }

        public string Url(string key)
        {
            string path;
            if (!paths.TryGetValue(key, out path))
            {
                throw new ArgumentException("Unknown API path key: " + key, nameof(key));
            }

            return path;
        }

        /// <summary>
        /// Downloads and decodes an image from an absolute URL; null when the download fails.
        /// </summary>
        public Image GetImageFromUrl(string url)
        {
            IRestResponse response = new RestClient(url).Execute(new RestRequest(Method.GET));
            if (!response.IsSuccessful || response.RawBytes == null)
            {
                return null;
            }

            // The stream stays open for the image's lifetime, as GDI+ requires.
            return Image.FromStream(new MemoryStream(response.RawBytes));
        }

        /// <summary>
        /// POSTs the JSON body to rootUrl + url; an error status throws with the reply's message.
        /// </summary>
        public void PostModifyProject(string url, string json)
        {
            var request = new RestRequest(Method.POST);
            request.AddParameter("application/json", json, ParameterType.RequestBody);

            IRestResponse response = new RestClient(rootUrl + url).Execute(request);
            if (response.ResponseStatus != ResponseStatus.Completed)
            {
                throw new Exception(response.ErrorMessage ?? "The request failed");
            }

            if (!response.IsSuccessful)
            {
                throw new Exception(ErrorMessage(response));
            }
        }

        private static string ErrorMessage(IRestResponse response)
        {
            try
            {
                var message = (string)JObject.Parse(response.Content).SelectToken("error.message");
                if (!string.IsNullOrEmpty(message))
                {
                    return message;
                }
            }
            catch (JsonException)
            {
            }

            return string.Format("{0} {1}", (int)response.StatusCode, response.StatusDescription);
        }
    }
}
