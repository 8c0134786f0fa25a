/*
 * Passes pull-message queries straight through to the data layer: active awarding organisations, a
 * sync check and lock release per school and organisation, and centre and school lookups. It also
 * holds one process-wide dictionary, created on first use through CacheAwardingOrganisation.
 */
using System.Collections.Generic;
using ELRALIN.DataLayer;
using ELRALIN.Model;
using ELRALIN.Resources;

namespace ELRALIN.Business
{
    /// <summary>
    /// The pull messages
    /// </summary>
    public static class PullMessages
    {
        /// <summary>
        /// Shared by every caller in the process and null until CacheAwardingOrganisation is first
        /// read.
        /// </summary>
        static Dictionary<int, ActiveAwardingOrganization> _cacheAwardingOrganisation;

        public static IList<ActiveAwardingOrganization> GetActiveAwardingOrganisation()
        {
            return ELRALIN.DataLayer.PullMessages.GetActiveAwardingOrganisation();
        }

        public static Dictionary<int, ActiveAwardingOrganization> CacheAwardingOrganisation
        {
            get
            {
                if (_cacheAwardingOrganisation != null)
                    return _cacheAwardingOrganisation;

                // Created empty once; later reads return the same instance, so entries that
                // callers add remain for the life of the process.
                return _cacheAwardingOrganisation = new Dictionary<int, ActiveAwardingOrganization>();
            }
        }

        public static bool CheckPullMessageSync(int schoolId, int awardingOrganizationId)
        {
            return ELRALIN.DataLayer.PullMessages.CheckPullMessageSync(schoolId, awardingOrganizationId);
        }

        /// <summary>
        /// Takes the same school and organisation pair as CheckPullMessageSync.
        /// </summary>
        public static void ReleasePullMessageSyncLock(int schoolId, int awardingOrganizationId)
        {
            ELRALIN.DataLayer.PullMessages.ReleasePullMessageSyncLock(schoolId, awardingOrganizationId);
        }

        public static IList<Centre> GetCentresByAwardingOrganizationId(int schoolId, int awardingOrganisationDetailId)
        {
            return ELRALIN.DataLayer.PullMessages.GetCentresByAwardingOrganizationId(schoolId, awardingOrganisationDetailId);
        }

        public static IList<SchoolAwardingOrganizationDetail> GetSchoolsByAwardingOrganizationId(int awardingOrganizationId)
        {
            return ELRALIN.DataLayer.PullMessages.GetSchoolsByAwardingOrganizationId(awardingOrganizationId);
        }
    }
}
