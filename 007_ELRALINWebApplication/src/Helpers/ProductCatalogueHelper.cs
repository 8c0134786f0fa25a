/*
 * Builds the drop-down lists and view models that the product catalogue pages start from, and
 * passes grid, tree and lookup queries through to business-layer classes. Most list builders
 * follow one pattern: start a SelectListItem list with a placeholder item, and then, when the
 * awarding organisation centre id is positive, add one item for each string the business layer
 * returns, using that string as both text and value. SessionCache.SchoolId controls whether the
 * centre list is loaded and whether the catalogue existence check runs at all. The grid methods
 * pass their filters and SmartGridProperties on unchanged and return the business layer's
 * SmartGridResult as it is. An instance only wraps the controller's ModelState in
 * ValidationDictionary and releases it on dispose; none of the static methods read that state.
 */
using ELRALIN.Business;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Session;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using ProductCatalogueSchemeModel = ELRALIN.Model.ProductCatalogueSchemeModel;

namespace ELRALIN.Web.Application.Helpers
{
    /// <summary>
    /// Every query and list builder is static and needs no instance; creating an instance only
    /// matters for holding the validation wrapper and for the IDisposable pattern below.
    /// </summary>
    public class ProductCatalogueHelper : IDisposable
    {
        #region Constructor and Private declarations

        /// <summary>
        /// Wraps the ModelState of the controller passed to the constructor. It is never null after
        /// construction and is set to null by Dispose(true).
        /// </summary>
        protected IValidation ValidationDictionary { get; set; }
        /// <summary>
        /// Set once by Dispose(bool) so that a second Dispose call does nothing.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="controller">Instance of Currect controller</param>
        public ProductCatalogueHelper(BaseController controller)
        {
            // A null controller throws ArgumentNullException before any state is set, so a
            // constructed instance always starts with a non-null ValidationDictionary.
            if (controller != null)
            {
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
            }
            else
            {
                throw new ArgumentNullException("controller");
            }
        }

        #endregion Constructor and Private declarations

        #region Internal Methods

        /// <summary>
        /// Get the Initial View Model for the Product Catalogue.
        /// </summary>
        /// <returns></returns>
        internal static ProductCatalogueModel GetProductCatalogueModel()
        {
            // Starts empty and stays empty when no school is in session, so the view gets an empty
            // centre list rather than null.
            List<SelectListItem> centreList = new List<SelectListItem>();
            List<SelectListItem> awardingOrganisationList = new List<SelectListItem>();
            // Only the Select placeholder with an empty Value is added here. Awarding organisation
            // entries are not loaded until a centre id is known, as in
            // GetAwardingOrganisationsHeavingProductCatalogueByCentreId.
            awardingOrganisationList.Add(
              new SelectListItem
              {
                  Text = Resource.Select,
                  Value = ""
              });

            var productCatalogueModel = new ProductCatalogueModel();
            // The centre list is fetched only for a positive school id; for a null or zero
            // SchoolId the empty list from above is kept.
            if (SessionCache.SchoolId != null && SessionCache.SchoolId > 0 && SessionCache.SchoolId != null)
            {
                // The explicit cast requires SelectCenterList to return an actual
                // List<SelectListItem> at run time; any other collection type throws
                // InvalidCastException.
                centreList = (List<SelectListItem>)SubmitRequestHelper.SelectCenterList();
            }

            productCatalogueModel.CentreList = centreList;
            // Both selected ids are empty strings, which matches the empty Value of the
            // placeholder in the awarding organisation list.
            productCatalogueModel.SelectedCentreId = "";

            productCatalogueModel.AwardingOrganisationOrBoardList = awardingOrganisationList;
            productCatalogueModel.SelectedAwardingOrganisationId = "";
            return productCatalogueModel;
        }

