/*
 * Holds the values posted to save a reset sequence number for one awarding-organisation centre. It
 * repeats the edit form's reset-number rules, so the save also checks the 1 to 4294967295 range.
 */
using ELRALIN.Resources;
using System.ComponentModel.DataAnnotations;

namespace ELRALIN.Model
{
    /// <summary>
    /// EditSequenceModelSave for sequence save
    /// </summary>
    public class EditSequenceModelSave
    {
        #region Fields
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        [Display(ResourceType = typeof(Resource), Name = "EditResetSequenceSequenceNumber")]
        [RegularExpression("^\\d+$", ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "ResetSequenceNumberNumeric", ErrorMessage = "")]
        [Range(typeof(long), "1", "4294967295")]
        public long ResetSequenceNumber { get; set; }

        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public int AwardingOrganisationCentreId { get; set; }

        /// <summary>
        /// Neither this nor AwardingOrganisationNumber has validation attributes, so either may
        /// arrive empty.
        /// </summary>
        public  string CentreNumber { get; set; }

        public string AwardingOrganisationNumber { get; set; }

        #endregion
    }
}
