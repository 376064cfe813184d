/*
 * Fills a project dashboard for the job whose identifier the main form holds, by calling a shared
 * API client once for each figure. Init must be called after construction, and it does all the
 * work in one synchronous pass. It first sets the job flag and resets the counters to "0". It then
 * asks for back orders, job details, quotes, deliveries and the team, in that order. Each response
 * that comes back non-null overwrites its default value.
 */
using System;
using System.Collections.Generic;
using CinxApi;
using DevExpress.Mvvm.DataAnnotations;
using CinxApi.Models;
using CinxApi.Charts;
using BraleVel.Models;
using Job = CinxApi.Models.Job;
using JobExternalReference = CinxApi.Models.JobExternalReference;

namespace BraleVel.ViewModels
{
    [POCOViewModel]
    public class ProjectDashboardViewModel
    {
        /// <summary>
        /// Keeps its default DateTime.MinValue when no last login is stored, so that every quote
        /// dated after that counts as new.
        /// </summary>
        private DateTime lastLoginDate;

        public virtual bool JobExists { get; set; }

        public virtual string CurrentFabShopBackOrders { get; set; }

        public virtual string ItemsWithoutActivePrice { get; set; }

        public virtual string QuotesSinceLastLogin { get; set; }

        public virtual string ExpectedVendorDeliveries { get; set; }

        public virtual string JobItemsLastSentToCINX { get; set; }

        public virtual string TotalItems { get; set; }

        public virtual List<Team> Teams { get; set; }

        public virtual List<CinxPieChart> JobAvailabilityStatuses { get; set; }

