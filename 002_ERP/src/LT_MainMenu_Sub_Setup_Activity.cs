/*
 * Loads the company's customer photo option from the web service into a yes/no spinner, and sends
 * the chosen value back on save. It also has two cards that open other screens. FindViews reads
 * the signed-in user's row into _me, whose company code and user id both web calls send, so it
 * must run before Initial_View and before any save. Initial_View fills list_image, and
 * Btn_save_Click reads it back by the spinner's position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.CardView.Widget;
using BO;
using Color = Android.Graphics.Color;

namespace ERP
{
    /// <summary>
    /// The admin's setup menu: officers' data permissions (the officer search, then departments,
    /// locations and colleagues), the user report, and the company's customer photo rule ("0" no
    /// photo, "1" photo required), which the stored sign-in row takes at once.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Setup_Activity : Activity
    {
        /// <summary>
        /// Starts as an empty object and is replaced by the stored sign-in row in FindViews.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CardView cv_permission, cv_user_report;
        Spinner spinner_customer_image;
        Button btn_save;
        /// <summary>
        /// Empty until Initial_View fills it from the local yes/no list.
        /// </summary>
        List<Master_BO> list_image = new List<Master_BO>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_LT_MainMenu_Sub_Setup);
            FindViews();
            HandleEvents();
            // Initial_View runs last because it needs both _me and the spinner that FindViews
            // looks up.
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_title));

            cv_permission = FindViewById<CardView>(Resource.Id.cv_permission);
            cv_user_report = FindViewById<CardView>(Resource.Id.cv_user_report);
            spinner_customer_image = FindViewById<Spinner>(Resource.Id.spinner_customer_image);
            btn_save = FindViewById<Button>(Resource.Id.btn_save);
            Customize_Theme_Apply();
        }

        private void HandleEvents()
        {
            cv_permission.Click += cv_permission_Click;
            cv_user_report.Click += cv_user_report_Click;
            btn_save.Click += Btn_save_Click;
        }

        // The list and the spinner hold the same entries in the same order: "0" No, "1" Yes.
        private async void Initial_View()
        {
            try
            {
                list_image = new TempDatabase_Update().Get_YES_NO_List();
                new LT_Load_Spinner().Load_YES_NO(this, spinner_customer_image);

                Company_Setup_BO bo = new Company_Setup_BO();
                bo._c_code = _me._cc;
                bo._user_id = _me._uid;
                // The option is the numeric value of the customer_image enum member, turned into
                // text, so the service gets a number rather than the member's name.
                bo._option = ((int)MyEnum.CompanySetup.customer_image).ToString();

                Company_Setup_BO rbo = await new LT_WebService_Access().Get_Company_Setup(bo);
                // The service's value is matched against each entry's code. For example, a value
                // of "1" finds the Yes entry at position 1. With no match, FindIndex gives -1 and
                // the spinner keeps its default selection.
                int position = list_image.FindIndex(m => m._Code == rbo._value);
                if (position >= 0)
                {
                    spinner_customer_image.SetSelection(position);
                }
            }
            catch (Exception) { }
        }

        void cv_permission_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_User_Search_Activity));
            intent.PutExtra("option", "1");
            StartActivity(intent);
        }

        void cv_user_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_User_Report_Activity));
            StartActivity(intent);
        }

        private async void Btn_save_Click(object sender, EventArgs e)
        {
            try
            {
                Company_Setup_BO bo = new Company_Setup_BO();
                bo._c_code = _me._cc;
                bo._user_id = _me._uid;
                bo._option = ((int)MyEnum.CompanySetup.customer_image).ToString();
                // The selected position indexes list_image directly, so the value saved is the
                // code of the chosen yes/no entry.
                bo._value = list_image[spinner_customer_image.SelectedItemPosition]._Code;

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                prodialog.Show();
                Result_BO rbo = await new LT_WebService_Access().Set_Company_Setup(bo);
                prodialog.Dismiss();

                if (rbo._Result)
                {
                    // Only the photo value is filled in. The local row is updated only when the
                    // service reports success, so a refused save leaves the stored sign-in row as
                    // it was.
                    LT_User_Access_BO ubo = new LT_User_Access_BO();
                    ubo._customer_image = bo._value;
                    new DataBase().LT_User_Access_BO_Update_Customer_Image(ubo);
                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                }
                else
                {
                    new MyMessageForm().Information_Message(this, rbo._Message);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same theme rule as the other menu screens: only a stored theme with a non-empty app name
        /// recolors the two bars, and any exception leaves the layout's own colors.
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
