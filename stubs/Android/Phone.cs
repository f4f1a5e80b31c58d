// Stand-in for the phone itself: one main thread with a message loop, the Xamarin.Forms platform
// services, Application.Properties kept in a file, alerts, action sheets, prompts and pickers
// answered by the person, renderers created through Forms' registrar, the screen as text and the
// person's commands (show, type, tap, long, pick, answer, back, quit).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Activity = Android.App.Activity;
using Application = Xamarin.Forms.Application;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Android
{
    public class Phone
    {
        public static Phone Current { get; private set; }

        /// <summary>The one subscriber of the dialog signals, so a new start replaces the last.</summary>
        static readonly object Subscriber = new object();

        public Activity Activity { get; } = new Activity();
        public bool Closed { get; private set; }
        public List<string> Toasts { get; } = new List<string>();
        public Application App { get; private set; }

        readonly Action<string> print;
        readonly MainLoop loop = new MainLoop();
        readonly List<Request> requests = new List<Request>();
        readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        readonly List<Page> shownPages = new List<Page>();
        readonly ConditionalWeakTable<ScrollView, ScrollView> scrollViews = new ConditionalWeakTable<ScrollView, ScrollView>();

        class Request
        {
            public string Text;
            public Func<string, bool> Answer;
        }

        public Phone(Action<string> print)
        {
            this.print = print;
            Current = this;
        }

        public void Log(string line) => print(line);

        public void Toast(string text)
        {
            Toasts.Add(text);
            print("TOAST: " + text);
        }

        /// <summary>Boots Xamarin.Forms on the main thread and loads the app that create makes.</summary>
        public void Start(Func<Application> create)
        {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            loop.Start();
            foreach (var name in create.Method.Module.Assembly.GetReferencedAssemblies())
                Assembly.Load(name);
            Run(() =>
            {
                Device.PlatformServices = new PlatformServices(loop);
                PopupNavigation.Instance.PopAllAsync();
                MessagingCenter.Unsubscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName);
                MessagingCenter.Unsubscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName);
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                DependencyService.Register<IDeserializer, PropertiesFile>();
                // Only ExportRenderer attributes are registered here, while Forms.Init on Android
                // also registers exported cells and image source handlers, so those are not found
                // by this stub.
                Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
                MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, a) =>
                    Ask($"ALERT: {a.Title} | {a.Message} [{string.Join("/", new[] { a.Accept, a.Cancel }.Where(b => b != null))}]", s =>
                    {
                        if (a.Accept != null && Same(s, a.Accept)) a.SetResult(true);
                        else if (a.Cancel != null && Same(s, a.Cancel)) a.SetResult(false);
                        else return false;
                        return true;
                    }));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, a) =>
                {
                    var choices = a.Buttons.Concat(new[] { a.Destruction, a.Cancel }).Where(b => !string.IsNullOrEmpty(b)).ToList();
                    Ask($"ACTION SHEET: {a.Title} [{string.Join("/", choices)}]", s =>
                    {
                        var choice = choices.FirstOrDefault(b => Same(b, s));
                        if (choice == null) return false;
                        a.SetResult(choice);
                        return true;
                    });
                });
                MessagingCenter.Subscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName, (page, a) =>
                    Ask($"PROMPT: {a.Title} | {a.Message}", s => { a.SetResult(s); return true; }));
                App = create();
                Internal(App, "SendStart");
            });
            Settle();
        }

        /// <summary>The app asks the person (a file, a photo, an editor); the answer completes the task.</summary>
        public Task<string> Ask(string question)
        {
            var done = new TaskCompletionSource<string>();
            Ask(question, s => { done.SetResult(s); return true; });
            return done.Task;
        }

        void Ask(string question, Func<string, bool> answer)
        {
            requests.Add(new Request { Text = question, Answer = answer });
            print(question);
        }

        public string Pending => requests.Count == 0 ? null : requests[requests.Count - 1].Text;

        /// <summary>The activity finishes: the app sleeps (its properties are saved) and the phone stops.</summary>
        public void Close()
        {
            Internal(App, "SendSleep");
            Closed = true;
            print("(the app sleeps and is closed)");
        }

        /// <summary>Runs one command line on the main thread and waits until the app is idle.</summary>
        public void Command(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1);
            Run(() =>
            {
                switch (verb)
                {
                    case "show": Show(); break;
                    case "type": TwoArgs(rest, TypeText); break;
                    case "tap": Tap(rest); break;
                    case "long": LongTap(rest); break;
                    case "pick": TwoArgs(rest, Pick); break;
                    case "answer": Answer(rest); break;
                    case "back": Back(); break;
                    case "quit": Close(); break;
                    default: print("unknown command: " + verb); break;
                }
            });
            Settle();
        }

        void TwoArgs(string rest, Action<string, string> act)
        {
            var space = rest.IndexOf(' ');
            act(space < 0 ? rest : rest.Substring(0, space), space < 0 ? "" : rest.Substring(space + 1));
        }

        public void Run(Action action)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            loop.Post(_ =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            }, null);
            done.Wait();
            if (error != null)
                print("ERROR: " + error);
        }

        /// <summary>Waits until the main loop has had nothing to do for a moment, then brings the
        /// renderers and Appearing of the pages on screen up to date.</summary>
        public void Settle()
        {
            loop.WaitIdle(TimeSpan.FromMilliseconds(400), TimeSpan.FromSeconds(30));
            Run(UpdateScreen);
            loop.WaitIdle(TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(30));
        }

        void Back()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups[popups.Count - 1].SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
                return;
            }
            // When no page handles back, Android would take the app off screen; this stub only
            // prints and the app keeps running.
            if (!App.MainPage.SendBackButtonPressed())
                print("(back leaves the app)");
        }

        void Answer(string text)
        {
            if (requests.Count == 0) { print("nothing to answer"); return; }
            var request = requests[requests.Count - 1];
            requests.RemoveAt(requests.Count - 1);
            if (!request.Answer(text))
            {
                requests.Add(request);
                print("not an answer to: " + request.Text);
            }
        }

        static bool Same(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        // ---- the screen ----

        /// <summary>The page the person sees: the top popup, else the current page down the chain.</summary>
        public Page Screen => Chain().LastOrDefault();

        List<Page> Chain()
        {
            var chain = new List<Page>();
            var page = App?.MainPage;
            while (page != null)
            {
                chain.Add(page);
                if (page is NavigationPage nav) page = nav.CurrentPage;
                else if (page is MasterDetailPage md) page = md.IsPresented ? md.Master : md.Detail;
                else if (page is MultiPage<Page> multi) page = multi.CurrentPage;
                else page = null;
            }
            chain.AddRange(PopupNavigation.Instance.PopupStack);
            return chain;
        }

        void UpdateScreen()
        {
            var chain = Chain();
            foreach (var page in shownPages.Where(p => !chain.Contains(p)).ToList())
            {
                shownPages.Remove(page);
                if (!(page is Rg.Plugins.Popup.Pages.PopupPage))
                    page.SendDisappearing();
            }
            foreach (var page in chain)
            {
                HookScrollViews(page);
                SetPlatformEnabled(page);
                RendererOf(page);
                if (!shownPages.Contains(page))
                {
                    shownPages.Add(page);
                    page.SendAppearing();
                }
            }
        }

        /// <summary>Scroll views on screen scroll when asked and say when they are done, as their
        /// Android renderers do.</summary>
        void HookScrollViews(Element e)
        {
            if (e is ScrollView scroll && !scrollViews.TryGetValue(scroll, out _))
            {
                scrollViews.Add(scroll, scroll);
                ((IScrollViewController)scroll).ScrollToRequested += (sender, args) =>
                {
                    // Jumps straight to the position and reports the scroll as finished at once,
                    // ignoring ShouldAnimate, where the Android renderer animates first when asked
                    // to.
                    scroll.SetScrolledPosition(args.ScrollX, args.ScrollY);
                    ((IScrollViewController)scroll).SendScrollFinished();
                };
            }
            foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                HookScrollViews(child);
        }

        /// <summary>
        /// Renderers are made here only for pages on screen and for elements that are tapped or
        /// long-pressed. Android makes one for every visible element as the page is laid out, so a
        /// custom renderer's OnElementChanged runs later here than on a phone.
        /// </summary>
        public IVisualElementRenderer RendererOf(VisualElement element)
        {
            if (renderers.TryGetValue(element, out var renderer))
                return renderer;
            var type = Registrar.Registered.GetHandlerType(element.GetType());
            if (type == null)
                return null;
            var withContext = type.GetConstructor(new[] { typeof(Content.Context) });
            renderer = (IVisualElementRenderer)(withContext != null ? withContext.Invoke(new object[] { Activity }) : Activator.CreateInstance(type));
            renderers.Add(element, renderer);
            renderer.SetElement(element);
            return renderer;
        }

        static void SetPlatformEnabled(VisualElement element) =>
            typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(element, true);

        static void Internal(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null).Invoke(target, null);

        /// <summary>One line an element shown: what the person sees, indented by depth.</summary>
        class Line
        {
            public Element Element;
            public int Depth;
            public string Name;
            public string Text;
            public ListView List;
            public int Row = -1;
        }

        /// <summary>The screen as `show` prints it.</summary>
        public string ShowScreen()
        {
            string text = null;
            Run(() => text = ShowText());
            return text;
        }

        /// <summary>The lines of the screen, named by the pages on screen and the pages whose
        /// Content is shown inside them.</summary>
        List<Line> Lines()
        {
            var lines = new List<Line>();
            var screen = Screen;
            if (screen == null)
                return lines;
            var holders = new HashSet<object>(Chain());
            Owners(screen, holders);
            Walk(screen, 0, lines, Names(holders));
            return lines;
        }

        string ShowText()
        {
            var lines = Lines();
            var text = new StringBuilder();
            foreach (var line in lines)
                text.Append(new string(' ', line.Depth * 2)).Append(Describe(line)).Append('\n');
            if (requests.Count > 0)
                text.Append("waiting for an answer: ").Append(Pending).Append('\n');
            return text.ToString();
        }

        void Show() => print(ShowText().TrimEnd('\n'));

        static string Describe(Line line)
        {
            var e = line.Element;
            var words = new List<string> { line.Row >= 0 ? $"row {line.Row}" : e.GetType().Name };
            if (line.Name != null) words.Add("#" + line.Name);
            if (line.Text != null) words.Add("\"" + line.Text.Replace("\n", "\\n") + "\"");
            return string.Join(" ", words);
        }

        /// <summary>The x:Name of the elements that the pages hold in fields.</summary>
        static Dictionary<Element, string> Names(IEnumerable<object> holders)
        {
            var names = new Dictionary<Element, string>();
            foreach (var holder in holders)
                for (var type = holder.GetType(); type != null && type.Assembly != typeof(Page).Assembly; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (field.GetValue(holder) is Element element && !(element is Page) && !names.ContainsKey(element))
                            names[element] = field.Name;
            return names;
        }

        /// <summary>Adds the pages whose methods handle the events of the element and the elements under it.</summary>
        static void Owners(Element e, HashSet<object> owners)
        {
            for (var type = e.GetType(); type != null && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) && field.GetValue(e) is Delegate handler)
                        foreach (var owner in handler.GetInvocationList().Select(d => d.Target).OfType<Page>())
                            owners.Add(owner);
            if (e is View view)
                foreach (var gesture in view.GestureRecognizers.OfType<Element>())
                    Owners(gesture, owners);
            foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                if (!(child is Page))
                    Owners(child, owners);
        }

        static string TextOf(Element e)
        {
            switch (e)
            {
                case Label l: return l.FormattedText?.ToString() ?? l.Text;
                case Button b: return b.Text ?? SourceOf(b.ImageSource);
                case Entry en: return string.IsNullOrEmpty(en.Text) ? (en.Placeholder == null ? null : $"({en.Placeholder})") : (en.IsPassword ? new string('*', en.Text.Length) : en.Text);
                case Editor ed: return string.IsNullOrEmpty(ed.Text) ? (ed.Placeholder == null ? null : $"({ed.Placeholder})") : ed.Text;
                case SearchBar sb: return string.IsNullOrEmpty(sb.Text) ? (sb.Placeholder == null ? null : $"({sb.Placeholder})") : sb.Text;
                case Picker p: return p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : (p.Title == null ? null : $"({p.Title})");
                case CheckBox c: return c.IsChecked ? "[x]" : "[ ]";
                case Switch s: return s.IsToggled ? "on" : "off";
                case Image i: return SourceOf(i.Source);
                case WebView w: return w.Source is UrlWebViewSource u ? u.Url : (w.Source as HtmlWebViewSource)?.Html;
                case TextCell t: return t.Text;
                case Page page: return page.Title;
                default: return null;
            }
        }

        static string SourceOf(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                case null: return null;
                default: return source.GetType().Name;
            }
        }

        static bool Worth(Element e, string name, string text) =>
            name != null || text != null || e is Page || e is Button || e is InputView || e is Picker
            || e is ListView || e is WebView || (e is View v && v.GestureRecognizers.Count > 0)
            || Registrar.Registered.GetHandlerType(e.GetType()) != null;

        void Walk(Element e, int depth, List<Line> lines, Dictionary<Element, string> names)
        {
            if (e is VisualElement ve && !ve.IsVisible) return;
            names.TryGetValue(e, out var name);
            var text = TextOf(e);
            if (Worth(e, name, text))
            {
                lines.Add(new Line { Element = e, Depth = depth, Name = name, Text = text });
                depth++;
            }
            if (e is ListView list)
            {
                var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                for (var i = 0; i < cells.Count; i++)
                {
                    var cell = cells[i];
                    lines.Add(new Line { Element = cell, Depth = depth, Text = TextOf(cell), List = list, Row = i });
                    if (cell is ViewCell vc && vc.View != null)
                        Walk(vc.View, depth + 1, lines, names);
                    // Raises ItemAppearing for every row each time the screen is listed, whereas
                    // the Android list raises it only as rows scroll into view.
                    list.SendCellAppearing(cell);
                }
                return;
            }
            if (e is Page page)
                foreach (var item in page.ToolbarItems)
                    lines.Add(new Line { Element = item, Depth = depth, Name = names.TryGetValue(item, out var itemName) ? itemName : null, Text = item.Text });
            foreach (var child in ((IElementController)e).LogicalChildren.ToList())
                if (!(child is Page) || e is Page)
                    Walk(child, depth, lines, names);
        }

        List<Line> Find(string key)
        {
            var lines = Lines();
            var inRow = System.Text.RegularExpressions.Regex.Match(key, @"^row (\d+) (.+)$");
            if (inRow.Success)
            {
                var start = lines.FindIndex(l => l.Row == int.Parse(inRow.Groups[1].Value));
                var end = start < 0 ? -1 : lines.FindIndex(start + 1, l => l.Depth <= lines[start].Depth);
                lines = start < 0 ? new List<Line>() : lines.GetRange(start + 1, (end < 0 ? lines.Count : end) - start - 1);
                key = inRow.Groups[2].Value;
            }
            var byName = lines.Where(l => l.Name == key).ToList();
            if (byName.Count > 0) return byName;
            var byText = lines.Where(l => l.Text == key).ToList();
            if (byText.Count == 0)
                byText = lines.Where(l => l.Text != null && Same(l.Text, key)).ToList();
            if (byText.Count > 1 && byText.Any(l => !(l.Element is Image)))
                byText = byText.Where(l => !(l.Element is Image)).ToList();
            if (byText.Count > 0) return byText;
            if (key.StartsWith("row ") && int.TryParse(key.Substring(4), out var row))
                return lines.Where(l => l.Row == row).ToList();
            return byText;
        }

        Line FindOne(string key)
        {
            var found = Find(key);
            if (found.Count == 1) return found[0];
            print(found.Count == 0 ? $"nothing matches \"{key}\"" : $"{found.Count} things match \"{key}\", give a name or text that matches one");
            return null;
        }

        // ---- the person's fingers ----

        void TypeText(string key, string text)
        {
            var line = FindOne(key);
            if (line == null) return;
            switch (line.Element)
            {
                case InputView input: input.Text = text; break;
                default: print($"\"{key}\" takes no typing"); break;
            }
        }

        void Tap(string key)
        {
            var line = FindOne(key);
            if (line == null) return;
            if (line.Row >= 0)
            {
                line.List.NotifyRowTapped(line.Row, (Cell)line.Element);
                return;
            }
            for (var e = line.Element; e != null; e = e.Parent)
            {
                switch (e)
                {
                    case Button b: ((IButtonController)b).SendClicked(); return;
                    case MenuItem m: ((IMenuItemController)m).Activate(); return;
                    case CheckBox c: c.IsChecked = !c.IsChecked; return;
                    case Switch s: s.IsToggled = !s.IsToggled; return;
                }
                if (e is VisualElement ve && RendererOf(ve)?.View is Views.View view && view.PerformClick())
                    return;
                if (e is View v)
                {
                    var taps = v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0)
                    {
                        foreach (var tap in taps)
                            SendTapped(tap, v);
                        return;
                    }
                }
                if (e is Cell cell && cell.Parent is ListView list)
                {
                    list.NotifyRowTapped(((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGlobalIndexOfItem(cell.BindingContext), cell);
                    return;
                }
            }
            print($"\"{key}\" does nothing when tapped");
        }

        static void SendTapped(TapGestureRecognizer tap, View view) =>
            typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(tap, new object[] { view });

        void LongTap(string key)
        {
            var line = FindOne(key);
            if (line == null) return;
            for (var e = line.Element; e != null; e = e.Parent)
                if (e is VisualElement ve && RendererOf(ve)?.View is Views.View view && view.PerformLongClick())
                    return;
            print($"\"{key}\" does nothing on a long press");
        }

        void Pick(string key, string choice)
        {
            var line = FindOne(key);
            if (line == null) return;
            if (line.Element is Picker picker)
            {
                var index = int.TryParse(choice, out var i) ? i : picker.Items.ToList().FindIndex(item => Same(item, choice));
                if (index < 0 || index >= picker.Items.Count) { print($"\"{choice}\" is not in {key}"); return; }
                picker.SelectedIndex = index;
                return;
            }
            if (line.Element is ListView list)
            {
                var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                if (!int.TryParse(choice, out var row))
                {
                    var lines = new List<Line>();
                    for (row = 0; row < cells.Count; row++)
                    {
                        lines.Clear();
                        if (cells[row] is ViewCell vc && vc.View != null) Walk(vc.View, 0, lines, new Dictionary<Element, string>());
                        if (Same(TextOf(cells[row]), choice) || lines.Any(l => Same(l.Text, choice))) break;
                    }
                }
                if (row < 0 || row >= cells.Count) { print($"\"{choice}\" is not a row of {key}"); return; }
                list.NotifyRowTapped(row, cells[row]);
                return;
            }
            print($"\"{key}\" is neither a picker nor a list");
        }

        // ---- the platform ----

        class MainLoop : SynchronizationContext
        {
            readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
            public Thread Thread;
            int busy;
            DateTime lastWork = DateTime.UtcNow;

            public void Start()
            {
                Thread = new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (var (callback, state) in queue.GetConsumingEnumerable())
                    {
                        try { callback(state); }
                        catch (Exception e) { Phone.Current?.print("ERROR: " + e); }
                        finally
                        {
                            lastWork = DateTime.UtcNow;
                            Interlocked.Decrement(ref busy);
                        }
                    }
                }) { IsBackground = true, Name = "main" };
                Thread.Start();
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref busy);
                queue.Add((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == Thread) d(state);
                else
                {
                    var done = new ManualResetEventSlim();
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }

            public void WaitIdle(TimeSpan quiet, TimeSpan most)
            {
                var end = DateTime.UtcNow + most;
                while (DateTime.UtcNow < end && (Volatile.Read(ref busy) > 0 || DateTime.UtcNow - lastWork < quiet))
                    Thread.Sleep(20);
            }
        }

        class PlatformServices : IPlatformServices
        {
            readonly MainLoop loop;
            public PlatformServices(MainLoop loop) { this.loop = loop; }

            public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Always light, whatever the device's setting, whereas Forms on Android follows the
            /// device's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);
            public Ticker CreateTicker() => new NoAnimations();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
                size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 20, NamedSize.Title => 24, _ => 14 };
            public Color GetNamedColor(string name) => Color.Default;
            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using (var client = new System.Net.Http.HttpClient())
                    return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
            }
            public IIsolatedStorageFile GetUserStoreForApplication() => new CacheFolder();
            /// <summary>
            /// Only prints the URI, where Forms on Android opens it with a view intent.
            /// </summary>
            public void OpenUriAction(Uri uri) => Current.print("OPEN URI: " + uri);
            public void QuitApplication() => Current.Close();
            /// <summary>
            /// Every element measures 100 by 40 whatever its content or constraints, while
            /// Android's renderers measure the real native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => loop.Post(__ =>
                {
                    if (!callback()) timer.Dispose();
                    else timer.Change(interval, Timeout.InfiniteTimeSpan);
                }, null), null, interval, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>Animations are off, so ScaleTo, RotateTo and the like finish at once.</summary>
        class NoAnimations : Ticker
        {
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        /// <summary>The app's cache folder, where Forms keeps downloaded images.</summary>
        class CacheFolder : IIsolatedStorageFile
        {
            /// <summary>
            /// Files go to a folder under the machine's temp path that outlasts each run and is
            /// shared by all runs, unlike Forms' Android store in the app's own isolated storage.
            /// </summary>
            static string Full(string path) => Path.Combine(Path.GetTempPath(), "dorrano-phone-cache", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// Gives an empty dictionary, so DynamicResource lookups of Device.Styles find nothing,
            /// whereas Forms on Android fills them with its platform styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>Keeps Application.Properties in a file in the personal folder.</summary>
        class PropertiesFile : IDeserializer
        {
            static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "properties.json");

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                // Values pass through JSON, so on reading back whole numbers come as long,
                // fractions as double and other objects as JSON tokens, whereas Forms' own store
                // gives back the types it saved.
                IDictionary<string, object> properties = File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, object>();
                return Task.FromResult(properties);
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(properties));
                return Task.CompletedTask;
            }
        }
    }
}
