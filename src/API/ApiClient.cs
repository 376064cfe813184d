/*
 * Every public call goes through Execute. It builds a new RestClient for the given url, adds the
 * dictionary entries as query parameters and lets a callback add a body, a file or form fields. It
 * sets basic authentication only when a user is given. It throws on any unsuccessful reply. The
 * reply is then read in one of three ways: as a dynamic object through ToDynamic, as a typed
 * Response or ClassResponse, or from the first entry of a zip.
 */
using BraleVel.Models;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;

namespace BraleVel.API
{
    /// <summary>
    /// Static REST client for the platform. Every call throws with the reply's message when the
    /// reply has an error status, so the callers' catches show it.
    /// </summary>
    public static class ApiClient
    {
        /// <summary>
        /// The platform's address; the BRALEVEL_API_ROOT environment variable points it elsewhere.
        /// </summary>
        public static string RootApiPath { get; set; } = Environment.GetEnvironmentVariable("BRALEVEL_API_ROOT") ?? "https://api.platform.example";

        /// <summary>
        /// The reply's JSON as a dynamic object: rows[0].name and the like.
        /// </summary>
        public static dynamic Get(string url, Dictionary<string, string> parameters)
        {
            // No user is passed, so Execute sends this request without an authenticator.
            return ToDynamic(Execute(url, Method.GET, parameters).Content);
        }

        public static dynamic Post(string url, string content, Dictionary<string, string> parameters)
        {
            // The content string goes out unchanged as the body with type application/json, so the
            // caller must pass JSON text.
            return ToDynamic(Execute(url, Method.POST, parameters, request => request.AddParameter("application/json", content, ParameterType.RequestBody)).Content);
        }

        public static Response<T> GetWithModel<T>(string url, Dictionary<string, string> parameters)
        {
            // Newtonsoft leaves any member the JSON lacks at its default value.
            return JsonConvert.DeserializeObject<Response<T>>(Execute(url, Method.GET, parameters).Content);
        }

        public static ClassResponse<T> GetClassWithModel<T>(string url, Dictionary<string, string> parameters)
        {
            return JsonConvert.DeserializeObject<ClassResponse<T>>(Execute(url, Method.GET, parameters).Content);
        }

        /// <summary>
        /// The reply is a zip that holds one JSON file with the usual rows.
        /// </summary>
        public static Response<T> GetCompressedWithModel<T>(string url, string user, string password, Dictionary<string, string> parameters)
        {
            // RawBytes is wrapped in a MemoryStream for the zip reader. Only the first entry is
            // read, and First throws when the zip is empty.
            using (ZipFile zip = ZipFile.Read(new MemoryStream(Execute(url, Method.GET, parameters, null, user, password).RawBytes)))
            using (StreamReader reader = new StreamReader(zip.Entries.First().OpenReader()))
            {
                return JsonConvert.DeserializeObject<Response<T>>(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// Sends the file as a multipart upload and returns the reply's text.
        /// </summary>
        public static string UploadFile(string url, string file, string user, string password, Dictionary<string, string> headers = null)
        {
            // There are no query parameters; the callback adds the file and any extra headers.
            return Execute(url, Method.POST, null, request => AddFile(request, file, headers), user, password).Content;
        }

        /// <summary>
        /// The upload carries the profile id as a form field, so the prices land in that profile.
        /// </summary>
        public static string UploadFileWithFormContent(string url, string file, string user, string password, string profileId, Dictionary<string, string> headers = null)
        {
            return Execute(url, Method.POST, null, request =>
            {
                AddFile(request, file, headers);
                // Because this POST carries a file, RestSharp sends this GetOrPost parameter as a
                // multipart form field beside it.
                request.AddParameter("profile_guid", profileId, ParameterType.GetOrPost);
            }, user, password).Content;
        }

        public static dynamic UploadUpdateReport(string url, string file, string user, string password)
        {
            // The upload's reply text must be JSON, or ToDynamic throws.
            return ToDynamic(UploadFile(url, file, user, password));
        }

        public static dynamic SendEmail(string url, Email email, string user, string password)
        {
            // The Email is serialized with Newtonsoft's default settings and sent as the JSON body
            // under basic authentication.
            return ToDynamic(Execute(url, Method.POST, null, request => request.AddParameter("application/json", JsonConvert.SerializeObject(email), ParameterType.RequestBody), user, password).Content);
        }

        private static void AddFile(RestRequest request, string file, Dictionary<string, string> headers)
        {
            // The form field is named "file", and RestSharp reads the file from this path.
            request.AddFile("file", file);
            // A null headers dictionary counts as empty, so no header is added.
            foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
            {
                request.AddHeader(header.Key, header.Value);
            }
        }

        private static IRestResponse Execute(string url, Method method, Dictionary<string, string> parameters, Action<RestRequest> build = null, string user = null, string password = null)
        {
            RestClient client = new RestClient(url);
            // A user with a null password still gets the authenticator.
            if (user != null)
            {
                client.Authenticator = new HttpBasicAuthenticator(user, password);
            }
            RestRequest request = new RestRequest(method);
            // Null parameters count as empty, so the url is used as given.
            foreach (KeyValuePair<string, string> parameter in parameters ?? new Dictionary<string, string>())
            {
                request.AddQueryParameter(parameter.Key, parameter.Value);
            }
            // The callback runs after the query parameters are added, just before the request is
            // sent.
            build?.Invoke(request);
            IRestResponse response = client.Execute(request);
            // IsSuccessful is false both when the transport fails and for a non-2xx status.
            if (!response.IsSuccessful)
            {
                // ErrorMessage holds a transport failure; otherwise the HTTP status description is
                // used.
                string message = response.ErrorMessage ?? response.StatusDescription;
                try
                {
                    // A body such as {"error":{"message":"Not found"}} gives "Not found". A body
                    // that is not a JSON object throws a JsonException, which is caught, so the
                    // earlier message stays.
                    message = JObject.Parse(response.Content)["error"]?["message"]?.ToString() ?? message;
                }
                catch (JsonException)
                {
                }
                // A plain Exception carries only the message, which the callers' catches display.
                throw new Exception(message);
            }
            return response;
        }

        private static dynamic ToDynamic(string content)
        {
            // ExpandoObjectConverter turns nested objects into ExpandoObjects and arrays into
            // lists, so members can be read dynamically.
            return JsonConvert.DeserializeObject<ExpandoObject>(content, new ExpandoObjectConverter());
        }
    }
}
