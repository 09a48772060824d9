/*
 * Loads store locations and groups them by city into StoreLocationGroup for display.
 * ExecuteAllItemsCommand first waits on App.InitApiTask and then fetches the list. When the list
 * has entries, it clears Showempty and adds one group per city, copying each store into a
 * StoreLocationModel. It returns the fetched count.
 */
using System;
using System.Collections.ObjectModel;
using Draderex.Helper;
using Grand.Plugin.Misc.Mobile.Models;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace Draderex.ViewModels
{
	public class StoreLocationViewModel : BaseViewModel
	{
		public StoreLocationViewModel()
		{
			this.StoreLocationGroup = new ObservableCollection<StoreLocationGroupViewModel>();
			this.StoreLocation = new ObservableCollection<StoreLocationModel>();
		}
        private Boolean _Showempty;
        public Boolean Showempty
        {
            get => _Showempty;
            set => SetProperty(ref _Showempty, value);
        }
        public ObservableCollection<StoreLocationModel> StoreLocation { get; set; }
        public Command RefreshItemsCommand { get; set; }
        public Command ItemTresholdReachedCommand { get; set; }

		private ObservableCollection<StoreLocationGroupViewModel> _StoreLocationGroup;
		public ObservableCollection<StoreLocationGroupViewModel> StoreLocationGroup
		{
			get { return _StoreLocationGroup; }
			set { SetProperty(ref _StoreLocationGroup, value); }
		}
		public async Task<Int32> ExecuteAllItemsCommand()
		{
            // Awaits App.InitApiTask first, so the fetch below starts only after that task
            // completes.
            await App.InitApiTask;
            var list = WebApiServices.getStoresLocation();
            // On an empty list nothing changes: Showempty and the previous groups keep their
            // values, and 0 is returned.
            if (list.Count() > 0)
            {
                this.Showempty = false;
                // A new load replaces the groups of an earlier one.
                StoreLocationGroup.Clear();
                var results = list.GroupBy(s => s.CityName);
                foreach (var item in results)
                {
                    var group = new StoreLocationGroupViewModel(item.Key, item.Key, false);
                    // Collects stores whose CityName equals the group key, so order within a group
                    // follows the fetched list.
                    foreach (var store in list.Where(g => g.CityName == item.Key))
                    {
                        // showPhone is false for a null or empty phone, so each copy records
                        // whether a phone number exists.
                        group.Add(new StoreLocationModel()
                        {
                            Name = store.Name,
                            Id = store.Id,
                            Lat = store.Lat,
                            Long = store.Long,
                            Phone = store.Phone,
                            showPhone = string.IsNullOrEmpty(store.Phone) ? false : true,
                            Description = store.Description
                        });
                    }
                    StoreLocationGroup.Add(group);
                }
            }

            return list.Count();
		}
	}
}
