/*
 * Synchronizes the open Fabrication job's items with a remote job through API clients and shows
 * sync statistics on a DevExpress MVVM dashboard. On a sync click the handler either updates the
 * existing remote job (first sending a deleted-items CSV, then the item CSV) or creates the job,
 * stores the returned guid in the job's custom data, and uploads the items. UploadProjectItems and
 * ProcessAncillary fill the shared projectItemsExport list, which is written as a CSV and
 * uploaded. The upload's import id is saved in the config store under the job guid. InitViewModel
 * reads that id back and starts a background loop that polls import status into a label every five
 * seconds until the import reports "done" or a request throws.
 */
using CinxApi.Models;
using BraleVel.API;
using BraleVel.Database;
using BraleVel.Dialogs;
using BraleVel.Models;
using BraleVel.Utils;
using BraleVel.ViewModels;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using LINQtoCSV;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ionic.Zip;
using Autodesk.Fabrication;
using JobExternalReference = BraleVel.Models.JobExternalReference;

namespace BraleVel.Modules
{
	/// <summary>
	/// A DevExpress-based dashboard module whose view model type is passed to the base constructor.
	/// Its label and list contents come from the bindings set in InitBindings, except
	/// lblCINXJobItems, which the polling loop also writes.
	/// </summary>
	public class SyncJobDashboard : BaseModule
	{
		#region properties

		private System.ComponentModel.IContainer components;
		private DevExpress.Utils.Layout.TablePanel tblContent;
		private DevExpress.XtraEditors.GroupControl grpProjectSync;
		private DevExpress.XtraEditors.GroupControl grpServiceTypes;
		private DevExpress.XtraEditors.GroupControl grpKeyAddinStats;
		private DevExpress.Utils.Layout.TablePanel tblKeyAddinStats;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl lblCINXAddinJobServices;
		private DevExpress.XtraEditors.LabelControl lblCINXJobItems;
		private DevExpress.XtraEditors.LabelControl lblJobServices;
		private DevExpress.XtraEditors.LabelControl lblJobItems;
		private DevExpress.XtraEditors.LabelControl lblQuickLinks;
		private DevExpress.XtraEditors.GroupControl grpServices;
		private DevExpress.XtraEditors.SimpleButton btnSync;
		private DevExpress.XtraEditors.ListBoxControl lstServices;
		private DevExpress.XtraEditors.ListBoxControl lstServiceTypes;
		private DevExpress.XtraEditors.ListBoxControl lstSyncList;
		private System.Windows.Forms.BindingSource syncItemBindingSource;
		private DevExpress.XtraEditors.GroupControl grpADServices;
		private DevExpress.XtraEditors.ListBoxControl lstJobServices;

		/// <summary>
		/// Filled by the ServiceTypesForm dialog on each sync and read by UploadProjectItems; only
		/// entries with IsSelected true let items of a matching service type through.
		/// </summary>
		List<Services> serviceSelection = new List<Services>();

		/// <summary>
		/// Rows for the item CSV; UploadProjectItems clears it and adds parent rows, and
		/// ProcessAncillary appends ancillary rows to it.
		/// </summary>
		List<JobItemsExport> projectItemsExport = new List<JobItemsExport>();

		/// <summary>
		/// Read from the main form's view model when the module is constructed and used only by the
		/// polling loop; btnSync_Click reads the client again into a local.
		/// </summary>
		private CinxApi.CinxApiClient api = AppProvider.MainForm.ViewModel.CinxApiClient;
		/// <summary>
		/// Set by InitBindings so that later InitViewModel calls do not bind the controls a second
		/// time.
		/// </summary>
		private bool IsBindingInitialized;
		/// <summary>
		/// Written by both the UI thread and the polling task; setting it true ends the loop after
		/// the current pass.
		/// </summary>
		private bool shouldStopStatusCheck;
		/// <summary>
		/// Holds the polling task so a new one is started only when none exists or the last one has
		/// completed.
		/// </summary>
		private Task statusCheck;

		public SyncJobDashboard() : base(typeof(SyncJobDashboardViewModel))
		{
			InitializeComponent();
		}
        #endregion

        #region general methods
        /// <summary>
        /// Resolves the view model from the module's MVVM context on each access.
        /// </summary>
        public SyncJobDashboardViewModel ViewModel => GetViewModel<SyncJobDashboardViewModel>();

        /// <summary>
        /// Initializes the view model on every call and binds controls only the first time, then
        /// resumes status polling if an import id is stored for the job.
        /// </summary>
        public override void InitViewModel()
		{
			ViewModel.Init();
			if (!IsBindingInitialized)
			{
				InitBindings();
			}
            
			// A null result means no upload has been recorded for this job, so no polling starts.
			string importId = DatabaseClient.GetConfigValue(ViewModel.JobGarrarenGuid);
			// A loop that is still polling is left to run; one that stopped is started again,
			// with the import id stored now.
			if (importId != null && (statusCheck == null || statusCheck.IsCompleted))
			{
                shouldStopStatusCheck = false;
                statusCheck = Task.Run(() =>
                {
                    while (!shouldStopStatusCheck)
                    {
                        try
                        {
                            // The status URL template is filled with the API token and the stored
                            // import id; only the first returned row is read.
                            var result = api.Get<PigJobStatus>(string.Format(api.Url("IMPORT_STATUS"), AppProvider.MainForm.ViewModel.LocalSettings.ApiToken, importId));
                            if (result != null && result.Rows.Count > 0)
                            {
                                PigJobStatus status = result.Rows[0];
                                // The loop runs on a thread-pool thread, so the label update is
                                // marshalled to the UI thread; for 40 of 120 rows processed the
                                // label reads "40/120".
                                BeginInvoke(new MethodInvoker(() =>
                                {
                                    lblCINXJobItems.Text = status.counts.processed + "/" + status.counts.total;
                                }));
                                if (status.status == "done")
                                {
                                    shouldStopStatusCheck = true;
                                }
                            }

                            // A five-second pause follows every pass that does not throw,
                            // including passes that get no rows.
                            Thread.Sleep(5000); // timer
                        }
                        catch (Exception)
                        {
                            // Any failure, network or parsing, ends polling; it starts again only
                            // on a later InitViewModel call.
                            shouldStopStatusCheck = true;
                        }
                    }
                });
            }
		}

