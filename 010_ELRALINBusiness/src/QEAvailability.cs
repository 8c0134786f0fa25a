namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ELRALIN.Model;
    using ELRALIN.Resources;

    /// <summary>
    /// QE Availabilty
    /// </summary>
    public static class QEAvailability
    {
        /// <summary>
        /// Gets the qe availability.
        /// </summary>
        /// <param name="qualificationElementId">The qualification element id.</param>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="seriesLabel">The series label.</param>
        /// <param name="gridOption">The grid option</param>
        /// <returns>Pagination of Availablity</returns>
        public static SmartGridResult<QEAdditionalData> GetQEAvailability(int qualificationElementId, int awardingOrganisationCentreId, string seriesLabel, SmartGridProperties gridOption)
        {
            // A null grid is rejected before its sort is touched.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // A null or empty sort is replaced in place with one default.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort =
                    new List<GridSort>
                    {
                        new GridSort
                        {
                            // The latest effective availability comes first by default.
                            Field = "QeaEffectiveStartDateTime",
                            Dir = "desc"
                        }
                    };
            }

            return ELRALIN.DataLayer.QEAvailability.GetQEAvailability(qualificationElementId, awardingOrganisationCentreId, seriesLabel, gridOption);
        }
    }
}
