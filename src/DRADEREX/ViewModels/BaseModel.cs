/*
 * A data shape holding two strings, Id and Quentity, both kept as text.
 */
namespace Draderex.ViewModels
{
    public class BaseModel
    {
        public string Id { get; set; }
        public string Quentity { get; set; }
    }
}
