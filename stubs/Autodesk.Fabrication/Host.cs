// Stand-in for the host program's own data store: the host runner's loading and saving of the job, product database and price lists (a JSON file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Fabrication.ApplicationServices;
using Autodesk.Fabrication.DB;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Autodesk.Fabrication
{
    /// <summary>
    /// Fills the static host members from a JSON file and writes them back to it. The file holds
    /// Application.CurrentProfile, Job.Info and Job.Items, ProductDatabase.ProductDefinitions and
    /// Database.SupplierGroups under those names; enums are written as names.
    /// </summary>
    public static class Host
    {
        private static readonly object saveLock = new object();

        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            ContractResolver = new BaseFirstResolver(),
            Converters = { new StringEnumConverter(), new DerivedTypeConverter() }
        });

        private static string filePath;

        public static void Load(string jsonPath)
        {
            JObject root = JObject.Parse(File.ReadAllText(jsonPath));
            Application.CurrentProfile = (string)root["Application"]["CurrentProfile"];
            Job.Info = root["Job"]["Info"].ToObject<JobInfo>(serializer);
            Job.Items = root["Job"]["Items"].ToObject<List<Item>>(serializer);
            ProductDatabase.ProductDefinitions = root["ProductDatabase"]["ProductDefinitions"].ToObject<List<ProductDefinition>>(serializer);
            Database.SupplierGroups = root["Database"]["SupplierGroups"].ToObject<List<SupplierGroup>>(serializer);
            filePath = jsonPath;
        }

        /// <summary>
        /// Writes the current state to the file that Load read, in the same layout.
        /// </summary>
        public static void Save()
        {
            if (filePath == null)
            {
                throw new InvalidOperationException("No host data file is loaded.");
            }

            var root = new JObject
            {
                ["Application"] = new JObject { ["CurrentProfile"] = Application.CurrentProfile },
                ["Job"] = new JObject
                {
                    ["Info"] = JToken.FromObject(Job.Info, serializer),
                    ["Items"] = JToken.FromObject(Job.Items, serializer)
                },
                ["ProductDatabase"] = new JObject { ["ProductDefinitions"] = JToken.FromObject(ProductDatabase.ProductDefinitions, serializer) },
                ["Database"] = new JObject { ["SupplierGroups"] = JToken.FromObject(Database.SupplierGroups, serializer) }
            };

            lock (saveLock)
            {
                File.WriteAllText(filePath, Format(root, "") + "\n");
            }
        }

        /// <summary>
        /// A value that nests at most one list of objects (an item, a product, a price list) goes
        /// on one line; anything bigger is spread over lines, one member or element per line.
        /// </summary>
        private static string Format(JToken token, string indent)
        {
            if (Depth(token) <= 1)
            {
                return token.ToString(Formatting.None);
            }

            string inner = indent + "  ";
            if (token is JObject obj)
            {
                return "{\n" + string.Join(",\n", obj.Properties().Select(p => inner + JsonConvert.ToString(p.Name) + ": " + Format(p.Value, inner))) + "\n" + indent + "}";
            }

            return "[\n" + string.Join(",\n", token.Children().Select(c => inner + Format(c, inner))) + "\n" + indent + "]";
        }

        /// <summary>
        /// How many lists of objects lie nested in the token.
        /// </summary>
        private static int Depth(JToken token)
        {
            int depth = token.Children().Select(c => Depth(c is JProperty p ? p.Value : c)).DefaultIfEmpty(0).Max();
            return token is JArray && token.Children().Any(c => c is JObject) ? depth + 1 : depth;
        }

        /// <summary>
        /// Writes a base class's members before the derived class's (Name and Type before Products).
        /// </summary>
        private class BaseFirstResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                return base.CreateProperties(type, memberSerialization).OrderBy(p => p.DeclaringType == type ? 1 : 0).ToList();
            }
        }

        /// <summary>
        /// Picks PriceList for a table whose Type is PriceList (else PriceListBase), and
        /// CustomJobDataStringValue for a custom field that holds a Value (else CustomJobData).
        /// </summary>
        private class DerivedTypeConverter : JsonConverter
        {
            public override bool CanWrite => false;

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(PriceListBase) || objectType == typeof(CustomJobData);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }

                JObject obj = JObject.Load(reader);
                object value;
                if (objectType == typeof(PriceListBase))
                {
                    value = (string)obj["Type"] == "PriceList" ? new PriceList() : new PriceListBase();
                }
                else
                {
                    value = obj["Value"] != null ? new CustomJobDataStringValue() : new CustomJobData();
                }

                serializer.Populate(obj.CreateReader(), value);
                return value;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
