/*
 * View model for filtering a pathway catalogue. Three read-only SelectListItem lists feed
 * drop-downs, and each Selected property receives the chosen value as a string.
 */
using System.Web.Mvc;
using ELRALIN.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ELRALIN.Model
{
    [Serializable]
    public class ProductCataloguePathwayModel
    {
        public IReadOnlyList<SelectListItem> QualificationTypeList { get; set; }

        public IReadOnlyList<SelectListItem> SeriesList { get; set; }

        public IReadOnlyList<SelectListItem> QETypeList { get; set; }

        /// <summary>
        /// Display names are resolved by key, so "QaulificationType" and "QaulificationElementType"
        /// must match the resource entries exactly as spelled here.
        /// </summary>
        [Display(ResourceType = typeof(Resource), Name = "QaulificationType")]
        public string SelectedQualificationType { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "SeriesLabel")]
        public string SelectedSeries { get; set; }

        [Display(ResourceType = typeof(Resource), Name = "QaulificationElementType")]
        public string SelectedQEType { get; set; }
    }
}
