namespace Nop.Web.Models.Media
{
    public class PictureModel
    {
    }
}
