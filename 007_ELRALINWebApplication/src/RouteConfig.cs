/*
 * Sets up URL routing: .axd handler requests bypass MVC, and all other URLs map to
 * controller/action/parameter.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace ELRALIN.Web.Application
{
    public sealed class RouteConfig
    {

        private RouteConfig()
        {
        }

        ///Registers default routes for controllers
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // Missing segments default to Home/Index, and the third binds to action arguments
            // named parameter, such as LogOn(string parameter).
            routes.MapRoute(
                "Home", 
                "{controller}/{action}/{parameter}",
                new { controller = "Home", action = "Index", parameter = UrlParameter.Optional }
            );               
        }
    }
}
