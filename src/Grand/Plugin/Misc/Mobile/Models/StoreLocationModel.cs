namespace Grand.Plugin.Misc.Mobile.Models
{    
    /// <summary>
    /// Represents a store location model
    /// </summary>
    public class StoreLocationModel 
    {
        public StoreLocationModel()
        {
        }
        #region Generated Properties
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                this._Id = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public int Order
        {
            get
            {
                return this._Order;
            }
            set
            {
                this._Order = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Lat
        {
            get
            {
                return this._Lat;
            }
            set
            {
                this._Lat = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Long
        {
            get
            {
                return this._Long;
            }
            set
            {
                this._Long = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Phone
        {
            get
            {
                return this._Phone;
            }
            set
            {
                this._Phone = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string SeName
        {
            get
            {
                return this._SeName;
            }
            set
            {
                this._SeName = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public System.Nullable<int> CityId
        {
            get
            {
                return this._CityId;
            }
            set
            {
                this._CityId = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string CityName
        {
            get
            {
                return this._CityName;
            }
            set
            {
                this._CityName = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public bool showPhone
        {
            get
            {
                return this._showPhone;
            }
            set
            {
                this._showPhone = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public static StoreLocationModel CreateStoreLocationModel(int order, bool showPhone)
        {
            return new StoreLocationModel
            {
                Order = order,
                showPhone = showPhone
            };
        }
        #endregion

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Id;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private int _Order;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Name;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Description;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Lat;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Long;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Phone;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _SeName;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private System.Nullable<int> _CityId;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _CityName;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private bool _showPhone;
    }
}
