using System.Collections.Generic;
using ELRALIN.DataLayer;
using ELRALIN.Model;


namespace ELRALIN.Business
{
    /// <summary>
    ///  This class will have all the Business Logic related to Centre
    /// </summary>
    public static class Centres
    {
        /// <summary>
        /// Select Centers By School Id
        /// </summary>
        /// <param name="elraLinSchoolId">Filters the Result by elraLinSchoolId</param>
        /// <returns>Returns Centers where award organisation linked is present</returns>
        public static IList<Centre> SelectCentresBySchoolIdLinkedAwardingOrganization(int elraLinSchoolId)
        {
            // This is a thin pass-through. Only centres with a linked awarding organisation are
            // meant to come back, and that rule is applied in the data layer.
            return DataLayer.Centres.SelectCentresBySchoolIdLinkedAwardingOrganization(elraLinSchoolId);
        }

        /// <summary>
        /// Select Centre By Centre Name
        /// </summary>
        /// <param name="centreNumber">filters result by centreNumber</param>
        /// <returns>Returns Centre.</returns>
        public static Centre SelectCentreByCentreName(string centreNumber)
        {
            // The lookup is keyed by centre number despite the method name. The value is passed on
            // untouched, so trimming or null handling is left to the data layer.
            return DataLayer.Centres.SelectCentreByCentreName(centreNumber);
        }

        /// <summary>
        /// Get Centres By School Id
        /// </summary>
        /// <param name="schoolId">Filters the Result by schoolId</param>
        /// <returns>Returns Centres.</returns>
        public static IList<Centre> GetCentresBySchoolId(int schoolId)
        {
            // This is a thin pass-through to the data layer for the given school.
            return DataLayer.Centres.GetCentresBySchoolId(schoolId);
        }
    }
}
