/*
 * Displays a static information screen: OnCreate hides the action bar, loads the LT_Information
 * layout, sets the toolbar title and shows the logged-in user's picture through
 * Set_Login_User_Image. HandleEvents attaches nothing.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// The "Tracker" label is the activity title, but OnCreate hides the action bar; rotation does
    /// not recreate the activity.
    /// </summary>
    [Activity(Label = "Tracker",
             ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Software_Company_Info_Activity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Information);
            FindViews();
            HandleEvents();
        }

        void FindViews()
        {
            FindViewById<TextView>(Resource.Id.global_toolbar_name_TV).Text = "brareMex-Ltd Info";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.global_toolbar_userProfile_IV));
        }
        void HandleEvents()
        {
        }
    }
}
