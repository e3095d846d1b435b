/*
 * Sets up the app process: it forces the light theme and keeps CrossCurrentActivity pointed at
 * whichever activity was last created, started or resumed. Code without its own activity reference
 * can then reach the current activity. The application registers itself as its own lifecycle
 * listener in OnCreate and removes itself in OnTerminate.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;

namespace ERP
{
[Android.App.ApplicationAttribute(Debuggable = false)]
public class MainApplication : Android.App.Application, Android.App.Application.IActivityLifecycleCallbacks
{
    public MainApplication(IntPtr handle, Android.Runtime.JniHandleOwnership transer)
      : base(handle, transer)
    {
    }
    public override void OnCreate()
    {
        base.OnCreate();
        // Set before any activity is created, so every screen starts in day mode.
        AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightNo;
        RegisterActivityLifecycleCallbacks(this);
    }
    public override void OnTerminate()
    {
        base.OnTerminate();
        UnregisterActivityLifecycleCallbacks(this);
    }

    public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
    {
        Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
    }

    public void OnActivityDestroyed(Activity activity)
    {
    }

    public void OnActivityPaused(Activity activity)
    {
    }

    public void OnActivityResumed(Activity activity)
    {
        Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
    }

    public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
    {
    }

    public void OnActivityStarted(Activity activity)
    {
        Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
    }

    public void OnActivityStopped(Activity activity)
    {
    }
}
}
