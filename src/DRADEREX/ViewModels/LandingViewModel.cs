/*
 * Supplies a slider whose height equals IniProperties.screenHeigth and whose items come from
 * DataLanding.GetSliderAsync(true) each time LoadSliderCommand runs.
 */
using Draderex.Helper;
using Draderex.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Draderex.ViewModels
{
    public class LandingViewModel : BaseViewModel
    {
        public ObservableCollection<Landing> _LandingItems;

        public ObservableCollection<Landing> LandingItems
        {
            get { return _LandingItems; }
            set { SetProperty<ObservableCollection<Landing>>(ref _LandingItems, value); }
        }

        public Command LoadSliderCommand { get; set; }
        public int _sliderHeigth;
        public int sliderHeigth
        {
            get { return _sliderHeigth; }
            set { SetProperty<int>(ref _sliderHeigth, value); }
        }

        public LandingViewModel()
        {
            LandingItems = new ObservableCollection<Landing>();
            // The height is copied once at construction, so later changes to screenHeigth do not
            // show here unless sliderHeigth is set again.
            sliderHeigth = IniProperties.screenHeigth;

            LoadSliderCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            // The list is cleared before the await, so the slider stays empty while the fetch is
            // pending. Each run replaces the items and does not add to them.
            LandingItems.Clear();
            var LandingItemsSlice = await DataLanding.GetSliderAsync(true);

            foreach (var item in LandingItemsSlice)
            {
                LandingItems.Add(item);
            }
        }
    }
}
