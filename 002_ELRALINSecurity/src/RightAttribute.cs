using System;
using System.Collections.Generic;
using System.Security;
using System.Web.Mvc;
using ELRALIN.Global;
using ELRALIN.Session;

namespace ELRALIN.Security
{
    /// <summary>
    /// grant rights attribute class
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RightAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// initializes rights attribute from role(s)
        /// </summary>
        /// <param name="values"></param>
        public RightAttribute(params ELRALINRole[] values)
        {
            // with no arguments the list is empty, HasRight then always fails and every call to
            // the action is refused.
            AccessibleRoles = values;
        }

        /// <summary>
        /// ELRALIN roles collection
        /// </summary>
        public IEnumerable<ELRALINRole> Values
        {
            get { return AccessibleRoles; }
        }
        /// <summary>
        /// allowed roles
        /// </summary>
        public IEnumerable<ELRALINRole> AccessibleRoles { get; set; }

        /// <summary>
        /// called when action is executing
        /// </summary>
        /// <param name="filterContext">http controller content</param>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext == null)
            {
                throw new ArgumentNullException("filterContext");
            }
            // the role check runs before the action body; failing it throws instead of returning a
            // result, so handling rests on the error pipeline.
            if (!RolesAndRightsHelper.HasRight(AccessibleRoles))
            {
                throw new SecurityException("Right(s) are not available to user/role");
            }
        }

    }
}
