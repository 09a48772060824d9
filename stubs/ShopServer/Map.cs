// Stands in for the shop's model factories: turns the store's rows into the app's model classes,
// in the customer's language, with prices in "LE" and picture URLs under the server's address.
using System.Collections.ObjectModel;
using Grand.Plugin.Misc.Mobile.Models;
using Nop.Web.Models.Catalog;
using Nop.Web.Models.Common;
using Nop.Web.Models.Media;
using Nop.Web.Models.Order;
using Nop.Web.Models.ShoppingCart;

namespace ShopServer
{
    public class Map
    {
        readonly CustomerRow c;
        readonly string baseUrl;
        static Store S => Server.Store;

        public Map(CustomerRow customer, HttpRequest request)
        {
            c = customer;
            baseUrl = request.Scheme + "://" + request.Host + "/";
        }

        public string L(string en, string ar) => Store.L(c, en, ar);

        public PictureModel Picture(ProductRow p, int index = 0)
        {
            string url = p.Pictures.Count > index ? baseUrl + S.Picture(p.Pictures[index]) : null;
            // Picture ids are numbers above 0, as the product page reads them.
            return new PictureModel { PictureId = (p.Id * 100 + index + 1).ToString(), ImageUrl = url, FullSizeImageUrl = url };
        }

        public ProductPriceModel Price(ProductRow p) => new ProductPriceModel
        {
            Price = Store.Money(p.Price),
            // Empty rather than null: the home page changes the currency text of every old price.
            OldPrice = p.OldPrice.HasValue ? Store.Money(p.OldPrice.Value) : "",
            // The lists show the struck-out old price and the discount badge when this is set.
            HideUnitPrice = p.OldPrice.HasValue
        };

        string Discount(ProductRow p) => p.OldPrice > 0 ? "-" + Math.Round(100 * (1 - p.Price / p.OldPrice.Value)) + "%" : null;

        /// <summary>RatingSum is the sum of the product's ratings, TotalReviews their number.</summary>
        public ProductReviewOverviewModel Reviews(ProductRow p)
        {
            double average = S.Rating(p.Id, out int count);
            return new ProductReviewOverviewModel { RatingSum = (int)Math.Round(average * count), TotalReviews = count };
        }

        bool InWishlist(ProductRow p) => S.Items(c, 2).Any(i => i.ProductId == p.Id);

        public Default.ProductOverviewMobileModel Overview(ProductRow p) => new Default.ProductOverviewMobileModel
        {
            Id = p.Id,
            Name = L(p.Name, p.NameAr),
            ShortDescription = L(p.Short, p.ShortAr),
            MarkAsNew = p.New,
            DisplayAddToCart = p.Stock > 0,
            DisplayAddToWishlist = true,
            AddedToWishList = InWishlist(p),
            DiscountValue = Discount(p),
            ProductPrice = Price(p),
            DefaultPictureModel = Picture(p),
            ReviewOverviewModel = Reviews(p)
        };

        public CategoryMobileModel Category(CategoryRow x)
        {
            string url = baseUrl + S.Picture(x.Picture);
            return new CategoryMobileModel
            {
                Id = x.Id.ToString(), Name = L(x.Name, x.NameAr), HasChildren = S.Children(x.Id).Any(),
                FullSizeImageUrl = url, MobileFullSizeImageUrl = url, MobileCategoryFullSizeImageUrl = url, MobileHomeFullSizeImageUrl = url
            };
        }

        /// <summary>A home-page product, which the app reads as a category tile with a price.</summary>
        public CategoryMobileModel HomeProduct(ProductRow p)
        {
            var picture = Picture(p);
            return new CategoryMobileModel
            {
                Id = p.Id.ToString(), Name = L(p.Name, p.NameAr), Description = L(p.Short, p.ShortAr),
                FullSizeImageUrl = picture.FullSizeImageUrl, MobileFullSizeImageUrl = picture.FullSizeImageUrl,
                MobileCategoryFullSizeImageUrl = picture.FullSizeImageUrl, MobileHomeFullSizeImageUrl = picture.FullSizeImageUrl,
                ProductPrice = Price(p), AddedToWishList = InWishlist(p)
            };
        }

