/*
 * Helpers for a card-style view over an items source: building views from DataTemplates, resolving
 * selectors, wrapping indices cyclically, and finding an index, item or count in any IEnumerable.
 * Lookups use IList or ICollection when they can and otherwise enumerate from the start on each
 * call.
 */
using System;
using Xamarin.Forms;
using System.ComponentModel;
using System.Collections;

namespace Draderex.Helper
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class CardViewExtensions
    {
        /// <summary>
        /// Returns the ViewCell's inner View for cell templates, otherwise the content cast to
        /// View, which is null for any other content type.
        /// </summary>
        public static View CreateView(this DataTemplate template)
        {
            var result = template.CreateContent();

            if (result is ViewCell)
                return ((ViewCell)result).View;

            return result as View;
        }

        public static DataTemplate SelectTemplate(this DataTemplate template, object context)
        {
            // Loops because a selector may return another selector; the container argument is
            // passed as null.
            while (template is DataTemplateSelector)
                template = ((DataTemplateSelector)template).SelectTemplate(context, null);

            return template;
        }

        /// <summary>
        /// Wraps any index into 0..itemsCount-1, e.g. -1 with 5 items gives -1 % 5 = -1, then -1 +
        /// 5 = 4; with no items it returns -1.
        /// </summary>
        public static int ToCyclicalIndex(this int index, int itemsCount)
        {
            if (itemsCount <= 0)
                return -1;

            var module = index % itemsCount;

            if (module < 0)
                return module + itemsCount;

            return module;
        }

        public static int FindIndex(this IEnumerable collection, object value)
        {
            var list = collection as IList;

            if (list != null)
                return list.IndexOf(value);

            var index = 0;

            foreach (var item in collection)
            {
                if (Equals(item, value))
                    return index;

                index++;
            }

            return -1;
        }

        public static object FindValue(this IEnumerable collection, int index)
        {
            var list = collection as IList;

            if (list != null)
            {
                // Returns null for a negative or out-of-range index, so a null result cannot tell
                // a missing slot from a null item.
                if (index < 0 || index >= list.Count)
                    return null;

                return list[index];
            }

            var count = 0;

            foreach (var item in collection)
            {
                if (count == index)
                    return item;

                count++;
            }

            return null;
        }

        public static int Count(this IEnumerable collection)
        {
            var col = collection as ICollection;

            if (col != null)
                return col.Count;

            var count = 0;

            foreach (var item in collection)
            {
                count++;
            }

            return count;
        }
    }
}
