/*
 * MVC view model holding a read-only list of series options and the selected series. Its label
 * comes from the SeriesLabel resource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using ELRALIN.Resources;

namespace ELRALIN.Model
{
    [Serializable]
    public class ProductCatalogueAssessableModel
    {
        public IReadOnlyList<SelectListItem> SeriesList { get; set; }

        [Display(Name = "SeriesLabel", ResourceType = typeof(Resource))]
        public string SelectedSeries { get; set; }
    }
}
