namespace Grand.Plugin.Misc.Mobile.Models
{
    public class ProductDetailsMobileModelSingle : Microsoft.OData.Client.DataServiceQuerySingle<ProductDetailsMobileModel>
    {
        public ProductDetailsMobileModelSingle(Microsoft.OData.Client.DataServiceContext context, string path) : 
                base(context, path) 
        {
        }

        public ProductDetailsMobileModelSingle(Microsoft.OData.Client.DataServiceContext context, string path, bool isComposable) : 
                base(context, path, isComposable)
        {
        }

        public ProductDetailsMobileModelSingle(Microsoft.OData.Client.DataServiceQuerySingle<ProductDetailsMobileModel> query) : 
                base(query)
        {
        }


        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public Nop.Web.Models.Catalog.VendorBriefInfoModelSingle VendorModel
        {
            get
            {
                if (!this.IsComposable)
                {
                    throw new System.NotSupportedException("The previous function is not composable.");
                }
                if ((this._VendorModel == null))
                {
                    this._VendorModel = new Nop.Web.Models.Catalog.VendorBriefInfoModelSingle(this.Context, this.GetPath("VendorModel"));
                }
                return this._VendorModel;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public Microsoft.OData.Client.DataServiceQuery<Nop.Web.Models.Catalog.ProductTagModel> ProductTags
        {
            get
            {
                if (!this.IsComposable)
                {
                    throw new System.NotSupportedException("The previous function is not composable.");
                }
                if ((this._ProductTags == null))
                {
                    this._ProductTags = this.Context.CreateQuery<Nop.Web.Models.Catalog.ProductTagModel>(this.GetPath("ProductTags"));
                }
                return this._ProductTags;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public Microsoft.OData.Client.DataServiceQuery<Nop.Web.Models.Catalog.ManufacturerModel> ProductManufacturers
        {
            get
            {
                if (!this.IsComposable)
                {
                    throw new System.NotSupportedException("The previous function is not composable.");
                }
                if ((this._ProductManufacturers == null))
                {
                    this._ProductManufacturers = this.Context.CreateQuery<Nop.Web.Models.Catalog.ManufacturerModel>(this.GetPath("ProductManufacturers"));
                }
                return this._ProductManufacturers;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private Nop.Web.Models.Catalog.VendorBriefInfoModelSingle _VendorModel;
        
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private Microsoft.OData.Client.DataServiceQuery<Nop.Web.Models.Catalog.ProductTagModel> _ProductTags;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private Microsoft.OData.Client.DataServiceQuery<Nop.Web.Models.Catalog.ManufacturerModel> _ProductManufacturers;
    }
}
