namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ELRALIN.Model;
    using ELRALIN.Resources;

    /// <summary>
    /// QE Grade Boundary class
    /// </summary>
    public static class QEGradeBoundary
    {
        /// <summary>
        /// Gets the QE grade boundary.
        /// </summary>
        /// <param name="qualificationElementId">The qualification element id.</param>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="availabilityId">The availability id.</param>
        /// <param name="gridOption">The grid option</param>
        /// <returns>Grade Boundary details</returns>
        public static SmartGridResult<GradeBoundary> GetQEGradeBoundary(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
        {
            // A null grid is rejected because the default sort is written into it.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // Only a null or empty sort is filled; any caller sort is kept.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort =
                    new List<GridSort>
                    {
                        // Grades are grouped by value type and then ordered by grade.
                        new GridSort
                        {
                            Field = "QEOutcomeValueType",
                            Dir = "asc"
                        },
                        new GridSort
                        {
                            Field = "QEGrade",
                            Dir = "asc"
                        }
                    };
            }

            return ELRALIN.DataLayer.QEGradeBoundary.GetQEGradeBoundary(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption);
        }
    }
}
