namespace Grand.Plugin.Misc.Mobile.Models
{    
    using BaseViewModel = Nop.Web.Models.Common.BaseViewModel;
    /// <summary>
    /// Represents a return request model
    /// </summary>
    public class ReturnRequestMobileModel 
    {
        public ReturnRequestMobileModel()
        {
        }
        #region Generated Properties
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public int OrderId
        {
            get
            {
                return this._OrderId;
            }
            set
            {
                this._OrderId = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string CustomOrderNumber
        {
            get
            {
                return this._CustomOrderNumber;
            }
            set
            {
                this._CustomOrderNumber = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public int ReturnRequestReasonId
        {
            get
            {
                return this._ReturnRequestReasonId;
            }
            set
            {
                this._ReturnRequestReasonId = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public System.Collections.ObjectModel.Collection<BaseViewModel> AvailableReturnReasons
        {
            get
            {
                return this._AvailableReturnReasons;
            }
            set
            {
                this._AvailableReturnReasons = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public int ReturnRequestActionId
        {
            get
            {
                return this._ReturnRequestActionId;
            }
            set
            {
                this._ReturnRequestActionId = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public System.Collections.ObjectModel.Collection<BaseViewModel> AvailableReturnActions
        {
            get
            {
                return this._AvailableReturnActions;
            }
            set
            {
                this._AvailableReturnActions = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Comments
        {
            get
            {
                return this._Comments;
            }
            set
            {
                this._Comments = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public bool AllowFiles
        {
            get
            {
                return this._AllowFiles;
            }
            set
            {
                this._AllowFiles = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public System.Guid UploadedFileGuid
        {
            get
            {
                return this._UploadedFileGuid;
            }
            set
            {
                this._UploadedFileGuid = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public string Result
        {
            get
            {
                return this._Result;
            }
            set
            {
                this._Result = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public int Id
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
        public System.Collections.ObjectModel.Collection<OrderItemModelMobile> Items
        {
            get
            {
                return this._Items;
            }
            set
            {
                this._Items = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public System.Collections.Generic.Dictionary<string, object> DynamicProperties
        {
            get
            {
                return this._DynamicProperties;
            }
            set
            {
                this._DynamicProperties = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        public static ReturnRequestMobileModel CreateReturnRequestMobileModel(int orderId, int returnRequestReasonId, int returnRequestActionId, bool allowFiles, System.Guid uploadedFileGuid, int ID)
        {
            return new ReturnRequestMobileModel
            {
                OrderId = orderId,
                ReturnRequestReasonId = returnRequestReasonId,
                ReturnRequestActionId = returnRequestActionId,
                AllowFiles = allowFiles,
                UploadedFileGuid = uploadedFileGuid,
                Id = ID
            };
        }
        #endregion

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private int _OrderId;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _CustomOrderNumber;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private int _ReturnRequestReasonId;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private System.Collections.ObjectModel.Collection<BaseViewModel> _AvailableReturnReasons = new System.Collections.ObjectModel.Collection<BaseViewModel>();

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private int _ReturnRequestActionId;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private System.Collections.ObjectModel.Collection<BaseViewModel> _AvailableReturnActions = new System.Collections.ObjectModel.Collection<BaseViewModel>();

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Comments;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private bool _AllowFiles;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private System.Guid _UploadedFileGuid;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private string _Result;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private int _Id;

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private System.Collections.ObjectModel.Collection<OrderItemModelMobile> _Items = new System.Collections.ObjectModel.Collection<OrderItemModelMobile>();

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.OData.Client.Design.T4", "2.7.0")]
        private System.Collections.Generic.Dictionary<string, object> _DynamicProperties = new System.Collections.Generic.Dictionary<string, object>();

    }
}
