// Stand-in for Xamarin.Forms' Android platform: sets Forms up to run on this machine, hosts the
// application in an activity and gives each Button on a shown page its registered renderer.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        internal static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices(SynchronizationContext.Current);
            // The idiom is always Phone in this stub, whereas Xamarin.Forms on Android reports
            // Tablet on large screens.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        // The main thread is the one that called Init; work for it is posted to its synchronization context.
        class PlatformServices : IPlatformServices
        {
            readonly SynchronizationContext _mainThread;
            readonly Thread _thread = Thread.CurrentThread;

            public PlatformServices(SynchronizationContext mainThread)
            {
                _mainThread = mainThread;
            }

            public bool IsInvokeRequired => Thread.CurrentThread != _thread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Always Light here, whereas Xamarin.Forms on Android follows the device's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => _mainThread.Post(state => action(), null);

            /// <summary>
            /// This stub only prints the URI; Xamarin.Forms on Android opens it with a view intent.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine("open " + uri);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 20;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            // What no page of the app uses: hashes, timers, animations, downloads, storage, native sizes.
            public string GetHash(string input) => throw new NotSupportedException();

            public string GetMD5Hash(string input) => throw new NotSupportedException();

            /// <summary>
            /// Device.StartTimer throws here, whereas Xamarin.Forms runs the callback each interval
            /// while it returns true.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

            public Ticker CreateTicker() => throw new NotSupportedException();

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void QuitApplication() => Environment.Exit(0);

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Context
    {
        public Application Application { get; private set; }

        // Android calls this when it starts the activity.
        internal void Create(Bundle bundle) => OnCreate(bundle);

        protected virtual void OnCreate(Bundle bundle)
        {
        }

        /// <summary>
        /// This stub only makes the application current and starts it; the real activity also
        /// renders its MainPage as Android views.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            Application = application;
            application.SendStart();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color) =>
            new global::Android.Graphics.Color((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
    }

    public class ButtonRenderer : IRegisterable
    {
        readonly Context _context;

        public ButtonRenderer(Context context)
        {
            _context = context;
        }

        public global::Android.Widget.Button Control { get; private set; }

        public Button Element { get; private set; }

        public void SetElement(Button element)
        {
            Element = element;
            Control = new global::Android.Widget.Button(_context);
            element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<Button>());
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Button> args)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
        }
    }

    public static class Platform
    {
        static readonly ConditionalWeakTable<Button, ButtonRenderer> Renderers = new ConditionalWeakTable<Button, ButtonRenderer>();

        // The renderer of a shown Button: the one registered for Button, created on first showing.
        public static ButtonRenderer GetRenderer(Button button) => Renderers.GetValue(button, element =>
        {
            // Xamarin.Forms' Platform.GetRenderer only returns a renderer already attached, or
            // null; this stub creates one on first call.
            var renderer = Registrar.Registered.GetHandlerForObject<ButtonRenderer>(element, Forms.Context);
            renderer?.SetElement(element);
            return renderer;
        });

        // Shows a page: its visible elements in order, the rows of its lists among them; each Button gets its renderer.
        public static IEnumerable<Element> Show(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            if (element is Button button)
                GetRenderer(button);
            yield return element;
            var children = element is ListView list
                ? ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Element>()
                : ((IElementController)element).LogicalChildren;
            foreach (var child in children.ToList())
                foreach (var shown in Show(child))
                    yield return shown;
        }
    }
}
