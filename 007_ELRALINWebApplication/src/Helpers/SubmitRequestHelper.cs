/*
 * Builds the centre drop-down, resolves the awarding organisations for a chosen centre, saves a
 * submit request and pages the request list, all for the school in SessionCache. The drop-down
 * packs two ids into each option value as "CentreId,AwardingOrganisationCentreId".
 * SelectAwardingOrganisationCenterList splits that value back apart, so the two methods must keep
 * the same format. Only GetRequestList checks the wrapped ModelState; the static methods work
 * without an instance. Each method reads SchoolId.Value, which throws when no school is in
 * session.
 */
using ELRALIN.Business;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
using ELRALIN.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Globalization;

namespace ELRALIN.Web.Application.Helpers
{
    public class SubmitRequestHelper : IDisposable
    {
        #region Properties
        protected IValidation ValidationDictionary { get; set; }
        private bool disposed = false;


        #endregion
        #region Constructor
        /// <summary>
        /// A null controller throws, so GetRequestList always has a wrapper to check before
        /// Dispose.
        /// </summary>
        public SubmitRequestHelper(BaseController controller)
        {
            if (controller != null)
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
            else
                throw new System.ArgumentNullException("controller");
        }
        #endregion

        #region Start Methods
        #region Select Methods
        //get centre data for drop down list
        internal static IList<SelectListItem> SelectCenterList()
        {
            // The cast needs the business call to return a List<Centre>; any other IList type
            // throws InvalidCastException.
            List<Centre> Details = (List<Centre>)Centres.SelectCentresBySchoolIdLinkedAwardingOrganization(ELRALIN.Session.SessionCache.SchoolId.Value);
            List<SelectListItem> Items = new List<SelectListItem>();
            // The first option has an empty value; posted back, it makes
            // SelectAwardingOrganisationCenterList return an empty list.
            Items.Add(new SelectListItem { Text = Resource.Select, Value = "" });
            Items.AddRange(Details.Select(c => new SelectListItem
            {
                Value = Convert.ToString(c.CentreId + "," + c.AwardingOrganisationCentreId, System.Globalization.CultureInfo.InvariantCulture),
                Text = c.CentreNumber,
            }));
            return Items;
        }

        internal static IList<Model.Ping.PingAwardingOrganizationModel> SelectAwardingOrganisationCenterList(string centreId)
        {
            List<Model.Ping.PingAwardingOrganizationModel> Details = new List<Model.Ping.PingAwardingOrganizationModel>();
            // A null or empty value skips the lookup and returns an empty list.
            if (string.IsNullOrEmpty(centreId)==false)
            {
                // Expects exactly one comma. A value with no comma throws
                // IndexOutOfRangeException, and non-digits throw FormatException. The first part
                // is the CentreId.
                int parsedCentreId = Convert.ToInt32(centreId.Split(',')[0], CultureInfo.InvariantCulture);
                // The second part is the AwardingOrganisationCentreId: "12,34" gives 12 here and
                // 12 above.
                int awardingOrganisationCentreId = Convert.ToInt32(centreId.Split(',')[1], CultureInfo.InvariantCulture);
                Details = (List<Model.Ping.PingAwardingOrganizationModel>)AwardingOrganisations.SelectAwardingOrganisationsByCentreId(SessionCache.SchoolId.Value, parsedCentreId, awardingOrganisationCentreId);
            }
            else
            {
                Details =new List<Model.Ping.PingAwardingOrganizationModel>();
            }
            return Details;
        }

        #endregion
        #region Insert Methods

        /// <summary>
        /// Static and unchecked by ModelState; it always stores the fixed
        /// Resource.SubmitRequestSave text as feedback.
        /// </summary>
        internal static void SubmitRequestSave(int awardingOrganisationCentreId)
        {
            ELRALINRequests.InsertELRALINRequest(new Model.SubmitRequest.ELRALINRequestSubmit
            {
                ELRALINSchoolId = SessionCache.SchoolId.Value, 
                AwardingOrganisationCentreId = awardingOrganisationCentreId,
                Feedback = Resource.SubmitRequestSave
            });
        }
        #endregion
        #region Update Methods
        #endregion
        #region Other Methods
        internal SmartGridResult<Model.SubmitRequest.ELRALINRequestSubmitGridModel> GetRequestList(SmartGridProperties gridOption)
        {
            if (ValidationDictionary.IsValid)
                return ELRALINRequests.GetRequestList(SessionCache.SchoolId.Value, gridOption);

            // An invalid ModelState gives an empty grid with a total of 0, not an exception.
            return new SmartGridResult<Model.SubmitRequest.ELRALINRequestSubmitGridModel>(Enumerable.Empty<Model.SubmitRequest.ELRALINRequestSubmitGridModel>().AsQueryable(), 0);
        }

        #endregion
        #endregion
        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                if (disposing) { this.ValidationDictionary = null; }
            }
            this.disposed = true;
        }
        #endregion
    }
}
