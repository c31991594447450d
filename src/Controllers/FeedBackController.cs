/*
 * Shows the stored feedback list and accepts a submitted comment, stamping it with today's date
 * and the "feedback" category before saving it through the repository passed to the constructor.
 */
using boot_2_new.Models;

using System;
using System.Web;
using System.Web.Mvc;

namespace boot_2_new.Controllers
{
    public class FeedBackController : Controller
    {
         IRepository rep;

        public FeedBackController(IRepository re){
            rep = re;
        }

        public ActionResult Index()
        {
            ViewBag.FeedBack = rep.getFeedBacks();
            return View();
        }

        public ActionResult getFeedBack(Comment c)
        {
            if (ModelState.IsValid)
            {
                // Stored in TempData so the value survives the redirect below for one following
                // request.
                TempData["nid"] = c.nid;
                c.date_ = DateTime.Now.Date;
                c.catagory = "feedback";
                rep.saveComment(c, 1);

                return Redirect("/FeedBack/");
            }
            else
            {
                ViewBag.FeedBack = rep.getFeedBacks();
                return View("Index");
            }
        }
    }
}
