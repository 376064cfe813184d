/*
 * Shows catalog price updates, the current job and user alerts on a dashboard, and runs commands
 * that apply a price update or export data to the remote service. Init fills the bound lists from
 * the API and raises change notifications. ApplyUpdate passes a downloaded update document through
 * DatabaseClient into MainViewModel.ApplyPriceUpdate. The three export commands build CSV rows,
 * write them under the CINX folder of the user's ApplicationData directory, zip the file beside
 * it, upload the zip and delete the files. The Can* methods gate those commands on settings and
 * user permissions.
 */
using Autodesk.Fabrication.DB;
using BraleVel.API;
using BraleVel.Database;
using BraleVel.Models;
using BraleVel.Utils;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraSplashScreen;
using Ionic.Zip;
using LINQtoCSV;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BraleVel.ViewModels
{
    /// <summary>
    /// DevExpress POCO view model: the framework builds a subclass in which virtual properties
    /// raise PropertyChanged and each [Command] method is exposed as a command. A matching Can*
    /// method, such as CanSyncCatalog, serves as that command's CanExecute.
    /// </summary>
    [POCOViewModel]
    public class DashboardViewModel
    {
        /// <summary>
        /// Shared by all three export commands: each stores the handle of the panel it opens here
        /// and closes it in its finally block.
        /// </summary>
        private IOverlaySplashScreenHandle progressPanelHandle;

        /// <summary>
        /// Resolved on each access from the services registered for the bound view, so messages are
        /// shown by whatever view hosts this model.
        /// </summary>
        protected IMessageBoxService MessageBoxService
        {
            get { return this.GetService<IMessageBoxService>(); }
        }

        public virtual MainViewModel MainViewModel { get; set; }
        public virtual LocalSettings LocalSettings { get; set; }
        public virtual CurrentUserInformation CurrentUserInformation { get; set; }
        public virtual string LoggedInUser { get { return LocalSettings.LoggedInUser; } }
        /// <summary>
        /// "N0" formats with group separators and no decimals, so 12345 definitions display as
        /// "12,345" under an English culture.
        /// </summary>
        public virtual string DBItemsNo { get { return ProductDatabase.ProductDefinitions.Count.ToString("N0"); } }
        public virtual string DBProfileItemsNo { get { return CurrentUserInformation.CurrentProfileItemCount.ToString("N0"); } }
        public virtual string DBProfileItemName { get { return CurrentUserInformation.CurrentProfileName; } }

        /// <summary>
        /// Starts as an empty list so the view can bind before Init has fetched anything.
        /// </summary>
        List<CatalogUpdate> appliedUpdates = new List<CatalogUpdate>();
        public virtual List<CatalogUpdate> AppliedUpdates
        {
            get => this.appliedUpdates;
            set => this.appliedUpdates = value;
        }
        List<CatalogUpdate> newUpdates = new List<CatalogUpdate>();
        public virtual List<CatalogUpdate> NewUpdates
        {
            get => this.newUpdates;
            set => this.newUpdates = value;
        }
        public virtual List<UserAlerts> UserAlerts { get; set; }

        /// <summary>
        /// Stays null unless Init finds a JobGuid on MainViewModel.
        /// </summary>
        public virtual Job Job { get; set; }

        public virtual bool CinxCatalogExists { get { return CurrentUserInformation.CinxCatalogExists; } }
        public virtual bool ShouldAllowGlobalSync { get { return CurrentUserInformation.ShouldAllowGlobalSync; } }

        /// <summary>
        /// Protected because the POCO proxy is what gets created. AppProvider.MainForm and its
        /// ViewModel must already exist, since settings and user information are copied from them
        /// here.
        /// </summary>
        protected DashboardViewModel()
        {
            MainViewModel = AppProvider.MainForm.ViewModel;
            this.LocalSettings = AppProvider.MainForm.ViewModel.LocalSettings;
            this.CurrentUserInformation = AppProvider.MainForm.ViewModel.CurrentUserInformation;
        }

        
        /// <summary>
        /// Makes four or five blocking API calls in order and then notifies the view once at the
        /// end. Any failed call throws out of Init, because nothing here catches.
        /// </summary>
        public void Init()
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("status", "APPLIED");
            // The configured value is a format string that receives the API token and application
            // GUID. The "status" query parameter selects applied updates.
            AppliedUpdates = ApiClient.GetWithModel<CatalogUpdate>(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("PriceUpdateListApiPath"), this.MainViewModel.LocalSettings.ApiToken, this.MainViewModel.LocalSettings.ApplicationGuid), parameters).rows;
            // Each update takes the applied time, first report and meta of its latest download,
            // but only from a download later than its own applied value. Example: update applied
            // T1 with downloads at T0 and T3 keeps T3 and that download's report. A download with
            // no reports yields an empty Reports instead.
            foreach (CatalogUpdate catalogUpdate in this.AppliedUpdates)
            {
                foreach (CatalogUpdateDownload catalogUpdateDownload in catalogUpdate.downloads)
                {
                    if (catalogUpdateDownload.applied > catalogUpdate.applied)
                    {
                        catalogUpdate.applied = catalogUpdateDownload.applied;
                        catalogUpdate.report = catalogUpdateDownload.reports.Count > 0 ? catalogUpdateDownload.reports[0] : new Reports();
                        catalogUpdate.meta = catalogUpdateDownload.meta;
                    }
                }
            }
            // Sorting happens after the merge so the ordering uses the adjusted applied values,
            // newest first.
            this.AppliedUpdates = this.AppliedUpdates.OrderByDescending(x => x.applied).ToList();
            // The same dictionary is reused for the second request, so it is cleared first to
            // leave only status=NEW.
            parameters.Clear();
            parameters.Add("status", "NEW");
            this.NewUpdates = ApiClient.GetWithModel<CatalogUpdate>(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("PriceUpdateListApiPath"), this.MainViewModel.LocalSettings.ApiToken, this.MainViewModel.LocalSettings.ApplicationGuid), parameters).rows;
            this.NewUpdates = this.NewUpdates.OrderByDescending(x => x.published).ToList();
            // Only the first returned row is used as the job.
            if (!string.IsNullOrEmpty(this.MainViewModel.JobGuid))
                this.Job = ApiClient.GetWithModel<Job>(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("GetJob"), this.MainViewModel.LocalSettings.ApiToken, this.MainViewModel.JobGuid), null).rows[0];
            this.UserAlerts = ApiClient.GetWithModel<UserAlerts>(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("UserAlertsListApiPath"), this.MainViewModel.LocalSettings.ApiToken), null).rows;
            // Raises change notifications for every property at once, so derived getters such as
            // DBItemsNo and LoggedInUser refresh along with the fetched lists.
            this.RaisePropertiesChanged();
        }

        /// <summary>
        /// Downloads the update's document, loads it against the price lists that Sync Price
        /// Lists staged, and applies it to the host's price lists.
        /// </summary>
        [Command]
        public void ApplyUpdate(CatalogUpdate update)
        {
            try
            {
                // Each row of the update document arrives as a column-name to value dictionary.
                var rows = ApiClient.GetWithModel<Dictionary<string, object>>(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("GetPriceUpdateDocument"), LocalSettings.ApiToken, update.cinx_guid), null).rows;
                // Returns the identifier under which the rows were stored, and ApplyPriceUpdate
                // uses it to find them again. The user's configured price type decides which price
                // column is stored.
                string priceUpdateId = DatabaseClient.InsertPriceUpdateItems(rows, CurrentUserInformation.Settings.price_type_to_use);
                CurrentUserInformation.TotalItemsInPriceUpdateFile = rows.Count;
                // Steps run in sequence, so a failed download or insert stops here and the host
                // price lists are left untouched.
                MainViewModel.ApplyPriceUpdate(priceUpdateId, update.cinx_guid, update.type, update.published);
            }
            catch (Exception exception)
            {
                // Errors are shown to the user and not rethrown, so the command always returns
                // normally.
                MessageBoxService.ShowMessage(exception.Message, "Error", MessageButton.OK, MessageIcon.Error);
            }
        }

        /// <summary>
        /// async void: the command returns at the first await, and exceptions from the background
        /// work resurface at that await and reach the catch below.
        /// </summary>
        [Command]
        public async void SyncCatalog()
        {
            // A new GUID per run keeps concurrent or repeated exports from sharing a file; the zip
            // is written to the same path with ".zip" appended.
            string tempCsvFile = $"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\CINX\\{Guid.NewGuid()}.csv";
            progressPanelHandle = AppProvider.ShowProgressPanel(AppProvider.MainForm, null);
            try
            {
                // Settings are read on the calling thread before the background task starts, and
                // the lambda captures these values.
                var supplierName = AppProvider.MainForm.ViewModel.CurrentUserInformation.Settings.supplier_name;
                var upcCode = AppProvider.MainForm.ViewModel.CurrentUserInformation.Settings.upc_code;
                var oemCode = AppProvider.MainForm.ViewModel.CurrentUserInformation.Settings.oem_code;

                await Task.Run(() =>
                {

                    var exportFile = new List<ProductDefinitionExport>();

                    var data = ProductDatabase.ProductDefinitions;
                    // Column positions come from the first definition's supplier list and are then
                    // applied by index to every definition, so all definitions must list suppliers
                    // in the same order. A position of -1, meaning no supplier with that name,
                    // exports an empty value for that column.
                    var hphProduct = data[0].SupplierIds.Where(x => x.ProductSupplier.Name == supplierName).FirstOrDefault();
                    var hphPositionIndex = data[0].SupplierIds.IndexOf(hphProduct);

                    var upcProduct = data[0].SupplierIds.Where(x => x.ProductSupplier.Name == upcCode).FirstOrDefault();
                    var upcPositionIndex = data[0].SupplierIds.IndexOf(upcProduct);

                    var oemProduct = data[0].SupplierIds.Where(x => x.ProductSupplier.Name == oemCode).FirstOrDefault();
                    var oemPositionIndex = data[0].SupplierIds.IndexOf(oemProduct);

                    // Accepts three digits, two characters from letters, '1', comma or space, four
                    // digits and an optional letter or comma. "123AB4567" and "123AB4567X" pass;
                    // anything else becomes empty.
                    var regexHph = new System.Text.RegularExpressions.Regex(@"^[0-9]{3}[A-Z1,a-z ]{2}[0-9]{4}[A-Z,a-z]?$");
                    var hph = string.Empty;

                    // Accepts 10 to 12 digits only, so a 12-digit "012345678905" is kept and a
                    // 13-digit code is exported as empty.
                    var regexUpc = new System.Text.RegularExpressions.Regex(@"^[0-9]{10,12}$");
                    var upc = string.Empty;

                    // Iterates a copied list, so the loop walks a snapshot of
                    // ProductDatabase.ProductDefinitions.
                    foreach (var definition in data.ToList())
                    {
                        // With id_as_hph_code set, the definition's own Id is tested against the
                        // HPH pattern instead of the supplier column.
                        hph = AppProvider.MainForm.ViewModel.CurrentUserInformation.Settings.id_as_hph_code ? definition.Id : (hphPositionIndex >= 0 ? definition.SupplierIds[hphPositionIndex].Id : string.Empty);
                        hph = regexHph.IsMatch(hph) ? hph : string.Empty;

                        upc = upcPositionIndex >= 0 ? definition.SupplierIds[upcPositionIndex].Id : string.Empty;
                        upc = regexUpc.IsMatch(upc) ? upc : string.Empty;

                        // This cleaned id fills Id, ManufacturerCode and SystemCode, and it also
                        // opens the Attributes text.
                        var id = definition.Id == "-" ? string.Empty : definition.Id;
                        var oem = oemPositionIndex >= 0 ? definition.SupplierIds[oemPositionIndex].Id : string.Empty;
                        oem = oem == "-" ? string.Empty : oem;
                        var groupName = definition.Group == null ? string.Empty : definition.Group.Name;
                        groupName = groupName == "-" ? string.Empty : groupName;
                        var notApplicablePlaceholder = "-";
                        // "-" placeholders in ProductName, Material, Specification, InstallType,
                        // Source, Range and Finish are exported as empty strings; the definitions
                        // in ProductDatabase keep them.
                        exportFile.Add(new ProductDefinitionExport()
                        {

                            HphCode = hph,
                            Id = id,
                            Manufacturer = definition.Manufacturer == "-" ? string.Empty : definition.Manufacturer,
                            UPCCode = upc,
                            ManufacturerCode = id, // manufacturer code --> Id
                            SystemCode = id, // system code --> Id
                            OEMCode = oem,
                            Description = definition.Description == "-" ? string.Empty : definition.Description,
                            Size = definition.Size == "-" ? string.Empty : definition.Size,
                            Group = groupName,
                            Material = definition.Material == "-" ? string.Empty : definition.Material,
                            InstallType = definition.InstallType == "-" ? string.Empty : definition.InstallType,

                            Line4Description = definition.Description == "-" ? string.Empty : definition.Description,
                            Attributes = "Autodesk ID:" + id + " | Product Name:" + (definition.ProductName == notApplicablePlaceholder ? string.Empty : definition.ProductName) + " | Material:" + (definition.Material == notApplicablePlaceholder ? string.Empty : definition.Material) + " | Specification:" + (definition.Specification == notApplicablePlaceholder ? string.Empty : definition.Specification) + "|Install Type:" + (definition.InstallType == notApplicablePlaceholder ? string.Empty : definition.InstallType) + "|Source:" + (definition.Source == notApplicablePlaceholder ? string.Empty : definition.Source) + "|Range:" + (definition.Range == notApplicablePlaceholder ? string.Empty : definition.Range) + "|Finish:" + (definition.Finish == notApplicablePlaceholder ? string.Empty : definition.Finish),
                        });
                    }

                    // Writes a header row and comma-separated fields in ASCII; under .NET's ASCII
                    // encoding, characters outside ASCII are written as '?'.
                    var fileDescription = new CsvFileDescription()
                    {
                        SeparatorChar = ',',
                        FirstLineHasColumnNames = true,
                        UseFieldIndexForReadingData = true,
                        TextEncoding = Encoding.ASCII
                    };
                    var context = new CsvContext();
                    context.Write(exportFile, tempCsvFile, fileDescription);

                    // Adding with an empty directory name puts the CSV at the root of the archive.
                    using (var zip = new ZipFile())
                    {
                        zip.AddFile(tempCsvFile, "");
                        zip.Save(tempCsvFile + ".zip");
                    }

                    // The upload URL is formatted with the catalog reference, and the request
                    // carries the partner header and the user's name and password.
                    Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
                    requestHeaders.Add("partner", "cinx");

                    ApiClient.UploadFile(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("PostCatalogFile"), LocalSettings.CatalogReference), tempCsvFile + ".zip", LocalSettings.Username, LocalSettings.Password, requestHeaders);

                });

                // Reached only after the whole background task finished; the continuation runs on
                // the calling UI context.
                MessageBoxService.ShowMessage("Catalog was successfully synchronized", "Success", MessageButton.OK, MessageIcon.Information);
            }
            catch (Exception exception)
            {
                MessageBoxService.ShowMessage(exception.Message, "Error", MessageButton.OK, MessageIcon.Error);
            }
            finally
            {
                AppProvider.CloseProgressPanel(progressPanelHandle);
                // Both files are removed whether the upload succeeded or a step threw.
                AppProvider.DeleteExportFiles(tempCsvFile);
            }
        }

        /// <summary>
        /// Catalog sync is offered only when global sync is allowed, no catalog exists on the
        /// service yet, and the user holds INITIATE_CATALOG_SYNC.
        /// </summary>
        public bool CanSyncCatalog()
        {
            return this.ShouldAllowGlobalSync && !CinxCatalogExists && AppProvider.MainForm.ViewModel.HasPermission(LocalSettings.Username, "INITIATE_CATALOG_SYNC");
        }


        [Command]
        public void SyncProfileItems()
        {
            // Unlike SyncCatalog, this command does all of its work on the calling thread and
            // returns only after the upload.
            string tempCsvFile = $"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\CINX\\{Guid.NewGuid()}.csv";
            progressPanelHandle = AppProvider.ShowProgressPanel(AppProvider.MainForm, null);
            try
            {

                // Gathers one row per product across every price list of every supplier group in
                // the Fabrication database.
                List<PriceProfileExport> exportFile = new List<PriceProfileExport>();

                // Only tables whose Type is PriceList are read, and each one is cast to PriceList
                // to reach its products. The ToList calls walk snapshots of those collections.
                foreach (SupplierGroup supplierGroup in Autodesk.Fabrication.DB.Database.SupplierGroups.ToList())
                {
                    foreach (PriceListBase priceListBase in supplierGroup.PriceLists.Where(x => x.Type == TableType.PriceList).ToList())
                    {
                        foreach (var productEntry in (priceListBase as PriceList).Products.ToList())
                        {
                            // Status maps Normal (active) to "A" and Discontinued to "D"; every other
                            // status becomes "P". Every row is tagged as an estimated price from
                            // the Fabrication price list.
                            var priceProfile = new PriceProfileExport()
                            {
                                SystemId = productEntry.DatabaseId,
                                HphCode = string.Empty,
                                ManagedBy = string.Empty,
                                ActionType = "Profile Sync",
                                PriceType = "ESTIMATED",
                                Status = (productEntry.Status.ToString() == "Normal" ? "A" : (productEntry.Status.ToString() == "Discontinued" ? "D" : "P")),
                                Price = productEntry.Value,
                                UOM = string.Empty,
                                PriceSource = "Fabrication Price List",
                                SourceName = "Fabrication Price List",
                                SourceNumber = "Fabrication Price List",
                            };

                            exportFile.Add(priceProfile);
                        }
                    }
                }

                var fileDescription = new CsvFileDescription()
                {
                    SeparatorChar = ',',
                    FirstLineHasColumnNames = true,
                    UseFieldIndexForReadingData = true,
                    TextEncoding = Encoding.ASCII
                };
                var context = new CsvContext();
                context.Write(exportFile, tempCsvFile, fileDescription);

                using (var zip = new ZipFile())
                {
                    zip.AddFile(tempCsvFile, "");
                    zip.Save(tempCsvFile + ".zip");
                }

                // Uploads as form content tied to the current profile id, with the API token in
                // the URL and the user's credentials on the request.
                ApiClient.UploadFileWithFormContent(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("PostProfileItemsFileAsync"), LocalSettings.ApiToken), tempCsvFile + ".zip", LocalSettings.Username, LocalSettings.Password, CurrentUserInformation.CurrentProfileId, null);

                MessageBoxService.ShowMessage("Profile Prices exported successfully", "Success", MessageButton.OK, MessageIcon.Information);
            }
            catch (Exception exception)
            {
                MessageBoxService.ShowMessage(exception.Message, "Error", MessageButton.OK, MessageIcon.Error);
            }
            finally
            {
                AppProvider.CloseProgressPanel(progressPanelHandle);
                // Both files are removed whether the upload succeeded or a step threw.
                AppProvider.DeleteExportFiles(tempCsvFile);
            }
        }
        /// <summary>
        /// Needs only the INITIATE_PROFILE_ITEMS_SYNC permission, with no check of catalog state.
        /// </summary>
        public bool CanSyncProfileItems()
        {
            return AppProvider.MainForm.ViewModel.HasPermission(LocalSettings.Username, "INITIATE_PROFILE_ITEMS_SYNC");
        }

        [Command]
        public void CloneProfileItems()
        {
            // Builds the same export as SyncProfileItems and sends it to the same endpoint; the
            // only difference in the rows is MfrList, which is set explicitly to 0.
            string tempCsvFile = $"{Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\CINX\\{Guid.NewGuid()}.csv";
            progressPanelHandle = AppProvider.ShowProgressPanel(AppProvider.MainForm, null);
            try
            {
                List<PriceProfileExport> exportFile = new List<PriceProfileExport>();

                foreach (SupplierGroup supplierGroup in Autodesk.Fabrication.DB.Database.SupplierGroups.ToList())
                {
                    foreach (PriceListBase priceListBase in supplierGroup.PriceLists.Where(x => x.Type == TableType.PriceList).ToList())
                    {
                        foreach (var productEntry in (priceListBase as PriceList).Products.ToList())
                        {
                            // Status and price fields follow the same mapping as the profile sync
                            // rows, so "Normal" becomes "A", "Discontinued" becomes "D" and any
                            // other status becomes "P".
                            var priceProfile = new PriceProfileExport()
                            {
                                SystemId = productEntry.DatabaseId,
                                HphCode = string.Empty,
                                ManagedBy = string.Empty,
                                ActionType = "Profile Sync",
                                PriceType = "ESTIMATED",
                                Status = (productEntry.Status.ToString() == "Normal" ? "A" : (productEntry.Status.ToString() == "Discontinued" ? "D" : "P")),
                                Price = productEntry.Value,
                                UOM = string.Empty,
                                PriceSource = "Fabrication Price List",
                                SourceName = "Fabrication Price List",
                                SourceNumber = "Fabrication Price List",
                                MfrList = 0
                            };

                            exportFile.Add(priceProfile);
                        }
                    }
                }

                var fileDescription = new CsvFileDescription()
                {
                    SeparatorChar = ',',
                    FirstLineHasColumnNames = true,
                    UseFieldIndexForReadingData = true,
                    TextEncoding = Encoding.ASCII
                };
                var context = new CsvContext();
                context.Write(exportFile, tempCsvFile, fileDescription);

                using (var zip = new ZipFile())
                {
                    zip.AddFile(tempCsvFile, "");
                    zip.Save(tempCsvFile + ".zip");
                }

                // The zip goes to the endpoint used by SyncProfileItems, under the current profile
                // id.
                ApiClient.UploadFileWithFormContent(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("PostProfileItemsFileAsync"), LocalSettings.ApiToken), tempCsvFile + ".zip", LocalSettings.Username, LocalSettings.Password, CurrentUserInformation.CurrentProfileId, null);


                MessageBoxService.ShowMessage("Profile Prices exported successfully", "Success", MessageButton.OK, MessageIcon.Information);
            }
            catch (Exception exception)
            {
                MessageBoxService.ShowMessage(exception.Message, "Error", MessageButton.OK, MessageIcon.Error);
            }
            finally
            {
                AppProvider.CloseProgressPanel(progressPanelHandle);
                // Both files are removed whether the upload succeeded or a step threw.
                AppProvider.DeleteExportFiles(tempCsvFile);
            }
        }
        public bool CanCloneProfileItems()
        {
            // Cloning uploads the prices to the profile, as Sync Profile Items does.
            return AppProvider.MainForm.ViewModel.HasPermission(LocalSettings.Username, "INITIATE_PROFILE_ITEMS_SYNC");
        }
    }
}
