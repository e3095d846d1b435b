/*
 * Builds a customer aging report screen: the user picks a date range, location, territory,
 * officer, customer, aging slot, day count, report type and output format, and the choices are
 * sent to a web service that returns the report file. OnCreate finds the views, attaches handlers
 * and then fills the spinners. Selection changes cascade from location to territory to officer to
 * customer, each step rebuilding the next spinner's list from the current selections above it. The
 * Master_BO lists kept in fields are the ones bound to the spinners, so the show button turns each
 * spinner position back into a code by indexing them. The report request runs on a background
 * thread behind a progress dialog.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Customer_Aging_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        TextView tv_fr_date, tv_to_date;
        DateTime date;
        /// <summary>
        /// dialog and Option are shared between ShowDatePickerDialog and the date-set callback:
        /// Option records which text view the next picked date goes to.
        /// </summary>
        DatePickerFragment dialog;
        int Option;
        private Button btn_show;
        private Spinner spinner_location, spinner_territory, spinner_officer, spinner_customer, spinner_rpt_format;
        private Spinner spinner_rpt_type, spinner_slot;
        /// <summary>
        /// Each list is indexed by its spinner's SelectedItemPosition, so it must stay the exact
        /// list last handed to that spinner; the territory, officer and customer lists are replaced
        /// whenever the cascade reruns.
        /// </summary>
        private List<Master_BO> list_location, list_territory, list_officer, list_customer, list_report_type;
        private List<Master_BO> list_aging_slot;
        private EditText et_days;
        /// <summary>
        /// Replaced in FindViews by the stored user record, whose _cc, _uid and _login_date feed
        /// the report request and the default dates.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        SpinnerAdapterCommon adapter = null;
        private ListView lv_sales_order;
        private SearchView sv_search_list;
        private TextView tv_lb_pending_status;
        List<Sales_Order_View_BO> order_list = new
            List<Sales_Order_View_BO>();
        List<Sales_Order_View_BO> order_list_current = new
            List<Sales_Order_View_BO>();
        bool IsInitial = true;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.Other_Report_Customer_Aging);

            // Get our UI controls from the loaded layout

            FindViews();

            // Handlers are attached before Initial_View fills the spinners, so selection events
            // raised once the spinners are filled run the territory, officer and customer cascade.
            HandleEvents();

            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.txt_page_title).Text = "Customer Aging";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_lb_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            et_days = FindViewById<EditText>(Resource.Id.et_days);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_territory = FindViewById<Spinner>(Resource.Id.spinner_territory);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_customer);
            spinner_slot = FindViewById<Spinner>(Resource.Id.spinner_slot);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);
            btn_show = FindViewById<Button>(Resource.Id.btn_make_order);
            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);

            RelativeLayout rr = FindViewById<RelativeLayout>(Resource.Id.rr);

            rr.RequestFocus();

            try
            {
                DataBase _dblayer = new DataBase();
                Theme_BO _theme = _dblayer.Theme_BO_Select();
                // The footer color comes from the stored theme only when it has a non-empty app
                // name; a missing theme, or a _bottom_color that ParseColor rejects with an
                // exception, leaves the layout's own color.
                if (_theme != null)
                {
                    if (_theme._app_name != "")
                    {
                        LinearLayout ln_footer = FindViewById<LinearLayout>(Resource.Id.ln_footer);
                        ln_footer.SetBackgroundColor(Android.Graphics.Color.ParseColor(_theme._bottom_color));
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void Initial_View()
        {
            try
            {
                Load_Report_Info();
                // The officer list bound just below is the one fetched here; Load_Officer later
                // replaces it with officers under the selected location and territory.
                Initial_List();
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
                try
                {
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_location, this.list_location);
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, this.list_officer);
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_slot, this.list_aging_slot);
                    // Load_Customer reads list_territory, which is set only in Load_Territory, and
                    // swallows any exception in its own catch.
                    Load_Customer();
                }
                catch (Exception)
                {

                }
                // Both dates start as the login date string, which the picker and the show button
                // later parse, so it must be in a form Convert.ToDateTime and DateTime.Parse
                // accept.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception)
            {

            }

        }

        private void Initial_List()
        {
            list_location = new TempDatabase_Update().Get_Location_List_With_All();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
            list_aging_slot = new TempDatabase_Update().Get_Aging_Slot_List();
        }

        private void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += (a, b) => { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += (a, b) => { ShowDatePickerDialog(tv_to_date, 2); };
                spinner_location.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_location_ItemSelected);
                spinner_territory.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_territory_ItemSelected);
                spinner_officer.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_officer_ItemSelected);

                btn_show.Click += Btn_show_Click;
                lv_sales_order.FastScrollEnabled = true;
            }
            catch (Exception)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today; otherwise the field's text is parsed, and
            // text that cannot be parsed throws here.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Set before showing so UpdateDisplay knows which field to fill: 1 is the from date, 2
            // the to date.
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            var selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(selectedDate);

            // Android uses January = 0, February = 1, ..., so we'll convert accordinly:
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            // Any Option other than 1 or 2 writes the picked date to both fields.
            if (Option == 1)
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            else if (Option == 2)
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                Result_BO sbo = new Result_BO();
                Report_BO rbo = new Report_BO();
                Collection_BO bo = new Collection_BO();

                try
                {
                    bo._c_code = _me._cc;
                    bo._uid = _me._uid;
                    // Dates are reparsed and written as yyyy-MM-dd, the same format the picker
                    // puts in the fields.
                    bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                    bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");

                    // The range check returns before any progress dialog or thread is created, so
                    // an invalid range only shows a message.
                    if (!new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)))
                    {
                        new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                        return;
                    }

                    // Each code comes from indexing the field list with the spinner's position, so
                    // the lists must match the spinner order for the right codes to be sent.
                    bo._l_id = list_location[spinner_location.SelectedItemPosition]._Code;
                    bo._sub_lid = list_territory[spinner_territory.SelectedItemPosition]._Code;
                    bo._cid = list_customer[spinner_customer.SelectedItemPosition]._Code;
                    bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                    // The format code is taken from a freshly fetched report format list, which
                    // must have the same order as the entries Load_Report_Format put into the
                    // spinner.
                    bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                    bo._days = new MyCommon_BLL().Convert_Integer_Value(et_days.Text);
                    bo._op = new MyCommon_BLL().Convert_Integer_Value(list_aging_slot[spinner_slot.SelectedItemPosition]._Code);
                    // The file name joins the report type's _Name_One with the slot number: a
                    // _Name_One of "Aging" and an _op of 3 give "Aging3".
                    bo._rpt_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One + bo._op.ToString();

                }
                catch (Exception)
                {
                    // Rethrowing sends any parse or index failure to the outer catch, which shows
                    // its message as a toast.
                    throw;
                }

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);

                prodialog.Show();

                // The web call and report display run on a new thread while the progress dialog is
                // shown; toasts from it are posted back with RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async delegate
                {

                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Aging_Customer(bo);
                        // Show_Report gets the returned bytes, the static report name and the
                        // chosen format; a false _Result shows its _Message.
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);
                        if (!sbo._Result)
                        {
                            RunOnUiThread(() => Toast.MakeText(this, sbo._Message, ToastLength.Long).Show());
                        }
                    }
                    catch (Exception ex)
                    {
                        RunOnUiThread(() => Toast.MakeText(this, ex.Message, ToastLength.Long).Show());
                    }
                    // Reached after success and after a caught failure, so the progress dialog is
                    // closed either way.
                    prodialog.Dismiss();
                })).Start();
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
        }

        public void Load_Report_Info()
        {
            try
            {
                // Only entries for the aging_report kind are loaded; list_report_type backs the
                // report type spinner and supplies the report file name.
                this.list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info((int)MyEnum.OrderReport.aging_report);
                new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, this.list_report_type);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Location reloads territories, territory reloads officers, and officer reloads customers.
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
        /// Rebuilds territories under the selected location, binds them, then calls Load_Officer
        /// directly so officers and customers follow; the territory spinner's own selection event
        /// can run Load_Officer as well.
        /// </summary>
        private void Load_Territory()
        {
            try
            {
                // The "0" defaults are overwritten at once; if indexing throws, the catch skips
                // the rest and the territory spinner keeps its previous list.
                string location_id = "0";
                location_id = list_location[spinner_location.SelectedItemPosition]._Code;
                list_territory = new MyCommon_BLL().Get_Territory_Under_Location(location_id);
                list_territory = new MyCommon_BLL().Master_Object_With_All(list_territory);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_territory, this.list_territory);

                Load_Officer();
            }
            catch (Exception)
            {

            }
        }

        private void Load_Officer()
        {
            try
            {
                string location_id = "0";
                string territory_id = "0";
                location_id = list_location[spinner_location.SelectedItemPosition]._Code;
                territory_id = list_territory[spinner_territory.SelectedItemPosition]._Code;
                // Officers are filtered by both the selected location and territory and passed
                // through Master_Object_With_All before binding; Load_Customer follows so
                // customers match the new officer list.
                list_officer = new MyCommon_BLL().Get_Officer_Under_Location_Territory(location_id, territory_id);
                list_officer = new MyCommon_BLL().Master_Object_With_All(list_officer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, this.list_officer);

                Load_Customer();
            }
            catch (Exception)
            {

            }
        }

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
                // Customers are fetched for the selected location, territory and officer codes;
                // this is the last step of the cascade and calls nothing further.
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Territory_Officer_Active(location_id, territory_id, officer_id);
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_customer, this.list_customer);
            }
            catch (Exception)
            {

            }
        }
    }
}
