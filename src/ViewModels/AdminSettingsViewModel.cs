/*
 * Defines DevExpress POCO view models for the settings, job and dashboard screens, each reading
 * shared state such as settings, job GUID, last login and API clients from the main form's view
 * model. ProfileSettingsViewModel turns the Fabrication product database or its price lists into
 * CSV rows, zips the CSV next to itself, uploads the zip through ApiClient, and reports the result
 * in a message box. Each of its export commands shows a progress panel first, then closes it and
 * deletes the export files in a finally block. SyncPriceLists instead hands each supplier group's
 * price lists to DatabaseClient's temporary product entries. SyncJobDashboardViewModel counts
 * items and services in the open Fabrication job and sets them beside counts and sync history
 * fetched for the same job GUID.
 */
using BraleVel.Models;
using BraleVel.Utils;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Fabrication;
using Autodesk.Fabrication.DB;
using ProductDefinition = Autodesk.Fabrication.DB.ProductDefinition;
using Ionic.Zip;
using System.Threading.Tasks;
using BraleVel.Database;
using BraleVel.API;
using System.Windows.Forms;
using RestSharp;
using DevExpress.XtraSplashScreen;
using CinxApi;
using CinxApi.Models;
using JobExternalReference = CinxApi.Models.JobExternalReference;
using DevExpress.XtraEditors;
using LINQtoCSV;

namespace BraleVel.ViewModels
{
    /// <summary>
    /// The protected constructor and virtual properties follow the DevExpress POCO pattern:
    /// instances are made through ViewModelSource, whose generated subclass raises change
    /// notifications for the virtual properties and exposes the [Command] methods as commands.
    /// </summary>
    [POCOViewModel()]
    public class ProfileSettingsViewModel
    {
        /// <summary>
        /// One handle field is shared by every command here; each command overwrites it when it
        /// shows the panel and closes it in its own finally block.
        /// </summary>
        IOverlaySplashScreenHandle progressPanelHandle;
        /// <summary>
        /// Resolved through the DevExpress service lookup on every access, so it depends on the
        /// view having registered a message box service.
        /// </summary>
        protected IMessageBoxService MessageBoxService { get { return this.GetService<IMessageBoxService>(); } }

        public virtual MainViewModel MainViewModel { get; set; }
        public virtual LocalSettings LocalSettings { get; set; }
        public virtual CurrentUserInformation CurrentUserInformation { get; set; }
        /// <summary>
        /// Both flags return constants; nothing in this class changes them.
        /// </summary>
        public virtual bool GarrarenCatalogExists { get { return false; } }
        public virtual bool ShouldAllowGlobalSync { get { return true; } }

        /// <summary>
        /// Copies references from the main form's view model, so that form and its view model must
        /// exist before any instance is created.
        /// </summary>
        protected ProfileSettingsViewModel()
        {
            MainViewModel = AppProvider.MainForm.ViewModel;
            LocalSettings = AppProvider.MainForm.ViewModel.LocalSettings;
            CurrentUserInformation = AppProvider.MainForm.ViewModel.CurrentUserInformation;
        }

        public void Init()
        {

        }

