// Platform replacement: reading what the add-in sends (query, multipart forms, zips of CSV, CSV).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    public class Part
    {
        public string Name;
        public string FileName;
        public byte[] Data;
    }

    /// <summary>
    /// One request, read whole. Params holds the query and the multipart form fields; Files the
    /// multipart file parts, whatever their field name (or the raw body when it is no form).
    /// </summary>
    public class Request
    {
        // ISO-8859-1 maps each byte to one char and back, so binary parts survive the split.
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        public string Method;
        public string[] Segments;
        public NameValueCollection Params = new NameValueCollection();
        public NameValueCollection Headers;
        public List<Part> Files = new List<Part>();
        public byte[] Body;
        public string User;
        public string Password;

        public Request(HttpListenerRequest request)
        {
            Method = request.HttpMethod;
            Headers = request.Headers;
            string[] url = request.RawUrl.Split(new[] { '?' }, 2);
            Segments = url[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            foreach (string pair in (url.Length > 1 ? url[1] : string.Empty).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                Params.Add(Decode(kv[0]), kv.Length > 1 ? Decode(kv[1]) : string.Empty);
            }

            using (var stream = new MemoryStream())
            {
                request.InputStream.CopyTo(stream);
                Body = stream.ToArray();
            }

            Match boundary = Regex.Match(request.ContentType ?? string.Empty, "^multipart/form-data.*boundary=\"?([^\";]+)", RegexOptions.IgnoreCase);
            if (boundary.Success)
            {
                ReadMultipart("--" + boundary.Groups[1].Value.Trim());
            }
            else if (Body.Length > 0)
            {
                Files.Add(new Part { Name = "file", Data = Body });
            }

            Match basic = Regex.Match(request.Headers["Authorization"] ?? string.Empty, "^Basic ([A-Za-z0-9+/=]+)$", RegexOptions.IgnoreCase);
            if (basic.Success && basic.Groups[1].Value.Length % 4 == 0)
            {
                string[] login = Encoding.UTF8.GetString(Convert.FromBase64String(basic.Groups[1].Value)).Split(new[] { ':' }, 2);
                User = login[0];
                Password = login.Length > 1 ? login[1] : string.Empty;
            }
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        /// <summary>
        /// A part with a filename is a file; the others are form fields.
        /// </summary>
        private void ReadMultipart(string marker)
        {
            string text = Latin1.GetString(Body);
            int start = text.IndexOf(marker, StringComparison.Ordinal);
            while (start >= 0 && string.CompareOrdinal(text, start + marker.Length, "--", 0, 2) != 0)
            {
                start += marker.Length;
                int end = text.IndexOf("\r\n" + marker, start, StringComparison.Ordinal);
                int split = end < 0 ? -1 : text.IndexOf("\r\n\r\n", start, end - start, StringComparison.Ordinal);
                if (split < 0)
                {
                    break;
                }

                string head = text.Substring(start, split - start);
                Match name = Regex.Match(head, "[;\\s]name=\"([^\"]*)\"", RegexOptions.IgnoreCase);
                Match fileName = Regex.Match(head, "[;\\s]filename=\"([^\"]*)\"", RegexOptions.IgnoreCase);
                byte[] data = Latin1.GetBytes(text.Substring(split + 4, end - split - 4));
                if (fileName.Success)
                {
                    Files.Add(new Part { Name = name.Groups[1].Value, FileName = fileName.Groups[1].Value, Data = data });
                }
                else
                {
                    Params.Add(name.Groups[1].Value, Encoding.UTF8.GetString(data));
                }
                start = end + 2;
            }
        }

        public Part File()
        {
            if (Files.Count == 0)
            {
                throw new HttpError(400, "No file uploaded");
            }
            return Files[0];
        }

        /// <summary>
        /// The CSV rows of the uploaded file: a zip (every file in it) or a plain CSV.
        /// </summary>
        public List<JObject> FileRows()
        {
            byte[] data = File().Data;
            if (data.Length < 2 || data[0] != 'P' || data[1] != 'K')
            {
                return Csv(data);
            }

            var rows = new List<JObject>();
            using (ZipFile zip = ZipFile.Read(new MemoryStream(data)))
            {
                foreach (ZipEntry entry in zip.Where(x => !x.IsDirectory))
                {
                    var stream = new MemoryStream();
                    entry.Extract(stream);
                    rows.AddRange(Csv(stream.ToArray()));
                }
            }
            return rows;
        }

        /// <summary>
        /// Rows by header name; fields may be quoted, "" being a quote inside; values stay strings.
        /// </summary>
        public static List<JObject> Csv(byte[] data)
        {
            string text = new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
            var records = new List<List<string>>();
            var record = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i <= text.Length; i++)
            {
                char c = i < text.Length ? text[i] : '\n';
                if (quoted && c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append(c);
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && (c == ',' || c == '\n'))
                {
                    record.Add(field.ToString());
                    field.Clear();
                    if (c == '\n')
                    {
                        records.Add(record);
                        record = new List<string>();
                    }
                }
                else if (quoted || c != '\r')
                {
                    field.Append(c);
                }
            }

            records.RemoveAll(x => x.Count == 1 && x[0].Trim().Length == 0);
            List<string> header = records.Count > 0 ? records[0].Select(x => x.Trim()).ToList() : new List<string>();
            var rows = new List<JObject>();
            foreach (List<string> values in records.Skip(1))
            {
                var row = new JObject();
                for (int i = 0; i < header.Count; i++)
                {
                    row[header[i]] = i < values.Count ? values[i] : string.Empty;
                }
                rows.Add(row);
            }
            return rows;
        }
    }
}
