using System;
using System.Collections.Generic;
using System.Web;
using ELRALIN.Global;

namespace ELRALIN.Session
{
    /// <summary>
    /// Static access point over ASP.NET session state; the private constructor prevents instances.
    /// </summary>
    public sealed class SessionCache
    {
        private SessionCache() { }

        #region SessionCacheEntries

        private static class SessionCacheEntries
        {
            public const string UserID = "UserID";
            public const string UserName = "UserName";
            public const string UserDisplayName = "UserDisplayName";
            public const string RoleId = "RoleId";
            public const string UserRolesUIList = "UserRolesUIList";
            public const string SchoolID = "SchoolID";
            public const string SchoolName = "SchoolName";
            public const string DefaultLicenseKeyUser = "DefaultLicenseKeyUser";
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Get the cache value of the type object.  To get the actual type need to convert the type to actual it will be casting it.
        /// </summary>
        public static object GetValueSessionCache(string cacheKey)
        {
            // Returns null when there is no HTTP context, no session, or no entry for the key.
            object objRetVal = null;

            HttpContext context = HttpContext.Current;
            if (context != null && context.Session != null)
            {
                objRetVal = context.Session[cacheKey];
            }
            return objRetVal;
        }


        /// <summary>
        /// Set the value of the key with passed object as a value
        /// </summary>
        static void SetValueSessionCache(string cacheKey, object value)
        {
            HttpContext context = HttpContext.Current;
            // Writes outside a request or session are silently dropped, so a later read still sees
            // the earlier value or null.
            if (context != null && context.Session != null)
            {
                context.Session[cacheKey] = value;
            }
        }

        #endregion

        #region Cache Value Properties

        /// <summary>
        /// Get and Set User Id
        /// </summary>
        public static Guid UserId
        {
            // Unboxing null to Guid throws, so reading this before a value is set, or with no
            // current session, raises NullReferenceException rather than returning Guid.Empty.
            get { return (Guid)GetValueSessionCache(SessionCacheEntries.UserID); }
            set { SetValueSessionCache(SessionCacheEntries.UserID, value); }
        }

        /// <summary>
        /// Get and Set Default License Key User flag
        /// </summary>
        public static bool DefaultLicenseKeyUser
        {
            // Like UserId, this unboxes directly, so an unset flag or missing session throws
            // instead of reading as false.
            get { return (bool)GetValueSessionCache(SessionCacheEntries.DefaultLicenseKeyUser); }
            set { SetValueSessionCache(SessionCacheEntries.DefaultLicenseKeyUser, value); }
        }

        /// <summary>
        /// Get and Set User Name
        /// </summary>
        public static string UserName
        {
            get { return (string)GetValueSessionCache(SessionCacheEntries.UserName); }
            set { SetValueSessionCache(SessionCacheEntries.UserName, value); }
        }

        /// <summary>
        /// Get and Set User Display Name
        /// </summary>
        public static string UserDisplayName
        {
            get { return (string)GetValueSessionCache(SessionCacheEntries.UserDisplayName); }
            set { SetValueSessionCache(SessionCacheEntries.UserDisplayName, value); }
        }

        /// <summary>
        /// Get and Set Role Id
        /// </summary>
        public static int RoleId
        {
            get
            {
                // Without a context or session the role reads as -1, the same value used when no
                // role was stored, so callers see one "no role" sentinel.
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                {
                    // Session stores the int boxed; casting a boxed int to int? succeeds, and a
                    // null entry yields an empty nullable instead of throwing.
                    int? sRole = (int?)GetValueSessionCache(SessionCacheEntries.RoleId);
                    if (!sRole.HasValue)
                        sRole = -1;

                    return (int)sRole;
                }
                else
                {
                    return -1;
                }
            }
            set { SetValueSessionCache(SessionCacheEntries.RoleId, value); }
        }

        /// <summary>
        /// Get and Set User Roles
        /// </summary>
        public static IEnumerable<ELRALINRole> UserRolesUIList
        {
            get { return (IEnumerable<ELRALINRole>)GetValueSessionCache(SessionCacheEntries.UserRolesUIList); }
            set { SetValueSessionCache(SessionCacheEntries.UserRolesUIList, value); }
        }

        /// <summary>
        /// Gets and sets the current school ID to which the user belongs to
        /// </summary>
        public static int? SchoolId
        {
            get
            {
                if (GetValueSessionCache(SessionCacheEntries.SchoolID) != null)
                {
                    // The stored value is a boxed int (the setter writes a non-null int?), so the
                    // (int) unbox succeeds; the session is read twice, once for the null test and
                    // once for the value.
                    return (int)GetValueSessionCache(SessionCacheEntries.SchoolID);
                }
                return null;
            }
            set
            {
                // Zero and negative ids are stored as null, so the getter never returns a value
                // below 1; for example, setting 0 later reads back as null.
                if (value != null && value > 0)
                {
                    SetValueSessionCache(SessionCacheEntries.SchoolID, value);
                }
                else
                {
                    SetValueSessionCache(SessionCacheEntries.SchoolID, null);
                }
            }
        }

        public static string SchoolName
        {
            get { return (string)GetValueSessionCache(SessionCacheEntries.SchoolName); }
            set { SetValueSessionCache(SessionCacheEntries.SchoolName, value); }
        }

        #endregion
    }
}
