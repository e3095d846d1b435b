/*
 * Shows a filterable list of sales orders. The user picks a date range and cascading location,
 * territory, officer, customer and status filters, and the list is fetched from a web service on a
 * background thread. On create, the views are found, the handlers are wired, the spinners are
 * filled and a search is started for the login date. Each spinner reads its code from a list at
 * the same index as its selected position, so every list must be rebuilt together with its
 * spinner. A search box then narrows the loaded orders locally, and tapping a row opens that
 * order's detail screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using System;
using System.Collections.Generic;
using System.Threading;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class OR_SalesOrderAll_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        Button btn_hide;
        LinearLayout lout_top;
        TextView tv_fr_date;
        TextView tv_to_date;

        /// <summary>
        /// DatePicker state: dialog is the open picker, and Option records which text box the
        /// picked date goes to (1 means from, 2 means to, anything else means both).
        /// </summary>
        DateTime date;
        DatePickerFragment dialog;
        int Option = 0;

        Button btn_search;

        Spinner spinner_location;
        Spinner spinner_territory;
        Spinner spinner_officer;
        Spinner spinner_customer;
        Spinner spinner_status;
        /// <summary>
        /// Each list is the data source of the spinner of the same name, so spinner position N maps
        /// to list entry N when a filter code is read.
        /// </summary>
        List<Master_BO> list_location;
        List<Master_BO> list_territory;
        List<Master_BO> list_officer;
        List<Master_BO> list_customer;
        List<Master_BO> list_order_status;

        SpinnerAdapterCommon adapter;

        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_total_items;
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// order_list holds the full result of the last fetch. order_list_current is what the
        /// ListView currently shows, either the full list or a search subset, and row clicks index
        /// into it.
        /// </summary>
        List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();
        OR_Adapter_Sales_Order adapter_listview;
        bool IsInitial = true;
        /// <summary>
        /// The call order matters: FindViews must set _me and the view fields before HandleEvents
        /// attaches to them, and Initial_View needs both to fill spinners and trigger the first
        /// search.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            // Create your application here
            SetContentView(Resource.Layout.or_activity_salesorder_all_info);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        void FindViews()
        {
            try
            {
                // _me holds the signed-in user's record from the local database; its company code,
                // user id and login date feed the search.
                _me = new DataBase().LT_User_Own_Info_Select();

                FindViewById<TextView>(Resource.Id.tv_title_txt).Text = "Order Status";
                tv_total_items = FindViewById<TextView>(Resource.Id.tv_total_items);
                tv_fr_date = FindViewById<TextView>(Resource.Id.tv_from_date);
                tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
                spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location2);
                spinner_territory = FindViewById<Spinner>(Resource.Id.spinner_territory2);
                spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer2);
                spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_customer);
                spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
                btn_search = FindViewById<Button>(Resource.Id.btn_search);
                lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);
                sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);
                btn_hide = FindViewById<Button>(Resource.Id.btn_hide);
                lout_top = FindViewById<LinearLayout>(Resource.Id.lout_top);
                RelativeLayout lout_background = FindViewById<RelativeLayout>(Resource.Id.lout_background);
                // The search box stays hidden until a fetch returns at least one order.
                sv_search_list.Visibility = ViewStates.Gone;
                sv_search_list.SetQueryHint("Search By customer name or salesid");
                lout_background.RequestFocus();
            }
            catch (Exception ex) { }

            try
            {
                DataBase bObjDb = new DataBase();
                // If a theme row exists with a non-empty app name, the header bar takes its bottom
                // colour. Any failure, such as a colour string ParseColor rejects, is swallowed
                // and the default look stays.
                Theme_BO Theme_BO = bObjDb.Theme_BO_Select();
                if (Theme_BO != null)
                {
                    if (Theme_BO._app_name != "")
                    {
                        LinearLayout lvHead = (LinearLayout)FindViewById(Resource.Id.toplayout);
                        lvHead.SetBackgroundColor(Android.Graphics.Color.ParseColor(Theme_BO._bottom_color));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        void Initial_View()
        {
            try
            {
                Initial_List();
                try
                {
                    // The officer spinner is filled from the full officer list here, but
                    // Load_Territory then cascades into Load_Officer, which replaces it with
                    // officers under the selected location and territory.
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_location, list_location);
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, list_officer);
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_status, list_order_status);
                    // Territories, officers and customers are built now, so the first load below can
                    // read every filter.
                    Load_Territory();
                }
                catch (Exception ex) { }

                // Both dates start at the user's login date, so the automatic search below covers
                // that single day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
                btn_search.PerformClick();
            }
            catch (Exception ex) { }
        }

        void Initial_List()
        {
            // Location, status and officer lists come from the local store. Territory and customer
            // lists depend on the selections, so they are built later by the Load_ methods.
            list_location = new TempDatabase_Update().Get_Location_List_With_All();
            list_order_status =new TempDatabase_Update().Get_Order_Status_List_With_All();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
        }
        void HandleEvents()
        {
            try
            {
                btn_hide.Click += Btn_hide_Click;
                btn_search.Click += Btn_show_Click;
                sv_search_list.QueryTextChange += SearchView_QueryTextChange;
                lv_sales_order.ItemClick += listView_item_ItemClick;

                // Selecting a location, territory or officer rebuilds the spinners below it.
                // Customer and status changes trigger nothing until Search is pressed.
                spinner_location.ItemSelected += spinner_location_ItemSelected;
                spinner_territory.ItemSelected += spinner_territory_ItemSelected;
                spinner_officer.ItemSelected += spinner_officer_ItemSelected;
                tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };

                lv_sales_order.FastScrollEnabled = true;
                lv_sales_order.TextFilterEnabled = true;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Toggles the filter panel to give the list more room, and swaps the button icon to match.
        /// </summary>
        private void Btn_hide_Click(object sender, EventArgs e)
        {
            if (lout_top.Visibility == ViewStates.Visible)
            {
                lout_top.Visibility = ViewStates.Gone;
                btn_hide.SetBackgroundResource(Resource.Mipmap.show);
            }
            else
            {
                lout_top.Visibility = ViewStates.Visible;
                btn_hide.SetBackgroundResource(Resource.Mipmap.hide);
            }
        }

        /// <summary>
        /// The picker opens on the box's current date, or on today if the box is empty. If the text
        /// can't be parsed, Convert.ToDateTime throws, the exception is swallowed and no picker
        /// appears. Option is set before showing so that OnDateSet writes to the right box.
        /// </summary>
        void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            try
            {
                if (tv_control.Text == "")
                {
                    dialog = new DatePickerFragment(this, DateTime.Now, this);
                }
                else
                {
                    dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
                }
                Option = local_option;
                dialog.Show(this.FragmentManager, null);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Android's DatePicker reports months from zero, hence the +1: a monthOfYear of 0 becomes
        /// month 1. An invalid combination makes the DateTime constructor throw, which is
        /// swallowed.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            try
            {
                DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
                UpdateDisplay(selectedDate);
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Dates are written as yyyy-MM-dd, the same format Populate_ListView sends to the service
        /// after parsing them back.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            try
            {
                if (Option == 1)
                {
                    tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                }
                else if (Option == 2)
                {
                    tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
                }
                else
                {
                    tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                    tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
                }
            }
            catch (Exception e)
            {
            }
        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        /// <summary>
        /// e.Position indexes order_list_current, the list actually bound to the view, so a tap on
        /// a filtered row opens the right order. Request code 102 ties the result back to
        /// OnActivityResult.
        /// </summary>
        private void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                Sales_Order_View_BO _bo = order_list_current[e.Position];

                Intent intent = new Intent(this, typeof(OR_SalesOrder_Activity));
                intent.PutExtra("sales_id", _bo._sid);
                intent.PutExtra("option", MyEnum.Order.all_order_view.ToString());
                StartActivityForResult(intent, 102);
            }
            catch { }
        }

        /// <summary>
        /// When the detail screen for code 102 returns Ok, the list is fetched again with the
        /// current filters so it shows any change made there. A cancelled result leaves the list as
        /// it is.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok)
            {
                if (requestCode == 102)
                {
                    Populate_ListView();
                }
            }
        }
        /// <summary>
        /// Filtering works on a copy of the last fetch and never calls the service. Each keystroke
        /// rebuilds the adapter over the subset and updates the count. Here the adapter gets 1 as
        /// its last argument, while a full load passes 2.
        /// </summary>
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {
                order_list_current = Find_From_List(e.NewText, order_list);
                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.or_activity_salesorder_row_layout, order_list_current, 1);
                lv_sales_order.Adapter = adapter_listview;
                tv_total_items.Text = "Total : " + order_list_current.Count.ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns the selected status entry's code into an integer with Convert_Integer_Value.
        /// </summary>
        public int Get_Options()
        {
            MyCommon_BLL BObjMyCommon = new MyCommon_BLL();
            return BObjMyCommon.Convert_Integer_Value(list_order_status[spinner_status.SelectedItemPosition]._Code);

        }

        /// <summary>
        /// Builds the request from the user record, both dates and the code selected in each
        /// spinner, with operation code 11. An invalid range stops before any network call. The
        /// fetch runs on a new thread, and all view updates are posted back with RunOnUiThread. Any
        /// exception, such as an unparsable date or a spinner index outside its list, is swallowed,
        /// and no fetch happens.
        /// </summary>
        async void Populate_ListView()
        {
            try
            {
                Sales_BO _bo = new Sales_BO();

                _bo._c_code = _me._cc;
                _bo._User_Id = _me._uid;
                _bo._From_Date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                _bo._To_Date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                // IsValid_From_And_To_Date returning false makes the method show a message and
                // return before any spinner code is read or the dialog is shown.
                if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }
                _bo._cid = list_customer[spinner_customer.SelectedItemPosition]._Code;
                _bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                _bo._loc_id = list_location[spinner_location.SelectedItemPosition]._Code;
                _bo._sub_loc_id = list_territory[spinner_territory.SelectedItemPosition]._Code;
                _bo._status_code = list_order_status[spinner_status.SelectedItemPosition]._Code;
                _bo._op = 11;

                ///Progress Dialog Start
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
                try
                {
                    prodialog.Show();
                    // The thread assigns order_list and order_list_current to the same list
                    // object, so a later search starts from the full result.
                    new Thread(async delegate ()
                    {
                        try
                        {
                            order_list = new LT_WebService_Access().Get_Sales_Order_Customer(_bo);
                            order_list_current = order_list;
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.or_activity_salesorder_row_layout, order_list, 2);
                                    lv_sales_order.Adapter = adapter_listview;
                                    if (order_list.Count == 0) { Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show(); }
                                    if (order_list.Count == 0) { sv_search_list.Visibility = ViewStates.Gone; } else { sv_search_list.Visibility = ViewStates.Visible; }
                                    tv_total_items.Text = "Total : " + order_list.Count.ToString();
                                    MyCommon_BLL myCommmon = new MyCommon_BLL();
                                    // The height limit passed is the screen height in
                                    // density-independent units: 1920 pixels at density 3 gives
                                    // 640.
                                    myCommmon.setListViewHeightBasedOnChildren(lv_sales_order, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                                    lv_sales_order.NestedScrollingEnabled = true;
                                }
                                catch (Exception ex) { }
                            });
                        }
                        catch (Exception ex)
                        {
                        }
                        // Dismiss sits after the catch, so the dialog closes whether the web call
                        // succeeded or threw.
                        prodialog.Dismiss();
                    }).Start();
                }
                catch
                {
                }
                /// Progress Dialog End ////
            }
            catch (Exception ex) { }

        }

        /// <summary>
        /// Binds order_list to the ListView with the same steps Populate_ListView runs on the UI
        /// thread after a fetch: adapter, empty toast, search box visibility, count and height.
        /// </summary>
        void Bind_List()
        {
            try
            {
                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.or_activity_salesorder_row_layout, order_list, 2);
                lv_sales_order.Adapter = adapter_listview;
                if (order_list.Count == 0) { Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show(); }
                if (order_list.Count == 0) { sv_search_list.Visibility = ViewStates.Gone; } else { sv_search_list.Visibility = ViewStates.Visible; }
                tv_total_items.Text = "Total : " + order_list.Count.ToString();
                MyCommon_BLL myCommmon = new MyCommon_BLL();
                myCommmon.setListViewHeightBasedOnChildren(lv_sales_order, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                lv_sales_order.NestedScrollingEnabled = true;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Matches case-insensitively against the customer name joined directly to the sales id. A
        /// name ending in "c" with an id starting with "1" therefore matches the query "c1" across
        /// the join. Null entries are skipped. Null or empty text returns pending_list itself
        /// rather than a copy, and so does any exception.
        /// </summary>
        List<Sales_Order_View_BO> Find_From_List(string text, List<Sales_Order_View_BO> pending_list)
        {
            List<Sales_Order_View_BO> sale_order_list = new List<Sales_Order_View_BO>();
            try
            {
                if (text != null && text.Length > 0)
                {
                    foreach (Sales_Order_View_BO _bo in pending_list)
                    {
                        if (_bo != null)
                        {
                            text = text.ToLower();
                            string Std = _bo._cnm + _bo._sid;
                            if (Std.ToLower().Contains(text))
                            {
                                sale_order_list.Add(_bo);
                            }
                        }
                    }
                    return sale_order_list;
                }
            }
            catch (Exception ex)
            {

            }
            return pending_list;
        }
        private void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Territory();
        }

        private void spinner_territory_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Officer();
        }

        private void spinner_officer_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Customer();
        }

        /// <summary>
        /// Start of the cascade: location picks the territories, which pick the officers, which
        /// pick the customers. Each step rebuilds its list and spinner together so positions stay
        /// aligned, then calls the next step.
        /// </summary>
        void Load_Territory()
        {
            try
            {
                string loc_id = "0";
                // The "0" default is always overwritten. If the index is out of range, the
                // exception is caught and the territory list and spinner keep their old contents.
                loc_id = list_location[spinner_location.SelectedItemPosition]._Code;

                list_territory = new MyCommon_BLL().Get_Territory_Under_Location(loc_id);
                // The fetched list is passed through Master_Object_With_All before binding, as
                // Load_Officer and Load_Customer also do.
                list_territory = new MyCommon_BLL().Master_Object_With_All(list_territory);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_territory, list_territory);
                Load_Officer();
            }
            catch (Exception ex) { }
        }

        void Load_Officer()
        {
            try
            {
                string loc_id = "0";
                string sub_loc_id = "0";
                loc_id = list_location[spinner_location.SelectedItemPosition]._Code;
                // Reads list_territory, so Load_Officer depends on Load_Territory having built it
                // first. If it was never built, the exception is swallowed.
                sub_loc_id = list_territory[spinner_territory.SelectedItemPosition]._Code;

                list_officer = new MyCommon_BLL().Get_Officer_Under_Location_Territory(loc_id, sub_loc_id);
                list_officer = new MyCommon_BLL().Master_Object_With_All(list_officer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, list_officer);
                Load_Customer();

            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Customers are narrowed by all three parent filters, using
        /// Get_Customer_Under_Location_Territory_Officer_Active. Populate_ListView reads
        /// list_customer at the customer spinner's position, so this must have run before a search.
        /// </summary>
        void Load_Customer()
        {
            try
            {
                String loc_code, sub_loc_code, entry_by;
                loc_code = list_location[spinner_location.SelectedItemPosition]._Code;
                sub_loc_code = list_territory[spinner_territory.SelectedItemPosition]._Code;
                entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Territory_Officer_Active(loc_code, sub_loc_code, entry_by);
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_customer, list_customer);
            }
            catch (Exception ex)
            {

            }
        }
    }
}
