/*
 * Shows the categories under one parent on a Xamarin.Forms page, loaded by its view model. Tapping
 * a category that has children pushes a new page of the same kind for that child, so the category
 * tree is browsed one level per page.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Draderex.Helper;
using Draderex.ViewModels;
using Grand.Plugin.Misc.Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    [DesignTimeVisible(false)]
    public partial class CatogoryPage : ContentPage
    {

        public static Page page;
        CatogoryViewModel viewModel;
        public CatogoryPage(string name, string parentCategoryId)
        {
            InitializeComponent();
            BindingContext = viewModel = new CatogoryViewModel();
            Title = name;
            // The parent Id is set before loading so the load can use it.
            viewModel.parentCategoryId = parentCategoryId;
            if (viewModel.CategoriesItems.Count == 0)
            {
                viewModel.ExecuteAllItemsCategoryCommand();
            }

        }
        void TapGestureRecognizer_Tapped_ClickSlider(object sender, EventArgs e)
        {
        }

        private void TapGestureRecognizer_Category(object sender, EventArgs e)
        {
            // The tapped Grid's first child must be a Label holding the category Id, or the casts
            // throw.
            Label idHoleder = (Label)((Grid)sender).Children.ElementAt(0);
            CategoryMobileModel category = (viewModel.CategoriesItems.Where(g => g.Id == idHoleder.Text)).FirstOrDefault();

            if (category == null)
                return;
            // Tapping a category without children does nothing.
            if (category.HasChildren)
            {
                Navigation.PushAsync(new CatogoryPage(category.Name, category.Id));

            }
        }
    }
}
