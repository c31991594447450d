/*
 * Lets an admin list, add, edit and delete slider entries; every action first checks Session
 * "admin" and, when it is null, sets TempData "isvalid" to "2" and redirects to the home page.
 * Uploads go to Content/SliderImage, and the stored Slider keeps only the generated file name.
 * Edits and deletes take the slide id from the "index" request value.
 */
using boot_2_new.Models;

using System;
using System.Web;
using System.Web.Mvc;

namespace boot_2_new.Controllers
{
    public class ManageSliderController : Controller
    {
        IRepository rep;

        public ManageSliderController(IRepository rep)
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
            else if (rep.getSlides() == null)
            {
                ViewBag.isvalid = "0";
            }
            else
            {
                ViewBag.isvalid = "1";
                ViewBag.Slider = rep.getSlides();
            }
            return View();
        }

        [HttpPost]
        public ActionResult getSlides(Slider s)
        {
            if (Session["admin"] == null)
            {
                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            else
            {
                string filename = "";
                // Every uploaded file is saved, but each non-empty name overwrites s.file, so the
                // slide records only the last one; with no usable file, s.file keeps whatever the
                // model binder gave it.
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    HttpPostedFileBase file = Request.Files[i]; //Uploaded file

                    // GetFileName drops any client path; a new Guid before the name keeps an
                    // upload from overwriting an older slide's file of the same name.
                    filename = System.IO.Path.GetFileName(file.FileName);
                    if (filename != "")
                    {
                        filename = Guid.NewGuid() + "-" + filename;
                        file.SaveAs(Server.MapPath("~/Content/SliderImage/" + filename));
                        s.file = filename;
                    }
                }
                rep.saveSlides(s);
                return Redirect("/ManageSlider");
            }
        }

        public ActionResult EditSlides(Slider s)
        {
            if (Session["admin"] == null)
            {
                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            else
            {
                // Convert.ToInt32 turns a missing value into 0 and throws FormatException on
                // non-numeric text.
                int index=Convert.ToInt32(Request["index"]);
                s.Id = index;
                rep.editSlides(s);
                return Redirect("/ManageSlider");
            }
        }

        /// <summary>
        /// POST-only with an anti-forgery token, so deletion can't be triggered by a plain link.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteSlides()
        {
            if (Session["admin"] == null)
            {
                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            else
            {
                int slide = Convert.ToInt32(Request["index"]);
                rep.deleteSlides(slide);
                return Redirect("/ManageSlider");
            }
        }
    }
}
