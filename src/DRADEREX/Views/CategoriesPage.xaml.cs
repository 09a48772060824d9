/*
 * Shows one level of the category tree and drills down on tap: a category with children pushes a
 * new instance of this page, and a leaf category opens a products page. A static flag in
 * IniProperties is set while the root level is showing, so that only a tap there records the
 * category id. Back presses pop the page through a main-thread callback.
 */
using Grand.Plugin.Misc.Mobile.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using Draderex.ViewModels;

namespace Draderex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class CategoriesPage : ContentPage
    {
        /// <summary>
        /// Overwritten by every new instance, so it refers to the most recently constructed
        /// categories page.
        /// </summary>
        public static Page page;
        private CatogoryViewModel viewModel;

        public CategoriesPage(string name, string parentCategoryId)
        {
            InitializeComponent();

            page = this;

            stkFooter.Children.Add(new Draderex.Views.Controls.Footer("Categories", this));
            Application.Current.SavePropertiesAsync();

            BindingContext = viewModel = new CatogoryViewModel();
            Title = name;
            viewModel.parentCategoryId = parentCategoryId;


            // A fresh view model is created just above, so the load runs only when it starts with
            // no items.
            if (viewModel.CategoriesItems.Count == 0)
            {
                viewModel.ExecuteAllItemsCategoryCommand();
            }

        }

        protected override void OnAppearing()
        {
            // An empty or "0" parent id marks the root level, and the flag is re-armed each time
            // that page reappears.
            if (String.IsNullOrEmpty(viewModel.parentCategoryId) || viewModel.parentCategoryId == "0")
            {
                Draderex.Helper.IniProperties.categoriesIds = true;

            }

        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                viewModel.IsBusy = false;
                if (String.IsNullOrEmpty(viewModel.parentCategoryId) || viewModel.parentCategoryId == "0")
                {
                    base.OnBackButtonPressed();
                    await Navigation.PopAsync();

                }
                else
                {
                    base.OnBackButtonPressed();
                    await Navigation.PopAsync();
                }
            });

            // Returning true stops the default back handling, so the page is popped only by the
            // queued callback.
            return true;

         
        }

        void TapGestureRecognizer_Tapped_ClickSlider(System.Object sender, System.EventArgs e)
        {
        }



        void TapGestureRecognizer_Category(System.Object sender, System.EventArgs e)
        {
            // Assumes the tapped view is a Grid whose first child is a Label holding the category
            // id; any other layout throws on the cast.
            Label idHoleder = (Label)((Grid)sender).Children.ElementAt(0);
            var c = viewModel.CategoriesItems.Where(g => g.Id == idHoleder.Text).FirstOrDefault();
            if (c == null)
                return;

            if(Draderex.Helper.IniProperties.categoriesIds) {
                Draderex.Helper.IniProperties.categoriesId = c.Id;
            }

            if (c.HasChildren)
            {
                // Cleared before descending so that taps on deeper levels keep the id stored at
                // the root level.
                Draderex.Helper.IniProperties.categoriesIds = false;
                Navigation.PushAsync(new CategoriesPage (c.Name, c.Id));
            }
            else
            {
                Navigation.PushAsync(new ProductsPage(2, new CategoryMobileModel() { Name = c.Name, Id = c.Id.ToString() }, 20));
            }
        }

    }
}
