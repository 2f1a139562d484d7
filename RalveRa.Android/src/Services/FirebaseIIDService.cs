/*
 * Receives new Firebase push tokens, stores each one in settings under PushDevicetoken, and pushes
 * it to the Clinical6 backend only when the IsLoginIn flag is set. The upload builds a fresh
 * Clinical6Instance from the environment config and the cached auth token and device id. It then
 * saves the device record with the token as its push id.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Util;
using Clinical6SDK;
using Clinical6SDK.Models;
using Firebase.Messaging;
using Xamarin.Forms.Clinical6.Core;
using Xamarin.Forms.Clinical6.Core.Helpers;
using Xamarin.Forms.Clinical6.Core.Services;

namespace RalveRa.Android.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FirebaseIIDService : FirebaseMessagingService
    {
        const string TAG = "FirebaseIIDService";
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);
            Log.Debug(TAG, "Refreshed token");
            Settings.SetProperty("PushDevicetoken", token);
            SendRegistrationToServer(token);
        }

        void SendRegistrationToServer(string token)
        {
            var isLogin = Settings.GetBoleanProperty("IsLoginIn");
            if (isLogin)
            {
                // Not awaited: OnNewToken returns before the device record is saved; a failed save is
                // logged.
                UpdateDeviceTokenAsync(token).ContinueWith(task => Log.Error(TAG, "Device token update failed: " + task.Exception.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        static async Task<object> UpdateDeviceTokenAsync(string deviceTokenString)
        {
            // A null or empty token skips the upload and yields null, so Save is never called with
            // a blank push id.
            if (string.IsNullOrEmpty(deviceTokenString))
                return null;

            var clinical6 = new Clinical6Instance()
            {
                BaseUrl = EnvironmentConfig.ApiRoot,
                AuthToken = await CacheExtensions.GetAuthToken(new CacheService()),
                Device = new Device()
                {
                    Id = await CacheExtensions.GetDeviceId(new CacheService()),
                    MobileApplicationKey = EnvironmentConfig.MobileApplicationKey,
                    Technology = "android",
                    PushId = deviceTokenString
                }
            };

            // The device returned by Save replaces the local one and becomes the task's result.
            // The caller attaches only a fault logger, so a successful result is never read.
            clinical6.Device = await clinical6.Device.Save();
            return clinical6.Device;
        }
    }
}
