/*
 * Validation and label rules for the article editor. Content, title, catagory and tags are
 * required, content is capped at 8000 characters and marked as text, and the file field carries
 * only a label.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace boot_2_new.Models
{
    public class News2Metadata
    {
        public int Id { get; set; }
        /// <summary>
        /// MaxLength(8000) rejects content longer than 8000 characters, for example a body of 8001
        /// characters.
        /// </summary>
        [Required(ErrorMessage = "Article Title Cant be empty")]
        [MaxLength(8000)]
        [Display(Name = "Article Content")]
        [DataType(DataType.Text)]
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
        /// <summary>
        /// Holds the uploaded file's reference as a string, without any validation rule.
        /// </summary>
        [Display(Name = "Upload A File")]
        public string file { get; set; }
    }
}
