// Stand-in for Android (the host): the few types of it that the app's Android head uses.
using System;

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
        }
    }
}

namespace Android.Util
{
    // Writes to the log, which on this machine is standard error.
    public static class Log
    {
        public static int Debug(string tag, string message)
        {
            Console.Error.WriteLine("D/" + tag + ": " + message);
            return 0;
        }

        public static int Error(string tag, string message)
        {
            Console.Error.WriteLine("E/" + tag + ": " + message);
            return 0;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }
}

namespace Android.Widget
{
    public class Button
    {
        public Button(Android.Content.Context context)
        {
        }

        // The text colour the button holds.
        public Android.Graphics.Color CurrentTextColor { get; private set; }

        public void SetTextColor(Android.Graphics.Color color) => CurrentTextColor = color;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // On a device this rewrites the ids of library resources; this stand-in has no library resources.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Firebase.Messaging
{
    // Firebase calls OnNewToken when it hands the app a new push token.
    public class FirebaseMessagingService
    {
        public virtual void OnNewToken(string token)
        {
        }
    }
}
