// Platform replacement: what each call of the platform's REST service reads and changes in State.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    public partial class Server
    {
        private const string XlsxMime = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

        private JObject CurrentUserInformation
        {
            get { return Section(State, "current_user"); }
        }

        private IEnumerable<JObject> Jobs()
        {
            return List(State, "jobs").OfType<JObject>();
        }

        private static JArray Items(JObject job)
        {
            return List(job, "items");
        }

        private static T Found<T>(T found, string what) where T : class
        {
            if (found == null)
            {
                throw new HttpError(404, "Unknown " + what);
            }
            return found;
        }

        private JObject FindJob(string guid)
        {
            return Found(Jobs().FirstOrDefault(x => (string)x["cinx_guid"] == guid), "job: " + guid);
        }

        private JObject FindUpdate(string guid)
        {
            return Found(List(State, "updates").OfType<JObject>().FirstOrDefault(x => (string)x["cinx_guid"] == guid), "update: " + guid);
        }

        private void CheckApplication(string application)
        {
            Found(application == (string)State["user"]["application_guid"] ? application : null, "application: " + application);
        }

        /// <summary>
        /// Links are stored relative ("/files/..."); replies carry them under BaseUrl.
        /// </summary>
        private string Absolute(string url)
        {
            return url != null && url.StartsWith("/") ? BaseUrl + url : url;
        }

        /// <summary>
        /// Adds the row, or replaces the held row whose key column has the same value.
        /// </summary>
        private static void Upsert(JArray rows, JObject row, string key)
        {
            JToken held = rows.FirstOrDefault(x => (string)x[key] == (string)row[key]);
            if (held != null)
            {
                held.Replace(row);
            }
            else
            {
                rows.Add(row);
            }
        }

        private Reply CurrentUser(string application)
        {
            CheckApplication(application);
            return Row(CurrentUserInformation);
        }

        private Reply ListUpdates(string application, string status)
        {
            CheckApplication(application);
            var rows = new JArray();
            foreach (JObject update in List(State, "updates").Where(x => string.IsNullOrEmpty(status) || (string)x["status"] == status))
            {
                var row = (JObject)update.DeepClone();
                row.Remove("rows");
                foreach (JObject report in row.SelectTokens("downloads[*].reports[*]").ToList())
                {
                    report["url"] = Absolute((string)report["url"]);
                }
                rows.Add(row);
            }
            return Rows(rows);
        }

        /// <summary>
        /// values = {applied_date, download_date, attributes:[{name, value}]}: the update becomes
        /// APPLIED with a new download whose meta holds the attributes.
        /// </summary>
        private Reply MarkApplied(string application, string guid, string values)
        {
            CheckApplication(application);
            JObject update = FindUpdate(guid);
            JObject given = ParseJson(values ?? "{}") as JObject ?? new JObject();
            var meta = new JObject();
            foreach (JToken attribute in given["attributes"] as JArray ?? new JArray())
            {
                meta[(string)attribute["name"]] = attribute["value"];
            }

            string consumption = Guid.NewGuid().ToString();
            List(update, "downloads").Add(new JObject
            {
                { "downloaded", (string)given["download_date"] ?? Now() }, { "applied", (string)given["applied_date"] ?? Now() },
                { "user", CurrentUserInformation["LoggedInUser"] }, { "meta", meta }, { "reports", new JArray() }, { "consumption_guid", consumption }
            });
            update["status"] = "APPLIED";
            update["consumed"] = "true";
            return Row(new JObject { { "garraren_consumption_guid", consumption } });
        }

        private Reply StoreReport(Request r, string consumption)
        {
            JObject download = Found(State.SelectTokens("updates[*].downloads[*]").OfType<JObject>()
                .FirstOrDefault(x => (string)x["consumption_guid"] == consumption), "consumption: " + consumption);
            Part file = r.File();
            string id = NewId("rep"), url = "/files/reports/" + id + ".xlsx";
            ReportFiles[id] = file.Data;
            List(download, "reports").Add(new JObject
            {
                { "created", Now() }, { "name", string.IsNullOrEmpty(file.FileName) ? id + ".xlsx" : Path.GetFileName(file.FileName) },
                { "type", "Price Update Report" }, { "mime", XlsxMime }, { "url", url }
            });
            return Row(new JObject { { "id", id }, { "domain", BaseUrl } });
        }

        private Reply ReportUrl(string id)
        {
            JToken report = Found(State.SelectTokens("updates[*].downloads[*].reports[*]").FirstOrDefault(x => (string)x["url"] == "/files/reports/" + id + ".xlsx"), "report: " + id);
            return Row(new JObject { { "id", id }, { "url", Absolute((string)report["url"]) } });
        }

        private Reply ReportFile(string name)
        {
            byte[] data;
            ReportFiles.TryGetValue(Path.GetFileNameWithoutExtension(name), out data);
            return new Reply { ContentType = XlsxMime, Body = Found(data, "report file: " + name) };
        }

        /// <summary>
        /// Logos are the .png files beside the data file.
        /// </summary>
        private Reply LogoFile(string name)
        {
            string path = Path.Combine(DataFolder, Path.GetFileName(name));
            bool ok = name.EndsWith(".png", StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(path);
            return new Reply { ContentType = "image/png", Body = Found(ok ? System.IO.File.ReadAllBytes(path) : null, "logo: " + name) };
        }

        /// <summary>
        /// Each e-mail is written as one JSON file in the outbox folder.
        /// </summary>
        private Reply SendEmail(Request r)
        {
            JObject email = BodyObject(r);
            if (string.IsNullOrEmpty((string)email["to"]))
            {
                throw new HttpError(400, "The e-mail has no recipient");
            }

            email["sent"] = Now();
            Directory.CreateDirectory(OutboxFolder);
            string name = string.Format("email-{0:yyyyMMdd-HHmmss}-{1:000}.json", DateTime.Now, ++emailCount);
            System.IO.File.WriteAllText(Path.Combine(OutboxFolder, name), email.ToString(Formatting.Indented));
            return Row(new JObject { { "status", "sent" }, { "file", name } });
        }

        private Reply ReceiveCatalog(Request r, string reference)
        {
            Found(reference == (string)State["user"]["catalog_reference"] ? reference : null, "catalog: " + reference);
            List<JObject> rows = r.FileRows();
            State["catalog"] = new JObject { { "reference", reference }, { "partner", r.Headers["partner"] }, { "received", Now() }, { "rows", new JArray(rows) } };
            CurrentUserInformation["CinxCatalogExists"] = true;
            return Row(new JObject { { "status", "received" }, { "rows", rows.Count } });
        }

        /// <summary>
        /// Merges the prices by SystemId (a later row wins), each marked with the form's profile.
        /// </summary>
        private Reply ReceiveProfilePrices(Request r)
        {
            List<JObject> rows = r.FileRows();
            string profile = r.Params["profile_guid"] ?? (string)CurrentUserInformation["CurrentProfileId"];
            JArray prices = List(State, "profile_prices");
            foreach (JObject row in rows.Where(x => !string.IsNullOrEmpty((string)x["SystemId"])))
            {
                row["profile_guid"] = profile;
                Upsert(prices, row, "SystemId");
            }
            CurrentUserInformation["CurrentProfileItemCount"] = prices.Count;
            CurrentUserInformation["LastProfileSyncDate"] = Now();
            return Row(new JObject { { "profile_guid", profile }, { "processed", rows.Count }, { "total", prices.Count } });
        }

        /// <summary>
        /// The job as both job models read it. status_counts: the items' DatabaseId looked up in
        /// the profile prices (Status A active, D discontinued, P poa).
        /// </summary>
        private JObject JobReply(JObject job)
        {
            var status = new Dictionary<string, string>();
            foreach (JToken price in List(State, "profile_prices"))
            {
                status[(string)price["SystemId"]] = (string)price["Status"];
            }
            List<string> codes = Items(job).Select(x => status.ContainsKey((string)x["DatabaseId"] ?? "") ? status[(string)x["DatabaseId"]] : "").ToList();
            var counts = new JObject { { "active", codes.Count(x => x == "A") }, { "discontinued", codes.Count(x => x == "D") }, { "poa", codes.Count(x => x == "P") } };

            var reply = new JObject();
            foreach (string key in new[] { "cinx_guid", "number", "name", "description", "status" })
            {
                reply[key] = job[key];
            }
            reply["item_count"] = Items(job).Count;
            reply["external_references"] = List(job, "external_references").DeepClone();
            reply["status_counts"] = counts;
            return reply;
        }

        private Reply CreateJob(Request r)
        {
            JObject body = BodyObject(r);
            if (string.IsNullOrEmpty((string)body["number"]))
            {
                throw new HttpError(400, "The job has no number");
            }

            string guid = Guid.NewGuid().ToString();
            List(State, "jobs").Add(new JObject
            {
                { "cinx_guid", guid }, { "number", body["number"] }, { "name", body["name"] }, { "description", body["description"] },
                { "status", (string)body["status"] ?? "NOT SPECIFIED" }, { "external_references", body["external_references"] as JArray ?? new JArray() }, { "items", new JArray() }
            });
            var response = new JObject { { "status_code", 200 }, { "message", "OK" } };
            return Json(new JObject { { "response", response }, { "cinx_id", new JObject { { "rows", new JArray(guid) } } } });
        }

        /// <summary>
        /// Sets the fields sent and appends the external references sent.
        /// </summary>
        private Reply UpdateJob(Request r)
        {
            JObject body = BodyObject(r);
            JObject job = FindJob((string)body["cinx_guid"]);
            foreach (string key in new[] { "number", "name", "description", "status" }.Where(x => body[x] != null))
            {
                job[key] = body[key];
            }
            foreach (JToken reference in body["external_references"] as JArray ?? new JArray())
            {
                List(job, "external_references").Add(reference.DeepClone());
            }
            return Row(JobReply(job));
        }

        /// <summary>
        /// Upserts the CSV's rows into the job's items by UniqueId (model_item_guid = UniqueId);
        /// the reply is the new import's id as plain text.
        /// </summary>
        private Reply ImportItems(Request r)
        {
            JObject job = FindJob(r.Params["bom"]);
            List<JObject> rows = r.FileRows();
            List<JObject> accepted = rows.Where(x => !string.IsNullOrEmpty((string)x["UniqueId"])).ToList();
            foreach (JObject row in accepted)
            {
                row["model_item_guid"] = row["UniqueId"];
                Upsert(Items(job), row, "UniqueId");
            }

            string id = NewId("imp");
            Section(State, "imports")[id] = new JObject
            {
                { "job", job["cinx_guid"] }, { "created", Now() }, { "status", "done" },
                { "counts", new JObject { { "processed", accepted.Count }, { "total", rows.Count } } }
            };
            return new Reply { ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(id) };
        }

        private Reply ImportStatus(string id)
        {
            JObject import = Found(Section(State, "imports")[id] as JObject, "import: " + id);
            return Row(new JObject { { "id", id }, { "status", import["status"] }, { "counts", import["counts"] } });
        }

        /// <summary>
        /// Rows JobGuid, ItemGuid: each names an item (its model_item_guid) to remove.
        /// </summary>
        private Reply DeleteItems(Request r)
        {
            int deleted = 0;
            foreach (JObject row in r.FileRows())
            {
                foreach (JObject job in Jobs().Where(x => (string)x["cinx_guid"] == (string)row["JobGuid"]))
                {
                    foreach (JToken item in Items(job).Where(x => (string)x["model_item_guid"] == (string)row["ItemGuid"]).ToList())
                    {
                        item.Remove();
                        deleted++;
                    }
                }
            }
            return Row(new JObject { { "deleted", deleted } });
        }

        /// <summary>
        /// The job's items; format=json_zip answers a zip holding one JSON file with the rows.
        /// </summary>
        private Reply ProjectItems(Request r, string guid)
        {
            CheckLogin(r);
            Reply reply = Rows(Items(FindJob(guid)));
            if (r.Params["format"] != "json_zip")
            {
                return reply;
            }

            using (var zip = new ZipFile())
            using (var stream = new MemoryStream())
            {
                zip.AddEntry("items.json", reply.Body);
                zip.Save(stream);
                return new Reply { ContentType = "application/zip", Body = stream.ToArray() };
            }
        }

        /// <summary>
        /// Distinct values of the job's item columns, for the families in types (all if none).
        /// </summary>
        private Reply Facets(string guid, string types)
        {
            JArray items = Items(FindJob(guid));
            Func<string, JArray> values = column => new JArray(items.Select(x => (string)x[column]).Where(x => !string.IsNullOrEmpty(x)).Distinct().ToArray());
            var design = new JObject();
            foreach (string[] facet in new[] { new[] { "Cid", "CID" }, new[] { "Install Type", "InstallType" }, new[] { "Material", "Material" },
                new[] { "Service Group", "ServiceGroup" }, new[] { "Service Type", "ServiceType" }, new[] { "Source", "SourceName" },
                new[] { "Spec", "Spec" }, new[] { "Spool", "SpoolName" }, new[] { "System", "Service" }, new[] { "Zone", "Zone" } })
            {
                design[facet[0]] = values(facet[1]);
            }

            var facets = new JObject
            {
                { "manufacturer", new JObject { { "mfr_name", values("MfrName") } } },
                { "jobcost", new JObject { { "phase_name", values("Phase") }, { "cost_code_material_name", values("CostCode") }, { "category_name", values("Category") } } },
                { "prefabrication", new JObject { { "spool_number", values("SpoolName") }, { "work_order_number", values("Workorder") } } },
                { "bid", new JArray() },
                { "design", design }
            };
            List<string> wanted = string.IsNullOrEmpty(types) ? null : ParseJson(types).Select(x => (string)x).ToList();
            foreach (JProperty family in facets.Properties().Where(x => wanted != null && !wanted.Contains(x.Name)).ToList())
            {
                family.Remove();
            }
            return Rows(facets);
        }

        /// <summary>
        /// Rows of one list of each job (of the given project only, when one is given), each
        /// marked with its job.
        /// </summary>
        private JArray JobRows(string project, string list, Func<JObject, bool> filter)
        {
            var rows = new JArray();
            foreach (JObject job in string.IsNullOrEmpty(project) ? Jobs() : new[] { FindJob(project) })
            {
                foreach (JObject row in List(job, list).Select(x => x.DeepClone()).OfType<JObject>().Where(filter))
                {
                    row["project"] = job["cinx_guid"];
                    row["project_number"] = job["number"];
                    row["project_name"] = job["name"];
                    rows.Add(row);
                }
            }
            return rows;
        }

        private Reply Quotes(string project)
        {
            return Rows(JobRows(project, "quotes", x => true));
        }

        private Reply BackOrders(string project, string delivery)
        {
            return Rows(JobRows(project, "backorders", x => string.IsNullOrEmpty(delivery) || (string)x["delivery"] == delivery));
        }

        /// <summary>
        /// The job's team (members of the given organisation only); logos as absolute URLs.
        /// </summary>
        private Reply Team(string guid, string organization)
        {
            var rows = new JArray();
            foreach (JObject member in List(FindJob(guid), "team").Select(x => x.DeepClone()).OfType<JObject>())
            {
                JObject company = member["organization"] as JObject ?? new JObject();
                if (string.IsNullOrEmpty(organization) || company["cinx_guid"] == null || (string)company["cinx_guid"] == organization)
                {
                    if (company["logo"] != null)
                    {
                        company["logo"] = Absolute("/files/logos/" + (string)company["logo"]);
                    }
                    rows.Add(member);
                }
            }
            return Rows(rows);
        }
    }
}
