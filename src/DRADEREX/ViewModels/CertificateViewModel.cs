/*
 * Fills certItems with a fixed set of five certificate images whenever LoadSliderCommand runs.
 * ExecuteLoadItemsCommand is marked async but awaits nothing, so it runs synchronously on the
 * caller's thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Draderex.Models;
using Xamarin.Forms;

namespace Draderex.ViewModels
{
    public class CertificateViewModel : BaseViewModel
    {
        public ObservableCollection<Landing> _certItems;

        public ObservableCollection<Landing> certItems
        {
            get { return _certItems; }
            set { SetProperty<ObservableCollection<Landing>>(ref _certItems, value); }
        }

        public Command LoadSliderCommand { get; set; }

        public CertificateViewModel()
        {
            certItems = new ObservableCollection<Landing>();

            LoadSliderCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            // Clearing first means that running the command again leaves the same five items, with
            // no duplicates.
            certItems.Clear();

            // The images appear in the order they are added here, from cer1.jpg through
            // qualifying.jpg.
            certItems.Add(new Landing
            {
                ImageName = "cer1.jpg"
            });

            certItems.Add(new Landing
            {
                ImageName = "cer2.jpg"
            });

            certItems.Add(new Landing
            {
                ImageName = "cer3.jpg"
            });

            certItems.Add(new Landing
            {
                ImageName = "warp.jpg"
            });

            certItems.Add(new Landing
            {
                ImageName = "qualifying.jpg"
            });
        }
    }
}
