/*
 * Entity class for an administrator account with an integer Id, name, username and password
 * strings, and a News collection that starts empty.
 */
namespace boot_2_new.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Admin
    {
        public Admin()
        {
            this.News = new HashSet<News>();
        }
    
        public int Id { get; set; }
        public string name { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    
        public virtual ICollection<News> News { get; set; }
    }
}
