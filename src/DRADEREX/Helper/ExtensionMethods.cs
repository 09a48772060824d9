/*
 * Formats an attribute value as its name plus the price adjustment in square brackets when one is
 * set, e.g. "Red" and "+5" give "Red [+5]".
 */
using Nop.Web.Models.Catalog;
using System;

namespace Draderex.Helper
{
    public static class ExtensionMethods
    {
        public static string ToString(this ProductAttributeValueModel value)
        {
            string name = value.Name;

            if (!String.IsNullOrEmpty(value.PriceAdjustment))
            {
                name = name + " [" + value.PriceAdjustment + "]";
            }

            return name;
        }
    }
}
