using System.Collections.ObjectModel;
using Grand.Plugin.Misc.Mobile.Models;

namespace Draderex.ViewModels
{
    /// <summary>
    /// A group of categories, as kept in IniProperties._allGroups.
    /// </summary>
    public class CategoriesGroupViewModel : ObservableCollection<CategoryMobileModel>
    {
    }
}
