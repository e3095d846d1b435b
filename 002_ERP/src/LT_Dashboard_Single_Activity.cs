/*
 * Reads the officer and date range from the intent extras and shows them in the header. It then
 * fetches that officer's summary from the web service and writes it into the text views. OnCreate
 * reads the extras before calling FindViews, because FindViews writes the name and dates into the
 * header. Populate_Dashboard is async void, so OnCreate returns while the request is still
 * running, and the figures appear when it completes.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// One officer's dashboard: check-in and out, last location, location-off count, visits,
    /// collection, bills, travel and tasks of the days passed as "fr_date" and "to_date", for the
    /// officer passed as "LT_User_BO".
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Dashboard_Single_Activity : Activity
    {
        #region Global Variable Declaration

        LT_User_Access_BO _me = new LT_User_Access_BO();
        LT_User_BO _user = new LT_User_BO();
        string _fr_date, _to_date, _option;
        TextView tv_name, tv_date, tv_att_in, tv_att_out, tv_last_location, tv_gps_off, tv_visit, tv_collection, tv_bill, tv_travel, tv_mytask, tv_asstask;

        #endregion

        #region BEGIN POINT
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Dashboard_Single);

            // The officer arrives as JSON under "LT_User_BO". Only _id and _nm are used, for the
            // header and the request.
            _user = JsonConvert.DeserializeObject<LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            _fr_date = Intent.GetStringExtra("fr_date");
            _to_date = Intent.GetStringExtra("to_date");
            _option = Intent.GetStringExtra("option");

            FindViews();
            Populate_Dashboard();
        }
        #endregion

        #region FindViews

        private void FindViews()
        {
            // The signed-in user's stored record supplies the user id and company code sent with
            // the request.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tool_title).Text = "DASHBOARD";
            tv_name = FindViewById<TextView>(Resource.Id.tv_name);
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            tv_att_in = FindViewById<TextView>(Resource.Id.tv_att_in);
            tv_att_out = FindViewById<TextView>(Resource.Id.tv_att_out);
            tv_last_location = FindViewById<TextView>(Resource.Id.tv_last_location);
            tv_gps_off = FindViewById<TextView>(Resource.Id.tv_gps_off);
            tv_visit = FindViewById<TextView>(Resource.Id.tv_visit);
            tv_collection = FindViewById<TextView>(Resource.Id.tv_collection);
            tv_bill = FindViewById<TextView>(Resource.Id.tv_bill);
            tv_travel = FindViewById<TextView>(Resource.Id.tv_travel);
            tv_mytask = FindViewById<TextView>(Resource.Id.tv_mytask);
            tv_asstask = FindViewById<TextView>(Resource.Id.tv_asstask);

            tv_name.Text = _user._nm + " | " + _user._id;
            tv_date.Text = _fr_date + " to " + _to_date;
        }
        #endregion

        #region Populate

        private async void Populate_Dashboard()
        {
            LT_Dashboard_Single_BO _bo = new LT_Dashboard_Single_BO();
            _bo._frd = _fr_date;
            _bo._tod = _to_date;
            // Department and location are fixed to "0" here, so the officer is chosen by _suid
            // alone. _op carries the "option" extra.
            _bo._dept = "0";
            _bo._loc = "0";
            _bo._suid = _user._id;
            _bo._uid = _me._uid;
            _bo._cc = _me._cc;
            _bo._op = _option;

            // The progress dialog is dismissed after the try/catch, so it closes whether the call
            // succeeds, returns nothing or throws.
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                List<LT_Dashboard_Single_BO> _list = await new LT_WebService_Access().Get_Lt_Dashboard_Single_Info(_bo);
                // Only the first row of the result is shown. An empty list leaves the layout's
                // texts as they are and shows a toast.
                if (_list.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
                else
                {
                    LT_Dashboard_Single_BO d = _list[0];
                    tv_att_in.Text = "Check In : " + d._att_in_time + " " + d._att_in_add;
                    tv_att_out.Text = "Check Out : " + d._att_out_time + " " + d._att_out_add;
                    // A row with _total_loc 12 shows as the time, the address and "(12 points)".
                    tv_last_location.Text = "Last Location : " + d._last_time + " " + d._last_add + " (" + d._total_loc + " points)";
                    tv_gps_off.Text = "Location Service Off : " + d._gps_off;
                    tv_visit.Text = "Visits : " + d._no_of_visit;
                    tv_collection.Text = "Collection : " + d._coll_amt;
                    tv_bill.Text = "Bills : " + d._no_of_bill + " | Amount : " + d._bill_amt;
                    tv_travel.Text = "Travelling : " + d._no_of_tra + " | Amount : " + d._tra_amt;
                    tv_mytask.Text = "My Tasks : Done " + d._mytask_done + " | Pending " + d._mytask_pending;
                    tv_asstask.Text = "Assigned Tasks : Done " + d._asstask_done + " | Pending " + d._asstask_pending;
                }
            }
            catch (Exception ex) { }
            prodialog.Dismiss();
        }
        #endregion
    }
}
