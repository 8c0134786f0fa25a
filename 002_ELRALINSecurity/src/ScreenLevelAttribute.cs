/*
 * A filter that marks an action or controller as a System or School screen. Before the action
 * runs, a School screen requires a positive SchoolId in session and otherwise throws
 * SecurityException. The level is then stored in the request's Items under a fixed key.
 * CurrentScreenLevel reads it back later in the same request and returns System when nothing was
 * stored.
 */
using System;
using System.Security;
using System.Web;
using System.Web.Mvc;
using ELRALIN.Global;
using ELRALIN.Session;

namespace ELRALIN.Security
{
    /// <summary>
    /// screen level attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ScreenLevelAttribute : ActionFilterAttribute
    {

        /// <summary>
        /// current screen level type
        /// </summary>
        public ScreenLevelType ScreenLevel
        {
            get { return _currentScreenLevel; }
        }

        /// <summary>
        /// Defaults to System, but the only constructor always overwrites it.
        /// </summary>
        private ScreenLevelType _currentScreenLevel = ScreenLevelType.System;

        public ScreenLevelAttribute(ScreenLevelType screenLevel)
        {
            _currentScreenLevel = screenLevel;
        }

        /// <summary>
        /// Items key shared by OnActionExecuting and CurrentScreenLevel; both must use the same key
        /// for the stored level to be found.
        /// </summary>
        private const string ScreenLevelKey = "ELRALINScreenLevel";

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext == null)
            {
                throw new ArgumentNullException("filterContext");
            }
            // System-level screens skip this check. School-level screens need a positive SchoolId,
            // the same test as SchoolLevelUser in PopulateMenuHelper.
            if (ScreenLevel == ScreenLevelType.School)
            {
                if (!SessionCache.SchoolId.HasValue
                    || (SessionCache.SchoolId.Value <= 0))
                {
                    //No (Invalid) SchoolId in Session ...
                    throw new SecurityException();
                }
            }
            if (HttpContext.Current != null && HttpContext.Current.Items != null)
            {
                // the indexer replaces any level already stored by an earlier instance of this
                // filter in the same request.
                HttpContext.Current.Items[ScreenLevelKey] = ScreenLevel;
            }
        }

        public static ScreenLevelType CurrentScreenLevel
        {
            get
            {
                ScreenLevelType type = ScreenLevelType.System;
                if (HttpContext.Current.Items != null &&
                     HttpContext.Current.Items.Contains(ScreenLevelKey) &&
                     HttpContext.Current.Items[ScreenLevelKey] != null)
                {
                    type = (ScreenLevelType)HttpContext.Current.Items[ScreenLevelKey];
                }
                return type;
            }
        }
    }
}
