// Stand-in for Android.Content (+ .PM, .Res) of Mono.Android: contexts, intents, receivers, packages.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Hosting;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string LayoutInflaterService = "layout_inflater";
        public abstract Java.Lang.Object GetSystemService(string name);
        public abstract Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter);
        public abstract void StartActivity(Intent intent);
        public abstract Context ApplicationContext { get; }
        public abstract ContentResolver ContentResolver { get; }
        public abstract string PackageName { get; }
        public abstract Res.Resources Resources { get; }
        public abstract PM.PackageManager PackageManager { get; }
        public abstract Java.IO.File GetExternalFilesDir(string type);
    }

    public class ContextWrapper : Context
    {
        public override Java.Lang.Object GetSystemService(string name) => Phone.Current.SystemService(this, name);
        public override Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Phone.Current.RegisterReceiver(receiver, filter);
        public override void StartActivity(Intent intent) { Phone.Current.StartActivity(intent, this as App.Activity, -1); }
        public override Context ApplicationContext => Phone.Current.Application;
        public override ContentResolver ContentResolver { get; } = new ContentResolver();
        public override string PackageName => Phone.Current.PackageName;
        public override Res.Resources Resources { get; } = new Res.Resources();
        public override PM.PackageManager PackageManager => new PM.PackageManager();
        public override Java.IO.File GetExternalFilesDir(string type) => Phone.Current.Folder("files", type ?? "");
    }

    public class ContentResolver : Java.Lang.Object { }
    public interface IDialogInterface : Android.Runtime.IJavaObject { }
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 1, ClearWhenTaskReset = 524288, NewDocument = 524288, NewTask = 268435456, ClearTop = 67108864, ClearTask = 32768 }

    public class Intent : Java.Lang.Object, Android.OS.IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
        internal Type Component;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, Android.OS.IParcelable value) { Extras[name] = value; return this; }
        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var v) ? v as string : null;
        public int GetIntExtra(string name, int defaultValue) => Extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public Java.Lang.Object GetParcelableExtra(string name) => Extras.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;
        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra("android.intent.extra.TITLE", title);

        public override string ToString()
        {
            var s = Component != null ? "class=" + Component.Name : "action=" + Action;
            if (Data != null) s += " data=" + Data;
            if (Type != null) s += " type=" + Type;
            if (Flags != 0) s += " flags=" + Flags;
            foreach (var e in Extras) s += " " + e.Key + "=" + (e.Value is Intent i ? "{" + i + "}" : e.Value);
            return s;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }
        public string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { Orientation = 128, KeyboardHidden = 32, ScreenSize = 1024 }
    [Flags] public enum PackageInfoFlags { MetaData = 128 }
    public enum Permission { Granted = 0, Denied = -1 }
    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }
    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager() { }
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            new PackageInfo { PackageName = packageName, VersionName = Phone.Current.VersionName };
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal Resources() { }
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}
