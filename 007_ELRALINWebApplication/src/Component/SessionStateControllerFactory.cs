/*
 * Chooses each request's session-state behaviour before its controller is built. An
 * [ActionSessionState] on a public method named like the routed action comes first. Otherwise the
 * default factory's choice is used, which reads the controller's [SessionState].
 */
using System;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;

namespace ELRALIN.Component
{
    /// <summary>
    /// Controller factory that gives a request the session behaviour of its action's
    /// [ActionSessionState], or else the controller's [SessionState].
    /// </summary>
    public class SessionStateControllerFactory : DefaultControllerFactory
    {
        protected override SessionStateBehavior GetControllerSessionBehavior(RequestContext requestContext, Type controllerType)
        {
            // A null context, or a route action value that isn't a string, gives no action name,
            // so the base behaviour is used.
            string actionName = requestContext == null ? null : requestContext.RouteData.Values["action"] as string;
            if (controllerType != null && !string.IsNullOrEmpty(actionName))
            {
                // Names are matched without regard to case, and inherited attributes count; among
                // same-named overloads, the first attribute found is taken.
                ActionSessionStateAttribute attribute = controllerType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(method => string.Equals(method.Name, actionName, StringComparison.OrdinalIgnoreCase))
                    .SelectMany(method => method.GetCustomAttributes(typeof(ActionSessionStateAttribute), true).Cast<ActionSessionStateAttribute>())
                    .FirstOrDefault();
                if (attribute != null)
                {
                    return attribute.Behavior;
                }
            }

            return base.GetControllerSessionBehavior(requestContext, controllerType);
        }
    }
}
