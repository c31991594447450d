/*
 * Contract for every data operation on admins, news, comments, slides and videos, which
 * EntityRepository implements against the database.
 */
using System.Collections.Generic;
using System.Web;

namespace boot_2_new.Models
{
    public interface IRepository
    {
        bool UserLogin(string user, string pass);
        Admin getAdmin(string uname);
        /// <summary>
        /// Returns the id of the news item just saved.
        /// </summary>
        int saveNews(News n, string tags);
        List<News> getNews(string catagory);
        List<News> getNews();
        News getSpecificNews(int index);
        void saveEditedNews(News n,string tags);
        void deleteSpecificNews(int id);
        /// <summary>
        /// nin is the news id that the comment belongs to.
        /// </summary>
        void saveComment(Comment c, int nin);
        List<Comment> getComment(int nin);
        void increaseLikes(int id);
        List<Comment> getFeedBacks();
        void saveSlides(Slider s);
        List<Slider> getSlides();
        void deleteSlides(int id);
        void editSlides(Slider s);
        void AddVideo(Video v);
        List<Video> getAllVideos();
        void deleteVideo(int index);
        void updateVideo(Video v);
        Admin getAdminNow(string uname);
        void AddAdmin(Admin a);
        void deleteAdmin(Admin a);
        bool isvalidadmin(string uname);
        List<Comment> getCommentAll();
        /// <summary>
        /// Removes the comment with this id.
        /// </summary>
        void deleteSpecificComment(int index);
        List<Comment> getUserComments(string user);
        List<News> getUserNews(string title);
        Video getSpecificVideo(int id);
        List<Comment> getVideoComments(int id);
        void AddVideoComment(Comment c);
        List<News> searchNews(string n);
        void changePassword(Admin a);
    }
}
