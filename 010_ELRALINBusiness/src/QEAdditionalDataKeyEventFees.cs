namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ELRALIN.Model;
    using ELRALIN.Resources;

    /// <summary>
    /// Key Event Fees
    /// </summary>
    public static class QEAdditionalDataKeyEventFees
    {
        /// <summary>
        /// Gets the QE additional data key events fee.
        /// </summary>
        /// <param name="qualificationElementId">Qualification Element Id</param>
        /// <param name="awardingOrganisationCentreId">Awarding Organisation Center Id</param>
        /// <param name="availabilityId">Availability Id</param>
        /// <param name="gridOption">Grid Options</param>
        /// <returns>pagination details of Key Event Fees</returns>
        public static SmartGridResult<QEAdditionalDataKeyEventFee> GetQEAdditionalDataKeyEventsFee(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
        {
            // The grid is required since a default sort may be stored on it.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // A caller's sort is kept; only a null or empty list is filled in.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort =
                    new List<GridSort>
                    {
                        new GridSort
                        {
                            // Fee periods default to earliest start first.
                            Field = "FeePeriodStartDateTime",
                            Dir = "asc"
                        }
                    };
            }

            return ELRALIN.DataLayer.QEAdditionalDataKeyEventFees.GetQEAdditionalDataKeyEventsFee(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption);
        }
    }
}
