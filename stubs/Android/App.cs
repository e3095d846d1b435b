// Stand-in for Android.App of Mono.Android: activities, the application, dialogs, fragments, alarms.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Hosting;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { public bool Debuggable { get; set; } }

    public abstract class ActionBar : Java.Lang.Object
    {
        internal sealed class Bar : ActionBar { }
        public bool IsShowing { get; private set; } = true;
        public void Hide() { IsShowing = false; }
        public void Show() { IsShowing = true; }
    }

    public class Activity : ContextThemeWrapper
    {
        LayoutInflater inflater;
        internal View Content;
        internal Activity ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        public ActionBar ActionBar { get; } = new ActionBar.Bar();
        public FragmentManager FragmentManager { get; } = new FragmentManager();
        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public LayoutInflater LayoutInflater => inflater ??= new LayoutInflater(this);

        protected virtual void OnCreate(Bundle savedInstanceState) { Phone.Current?.Lifecycle(c => c.OnActivityCreated(this, savedInstanceState)); }
        internal void Create() { OnCreate(null); }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        internal void DeliverResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }
        public virtual void OnBackPressed() { Finish(); }

        public void SetContentView(int layoutResID) { Content = LayoutInflater.Inflate(layoutResID, null); }
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public View FindViewById(int id) => Content?.FindViewById(id);
        public void RunOnUiThread(Action action) { Phone.RunOnUi(action); }
        public void StartActivityForResult(Intent intent, int requestCode) { Phone.Current?.StartActivity(intent, this, requestCode); }
        public void SetResult(Result resultCode) { SetResult(resultCode, null); }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        public void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Phone.Current?.Finish(this);
        }
        /// <summary>
        /// Does nothing here, whereas Android asks the user and later reports the outcome through
        /// OnRequestPermissionsResult.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) { }
    }

    public class Application : ContextWrapper
    {
        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();
        public Application() { }
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { }
        public static Context Context => Phone.Current?.Application;
        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (callbacks) callbacks.Add(callback); }
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (callbacks) callbacks.Remove(callback); }
        internal IActivityLifecycleCallbacks[] Callbacks { get { lock (callbacks) return callbacks.ToArray(); } }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class Service : ContextWrapper { }

    // ---- dialogs ----
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        internal View ContentView;
        internal string Title;
        internal bool Cancelable = true;
        public void SetTitle(string title) { Title = title; }
        public void SetCancelable(bool flag) { Cancelable = flag; }
        public void Show() { Phone.Current?.ShowDialog(this); }
        /// <summary>
        /// Hide closes the dialog here, as Dismiss does, unlike Android, where a hidden dialog
        /// stays alive and can be shown again.
        /// </summary>
        public void Hide() { Close(); }
        public void Dismiss() { Close(); }
        public void Cancel() { Close(); }
        void Close() { Phone.Current?.CloseDialog(this); }
    }

    public class AlertDialog : Dialog
    {
        internal string Message;
        internal readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler, int Which)> Buttons = new List<(string, EventHandler<DialogClickEventArgs>, int)>();
        public AlertDialog(Context context) : base(context) { }
        public virtual void SetMessage(string message) { Message = message; }
        public void SetView(View view) { ContentView = view; }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context); }
            public Builder SetView(View view) { dialog.ContentView = view; return this; }
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons.Add((text, handler, -1)); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons.Add((text, handler, -2)); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Buttons.Add((text, handler, -3)); return this; }
            public AlertDialog Create() => dialog;
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        /// <summary>
        /// The theme is ignored here, unlike Android, which styles the dialog with it.
        /// </summary>
        public ProgressDialog(Context context, int theme) : base(context) { }
        public int Max { get; set; }
        public int Progress { get; set; }
        /// <summary>
        /// The style is ignored here, whereas on Android it switches between a spinning indicator
        /// and a horizontal bar.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style) { }
    }

    public class DatePickerDialog : AlertDialog
    {
        internal readonly IOnDateSetListener Listener;
        internal DateTime Date;
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            Listener = listener;
            Date = new DateTime(year, month + 1, dayOfMonth);
        }
        public interface IOnDateSetListener : IJavaObject { void OnDateSet(DatePicker view, int year, int month, int dayOfMonth); }
    }

    public class TimePickerDialog : AlertDialog
    {
        internal readonly IOnTimeSetListener Listener;
        internal readonly int Hour, Minute;
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            Listener = listener; Hour = hourOfDay; Minute = minute;
        }
        public interface IOnTimeSetListener : IJavaObject { void OnTimeSet(TimePicker view, int hourOfDay, int minute); }
    }

    // ---- fragments ----
    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
    }
    public class DialogFragment : Fragment
    {
        Dialog dialog;
        /// <summary>
        /// Returns null here, so a subclass that does not override it shows nothing. Android's
        /// DialogFragment creates a plain Dialog by default.
        /// </summary>
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => null;
        /// <summary>
        /// The manager and tag are ignored and the fragment is never added to the manager, unlike
        /// Android, which commits it there under the tag.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            dialog = OnCreateDialog(null);
            dialog?.Show();
        }
        public void Dismiss() { dialog?.Dismiss(); }
    }
    public class FragmentManager : Java.Lang.Object
    {
        internal readonly List<(int Id, Fragment Fragment, string Tag)> Added = new List<(int, Fragment, string)>();
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public T FindFragmentById<T>(int id) where T : Fragment => Added.Where(a => a.Id == id).Select(a => a.Fragment).OfType<T>().LastOrDefault();
    }
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<(int, Fragment, string)> pending = new List<(int, Fragment, string)>();
        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { pending.Add((containerViewId, fragment, tag)); return this; }
        /// <summary>
        /// Applies at once and returns 0, whereas Android schedules the commit and returns a
        /// back-stack id, or a negative number when the transaction is not added to the back stack.
        /// </summary>
        public int Commit() { manager.Added.AddRange(pending); return 0; }
    }

    // ---- alarms ----
    [Flags] public enum PendingIntentFlags { UpdateCurrent = 134217728, Immutable = 67108864, CancelCurrent = 268435456 }
    public sealed class PendingIntent : Java.Lang.Object
    {
        internal Intent Intent; internal int RequestCode;
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent, RequestCode = requestCode };
        internal bool SameAs(PendingIntent other) => other != null && other.RequestCode == RequestCode && other.Intent.Component == Intent.Component && other.Intent.Action == Intent.Action;
    }
    public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }
    public class AlarmManager : Java.Lang.Object
    {
        internal readonly List<(AlarmType Type, long Trigger, long Interval, PendingIntent Operation)> Alarms = new List<(AlarmType, long, long, PendingIntent)>();
        internal AlarmManager() { }
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            lock (Alarms) { Alarms.RemoveAll(a => a.Operation.SameAs(operation)); Alarms.Add((type, triggerAtMillis, intervalMillis, operation)); }
        }
        public void Cancel(PendingIntent operation) { lock (Alarms) Alarms.RemoveAll(a => a.Operation.SameAs(operation)); }
    }
}
