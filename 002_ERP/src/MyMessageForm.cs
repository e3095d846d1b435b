/*
 * Shows short status messages, either as alert dialogs or as centred toasts built from inflated
 * layouts. The three dialog methods inflate a success, failure or information layout and put the
 * message in its body. They then build an AlertDialog on the caller's context and show it, keeping
 * the dialog and view in shared fields. The two toast methods inflate their own local view, tint
 * its header from the stored theme and set header and body text. They swallow every exception, so
 * a failure shows nothing rather than throwing.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace ERP
{
    public class MyMessageForm
    {
        /// <summary>
        /// Overwritten by every dialog call, so after several calls they refer only to the most
        /// recent dialog and its view; the toast methods use a local view and leave them untouched.
        /// </summary>
        AlertDialog mAlertDialog;
        Android.Views.View mView;
        //======================= Succesfull Message =======================
        public void Succesfull_Message(Context con, string message)
        {
            AlertDialog.Builder mBuilder = new AlertDialog.Builder(con);
            // The layout is inflated through the application-wide inflater, while the builder uses
            // the caller's context, which has to be one that can host a dialog, such as an
            // Activity.
            mView = (Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater).Inflate(Resource.Layout.dialog_succesful, null);

            TextView lblheaderMessage = (TextView)mView.FindViewById(Resource.Id.label_mgs_header);
            // Only the body text is set; the header keeps whatever text the dialog layout defines.
            TextView lblMessage = (TextView)mView.FindViewById(Resource.Id.label_mgs_body);
            lblMessage.Text = message;

            mBuilder.SetView(mView);
            mAlertDialog = mBuilder.Create();
            mAlertDialog.Show();
        }
        //======================= End =======================
        //======================= Fail Message =======================
        public void Failure_Message(Context con, string message)
        {
            AlertDialog.Builder mBuilder = new AlertDialog.Builder(con);
            mView = (Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater).Inflate(Resource.Layout.dialog_fail, null);

            TextView lblheaderMessage = (TextView)mView.FindViewById(Resource.Id.label_mgs_header);
            TextView lblMessage = (TextView)mView.FindViewById(Resource.Id.label_mgs_body);
            lblMessage.Text = message;

            mBuilder.SetView(mView);
            mAlertDialog = mBuilder.Create();
            mAlertDialog.Show();
        }
        //======================= End =======================
        //======================= Information Message Message =======================
        public void Information_Message(Context con, string message)
        {
            AlertDialog.Builder mBuilder = new AlertDialog.Builder(con);
            mView = (Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater).Inflate(Resource.Layout.dialog_information, null);

            TextView lblheaderMessage = (TextView)mView.FindViewById(Resource.Id.label_mgs_header);
            TextView lblMessage = (TextView)mView.FindViewById(Resource.Id.label_mgs_body);
            lblMessage.Text = message;

            mBuilder.SetView(mView);
            mAlertDialog = mBuilder.Create();
            mAlertDialog.Show();
        }
        //======================= End =======================
        //======================= Information Message Toast =======================
        public void Information_Message_Toast(Context con, string _message)
        {
            try
            {
                // Unlike the dialogs, all work here sits in try blocks, so a missing view or a
                // failed inflate ends the call silently with no toast shown.
                Android.Views.View mView = (Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater).Inflate(Resource.Layout.dialog_information, null);

                TextView lblheaderMessage = (TextView)mView.FindViewById(Resource.Id.label_mgs_header);
                TextView lblMessage = (TextView)mView.FindViewById(Resource.Id.label_mgs_body);

                try
                {
                    LinearLayout linear = (LinearLayout)mView.FindViewById(Resource.Id.dialog_header);
                    // Header tint comes from the stored theme's _bottom_color. If the theme lookup
                    // fails or Color.ParseColor rejects the string, only the tint is skipped and
                    // the toast still shows in the layout's colour.
                    linear.SetBackgroundColor( Color.ParseColor( new DataBase().Theme_BO_Select()._bottom_color ) );
                }
                catch (System.Exception ex) { }

                lblMessage.Text = _message;
                // Toasts set the header text themselves, unlike the dialogs.
                lblheaderMessage.Text = "Information";

                Toast mToast = new Toast(con)
                {
                    Duration = ToastLength.Short,
                    View = mView,
                };
                // Centred with zero offsets; the toast reuses the information dialog layout as its
                // custom view and lasts ToastLength.Short.
                mToast.SetGravity(Android.Views.GravityFlags.Center, 0, 0);
                mToast.Show();
            }
            catch (System.Exception e) { }
        }
        //======================= End =======================
        //======================= Succesfull Message Toast =======================
        public void Succesfull_Message_Toast(Context con, string _message)
        {
            try
            {
                Android.Views.View mView = (Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater).Inflate(Resource.Layout.dialog_succesful, null);

                TextView lblheaderMessage = (TextView)mView.FindViewById(Resource.Id.label_mgs_header);
                TextView lblMessage = (TextView)mView.FindViewById(Resource.Id.label_mgs_body);
                LinearLayout linear = (LinearLayout)mView.FindViewById(Resource.Id.dialog_header);

                try
                {
                    // Same fallback as the information toast: a failed colour lookup leaves the
                    // layout's own header colour.
                    linear.SetBackgroundColor(Color.ParseColor(new DataBase().Theme_BO_Select()._bottom_color));
                }
                catch (System.Exception ex) { }

                lblMessage.Text = _message;
                lblheaderMessage.Text = "Successful";

                Toast mToast = new Toast(con)
                {
                    Duration = ToastLength.Short,
                    View = mView,
                };
                mToast.SetGravity(Android.Views.GravityFlags.Center, 0, 0);
                mToast.Show();
            }
            catch (System.Exception e) { }
        }
        //======================= End =======================
    }
}
