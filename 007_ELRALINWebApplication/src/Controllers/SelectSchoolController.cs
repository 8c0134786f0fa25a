using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using ELRALIN.Component;
using ELRALIN.Global;
using ELRALIN.Model;
using ELRALIN.Resources;
using ELRALIN.Security;
using ELRALIN.Session;
using ELRALIN.Web.Application.Helpers;

namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    /// The super user picks the school to work on; the school-level screens then open for it.
    /// </summary>
    [ScreenLevel(ScreenLevelType.SuperUser)]
    [System.Web.Mvc.Authorize]
    public class SelectSchoolController : BaseController
    {
        public SelectSchoolController()
        {
            this.FirstLevelNavigation = Resource.SystemConfig;
        }

        /// <summary>
        /// The school list screen.
        /// </summary>
        [Right(ELRALINRole.SuperUser)]
        [Screen(ScreenType.SelectSchool)]
        public ActionResult Index()
        {
            ViewBag.Title = Resource.SelectSchool;
            return this.View();
        }

        /// <summary>
        /// The schools for the grid.
        /// </summary>
        [HttpPost]
        [Right(ELRALINRole.SuperUser)]
        [Screen(ScreenType.SelectSchool)]
        public ActionResult GetSchools(SmartGridProperties gridOption)
        {
            using (SchoolHelper schoolHelper = new SchoolHelper(this))
            {
                return this.Json(schoolHelper.GetSchools(gridOption));
            }
        }

        /// <summary>
        /// Makes the chosen school the session's school.
        /// </summary>
        [HttpPost]
        [Right(ELRALINRole.SuperUser)]
        [Screen(ScreenType.SelectSchool)]
        public ActionResult Select(int schoolId)
        {
            ELRALINSchool school;
            using (SchoolHelper schoolHelper = new SchoolHelper(this))
            {
                // The school is read back through the school list, so only an existing school is taken.
                SmartGridProperties gridOption = new SmartGridProperties
                {
                    Page = 1,
                    PageSize = 1,
                    Filter = new GridFilter { Field = "ELRALINSchoolId", Operator = "eq", Value = schoolId.ToString(CultureInfo.InvariantCulture) }
                };
                school = schoolHelper.GetSchools(gridOption).SmartGridData.FirstOrDefault();
            }

            if (school != null)
            {
                SessionCache.SchoolId = school.ELRALINSchoolId;
                SessionCache.SchoolName = school.EstablishmentName;
            }

            return this.Json(new JsonResponse<bool>(school != null));
        }
    }
}