        /// <summary>
        /// Get the Awarding Organisations List Heaving Product Catalogue
        /// </summary>
        internal static List<SelectListItem> GetAwardingOrganisationsHeavingProductCatalogueByCentreId(string centreId)
        {
            // The result always begins with the Select placeholder, so a centre with no awarding
            // organisations still yields a one-item list.
            List<SelectListItem> result = new List<SelectListItem>();
            result.Add(
              new SelectListItem
              {
                  Text = Resource.Select,
                  Value = ""
              });

            // The centre id is passed on as the string received, with no parsing or validation
            // here.
            var awardingOrganisations = SubmitRequestHelper.SelectAwardingOrganisationCenterList(centreId);
            if (awardingOrganisations.Any())
            {
                // Each Value is the AwardingOrganisationCentreId formatted with the invariant
                // culture, so the posted-back id text does not depend on the server's current
                // culture. Items keep the order the business layer returns.
                result.AddRange(awardingOrganisations.Select(a => new SelectListItem
                {
                    Value = Convert.ToString(a.AwardingOrganisationCentreId, CultureInfo.InvariantCulture),
                    Text = a.Name
                }));
            }

            return result;
        }

        /// <summary>
        /// Check Product Catalogue
        /// </summary>
        internal static int CheckProductCatalogueExists(int awardingOrganisationCentreId)
        {
            // Without a positive school id in session, the business layer is not called and 0 is
            // returned. Otherwise its result is returned unchanged. SchoolId.Value cannot throw
            // there because the null case is ruled out first.
            if (SessionCache.SchoolId != null && SessionCache.SchoolId > 0)
            {
                return QualificationElement.IsProductCatalogueExists(SessionCache.SchoolId.Value, awardingOrganisationCentreId);
            }

            return 0;
        }

        /// <summary>
        /// Get the Scheme View Bag
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <returns></returns>
        internal static ProductCatalogueSchemeModel GetProductCatalogueSchemeModel(int awardingOrganisationCentreId)
        {
            // The qualification type list and the series list each start with an All item whose
            // Value is empty.
            List<SelectListItem> resultQualificationTypes = new List<SelectListItem>();
            resultQualificationTypes.Add(
              new SelectListItem
              {
                  Text = Resource.All,
                  Value = ""
              });

            List<SelectListItem> resultSeries = new List<SelectListItem>();
            resultSeries.Add(
              new SelectListItem
              {
                  Text = Resource.All,
                  Value = ""
              });

            var productCatalogueSchemeModel = new ProductCatalogueSchemeModel();
            // For a zero or negative id no business call is made. For example, id 0 returns a
            // model whose QualificationTypeList and SeriesList each hold only the All item.
            if (awardingOrganisationCentreId > 0)
            {
                // Each returned qualification type becomes an item whose Text and Value are both
                // that string, added after All in the order returned.
                var productCatalogueSchemeTypes = ProductCatalogueScheme.GetQualificationTypes(awardingOrganisationCentreId) as List<string>;
                if (productCatalogueSchemeTypes.Any())
                {
                    resultQualificationTypes.AddRange(productCatalogueSchemeTypes.Select(c => new SelectListItem
                                {
                                    Value = c,
                                    Text = c
                                }));
                }

                // Series labels are fetched in a second call with the same id and are appended
                // after their own All item in the same way.
                var productCatalogueSchemeSeries = ProductCatalogueScheme.GetSeriesLabels(awardingOrganisationCentreId) as List<string>;
                if (productCatalogueSchemeSeries.Any())
                {
                    resultSeries.AddRange(productCatalogueSchemeSeries.Select(c => new SelectListItem
                                {
                                    Value = c,
                                    Text = c
                                }));
                }
            }

            productCatalogueSchemeModel.QualificationTypeList = resultQualificationTypes;
            // Both selected values are set to the All resource text, the same text the first item
            // shows.
            productCatalogueSchemeModel.SelectedQualificationType = Resource.All;

            productCatalogueSchemeModel.SeriesList = resultSeries;
            productCatalogueSchemeModel.SelectedSeries = Resource.All;

            return productCatalogueSchemeModel;
        }

