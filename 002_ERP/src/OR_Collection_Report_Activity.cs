/*
 * Shows a collection report screen where the user filters by date range, sales location,
 * territory, officer, customer, payment mode, report type and format, then fetches the report and
 * passes its bytes to a viewer. The location, territory and officer spinners form a cascade: a new
 * location reloads territories, which reloads officers, which reloads customers, each list
 * narrowed by the selections above it. Option tells the shared date-picker callback which label to
 * update. The show button builds a Collection_BO from the current selections, checks the date
 * range, and requests the report on a worker thread while a progress dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Threading;
using BO;
using AndroidX.AppCompat.App;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Collection_Report_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        TextView tv_fr_date, tv_to_date;
        DateTime date;
        DatePickerFragment dialog;
        /// <summary>
        /// Option is 1 for the from-date picker and 2 for the to-date picker; any other value makes
        /// UpdateDisplay set both dates.
        /// </summary>
        int Option = 0;

        Button btn_show;
        Spinner spinner_location, spinner_territory, spinner_officer, spinner_customer, spinner_pay_mode, spinner_rpt_format, spinner_rpt_type;
        /// <summary>
        /// Holds the logged-in user's record. FindViews replaces this placeholder, and its company
        /// code, user id and login date are used in the request and as default dates.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();

        Boolean IsInitial = true;
        /// <summary>
        /// FindViews must run first, because HandleEvents attaches handlers to the spinners it
        /// assigns and Initial_View reads _me.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Collection_Rpt_Layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            // Loaded before Initial_View copies _login_date into the date labels.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.action_lb_title).Text = "Collection Report";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_status_name);

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_pop4_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_pop4_to_date);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_pop4_location);
            spinner_territory = FindViewById<Spinner>(Resource.Id.spinner_pop4_territory);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_pop4_officer);
            spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_pop4_customer);
            spinner_pay_mode = FindViewById<Spinner>(Resource.Id.spinner_pop4_payment_mode);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_pop4_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_pop4_rpt_type);

            btn_show = FindViewById<Button>(Resource.Id.btn_pop4_show_rpt);
            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_order_status);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);

            FindViewById<RelativeLayout>(Resource.Id.layout_for_remove_foucs).RequestFocus();

            // The bottom colour is applied only when a theme row has a non-empty app name.
            // Exceptions, including a colour string ParseColor rejects, are swallowed so the
            // screen still opens.
            try
            {
                DataBase dataBase = new DataBase();
                Theme_BO bo = dataBase.Theme_BO_Select();

                if (bo != null)
                {
                    if (bo._app_name != "")
                    {
                        FindViewById<LinearLayout>(Resource.Id.button_holder).SetBackgroundColor(Android.Graphics.Color.ParseColor(bo._bottom_color));
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Each list backs the spinner with the matching name. Btn_show_Click and the Load_ methods
        /// index these lists by SelectedItemPosition, so each list and its spinner's items must
        /// stay in the same order. list_territory and list_customer are filled only by the cascade,
        /// not by Initial_List.
        /// </summary>
        List<BO.Master_BO> list_location, list_territory, list_officer, list_customer, list_pay_mode, list_report_type, list_retailer;
        SpinnerAdapterCommon adapter;
        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_lb_pending_status;
        #region ==================== Initial View ====================
        private void Initial_View()
        {
            try
            {
                // Sets list_report_type before the show button indexes it.
                Load_Report_Info();

                // Must precede Load_User, which is given list_officer.
                Initial_List();
                new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
                new LT_Load_Spinner().LT_Load_Collection_Mode_With_All(this, spinner_pay_mode);
                new LT_Load_Spinner().Load_User(this, spinner_officer, list_officer);
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);

                // Both dates start at the login date, giving a one-day range.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception ex)
            {

            }
        }
        private void Initial_List()
        {
            list_pay_mode = new TempDatabase_Update().Get_CollectionMode_List_With_All();
            list_location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
        }
        #endregion ==================== Initial View ====================

        #region ==================== Handle Events ====================
        private void HandleEvents()
        {
            try
            {
                // These handlers are attached before Initial_View fills the spinners, so the
                // cascade handlers are already in place when the location spinner gets its items.
                spinner_location.ItemSelected += spinner_location_ItemSelected;
                spinner_territory.ItemSelected += spinner_territory_ItemSelected;
                spinner_officer.ItemSelected += spinner_officer_ItemSelected;


                tv_fr_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_fr_date, 1);
                };
                tv_to_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_to_date, 2);
                };

                btn_show.Click += Btn_show_Click;
                lv_sales_order.FastScrollEnabled = true;
            }
            catch (Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty label opens the picker at today. Otherwise the label text is parsed, and
            // yyyy-MM-dd text written by UpdateDisplay reopens the picker on the same day.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, System.Convert.ToDateTime(tv_control.Text), this);
            }

            Option = local_option;

            dialog.Show(FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based: choosing December gives monthOfYear 11, so month
            // 12 here.
            DateTime date_from_picker = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(date_from_picker);
        }
        private void UpdateDisplay(DateTime selectedDate)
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
        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                Result_BO sbo = new Result_BO();
                Report_BO rbo = new Report_BO();
                Collection_BO bo = new Collection_BO();
                // Reading the selections can throw, for example on unparsable date text, or when a
                // list the cascade has not filled yet is indexed. throw; rethrows the same
                // exception to the outer catch, which shows its message as a toast.
                try
                {
                    bo._c_code = _me._cc;
                    bo._uid = _me._uid;
                    bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                    bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                    // The check runs before the spinner lookups, so an invalid range shows only
                    // the message and returns without reaching the progress dialog.
                    if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
                    {
                        new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                        return;
                    }
                    // Location, territory, customer, officer and payment mode codes come from the
                    // lists at the spinners' current positions, so every filter must have a
                    // selection.
                    bo._l_id = list_location[spinner_location.SelectedItemPosition]._Code;
                    bo._sub_lid = list_territory[spinner_territory.SelectedItemPosition]._Code;
                    bo._cid = list_customer[spinner_customer.SelectedItemPosition]._Code;
                    bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                    bo._cm_id = list_pay_mode[spinner_pay_mode.SelectedItemPosition]._Code;
                    bo._rpt_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                    bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;

                    // _cs_id and _op are fixed values sent with every request from this screen.
                    bo._cs_id = "2";
                    bo._op = 2;
                }
                catch (Exception ex)
                {
                    throw;
                }

                ProgressDialog dialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                dialog.Show();

                // The request and viewer run on a new thread so the UI stays responsive, and
                // toasts are posted back with RunOnUiThread. The progress dialog is dismissed
                // after both the success path and the catch.
                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Collection_Info_Customer(bo);
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);
                        if (sbo._Result == false)
                        {
                            // Copied to a local so the lambda posted to the UI thread captures
                            // only the string.
                            string message = sbo._Message;
                            RunOnUiThread(() => Toast.MakeText(this, message, ToastLength.Long).Show());
                        }
                    }
                    catch (Exception ex)
                    {
                        RunOnUiThread(() => Toast.MakeText(this, ex.Message, ToastLength.Long).Show());
                    }
                    dialog.Dismiss();
                })).Start();
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
        }
        #endregion ==================== Handle Events ====================

        
        #region ==================== Load_Report ====================
        public void Load_Report_Info()
        {
            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info((int)MyEnum.OrderReport.collection_report);
            new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
        }
        #endregion ==================== Load_Report ====================

        #region ==================== Load_Officer_With_Cover_Location_Territory ====================
        /// <summary>
        /// A location change restarts the whole cascade, because Load_Territory ends by calling
        /// Load_Officer, and Load_Officer ends by calling Load_Customer.
        /// </summary>
        private void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Territory();
        }
        /// <summary>
        /// Reloads officers and, through Load_Officer, customers.
        /// </summary>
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
                // The "0" default is overwritten at once. If any lookup throws, the empty catch
                // leaves the territory list and spinner as they were and skips the officer reload.
                String location = "0";
                location = list_location[spinner_location.SelectedItemPosition]._Code;
                list_territory = new MyCommon_BLL().Get_Territory_Under_Location(location);
                // The territory list goes through Master_Object_With_All before binding, and that
                // returned list is the one kept for later index lookups.
                list_territory = new MyCommon_BLL().Master_Object_With_All(list_territory);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_territory, list_territory);
                // Officers depend on the territory, so they are reloaded using whichever territory
                // is selected after rebinding.
                Load_Officer();
            }
            catch (Exception ex)
            {

            }
        }
        private void Load_Officer()
        {
            try
            {
                String location = "0";
                String territory = "0";
                location = list_location[spinner_location.SelectedItemPosition]._Code;
                // Needs list_territory from Load_Territory. Until it is filled, this throws and
                // the empty catch leaves officers and customers unchanged.
                territory = list_territory[spinner_territory.SelectedItemPosition]._Code;
                list_officer = new MyCommon_BLL().Get_Officer_Under_Location_Territory(location, territory);
                // This replaces the list_officer that Initial_List loaded, so from here on the
                // officer spinner and Btn_show_Click both use the filtered list.
                list_officer = new MyCommon_BLL().Master_Object_With_All(list_officer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, list_officer);
                Load_Customer();
            }
            catch (Exception ex)
            {

            }
        }
        private void Load_Customer()
        {
            try
            {
                String location = "0";
                String territory = "0";
                String officer = "0";
                location = list_location[spinner_location.SelectedItemPosition]._Code;
                territory = list_territory[spinner_territory.SelectedItemPosition]._Code;
                officer = list_officer[spinner_officer.SelectedItemPosition]._Code
                    ;
                // Customers are narrowed by all three codes, and the result is passed through
                // Master_Object_With_All like the other lists. This is the last step of the
                // cascade.
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Territory_Officer_Active(location, territory, officer);
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_customer, list_customer);
            }
            catch (Exception ex)
            {

            }
        }
        #endregion ==================== Load_Officer_With_Cover_Location_Territory ====================
    }
}
