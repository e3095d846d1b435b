/*
 * Shows three cards that open bill entry, the signed-in user's bill search and the bill report. On
 * start it also applies the user's photo and the stored theme colours. FindViews loads the user
 * record first, and the search card relies on it for the user id and login date.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.CardView.Widget;
using Color = Android.Graphics.Color;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// The bill menu: bill entry, the user's bills, and the bill report.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Bill_Activity : Activity
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CardView cv_entry, cv_search, cv_report;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_LT_MainMenu_Sub_Bill);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_title));

            cv_entry = FindViewById<CardView>(Resource.Id.cv_entry);
            cv_search = FindViewById<CardView>(Resource.Id.cv_search);
            cv_report = FindViewById<CardView>(Resource.Id.cv_report);
            Customize_Theme_Apply();
        }

        private void HandleEvents()
        {
            cv_entry.Click += cv_entry_Click;
            cv_search.Click += cv_search_Click;
            cv_report.Click += Cv_report_Click;
        }

        void cv_entry_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Bill_Entry_Activity));
            StartActivity(intent);
        }

        void cv_search_Click(object sender, EventArgs e)
        {
            BO.LT_User_BO _mbo = new BO.LT_User_BO();
            // Only the id is set, to the signed-in user's id.
            _mbo._id = _me._uid;

            Intent intent = new Intent(this, typeof(LT_Bill_Search_Activity));
            intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_mbo));
            // Here option is put as an int. Both dates are the login date, so the search opens on
            // that single day.
            intent.PutExtra("option", 1);
            intent.PutExtra("fr_date", _me._login_date);
            intent.PutExtra("to_date", _me._login_date);
            StartActivity(intent);
        }

        void Cv_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            // The enum value's name is passed as the "option" string to the shared report screen.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.bill_report.ToString());
            StartActivity(intent);
        }

        public void Customize_Theme_Apply()
        {
            try
            {
                BO.Theme_BO themeBO = new DataBase().Theme_BO_Select();
                // Colours are applied only when a theme row exists with a non-empty app name. A
                // colour string that Color.ParseColor cannot read throws, and the catch keeps
                // whatever was already set.
                if (themeBO != null && themeBO._app_name != "")
                {
                    FindViewById<RelativeLayout>(Resource.Id.ll_bottom).SetBackgroundColor(Color.ParseColor(themeBO._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.ll_title_bar).SetBackgroundColor(Color.ParseColor(themeBO._menu_color));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
