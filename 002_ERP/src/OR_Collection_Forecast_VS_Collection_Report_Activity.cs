/*
 * Shows a screen where the user picks a date range, officer, report type and report format, then
 * requests a forecast-versus-collection report and hands the returned file bytes to a viewer.
 * OnCreate runs FindViews, HandleEvents and Initial_View in that order, so the view fields and the
 * logged-in user record exist before events are wired and spinners are filled. Both date labels
 * share one date-picker callback, and the Option field records which label opened the picker.
 * Pressing the show button checks the range, builds a Sales_Target_BO from the selections and
 * fetches the report on a worker thread.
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
    public class OR_Collection_Forecast_VS_Collection_Report_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        TextView tv_fr_date, tv_to_date;
        DateTime date;
        
        DatePickerFragment dialog;
        /// <summary>
        /// Option is 1 while the from-date picker is open and 2 while the to-date picker is open;
        /// any other value makes UpdateDisplay set both dates.
        /// </summary>
        int Option = 0;

        Button btn_show;
        Spinner spinner_location,  spinner_officer,  spinner_rpt_format, spinner_rpt_type;
        /// <summary>
        /// Holds the logged-in user's record. FindViews replaces this empty placeholder, and its
        /// company code, user id and login date feed the report request and the default dates.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();

        List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();

        Boolean IsInitial = true;
        /// <summary>
        /// The order matters: HandleEvents and Initial_View dereference the view fields that
        /// FindViews assigns, and Initial_View reads _me.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Collection_Forecast_VS_Collection_Rpt_Layout);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            // Read first because Initial_View later copies _login_date into both date labels.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.action_lb_title).Text = "Forecast VS Collection Report";
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_lb_status_name);

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_pop4_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_pop4_to_date);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_pop4_location);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_pop4_officer);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_pop4_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_pop4_rpt_type);

            btn_show = FindViewById<Button>(Resource.Id.btn_pop4_show_rpt);
            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_order_status);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_list);

            FindViewById<RelativeLayout>(Resource.Id.layout_for_remove_foucs).RequestFocus();

            // The theme colour is applied only when a theme row exists with a non-empty app name.
            // Any failure, such as a colour string ParseColor rejects, is swallowed so the screen
            // still opens with the layout's own colour.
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
        List<BO.Master_BO> list_location,  list_officer,list_report_type, list_retailer;
        SpinnerAdapterCommon adapter;
        ListView lv_sales_order;
        SearchView sv_search_list;
        TextView tv_lb_pending_status;
        #region ==================== Initial View ====================
        private void Initial_View()
        {
            try
            {
                // Report types load first so list_report_type is set before the show button
                // indexes it. Initial_List must run before Load_User, which receives list_officer.
                Load_Report_Info();

                Initial_List();
                new LT_Load_Spinner().LT_Load_Sales_Location_With_All(this, spinner_location);
                new LT_Load_Spinner().Load_User(this, spinner_officer, list_officer);
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);

                // Both dates default to the login date, giving a one-day range until the user
                // changes them.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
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
        #endregion ==================== Initial View ====================

        #region ==================== Handle Events ====================
        private void HandleEvents()
        {
            try
            {


                tv_fr_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_fr_date, 1);
                };
                tv_to_date.Click += delegate
                {
                    ShowDatePickerDialog(tv_to_date, 2);
                };

                btn_show.Click += Btn_show_Click;
               
            }
            catch (Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty label opens the picker at today. Otherwise the label text is parsed, so a
            // date that UpdateDisplay wrote as yyyy-MM-dd reopens the picker on that same day.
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
            // Android's DatePicker counts months from zero, so picking March gives monthOfYear 2
            // and month 3 here.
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
                Sales_Target_BO bo = new Sales_Target_BO();
                bo._c_code = _me._cc;
                bo._user_id = _me._uid;
                // DateTime.Parse throws on unparsable label text, and the outer catch turns that
                // into a toast. The range check below returns before any progress dialog appears.
                bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }
                // Each selected position indexes the list its spinner was loaded from, so each
                // list must stay in the same order as its spinner's items.
                bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
             
                bo._rpt_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;

                bo._op = 1;

                
                ProgressDialog dialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                dialog.Show();

                // The web request and report display run off the UI thread, and messages go back
                // through RunOnUiThread. The progress dialog is dismissed whether the request
                // succeeded or threw.
                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Collection_Target_VS_Collection_Customer(bo);
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);
                        if (sbo._Result == false)
                        {
                            // Copied to a local so the posted lambda captures only the message
                            // string.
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
            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info((int)MyEnum.OrderReport.forecast_vs_collection);
            new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);
        }
        #endregion ==================== Load_Report ====================
    }
}
