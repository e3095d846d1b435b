/*
 * Fetches the signed-in user's company record by company code and writes its name, address,
 * registration date, expiry date and officer count into five labels with fixed prefixes. FindViews
 * must run before Initial_View: it loads _me, whose _cc is the only key sent, and binds the labels
 * that Initial_View fills.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// The company's record for the super-admin: name, address, registration and expiry dates and
    /// the number of officers. Read only; nothing here changes a licence.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Company_Info_Activity : Activity
    {
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Filled once in Initial_View from the server's record.
        /// </summary>
        TextView tv_c_name, tv_address, tv_reg_date, tv_expiry_date, tv_officer;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Company_Info);

            FindViews();
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tool_title).Text = "COMPANY INFORMATION";
            tv_c_name = FindViewById<TextView>(Resource.Id.tv_c_name);
            tv_address = FindViewById<TextView>(Resource.Id.tv_address);
            tv_reg_date = FindViewById<TextView>(Resource.Id.tv_reg_date);
            tv_expiry_date = FindViewById<TextView>(Resource.Id.tv_expiry_date);
            tv_officer = FindViewById<TextView>(Resource.Id.tv_officer);

            try
            {
                Theme_BO _cbo = new DataBase().Theme_BO_Select();
                if (_cbo != null && _cbo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.lin_header).SetBackgroundColor(Color.ParseColor(_cbo._bottom_color));
                }
            }
            catch (Exception e) { }
        }

        private async void Initial_View()
        {
            // Created outside the try so the dismissal after the catch can close it when the
            // request or display fails.
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                LT_Company_BO bo = new LT_Company_BO();
                bo._c_code = _me._cc;
                // If the request fails, the labels keep their text from the layout.
                LT_Company_BO rbo = await new LT_WebService_Access().Get_LT_Company_Select(bo);
                tv_c_name.Text = rbo._c_name;
                tv_address.Text = "Address : " + rbo._adress;
                tv_reg_date.Text = "Registered : " + rbo._reg_date;
                tv_expiry_date.Text = "Expiry : " + rbo._expiry_date;
                // Each value is shown exactly as returned, joined to its prefix without any
                // formatting.
                tv_officer.Text = "Officers : " + rbo._no_of_officer;
            }
            catch (Exception ex) { }
            prodialog.Dismiss();
        }
    }
}
