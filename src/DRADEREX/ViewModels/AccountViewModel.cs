/*
 * Backs the account screens. Each Command created in the constructor runs a private loader that
 * calls the static WebApiServices on a background task and stores the result in a bindable
 * property. Login state is read once from WebApiServices when the object is built, and it decides
 * whether login or user details are shown. All loaders share IsBusy: most of them return at once
 * while it is set, so a repeated command during a load is ignored, and every loader clears it in
 * finally. Inputs such as OrderId and CurrentAddress must be set before the matching command runs.
 * Exceptions are swallowed, so a call that throws leaves the property it would have set unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Nop.Web.Models.Customer;
using Xamarin.Forms;
using Nop.Web.Models.Order;
using System.Collections.ObjectModel;
using Nop.Web.Models.Common;
using Nop.Web.Models.ShoppingCart;
using Grand.Plugin.Misc.Mobile.Models;
using Draderex.Helper;

namespace Draderex.ViewModels
{
    public class AccountViewModel : BaseViewModel
    {

        /// <summary>
        /// True only when the last LoadAddresses fetch returned no addresses; it is set on the main
        /// thread.
        /// </summary>
        private bool _Showempty;
        public bool Showempty
        {
            get => this._Showempty;
            set
            {
                this._Showempty = value;
                //We must manually invoke this because we are not using Set<T>
                this.OnPropertyChanged("Showempty");
            }
        }
        private bool _HideLogin;
        /// <summary>
        /// Only the constructor sets this and ShowUserInfo, always as opposites; nothing in this
        /// class updates either one later.
        /// </summary>
        public bool HideLogin
        {
            get => this._HideLogin;
            set => this.SetProperty(ref this._HideLogin, value);

        }
        /// <summary>
        /// Plain property with no change notification. LoadReturnRequest and LoadPrepareReturnOrder
        /// read it, so assign it before running their commands.
        /// </summary>
        public string OrderId { get; set; }
        /// <summary>
        /// Created once in the constructor and never replaced, so bindings keep the same instance;
        /// LoadPrepareOrder refills it in place.
        /// </summary>
        public ObservableCollection<OrderListDetailsModel> OrderItems { get; set; }
        private AddressModel _CurrentAddress;
        /// <summary>
        /// Starts as an empty AddressModel, so LoadPrepareAddress and LoadStateList can read its
        /// Id, CountryId and StateProvinceId without a null check. An Id of 0 is treated as no
        /// existing address.
        /// </summary>
        public AddressModel CurrentAddress
        {
            get => this._CurrentAddress;
            set => this.SetProperty(ref this._CurrentAddress, value);

        }
        private bool _ShowUserInfo;
        public bool ShowUserInfo
        {
            get => this._ShowUserInfo;
            set => this.SetProperty(ref this._ShowUserInfo, value);

        }
        private string _CheckOutUrl;
        public string CheckOutUrl
        {
            get => this._CheckOutUrl;
            set => this.SetProperty(ref this._CheckOutUrl, value);

        }
        private string _returnRequestUrl;
        public string ReturnRequestUrl
        {
            get => this._returnRequestUrl;
            set => this.SetProperty(ref this._returnRequestUrl, value);

        }
        /// <summary>
        /// Each command is assigned once in the constructor and runs a loader that takes no
        /// parameter; the loaders read their inputs from this object's properties.
        /// </summary>
        public Command LoadPrepareOrdersCommand { get; set; }
        
        public Command LoadPreparereturnOrderCommand { get; set; }
        public Command LoadRegisterModelCommand { get; set; }
        public Command LoadCustomerAddressesCommand { get; set; }
        public Command LoadPrepareAddressCommand { get; set; }
        public Command LoadStateListCommand { get; set; }
        public Command LoadCheckOutCommand { get; set; }
        public Command LoadReturnRequestCommand { get; set; }
        public Command LoadCustomerInfoCommand { get; set; }
        private CustomerAddressEditModel _EditCustomerAddressModel;
        public CustomerAddressEditModel EditCustomerAddressModel
        {
            get => this._EditCustomerAddressModel;
            set => this.SetProperty(ref this._EditCustomerAddressModel, value);

        }
        private CustomerOrderListModel _CustomerOrderListModel;
        public CustomerOrderListModel CustomerOrderListModel
        {
            get => this._CustomerOrderListModel;
            set => this.SetProperty(ref this._CustomerOrderListModel, value);

        }
        private ReturnRequestMobileModel _returnRequestMobileModel;
        public ReturnRequestMobileModel ReturnRequestMobileModel
        {
            get => this._returnRequestMobileModel;
            set => this.SetProperty(ref this._returnRequestMobileModel, value);

        }
        private RegisterModel _RegisterViewModel;
        public RegisterModel RegisterViewModel
        {
            get => this._RegisterViewModel;
            set => this.SetProperty(ref this._RegisterViewModel, value);

        }
        private CustomerAddressListModel _CustomerAddressModel;
        public CustomerAddressListModel CustomerAddressModel
        {
            get => this._CustomerAddressModel;
            set => this.SetProperty(ref this._CustomerAddressModel, value);

        }
        private CustomerInfoModel _CurrentCustomerInfo;

        public CustomerInfoModel CurrentCustomerInfo
        {
            get => this._CurrentCustomerInfo;
            set => this.SetProperty(ref this._CurrentCustomerInfo, value);

        }
        private string _FullName;
        public string FullName { 
            get => this._FullName;
            set => this.SetProperty(ref this._FullName, value);

        }
        /// <summary>
        /// Holds the AvailableCountries entry picked by LoadPrepareAddress, or null when no entry's
        /// Value matches CurrentAddress.CountryId.
        /// </summary>
        private object _SelectedCountry;
        public object SelectedCountry
        {
            get => this._SelectedCountry;
            set => this.SetProperty(ref this._SelectedCountry, value);

        }
        private object _SelectedState;
        public object SelectedState
        {
            get => this._SelectedState;
            set

            {
                this._SelectedState = value;
                //We must manually invoke this because we are not using Set<T>
                this.OnPropertyChanged("SelectedState");
            }
        }
        private List<Nop.Web.Models.Common.BaseViewModel> _StateList;
        /// <summary>
        /// Replaced as a whole by LoadPrepareAddress and LoadStateList rather than edited, so the
        /// setter's notification is what refreshes bindings to it.
        /// </summary>
        public List<Nop.Web.Models.Common.BaseViewModel> StateList
        {
            get => this._StateList;
            set
            {
                this._StateList = value;
                //We must manually invoke this because we are not using Set<T>
                this.OnPropertyChanged("StateList");
            }
        }
        /// <summary>
        /// When logged in with cached customer info, FullName joins first and last name with one
        /// space, so "A" and "B" give "A B". CurrentAddress and StateList are initialised before
        /// any command can run.
        /// </summary>
        public AccountViewModel()
        {
            OrderItems = new ObservableCollection<OrderListDetailsModel>();
            HideLogin = !WebApiServices.loggedIn;
            ShowUserInfo = WebApiServices.loggedIn;
            if (WebApiServices.loggedIn && WebApiServices.currentCustomerInfo != null)
            {
                CurrentCustomerInfo = new CustomerInfoModel();
                FullName = WebApiServices.currentCustomerInfo.FirstName + " " + WebApiServices.currentCustomerInfo.LastName;
                CurrentCustomerInfo = WebApiServices.currentCustomerInfo;
            }
            LoadReturnRequestCommand = new Command(() => LoadReturnRequest());
            LoadPreparereturnOrderCommand = new Command(() => LoadPrepareReturnOrder());
            CurrentAddress = new AddressModel();
            StateList = new List<Nop.Web.Models.Common.BaseViewModel>();
            LoadRegisterModelCommand = new Command(() => LoadPrepareRegister());
            LoadCheckOutCommand = new Command(() => LoadCheckOut());
            LoadCustomerAddressesCommand = new Command(() => LoadAddresses());
            LoadPrepareAddressCommand = new Command(() => LoadPrepareAddress());
            LoadStateListCommand = new Command(() => LoadStateList());
            LoadCustomerInfoCommand = new Command(() => LoadCustomerInfo());
            LoadPrepareOrdersCommand = new Command(() => LoadPrepareOrder());
        }

        void LoadPrepareRegister()
        {
            // The same guard appears in the other guarded loaders: while another load holds IsBusy
            // the call does nothing.
            if (IsBusy)
            {
                return;
            }

            // Set before the task starts, so a second invocation arriving in the meantime hits the
            // guard above.
            IsBusy = true;

            Task.Run(() =>
            {
                try
                {
                    RegisterViewModel = WebApiServices.prepareRegister();

                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Has no IsBusy guard, so it runs even while another load is in progress. It refreshes the
        /// cached customer info, then reads currentCustomerInfo back. If that is null, building the
        /// name throws and nothing is updated.
        /// </summary>
        void LoadCustomerInfo()
        {
            IsBusy = true;
            Task.Run(() =>
            {
                try
                {
                    // The fetch runs on this background task, inside the try, and IsBusy is
                    // cleared once it is done; the bound properties are set on the main thread.
                    WebApiServices.getCustomerInfo();
                    var customerInfo = WebApiServices.currentCustomerInfo;
                    string fullName = customerInfo.FirstName + " " + customerInfo.LastName;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        FullName = fullName;
                        CurrentCustomerInfo = customerInfo;
                    });
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });

        }
        /// <summary>
        /// Only builds a URL and makes no network call. For example, OrderId "15" gives Api_URL
        /// followed by "ReturnRequestMobile/15". A null OrderId concatenates as empty, leaving the
        /// URL ending in a slash.
        /// </summary>
        void LoadReturnRequest()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            Task.Run(() =>
            {
                try
                {
                    ReturnRequestUrl = Helper.IniProperties.Api_URL + "ReturnRequestMobile/" + OrderId;

                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Appends the value returned by WebApiServices.getCookie() as the guid query parameter
        /// after Api_URL plus "mobile/SignInToken".
        /// </summary>
        void LoadCheckOut()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            Task.Run(() =>
            {
                try
                {
                    CheckOutUrl = Helper.IniProperties.Api_URL + "mobile/SignInToken?guid=" + WebApiServices.getCookie();

                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Also unguarded by IsBusy. If the fetch throws, Showempty keeps its old value.
        /// </summary>
        void LoadAddresses()
        {

            IsBusy = true;

            Task.Run(() =>
            {
                try
                {
                    CustomerAddressModel = WebApiServices.getAddresses();
                    if (CustomerAddressModel.Addresses.Count() > 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Showempty = false;
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Showempty = true;

                        });
                    }
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Prepares the edit form for CurrentAddress, then selects its country and state in the
        /// lists.
        /// </summary>
        void LoadPrepareAddress()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            Task.Run(() =>
            {
                try
                {

                    // An existing address sends its Id as text, so Id 12 sends "12"; Id 0 sends
                    // null instead.
                    EditCustomerAddressModel = WebApiServices.prepareAddress(CurrentAddress.Id != 0 ? (CurrentAddress.Id.ToString()) : (null));
                    // FirstOrDefault yields null when no country Value equals the CountryId text,
                    // which leaves no country selected.
                    SelectedCountry = EditCustomerAddressModel.Address.AvailableCountries.Where(g => g.Value == CurrentAddress.CountryId.ToString()).FirstOrDefault();
                    // Uses the same constant country argument as LoadStateList, independent of
                    // SelectedCountry.
                    this.StateList = WebApiServices.GetStatesByCountryId("32");
                    // StateProvinceId is compared with null, so when the address has no state,
                    // SelectedState is left as it was.
                    if (CurrentAddress.StateProvinceId != null)
                    {
                        // On the main thread, from the list current by then: LoadStateList may replace it meanwhile.
                        Device.BeginInvokeOnMainThread(() => SelectedState = StateList.Where(g => g.Id == CurrentAddress.StateProvinceId).FirstOrDefault());
                    }


                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
    
    /// <summary>
    /// Fetches the return-request model for OrderId. OrderId must be assigned first, because the
    /// command passes no parameter.
    /// </summary>
    void LoadPrepareReturnOrder()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            
            Task.Run(() =>
            {
                try
                {
                    
                    ReturnRequestMobileModel = WebApiServices.ReturnRequest(this.OrderId);
                    
                    

                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Fetches the order list on the background task, then rebuilds OrderItems on the main
        /// thread.
        /// </summary>
        void LoadPrepareOrder()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
           
            Task.Run(() =>
            {
                try
                {

                    CustomerOrderListModel = WebApiServices.getOrders();
                    // The clear and the adds are posted to the main thread together, since the
                    // list view is bound to OrderItems.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OrderItems.Clear();
                        foreach (var item in CustomerOrderListModel.Orders)
                        {
                            // When LanguageId is 2, each "LE" in the order total text is replaced
                            // by another currency label before the item is added.
                            if (WebApiServices.LanguageId == 2)
                            {
                                item.OrderTotal = item.OrderTotal.Replace("LE", "ج.م");
                            }
                            OrderItems.Add(item);
                        }
                    });


                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Reloads the state list and reselects the address's state. Because it is guarded, it does
        /// nothing while LoadPrepareAddress is still running.
        /// </summary>
        void LoadStateList()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            Task.Run(() =>
            {
                try
                {
                    StateList = WebApiServices.GetStatesByCountryId("32");
                    if (CurrentAddress.StateProvinceId != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // States are matched by numeric Id, as in LoadPrepareAddress.
                            SelectedState = StateList.Where(g => g.Id == CurrentAddress.StateProvinceId).FirstOrDefault();
                        });
                    }

                }
                catch (Exception ex)
                {
                }
                finally
                {
                        // Cleared even when the fetch throws, so the guard does not stay locked
                        // after a failure.
                        IsBusy = false;
                }
            });
        }

    }
}
