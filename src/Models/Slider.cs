/*
 * Entity for one slide, holding a file and a title.
 */
namespace boot_2_new.Models
{
    public class Slider
    {
        public int Id { get; set; }
        public string file { get; set; }
        public string title { get; set; }
    }
}
