/*
 * Shows a popup that lists six product sort orders, each paired with its localized label through
 * EnumWrapper and drawn by Cell through a binding on translation. Picking a row stores the chosen
 * enum in the static ProductsViewModel.sort, refreshes the list in ProductsPage.page and closes
 * the popup. Cancel only closes it.
 */
using System;
using System.Collections.Generic;
using Draderex.Helper;
using Draderex.Resources;
using Draderex.ViewModels;

using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Draderex
{
    class SelectSortingTypePopupPage : PopupPage
    {
        public SelectSortingTypePopupPage()
        {
            var createdOn = new EnumWrapper(Nop.Core.Domain.Catalog.ProductSortingEnum.CreatedOn, AppResources.CreatedOn);
            var nameasc = new EnumWrapper(Nop.Core.Domain.Catalog.ProductSortingEnum.NameAsc, AppResources.nameasc);
            var namedesc = new EnumWrapper(Nop.Core.Domain.Catalog.ProductSortingEnum.NameDesc, AppResources.NameDesc);
            var position = new EnumWrapper(Nop.Core.Domain.Catalog.ProductSortingEnum.Position, AppResources.position);
            var priceasc = new EnumWrapper(Nop.Core.Domain.Catalog.ProductSortingEnum.PriceAsc, AppResources.priceasc);
            var pricedesc = new EnumWrapper(Nop.Core.Domain.Catalog.ProductSortingEnum.PriceDesc, AppResources.pricedesc);


            // The order in which the wrappers are added is the order in which the rows are shown.
            var items = new List<EnumWrapper>();
            items.Add(createdOn);
            items.Add(nameasc);
            items.Add(namedesc);
            items.Add(position);
            items.Add(priceasc);
            items.Add(pricedesc);
            // The 30-unit padding keeps the white body inset from the popup edges.
            Padding = new Thickness(30);

            var body = new StackLayout()
            {
                BackgroundColor = Color.White
            };
            body.Padding = new Thickness(5); 

            var label = new Label()
            {
                Text = AppResources.selectsortingtype + ":",
                FontSize = 18,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            };
            var list = new ListView()
            {
                Footer = ""
            }; 
            
            list.ItemsSource = items;
            // Each row gets a new Cell, whose label binds to the row's translation property.
            list.ItemTemplate = new DataTemplate(typeof(Cell));
            list.ItemSelected += List_ItemSelected;
            list.SeparatorVisibility = SeparatorVisibility.None;

            BorderButton cancelButton = new BorderButton();
            cancelButton.Text = AppResources.Cancel;
            cancelButton.HorizontalOptions = LayoutOptions.End;
            // EndAndExpand pushes the button to the bottom right of the body, below the list.
            cancelButton.VerticalOptions = LayoutOptions.EndAndExpand;
            cancelButton.Margin = new Thickness(10);
            cancelButton.HeightRequest = 40;
            cancelButton.WidthRequest = 80;
            cancelButton.Clicked += CancelButton_Clicked;

            body.Children.Add(label);
            body.Children.Add(list);
            body.Children.Add(cancelButton);
            
            Content = body;
            
        }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();
        }

        void List_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem on the next line raises ItemSelected again with a null item,
            // and this return ignores that second call. Clearing it also lets the same row be
            // picked again later.
            if (e.SelectedItem == null)
                return;
            ((ListView)sender).SelectedItem = null;
            // The new sort is stored before refresh is called and before the popup closes.
            ProductsViewModel.sort = ((EnumWrapper)e.SelectedItem)._enum;
            // ProductsPage.page is the product list on screen, set each time a list appears.
            Views.ProductsPage.page.refresh();
            Navigation.PopPopupAsync();
        }
    }

    class Cell : ViewCell
    {
        public Cell()
        {
            var label = new Label();
            // The path must match the EnumWrapper property name exactly; if the property is
            // renamed, the binding fails silently and the row shows empty text.
            label.SetBinding(Label.TextProperty, "translation");
            label.TextColor = Color.Black;
            label.FontSize = 15;
            label.VerticalOptions = LayoutOptions.Center;
            View = label;
        }
    }

    /// <summary>
    /// Pairs a sort enum value with its display text. ToString returns the text, so any plain text
    /// display of the object shows the label.
    /// </summary>
    class EnumWrapper
    {
        public Nop.Core.Domain.Catalog.ProductSortingEnum _enum { get; set; }
        public string translation { get; set; }

        public EnumWrapper(Nop.Core.Domain.Catalog.ProductSortingEnum _e, string t)
        {
            _enum = _e;
            translation = t;
        }

        public override string ToString()
        {
            return translation;
        }
    }
}
