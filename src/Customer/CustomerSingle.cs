#pragma warning disable 1591

namespace Customer
{
    /// <summary>
    /// There are no comments for Customer in the schema.
    /// </summary>
    public class CustomerSingle : global::Microsoft.OData.Client.DataServiceQuerySingle<global::Customer.Customer>
    {
        /// <summary>
        /// Initialize a new CustomerSingle object.
        /// </summary>
        public CustomerSingle(global::Microsoft.OData.Client.DataServiceContext context, string path)
            : base(context, path)
        {
        }

        /// <summary>
        /// Initialize a new CustomerSingle object.
        /// </summary>
        public CustomerSingle(global::Microsoft.OData.Client.DataServiceContext context, string path, bool isComposable)
            : base(context, path, isComposable)
        {
        }

        /// <summary>
        /// Initialize a new CustomerSingle object.
        /// </summary>
        public CustomerSingle(global::Microsoft.OData.Client.DataServiceQuerySingle<global::Customer.Customer> query)
            : base(query)
        {
        }
    
        /// <summary>
        /// Cache for the ExternalAuthenticationRecords query. It stays null until the getter first
        /// succeeds, and after that the same query object is returned on every read instead of a
        /// new one.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Core.Domain.Customers.ExternalAuthenticationRecord> _ExternalAuthenticationRecords;
        /// <summary>
        /// There are no comments for nop.Core.Domain.Customers.ExternalAuthenticationRecord Customer.ExternalAuthenticationRecords in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Core.Domain.Customers.ExternalAuthenticationRecord> ExternalAuthenticationRecords
        {
            // GetPath adds the segment to this object's own path, so a customer addressed as
            // Customers(5) yields Customers(5)/ExternalAuthenticationRecords.
            get
            {
                // IsComposable is fixed when the object is built. A non-composable instance
                // therefore never fills the cache and throws on every read.
                if ((base.IsComposable == false))
                {
                    throw new global::System.NotSupportedException("The previous function is not composable.");
                }
                if ((this._ExternalAuthenticationRecords == null))
                {
                    // CreateQuery only builds a query object over the longer path. Nothing goes to
                    // the server until the query is enumerated or executed.
                    this._ExternalAuthenticationRecords = base.Context.CreateQuery<global::Nop.Core.Domain.Customers.ExternalAuthenticationRecord>(this.GetPath("ExternalAuthenticationRecords"));
                }
                return this._ExternalAuthenticationRecords;
            }
        }
        /// <summary>
        /// Cache for the CustomerRoles collection query, filled lazily by the getter below and
        /// reused afterwards.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Core.Domain.Customers.CustomerRole> _CustomerRoles;
        /// <summary>
        /// There are no comments for nop.Core.Domain.Customers.CustomerRole Customer.CustomerRoles in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Core.Domain.Customers.CustomerRole> CustomerRoles
        {
            // Builds the query for the customer's CustomerRoles navigation collection, using the
            // same guard and cache pattern as ExternalAuthenticationRecords.
            get
            {
                // This check comes before the cache lookup, so a path ending in a non-composable
                // function cannot reach a cached query.
                if ((base.IsComposable == false))
                {
                    throw new global::System.NotSupportedException("The previous function is not composable.");
                }
                if ((this._CustomerRoles == null))
                {
                    // The segment name passed to GetPath has to match the navigation property name
                    // the service exposes, or the composed URL will not resolve.
                    this._CustomerRoles = base.Context.CreateQuery<global::Nop.Core.Domain.Customers.CustomerRole>(this.GetPath("CustomerRoles"));
                }
                return this._CustomerRoles;
            }
        }
        /// <summary>
        /// Cache for the ShoppingCartItems collection query. It is null until the first successful
        /// read.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Core.Domain.Orders.ShoppingCartItem> _ShoppingCartItems;
        /// <summary>
        /// There are no comments for nop.Core.Domain.Orders.ShoppingCartItem Customer.ShoppingCartItems in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Core.Domain.Orders.ShoppingCartItem> ShoppingCartItems
        {
            // Returns the ShoppingCartItems navigation collection of this customer as a composable
            // query, so callers can add filters before it runs.
            get
            {
                if ((base.IsComposable == false))
                {
                    throw new global::System.NotSupportedException("The previous function is not composable.");
                }
                if ((this._ShoppingCartItems == null))
                {
                    // The shared Context is used, so entities loaded through this query are
                    // tracked by the same context as the parent customer query.
                    this._ShoppingCartItems = base.Context.CreateQuery<global::Nop.Core.Domain.Orders.ShoppingCartItem>(this.GetPath("ShoppingCartItems"));
                }
                return this._ShoppingCartItems;
            }
        }
        /// <summary>
        /// Cache for the ReturnRequests collection query, created on demand by the getter below.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Core.Domain.Orders.ReturnRequest> _ReturnRequests;
        /// <summary>
        /// There are no comments for nop.Core.Domain.Orders.ReturnRequest Customer.ReturnRequests in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Core.Domain.Orders.ReturnRequest> ReturnRequests
        {
            // Builds a query for the ReturnRequests navigation collection under this customer's
            // path, using the same guard and cache pattern as the properties above.
            get
            {
                if ((base.IsComposable == false))
                {
                    throw new global::System.NotSupportedException("The previous function is not composable.");
                }
                if ((this._ReturnRequests == null))
                {
                    // If the IsComposable check above throws, this assignment never runs, so a
                    // failed read leaves the field null.
                    this._ReturnRequests = base.Context.CreateQuery<global::Nop.Core.Domain.Orders.ReturnRequest>(this.GetPath("ReturnRequests"));
                }
                return this._ReturnRequests;
            }
        }
        /// <summary>
        /// BillingAddress is single-valued, so it is cached as an AddressSingle wrapper rather than
        /// a collection query. Callers can keep navigating from the address.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::Nop.Core.Domain.Common.AddressSingle _BillingAddress;
        /// <summary>
        /// There are no comments for nop.Core.Domain.Common.Address Customer.BillingAddress in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::Nop.Core.Domain.Common.AddressSingle BillingAddress
        {
            // Returns a wrapper whose path ends in BillingAddress, for example
            // Customers(5)/BillingAddress.
            get
            {
                if ((base.IsComposable == false))
                {
                    throw new global::System.NotSupportedException("The previous function is not composable.");
                }
                if ((this._BillingAddress == null))
                {
                    // Only the context and the longer path are passed, so the address wrapper is
                    // built fresh from a path and not from an existing query object.
                    this._BillingAddress = new global::Nop.Core.Domain.Common.AddressSingle(base.Context, this.GetPath("BillingAddress"));
                }
                return this._BillingAddress;
            }
        }
        /// <summary>
        /// Cache for the ShippingAddress wrapper. It is separate from BillingAddress, so each
        /// address segment keeps its own object.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::Nop.Core.Domain.Common.AddressSingle _ShippingAddress;
        /// <summary>
        /// There are no comments for nop.Core.Domain.Common.Address Customer.ShippingAddress in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::Nop.Core.Domain.Common.AddressSingle ShippingAddress
        {
            // Returns an AddressSingle for the ShippingAddress navigation of this customer,
            // created once and then reused.
            get
            {
                if ((base.IsComposable == false))
                {
                    throw new global::System.NotSupportedException("The previous function is not composable.");
                }
                if ((this._ShippingAddress == null))
                {
                    // Built the same way as BillingAddress. Only the segment name differs.
                    this._ShippingAddress = new global::Nop.Core.Domain.Common.AddressSingle(base.Context, this.GetPath("ShippingAddress"));
                }
                return this._ShippingAddress;
            }
        }
        /// <summary>
        /// Cache for the Addresses navigation collection. This property is distinct from the
        /// Addresses extension method below, which calls the Customer.Addresses function on the
        /// whole collection and returns a list model.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Core.Domain.Common.Address> _Addresses;
        /// <summary>
        /// There are no comments for nop.Core.Domain.Common.Address Customer.Addresses in the schema.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Core.Domain.Common.Address> Addresses
        {
            // Returns a composable query over all addresses linked to this one customer.
            get
            {
                if ((base.IsComposable == false))
                {
                    throw new global::System.NotSupportedException("The previous function is not composable.");
                }
                if ((this._Addresses == null))
                {
                    // The query targets the entity type Address, unlike the two single-address
                    // properties above, which return AddressSingle wrappers.
                    this._Addresses = base.Context.CreateQuery<global::Nop.Core.Domain.Common.Address>(this.GetPath("Addresses"));
                }
                return this._Addresses;
            }
        }
    }
    /// <summary>
    /// Represents an extension for each entity-set.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// There are no comments for nop.Core.Domain.Customers.Customer Model.Customer in the schema.
        /// </summary>
        public static global::Customer.CustomerSingle ByKey(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source, global::System.Collections.Generic.IDictionary<string, object> keys)
        {
            // GetKeyString formats the key values using the context's settings, and GetKeyPath
            // attaches them to the collection path. For example, keys {Id: 5} on Customers give
            // Customers(5). Unlike the other methods here, no IsComposable check is made.
            return new global::Customer.CustomerSingle(_source.Context, _source.GetKeyPath(global::Microsoft.OData.Client.Serializer.GetKeyString(_source.Context, keys)));
        }

