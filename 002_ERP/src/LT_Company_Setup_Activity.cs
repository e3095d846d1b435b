/*
 * Registers a new company together with its admin user by sending one record to the web service.
 * OnCreate finds the views, wires the send button and then starts the country download, in that
 * order. The download fills list_country on a worker thread and binds the spinner on the UI
 * thread. The click handler checks the fields one by one, maps the spinner position back into
 * list_country to get the country code and name, and awaits the service. Depending on the returned
 * result, it either closes the screen or shows the returned message.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// A new company registers itself with its admin user. On success the screen closes and the
    /// sign-in screen below it shows again.
    /// </summary>
    [Activity(Label = "Company Setup", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Company_Setup_Activity : Activity
    {
        #region -------------- Global Variable Declared -----------
        /// <summary>
        /// Every field except the spinner is a plain text box read with Trim, so text that is only
        /// spaces counts as empty in the checks below.
        /// </summary>
        EditText et_company_name, et_address, et_user_name, et_password, et_full_name, et_mobile, et_email, et_business;
        Spinner spinner_country;
        Button btn_send;

        /// <summary>
        /// Same order as the country spinner, which is read by position.
        /// </summary>
        List<BO.Master_BO> list_country = new List<BO.Master_BO>();
        #endregion

        #region -------------- Application Override Event -----------
        /// <summary>
        /// FindViews must run before HandleEvents because the click handler is attached to
        /// btn_send, which is only set once the views are found.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_Company_Setup);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        #endregion

        #region -------------- Activity Specific Function -----------
        void FindViews()
        {
            et_company_name = FindViewById<EditText>(Resource.Id.et_company_name);
            et_address = FindViewById<EditText>(Resource.Id.et_address);
            et_user_name = FindViewById<EditText>(Resource.Id.et_user_name);
            et_password = FindViewById<EditText>(Resource.Id.et_password);
            et_full_name = FindViewById<EditText>(Resource.Id.et_full_name);
            spinner_country = FindViewById<Spinner>(Resource.Id.spinner_country);
            et_mobile = FindViewById<EditText>(Resource.Id.et_mobile);
            et_email = FindViewById<EditText>(Resource.Id.et_email);
            et_business = FindViewById<EditText>(Resource.Id.et_business);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
        }

        void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
        }

        /// <summary>
        /// The country list is a blocking call, so it is fetched on a worker thread and bound on the
        /// UI thread.
        /// </summary>
        void Initial_View()
        {
            // Initial_View runs only from OnCreate, so without a connection here the spinner stays
            // empty and the country check in the send handler keeps failing until the screen is
            // opened again.
            if (!new MyCommon_BLL().isInternetAviable(this))
            {
                new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                return;
            }

            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_wait);
            prodialog.Show();
            // A failed fetch or bind is swallowed, and list_country keeps its previous value,
            // which is empty at first. The dialog is dismissed on both paths.
            new Thread(() =>
            {
                try
                {
                    // A null result is handled later by the null test in the country check, which
                    // then asks the user to select a country.
                    list_country = new LT_WebService_Access().LT_Get_Country_List();
                    RunOnUiThread(() =>
                    {
                        new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_country, list_country);
                    });
                }
                catch (Exception) { }
                prodialog.Dismiss();
            }).Start();
        }
        #endregion

        #region ---------------- Button Event --------------
        /// <summary>
        /// Each check shows one message and returns, so only the first failing field is reported;
        /// the order of the checks is the order the user sees the messages.
        /// </summary>
        async void Btn_send_Click(object sender, EventArgs e)
        {
            if (et_company_name.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter company name."); return;
            }
            if (et_address.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter company address."); return;
            }
            if (et_user_name.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter user name."); return;
            }
            if (et_password.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter password."); return;
            }
            if (et_full_name.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter full name."); return;
            }
            // SelectedItemPosition is -1 when nothing is selected; together with the empty-list
            // test this keeps the index read below inside list_country.
            if (list_country == null || list_country.Count == 0 || spinner_country.SelectedItemPosition < 0)
            {
                new MyMessageForm().Information_Message(this, "Please select country."); return;
            }
            if (et_mobile.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter your mobile number."); return;
            }
            // Email is optional: an empty box passes, and only a non-empty value is run through
            // the validator.
            if (et_email.Text.Trim() != "" && new MyCommon_BLL().my_IsValid_EmailAddress(et_email.Text.Trim()) == false)
            {
                new MyMessageForm().Information_Message(this, "Please enter valid email address."); return;
            }
            // The connection is checked again because it may have dropped since the country list
            // was loaded.
            if (!new MyCommon_BLL().isInternetAviable(this))
            {
                new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn); return;
            }

            // The index is in range because of the country check above, and it points to the right
            // entry only because the spinner was loaded from this same list.
            BO.Master_BO _country = list_country[spinner_country.SelectedItemPosition];
            BO.LT_Company_BO bo = new BO.LT_Company_BO();
            bo._c_name = et_company_name.Text.Trim();
            bo._adress = et_address.Text.Trim();
            bo._user_name = et_user_name.Text.Trim();
            bo._user_pwd = et_password.Text.Trim();
            bo._name = et_full_name.Text.Trim();
            bo._country_code = _country._Code;
            bo._country_name = _country._Name;
            bo._mobile = et_mobile.Text.Trim();
            bo._email = et_email.Text.Trim();
            bo._business = et_business.Text.Trim();
            // Build.Serial is the device serial reported by Android, sent with the registration.
            bo._device_id = Android.OS.Build.Serial;

            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
            prodialog.Show();
            // The await resumes on the UI thread, so the dialog and messages below can be touched
            // directly.
            BO.Result_BO rbo = await new LT_WebService_Access().Set_LT_Company_Assign_Ins_Upd_Del(bo);
            prodialog.Dismiss();

            // The message shown comes from the service in both branches; only _Result decides
            // whether the screen closes.
            if (rbo._Result)
            {
                // A toast outlives the screen, which closes so the sign-in shows again.
                new MyMessageForm().Succesfull_Message_Toast(this, rbo._Message);
                Finish();
            }
            else
            {
                new MyMessageForm().Information_Message(this, rbo._Message);
            }
        }
        #endregion
    }
}
