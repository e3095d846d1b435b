/*
 * Shows the attendance submenu: it loads the signed-in user's record from the local database,
 * shows the user's image, wires five cards to open attendance screens, and applies a stored color
 * theme. OnCreate sets the layout before FindViews and calls FindViews before HandleEvents,
 * because the click handlers are attached to the card fields that FindViews fills. The user record
 * read here decides whether the setup card is shown. Each handler only builds an Intent, sometimes
 * with an "option" extra, and starts the target activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;

namespace ERP
{
    [Activity(Label = " ", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Attendance_Activity : Activity
    {
        #region Objects

        /// <summary>
        /// Starts as an empty object and is replaced in FindViews with the user row read from the
        /// local database; its admin flag controls the setup card.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CardView cv_entry, cv_entry_in, cv_view, cv_report, cv_setup;

        #endregion

        #region Events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.lt_main_tracker_attendance);
            FindViews();
            HandleEvents();
        }

        #endregion

        #region Functions

        private void FindViews()
        {
            // Load the user first, because the admin check below reads this object.
            _me = new DataBase().LT_User_Own_Info_Select();
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_user));
            cv_entry = FindViewById<CardView>(Resource.Id.cv_entry);
            cv_entry_in = FindViewById<CardView>(Resource.Id.cv_entry_in);
            cv_view = FindViewById<CardView>(Resource.Id.cv_view);
            cv_report = FindViewById<CardView>(Resource.Id.cv_report);
            cv_setup = FindViewById<CardView>(Resource.Id.cv_setup);
            
            // The setup card is only made visible here for admins; for anyone else it keeps
            // whatever visibility the layout gives it.
            if (new MyCommon_BLL().Convert_Bool_Value(_me._isadmin))
            {
                cv_setup.Visibility = ViewStates.Visible;
            }
            // Runs after the views are found, so the theme colors are painted over the layout's
            // default colors.
            Customize_Theme_Apply();
            

        }

        private void HandleEvents()
        {
            cv_entry.Click += Cv_entry_Click;
            cv_entry_in.Click += Cv_entry_in_Click;
            cv_report.Click += Cv_report_Click;
            cv_view.Click += cv_view_Click;
            cv_setup.Click += cv_setup_Click;
        }


        /// <summary>
        /// Opens the same send screen as the other entry card, but with option 2 instead of 1; the
        /// target screen reads that value.
        /// </summary>
        private void Cv_entry_Click(object sender, System.EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Attendacne_Send_Activity));
            intent.PutExtra("option", 2);
            StartActivity(intent);
        }

        private void Cv_entry_in_Click(object sender, System.EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Attendacne_Send_Activity));
            intent.PutExtra("option", 1);
            StartActivity(intent);
        }
        private void cv_view_Click(object sender, System.EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Attendance_View_Activity));
            StartActivity(intent);
        }
        
        private void cv_setup_Click(object sender, System.EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Attendance_Setup_Activity));
            StartActivity(intent);
        }
        

        /// <summary>
        /// The report screen receives the enum member's name as a string, not a number, so the
        /// reader must compare strings.
        /// </summary>
        private void Cv_report_Click(object sender, System.EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Attendance_Report_Activity));
            intent.PutExtra("option", MyEnum.LT_Activity_Options.attendance.ToString());
            StartActivity(intent);
        }

        /// <summary>
        /// Colors the bottom bar with the theme's bottom color and five menu sections with its menu
        /// color. Colors are only applied when a theme row exists and its app name is not empty.
        /// Color.ParseColor throws on text it cannot parse; the catch then stops the loop, so
        /// sections painted before the bad value keep their new color and the rest keep the
        /// layout's color.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                DataBase db = new DataBase();
                BO.Theme_BO _app_info = db.Theme_BO_Select();
                if (_app_info != null && _app_info._app_name != "")
                {
                    FindViewById<RelativeLayout>(Resource.Id.lout_below).SetBackgroundColor(Android.Graphics.Color.ParseColor(_app_info._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_1).SetBackgroundColor(Android.Graphics.Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_8).SetBackgroundColor(Android.Graphics.Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_10).SetBackgroundColor(Android.Graphics.Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_12).SetBackgroundColor(Android.Graphics.Color.ParseColor(_app_info._menu_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_setup).SetBackgroundColor(Android.Graphics.Color.ParseColor(_app_info._menu_color));
                }
            }
            catch (System.Exception ex)
            {

            }

        }

        #endregion
    }
}
