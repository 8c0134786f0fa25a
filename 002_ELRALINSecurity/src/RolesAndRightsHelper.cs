using System.Collections.Generic;
using System.Linq;
using ELRALIN.Global;
using ELRALIN.Session;

namespace ELRALIN.Security
{
    /// <summary>
    /// helper class for roles and rights
    /// </summary>
    public static class RolesAndRightsHelper
    {
        /// <summary>
        /// checks if user has right(s) by role
        /// </summary>
        /// <param name="roles">ELRALIN roles</param>
        /// <returns>has right(true) else(false)</returns>
        public static bool HasRight(IEnumerable<ELRALINRole> roles)
        {
            // the session role id is cast without checking, so an id outside the enum simply
            // matches none of the roles.
            var currentRole = (ELRALINRole)SessionCache.RoleId;
            // true only when the current role is one of the given roles; a null roles collection
            // makes Any throw.
            if (roles.Any(r => r.Equals(currentRole)))
            {
                return true;
            }
            return false;
        }
    }
}
