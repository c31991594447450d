/*
 * Implements IRepository over a single Database1Entities2 context that each instance creates and
 * keeps, so every method reads and writes through the same change tracker. Lookups filter a DbSet
 * with LINQ and either build a list or call First, which throws InvalidOperationException when
 * nothing matches. Each write adds, removes or modifies entities and calls SaveChanges at once.
 * Updates either mark the passed entity modified as a whole, or load the stored row and copy
 * chosen fields onto it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace boot_2_new.Models
{
    
    public class EntityRepository:IRepository
    {
        /// <summary>
        /// Entities loaded by one call stay tracked for later calls on the same instance.
        /// </summary>
        Database1Entities2 entity = new Database1Entities2();
        public bool UserLogin(string user, string pass)
        {
            // The username and password are compared with the stored columns exactly as given. Any
            // matching row counts as a successful login.
            var count = entity.Admins.Where(x => x.username == user).Where(x => x.password == pass).Count();
            if (count > 0)
                return true;
            return false;
        }
        public Admin getAdmin(string uname)
        {
            // Matches on the name column, unlike getAdminNow, which matches on username.
            return entity.Admins.Where(x => x.name == uname).First();
        }
        public List<News> getNews(string catagory)
        {
            
            return entity.News.Where(x => x.catagory == catagory).ToList();
        }
        public List<News> getNews()
        {

            return entity.News.ToList();
        }
        public int saveNews(News n,string tags)
        {
            entity.News.Add(n);
            entity.SaveChanges();
            // Id is read after SaveChanges, so a key generated by the store is the value returned.
            return n.Id;
        }
    
        public News getSpecificNews(int index)
        {      
                return entity.News.Where(x => x.Id == index).First();
        }

        public void saveEditedNews(News n,string tags)
        {
            // Marking the whole entity Modified writes every scalar column from n. A property left
            // null in n overwrites the stored value, and Entity Framework throws if another
            // instance with the same key is already tracked.
            entity.Entry(n).State = System.Data.Entity.EntityState.Modified;
            entity.SaveChanges();
        }

        public void deleteSpecificNews(int id)
        {
            var n=entity.News.Where(x => x.Id == id).First();
            // Comments that point at this news item through nid are removed and saved first, so no
            // comment row still references the news row when it is deleted.
            var comments = entity.Comments.Where(x => x.nid == n.Id);
                bool flag = false;
                foreach(var c in comments)
                {
                    entity.Comments.Remove(c);
                    flag = true;
                }
                // The extra save only happens when at least one comment was removed.
                if (flag)
                    entity.SaveChanges();
              entity.News.Remove(n);
              entity.SaveChanges();
        }
        public void saveComment(Comment c,int nin)
        {
            entity.Comments.Add(c);
            entity.SaveChanges();
        }
        public List<Comment> getComment(int nin)
        {
          return entity.Comments.Where(x => x.nid  == nin).ToList();
        }
        public void increaseLikes(int id)
        {
            var n = entity.News.Where(x => x.Id == id).First();
            // Likes is nullable, so the addition is lifted: a count of 4 becomes 5, but a null
            // count stays null.
            n.Likes = n.Likes + 1;
            entity.Entry(n).State = System.Data.Entity.EntityState.Modified;
            entity.SaveChanges();

        }
        public List<Comment> getFeedBacks()
        {
            // Feedback comments are the ones whose catagory is "feedback".
            return entity.Comments.Where(x => x.catagory == "feedback").ToList();
        }
        public void saveSlides(Slider s)
        {
            entity.Sliders.Add(s);
            entity.SaveChanges();
        }
        public void deleteSlides(int id)
        {
            var s =  entity.Sliders.Where(x => x.Id == id).First();
            entity.Sliders.Remove(s);
            entity.SaveChanges();
        }
        public void editSlides(Slider s)
        {
         var se=entity.Sliders.Where(x => x.Id == s.Id).First();
         // Only the title is copied onto the stored slide, so its file stays as it was.
         se.title = s.title;
         entity.Entry(se).State = System.Data.Entity.EntityState.Modified;
         entity.SaveChanges();
        }
        public void AddVideo(Video v)
        {
            entity.Videos.Add(v);
            entity.SaveChanges();
        }
        public List<Video> getAllVideos()
        {
            return entity.Videos.ToList();
        }
        public void deleteVideo(int index)
        {
            var v = entity.Videos.Where(x => x.Id == index).First();
            entity.Videos.Remove(v);
            entity.SaveChanges();
        }
        public void updateVideo(Video vi)
        {
            var v = entity.Videos.Where(x => x.Id == vi.Id).First();
            // Only the title is copied, so the file, date and admin of the stored video are kept.
            v.title = vi.title;
            entity.Entry(v).State = System.Data.Entity.EntityState.Modified;
            entity.SaveChanges();
        }
        public Admin getAdminNow(string uname)
        {
          // Looks the admin up by username and throws when none exists, so callers can check
          // isvalidadmin first.
          return entity.Admins.Where(x => x.username == uname).First();
        }
        public void AddAdmin(Admin a)
        {
            entity.Admins.Add(a);
            entity.SaveChanges();
        }
        public void deleteAdmin(Admin a)
        {
            entity.Admins.Remove(a);
            entity.SaveChanges();
        }
        public bool isvalidadmin(string uname)
        {
            // Returns true when one or more admins have this username.
            var q=entity.Admins.Where(x => x.username == uname);
            if (q.Count() > 0)
                return true;
            return false;
        }
        public List<Slider> getSlides()
        {
            return entity.Sliders.ToList();
        }
        public List<Comment> getCommentAll()
        {
            return entity.Comments.ToList();
        }
        public void deleteSpecificComment(int index)
        {
          var c=entity.Comments.Where(x => x.Id == index).First();
          entity.Comments.Remove(c);
          entity.SaveChanges();
        }
        public List<Comment> getUserComments(string user)
        {
            // Contains becomes a substring match in the query, so "an" matches both "dan" and
            // "anna".
            return entity.Comments.Where(x => x.username.Contains(user)).ToList();
        }

        public List<News> getUserNews(string title)
        {
            return entity.News.Where(x => x.title.Contains(title)).ToList();
        }

        public Video getSpecificVideo(int id)
        {
            return entity.Videos.Where(x => x.Id == id).First();
        }
        public List<Comment> getVideoComments(int id)
        {
            // Both conditions must hold, so a comment with a matching vid but another catagory is
            // left out.
            return entity.Comments.Where(x => x.vid == id).Where(x => x.catagory == "video").ToList();
        }
        public void AddVideoComment(Comment c)
        {
            entity.Comments.Add(c);
            entity.SaveChanges();
        }
        public List<News> searchNews(string n)
        {
            return entity.News.Where(x => x.title.Contains(n)).ToList();
        }
        public void changePassword(Admin a)
        {
            // The stored admin is loaded and only its password is replaced, so the other fields
            // passed in a are ignored.
            var ad = entity.Admins.Where(x => x.Id == a.Id).First();
            ad.password = a.password;
            entity.Entry(ad).State = System.Data.Entity.EntityState.Modified;
            entity.SaveChanges();
        }
    }
    
}
