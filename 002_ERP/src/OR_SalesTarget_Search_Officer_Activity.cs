/*
 * Lists the user's sales targets for a chosen financial year and passes a picked target to the
 * entry screen. Populate_ListView runs at start and on each search: it fetches the list on a
 * worker thread and binds it on the UI thread. An item click either returns the target and year as
 * an activity result, when opened with option "1", or starts a new entry screen with option "2".
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Threading;
using Newtonsoft.Json;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class OR_SalesTarget_Search_Officer_Activity : Activity
    {
        private Button btn_search;
        private Spinner spinner_year;
        private List<BO.Master_BO> list_year;
        /// <summary>
        /// Written by the worker thread in Populate_ListView and indexed by the item click handler;
        /// it matches the rows of the bound adapter.
        /// </summary>
        private List<BO.Sales_Target_Customer_BO> list_sales_target;
        private ListView lv_sales_order;

        private OR_Adapter_Sales_Target adapter_listview;
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// Replaced in OnCreate by the "option" extra, which is null when the caller sets none;
        /// only "1" selects the return-result path.
        /// </summary>
        private string _from_option = "0";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_SalesTarget_Search_Officer_Layout);
            _from_option = Intent.GetStringExtra("option");
            FindViews();
            HandleEvents();
            // Must run before Populate_ListView, which needs list_year to pick the year to search.
            Initial_View();
            Populate_ListView();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.incl_tv_header).Text = "Sales Target Info";
            spinner_year = FindViewById<Spinner>(Resource.Id.spinner_year);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);

            FindViewById<RelativeLayout>(Resource.Id.rout_header_main).RequestFocus();

            try
            {
                DataBase bsdb = new DataBase();
                BO.Theme_BO the_bo = bsdb.Theme_BO_Select();
                if (the_bo != null)
                {
                    if (the_bo._app_name != "")
                        FindViewById<LinearLayout>(Resource.Id.ll_bg).SetBackgroundColor(Android.Graphics.Color.ParseColor(the_bo._bottom_color));
                }
            }
            catch (Exception ex) { }
        }

        private void Initial_View()
        {
            Initial_List();
        }

        private void Initial_List()
        {
            try
            {
                // Financial years come from the local temporary database; the spinner position is
                // the index into this list.
                list_year = new TempDatabase_Update().Get_Financial_Year_List();
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_year, list_year);
            }
            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
            try
            {
                btn_search.Click += Btn_show_Click;
                lv_sales_order.ItemClick += listView_item_ItemClick;
            }
            catch (Exception ex) { }
        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        private void listView_item_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position indexes the same list the adapter was built from.
                BO.Sales_Target_Customer_BO _so = list_sales_target[e.Position];
                if (_from_option == "1")
                {
                    Intent i = new Intent(this, typeof(OR_SalesTarget_Entry_Officer_Activity));
                    i.PutExtra("Sales_Target_Customer_BO", JsonConvert.SerializeObject(_so));
                    // The year code is read from the spinner at click time, not stored with the
                    // fetched list.
                    i.PutExtra("F_Code", list_year[spinner_year.SelectedItemPosition]._Code);
                    // Returns to the entry screen's OnActivityResult under request code 1, and
                    // this screen closes.
                    SetResult(Result.Ok, i);
                    Finish();
                }
                else
                {
                    Intent i = new Intent(this, typeof(OR_SalesTarget_Entry_Officer_Activity));
                    i.PutExtra("option", "2");
                    i.PutExtra("Sales_Target_Customer_BO", JsonConvert.SerializeObject(_so));
                    i.PutExtra("F_Code", list_year[spinner_year.SelectedItemPosition]._Code);
                    // Starts a separate entry screen that loads the target in its OnCreate; this
                    // screen stays on the back stack.
                    StartActivity(i);
                }
            }
            catch (Exception ex) { }
        }

        private async void Populate_ListView()
        {
            BO.Sales_BO bo = new BO.Sales_BO();
            bo._c_code = _me._cc;
            bo._User_Id = _me._uid;
            // This needs list_year to be non-empty and a valid spinner position; with no financial
            // year stored there is no year to search, and the list stays empty.
            if (list_year == null || list_year.Count == 0) return;
            bo._F_Code = new MyCommon_BLL().Convert_Integer_Value(list_year[spinner_year.SelectedItemPosition]._Code);
            bo._empid = _me._empid;
            bo._op = 1;

            Android.App.ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();

                // Run operation in a new thread
                new Thread(new ThreadStart(delegate
                {
                    try
                    {
                        // The web call runs off the UI thread; binding the adapter and showing the
                        // toast must happen on the UI thread, hence RunOnUiThread.
                        list_sales_target = new LT_WebService_Access().Get_Sales_Target_Customer_Yearly(bo);
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                adapter_listview = new OR_Adapter_Sales_Target(this, Resource.Layout.OR_SalesTarget_Listview_Row, list_sales_target, 2);
                                lv_sales_order.Adapter = adapter_listview;
                                // A null result makes this check throw, and the catch skips the
                                // toast.
                                if (list_sales_target.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }
                                lv_sales_order.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex) { }
                        });
                    }
                    catch (Exception ex) { }

                    // Reached after a success or a caught failure, so the progress dialog is
                    // closed in both cases.
                    prodialog.Dismiss();

                })).Start();

            }
            catch { }
        }
    }
}
