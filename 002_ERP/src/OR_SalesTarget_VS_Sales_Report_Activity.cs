/*
 * Builds the target-versus-sales report screen. The user picks a date range, sales location,
 * officer, report type and output format, and a background thread asks the web service for the
 * report file and opens it. OnCreate binds the views and applies the stored theme, wires the
 * events, and then fills the dates and spinners, so the handlers are in place before the location
 * spinner is first populated. A location change reloads the officer spinner and list_officer
 * together, because Btn_show_Click reads codes by selected position. Both date fields share one
 * picker dialog, and the Option field records which field it writes to.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Because orientation and screen-size changes are declared as handled, Android does not
    /// recreate the activity on rotation, so the chosen filters and loaded lists stay in place.
    /// </summary>
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_SalesTarget_VS_Sales_Report_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        //create global variable        
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        TextView tv_fr_date, tv_to_date;
        DateTime date;        
        DatePickerFragment dialog;
        /// <summary>
        /// ShowDatePickerDialog sets this to 1 for the from field or 2 for the to field before
        /// showing the shared dialog, and UpdateDisplay reads it when a date comes back.
        /// </summary>
        int Option;

        Button btn_show;

        Spinner spinner_location, spinner_officer, spinner_rpt_format, spinner_rpt_type;        
        /// <summary>
        /// Each list must keep the same order as its spinner's items, since a selection becomes a
        /// code by indexing the list with SelectedItemPosition.
        /// </summary>
        List<Master_BO> list_location;
        List<Master_BO> list_officer;
        List<Master_BO> list_report_type;        
        List<Master_BO> list_retailer;

        SpinnerAdapterCommon adapter;

        List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();
        ListView lv_sales_order;
        SearchView sv_search_list;
        bool IsInitial = true;
        TextView tv_lb_pending_status;
        OR_Adapter_Sales_Order adapter_listview;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.OR_SalesTarget_VS_Sales_Report);
            FindViews();

            // Events are attached before Initial_View fills the spinners, so populating the
            // location spinner can raise ItemSelected and load officers for the first selected
            // location.
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            // Replaces the default object with the logged-in user's row from the local database,
            // which supplies the company code, user id and default login date used later.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.iinv_headertext).Text = "Target VS Sales Report";

            //main page
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_invoice_pending_status);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_invr_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_invr_to_date);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_invroice_location);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_invr_officer);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_invr_report_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_invr_report_type);
            btn_show = FindViewById<Button>(Resource.Id.btn_invr_show);

            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_invoice_status);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_outlet_or);


            FindViewById<RelativeLayout>(Resource.Id.rlt_root_layout).RequestFocus();
            // The theme colour is applied only when a theme row exists with a non-empty app name;
            // any failure, such as a colour string Color.ParseColor cannot read, leaves the
            // default background.
            try
            {
                DataBase db = new DataBase();
                BO.Theme_BO boo = db.Theme_BO_Select();
                if (boo !=null && (boo._app_name != ""))
                {
                    FindViewById<LinearLayout>(Resource.Id.llt_bottom_main_menu).SetBackgroundColor(Color.ParseColor(boo._bottom_color));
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
                // Both dates start at the user's login date, so an untouched screen asks for a
                // single day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
                
                Load_Report_Info();

                Initial_List();
                // The location spinner is filled by its own loader, while list_location comes from
                // Get_SalesLocation_List_With_All in Initial_List, so both must give the same
                // order for Load_Officer to pick the right code.
                new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
                new LT_Load_Spinner().Load_User(this, spinner_officer, new TempDatabase_Update().Get_Officer_List_With_All());
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);


            }
            catch (Exception ex)
            {
            }
        }

        private void Initial_List()
        {
            list_location = new TempDatabase_Update().Get_SalesLocation_List_With_All();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
        }
        private void HandleEvents()
        {
            try
            {
                tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };
                btn_show.Click += Btn_show_Click;
                spinner_location.ItemSelected += spinner_location_ItemSelected;                

            }
            catch (Exception ex)
            {
            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today; otherwise the field's text is parsed,
            // which throws if it is not a readable date.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based, so monthOfYear 0 becomes month 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            // Any Option other than 1 or 2 writes the date to both fields; the yyyy-MM-dd text is
            // what Btn_show_Click parses back.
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
                Sales_Target_BO bo = new Sales_Target_BO();

                bo._c_code = _me._cc;
                bo._user_id = _me._uid;                
                // Parsing and reformatting normalises the shown text; text that cannot be parsed
                // throws here, and the outer catch shows the message as a toast.
                bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                
                
                
                                            


                // The range check runs before any list lookup or network call, so an inverted
                // range stops with only an information message.
                if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }
                

                bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
               
                bo._rpt_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                // The format code comes from a fresh Get_Report_Format_List call indexed by
                // spinner position, which relies on that list having the order Load_Report_Format
                // displayed.
                bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                bo._op = 1;// Only Do For Load a Data

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // The web request and report opening run off the UI thread; toasts go back through
                // RunOnUiThread, and the progress dialog is dismissed after success or an
                // exception alike.
                new System.Threading.Thread(async () =>
                {
                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_SalesTarget_VS_Sales(bo);
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);
                        // Show_Report reports failure through _Result rather than by throwing, so
                        // its message is shown as a toast.
                        if (sbo._Result==false)
                        {
                            this.RunOnUiThread(() => { Toast.MakeText(this, sbo._Message, ToastLength.Long).Show(); });
                        }


                    }
                    catch (Exception ex)
                    {
                        this.RunOnUiThread(() => { Toast.MakeText(this, ex.Message, ToastLength.Long).Show(); });
                    }
                    prodialog.Dismiss();
                }).Start();
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
        }        


        private void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Officer();
        }
        public void Load_Report_Info()
        {

            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info((int)MyEnum.OrderReport.target_vs_sales);
            new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);

        }
        
        private void Load_Officer()
        {            
            // Stays "0" when the location list or selection cannot be read, so officers are still
            // requested with that code instead of the reload stopping.
            string location_id = "0";
          
            try { location_id = list_location[spinner_location.SelectedItemPosition]._Code; }
            catch (Exception ex) { }
            

            try
            {
                // list_officer is replaced along with the spinner contents, so Btn_show_Click
                // indexes the same list the user sees.
                list_officer = new MyCommon_BLL().Get_Officer_Under_Location(location_id);
                list_officer = new MyCommon_BLL().Master_Object_With_All(list_officer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, list_officer);


            }
            catch (Exception ex)
            {
            }
        }
    }
}
