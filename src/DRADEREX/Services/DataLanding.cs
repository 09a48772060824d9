using System.Collections.Generic;
using System.Threading.Tasks;
using Draderex.Helper;
using Draderex.Models;
using Grand.Plugin.Misc.Mobile.Models;

namespace Draderex.Services
{
    /// <summary>
    /// The landing slides shown on the first start, and the home page categories from the shop.
    /// </summary>
    public class DataLanding : IDataLanding
    {
        /// <summary>
        /// The three slide images, in the order the landing carousel shows them.
        /// </summary>
        public async Task<IEnumerable<Landing>> GetSliderAsync(bool forceRefresh = false)
        {
            var slides = new List<Landing>
            {
                new Landing { ImageName = "landing1.jpg" },
                new Landing { ImageName = "landing2.jpg" },
                new Landing { ImageName = "landing3.jpg" }
            };
            return await Task.FromResult(slides);
        }

        /// <summary>
        /// Asks the shop for its home page data off the calling thread and returns its categories.
        /// </summary>
        public async Task<IEnumerable<CategoryMobileModel>> GetCategoryHomePage(bool forceRefresh = false)
        {
            if (App.InitApiTask != null)
                await App.InitApiTask;
            return await Task.Run(() => WebApiServices.GetAllHomePageData().HomePageCategories);
        }
    }
}
