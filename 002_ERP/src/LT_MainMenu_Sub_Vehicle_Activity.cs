/*
 * Shows the vehicle submenu, with cards for starting or ending a vehicle entry, viewing meter
 * readings, a vehicle report and vehicle setup. OnCreate loads the logged-in user and binds the
 * cards in FindViews, then attaches their handlers in HandleEvents. The setup card is made visible
 * only for admin users. Colours from a stored theme, when one exists, are applied to the title and
 * bottom bars.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Java.Util;
using AndroidX.CardView.Widget;
using Android.Graphics;
using Color = Android.Graphics.Color;
using Plugin.Geolocator;
using Plugin.CurrentActivity;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Vehicle_Activity : Activity
    {
        /// <summary>
        /// The user's own record from the local database; its admin flag decides whether the setup
        /// card is shown.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CardView cv_entry_start, cv_entry_end, cv_view, cv_report, cv_setup;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_LT_MainMenu_Sub_Vehicle);
            FindViews();
            HandleEvents();
        }

        /// <summary>
        /// Unlike the main menu, this method has no try/catch, so a database or lookup failure here
        /// propagates out of OnCreate.
        /// </summary>
        private void FindViews()
        {
                _me = new DataBase().LT_User_Own_Info_Select();

                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_title));

                cv_entry_end = FindViewById<CardView>(Resource.Id.cv_entry_end);
                cv_entry_start = FindViewById<CardView>(Resource.Id.cv_entry_start);
                // cv_view is bound to the view with the cv_tour_plan id, and it opens the meter
                // view.
                cv_view = FindViewById<CardView>(Resource.Id.cv_tour_plan);
                cv_report = FindViewById<CardView>(Resource.Id.cv_report);
                cv_setup = FindViewById<CardView>(Resource.Id.cv_setup);


                // The admin flag is converted through Convert_Bool_Value rather than used
                // directly; when it is false the card keeps whatever visibility the layout gives
                // it.
                if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
                {
                    cv_setup.Visibility = ViewStates.Visible;
                }
                // The theme is applied after the views are bound, as the last step of FindViews.
                Customize_Theme_Apply();
        }

        private void HandleEvents()
        {
                cv_entry_end.Click += cv_entry_end_Click;
                cv_entry_start.Click += cv_entry_start_Click;
                cv_report.Click += Cv_report_Click;
                cv_view.Click += cv_view_Click;
                cv_setup.Click += cv_setup_Click;
        }



        void cv_entry_start_Click(object sender, EventArgs e)
        {
                Intent intent = new Intent(this, typeof(LT_Vehicle_Entry_Activity));
                // Start and end open the same entry activity and differ only in the "option"
                // extra, which is passed as the enum's int value.
                intent.PutExtra("option", (int)MyEnum.LT_Activity_Options.vehicle_entry_start);
                StartActivity(intent);
        }

        void cv_entry_end_Click(object sender, EventArgs e)
        {
                Intent intent = new Intent(this, typeof(LT_Vehicle_Entry_Activity));
                intent.PutExtra("option", (int)MyEnum.LT_Activity_Options.vehicle_entry_end);
                StartActivity(intent);
        }
        void cv_view_Click(object sender, EventArgs e)
        {
                Intent intent = new Intent(this, typeof(LT_Vehicle_Meter_View_Activity));
                StartActivity(intent);
        }

        void cv_setup_Click(object sender, EventArgs e)
        {
                Intent intent = new Intent(this, typeof(LT_Vehicle_Setup_Activity));
                StartActivity(intent);
        }

        void Cv_report_Click(object sender, EventArgs e)
        {
                Intent intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
                // Here the "option" extra is the enum name as a string, not an int, so the report
                // activity has to read it as a string.
                intent.PutExtra("option", MyEnum.LT_Activity_Options.vehicle_report.ToString());
                StartActivity(intent);
        }

        /// <summary>
        /// Recolours the bars only when a theme row exists with a non-empty app name; otherwise the
        /// layout's own colours stay.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                DataBase db = new DataBase();
                BO.Theme_BO themeBO = db.Theme_BO_Select();
                if (themeBO != null && themeBO._app_name != "")
                {
                    // Color.ParseColor throws on a malformed colour string; the catch below then
                    // stops the remaining bars from being recoloured, while any bars already set
                    // keep their new colour.
                    FindViewById<RelativeLayout>(Resource.Id.ll_bottom).SetBackgroundColor(Color.ParseColor(themeBO._bottom_color));

                    // All five title and bar views share the theme's menu colour, while the bottom
                    // bar uses its own bottom colour.
                    FindViewById<LinearLayout>(Resource.Id.ll_title_bar).SetBackgroundColor(Color.ParseColor(themeBO._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.ll_title_bar_1).SetBackgroundColor(Color.ParseColor(themeBO._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.ll_title_Line).SetBackgroundColor(Color.ParseColor(themeBO._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.ll_min_bar).SetBackgroundColor(Color.ParseColor(themeBO._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.ll_min_bar_1).SetBackgroundColor(Color.ParseColor(themeBO._menu_color));
                }

            }
            catch (Exception)
            {
            }
        }
    }
}
