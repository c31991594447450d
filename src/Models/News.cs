/*
 * Entity for one news article, which links to its author through aid and carries its like, comment
 * and fcount counters as nullable ints.
 */
namespace boot_2_new.Models
{
    using System;
    using System.Collections.Generic;
    
    public class News
    {
        public News()
        {
            // Starting the collection empty lets callers add comments without a null check.
            this.Comments = new HashSet<Comment>();
        }
    
        public int Id { get; set; }
        public string news1 { get; set; }
        public string file { get; set; }
        public Nullable<System.DateTime> date { get; set; }
        public Nullable<int> aid { get; set; }
        /// <summary>
        /// A null value here stays null when increaseLikes adds 1.
        /// </summary>
        public Nullable<int> Likes { get; set; }
        public Nullable<int> comment_count { get; set; }
        public string title { get; set; }
        public string catagory { get; set; }
        public string tags { get; set; }
        public Nullable<int> cid { get; set; }
        public Nullable<int> fcount { get; set; }
    
        public virtual Admin Admin { get; set; }
        public virtual ICollection<Comment> Comments { get; set; }
        /// <summary>
        /// A separate single Comment navigation, alongside the Comments collection.
        /// </summary>
        public virtual Comment Comment { get; set; }
    }
}
