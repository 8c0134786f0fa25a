using System;
using System.Web.SessionState;

namespace ELRALIN.Component
{
    /// <summary>
    /// Session behaviour of one action, overriding the controller's [SessionState]; honoured by
    /// SessionStateControllerFactory.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class ActionSessionStateAttribute : Attribute
    {
        public ActionSessionStateAttribute(SessionStateBehavior behavior)
        {
            Behavior = behavior;
        }

        public SessionStateBehavior Behavior { get; private set; }
    }
}
