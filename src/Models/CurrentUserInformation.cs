/*
 * Holds in-memory state about the signed-in user, the current profile, settings, CINX users and
 * sync. It carries no JSON attributes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BraleVel.Models
{
    public class CurrentUserInformation
    {
        /// <summary>
        /// Starts with a non-null Settings and an empty CinxUsers list, so callers can read them
        /// without null checks, and with global sync allowed. CinxCatalogExists is set to false
        /// explicitly, which matches the bool default.
        /// </summary>
        public CurrentUserInformation()
        {
            Settings = new Settings();
            CinxUsers = new List<CinxUsers>();
            ShouldAllowGlobalSync = true;
            CinxCatalogExists = false;
        }

        public bool IsLoggedIn { get; set; }
        public bool HasSettings { get; set; }
        public string LoggedInUser { get; set; }
        public string CurrentProfileId { get; set; }
        public string CurrentProfileName { get; set; }
        public long CurrentProfileItemCount { get; set; }
        public Settings Settings { get; set; }
        public object Subscriptions { get; set; }
        public List<CinxUsers> CinxUsers { get; set; }
        public string SupplierGroup { get; set; }
        public string PriceList { get; set; }
        public int TotalItemsInPriceUpdateFile { get; set; }
        public bool ShouldAllowGlobalSync { get; set; }
        public bool CinxCatalogExists { get; set; }
        /// <summary>
        /// Stays DateTime.MinValue until assigned.
        /// </summary>
        public DateTime LastProfileSyncDate { get; set; }
        public int Active { get; set; }
        public int Discontinued { get; set; }
        public int POA { get; set; }
        public int UserManager { get; set; }
    }
}
