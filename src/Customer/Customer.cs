/*
 * Marks Customer as an OData client entity whose key is its integer Id property.
 */
namespace Customer
{
    [Microsoft.OData.Client.Key("Id")]
    public class Customer : Microsoft.OData.Client.BaseEntityType
    {
        public int Id { get; set; }
    }
}