        protected ProjectDashboardViewModel()
        {
            // Created here so that Init can append chart slices without a null check.
            this.JobAvailabilityStatuses = new List<CinxPieChart>();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the job identifier and client are
        /// read from the main form once, when the view model is built.
        /// </summary>
        private String JobCinxGuid = Utils.AppProvider.MainForm.ViewModel.JobGuid;

        CinxApiClient api = Utils.AppProvider.MainForm.ViewModel.CinxApiClient;

        public void Init()
        {
            // With no job selected, only JobExists is set; every counter and the team list stay
            // unset.
            if (String.IsNullOrEmpty(this.JobCinxGuid))
            {
                this.JobExists = false;
                return;
            }

            this.JobExists = true;
            this.CurrentFabShopBackOrders = "0";
            this.ItemsWithoutActivePrice = "0";
            this.QuotesSinceLastLogin = "0";
            this.ExpectedVendorDeliveries = "0";
            this.TotalItems = "0";

            if (!String.IsNullOrEmpty(Utils.AppProvider.MainForm.ViewModel.LastLogin))
            {
                this.lastLoginDate = DateTime.Parse(Utils.AppProvider.MainForm.ViewModel.LastLogin);
            }

            Dictionary<String, String> parameters = new Dictionary<string, string>();

            // Get back orders
            parameters.Clear();
            parameters.Add("delivery", "FABRICATION-SHOP");
            parameters.Add("project", this.JobCinxGuid);
            // The URL template from api.Url is filled with the API token, while the delivery
            // filter and project go in the parameter dictionary.
            var backOrders = api.Get<BackOrder>(String.Format(api.Url("BO"), Utils.AppProvider.MainForm.ViewModel.LocalSettings.ApiToken), parameters);
            if (backOrders != null)
            {
                this.CurrentFabShopBackOrders = backOrders.Rows.Count.ToString();
            }

            // Get job info
            var job = api.Get<Job>(String.Format(api.Url("JOB"), Utils.AppProvider.MainForm.ViewModel.LocalSettings.ApiToken, this.JobCinxGuid), null);
            // Only the first row of the job response is read.
            if (job != null && job.Rows.Count > 0)
            {
                this.TotalItems = String.Format("{0}", job.Rows[0].ItemCount);

                DateTime lastSyncDate = DateTime.MinValue;
                // Every reference whose Description is "AddinSyncDate" is read. Its Type field
                // holds the sync date, and the latest of these is kept.
                foreach (JobExternalReference reference in job.Rows[0].ExternalReferences)
                {
                    if (reference.Description == "AddinSyncDate")
                    {
                        DateTime syncDate = DateTime.Parse(reference.Type);

                        if (syncDate > lastSyncDate)
                        {
                            lastSyncDate = syncDate;
                        }

                        // Value must split on ';' into at least four parts, or indexing parts[3]
                        // throws.
                        String[] parts = reference.Value.Split(';');
                        SyncItem syncItem = new SyncItem();

                        syncItem.SyncDate = parts[0];
                        syncItem.FullName = parts[1];
                        syncItem.ItemCount = parts[2];
                        syncItem.Services = parts[3];
                    }
                }

                // MinValue here means no sync reference was found, so the field is left empty
                // rather than showing a date.
                if(lastSyncDate == DateTime.MinValue)
                {
                    this.JobItemsLastSentToCINX = string.Empty;
                }
                else
                {
                    this.JobItemsLastSentToCINX = lastSyncDate.ToString("MMMM d, yyyy");
                }

                

                if (job.Rows[0].StatusCounts != null)
                {
                    // The two counts are summed: for example, 3 discontinued plus 2 POA gives "5".
                    this.ItemsWithoutActivePrice = String.Format(
                        "{0}", 
                        (job.Rows[0].StatusCounts.Discontinued + 
                            job.Rows[0].StatusCounts.POA));

                    // Chart Data
                    this.JobAvailabilityStatuses.Add(new CinxPieChart { 
                        Argument = "Active and Priced", 
                        Value = job.Rows[0].StatusCounts.Active } );
                    // Each call to Init appends four slices without clearing the list first.
                    this.JobAvailabilityStatuses.Add(new CinxPieChart { 
                        Argument = "Price-On-Application", 
                        Value = job.Rows[0].StatusCounts.POA } );
                    this.JobAvailabilityStatuses.Add(new CinxPieChart { 
                        Argument = "User Managed", 
                        Value = 0 });
                    this.JobAvailabilityStatuses.Add(new CinxPieChart { 
                        Argument = "Discontinued", 
                        Value = job.Rows[0].StatusCounts.Discontinued } );
                }
            }

            // Get quotes
            parameters.Clear();
            parameters.Add("project", this.JobCinxGuid);
            var quotes = api.Get<Quote>(String.Format(api.Url("QUOTES"), Utils.AppProvider.MainForm.ViewModel.LocalSettings.ApiToken), parameters);
            if(quotes != null)
            {
                int quotesSinceLastLoginCount = 0;
                foreach (Quote quote in quotes.Rows)
                {
                    // The comparison is strict, so a quote received at exactly the last login time
                    // is not counted.
                    if(quote.date_received > this.lastLoginDate)
                    {
                        quotesSinceLastLoginCount++;
                    }
                }

                this.QuotesSinceLastLogin = quotesSinceLastLoginCount.ToString();

            }

            var deliveries = api.Get<Job>(String.Format(api.Url("JOB_DELIVERIES"), Utils.AppProvider.MainForm.ViewModel.LocalSettings.ApiToken, this.JobCinxGuid), null);
            if(deliveries != null && deliveries.Rows.Count > 0)
            {
                // The count is the number of rows returned; with zero rows it stays "0".
                this.ExpectedVendorDeliveries = deliveries.Rows.Count.ToString();
            }

            // Project Team

            parameters.Clear();
            parameters.Add("org", Utils.AppProvider.MainForm.ViewModel.LocalSettings.OrganizationGuid);
            var teams = api.Get<Team>(String.Format(api.Url("JOB_TEAM"), Utils.AppProvider.MainForm.ViewModel.LocalSettings.ApiToken, this.JobCinxGuid), parameters);

            if (teams != null)
            {
                // Teams is replaced only on a non-null response; otherwise it keeps its previous
                // value, which is null on a fresh instance.
                this.Teams = teams.Rows;
                if (this.Teams.Count > 0)
                {
                    foreach (Team team in this.Teams)
                    {
                        if (team.Organization != null && !String.IsNullOrEmpty(team.Organization.Logo))
                        {
                            // Each logo is fetched one at a time, and only for teams whose
                            // organization has a non-empty logo value.
                            team.OrganizationLogo = api.GetImageFromUrl(team.Organization.Logo);
                        }
                    }
                }
            }
        }
    }
}