        public ProductDetailsMobileModel Details(ProductRow p)
        {
            // The gift-card block is always marked as not a gift card here. nopCommerce's product
            // details set this from the product's own gift-card flag.
            var m = new ProductDetailsMobileModel
            {
                Id = p.Id, Name = L(p.Name, p.NameAr), ShortDescription = L(p.Short, p.ShortAr),
                ProductPrice = Price(p), ProductReviewOverview = Reviews(p), GiftCard = new GiftCardModel { IsGiftCard = false },
                DefaultPictureModel = Picture(p)
            };
            for (int i = 0; i < p.Pictures.Count; i++)
                m.PictureModels.Add(Picture(p, i));
            foreach (var a in p.Attributes)
            {
                var attribute = new ProductAttributeModel { Id = a.Id, Name = L(a.Name, a.NameAr), AttributeControlType = a.Control };
                foreach (var v in a.Values)
                    attribute.Values.Add(new ProductAttributeValueModel
                    {
                        Id = v.Id, Name = L(v.Name, v.NameAr), IsPreSelected = v.PreSelected, ColorSquaresRgb = v.Rgb,
                        PriceAdjustment = v.PriceAdjustment == 0 ? null : "+" + Store.Money(v.PriceAdjustment)
                    });
                m.ProductAttributes.Add(attribute);
            }
            // The details page shows the first of these as the product's full description.
            m.Manufacturers.Add(L(p.Full, p.FullAr));
            foreach (int id in p.Related.Where(id => S.Product(id) != null))
                m.AssociatedProductsIds.Add(id.ToString());
            return m;
        }

        public ProductReviewModel Review(ReviewRow r) => new ProductReviewModel
        {
            CustomerName = S.ReviewerName(r) ?? L("Guest", "زائر"), Title = r.Title, ReviewText = r.Text, Rating = r.Rating,
            WrittenOnStr = r.Created.ToString("d MMMM yyyy", Store.Ar(c) ? new System.Globalization.CultureInfo("ar-EG") : System.Globalization.CultureInfo.InvariantCulture)
        };

        public ShoppingCartItemModel CartItem(CartRow i)
        {
            var p = S.Products.First(x => x.Id == i.ProductId);
            var m = new ShoppingCartItemModel
            {
                Id = i.Id, ProductId = p.Id, ProductName = L(p.Name, p.NameAr), Picture = Picture(p), Quantity = i.Quantity,
                AttributeInfo = S.AttributeText(c, p, i.ValueIds), UnitPrice = Store.Money(S.UnitPrice(p, i.ValueIds)), IsPublished = p.Published
            };
            foreach (var w in S.Warnings(c, 1, S.Product(p.Id), i.Quantity, i.ValueIds))
                m.Warnings.Add(w);
            return m;
        }

        public WishlistItemModel WishlistItem(CartRow i)
        {
            var p = S.Products.First(x => x.Id == i.ProductId);
            return new WishlistItemModel
            {
                Id = i.Id, ProductId = p.Id, ProductName = L(p.Name, p.NameAr), Picture = Picture(p),
                AttributeInfo = S.AttributeText(c, p, i.ValueIds), UnitPrice = Store.Money(S.UnitPrice(p, i.ValueIds))
            };
        }

        public StoreLocationModel Location(LocationRow x, int order) => new StoreLocationModel
        {
            Id = x.Id, Order = order, Name = L(x.Name, x.NameAr), Description = L(x.Address, x.AddressAr), Lat = x.Lat, Long = x.Long,
            Phone = x.Phone, SeName = x.Name.ToLowerInvariant().Replace(' ', '-'), CityName = L(x.City, x.CityAr),
            CityId = S.StoreLocations.Select(s => s.City).Distinct().ToList().IndexOf(x.City) + 1, showPhone = !string.IsNullOrEmpty(x.Phone)
        };

