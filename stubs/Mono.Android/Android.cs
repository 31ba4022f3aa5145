// Stand-in for Android (Xamarin's Mono.Android): what ServerPlus calls, done as a device does it.
// Device is the device's part, played by AndroidHost.cs and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android
{
    public static class Device
    {
        internal static Application App;

        public static Activity Screen { get; internal set; }

        public static void Start(Intent intent)
        {
            if (App == null)
            {
                var type = intent.Type.Assembly.GetTypes().FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute), false));
                App = (Application)Activator.CreateInstance(type ?? typeof(Application), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                App.OnCreate();
            }
            var activity = (Activity)Activator.CreateInstance(intent.Type);
            activity.Intent = intent;
            activity.OnCreate(null);
            Screen = activity;
            Console.WriteLine("start " + intent.Type.Name + string.Concat(intent.Extras.Select(e => $" {e.Key}={e.Value}")));
        }

        internal static string Name(Context context, string kind, int id) => context.GetType().Assembly.GetTypes()
            .First(t => t.Name == "Resource").GetNestedType(kind).GetFields().First(f => (int)f.GetValue(null) == id).Name;
    }
}

namespace Android.App
{
    public class ActivityAttribute : Attribute
    {
        public string Label, Theme, Icon;
        public bool MainLauncher;
        public ConfigChanges ConfigurationChanges;
    }

    public class ApplicationAttribute : Attribute { }

    public class Application : Context
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { }
        public virtual void OnCreate() { }
    }

    public class Activity : Context
    {
        readonly Dictionary<string, View> views = new();

        public Intent Intent;
        public Application Application => Device.App;

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }

        /// <summary>
        /// Always returns true and sets nothing, whereas Android applies the feature to the window.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public void SetContentView(int layoutResID)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var layout = XDocument.Load(AppContext.BaseDirectory + "Resources/layout/" + Device.Name(this, "Layout", layoutResID) + ".axml");
            foreach (var element in layout.Descendants().Where(e => e.Attribute(android + "id") != null))
            {
                var view = (TextView)Activator.CreateInstance(Type.GetType("Android.Widget." + element.Name.LocalName));
                view.Text = (string)element.Attribute(android + "text");
                views[element.Attribute(android + "id").Value.Split('/')[1]] = view;
            }
        }

        public T FindViewById<T>(int id) where T : View => views.GetValueOrDefault(Device.Name(this, "Id", id)) as T;

        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// Finishing only clears the screen, while Android would return to the activity below on
        /// the back stack.
        /// </summary>
        public void Finish()
        {
            if (Device.Screen == this)
                Device.Screen = null;
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public string PackageName => (string)XDocument.Load(AppContext.BaseDirectory + "Properties/AndroidManifest.xml").Root.Attribute("package");

        public Res.Resources Resources => new Res.Resources { Context = this };

        public void StartActivity(Intent intent)
        {
            if (intent.Type != null)
                Device.Start(intent);
            else if (intent.Data.Scheme is "http" or "https")
                Console.WriteLine("view " + intent.Data);
            else
                throw new ActivityNotFoundException();
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        internal Type Type;
        internal Net.Uri Data;
        /// <summary>
        /// Extras hold only ints here, while Android's intents carry values of many types.
        /// </summary>
        internal Dictionary<string, int> Extras = new();

        public Intent(Context packageContext, Type type) => Type = type;
        public Intent(string action, Net.Uri uri) => Data = uri;

        public Intent PutExtra(string name, int value)
        {
            Extras[name] = value;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue) => Extras.GetValueOrDefault(name, defaultValue);
    }

    public class ActivityNotFoundException : Exception { }
}

namespace Android.Content.PM
{
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
}

namespace Android.Content.Res
{
    public class Resources
    {
        internal Context Context;

        public int GetInteger(int id)
        {
            var name = Device.Name(Context, "Integer", id);
            return (int)Directory.GetFiles(AppContext.BaseDirectory + "Resources/values").SelectMany(f => XDocument.Load(f).Root.Elements("integer"))
                .First(e => (string)e.Attribute("name") == name);
        }
    }
}

namespace Android.Net
{
    public class Uri : System.Uri
    {
        Uri(string uriString) : base(uriString) { }
        public static Uri Parse(string uriString) => new Uri(uriString);
    }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        /// <summary>
        /// The pid is ignored and nothing ends: the call only forgets the application and screen,
        /// so the next Start creates and initialises them anew, whereas Android kills the process.
        /// </summary>
        public static void KillProcess(int pid)
        {
            Device.App = null;
            Device.Screen = null;
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer }
}

namespace Android.Util
{
    public enum ComplexUnitType { Sp = 2 }
}

namespace Android.Views
{
    public enum WindowFeatures { NoTitle = 1 }

    public class View
    {
        public event EventHandler Click;

        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public string Text { get; set; }

        /// <summary>
        /// The size is ignored, unlike Android, which resizes the text.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) { }
    }

    public class Button : TextView { }

    public class EditText : TextView { }

    public enum ToastLength { Long = 1 }

    public class Toast
    {
        string text;

        /// <summary>
        /// The duration is ignored, and Show writes the text to the console instead of displaying
        /// it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => Console.WriteLine("toast: " + text);
    }
}
