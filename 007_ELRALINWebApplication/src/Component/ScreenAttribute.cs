using System;
using System.Web;
using System.Web.Mvc;
using ELRALIN.Global;

namespace ELRALIN.Component
{
    /// <summary>
    /// Names the screen an action belongs to; the screen is kept in the request's items for the
    /// error page and the logs. It is recorded as an authorization filter so that it is known
    /// before [Right] and [ScreenLevel] can refuse the action.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ScreenAttribute : FilterAttribute, IAuthorizationFilter
    {
        private const string ScreenKey = "ELRALINScreen";

        public ScreenAttribute(int screen)
            : this((ScreenType)screen)
        {
        }

        public ScreenAttribute(ScreenType screen)
        {
            Screen = screen;
        }

        /// <summary>
        /// The screen of the action.
        /// </summary>
        public ScreenType Screen { get; private set; }

        public void OnAuthorization(AuthorizationContext filterContext)
        {
            if (HttpContext.Current != null)
            {
                HttpContext.Current.Items[ScreenKey] = Screen;
            }
        }

        /// <summary>
        /// The screen of the current request; General when no Screen attribute ran.
        /// </summary>
        public static ScreenType CurrentScreen
        {
            get
            {
                if (HttpContext.Current != null && HttpContext.Current.Items[ScreenKey] != null)
                {
                    return (ScreenType)HttpContext.Current.Items[ScreenKey];
                }

                return ScreenType.General;
            }
        }
    }
}
