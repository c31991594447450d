/*
 * Validation and label rules for the comment form. Comment text, user name, email and gender must
 * be filled in, and the email must also pass the address format check. The id, date, nid and
 * catagory carry no rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace boot_2_new.Models
{
    public class CommentMeatadata
    {
        public int Id { get; set; }
        [Required]
        [Display(Name = "Your Comments")]
        public string comment1 { get; set; }
        public Nullable<System.DateTime> date_ { get; set; }
        [Required(ErrorMessage = "This filed is required")]
        [Display(Name = "User Name")]
        public string username { get; set; }
        [Display(Name = "Email")]
        [EmailAddress]
        [Required(ErrorMessage = "This filed is required")]
        public string email { get; set; }
        [Display(Name = "Gender")]
        [Required(ErrorMessage = "This filed is required")]
        public string gender { get; set; }
        public Nullable<int> nid { get; set; }
        public string catagory { get; set; }
        public virtual News News { get; set; }
        public virtual ICollection<News> News1 { get; set; }
    }
}
