// Stand-in for the phone: launches the app's MainLauncher activity, shows its pages as text and takes
// the user's commands. Its main thread runs a loop that Forms posts its work to.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.OS;
using Clinical6SDK;
using Firebase.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Clinical6.Core;
using Xamarin.Forms.Clinical6.Core.Helpers;
using Xamarin.Forms.Clinical6.Core.Services;
using Xamarin.Forms.Clinical6.Core.ViewModels;
using Xamarin.Forms.Platform.Android;

public sealed class Phone
{
    readonly MainLoop _loop = new MainLoop();
    FormsAppCompatActivity _activity;

    public static Phone Launch()
    {
        var launcher = Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
            .SelectMany(file =>
            {
                try { return Assembly.LoadFrom(file).GetTypes(); }
                catch (Exception) { return Type.EmptyTypes; }
            })
            .Single(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        var phone = new Phone();
        phone._loop.Run(() =>
        {
            phone._activity = (FormsAppCompatActivity)Activator.CreateInstance(launcher);
            phone._activity.Create(new Bundle());
        });
        return phone;
    }

    // The page on the screen: the top of the navigation stack.
    public Page Page => ((NavigationPage)_activity.Application.MainPage).CurrentPage;

    // What the screen shows: the page's title, then its labels, images, entries and buttons, numbered.
    public string Screen()
    {
        var screen = new StringBuilder($"== {Page.Title} ({Page.GetType().Name})\n");
        var number = 0;
        foreach (var element in Platform.Show(Page))
        {
            if (element is Cell)
                screen.Append("-- row\n");
            var line = Describe(element);
            if (line != null)
                screen.Append($"[{++number}] {line}\n");
        }
        return screen.ToString();
    }

    // Runs one command (tap N, type N TEXT, back, open VIEWMODEL, signin AUTHTOKEN, token VALUE) and
    // returns the screen after it.
    public string Run(string command)
    {
        var words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap" when Shown(words) is View view:
                _loop.Run(() => Tap(view));
                break;
            case "type" when Shown(words) is Entry entry:
                _loop.Run(() =>
                {
                    entry.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    entry.Text = words.Length > 2 ? words[2] : "";
                    entry.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                });
                break;
            case "back":
                _loop.Run(() => _activity.Application.MainPage.SendBackButtonPressed());
                break;
            case "open" when ViewModel(words) is Type viewModel:
                _loop.Run(async () => await new ViewModelNavigation().Push(viewModel));
                break;
            case "signin" when words.Length > 1:
                _loop.Run(async () => await SignIn(words[1]));
                break;
            case "token" when words.Length > 1:
                var service = _activity.GetType().Assembly.GetTypes().Single(type => typeof(FirebaseMessagingService).IsAssignableFrom(type));
                // Firebase calls the service on a worker thread, not on the main thread.
                var worker = new Thread(() => ((FirebaseMessagingService)Activator.CreateInstance(service)).OnNewToken(words[1]));
                worker.Start();
                worker.Join();
                break;
            default:
                return $"unknown command: {command}\n";
        }
        return Screen();
    }

    // The element numbered by the command's second word.
    Element Shown(string[] words)
    {
        return words.Length > 1 && int.TryParse(words[1], out var number)
            ? Platform.Show(Page).Where(element => Describe(element) != null).ElementAtOrDefault(number - 1)
            : null;
    }

    // The view model named by the command's second word, from the app or its platform library.
    Type ViewModel(string[] words)
    {
        return new[] { _activity.Application.GetType().Assembly, typeof(BaseViewModel).Assembly }
            .SelectMany(assembly => assembly.GetTypes())
            .FirstOrDefault(type => words.Length > 1 && type.Name == words[1] && typeof(BaseViewModel).IsAssignableFrom(type));
    }

    static void Tap(View view)
    {
        if (view is Button button)
            ((IButtonController)button).SendClicked();
        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
            tap.SendTapped(view);
    }

    static string Describe(Element element)
    {
        switch (element)
        {
            case Label label:
                return (label.GestureRecognizers.Any() ? "link" : "label") + $" \"{label.Text}\"";
            case Image image:
                return $"image {(image.Source as FileImageSource)?.File}";
            case Entry entry:
                var border = entry.Parent is Frame frame ? $" border {frame.BorderColor.ToHex()}" : "";
                return $"entry \"{entry.Text}\" placeholder \"{entry.Placeholder}\"{border}";
            case Button button:
                var state = button.IsEnabled ? "" : " disabled";
                return $"button \"{button.Text}\" text {Platform.GetRenderer(button)?.Control.CurrentTextColor} background {button.BackgroundColor.ToHex()}{state}";
            default:
                return null;
        }
    }

    // What the sign-in flow leaves behind: this device registered with the server, the auth token and
    // the device's id in the cache, and IsLoginIn set.
    static async System.Threading.Tasks.Task SignIn(string authToken)
    {
        var clinical6 = new Clinical6Instance
        {
            BaseUrl = EnvironmentConfig.ApiRoot,
            AuthToken = authToken,
            Device = new Clinical6SDK.Models.Device { MobileApplicationKey = EnvironmentConfig.MobileApplicationKey, Technology = "android" }
        };
        var device = await clinical6.Device.Save();
        await new CacheService().InsertObject(CacheExtensions.AuthTokenKey, authToken);
        await new CacheService().InsertObject(CacheExtensions.DeviceIdKey, device.Id);
        Settings.SetProperty("IsLoginIn", true);
    }

    // The phone's main thread: runs what it is given, then what that posted back, until all is done.
    sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int _running;

        public override void Post(SendOrPostCallback callback, object state) => _queue.Add((callback, state));

        public override void OperationStarted() => Interlocked.Increment(ref _running);

        public override void OperationCompleted() => Interlocked.Decrement(ref _running);

        public void Run(Action action)
        {
            SetSynchronizationContext(this);
            action();
            while (_queue.TryTake(out var work, _running > 0 ? TimeSpan.FromSeconds(30) : TimeSpan.Zero))
                work.Item1(work.Item2);
        }
    }
}
