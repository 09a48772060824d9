// Stands in for a phone's screen and touch: the page on screen is printed as plain text, its
// elements numbered in tree order, and a person's commands act on those numbers as the platform's
// renderers would (clicks, taps, typing, picking, list items, refreshing, web links).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using CarouselView.FormsPlugin.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xamarin.RangeSlider.Forms;

namespace Host
{
    public partial class Phone
    {
        /// <summary>A numbered element of the screen; list items carry their list and item.</summary>
        class Target
        {
            public Element Element;
            public Element List;
            public object Item;
            public Cell Cell;
            public int Group = -1, Index;
        }

        class Rendering
        {
            public readonly List<string> Lines = new List<string>();
            public readonly List<Target> Targets = new List<Target>();
            public readonly List<(WebPage Page, int Index)> Links = new List<(WebPage, int)>();
            public readonly List<Element> Refreshers = new List<Element>();

            public void Add(Target target, string indent, string text)
            {
                Targets.Add(target);
                Lines.Add(indent + Targets.Count + ". " + text);
            }
        }

        readonly ConditionalWeakTable<Element, Dictionary<object, View>> itemViews = new ConditionalWeakTable<Element, Dictionary<object, View>>();

        /// <summary>The screen as plain text: the page, an alert over it, and the notices of the last step.</summary>
        public string Screen()
        {
            var text = new StringBuilder();
            try
            {
                foreach (var line in Render().Lines)
                    text.AppendLine(line);
            }
            catch (Exception e)
            {
                text.AppendLine("exception while showing the page: " + e.GetType().Name + ": " + e.Message);
            }
            if (dialogs.Count > 0)
                foreach (var line in AlertLines(dialogs[0]))
                    text.AppendLine(line);
            lock (notices)
                foreach (var notice in notices)
                    text.AppendLine("-- " + notice);
            return text.ToString();
        }

        /// <summary>The number of the first element on screen whose line contains the text, or 0.</summary>
        public int NumberOf(string text)
        {
            var r = Render();
            var prefix = new System.Text.RegularExpressions.Regex(@"^\s*(\d+)\. ");
            foreach (var line in r.Lines)
            {
                var m = prefix.Match(line);
                if (m.Success && line.IndexOf(text, m.Length, StringComparison.Ordinal) >= 0)
                    return int.Parse(m.Groups[1].Value);
            }
            return 0;
        }

        Rendering Render()
        {
            var r = new Rendering();
            var page = CurrentPage;
            if (page == null)
            {
                r.Lines.Add("(no page)");
                return r;
            }
            string kind = PopupNavigation.Instance.PopupStack.Contains(page as Rg.Plugins.Popup.Pages.PopupPage) ? "popup"
                : Menu()?.IsPresented == true ? "menu" : "page";
            r.Lines.Add("== " + kind + (string.IsNullOrWhiteSpace(page.Title) ? "" : ": " + page.Title.Trim()) + " =="
                + (((IVisualElementController)page).EffectiveFlowDirection.IsRightToLeft() ? " (right to left)" : ""));
            if (page is MultiPage<Page> tabs)
            {
                foreach (var tab in tabs.Children)
                    r.Add(new Target { Element = tab }, "", "tab " + tab.Title + (tab == tabs.CurrentPage ? " (open)" : ""));
                page = tabs.CurrentPage;
            }
            Walk(page, r, null, "");
            return r;
        }