        /// <summary>
        /// Get the Award View Bag
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <returns></returns>
        internal static ProductCatalogueAwardModel GetProductCatalogueAwardModel(int awardingOrganisationCentreId)
        {
            // The award model carries two filters, series and award type, and each starts with an
            // All item whose Value is empty.
            List<SelectListItem> resultSeries = new List<SelectListItem>();
            resultSeries.Add(
              new SelectListItem
              {
                  Text = Resource.All,
                  Value = ""
              });

            List<SelectListItem> resultAwardTypes = new List<SelectListItem>();
            resultAwardTypes.Add(
              new SelectListItem
              {
                  Text = Resource.All,
                  Value = ""
              });

            var productCatalogueAwardModel = new ProductCatalogueAwardModel();
            // A non-positive id skips both business calls and leaves each list with only its All
            // item.
            if (awardingOrganisationCentreId > 0)
            {
                var awardSeries = ProductCatalogueAward.GetSeriesLabels(awardingOrganisationCentreId) as List<string>;
                if (awardSeries.Any())
                {
                    resultSeries.AddRange(awardSeries.Select(c => new SelectListItem
                    {
                        Value = c,
                        Text = c
                    }));
                }

                var productCatalogueAwardTypes = ProductCatalogueAward.GetAwardTypes(awardingOrganisationCentreId) as List<string>;
                if (productCatalogueAwardTypes.Any())
                {
                    // Award types that are empty or made only of whitespace are dropped; a kept
                    // value is not trimmed. For example, ["X ", "  ", ""] adds a single item "X "
                    // with its trailing space, after All.
                    resultAwardTypes.AddRange(productCatalogueAwardTypes.Where(c => !String.IsNullOrEmpty(c.Trim())).Select(c => new SelectListItem
                        {
                            Value = c,
                            Text = c
                        }));
                }
            }

            productCatalogueAwardModel.AwardTypeList = resultAwardTypes;
            // Both selections default to the All resource text.
            productCatalogueAwardModel.SelectedAwardType = Resource.All;

            productCatalogueAwardModel.SeriesList = resultSeries;
            productCatalogueAwardModel.SelectedSeries = Resource.All;

            return productCatalogueAwardModel;
        }

        /// <summary>
        /// Get the Learning Unit View Bag
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <returns></returns>
        internal static ProductCatalogueLearningUnitModel GetProductCatalogueLearningUnitModel(int awardingOrganisationCentreId)
        {
            // The learning unit model has only a series filter, which starts with an All item
            // whose Value is empty.
            List<SelectListItem> resultSeries = new List<SelectListItem>();
            resultSeries.Add(
              new SelectListItem
              {
                  Text = Resource.All,
                  Value = ""
              });

            var productCatalogueLearningUnitModel = new ProductCatalogueLearningUnitModel();
            // Series labels are loaded only for a positive id; otherwise SeriesList holds just the
            // All item.
            if (awardingOrganisationCentreId > 0)
            {
                var learningUnitSeries = ProductCatalogueLearningUnit.GetSeriesLabels(awardingOrganisationCentreId) as List<string>;
                if (learningUnitSeries.Any())
                {
                    resultSeries.AddRange(learningUnitSeries.Select(c => new SelectListItem
                    {
                        Value = c,
                        Text = c
                    }));
                }
            }

            productCatalogueLearningUnitModel.SeriesList = resultSeries;
            productCatalogueLearningUnitModel.SelectedSeries = Resource.All;

            return productCatalogueLearningUnitModel;
        }