		/// <summary>
		/// Binds four stat labels and four list boxes to view model properties; the ServiceTypes,
		/// Services, SyncItems and AutodeskServicesList collections fill the list boxes.
		/// </summary>
		void InitBindings()
		{
			mvvmContext.ViewModelType = typeof(SyncJobDashboardViewModel);
			var fluentApi = mvvmContext.OfType<SyncJobDashboardViewModel>();
			lblTitle.Text = "Job Synchronization";
			fluentApi.SetBinding(lblJobItems, x => x.Text, x => x.AutodeskJobItems);
			fluentApi.SetBinding(lblJobServices, x => x.Text, x => x.AutodeskJobServices);
			fluentApi.SetBinding(lblCINXJobItems, x => x.Text, x => x.GarrarenAddinJobItems);
			fluentApi.SetBinding(lblCINXAddinJobServices, x => x.Text, x => x.GarrarenAddinJobServices);

			fluentApi.SetBinding(lstServices, ed => ed.DataSource, x => x.Services);
			fluentApi.SetBinding(lstServiceTypes, ed => ed.DataSource, x => x.ServiceTypes);
			fluentApi.SetBinding(lstSyncList, ed => ed.DataSource, x => x.SyncItems);
			fluentApi.SetBinding(lstJobServices, ed => ed.DataSource, x => x.AutodeskServicesList);

			IsBindingInitialized = true;
		}
		#endregion

