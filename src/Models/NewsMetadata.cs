/*
 * Article form rules, the same as the editor's, plus display-only fields: the date as a string,
 * the counters as non-nullable ints and the admin as a name. Unlike News, a missing count here
 * reads as 0 rather than null.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace boot_2_new.Models
{
    public class NewsMetadata
    {
        public int Id { get; set; }
        /// <summary>
        /// Content is required and capped at 8000 characters, with no DataType hint.
        /// </summary>
        [Required(ErrorMessage = "Article Title Cant be empty")]
        [MaxLength(8000)]
        [Display(Name = "Article Content")]
        public string news1 { get; set; }
        [Required(ErrorMessage = "Article Title is Required")]
        [Display(Name = "Article Title")]
        public string title { get; set; }
        [Required(ErrorMessage = "Article Catagory is Required")]
        [Display(Name = "catagory")]
        public string catagory { get; set; }
        [Required(ErrorMessage = "Article Tags is Required")]
        [Display(Name = "Article Tags")]
        public string tags { get; set; }
        [Display(Name = "Upload A File")]
        public string file { get; set; }
        /// <summary>
        /// The remaining fields carry no rules, so they only pass values along for display.
        /// </summary>
        public string date { get; set; }
        public int fcount { get; set; }
        public int likes { get; set; }
        public int comcount { get; set; }
        public string Admin { get; set; }
    }
}
