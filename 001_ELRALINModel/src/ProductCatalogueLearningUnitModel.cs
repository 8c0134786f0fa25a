/*
 * View model that holds the read-only SelectListItem series choices for a drop-down and the chosen
 * series value, labelled by the Resource key SeriesLabel.
 */
using System.Web.Mvc;
using ELRALIN.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ELRALIN.Model
{
    [Serializable]
    public class ProductCatalogueLearningUnitModel
    {
        public IReadOnlyList<SelectListItem> SeriesList { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "SeriesLabel")]
        public string SelectedSeries { get; set; }
    }
}