		#region event methods
		/// <summary>
		/// Does nothing when the job has no items or the user declines the confirmation. Otherwise
		/// it picks services, syncs or creates the remote job, and switches to the project
		/// dashboard unless an exception was shown. The busy screen is closed in the finally block
		/// on every path.
		/// </summary>
		private void btnSync_Click(object sender, EventArgs e)
		{
			if (Autodesk.Fabrication.Job.Items.Count == 0)
			{
				MessageBox.Show("Please take off some items in the job to be able to synchronize with CINX", "Information", MessageBoxButtons.OK, MessageBoxIcon.Question);
				return;
			}

			if (MessageBox.Show("This action will synchronize the Job with CINX.\nDo you want to continue?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				serviceSelection.Clear();
				try
				{
					var user = AppProvider.MainForm.ViewModel.CurrentUserInformation;
					// The flag is set true just before it is tested, so the service dialog is
					// always shown and its result replaces serviceSelection.
					user.Settings.always_show_services = true;
					if (user.Settings.always_show_services)
					{
						var dlg = new ServiceTypesForm();
						dlg.ShowDialog();
						serviceSelection = dlg.services;
					}

					// A non-empty JobGuid means the job already exists remotely, so deleted items
					// are reported before the current items are uploaded.
					if (!string.IsNullOrEmpty(AppProvider.MainForm.ViewModel.JobGuid))
					{
						SplashScreenManager.ShowForm(AppProvider.MainForm, typeof(BusyScreen), true, true, false);
                        SplashScreenManager.Default.SetWaitFormDescription("Synchronizing deleted job items...");

						GenerateDeletedItemsList();

                        SplashScreenManager.Default.SetWaitFormDescription("Uploading job items...");
						UploadProjectItems(AppProvider.MainForm.ViewModel.JobGuid);

						// Four semicolon-separated fields: today's date as month name, day and
						// year, the logged-in user, the job item count, and the selection count.
						// For 120 items and 3 listed services the last two fields are "120;3".
						// serviceSelection.Count includes unselected entries.
						string value = string.Format(
								"{0};{1};{2};{3}", DateTime.Now.ToString("MMMM d, yyyy"),
								AppProvider.MainForm.ViewModel.CurrentUserInformation.LoggedInUser,
								Autodesk.Fabrication.Job.Items.Count, serviceSelection.Count);

						// The values are written as JSON strings, so quotes and backslashes in them are
						// escaped.
						string requestJSON = "{" +
							"\"cinx_guid\":" + JsonConvert.ToString(AppProvider.MainForm.ViewModel.JobGuid) + "," +
							"\"number\":" + JsonConvert.ToString(AppProvider.MainForm.ViewModel.JobNumber) + "," +
							"\"name\":" + JsonConvert.ToString(AppProvider.MainForm.ViewModel.JobName) + "," +
							"\"external_references\": [{" +
							"\"description\": \"AddinSyncDate\"," +
							string.Format("\"type\":\"{0}\", \"value\":{1}", DateTime.Now, JsonConvert.ToString(value)) +
							"}]" +
							"}";

						// Sent after the item upload, so the AddinSyncDate reference is posted
						// only if the earlier steps did not throw.
						var api = AppProvider.MainForm.ViewModel.CinxApiClient;
						api.PostModifyProject(string.Format(api.Url("JOB_UPDATE"), AppProvider.MainForm.ViewModel.LocalSettings.ApiToken), requestJSON);
					}
					else
					{
						// With no job guid the user names a new job; if the dialog is not
						// confirmed nothing is sent, but the module still switches to the project
						// dashboard.
						CreateJobForm frm = new CreateJobForm();
						frm.ShowDialog(Parent);
						if (frm.DialogResult == DialogResult.OK)
						{
							SplashScreenManager.ShowForm(AppProvider.MainForm, typeof(BusyScreen), true, true, false);
							SplashScreenManager.Default.SetWaitFormDescription("Creating job...");

							Models.Job job = new Models.Job()
							{
								number = frm.jobNumber,
								name = frm.jobName,
								description = frm.jobDescription,
								status = "NOT SPECIFIED"
							};

							// The same AddinSyncDate reference as the update path, built as an
							// object and serialized instead of as hand-written JSON.
							job.external_references = new List<JobExternalReference>();
							job.external_references.Add(new JobExternalReference()
							{
								type = string.Format("{0}", DateTime.Now),
								description = "AddinSyncDate",
								value = string.Format("{0};{1};{2};{3}", DateTime.Now.ToString("MMMM d, yyyy"),
								AppProvider.MainForm.ViewModel.CurrentUserInformation.LoggedInUser,
								Autodesk.Fabrication.Job.Items.Count, serviceSelection.Count)
							});

							// Only selected services are joined, each followed by a semicolon, so
							// two selected services "A" and "B" give "A;B;".
							string services = string.Empty;
							foreach (Services service in serviceSelection)
							{
								if (service.IsSelected)
								{
									services += service.Name + ";";
								}
							}
							job.external_references.Add(new JobExternalReference()
							{
								type = "Services",
								description = "JobSyncServices",
								value = services
							});
							// Asks for a JSON body and a synchronous response, so the created
							// job's id can be read straight from the reply.
							Dictionary<string, string> parameters = new Dictionary<string, string>
							{
								{ "body","json" },
								{ "synchronous", "1" }
							};
							// Null members are left out of the JSON, so properties of the job that
							// are not set here are not sent.
							string content = JsonConvert.SerializeObject(job, new JsonSerializerSettings
							{
								NullValueHandling = NullValueHandling.Ignore
							});

							var jobWithGuidCreated = ApiClient.Post(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("PostJob"),
								AppProvider.MainForm.ViewModel.LocalSettings.ApiToken), content, parameters);
							// The new guid is written to the first custom job field with the
							// matching description, and the job is saved so it keeps the guid. If
							// no field matches, the item upload still uses the returned id, but
							// JobGuid stays empty.
							foreach (Autodesk.Fabrication.CustomJobData cust in Autodesk.Fabrication.Job.Info.Custom.ToList())
							{
								if (cust.Data.Description == "CINX Guid")
								{
									(cust as Autodesk.Fabrication.CustomJobDataStringValue).Value = jobWithGuidCreated.cinx_id.rows[0];
									AppProvider.MainForm.ViewModel.JobGuid = jobWithGuidCreated.cinx_id.rows[0];
									Autodesk.Fabrication.Job.Save();
									break;
								}
							}
							SplashScreenManager.Default.SetWaitFormDescription("Uploading job items...");
							UploadProjectItems(jobWithGuidCreated.cinx_id.rows[0]);
						}
					}
					AppProvider.MainForm.ViewModel.SelectModule(ModuleType.ProjectDashboard);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
				finally
				{
					SplashScreenManager.CloseForm(false);
				}
			}
		}

		/// <summary>
		/// Builds one CSV row per exported item plus one per ancillary, writes and zips it under a
		/// new GUID file name in the roaming application data folder, uploads it against the given
		/// project id, and records the returned import id.
		/// </summary>
		void UploadProjectItems(string cinxProjectId)
		{
			string tempPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CINX\" + Guid.NewGuid().ToString() + ".csv";
			// A sync after a failed one starts from an empty list, so no item is sent twice.
			projectItemsExport.Clear();
			// ok, list of job items.  for each item we wil have Item and ancillaries
			foreach (Autodesk.Fabrication.Item item in Autodesk.Fabrication.Job.Items.ToList())
			{
				// An item is exported only if its service type name matches a service the user
				// selected. If serviceSelection is empty, nothing is exported, and ancillaries only ever
				// go out with their parent.
				if (serviceSelection.Where(x => x.Name == item.ServiceType.Name && x.IsSelected == true).FirstOrDefault() != null)
				{
					// Takes the value of the item's last dimension named "Length"; with none, dlen
					// stays 0.
					double dlen = 0;

					foreach (ItemDimensionBase itemDimension in item.Dimensions.ToList())
					{
						if (itemDimension.Name == "Length")
						{
							dlen = itemDimension.Value;
						}
					}

					string sizeFeet = string.Empty;
					string mfrName = string.Empty;
					string hphCode = string.Empty, installType = string.Empty;

                    bool itemHasAncillaries = false;

					if(item.Ancillaries.Count > 0)
					{
						itemHasAncillaries = true;
                    }

					// Only straight items of the "Pipework" service type are counted in feet;
					// everything else is counted per piece using item.Quantity.
					string quantityType = (item.IsStraight && item.ServiceType.Name == "Pipework") ? "Feet" : "Each";
					// For a straight Pipework item with dlen 150 this gives Math.Round(150 / 12,
					// 4) = 12.5; other items use item.Quantity.
					double quantity = (item.IsStraight && item.ServiceType.Name == "Pipework") ? Math.Round(dlen / 12, 4) : item.Quantity;
					string priceList = item.PriceList != null ? item.PriceList.Name : string.Empty;

					// Quantity converts dlen whenever it is positive, whatever the type, while Qty
					// repeats the Pipework-only rule above, so the two columns can differ. Weight
					// is item.Weight times the quantity chosen above.
					JobItemsExport itemExport = new JobItemsExport()
					{
						UniqueId = item.UniqueId,
						DatabaseId = item.DatabaseId,
						HPHCode = hphCode,
						Number = string.Empty,
						Description = item.Name,
						SourceName = item.SourceName,
						Material = item.Material != null ? item.Material.Name : string.Empty,
						Material1 = item.Material != null ? item.Material.Abreviation : string.Empty,
						Weight = item.Weight * quantity,
						Size = sizeFeet,
						Quantity = dlen > 0 ? Math.Round(dlen / 12, 4) : dlen,
						Qty = (item.IsStraight && item.ServiceType.Name == "Pipework") ? Math.Round(dlen / 12, 4) : item.Quantity,
						SpoolName = item.SpoolName,
						Service = item.Service != null ? item.Service.Name : string.Empty,
						ServiceType = item.Service != null ? item.ServiceType.Name : string.Empty,
						Section = item.Section != null ? item.Section.Description : string.Empty,
						DrawingName = item.DrawingName,
						Zone = item.Zone,
						Alternate = item.Alternate,
						Company = string.Empty,
						Status = item.Status != null ? item.Status.Name : string.Empty,
						Order = item.Order,
						Pallet = item.Pallet,
						EquipmentTag = item.EquipmentTag,
						MfrName = mfrName,
						ModelName = Path.GetFileName(item.DrawingName),
						Workorder = string.Empty,
						Phase = string.Empty,
						CostCode = string.Empty,
						CinxProjectItemId = string.Empty,
						RequestQty = string.Empty,
						AllowSubstitutions = string.Empty,
						OrderByDate = string.Empty,
						DeliverByDate = string.Empty,
						PackagingInstructions = string.Empty,
						LabelingInstructions = string.Empty,
						DeliveryInstructions = string.Empty,
						DeliverToLocation = string.Empty,
						VendorName = string.Empty,
						AvailabilityType = string.Empty,
						AvailabilityLocation = string.Empty,
						RequisitionNumber = string.Empty,
						LeadTime = string.Empty,
						ProcurementStatus = string.Empty,
						CID = item.CID,
						ServiceGroup = item.Service != null ? item.Service.Group : string.Empty,
						Spec = item.Specification != null ? item.Specification.Name : string.Empty,
						InstallType = installType,
						IsStraight = item.IsStraight,
						CinxProfileGuid = string.Empty,
						CinxProjectGuid = string.Empty,
						SyncDate = DateTime.Now.ToShortDateString(),
						CinxCategoryGuid = string.Empty,
						CinxLaborCostCodeGuid = string.Empty,
						Taxable = string.Empty,
						TaxGroupCinxGuid = string.Empty,
						IsDeleted = string.Empty,
						Attributes = string.Format("AD_Parent_Item:|AD_Size:{0}|AD_UOM:{1}|AD_PriceList:{2}|AD_Ancillaries:{3}|AD_Parent:", sizeFeet, quantityType, priceList, itemHasAncillaries)
					};
					// The parent row is added before its ancillaries, so each ancillary follows
					// its parent in the CSV.
					projectItemsExport.Add(itemExport);

					// Ancillaries
					foreach (AncillaryUsage ancillary in item.Ancillaries.ToList())
					{
						// Ancillaries are exported only under an item that passed the service
						// filter.
						ProcessAncillary(ancillary, item);
					}
				}
			}

			// Field-index reading and the column-name header row shape the CSV layout that the
			// server import reads; text is written as ASCII.
			CsvFileDescription outputFileDescription = new CsvFileDescription
			{
				SeparatorChar = ',', // comma delimited
				FirstLineHasColumnNames = true,
				UseFieldIndexForReadingData = true,
				TextEncoding = Encoding.ASCII,
			};
			CsvContext cc = new CsvContext();
			cc.Write(projectItemsExport, tempPath, outputFileDescription);

            // The archive is written beside the CSV with ".zip" appended to its name, holding the
            // CSV at its root.
            using (var zip = new ZipFile())
            {
                zip.AddFile(tempPath, "");
                zip.Save(tempPath + ".zip");
            }

            // The upload targets the project id through the bom query parameter and sends the path
            // held in tempPath; the returned string is the import id used for status polling.
            string importId = ApiClient.UploadFile(ApiClient.RootApiPath + "/partner/exec/autodesk-fab/import?body=json&bom=" + cinxProjectId,
                tempPath, AppProvider.MainForm.ViewModel.LocalSettings.Username, AppProvider.MainForm.ViewModel.LocalSettings.Password);
            // The CSV and zip are removed once they are uploaded.
            AppProvider.DeleteExportFiles(tempPath);

            // The import id is also kept in Shared.ImportFileId for other code that reads it.
            Shared.ImportFileId = importId;
			// The import id returned by the upload is stored under the job guid. InitViewModel
			// looks up ViewModel.JobGarrarenGuid the same way and polls import status with that value.
			DatabaseClient.SetConfigValue(cinxProjectId, importId);
		}

		/// <summary>
		/// Writes the job's current item ids (parents and "UniqueId-ProductId" for ancillaries) to
		/// a temporary compare table as MODEL. It then fetches the remote job's items and writes
		/// their model_item_guid values as CINX, takes the rows the database returns as deleted
		/// items, and uploads them as a zipped CSV.
		/// </summary>
		void GenerateDeletedItemsList()
		{
			// Clears earlier compare data first, so ids from a previous sync do not mix with this
			// one.
			DatabaseClient.Cleanup();
			List<string> itemIds = new List<string>();
			List<DeletedJobItems> deletedItems = new List<DeletedJobItems>();
			string tempPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CINX\" + Guid.NewGuid().ToString() + ".csv";

			foreach (var item in Autodesk.Fabrication.Job.Items.ToList())
			{
				itemIds.Add(item.UniqueId);
				// These ids follow the same "UniqueId-ProductId" form ProcessAncillary gives
				// ancillary rows, so both sides can be matched.
				foreach (var itemAnc in item.Ancillaries.ToList())
				{
					itemIds.Add(item.UniqueId + "-" + itemAnc.ProductId);
				}
			}

			DatabaseClient.InsertTempJobCompare(itemIds, AppProvider.MainForm.ViewModel.JobGuid, "MODEL");
            // The list is reused for the remote ids, so it is emptied after the model ids are
            // stored.
            itemIds.Clear();
			var request = new Dictionary<string, string>
			{
				{ "view","details" },
				{ "format","json_zip" }
			};

			// Items are requested in the details view as zipped JSON and read with the token, job
			// guid, username and password.
			var existingJobItems = ApiClient.GetCompressedWithModel<JobItemDetailView>(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("GetProjectItems"),
				AppProvider.MainForm.ViewModel.LocalSettings.ApiToken, AppProvider.MainForm.ViewModel.JobGuid),
				AppProvider.MainForm.ViewModel.LocalSettings.Username, AppProvider.MainForm.ViewModel.LocalSettings.Password, request);
			
            foreach (var jobItem in existingJobItems.rows)
			{
				itemIds.Add(jobItem.model_item_guid);
			}

			DatabaseClient.InsertTempJobCompare(itemIds, AppProvider.MainForm.ViewModel.JobGuid, "CINX");
			deletedItems = DatabaseClient.GetDeletedJobItemsDataSet();

			CsvFileDescription outputFileDescription = new CsvFileDescription
			{
				SeparatorChar = ',', // comma delimited
				FirstLineHasColumnNames = true,
				UseFieldIndexForReadingData = true,
				TextEncoding = Encoding.ASCII,
			};
			CsvContext cc = new CsvContext();
			cc.Write(deletedItems, tempPath, outputFileDescription);

            using (var zip = new ZipFile())
            {
                zip.AddFile(tempPath, "");
                zip.Save(tempPath + ".zip");
            }

            // Unlike the item upload, this call passes the path of the ".zip" file, and its return
            // value is not used.
            ApiClient.UploadFile(ApiClient.RootApiPath + string.Format(DatabaseClient.GetConfigValue("PostDeletedJobItemsFile"),
				AppProvider.MainForm.ViewModel.LocalSettings.ApiToken), tempPath + ".zip",
				AppProvider.MainForm.ViewModel.LocalSettings.Username, AppProvider.MainForm.ViewModel.LocalSettings.Password);
            // The CSV and zip are removed once they are uploaded.
            AppProvider.DeleteExportFiles(tempPath);
		}