        /// <summary>
        /// There are no comments for nop.Core.Domain.Customers.Customer Model.Customer in the schema.
        /// </summary>
        public static global::Customer.CustomerSingle ByKey(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source, int id)
        {
            // Wraps the int in a one-entry dictionary under the key name Id, so this overload goes
            // through the same key formatting as the dictionary overload.
            global::System.Collections.Generic.IDictionary<string, object> keys = new global::System.Collections.Generic.Dictionary<string, object>()
            {
                { "Id", id }
            };
            return new global::Customer.CustomerSingle(_source.Context, _source.GetKeyPath(global::Microsoft.OData.Client.Serializer.GetKeyString(_source.Context, keys)));
        }

        /// <summary>
        /// Adds the bound function Customer.GetWorkingLanguage to the collection path and expects
        /// one string back.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuerySingle<string> GetWorkingLanguage(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            // The false argument marks the function as non-composable, so the returned query
            // cannot be extended with further segments.
            return _source.CreateFunctionQuerySingle<string>("Customer.GetWorkingLanguage", false);
        }

        /// <summary>
        /// Follows the same pattern as GetWorkingLanguage but calls the Customer.GetWorkingCurrency
        /// function, which also returns a single string.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuerySingle<string> GetWorkingCurrency(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<string>("Customer.GetWorkingCurrency", false);
        }

        /// <summary>
        /// Calls the Customer.GetCurrentCustomer function and returns the result typed as a
        /// CustomerSingle.
        /// </summary>
        public static global::Customer.CustomerSingle GetCurrentCustomer(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            // The function query is wrapped through the copy constructor, which takes over its
            // non-composable flag. Reading a navigation property such as CustomerRoles on the
            // result therefore throws NotSupportedException.
            return new global::Customer.CustomerSingle(_source.CreateFunctionQuerySingle<global::Customer.Customer>("Customer.GetCurrentCustomer", false));
        }

        /// <summary>
        /// Calls the parameterless Customer.GetCookieAuth function and returns its single string
        /// result.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuerySingle<string> GetCookieAuth(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<string>("Customer.GetCookieAuth", false);
        }

        /// <summary>
        /// Calls Customer.PrepareRegister, which takes no parameters and returns one RegisterModel.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuerySingle<global::Nop.Web.Models.Customer.RegisterModel> PrepareRegister(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<global::Nop.Web.Models.Customer.RegisterModel>("Customer.PrepareRegister", false);
        }

        /// <summary>
        /// Calls Customer.Info and returns one CustomerInfoModel, with no parameters sent.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuerySingle<global::Nop.Web.Models.Customer.CustomerInfoModel> Info(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<global::Nop.Web.Models.Customer.CustomerInfoModel>("Customer.Info", false);
        }

        /// <summary>
        /// Calls Customer.GetRewardPoints and returns one CustomerRewardPointsModel for the
        /// customer collection path.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuerySingle<global::Nop.Web.Models.Order.CustomerRewardPointsModel> GetRewardPoints(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            return _source.CreateFunctionQuerySingle<global::Nop.Web.Models.Order.CustomerRewardPointsModel>("Customer.GetRewardPoints", false);
        }

        /// <summary>
        /// Overload that passes an address id to Customer.PrepareAddress.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuerySingle<global::Nop.Web.Models.Customer.CustomerAddressEditModel> PrepareAddress(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source, string addressId)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            // addressId is sent as a UriOperationParameter, so it is written into the function
            // call in the URL, for example Customer.PrepareAddress(addressId='7').
            return _source.CreateFunctionQuerySingle<global::Nop.Web.Models.Customer.CustomerAddressEditModel>("Customer.PrepareAddress", false, new global::Microsoft.OData.Client.UriOperationParameter("addressId", addressId));
        }

        /// <summary>
        /// Calls the same function name without any arguments.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuerySingle<global::Nop.Web.Models.Customer.CustomerAddressEditModel> PrepareAddress(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            // Since no parameter is passed, the URL contains only the function name and no
            // addressId.
            return _source.CreateFunctionQuerySingle<global::Nop.Web.Models.Customer.CustomerAddressEditModel>("Customer.PrepareAddress", false);
        }

        /// <summary>
        /// Calls the Customer.GetStatesByCountryId function with the countryId as a URL parameter.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuery<global::Nop.Web.Models.Common.BaseViewModel> GetStatesByCountryId(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source, string countryId)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            // This method uses CreateFunctionQuery instead of CreateFunctionQuerySingle, so the
            // result is a collection query of BaseViewModel items rather than a single value.
            return _source.CreateFunctionQuery<global::Nop.Web.Models.Common.BaseViewModel>("Customer.GetStatesByCountryId", false, new global::Microsoft.OData.Client.UriOperationParameter("countryId", countryId));
        }

        /// <summary>
        /// Calls the Customer.Addresses function and returns one CustomerAddressListModel. This is
        /// not the same as the Addresses navigation property on CustomerSingle.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuerySingle<global::Nop.Web.Models.Customer.CustomerAddressListModel> Addresses(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            // Marked non-composable, so the returned list model query cannot be extended.
            return _source.CreateFunctionQuerySingle<global::Nop.Web.Models.Customer.CustomerAddressListModel>("Customer.Addresses", false);
        }

        /// <summary>
        /// Calls Customer.GetOrderById, passing the order id as a string URL parameter named
        /// orderid.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceQuerySingle<global::Nop.Web.Models.Order.OrderDetailsModel> GetOrderById(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source, string orderid)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            // The parameter name orderid is written into the URL exactly as given, so it must
            // match the name the function declares.
            return _source.CreateFunctionQuerySingle<global::Nop.Web.Models.Order.OrderDetailsModel>("Customer.GetOrderById", false, new global::Microsoft.OData.Client.UriOperationParameter("orderid", orderid));
        }

        /// <summary>
        /// Login is an action, not a function. It returns a single user model when the action query
        /// is executed.
        /// </summary>
        public static global::Microsoft.OData.Client.DataServiceActionQuerySingle<global::Grand.Plugin.Misc.Mobile.Models.MobileUser> Login(this global::Microsoft.OData.Client.DataServiceQuery<global::Customer.Customer> _source, string login, string password)
        {
            if ((_source.IsComposable == false))
            {
                throw new global::System.NotSupportedException("The previous function is not composable.");
            }
            // AppendRequestUri adds the action name to the path, and login and password go in
            // BodyOperationParameter values, so both travel in the request body rather than the
            // URL. OData actions are sent as POST requests.
            return new global::Microsoft.OData.Client.DataServiceActionQuerySingle<global::Grand.Plugin.Misc.Mobile.Models.MobileUser>(_source.Context, _source.AppendRequestUri("Customer.Login"), new global::Microsoft.OData.Client.BodyOperationParameter("login", login), new global::Microsoft.OData.Client.BodyOperationParameter("password", password));
        }
    }
}
#pragma warning restore 1591
