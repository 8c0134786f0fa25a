namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ELRALIN.Model;
    using ELRALIN.Resources;

    /// <summary>
    /// Maximum marks 
    /// </summary>
    public static class QEMaximumMarks
    {
        /// <summary>
        /// Gets the maximum marks for the QE
        /// </summary>
        /// <param name="qualificationElementId">The qualification element id.</param>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="availabilityId">The availability id.</param>
        /// <param name="gridOption">The grid option</param>
        /// <returns>Maximum Mark details</returns>
        public static SmartGridResult<Model.MaximumMarks> GetQEMaximumMarks(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
        {
            // The sort default below writes into this object, so a null grid is rejected up front.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // The caller's grid object is changed in place; later use of it by the caller will see
            // this default.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort =
                    new List<GridSort>
                    {
                        new GridSort
                        {
                            // The value type ascending is the default order when no sort is given.
                            Field = "QEOutcomeValueType",
                            Dir = "asc"
                        }
                    };
            }

            return ELRALIN.DataLayer.QEMaximumMarks.GetQEMaximumMarks(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption);
        }
    }
}