		/// <summary>
		/// Appends one CSV row for an ancillary of an exported item, taking spool, service,
		/// section, drawing, zone, status and price list from the parent. Its ServiceType is always
		/// "Ancillary".
		/// </summary>
		void ProcessAncillary(AncillaryUsage ancillary, Item item)
		{
			string ancillarySizeFeet = string.Empty;
			string mfrName = string.Empty;
			string installType = string.Empty;
			// SupportRod and AncillaryMaterial ancillaries are counted in feet; every other
			// ancillary type counts per piece.
			string quantityType = (ancillary.AncillaryType.ToString() == "SupportRod" || ancillary.AncillaryType.ToString() == "AncillaryMaterial") ? "Feet" : "Each";
			string priceList = item.PriceList != null ? item.PriceList.Name : string.Empty;

			// For a SupportRod of Length 30, Qty and Quantity are both Math.Round(30 / 12, 4) =
			// 2.5. For another type with Length 0, both are ancillary.Qty.
			JobItemsExport ancillaryExport = new JobItemsExport()
			{
				UniqueId = item.UniqueId + "-" + ancillary.ProductId,
				DatabaseId = ancillary.ProductId,
				Qty = (ancillary.AncillaryType.ToString() == "SupportRod" || ancillary.AncillaryType.ToString() == "AncillaryMaterial") ? Math.Round(ancillary.Length / 12, 4) : ancillary.Qty,
				Quantity = ancillary.Length > 0 ? Math.Round(ancillary.Length / 12, 4) : ancillary.Qty,
				SourceName = ancillary.Ancillary.Description,
				SpoolName = item.SpoolName,
				Service = item.Service != null ? item.Service.Name : string.Empty,
				ServiceType = "Ancillary",
				Section = item.Section != null ? item.Section.Description : string.Empty,
				DrawingName = item.DrawingName,
				Zone = item.Zone,
				Alternate = item.Alternate,
				Status = item.Status != null ? item.Status.Name : string.Empty,
				MfrName = mfrName,
				ModelName = Path.GetFileName(item.DrawingName),
				ServiceGroup = item.Service != null ? item.Service.Group : string.Empty,
				SyncDate = DateTime.Now.ToShortDateString(),
				InstallType = installType,
				Ancillaries = ancillary.AncillaryType.ToString(),
				Attributes = "AD_Parent_Item:" + item.UniqueId + "|AD_Size:" + ancillarySizeFeet + "|AD_UOM:" + quantityType + "|AD_PriceList:" + priceList + "|AD_Ancillaries:" + "|AD_Parent:" + item.UniqueId
			};
			// Rows go into the same list as parent rows, so they are written only when
			// UploadProjectItems writes the CSV.
			projectItemsExport.Add(ancillaryExport);
		}

