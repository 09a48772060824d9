namespace Draderex.Models
{
    /// <summary>
    /// One entry of the side menu: what it opens, its text and icon, and whether a spacer line
    /// follows it.
    /// </summary>
    public class HomeMenuItem
    {
        public MenuItemType Id { get; set; }
        public string Title { get; set; }
        public string ImageUrl { get; set; }
        public bool LineVisible { get; set; }
    }
}
