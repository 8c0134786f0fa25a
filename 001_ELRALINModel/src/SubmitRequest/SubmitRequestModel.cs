using ELRALIN.Resources;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ELRALIN.Model.SubmitRequest
{
    /// <summary>
    /// Submit Request Model
    /// </summary>
    public class SubmitRequestModel
    {
        #region Fields
        /// <summary>
        /// Gets or sets the selected centre id.
        /// </summary>
        /// <value>
        /// The selected centre id.
        /// </value>
        [Display(ResourceType = typeof(Resource), Name = "SubmitELRALINRequestCentre")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public string SelectedCentreId
        {
            // Holds the value of the selected centre list item. An empty selection fails Required.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the awarding organisation list.
        /// </summary>
        /// <value>
        /// The awarding organisation list.
        /// </value>
        public IReadOnlyList<SelectListItem> AwardingOrganisationList
        {
            // Not posted back by the form, so it must be rebuilt whenever the view is redisplayed.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the selected awarding organisation id.
        /// </summary>
        /// <value>
        /// The selected awarding organisation id.
        /// </value>
        [Display(ResourceType = typeof(Resource), Name = "SubmitELRALINRequestAwardingOrganisation")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public string SelectedAwardingOrganisationId
        {
            // Holds the value of the selected awarding organisation item. Required rejects an
            // empty selection, using the shared resource message.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets list of Centres.
        /// </summary>
        /// <value>
        /// List of Centres.
        /// </value>
        public IReadOnlyList<SelectListItem> CentreList
        {
            // Like the awarding organisation list, this is display data only and is not validated
            // or bound on post.
            get;
            set;
        }

        #endregion
    }
}
