/*
 * Applies a prepared price update to the supplier group's price lists in the Fabrication database,
 * then reports on it and uploads the results. Product prices, dates and statuses are overwritten
 * from rows that DatabaseClient returns for the update, and costs are saved before any reporting
 * starts. Next, a workbook template is filled from five report queries and uploaded. The applied
 * update is recorded through the API and locally, and listed contacts are emailed. Last, a zipped
 * CSV of profile prices is uploaded. Each stage has its own try/catch, so a failed report or email
 * does not undo saved prices or skip the profile upload.
 */
using BraleVel.API;
using BraleVel.Database;
using BraleVel.Dialogs;
using BraleVel.Modules;
using BraleVel.Utils;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using LINQtoCSV;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using System.Text;
using BraleVel.Models;

namespace BraleVel.ViewModels
{
    public partial class MainViewModel
    {
        /// <summary>
        /// Runs the whole apply sequence for one update: priceUpdateId keys the local tables,
        /// updateId goes into the API call, and fileType and fileDate only appear in the email. It
        /// returns true on every path. Every exception is caught and shown in a message box, so the
        /// result does not signal success; the success message box does.
        /// </summary>
        public bool ApplyPriceUpdate(string priceUpdateId, string updateId, string fileType, DateTime fileDate)
        {
            try
            {
                SplashScreenManager.ShowForm(AppProvider.MainForm, typeof(BusyScreen), true, true);
                SplashScreenManager.Default.SetWaitFormDescription("Getting list of product entries...");
                // The group is picked by exact name match. If none matches, supplierGroup is null,
                // and the next access throws into the outer catch, which shows the message and
                // changes no price.
                var supplierGroup = Autodesk.Fabrication.DB.Database.SupplierGroups.Where(x => x.Name == CurrentUserInformation.SupplierGroup).FirstOrDefault();

                // "ALL" walks every table in the group. Any other value is taken as the name of a
                // single price list.
                if (CurrentUserInformation.PriceList == "ALL")
                {
                    var priceListBaseCollection = supplierGroup.PriceLists;
                    for (int i = 0; i < priceListBaseCollection.Count; i++)
                    {
                        // Only tables of type PriceList hold products; the group's other tables
                        // are passed over.
                        if (priceListBaseCollection[i].Type != Autodesk.Fabrication.DB.TableType.PriceList)
                        {
                            continue;
                        }
                        var products = (priceListBaseCollection[i] as Autodesk.Fabrication.DB.PriceList).Products;
                        // Each list gets its own update rows, fetched by price-update id and list
                        // name.
                        DataTable dataTable = DatabaseClient.GetApplyUpdateDataSet(priceUpdateId, priceListBaseCollection[i].Name);
                        SplashScreenManager.Default.SetWaitFormDescription("Updating prices...");
                        foreach (Autodesk.Fabrication.DB.ProductEntry product in products)
                        {
                            // The match is a DataTable filter expression on OrgId, with the
                            // product's DatabaseId as a quoted literal. Only the first matching
                            // row is used. Products with no row keep their value, date and status.
                            var dataRow = dataTable.Select($"OrgId = '{product.DatabaseId}'").FirstOrDefault();
                            if (dataRow != null)
                            {
                                // The price column is chosen at run time by the price_type_to_use
                                // setting. Parsing uses the current culture, and a value that
                                // fails to parse throws into the outer catch. Lists saved on
                                // earlier passes stay saved, but this method does not save the
                                // current list's edits.
                                product.Value = double.Parse(dataRow[CurrentUserInformation.Settings.price_type_to_use].ToString());
                                product.Date = DateTime.Parse(dataRow["DateEffective"].ToString());
                                // Status codes other than A, D and P leave the status as it was,
                                // though value and date have already been overwritten.
                                switch (dataRow["Status"].ToString())
                                {
                                    case "A":
                                        product.Status = Autodesk.Fabrication.DB.ProductEntryStatus.Normal;
                                        break;
                                    case "D":
                                        // The setting must be exactly "Yes". When it is, the
                                        // parsed price is replaced with 0 for discontinued items.
                                        // Otherwise the new price is kept.
                                        if (CurrentUserInformation.Settings.discontinued_set_to_0 == "Yes")
                                        {
                                            product.Value = 0;
                                        }
                                        product.Status = Autodesk.Fabrication.DB.ProductEntryStatus.Discontinued;
                                        break;
                                    case "P":
                                        if (CurrentUserInformation.Settings.poa_set_to_0 == "Yes")
                                        {
                                            product.Value = 0;
                                        }
                                        product.Status = Autodesk.Fabrication.DB.ProductEntryStatus.PleaseOrderAlternate;
                                        break;
                                }
                            }
                        }
                        // Costs are saved once per price list, inside the loop. A failure on a
                        // later list therefore does not roll back lists already saved.
                        Autodesk.Fabrication.DB.Database.SaveProductCosts();
                    }
                }
                else
                {
                    // FirstOrDefault gives null when no list has this name. The "as" cast then
                    // yields null, and reading Products throws into the outer catch.
                    var priceListBase = supplierGroup.PriceLists.Where(x => x.Name == CurrentUserInformation.PriceList).FirstOrDefault();
                    var products = (priceListBase as Autodesk.Fabrication.DB.PriceList).Products;
                    DataTable dataTable = DatabaseClient.GetApplyUpdateDataSet(priceUpdateId, priceListBase.Name);
                    SplashScreenManager.Default.SetWaitFormDescription("Updating prices...");
                    foreach (Autodesk.Fabrication.DB.ProductEntry product in products)
                    {
                        var dataRow = dataTable.Select($"OrgId = '{product.DatabaseId}'").FirstOrDefault();
                        if (dataRow != null)
                        {
                            product.Value = double.Parse(dataRow[CurrentUserInformation.Settings.price_type_to_use].ToString());
                            product.Date = DateTime.Parse(dataRow["DateEffective"].ToString());
                            switch (dataRow["Status"].ToString())
                            {
                                case "A":
                                    product.Status = Autodesk.Fabrication.DB.ProductEntryStatus.Normal;
                                    break;
                                case "D":
                                    if (CurrentUserInformation.Settings.discontinued_set_to_0 == "Yes")
                                    {
                                        product.Value = 0;
                                    }
                                    product.Status = Autodesk.Fabrication.DB.ProductEntryStatus.Discontinued;
                                    break;
                                case "P":
                                    if (CurrentUserInformation.Settings.poa_set_to_0 == "Yes")
                                    {
                                        product.Value = 0;
                                    }
                                    product.Status = Autodesk.Fabrication.DB.ProductEntryStatus.PleaseOrderAlternate;
                                    break;
                            }
                        }
                    }
                    // Here the save runs once, for the single selected list.
                    Autodesk.Fabrication.DB.Database.SaveProductCosts();
                }

                // This one timestamp is used for the JSON dates, the local consumption record and
                // the email text, so all three agree.
                DateTime applyDate = DateTime.Now;

                //generate and upload report here
                try
                {
                    SplashScreenManager.Default.SetWaitFormDescription("Generating update report...");
                    Workbook workbook = new Workbook();
                    // The workbook is loaded from a template in the GARRAREN folder under the
                    // user's roaming AppData. The sheet indexes and start rows below depend on its
                    // layout.
                    workbook.LoadDocument(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\GARRAREN\\PriceUpdateReport.xlsx");
                    DataTable reportDataTable = DatabaseClient.GetStatusChangeReport(priceUpdateId);
                    // Worksheet indexes are zero-based: the status-change report goes on the
                    // second sheet and price changes on the first.
                    Worksheet worksheet = workbook.Worksheets[1];
                    // BeginUpdate and the EndUpdate call after the last sheet bracket all writes
                    // to the workbook as one batch.
                    workbook.BeginUpdate();
                    // Rows are zero-based, so index 3 is the fourth sheet row. Each new row first
                    // copies row index 4 of the template, then has its cells overwritten.
                    int worksheetRowIndex = 3;
                    foreach (DataRow dataRow in reportDataTable.Rows)
                    {
                        // With three rows of data, rows 3, 4 and 5 are filled. Row 4 copies
                        // itself, and row 5 copies row 4 after row 4 has been written.
                        worksheet.Rows[worksheetRowIndex].CopyFrom(worksheet.Rows[4]);
                        worksheet.Columns["A"][worksheetRowIndex].Value = dataRow["OrgId"].ToString();
                        worksheet.Columns["B"][worksheetRowIndex].Value = dataRow["HphCode"].ToString();
                        worksheet.Columns["C"][worksheetRowIndex].Value = dataRow["MfrOrderNumber"].ToString();
                        worksheet.Columns["D"][worksheetRowIndex].Value = dataRow["MfrName"].ToString();
                        worksheet.Columns["E"][worksheetRowIndex].Value = dataRow["Description"].ToString();
                        worksheet.Columns["F"][worksheetRowIndex].Value = dataRow["OldStatus"].ToString();
                        worksheet.Columns["G"][worksheetRowIndex].Value = dataRow["NewStatus"].ToString();
                        worksheetRowIndex += 1;
                    }

                    reportDataTable = DatabaseClient.GetPriceChangeReport(priceUpdateId);
                    worksheet = workbook.Worksheets[0];
                    worksheetRowIndex = 3;
                    foreach (DataRow dataRow in reportDataTable.Rows)
                    {
                        worksheet.Rows[worksheetRowIndex].CopyFrom(worksheet.Rows[4]);
                        worksheet.Columns["A"][worksheetRowIndex].Value = dataRow["OrgId"].ToString();
                        worksheet.Columns["B"][worksheetRowIndex].Value = dataRow["HphCode"].ToString();
                        worksheet.Columns["C"][worksheetRowIndex].Value = dataRow["MfrCatalogNumber"].ToString();
                        worksheet.Columns["D"][worksheetRowIndex].Value = dataRow["MfrName"].ToString();
                        worksheet.Columns["E"][worksheetRowIndex].Value = dataRow["Description"].ToString();
                        worksheet.Columns["F"][worksheetRowIndex].Value = dataRow["OldPrice"].ToString();
                        worksheet.Columns["G"][worksheetRowIndex].Value = dataRow["NewPrice"].ToString();
                        worksheet.Columns["H"][worksheetRowIndex].Value = dataRow["PercentChange"].ToString();
                        worksheet.Columns["I"][worksheetRowIndex].Value = dataRow["PriceSheetName"].ToString();
                        worksheet.Columns["J"][worksheetRowIndex].Value = dataRow["DateEffective"].ToString();
                        worksheet.Columns["K"][worksheetRowIndex].Value = dataRow["ADDate"].ToString();
                        worksheetRowIndex += 1;
                    }

                    reportDataTable = DatabaseClient.GetManufacturerReport(priceUpdateId);
                    worksheet = workbook.Worksheets[2];
                    // The manufacturer sheet starts one row lower, at index 4, so its first data
                    // row is the template row itself.
                    worksheetRowIndex = 4;
                    foreach (DataRow dataRow in reportDataTable.Rows)
                    {
                        // Each field is written as text through ToString, including counts and
                        // averages.
                        worksheet.Rows[worksheetRowIndex].CopyFrom(worksheet.Rows[4]);
                        worksheet.Columns["A"][worksheetRowIndex].Value = dataRow["MfrName"].ToString();
                        worksheet.Columns["B"][worksheetRowIndex].Value = dataRow["PriceSheetNumber"].ToString();
                        worksheet.Columns["C"][worksheetRowIndex].Value = dataRow["PriceSheetName"].ToString();
                        worksheet.Columns["D"][worksheetRowIndex].Value = dataRow["DateEffective"].ToString();
                        worksheet.Columns["E"][worksheetRowIndex].Value = dataRow["Increases"].ToString();
                        worksheet.Columns["F"][worksheetRowIndex].Value = dataRow["Decreases"].ToString();
                        worksheet.Columns["G"][worksheetRowIndex].Value = dataRow["AverageChange"].ToString();
                        worksheet.Columns["H"][worksheetRowIndex].Value = dataRow["Active"].ToString();
                        worksheet.Columns["I"][worksheetRowIndex].Value = dataRow["PriceOnApplication"].ToString();
                        worksheet.Columns["J"][worksheetRowIndex].Value = dataRow["Discontinued"].ToString();
                        worksheetRowIndex += 1;
                    }

                    // Excluded items fill only columns A to E.
                    reportDataTable = DatabaseClient.GetExcludedItemsReport(priceUpdateId);
                    worksheet = workbook.Worksheets[3];
                    worksheetRowIndex = 3;
                    foreach (DataRow dataRow in reportDataTable.Rows)
                    {
                        worksheet.Rows[worksheetRowIndex].CopyFrom(worksheet.Rows[4]);
                        worksheet.Columns["A"][worksheetRowIndex].Value = dataRow["OrgId"].ToString();
                        worksheet.Columns["B"][worksheetRowIndex].Value = dataRow["HphCode"].ToString();
                        worksheet.Columns["C"][worksheetRowIndex].Value = dataRow["MfrCatalogNumber"].ToString();
                        worksheet.Columns["D"][worksheetRowIndex].Value = dataRow["MfrName"].ToString();
                        worksheet.Columns["E"][worksheetRowIndex].Value = dataRow["Description"].ToString();
                        worksheetRowIndex += 1;
                    }

                    reportDataTable = DatabaseClient.GetManagedByUserReport(priceUpdateId);
                    worksheet = workbook.Worksheets[4];
                    worksheetRowIndex = 3;
                    // Only rows whose UpdateStatusCode reads "6" are written. Other rows are
                    // skipped without advancing worksheetRowIndex, so the written rows stay
                    // contiguous.
                    foreach (DataRow dataRow in reportDataTable.Rows)
                    {
                        if (dataRow["UpdateStatusCode"].ToString() == "6")
                        {
                            worksheet.Rows[worksheetRowIndex].CopyFrom(worksheet.Rows[4]);
                            worksheet.Columns["A"][worksheetRowIndex].Value = dataRow["OrgId"].ToString();
                            worksheet.Columns["B"][worksheetRowIndex].Value = dataRow["HphCode"].ToString();
                            worksheet.Columns["C"][worksheetRowIndex].Value = dataRow["MfrCatalogNumber"].ToString();
                            worksheet.Columns["D"][worksheetRowIndex].Value = dataRow["MfrName"].ToString();
                            worksheet.Columns["E"][worksheetRowIndex].Value = dataRow["Description"].ToString();
                            worksheet.Columns["F"][worksheetRowIndex].Value = dataRow["OldPrice"].ToString();
                            worksheet.Columns["G"][worksheetRowIndex].Value = dataRow["NewPrice"].ToString();
                            worksheet.Columns["H"][worksheetRowIndex].Value = dataRow["PercentChange"].ToString();
                            worksheet.Columns["I"][worksheetRowIndex].Value = dataRow["PriceSheetName"].ToString();
                            worksheet.Columns["J"][worksheetRowIndex].Value = dataRow["DateEffective"].ToString();
                            worksheet.Columns["K"][worksheetRowIndex].Value = dataRow["ADDate"].ToString();
                            worksheetRowIndex += 1;
                        }
                    }

                    workbook.EndUpdate();
                    // A new GUID as file name means two runs never write to the same report file.
                    string fileName = string.Format("{0}\\GARRAREN\\{1}.xlsx", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Guid.NewGuid());
                    workbook.SaveDocument(fileName);

                    // The total comes from the stored user information rather than from a query on
                    // this update's items.
                    int totalItemsInPriceUpdateFile = CurrentUserInformation.TotalItemsInPriceUpdateFile;
                    // Applied items must have a status code in the listed set and also IsHphItem =
                    // 1. Single quotes in the id are doubled to fit the SQL literal, so O'X
                    // becomes O''X. A null id becomes an empty literal.
                    int totalAppliedItemsInPriceUpdateFile = DatabaseClient.GetScalarInt($"SELECT COUNT(*) AS Applied FROM T_PRICE_UPDATES_ITEMS WHERE PriceUpdateId = '{priceUpdateId?.Replace("'", "''")}' AND UpdateStatusCode IN (0,4,6,7,8,10) AND IsHphItem = 1");
                    // Excluded items are counted on status code alone, with no IsHphItem filter.
                    int totalExcludedItemsInPriceUpdateFile = DatabaseClient.GetScalarInt($"SELECT COUNT(*) AS Excluded FROM T_PRICE_UPDATES_ITEMS WHERE PriceUpdateId = '{priceUpdateId?.Replace("'", "''")}' AND UpdateStatusCode IN (1,2,3)");

                    // The JSON is built by hand. Both dates are the apply date as year-month-day,
                    // with month and day padded to two digits, so month 3, day 7 give 03 and 07.
                    // The three counts are written as bare numbers, and the other attribute values
                    // as quoted strings.
                    var appliedUpdateJson = @"{""applied_date"":""" + applyDate.Year + "-" + applyDate.Month.ToString().PadLeft(2, '0') + "-" + applyDate.Day.ToString().PadLeft(2, '0') + "\"," + @"""download_date"":""" + applyDate.Year + "-" + applyDate.Month.ToString().PadLeft(2, '0') + "-" + applyDate.Day.ToString().PadLeft(2, '0') + "\"," +
                        @"""attributes"":[{""name"":""profile_guid"", ""value"":""" + CurrentUserInformation.CurrentProfileId + @"""}," +
                        $@"{{""name"":""total"", ""value"":{totalItemsInPriceUpdateFile}}}," +
                        $@"{{""name"":""applied"", ""value"":{totalAppliedItemsInPriceUpdateFile}}}," +
                        $@"{{""name"":""excluded"", ""value"":{totalExcludedItemsInPriceUpdateFile}}}," +
                        @"{""name"":""supplier_group"", ""value"":""" + CurrentUserInformation.SupplierGroup + @"""}," +
                        @"{""name"":""price_list"", ""value"":""" + CurrentUserInformation.PriceList + @"""}]}";
                    var postData = new Dictionary<string, string>();
                    // The API receives the whole JSON document as the single form field "values".
                    postData.Add("values", appliedUpdateJson);

                    SplashScreenManager.Default.SetWaitFormDescription("Uploading reports to GARRAREN CDN...");
                    // This call must come first. Its first result row supplies
                    // garraren_consumption_guid, which the report upload URL and the local record
                    // both need.
                    dynamic updateApplied = ApiClient.Get($"{ApiClient.RootApiPath}{string.Format(DatabaseClient.GetConfigValue("PostUpdateApplied"), LocalSettings.ApiToken, LocalSettings.ApplicationGuid, updateId)}", postData);

                    // The report upload returns a row whose id and domain are kept. The id is also
                    // used next to look up the report's download URL.
                    dynamic reportUpload = ApiClient.UploadUpdateReport($"{ApiClient.RootApiPath}{string.Format(DatabaseClient.GetConfigValue("PostPriceUpdateReport"), LocalSettings.ApiToken, updateApplied.rows[0].garraren_consumption_guid)}", fileName, LocalSettings.Username, LocalSettings.Password);
                    // No form data is sent here. Only rows[0].url from the reply is used, as the
                    // link in the email body.
                    dynamic reportUrl = ApiClient.Get($"{ApiClient.RootApiPath}{string.Format(DatabaseClient.GetConfigValue("GetReportUrl"), LocalSettings.ApiToken, reportUpload.rows[0].id)}", null);

                    // The local record ties the price update to the API's consumption guid and the
                    // uploaded report. It is written only after all three calls return.
                    DatabaseClient.InsertPriceUpdateConsumptionGuid(priceUpdateId, applyDate, updateApplied.rows[0].garraren_consumption_guid, reportUpload.rows[0].id, reportUpload.rows[0].domain);
                    // The local report file is deleted only once the upload and the local record
                    // have both succeeded. An earlier exception leaves the file in place.
                    File.Delete(fileName);

                    SplashScreenManager.Default.SetWaitFormDescription("Notifying by email...");
                    //send update message now
                    Email email = new Email();
                    // An absent or empty notify list sends no email, and the method goes on to the
                    // profile upload.
                    if (CurrentUserInformation.Settings.notify_list != null && CurrentUserInformation.Settings.notify_list.Count > 0)
                    {
                        // The first entry decides whether any email goes out. If its address is
                        // empty or fails IsValid, no email is sent, even when later entries are
                        // valid.
                        if (!string.IsNullOrEmpty(CurrentUserInformation.Settings.notify_list[0].Email) && IsValid(CurrentUserInformation.Settings.notify_list[0].Email))
                        {
                            email.to = CurrentUserInformation.Settings.notify_list[0].Email;
                            string ccEmail = string.Empty;
                            // The loop includes the first entry, so the "to" address also appears
                            // in cc. Valid entries x and y give to = x and cc = "x,y". Invalid or
                            // empty entries are skipped.
                            foreach (NameEmailPair nameEmailPair in CurrentUserInformation.Settings.notify_list)
                            {
                                if (!string.IsNullOrEmpty(nameEmailPair.Email) && IsValid(nameEmailPair.Email))
                                {
                                    ccEmail += nameEmailPair.Email + ",";
                                }
                            }

                            if (!string.IsNullOrEmpty(ccEmail))
                            {
                                // This drops the single trailing comma that the loop leaves after
                                // the last address.
                                ccEmail = ccEmail.Remove(ccEmail.Length - 1, 1);
                            }

                            email.cc = ccEmail;
                            email.subject = "Price Update Applied";
                            // The body is HTML with values inserted as they are. Dates use the
                            // short date format of the current culture, and the download link
                            // comes from the report URL fetched above.
                            email.email_body = $@"<html><body><p>{LocalSettings.LoggedInUser} applied a price update to the {LocalSettings.ApplicationName} database on {applyDate.ToShortDateString()}. Please see below for additional details:</p><p>GARRAREN File Type: {fileType}</p><p>GARRAREN File Date: {fileDate.ToShortDateString()}</p><p>Profile Name: {Autodesk.Fabrication.ApplicationServices.Application.CurrentProfile}</p><p>Total Records: {totalItemsInPriceUpdateFile}</p><p>Applied Records: {totalAppliedItemsInPriceUpdateFile}</p><p>Excluded Records: {totalExcludedItemsInPriceUpdateFile}</p><p>Supplier Group: {CurrentUserInformation.SupplierGroup}</p><p>Price List: {CurrentUserInformation.PriceList}</p><p>To view a detail report of the update, please click <a href=""{reportUrl.rows[0].url}"">download</a> report.</p></body></html>";
                            // The email goes through the API with the stored credentials, not
                            // through a local mail client.
                            ApiClient.SendEmail($"{ApiClient.RootApiPath}{string.Format(DatabaseClient.GetConfigValue("SendEmail"), LocalSettings.ApiToken)}", email, LocalSettings.Username, LocalSettings.Password);
                        }
                    }
                }
                catch(Exception ex)
                {
                    // A failure anywhere in reporting, upload, recording or email stops at this
                    // point. The prices stay saved, and the profile upload below still runs.
                    MessageBox.Show(ex.Message);
                }

                //upload profile items file
                try
                {
                    SplashScreenManager.Default.SetWaitFormDescription("Uploading profile prices...");
                    string fileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\GARRAREN\\" + Guid.NewGuid().ToString() + ".csv";
                    // The profile price rows come from the local database for this same update id.
                    List<PriceProfileExport> profileItems = DatabaseClient.GetProfilePriceFileDataSet(priceUpdateId);
                    // The CSV gets a header line of column names and is written in ASCII, with
                    // commas between fields.
                    var fileDescription = new CsvFileDescription
                    {
                        SeparatorChar = ',',
                        FirstLineHasColumnNames = true,
                        UseFieldIndexForReadingData = true,
                        TextEncoding = Encoding.ASCII
                    };
                    var cc = new CsvContext();
                    cc.Write(profileItems, fileName, fileDescription);
                    // The zip is written next to the CSV under the same name plus ".zip". The
                    // empty directory argument puts the CSV at the archive's root.
                    using (ZipFile zip = new ZipFile())
                    {
                        zip.AddFile(fileName, "");
                        zip.Save(fileName + ".zip");
                    }
                    // The upload carries the current profile id with the zip, so the server can
                    // link the prices to that profile.
                    ApiClient.UploadFileWithFormContent($"{ApiClient.RootApiPath}{string.Format(DatabaseClient.GetConfigValue("PostProfileItemsFileAsync"), LocalSettings.ApiToken)}", fileName + ".zip", LocalSettings.Username, LocalSettings.Password, CurrentUserInformation.CurrentProfileId);
                    // The CSV and zip are removed once they are uploaded.
                    AppProvider.DeleteExportFiles(fileName);
                    // The success message and the switch to the dashboard are reached only if
                    // every step of the profile upload succeeds.
                    SplashScreenManager.CloseForm(false);
                    MessageBox.Show("Price Update completed successfully", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SelectModule(ModuleType.AddinDashboard);
                }
                catch (Exception ex)
                {
                    // An upload failure shows its message. The success message and the module
                    // switch are then skipped.
                    MessageBox.Show(ex.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The finally block closes the busy screen after any exit from the outer try,
                // including failures before the report stage.
                SplashScreenManager.CloseForm(false);
            }

            // The result is true on every path, so callers cannot tell from it whether the update
            // succeeded.
            return true;
        }
    }   
}
