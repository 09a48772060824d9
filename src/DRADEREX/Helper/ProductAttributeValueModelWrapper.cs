/*
 * ToString gives the value's name, with its price adjustment appended in square brackets when
 * non-empty, e.g. "Large [+3]".
 */
using Nop.Web.Models.Catalog;
using System;

namespace Draderex.Helper
{
    public class ProductAttributeValueModelWrapper : ProductAttributeValueModel
    {
        public override string ToString()
        {
            string name = this.Name;

            if (!String.IsNullOrEmpty(this.PriceAdjustment))
            {
                name = name + " [" + this.PriceAdjustment + "]";
            }

            return name;
        }
    }
}
