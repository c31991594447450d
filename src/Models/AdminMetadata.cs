/*
 * Data-annotation rules for admin account forms. They supply display labels and validation: the
 * password is required with at least 3 characters, and a confirmation field must match it. Two
 * variants are declared, one with the confirmation field and a News navigation collection, and one
 * without them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace boot_2_new.Models
{
    /// <summary>
    /// Full variant, for forms that set a password and confirm it in the same post.
    /// </summary>
    public class AdminMetadata
    {
        [Display(Name = "Admin Name")]
        public string name { get; set; }
        [Required(ErrorMessage = "This filed is required")]
        [DataType(DataType.Password)]
        [MinLength(3, ErrorMessage = "Minimum Password lenhgth must be 3")]
        [Display(Name = "Enter New Password")]
        public string password { get; set; }
        [Display(Name = "Admin user Name")]
        public string username { get; set; }

        /// <summary>
        /// The MVC Compare attribute compares this value with the password property of the same
        /// model, so both fields must arrive in one request. For example, "abc" and "abd" fail with
        /// "Password Does not Matches".
        /// </summary>
        [Required(ErrorMessage = "This filed is required")]
        [System.Web.Mvc.Compare("password", ErrorMessage = "Password Does not Matches")]
        [DataType(DataType.Password)]
        [MinLength(3, ErrorMessage = "Minimum Password lenhgth must be 3")]
        [Display(Name = "Conform Password")]
        public string conformPassword { get; set; }
        public virtual ICollection<News> News { get; set; }
    }

    /// <summary>
    /// Same name, username and password rules, minus the confirmation field and the News
    /// collection.
    /// </summary>
    public class AdminMetadata1
    {
        [Display(Name = "Admin Name")]
        public string name { get; set; }
        [Required(ErrorMessage = "This filed is required")]
        [DataType(DataType.Password)]
        [MinLength(3, ErrorMessage = "Minimum Password lenhgth must be 3")]
        [Display(Name = "Enter New Password")]
        public string password { get; set; }
        [Display(Name = "Admin user Name")]
        public string username { get; set; }
    }
}
