/*
 * Backs a ping test screen: it offers a list of centres and requires one selected centre id, using
 * resource strings for the label and the error message.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ELRALIN.Resources;
using System.Web.Mvc;

namespace ELRALIN.Model.Ping
{
    public class PingModel
    {
        public IReadOnlyList<SelectListItem> CentreList { get; set; }
        [Display(ResourceType = typeof(Resource), Name = "TestPingScreenCentreSelectLable")]
        [Required(ErrorMessageResourceType = typeof(Resource), ErrorMessageResourceName = "RequiredField")]
        public string SelectedCentreId { set; get; }
    }
}
