/*
 * Shows the "mobile" news category with the current slides, reading both from the repository
 * supplied to the constructor.
 */
using boot_2_new.Models;

using System;
using System.Web;
using System.Web.Mvc;

namespace boot_2_new.Controllers
{
    public class MobileController : Controller
    {
        IRepository rep;

        public MobileController(IRepository rep) {
            this.rep = rep;
        }

        public ActionResult Index()
        {
            ViewBag.slider = rep.getSlides();
            return View(rep.getNews("mobile"));
        }
    }
}
