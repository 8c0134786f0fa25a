namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ELRALIN.DataLayer;
    using ELRALIN.Model;
    using ELRALIN.Resources;

    /// <summary>
    /// The qualification element 
    /// </summary>
    public static class QualificationElement
    {
        /// <summary>
        /// Determines whether [is product catalogue exists] [the specified elralin school id].
        /// </summary>
        /// <param name="elraLinSchoolId">The elralin school id.</param>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <returns>
        /// 1 - If product catalogue exists in ELRALIN database for the School Id and Awarding Organisation Centre Id
        /// 2 - If product catalogue doesn't exist in ELRALIN databaes for the Schol Id and Awarding Organisation Centre Id but exits in Source awarding organisation source database for Awarding Organisation Centre Id
        /// 3 - If product catalogue doesn't exist in ELRALIN and Source awarding organisation database
        /// </returns>
        public static int IsProductCatalogueExists(int elraLinSchoolId, int awardingOrganisationCentreId)
        {
            // The result is a status code, not a flag: 1 means the catalogue is held locally, 2
            // means it is only in the awarding organisation's source, and 3 means it is in
            // neither; callers must test for each value.
            return ELRALIN.DataLayer.QualificationElement.IsProductCatalogueExists(elraLinSchoolId, awardingOrganisationCentreId);
        }

        /// <summary>
        /// Gets the qualification element relationships.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="qeParentId">The qe parent id.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Pagination details of Qualification Element Relationship</returns>
        public static SmartGridResult<QualificationElementRelationship> GetQualificationElementRelationships(int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
        {
            // A null grid is rejected because its sort may be replaced.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // The default is written onto the caller's grid and applies only when no sort is
            // given.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                    new GridSort
                    {
                        // Relationships default to AOQE id order.
                        Field = "AoqeId"
                    }
                };
            }

            return ELRALIN.DataLayer.QualificationElement.GetQualificationElementRelationships(awardingOrganisationCentreId, qeParentId, gridOption);
        }

        /// <summary>
        /// Gets the qe preferences.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="qeParentId">The qe parent id.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Pagination details of Qualification Element Preferences</returns>
        public static SmartGridResult<QualificationElementPreference> GetQEPreferences(int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
        {
            // A null grid is rejected before the default sort is set.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // A null or empty sort list becomes a single default; a caller's sort is kept.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                    new GridSort
                    {
                        // Preferences default to ordering by the creator party id.
                        Field = "QEPartyIdCreator"
                    }
                };
            }

            return ELRALIN.DataLayer.QualificationElement.GetQEPreferences(awardingOrganisationCentreId, qeParentId, gridOption);
        }

        /// <summary>
        /// Gets the qe learner identifiers.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="qeParentId">The qe parent id.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Pagination details of Qualification Element Learner Identifiers</returns>
        public static SmartGridResult<QualificationElementLearnerIdentifier> GetQELearnerIdentifiers(int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
        {
            // A null grid is rejected because its sort may be written below.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // Only a null or empty sort is replaced, in place.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                    new GridSort
                    {
                        // Learner identifiers default to ordering by reference type.
                        Field = "QEPartyRRReferenceType"
                    }
                };
            }

            return ELRALIN.DataLayer.QualificationElement.GetQELearnerIdentifiers(awardingOrganisationCentreId, qeParentId, gridOption);
        }

        /// <summary>
        /// Gets the qualification element assessment materials.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="qeParentId">The qe parent id.</param>
        /// <param name="qeAvailabilityId">The qe availability id.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Pagination details of Qualification Element Assessment Materials</returns>
        public static SmartGridResult<QualificationElementAssessmentMaterial> GetQualificationElementAssessmentMaterials(int awardingOrganisationCentreId, int qeParentId, int qeAvailabilityId, SmartGridProperties gridOption)
        {
            // A null grid is rejected before its sort is read.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // The default is stored on the caller's grid object when no sort is given.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                    new GridSort
                    {
                        // Materials default to material id order.
                        Field = "MaterialId"
                    }
                };
            }

            return ELRALIN.DataLayer.QualificationElement.GetQualificationElementAssessmentMaterials(awardingOrganisationCentreId, qeParentId, qeAvailabilityId, gridOption);
        }

        /// <summary>
        /// Gets the qe grades.
        /// </summary>
        /// <param name="awardingOrganisationCentreId">The awarding organisation centre id.</param>
        /// <param name="qualificationElementId">The qualification element id.</param>
        /// <param name="gridOption">The grid option.</param>
        /// <returns>Pagination details of Qualification Element Grades</returns>
        public static SmartGridResult<QualificationElementGrade> GetQEGrades(int awardingOrganisationCentreId, int qualificationElementId, SmartGridProperties gridOption)
        {
            // A null grid is rejected because the default sort is written into it.
            if (gridOption == null)
            {
                throw new ArgumentNullException("gridOption");
            }

            // A null or empty sort is replaced with one default field.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                gridOption.Sort = new List<GridSort>
                {
                    new GridSort
                    {
                        // Grades default to ordering by the grade value.
                        Field = "Grade"
                    }
                };
            }

            return ELRALIN.DataLayer.QualificationElement.GetQEGrades(awardingOrganisationCentreId, qualificationElementId, gridOption);
        }
    }
}
