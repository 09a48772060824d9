/*
 * Plain holder for an entity's id, name and type.
 */
namespace Draderex.Helper
{
    public class UrlType
    {
        public int EntityId { get; set; }
        public string EntityName { get; set; }
        public string EntityType { get; set; }

    }
}
