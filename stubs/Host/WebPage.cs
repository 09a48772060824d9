// Stands in for a phone's web view renderer: it loads a WebView's source (fetching a URL over HTTP
// with the web view's cookies), raises Navigating and Navigated, and keeps the page's text and
// links for the screen; "link N" follows a link.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Host
{
    class WebPage : IWebViewDelegate
    {
        readonly Phone phone;
        readonly WebView view;
        readonly CookieContainer cookies;
        public string Url;
        public List<string> Text = new List<string>();
        public List<(string Text, string Href)> Links = new List<(string, string)>();

        public WebPage(Phone phone, WebView view)
        {
            this.phone = phone;
            this.view = view;
            cookies = view.Cookies ?? new CookieContainer();
            view.PropertyChanged += (s, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) phone.OnMain(Load); };
            Load();
        }

        void Load() => view.Source?.Load(this);

        public void LoadHtml(string html, string baseUrl)
        {
            Url = baseUrl;
            Read(html);
        }

        public void LoadUrl(string url) => Navigate(url);

        public void Follow(int index)
        {
            var href = Links[index].Href;
            // Only anchor links can be followed here, while a real web view also submits forms and
            // acts on script.
            Navigate(Url != null && Uri.TryCreate(new Uri(Url), href, out var full) ? full.ToString() : href);
        }

        void Navigate(string url)
        {
            var source = new UrlWebViewSource { Url = url };
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            ((IWebViewController)view).SendNavigating(navigating);
            if (navigating.Cancel)
                return;
            if (!url.StartsWith("http:") && !url.StartsWith("https:"))
            {
                Device.OpenUri(new Uri(url));
                return;
            }
            phone.WebLoadStarted();
            Task.Run(() =>
            {
                string final = url, html;
                var result = WebNavigationResult.Success;
                try
                {
                    using (var client = new HttpClient(new HttpClientHandler { CookieContainer = cookies }))
                    using (var response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                    {
                        final = response.RequestMessage.RequestUri.ToString();
                        html = response.Content.ReadAsStringAsync().Result;
                        if (!response.IsSuccessStatusCode)
                            result = WebNavigationResult.Failure;
                    }
                }
                catch (Exception e)
                {
                    html = "(" + e.Message + ")";
                    result = WebNavigationResult.Failure;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    phone.WebLoadEnded();
                    Url = final;
                    Read(html);
                    ((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = final }, final, result));
                });
            });
        }

        /// <summary>Keeps the page's text, line by line, and its links.</summary>
        void Read(string html)
        {
            // Script, style and head blocks are stripped rather than run, so text that a page
            // builds with JavaScript never shows here, whereas a real web view runs those scripts
            // and shows what they produce.
            html = Regex.Replace(html ?? "", @"<(script|style|head)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Links = Regex.Matches(html, @"<a\s[^>]*?href\s*=\s*[""']([^""']*)[""'][^>]*>(.*?)</a\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
                .Select(m => (Plain(m.Groups[2].Value), WebUtility.HtmlDecode(m.Groups[1].Value))).ToList();
            html = Regex.Replace(html, @"<br\s*/?>|</(p|div|li|h\d|tr|table|form|ul|ol|title)\s*>", "\n", RegexOptions.IgnoreCase);
            Text = html.Split('\n').Select(Plain).Where(line => line.Length > 0).ToList();
        }

        static string Plain(string html) =>
            Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")), @"\s+", " ").Trim();
    }

    public partial class Phone
    {
        readonly ConditionalWeakTable<WebView, WebPage> webPages = new ConditionalWeakTable<WebView, WebPage>();

        internal void WebLoadStarted() => Interlocked.Increment(ref webLoads);

        internal void WebLoadEnded() => Interlocked.Decrement(ref webLoads);

        void ShowWeb(WebView view, Rendering r, string indent)
        {
            if (!webPages.TryGetValue(view, out var page))
            {
                page = new WebPage(this, view);
                webPages.Add(view, page);
            }
            r.Lines.Add(indent + "web" + (page.Url == null ? "" : " " + page.Url));
            foreach (var line in page.Text)
                r.Lines.Add(indent + "  " + line);
            for (int i = 0; i < page.Links.Count; i++)
            {
                r.Links.Add((page, i));
                r.Lines.Add(indent + "  link " + r.Links.Count + ": " + page.Links[i].Text + " (" + page.Links[i].Href + ")");
            }
        }

        void Link(string[] words)
        {
            var links = Render().Links;
            if (words.Length < 2 || !int.TryParse(words[1], out int n) || n < 1 || n > links.Count)
                throw new PhoneException("link needs a link number from 1 to " + links.Count);
            links[n - 1].Page.Follow(links[n - 1].Index);
        }
    }
}
