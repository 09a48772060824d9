// Stand-in for the Plugin.Multilingual plugin, written from the app's use of it.
// Lists .NET's neutral cultures and keeps the current one, which is also the UI culture.
using System.Collections.Generic;
using System.Globalization;

namespace Plugin.Multilingual
{
    public static class CrossMultilingual
    {
        public static MultilingualImplementation Current { get; } = new MultilingualImplementation();
    }

    public class MultilingualImplementation
    {
        public IEnumerable<CultureInfo> NeutralCultureInfoList => CultureInfo.GetCultures(CultureTypes.NeutralCultures);

        CultureInfo current = CultureInfo.CurrentUICulture;

        public CultureInfo CurrentCultureInfo
        {
            get { return current; }
            set
            {
                current = value;
                CultureInfo.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
            }
        }
    }
}
