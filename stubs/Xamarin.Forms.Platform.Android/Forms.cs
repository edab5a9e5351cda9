// Stand-in for Xamarin.Forms on Android (no Android SDK can be had here): Forms.Init installs
// plain platform services (RuntimePlatform "Android", the main Looper as the UI thread, timers,
// opening addresses through an Android intent, the app's assemblies for the DependencyService
// and the renderer registry) and a system-resources provider.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>Registers renderer as the Android renderer of the view type.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            LoadReferences(activity.GetType().Assembly, new HashSet<string>());
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            // The idiom is fixed at Phone here, whereas Xamarin.Forms on Android chooses Phone or
            // Tablet from the screen's smallest width.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportFontAttribute) });
            IsInitialized = true;
        }

        /// <summary>Loads every assembly the app references, so that the registries see them all.</summary>
        static void LoadReferences(Assembly assembly, HashSet<string> seen)
        {
            foreach (var name in assembly.GetReferencedAssemblies())
            {
                if (!seen.Add(name.FullName))
                    continue;
                try
                {
                    LoadReferences(Assembly.Load(name), seen);
                }
                catch (IOException)
                {
                }
            }
        }

        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        /// <summary>The phone's screen: 1080 by 2340 pixels at density 3.</summary>
        sealed class AndroidDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// Fixed sizes in this stub; Xamarin.Forms on Android reads these from the display's
            /// metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 2340);
            public override Size ScaledScreenSize => new Size(360, 780);
            public override double ScalingFactor => 3;
        }

        /// <summary>Signals animations every 16 ms on the main thread while enabled.</summary>
        sealed class LooperTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer()
            {
                var handler = new Handler(Looper.MainLooper);
                timer = new Timer(_ => handler.Post(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        sealed class AndroidPlatformServices : IPlatformServices
        {
            static readonly Dictionary<NamedSize, double> namedSizes = new Dictionary<NamedSize, double>
            {
                { NamedSize.Default, 14 }, { NamedSize.Micro, 10 }, { NamedSize.Small, 14 }, { NamedSize.Medium, 17 },
                { NamedSize.Large, 22 }, { NamedSize.Body, 16 }, { NamedSize.Header, 96 }, { NamedSize.Title, 24 },
                { NamedSize.Subtitle, 16 }, { NamedSize.Caption, 12 },
            };

            public bool IsInvokeRequired => Looper.MyLooper() != Looper.MainLooper;

            /// <summary>
            /// Always Light here, whatever the system's night mode, whereas Xamarin.Forms on
            /// Android reports Dark when night mode is on.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action)
            {
                new Handler(Looper.MainLooper).Post(action);
            }

            public Ticker CreateTicker()
            {
                return new LooperTicker();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
                }
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                return namedSizes.TryGetValue(size, out var value) ? value : 14;
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            /// <summary>Text is measured as the phone's font does on average, half its size a character; other views ask for nothing.</summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
                double size = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? (view as Entry)?.FontSize ?? 14;
                var wanted = new Size((text ?? "").Length * size / 2, text == null ? 0 : size * 1.3);
                return new SizeRequest(wanted);
            }

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using (var client = new HttpClient())
                {
                    // The body is returned whatever the status code, whereas Xamarin.Forms on
                    // Android returns null for a response that is not a success.
                    var response = await client.GetAsync(uri, cancellationToken);
                    var copy = new MemoryStream(await response.Content.ReadAsByteArrayAsync());
                    return copy;
                }
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                // Throws in this stub, whereas Xamarin.Forms on Android returns the app's isolated
                // storage.
                throw new NotSupportedException("The app's isolated storage is not used on the phone played here");
            }

            public void OpenUriAction(Uri uri)
            {
                Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())));
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                var handler = new Handler(Looper.MainLooper);
                long ms = (long)interval.TotalMilliseconds;
                void Tick()
                {
                    if (callback())
                        handler.PostDelayed(Tick, ms);
                }
                handler.PostDelayed(Tick, ms);
            }

            public void QuitApplication()
            {
                Android.StandIn.AndroidSystem.TopActivity?.Finish();
            }
        }
    }
}
