/*
 * Shows the team dashboard for the filter passed in as JSON under "LT_Dashboard_Single_BO".
 * Populate_Dashboard fetches the summary counts once and writes them into the tile texts. Each
 * tile is wired to Populate_Officer with its own MyEnum.Dashboard value. Populate_Officer sends a
 * copy of the filter with that value as _op and shows the matching officers in the list below the
 * tiles. _filter is never changed after OnCreate, so every tile request starts from the same
 * filter.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using AndroidX.CardView.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// The team dashboard: the counters of MyEnum.Dashboard for the filter passed as
    /// "LT_Dashboard_Single_BO"; a tile lists its officers below the tiles.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Dashboard_All_Activity : Activity
    {
        #region Global Variable Declaration

        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Read from the intent before FindViews, which already uses its date range for the header.
        /// </summary>
        LT_Dashboard_Single_BO _filter = new LT_Dashboard_Single_BO();
        /// <summary>
        /// Each CardView is the clickable tile and each TextView its label, paired by name; a tile
        /// without its text view would show no count.
        /// </summary>
        CardView cv_active, cv_not_found, cv_in_done, cv_in_pending, cv_out_done, cv_out_pending, cv_visit_done, cv_visit_not_done, cv_total_visit, cv_collection, cv_bill, cv_travel, cv_tour;
        TextView tv_active, tv_not_found, tv_in_done, tv_in_pending, tv_out_done, tv_out_pending, tv_visit_done, tv_visit_not_done, tv_total_visit, tv_collection, tv_bill, tv_travel, tv_tour;
        ListView lv_officer;
        List<LT_Dashboard_Detail_BO> _list_officer = new List<LT_Dashboard_Detail_BO>();

        #endregion

        #region BEGIN POINT
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Dashboard_All);

            // The caller must pass this extra; it sets the date label and is the base of every
            // request.
            _filter = JsonConvert.DeserializeObject<LT_Dashboard_Single_BO>(Intent.GetStringExtra("LT_Dashboard_Single_BO"));

            FindViews();
            HandleEvents();
            Populate_Dashboard();
        }
        #endregion

        #region FindViews

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tool_title).Text = "TEAM DASHBOARD";
            // _frd and _tod are shown as sent, with no date formatting.
            FindViewById<TextView>(Resource.Id.tv_date).Text = _filter._frd + " to " + _filter._tod;
            cv_active = FindViewById<CardView>(Resource.Id.cv_active);
            tv_active = FindViewById<TextView>(Resource.Id.tv_active);
            cv_not_found = FindViewById<CardView>(Resource.Id.cv_not_found);
            tv_not_found = FindViewById<TextView>(Resource.Id.tv_not_found);
            cv_in_done = FindViewById<CardView>(Resource.Id.cv_in_done);
            tv_in_done = FindViewById<TextView>(Resource.Id.tv_in_done);
            cv_in_pending = FindViewById<CardView>(Resource.Id.cv_in_pending);
            tv_in_pending = FindViewById<TextView>(Resource.Id.tv_in_pending);
            cv_out_done = FindViewById<CardView>(Resource.Id.cv_out_done);
            tv_out_done = FindViewById<TextView>(Resource.Id.tv_out_done);
            cv_out_pending = FindViewById<CardView>(Resource.Id.cv_out_pending);
            tv_out_pending = FindViewById<TextView>(Resource.Id.tv_out_pending);
            cv_visit_done = FindViewById<CardView>(Resource.Id.cv_visit_done);
            tv_visit_done = FindViewById<TextView>(Resource.Id.tv_visit_done);
            cv_visit_not_done = FindViewById<CardView>(Resource.Id.cv_visit_not_done);
            tv_visit_not_done = FindViewById<TextView>(Resource.Id.tv_visit_not_done);
            cv_total_visit = FindViewById<CardView>(Resource.Id.cv_total_visit);
            tv_total_visit = FindViewById<TextView>(Resource.Id.tv_total_visit);
            cv_collection = FindViewById<CardView>(Resource.Id.cv_collection);
            tv_collection = FindViewById<TextView>(Resource.Id.tv_collection);
            cv_bill = FindViewById<CardView>(Resource.Id.cv_bill);
            tv_bill = FindViewById<TextView>(Resource.Id.tv_bill);
            cv_travel = FindViewById<CardView>(Resource.Id.cv_travel);
            tv_travel = FindViewById<TextView>(Resource.Id.tv_travel);
            cv_tour = FindViewById<CardView>(Resource.Id.cv_tour);
            tv_tour = FindViewById<TextView>(Resource.Id.tv_tour);
            lv_officer = FindViewById<ListView>(Resource.Id.lv_officer);
        }

        private void HandleEvents()
        {
            // All tiles share one handler; only the enum value passed differs.
            cv_active.Click += delegate { Populate_Officer(MyEnum.Dashboard.active); };
            cv_not_found.Click += delegate { Populate_Officer(MyEnum.Dashboard.not_found_today); };
            cv_in_done.Click += delegate { Populate_Officer(MyEnum.Dashboard.in_done); };
            cv_in_pending.Click += delegate { Populate_Officer(MyEnum.Dashboard.in_pending); };
            cv_out_done.Click += delegate { Populate_Officer(MyEnum.Dashboard.out_done); };
            cv_out_pending.Click += delegate { Populate_Officer(MyEnum.Dashboard.out_pending); };
            cv_visit_done.Click += delegate { Populate_Officer(MyEnum.Dashboard.visit_done); };
            cv_visit_not_done.Click += delegate { Populate_Officer(MyEnum.Dashboard.visit_not_done); };
            cv_total_visit.Click += delegate { Populate_Officer(MyEnum.Dashboard.total_visit); };
            cv_collection.Click += delegate { Populate_Officer(MyEnum.Dashboard.collection); };
            cv_bill.Click += delegate { Populate_Officer(MyEnum.Dashboard.bill); };
            cv_travel.Click += delegate { Populate_Officer(MyEnum.Dashboard.traveling); };
            cv_tour.Click += delegate { Populate_Officer(MyEnum.Dashboard.tour); };
        }
        #endregion

        #region Populate

        private async void Populate_Dashboard()
        {
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // The await resumes on the UI thread, so the tile texts are set directly.
                List<LT_Dashboard_All_BO> _list = await new LT_WebService_Access().Get_Lt_Dashboard_All_Info(_filter);
                if (_list.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
                else
                {
                    // Only the first returned row is read; any further rows are ignored.
                    LT_Dashboard_All_BO d = _list[0];
                    tv_active.Text = "Active : " + d._active;
                    tv_not_found.Text = "Not Found : " + d._not_found_today;
                    tv_in_done.Text = "Checked In : " + d._in_done;
                    tv_in_pending.Text = "Not Checked In : " + d._in_pending;
                    tv_out_done.Text = "Checked Out : " + d._out_done;
                    tv_out_pending.Text = "Not Checked Out : " + d._out_pending;
                    tv_visit_done.Text = "Visited : " + d._visit_done_emp;
                    tv_visit_not_done.Text = "Not Visited : " + d._visit_not_done_emp;
                    tv_total_visit.Text = "Visits : " + d._visit_number;
                    // The collection, bill and travel tiles show both a count and an amount from
                    // separate fields.
                    tv_collection.Text = "Collection : " + d._coll_num + " | Amount : " + d._coll_amt;
                    tv_bill.Text = "Bills : " + d._no_of_bill + " | Amount : " + d._bill_amt;
                    tv_travel.Text = "Travelling : " + d._no_of_tra + " | Amount : " + d._tra_amt;
                    tv_tour.Text = "Tours : " + d._tour;
                }
            }
            catch (Exception ex) { }
            prodialog.Dismiss();
        }

        /// <summary>
        /// The officers behind one tile: the same filter with the tile code as _op.
        /// </summary>
        private async void Populate_Officer(MyEnum.Dashboard _tile)
        {
            // The JSON round trip makes an independent copy, so setting _op below leaves _filter
            // unchanged for later taps.
            LT_Dashboard_Single_BO _bo = JsonConvert.DeserializeObject<LT_Dashboard_Single_BO>(JsonConvert.SerializeObject(_filter));
            // The tile's enum value is sent as a decimal string; a member with value 3 would be
            // sent as "3".
            _bo._op = ((int)_tile).ToString();

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                _list_officer = await new LT_WebService_Access().Get_Lt_Dashboard_All_Detail(_bo);
                // The tile code also goes to the adapter, so the same row layout can show what
                // suits the chosen tile.
                lv_officer.Adapter = new LT_Adapter_Listview_Dashboard_Officer(this, Resource.Layout.LT_Listview_Dashboard_Officer_Row, _list_officer, _bo._op);
                if (_list_officer.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
            }
            catch (Exception ex) { }
            // Reached after success or a swallowed failure, so the dialog closes either way.
            prodialog.Dismiss();
        }
        #endregion
    }
}
