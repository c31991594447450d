/*
 * Runs the admin panel of a news site. Login puts an Admin object in the session, and each guarded
 * action checks that entry, redirecting to Home with a TempData code when it is missing. Posting a
 * news item saves the row through the repository first, because the id it returns names the body
 * text file and the uploaded images. The database row holds only a placeholder body. Editing reads
 * that file back for the Index view, which ViewBag.isedit switches between list mode ("0") and
 * edit mode ("1"). The JSON actions flatten repository comments or news into small objects for
 * client-side scripts.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using boot_2_new.Models;
using System.Net.Mail;
using System.IO;
namespace boot_2_new.Controllers
{
    public class AdminPanelController : Controller
    {
        //
        // GET: /AdminPanel/

        IRepository rep;

        /// <summary>
        /// Receives the repository that every action below uses for its reads, writes and deletes.
        /// </summary>
        public AdminPanelController(IRepository rep)
        {
            this.rep=rep;
        }
        public ActionResult Index()
        {
            if(Session["admin"]==null)
            {

                // TempData survives the redirect, so Home can tell why the user arrived: this
                // controller uses "2" for no session, "1" for failed credentials and "0" for
                // logout.
                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            ViewBag.isedit = "0";
            ViewBag.comments = rep.getCommentAll();
            ViewBag.NewsAll=rep.getNews();
            return View();
        }
        [HttpPost]
        public ActionResult getLogin()
        {
            if(rep.UserLogin(Request["username"],Request["password"]))
            {
                // The Admin object stored here is what later actions cast back, for example to
                // stamp the author id on new news.
                Admin a=rep.getAdminNow(Request["username"]);
              
                Session["admin"] = a;
                // Index fills these values again after the redirect, because ViewBag does not
                // carry over to the next request.
                ViewBag.isedit = "0";
                ViewBag.NewsAll = rep.getNews();
                ViewBag.comments = rep.getCommentAll();
                return RedirectToAction("Index", "AdminPanel");
            }
            else
            {
                TempData["isvalid"]="1";
                return RedirectToAction("Index", "Home");
            }
        }

        public ActionResult getDefault()
        {
            if (Session["admin"] == null)
            {

                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            return View("Index");
        }

        [HttpPost]
        public ActionResult getNews(News n)
        {
            if (Session["admin"] == null)
            {

                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            if(ModelState.IsValid)
            {
                // The real body is kept aside and the row gets "abc" instead; the text goes into a
                // file named after the id that saveNews returns.
                string newsText = n.news1;
                n.news1 = "abc";
                n.Likes = 0;
                n.comment_count = 0;
                n.date = DateTime.Today.Date;
                n.fcount = Request.Files.Count;
                Admin a = (Admin)Session["admin"];
                n.aid = a.Id;
                // The returned id must exist before any file is written, since both the image
                // names and the text file name are built from it.
                int index = rep.saveNews(n,Request["tags"]);
                for (int i = 0; i < Request.Files.Count;i++ )
                {
                    HttpPostedFileBase image = Request.Files[i];
                    if(!string.IsNullOrEmpty(image.FileName))
                    {
                        // The extension is taken without its dot, so "photo.JPG" gives "JPG".
                        string nameExten = Path.GetExtension(image.FileName).TrimStart('.');
                        if (IsImageExtension(nameExten))
                        {
                            // Images are named id-position.ext, so for id 12 a PNG in the second
                            // upload slot is saved as "12-1.png". Slots with no file name are
                            // skipped but still use up their position number.
                            image.SaveAs(Server.MapPath("~/Content/imgaes-news/" + index + "-" + i + "." + nameExten));
                            // When several images are accepted, n.file ends up holding the
                            // original name of the last one.
                            n.file = image.FileName;
                        }
                    }
                   
                    ViewBag.comments = rep.getCommentAll();
                    ViewBag.NewsAll = rep.getNews();
                    ViewBag.isedit = "0";
                }
                FileStream file = new FileStream(Server.MapPath("~/Content/NewsFiles/" + index + ".txt"), FileMode.OpenOrCreate, FileAccess.ReadWrite);
                StreamWriter writer = new StreamWriter(file);
                writer.WriteLine(newsText);
                writer.Close();
                file.Close();
                // A second save stores n.file, which is only known after the upload loop.
                rep.saveEditedNews(n, Request["tags"]);
                ViewBag.comments = rep.getCommentAll();
                ViewBag.NewsAll = rep.getNews();
                ViewBag.isedit = "0";
                return RedirectToAction("Index", "AdminPanel");
            }
            // An invalid model re-renders Index directly instead of redirecting, so the lists must
            // be reloaded here.
            ViewBag.comments = rep.getCommentAll();
            ViewBag.NewsAll = rep.getNews();
            ViewBag.isedit = "0";
            return View("Index");
     
        }

        /// <summary>
        /// An extension is accepted only if it is non-empty, contains no invalid file-name
        /// characters and maps to an "image/" MIME type. For example, "png" maps to "image/png" and
        /// passes, while "exe" fails.
        /// </summary>
        private static bool IsImageExtension(string extension)
        {
            return !string.IsNullOrEmpty(extension)
                && extension.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && MimeMapping.GetMimeMapping("." + extension).StartsWith("image/", StringComparison.OrdinalIgnoreCase);
        }


        [HttpPost]

        public ActionResult EditNews(News n)
        {
            if (Session["admin"] == null)
            {

                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            // A missing index converts to 0, and non-numeric text throws a FormatException.
            int index = Convert.ToInt32(Request["index"]);
            // OpenOrCreate creates an empty file if none exists, so an item without a stored body
            // loads with an empty news1 instead of throwing.
            FileStream file = new FileStream(Server.MapPath("~/Content/NewsFiles/" + index + ".txt"), FileMode.OpenOrCreate, FileAccess.ReadWrite);
            StreamReader reader = new StreamReader(file);
            ViewBag.NewsAll=rep.getNews();
            News tempobj = rep.getSpecificNews(index);
            tempobj.news1 = reader.ReadToEnd();
            ViewBag.Thisnews = tempobj;
            ViewBag.comments = rep.getCommentAll();
            // "1" tells the view to show the edit form filled from ViewBag.Thisnews.
            ViewBag.isedit = "1";
            reader.Close();
            file.Close();
            return View("Index");
        }

        public ActionResult PostVideos()
        {
            return View();
        }
        public ActionResult ManageAdmins()
        {
            return View();
        }

        public ActionResult saveEditedNews(News n)
        {
            if (Session["admin"] == null)
            {

                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            News temp = rep.getSpecificNews(n.Id);
            // FileMode.Truncate requires an existing file and throws FileNotFoundException
            // otherwise; an existing file is emptied before the new body is written.
            FileStream file = new FileStream(Server.MapPath("~/Content/NewsFiles/" + n.Id + ".txt"), FileMode.Truncate, FileAccess.ReadWrite);
            StreamWriter writer = new StreamWriter(file);
            writer.WriteLine(n.news1);
            writer.Close();
            file.Close();
            // The body is cleared on the entity because the file, not the database row, holds the
            // text.
            temp.news1 = "";
            temp.catagory = n.catagory;
            temp.title = n.title;
            ViewBag.NewsAll = rep.getNews();
            ViewBag.Thisnews = null;
            ViewBag.comments = rep.getCommentAll();
            rep.saveEditedNews(temp,Request["tags"]);
            ViewBag.isedit = "0";
            return View("Index");
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult deleteNews()
        {

            if (Session["admin"] == null)
            {

                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            int index = Convert.ToInt32(Request["index"]);
            ViewBag.isedit = "0";
            // The id comes from the posted form, and the anti-forgery attribute requires a
            // matching token with the post.
            rep.deleteSpecificNews(index);
            ViewBag.NewsAll = rep.getNews();
            return RedirectToAction("Index", "AdminPanel");
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult deleteComment()
        {
            if (Session["admin"] == null)
            {

                TempData["isvalid"] = "2";
                return RedirectToAction("Index", "Home");
            }
            int index = Convert.ToInt32(Request["index"]);
            ViewBag.isedit = "0";
            // Deletes by the posted id, then redirects so Index reloads the comment list.
            rep.deleteSpecificComment(index);
            ViewBag.NewsAll = rep.getNews();
            return RedirectToAction("Index", "AdminPanel");
        }





        public ActionResult Logout()
        {
            // Removing the session entry makes every guarded action redirect from here on.
            Session.Remove("admin");
            TempData["isvalid"] = "0";
            return RedirectToAction("Index","Home");
        }


        [HttpGet]
        public JsonResult deleteCommentJson()
        {
            // Deletes the comment first, so the returned list is already the updated set for the
            // caller to redraw.
            int index= Convert.ToInt32(Request["id"]);
            rep.deleteSpecificComment(index);
            List<CustomeComment> cc = new List<CustomeComment>();
            foreach(Comment c in rep.getCommentAll())
            {
                CustomeComment x = new CustomeComment();
                x.Id = c.Id;
                // Comments marked "video" take their title from Video; any others use News through
                // the null-conditional operator, so a missing News gives a null title.
                if(c.catagory=="video")
                {
                    x.news = c.Video.title;
                }
                else
                {
                    x.news = c.News?.title;
                }
               
                x.username = c.username;
                // The date is sent as text in the server's current culture format.
                x.date = c.date_.ToString();
                x.comment = c.comment1;
                cc.Add(x);
            }
            return Json(cc, JsonRequestBehavior.AllowGet);
        }



        public JsonResult CheckUserName()
        {
            string username = Request["UserName"];
            // Inverts isvalidadmin, so the JSON value is true exactly when that check returns
            // false for the given name.
            return Json(!rep.isvalidadmin(username), JsonRequestBehavior.AllowGet);
        }


        public JsonResult SearchUser()
        {

            // Builds the same flattened shape as deleteCommentJson, but only for comments that
            // getUserComments returns for the given name.
            string username = Request["username"];
            List<CustomeComment> cc = new List<CustomeComment>();
            foreach (Comment c in rep.getUserComments(username))
            {
                CustomeComment x = new CustomeComment();
                x.Id = c.Id;
                if (c.catagory == "video")
                {
                    x.news = c.Video.title;
                }
                else
                {
                    x.news = c.News?.title;
                }

                x.username = c.username;
                x.date = c.date_.ToString();
                x.comment = c.comment1;
                cc.Add(x);
            }
            return Json(cc, JsonRequestBehavior.AllowGet);
        }

        public JsonResult SearchNews()
        {

            string username = Request["username"];
            List<NewsMetadata> cc = new List<NewsMetadata>();
            foreach (News c in rep.getUserNews(username))
            {
                NewsMetadata x = new NewsMetadata();
                x.Id = c.Id;
                x.news1 = c.news1;
                x.title = c.title;
                x.catagory = c.catagory;
                // Reads the author name through the Admin navigation property of each news item.
                x.Admin = c.Admin.name;
                x.date = c.date.ToString();
                cc.Add(x);
            }
            return Json(cc, JsonRequestBehavior.AllowGet);
        }

    }
}
