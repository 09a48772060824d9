/*
 * A picture model: a string id plus thumbnail and full-size image URLs.
 */
namespace Nop.Web.Models.Media
{
    public class PictureModel
    {
        public string PictureId { get; set; }
        public string ImageUrl { get; set; }
        public string FullSizeImageUrl { get; set; }
    }
}
