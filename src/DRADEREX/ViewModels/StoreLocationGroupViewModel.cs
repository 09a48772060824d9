using System.Collections.ObjectModel;
using System.ComponentModel;
using Grand.Plugin.Misc.Mobile.Models;

namespace Draderex.ViewModels
{
    /// <summary>
    /// One city's stores in the grouped store list. Expanded says whether its rows are shown;
    /// StateIcon is the header's expand/collapse image and follows Expanded.
    /// </summary>
    public class StoreLocationGroupViewModel : ObservableCollection<StoreLocationModel>
    {
        public string Title { get; set; }
        public string ShortName { get; set; }
        /// <summary>
        /// The number of stores in the group, kept while the group is folded and has no rows.
        /// </summary>
        public int StoreCount { get; set; }

        private bool _expanded;
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                if (_expanded != value)
                {
                    _expanded = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Expanded"));
                    OnPropertyChanged(new PropertyChangedEventArgs("StateIcon"));
                }
            }
        }

        public string StateIcon
        {
            get { return Expanded ? "uporange.png" : "downorange.png"; }
        }

        public StoreLocationGroupViewModel(string title, string shortName, bool expanded)
        {
            Title = title;
            ShortName = shortName;
            Expanded = expanded;
        }
    }
}