        [Command]
        public async void SyncCatalog()
        {
            // Each run writes to a new GUID-named file under the GARRAREN folder in the roaming
            // application data folder. The folder has to exist already, or the CSV write
            // throws.
            string fileName = string.Format("{0}\\GARRAREN\\{1}.csv", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Guid.NewGuid());
            // Shown before the try, so the finally below closes it on every path once this line
            // has run.
            progressPanelHandle = AppProvider.ShowProgressPanel(AppProvider.MainForm, null);

            try
            {
                // These settings are read before Task.Run, and the background lambda captures the
                // local strings. LocalSettings, by contrast, is read inside the task at upload
                // time.
                string supplierName = AppProvider.MainForm.ViewModel.CurrentUserInformation.Settings.supplier_name;
                string upcCode = AppProvider.MainForm.ViewModel.CurrentUserInformation.Settings.upc_code;
                string oemCode = AppProvider.MainForm.ViewModel.CurrentUserInformation.Settings.oem_code;
                await Task.Run(() =>
                {
                    List<ProductDefinitionExport> productDefinitionList = new List<ProductDefinitionExport>();

                    // The supplier lookups below use defs[0], so an empty product database throws
                    // here; the catch shows that error and the finally still cleans up.
                    var defs = ProductDatabase.ProductDefinitions;

                    // Column positions are found once on the first definition and reused for every
                    // definition, so the loop expects SupplierIds to hold the same suppliers in
                    // the same order throughout. When no name matches, FirstOrDefault gives null
                    // and IndexOf gives -1, which the loop treats as no column. The UPC and OEM
                    // lookups below also match their settings values against supplier names.
                    var supplierProduct = defs[0].SupplierIds.Where(x => x.ProductSupplier.Name == supplierName).FirstOrDefault();
                    int supplierProductIndex = defs[0].SupplierIds.IndexOf(supplierProduct);

                    var upcProduct = defs[0].SupplierIds.Where(x => x.ProductSupplier.Name == upcCode).FirstOrDefault();
                    int upcProductIndex = defs[0].SupplierIds.IndexOf(upcProduct);

                    var oemProduct = defs[0].SupplierIds.Where(x => x.ProductSupplier.Name == oemCode).FirstOrDefault();
                    int oemProductIndex = defs[0].SupplierIds.IndexOf(oemProduct);

                    // Accepts three digits, two characters from A-Z, a-z, '1', ',' or space, then
                    // four digits and an optional letter or comma. For example, "123AB4567" and
                    // "123AB4567C" pass and "12AB4567" fails.
                    System.Text.RegularExpressions.Regex regexHph = new System.Text.RegularExpressions.Regex(@"^[0-9]{3}[A-Z1,a-z ]{2}[0-9]{4}[A-Z,a-z]?$");
                    string hphCode = string.Empty;
                    // Accepts only 10 to 12 digits with no separators. "012345678905" is kept,
                    // while "0123-4567890" becomes empty.
                    System.Text.RegularExpressions.Regex regexUpc = new System.Text.RegularExpressions.Regex(@"^[0-9]{10,12}$");
                    string upc = string.Empty;

                    // The loop runs over a snapshot from ToList; the definitions are only read.
                    foreach (var def in defs.ToList())
                    {

                        // When id_as_hph_code is set, the definition's own Id is used as the HPH
                        // code. Otherwise the code comes from the configured supplier column.
                        // Either way, it is kept only if it passes regexHph below.
                        hphCode = AppProvider.MainForm.ViewModel.CurrentUserInformation.Settings.id_as_hph_code ? def.Id : supplierProductIndex >= 0 ? def.SupplierIds[supplierProductIndex].Id : string.Empty;
                        // A code that fails the pattern is blanked, not dropped, so every
                        // definition still produces a row.
                        hphCode = regexHph.IsMatch(hphCode) ? hphCode : string.Empty;

                        // With upcProductIndex at -1 the value is empty, and the regex then
                        // rejects it, so the UPC stays empty.
                        upc = upcProductIndex >= 0 ? def.SupplierIds[upcProductIndex].Id : string.Empty;
                        upc = regexUpc.IsMatch(upc) ? upc : string.Empty;

                        // A single "-" is this database's placeholder for no value. It is turned
                        // into an empty string here and in each field below.
                        string manufacturerCode = def.Id == "-" ? string.Empty : def.Id;
                        string oem = oemProductIndex >= 0 ? def.SupplierIds[oemProductIndex].Id : string.Empty;
                        oem = oem == "-" ? string.Empty : oem;
                        string group = def.Group == null ? string.Empty : def.Group.Name;
                        group = group == "-" ? string.Empty : group;

                        string notApplicablePlaceholder = "-";

                        // Id, ManufacturerCode and SystemCode all carry the definition's Id.
                        // Attributes joins label:value pairs in a fixed order, with placeholders
                        // blanked but their labels kept. A definition with Id "A1", ProductName
                        // "Elbow" and every other field "-" gives "Autodesk ID:A1 | Product
                        // Name:Elbow | Material: | Specification:|Install
                        // Type:|Source:|Range:|Finish:".
                        ProductDefinitionExport item = new ProductDefinitionExport
                        {
                            HphCode = hphCode,
                            Id = manufacturerCode,
                            Manufacturer = def.Manufacturer == "-" ? string.Empty : def.Manufacturer,
                            UPCCode = upc,
                            ManufacturerCode = manufacturerCode,
                            SystemCode = manufacturerCode,
                            OEMCode = oem,
                            Size = def.Size == "-" ? string.Empty : def.Size,
                            Group = group,
                            Material = def.Material == "-" ? string.Empty : def.Material,
                            InstallType = def.InstallType == "-" ? string.Empty : def.InstallType,
                            Line4Description = def.Description == "-" ? string.Empty : def.Description,
                            Attributes = "Autodesk ID:" + manufacturerCode +
                            " | Product Name:" + (def.ProductName == notApplicablePlaceholder ? string.Empty : def.ProductName) +
                            " | Material:" + (def.Material == notApplicablePlaceholder ? string.Empty : def.Material) +
                            " | Specification:" + (def.Specification == notApplicablePlaceholder ? string.Empty : def.Specification) +
                            "|Install Type:" + (def.InstallType == notApplicablePlaceholder ? string.Empty : def.InstallType) +
                            "|Source:" + (def.Source == notApplicablePlaceholder ? string.Empty : def.Source) +
                            "|Range:" + (def.Range == notApplicablePlaceholder ? string.Empty : def.Range) +
                            "|Finish:" + (def.Finish == notApplicablePlaceholder ? string.Empty : def.Finish)
                        };
                        // Set after the initializer because it reads item.Size, which has already
                        // been blanked. With Size "2" and Description "Elbow" it gives "2 Elbow".
                        // With Size "-" it gives " Elbow", and with Description "-" it gives an
                        // empty string.
                        item.Description = def.Description == "-" ? string.Empty : item.Size + " " + def.Description;
                        productDefinitionList.Add(item);
                    }

                    // Comma-separated with a header row. Encoding.ASCII writes any non-ASCII
                    // character in the data as '?'.
                    CsvFileDescription outputFileDescription = new CsvFileDescription
                    {
                        SeparatorChar = ',',
                        FirstLineHasColumnNames = true,
                        UseFieldIndexForReadingData = true,
                        TextEncoding = Encoding.ASCII
                    };

                    CsvContext cc = new CsvContext();
                    cc.Write(productDefinitionList, fileName, outputFileDescription);

                    // The CSV goes at the archive root (empty directory path), and the zip is
                    // saved beside it with ".zip" appended to the full CSV name.
                    using (ZipFile zip = new ZipFile())
                    {
                        zip.AddFile(fileName, "");
                        zip.Save(fileName + ".zip");
                    }

                    // Sent as a request header with the upload. The later profile uploads send no
                    // such header.
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    headers.Add("partner", "garraren");

                    // The endpoint is a format string read from configuration under
                    // "PostCatalogFile", filled with the catalog reference and appended to the API
                    // root. The upload runs synchronously inside the background task, so the await
                    // completes only once it returns.
                    ApiClient.UploadFile(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("PostCatalogFile"), LocalSettings.CatalogReference), fileName + ".zip", LocalSettings.Username, LocalSettings.Password, headers);

                });
                // Runs after the await resumes on the calling context, and only if every step in
                // the task completed without throwing.
                MessageBoxService.ShowMessage("Catalog was successfully synchronized", "Success", MessageButton.OK, MessageIcon.Information);
            }
            catch (Exception e)
            {
                // Because the method is async void, this catch is the only place its failures
                // surface; await rethrows exceptions from the background task here.
                MessageBoxService.ShowMessage(e.Message, "Error", MessageButton.OK, MessageIcon.Error);
            }
            finally
            {
                AppProvider.CloseProgressPanel(progressPanelHandle);
                // The CSV and zip are removed whether the upload succeeded or a step threw.
                AppProvider.DeleteExportFiles(fileName);
            }
        }