        /// <summary>
        /// Get the Assessable View Bag
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <returns></returns>
        internal static ProductCatalogueAssessableModel GetProductCatalogueAssessableModel(int awardingOrganisationCentreId)
        {
            // The assessable model has only a series filter, built the same way as the learning
            // unit one.
            List<SelectListItem> resultSeries = new List<SelectListItem>();
            resultSeries.Add(
              new SelectListItem
              {
                  Text = Resource.All,
                  Value = ""
              });

            var productCatalogueAssessableModel = new ProductCatalogueAssessableModel();
            // A non-positive id skips the business call and leaves only the All item.
            if (awardingOrganisationCentreId > 0)
            {
                var productCatalogueAssessableSeries = ProductCatalogueAssessable.GetSeriesLabels(awardingOrganisationCentreId) as List<string>;
                if (productCatalogueAssessableSeries.Any())
                {
                    resultSeries.AddRange(productCatalogueAssessableSeries.Select(c => new SelectListItem
                    {
                        Value = c,
                        Text = c
                    }));
                }
            }

            productCatalogueAssessableModel.SeriesList = resultSeries;
            productCatalogueAssessableModel.SelectedSeries = Resource.All;

            return productCatalogueAssessableModel;
        }

        /// <summary>
        /// Get the Pathway View Bag
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <returns></returns>
        internal static ProductCataloguePathwayModel GetProductCataloguePathwayModel(int awardingOrganisationCentreId)
        {
            // The pathway model has only a series filter and follows the same All-first pattern.
            ProductCataloguePathwayModel productCataloguePathwayModel = new ProductCataloguePathwayModel();
            List<SelectListItem> resultSeries = new List<SelectListItem>();
            resultSeries.Add(
              new SelectListItem
              {
                  Text = Resource.All,
                  Value = ""
              });

            if (awardingOrganisationCentreId > 0)
            {
                var pathwaySeries = ProductCataloguePathway.GetSeriesLabels(awardingOrganisationCentreId) as List<string>;
                // Here a null result, including one where the series labels are not a
                // List<string>, is checked before Any and leaves the list with only the All item.
                if (pathwaySeries != null && pathwaySeries.Any())
                {
                    resultSeries.AddRange(pathwaySeries.Select(c => new SelectListItem
                    {
                        Value = c,
                        Text = c
                    }));
                }
            }

            productCataloguePathwayModel.SeriesList = resultSeries;
            productCataloguePathwayModel.SelectedSeries = Resource.All;

            return productCataloguePathwayModel;
        }

        /// <summary>
        /// Get the scheme by awarding organisation centre id
        /// <param name="awardingOrganisationCentreId"></param>
        /// </summary>
        internal static SmartGridResult<Scheme> GetSchemes(int awardingOrganisationCentreId, string qualificationType, string seriesLabel
                                                          ,string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // Passes all filters straight through. This method does not check the id or the search
            // strings, so how empty or null filters are handled depends on
            // ProductCatalogueScheme.GetSchemes.
            return ProductCatalogueScheme.GetSchemes(awardingOrganisationCentreId, qualificationType, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption);
        }

        /// <summary>
        /// Get the Q.E Avialbilty by Q.E Id and Awarding organisation center Id
        /// <param name="qualificationElementId"></param>
        /// <param name="awardingOrganisationCentreId"></param>
        /// </summary>
        internal static SmartGridResult<QEAdditionalData> GetQEAvailability(int qualificationElementId, int awardingOrganisationCentreId, string seriesLabel, SmartGridProperties gridOption)
        {
            // Passes straight through to QEAvailability, with the series label as the only filter
            // beyond the two ids.
            return QEAvailability.GetQEAvailability(qualificationElementId, awardingOrganisationCentreId, seriesLabel, gridOption);
        }

