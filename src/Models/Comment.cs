/*
 * Entity for one comment row, which links to a news item through nid or to a video through vid,
 * with catagory telling which kind it is.
 */
namespace boot_2_new.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Comment
    {
        public Comment()
        {
            // Starting the collection empty lets callers add to News1 without a null check.
            this.News1 = new HashSet<News>();
        }
    
        public int Id { get; set; }
        public string comment1 { get; set; }
        public Nullable<System.DateTime> date_ { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string gender { get; set; }
        public Nullable<int> nid { get; set; }
        public string catagory { get; set; }
        /// <summary>
        /// The repository reads vid together with catagory "video" to pick a video's comments.
        /// </summary>
        public Nullable<int> vid { get; set; }
    
        public virtual News News { get; set; }
        public virtual ICollection<News> News1 { get; set; }
        public virtual Video Video { get; set; }
    }
}
