using ELRALIN.Business;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Session;
using ELRALIN.Resources;
using System;
using System.Linq;

namespace ELRALIN.Web.Application.Helpers
{
    /// <summary>
    /// Lists every school, with no session school filter, unlike the other helpers.
    /// </summary>
    public class SchoolHelper : IDisposable
    {
        #region Properties
        protected IValidation ValidationDictionary { get; set; }
        private bool disposed = false;


        #endregion
        #region Constructor
        public SchoolHelper(BaseController controller)
        {
            if (controller != null)
                ValidationDictionary = new ModelStateWrapper(controller.ModelState);
            else
                throw new System.ArgumentNullException("controller");
        }
        #endregion

        #region Method
        internal SmartGridResult<ELRALINSchool> GetSchools(SmartGridProperties gridOption)
        {
            // Invalid model state gives an empty grid with a total of 0.
            if (ValidationDictionary.IsValid)
                return ELRALINSchools.GetSchools(gridOption);

            return new SmartGridResult<ELRALINSchool>(Enumerable.Empty<ELRALINSchool>().AsQueryable(), 0);
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                if (disposing) { this.ValidationDictionary = null; }
            }
            this.disposed = true;
        }
        #endregion
    }
}
