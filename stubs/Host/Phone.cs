// Stands in for a phone running the app: it sets up Xamarin.Forms as a phone's platform does,
// shows the pages as a renderer would (Appearing/Disappearing, alerts, popups, web views) and
// carries out a person's commands on the screen that Screen() prints.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public partial class Phone : IDisposable
    {
        static Phone current;

        readonly PhonePlatform platform;
        readonly ConditionalWeakTable<Page, object> hooked = new ConditionalWeakTable<Page, object>();
        readonly List<Dialog> dialogs = new List<Dialog>();
        readonly List<string> notices = new List<string>();
        int webLoads;
        bool loading;

        public MainLoop Loop { get; }
        public Application App { get; private set; }
        /// <summary>The notices of the last step: toasts, opened addresses, errors.</summary>
        public IReadOnlyList<string> Notices => notices;
        /// <summary>How long nothing must happen before a step counts as finished.</summary>
        public int QuietMs { get; set; } = 250;
        /// <summary>The longest a step may run.</summary>
        public int StepMs { get; set; } = 20000;
        public bool Closed => Loop.Stopped;

        Phone(string propertiesPath)
        {
            Loop = new MainLoop();
            // The app blocks pool threads on its synchronous calls to the shop, which runs in-process: enough
            // threads at once, so that work it queues starts without waiting for the pool to grow.
            ThreadPool.SetMinThreads(64, 64);
            Loop.Error = e =>
            {
                Notice("exception: " + e.GetType().Name + ": " + e.Message);
                Console.Error.WriteLine(e);
            };
            SynchronizationContext.SetSynchronizationContext(Loop);
            platform = new PhonePlatform(Loop, uri => Notice("opened " + uri))
            {
                Storage = new AppStorage(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(propertiesPath)), "store"))
            };
            Device.PlatformServices = platform;
            Device.Info = new PhoneInfo();
            // The idiom is always phone and the flow direction always left-to-right in this stub,
            // whereas Xamarin.Forms on a real device takes the idiom from the device and the flow
            // direction from its language setting, so a right-to-left system language does not
            // change Device.FlowDirection here.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            Ticker.SetDefault(null);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new PropertiesFile(propertiesPath));
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => OnMain(() => dialogs.Add(new Dialog(alert))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => OnMain(() => dialogs.Add(new Dialog(sheet))));
            PopupNavigation.Instance.Pushed += PopupPushed;
            PopupNavigation.Instance.Popped += PopupPopped;
            UserDialogs.Shown += DialogShown;
            appContext.Value = this;
        }

        /// <summary>
        /// Sets up the platform on the calling thread, which becomes the phone's main thread, creates
        /// the app, shows its main page and runs until the app is idle. The properties file is
        /// DRADEREX_PROPERTIES or .draderex/properties.xml unless one is given.
        /// </summary>
        public static Phone Start(Func<Application> createApp, string propertiesPath = null)
        {
            current?.Dispose();
            propertiesPath = propertiesPath ?? Environment.GetEnvironmentVariable("DRADEREX_PROPERTIES");
            current = new Phone(string.IsNullOrEmpty(propertiesPath) ? Path.Combine(".draderex", "properties.xml") : propertiesPath);
            current.Launch(createApp);
            return current;
        }

        void Launch(Func<Application> createApp)
        {
            App = createApp();
            App.PropertyChanging += (s, e) => { if (e.PropertyName == "MainPage") Disappear(App.MainPage); };
            App.PropertyChanged += (s, e) => { if (e.PropertyName == "MainPage") Appear(App.MainPage); };
            Appear(App.MainPage);
            App.SendStart();
            RunUntilIdle();
        }

        public void Dispose()
        {
            if (current == this)
                current = null;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            PopupNavigation.Instance.Pushed -= PopupPushed;
            PopupNavigation.Instance.Popped -= PopupPopped;
            UserDialogs.Shown -= DialogShown;
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            Loop.Stop();
            if (Loop.IsMainThread)
            {
                appContext.Value = null;
                SynchronizationContext.SetSynchronizationContext(null);
            }
            if (Application.Current == App)
                Application.Current = null;
        }

        void Notice(string text)
        {
            lock (notices)
                notices.Add(text);
        }

        void DialogShown(string notice)
        {
            if (notice.StartsWith("loading"))
                loading = notice != "loading done";
            else
                Notice(notice);
        }

        internal void OnMain(Action action)
        {
            if (Loop.IsMainThread)
                action();
            else
                Loop.Post(action);
        }

        void PopupPushed(object sender, PopupNavigationEventArgs e) => OnMain(() => Appear(e.Page));

        void PopupPopped(object sender, PopupNavigationEventArgs e) => OnMain(() => Disappear(e.Page));

        // Showing and hiding pages, as a renderer does.

        void Appear(Page page)
        {
            if (page == null)
                return;
            Enable(page);
            page.SendAppearing();
            if (page is MasterDetailPage md)
            {
                Appear(md.Master);
                Appear(md.Detail);
            }
            else if (page is NavigationPage nav)
                Appear(nav.CurrentPage);
            else if (page is MultiPage<Page> tabs)
                Appear(tabs.CurrentPage);
        }

        void Disappear(Page page)
        {
            if (page == null)
                return;
            page.SendDisappearing();
            if (page is MasterDetailPage md)
            {
                Disappear(md.Master);
                Disappear(md.Detail);
            }
            else if (page is NavigationPage nav)
                Disappear(nav.CurrentPage);
            else if (page is MultiPage<Page> tabs)
                Disappear(tabs.CurrentPage);
        }

        void Enable(Page page)
        {
            if (page == null)
                return;
            page.IsPlatformEnabled = true;
            if (!hooked.TryGetValue(page, out _))
            {
                hooked.Add(page, null);
                Hook(page);
            }
            if (page is MasterDetailPage md)
            {
                Enable(md.Master);
                Enable(md.Detail);
            }
            else if (page is NavigationPage nav)
                foreach (var p in nav.Navigation.NavigationStack)
                    Enable(p);
            else if (page is MultiPage<Page> tabs)
                foreach (var p in tabs.Children)
                    Enable(p);
        }

        void Hook(Page page)
        {
            if (page is NavigationPage nav)
            {
                nav.Pushed += (s, e) => ShowTop(nav);
                nav.Popped += (s, e) => { Disappear(e.Page); ShowTop(nav); };
                nav.PoppedToRoot += (s, e) => { foreach (var p in ((PoppedToRootEventArgs)e).PoppedPages) Disappear(p); ShowTop(nav); };
                ((INavigationPageController)nav).InsertPageBeforeRequested += (s, e) => Enable(e.Page);
            }
            string child = page is MasterDetailPage ? "Detail" : page is MultiPage<Page> ? "CurrentPage" : null;
            if (child == null)
                return;
            Page Child() => page is MasterDetailPage md ? md.Detail : ((MultiPage<Page>)page).CurrentPage;
            page.PropertyChanging += (s, e) => { if (e.PropertyName == child) Disappear(Child()); };
            page.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == child)
                {
                    if (OnScreen(page))
                        Appear(Child());
                    else
                        Enable(Child());
                }
            };
        }

        void ShowTop(NavigationPage nav)
        {
            var stack = nav.Navigation.NavigationStack;
            foreach (var p in stack.Take(stack.Count - 1))
                Disappear(p);
            if (OnScreen(nav))
                Appear(nav.CurrentPage);
            else
                Enable(nav.CurrentPage);
        }

        bool OnScreen(Page page)
        {
            for (Page p = App?.MainPage; p != null; )
            {
                if (p == page)
                    return true;
                if (p is MasterDetailPage md)
                {
                    if (md.Master == page)
                        return true;
                    p = md.Detail;
                }
                else if (p is NavigationPage nav)
                    p = nav.CurrentPage;
                else if (p is MultiPage<Page> tabs)
                    p = tabs.CurrentPage;
                else
                    p = null;
            }
            return PopupNavigation.Instance.PopupStack.Contains(page as PopupPage);
        }

        /// <summary>The page a person sees: the top popup, the menu when it is open, or the current page.</summary>
        public Page CurrentPage
        {
            get
            {
                var popups = PopupNavigation.Instance.PopupStack;
                if (popups.Count > 0)
                    return popups[popups.Count - 1];
                Page p = App?.MainPage;
                while (true)
                {
                    if (p is MasterDetailPage md)
                        p = md.IsPresented ? md.Master : md.Detail;
                    else if (p is NavigationPage nav)
                        p = nav.CurrentPage;
                    else if (p is MultiPage<Page> tabs && tabs.CurrentPage != null)
                        return tabs;
                    else
                        return p;
                }
            }
        }

        MasterDetailPage Menu()
        {
            for (Page p = App?.MainPage; p != null; p = (p as NavigationPage)?.CurrentPage)
                if (p is MasterDetailPage md)
                    return md;
            return null;
        }

        // Running the main loop.

        /// <summary>
        /// Runs the main loop until the app is idle: no work waiting, no background work running
        /// (the app's threads, HTTP requests, web pages loading, animations, a loading dialog) for QuietMs.
        /// It stops after maxMs (StepMs when not given) and tells whether the app became idle.
        /// </summary>
        public bool RunUntilIdle(int maxMs = -1)
        {
            var clock = Stopwatch.StartNew();
            long bound = maxMs < 0 ? StepMs : maxMs, quietSince = 0;
            while (!Loop.Stopped && clock.ElapsedMilliseconds < bound)
            {
                if (Loop.RunOne() || Busy())
                    quietSince = clock.ElapsedMilliseconds;
                else if (clock.ElapsedMilliseconds - quietSince >= QuietMs)
                {
                    // Showing what is on screen can start work too (web views load their pages).
                    try { Render(); }
                    catch (Exception e) { Loop.Error(e); }
                    if (!Loop.WaitForWork(0) && webLoads == 0)
                        return true;
                    quietSince = clock.ElapsedMilliseconds;
                }
                else
                    Loop.WaitForWork(5);
            }
            return Loop.Stopped;
        }

        /// <summary>Runs the main loop for the given time, idle or not.</summary>
        public void Wait(int ms)
        {
            var clock = Stopwatch.StartNew();
            while (!Loop.Stopped && clock.ElapsedMilliseconds < ms)
                if (!Loop.RunOne())
                    Loop.WaitForWork(5);
        }

        // Work running for the app off the main thread: threads running in the execution context
        // that flowed from the main thread (Task.Run, timers, continuations), and HTTP requests.
        static readonly AsyncLocal<Phone> appContext = new AsyncLocal<Phone>(AppContextChanged);
        [ThreadStatic] static bool workingForApp;
        static int appThreads, httpRequests;

        static void AppContextChanged(AsyncLocalValueChangedArgs<Phone> e)
        {
            bool working = e.CurrentValue != null && e.CurrentValue == current && !e.CurrentValue.Loop.IsMainThread;
            if (working == workingForApp)
                return;
            workingForApp = working;
            Interlocked.Add(ref appThreads, working ? 1 : -1);
        }

        class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut"));
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key.EndsWith(".Start"))
                    Interlocked.Increment(ref httpRequests);
                else if (e.Key.EndsWith(".Stop"))
                    Interlocked.Decrement(ref httpRequests);
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }

        static readonly IDisposable httpWatch = DiagnosticListener.AllListeners.Subscribe(new HttpWatch());

        bool Busy() =>
            appThreads > 0 || httpRequests > 0 || webLoads > 0 || loading || platform.Ticker?.Running == true;

        // Alerts and action sheets.

        class Dialog
        {
            public readonly string Kind, Title, Message;
            public readonly List<string> Answers = new List<string>();
            readonly Action<int> answer;

            public Dialog(AlertArguments alert)
            {
                Kind = "alert";
                Title = alert.Title;
                Message = alert.Message;
                if (alert.Accept != null)
                    Answers.Add(alert.Accept);
                Answers.Add(alert.Cancel);
                answer = i => alert.SetResult(alert.Accept != null && i == 0);
            }

            public Dialog(ActionSheetArguments sheet)
            {
                Kind = "action sheet";
                Title = sheet.Title;
                Answers.AddRange(sheet.Buttons ?? Enumerable.Empty<string>());
                if (sheet.Destruction != null)
                    Answers.Add(sheet.Destruction);
                if (sheet.Cancel != null)
                    Answers.Add(sheet.Cancel);
                answer = i => sheet.SetResult(Answers[i]);
            }

            public void Answer(int index) => answer(index);
        }

        /// <summary>The alert or action sheet on screen, as printed, or null.</summary>
        public string Alert => dialogs.Count == 0 ? null : string.Join("\n", AlertLines(dialogs[0]));

        /// <summary>Answers the alert on screen with its answer number (1 is the first).</summary>
        public void Answer(int number)
        {
            if (dialogs.Count == 0)
                throw new PhoneException("there is no alert to answer");
            var dialog = dialogs[0];
            if (number < 1 || number > dialog.Answers.Count)
                throw new PhoneException("the alert has no answer " + number);
            dialogs.RemoveAt(0);
            dialog.Answer(number - 1);
        }

        static IEnumerable<string> AlertLines(Dialog dialog)
        {
            yield return "-- " + dialog.Kind + " --";
            if (!string.IsNullOrEmpty(dialog.Title))
                yield return dialog.Title;
            if (!string.IsNullOrEmpty(dialog.Message))
                yield return dialog.Message;
            for (int i = 0; i < dialog.Answers.Count; i++)
                yield return (i + 1) + ") " + dialog.Answers[i];
        }
    }

    /// <summary>A command that cannot be carried out on the screen as it is.</summary>
    public class PhoneException : Exception
    {
        public PhoneException(string message) : base(message)
        {
        }
    }
}
