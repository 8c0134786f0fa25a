/*
 * Backs a form that picks a centre and an awarding organisation from drop-down lists and shows the
 * current sequence number beside a new reset value. The selected ids are strings, so they can hold
 * the Value of the chosen SelectListItem.
 */
using ELRALIN.Resources;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ELRALIN.Model
{
    /// <summary>
    /// EditSequenceModel 
    /// </summary>
    public class EditSequenceModel
    {
        #region Fields

        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [Display(ResourceType = typeof(Resource), Name = "EditSequenceELRALINRequestCentre")]
        public string SelectedCentreId { get; set; }
        
        [Display(ResourceType = typeof(Resource), Name = "EditSequenceAwardingOrganisation")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public string SelectedAwardingOrganisationId { get; set; }

        /// <summary>
        /// Accepted values run from 1 to 4294967295, the largest unsigned 32-bit number. So 0 and
        /// 4294967296 are rejected even though both fit in a long, and the digits-only pattern also
        /// rules out a sign.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [Display(ResourceType = typeof(Resource), Name = "EditResetSequenceSequenceNumber")]
        [RegularExpression("^\\d+$", ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "ResetSequenceNumberNumeric", ErrorMessage = "")]
        [Range(typeof(long), "1", "4294967295")]
        public long ResetSequenceNumber { get; set; }

        /// <summary>
        /// It has no validation attributes, so no rule is applied to it when the form is validated.
        /// </summary>
        [Display(ResourceType = typeof(Resource), Name = "EditCurrentSequenceSequenceNumber")]
        public long CurrentSequenceNumber { get; set; }

        public IReadOnlyList<SelectListItem> CentreList
        {
            get;
            set;
        }

        public IReadOnlyList<SelectListItem> AwardingOrganisationList { get; set; }
        #endregion
    }
}
