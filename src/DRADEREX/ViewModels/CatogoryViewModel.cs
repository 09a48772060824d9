/*
 * Loads the child categories of parentCategoryId through WebApiServices.getCategoriesById and
 * shows them in CategoriesItems, which the UI observes. The fetch runs on a background task, and
 * the list is changed on the main thread. RefreshItemsCommand runs the same load for
 * pull-to-refresh. IsBusy keeps a second load from starting while one is marked busy.
 * parentCategoryId must be set before a load starts, because each load reads it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Grand.Plugin.Misc.Mobile.Models;
using Draderex.Helper;
using System.Threading.Tasks;

namespace Draderex.ViewModels
{
    public class CatogoryViewModel : BaseViewModel
    {
        public ObservableCollection<CategoryMobileModel> _CategoriesItems;
        public bool _firstcategory;
        public ObservableCollection<CategoryMobileModel> CategoriesItems
        {
            get { return _CategoriesItems; }
            set { SetProperty<ObservableCollection<CategoryMobileModel>>(ref _CategoriesItems, value); }
        }
        public bool Firstcategory
        {
            get { return _firstcategory; }
            set { SetProperty<bool>(ref _firstcategory, value); }
        }
        public Command LoadAllItemsHomePageCommand { get; set; }
        public Command LoadCartIcon { get; set; }
        public string _cartIconSource;
        public string cartIconSource
        {
            get { return _cartIconSource; }
            set { SetProperty<string>(ref _cartIconSource, value); }
        }
        public Command RefreshItemsCommand { get; set; }
        public string parentCategoryId { get; set; }

        public CatogoryViewModel()
        {
            CategoriesItems = new ObservableCollection<CategoryMobileModel>();
           
            // The load only starts a background task and returns, so IsRefreshing is reset before
            // the new categories arrive.
            RefreshItemsCommand = new Command(() =>
            {
                ExecuteAllItemsCategoryCommand();
                IsRefreshing = false;
            });
        }

        public void ExecuteAllItemsCategoryCommand()
        {
            // A call made while a load is marked busy is dropped, not queued.
            if (IsBusy)
                return;

            Device.BeginInvokeOnMainThread(() =>
            {
                IsBusy = true;

            });
            try
            {
               
                // This task is not awaited, so the method returns as soon as the fetch starts.
                Task.Run(async () => 
                {
                    try
                    {
                        IEnumerable<CategoryMobileModel> itemsCategories = await WebApiServices.getCategoriesById(parentCategoryId);
                        // The clear and the adds run together on the main thread. They reuse the
                        // same collection instance, so bindings see only collection change events
                        // and no property change.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            CategoriesItems.Clear();
                            foreach (var item in itemsCategories)
                            {
                                CategoriesItems.Add(item);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // If the request fails, the method returns before the clear, so the
                        // current list stays as it was, and an error is shown.
                        Device.BeginInvokeOnMainThread(() => Toast.ShowError(Draderex.Resources.AppResources.happen));
                        return;
                    }
                    finally
                    {
                        // This runs after both success and failure inside the task, so IsBusy is
                        // cleared once the fetch ends.
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
