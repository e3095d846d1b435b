using System;
using Android.App;
using Android.OS;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// The menu the sign-in lands on. It shows who is signed in and holds one card per screen;
    /// each screen adds its card here when it joins the build. Sign out closes the menu, so the
    /// sign-in screen below it shows again.
    /// </summary>
    [Activity(Label = "Sales Ordering", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_MainMenu_Ordering_Activity : Activity
    {
        #region Initial ************************************

        //***Initial Value****
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        //***Initial Control***
        TextView tv_user_name;
        AndroidX.CardView.Widget.CardView cv_sign_out;

        #endregion

        #region Default Activities

        protected override void OnCreate(Bundle savedInstanceState)
        {
            this.ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_MainMenu_Ordering);

            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.imageButton_home));

            tv_user_name = FindViewById<TextView>(Resource.Id.tv_user_name);
            cv_sign_out = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cv_sign_out);

            tv_user_name.Text = _me._fn + " (" + _me._uid + ")";

            this.Customize_Theme_Apply();
        }
        private void HandleEvents()
        {
            cv_sign_out.Click += cv_sign_out_Click;
        }

        private void cv_sign_out_Click(object sender, EventArgs e)
        {
            Finish();
        }

        public void Customize_Theme_Apply()
        {
            try
            {
                var _db = new DataBase();
                var _tbo = new BO.Theme_BO();
                _tbo = _db.Theme_BO_Select();
                if (_tbo != null && _tbo._app_name != "")
                {
                    FindViewById<RelativeLayout>(Resource.Id.lay_main).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.linear_menu).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._menu_color));
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
