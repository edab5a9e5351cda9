// Stand-in for the phone (no Android device can be had here): it starts an app as Android does,
// on a main thread that runs the main Looper, and shows what the user sees as text: the pages of
// the Forms app and, beside them, the system's dialogs, toasts, notifications and opened
// addresses. Every element a user can act on gets a number, and the actions take those numbers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Android.OS;
using Android.StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidDevice
{
    public sealed class Phone : IDisposable
    {
        readonly List<Action> actions = new List<Action>();
        readonly List<Func<string, bool>> inputs = new List<Func<string, bool>>();
        readonly ConditionalWeakTable<object, object> appeared = new ConditionalWeakTable<object, object>();
        readonly Dictionary<string, SkiaSharp.SKImage> written = new Dictionary<string, SkiaSharp.SKImage>();
        int drawings;
        Thread mainThread;
        Looper looper;

        /// <summary>Starts the app in the given assembly: the system creates its Application, then its launcher activity.</summary>
        public void Start(Assembly app)
        {
            Screen.Reset();
            Com.Alibaba.Sdk.Android.Push.Noonesdk.PushServiceFactory.Reset();
            var ready = new ManualResetEventSlim();
            Exception failure = null;
            mainThread = new Thread(() =>
            {
                Looper.PrepareMainLooper();
                looper = Looper.MyLooper();
                ready.Set();
                Looper.Loop();
            }) { IsBackground = true, Name = "main" };
            mainThread.Start();
            ready.Wait();
            Run(() =>
            {
                try
                {
                    AndroidSystem.Launch(app);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            if (failure != null)
                throw new InvalidOperationException("The app did not start", failure);
        }

        /// <summary>Runs the function on the main thread and waits for its result.</summary>
        public T Run<T>(Func<T> function)
        {
            if (Looper.MyLooper() == looper)
                return function();
            T result = default(T);
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                if (!new Handler(looper).Post(() =>
                {
                    try { result = function(); }
                    catch (Exception ex) { failure = ex; }
                    finally { done.Set(); }
                }))
                    throw new InvalidOperationException("The phone is off");
                done.Wait();
            }
            if (failure != null)
                throw new InvalidOperationException(failure.Message, failure);
            return result;
        }

        public void Run(Action action)
        {
            Run(() => { action(); return true; });
        }

        /// <summary>Waits, checking on the main thread, until the condition holds; false when the time runs out.</summary>
        public bool WaitUntil(Func<bool> condition, int milliseconds = 15000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (true)
            {
                if (Run(condition))
                    return true;
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(50);
            }
        }

        /// <summary>Registers an idle handler of the main thread, which runs each time the app has nothing left to do.</summary>
        public void OnIdle(Func<bool> handler)
        {
            Run(() => Looper.MyQueue().AddIdleHandler(new IdleHandler(handler)));
        }

        public void Dispose()
        {
            looper?.Quit();
            mainThread?.Join(5000);
        }

        sealed class IdleHandler : Java.Lang.Object, MessageQueue.IIdleHandler
        {
            readonly Func<bool> handler;

            public IdleHandler(Func<bool> handler)
            {
                this.handler = handler;
            }

            public bool QueueIdle()
            {
                return handler();
            }
        }

        /// <summary>The pages the user sees, from the top one down: the top popup, else the top modal page, else the main page, and the current page inside each navigation or tab page.</summary>
        public static IList<Page> ShownPages()
        {
            var pages = new List<Page>();
            var app = Application.Current;
            Page page = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault();
            page = page ?? app?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app?.MainPage;
            while (page != null)
            {
                pages.Add(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            return pages;
        }

        /// <summary>What the screen shows now, as lines; run on the main thread.</summary>
        public string Render()
        {
            actions.Clear();
            inputs.Clear();
            drawings = 0;
            var sb = new StringBuilder();
            var activity = AndroidSystem.TopActivity;
            if (activity == null)
            {
                sb.AppendLine("(home screen: the app is not in front)");
            }
            else
            {
                sb.AppendLine($"== {activity.GetType().Name} ({activity.RequestedOrientation})");
                var pages = ShownPages();
                foreach (var page in pages)
                {
                    if (page is TabbedPage tabs)
                    {
                        var titles = tabs.Children.Select((p, i) => (p == tabs.CurrentPage ? "*" : "") + $"{i + 1}:{p.Title}");
                        sb.AppendLine("tabs: " + string.Join("  ", titles));
                    }
                }
                var leaf = pages.LastOrDefault();
                if (leaf != null)
                {
                    sb.AppendLine($"[{leaf.Title ?? leaf.GetType().Name}]");
                    if (leaf is ContentPage content && content.Content != null)
                        Walk(content.Content, sb, 0);
                }
            }
            foreach (var dialog in Screen.Dialogs.ToList())
            {
                sb.AppendLine($"-- dialog: {dialog.Title} {dialog.Message}".TrimEnd());
                var texts = dialog.ButtonTexts;
                for (int i = 0; i < texts.Count; i++)
                {
                    int which = i;
                    sb.AppendLine($"   {Add(() => dialog.Click(which))} {texts[i]}");
                }
            }
            foreach (var n in Screen.Notifications.ToList())
            {
                int id = n.Key;
                sb.AppendLine($"-- notification {Add(() => Android.App.NotificationManager.Open(id))} {n.Value.Title}: {n.Value.Text}");
            }
            foreach (var uri in Screen.OpenedUris.ToList())
                sb.AppendLine($"-- opened in the browser: {uri}");
            return sb.ToString();
        }

        /// <summary>Writes a drawing as a PNG file of the phone's screen folder, one file a view shown, and gives its path.</summary>
        string Save(SkiaSharp.SKImage picture, string name)
        {
            var path = System.IO.Path.Combine(AndroidSystem.DataDirectory, "screen", $"{name}-{++drawings}.png");
            if (!written.TryGetValue(path, out var last) || last != picture)
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                using (var png = picture.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100))
                using (var file = System.IO.File.Create(path))
                    png.SaveTo(file);
                written[path] = picture;
            }
            return path;
        }

        string Add(Action action, Func<string, bool> input = null)
        {
            actions.Add(action);
            inputs.Add(input);
            return $"[{actions.Count}]";
        }

        static bool Tappable(View view, out TapGestureRecognizer tap)
        {
            tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            return tap != null && view.IsEnabled;
        }

        /// <summary>A single glyph of an icon font (the Unicode private use area), which has no text to show.</summary>
        static bool IsIcon(string text)
        {
            return text != null && text.Length == 1 && text[0] >= '\ue000' && text[0] <= '\uf8ff';
        }

        static string Texts(Element element)
        {
            var parts = new List<string>();
            void Collect(Element e)
            {
                if (e is VisualElement v && !v.IsVisible)
                    return;
                if (e is Label label && !string.IsNullOrWhiteSpace(label.Text) && !IsIcon(label.Text))
                    parts.Add(label.Text.Trim());
                foreach (var child in ((IElementController)e).LogicalChildren)
                    Collect(child);
            }
            Collect(element);
            return string.Join(" ", parts);
        }

        void Walk(Element element, StringBuilder sb, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            string pad = new string(' ', Math.Min(depth, 6) * 2);
            switch (element)
            {
                case Plugin.XControlLib.UI.MyTagControl tags:
                    var line = new StringBuilder(pad + "tags:");
                    foreach (var tag in tags.Tags?.ToList() ?? new List<Plugin.XControlLib.UI.TagItem>())
                    {
                        var body = tags.Children.FirstOrDefault(c => c.BindingContext == tag);
                        var cross = body == null ? null : ((Layout<View>)body).Children.FirstOrDefault(c => c.GestureRecognizers.Count > 0);
                        line.Append($" {tag.Title}");
                        if (cross != null && Tappable(cross, out var removeTap))
                            line.Append(Add(() => removeTap.SendTapped(cross)) + "✕");
                    }
                    var add = tags.Children.OfType<Button>().FirstOrDefault();
                    if (add != null && add.IsVisible)
                        line.Append($" {Add(() => add.SendClicked())} +");
                    sb.AppendLine(line.ToString());
                    return;
                case Entry entry:
                    string shown = string.IsNullOrEmpty(entry.Text) ? $"<{entry.Placeholder}>" : entry.IsPassword ? new string('•', entry.Text.Length) : entry.Text;
                    sb.AppendLine($"{pad}{Add(() => entry.SendCompleted(), text => { entry.Text = text; entry.SendCompleted(); return true; })} entry: {shown}{(entry.IsEnabled ? "" : " (locked)")}");
                    return;
                case Button button:
                    string text = IsIcon(button.Text) ? "(icon)" : button.Text;
                    sb.AppendLine(button.IsEnabled ? $"{pad}{Add(() => button.SendClicked())} button: {text}" : $"{pad}button: {text} (disabled)");
                    return;
                case DatePicker picker:
                    sb.AppendLine($"{pad}{Add(() => { }, t => { if (!DateTime.TryParse(t, out var d)) return false; picker.Date = d; return true; })} date: {picker.Date:yyyy-MM-dd}");
                    return;
                case Switch toggle:
                    sb.AppendLine($"{pad}{Add(() => toggle.IsToggled = !toggle.IsToggled)} switch: {(toggle.IsToggled ? "on" : "off")}");
                    return;
                case Xamarin.Forms.CheckBox box:
                    sb.AppendLine($"{pad}{Add(() => box.IsChecked = !box.IsChecked)} {(box.IsChecked ? "☑" : "☐")}");
                    return;
                case WebView web:
                    sb.AppendLine($"{pad}web page: {(web.Source as UrlWebViewSource)?.Url}");
                    return;
                case ListView list:
                    WalkList(list, sb, pad);
                    return;
                case DevExpress.Mobile.DataGrid.GridControl grid:
                    var columns = grid.Columns.Where(c => c.IsVisible).ToList();
                    sb.AppendLine($"{pad}grid: " + string.Join(" | ", columns.Select(c => c.Caption)));
                    foreach (var row in grid.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
                        sb.AppendLine($"{pad}  " + string.Join(" | ", columns.Select(c => c.GetCellText(row))));
                    return;
                case Xamarin.Forms.BaiduMaps.Map map:
                    sb.AppendLine($"{pad}map: centre {map.Center}, zoom {map.ZoomLevel}, {map.Polylines.Count} line(s) of {map.Polylines.Sum(p => p.Points.Count)} point(s)");
                    foreach (var pin in map.Pins.ToList())
                        sb.AppendLine($"{pad}  {Add(() => pin.SendClicked())} pin {(string.IsNullOrEmpty(pin.Title) ? System.IO.Path.GetFileNameWithoutExtension(pin.NormalImage ?? "") : pin.Title)} at {pin.Coordinate}");
                    return;
                case SkiaSharp.Views.Forms.SKCanvasView canvas:
                    if (canvas.Picture != null)
                        sb.AppendLine($"{pad}drawing: {Save(canvas.Picture, canvas.GetType().Name)} ({canvas.Picture.Width}x{canvas.Picture.Height})");
                    return;
                case OxyPlot.Xamarin.Forms.PlotView plot when plot.Model != null:
                    var xAxis = plot.Model.Axes.FirstOrDefault(a => a.IsHorizontal());
                    sb.AppendLine($"{pad}chart: {plot.Model.Title}".TrimEnd());
                    foreach (var series in plot.Model.Series)
                    {
                        var points = (series as OxyPlot.Series.DataPointSeries)?.Points;
                        var last = points?.LastOrDefault();
                        sb.AppendLine($"{pad}  {series.Title}" + (points == null ? "" : $": {points.Count} point(s)")
                            + (last.HasValue ? $", last {xAxis?.FormatValue(last.Value.X) ?? last.Value.X.ToString()} {last.Value.Y}" : ""));
                    }
                    return;
                case View view when !(view is Layout) && Tappable(view, out var viewTap):
                    sb.AppendLine($"{pad}{Add(() => viewTap.SendTapped(view))} {Texts(view)}".TrimEnd());
                    return;
                case Layout layout when Tappable(layout, out var layoutTap) && !((IElementController)layout).LogicalChildren.OfType<View>().Any(HasActions):
                    sb.AppendLine($"{pad}{Add(() => layoutTap.SendTapped(layout))} {Texts(layout)}".TrimEnd());
                    return;
                case Label label:
                    if (!string.IsNullOrWhiteSpace(label.Text) && !IsIcon(label.Text))
                        sb.AppendLine(pad + label.Text.Trim());
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, sb, depth + 1);
        }

        static bool HasActions(View view)
        {
            if (!view.IsVisible)
                return false;
            if (view is Button || view is Entry || view is ListView || view.GestureRecognizers.Count > 0)
                return true;
            return ((IElementController)view).LogicalChildren.OfType<View>().Any(HasActions);
        }

        /// <summary>Rows through the list's template; each row appears once to the list, as on a phone that scrolls through it.</summary>
        void WalkList(ListView list, StringBuilder sb, string pad)
        {
            var items = (list.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>()).ToList();
            sb.AppendLine($"{pad}list ({items.Count} row(s){(list.IsRefreshing ? ", refreshing" : "")}):");
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < items.Count && i < cells.Count; i++)
            {
                var cell = cells[i];
                int index = i;
                var row = new StringBuilder();
                if (cell is ViewCell viewCell && viewCell.View != null)
                {
                    var inner = new StringBuilder();
                    Walk(viewCell.View, inner, 0);
                    row.Append(string.Join(" · ", inner.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0)));
                }
                else if (cell is TextCell textCell)
                {
                    row.Append($"{textCell.Text} {textCell.Detail}".Trim());
                }
                sb.AppendLine($"{pad}  {Add(() => list.NotifyRowTapped(index, cell))} {row}");
                // Each item object raises the list's cell-appearing event once, the first time any
                // render lists it, and every row is listed however long the list is. On a real
                // Android phone, a ListView raises it only for rows scrolled into view, and again
                // each time a row scrolls back in. The event is posted to the main looper, so it
                // runs after this render returns.
                if (!appeared.TryGetValue(items[i], out _))
                {
                    appeared.Add(items[i], null);
                    var appearing = cell;
                    new Handler(Looper.MainLooper).Post(() => list.SendCellAppearing(appearing));
                }
            }
        }

        /// <summary>A tap on the numbered element, or on the first button of the numbered dialog line.</summary>
        public bool Tap(int number)
        {
            return Run(() =>
            {
                if (number < 1 || number > actions.Count)
                    return false;
                actions[number - 1]();
                return true;
            });
        }

        /// <summary>Types the text into the numbered entry (then presses its enter key) or date picker.</summary>
        public bool Type(int number, string text)
        {
            return Run(() => number >= 1 && number <= inputs.Count && inputs[number - 1] != null && inputs[number - 1](text));
        }

        /// <summary>The launcher's icon: the app's launcher activity comes to the front.</summary>
        public void Open()
        {
            Run(AndroidSystem.OpenLauncherActivity);
        }

        /// <summary>The back key.</summary>
        public void Back()
        {
            Run(() => AndroidSystem.TopActivity?.OnBackPressed());
        }

        /// <summary>A pull on the first list or grid shown.</summary>
        public bool Refresh()
        {
            return Run(() =>
            {
                var leaf = ShownPages().LastOrDefault();
                var list = leaf == null ? null : FindShown<ListView>(leaf);
                if (list != null && list.IsPullToRefreshEnabled)
                {
                    list.SendRefreshing();
                    return true;
                }
                var grid = leaf == null ? null : FindShown<DevExpress.Mobile.DataGrid.GridControl>(leaf);
                if (grid == null)
                    return false;
                grid.SendPullToRefresh();
                return true;
            });
        }

        /// <summary>Chooses the numbered tab of the tabs shown.</summary>
        public bool Tab(int number)
        {
            return Run(() =>
            {
                var tabs = ShownPages().OfType<TabbedPage>().LastOrDefault();
                if (tabs == null || number < 1 || number > tabs.Children.Count)
                    return false;
                tabs.CurrentPage = tabs.Children[number - 1];
                return true;
            });
        }

        /// <summary>The first shown element of the type under the element, depth first.</summary>
        public static T FindShown<T>(Element element) where T : Element
        {
            if (element is VisualElement v && !v.IsVisible)
                return null;
            if (element is T found)
                return found;
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                var inner = FindShown<T>(child);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }
}
