/*
 * Lets the user filter sales orders by date range, location, territory, officer, customer and
 * status, and loads the matching orders from the web service into a list. Tapping a row opens a
 * printable report for that order. The location, territory, officer and customer spinners form a
 * cascade: each selection reloads the lists below it through Load_Territory, Load_Officer and
 * Load_Customer. order_list holds the full search result and order_list_current holds what the
 * list view shows; the search box filters the first into the second, and row taps index the
 * second. Network work runs on worker threads, with UI changes posted back through RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Content;
using Android.Provider;
using Android.Graphics;
using BO;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_SalesOrder_Print_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region DECLARE VARIABLE

        /// <summary>
        /// The two date fields hold the login date at start, or yyyy-MM-dd text after a pick.
        /// Populate_ListView parses them back with DateTime.Parse.
        /// </summary>
        private TextView tv_fr_date, tv_to_date;
        private DateTime date;
        private DatePickerFragment dialog;
        /// <summary>
        /// Set by ShowDatePickerDialog before the picker opens and read in UpdateDisplay: 1 targets
        /// the from date, 2 the to date, and any other value both.
        /// </summary>
        private int Option;
        private Button btn_search;

        /// <summary>
        /// The full result of the last search; each filter pass starts from this list.
        /// </summary>
        private List<BO.Sales_Order_View_BO> order_list = new List<BO.Sales_Order_View_BO>();
        /// <summary>
        /// The list the view currently shows, either order_list itself or a filtered copy; row
        /// click positions index into it.
        /// </summary>
        private List<BO.Sales_Order_View_BO> order_list_current = new List<BO.Sales_Order_View_BO>();
        private List<BO.Master_BO> list_location = new List<BO.Master_BO>();
        private List<BO.Master_BO> list_territory = new List<BO.Master_BO>();
        private List<BO.Master_BO> list_officer = new List<BO.Master_BO>();
        private List<BO.Master_BO> list_customer = new List<BO.Master_BO>();
        private List<BO.Master_BO> list_order_status = new List<BO.Master_BO>();
        private List<BO.Master_BO> list_report_type = new List<Master_BO>();

        private Spinner spinner_location, spinner_territory, spinner_officer, spinner_customer, spinner_status, spinner_rpt_type;

        private SpinnerAdapterCommon adapter;

        bool IsInitial = true;
        private ListView lv_sales_order;

        private SearchView sv_search_list;

        private TextView tv_lb_pending_status;

        private OR_Adapter_Sales_Order adapter_listview;

        private LT_User_Access_BO _me = new LT_User_Access_BO();

        #endregion

        #region INITIAL
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.order_print);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            // Replaced by the stored user record. Its _cc, _uid and _login_date are used in
            // requests and as the default dates.
            _me = new DataBase().LT_User_Own_Info_Select();
            #region VIEW
            TextView txt_title = FindViewById<TextView>(Resource.Id.txt_title);
            txt_title.Text = "Order Print";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);



            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);

            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_territory = FindViewById<Spinner>(Resource.Id.spinner_territory);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_customer);
            spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);

            btn_search = FindViewById<Button>(Resource.Id.btn_search);

            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);

            sv_search_list = FindViewById<SearchView>(Resource.Id.SearchView_prdSearch);
            // Hidden until a search returns at least one order, at which point Populate_ListView
            // shows it.
            sv_search_list.Visibility = ViewStates.Gone;
            sv_search_list.SetQueryHint("Search By customer name or salesid");
            RelativeLayout RL_Root = FindViewById<RelativeLayout>(Resource.Id.RL_Root);
            RL_Root.RequestFocus();
            #endregion

            #region BACK BUTTON COLOR
            // Find Back Button Color
            try
            {
                DataBase O_DB = new DataBase();
                BO.Theme_BO O_Theme_BO = O_DB.Theme_BO_Select();

                if (O_Theme_BO != null)
                {
                    if (O_Theme_BO._app_name != "")
                    {
                        LinearLayout LL_Back_Button = FindViewById<LinearLayout>(Resource.Id.LL_Back_Button);
                        LL_Back_Button.SetBackgroundColor(Android.Graphics.Color.ParseColor(O_Theme_BO._bottom_color));
                    }
                }
            }
            catch (Exception)
            { }
            #endregion
        }
        // Initial View
        private void Initial_View()
        {
            try
            {
                // Initial_List runs first so the location, officer and status lists exist before
                // the spinners below are bound to them.
                Initial_List();
                Load_Report_Info();
                try
                {
                    LT_Load_Spinner O_LT_Load_Spinner = new LT_Load_Spinner();

                    // Only these three spinners are bound here. The territory spinner is filled
                    // through Load_Territory, which the location spinner's ItemSelected handler
                    // calls.
                    O_LT_Load_Spinner.LT_Load_Common_Spinner(this, spinner_location, list_location);
                    O_LT_Load_Spinner.LT_Load_Common_Spinner(this, spinner_officer, list_officer);
                    O_LT_Load_Spinner.LT_Load_Common_Spinner(this, spinner_status, list_order_status);
                    // Load_Customer also reads the territory list. While that list is still empty,
                    // the lookup throws inside Load_Customer's own catch and the customer spinner
                    // keeps its contents until the cascade runs.
                    Load_Customer();
                }
                catch (Exception ex)
                { }

                // Both dates start at the login date, so a search made without picking dates
                // covers that single day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception)
            { }
        }
        private void Initial_List()
        {
            try
            {
                TempDatabase_Update O_TempDatabase = new TempDatabase_Update();

                list_location = O_TempDatabase.Get_Location_List_With_All();

                list_order_status = O_TempDatabase.Get_Order_Status_List_With_All();
                list_officer = O_TempDatabase.Get_Officer_List_With_All();
            }
            catch (Exception ex)
            { }
        }
        //Handle Events
        private void HandleEvents()
        {
            try
            {


                // The number passed here becomes Option, telling UpdateDisplay which field
                // receives the picked date.
                tv_fr_date.Click += (object sender, EventArgs e) => { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += (object sender, EventArgs e) => { ShowDatePickerDialog(tv_to_date, 2); };
                btn_search.Click += Btn_show_Click;
                sv_search_list.QueryTextChange += SearchView_QueryTextChange;
                spinner_location.ItemSelected += spinner_location_ItemSelected;
                spinner_territory.ItemSelected += spinner_territory_ItemSelected;
                spinner_officer.ItemSelected += spinner_officer_ItemSelected;
                lv_sales_order.ItemClick += listView_item_ItemClick;
                lv_sales_order.FastScrollEnabled = true;
                lv_sales_order.TextFilterEnabled = true;
            }
            catch (Exception ex)
            { }
        }
        //Show Calendar
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker at today. Otherwise the field's text is parsed with
            // Convert.ToDateTime, which throws if the text is not a readable date.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Option is stored before showing the dialog because OnDateSet arrives later through
            // the listener and carries no reference to the field.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }
        //Initial Calendar
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so a value of 0 for January becomes month 1 here.
            DateTime selectedDate = new DateTime(year, (monthOfYear + 1), dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        //Update Calendar
        private void UpdateDisplay(DateTime selectedDate)
        {

            if (Option == 1)
            {
                // Written as yyyy-MM-dd, the same form Populate_ListView sends to the service.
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
        private void Btn_show_Click(object sender, EventArgs e)
        {
            // The search button only reloads the list; reports are opened from row taps.
            Populate_ListView();

        }
        private void listView_item_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // A position outside order_list_current throws below and is swallowed by the outer
                // catch with no message. Failures while building the request are shown as a toast
                // by the inner catch instead.
                BO.Sales_Order_View_BO temp_bo;

                // Each adapter set on the list view is built from the list held in
                // order_list_current, so this position matches the tapped row even while a filter
                // is active.
                temp_bo = order_list_current[e.Position];

                BO.Result_BO sbo = new BO.Result_BO();

                try
                {
                    BO.Report_BO rbo = new BO.Report_BO();
                    // The request identifies one order by its _sid; the other filters are sent
                    // empty and the report format is fixed to "1".
                    BO.Sales_BO bo = new BO.Sales_BO();

                    bo._c_code = _me._cc;
                    bo._User_Id = _me._uid;
                    bo._s_id = temp_bo._sid;
                    bo._From_Date = "";
                    bo._To_Date = "";
                    bo._cid = "";
                    bo._entry_by = "";
                    bo._loc_id = "";
                    bo._status_code = "";
                    bo._Report_Format = "1";
                    // The report file name comes from the report type spinner, which
                    // Load_Report_Info bound to list_report_type.
                    bo._Report_File_Name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                    bo._op = 1;

                    // Show Progress Dialog
                    ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                    prodialog.Show();

                    var thread = new Thread(async () =>
                    {
                        try
                        {

                            // Runs on the worker thread so the UI stays responsive while the
                            // report bytes download.
                            rbo = new LT_WebService_Access().Report_Get_Sales_Order_Info_Customer(bo);


                            // A false _Result from Show_Report is reported by the toast below.
                            // Exceptions from the fetch or display are reported by the catch
                            // instead.
                            sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._Report_Format, this);
                            for (int i = 0; i < 1; i++)
                            {
                                await Task.Delay(2);
                            }

                            if (!sbo._Result)
                            {
                                RunOnUiThread(() => Toast.MakeText(this, sbo._Message, ToastLength.Long).Show());
                            }
                        }
                        catch (Exception ex)
                        { RunOnUiThread(() => Toast.MakeText(this, ex.Message, ToastLength.Long).Show()); }
                        // Runs after the try/catch on both paths, since the catch does not
                        // rethrow.
                        prodialog.Dismiss();
                    });
                    thread.Start();
                }
                catch (Exception ex)
                {
                    Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                }

            }
            catch (Exception ex)
            { }
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
            }
        }
        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            try
            {

                // Filters from order_list rather than from the current view, so deleting
                // characters widens the result again.
                order_list_current = Find_From_List(e.NewText, order_list);
                // A new adapter is built on every keystroke, and the total label shows the
                // filtered count.
                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.mc_row_order_info, order_list_current, 1);
                lv_sales_order.Adapter = adapter_listview;
                tv_lb_pending_status.Text = "Total : " + order_list_current.Count.ToString();


            }
            catch
            { }
        }
        public void Load_Report_Info()
        {
            // The invoice challan report set. Rows are opened with the file name taken from this
            // list.
            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info((int)MyEnum.OrderReport.invoice_challan);
            LT_Load_Spinner O_LT_Load_Spinner = new LT_Load_Spinner();
            O_LT_Load_Spinner.Load_Report_Information(this, spinner_rpt_type, list_report_type);
        }
        public int Get_Options()
        {
            MyCommon_BLL O_Common_BLL = new MyCommon_BLL();
            // Converts the code of the selected status entry to an integer through
            // Convert_Integer_Value.
            return O_Common_BLL.Convert_Integer_Value(list_order_status[spinner_status.SelectedItemPosition]._Code);
        }
        private async void Populate_ListView()
        {
            BO.Sales_BO bo = new BO.Sales_BO();
            bo._c_code = _me._cc;
            bo._User_Id = _me._uid;
            // Dates are parsed from the field text and reformatted to yyyy-MM-dd before sending; a
            // field that cannot be parsed throws here.
            bo._From_Date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
            bo._To_Date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
            // A to date earlier than the from date shows a message and returns before any spinner
            // is read or any request is made.
            if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                return;
            }
            // Each filter code is read by spinner position from its cascade list; the territory
            // code goes into _sub_loc_id.
            bo._cid = list_customer[spinner_customer.SelectedItemPosition]._Code;
            bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
            bo._loc_id = list_location[spinner_location.SelectedItemPosition]._Code;
            bo._status_code = list_order_status[spinner_status.SelectedItemPosition]._Code;
            bo._sub_loc_id = list_territory[spinner_territory.SelectedItemPosition]._Code;
            bo._op = 11;

            // Show Progress Dialog
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                // The dialog is shown on the UI thread before the worker starts, and the worker
                // dismisses it when it finishes.
                prodialog.Show();
                var thread = new Thread(() =>
                {
                    try
                    {
                        order_list = new LT_WebService_Access().Get_Sales_Order_Customer(bo);
                        // Both fields now refer to the same list, so the search box starts from
                        // the full result.
                        order_list_current = order_list;

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                adapter_listview = new OR_Adapter_Sales_Order(this, Resource.Layout.mc_row_order_info, order_list, 2);
                                lv_sales_order.Adapter = adapter_listview;
                                // An empty result shows a toast and keeps the search box hidden;
                                // any other result makes the search box visible.
                                if (order_list.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }
                                if (order_list.Count == 0)
                                {
                                    sv_search_list.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    sv_search_list.Visibility = ViewStates.Visible;
                                }
                                tv_lb_pending_status.Text = "Total : " + order_list.Count.ToString();

                                // Passes the screen height in density-independent units: for
                                // example, 1920 pixels at density 3.0 gives 640.
                                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_sales_order, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                                lv_sales_order.NestedScrollingEnabled = true;
                            }
                            catch (Exception ex)
                            { }
                        });
                    }
                    catch (Exception ex)
                    { }

                    // Reached whether or not the fetch threw, since the catch above swallows the
                    // error.
                    prodialog.Dismiss();
                });
                thread.Start();
            }
            catch
            { }
        }
        private List<BO.Sales_Order_View_BO> Find_From_List(string text, List<BO.Sales_Order_View_BO> pending_list)
        {

            List<BO.Sales_Order_View_BO> search_list = new List<BO.Sales_Order_View_BO>();
            try
            {

                // A null or empty query returns the input list itself, not a copy.
                if (text != null && text.Length > 0)
                {
                    foreach (BO.Sales_Order_View_BO bo in pending_list)
                    {
                        if (bo != null)
                        {
                            text = text.ToLower();
                            // Matches case-insensitively against the customer name and sid joined
                            // with no separator. For a name "ABC Store" and sid "SO12", the
                            // searched text is "abc storeso12", so "so1" matches and so does
                            // "reso", which spans both parts.
                            if ((bo._cnm + bo._sid).ToLower().Contains(text))
                            {
                                search_list.Add(bo);
                            }
                        }
                    }
                    return search_list;
                }
                else
                {
                    return pending_list;
                }
            }
            catch (Exception ex)
            { }
            finally
            { }
            // Reached only when the loop throws; in that case the unfiltered list is returned.
            return pending_list;
        }
        private void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Each cascade level reloads the one below it: location reloads territories, territory
            // reloads officers, and officer reloads customers.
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
        private void Load_Territory()
        {
            try
            {
                string loc_id = "0";
                // The selected location's code decides which territories are fetched.
                loc_id = list_location[spinner_location.SelectedItemPosition]._Code;

                list_territory = new MyCommon_BLL().Get_Territory_Under_Location(loc_id);
                // The territory list is passed through Master_Object_With_All before binding, and
                // that returned list is what later lookups index by spinner position.
                list_territory = new MyCommon_BLL().Master_Object_With_All(list_territory);

                LT_Load_Spinner O_LT_Load_Spinner = new LT_Load_Spinner();
                O_LT_Load_Spinner.LT_Load_Common_Spinner(this, spinner_territory, list_territory);

                // Load_Officer is called directly here. The territory spinner's ItemSelected
                // handler can call it again once the new adapter reports its selection.
                Load_Officer();
            }
            catch (Exception e)
            {

            }
        }
        private void Load_Officer()
        {
            try
            {
                string loc_id = "0", terr_id = "0";
                loc_id = list_location[spinner_location.SelectedItemPosition]._Code;
                terr_id = list_territory[spinner_territory.SelectedItemPosition]._Code;

                // Officers are narrowed by both the selected location code and the selected
                // territory code.
                list_officer = new MyCommon_BLL().Get_Officer_Under_Location_Territory(loc_id, terr_id);
                list_officer = new MyCommon_BLL().Master_Object_With_All(list_officer);

                LT_Load_Spinner O_LT_Load_Spinner = new LT_Load_Spinner();
                O_LT_Load_Spinner.LT_Load_Common_Spinner(this, spinner_officer, list_officer);

                Load_Customer();
            }
            catch (Exception e)
            {

            }
        }
        private void Load_Customer()
        {
            try
            {
                string loc_id = "0", terr_id = "0", officer_id = "0";
                loc_id = list_location[spinner_location.SelectedItemPosition]._Code;
                terr_id = list_territory[spinner_territory.SelectedItemPosition]._Code;
                officer_id = list_officer[spinner_officer.SelectedItemPosition]._Code;

                // Customers are narrowed by location, territory and officer together. If a lookup
                // or the fetch throws, the catch leaves the customer spinner as it was.
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Territory_Officer_Active(loc_id, terr_id, officer_id);
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);

                LT_Load_Spinner O_LT_Load_Spinner = new LT_Load_Spinner();
                O_LT_Load_Spinner.LT_Load_Common_Spinner(this, spinner_customer, list_customer);
            }
            catch (Exception e)
            {

            }
        }
        #endregion
    }
}
