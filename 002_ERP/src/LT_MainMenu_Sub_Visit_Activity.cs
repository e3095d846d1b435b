/*
 * Opens four screens from cards: customer entry, visit entry, visit search and the visit report.
 * FindViews loads the signed-in user's row into _me first, because the search card sends its user
 * id and sign-in date. This screen uses the lt_main_tracker_visit layout, with img_user for the
 * picture and lout_below and lout_sub_1 as the bars the theme colors.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.CardView.Widget;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// The visit sub-menu: customer entry, visit entry, visit search and the visit report.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Visit_Activity : Activity
    {
        #region Objects

        /// <summary>
        /// Replaced in FindViews. Only the search card reads it, for the user id and sign-in date.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CardView cv_customer_entry, cv_visit_entry, cv_view, cv_report;

        #endregion

        #region Events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.lt_main_tracker_visit);
            FindViews();
            HandleEvents();
        }

        #endregion

        #region Functions

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_user));
            cv_customer_entry = FindViewById<CardView>(Resource.Id.cv_customer_entry);
            cv_visit_entry = FindViewById<CardView>(Resource.Id.cv_visit_entry);
            cv_view = FindViewById<CardView>(Resource.Id.cv_view);
            cv_report = FindViewById<CardView>(Resource.Id.cv_report);
            Customize_Theme_Apply();
        }

        private void HandleEvents()
        {
            cv_customer_entry.Click += cv_customer_entry_Click;
            cv_visit_entry.Click += cv_visit_entry_Click;
            cv_view.Click += cv_view_Click;
            cv_report.Click += Cv_report_Click;
        }

        /// <summary>
        /// Each entry card starts its screen with no extras.
        /// </summary>
        private void cv_customer_entry_Click(object sender, System.EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Customer_Entry_Activity));
            StartActivity(intent);
        }

        private void cv_visit_entry_Click(object sender, System.EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Customer_Visit_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// Option 1 makes the search query the visits of the user passed as "LT_User_BO".
        /// </summary>
        private void cv_view_Click(object sender, System.EventArgs e)
        {
            BO.LT_User_BO _ubo = new BO.LT_User_BO();
            // Only the id is set on the user object and the name stays unset, while the travelling
            // search also passes a name.
            _ubo._id = _me._uid;

            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Customer_Visit_Search_Activity));
            intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_ubo));
            intent.PutExtra("option", 1);
            // Both ends of the range are the sign-in date, so the search starts on that one day.
            intent.PutExtra("fr_date", _me._login_date);
            intent.PutExtra("to_date", _me._login_date);
            StartActivity(intent);
        }

        private void Cv_report_Click(object sender, System.EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Attendance_Report_Activity));
            // The enum name is passed as text, which tells the shared report screen to run the
            // visit report.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.visit_report.ToString());
            StartActivity(intent);
        }

        /// <summary>
        /// A stored theme with a non-empty app name recolors lout_below with its bottom color and
        /// lout_sub_1 with its menu color. With no such theme, or on any exception, the layout
        /// keeps its own colors.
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
                }
            }
            catch (System.Exception ex)
            {

            }
        }

        #endregion
    }
}
