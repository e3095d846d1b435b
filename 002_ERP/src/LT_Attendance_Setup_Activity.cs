/*
 * Reads one company setup option from the web service and selects its current value in a Yes/No
 * spinner. On save it sends the chosen code back, and only when the server reports success does it
 * write the value into the locally stored sign-in row through Update_Stored_Rule. OnCreate runs
 * FindViews, HandleEvents and Initial_View in that order, so _me is loaded before either request
 * takes its company code and user id from it. The title, the option key and the local update are
 * virtual, so a subclass can run the same flow for another rule. Errors while loading or saving
 * are caught and dropped without a message.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// The admin's attendance photo rule for the company: "0" no photo, "1" photo required. The
    /// stored sign-in row takes the new rule, so this phone's screens follow it at once. The meter
    /// reading setup is the same screen for its own rule.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Attendance_Setup_Activity : Activity
    {
        /// <summary>
        /// Replaced in FindViews by the stored sign-in row; its _cc and _uid identify company and
        /// user in both the load and the save request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        #region Global Variable

        private Spinner spinner_image;
        private Button btn_save;
        /// <summary>
        /// Codes by spinner position; Btn_save_Click reads the code at the selected position, so
        /// this list must keep the spinner's order.
        /// </summary>
        private List<Master_BO> list_image = new List<Master_BO>();
        #endregion

        #region START
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Image_Setup);

            FindViews();
            HandleEvents();
            Initial_View();
        }
        #endregion

        protected virtual string Title => "Attendance photo required";
        protected virtual MyEnum.CompanySetup Option => MyEnum.CompanySetup.attendance_image;
        /// <summary>
        /// Builds a fresh BO with only the attendance image field set and hands it to the local
        /// update; it runs only after the server accepted the new value.
        /// </summary>
        protected virtual void Update_Stored_Rule(string value)
        {
            LT_User_Access_BO ubo = new LT_User_Access_BO();
            ubo._attendance_image = value;
            new DataBase().LT_User_Access_BO_Update_Attendance_Image(ubo);
        }

        #region FindViews

        private void FindViews()
        {
            // Loaded here, before HandleEvents and Initial_View, because both web requests read
            // its company code and user id.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tool_title).Text = Title;
            spinner_image = FindViewById<Spinner>(Resource.Id.spinner_image);
            btn_save = FindViewById<Button>(Resource.Id.btn_save);

            FindViewById<RelativeLayout>(Resource.Id.my_top_lyt).RequestFocus();
            try
            {
                Theme_BO _cbo = new DataBase().Theme_BO_Select();
                // The colour is applied only when a theme row exists with an app name; a colour
                // string ParseColor rejects throws inside the try and leaves the layout's own
                // background.
                if (_cbo != null && _cbo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.layout_bottom).SetBackgroundColor(Color.ParseColor(_cbo._bottom_color));
                }
            }
            catch (Exception e) { }
        }
        #endregion

        #region HandleEvents

        private void HandleEvents()
        {
            btn_save.Click += Btn_save_Click;
        }
        #endregion

        #region Initial_View

        private async void Initial_View()
        {
            try
            {
                // The list and the spinner hold the same entries in the same order: "0" No, "1" Yes.
                list_image = new TempDatabase_Update().Get_YES_NO_List();
                new LT_Load_Spinner().Load_YES_NO(this, spinner_image);

                Company_Setup_BO bo = new Company_Setup_BO();
                bo._c_code = _me._cc;
                bo._user_id = _me._uid;
                // The enum's integer value is sent as text, the same key the save request uses, so
                // load and save address one setting.
                bo._option = ((int)Option).ToString();

                Company_Setup_BO rbo = await new LT_WebService_Access().Get_Company_Setup(bo);
                // FindIndex gives -1 when the server's value matches no code, and the spinner then
                // keeps its first entry; a value of "1" gives index 1, the Yes entry.
                int position = list_image.FindIndex(m => m._Code == rbo._value);
                if (position >= 0)
                {
                    spinner_image.SetSelection(position);
                }
            }
            catch (Exception e) { }
        }
        #endregion

        #region Btn_save_Click

        private async void Btn_save_Click(object sender, EventArgs e)
        {
            try
            {
                Company_Setup_BO bo = new Company_Setup_BO();
                bo._c_code = _me._cc;
                bo._user_id = _me._uid;
                bo._option = ((int)Option).ToString();
                // The selected position indexes list_image directly, so position 1 sends code "1".
                bo._value = list_image[spinner_image.SelectedItemPosition]._Code;

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                prodialog.Show();
                Result_BO rbo = await new LT_WebService_Access().Set_Company_Setup(bo);
                prodialog.Dismiss();

                if (rbo._Result)
                {
                    // The local row changes only on success, so this phone never follows a value
                    // the server refused.
                    Update_Stored_Rule(bo._value);
                    new MyMessageForm().Succesfull_Message(this, rbo._Message);
                }
                else
                {
                    new MyMessageForm().Information_Message(this, rbo._Message);
                }
            }
            catch (Exception ex) { }
        }
        #endregion
    }
}
