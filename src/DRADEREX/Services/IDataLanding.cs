/*
 * Contract for loading landing slider entries and home-page categories asynchronously, each taking
 * a forceRefresh flag that defaults to false.
 */
using Draderex.Models;
using Grand.Plugin.Misc.Mobile.Models;
using Plugin.Multilingual;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Draderex.Services
{
    public interface IDataLanding
    {
        Task<IEnumerable<Landing>> GetSliderAsync(bool forceRefresh = false);
        Task<IEnumerable<CategoryMobileModel>> GetCategoryHomePage(bool forceRefresh = false);
    }
}
