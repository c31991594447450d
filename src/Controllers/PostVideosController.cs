/*
 * Lets an admin list, upload, edit and delete videos, with the same Session "admin" check as the
 * slider pages and a redirect home with TempData "isvalid" set to "2" when it fails. Uploads are
 * saved under Content/Videos with a Guid prefix, and the Video stores that name together with
 * today's date and the admin's name.
 */
using boot_2_new.Models;

using System;
using System.Web;
using System.Web.Mvc;

namespace boot_2_new.Controllers
{
    public class PostVideosController : Controller
    {
        IRepository rep;

        public PostVideosController(IRepository rep)
        {
            this.rep = rep;
        }

        public ActionResult Index()
        {
            if (Session["admin"] == null)
            {
                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            else if (rep.getAllVideos() == null)
            {
                ViewBag.isvalid = "0";
            }
            else
            {
                ViewBag.isvalid = "1";
                ViewBag.Slider = rep.getAllVideos();
            }
            return View();
        }

        public ActionResult getVideos(Video n)
        {
            if (Session["admin"] == null)
            {
                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            else
            {
                n.date = DateTime.Today.Date;
                // The session value is cast to Admin, so it must hold an Admin object, not just a
                // flag.
                Admin a = (Admin)Session["admin"];
                n.admin = a.name;
                for (var i = 0; i < Request.Files.Count; i++)
                {
                    HttpPostedFileBase file = Request.Files[i]; //Uploaded file

                    string fileName = System.IO.Path.GetFileName(file.FileName);
                    // Blank file inputs give an empty name and are skipped; when several files
                    // arrive, each is saved but n.file keeps the last name.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        fileName = Guid.NewGuid() + "-" + fileName;
                        file.SaveAs(Server.MapPath("~/Content/Videos/" + fileName));

                        n.file = fileName;
                    }
                }

                rep.AddVideo(n);
                ViewBag.NewsAll = rep.getAllVideos();
                ViewBag.isedit = "0";
                return Redirect("/PostVideos/");
            }
        }

        public ActionResult EditVideos(Video s)
        {
            if (Session["admin"] == null)
            {
                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            else
            {
                // A missing "index" becomes id 0 through Convert.ToInt32, and that id replaces
                // whatever Id the binder set on s.
                int index = Convert.ToInt32(Request["index"]);
                s.Id = index;
                rep.updateVideo(s);
                return Redirect("/PostVideos");
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteVideos()
        {
            if (Session["admin"] == null)
            {
                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            else
            {
                int index = Convert.ToInt32(Request["index"]);
                rep.deleteVideo(index);
                return Redirect("/PostVideos");
            }
        }
    }
}
