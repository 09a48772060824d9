/*
 * OData V4 client context for the service's Default container. Every request, including the
 * $metadata fetch, carries the static Headers. The service model is fetched lazily, once per
 * service root for the whole process, and cached in _models. Each entity-set query is created on
 * first use and kept for that context.
 */
namespace Default
{
    /// <summary>
    /// The client context of the shop's OData service (entity container Default.Container).
    /// </summary>
    public class Container : Microsoft.OData.Client.DataServiceContext
    {
        /// <summary>
        /// Headers sent with every request of every container, the $metadata fetch included.
        /// </summary>
        public static System.Collections.Generic.IDictionary<string, string> Headers { get; set; } = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Caches parsed service models by root URI across every Container, so only the first
        /// context for a root pays for the $metadata download.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, Microsoft.OData.Edm.IEdmModel> _models = new System.Collections.Concurrent.ConcurrentDictionary<string, Microsoft.OData.Edm.IEdmModel>();
        private static readonly System.Net.Http.HttpClient _http = new System.Net.Http.HttpClient();

        public Container(System.Uri serviceRoot) :
                base(serviceRoot, Microsoft.OData.Client.ODataProtocolVersion.V4)
        {
            // Results are not tracked by the context, so each query gives fresh objects and
            // repeated reads don't merge into earlier ones.
            this.MergeOption = Microsoft.OData.Client.MergeOption.NoTracking;
            this.ResolveName = t => t.FullName;
            // Types are mapped by full CLR name both ways: the server name "Default.Picture"
            // resolves to typeof(Picture). A name with no matching type in this assembly resolves
            // to null.
            this.ResolveType = n => typeof(Container).Assembly.GetType(n);
            this.BuildingRequest += (s, e) =>
            {
                foreach (var header in Headers)
                {
                    // Assigning through the indexer replaces a header of the same name rather than
                    // adding a second one.
                    e.Headers[header.Key] = header.Value;
                }
            };
            // If two contexts load the same root at once, LoadServiceModel may run twice, but only
            // one result is stored and shared.
            this.Format.LoadServiceModel = () => _models.GetOrAdd(serviceRoot.AbsoluteUri, LoadServiceModel);
            this.Format.UseJson();
        }

        private static Microsoft.OData.Edm.IEdmModel LoadServiceModel(string serviceRoot)
        {
            var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, serviceRoot.TrimEnd('/') + "/$metadata");
            foreach (var header in Headers)
            {
                // A header the request cannot carry makes TryAddWithoutValidation return false,
                // and that header is skipped with no error.
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            // Send is synchronous and blocks the thread that first needs the model.
            using (var response = _http.Send(request))
            {
                // A non-success status throws here, so nothing is cached for that root and the
                // next use tries the download again.
                response.EnsureSuccessStatusCode();
                using (var reader = System.Xml.XmlReader.Create(response.Content.ReadAsStream()))
                {
                    return Microsoft.OData.Edm.Csdl.CsdlReader.Parse(reader);
                }
            }
        }

        public Microsoft.OData.Client.DataServiceQuery<ShoppingCartMobileModel> ShoppingCartMobileModel
        {
            // The query is built on first access and the same instance is returned afterwards for
            // this context.
            get { return this._ShoppingCartMobileModel ?? (this._ShoppingCartMobileModel = base.CreateQuery<ShoppingCartMobileModel>("ShoppingCartMobileModel")); }
        }

        public Microsoft.OData.Client.DataServiceQuery<CommonModel> CommonModel
        {
            get { return this._CommonModel ?? (this._CommonModel = base.CreateQuery<CommonModel>("CommonModel")); }
        }

        public Microsoft.OData.Client.DataServiceQuery<Picture> Picture
        {
            get { return this._Picture ?? (this._Picture = base.CreateQuery<Picture>("Picture")); }
        }

        public Microsoft.OData.Client.DataServiceQuery<ProductOverviewMobileModel> ProductOverviewMobileModel
        {
            get { return this._ProductOverviewMobileModel ?? (this._ProductOverviewMobileModel = base.CreateQuery<ProductOverviewMobileModel>("ProductOverviewMobileModel")); }
        }

        public Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> Customer
        {
            get { return this._Customer ?? (this._Customer = base.CreateQuery<global::Customer.Customer>("Customer")); }
        }

        private Microsoft.OData.Client.DataServiceQuery<ShoppingCartMobileModel> _ShoppingCartMobileModel;
        private Microsoft.OData.Client.DataServiceQuery<CommonModel> _CommonModel;
        private Microsoft.OData.Client.DataServiceQuery<Picture> _Picture;
        private Microsoft.OData.Client.DataServiceQuery<ProductOverviewMobileModel> _ProductOverviewMobileModel;
        private Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _Customer;
    }
}
