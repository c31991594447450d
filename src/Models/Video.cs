/*
 * Entity for one uploaded video, holding its title, date, admin name and file, plus the comments
 * attached to it.
 */
namespace boot_2_new.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Video
    {
        public Video()
        {
            // Starting the collection empty lets callers add comments without a null check.
            this.Comments = new HashSet<Comment>();
        }
    
        public int Id { get; set; }
        public string title { get; set; }
        public Nullable<System.DateTime> date { get; set; }
        public string admin { get; set; }
        public string file { get; set; }
    
        public virtual ICollection<Comment> Comments { get; set; }
    }
}