		/// <summary>
		/// Paints each entry normally, then draws a one-pixel black line along its bottom edge to
		/// separate entries. Handled is set so no further default painting follows.
		/// </summary>
		private void lstSyncList_DrawItem(object sender, ListBoxDrawItemEventArgs e)
		{
			e.DefaultDraw();
			Point pt1 = new Point(e.Bounds.Left, e.Bounds.Bottom);
			Point pt2 = new Point(e.Bounds.Right, e.Bounds.Bottom);
			e.Cache.Graphics.DrawLine(e.Cache.GetPen(Color.Black, 1), pt1, pt2);
			e.Handled = true;
		}
        #endregion

		#region designer

		/// <summary>
		/// Disposes the designer container's components when disposing is true, then lets the base
		/// class release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the dashboard on a ten-column table: the stats group and sync button in the
		/// upper rows, and four list groups below. The sync-history list uses a two-row, two-column
		/// template showing FullName, SyncDate, ItemCount and Services, and the sync button and
		/// draw handler are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncJobDashboard));
			DevExpress.XtraEditors.TableLayout.ItemTemplateBase itemTemplateBase1 = new DevExpress.XtraEditors.TableLayout.ItemTemplateBase();
			DevExpress.XtraEditors.TableLayout.TableColumnDefinition tableColumnDefinition1 = new DevExpress.XtraEditors.TableLayout.TableColumnDefinition();
			DevExpress.XtraEditors.TableLayout.TableColumnDefinition tableColumnDefinition2 = new DevExpress.XtraEditors.TableLayout.TableColumnDefinition();
			DevExpress.XtraEditors.TableLayout.TemplatedItemElement templatedItemElement1 = new DevExpress.XtraEditors.TableLayout.TemplatedItemElement();
			DevExpress.XtraEditors.TableLayout.TemplatedItemElement templatedItemElement2 = new DevExpress.XtraEditors.TableLayout.TemplatedItemElement();
			DevExpress.XtraEditors.TableLayout.TemplatedItemElement templatedItemElement3 = new DevExpress.XtraEditors.TableLayout.TemplatedItemElement();
			DevExpress.XtraEditors.TableLayout.TemplatedItemElement templatedItemElement4 = new DevExpress.XtraEditors.TableLayout.TemplatedItemElement();
			DevExpress.XtraEditors.TableLayout.TableRowDefinition tableRowDefinition1 = new DevExpress.XtraEditors.TableLayout.TableRowDefinition();
			DevExpress.XtraEditors.TableLayout.TableRowDefinition tableRowDefinition2 = new DevExpress.XtraEditors.TableLayout.TableRowDefinition();
			this.tblContent = new DevExpress.Utils.Layout.TablePanel();
			this.grpADServices = new DevExpress.XtraEditors.GroupControl();
			this.lstJobServices = new DevExpress.XtraEditors.ListBoxControl();
			this.btnSync = new DevExpress.XtraEditors.SimpleButton();
			this.grpServices = new DevExpress.XtraEditors.GroupControl();
			this.lstServices = new DevExpress.XtraEditors.ListBoxControl();
			this.grpProjectSync = new DevExpress.XtraEditors.GroupControl();
			this.lstSyncList = new DevExpress.XtraEditors.ListBoxControl();
			this.syncItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.grpServiceTypes = new DevExpress.XtraEditors.GroupControl();
			this.lstServiceTypes = new DevExpress.XtraEditors.ListBoxControl();
			this.grpKeyAddinStats = new DevExpress.XtraEditors.GroupControl();
			this.tblKeyAddinStats = new DevExpress.Utils.Layout.TablePanel();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.lblCINXAddinJobServices = new DevExpress.XtraEditors.LabelControl();
			this.lblCINXJobItems = new DevExpress.XtraEditors.LabelControl();
			this.lblJobServices = new DevExpress.XtraEditors.LabelControl();
			this.lblJobItems = new DevExpress.XtraEditors.LabelControl();
			this.lblQuickLinks = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.mvvmContext)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tblContent)).BeginInit();
			this.tblContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpADServices)).BeginInit();
			this.grpADServices.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lstJobServices)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpServices)).BeginInit();
			this.grpServices.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lstServices)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpProjectSync)).BeginInit();
			this.grpProjectSync.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lstSyncList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.syncItemBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpServiceTypes)).BeginInit();
			this.grpServiceTypes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lstServiceTypes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpKeyAddinStats)).BeginInit();
			this.grpKeyAddinStats.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tblKeyAddinStats)).BeginInit();
			this.tblKeyAddinStats.SuspendLayout();
			this.SuspendLayout();
			// 
			// mvvmContext
			// 
			this.mvvmContext.ViewModelType = typeof(BraleVel.ViewModels.SyncJobDashboardViewModel);
			// 
			// tblContent
			// 
			this.tblContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tblContent.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 55F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F)});
			this.tblContent.Controls.Add(this.grpADServices);
			this.tblContent.Controls.Add(this.btnSync);
			this.tblContent.Controls.Add(this.grpServices);
			this.tblContent.Controls.Add(this.grpProjectSync);
			this.tblContent.Controls.Add(this.grpServiceTypes);
			this.tblContent.Controls.Add(this.grpKeyAddinStats);
			this.tblContent.Controls.Add(this.lblQuickLinks);
			this.tblContent.Location = new System.Drawing.Point(0, 48);
			this.tblContent.Name = "tblContent";
			this.tblContent.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 40F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 26F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 26F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 26F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 26F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 26F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 26F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 26F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 26F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 26F)});
			this.tblContent.Size = new System.Drawing.Size(1492, 682);
			this.tblContent.TabIndex = 4;
			// 
			// grpADServices
			// 
			this.grpADServices.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grpADServices.AppearanceCaption.Options.UseFont = true;
			this.tblContent.SetColumn(this.grpADServices, 4);
			this.tblContent.SetColumnSpan(this.grpADServices, 2);
			this.grpADServices.Controls.Add(this.lstJobServices);
			this.grpADServices.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpADServices.Location = new System.Drawing.Point(609, 185);
			this.grpADServices.Name = "grpADServices";
			this.tblContent.SetRow(this.grpADServices, 3);
			this.tblContent.SetRowSpan(this.grpADServices, 7);
			this.grpADServices.Size = new System.Drawing.Size(289, 494);
			this.grpADServices.TabIndex = 10;
			this.grpADServices.Text = "Job Services";
			// 
			// lstJobServices
			// 
			this.lstJobServices.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstJobServices.Location = new System.Drawing.Point(2, 23);
			this.lstJobServices.Name = "lstJobServices";
			this.lstJobServices.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.lstJobServices.Size = new System.Drawing.Size(285, 469);
			this.lstJobServices.TabIndex = 0;
			// 
			// btnSync
			// 
			this.btnSync.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.tblContent.SetColumn(this.btnSync, 5);
			this.btnSync.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnSync.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnSync.ImageOptions.Image")));
			this.btnSync.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.TopCenter;
			this.btnSync.Location = new System.Drawing.Point(763, 50);
			this.btnSync.Margin = new System.Windows.Forms.Padding(10);
			this.btnSync.Name = "btnSync";
			this.tblContent.SetRow(this.btnSync, 1);
			this.tblContent.SetRowSpan(this.btnSync, 2);
			this.btnSync.Size = new System.Drawing.Size(128, 122);
			this.btnSync.TabIndex = 9;
			this.btnSync.Text = "Sync Job Items";
			this.btnSync.Click += new System.EventHandler(this.btnSync_Click);
			// 
			// grpServices
			// 
			this.grpServices.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.grpServices.Appearance.Options.UseBackColor = true;
			this.grpServices.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grpServices.AppearanceCaption.Options.UseFont = true;
			this.tblContent.SetColumn(this.grpServices, 6);
			this.tblContent.SetColumnSpan(this.grpServices, 2);
			this.grpServices.Controls.Add(this.lstServices);
			this.grpServices.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpServices.Location = new System.Drawing.Point(904, 185);
			this.grpServices.Name = "grpServices";
			this.tblContent.SetRow(this.grpServices, 3);
			this.tblContent.SetRowSpan(this.grpServices, 7);
			this.grpServices.Size = new System.Drawing.Size(290, 494);
			this.grpServices.TabIndex = 8;
			this.grpServices.Text = "Services Loaded in CINX";
			// 
			// lstServices
			// 
			this.lstServices.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstServices.Location = new System.Drawing.Point(2, 23);
			this.lstServices.Name = "lstServices";
			this.lstServices.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.lstServices.Size = new System.Drawing.Size(286, 469);
			this.lstServices.TabIndex = 0;
			// 
			// grpProjectSync
			// 
			this.grpProjectSync.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grpProjectSync.AppearanceCaption.Options.UseFont = true;
			this.tblContent.SetColumn(this.grpProjectSync, 0);
			this.tblContent.SetColumnSpan(this.grpProjectSync, 4);
			this.grpProjectSync.Controls.Add(this.lstSyncList);
			this.grpProjectSync.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpProjectSync.Location = new System.Drawing.Point(3, 185);
			this.grpProjectSync.Name = "grpProjectSync";
			this.tblContent.SetRow(this.grpProjectSync, 3);
			this.tblContent.SetRowSpan(this.grpProjectSync, 7);
			this.grpProjectSync.Size = new System.Drawing.Size(600, 494);
			this.grpProjectSync.TabIndex = 6;
			this.grpProjectSync.Text = "Previous Job Syncs";
			// 
			// lstSyncList
			// 
			this.lstSyncList.DataSource = this.syncItemBindingSource;
			this.lstSyncList.DisplayMember = "FullName";
			this.lstSyncList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstSyncList.ItemHeight = 72;
			this.lstSyncList.Location = new System.Drawing.Point(2, 23);
			this.lstSyncList.Name = "lstSyncList";
			this.lstSyncList.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.lstSyncList.Size = new System.Drawing.Size(596, 469);
			this.lstSyncList.TabIndex = 1;
			itemTemplateBase1.Columns.Add(tableColumnDefinition1);
			itemTemplateBase1.Columns.Add(tableColumnDefinition2);
			templatedItemElement1.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			templatedItemElement1.Appearance.Normal.Options.UseFont = true;
			templatedItemElement1.FieldName = "FullName";
			templatedItemElement1.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
			templatedItemElement1.ImageOptions.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
			templatedItemElement1.Text = "FullName";
			templatedItemElement1.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleLeft;
			templatedItemElement2.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			templatedItemElement2.Appearance.Normal.Options.UseFont = true;
			templatedItemElement2.ColumnIndex = 1;
			templatedItemElement2.FieldName = "SyncDate";
			templatedItemElement2.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
			templatedItemElement2.ImageOptions.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
			templatedItemElement2.Text = "SyncDate";
			templatedItemElement2.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleRight;
			templatedItemElement3.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			templatedItemElement3.Appearance.Normal.Options.UseFont = true;
			templatedItemElement3.FieldName = "ItemCount";
			templatedItemElement3.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
			templatedItemElement3.ImageOptions.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
			templatedItemElement3.RowIndex = 1;
			templatedItemElement3.Text = "ItemCount";
			templatedItemElement3.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleLeft;
			templatedItemElement4.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			templatedItemElement4.Appearance.Normal.Options.UseFont = true;
			templatedItemElement4.ColumnIndex = 1;
			templatedItemElement4.FieldName = "Services";
			templatedItemElement4.ImageOptions.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
			templatedItemElement4.ImageOptions.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
			templatedItemElement4.RowIndex = 1;
			templatedItemElement4.Text = "Services";
			templatedItemElement4.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleRight;
			itemTemplateBase1.Elements.Add(templatedItemElement1);
			itemTemplateBase1.Elements.Add(templatedItemElement2);
			itemTemplateBase1.Elements.Add(templatedItemElement3);
			itemTemplateBase1.Elements.Add(templatedItemElement4);
			itemTemplateBase1.Name = "SyncItemsList";
			tableRowDefinition1.Length.Value = 35D;
			tableRowDefinition2.Length.Value = 33D;
			itemTemplateBase1.Rows.Add(tableRowDefinition1);
			itemTemplateBase1.Rows.Add(tableRowDefinition2);
			this.lstSyncList.Templates.Add(itemTemplateBase1);
			this.lstSyncList.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.lstSyncList_DrawItem);
			// 
			// syncItemBindingSource
			// 
			this.syncItemBindingSource.DataSource = typeof(BraleVel.Models.SyncItem);
			// 
			// grpServiceTypes
			// 
			this.grpServiceTypes.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.grpServiceTypes.Appearance.Options.UseBackColor = true;
			this.grpServiceTypes.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grpServiceTypes.AppearanceCaption.Options.UseFont = true;
			this.tblContent.SetColumn(this.grpServiceTypes, 8);
			this.tblContent.SetColumnSpan(this.grpServiceTypes, 2);
			this.grpServiceTypes.Controls.Add(this.lstServiceTypes);
			this.grpServiceTypes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpServiceTypes.Location = new System.Drawing.Point(1200, 185);
			this.grpServiceTypes.Name = "grpServiceTypes";
			this.tblContent.SetRow(this.grpServiceTypes, 3);
			this.tblContent.SetRowSpan(this.grpServiceTypes, 7);
			this.grpServiceTypes.Size = new System.Drawing.Size(289, 494);
			this.grpServiceTypes.TabIndex = 5;
			this.grpServiceTypes.Text = "Service Types Loaded in CINX";
			// 
			// lstServiceTypes
			// 
			this.lstServiceTypes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstServiceTypes.Location = new System.Drawing.Point(2, 23);
			this.lstServiceTypes.Name = "lstServiceTypes";
			this.lstServiceTypes.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.lstServiceTypes.Size = new System.Drawing.Size(285, 469);
			this.lstServiceTypes.TabIndex = 1;
			// 
			// grpKeyAddinStats
			// 
			this.grpKeyAddinStats.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grpKeyAddinStats.AppearanceCaption.Options.UseFont = true;
			this.tblContent.SetColumn(this.grpKeyAddinStats, 0);
			this.tblContent.SetColumnSpan(this.grpKeyAddinStats, 5);
			this.grpKeyAddinStats.Controls.Add(this.tblKeyAddinStats);
			this.grpKeyAddinStats.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpKeyAddinStats.Location = new System.Drawing.Point(3, 43);
			this.grpKeyAddinStats.Name = "grpKeyAddinStats";
			this.tblContent.SetRow(this.grpKeyAddinStats, 1);
			this.tblContent.SetRowSpan(this.grpKeyAddinStats, 2);
			this.grpKeyAddinStats.Size = new System.Drawing.Size(748, 136);
			this.grpKeyAddinStats.TabIndex = 4;
			this.grpKeyAddinStats.Text = "Job Sync Stats";
			// 
			// tblKeyAddinStats
			// 
			this.tblKeyAddinStats.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 20F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 20F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 20F),
			new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 20F)});
			this.tblKeyAddinStats.Controls.Add(this.labelControl4);
			this.tblKeyAddinStats.Controls.Add(this.labelControl3);
			this.tblKeyAddinStats.Controls.Add(this.labelControl2);
			this.tblKeyAddinStats.Controls.Add(this.labelControl1);
			this.tblKeyAddinStats.Controls.Add(this.lblCINXAddinJobServices);
			this.tblKeyAddinStats.Controls.Add(this.lblCINXJobItems);
			this.tblKeyAddinStats.Controls.Add(this.lblJobServices);
			this.tblKeyAddinStats.Controls.Add(this.lblJobItems);
			this.tblKeyAddinStats.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblKeyAddinStats.Location = new System.Drawing.Point(2, 23);
			this.tblKeyAddinStats.Name = "tblKeyAddinStats";
			this.tblKeyAddinStats.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 60F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
			new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
			this.tblKeyAddinStats.Size = new System.Drawing.Size(744, 111);
			this.tblKeyAddinStats.TabIndex = 0;
			// 
			// labelControl4
			// 
			this.labelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl4.Appearance.Options.UseFont = true;
			this.labelControl4.Appearance.Options.UseTextOptions = true;
			this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl4.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.labelControl4.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.labelControl4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.tblKeyAddinStats.SetColumn(this.labelControl4, 3);
			this.labelControl4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelControl4.Location = new System.Drawing.Point(561, 62);
			this.labelControl4.Name = "labelControl4";
			this.tblKeyAddinStats.SetRow(this.labelControl4, 1);
			this.tblKeyAddinStats.SetRowSpan(this.labelControl4, 2);
			this.labelControl4.Size = new System.Drawing.Size(180, 46);
			this.labelControl4.TabIndex = 7;
			this.labelControl4.Text = "CINX Addin Job Services";
			// 
			// labelControl3
			// 
			this.labelControl3.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl3.Appearance.Options.UseFont = true;
			this.labelControl3.Appearance.Options.UseTextOptions = true;
			this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl3.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.labelControl3.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.tblKeyAddinStats.SetColumn(this.labelControl3, 2);
			this.labelControl3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelControl3.Location = new System.Drawing.Point(375, 62);
			this.labelControl3.Name = "labelControl3";
			this.tblKeyAddinStats.SetRow(this.labelControl3, 1);
			this.tblKeyAddinStats.SetRowSpan(this.labelControl3, 2);
			this.labelControl3.Size = new System.Drawing.Size(180, 46);
			this.labelControl3.TabIndex = 6;
			this.labelControl3.Text = "CINX Addin Job Items with Ancillaries";
			// 
			// labelControl2
			// 
			this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl2.Appearance.Options.UseFont = true;
			this.labelControl2.Appearance.Options.UseTextOptions = true;
			this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl2.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.labelControl2.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.tblKeyAddinStats.SetColumn(this.labelControl2, 1);
			this.labelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelControl2.Location = new System.Drawing.Point(189, 62);
			this.labelControl2.Name = "labelControl2";
			this.tblKeyAddinStats.SetRow(this.labelControl2, 1);
			this.tblKeyAddinStats.SetRowSpan(this.labelControl2, 2);
			this.labelControl2.Size = new System.Drawing.Size(180, 46);
			this.labelControl2.TabIndex = 5;
			this.labelControl2.Text = "Autodesk Job Services";
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl1.Appearance.Options.UseFont = true;
			this.labelControl1.Appearance.Options.UseTextOptions = true;
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.tblKeyAddinStats.SetColumn(this.labelControl1, 0);
			this.labelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelControl1.Location = new System.Drawing.Point(3, 62);
			this.labelControl1.Name = "labelControl1";
			this.tblKeyAddinStats.SetRow(this.labelControl1, 1);
			this.tblKeyAddinStats.SetRowSpan(this.labelControl1, 2);
			this.labelControl1.Size = new System.Drawing.Size(180, 46);
			this.labelControl1.TabIndex = 4;
			this.labelControl1.Text = "Autodesk Job Items with Ancillaries";
			// 
			// lblCINXAddinJobServices
			// 
			this.lblCINXAddinJobServices.Appearance.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCINXAddinJobServices.Appearance.ForeColor = System.Drawing.Color.Black;
			this.lblCINXAddinJobServices.Appearance.Options.UseFont = true;
			this.lblCINXAddinJobServices.Appearance.Options.UseForeColor = true;
			this.lblCINXAddinJobServices.Appearance.Options.UseTextOptions = true;
			this.lblCINXAddinJobServices.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.tblKeyAddinStats.SetColumn(this.lblCINXAddinJobServices, 3);
			this.lblCINXAddinJobServices.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblCINXAddinJobServices.Location = new System.Drawing.Point(561, 3);
			this.lblCINXAddinJobServices.Name = "lblCINXAddinJobServices";
			this.tblKeyAddinStats.SetRow(this.lblCINXAddinJobServices, 0);
			this.lblCINXAddinJobServices.Size = new System.Drawing.Size(180, 53);
			this.lblCINXAddinJobServices.TabIndex = 3;
			this.lblCINXAddinJobServices.Text = "0";
			// 
			// lblCINXJobItems
			// 
			this.lblCINXJobItems.Appearance.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCINXJobItems.Appearance.ForeColor = System.Drawing.Color.Black;
			this.lblCINXJobItems.Appearance.Options.UseFont = true;
			this.lblCINXJobItems.Appearance.Options.UseForeColor = true;
			this.lblCINXJobItems.Appearance.Options.UseTextOptions = true;
			this.lblCINXJobItems.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.tblKeyAddinStats.SetColumn(this.lblCINXJobItems, 2);
			this.lblCINXJobItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblCINXJobItems.Location = new System.Drawing.Point(375, 3);
			this.lblCINXJobItems.Name = "lblCINXJobItems";
			this.tblKeyAddinStats.SetRow(this.lblCINXJobItems, 0);
			this.lblCINXJobItems.Size = new System.Drawing.Size(180, 53);
			this.lblCINXJobItems.TabIndex = 2;
			this.lblCINXJobItems.Text = "0/0";
			// 
			// lblJobServices
			// 
			this.lblJobServices.Appearance.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblJobServices.Appearance.ForeColor = System.Drawing.Color.Black;
			this.lblJobServices.Appearance.Options.UseFont = true;
			this.lblJobServices.Appearance.Options.UseForeColor = true;
			this.lblJobServices.Appearance.Options.UseTextOptions = true;
			this.lblJobServices.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.tblKeyAddinStats.SetColumn(this.lblJobServices, 1);
			this.lblJobServices.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblJobServices.Location = new System.Drawing.Point(189, 3);
			this.lblJobServices.Name = "lblJobServices";
			this.tblKeyAddinStats.SetRow(this.lblJobServices, 0);
			this.lblJobServices.Size = new System.Drawing.Size(180, 53);
			this.lblJobServices.TabIndex = 1;
			this.lblJobServices.Text = "0";
			// 
			// lblJobItems
			// 
			this.lblJobItems.Appearance.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblJobItems.Appearance.ForeColor = System.Drawing.Color.Black;
			this.lblJobItems.Appearance.Options.UseFont = true;
			this.lblJobItems.Appearance.Options.UseForeColor = true;
			this.lblJobItems.Appearance.Options.UseTextOptions = true;
			this.lblJobItems.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.tblKeyAddinStats.SetColumn(this.lblJobItems, 0);
			this.lblJobItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblJobItems.Location = new System.Drawing.Point(3, 3);
			this.lblJobItems.Name = "lblJobItems";
			this.tblKeyAddinStats.SetRow(this.lblJobItems, 0);
			this.lblJobItems.Size = new System.Drawing.Size(180, 53);
			this.lblJobItems.TabIndex = 0;
			this.lblJobItems.Text = "0";
			// 
			// lblQuickLinks
			// 
			this.lblQuickLinks.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblQuickLinks.Appearance.Options.UseFont = true;
			this.tblContent.SetColumn(this.lblQuickLinks, 0);
			this.tblContent.SetColumnSpan(this.lblQuickLinks, 10);
			this.lblQuickLinks.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.lblQuickLinks.ImageOptions.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblQuickLinks.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("lblQuickLinks.ImageOptions.Image")));
			this.lblQuickLinks.Location = new System.Drawing.Point(3, 3);
			this.lblQuickLinks.Name = "lblQuickLinks";
			this.tblContent.SetRow(this.lblQuickLinks, 0);
			this.lblQuickLinks.Size = new System.Drawing.Size(721, 34);
			this.lblQuickLinks.TabIndex = 0;
			this.lblQuickLinks.Text = "To use the Job functionality of the CINX Addin, the Job Items must be sent to CINX platform.";
			// 
			// SyncJobDashboard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tblContent);
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.Name = "SyncJobDashboard";
			this.Size = new System.Drawing.Size(1492, 733);
			this.Controls.SetChildIndex(this.tblContent, 0);
			((System.ComponentModel.ISupportInitialize)(this.mvvmContext)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tblContent)).EndInit();
			this.tblContent.ResumeLayout(false);
			this.tblContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpADServices)).EndInit();
			this.grpADServices.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lstJobServices)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpServices)).EndInit();
			this.grpServices.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lstServices)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpProjectSync)).EndInit();
			this.grpProjectSync.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lstSyncList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.syncItemBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpServiceTypes)).EndInit();
			this.grpServiceTypes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lstServiceTypes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpKeyAddinStats)).EndInit();
			this.grpKeyAddinStats.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tblKeyAddinStats)).EndInit();
			this.tblKeyAddinStats.ResumeLayout(false);
			this.tblKeyAddinStats.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
    }
}
