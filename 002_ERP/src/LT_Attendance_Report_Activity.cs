/*
 * Lets the user pick a date range, an officer and a report format, then fetches the report chosen
 * by the "option" extra from the web service and opens it. OnCreate parses the option, and
 * FindViews loads the stored user, sets the title for that option and applies the theme.
 * Initial_View fills both spinners and sets both dates to the login date. The two date fields
 * share one DatePickerFragment, and the Option field records which field it was opened for. The
 * show button checks the range and builds an LT_Report_BO on the UI thread, then calls the service
 * and shows the result on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// The tracking report screen. The "option" extra is a MyEnum.LT_Activity_Options name and
    /// picks the report; date range, officer and format are the same for every report.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Attendance_Report_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private Button btn_show;

        private LT_User_Access_BO _me = new LT_User_Access_BO();

        private Spinner spinner_rpt_format;
        private Spinner spinner_officer;
        private TextView tv_fr_date, tv_to_date;

        /// <summary>
        /// Filled in Initial_View; Btn_show_Click reads _Code from the entry at the spinner's
        /// selected position.
        /// </summary>
        private List<Master_BO> list_officer;
        private DatePickerFragment dialog;
        /// <summary>
        /// Holds 1 while the from-date picker is open and 2 for the to-date; OnDateSet writes to
        /// the matching field.
        /// </summary>
        private int Option;
        // Parsed by name and compared by value: an option that shares its value with another
        // member (see vehicle_entry_start/_end) may reach here under that member's name.
        private MyEnum.LT_Activity_Options _option;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            // The extra must be a member name such as "attendance". The parsed value decides both
            // the title and the service that is called.
            _option = (MyEnum.LT_Activity_Options)Enum.Parse(typeof(MyEnum.LT_Activity_Options), Intent.GetStringExtra("option"));
            SetContentView(Resource.Layout.LT_Attendance_Report);

            FindViews();

            HandleEvents();

            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_pho));

            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_show = FindViewById<Button>(Resource.Id.btn_show);

            // An option with no case here keeps the layout's own title.
            switch (_option)
            {
                case MyEnum.LT_Activity_Options.attendance:
                    FindViewById<TextView>(Resource.Id.tool_title).Text = "ATTENDANCE REPORT";
                    break;
                case MyEnum.LT_Activity_Options.vehicle_report:
                    FindViewById<TextView>(Resource.Id.tool_title).Text = "VEHICLE REPORT";
                    break;
                case MyEnum.LT_Activity_Options.bill_report:
                    FindViewById<TextView>(Resource.Id.tool_title).Text = "BILL REPORT";
                    break;
                case MyEnum.LT_Activity_Options.travellling:
                    FindViewById<TextView>(Resource.Id.tool_title).Text = "TRAVELLING REPORT";
                    break;
                case MyEnum.LT_Activity_Options.tour_report:
                    FindViewById<TextView>(Resource.Id.tool_title).Text = "TOUR REPORT";
                    break;
                case MyEnum.LT_Activity_Options.task_repot:
                    FindViewById<TextView>(Resource.Id.tool_title).Text = "TASK REPORT";
                    break;
                case MyEnum.LT_Activity_Options.location_service_off:
                    FindViewById<TextView>(Resource.Id.tool_title).Text = "LOCATION SERVICE OFF REPORT";
                    break;
                case MyEnum.LT_Activity_Options.visit_report:
                    FindViewById<TextView>(Resource.Id.tool_title).Text = "VISIT REPORT";
                    break;
            }

            FindViewById<RelativeLayout>(Resource.Id.RelativeLayout01).RequestFocus();

            try
            {
                Theme_BO theme_BO = new DataBase().Theme_BO_Select();
                if (theme_BO != null && theme_BO._app_name != "")
                {
                    // Only the header takes the theme's bottom colour; a colour that fails to
                    // parse is caught and ignored.
                    FindViewById<LinearLayout>(Resource.Id.lin_header).SetBackgroundColor(Color.ParseColor(theme_BO._bottom_color));
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleEvents()
        {
            btn_show.Click += Btn_show_Click;
            // Each date field opens the picker with its own number: 1 for from and 2 for to.
            tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
            tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };
        }

        private void Initial_View()
        {
            try
            {
                LT_Load_Spinner spinner = new LT_Load_Spinner();
                spinner.Load_Report_Format(this, spinner_rpt_format);
                // The officer list is read by spinner position, so it is the list the spinner holds.
                list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
                spinner.Load_User(this, spinner_officer, list_officer);

                // Both dates start at the stored login date, so the default range is that one day.
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
            }
            catch (Exception ex)
            {
            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today; otherwise the field's text is parsed as
            // the start date.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            // Recorded before the picker is shown, since OnDateSet has no other way to know which
            // field the date belongs to.
            Option = local_option;

            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, hence the +1. For example, monthOfYear 0 with
            // dayOfMonth 5 becomes the 5th of January.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            if (Option == 1)
            {
                // Written as yyyy-MM-dd, which Convert.ToDateTime and DateTime.Parse read back
                // when the picker reopens or the report is requested.
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                // A false result stops before any request. The same text fields are parsed again
                // below to fill the request.
                if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }

                BO.LT_Report_BO bo = new BO.LT_Report_BO();
                bo._from_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                // Department and location are fixed at "0" on this screen.
                bo._dept_code = "0";
                bo._loc_code = "0";
                bo._sub_user_id = list_officer[spinner_officer.SelectedItemPosition]._Code;
                // The format list is fetched anew and indexed by the spinner position, so its
                // order has to match the spinner's items.
                bo._report_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                // The option's member name is sent as the report file name.
                bo._report_file_name = _option.ToString();
                bo._user_id = _me._uid;
                bo._cc = _me._cc;
                bo._option = 1;

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();

                // The service calls here return their results directly, so they run on a plain
                // thread, and toasts go back through RunOnUiThread.
                new Thread(new ThreadStart(delegate
                {
                    try
                    {
                        Report_BO rep_bo = new Report_BO();
                        // Each option maps to one service call. An option without a case leaves
                        // rep_bo as the new empty Report_BO, and its _res_status decides the
                        // branch below.
                        switch (_option)
                        {
                            case MyEnum.LT_Activity_Options.attendance:
                                rep_bo = new LT_WebService_Access().Report_Get_User_Attendance_Report(bo);
                                break;
                            case MyEnum.LT_Activity_Options.vehicle_report:
                                rep_bo = new LT_WebService_Access().Get_Lt_Vehicle_Report(bo);
                                break;
                            case MyEnum.LT_Activity_Options.bill_report:
                                rep_bo = new LT_WebService_Access().Get_Lt_Bill_Report(bo);
                                break;
                            case MyEnum.LT_Activity_Options.travellling:
                                rep_bo = new LT_WebService_Access().Get_Lt_Travelling_Report(bo);
                                break;
                            case MyEnum.LT_Activity_Options.tour_report:
                                rep_bo = new LT_WebService_Access().Get_Lt_Tour_Report(bo);
                                break;
                            case MyEnum.LT_Activity_Options.task_repot:
                                rep_bo = new LT_WebService_Access().Get_Lt_Task_Report(bo);
                                break;
                            case MyEnum.LT_Activity_Options.location_service_off:
                                rep_bo = new LT_WebService_Access().Get_Lt_Location_Service_OFF_Report(bo);
                                break;
                            case MyEnum.LT_Activity_Options.visit_report:
                                rep_bo = new LT_WebService_Access().Get_Lt_Customer_Visit_Report(bo);
                                break;
                        }

                        if (rep_bo._res_status)
                        {
                            // On success the file bytes go to Show_Report with the format code;
                            // only its failure message is shown here.
                            Result_BO res_bo = new MyCommon_BLL().Show_Report(rep_bo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);
                            if (res_bo._Result == false)
                            {
                                RunOnUiThread(() =>
                                {
                                    Toast.MakeText(this, res_bo._Message, ToastLength.Long).Show();
                                });
                            }
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                Toast.MakeText(this, rep_bo._res_message, ToastLength.Long).Show();
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including one from the service or from Show_Report, is
                        // shown as a long toast of its message.
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                        });
                    }

                    // Reached after the success, failure and exception paths alike.
                    prodialog.Dismiss();
                })).Start();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
