using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Draderex.Services;
using Xamarin.Forms;

namespace Draderex.ViewModels
{
    /// <summary>
    /// Common base of the view models: change notification, the busy and refreshing flags that
    /// the pages bind to, a title, and the landing data service.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public IDataLanding DataLanding => DependencyService.Get<IDataLanding>();

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        bool isRefreshing = false;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        /// <summary>
        /// Paging of list loads: the page asked for next and the number of items on a page.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageSize { get; set; }

        int itemTreshold = 1;
        /// <summary>
        /// How many items before the end of a list the next page is asked for; -1 once there is
        /// nothing more to load.
        /// </summary>
        public int ItemTreshold
        {
            get { return itemTreshold; }
            set { SetProperty(ref itemTreshold, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs from the current one.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
