/*
 * Shows two cards that each open another screen, after filling the title image with the signed-in
 * user's picture and tinting the bars from the stored theme. OnCreate sets the layout before
 * FindViews looks up the cards. FindViews runs before HandleEvents, so the card fields are set
 * when the click handlers are attached.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.CardView.Widget;
using Color = Android.Graphics.Color;

namespace ERP
{
    /// <summary>
    /// The other menu: the vendor information page and the user's notifications.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Other_Activity : Activity
    {
        CardView cv_company_info, cv_notification;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_LT_MainMenu_Sub_Other);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_title));

            cv_company_info = FindViewById<CardView>(Resource.Id.cv_company_info);
            cv_notification = FindViewById<CardView>(Resource.Id.cv_notification);
            Customize_Theme_Apply();
        }

        private void HandleEvents()
        {
            cv_company_info.Click += cv_company_info_Click;
            cv_notification.Click += cv_notification_Click;
        }

        void cv_company_info_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Software_Company_Info_Activity));
            StartActivity(intent);
        }

        void cv_notification_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Notification_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// The colors come only from a stored theme whose app name is not empty, and with no theme
        /// row the layout keeps its own colors. Any exception is caught, such as a color string
        /// Color.ParseColor rejects, and colors already set stay.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                BO.Theme_BO themeBO = new DataBase().Theme_BO_Select();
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
