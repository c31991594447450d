/*
 * Serves the home page with slides and "breaking" news, and answers a news search with JSON built
 * from repository results plus a text file on disk for each item.
 */
using boot_2_new.Models;

using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace boot_2_new.Controllers
{
    public class HomeController : Controller
    {
        IRepository rep;

        public HomeController(IRepository rep)
        {
            this.rep = rep;
        }
        public ActionResult Index()
        {
            // Admin controllers set TempData "isvalid" to "2" before redirecting here when no
            // admin is in the session, so the view can react to that.
            ViewBag.validate = TempData["isvalid"];
            ViewBag.slider = rep.getSlides();
            return View(rep.getNews("breaking"));
        }
        public ActionResult Index2(){
            return View("Index");
        }

        public JsonResult searchNews()
        {
            string news = Request["news"];
            List<NewsMetadata> newsList = new List<NewsMetadata>();
            foreach (News n in rep.searchNews(news))
            {
                NewsMetadata n2 = new NewsMetadata();
                n2.date = n.date.ToString();
                n2.fcount = (int)n.fcount;
                n2.Id = n.Id;
                n2.likes = (int)n.Likes;
                n2.comcount = (int)n.comment_count;
                n2.title = n.title;
                // Holds a server disk path built from the news Id, e.g. Id 7 gives a path ending
                // in "imgaes-news/7-0.jpg".
                n2.file = Server.MapPath("~/Content/imgaes-news/" + n.Id + "-0.jpg");
                // OpenOrCreate means a news item with no text file gets an empty one created, and
                // news1 is then empty.
                System.IO.FileStream fs = new System.IO.FileStream(Server.MapPath("~/Content/NewsFiles/" + n.Id + ".txt"), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
                System.IO.StreamReader sr = new System.IO.StreamReader(fs);
                n2.news1 = sr.ReadToEnd();
                sr.Close();
                fs.Close();
                newsList.Add(n2);

            }
            return Json(newsList, JsonRequestBehavior.AllowGet);
        }
    }
}