        void Walk(Element e, Rendering r, Target item, string indent)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                return;
            Target T() => new Target { Element = e, List = item?.List, Item = item?.Item, Cell = item?.Cell, Group = item?.Group ?? -1, Index = item?.Index ?? 0 };
            switch (e)
            {
                case Label label:
                    string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    // A phone renders an HTML label as formatted text: its words, without the tags.
                    if (label.TextType == TextType.Html && text != null)
                        text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(text, @"(\s|<[^>]*>)+", " ").Trim());
                    if (!string.IsNullOrWhiteSpace(text))
                        r.Add(T(), indent, "label " + text);
                    return;
                case Button button:
                    r.Add(T(), indent, "button " + (string.IsNullOrEmpty(button.Text) ? SourceName(button.ImageSource) : button.Text) + Disabled(button));
                    return;
                case ImageButton button:
                    r.Add(T(), indent, "button " + SourceName(button.Source) + Disabled(button));
                    return;
                case Image image:
                    if (image.Source != null && !image.Source.IsEmpty)
                        r.Add(T(), indent, "image " + SourceName(image.Source));
                    return;
                case Entry entry:
                    r.Add(T(), indent, "entry [" + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + "]" + Hint(entry.Placeholder) + Disabled(entry));
                    return;
                case Editor editor:
                    r.Add(T(), indent, "editor [" + editor.Text + "]" + Hint(editor.Placeholder) + Disabled(editor));
                    return;
                case SearchBar search:
                    r.Add(T(), indent, "search [" + search.Text + "]" + Hint(search.Placeholder));
                    return;
                case Picker picker:
                    r.Add(T(), indent, "picker " + (picker.Title == null ? "" : picker.Title + ": ") + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "-")
                        + " (" + string.Join(" | ", picker.Items) + ")" + Disabled(picker));
                    return;
                case CheckBox box:
                    r.Add(T(), indent, (box.IsChecked ? "[x]" : "[ ]") + Disabled(box));
                    return;
                case RadioButton radio:
                    r.Add(T(), indent, (radio.IsChecked ? "(o) " : "( ) ") + radio.Content);
                    return;
                case Switch toggle:
                    r.Add(T(), indent, "switch " + (toggle.IsToggled ? "on" : "off"));
                    return;
                case RangeSlider range:
                    r.Add(T(), indent, "range " + range.LowerValue + " - " + range.UpperValue + " (of " + range.MinimumValue + " - " + range.MaximumValue + ")");
                    return;
                case BoxView box:
                    // Colour swatches of list items (a product's colours) are what a person reads there.
                    var colour = box.Color.IsDefault ? box.BackgroundColor : box.Color;
                    if (item != null && !colour.IsDefault)
                        r.Add(T(), indent, "colour " + colour.ToHex());
                    return;
                case ActivityIndicator spinner:
                    if (spinner.IsRunning)
                        r.Lines.Add(indent + "(busy)");
                    return;
                case Map map:
                    r.Add(T(), indent, "map" + (map.VisibleRegion == null ? "" : " at " + Where(map.VisibleRegion.Center)
                        + string.Format(" ({0:0.####} x {1:0.####} degrees)", map.VisibleRegion.LatitudeDegrees, map.VisibleRegion.LongitudeDegrees)));
                    foreach (var pin in map.Pins)
                        r.Lines.Add(indent + "  pin " + pin.Label + " at " + Where(pin.Position));
                    return;
                case WebView web:
                    ShowWeb(web, r, indent);
                    return;
                case ListView list:
                    ShowList(list, r, indent);
                    return;
                case ItemsView items:
                    ShowItems(items, items.ItemsSource, items.ItemTemplate, r, indent);
                    return;
                case IndicatorView _:
                    return;
                case CarouselViewControl carousel:
                    ShowItems(carousel, carousel.ItemsSource, carousel.ItemTemplate, r, indent);
                    return;
                case RefreshView refresh:
                    r.Refreshers.Add(refresh);
                    break;
            }
            foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                Walk(child, r, item, indent);
        }

        static string Disabled(VisualElement e) => e.IsEnabled ? "" : " (disabled)";

        static string Hint(string placeholder) => string.IsNullOrEmpty(placeholder) ? "" : " (" + placeholder + ")";

        static string Where(Position p) => string.Format("{0:0.####}, {1:0.####}", p.Latitude, p.Longitude);

        static string SourceName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.Segments.Last();
                case FontImageSource font: return "glyph " + font.Glyph;
                case null: return "(none)";
                default: return "(" + source.GetType().Name + ")";
            }
        }

        void ShowList(ListView list, Rendering r, string indent)
        {
            if (list.IsPullToRefreshEnabled)
                r.Refreshers.Add(list);
            var controller = (IListViewController)list;
            if (controller.HeaderElement != null)
                Walk(controller.HeaderElement, r, null, indent);
            // Every cell of the list is shown at once, while a phone creates only the rows
            // scrolled into view.
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var all = (IReadOnlyList<Cell>)cells;
            r.Add(new Target { Element = list, List = list }, indent, "list, " + (list.IsGroupingEnabled ? all.Count + " groups" : all.Count + " items"));
            if (list.IsGroupingEnabled)
                for (int g = 0; g < all.Count; g++)
                {
                    var group = cells.GetGroup(g);
                    if (group.HeaderContent != null)
                        ShowCell(group.HeaderContent, new Target { List = list, Item = group.BindingContext, Group = g, Index = -1 }, r, indent + "  ", "group " + (g + 1));
                    var groupCells = (IReadOnlyList<Cell>)group;
                    for (int i = 0; i < groupCells.Count; i++)
                        ShowCell(groupCells[i], new Target { List = list, Group = g, Index = i }, r, indent + "    ", "item " + (i + 1));
                }
            else
                for (int i = 0; i < all.Count; i++)
                    ShowCell(all[i], new Target { List = list, Index = i }, r, indent + "  ", "item " + (i + 1));
            if (controller.FooterElement != null)
                Walk(controller.FooterElement, r, null, indent);
        }

        void ShowCell(Cell cell, Target item, Rendering r, string indent, string name)
        {
            item.Cell = cell;
            item.Item = item.Item ?? cell.BindingContext;
            item.Element = cell;
            var text = cell as TextCell;
            r.Add(item, indent, name + (text == null ? "" : " " + text.Text + (string.IsNullOrEmpty(text.Detail) ? "" : " / " + text.Detail))
                + (item.Index >= 0 && ((ListView)item.List).SelectedItem == item.Item || ShownSelected((cell as ViewCell)?.View) ? " (selected)" : ""));
            if (cell is ViewCell viewCell && viewCell.View != null)
                Walk(viewCell.View, r, item, indent + "  ");
        }

        /// <summary>A collection view's items (or a carousel's pages): each item's template is made
        /// once, with the item as its BindingContext and the list as its parent.</summary>
        void ShowItems(View list, IEnumerable source, DataTemplate template, Rendering r, string indent)
        {
            var items = source?.Cast<object>().ToList() ?? new List<object>();
            var structured = list as StructuredItemsView;
            if (structured?.Header is View header)
                Walk(header, r, null, indent);
            else if (structured?.Header is string headerText)
                r.Lines.Add(indent + headerText);
            r.Add(new Target { Element = list, List = list }, indent, "list, " + items.Count + " items");
            if (items.Count == 0 && list is ItemsView empty)
            {
                if (empty.EmptyView is View emptyView)
                    Walk(emptyView, r, null, indent + "  ");
                else if (empty.EmptyView != null)
                    r.Lines.Add(indent + "  " + empty.EmptyView);
            }
            // Every item gets a view, kept per item in itemViews until the item leaves the source;
            // a phone's CollectionView makes views only for items on screen and recycles them.
            var views = itemViews.GetOrCreateValue(list);
            foreach (var gone in views.Keys.Where(k => !items.Contains(k)).ToList())
            {
                if (list is ItemsView owner)
                    owner.RemoveLogicalChild(views[gone]);
                views.Remove(gone);
            }
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var target = new Target { Element = list, List = list, Item = item, Index = i };
                if (template == null)
                {
                    r.Add(target, indent + "  ", "item " + (i + 1) + " " + item);
                    continue;
                }
                if (!views.TryGetValue(item, out var view))
                {
                    view = (View)template.SelectDataTemplate(item, list).CreateContent();
                    view.BindingContext = item;
                    if (list is ItemsView owner)
                    {
                        PropertyPropagationExtensions.PropagatePropertyChanged(null, view, owner);
                        owner.AddLogicalChild(view);
                    }
                    else
                        view.Parent = list;
                    views[item] = view;
                }
                r.Add(target, indent + "  ", "item " + (i + 1) + (list is SelectableItemsView s && s.SelectedItem == item || ShownSelected(view) ? " (selected)" : ""));
                Walk(view, r, target, indent + "    ");
            }
            if (structured?.Footer is View footer)
                Walk(footer, r, null, indent);
        }

        /// <summary>Whether the view or one inside it is in its visual state "Selected".</summary>
        static bool ShownSelected(Element e) =>
            e != null && (e is VisualElement ve && VisualStateManager.HasVisualStateGroups(ve)
                && VisualStateManager.GetVisualStateGroups(ve).Any(g => g.CurrentState?.Name == "Selected")
                || ((IElementController)e).LogicalChildren.Any(ShownSelected));

        // Commands.

        /// <summary>
        /// Carries out one command, then runs until idle. Commands: tap N, type N text, pick N choice,
        /// back, menu, more N, refresh, link N, an answer number for an alert, quit; an empty
        /// command only runs the loop.
        /// </summary>
        public void Do(string command)
        {
            lock (notices)
                notices.Clear();
            try
            {
                Act((command ?? "").Trim());
            }
            catch (PhoneException e)
            {
                Notice(e.Message);
            }
            catch (Exception e)
            {
                Loop.Error(e);
            }
            RunUntilIdle();
        }

        void Act(string command)
        {
            var words = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            if (int.TryParse(words[0], out int answer))
            {
                Answer(answer);
                return;
            }
            if (dialogs.Count > 0 && words[0] != "back" && words[0] != "quit")
                throw new PhoneException("answer the alert first (or back)");
            string rest = words.Length > 2 ? words[2] : "";
            switch (words[0])
            {
                case "tap": Tap(Find(words)); break;
                case "type": Type(Find(words), rest); break;
                case "pick": Pick(Find(words), rest); break;
                case "more": More(Find(words)); break;
                case "link": Link(words); break;
                case "refresh": Refresh(); break;
                case "menu": ToggleMenu(); break;
                case "back": Back(); break;
                case "quit":
                    App.SendSleep();
                    Loop.Stop();
                    break;
                default: throw new PhoneException("unknown command: " + words[0]);
            }
        }

        Target Find(string[] words)
        {
            var targets = Render().Targets;
            if (words.Length < 2 || !int.TryParse(words[1], out int n) || n < 1 || n > targets.Count)
                throw new PhoneException(words[0] + " needs an element number from 1 to " + targets.Count);
            return targets[n - 1];
        }

        void Tap(Target t)
        {
            // A disabled element gives a notice here; on a phone the tap simply has no effect.
            if (t.Element is VisualElement ve && !ve.IsEnabled)
                throw new PhoneException("it is disabled");
            switch (t.Element)
            {
                case Button button: ((IButtonController)button).SendClicked(); return;
                case ImageButton button: button.SendClicked(); return;
                case CheckBox box: box.IsChecked = !box.IsChecked; return;
                case RadioButton radio: radio.IsChecked = true; return;
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; return;
                case Page tab when tab.Parent is MultiPage<Page> tabs: tabs.CurrentPage = tab; return;
            }
            // The tap goes to the nearest element with a tap gesture, up to the list it is in.
            for (Element e = t.Element; e != null && e != t.List && !(e is Page); e = e.Parent)
            {
                // Only the first TapGestureRecognizer fires, and NumberOfTapsRequired is ignored;
                // on a phone each recognizer fires once its own number of taps is reached.
                var gesture = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (gesture != null)
                {
                    gesture.SendTapped((View)e);
                    return;
                }
            }
            if (t.Cell != null && t.Index >= 0 && t.List is ListView list)
            {
                if (t.Group >= 0)
                    ((IListViewController)list).NotifyRowTapped(t.Group, t.Index, t.Cell);
                else
                    ((IListViewController)list).NotifyRowTapped(t.Index, t.Cell);
                return;
            }
            if (t.Item != null && t.List is SelectableItemsView items && items.SelectionMode != SelectionMode.None)
            {
                // Only SelectedItem is set, even in Multiple selection mode, where a phone's
                // CollectionView would add the item to SelectedItems instead.
                items.SelectedItem = t.Item;
                foreach (var pair in itemViews.GetOrCreateValue(items))
                    VisualStateManager.GoToState(pair.Value, pair.Key == t.Item ? "Selected" : "Normal");
                return;
            }
            throw new PhoneException("nothing happens on that tap");
        }

        void Type(Target t, string text)
        {
            switch (t.Element)
            {
                // The whole text arrives in one change, so TextChanged fires once and Completed is
                // always sent; typing on a phone changes the text key by key and completes only
                // when the return key is pressed.
                case Entry entry:
                    ((IElementController)entry).SetValueFromRenderer(Entry.TextProperty, text);
                    ((IEntryController)entry).SendCompleted();
                    break;
                case Editor editor:
                    ((IElementController)editor).SetValueFromRenderer(Editor.TextProperty, text);
                    ((IEditorController)editor).SendCompleted();
                    break;
                // Every typed search also presses the search button, which on a phone happens only
                // when the user submits.
                case SearchBar search:
                    ((IElementController)search).SetValueFromRenderer(SearchBar.TextProperty, text);
                    ((ISearchBarController)search).OnSearchButtonPressed();
                    break;
                case RangeSlider range:
                    var values = text.Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length != 2 || !float.TryParse(values[0], out float low) || !float.TryParse(values[1], out float high))
                        throw new PhoneException("type a range as: type N low-high");
                    range.UpperValue = Math.Max(high, range.LowerValue);
                    range.LowerValue = low;
                    range.UpperValue = high;
                    break;
                default:
                    throw new PhoneException("nothing to type into there");
            }
        }

        void Pick(Target t, string choice)
        {
            var picker = t.Element as Picker ?? throw new PhoneException("that is not a picker");
            int index = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => string.Equals(i, choice, StringComparison.OrdinalIgnoreCase)));
            if (index < 0 && int.TryParse(choice, out int n) && n >= 1 && n <= picker.Items.Count)
                index = n - 1;
            if (index < 0)
                throw new PhoneException("the picker has no choice " + choice);
            ((IElementController)picker).SetValueFromRenderer(Picker.SelectedIndexProperty, index);
        }

        /// <summary>
        /// For a ListView, only the last cell's ItemAppearing is raised, whereas a phone raises it
        /// for each row as that row scrolls into view.
        /// </summary>
        void More(Target t)
        {
            // Sends the threshold event whatever RemainingItemsThreshold is and however far the
            // list is scrolled; on a phone it fires only as scrolling nears the end.
            if (t.Element is ItemsView items)
                items.SendRemainingItemsThresholdReached();
            else if (t.Element is ListView list && ((IReadOnlyList<Cell>)((ITemplatedItemsView<Cell>)list).TemplatedItems).LastOrDefault() is Cell last)
                ((IListViewController)list).SendCellAppearing(last);
            else
                throw new PhoneException("more needs a list number");
        }

        void Refresh()
        {
            switch (Render().Refreshers.FirstOrDefault())
            {
                case RefreshView refresh:
                    refresh.IsRefreshing = true;
                    break;
                case ListView list:
                    list.BeginRefresh();
                    break;
                default:
                    throw new PhoneException("nothing to refresh on this page");
            }
        }

        void ToggleMenu()
        {
            var menu = Menu() ?? throw new PhoneException("this screen has no menu");
            menu.IsPresented = !menu.IsPresented;
        }

        void Back()
        {
            if (dialogs.Count > 0)
            {
                Answer(dialogs[0].Answers.Count);
                return;
            }
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups[popups.Count - 1].SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
                return;
            }
            // An open menu closes, as the platform's drawer does.
            var menu = Menu();
            if (menu?.IsPresented == true)
            {
                menu.IsPresented = false;
                return;
            }
            // When the page does not handle back, only a notice is shown and the app keeps
            // running; on Android, back then passes to the activity, which leaves the app.
            if (App.MainPage?.SendBackButtonPressed() != true)
                Notice("back at the first page: the phone leaves the app");
        }
    }
}
