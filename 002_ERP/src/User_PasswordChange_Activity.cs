/*
 * Checks the four fields in order, stopping at the first problem with a message. It then checks
 * for an internet connection and sends the change on a worker thread. On a successful reply it
 * updates the locally stored user when the typed name matches, then shows the server's message. A
 * failed reply shows the server's message as information. The progress dialog is dismissed from
 * the worker thread once the call ends, whatever the outcome.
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
    /// Changes a user's password on the server. The request carries the user name in _uid, the
    /// old password in _pwd and the new one in _name, with _op 2. When the changed user is the one
    /// stored on this device, the stored password follows, so the sign-in fills in the new one.
    /// </summary>
    [Activity(Label = "Change Password", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class User_PasswordChange_Activity : Activity
    {
        #region -------------- Global Variable Declared -----------
        EditText et_user_name, et_old_password, et_new_password, et_confirm_password;
        Button btn_change;
        #endregion

        #region -------------- Application Override Event -----------
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.User_PasswordChange);
            FindViews();
            HandleEvents();
        }
        #endregion

        #region -------------- Activity Specific Function -----------
        void FindViews()
        {
            et_user_name = FindViewById<EditText>(Resource.Id.et_user_name);
            et_old_password = FindViewById<EditText>(Resource.Id.et_old_password);
            et_new_password = FindViewById<EditText>(Resource.Id.et_new_password);
            et_confirm_password = FindViewById<EditText>(Resource.Id.et_confirm_password);
            btn_change = FindViewById<Button>(Resource.Id.btn_change);
        }

        void HandleEvents()
        {
            btn_change.Click += Btn_change_Click;
        }

        /// <summary>
        /// LT_User_Access_BO_Update writes _uid, _pwd, _st and _isvalid_user, so the stored row's
        /// own values go back with only the password changed.
        /// </summary>
        void Stored_Password_Update(string _user_name, string _new_pwd)
        {
            // Only the first stored row is examined; an empty or null table leaves nothing to
            // update.
            List<BO.LT_User_Access_BO> _list = new DataBase().LT_User_Access_BO_Select();
            if (_list == null || _list.Count == 0)
            {
                return;
            }
            BO.LT_User_Access_BO _row = _list[0];
            // The typed name may match either the stored _name or the stored _uid, so typing
            // either one updates the stored password.
            if (_row._name == _user_name || _row._uid == _user_name)
            {
                _row._pwd = _new_pwd;
                new DataBase().LT_User_Access_BO_Update(_row);
            }
        }
        #endregion

        #region ---------------- Button Event --------------
        void Btn_change_Click(object sender, EventArgs e)
        {
            // All inputs are trimmed, the confirmation included, so a password typed with outer
            // spaces is sent and compared without them.
            string _user_name = et_user_name.Text.Trim();
            string _old_pwd = et_old_password.Text.Trim();
            string _new_pwd = et_new_password.Text.Trim();

            if (_user_name == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter username."); return;
            }
            if (_old_pwd == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter old password."); return;
            }
            if (_new_pwd == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter new password."); return;
            }
            if (et_confirm_password.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please confirm new password."); return;
            }
            // The comparison is made after trimming, so a confirmation of "abc " matches a new
            // password of "abc".
            if (et_confirm_password.Text.Trim() != _new_pwd)
            {
                new MyMessageForm().Information_Message(this, "New password and confirm password do not match."); return;
            }
            // Checked after the fields, so input mistakes are reported even when offline.
            if (!new MyCommon_BLL().isInternetAviable(this))
            {
                new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn); return;
            }

            BO.LT_User_Access_BO bo = new BO.LT_User_Access_BO();
            bo._uid = _user_name;
            bo._pwd = _old_pwd;
            bo._name = _new_pwd;
            bo._op = 2;

            var prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
            prodialog.Show();
            // Set_User_Password blocks, so it runs on a worker thread; messages go back through
            // RunOnUiThread.
            new Thread(() =>
            {
                try
                {
                    // A null reply throws at _Result and lands in the empty catch, so no message
                    // is shown.
                    BO.Result_BO rbo = new LT_WebService_Access().Set_User_Password(bo);
                    if (rbo._Result)
                    {
                        // Runs on the worker thread before the success message; it touches only
                        // the local database, not views.
                        Stored_Password_Update(_user_name, _new_pwd);
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Succesfull_Message(this, rbo._Message);
                        });
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            new MyMessageForm().Information_Message(this, rbo._Message);
                        });
                    }
                }
                catch (Exception) { }
                // Reached after success, failure or a caught exception, so the dialog closes in
                // each case.
                prodialog.Dismiss();
            }).Start();
        }
        #endregion
    }
}
