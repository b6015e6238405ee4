// Stands in for touch, the keyboard and the back key: reads commands, acts on the screen, prints it after each step.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ProTrade.Host
{
    public class Touch
    {
        const string Commands = "tap, hold, type, pick, row, drag, menu, back, answer, wait, quit";
        readonly HeadlessPlatform platform;
        readonly Screen screen;
        readonly TextWriter output;
        public Func<Page, Task> PopPopup = p => Task.CompletedTask;
        public bool Quit;

        public Touch(HeadlessPlatform platform, Screen screen, TextWriter output)
        {
            this.platform = platform;
            this.screen = screen;
            this.output = output;
        }

        public void Start(Func<Application> createApp)
        {
            var app = createApp();
            app.SendStart();
            Settle();
            output.Write(Refresh());
        }

        // The main thread: runs posted work first, then the next command line.
        public void Loop(TextReader input)
        {
            var lines = new BlockingCollection<Action>();
            new Thread(() =>
            {
                for (string line; (line = input.ReadLine()) != null;)
                {
                    string command = line;
                    lines.Add(() => Execute(command));
                }
                lines.Add(() => Execute("quit"));
            }) { IsBackground = true }.Start();
            var queues = new[] { platform.Queue, lines };
            while (!Quit)
            {
                BlockingCollection<Action>.TakeFromAny(queues, out var action);
                HeadlessPlatform.Run(action);
            }
        }

        public void Execute(string line)
        {
            if (string.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith("#"))
                return;
            output.WriteLine("> " + line.Trim());
            string error;
            try
            {
                error = Run(line.Trim());
            }
            catch (Exception e)
            {
                error = HeadlessPlatform.Describe(e);
            }
            if (error != null)
                output.WriteLine("? " + error);
            if (Quit)
                return;
            Settle();
            output.Write(Refresh());
        }

        string Run(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0].ToLowerInvariant())
            {
                case "tap": return Tap(arg);
                case "hold": return Hold(arg);
                case "type": return Type(arg);
                case "pick": return Pick(arg);
                case "row": return Row(arg);
                case "drag": return Drag(arg);
                case "menu": return Menu();
                case "back": return Back();
                case "answer": return Answer(arg);
                case "wait": return Wait(arg);
                case "quit":
                    Application.Current?.SendSleep();
                    Quit = true;
                    return null;
                default: return "unknown command '" + parts[0] + "' (" + Commands + ")";
            }
        }

        // Work off the main thread may change the pages while they are read; then the next look counts.
        string Refresh()
        {
            try
            {
                screen.UpdateLifecycle();
                return screen.Render();
            }
            catch (InvalidOperationException)
            {
                return "";
            }
        }

        void Settle()
        {
            platform.RunIdle(TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(3));
            screen.UpdateLifecycle();
            platform.RunIdle(TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(3));
        }

        // Elements touch reaches: the top popup's first, then the page's.
        Element[] Reachable()
        {
            var pages = screen.Shown();
            pages.Reverse();
            return pages.TakeWhile(p => !(p is NavigationPage || p is MasterDetailPage || p is FlyoutPage || p is MultiPage<Page>)).SelectMany(p => screen.Reachable(p)).ToArray();
        }

        // "N:X" finds the Nth of the elements X finds, in the order touch reaches them.
        Element Find(string target, Func<Element, bool> usable, Element[] among = null, int skip = 0)
        {
            var all = (among ?? Reachable()).Where(usable).ToArray();
            var nth = Regex.Match(target, @"^(\d+):(.+)$");
            return all.Where(e => Same(screen.Name(e), target) || Same(Screen.Text(e), target) || e is Entry en && Same(en.Placeholder, target)).Skip(skip).FirstOrDefault()
                ?? all.Where(e => Screen.Text(e)?.IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0).Skip(skip).FirstOrDefault()
                ?? (nth.Success ? Find(nth.Groups[2].Value, usable, all, int.Parse(nth.Groups[1].Value) - 1) : null);
        }

        static bool Same(string a, string b) => a != null && string.Equals(a.Trim(), b, StringComparison.OrdinalIgnoreCase);

        static View TapArea(Element e)
        {
            for (; e != null && !(e is Page); e = e.Parent)
                if (Screen.Tappable(e))
                    return (View)e;
            return null;
        }

        static bool Enabled(Element e)
        {
            for (; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsEnabled)
                    return false;
            return true;
        }

        string Tap(string target, Element[] among = null)
        {
            if (target == "")
                return "tap what?";
            var item = among != null ? null : screen.Shown().SelectMany(p => p.ToolbarItems).FirstOrDefault(t => Same(t.Text, target) || Same(screen.Name(t), target));
            if (item != null)
            {
                ((IMenuItemController)item).Activate();
                return null;
            }
            var e = Find(target, x => x is Button || x is ImageButton || x is Switch || x is CheckBox || TapArea(x) != null, among);
            if (e == null)
                return "nothing to tap called '" + target + "'";
            if (!Enabled(e))
                return "'" + target + "' is disabled";
            switch (e)
            {
                case Button b: b.SendClicked(); break;
                case ImageButton ib: ((IButtonController)ib).SendClicked(); break;
                case Switch sw: sw.IsToggled = !sw.IsToggled; break;
                case CheckBox cb: cb.IsChecked = !cb.IsChecked; break;
                default:
                    var area = TapArea(e);
                    foreach (var tap in area.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(area);
                    break;
            }
            return null;
        }

        // A long press on X reaches the LongPressLabel laid over X's tap area, as that label's Android renderer passes it on.
        string Hold(string target)
        {
            var e = Find(target, x => true);
            var label = e as LongPressLabel ?? (TapArea(e) is View area ? screen.Reachable(area).OfType<LongPressLabel>().LastOrDefault() : null);
            if (label == null)
                return "nothing to hold called '" + target + "'";
            label.HandleLongPress(label.Text, "LongPress");
            return null;
        }

        static (string, string) SplitTarget(string arg)
        {
            if (arg.StartsWith("\""))
            {
                int end = arg.IndexOf('"', 1);
                if (end > 0)
                    return (arg.Substring(1, end - 1), arg.Substring(end + 1).Trim());
            }
            var parts = arg.Split(new[] { ' ' }, 2);
            return (parts[0], parts.Length > 1 ? parts[1] : "");
        }

        string Type(string arg)
        {
            var (target, text) = SplitTarget(arg);
            var e = Find(target, x => x is InputView || x is SearchBar);
            if (e == null)
                return "no field called '" + target + "'";
            var controller = (IVisualElementController)e;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            if (e is InputView input)
                input.Text = text;
            else
                ((SearchBar)e).Text = text;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            return null;
        }

        string Pick(string arg)
        {
            var (target, choice) = SplitTarget(arg);
            var e = Find(target, x => x is Picker || x is DatePicker);
            if (e is DatePicker d)
            {
                if (!DateTime.TryParse(choice, out var date))
                    return "not a date: '" + choice + "'";
                d.Date = date;
                return null;
            }
            if (!(e is Picker p))
                return "no picker called '" + target + "'";
            int i = int.TryParse(choice, out var n) ? n - 1 : p.Items.ToList().FindIndex(x => Same(x, choice));
            if (i < 0 || i >= p.Items.Count)
                return "'" + target + "' has no item '" + choice + "'";
            p.SelectedIndex = i;
            return null;
        }

        // Rows are numbered as printed; a row is given by number or by its text; "row N X" taps X inside row N.
        string Row(string arg)
        {
            var rows = screen.NumberedRows();
            var parts = arg.Split(new[] { ' ' }, 2);
            if (parts.Length > 1 && int.TryParse(parts[0], out var r) && r > 0 && r <= rows.Count)
                return rows[r - 1].Cell is ViewCell vc && vc.View != null ? Tap(parts[1], screen.Reachable(vc.View).ToArray()) : "row " + r + " has nothing to tap";
            int i = int.TryParse(arg, out var n) ? n - 1 : rows.FindIndex(x => screen.CellText(x.Cell)?.IndexOf(arg, StringComparison.OrdinalIgnoreCase) >= 0);
            if (i < 0 || i >= rows.Count)
                return "no row '" + arg + "' (" + rows.Count + " rows)";
            var (list, group, index, cell) = rows[i];
            if (group < 0)
                list.NotifyRowTapped(index, cell);
            else
                list.NotifyRowTapped(group, index, cell);
            return null;
        }

        // "drag N M" moves row N to row M of its list, as the list's renderer does while the list lets its rows be dragged.
        string Drag(string arg)
        {
            var rows = screen.NumberedRows();
            var n = arg.Split(' ').Select(x => int.TryParse(x, out var i) ? i - 1 : -1).ToArray();
            if (n.Length != 2 || n.Any(i => i < 0 || i >= rows.Count) || rows[n[0]].List != rows[n[1]].List || rows[n[0]].Group >= 0)
                return "drag row N to row M of the same list (" + rows.Count + " rows)";
            if (!(rows[n[0]].List is HSListView list && list.isDraggableEnabled))
                return "row " + (n[0] + 1) + " can't be dragged";
            var items = (IList)list.ItemsSource;
            var item = items[rows[n[0]].Index];
            items.RemoveAt(rows[n[0]].Index);
            items.Insert(rows[n[1]].Index, item);
            return null;
        }

        string Menu()
        {
            var drawer = screen.Shown().LastOrDefault(p => p is MasterDetailPage || p is FlyoutPage);
            if (drawer is MasterDetailPage md)
                md.IsPresented = !md.IsPresented;
            else if (drawer is FlyoutPage fp)
                fp.IsPresented = !fp.IsPresented;
            else
                return "this page has no drawer";
            return null;
        }

        // As the back key: the popup or modal on top first, then the page; at the root the app closes.
        string Back()
        {
            var main = Application.Current.MainPage;
            var popup = screen.Popups().LastOrDefault();
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                    PopPopup(popup);
            }
            else if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    main.Navigation.PopModalAsync();
            }
            else if (!main.SendBackButtonPressed())
            {
                output.WriteLine("(the app closes)");
                return Run("quit");
            }
            return null;
        }

        string Answer(string arg)
        {
            if (screen.Alert != null)
            {
                var alert = screen.Alert;
                if (!Same(alert.Accept, arg) && !Same(alert.Cancel, arg))
                    return "the alert's buttons are [" + alert.Accept + "] [" + alert.Cancel + "]";
                screen.Alert = null;
                alert.SetResult(Same(alert.Accept, arg));
                return null;
            }
            if (screen.Sheet != null)
            {
                var sheet = screen.Sheet;
                var choice = sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).FirstOrDefault(b => Same(b, arg));
                if (choice == null)
                    return "no choice '" + arg + "'";
                screen.Sheet = null;
                sheet.SetResult(choice);
                return null;
            }
            return "no alert to answer";
        }

        // wait: until the screen changes; wait N: N seconds; wait TEXT: until TEXT shows. At most 30 seconds.
        string Wait(string arg)
        {
            string before = Refresh();
            if (double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            {
                platform.RunUntil(() => false, TimeSpan.FromSeconds(seconds));
                return null;
            }
            bool shown = platform.RunUntil(() => arg == "" ? Refresh() != before : Refresh().IndexOf(arg, StringComparison.OrdinalIgnoreCase) >= 0, TimeSpan.FromSeconds(30));
            return shown ? null : "still waiting" + (arg == "" ? "" : " for '" + arg + "'") + " after 30 s";
        }
    }
}
