// Stands in for the device's screen: prints the page on top, its drawer, a popup above it and an alert, as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ProTrade.Host
{
    public class Screen
    {
        public Func<IEnumerable<Page>> Popups = () => Enumerable.Empty<Page>();
        public AlertArguments Alert;
        public ActionSheetArguments Sheet;
        readonly Dictionary<Element, string> names = new Dictionary<Element, string>();
        readonly ConditionalWeakTable<ListView, Dictionary<object, Cell>> kept = new ConditionalWeakTable<ListView, Dictionary<object, Cell>>();
        List<Page> shown = new List<Page>();

        public Screen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => Alert = a);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => Sheet = a);
        }

        // The pages on screen, outermost first: main page, its navigation and tab contents, the top modal, popups.
        public List<Page> Shown()
        {
            var pages = new List<Page>();
            var main = Application.Current?.MainPage;
            if (main == null)
                return pages;
            Add(pages, main);
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
                Add(pages, modal);
            pages.AddRange(Popups());
            return pages;
        }

        static void Add(List<Page> pages, Page page)
        {
            while (page != null)
            {
                pages.Add(page);
                if (page is NavigationPage nav)
                    page = nav.CurrentPage;
                else if (page is MasterDetailPage md)
                    page = md.IsPresented ? md.Master : md.Detail;
                else if (page is FlyoutPage fp)
                    page = fp.IsPresented ? fp.Flyout : fp.Detail;
                else if (page is MultiPage<Page> multi)
                    page = multi.CurrentPage;
                else
                    page = null;
            }
        }

        // What touch reaches: the top popup, else the page on top.
        public Page Top => Shown().LastOrDefault();

        // Lays out pages that come on screen at the screen's size and sends Disappearing/Appearing as pages leave or come, as the platform's renderers do.
        public void UpdateLifecycle()
        {
            var now = Shown();
            foreach (var gone in shown.Where(p => !now.Contains(p)).Reverse())
                gone.SendDisappearing();
            foreach (var come in now.Where(p => !shown.Contains(p)))
            {
                come.IsPlatformEnabled = true;
                come.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                come.SendAppearing();
            }
            shown = now;
        }

        public string Render()
        {
            var sb = new StringBuilder();
            var pages = Shown();
            var page = pages.LastOrDefault(p => !IsPopup(p));
            if (page == null)
                return "(no page)\n";
            var chain = pages.Where(p => !IsPopup(p) && !(p is NavigationPage || p is MultiPage<Page>)).ToList();
            chain.ForEach(Learn);
            var view = Visible(page).FirstOrDefault(e => e is ContentView && e.GetType().Assembly == page.GetType().Assembly && e.GetType() != page.GetType());
            sb.Append("== ").Append(string.Join(" > ", chain.Select(p => p.GetType().Name)));
            if (view != null)
                sb.Append(" (").Append(view.GetType().Name).Append(')');
            var title = pages.Where(p => !IsPopup(p)).Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t));
            if (title != null)
                sb.Append(" \"").Append(title).Append('"');
            sb.AppendLine(" ==");
            var toolbar = pages.Where(p => !IsPopup(p)).SelectMany(p => p.ToolbarItems).Select(t => "[" + (!string.IsNullOrEmpty(t.Text) ? t.Text : Name(t) ?? (t.IconImageSource as FileImageSource)?.File) + "]").ToList();
            if (toolbar.Count > 0)
                sb.AppendLine("toolbar: " + string.Join(" ", toolbar));
            if (pages.Any(p => p is MasterDetailPage md && md.IsPresented || p is FlyoutPage fp && fp.IsPresented))
                sb.AppendLine("-- drawer --");
            int row = 0;
            Write(sb, page, ref row);
            foreach (var popup in pages.Where(IsPopup))
            {
                sb.AppendLine("-- popup " + popup.GetType().Name + " --");
                Write(sb, popup, ref row);
            }
            if (Alert != null)
                sb.AppendLine($"-- alert \"{Alert.Title}\": {Alert.Message} [{Alert.Accept}] [{Alert.Cancel}]");
            if (Sheet != null)
                sb.AppendLine($"-- choose \"{Sheet.Title}\": " + string.Join(" ", new[] { Sheet.Destruction }.Concat(Sheet.Buttons).Append(Sheet.Cancel).Where(b => b != null).Select(b => "[" + b + "]")));
            return sb.ToString();
        }

        bool IsPopup(Page p) => Popups().Contains(p);

        void Write(StringBuilder sb, Element root, ref int row)
        {
            foreach (var e in Visible(root))
            {
                string line = Describe(e);
                if (line != null)
                    sb.AppendLine(line);
                if (e is ListView list)
                    foreach (var cell in Rows(list))
                        sb.AppendLine("  " + ++row + ". " + CellText(cell.Cell));
            }
        }

        // Visible elements of the tree, depth first; a list's cells come through Rows.
        public IEnumerable<Element> Visible(Element root)
        {
            Learn(root);
            if (root is VisualElement v && !v.IsVisible)
                yield break;
            yield return root;
            if (root is ListView)
                yield break;
            foreach (var child in ((IElementController)root).LogicalChildren.ToList())
                if (!(child is Page))
                    foreach (var e in Visible(child))
                        yield return e;
        }

        // The rows as numbered on screen: the lists of the page on top, then of the popups above it.
        public List<(ListView List, int Group, int Index, Cell Cell)> NumberedRows()
        {
            var pages = Shown();
            return pages.Where(p => !IsPopup(p)).TakeLast(1).Concat(pages.Where(IsPopup)).SelectMany(Visible).OfType<ListView>().SelectMany(Rows).ToList();
        }

        // A list's rows with the cell the list made for each item, kept while the item is listed, as the
        // platform's renderer keeps its cells (a recycling list makes a new cell at every read); a cell gets
        // Appearing when its row first shows and Disappearing when its item leaves the list.
        public List<(ListView List, int Group, int Index, Cell Cell)> Rows(ListView list)
        {
            var rows = new List<(ListView, int, int, Cell)>();
            var cells = kept.GetValue(list, l => new Dictionary<object, Cell>(new ItemComparer()));
            var now = new Dictionary<object, Cell>(new ItemComparer());
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            void Read(ITemplatedItemsList<Cell> group, int g, int i)
            {
                object item = group.ListProxy[i];
                if (item == null || !cells.TryGetValue(item, out var cell) && !now.TryGetValue(item, out cell))
                {
                    cell = group[i];
                    ((ICellController)cell).SendAppearing();
                }
                if (item != null)
                    now[item] = cell;
                rows.Add((list, g, i, cell));
            }
            if (!list.IsGroupingEnabled)
                for (int i = 0; i < items.Count; i++)
                    Read(items, -1, i);
            else
                for (int g = 0; g < items.Count; g++)
                    for (int i = 0, n = items.GetGroup(g).Count; i < n; i++)
                        Read(items.GetGroup(g), g, i);
            foreach (var gone in cells.Where(c => !now.ContainsKey(c.Key)))
                ((ICellController)gone.Value).SendDisappearing();
            kept.AddOrUpdate(list, now);
            return rows;
        }

        class ItemComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => x is ValueType ? x.Equals(y) : ReferenceEquals(x, y);

            public int GetHashCode(object o) => o is ValueType ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o);
        }

        // Elements a touch reaches under root: its own, then those inside its list rows.
        public IEnumerable<Element> Reachable(Element root)
        {
            var own = Visible(root).ToList();
            return own.Concat(own.OfType<ListView>().SelectMany(Rows).Select(r => (r.Cell as ViewCell)?.View).Where(v => v != null).SelectMany(Visible));
        }

        public string CellText(Cell cell)
        {
            if (cell is TextCell text)
                return (text.Text + " " + text.Detail).Trim();
            if (cell is ViewCell vc && vc.View != null)
                return string.Join(" | ", Visible(vc.View).Select(e => Shown(Text(e))).Where(t => !string.IsNullOrEmpty(t)));
            return cell.BindingContext?.ToString();
        }

        // Field names of the views that declare them (x:Name fields or code-built ones) name the elements.
        void Learn(Element e)
        {
            var type = e.GetType();
            if (type.Assembly == typeof(Element).Assembly)
                return;
            for (; type != null && type.Assembly != typeof(Element).Assembly; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(f.FieldType) && f.GetValue(e) is Element child && !names.ContainsKey(child))
                        names[child] = f.Name;
        }

        public string Name(Element e) => names.TryGetValue(e, out var n) ? n : e.StyleId ?? e.AutomationId ?? (e is Switch || e is CheckBox ? LabelBefore(e) : null);

        // An unnamed toggle goes by the label just before it in its layout.
        static string LabelBefore(Element e) => e.Parent is Layout<View> layout && layout.Children.IndexOf((View)e) is int i && i > 0 ? Text(layout.Children[i - 1] as Label) : null;

        public static bool Tappable(Element e) => e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        public static string Text(Element e)
        {
            switch (e)
            {
                case Label l: return l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                case Button b: return b.Text;
                case ImageButton _: return null;
                case Entry en: return en.Text;
                case Editor ed: return ed.Text;
                case SearchBar s: return s.Text;
                case Picker p: return p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : null;
                case DatePicker d: return d.Date.ToString(d.Format);
                default: return null;
            }
        }

        // A glyph of an icon font shows as (icon).
        static string Shown(string text) => !string.IsNullOrEmpty(text) && text.All(c => c >= '\uE000' && c <= '\uF8FF') ? "(icon)" : text;

        string Describe(Element e)
        {
            string name = Name(e);
            string head(string kind) => kind + (name != null ? " " + name : "") + (Tappable(e) ? "*" : "") + (e is VisualElement ve && !ve.IsEnabled ? " (disabled)" : "");
            switch (e)
            {
                case Label l:
                    var t = Shown(Text(l));
                    return string.IsNullOrWhiteSpace(t) && !Tappable(l) ? null : head("label") + ": " + t;
                case Button b: return head("button") + ": " + Shown(b.Text);
                case ImageButton _: return head("button");
                case Entry en: return head("entry") + ": \"" + (en.IsPassword ? new string('*', en.Text?.Length ?? 0) : en.Text) + "\"" + (string.IsNullOrEmpty(en.Text) && en.Placeholder != null ? " (" + en.Placeholder + ")" : "");
                case Editor ed: return head("editor") + ": \"" + ed.Text + "\"";
                case SearchBar s: return head("search") + ": \"" + s.Text + "\"";
                case Switch sw: return head("switch") + ": " + (sw.IsToggled ? "on" : "off");
                case CheckBox cb: return head("checkbox") + ": " + (cb.IsChecked ? "on" : "off");
                case Picker p: return head("picker") + ": " + Text(p) + " [" + string.Join("|", p.Items) + "]";
                case DatePicker d: return head("date") + ": " + Text(d);
                case ListView lv: return head("list") + ":";
                case ActivityIndicator ai: return ai.IsRunning ? "(busy)" : null;
                case WebView w: return head("web") + ": " + (w.Source as UrlWebViewSource)?.Url;
                case CustomWebView cw: return head("web") + ": " + WebRenderer.Describe(cw);
                default: return Tappable(e) ? head("area") : null;
            }
        }
    }
}