        /// <summary>
        /// DevExpress POCO pairs Can-prefixed methods with the command of the same name; returning
        /// true leaves the command always enabled.
        /// </summary>
        public bool CanSyncCatalog()
        {
            return true;
        }

        /// <summary>
        /// Unlike SyncCatalog, this command does all its work synchronously on the calling thread.
        /// </summary>
        [Command]
        public void SyncProfileItems()
        {
            string fileName = string.Format("{0}\\GARRAREN\\{1}.csv", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Guid.NewGuid());
            progressPanelHandle = AppProvider.ShowProgressPanel(AppProvider.MainForm, null);

            try
            {

                List<PriceProfileExport> priceProfileExportList = new List<PriceProfileExport>();

                // Only tables of type PriceList are read. Each of their products becomes one row,
                // so a product listed in several price lists produces several rows.
                foreach (var supplierGroup in Autodesk.Fabrication.DB.Database.SupplierGroups.ToList())
                {
                    foreach (var priceList in supplierGroup.PriceLists.Where(x => x.Type == TableType.PriceList).ToList())
                    {
                        foreach (var prod in ((PriceList)priceList).Products.ToList())
                        {
                            // Status maps "Normal" to "A" and "Discontinued" to "D"; any other
                            // status name becomes "P". HphCode, ManagedBy and UOM are always
                            // empty, and Price is the product's Value.
                            PriceProfileExport priceProfile = new PriceProfileExport
                            {
                                SystemId = prod.DatabaseId,
                                HphCode = string.Empty,
                                ManagedBy = string.Empty,
                                ActionType = "Profile Sync",
                                PriceType = "ESTIMATED",
                                Price = prod.Value,
                                Status = prod.Status.ToString() == "Normal" ? "A" : prod.Status.ToString() == "Discontinued" ? "D" : "P",
                                UOM = string.Empty,
                                PriceSource = "Fabrication Price List",
                                SourceName = "Fabrication Price List",
                                SourceNumber = "Fabrication Price List",
                                MfrList = 0,
                            };

                            priceProfileExportList.Add(priceProfile);
                        }
                    }
                }

                CsvFileDescription outputFileDescription = new CsvFileDescription
                {
                    SeparatorChar = ',',
                    FirstLineHasColumnNames = true,
                    UseFieldIndexForReadingData = true,
                    TextEncoding = Encoding.ASCII
                };

                CsvContext cc = new CsvContext();
                cc.Write(priceProfileExportList, fileName, outputFileDescription);

                using (ZipFile zip = new ZipFile())
                {
                    zip.AddFile(fileName, "");
                    zip.Save(fileName + ".zip");
                }
                // The endpoint comes from the "PostProfileItemsFileAsync" configuration template
                // filled with the API token. The current profile id is sent with the zip as form
                // content.
                ApiClient.UploadFileWithFormContent(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("PostProfileItemsFileAsync"), LocalSettings.ApiToken), fileName + ".zip", LocalSettings.Username, LocalSettings.Password, CurrentUserInformation.CurrentProfileId);
                MessageBoxService.ShowMessage("Profile Prices exported successfully", "Success", MessageButton.OK, MessageIcon.Information);
            }
            catch (Exception e)
            {
                MessageBoxService.ShowMessage(e.Message, "Error", MessageButton.OK, MessageIcon.Error);
            }
            finally
            {
                AppProvider.CloseProgressPanel(progressPanelHandle);
                // The CSV and zip are removed whether the upload succeeded or a step threw.
                AppProvider.DeleteExportFiles(fileName);
            }
        }

        public bool CanSyncProfileItems()
        {
            return true;
        }

        [Command]
        public void CloneProfileItems()
        {
            string fileName = string.Format("{0}\\GARRAREN\\{1}.csv", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Guid.NewGuid());
            progressPanelHandle = AppProvider.ShowProgressPanel(AppProvider.MainForm, null);

            try
            {

                List<PriceProfileExport> priceProfileExportList = new List<PriceProfileExport>();

                foreach (var supplierGroup in Autodesk.Fabrication.DB.Database.SupplierGroups.ToList())
                {
                    foreach (var priceList in supplierGroup.PriceLists.Where(x => x.Type == TableType.PriceList).ToList())
                    {
                        foreach (var prod in ((PriceList)priceList).Products.ToList())
                        {
                            PriceProfileExport priceProfile = new PriceProfileExport
                            {
                                SystemId = prod.DatabaseId,
                                HphCode = string.Empty,
                                ManagedBy = string.Empty,
                                ActionType = "Profile Sync",
                                PriceType = "ESTIMATED",
                                Price = prod.Value,
                                Status = prod.Status.ToString() == "Normal" ? "A" : prod.Status.ToString() == "Discontinued" ? "D" : "P",
                                UOM = string.Empty,
                                PriceSource = "Fabrication Price List",
                                SourceName = "Fabrication Price List",
                                SourceNumber = "Fabrication Price List",
                                MfrList = 0,
                            };

                            priceProfileExportList.Add(priceProfile);
                        }
                    }
                }

                CsvFileDescription outputFileDescription = new CsvFileDescription
                {
                    SeparatorChar = ',',
                    FirstLineHasColumnNames = true,
                    UseFieldIndexForReadingData = true,
                    TextEncoding = Encoding.ASCII
                };

                CsvContext cc = new CsvContext();
                cc.Write(priceProfileExportList, fileName, outputFileDescription);

                using (ZipFile zip = new ZipFile())
                {
                    zip.AddFile(fileName, "");
                    zip.Save(fileName + ".zip");
                }
                // This is the same upload as SyncProfileItems.
                ApiClient.UploadFileWithFormContent(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("PostProfileItemsFileAsync"), LocalSettings.ApiToken), fileName + ".zip", LocalSettings.Username, LocalSettings.Password, CurrentUserInformation.CurrentProfileId);
                MessageBoxService.ShowMessage("Profile Prices exported successfully", "Success", MessageButton.OK, MessageIcon.Information);
            }
            catch (Exception e)
            {
                MessageBoxService.ShowMessage(e.Message, "Error", MessageButton.OK, MessageIcon.Error);
            }
            finally
            {
                AppProvider.CloseProgressPanel(progressPanelHandle);
                // The CSV and zip are removed whether the upload succeeded or a step threw.
                AppProvider.DeleteExportFiles(fileName);
            }
        }

        public bool CanCloneProfileItems()
        {
            return true;
        }



        /// <summary>
        /// Replaces the temporary product entries with the price lists of every supplier group, one
        /// insert per group. No export file is written here, and errors are shown through a plain
        /// WinForms MessageBox.
        /// </summary>
        [Command]
        public void SyncPriceLists()
        {
            try
            {

                // Runs first, so entries from an earlier run are cleared before any new insert.
                DatabaseClient.ClearProductEntriesTemp();

                progressPanelHandle = AppProvider.ShowProgressPanel(AppProvider.MainForm, null);
                var supplierGroupsCount = Autodesk.Fabrication.DB.Database.SupplierGroups.Count();
                var supplierGroupCounter = 0;

                var tempDictionary = new Dictionary<string, PriceList>();
                foreach (var supplierGroup in Autodesk.Fabrication.DB.Database.SupplierGroups.ToList())
                {
                    supplierGroupCounter += 1;
                    foreach (var priceList in supplierGroup.PriceLists.ToList())
                    {
                        // Names are deduplicated only within one group: if a group has two lists
                        // named "Main", only the first is inserted.
                        if(!tempDictionary.ContainsKey(priceList.Name))
                        {
                            tempDictionary.Add(priceList.Name, priceList as PriceList);
                        } 
                    }

                    DatabaseClient.InsertProductEntriesTemp(tempDictionary);

                    // Cleared after each insert so each call receives only its own group's lists.
                    // A name that appears in two groups is therefore inserted once per group.
                    tempDictionary.Clear();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                AppProvider.CloseProgressPanel(progressPanelHandle);
            }
        }



    }


    /// <summary>
    /// Placeholder view model with no state; Init does nothing.
    /// </summary>
    [POCOViewModel()]
    public class FabricationSettingsViewModel
    {
        protected FabricationSettingsViewModel() { }

        public void Init() { }
    }

    /// <summary>
    /// Placeholder view model with no state; Init does nothing.
    /// </summary>
    [POCOViewModel()]
    public class AddinSettingsViewModel
    {
        protected AddinSettingsViewModel() { }

        public void Init() { }
    }


    [POCOViewModel()]
    public class DraftRFQViewModel
    {
        /// <summary>
        /// The field initializer copies the job GUID when the instance is constructed, so a later
        /// change on the main view model does not reach this instance.
        /// </summary>
        private String JobGarrarenGuid = AppProvider.MainForm.ViewModel.JobGuid;
        private DateTime lastLoginDate;

        public virtual bool JobExists { get; set; }

        protected DraftRFQViewModel() { }

        /// <summary>
        /// JobExists is false when no job GUID was captured. Otherwise the last login, if present,
        /// is parsed with DateTime.Parse under the current culture, which throws on text it cannot
        /// read.
        /// </summary>
        public void Init()
        {
            if (String.IsNullOrEmpty(JobGarrarenGuid))
            {
                JobExists = false;
                return;
            }

            JobExists = true;

            if (!String.IsNullOrEmpty(AppProvider.MainForm.ViewModel.LastLogin)) lastLoginDate = DateTime.Parse(AppProvider.MainForm.ViewModel.LastLogin);
        }
    }

    /// <summary>
    /// Same state and Init logic as DraftRFQViewModel: it flags whether a job GUID exists and
    /// parses the last login.
    /// </summary>
    [POCOViewModel()]
    public class JobDetailsViewModel
    {
        private String JobGarrarenGuid = AppProvider.MainForm.ViewModel.JobGuid;
        private DateTime lastLoginDate;

        public virtual bool JobExists { get; set; }

        protected JobDetailsViewModel() { }

        public void Init()
        {
            if (String.IsNullOrEmpty(JobGarrarenGuid))
            {
                JobExists = false;
                return;
            }

            JobExists = true;

            if (!String.IsNullOrEmpty(AppProvider.MainForm.ViewModel.LastLogin)) lastLoginDate = DateTime.Parse(AppProvider.MainForm.ViewModel.LastLogin);
        }
    }

    /// <summary>
    /// Compares the job open in Fabrication with the remote job of the same GUID: local item and
    /// service counts against the remote item count, design systems and past add-in sync records.
    /// </summary>
    [POCOViewModel()]
    public class SyncJobDashboardViewModel
    {
        public String JobGarrarenGuid = AppProvider.MainForm.ViewModel.JobGuid;
        private bool shouldStopStatusCheck;
        private DateTime lastLoginDate;

        public virtual bool JobExists { get; set; }

        public virtual List<string> AutodeskServicesList { get; set; }

        public virtual string AutodeskJobServices { get; set; }

        public virtual string AutodeskJobItems { get; set; }

        public virtual string GarrarenAddinJobItems { get; set; }
        public virtual string GarrarenAddinJobServices { get; set; }

        public virtual int AncillariesCount { get; set; }

        public List<string> Services { get; set; }
        public List<string> ServiceTypes { get; set; }

        public List<SyncItem> SyncItems { get; set; }

        /// <summary>
        /// The client is taken from the main view model when the instance is constructed and is
        /// used in Init for the job request.
        /// </summary>
        private CinxApiClient api = AppProvider.MainForm.ViewModel.CinxApiClient;
        protected SyncJobDashboardViewModel()
        {
            Services = new List<string>();
            ServiceTypes = new List<string>();
            AutodeskServicesList = new List<string>();
        }

        /// <summary>
        /// The counters are reset to "0" before the job check, so the view shows zeros when there
        /// is no job.
        /// </summary>
        public void Init()
        {
            this.GarrarenAddinJobItems = "0";
            this.GarrarenAddinJobServices = "0";
            this.AutodeskJobServices = "0";
            this.AutodeskJobItems = "0";

            this.SyncItems = new List<SyncItem>();

            if (String.IsNullOrEmpty(JobGarrarenGuid))
            {
                JobExists = false;
                return;
            }

            JobExists = true;

            // Each item's ancillaries are added to AncillariesCount, and each distinct non-null
            // service name is collected. Starting from 0, three items with 2, 0 and 1 ancillaries
            // give AncillariesCount 3 and AutodeskJobItems "6".
            foreach (Item item in Autodesk.Fabrication.Job.Items)
            {
                if (item.Ancillaries.Count > 0)
                {
                    AncillariesCount = AncillariesCount + item.Ancillaries.Count;
                }
                if (item.Service != null)
                {
                    if (!AutodeskServicesList.Contains(item.Service.Name))
                    {
                        AutodeskServicesList.Add(item.Service.Name);
                    }
                }
            }

            AutodeskJobItems = (Autodesk.Fabrication.Job.Items.Count + AncillariesCount).ToString();

            AutodeskJobServices = AutodeskServicesList.Count.ToString();


            if (!String.IsNullOrEmpty(AppProvider.MainForm.ViewModel.LastLogin)) lastLoginDate = DateTime.Parse(AppProvider.MainForm.ViewModel.LastLogin);

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // Requests the JOB route formatted with the API token and job GUID, with no query
            // parameters.
            CinxApi.Models.Response<CinxApi.Models.Job> jobResponse = api.Get<CinxApi.Models.Job>(string.Format(api.Url("JOB"), AppProvider.MainForm.ViewModel.LocalSettings.ApiToken, JobGarrarenGuid), parameters);

            // Only the first returned row is used, for both the remote item count and the external
            // references.
            if (jobResponse != null && jobResponse.Rows.Count > 0)
            {
                GarrarenAddinJobItems = string.Format("{0}", jobResponse.Rows[0].ItemCount);

                foreach (JobExternalReference reference in jobResponse.Rows[0].ExternalReferences)
                {
                    // An "AddinSyncDate" reference value must split on ';' into at least four
                    // parts: date, name, item count and service count. A value of "d;n;12;3" gives
                    // "Item Count: 12" and "Service Type Count: 3". This block is outside the try
                    // below, so a shorter value throws out of Init.
                    if (reference.Description == "AddinSyncDate")
                    {
                        string[] values = reference.Value.Split(';');
                        SyncItem syncItem = new SyncItem
                        {
                            SyncDate = values[0],
                            FullName = values[1],
                            ItemCount = "Item Count: " + values[2],
                            Services = "Service Type Count: " + values[3]
                        };
                        SyncItems.Add(syncItem);
                    }
                }
            }

            // Any failure in the faceted search is swallowed, leaving GarrarenAddinJobServices at
            // "0" and Services and ServiceTypes as they were before.
            try
            {
                parameters.Clear();
                // The types filter is sent as a JSON array string, but only the design facet of
                // the response is read below.
                parameters.Add("types", "[\"manufacturer\",\"jobcost\",\"prefabrication\",\"bid\",\"design\"]");
                ClassResponse<FacetedSearchData> response =
                    ApiClient.GetClassWithModel<FacetedSearchData>(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("GetFacetedSearchFilters"), AppProvider.MainForm.ViewModel.LocalSettings.ApiToken, JobGarrarenGuid), parameters);

                if (response.rows != null)
                {
                    // The remote service count is the number of entries in the design facet's
                    // System list.
                    GarrarenAddinJobServices = string.Format("{0}", response.rows.design.System.Count);
                    ServiceTypes = response.rows.design.ServiceType;
                    Services = response.rows.design.System;
                }
            }
            catch (Exception)
            {

            }
        }
    }

    /// <summary>
    /// Placeholder view model with no state; Init does nothing.
    /// </summary>
    [POCOViewModel()]
    public class MaterialVendorsDashboardViewModel
    {
        protected MaterialVendorsDashboardViewModel() { }

        public void Init()
        {

        }



    }
}
