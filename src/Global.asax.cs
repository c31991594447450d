/*
 * At startup, registers one URL route and a resolver that creates each controller with its own new
 * EntityRepository instance.
 */
using boot_2_new.Models;

using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace boot_2_new
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // A bare "/" resolves to Home/Index, and "Home/Edit" matches without an id.
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional });
            // Every controller takes the repository in its constructor; other types get MVC's defaults.
            DependencyResolver.SetResolver(
                t => typeof(Controller).IsAssignableFrom(t) ? Activator.CreateInstance(t, new EntityRepository()) : null,
                t => new object[0]);
        }
    }
}
