using BraleVel.Models;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BraleVel.Database
{
    /// <summary>
    /// The add-in's local SQLite database in AppData\GARRAREN\BraleVel.db. The schema and the
    /// T_CONFIG rows are created on first use. Every value goes in as a parameter, except the SQL
    /// that GetScalarInt is handed.
    /// </summary>
    public static class DatabaseClient
    {
        /// <summary>
        /// Rows of an update that ApplyPriceUpdate applies and counts as applied.
        /// </summary>
        private const string AppliedRule = "UpdateStatusCode IN (0,4,6,7,8,10) AND IsHphItem = 1";

        /// <summary>
        /// The update's rows, each joined to the staged price lists that hold its product (one row
        /// per list, or one with no old values when none does): OldPrice, OldStatus and ADDate.
        /// </summary>
        private const string ReportRows = @"(SELECT i.OrgId, i.HphCode, i.MfrOrderNumber, i.MfrCatalogNumber, i.MfrName, i.Description,
    i.PriceSheetNumber, i.PriceSheetName, i.DateEffective, i.Status, i.NewPrice, i.UpdateStatusCode, i.IsHphItem,
    p.Value AS OldPrice, p.Status AS OldStatus, p.Date AS ADDate
    FROM T_PRICE_UPDATES_ITEMS i LEFT JOIN T_PRODUCT_ENTRIES_TEMP p ON p.DatabaseId = i.OrgId WHERE i.PriceUpdateId = @id)";

        /// <summary>
        /// Prices are DOUBLE, not REAL: Mono.Data.Sqlite reads a REAL column as float. OrgId is TEXT.
        /// </summary>
        private const string Schema = @"
CREATE TABLE IF NOT EXISTS T_CONFIG (ConfigKey TEXT PRIMARY KEY, ConfigValue TEXT);
CREATE TABLE IF NOT EXISTS T_PRODUCT_ENTRIES_TEMP (PriceListName TEXT NOT NULL, DatabaseId TEXT NOT NULL,
    Value DOUBLE, Status TEXT, Date TEXT, PRIMARY KEY (PriceListName, DatabaseId));
CREATE INDEX IF NOT EXISTS IX_PRODUCT_ENTRIES_TEMP_DatabaseId ON T_PRODUCT_ENTRIES_TEMP (DatabaseId);
CREATE TABLE IF NOT EXISTS T_PRICE_UPDATES (PriceUpdateId INTEGER PRIMARY KEY AUTOINCREMENT, PriceType TEXT,
    CreatedDate TEXT);
CREATE TABLE IF NOT EXISTS T_PRICE_UPDATES_ITEMS (PriceUpdateItemId INTEGER PRIMARY KEY AUTOINCREMENT,
    PriceUpdateId TEXT NOT NULL, OrgId TEXT, HphCode TEXT, MfrOrderNumber TEXT,
    MfrCatalogNumber TEXT, MfrName TEXT, Description TEXT, PriceSheetNumber TEXT, PriceSheetName TEXT,
    DateEffective TEXT, Status TEXT, ListPrice DOUBLE, NetPrice DOUBLE, NewPrice DOUBLE, UpdateStatusCode INTEGER,
    IsHphItem INTEGER);
CREATE INDEX IF NOT EXISTS IX_PRICE_UPDATES_ITEMS_Update ON T_PRICE_UPDATES_ITEMS (PriceUpdateId, OrgId);
CREATE TABLE IF NOT EXISTS T_PRICE_UPDATES_CONSUMPTION (PriceUpdateId TEXT NOT NULL, ApplyDate TEXT,
    ConsumptionGuid TEXT, ReportId TEXT, Domain TEXT);
CREATE TABLE IF NOT EXISTS T_TEMP_JOB_COMPARE (Source TEXT NOT NULL, JobGuid TEXT, ItemGuid TEXT NOT NULL,
    PRIMARY KEY (Source, JobGuid, ItemGuid));";

        /// <summary>
        /// The T_CONFIG rows that ship with the add-in: the platform's path templates and LastLogin.
        /// </summary>
        private static readonly Dictionary<string, string> ConfigRows = new Dictionary<string, string>
        {
            { "PriceUpdateListApiPath", "/api/{0}/app/{1}/updates" },
            { "GetCurrentUserInformation", "/api/{0}/app/{1}/user" },
            { "GetPriceUpdateDocument", "/api/{0}/update/{1}/document" },
            { "GetJob", "/api/{0}/job/{1}" },
            { "UserAlertsListApiPath", "/api/{0}/alerts" },
            { "PostCatalogFile", "/partner/exec/autodesk-fab/catalog/{0}" },
            { "PostProfileItemsFileAsync", "/api/{0}/profile/items" },
            { "PostUpdateApplied", "/api/{0}/app/{1}/update/{2}/applied" },
            { "PostPriceUpdateReport", "/api/{0}/consumption/{1}/report" },
            { "GetReportUrl", "/api/{0}/report/{1}/url" },
            { "SendEmail", "/api/{0}/email" },
            { "GetFacetedSearchFilters", "/api/{0}/job/{1}/facets" },
            { "PostJob", "/api/{0}/jobs" },
            { "GetProjectItems", "/api/{0}/job/{1}/items" },
            { "PostDeletedJobItemsFile", "/api/{0}/job/items/deleted" },
            { "LastLogin", "" }
        };

        private static readonly object initLock = new object();
        private static bool isInitialized;

        /// <summary>
        /// Full path of the database file.
        /// </summary>
        private static string DatabasePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GARRAREN", "BraleVel.db"); }
        }

        #region config
        /// <summary>
        /// The value stored under the key; null for a null key or a key it does not hold.
        /// </summary>
        public static string GetConfigValue(string key)
        {
            if (key == null)
            {
                return null;
            }

            DataTable table = Fill("SELECT ConfigValue FROM T_CONFIG WHERE ConfigKey = @key", "@key", key);
            return table.Rows.Count > 0 ? table.Rows[0][0] as string : null;
        }

        /// <summary>
        /// Inserts the key or replaces its value; a null key is passed over.
        /// </summary>
        public static void SetConfigValue(string key, string value)
        {
            if (key == null)
            {
                return;
            }

            using (var connection = Open())
            {
                Run(connection, "INSERT OR REPLACE INTO T_CONFIG (ConfigKey, ConfigValue) VALUES (@key, @value)", "@key", key, "@value", value);
            }
        }

        /// <summary>
        /// Runs the given SQL as it is and returns its first value as an int (0 when there is none).
        /// </summary>
        public static int GetScalarInt(string sql)
        {
            DataTable table = Fill(sql);
            return table.Rows.Count == 0 || table.Rows[0][0] == DBNull.Value ? 0 : Convert.ToInt32(table.Rows[0][0], CultureInfo.InvariantCulture);
        }
        #endregion

        #region price lists and updates
        /// <summary>
        /// Empties the staged price lists.
        /// </summary>
        public static void ClearProductEntriesTemp()
        {
            using (var connection = Open())
            {
                Run(connection, "DELETE FROM T_PRODUCT_ENTRIES_TEMP");
            }
        }

        /// <summary>
        /// Stages every product of every list in one transaction. A null list (a table that is not
        /// a price list) is passed over; a list name already staged keeps its first rows.
        /// </summary>
        public static void InsertProductEntriesTemp(Dictionary<string, Autodesk.Fabrication.DB.PriceList> priceLists)
        {
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var priceList in priceLists.Where(x => x.Value != null))
                {
                    foreach (Autodesk.Fabrication.DB.ProductEntry product in priceList.Value.Products)
                    {
                        string status = product.Status == Autodesk.Fabrication.DB.ProductEntryStatus.Normal ? "A"
                            : product.Status == Autodesk.Fabrication.DB.ProductEntryStatus.Discontinued ? "D" : "P";
                        Run(connection, "INSERT OR IGNORE INTO T_PRODUCT_ENTRIES_TEMP (PriceListName, DatabaseId, Value, Status, Date) VALUES (@list, @id, @value, @status, @date)",
                            "@list", priceList.Key, "@id", product.DatabaseId, "@value", product.Value, "@status", status,
                            "@date", product.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Loads a downloaded price-update document under a new local PriceUpdateId (returned), one
        /// row per row of the document. NewPrice is the document's column named by priceType.
        /// </summary>
        public static string InsertPriceUpdateItems(List<Dictionary<string, object>> rows, string priceType)
        {
            const string sql = @"INSERT INTO T_PRICE_UPDATES_ITEMS (PriceUpdateId, OrgId, HphCode, MfrOrderNumber, MfrCatalogNumber,
    MfrName, Description, PriceSheetNumber, PriceSheetName, DateEffective, Status, ListPrice, NetPrice, NewPrice, UpdateStatusCode, IsHphItem)
VALUES (@PriceUpdateId, @OrgId, @HphCode, @MfrOrderNumber, @MfrCatalogNumber, @MfrName, @Description, @PriceSheetNumber,
    @PriceSheetName, @DateEffective, @Status, @ListPrice, @NetPrice, @NewPrice, @UpdateStatusCode, @IsHphItem)";
            string[] textColumns = { "OrgId", "HphCode", "MfrOrderNumber", "MfrCatalogNumber", "MfrName", "Description", "PriceSheetNumber", "PriceSheetName", "DateEffective", "Status" };
            string[] numberColumns = { "ListPrice", "NetPrice", "UpdateStatusCode", "IsHphItem" };

            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                string priceUpdateId = Convert.ToString(Run(connection, "INSERT INTO T_PRICE_UPDATES (PriceType, CreatedDate) VALUES (@type, @created); SELECT last_insert_rowid();",
                    "@type", priceType, "@created", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                foreach (var row in rows)
                {
                    var parameters = new List<object> { "@PriceUpdateId", priceUpdateId, "@NewPrice", Number(Value(row, priceType)) };
                    parameters.AddRange(textColumns.SelectMany(x => new object[] { "@" + x, Text(Value(row, x)) }));
                    parameters.AddRange(numberColumns.SelectMany(x => new object[] { "@" + x, Number(Value(row, x)) }));
                    Run(connection, sql, parameters.ToArray());
                }

                transaction.Commit();
                return priceUpdateId;
            }
        }

        /// <summary>
        /// The update's applied rows of the products that the named staged price list holds: OrgId,
        /// DateEffective, Status and the price columns (ListPrice, NetPrice).
        /// </summary>
        public static DataTable GetApplyUpdateDataSet(string priceUpdateId, string priceListName)
        {
            return Fill($@"SELECT OrgId, DateEffective, Status, ListPrice, NetPrice FROM T_PRICE_UPDATES_ITEMS
WHERE PriceUpdateId = @id AND OrgId IN (SELECT DatabaseId FROM T_PRODUCT_ENTRIES_TEMP WHERE PriceListName = @list)
    AND {AppliedRule} ORDER BY OrgId", "@id", priceUpdateId, "@list", priceListName);
        }

        /// <summary>
        /// Applied rows whose new status differs from the staged one.
        /// </summary>
        public static DataTable GetStatusChangeReport(string priceUpdateId)
        {
            return Fill($@"SELECT DISTINCT OrgId, HphCode, MfrOrderNumber, MfrName, Description, OldStatus, Status AS NewStatus
FROM {ReportRows} WHERE {AppliedRule} AND OldStatus IS NOT NULL AND OldStatus <> Status
ORDER BY MfrName, OrgId", "@id", priceUpdateId);
        }

        /// <summary>
        /// Applied rows whose new price differs from the staged one, with the change in percent.
        /// </summary>
        public static DataTable GetPriceChangeReport(string priceUpdateId)
        {
            return Fill($@"SELECT DISTINCT OrgId, HphCode, MfrCatalogNumber, MfrName, Description, OldPrice, NewPrice,
    ROUND((NewPrice - OldPrice) * 100.0 / OldPrice, 2) AS PercentChange, PriceSheetName, DateEffective, ADDate
FROM {ReportRows} WHERE {AppliedRule} AND ROUND(NewPrice, 4) <> ROUND(OldPrice, 4)
ORDER BY MfrName, OrgId", "@id", priceUpdateId);
        }

        /// <summary>
        /// Applied rows per manufacturer and price sheet: price increases and decreases, their
        /// average percent change, and the products by new status (A, P, D).
        /// </summary>
        public static DataTable GetManufacturerReport(string priceUpdateId)
        {
            return Fill($@"SELECT MfrName, PriceSheetNumber, PriceSheetName, DateEffective,
    SUM(CASE WHEN ROUND(NewPrice, 4) > ROUND(OldPrice, 4) THEN 1 ELSE 0 END) AS Increases,
    SUM(CASE WHEN ROUND(NewPrice, 4) < ROUND(OldPrice, 4) THEN 1 ELSE 0 END) AS Decreases,
    ROUND(IFNULL(AVG(CASE WHEN ROUND(NewPrice, 4) <> ROUND(OldPrice, 4) THEN (NewPrice - OldPrice) * 100.0 / OldPrice END), 0), 2) AS AverageChange,
    COUNT(DISTINCT CASE WHEN Status = 'A' THEN OrgId END) AS Active,
    COUNT(DISTINCT CASE WHEN Status = 'P' THEN OrgId END) AS PriceOnApplication,
    COUNT(DISTINCT CASE WHEN Status = 'D' THEN OrgId END) AS Discontinued
FROM (SELECT DISTINCT OrgId, MfrName, PriceSheetNumber, PriceSheetName, DateEffective, Status, OldPrice, NewPrice
    FROM {ReportRows} WHERE {AppliedRule})
GROUP BY MfrName, PriceSheetNumber, PriceSheetName, DateEffective ORDER BY MfrName, PriceSheetNumber", "@id", priceUpdateId);
        }

        /// <summary>
        /// Rows the platform excluded (UpdateStatusCode 1 to 3).
        /// </summary>
        public static DataTable GetExcludedItemsReport(string priceUpdateId)
        {
            return Fill(@"SELECT DISTINCT OrgId, HphCode, MfrCatalogNumber, MfrName, Description FROM T_PRICE_UPDATES_ITEMS
WHERE PriceUpdateId = @id AND UpdateStatusCode IN (1,2,3) ORDER BY MfrName, OrgId", "@id", priceUpdateId);
        }

        /// <summary>
        /// Every row of the update with its UpdateStatusCode and the price-change columns; the
        /// caller lists those with code 6 (managed by the user).
        /// </summary>
        public static DataTable GetManagedByUserReport(string priceUpdateId)
        {
            return Fill($@"SELECT DISTINCT OrgId, HphCode, MfrCatalogNumber, MfrName, Description, OldPrice, NewPrice,
    ROUND((NewPrice - OldPrice) * 100.0 / OldPrice, 2) AS PercentChange, PriceSheetName, DateEffective, ADDate, UpdateStatusCode
FROM {ReportRows} ORDER BY MfrName, OrgId", "@id", priceUpdateId);
        }

        /// <summary>
        /// Records the platform's consumption guid and the uploaded report for an applied update.
        /// </summary>
        public static void InsertPriceUpdateConsumptionGuid(string priceUpdateId, DateTime applyDate, string consumptionGuid, string reportId, string domain)
        {
            using (var connection = Open())
            {
                Run(connection, "INSERT INTO T_PRICE_UPDATES_CONSUMPTION (PriceUpdateId, ApplyDate, ConsumptionGuid, ReportId, Domain) VALUES (@id, @date, @guid, @report, @domain)",
                    "@id", priceUpdateId, "@date", applyDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), "@guid", consumptionGuid, "@report", reportId, "@domain", domain);
            }
        }

        /// <summary>
        /// The profile price file of an update: one row per applied OrgId at its new price.
        /// </summary>
        public static List<PriceProfileExport> GetProfilePriceFileDataSet(string priceUpdateId)
        {
            DataTable table = Fill($@"SELECT OrgId, HphCode, Status, NewPrice, PriceSheetName, PriceSheetNumber FROM T_PRICE_UPDATES_ITEMS
WHERE PriceUpdateId = @id AND {AppliedRule} GROUP BY OrgId ORDER BY OrgId", "@id", priceUpdateId);
            return table.Rows.Cast<DataRow>().Select(x => new PriceProfileExport
            {
                SystemId = x["OrgId"] as string,
                HphCode = x["HphCode"] as string,
                ManagedBy = "",
                ActionType = "Price Update",
                PriceType = "ESTIMATED",
                Status = x["Status"] as string,
                Price = x["NewPrice"] == DBNull.Value ? 0 : Convert.ToDouble(x["NewPrice"], CultureInfo.InvariantCulture),
                UOM = "",
                PriceSource = "Price Update",
                SourceName = x["PriceSheetName"] as string,
                SourceNumber = x["PriceSheetNumber"] as string,
                MfrList = 0
            }).ToList();
        }
        #endregion

        #region job compare
        /// <summary>
        /// Empties the job compare table.
        /// </summary>
        public static void Cleanup()
        {
            using (var connection = Open())
            {
                Run(connection, "DELETE FROM T_TEMP_JOB_COMPARE");
            }
        }

        /// <summary>
        /// Adds the item ids of a job from one source ("MODEL" or "CINX") in one transaction; empty
        /// ids are passed over.
        /// </summary>
        public static void InsertTempJobCompare(List<string> ids, string jobGuid, string source)
        {
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (string id in ids.Where(x => !string.IsNullOrEmpty(x)))
                {
                    Run(connection, "INSERT OR IGNORE INTO T_TEMP_JOB_COMPARE (Source, JobGuid, ItemGuid) VALUES (@source, @job, @item)",
                        "@source", source, "@job", jobGuid, "@item", id);
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// The CINX ids of a job that have no MODEL row for the same job.
        /// </summary>
        public static List<DeletedJobItems> GetDeletedJobItemsDataSet()
        {
            DataTable table = Fill(@"SELECT c.JobGuid, c.ItemGuid FROM T_TEMP_JOB_COMPARE c WHERE c.Source = @cinx
AND NOT EXISTS (SELECT 1 FROM T_TEMP_JOB_COMPARE m WHERE m.Source = @model AND m.JobGuid IS c.JobGuid AND m.ItemGuid = c.ItemGuid)
ORDER BY c.JobGuid, c.ItemGuid", "@cinx", "CINX", "@model", "MODEL");
            return table.Rows.Cast<DataRow>().Select(x => new DeletedJobItems { JobGuid = x["JobGuid"] as string, ItemGuid = x["ItemGuid"] as string }).ToList();
        }
        #endregion

        #region helpers
        /// <summary>
        /// Opens a connection; the first one of the process creates the folder, the schema and the
        /// T_CONFIG rows when they are missing.
        /// </summary>
        private static SqliteConnection Open()
        {
            lock (initLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
                var connection = new SqliteConnection("Data Source=" + DatabasePath + ";Version=3;");
                connection.Open();
                if (!isInitialized)
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        Run(connection, Schema);
                        foreach (var row in ConfigRows)
                        {
                            Run(connection, "INSERT OR IGNORE INTO T_CONFIG (ConfigKey, ConfigValue) VALUES (@key, @value)", "@key", row.Key, "@value", row.Value);
                        }

                        transaction.Commit();
                    }

                    isInitialized = true;
                }

                return connection;
            }
        }

        /// <summary>
        /// Runs the SQL with its parameters, given as name, value pairs, and returns the first value
        /// it selects (null when it selects nothing).
        /// </summary>
        private static object Run(SqliteConnection connection, string sql, params object[] parameters)
        {
            using (var command = Command(connection, sql, parameters))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// A command for the SQL with its parameters bound (name, value pairs; null as DBNull).
        /// </summary>
        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] parameters)
        {
            var command = new SqliteCommand(sql, connection);
            for (int i = 0; i + 1 < parameters.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
            }

            return command;
        }

        /// <summary>
        /// Fills a DataTable with the rows the SQL selects; parameters as for Run.
        /// </summary>
        private static DataTable Fill(string sql, params object[] parameters)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, parameters))
            using (var adapter = new SqliteDataAdapter(command))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// The document's value under the key, or null.
        /// </summary>
        private static object Value(Dictionary<string, object> row, string key)
        {
            object value;
            return key != null && row.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// A document value as text (a date as yyyy-MM-dd), or null.
        /// </summary>
        private static object Text(object value)
        {
            if (value == null)
            {
                return null;
            }

            return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A document value as a number (text read with the invariant culture, true as 1), or null.
        /// </summary>
        private static object Number(object value)
        {
            if (value == null || (value is string && string.IsNullOrWhiteSpace((string)value)))
            {
                return null;
            }

            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
