// Stands in for the shop server's database and its catalog, customer, cart and order services:
// an in-memory store loaded from seed.json (shipped inside this assembly), with the shop's rules.
using System.Globalization;
using Newtonsoft.Json;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Orders;

namespace ShopServer
{
    public class SettingsRow
    {
        public string ApiPublicKey { get; set; }
        public string ApiSecretKey { get; set; }
        public bool AnonymousCheckoutAllowed { get; set; }
        public bool RewardPointsEnabled { get; set; }
        public decimal PointsPerCurrencyUnit { get; set; }
        public decimal PointValue { get; set; }
        public decimal ShippingFee { get; set; }
        public decimal FreeShippingOver { get; set; }
        public string ShippingMethod { get; set; }
        public string PaymentMethod { get; set; }
    }

    public class NamedRow
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string NameAr { get; set; }
    }

    public class LanguageRow
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LanguageCulture { get; set; }
        public string UniqueSeoCode { get; set; }
        public bool Rtl { get; set; }
    }

    public class CategoryRow : NamedRow
    {
        public int ParentId { get; set; }
        public string Picture { get; set; }
        public bool Home { get; set; }
        public int Order { get; set; }
    }

    public class SlideRow
    {
        public string Picture { get; set; }
        public int CategoryId { get; set; }
    }

    public class SpecRow : NamedRow
    {
        public List<NamedRow> Options { get; set; } = new List<NamedRow>();
    }

    public class AttributeValueRow : NamedRow
    {
        public string Rgb { get; set; }
        public decimal PriceAdjustment { get; set; }
        public bool PreSelected { get; set; }
    }

    public class AttributeRow : NamedRow
    {
        public AttributeControlType Control { get; set; }
        public bool Required { get; set; }
        public List<AttributeValueRow> Values { get; set; } = new List<AttributeValueRow>();
    }

    public class ProductRow : NamedRow
    {
        public string Sku { get; set; }
        public string Short { get; set; }
        public string ShortAr { get; set; }
        public string Full { get; set; }
        public string FullAr { get; set; }
        public decimal Price { get; set; }
        public decimal? OldPrice { get; set; }
        public List<int> Categories { get; set; } = new List<int>();
        public List<string> Pictures { get; set; } = new List<string>();
        public int Stock { get; set; }
        public bool Published { get; set; } = true;
        public bool New { get; set; }
        public bool Home { get; set; }
        public int Sold { get; set; }
        public DateTime Created { get; set; }
        public List<int> Specs { get; set; } = new List<int>();
        public List<int> Related { get; set; } = new List<int>();
        public List<AttributeRow> Attributes { get; set; } = new List<AttributeRow>();
    }

    public class ReviewRow
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public int Rating { get; set; }
        public DateTime Created { get; set; }
    }

    public class LocationRow
    {
        public string Id { get; set; }
        public string City { get; set; }
        public string CityAr { get; set; }
        public string Name { get; set; }
        public string NameAr { get; set; }
        public string Address { get; set; }
        public string AddressAr { get; set; }
        public string Lat { get; set; }
        public string Long { get; set; }
        public string Phone { get; set; }
    }

    public class TopicRow
    {
        public string SystemName { get; set; }
        public string Title { get; set; }
        public string TitleAr { get; set; }
        public string Body { get; set; }
        public string BodyAr { get; set; }
    }

    public class CountryRow : NamedRow
    {
        public List<NamedRow> States { get; set; } = new List<NamedRow>();
    }

    public class AddressRow
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public int CountryId { get; set; }
        public int StateId { get; set; }
        public string City { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string ZipCode { get; set; }
        public AddressRow Copy() => (AddressRow)MemberwiseClone();
    }

    public class CustomerRow
    {
        public int Id { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public string Username { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public string Phone { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public int LanguageId { get; set; } = 1;
        public List<PointsRow> RewardPoints { get; set; } = new List<PointsRow>();
        public bool IsGuest => Username == null;
        public List<AddressRow> Addresses { get; set; } = new List<AddressRow>();
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
        public string CheckoutToken;
    }

    public class PointsRow
    {
        public int Points { get; set; }
        public string Message { get; set; }
        public DateTime Created { get; set; }
    }

    public class CartRow
    {
        public int Id;
        public int CustomerId;
        public int Type;
        public int ProductId;
        public int Quantity;
        public List<int> ValueIds = new List<int>();
        public DateTime Created;
    }

    public class OrderItemRow
    {
        public int Id;
        public int ProductId;
        public int Quantity;
        public decimal UnitPrice;
        public List<int> ValueIds = new List<int>();
    }

    public class OrderRow
    {
        public int Id;
        public int CustomerId;
        public DateTime Created;
        public OrderStatus Status;
        public string ShippingMethod;
        public string PaymentMethod;
        public AddressRow BillingAddress;
        public AddressRow ShippingAddress;
        public string PickupLocationId;
        public List<OrderItemRow> Items = new List<OrderItemRow>();
        public decimal Subtotal;
        public decimal Shipping;
        public decimal Total;
    }

    public class ReturnRow
    {
        public int Id;
        public int OrderId;
        public int CustomerId;
        public int OrderItemId;
        public int Quantity;
        public int ReasonId;
        public int ActionId;
        public string Comments;
        public ReturnRequestStatus Status;
        public DateTime Created;
    }

    public class Totals
    {
        public decimal Subtotal, Shipping, Total;
        public int Points;
    }

    public class SearchQuery
    {
        public string Keyword;
        public bool SearchInDescriptions;
        public List<int> CategoryIds = new List<int>();
        public bool OnlyNew;
        public bool BestSellers;
        public decimal? MinPrice, MaxPrice;
        public List<int> SpecOptionIds = new List<int>();
        public ProductSortingEnum OrderBy;
        public CustomerRow Customer;
        public int PageIndex, PageSize;
    }

    /// <summary>The shop's data and rules. Every public method locks the store.</summary>
    public class Store
    {
        public SettingsRow Settings { get; set; }
        public List<LanguageRow> Languages { get; set; }
        public List<CategoryRow> Categories { get; set; }
        public List<SlideRow> Sliders { get; set; }
        public List<SpecRow> Specifications { get; set; }
        public List<ProductRow> Products { get; set; }
        public List<ReviewRow> Reviews { get; set; }
        public List<LocationRow> StoreLocations { get; set; }
        public List<TopicRow> Topics { get; set; }
        public List<NamedRow> ReturnReasons { get; set; }
        public List<NamedRow> ReturnActions { get; set; }
        public List<CountryRow> Countries { get; set; }
        public List<CustomerRow> Customers { get; set; }
        public List<CartRow> Cart = new List<CartRow>();
        public List<OrderRow> Orders = new List<OrderRow>();
        public List<ReturnRow> Returns = new List<ReturnRow>();

        public static Store Load(string dataFile = null)
        {
            if (dataFile != null && File.Exists(dataFile))
                return JsonConvert.DeserializeObject<Store>(File.ReadAllText(dataFile));
            using var stream = typeof(Store).Assembly.GetManifestResourceStream("ShopServer.seed.json");
            using var reader = new StreamReader(stream);
            var store = JsonConvert.DeserializeObject<Store>(reader.ReadToEnd());
            for (int i = 0; i < store.Reviews.Count; i++)
                store.Reviews[i].Id = i + 1;
            return store;
        }

        readonly Dictionary<Type, int> lastIds = new Dictionary<Type, int>();

        /// <summary>A new id for a row of this kind, never one given before (rows may have been deleted since).</summary>
        int NextId<T>(IEnumerable<T> rows, Func<T, int> id)
        {
            lastIds.TryGetValue(typeof(T), out int last);
            return lastIds[typeof(T)] = Math.Max(last, rows.Select(id).DefaultIfEmpty(0).Max()) + 1;
        }

        // ---- language and money ----

        public static bool Ar(CustomerRow c) => c != null && c.LanguageId == 2;
        public static string L(CustomerRow c, string en, string ar) => Ar(c) && !string.IsNullOrEmpty(ar) ? ar : en;
        public static string Money(decimal value) => value.ToString("#,0.00", CultureInfo.InvariantCulture) + " LE";
        public string Picture(string name) => name == null ? null : "images/" + name;

        // ---- customers ----

        public CustomerRow CreateGuest()
        {
            lock (this)
            {
                var c = new CustomerRow { Id = NextId(Customers, x => x.Id) };
                Customers.Add(c);
                return GiveKeys(c);
            }
        }

        /// <summary>Gives the customer the key pair it signs its requests with, if it has none yet.</summary>
        public CustomerRow GiveKeys(CustomerRow c)
        {
            lock (this)
            {
                if (c.PublicKey == null)
                {
                    c.PublicKey = c.IsGuest ? Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(16)).ToLowerInvariant()
                        : Derive("customer:" + c.Id).Substring(0, 32);
                    c.PrivateKey = PrivateKeyOf(c.PublicKey);
                }
                return c;
            }
        }

        /// <summary>
        /// Private keys are derived from the app's secret, so a key pair this server gave out still signs after a
        /// restart: a registered customer gets the same pair again, a guest that is not known any more a new, empty row.
        /// </summary>
        public string PrivateKeyOf(string publicKey) => Derive("private:" + publicKey);

        string Derive(string what) => Convert.ToHexString(System.Security.Cryptography.HMACSHA256.HashData(
            System.Text.Encoding.UTF8.GetBytes(Settings.ApiSecretKey), System.Text.Encoding.UTF8.GetBytes(what))).ToLowerInvariant();

        public CustomerRow Adopt(string publicKey)
        {
            lock (this)
            {
                var c = ByPublicKey(publicKey) ?? Customers.FirstOrDefault(x => !x.IsGuest && GiveKeys(x).PublicKey == publicKey);
                if (c == null)
                {
                    c = new CustomerRow { Id = NextId(Customers, x => x.Id), PublicKey = publicKey, PrivateKey = PrivateKeyOf(publicKey) };
                    Customers.Add(c);
                }
                return c;
            }
        }

        public CustomerRow ByPublicKey(string key)
        {
            lock (this)
                return Customers.FirstOrDefault(c => c.PublicKey != null && c.PublicKey == key);
        }

        public CustomerRow ByGuid(Guid guid)
        {
            lock (this)
                return Customers.FirstOrDefault(c => c.Guid == guid);
        }

        public CustomerRow ByToken(string token)
        {
            lock (this)
                return string.IsNullOrEmpty(token) ? null : Customers.FirstOrDefault(c => c.CheckoutToken == token);
        }

        public string NewCheckoutToken(CustomerRow c)
        {
            lock (this)
                return c.CheckoutToken = Guid.NewGuid().ToString("N");
        }

        /// <summary>Signs a registered customer in; the guest's cart and wishlist move over to it.</summary>
        public CustomerRow Login(CustomerRow guest, string login, string password, out string error)
        {
            lock (this)
            {
                error = null;
                var c = Customers.FirstOrDefault(x => !x.IsGuest && (string.Equals(x.Username, login, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(x.Email, login, StringComparison.OrdinalIgnoreCase)));
                if (c == null || c.Password != password)
                {
                    error = L(guest, "The credentials provided are incorrect", "بيانات الدخول غير صحيحة");
                    return null;
                }
                if (guest != null && guest.IsGuest)
                {
                    // The customer goes on in the language the app was using.
                    c.LanguageId = guest.LanguageId;
                    MergeCart(guest, c);
                }
                return GiveKeys(c);
            }
        }

        void MergeCart(CustomerRow from, CustomerRow to)
        {
            foreach (var item in Cart.Where(i => i.CustomerId == from.Id).ToList())
            {
                var same = Find(to, item.Type, item.ProductId, item.ValueIds);
                if (same != null)
                {
                    same.Quantity += item.Quantity;
                    Cart.Remove(item);
                }
                else
                    item.CustomerId = to.Id;
            }
        }

        public List<string> Register(CustomerRow guest, CustomerRow data, string confirm)
        {
            lock (this)
            {
                var errors = new List<string>();
                if (string.IsNullOrWhiteSpace(data.FirstName)) errors.Add(L(guest, "First name is required", "الاسم الأول مطلوب"));
                if (string.IsNullOrWhiteSpace(data.LastName)) errors.Add(L(guest, "Last name is required", "اسم العائلة مطلوب"));
                errors.AddRange(CheckEmail(guest, data.Email, null));
                string username = string.IsNullOrWhiteSpace(data.Username) ? data.Email?.Trim() : data.Username.Trim();
                // A clash that is that customer's e-mail too is told once, by the e-mail check.
                if (Customers.Any(x => !x.IsGuest && string.Equals(x.Username, username, StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(x.Email, data.Email?.Trim(), StringComparison.OrdinalIgnoreCase)))
                    errors.Add(L(guest, "The specified username already exists", "اسم المستخدم مسجل من قبل"));
                errors.AddRange(CheckPassword(guest, data.Password, confirm));
                if (guest == null || !guest.IsGuest)
                    errors.Add(L(guest, "You are already registered", "أنت مسجل بالفعل"));
                if (errors.Count > 0)
                    return errors;
                guest.Username = username;
                guest.Email = data.Email.Trim();
                guest.Password = data.Password;
                guest.FirstName = data.FirstName.Trim();
                guest.LastName = data.LastName.Trim();
                guest.Gender = data.Gender;
                guest.Phone = data.Phone;
                guest.DateOfBirth = data.DateOfBirth;
                return errors;
            }
        }

        IEnumerable<string> CheckEmail(CustomerRow c, string email, CustomerRow self)
        {
            if (string.IsNullOrWhiteSpace(email))
                yield return L(c, "Email is required", "البريد الإلكتروني مطلوب");
            else if (!System.Text.RegularExpressions.Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                yield return L(c, "Wrong email", "البريد الإلكتروني غير صحيح");
            else if (Customers.Any(x => x != self && !x.IsGuest && string.Equals(x.Email, email.Trim(), StringComparison.OrdinalIgnoreCase)))
                yield return L(c, "The specified email already exists", "البريد الإلكتروني مسجل من قبل");
        }

        IEnumerable<string> CheckPassword(CustomerRow c, string password, string confirm)
        {
            if (string.IsNullOrEmpty(password))
                yield return L(c, "Password is required", "كلمة المرور مطلوبة");
            else if (password.Length < 6)
                yield return L(c, "Password must have at least 6 characters", "يجب ألا تقل كلمة المرور عن ٦ أحرف");
            if (password != confirm)
                yield return L(c, "The new password and confirmation password do not match", "كلمة المرور وتأكيدها غير متطابقين");
        }

        public List<string> ChangePassword(CustomerRow c, string old, string password, string confirm)
        {
            lock (this)
            {
                var errors = new List<string>();
                if (c == null || c.IsGuest)
                    errors.Add(L(c, "Customer is not registered", "العميل غير مسجل"));
                else if (c.Password != old)
                    errors.Add(L(c, "Old password doesn't match", "كلمة المرور القديمة غير صحيحة"));
                errors.AddRange(CheckPassword(c, password, confirm));
                if (errors.Count == 0)
                    c.Password = password;
                return errors;
            }
        }

        /// <summary>
        /// Sends no e-mail and makes no recovery token. It only reports whether a registered
        /// customer has that e-mail address. nopCommerce's password recovery e-mails the customer a
        /// link for setting a new password.
        /// </summary>
        public string PasswordRecovery(CustomerRow c, string email, out bool ok)
        {
            lock (this)
            {
                var found = Customers.FirstOrDefault(x => !x.IsGuest && string.Equals(x.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
                ok = found != null;
                return ok ? L(c, "Email with instructions has been sent to you.", "تم إرسال رسالة بالتعليمات إلى بريدك الإلكتروني.")
                          : L(c, "Email not found.", "البريد الإلكتروني غير موجود.");
            }
        }

        public List<string> EditInfo(CustomerRow c, CustomerRow data)
        {
            lock (this)
            {
                var errors = new List<string>();
                if (c == null || c.IsGuest)
                    errors.Add(L(c, "Customer is not registered", "العميل غير مسجل"));
                if (string.IsNullOrWhiteSpace(data.FirstName)) errors.Add(L(c, "First name is required", "الاسم الأول مطلوب"));
                if (string.IsNullOrWhiteSpace(data.LastName)) errors.Add(L(c, "Last name is required", "اسم العائلة مطلوب"));
                errors.AddRange(CheckEmail(c, data.Email, c));
                if (errors.Count > 0)
                    return errors;
                c.FirstName = data.FirstName.Trim();
                c.LastName = data.LastName.Trim();
                c.Username = c.Username == c.Email ? data.Email.Trim() : c.Username;
                c.Email = data.Email.Trim();
                c.Phone = data.Phone;
                c.Gender = data.Gender ?? c.Gender;
                c.DateOfBirth = data.DateOfBirth ?? c.DateOfBirth;
                return errors;
            }
        }

        // ---- addresses ----

        public List<string> SaveAddress(CustomerRow c, AddressRow a)
        {
            lock (this)
            {
                var errors = new List<string>();
                if (string.IsNullOrWhiteSpace(a.FirstName)) errors.Add(L(c, "First name is required", "الاسم الأول مطلوب"));
                if (string.IsNullOrWhiteSpace(a.LastName)) errors.Add(L(c, "Last name is required", "اسم العائلة مطلوب"));
                if (string.IsNullOrWhiteSpace(a.Email)) errors.Add(L(c, "Email is required", "البريد الإلكتروني مطلوب"));
                if (string.IsNullOrWhiteSpace(a.Phone)) errors.Add(L(c, "Phone is required", "رقم الهاتف مطلوب"));
                if (string.IsNullOrWhiteSpace(a.City)) errors.Add(L(c, "City is required", "المدينة مطلوبة"));
                if (string.IsNullOrWhiteSpace(a.Address1)) errors.Add(L(c, "Street address is required", "العنوان مطلوب"));
                var country = Countries.FirstOrDefault(x => x.Id == a.CountryId);
                if (country == null) errors.Add(L(c, "Country is required", "الدولة مطلوبة"));
                else if (!country.States.Any(s => s.Id == a.StateId)) errors.Add(L(c, "State / province is required", "المحافظة مطلوبة"));
                var old = a.Id == 0 ? null : c.Addresses.FirstOrDefault(x => x.Id == a.Id);
                if (a.Id != 0 && old == null) errors.Add(L(c, "Address not found", "العنوان غير موجود"));
                if (errors.Count > 0)
                    return errors;
                if (old != null)
                    c.Addresses[c.Addresses.IndexOf(old)] = a;
                else
                {
                    a.Id = NextId(Customers.SelectMany(x => x.Addresses), x => x.Id);
                    c.Addresses.Add(a);
                }
                return errors;
            }
        }

        public bool DeleteAddress(CustomerRow c, int id)
        {
            lock (this)
                return c.Addresses.RemoveAll(x => x.Id == id) > 0;
        }

        public CountryRow Country(int id) => Countries.FirstOrDefault(x => x.Id == id);
        public NamedRow State(int id) => Countries.SelectMany(x => x.States).FirstOrDefault(x => x.Id == id);

        // ---- catalog ----

        public ProductRow Product(int id) => Products.FirstOrDefault(p => p.Id == id && p.Published);
        public CategoryRow Category(int id) => Categories.FirstOrDefault(x => x.Id == id);
        public IEnumerable<CategoryRow> Children(int parentId) => Categories.Where(x => x.ParentId == parentId).OrderBy(x => x.Order);

        IEnumerable<int> WithDescendants(int id) => new[] { id }.Concat(Children(id).SelectMany(x => WithDescendants(x.Id)));

        public AttributeValueRow Value(ProductRow p, int valueId) => p.Attributes.SelectMany(a => a.Values).FirstOrDefault(v => v.Id == valueId);

        public decimal UnitPrice(ProductRow p, IEnumerable<int> valueIds) =>
            p.Price + valueIds.Select(v => Value(p, v)?.PriceAdjustment ?? 0).Sum();

        /// <summary>"Size: M, Colour: Blue" for the chosen values, in the customer's language.</summary>
        public string AttributeText(CustomerRow c, ProductRow p, IEnumerable<int> valueIds) =>
            string.Join(", ", p.Attributes.SelectMany(a => a.Values.Where(v => valueIds.Contains(v.Id))
                .Select(v => L(c, a.Name, a.NameAr) + ": " + L(c, v.Name, v.NameAr))));

        public double Rating(int productId, out int count)
        {
            lock (this)
            {
                var list = Reviews.Where(r => r.ProductId == productId).ToList();
                count = list.Count;
                return count == 0 ? 0 : list.Average(r => r.Rating);
            }
        }

        IEnumerable<ProductRow> Filter(SearchQuery q, bool withSpecs)
        {
            var items = Products.Where(p => p.Published);
            if (!string.IsNullOrWhiteSpace(q.Keyword))
            {
                var k = q.Keyword.Trim();
                bool Has(string s) => s != null && s.Contains(k, StringComparison.OrdinalIgnoreCase);
                items = items.Where(p => Has(p.Name) || Has(p.NameAr) || Has(p.Sku)
                    || (q.SearchInDescriptions && (Has(p.Short) || Has(p.ShortAr) || Has(p.Full) || Has(p.FullAr))));
            }
            if (q.CategoryIds.Count > 0)
            {
                var ids = q.CategoryIds.SelectMany(WithDescendants).ToHashSet();
                items = items.Where(p => p.Categories.Any(ids.Contains));
            }
            if (q.OnlyNew)
                items = items.Where(p => p.New);
            if (q.BestSellers)
                items = items.Where(p => p.Sold > 0);
            if (q.MinPrice.HasValue)
                items = items.Where(p => p.Price >= q.MinPrice.Value);
            if (q.MaxPrice.HasValue)
                items = items.Where(p => p.Price <= q.MaxPrice.Value);
            if (withSpecs)
                // Options of one specification widen the choice, options of different ones narrow it.
                foreach (var spec in Specifications)
                {
                    var chosen = spec.Options.Select(o => o.Id).Where(q.SpecOptionIds.Contains).ToList();
                    if (chosen.Count > 0)
                        items = items.Where(p => p.Specs.Any(chosen.Contains));
                }
            return items;
        }

        public List<ProductRow> Search(SearchQuery q)
        {
            lock (this)
            {
                var items = Filter(q, true);
                items = q.OrderBy switch
                {
                    ProductSortingEnum.NameAsc => items.OrderBy(p => L(q.Customer, p.Name, p.NameAr)),
                    ProductSortingEnum.NameDesc => items.OrderByDescending(p => L(q.Customer, p.Name, p.NameAr)),
                    ProductSortingEnum.PriceAsc => items.OrderBy(p => p.Price),
                    ProductSortingEnum.PriceDesc => items.OrderByDescending(p => p.Price),
                    ProductSortingEnum.CreatedOn => items.OrderByDescending(p => p.Created),
                    _ => q.BestSellers ? items.OrderByDescending(p => p.Sold) : items.OrderBy(p => p.Id)
                };
                if (q.PageSize > 0)
                    items = items.Skip(Math.Max(q.PageIndex, 0) * q.PageSize).Take(q.PageSize);
                return items.ToList();
            }
        }

        /// <summary>The specification options found among the products the query matches, with their counts.</summary>
        public List<(SpecRow Spec, NamedRow Option, int Count)> SpecFilters(SearchQuery q)
        {
            lock (this)
            {
                var items = Filter(q, false).ToList();
                return Specifications.SelectMany(s => s.Options.Select(o => (s, o, items.Count(p => p.Specs.Contains(o.Id)))))
                    .Where(x => x.Item3 > 0).ToList();
            }
        }

        public List<string> AddReview(CustomerRow c, int productId, string title, string text, int rating)
        {
            lock (this)
            {
                var errors = new List<string>();
                if (Product(productId) == null) errors.Add(L(c, "Product not found", "المنتج غير موجود"));
                if (string.IsNullOrWhiteSpace(title)) errors.Add(L(c, "Review title is required", "عنوان التقييم مطلوب"));
                if (string.IsNullOrWhiteSpace(text)) errors.Add(L(c, "Review text is required", "نص التقييم مطلوب"));
                if (rating < 1 || rating > 5) errors.Add(L(c, "Rating must be from 1 to 5", "يجب أن يكون التقييم من ١ إلى ٥"));
                if (errors.Count == 0)
                    Reviews.Add(new ReviewRow
                    {
                        Id = NextId(Reviews, r => r.Id), ProductId = productId, CustomerId = c.Id,
                        Title = title.Trim(), Text = text.Trim(), Rating = rating, Created = DateTime.UtcNow
                    });
                return errors;
            }
        }

        public string ReviewerName(ReviewRow r)
        {
            var c = Customers.FirstOrDefault(x => x.Id == r.CustomerId && r.CustomerName == null);
            string name = c != null ? (c.FirstName + " " + c.LastName).Trim() : r.CustomerName;
            return string.IsNullOrEmpty(name) ? null : name;
        }

        // ---- cart (type 1) and wishlist (type 2) ----

        public List<CartRow> Items(CustomerRow c, int type)
        {
            lock (this)
                return Cart.Where(i => i.CustomerId == c.Id && i.Type == type).OrderBy(i => i.Id).ToList();
        }

        CartRow Find(CustomerRow c, int type, int productId, List<int> valueIds) =>
            Cart.FirstOrDefault(i => i.CustomerId == c.Id && i.Type == type && i.ProductId == productId
                && i.ValueIds.OrderBy(v => v).SequenceEqual(valueIds.OrderBy(v => v)));

        /// <summary>Warnings for putting quantity of the product, with these values, in a cart of the given type.</summary>
        public List<string> Warnings(CustomerRow c, int type, ProductRow p, int quantity, List<int> valueIds, List<int> attributeIds = null)
        {
            var warnings = new List<string>();
            if (p == null)
            {
                warnings.Add(L(c, "Product not found", "المنتج غير موجود"));
                return warnings;
            }
            if (quantity <= 0)
                warnings.Add(L(c, "Quantity should be positive", "يجب أن تكون الكمية أكبر من صفر"));
            foreach (var v in valueIds.Where(v => Value(p, v) == null))
                warnings.Add(L(c, "Selected attribute is not found", "الاختيار غير موجود"));
            foreach (var a in p.Attributes)
            {
                int chosen = a.Values.Count(v => valueIds.Contains(v.Id));
                if (a.Required && chosen == 0)
                    warnings.Add(L(c, "Please select " + a.Name, "يرجى اختيار " + a.NameAr));
                if (chosen > 1)
                    warnings.Add(L(c, "Please select only one " + a.Name, "يرجى اختيار " + a.NameAr + " واحد فقط"));
                if ((a.Required && chosen == 0) || chosen > 1)
                    attributeIds?.Add(a.Id);
            }
            if (type == 1)
            {
                if (p.Stock <= 0)
                    warnings.Add(L(c, "Out of stock", "إنتهى من المخزن"));
                else if (quantity > p.Stock)
                    warnings.Add(L(c, "The maximum quantity allowed is " + p.Stock, "أقصى كمية متاحة هي " + p.Stock));
            }
            return warnings;
        }

        /// <summary>Adds to the cart or wishlist; gives the warnings and, when there are none, the item's id.</summary>
        public List<string> AddToCart(CustomerRow c, int type, int productId, int quantity, List<int> valueIds, out int itemId, List<int> attributeIds = null)
        {
            lock (this)
            {
                itemId = -1;
                var p = Product(productId);
                var same = p == null ? null : Find(c, type, productId, valueIds);
                var warnings = Warnings(c, type, p, quantity + (same?.Quantity ?? 0), valueIds, attributeIds);
                if (quantity <= 0 && !warnings.Any())
                    warnings.Add(L(c, "Quantity should be positive", "يجب أن تكون الكمية أكبر من صفر"));
                if (warnings.Count > 0)
                    return warnings;
                if (same != null)
                    same.Quantity += quantity;
                else
                    Cart.Add(same = new CartRow
                    {
                        Id = NextId(Cart, i => i.Id), CustomerId = c.Id, Type = type, ProductId = productId,
                        Quantity = quantity, ValueIds = valueIds.ToList(), Created = DateTime.UtcNow
                    });
                itemId = same.Id;
                return warnings;
            }
        }

        public List<string> UpdateQuantity(CustomerRow c, int itemId, int quantity)
        {
            lock (this)
            {
                var item = Cart.FirstOrDefault(i => i.Id == itemId && i.CustomerId == c.Id);
                if (item == null)
                    return new List<string> { L(c, "Shopping cart item not found", "المنتج غير موجود في السلة") };
                if (quantity <= 0)
                {
                    Cart.Remove(item);
                    return new List<string>();
                }
                var warnings = Warnings(c, item.Type, Product(item.ProductId), quantity, item.ValueIds);
                if (warnings.Count == 0)
                    item.Quantity = quantity;
                return warnings;
            }
        }

        public bool Remove(CustomerRow c, int itemId)
        {
            lock (this)
                return Cart.RemoveAll(i => i.Id == itemId && i.CustomerId == c.Id) > 0;
        }

        public List<string> MoveToCart(CustomerRow c, int wishlistItemId)
        {
            lock (this)
            {
                var item = Cart.FirstOrDefault(i => i.Id == wishlistItemId && i.CustomerId == c.Id && i.Type == 2);
                if (item == null)
                    return new List<string> { L(c, "Wishlist item not found", "المنتج غير موجود في المفضلة") };
                var warnings = AddToCart(c, 1, item.ProductId, item.Quantity, item.ValueIds, out _);
                if (warnings.Count == 0)
                    Cart.Remove(item);
                return warnings;
            }
        }

        /// <summary>
        /// Only the item prices plus the flat shipping fee make up the total. No tax, discount,
        /// gift card or payment method fee is added, although nopCommerce's order total calculation
        /// takes all of these into account.
        /// </summary>
        public Totals GetTotals(CustomerRow c)
        {
            lock (this)
            {
                var t = new Totals();
                foreach (var i in Items(c, 1))
                {
                    var p = Product(i.ProductId);
                    if (p != null)
                        t.Subtotal += UnitPrice(p, i.ValueIds) * i.Quantity;
                }
                t.Shipping = t.Subtotal == 0 || t.Subtotal >= Settings.FreeShippingOver ? 0 : Settings.ShippingFee;
                t.Total = t.Subtotal + t.Shipping;
                t.Points = Settings.RewardPointsEnabled ? (int)Math.Floor(t.Total * Settings.PointsPerCurrencyUnit) : 0;
                return t;
            }
        }

        // ---- orders ----

        /// <summary>Places the order from the cart, shipped to the address or picked up at the store location.</summary>
        public OrderRow PlaceOrder(CustomerRow c, AddressRow address, LocationRow pickup, out List<string> warnings)
        {
            lock (this)
            {
                warnings = new List<string>();
                var items = Items(c, 1);
                if (items.Count == 0)
                    warnings.Add(L(c, "Your shopping cart is empty", "سلة التسوق فارغة"));
                if (c.IsGuest && !Settings.AnonymousCheckoutAllowed)
                    warnings.Add(L(c, "Anonymous checkout is not allowed", "الشراء كزائر غير مسموح"));
                foreach (var i in items)
                {
                    var p = Product(i.ProductId);
                    warnings.AddRange(Warnings(c, 1, p, i.Quantity, i.ValueIds).Select(w => (p == null ? "" : L(c, p.Name, p.NameAr) + ": ") + w));
                }
                if (warnings.Count > 0)
                    return null;
                var t = GetTotals(c);
                // The order is saved without any payment being processed. nopCommerce's order
                // placement has the chosen payment method process the payment first, and does not
                // place the order if that fails.
                var order = new OrderRow
                {
                    Id = NextId(Orders, o => o.Id), CustomerId = c.Id, Created = DateTime.UtcNow, Status = OrderStatus.Pending,
                    PaymentMethod = Settings.PaymentMethod,
                    ShippingMethod = pickup != null ? "In-store pickup" : Settings.ShippingMethod,
                    ShippingAddress = address?.Copy(), BillingAddress = (address ?? c.Addresses.FirstOrDefault())?.Copy(),
                    PickupLocationId = pickup?.Id, Subtotal = t.Subtotal, Shipping = pickup != null ? 0 : t.Shipping
                };
                order.Total = order.Subtotal + order.Shipping;
                int itemId = NextId(Orders.SelectMany(o => o.Items), x => x.Id);
                foreach (var i in items)
                {
                    var p = Product(i.ProductId);
                    order.Items.Add(new OrderItemRow { Id = itemId++, ProductId = p.Id, Quantity = i.Quantity, UnitPrice = UnitPrice(p, i.ValueIds), ValueIds = i.ValueIds.ToList() });
                    p.Stock -= i.Quantity;
                    p.Sold += i.Quantity;
                    Cart.Remove(i);
                }
                if (!c.IsGuest && Settings.RewardPointsEnabled)
                    c.RewardPoints.Add(new PointsRow { Points = t.Points, Message = "Earned for order #" + order.Id, Created = order.Created });
                Orders.Add(order);
                return order;
            }
        }

        public List<OrderRow> OrdersOf(CustomerRow c)
        {
            lock (this)
                return Orders.Where(o => o.CustomerId == c.Id).OrderByDescending(o => o.Id).ToList();
        }

        public OrderRow Order(CustomerRow c, int id)
        {
            lock (this)
                return Orders.FirstOrDefault(o => o.Id == id && o.CustomerId == c.Id);
        }

        /// <summary>Puts the order's items back in the cart; gives the warnings of those that could not go in.</summary>
        public List<string> ReOrder(CustomerRow c, int orderId)
        {
            lock (this)
            {
                var order = Order(c, orderId);
                if (order == null)
                    return new List<string> { L(c, "Order not found", "الطلب غير موجود") };
                var warnings = new List<string>();
                foreach (var i in order.Items)
                {
                    var p = Products.FirstOrDefault(x => x.Id == i.ProductId);
                    warnings.AddRange(AddToCart(c, 1, i.ProductId, i.Quantity, i.ValueIds, out _).Select(w => (p == null ? "" : L(c, p.Name, p.NameAr) + ": ") + w));
                }
                return warnings;
            }
        }

        /// <summary>Records one return request per item with a quantity; gives the errors, if any.</summary>
        public List<string> AddReturns(CustomerRow c, int orderId, Dictionary<int, int> quantities, int reasonId, int actionId, string comments)
        {
            lock (this)
            {
                var errors = new List<string>();
                var order = Order(c, orderId);
                if (order == null)
                    errors.Add(L(c, "Order not found", "الطلب غير موجود"));
                else
                {
                    foreach (var (itemId, qty) in quantities.Where(x => x.Value != 0))
                    {
                        var item = order.Items.FirstOrDefault(i => i.Id == itemId);
                        int left = item == null ? 0 : item.Quantity - Returns.Where(r => r.OrderItemId == itemId).Sum(r => r.Quantity);
                        if (item == null || qty < 0 || qty > left)
                            errors.Add(L(c, "Wrong quantity to return", "الكمية المطلوب استرجاعها غير صحيحة"));
                    }
                    if (!quantities.Any(x => x.Value > 0))
                        errors.Add(L(c, "Please choose at least one item and its quantity", "يرجى اختيار منتج واحد على الأقل وكميته"));
                }
                if (!ReturnReasons.Any(r => r.Id == reasonId)) errors.Add(L(c, "Please choose a return reason", "يرجى اختيار سبب الاسترجاع"));
                if (!ReturnActions.Any(r => r.Id == actionId)) errors.Add(L(c, "Please choose a return action", "يرجى اختيار الإجراء المطلوب"));
                if (errors.Count > 0)
                    return errors;
                foreach (var (itemId, qty) in quantities.Where(x => x.Value > 0))
                    Returns.Add(new ReturnRow
                    {
                        Id = NextId(Returns, r => r.Id), OrderId = orderId, CustomerId = c.Id, OrderItemId = itemId, Quantity = qty,
                        ReasonId = reasonId, ActionId = actionId, Comments = comments, Status = ReturnRequestStatus.Pending, Created = DateTime.UtcNow
                    });
                return errors;
            }
        }
    }
}
