/*
 * Flat shape holding a comment with its news item and its date as plain strings.
 */
using System.Web;

namespace boot_2_new.Models
{
    public class CustomeComment
    {
        public int Id { get; set; }
        public string news { get; set; }
        public string date { get; set; }
        public string comment { get; set; }
        public string username { get; set; }
    }
}
