/*
 * Checks the Android head in two areas. The first is the text colour its button renderer picks
 * from a button's state and background. The second is what the Firebase service does with a new
 * push token, both when signed out and when signed in.
 */
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Clinical6.Core;
using Xamarin.Forms.Clinical6.Core.Helpers;
using Xamarin.Forms.Clinical6.Core.Services;
using Xamarin.Forms.Platform.Android;
using Xunit;

public class AndroidHeadTests
{
    /// <summary>
    /// Both helpers give Android colour values as strings, so a resource and a rendered colour
    /// compare directly.
    /// </summary>
    static string TextColor(Button button) => Platform.GetRenderer(button).Control.CurrentTextColor.ToString();

    static string Resource(string key) => AppHelpers.GetResource<Color>(key).ToAndroid().ToString();

    [Fact]
    public void ButtonTextColourFollowsStateThenBackground()
    {
        TestServer.Launch();
        var enabled = new Button();
        var disabled = new Button { IsEnabled = false };
        var disabledOnWhite = new Button { IsEnabled = false, BackgroundColor = Color.White };
        var enabledOnDisabledColor = new Button { BackgroundColor = AppHelpers.GetResource<Color>("DisabledColor") };

        // Disabled on white gives NavigationColorBackItem. Otherwise, disabled or a DisabledColor
        // background gives DisabledTextColor, and anything else gives ButtonLightText.
        Assert.Equal(Resource("ButtonLightText"), TextColor(enabled));
        Assert.Equal(Resource("DisabledTextColor"), TextColor(disabled));
        Assert.Equal(Resource("NavigationColorBackItem"), TextColor(disabledOnWhite));
        Assert.Equal(Resource("DisabledTextColor"), TextColor(enabledOnDisabledColor));

        // The same buttons are changed after rendering, so the colour must follow later changes to
        // IsEnabled and BackgroundColor.
        enabled.IsEnabled = false;
        Assert.Equal(Resource("DisabledTextColor"), TextColor(enabled));
        disabled.BackgroundColor = Color.White;
        Assert.Equal(Resource("NavigationColorBackItem"), TextColor(disabled));
        enabledOnDisabledColor.BackgroundColor = Color.Blue;
        Assert.Equal(Resource("ButtonLightText"), TextColor(enabledOnDisabledColor));
    }

    [Fact]
    public void NewTokenIsStoredAndNotSentWhenSignedOut()
    {
        var phone = TestServer.Launch();
        // Settings is one static store for all tests, so the signed-out state is set here.
        Settings.SetProperty("IsLoginIn", false);
        var devices = TestServer.Instance.Devices.Count;

        phone.Run("token abc");

        Assert.Equal("abc", Settings.GetProperty("PushDevicetoken"));
        // Gives any late request time to reach the server before checking that none arrived.
        System.Threading.Thread.Sleep(300);
        Assert.Equal(devices, TestServer.Instance.Devices.Count);
        Assert.DoesNotContain(TestServer.Instance.Devices.Values, device => (string)device["push_id"] == "abc");
    }

    [Fact]
    public void NewTokenUpdatesThisDeviceOnTheServerWhenSignedIn()
    {
        var phone = TestServer.Launch();
        var error = Console.Error;
        var log = new StringWriter();
        try
        {
            phone.Run("signin secret");
            var device = TestServer.Instance.Devices.Values.Last();
            var devices = TestServer.Instance.Devices.Count;

            phone.Run("token first");
            // The update may arrive after Run returns, and the server patches the stored object in
            // place, so the same device object is polled.
            TestServer.WaitFor(() => (string)device["push_id"] == "first");
            // A patch keeps the fields it does not name, so the values sent at sign-in stay.
            Assert.Equal("android", (string)device["technology"]);
            Assert.Equal(EnvironmentConfig.MobileApplicationKey, (string)device["mobile_application_key"]);

            phone.Run("token second");
            TestServer.WaitFor(() => (string)device["push_id"] == "second");
            Assert.Equal(devices, TestServer.Instance.Devices.Count);
            Assert.Equal("second", Settings.GetProperty("PushDevicetoken"));

            // The server refuses the update: the failure is logged, not lost.
            new CacheService().InsertObject<int?>(CacheExtensions.DeviceIdKey, 0);
            Console.SetError(log);
            phone.Run("token third");
            TestServer.WaitFor(() => log.ToString().Contains("E/FirebaseIIDService: Device token update failed"));
        }
        finally
        {
            Console.SetError(error);
            // Signs out again so later tests do not start signed in.
            Settings.SetProperty("IsLoginIn", false);
        }
    }
}
