/*
 * Drives the product catalogue screen. Index renders the page with an initial model and the
 * relative address of the pathway tree endpoint; the other actions are endpoints that return
 * partial views or JSON lists. Nearly every action is limited to the same three roles by Right and
 * passes its request values to ProductCatalogueHelper, which does the real lookups. Several list
 * actions turn the localised "All" text into null before calling the helper. Some selection-list
 * actions also require a school id in the session cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Web.Mvc;
using System.Web.SessionState;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Session;
using ELRALIN.Web.Application.Helpers;

namespace ELRALIN.Web.Application.Controllers
{
	/// <summary>
	/// With read-only session state, actions can read SessionCache values such as SchoolId but
	/// cannot keep session changes. ASP.NET does not take the exclusive per-session lock for such
	/// requests, so several requests from one browser can run at the same time.
	/// </summary>
	[SessionState(SessionStateBehavior.ReadOnly)]
	[ScreenLevelAttribute(ScreenLevelType.Second)]
	public class CatalogueController : BaseController
	{
		public CatalogueController()
		{
			// FirstLevelNavigation is inherited from BaseController; setting it here gives every
			// action of this controller the catalogue navigation entry.
			FirstLevelNavigation = Resource.Catalogue;
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public ActionResult Index()
		{
			ViewBag.Title = Resource.ViewProductCatalogue;
			// Storing an empty string means the view always receives a non-null tab value.
			ViewBag.SelectdTab = string.Empty;
			string url = "{0}";

			// The "{0}" template takes the generated action path as its only argument. For
			// example, "/Catalogue/GetPathwayTreeData" becomes a relative Uri with that same path,
			// which the view can use to request tree nodes.
			ViewBag.TreeURL = new Uri(url.InvariantFormat(Url.Action("GetPathwayTreeData", "Catalogue")), UriKind.Relative);

			// The initial model comes entirely from the helper; the action adds nothing to it
			// beyond the ViewBag values above.
			ProductCatalogueModel model = ProductCatalogueHelper.GetProductCatalogueModel();

			return View(model);
		}

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[HttpPost]
		public JsonResult CheckProductCatalogueExists(int awardingOrganisationCentreId, string awardingOrganisationText, string centreText)
		{
			// The helper returns an id, and any value of zero or below is treated as "no catalogue
			// found".
			int ipro_cat_id = ProductCatalogueHelper.CheckProductCatalogueExists(awardingOrganisationCentreId);

			// A failure is reported only when no catalogue was found and centreText is not blank.
			// With blank centreText, success is returned even when the id is zero. The centre name
			// is cut at the first " (", so "Example Centre (123)" becomes "Example Centre"; text
			// with no " (" is kept whole and trimmed.
			if (ipro_cat_id <= 0 && !string.IsNullOrWhiteSpace(centreText))
				return Json(new { success = false, message = string.Format(System.Globalization.CultureInfo.InvariantCulture, Resource.CatalogueNotExistForAOandCentre, centreText.Split(new string[] { " (" }, StringSplitOptions.None)[0].Trim(), awardingOrganisationText) });
			else
				return Json(new { success = true, ribbon = awardingOrganisationCentreId });

		}



		/// <summary> Productcatalogue </summary>
		public ActionResult ProductCatalogue()
		{
			// Unlike the other actions, this one has no Right, Screen or HttpPost attribute. It
			// renders its default view without a model.
			return View();
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[HttpPost]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public PartialViewResult ProductCatalogueSchemes(int parameter)
		{
			// The scheme, award, learning unit and assessable partial actions share one shape. The
			// int parameter goes unchanged to the matching helper builder, and the result is
			// rendered by the partial view named after the action.
			ProductCatalogueSchemeModel model = ProductCatalogueHelper.GetProductCatalogueSchemeModel(parameter);
			return PartialView("ProductCatalogueSchemes", model);
		}

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		public PartialViewResult ProductCatalogueAwards(int parameter)
		{
			ProductCatalogueAwardModel model = ProductCatalogueHelper.GetProductCatalogueAwardModel(parameter);
			return PartialView("ProductCatalogueAwards", model);
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[HttpPost]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public PartialViewResult ProductCatalogueLearningUnits(int parameter)
		{
			ProductCatalogueLearningUnitModel model = ProductCatalogueHelper.GetProductCatalogueLearningUnitModel(parameter);
			return PartialView("ProductCatalogueLearningUnits", model);
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[HttpPost]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public PartialViewResult ProductCatalogueAssessables(int parameter)
		{
			ProductCatalogueAssessableModel model = ProductCatalogueHelper.GetProductCatalogueAssessableModel(parameter);
			return PartialView("ProductCatalogueAssessables", model);
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[HttpPost]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public PartialViewResult ProductCataloguePathway(int awardingOrganisationCentreId)
		{
			// The pathway partial is keyed by awardingOrganisationCentreId rather than by a
			// generic parameter.
			ProductCataloguePathwayModel model = ProductCatalogueHelper.GetProductCataloguePathwayModel(awardingOrganisationCentreId);
			return PartialView("ProductCataloguePathway", model);
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[HttpPost]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public JsonResult GetSchemeList(int awardingOrganisationCentreId, string qualificationType, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
		{
			// The seriesLabel value is passed through as posted. This list does not apply the
			// "All"-to-null step that the award, learning unit, assessable and pathway lists use.
			return Json(ProductCatalogueHelper.GetSchemes(awardingOrganisationCentreId, qualificationType, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption));
		}

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		public JsonResult SelectAwardingOrganisationList(string centreId)
		{
			// A request whose session has no school id fails with a SecurityException before the
			// helper runs. The error is left to the MVC pipeline to turn into a response.
			if (!SessionCache.SchoolId.HasValue)
			{
				throw new SecurityException();
			}

			List<SelectListItem> list = ProductCatalogueHelper.GetAwardingOrganisationsHeavingProductCatalogueByCentreId(centreId);

			// Json is called without JsonRequestBehavior.AllowGet, so MVC serves this result only
			// to non-GET requests, even though the action has no HttpPost attribute.
			return Json(list);
		}

		[HttpPost]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		public JsonResult GetAwardList(int awardingOrganisationCentreId, string seriesLabel, string awardType, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
		{
			// The comparison is an exact, case-sensitive match against the localised resource
			// text. Only that exact display value is replaced with null before reaching the
			// helper.
			if (seriesLabel == Resource.All) seriesLabel = null;
			return Json(ProductCatalogueHelper.GetAwards(awardingOrganisationCentreId, seriesLabel, awardType, searchTextValue, searchPCDetailsForColumn, gridOption));
		}

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		public JsonResult GetLearningUnitList(int awardingOrganisationCentreId, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
		{
			// This uses the same "All" handling as GetAwardList: the exact resource text becomes
			// null, and any other label is passed on as is.
			if (seriesLabel == Resource.All)
				seriesLabel = null;
			return Json(ProductCatalogueHelper.GetLearningUnits(awardingOrganisationCentreId, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption));
		}

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		public JsonResult GetAssessableList(int awardingOrganisationCentreId, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
		{
			// This uses the same "All" normalisation as the award and learning unit lists.
			if (seriesLabel == Resource.All)
				seriesLabel = null;
			return Json(ProductCatalogueHelper.GetAssessables(awardingOrganisationCentreId, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption));
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[HttpPost]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public JsonResult GetPathwayTreeData(int awardingOrganisationCentreId, string qualificationElementId)
		{
			IEnumerable<TreeModel> result = ProductCatalogueHelper.GetPathwayNodes(awardingOrganisationCentreId, qualificationElementId);

			// ToArray enumerates the helper's sequence here, inside the action, so any deferred
			// work or failure happens before serialisation. The client receives a plain JSON
			// array.
			return Json(result.ToArray());
		}

		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public JsonResult GetRootNode(int awardingOrganisationCentreId, int qualificationElementId)
		{
			var result = ProductCatalogueHelper.GetRootNode(awardingOrganisationCentreId, qualificationElementId);
			// GetRootNode is also converted to an array, so it returns a JSON array even though
			// the action asks for a single root.
			return Json(result.ToArray());
		}

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[HttpPost]
		public JsonResult GetQERelationshipList(int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
		{
			// The relationship, learner identifier and preference actions share the same inputs:
			// the centre id, the parent element id and the grid options bound from the request.
			// Each forwards these values unchanged and returns the helper's result as JSON.
			return Json(ProductCatalogueHelper.GetQualificationElementRelationships(awardingOrganisationCentreId, qeParentId, gridOption));
		}

		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public JsonResult GetQELearnerIdentifierList(int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
		{
			return Json(ProductCatalogueHelper.GetQELearnerIdentifiers(awardingOrganisationCentreId, qeParentId, gridOption));
		}

		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public JsonResult GetQEPreferenceList(int awardingOrganisationCentreId, int qeParentId, SmartGridProperties gridOption)
		{
			return Json(ProductCatalogueHelper.GetQEPreferences(awardingOrganisationCentreId, qeParentId, gridOption));
		}

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		public JsonResult GetQEAvailability(int qualificationElementId, int awardingOrganisationCentreId, string seriesLabel, SmartGridProperties gridOption)
		{
			// The argument order starts with qualificationElementId, unlike most actions here,
			// which start with the centre id. The seriesLabel value is not normalised for "All" in
			// this action.
			return Json(ProductCatalogueHelper.GetQEAvailability(qualificationElementId, awardingOrganisationCentreId, seriesLabel, gridOption));
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		public JsonResult GetQEAvailabilityKeyEvent(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
		{
			// The key event, maximum marks, grade boundary and fee actions all take the same
			// element, centre and availability ids. They differ only in which helper method builds
			// the grid data.
			return Json(ProductCatalogueHelper.GetQEAvailabilityKeyEvent(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption));
		}

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		public JsonResult GetQEMaximumMarks(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
		{
			return Json(ProductCatalogueHelper.GetQEMaximumMarks(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption));
		}

		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public JsonResult GetQEGradeBoundary(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
		{
			return Json(ProductCatalogueHelper.GetQEGradeBoundary(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption));
		}

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[HttpPost]
		public JsonResult GetQEAvailabilityKeyEventFee(int qualificationElementId, int awardingOrganisationCentreId, int availabilityId, SmartGridProperties gridOption)
		{
			return Json(ProductCatalogueHelper.GetQEAvailabilityKeyEventFee(qualificationElementId, awardingOrganisationCentreId, availabilityId, gridOption));
		}

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[HttpPost]
		public JsonResult GetQEAssessmentMaterialList(int awardingOrganisationCentreId, int qeParentId, int qeAvailabilityId, SmartGridProperties gridOption)
		{
			// The assessment material list is narrowed by an availability id as well as the parent
			// element. All three ids go to the helper unchanged.
			return Json(ProductCatalogueHelper.GetQualificationElementAssessmentMaterials(awardingOrganisationCentreId, qeParentId, qeAvailabilityId, gridOption));
		}

		

		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		public JsonResult GetQualificationTypeByQualificationElementType(string qualificationElementType, int awardingOrganisationCentreId)
		{
			// This has the same session guard as SelectAwardingOrganisationList: without a school
			// id in SessionCache, no qualification types are looked up.
			if (!SessionCache.SchoolId.HasValue)
			{
				throw new SecurityException();
			}

			List<SelectListItem> list = ProductCatalogueHelper.GetQualificationTypeByQualificationElementType(qualificationElementType, awardingOrganisationCentreId);

			return Json(list);
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public JsonResult GetSeriesLabelByQualificationElementType(string qualificationElementType, int awardingOrganisationCentreId)
		{
			// This is the same school id guard; series labels are only returned when the session
			// holds a school.
			if (!SessionCache.SchoolId.HasValue)
			{
				throw new SecurityException();
			}

			List<SelectListItem> list = ProductCatalogueHelper.GetSeriesLabelByQualificationElementType(qualificationElementType, awardingOrganisationCentreId);

			return Json(list);
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public JsonResult GetQEForPathway(int awardingOrganisationCentreId, string seriesLabel, string searchTextValue, string searchPCDetailsForColumn, SmartGridProperties gridOption)
		{
			// A zero centre id returns null. MVC turns a null ActionResult into an empty response,
			// so the client gets no JSON body and the helper is never called.
			if (awardingOrganisationCentreId == 0)
			{
				return null;
			}
			if (seriesLabel == Resource.All)
				seriesLabel = null;
			return Json(ProductCatalogueHelper.GetPathways(awardingOrganisationCentreId, seriesLabel, searchTextValue, searchPCDetailsForColumn, gridOption));
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		public PartialViewResult DisplaySchemeGeneralDetails(Scheme scheme)
		{
			// The scheme arrives by model binding from the posted fields and is rendered directly;
			// no helper lookup or validation happens here. The award, learning unit, assessable
			// and pathway detail actions below follow the same pattern.
			return PartialView("SchemeGeneralDetails", scheme);
		}

		/// <summary>
		/// DisplayAwardGeneralDetails
		/// </summary>
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		public PartialViewResult DisplayAwardGeneralDetails(Award award)
		{
			return PartialView("AwardGeneralDetails", award);
		}

		/// <summary>
		/// DisplayLearningUnitGeneralDetails
		/// </summary>
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		public PartialViewResult DisplayLearningUnitGeneralDetails(LearningUnit learningUnit)
		{
			return PartialView("LearningUnitGeneralDetails", learningUnit);
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		public PartialViewResult DisplayAssessableGeneralDetails(Assessable assessable)
		{
			return PartialView("AssessableGeneralDetails", assessable);
		}

		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		[HttpPost]
		public PartialViewResult DisplayPathwayGeneralDetails(Pathway pathway)
		{
			return PartialView("PathwayGeneralDetails", pathway);
		}

		[HttpPost]
		[Right(ELRALINRole.SuperUser, ELRALINRole.SchoolAdministrator, ELRALINRole.ExamOfficer)]
		[ScreenAttribute(ScreenType.ProductCatalogue)]
		public JsonResult GetQEGradeRangeList(int awardingOrganisationCentreId, int qualificationElementId, SmartGridProperties gridOption)
		{
			// Grade ranges are keyed by the centre id and a single qualification element id, with
			// grid options forwarded unchanged to the helper.
			return Json(ProductCatalogueHelper.GetQEGrades(awardingOrganisationCentreId, qualificationElementId, gridOption));
		}
	}
}
