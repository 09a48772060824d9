/*
 * Builds, in code, the visual template for one order in the account page's order list: a padded
 * stack holding a grid whose rows show the order number, status, date and total, each bound to the
 * item's properties, plus buttons for details and item returns. LoadDataTemplate needs root
 * assigned first, because the buttons' Clicked events are wired to handlers on that page instance.
 * Captions and button texts come from Translate, which calls the translate markup extension
 * directly. Each helper positions its element through the grid's attached Row and Column
 * properties.
 */
using Draderex.Helper;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
    public partial class MyAccountPage : ContentPage
    {
    	private sealed partial class OrderTemplate
    	{
    		private const string LabelFontFamily = "MyAwesomeCustomFont";

    		/// <summary>
    		/// Must be set before LoadDataTemplate runs; if it is null, reading
    		/// root.Button_Clicked_4 throws a NullReferenceException.
    		/// </summary>
    		internal MyAccountPage root;

    		internal object LoadDataTemplate()
    		{
    			var orderGrid = new Grid { RowSpacing = 1 };
    			// Fixed 25-unit rows; CreateInfoRow places the four info rows at indices 0 to 3.
    			for (int row = 0; row < 5; row++)
    			{
    				orderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
    			}
    			orderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

    			// Keeps the order Id bound into the item's visual tree without showing it.
    			var idLabel = new Label { IsVisible = false };
    			idLabel.SetBinding(Label.TextProperty, "Id");
    			orderGrid.Children.Add(idLabel);

    			orderGrid.Children.Add(CreateInfoRow(0, "orderno", "CustomOrderNumber"));
    			orderGrid.Children.Add(CreateInfoRow(1, "orderStatus", "OrderStatus"));
    			// The binding path walks through CreatedOn to its DateTime property.
    			orderGrid.Children.Add(CreateInfoRow(2, "orderdate", "CreatedOn.DateTime"));
    			orderGrid.Children.Add(CreateInfoRow(3, "ordertotal", "OrderTotal"));

    			// Both buttons share row 5; StartAndExpand here and EndAndExpand below push them
    			// to opposite edges of the same cell.
    			var detailsButton = CreateActionButton("details", LayoutOptions.StartAndExpand);
    			detailsButton.Clicked += root.Button_Clicked_4;
    			orderGrid.Children.Add(detailsButton);

    			var returnButton = CreateActionButton("ReturnItem", LayoutOptions.EndAndExpand);
    			// The button appears only while the bound item's ShowReturnButton value is true.
    			returnButton.SetBinding(VisualElement.IsVisibleProperty, "ShowReturnButton");
    			returnButton.Clicked += root.Button_Clicked_5;
    			orderGrid.Children.Add(returnButton);

    			var separator = new BoxView
    			{
    				BackgroundColor = Color.Gray,
    				HeightRequest = 0.3,
    				VerticalOptions = LayoutOptions.Center,
    				HorizontalOptions = LayoutOptions.FillAndExpand
    			};
    			Grid.SetRow(separator, 6);
    			Grid.SetColumn(separator, 0);
    			orderGrid.Children.Add(separator);

    			var container = new StackLayout { Padding = new Thickness(10) };
    			container.Children.Add(orderGrid);
    			return container;
    		}

    		private static Grid CreateInfoRow(int row, string captionKey, string valuePath)
    		{
    			var grid = new Grid();
    			Grid.SetRow(grid, row);
    			// Three columns: a 120-unit caption, a 10-unit colon, and a star column that takes
    			// the remaining width for the value.
    			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
    			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });
    			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

    			grid.Children.Add(CreateCaptionLabel(Translate(captionKey), 0));
    			grid.Children.Add(CreateCaptionLabel(":", 1));

    			var valueLabel = new Label
    			{
    				TextColor = Color.Black,
    				LineBreakMode = LineBreakMode.WordWrap,
    				FontAttributes = FontAttributes.Bold,
    				FontSize = 12,
    				HorizontalTextAlignment = TextAlignment.Start,
    				HorizontalOptions = LayoutOptions.StartAndExpand
    			};
    			valueLabel.SetBinding(Label.TextProperty, valuePath);
    			Grid.SetColumn(valueLabel, 2);
    			grid.Children.Add(valueLabel);

    			return grid;
    		}

    		private static Label CreateCaptionLabel(string text, int column)
    		{
    			var label = new Label
    			{
    				Text = text,
    				TextColor = Color.Black,
    				FontSize = 18,
    				FontFamily = LabelFontFamily
    			};
    			Grid.SetColumn(label, column);
    			return label;
    		}

    		private static Button CreateActionButton(string textKey, LayoutOptions horizontalOptions)
    		{
    			var button = new Button
    			{
    				Text = Translate(textKey),
    				BackgroundColor = Color.FromHex("#F58220"),
    				TextColor = Color.White,
    				FontSize = 16,
    				HorizontalOptions = horizontalOptions
    			};
    			Grid.SetRow(button, 5);
    			return button;
    		}

    		private static string Translate(string key)
    		{
    			// The extension is given a null service provider, and its result is cast to
    			// string.
    			return (string)new TranslateExtension { Text = key }.ProvideValue(null);
    		}
    	}
    }
}
