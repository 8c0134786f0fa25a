namespace ELRALIN.Business
{
    using ELRALIN.Model;
    using ELRALIN.Resources;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Key event
    /// </summary>
    public static class QEAdditionalDataKeyEvents
    {
        /// <summary>
        /// Gets the QE additional data key events.
        /// </summary>
        /// <param name="qualificationElementId">The qualification element id.</param>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="availabilityId">The availability id.</param>
        /// <param name="gridOption">The grid option</param>
        /// <returns>Key Event details</returns>
        public static SmartGridResult<QEAdditionalDataKeyEvent> GetQEAdditionalDataKeyEvents(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
        {
            // A null grid is rejected because its sort may be set below.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // The default replaces only a null or empty sort list on the caller's object.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort =
                    new List<GridSort>
                    {
                        new GridSort
                        {
                            // Key events default to earliest start first.
                            Field = "KeyEventStartDateTime",
                            Dir = "asc"
                        }
                    };
            }

            return ELRALIN.DataLayer.QEAdditionalDataKeyEvents.GetQEAdditionalDataKeyEvents(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption);
        }
    }
}
