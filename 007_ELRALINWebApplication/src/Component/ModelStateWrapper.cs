using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ELRALIN.Global;

namespace ELRALIN.Component
{
    /// <summary>
    /// Lets the business layer add errors to the controller's ModelState.
    /// </summary>
    public class ModelStateWrapper : IValidation
    {
        private readonly ModelStateDictionary modelState;

        public ModelStateWrapper(ModelStateDictionary modelState)
        {
            this.modelState = modelState;
        }

        public bool IsValid
        {
            get { return modelState.IsValid; }
        }

        public void AddError(string key, string errorMessage)
        {
            modelState.AddModelError(key, errorMessage);
        }

        /// <summary>
        /// The errors of each ModelState entry, for the page scripts (Id is the element id).
        /// </summary>
        public IEnumerable<ErrorData> GetErrorList()
        {
            return modelState.Where(entry => entry.Value.Errors.Count > 0)
                .Select(entry => new ErrorData
                {
                    Property = entry.Key,
                    Id = HtmlHelper.GenerateIdFromName(entry.Key),
                    ErrorMessages = entry.Value.Errors.Select(error => string.IsNullOrEmpty(error.ErrorMessage) && error.Exception != null ? error.Exception.Message : error.ErrorMessage).ToList()
                }).ToList();
        }
    }
}
