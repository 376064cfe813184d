// Platform replacement: stands in for the procurement platform's REST service (not available
// here). An HttpListener on 127.0.0.1 only; every reply is computed from the state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    public class HttpError : Exception
    {
        public int Status;

        public HttpError(int status, string message) : base(message)
        {
            Status = status;
        }
    }

    public class Reply
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body;
    }

    /// <summary>
    /// State is loaded from the data file (never written back); what the add-in sends changes
    /// it, and later replies show it. Sections: user, current_user, catalog, profile_prices,
    /// updates (their downloads hold the reports), imports, alerts, jobs (with items, quotes,
    /// backorders, deliveries, team). ReportFiles holds the uploaded reports' bytes by id.
    /// </summary>
    public partial class Server
    {
        private readonly object sync = new object();
        private HttpListener listener;
        private int emailCount;

        public JObject State { get; private set; }
        public Dictionary<string, byte[]> ReportFiles { get; private set; }
        public string DataFolder { get; private set; }
        public string OutboxFolder { get; private set; }
        public string BaseUrl { get; private set; }

        public Server(string dataFile, string outboxFolder)
        {
            State = (JObject)ParseJson(File.ReadAllText(dataFile));
            DataFolder = Path.GetDirectoryName(Path.GetFullPath(dataFile));
            OutboxFolder = Path.GetFullPath(outboxFolder);
            ReportFiles = new Dictionary<string, byte[]>();
            foreach (JObject item in Jobs().SelectMany(x => Items(x)))
            {
                item["model_item_guid"] = item["UniqueId"];
            }
        }

        /// <summary>
        /// Port 0 takes a free port; BaseUrl tells which.
        /// </summary>
        public void Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start(listener);
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        private void Listen(object state)
        {
            var current = (HttpListener)state;
            while (current.IsListening)
            {
                try
                {
                    HttpListenerContext context = current.GetContext();
                    ThreadPool.QueueUserWorkItem(x => Handle(context));
                }
                catch (Exception)
                {
                    break;
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            Reply reply;
            try
            {
                var request = new Request(context.Request);
                lock (sync)
                {
                    reply = Route(request);
                }
            }
            catch (HttpError e)
            {
                reply = Error(e.Status, e.Message);
            }
            catch (Exception e)
            {
                reply = Error(500, e.Message);
            }

            try
            {
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.ContentType;
                context.Response.ContentLength64 = reply.Body.Length;
                context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        private Reply Route(Request r)
        {
            string[] s = r.Segments, v;
            if (Is(s, r, "GET files/reports/*", out v)) return ReportFile(v[0]);
            if (Is(s, r, "GET files/logos/*", out v)) return LogoFile(v[0]);
            if (s.Length > 3 && string.Join("/", s.Take(3)) == "partner/exec/autodesk-fab")
            {
                CheckLogin(r);
                if (Is(s, r, "POST partner/exec/autodesk-fab/catalog/*", out v)) return ReceiveCatalog(r, v[0]);
                if (Is(s, r, "POST partner/exec/autodesk-fab/import", out v)) return ImportItems(r);
            }
            if (s.Length > 2 && s[0] == "api")
            {
                if (s[1] != (string)State["user"]["token"]) throw new HttpError(401, "Invalid token");
                string[] a = s.Skip(2).ToArray();
                if (Is(a, r, "GET app/*/updates", out v)) return ListUpdates(v[0], r.Params["status"]);
                if (Is(a, r, "GET app/*/user", out v)) return CurrentUser(v[0]);
                if (Is(a, r, "ANY app/*/update/*/applied", out v)) return MarkApplied(v[0], v[1], r.Params["values"]);
                if (Is(a, r, "GET update/*/document", out v)) return Rows(List(FindUpdate(v[0]), "rows"));
                if (Is(a, r, "GET alerts", out v)) return Rows(List(State, "alerts"));
                if (Is(a, r, "POST profile/items", out v)) return ReceiveProfilePrices(r);
                if (Is(a, r, "POST consumption/*/report", out v)) return StoreReport(r, v[0]);
                if (Is(a, r, "GET report/*/url", out v)) return ReportUrl(v[0]);
                if (Is(a, r, "POST email", out v)) return SendEmail(r);
                if (Is(a, r, "POST jobs", out v)) return CreateJob(r);
                if (Is(a, r, "POST job", out v)) return UpdateJob(r);
                if (Is(a, r, "POST job/items/deleted", out v)) return DeleteItems(r);
                if (Is(a, r, "GET job/*", out v)) return Rows(new JArray(JobReply(FindJob(v[0]))));
                if (Is(a, r, "GET job/*/facets", out v)) return Facets(v[0], r.Params["types"]);
                if (Is(a, r, "GET job/*/items", out v)) return ProjectItems(r, v[0]);
                if (Is(a, r, "GET job/*/deliveries", out v)) return Rows(List(FindJob(v[0]), "deliveries"));
                if (Is(a, r, "GET job/*/team", out v)) return Team(v[0], r.Params["org"]);
                if (Is(a, r, "GET backorders", out v)) return BackOrders(r.Params["project"], r.Params["delivery"]);
                if (Is(a, r, "GET quotes", out v)) return Quotes(r.Params["project"]);
                if (Is(a, r, "GET import/*", out v)) return ImportStatus(v[0]);
            }
            throw new HttpError(404, "Not found: " + r.Method + " /" + string.Join("/", s));
        }

        /// <summary>
        /// Matches "METHOD a/*/b" (ANY: any method); the * segments come back in order.
        /// </summary>
        private static bool Is(string[] segments, Request r, string route, out string[] args)
        {
            string[] parts = route.Split(' '), pattern = parts[1].Split('/');
            args = segments.Where((x, i) => i < pattern.Length && pattern[i] == "*").ToArray();
            return (parts[0] == "ANY" || parts[0] == r.Method) && pattern.Length == segments.Length
                && pattern.Select((x, i) => x == "*" || x == segments[i]).All(x => x);
        }

        /// <summary>
        /// The calls that carry the user's login: catalog upload, import, zipped project items.
        /// </summary>
        private void CheckLogin(Request r)
        {
            if (r.User != (string)State["user"]["username"] || r.Password != (string)State["user"]["password"])
            {
                throw new HttpError(401, "Invalid user name or password");
            }
        }

        private static Reply Rows(JToken rows)
        {
            int count = rows is JArray ? ((JArray)rows).Count : 1;
            var response = new JObject { { "status_code", 200 }, { "message", "OK" }, { "record_count", count }, { "total_count", count } };
            return Json(new JObject { { "response", response }, { "rows", rows } });
        }

        private static Reply Row(JObject row)
        {
            return Rows(new JArray(row));
        }

        private static Reply Json(JObject body, int status = 200)
        {
            return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(body.ToString(Formatting.None)) };
        }

        private static Reply Error(int status, string message)
        {
            return Json(new JObject { { "error", new JObject { { "status", status }, { "message", message } } } }, status);
        }

        /// <summary>
        /// Dates stay the strings they were (no DateTime conversion on the way through).
        /// </summary>
        public static JToken ParseJson(string text)
        {
            try
            {
                return JToken.ReadFrom(new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None });
            }
            catch (JsonException e)
            {
                throw new HttpError(400, "Invalid JSON: " + e.Message);
            }
        }

        private static JObject BodyObject(Request r)
        {
            var body = ParseJson(Encoding.UTF8.GetString(r.Body)) as JObject;
            if (body == null)
            {
                throw new HttpError(400, "The body must be a JSON object");
            }
            return body;
        }

        private static JArray List(JObject owner, string name)
        {
            if (!(owner[name] is JArray))
            {
                owner[name] = new JArray();
            }
            return (JArray)owner[name];
        }

        private static JObject Section(JObject owner, string name)
        {
            if (!(owner[name] is JObject))
            {
                owner[name] = new JObject();
            }
            return (JObject)owner[name];
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        private static string NewId(string prefix)
        {
            return prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }
    }
}
