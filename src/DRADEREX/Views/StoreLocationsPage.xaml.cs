/*
 * Shows store locations as a grouped list whose groups fold and unfold. The constructor loads the
 * groups in the background into _allGroups. UpdateListContent then builds _expandedGroups, a
 * display copy with one entry per loaded group in the same order, and binds the list to it. The
 * header tap handlers find the tapped group's position in _expandedGroups, flip Expanded on the
 * loaded group at that position and rebuild. Tapping a store row reads its fields from the row's
 * layout and opens a map page for it.
 */
using Draderex.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Draderex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StoreLocationsPage : ContentPage
	{
		/// <summary>
		/// Static, so the view model stays reachable through the class, and each new page replaces
		/// it.
		/// </summary>
		public static StoreLocationViewModel viewModel;
		/// <summary>
		/// Groups as loaded, with every store kept whether the group is folded or not.
		/// </summary>
		ObservableCollection<StoreLocationGroupViewModel> _allGroups;
		/// <summary>
		/// Display copies bound to GroupedView, rebuilt on every UpdateListContent, so a position
		/// here is the position of the same group in _allGroups.
		/// </summary>
		ObservableCollection<StoreLocationGroupViewModel> _expandedGroups;
		public static Page page;
		public StoreLocationsPage()
		{
			InitializeComponent();
			page = this;
			stkFooter.Children.Add(new Draderex.Views.Controls.Footer(string.Empty, this));
			BindingContext = viewModel = new StoreLocationViewModel();

			// The load runs off the UI thread, and the list is built back on the main thread only
			// once the load finishes.
			if (viewModel.StoreLocationGroup.Count == 0)
			{
				Task.Run(async () =>
				{
					await viewModel.ExecuteAllItemsCommand();
					_allGroups = viewModel.StoreLocationGroup;

					Device.BeginInvokeOnMainThread(() => {
						UpdateListContent();
					});
				});
			}
		}
		public void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			if (viewModel.StoreLocationGroup.Count > 0)
				UpdateListContent();
		}
		async void HeaderTapped(object sender, EventArgs args)
		{
			// The lookup relies on _expandedGroups being built one-for-one and in order from
			// _allGroups, so one index names the same group in both.
			var groupToExpandOrHide = _expandedGroups.IndexOf((sender as Button).CommandParameter as StoreLocationGroupViewModel);

			_allGroups[groupToExpandOrHide].Expanded = !_allGroups[groupToExpandOrHide].Expanded;

			UpdateListContent();
		}
		async void Button_Clicked(object sender, EventArgs e)
		{
		}
		void UpdateListContent()
		{
			// Both IsBusy changes are queued to the main thread rather than set inline.
			Device.BeginInvokeOnMainThread(async () => {
				viewModel.IsBusy = true;
			});

			// Rebuilds display copies rather than changing the loaded groups: a folded group keeps
			// its header but gets no rows, and StoreCount keeps the full count so it is still known
			// while folded.
			_expandedGroups = new ObservableCollection<StoreLocationGroupViewModel>();
			foreach (StoreLocationGroupViewModel group in _allGroups)
			{
				var newGroup = new StoreLocationGroupViewModel(group.Title, group.ShortName, group.Expanded);
				newGroup.StoreCount = group.Count;
				if (group.Expanded)
				{
					foreach (var storeLocation in group)
					{
						newGroup.Add(storeLocation);
					}
				}
				_expandedGroups.Add(newGroup);
			}
			Device.BeginInvokeOnMainThread(async () => {
				viewModel.IsBusy = false;
			});
		
			GroupedView.ItemsSource = _expandedGroups;
		}

		void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
		{
			// Same toggle as HeaderTapped, but the group comes from the Button that is the first
			// child of the tapped layout.
			var groupToExpandOrHide = _expandedGroups.IndexOf((((sender as StackLayout).Children.ElementAt(0) as Button).CommandParameter as StoreLocationGroupViewModel));

			_allGroups[groupToExpandOrHide].Expanded = !_allGroups[groupToExpandOrHide].Expanded;

			UpdateListContent();
		}
		void ImageButton_Clicked(object sender, EventArgs e)
		{
			// Same toggle, with the group taken from the ImageButton's own CommandParameter.
			var groupToExpandOrHide = _expandedGroups.IndexOf(((sender as ImageButton).CommandParameter as StoreLocationGroupViewModel));

			_allGroups[groupToExpandOrHide].Expanded = !_allGroups[groupToExpandOrHide].Expanded;

			UpdateListContent();
		}

		void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
		{
			// Fields are read by child position, so this depends on the row template order: Id,
			// Long, Lat, a layout holding name and phone, then Description.
			var Id = (((sender as Grid).Children.ElementAt(0) as Label)).Text;          
			var Long = (((sender as Grid).Children.ElementAt(1) as Label)).Text;            
			var Lat = (((sender as Grid).Children.ElementAt(2) as Label)).Text;  
			var Name = (((((sender as Grid).Children.ElementAt(3)) as StackLayout).Children.ElementAt(0) as StackLayout).Children.ElementAt(1) as Label).Text;
			var Phone = (((((sender as Grid).Children.ElementAt(3)) as StackLayout).Children.ElementAt(1) as StackLayout).Children.ElementAt(1) as Label).Text;
			var Description = (((sender as Grid).Children.ElementAt(4)) as Label).Text;
			var storeLocationModel = new Grand.Plugin.Misc.Mobile.Models.StoreLocationModel();
			storeLocationModel.Id = Id;
			storeLocationModel.Lat = Lat;
			storeLocationModel.Name = Name;
			storeLocationModel.Phone = Phone;
			storeLocationModel.Long = Long;
			storeLocationModel.Description = Description;
			Device.BeginInvokeOnMainThread(async () => {
				// Pushed on the navigation stack of the app's master-detail Detail page.
				await App.masterDetailPage.Detail.Navigation.PushAsync(new mapsLocation(storeLocationModel));
			});
		}

		/// <summary>
		/// Same load as the constructor's, but awaited by the caller instead of run as a background
		/// task.
		/// </summary>
		async Task LoadAllItems()
		{
			await viewModel.ExecuteAllItemsCommand();
			_allGroups = viewModel.StoreLocationGroup;
			Device.BeginInvokeOnMainThread(() => {
				UpdateListContent();
			});
		}
	}
}
