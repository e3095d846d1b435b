/*
 * Builds the landing menu shown after login, with a personal greeting, the logged-in user's image,
 * and cards that open the tracking menu, the sales-ordering menu and the user's own setup screen.
 * OnCreate binds the views in FindViews and then wires their click handlers in HandleEvents, so
 * the handlers depend on fields set in that first step. Pressing back asks for confirmation in a
 * custom dialog before the default back handling runs.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.CardView.Widget;
using Android.Widget;
using System;
using BO;
using Plugin.CurrentActivity;
using Android.Views;
using static Plugin.Geolocator.CrossGeolocator;
using Java.Util;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace ERP
{
    /// <summary>
    /// Orientation and screen-size changes are declared as handled here, so rotating the device
    /// does not recreate the activity or rerun OnCreate.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Activity : Activity
    {
        /// <summary>
        /// Holds the user's own record read from the local database; its name fills the greeting.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CardView cv_tracking, cv_sales_ordering;
        TextView tv_title;
        ImageView img_user;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_LT_MainMenu);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            try
            {
                // The user record is loaded before the greeting is built from it.
                _me = new DataBase().LT_User_Own_Info_Select();

                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_title));

                // The sales-ordering card is the view with the cv_report id in this layout.
                cv_sales_ordering = FindViewById<CardView>(Resource.Id.cv_report);
                cv_tracking = FindViewById<CardView>(Resource.Id.cv_tracking);
                tv_title = FindViewById<TextView>(Resource.Id.tv_title);
                // The same img_title view that received the user image above is kept here so
                // tapping it opens the user's own setup.
                img_user = FindViewById<ImageView>(Resource.Id.img_title);

                // For a user named Ana the title reads "Welcome Ana", shown at 15sp.
                tv_title.Text = "Welcome " + _me._name;
                tv_title.SetTextSize(Android.Util.ComplexUnitType.Sp, 15);
            }
            catch (Exception)
            {
            }
        }

        private void HandleEvents()
        {
            try
            {
                // Each handler starts a new activity on top of this one, so back returns here.
                cv_tracking.Click += Cv_Tracking_Click;
                cv_sales_ordering.Click += Cv_SalesOrdering_Click;
                img_user.Click += Img_user_Click;
            }
            catch (Exception)
            {
            }
        }

        void Img_Notification_Click(object sender, EventArgs e)
        {
                Intent intent = new Intent(this, typeof(LT_Notification_Activity));
                StartActivity(intent);
        }

        void Img_user_Click(object sender, EventArgs e)
        {
                Intent intent = new Intent(this, typeof(LT_User_Setup_Own_Activity));
                StartActivity(intent);
        }

        void Cv_Tracking_Click(object sender, EventArgs e)
        {
                Intent intent = new Intent(this, typeof(LT_MainMenu_Tracker_Activity));
                StartActivity(intent);
        }
        void Cv_SalesOrdering_Click(object sender, EventArgs e)
        {
                Intent intent = new Intent(this, typeof(OR_MainMenu_Ordering_Activity));
                StartActivity(intent);
        }

        /// <summary>
        /// Overrides back so the screen stays open until the user confirms the exit.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {

                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.VT_Custom_Dialog_Question, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.tv_title);
                TextView tv_desc = view.FindViewById<TextView>(Resource.Id.tv_desc);


                tv_title.Text = "Back Info";
                tv_desc.Text = "Do you want to exit ?";

                builder.SetView(view);
                Android.App.AlertDialog ad = builder.Create();
                ad.Show();
                // Yes closes the dialog and then runs the base back handling, which finishes this
                // activity.
                btn_yes.Click += delegate (object sender, EventArgs e)
                {
                    ad.Hide();
                    base.OnBackPressed();
                };

                // No only closes the dialog and leaves the menu open.
                btn_no.Click += delegate (object sender, EventArgs e)
                {
                    ad.Hide();
                };
            }
            catch (Exception)
            {
                // If building or showing the dialog throws, back falls through to the default
                // behaviour, so the user can still leave.
                base.OnBackPressed();
            }
        }

    }
}