        /// <summary>
        /// Get the Q.E Grade Boundary by Q.E Id and Awarding organisation center Id
        /// <param name="qualificationElementId"></param>
        /// <param name="awardingOrganisationCentreId"></param>
        /// </summary>
        internal static SmartGridResult<GradeBoundary> GetQEGradeBoundary(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
        {
            // Unlike the availability query, grade boundaries are keyed by an availability id
            // instead of a series label.
            return QEGradeBoundary.GetQEGradeBoundary(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption);
        }

        /// <summary>
        /// Get the Q.E Maximum Marks by Q.E Id and Awarding organisation center Id
        /// <param name="qualificationElementId"></param>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="availabilityId"></param>
        /// <param name="gridOption"></param>
        /// </summary>
        internal static SmartGridResult<MaximumMarks> GetQEMaximumMarks(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
        {
            // Takes the same keys as the grade boundary query and passes them to QEMaximumMarks
            // unchanged.
            return QEMaximumMarks.GetQEMaximumMarks(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption);
        }

        /// <summary>
        /// Get the Q.E Key Event Data
        /// </summary>
        /// <param name="qualificationElementId"></param>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="availabilityId"></param>
        /// <param name="gridOption"></param>
        /// <returns></returns>
        internal static SmartGridResult<QEAdditionalDataKeyEvent> GetQEAvailabilityKeyEvent(int qualificationElementId, int awardingOrganisationCentreId, 
                                                                                               int availabilityId, SmartGridProperties gridOption)
        {
            // Returns the key events for one availability of a qualification element, paged and
            // sorted through gridOption.
            return QEAdditionalDataKeyEvents.GetQEAdditionalDataKeyEvents(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption);
        }

        /// <summary>
        /// Get the Q.E Key Event Fees
        /// </summary>
        /// <param name="qualificationElementId"></param>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="availabilityId"></param>
        /// <param name="gridOption"></param>
        /// <returns></returns>
        internal static SmartGridResult<QEAdditionalDataKeyEventFee> GetQEAvailabilityKeyEventFee(int qualificationElementId, int awardingOrganisationCentreId, 
                                                                                                  int availabilityId, SmartGridProperties gridOption)
        {
            // Same keys as the key event query, but reads the fees attached to those key events.
            return QEAdditionalDataKeyEventFees.GetQEAdditionalDataKeyEventsFee(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption);
        }

        /// <summary>
        /// Get the list of award by awarding organization center id, series, type and search text
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="seriesLabel"></param>
        /// <param name="awardType"></param>
        /// <param name="searchTextValue"></param>
        /// <param name="searchPCDetailsForColumn"></param>
        internal static SmartGridResult<Award> GetAwards(int awardingOrganisationCentreId, string seriesLabel,
                                                         string awardType, string searchTextValue, 
                                                         string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // Award type and series arrive as the raw values chosen in the award filters and are
            // passed on unchanged.
            return ProductCatalogueAward.GetAwards(awardingOrganisationCentreId, seriesLabel, awardType, searchTextValue, searchPCDetailsForColumn, gridOption);
        }

        /// <summary>
        /// Get the list of LearningUnits by awarding organization center id, series and search text
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="seriesLabel"></param>
        /// <param name="searchTextValue"></param>
        /// <param name="searchPCDetailsForColumn"></param>
        internal static SmartGridResult<LearningUnit> GetLearningUnits(int awardingOrganisationCentreId, string seriesLabel,
                                                                       string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // Passes the learning unit filters straight through to the business layer.
            return ProductCatalogueLearningUnit.GetLearningUnits(awardingOrganisationCentreId, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption);
        }

        /// <summary>
        /// Get the list of Assessables by awarding organization center id, series and search text
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="seriesLabel"></param>
        /// <param name="searchTextValue"></param>
        /// <param name="searchPCDetailsForColumn"></param>
        internal static SmartGridResult<Assessable> GetAssessables(int awardingOrganisationCentreId, string seriesLabel,
                                                                   string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // Passes the assessable filters straight through to the business layer.
            return ProductCatalogueAssessable.GetAssessables(awardingOrganisationCentreId, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption);
        }

        /// <summary>
        /// Get the list of Pathways by awarding organization center id, series and search text
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="seriesLabel"></param>
        /// <param name="searchPCDetailsForColumn"></param>
        internal static SmartGridResult<Pathway> GetPathways(int awardingOrganisationCentreId, string seriesLabel, 
                                                             string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
        {
            // Passes the pathway filters straight through to the business layer.
            return ProductCataloguePathway.GetPathways(awardingOrganisationCentreId, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption);
        }

        /// <summary>
        /// Get the tree nodes for the pathway details
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qualificationElementId"></param>
        internal static IEnumerable<TreeModel> GetPathwayNodes(int awardingOrganisationCentreId, string qualificationElementId)
        {
            // The qualification element id is passed on as a string here, while GetRootNode takes
            // it as an int.
            return ProductCataloguePathway.GetPathwayNodes(awardingOrganisationCentreId, qualificationElementId);
        }

        /// <summary>
        /// Get the root node for the pathway details
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qualificationElementId"></param>
        internal static IEnumerable<TreeModel> GetRootNode(int awardingOrganisationCentreId, int qualificationElementId)
        {
            // Returns the root node for the pathway tree as an enumerable, exactly as the business
            // layer produces it.
            return ProductCataloguePathway.GetRootNode(awardingOrganisationCentreId, qualificationElementId);
        }

        /// <summary>
        /// Get the list of relationship for the Qualification element
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qeParentId"></param>
        /// <param name="gridOption"></param>
        internal static SmartGridResult<QualificationElementRelationship> GetQualificationElementRelationships(int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
        {
            // Relationships are read for the element given as qeParentId and paged through
            // gridOption.
            return QualificationElement.GetQualificationElementRelationships(awardingOrganisationCentreId, qeParentId, gridOption);
        }

        /// <summary>
        /// Get the list of Learner identifiers for the Qualification element
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qeParentId"></param>
        /// <param name="gridOption"></param>
        internal static SmartGridResult<QualificationElementLearnerIdentifier> GetQELearnerIdentifiers(int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
        {
            // Learner identifiers use the same keys as the relationship query.
            return QualificationElement.GetQELearnerIdentifiers(awardingOrganisationCentreId, qeParentId, gridOption);
        }

        /// <summary>
        /// Get the list of Preferences for the Qualification element
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qeParentId"></param>
        /// <param name="gridOption"></param>
        internal static SmartGridResult<QualificationElementPreference> GetQEPreferences(int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
        {
            // Preferences use the same keys as the relationship query.
            return QualificationElement.GetQEPreferences(awardingOrganisationCentreId, qeParentId, gridOption);
        }

        /// <summary>
        /// Get the list of assessmentMaterials for the Qualification element and Q.E Availability Id
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qeParentId"></param>
        /// <param name="qeAvailabilityId"></param>
        /// <param name="gridOption"></param>
        internal static SmartGridResult<QualificationElementAssessmentMaterial> GetQualificationElementAssessmentMaterials(int awardingOrganisationCentreId, int qeParentId, int qeAvailabilityId, SmartGridProperties gridOption)
        {
            // Assessment materials need a third key, the availability id, on top of the parent
            // element.
            return QualificationElement.GetQualificationElementAssessmentMaterials(awardingOrganisationCentreId, qeParentId, qeAvailabilityId, gridOption);
        }

        /// <summary>
        /// Get the type of qualification by name and awarding organization center id
        /// <param name="qualificationElementType"></param>
        /// <param name="awardingOrganisationCentreId"></param>
        /// </summary>
        internal static List<SelectListItem> GetQualificationTypeByQualificationElementType(string qualificationElementType, int awardingOrganisationCentreId)
        {
            // The result always holds the All item with an empty Value, whatever the element type
            // is.
            List<SelectListItem> result = new List<SelectListItem>();
            // Only the Scheme display name loads real qualification types. The string equality is
            // ordinal and case-sensitive, so any other text, or the same name in different casing,
            // takes the else branch.
            if (qualificationElementType == QualificationElementType.Scheme.GetDisplayName())
            {
                result.Add(
                  new SelectListItem
                  {
                      Text= Resource.All,
                      Value= ""
                  });

                // Unlike GetProductCatalogueSchemeModel, there is no positive-id check here; the
                // id is passed to the business layer as given.
                var productCatalogueSchemeTypes = ProductCatalogueScheme.GetQualificationTypes(awardingOrganisationCentreId) as List<string>;
                if (productCatalogueSchemeTypes.Any())
                {
                    result.AddRange(productCatalogueSchemeTypes.Select(c => new SelectListItem
                                {
                                    Value = c,
                                    Text = c
                                }));
                }
            }
            else
            {
                // For every type except Scheme, the list contains only the All item.
                result.Add(
                  new SelectListItem
                  {
                      Text = Resource.All,
                      Value = ""
                  });
            }

            return result;
        }

        /// <summary>
        /// Get the Series level by name and awarding organization center id
        /// <param name="qualificationElementType"></param>
        /// <param name="awardingOrganisationCentreId"></param>
        /// </summary>
        internal static List<SelectListItem> GetSeriesLabelByQualificationElementType(string qualificationElementType, int awardingOrganisationCentreId)
        {
            // Holds the series labels of whichever element type is matched below; it stays null
            // when no type matches.
            List<string> seriesList = null;
            List<SelectListItem> result = new List<SelectListItem>();
            // In this list the All item's Value is the All resource text, not the empty string
            // used by the other lists.
            result.Add(
                new SelectListItem
                {
                    Text = Resource.All,
                    Value = Resource.All
                });

            // The business class is chosen by comparing the element type with four display names.
            // Any other name leaves seriesList null, and the result then holds only All.
            if (qualificationElementType == QualificationElementType.Assessable.GetDisplayName())
            {
                seriesList = ProductCatalogueAssessable.GetSeriesLabels(awardingOrganisationCentreId) as List<string>;
            }
            else if (qualificationElementType == QualificationElementType.Award.GetDisplayName())
            {
                seriesList = ProductCatalogueAward.GetSeriesLabels(awardingOrganisationCentreId) as List<string>;
            }
            else if (qualificationElementType == QualificationElementType.LearningUnit.GetDisplayName())
            {
                seriesList = ProductCatalogueLearningUnit.GetSeriesLabels(awardingOrganisationCentreId) as List<string>; ;
            }
            else if (qualificationElementType == QualificationElementType.Scheme.GetDisplayName())
            {
                seriesList = ProductCatalogueScheme.GetSeriesLabels(awardingOrganisationCentreId) as List<string>;
            }
            else
            {
                seriesList = null;
            }

            // The null check covers both an unmatched type and a business result that is not a
            // List<string>.
            if (seriesList != null && seriesList.Any())
            {
                result.AddRange(seriesList.Select(c => new SelectListItem
                {
                    Value = c,
                    Text = c
                }));
            }

            return result;
        }

        /// <summary>
        /// Get the list of grades for the Qualification element
        /// </summary>
        /// <param name="awardingOrganisationCentreId"></param>
        /// <param name="qualificationElementId"></param>
        /// <param name="gridOption"></param>
        internal static SmartGridResult<QualificationElementGrade> GetQEGrades(int awardingOrganisationCentreId, int qualificationElementId, SmartGridProperties gridOption)
        {
            // Grades are returned as paged by gridOption, keyed by centre and element id.
            return QualificationElement.GetQEGrades(awardingOrganisationCentreId, qualificationElementId, gridOption);
        }
        #endregion Internal Methods

        #region IDisposable implementation

        /// <summary>
        /// Standard dispose pattern: the managed cleanup runs through Dispose(true), and
        /// SuppressFinalize stops a finalizer from running the cleanup again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtual so derived classes can add their own cleanup. The disposed flag makes repeated
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // This only drops the reference to the wrapper; the ModelState itself belongs
                    // to the controller and is left as it is.
                    ValidationDictionary = null;

                }
                disposed = true;
            }
        }

        #endregion IDisposable implementation
    }
}
