/*
 * Keeps the shopping cart and wishlist shown in the app in step with the server through
 * WebApiServices. The load commands fetch on a background task. They then post to the main thread
 * to refill the bound collections CartModell and WishListModell and the shared Showempty and
 * ShowBuyButton flags. The delete and update commands work through the queued lists
 * DeletedItemsList, DeletedItemsWishList and UpdateItemsList, send each change, then post a
 * reload. Each command skips while IsBusy is set, swallows exceptions and clears IsBusy in
 * finally. A posted reload clears IsBusy itself first so that its own guard lets it run.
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
    public class CartViewModel : BaseViewModel
    {
        private int _TotalItems;
        public int TotalItems
        {
            get => this._TotalItems;
            set => this.SetProperty(ref this._TotalItems, value);

        }
        private string _TotalIOrder;
        public string TotalIOrder
        {
            get => this._TotalIOrder;
            set => this.SetProperty(ref this._TotalIOrder, value);

        }
        private bool _Showempty;
        /// <summary>
        /// Both the cart and wishlist loaders write this flag and ShowBuyButton, so their values
        /// reflect whichever load finished last.
        /// </summary>
        public bool Showempty { get => this._Showempty; set => this.SetProperty(ref this._Showempty, value); }
        private bool _ShowBuyButton;
        public bool ShowBuyButton { get => this._ShowBuyButton; set => this.SetProperty(ref this._ShowBuyButton, value); }
        private int _TotalItemsWishList;
        public int TotalItemsWishList { get => this._TotalItemsWishList; set => this.SetProperty(ref this._TotalItemsWishList, value); }
        private ShoppingCartModel _CartModel;
        /// <summary>
        /// Cart from the last LoadCartModel. UpdateFromShoppingCart compares new quantities against
        /// it, so it must have been loaded first or the update throws and is swallowed.
        /// </summary>
        public ShoppingCartModel CartModel { get => this._CartModel; set => this.SetProperty(ref this._CartModel, value); }

        /// <summary>
        /// Bound item collections. Only the main-thread actions posted by the loaders clear and
        /// refill them, and they stay as last filled when a load fails.
        /// </summary>
        public ObservableCollection<ShoppingCartItemModel> CartModell { get; set; }
        public ObservableCollection<WishlistItemModel> WishListModell { get; set; }
        private WishlistModel _WishListModel;
        public WishlistModel WishListModel { get => this._WishListModel; set => this.SetProperty(ref this._WishListModel, value); }
        private OrderTotalsMobileModel _OrderTotal;
        public OrderTotalsMobileModel OrderTotal { get => this._OrderTotal; set => this.SetProperty(ref this._OrderTotal, value); }

        public Command LoadCartModelCommand { get; set; }
        public Command LoadWishListModelCommand { get; set; }
        public Command DeleteItemFromShoppingCartCommand { get; set; }
        public Command DeleteItemFromWishListCommand { get; set; }
        public Command UpdateItemFromShoppingCartCommand { get; set; }
        /// <summary>
        /// Cart item ids queued for removal. DeleteFromShoppingCart clears the list only after its
        /// loop, so if a delete call throws, every id stays queued, including ones already sent.
        /// </summary>
        public List<string> DeletedItemsList { get; set; }
        public List<string> DeletedItemsWishList { get; set; }
        /// <summary>
        /// Entries whose Id and Quentity are strings parsed by UpdateFromShoppingCart. The list is
        /// cleared only after every entry has gone through without an exception.
        /// </summary>
        public List<BaseModel> UpdateItemsList { get; set; }
        public int _cartListHeigth;
        /// <summary>
        /// The sizes below come from IniProperties once, in the constructor, and are not recomputed
        /// afterwards.
        /// </summary>
        public int cartListHeigth { get => this._cartListHeigth; set => this.SetProperty(ref this._cartListHeigth, value); }
        public int _wishListHeigth;
        public int wishListHeigth { get => this._wishListHeigth; set => this.SetProperty(ref this._wishListHeigth, value); }
        public int _wishListimageWidth;
        public int wishListimageWidth { get => this._wishListimageWidth; set => this.SetProperty(ref this._wishListimageWidth, value); }
        /// <summary>
        /// Collections are created here before any command exists, so the commands never see null
        /// lists.
        /// </summary>
        public CartViewModel()
        {
            WishListModell = new ObservableCollection<WishlistItemModel>();
            CartModell = new ObservableCollection<ShoppingCartItemModel>();
            DeletedItemsWishList = new List<string>();
            DeletedItemsList = new List<string>();
            UpdateItemsList = new List<BaseModel>();
            LoadCartModelCommand = new Command(() => LoadCartModel());
            LoadWishListModelCommand = new Command(() => LoadWishListModel());
            DeleteItemFromShoppingCartCommand = new Command(() => DeleteFromShoppingCart());
            UpdateItemFromShoppingCartCommand = new Command(() => UpdateFromShoppingCart());
            // List heights leave room for the surrounding layout. A screen height of 800 gives a
            // cart list of 650 and a wishlist of 630.
            this.cartListHeigth = Draderex.Helper.IniProperties.screenHeigth - 150;
            this.wishListHeigth = Draderex.Helper.IniProperties.screenHeigth - 170;
            // This fits three images per row. A width of 360 gives 360 / 3 - 10 = 110.
            this.wishListimageWidth = Draderex.Helper.IniProperties.screenWidth / 3 - 10;
        }
        /// <summary>
        /// Skips while IsBusy is set, so a call made during another load is dropped, not queued.
        /// </summary>
        void LoadCartModel()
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
                    CartModel = WebApiServices.getShoppingCartItems();
                    // Both fetches and the SubTotal replace run before anything is posted. A
                    // failure in any of them skips the post and leaves the bound list and flags
                    // unchanged.
                    OrderTotal = WebApiServices.getOrderTotals();
                    // Only SubTotal is localized here. Other total fields keep "LE".
                    if (WebApiServices.LanguageId == 2)
                    {
                        OrderTotal.SubTotal = OrderTotal.SubTotal.Replace("LE", "ج.م");
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // clear before adding to liste .
                        CartModell.Clear();
                        // The bound list is rebuilt only when the cart has items. An empty cart
                        // only toggles the visibility flags.
                        if (CartModel.Items.Count > 0)
                        {
                            ShowBuyButton = true;
                            Showempty = false;
                            foreach (var item in CartModel.Items)
                            {
                                // Each warning is appended on its own line, so two warnings "A"
                                // and "B" yield "A\nB\n" after any existing comment.
                                foreach (var warn in item.Warnings)
                                {
                                    item.CommentProd = item.CommentProd + warn + "\n";
                                }
                                if (WebApiServices.LanguageId == 2)
                                {
                                    item.UnitPrice = item.UnitPrice.Replace("LE", "ج.م");
                                }
                                CartModell.Add(item);
                            }

                        }
                        else
                        {
                            Showempty = true;
                            ShowBuyButton = false;
                        }
                    });
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    // This may run before the posted refill does, so another load can start while
                    // the previous main-thread update is still pending.
                    IsBusy = false;
                }
            });
        }

        void LoadWishListModel()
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

                    // Only UnitPrice is localized for wishlist items, and only inside the posted
                    // action below.
                    WishListModel = WebApiServices.getWishlistItems();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // clear before adding to liste . 
                        WishListModell.Clear();
                        // As in the cart, the list is rebuilt only when the wishlist is non-empty.
                        if (WishListModel.Items.Count > 0)
                        {
                            foreach (var item in WishListModel.Items)
                            {
                                if (WebApiServices.LanguageId == 2)
                                {
                                    item.UnitPrice = item.UnitPrice.Replace("LE", "ج.م");
                                }
                                WishListModell.Add(item);
                            }
                            Showempty = false;
                            ShowBuyButton = true;
                            // Count of the wishlist as loaded, kept alongside the flags; an empty
                            // wishlist sets it to 0.
                            TotalItemsWishList = WishListModel.Items.Count;
                        }
                        else
                        {
                            Showempty = true;
                            ShowBuyButton = false;
                            TotalItemsWishList = 0;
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
        /// Cart and wishlist deletions are handled in one call, with the cart list first, so both
        /// queues are drained by a single command.
        /// </summary>
        void DeleteFromShoppingCart()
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
                    // Each id is sent to the server one call at a time, and the lists are emptied
                    // once sent. A reload is posted only for the list that had deletions.
                    if (DeletedItemsList.Count > 0)
                    {
                        foreach (var item in DeletedItemsList)
                        {
                            WebApiServices.deleteItemFromShoppingCart(item);

                        }
                        DeletedItemsList.Clear();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // IsBusy is cleared first because LoadCartModel returns at once while
                            // it is set, and this post may run before the finally below.
                            IsBusy = false;
                            LoadCartModelCommand.Execute(null);

                        });
                    }
                    if (DeletedItemsWishList.Count > 0)
                    {
                        foreach (var item in DeletedItemsWishList)
                        {
                            // Wishlist ids go through the same shopping-cart delete call.
                            WebApiServices.deleteItemFromShoppingCart(item);

                        }
                        DeletedItemsWishList.Clear();
                        // The same reset applies here. When both lists had deletions, this second
                        // post clears IsBusy again before the wishlist load.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsBusy = false;
                            LoadWishListModelCommand.Execute(null);

                        });
                    }

                }
                catch (Exception ex)
                {
                }
                finally
                {
                    // Runs even when neither list had ids, so a call with both queues empty only
                    // toggles IsBusy.
                    IsBusy = false;

                }
            });
        }
        void UpdateFromShoppingCart()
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

                    // Id and Quentity are strings. Convert.ToInt32 throws on non-numeric text,
                    // which stops the loop, and the catch then skips the reload.
                    foreach (var item in UpdateItemsList)
                    {
                        // Convert.ToInt32 on a null string gives 0, so a missing Id or Quentity is
                        // treated as zero, not as an error.
                        var itemId = Convert.ToInt32( item.Id);
                        var newquantity = Convert.ToInt32(item.Quentity);
                        // Compares against the cart from the last load, so CartModel must be
                        // loaded before updating. Only changed quantities are sent.
                        var oldQuantity = CartModel.Items.Where(g => g.Id == itemId).FirstOrDefault().Quantity;
                        if (oldQuantity != newquantity)
                        {
                            // The original string Id is sent, not the parsed itemId.
                            WebApiServices.updateCartQuantity(item.Id, newquantity);
                        }

                    }
                    UpdateItemsList.Clear();
                    // The cart is reloaded once after all updates so totals and prices come from
                    // the server.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Cleared before the reload for the same reason as in
                        // DeleteFromShoppingCart, since LoadCartModel would otherwise return at
                        // once.
                        IsBusy = false;
                        LoadCartModelCommand.Execute(null);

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


    }
}
