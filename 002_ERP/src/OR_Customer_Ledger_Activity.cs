/*
 * Builds a customer ledger report request from a date range and cascading location, territory,
 * officer and customer choices, then passes the returned file bytes to a report viewer helper.
 * Each Master_BO list is bound to its spinner through LT_Load_Spinner, and Btn_show_Click reads
 * the codes from these lists by each spinner's SelectedItemPosition. Picking a location reloads
 * the territories, which reloads the officers, which reloads the customers; each step calls the
 * next, so the downstream spinners follow the upstream choice. The report request runs on a worker
 * thread behind a progress dialog, and failures are shown as toasts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using System.Linq;

namespace ERP
{
    [Activity(Label = "Sales Order Status",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Customer_Ledger_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Private Variable and Control Variable

        /// <summary>
        /// Replaced in FindViews by the record from the local database; it supplies _cc, _uid and
        /// the login date used for both date fields.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();

        bool IsInitial = true;

        TextView tv_fr_date, tv_to_date;
        DateTime date;

        DatePickerFragment dialog;
        /// <summary>
        /// Tells UpdateDisplay which field the open picker writes: 1 the from date, 2 the to date,
        /// and any other value writes both.
        /// </summary>
        int Option;
        Button btn_show;
        Spinner spinner_location, spinner_territory, spinner_officer, spinner_customer, spinner_rpt_format, spinner_rpt_type;

        /// <summary>
        /// Each list must be the one last bound to its spinner, because selections are read back by
        /// position; for example, location position 2 means list_location[2]._Code.
        /// </summary>
        List<Master_BO> list_location = new List<Master_BO>();
        List<Master_BO> list_territory = new List<Master_BO>();
        List<Master_BO> list_officer = new List<Master_BO>();
        List<Master_BO> list_customer = new List<Master_BO>();
        List<Master_BO> list_report_type = new List<Master_BO>();
        List<Master_BO> list_retailer = new List<Master_BO>();
        SpinnerAdapterCommon adapter;

        ListView lv_sales_order;
        SearchView sv_search_list;

        TextView tv_lb_pending_status;

        #endregion

        #region Constructor

        /// <summary>
        /// FindViews must assign the controls before HandleEvents subscribes to them and
        /// Initial_View loads the spinners.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Customer_Ledger_Activity_Layout);

            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            TextView tv_caption = FindViewById<TextView>(Resource.Id.tv_caption);
            tv_caption.Text = "Customer Ledger";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_territory = FindViewById<Spinner>(Resource.Id.spinner_territory);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_customer);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);

            btn_show = FindViewById<Button>(Resource.Id.btn_show);

            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);

            RelativeLayout main_layout = FindViewById<RelativeLayout>(Resource.Id.main_layout);

            // Request focus for main layout
            main_layout.RequestFocus();
            try
            {
                DataBase _dbc = new DataBase();
                Theme_BO tbo = _dbc.Theme_BO_Select();

                if (tbo != null && tbo._app_name != "")
                {
                    LinearLayout pendinglist_layout = FindViewById<LinearLayout>(Resource.Id.pendinglist_layout);
                    pendinglist_layout.SetBackgroundColor(Android.Graphics.Color.ParseColor(tbo._bottom_color));
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The order matters: the report types are loaded first, and Initial_List must fill the
        /// location and officer lists before they are bound; the dates are set last.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                Load_Report_Info();
                Initial_List();

                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);

                try
                {
                    // Binding the location spinner lets its ItemSelected handler start the
                    // territory, officer and customer chain.
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_location, list_location);
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, list_officer);
                    // Runs while list_territory may still be empty; any index error stays inside
                    // Load_Customer's own catch.
                    Load_Customer();

                }
                catch (Exception ex) { }

                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;

            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Gives the location and officer spinners their first lists; Load_Officer later replaces
        /// list_officer with one filtered by location and territory.
        /// </summary>
        private void Initial_List()
        {
            TempDatabase_Update _dbu = new TempDatabase_Update();

            list_location = _dbu.Get_Location_List_With_All();
            list_officer = _dbu.Get_Officer_List_With_All();
        }

        private void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += (a, b) => { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += (a, b) => { ShowDatePickerDialog(tv_to_date, 2); };

                // Only these three spinners have handlers; changing the customer, report type or
                // format does nothing until Show is pressed.
                spinner_location.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_location_ItemSelected);
                spinner_territory.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_territory_ItemSelected);
                spinner_officer.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_officer_ItemSelected);

                btn_show.Click += Btn_show_Click;

                lv_sales_order.FastScrollEnabled = true;
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Opens the picker on the field's current date, or today if the field is empty;
        /// Convert.ToDateTime throws on text that is not a date, and this method has no catch.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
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

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's months start at zero, so 1 is added; for example, monthOfYear 11
            // becomes December.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                // Written as yyyy-MM-dd so that DateTime.Parse in Btn_show_Click reads it back.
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

        /// <summary>
        /// Builds the request on the UI thread, then sends it and opens the report on a worker
        /// thread; problems at either stage end up in a toast.
        /// </summary>
        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                Result_BO sbo = new Result_BO();
                Report_BO rbo = new Report_BO();
                Collection_BO bo = new Collection_BO();

                // Any parse or index failure here goes on to the toast below, and no request is
                // sent.
                try
                {
                    bo._c_code = _me._cc;
                    bo._uid = _me._uid;
                    bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                    bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");

                    // A to date earlier than the from date shows a message and returns from the
                    // whole handler before any dialog or thread starts.
                    if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
                    {
                        new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                        return;
                    }

                    // An empty list, or a spinner with nothing selected, throws here, which skips
                    // the request and reaches the outer toast.
                    bo._l_id = list_location[spinner_location.SelectedItemPosition]._Code;
                    bo._sub_lid = list_territory[spinner_territory.SelectedItemPosition]._Code;
                    bo._cid = list_customer[spinner_customer.SelectedItemPosition]._Code;
                    bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;

                    bo._rpt_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                    // The format list is read again from TempDatabase_Update and indexed by the
                    // spinner's position, so it must be in the same order as the entries
                    // Load_Report_Format put in the spinner.
                    bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                    bo._op = 1;
                }
                catch (Exception) { throw; }

                // Shown only after the request object is complete, so the early returns above
                // never leave a dialog open.
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();

                // The web call and Show_Report run off the UI thread; each toast is sent back
                // through RunOnUiThread.
                Thread thread = new Thread(async () =>
                {
                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Ledger_Customer(bo);
                        // Show_Report gets the returned bytes, MyStatic_Class._Report_Name, the
                        // chosen format and this activity; a _Result of false sends its _Message
                        // to a toast.
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);

                        if (sbo._Result == false)
                        {
                            RunOnUiThread(() => { Toast.MakeText(this, sbo._Message, ToastLength.Long).Show(); });
                        }

                    }
                    catch (Exception ex) { RunOnUiThread(() => { Toast.MakeText(this, ex.Message, ToastLength.Long).Show(); }); }
                    // Dismiss is reached on both success and failure because the catch above
                    // does not rethrow.
                    prodialog.Dismiss();
                });
                thread.Start();
            }
            catch (Exception ex)
            {
                // Shows errors from building the request, including those rethrown from the inner
                // catch.
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Fetches the report entries for the customer_ledger enum value and binds them to
        /// spinner_rpt_type; if this fails, list_report_type keeps its last value and Show later
        /// reaches the outer catch.
        /// </summary>
        public void Load_Report_Info()
        {
            try
            {
                list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info((int)MyEnum.OrderReport.customer_ledger);
                new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Each handler restarts the chain at its level, so a change only reloads the lists below
        /// it.
        /// </summary>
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
        /// Reloads the territories for the chosen location, passes them through
        /// Master_Object_With_All, binds them, then calls Load_Officer. An exception anywhere stops
        /// the chain silently, so the spinners below keep their older lists.
        /// </summary>
        private void Load_Territory()
        {
            try
            {
                string location_id = "0";

                location_id = list_location[spinner_location.SelectedItemPosition]._Code;

                list_territory = new MyCommon_BLL().Get_Territory_Under_Location(location_id);
                list_territory = new MyCommon_BLL().Master_Object_With_All(list_territory);

                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_territory, list_territory);

                Load_Officer();
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Narrows the officers by both the location and the territory, then goes on to the
        /// customers, so an officer choice always reflects the two spinners above it.
        /// </summary>
        private void Load_Officer()
        {
            try
            {
                string location_id = "0";
                string territory_id = "0";

                location_id = list_location[spinner_location.SelectedItemPosition]._Code;
                territory_id = list_territory[spinner_territory.SelectedItemPosition]._Code;

                list_officer = new MyCommon_BLL().Get_Officer_Under_Location_Territory(location_id, territory_id);
                list_officer = new MyCommon_BLL().Master_Object_With_All(list_officer);

                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, list_officer);

                Load_Customer();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// End of the chain; it is called from Initial_View, from Load_Officer and from the officer
        /// spinner, and it reloads only the customer spinner.
        /// </summary>
        private void Load_Customer()
        {
            try
            {
                string location_id = "0";
                string territory_id = "0";
                string officer_id = "0";

                location_id = list_location[spinner_location.SelectedItemPosition]._Code;
                territory_id = list_territory[spinner_territory.SelectedItemPosition]._Code;
                officer_id = list_officer[spinner_officer.SelectedItemPosition]._Code;

                // Uses all three upstream codes, so the customer list changes whenever the
                // location, territory or officer changes.
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Territory_Officer_Active(location_id, territory_id, officer_id);
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);

                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_customer, list_customer);
            }
            catch (Exception ex) { }
        }
        #endregion
    }
}