        public AddressModel Address(AddressRow a)
        {
            var m = new AddressModel
            {
                CountryEnabled = true, StateProvinceEnabled = true, CityEnabled = true, StreetAddressEnabled = true, StreetAddressRequired = true,
                StreetAddress2Enabled = true, ZipPostalCodeEnabled = true, PhoneEnabled = true
            };
            if (a != null)
            {
                var country = S.Country(a.CountryId);
                var state = S.State(a.StateId);
                m.Id = a.Id; m.FirstName = a.FirstName; m.LastName = a.LastName; m.Email = a.Email; m.PhoneNumber = a.Phone;
                m.CountryId = a.CountryId; m.CountryName = L(country?.Name, country?.NameAr);
                m.StateProvinceId = a.StateId; m.StateProvinceName = L(state?.Name, state?.NameAr);
                m.City = a.City; m.Address1 = a.Address1; m.Address2 = a.Address2; m.ZipPostalCode = a.ZipCode;
            }
            return m;
        }

        public string Status(Nop.Core.Domain.Orders.OrderStatus status) => status switch
        {
            Nop.Core.Domain.Orders.OrderStatus.Pending => L("Pending", "قيد الانتظار"),
            Nop.Core.Domain.Orders.OrderStatus.Processing => L("Processing", "جاري التجهيز"),
            Nop.Core.Domain.Orders.OrderStatus.Complete => L("Complete", "مكتمل"),
            _ => L("Cancelled", "ملغي")
        };

        public OrderDetailsModel Order(OrderRow o)
        {
            var pickup = S.StoreLocations.FirstOrDefault(x => x.Id == o.PickupLocationId);
            // Payment status, shipping status and tax are fixed here: tax is always zero and both
            // statuses are constant texts, whatever the order holds. nopCommerce's order details
            // page takes all three from the order's own payment status, shipping status and tax.
            var m = new OrderDetailsModel
            {
                Id = o.Id, CustomOrderNumber = o.Id.ToString(), OrderStatus = Status(o.Status), CreatedOn = o.Created,
                // The order page shows both addresses: one picked up shows the store's address.
                BillingAddress = Address(o.BillingAddress),
                ShippingAddress = pickup == null ? Address(o.ShippingAddress)
                    : new AddressModel { FirstName = L(pickup.Name, pickup.NameAr), LastName = "", Address1 = L(pickup.Address, pickup.AddressAr), City = L(pickup.City, pickup.CityAr), PhoneNumber = pickup.Phone },
                PaymentMethod = o.PaymentMethod, PaymentMethodStatus = L("Pending", "قيد الانتظار"),
                ShippingMethod = pickup == null ? o.ShippingMethod : o.ShippingMethod + ": " + L(pickup.Name, pickup.NameAr) + ", " + L(pickup.City, pickup.CityAr),
                ShippingStatus = L("Not yet shipped", "لم يتم الشحن بعد"),
                OrderSubtotal = Store.Money(o.Subtotal), OrderShipping = Store.Money(o.Shipping), Tax = Store.Money(0), OrderTotal = Store.Money(o.Total)
            };
            foreach (var i in o.Items)
            {
                var p = S.Products.First(x => x.Id == i.ProductId);
                m.Items.Add(new OrderItemModel
                {
                    ProductId = p.Id, ProductName = L(p.Name, p.NameAr), ProductSeName = p.Sku.ToLowerInvariant(), AttributeInfo = S.AttributeText(c, p, i.ValueIds),
                    UnitPrice = Store.Money(i.UnitPrice), SubTotal = Store.Money(i.UnitPrice * i.Quantity), Quantity = i.Quantity
                });
            }
            return m;
        }

        public OrderListDetailsModel OrderLine(OrderRow o)
        {
            int ordered = o.Items.Sum(i => i.Quantity), returned;
            lock (S)
                returned = S.Returns.Where(r => r.OrderId == o.Id).Sum(r => r.Quantity);
            return new OrderListDetailsModel
            {
                Id = o.Id, CustomOrderNumber = o.Id.ToString(), OrderStatus = Status(o.Status), CreatedOn = o.Created,
                OrderTotal = Store.Money(o.Total), ShowReturnButton = o.Status != Nop.Core.Domain.Orders.OrderStatus.Cancelled && returned < ordered
            };
        }
    }
}
