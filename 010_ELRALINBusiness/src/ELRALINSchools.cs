namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ELRALIN.DataLayer;
    using ELRALIN.Model;
    using ELRALIN.Model.SubmitRequest;

    #region ELRALINSchools

    /// <summary>
    /// ELRALINSchools.
    /// </summary>
    public static class ELRALINSchools
    {
        #region GetSchools

        /// <summary>
        /// Get Schools
        /// </summary>  
        /// <param name="gridOption">Grid option.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when Arguments are null.</exception>
        /// <returns>returns Schools</returns>
        public static SmartGridResult<ELRALINSchool> GetSchools(SmartGridProperties gridOption)
        {
            if (gridOption == null)
            {
                throw new System.ArgumentNullException("gridOption");
            }

            // With no sort given, schools are ordered by LAId ascending.
            if (gridOption.Sort == null || gridOption.Sort.Count() == 0)
            {
                // This writes the default into the caller's gridOption, so the change is visible
                // after the call returns.
                gridOption.Sort = new List<GridSort>() { new GridSort { Field = "LAId", Dir = "asc" } };

            }

            return ELRALIN.DataLayer.ELRALINSchools.GetSchools(gridOption);

        }

        #endregion GetSchools
    }

    #endregion ELRALINSchools
}
