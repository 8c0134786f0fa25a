using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Web.Mvc;
using ELRALIN.Resources;


namespace ELRALIN.Model
{
    /// <summary>
    /// Incoming Sequence Number class
    /// </summary>
    public class IncomingSequenceNumber
    {
        /// <summary>
        /// Gets or sets the centre list.
        /// </summary>
        /// <value>
        /// The centre list.
        /// </value>
        public IReadOnlyList<SelectListItem> CentreList { get; set; }
        
        /// <summary>
        /// Gets or sets the selected centre identifier.
        /// </summary>
        /// <value>
        /// The selected centre identifier.
        /// </value>
        [Display(Name = "EditSequenceELRALINRequestCentre"
            , ResourceType = typeof(Resource))]
        [Required(ErrorMessageResourceName = "RequiredField"
            , ErrorMessageResourceType = typeof(Resource))]
        public string SelectedCentreId { get; set; }
        
        /// <summary>
        /// Gets or sets the awarding organisation list.
        /// </summary>
        /// <value>
        /// The awarding organisation list.
        /// </value>
        public IReadOnlyList<SelectListItem> AwardingOrganisationList { get; set; }
        
        /// <summary>
        /// Gets or sets the selected awarding organisation identifier.
        /// </summary>
        /// <value>
        /// The selected awarding organisation identifier.
        /// </value>
        [Required(ErrorMessageResourceName = "RequiredField"
            , ErrorMessageResourceType = typeof(Resource))]
        [Display(Name = "EditSequenceAwardingOrganisation"
            , ResourceType = typeof(Resource))]
        public string SelectedAwardingOrganisationId { get; set; }
        
        /// <summary>
        /// Gets or sets the reset sequence number.
        /// </summary>
        /// <value>
        /// The reset sequence number.
        /// </value>
        [Required(ErrorMessageResourceName = "RequiredField"
            , ErrorMessageResourceType = typeof(Resource))]
        [RegularExpression("^\\d+$", ErrorMessage = ""
            , ErrorMessageResourceName = "ResetSequenceNumberNumeric"
            , ErrorMessageResourceType = typeof(Resource))]
        [Range(typeof(long),"1","4294967295")]
        [Display(Name = "ResetSequenceNumberTitle"
            , ResourceType = typeof(Resource))]
        public long ResetSequenceNumber { get; set; }
        
        /// <summary>
        /// Gets or sets the expected sequence number.
        /// </summary>
        /// <value>
        /// The expected sequence number.
        /// </value>
        [Display(Name = "ExpectedSequenceNumberTitle"
            , ResourceType = typeof(Resource))]
        public long ExpectedSequenceNumber { get; set; }
        
        /// <summary>
        /// Gets or sets the pending messages.
        /// </summary>
        /// <value>
        /// The pending messages.
        /// </value>
        [Display(Name = "PendingMessagesTitle"
            , ResourceType = typeof(Resource))]
        [DataType(DataType.MultilineText)]
        public string PendingMessages { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether [ignore pending messages].
        /// </summary>
        /// <value>
        /// <c>true</c> if [ignore pending messages]; otherwise, <c>false</c>.
        /// </value>
        [Display(Name = "IgnorePendingMessagesTitle"
            , ResourceType = typeof(Resource))]
        public bool IgnorePendingMessages { get; set; }
    }
}
