/*
 * Lists the tasks of the date range shown in the two date fields, either the tasks assigned to the
 * signed-in user or the tasks that user assigned, and handles a row tap by list kind.
 * Populate_Task_List stores the chosen kind in _task_option and the fetched rows in _list_task,
 * and lv_task_ItemClick reads both. On the assigned-to-me list, a tap opens a feedback form whose
 * save reloads that list. On the assigned-by-me list, a tap fills lv_status with the task's status
 * per officer. Both date fields feed Report_Filter through one date picker that writes into
 * whichever field opened it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using Color = Android.Graphics.Color;
using BO;

namespace ERP
{
    /// <summary>
    /// The to-do menu: task assignment, the tasks assigned to me (a row takes my feedback), the
    /// tasks I assigned (a row lists each officer's feedback status), and the task report. Both
    /// task lists cover the date range shown.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_ToDo_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        LT_User_Access_BO _me = new LT_User_Access_BO();
        CardView cv_assign, cv_my_task, cv_assigned, cv_report;
        /// <summary>
        /// tv_picked is the date field that opened the picker. OnDateSet writes into it, so it is
        /// set before the dialog shows.
        /// </summary>
        TextView tv_fr_date, tv_to_date, tv_picked;
        ListView lv_task, lv_status;
        /// <summary>
        /// Rows of the last fetch, in the order given to the adapter, so a tapped row's position
        /// indexes it directly.
        /// </summary>
        List<LT_Task_BO> _list_task = new List<LT_Task_BO>();
        /// <summary>
        /// Kept in a field while shown; the picker reports back through OnDateSet on this activity.
        /// </summary>
        DatePickerFragment dialog;
        /// <summary>
        /// Which list lv_task shows: 2 the tasks assigned to me, 1 the tasks I assigned. It is
        /// also the adapter option (2 shows my status, 1 the officer count).
        /// </summary>
        int _task_option = 2;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_LT_MainMenu_Sub_ToDo);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_title));

            cv_assign = FindViewById<CardView>(Resource.Id.cv_assign);
            cv_my_task = FindViewById<CardView>(Resource.Id.cv_my_task);
            cv_assigned = FindViewById<CardView>(Resource.Id.cv_assigned);
            cv_report = FindViewById<CardView>(Resource.Id.cv_report);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            lv_task = FindViewById<ListView>(Resource.Id.lv_task);
            lv_status = FindViewById<ListView>(Resource.Id.lv_status);

            // Both ends of the range start at the sign-in date, so the first search covers that
            // one day. The picker later parses this text with Convert.ToDateTime.
            tv_fr_date.Text = _me._login_date;
            tv_to_date.Text = _me._login_date;
            Customize_Theme_Apply();
        }

        private void HandleEvents()
        {
            cv_assign.Click += cv_assign_Click;
            cv_my_task.Click += (a, b) => { Populate_Task_List(2); };
            cv_assigned.Click += (a, b) => { Populate_Task_List(1); };
            cv_report.Click += Cv_report_Click;
            tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date); };
            tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date); };
            lv_task.ItemClick += lv_task_ItemClick;
        }

        private void ShowDatePickerDialog(TextView tv_control)
        {
            tv_picked = tv_control;
            // The picker opens at the date already in the field.
            dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months start at 0, so 1 is added. For example, month index 2 and day 5
            // become month 03 and day 05 in the yyyy-MM-dd text.
            tv_picked.Text = new DateTime(year, monthOfYear + 1, dayOfMonth).ToString("yyyy-MM-dd");
        }

        void cv_assign_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Task_Assign_Activity));
            StartActivity(intent);
        }

        void Cv_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            // The report screen is shared with the other menus, and this option string selects the
            // task report.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.task_repot.ToString());
            StartActivity(intent);
        }

        private LT_Report_BO Report_Filter()
        {
            // The task list and the status list share this filter. Each caller adds only _option,
            // and the status list also adds _ref_no.
            LT_Report_BO _bo = new LT_Report_BO();
            _bo._from_date = tv_fr_date.Text;
            _bo._to_date = tv_to_date.Text;
            _bo._dept_code = "0";
            _bo._loc_code = "0";
            _bo._sub_user_id = _me._uid;
            _bo._user_id = _me._uid;
            _bo._cc = _me._cc;
            return _bo;
        }

        private async void Populate_Task_List(int option)
        {
            // Stops when the from date is later than the to date. For example, a from date two
            // days after the to date gives Days 2, which is above 0. Equal dates give 0 and pass.
            if (DateTime.Parse(tv_fr_date.Text).Subtract(DateTime.Parse(tv_to_date.Text)).Days > 0)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }
            _task_option = option;
            LT_Report_BO _bo = Report_Filter();
            // The option goes to the service to choose the list, and to the adapter below to
            // choose what each row shows.
            _bo._option = option;

            ProgressDialog pd = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            pd.Show();
            _list_task = await new LT_WebService_Access().Get_Lt_Task_Assigned_Info(_bo);
            pd.Dismiss();
            // lv_status is reset to an empty list, so no status rows from a task of the former
            // list remain.
            lv_status.Adapter = new LT_Adapter_Listview_Task_Status(this, Resource.Layout.LT_Listview_Task_Status_Row, new List<LT_Task_Feedback_BO>(), 1);
            lv_task.Adapter = new LT_Adapter_Listview_Task_Assign_Search(this, Resource.Layout.LT_Listview_Task_Assign_Row, _list_task, _task_option);
            if (_list_task.Count == 0)
            {
                Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
            }
        }

        private void lv_task_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            LT_Task_BO _task = _list_task[e.Position];
            if (_task_option == 2)
            {
                Feedback_Dialog(_task);
            }
            else
            {
                Populate_Status_List(_task);
            }
        }

        /// <summary>
        /// Each officer the task went to, with the feedback he gave or Pending.
        /// </summary>
        private async void Populate_Status_List(LT_Task_BO _task)
        {
            LT_Report_BO _bo = Report_Filter();
            // The task's reference number names the task whose feedback rows are fetched. The rest
            // of the filter is the current date range.
            _bo._ref_no = _task._rfn;
            _bo._option = 1;

            ProgressDialog pd = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            pd.Show();
            List<LT_Task_Feedback_BO> _list = await new LT_WebService_Access().Get_Lt_Task_Feedback_Info(_bo);
            pd.Dismiss();
            lv_status.Adapter = new LT_Adapter_Listview_Task_Status(this, Resource.Layout.LT_Listview_Task_Status_Row, _list, 1);
        }

        private void Feedback_Dialog(LT_Task_BO _task)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            View view = LayoutInflater.Inflate(Resource.Layout.Task_Feedback_Form, null);
            Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
            Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
            EditText et_feedback = view.FindViewById<EditText>(Resource.Id.et_feedback);
            view.FindViewById<TextView>(Resource.Id.tv_page_title).Text = "Feedback : " + _task._tm;
            // The box starts with the task's _fm value, the same field the save sends back.
            et_feedback.Text = _task._fm;
            builder.SetView(view);
            AlertDialog ad = builder.Create();
            ad.Show();
            btn_yes.Click += async (a, b) =>
            {
                if (et_feedback.Text.Trim() == "")
                {
                    new MyMessageForm().Information_Message(this, "Please enter feedback.");
                    return;
                }
                // The button is disabled before the send, so a second tap cannot send the feedback
                // twice.
                btn_yes.Enabled = false;
                ad.Hide();

                LT_Task_BO _bo = new LT_Task_BO();
                _bo._rfn = _task._rfn;
                _bo._sid = _me._uid;
                _bo._id = _me._uid;
                _bo._fm = et_feedback.Text.Trim();
                _bo._cc = _me._cc;
                _bo._op = "1";

                ProgressDialog pd = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
                pd.Show();
                Result_BO _result_bo = await new LT_WebService_Access().Set_LT_Task_Feedback_Ins_Upd_Del(_bo);
                pd.Dismiss();
                if (_result_bo._Result)
                {
                    new MyMessageForm().Succesfull_Message(this, _result_bo._Message);
                    // After a successful save, the assigned-to-me list is fetched again for the
                    // same date range.
                    Populate_Task_List(2);
                }
                else
                {
                    new MyMessageForm().Information_Message(this, _result_bo._Message);
                }
            };
            btn_no.Click += (a, b) =>
            {
                ad.Hide();
            };
        }

        /// <summary>
        /// Only a stored theme with a non-empty app name recolors the bars. A bad color string or a
        /// missing view throws, the exception is caught, and the layout's own colors remain.
        /// </summary>
        public void Customize_Theme_Apply()
        {
            try
            {
                Theme_BO themeBO = new DataBase().Theme_BO_Select();
                if (themeBO != null && themeBO._app_name != "")
                {
                    FindViewById<RelativeLayout>(Resource.Id.ll_bottom).SetBackgroundColor(Color.ParseColor(themeBO._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.ll_title_bar).SetBackgroundColor(Color.ParseColor(themeBO._menu_color));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
