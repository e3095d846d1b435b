/*
 * Builds a sales order report from a set of filters and hands the returned file to a report
 * viewer. The location, territory, officer and customer spinners cascade: each selection reloads
 * the lists below it through MyCommon_BLL. Chosen codes are read by spinner position from the list
 * field that fills each spinner. Both date fields use one date picker, and the shared Option field
 * tells OnDateSet which field to set. The show button checks the date range, packs every filter
 * into a Sales_BO with operation code 3, and then fetches and opens the report on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using static Android.App.DatePickerDialog;

namespace ERP
{
    [Activity(Label = "Sales Order Status", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_SalesOrder_Report_Activity : Activity, IOnDateSetListener
    {
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        DateTime date;
        DatePickerFragment dialog;
        /// <summary>
        /// Records which date field opened the picker: 1 for the from date, 2 for the to date; any
        /// other value makes UpdateDisplay set both.
        /// </summary>
        int Option;
        TextView tv_fr_date, tv_to_date;
        Button btn_show;
        Spinner spinner_location, spinner_territory, spinner_officer, spinner_customer, spinner_status, spinner_rpt_format, spinner_rpt_type;

        /// <summary>
        /// Each list must stay in the same order as the spinner it fills, because selections are
        /// read back as list[SelectedItemPosition]; replacing a list without rebinding its spinner
        /// would misread the selection.
        /// </summary>
        List<BO.Master_BO> list_location = new List<BO.Master_BO>();
        List<BO.Master_BO> list_territory = new List<BO.Master_BO>();
        List<BO.Master_BO> list_officer = new List<BO.Master_BO>();
        List<BO.Master_BO> list_customer = new List<BO.Master_BO>();
        List<BO.Master_BO> list_order_status = new List<BO.Master_BO>();
        List<BO.Master_BO> list_report_type = new List<BO.Master_BO>();
        List<BO.Master_BO> list_retailer = new List<BO.Master_BO>();
        SpinnerAdapterCommon adapter;

        List<BO.Sales_Order_View_BO> order_list = new List<BO.Sales_Order_View_BO>();
        List<BO.Sales_Order_View_BO> order_list_current = new List<BO.Sales_Order_View_BO>();
        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_lb_pending_status;
        bool IsInitial = true;
        OR_Adapter_Sales_Order adapter_listview;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_SalesOrder_Report);
            FindViews();
            HandleEvents();
            // Initial_View runs after HandleEvents, so the spinners it binds already have their
            // selection handlers attached.
            Initial_View();
        }


        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_page_title).Text = "Order Report";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_pending_status);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_territory = FindViewById<Spinner>(Resource.Id.spinner_territory);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_customer);
            spinner_status = FindViewById<Spinner>(Resource.Id.spinner_status);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);
            btn_show = FindViewById<Button>(Resource.Id.btn_approve);
            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_sales_order);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);
            FindViewById<RelativeLayout>(Resource.Id.MainLayout).RequestFocus();

            try
            {
                DataBase _db = new DataBase();
                BO.Theme_BO _tbo = _db.Theme_BO_Select();
                if (_tbo != null && _tbo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.bottom_icon).SetBackgroundColor(Android.Graphics.Color.ParseColor(_tbo._bottom_color));
                }
            }
            catch (Exception ex)
            {

            }
        }

        

        private void Initial_View()
        {
            try
            {
                Load_Report_Info();
                // Initial_List must fill the location, status and officer lists before the
                // spinners below are bound to them.
                Initial_List();
                try
                {
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_location, list_location);
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, list_officer);
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_status, list_order_status);
                    // list_territory is still empty here, so the territory lookup inside
                    // Load_Customer throws and is caught there; the customer list is filled once a
                    // location selection runs Load_Territory.
                    Load_Customer();
                }
                catch (Exception ex)
                {

                }
                
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);

                // Both dates default to the user's login date, so a report can run without opening
                // the picker; that text must be a date DateTime.Parse accepts.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;


            }
            catch (Exception ex)
            {

            }
        }

        private void Initial_List()
        {
            list_location = new TempDatabase_Update().Get_Location_List_With_All();
            list_order_status = new TempDatabase_Update().Get_Order_Status_List_With_All();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
        }

        private void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date,1); };
                tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };
                spinner_location.ItemSelected += spinner_location_ItemSelected;
                spinner_territory.ItemSelected += spinner_territory_ItemSelected;
                spinner_officer.ItemSelected += spinner_officer_ItemSelected;
                btn_show.Click += Btn_show_Click;
                lv_sales_order.FastScrollEnabled = true;
            }
            catch (Exception ex)
            {

            }
        }


        private void ShowDatePickerDialog(TextView tv_control,int local_option)
        {
            // An empty field opens the picker on today; otherwise it opens on the date already
            // shown, which Convert.ToDateTime must be able to parse.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }

            // Set before the dialog is shown, because OnDateSet receives no reference to the field
            // and uses Option to decide where to write.
            Option = local_option;
            dialog.Show(FragmentManager, null);

        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {

            // The picker's month is zero-based, hence the +1: monthOfYear 0 becomes DateTime month
            // 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);

        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                // The yyyy-MM-dd text is shown here and parsed again later by Btn_show_Click and
                // ShowDatePickerDialog.
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }else if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }

           
        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                BO.Result_BO sbo = new BO.Result_BO();
                BO.Report_BO rbo = new BO.Report_BO();
                BO.Sales_BO bo = new BO.Sales_BO();
                bo._c_code = _me._cc;
                bo._User_Id = _me._uid;
                // A date text that cannot be parsed throws here, and the outer catch shows the
                // error as a toast.
                bo._From_Date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._To_Date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");

                // The range check runs before any spinner lookup or network call; a failed check
                // shows a message and sends nothing.
                if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }

                // Each filter code is read by spinner position from the list behind that spinner.
                // An empty list or a position of -1 throws, and the outer catch shows the error.
                bo._cid = list_customer[spinner_customer.SelectedItemPosition]._Code;
                bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                bo._loc_id = list_location[spinner_location.SelectedItemPosition]._Code;
                bo._sub_loc_id = list_territory[spinner_territory.SelectedItemPosition]._Code;
                bo._Report_File_Name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                // The format code is taken by position from a freshly fetched format list, so that
                // list must be in the same order as the format spinner's items.
                bo._Report_Format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                bo._status_code = list_order_status[spinner_status.SelectedItemPosition]._Code;
                bo._op = 3; // operation;



                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // The report fetch and Show_Report run on a new thread. A false _Result or any
                // exception is shown as a toast posted to the UI thread, and the progress dialog
                // is dismissed in every case.
                new Thread(new ThreadStart(async () =>
                {
                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Sales_Order_Info_Customer(bo);
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._Report_Format, this);
                        for (int i = 0; i < 1; i++)
                        {
                            await Task.Delay(2);
                        }
                        if (sbo._Result == false)
                        {
                            RunOnUiThread(() => Toast.MakeText(this, sbo._Message, ToastLength.Long).Show());
                        }
                    }
                    catch (Exception ex)
                    {
                        RunOnUiThread(() => Toast.MakeText(this, ex.Message, ToastLength.Long).Show());
                    }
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
            // The report types fetched for the sales order group fill the type spinner; the
            // _Name_One of the selected entry later becomes the report file name.
            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info((int)MyEnum.OrderReport.sales_order);
            new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
        }

        private void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // A location change rebuilds the territory, officer and customer lists in turn,
            // through the calls chained in Load_Territory and Load_Officer.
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
                string _location_code = "0";


                // A failed lookup is swallowed, and any spinner not yet reached keeps its previous
                // list.
                _location_code = list_location[spinner_location.SelectedItemPosition]._Code;
                list_territory = new MyCommon_BLL().Get_Territory_Under_Location(_location_code);
                list_territory = new MyCommon_BLL().Master_Object_With_All(list_territory);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_territory, list_territory);
                // Load_Officer is called directly, so the officer and customer lists follow the
                // new territories even if no territory selection event fires.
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
                string _location_code = "0";
                string _territory_code = "0";


                _location_code = list_location[spinner_location.SelectedItemPosition]._Code;
                _territory_code = list_territory[spinner_territory.SelectedItemPosition]._Code;
                // Officers are narrowed by the selected location and territory codes, and the
                // result then goes through Master_Object_With_All before binding.
                list_officer = new MyCommon_BLL().Get_Officer_Under_Location_Territory(_location_code, _territory_code); ;
                list_officer = new MyCommon_BLL().Master_Object_With_All(list_officer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, list_officer);

                // Chained so the customer list always reflects the officer list just bound.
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
                string _area_code = "0";
                string _territory_code = "0";
                string _off_code = "0";

                _area_code = list_location[spinner_location.SelectedItemPosition]._Code;
                _territory_code = list_territory[spinner_territory.SelectedItemPosition]._Code;
                _off_code = list_officer[spinner_officer.SelectedItemPosition]._Code;
                // Customers are narrowed by all three selected codes, so this call depends on the
                // location, territory and officer lists matching their spinners.
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Territory_Officer_Active(_area_code, _territory_code, _off_code); ;
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_customer, list_customer);
            }
            catch (Exception ex)
            {

            }
        }
    }


}
