/*
 * Localised text lookup against the AppResources resource set in this assembly, using the culture
 * reported by CrossMultilingual. strings.get serves code and TranslateExtension serves XAML; both
 * return the key unchanged when no translation is found.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Multilingual;

namespace Draderex.Helper
{
    public class strings
    {
        public static Dictionary<string, string> resourceStrings;
        /// <summary>
        /// Lazy defers building the ResourceManager until the first lookup, then reuses it.
        /// </summary>
        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));
        const string ResourceId = "Draderex.Resources.AppResources";
        public static string @get(string name)
        {
            var ci = CrossMultilingual.Current.CurrentCultureInfo;

            string value = resmgr.Value.GetString(name, ci);

            if (value == null)
            {
                return name;
            }

            return value;
        }
    }
    /// <summary>
    /// ContentProperty lets XAML supply the key as element content instead of a Text attribute.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "Draderex.Resources.AppResources";

        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing key yields an empty string rather than null.
            if (Text == null)
            {
                return "";
            }
            var ci = CrossMultilingual.Current.CurrentCultureInfo;
            string translation = resmgr.Value.GetString(Text, ci);
            if (translation == null)
            {
                translation = Text;
            }
            return translation;
        }
    }

}
