/*
 * MVC view model holding read-only option lists for series and award type, plus the selected value
 * of each. Labels come from Resource, and neither selection is marked Required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using ELRALIN.Resources;

namespace ELRALIN.Model
{
    [Serializable]
    public class ProductCatalogueAwardModel
    {
        public IReadOnlyList<SelectListItem> SeriesList { get; set; }

        [Display(Name = "SeriesLabel", ResourceType = typeof(Resource))]
        public string SelectedSeries { get; set; }

        public IReadOnlyList<SelectListItem> AwardTypeList { get; set; }

       [Display(Name="AwardTypeLabel",ResourceType=typeof(Resource))]
        public string SelectedAwardType { get; set; }
    }
}
