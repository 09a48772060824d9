/*
 * Plain holder for one list entry: title, image, header, description and a line flag.
 */
namespace Draderex.Helper
{
    public class listItem
    {
        public string Title { get; set; }
        public string Img { get; set; }
        public bool line { get; set; }
        public string Header { get; set; }
        public string Description { get; set; }
    }
}
