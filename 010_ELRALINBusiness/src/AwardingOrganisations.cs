using System.Collections.Generic;
using ELRALIN.DataLayer;
using ELRALIN.Model.Ping;
using ELRALIN.Model;


namespace ELRALIN.Business
{
    /// <summary>
    /// This class will have all the Business Logic related to Outbound Awarding Organisation 
    /// </summary>
    public static class AwardingOrganisations
    {
        /// <summary>
        /// Select Awarding Organisations by Centre Id
        /// </summary>
        /// <param name="elraLinSchoolId">This parameter shows ELRALIN School/CompanyName Id</param>
        /// <param name="centreId">This will filter the response based on Centre</param>
        /// <param name="awardingOrganisationCentreId">This will filter the response based on Awarding Organisation Centre</param>
        /// <returns>Returns Awarding Bodies</returns>
        public static IList<PingAwardingOrganizationModel> SelectAwardingOrganisationsByCentreId(int elraLinSchoolId, int centreId, int awardingOrganisationCentreId)
        {
            // Passes the three filters straight to the data layer, so any filtering rule,
            // including how a zero id is treated, is decided there.
            return DataLayer.AwardingOrganisations.SelectAwardingOrganisationsByCentreId(elraLinSchoolId, centreId, awardingOrganisationCentreId);
        }

        /// <summary>
        /// Select Awarding Organisation List
        /// </summary>
        /// <param name="awardingOrganisationDetailId">Filter the Awarding Organisation Detail By Awarding Organisationm Id</param>
        /// <returns>Returns Awarding Organisations</returns>
        public static IList<AwardingOrganisation> SelectAwardingOrganisationList(int? awardingOrganisationDetailId = null)
        {
            // A null detail id is handed on unchanged and selects all organisations.
            return DataLayer.AwardingOrganisations.SelectAwardingOrganisationList(awardingOrganisationDetailId);
        }

        /// <summary>
        /// Get Awarding Organisations having a Product Catalogue By Centre ID.
        /// </summary>
        /// <param name="elraLinSchoolId">School ID</param>
        /// <param name="centreId">Centre Id</param>
        /// <returns>Returns Awarding Organisations</returns>
        public static IList<AwardingOrganisation> GetAwardingOrganisationsHeavingProductCatalogueByCentreId(int elraLinSchoolId, int centreId)
        {
            // This is a thin pass-through. The method name is kept as spelled because callers bind
            // to it.
            return DataLayer.AwardingOrganisations.GetAwardingOrganisationsHeavingProductCatalogueByCentreId(elraLinSchoolId, centreId);
        }
    }
}
