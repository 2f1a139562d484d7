// Stand-in for the platform library Xamarin.Forms.Clinical6 (not served): its settings, helpers and cache.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Xamarin.Forms.Clinical6.Core.Services;

namespace Xamarin.Forms.Clinical6.Core
{
    public static class EnvironmentConfig
    {
        // The server's address is a setting: CLINICAL6_API_ROOT points the app at a server on this machine.
        public static string ApiRoot => Environment.GetEnvironmentVariable("CLINICAL6_API_ROOT") ?? "http://localhost:5080/v3/";

        public const string MobileApplicationKey = "ralvera-android";

        public const string PrivacyPolicyUrl = "https://example.com/privacy-policy";
    }
}

namespace Xamarin.Forms.Clinical6.Core.Helpers
{
    public static class AppHelpers
    {
        public static T GetResource<T>(string key) => (T)Application.Current.Resources[key];
    }

    // The device's key-value store.
    public static class Settings
    {
        static readonly ConcurrentDictionary<string, object> Store = new ConcurrentDictionary<string, object>();

        public static void SetProperty(string key, object value) => Store[key] = value;

        public static object GetProperty(string key) => Store.TryGetValue(key, out var value) ? value : null;

        public static bool GetBoleanProperty(string key) => GetProperty(key) is bool value && value;
    }

    public static class CacheExtensions
    {
        public const string AuthTokenKey = "AuthToken";
        public const string DeviceIdKey = "DeviceId";

        public static Task<string> GetAuthToken(this CacheService cache) => cache.GetObject<string>(AuthTokenKey);

        public static Task<int?> GetDeviceId(this CacheService cache) => cache.GetObject<int?>(DeviceIdKey);
    }
}

namespace Xamarin.Forms.Clinical6.Core.Services
{
    // The app's cache, kept while the app runs.
    public class CacheService
    {
        static readonly ConcurrentDictionary<string, object> Store = new ConcurrentDictionary<string, object>();

        public Task InsertObject<T>(string key, T value)
        {
            Store[key] = value;
            return Task.CompletedTask;
        }

        public Task<T> GetObject<T>(string key) => Task.FromResult(Store.TryGetValue(key, out var value) ? (T)value : default(T));
    }
}
