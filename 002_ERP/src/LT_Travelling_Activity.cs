/*
 * Edits one travel claim and sends it to the service as a new entry, an update or a deletion. The
 * form starts in new-entry mode. Edit opens the claim search with request code 3, and
 * OnActivityResult fills the form from the returned claim and shows Undo and Delete. Whether Send
 * inserts or updates depends only on whether tv_ref_no holds a reference, which only a returned
 * claim sets. Initialize_Button returns the screen to new-entry mode at start, on Undo, after a
 * successful send and before a returned claim is loaded.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Android.Graphics;

namespace ERP
{
    /// <summary>
    /// A travel claim: date, address, purpose, transport, amount, mobile and e-mail. Edit opens the
    /// claim search, which answers with the claim to change or delete.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Travelling_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// The signed-in user, read from the local database; its _uid and _login_date are used for
        /// the request, the search range and the default date.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        EditText et_address, et_purpose, et_transport, et_amount, et_mobile, et_email;
        TextView tv_date, tv_ref_no;
        Button btn_edit, btn_send, btn_delete, btn_undo;
        DatePickerFragment dialog;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.Activity_LT_Travelling);
            FindViews();
            HandleEvents();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_page_title).Text = "TRAVELLING ENTRY";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            et_address = FindViewById<EditText>(Resource.Id.et_address);
            et_purpose = FindViewById<EditText>(Resource.Id.et_purpose);
            et_transport = FindViewById<EditText>(Resource.Id.et_transport);
            et_amount = FindViewById<EditText>(Resource.Id.et_amount);
            et_mobile = FindViewById<EditText>(Resource.Id.et_mobile);
            et_email = FindViewById<EditText>(Resource.Id.et_email);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);

            // Initialize_Button runs here, after every view is found, because it hides buttons and
            // clears every field.
            Initialize_Button();
            FindViewById<RelativeLayout>(Resource.Id.rl_main).RequestFocus();
            Customize_Theme_Apply();
        }
        private void HandleEvents()
        {
            tv_date.Click += (a, b) => { ShowDatePickerDialog(tv_date); };

            btn_edit.Click += Btn_edit_Click;
            // Option 2 (update) when a claim reference is loaded, else 1 (new). For example, after
            // a claim comes back from the search, tv_ref_no is non-empty, so Send updates that
            // claim.
            btn_send.Click += (a, b) => { Confirm("Send Info", "Do you want to send ?", tv_ref_no.Text.Trim() != "" ? 2 : 1); };
            // Delete is visible only while a returned claim is loaded, so option 3 carries that
            // claim's reference.
            btn_delete.Click += (a, b) => { Confirm("Delete Info", "Do you want to delete travelling ?", 3); };
            // Undo drops the loaded claim and hides Delete and Undo, so the next Send is a new
            // entry.
            btn_undo.Click += (a, b) => { Initialize_Button(); };
        }
        public void Customize_Theme_Apply()
        {
            try
            {
                BO.Theme_BO _tbo = new DataBase().Theme_BO_Select();
                if (_tbo != null && _tbo._app_name != "")
                {
                    // Only a stored theme with a non-empty app name recolours the bottom bar; any
                    // failure, such as an unparseable colour, is swallowed.
                    FindViewById<LinearLayout>(Resource.Id.ll_bottom).SetBackgroundColor(Color.ParseColor(_tbo._bottom_color));
                }
            }
            catch (Exception ex)
            {
            }
        }
        void ShowDatePickerDialog(TextView tv_control)
        {
            try
            {
                // An empty date opens the picker on today; otherwise it opens on the shown date,
                // and a parse failure is swallowed so no picker appears.
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }
                dialog.Show(FragmentManager, null);
            }
            catch (Exception ex) { }
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, hence the +1. The date is stored as yyyy-MM-dd,
            // which the next tap parses back.
            tv_date.Text = new DateTime(year, monthOfYear + 1, dayOfMonth).ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// Asks before sending; yes sends the claim with the operation given (1 new, 2 update,
        /// 3 delete).
        /// </summary>
        private void Confirm(string title, string message, int option)
        {
            try
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                // A custom layout supplies the title, message and both buttons; each Confirm call
                // builds a new dialog.
                View view = LayoutInflater.Inflate(Resource.Layout.MessageConfirmForm, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
                view.FindViewById<TextView>(Resource.Id.tv_page_title).Text = title;
                view.FindViewById<TextView>(Resource.Id.textView28).Text = message;
                builder.SetView(view);
                AlertDialog ad = builder.Create();
                ad.Show();
                btn_yes.Click += (a, b) =>
                {
                    // Disabling Yes stops a second tap on this dialog from sending the claim
                    // twice.
                    btn_yes.Enabled = false;
                    ad.Hide();
                    Set_LT_Travelling_Ins_Upd_Del(option);
                };
                btn_no.Click += (a, b) =>
                {
                    ad.Hide();
                };
            }
            catch (Exception ex) { }
        }
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the user id is set; the search screen receives it as JSON under
                // "LT_User_BO".
                BO.LT_User_BO _mbo = new BO.LT_User_BO();
                _mbo._id = _me._uid;

                Intent intent = new Intent(this, typeof(LT_Travelling_Search_Activity));
                intent.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_mbo));
                // Option 3 is passed as an int extra, and the search range is the single login
                // date.
                intent.PutExtra("option", 3);
                intent.PutExtra("fr_date", _me._login_date);
                intent.PutExtra("to_date", _me._login_date);
                // Request code 3 is what OnActivityResult matches.
                StartActivityForResult(intent, 3);
            }
            catch (Exception ex) { }
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if ((requestCode == 3) && (resultCode == Result.Ok))
                {
                    // The reset must come first: it hides Undo and Delete and clears the form,
                    // which the lines below then fill and show again.
                    Initialize_Button();

                    // The chosen claim arrives as JSON; a missing or malformed extra throws and is
                    // swallowed, leaving the form cleared.
                    BO.LT_Travelling_BO _tbo = JsonConvert.DeserializeObject<BO.LT_Travelling_BO>(data.GetStringExtra("LT_Travelling_BO"));

                    btn_undo.Visibility = ViewStates.Visible;
                    btn_delete.Visibility = ViewStates.Visible;
                    // Setting the reference is what switches the next Send to update (option 2).
                    tv_ref_no.Text = _tbo._uni_id;
                    tv_date.Text = _tbo._dt;
                    et_address.Text = _tbo._add;
                    et_purpose.Text = _tbo._pur;
                    et_transport.Text = _tbo._tns;
                    et_amount.Text = _tbo._amt;
                    et_mobile.Text = _tbo._mob;
                    et_email.Text = _tbo._email;
                }
            }
            catch (Exception ex) { }
        }
        private void clear_form()
        {
            // The date goes back to the login date rather than to empty, so a new entry passes the
            // date check in Set_LT_Travelling_Ins_Upd_Del.
            tv_date.Text = _me._login_date;
            tv_ref_no.Text = "";
            et_address.Text = "";
            et_purpose.Text = "";
            et_transport.Text = "";
            et_amount.Text = "";
            et_mobile.Text = "";
            et_email.Text = "";
        }
        private void Set_LT_Travelling_Ins_Upd_Del(int Option)
        {
            try
            {
                #region check
                // The date must be non-empty for every operation, including delete.
                if (tv_date.Text == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter valid date.");
                    return;
                }
                // Delete skips the amount check. For example, an amount of 0 is refused for
                // options 1 and 2 but accepted for option 3.
                if (Option != 3 && new MyCommon_BLL().Convert_Decimal_Value(et_amount.Text) <= 0)
                {
                    new MyMessageForm().Information_Message(this, "Please enter travelling amount.");
                    return;
                }
                #endregion

                BO.LT_Travelling_BO _rbo = new BO.LT_Travelling_BO();
                // A new entry sends an empty reference; a loaded claim's reference identifies the
                // row to update or delete.
                _rbo._uni_id = tv_ref_no.Text.Trim();
                _rbo._dt = tv_date.Text.Trim();
                _rbo._add = et_address.Text.Trim();
                _rbo._pur = et_purpose.Text.Trim();
                _rbo._tns = et_transport.Text.Trim();
                _rbo._amt = et_amount.Text.Trim();
                _rbo._mob = et_mobile.Text.Trim();
                _rbo._email = et_email.Text.Trim();
                // The user's id is both the claim owner and the entry author.
                _rbo._uid = _me._uid;
                _rbo._eby = _me._uid;
                _rbo._op = Option.ToString();

                ProgressDialog pd = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                pd.Show();
                // The request runs on a worker thread; the result message and the reset go back to
                // the UI thread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    try
                    {
                        BO.Result_BO _result_bo = await new LT_WebService_Access().Set_LT_Travelling_Ins_Upd_Del(_rbo);
                        this.RunOnUiThread(() =>
                        {
                            if (_result_bo._Result == true)
                            {
                                new MyMessageForm().Succesfull_Message(this, _result_bo._Message);
                                // On success the form returns to new-entry mode and is cleared; on
                                // failure the entered values stay for another try.
                                Initialize_Button();
                            }
                            else
                            {
                                new MyMessageForm().Information_Message(this, _result_bo._Message);
                            }
                        });
                    }
                    catch (Exception ex) { }
                    // The progress dialog closes whether the call succeeded, failed or threw.
                    pd.Dismiss();
                })).Start();
            }
            catch (Exception ex)
            {
            }
        }
        private void Initialize_Button()
        {
            btn_undo.Visibility = ViewStates.Gone;
            btn_delete.Visibility = ViewStates.Gone;
            btn_edit.Visibility = ViewStates.Visible;
            btn_send.Visibility = ViewStates.Visible;
            clear_form();
        }
    }
}
