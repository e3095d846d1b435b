/*
 * Lists the signed-in user's attendance rows between two dates. On open both date fields take the
 * login date and the list loads at once; tapping a date field opens a picker, and the search
 * button reloads with the chosen range. The shared Option field records which field opened the
 * picker, so OnDateSet writes the date back into that field. Populate_ListView checks the range,
 * fetches the rows on a new thread and binds the adapter on the UI thread. Failures during the
 * fetch are swallowed, and the list keeps whatever it showed before.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// The signed-in user's attendance days for a date range: in and out times, addresses,
    /// duration and the punch photos.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Attendance_View_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Global Variable Declaration

        /// <summary>
        /// Replaced in FindViews by the stored sign-in row; its login date seeds both fields and
        /// its ids go into every request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        private LT_Adapter_Listview_Attendance adapter_listview;
        private ListView lv_attendance;
        private TextView tv_fr_date, tv_to_date;
        private Button btn_search;
        /// <summary>
        /// Replaced by each search on the worker thread; the adapter is then built from it on the
        /// UI thread.
        /// </summary>
        private List<LT_User_Attendance_BO> _list_all = new List<LT_User_Attendance_BO>();
        private DatePickerFragment dialog;
        /// <summary>
        /// 1 for the from-date field, any other value for the to-date field; set just before the
        /// picker opens and read when the date comes back.
        /// </summary>
        private int Option;
        #endregion

        #region BEGIN POINT
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Attendance_View);

            FindViews();
            HandleEvents();
            Initial_View();
        }
        #endregion

        #region FindViews

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_attendance = FindViewById<ListView>(Resource.Id.lv_attendance);
            FindViewById<RelativeLayout>(Resource.Id.my_top_lyt).RequestFocus();

            try
            {
                Theme_BO _cbo = new DataBase().Theme_BO_Select();
                if (_cbo != null && _cbo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.layout_bottom).SetBackgroundColor(Color.ParseColor(_cbo._bottom_color));
                }
            }
            catch (Exception e) { }
        }
        #endregion

        #region HandleEvents

        private void HandleEvents()
        {
            btn_search.Click += Btn_search_Click;
            tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
            tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };
        }
        #endregion

        private void Btn_search_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        #region Initial_View

        private void Initial_View()
        {
            // Both ends of the range start at the login date, which gives today's row.
            tv_fr_date.Text = _me._login_date;
            tv_to_date.Text = _me._login_date;
            Populate_ListView();
        }
        #endregion

        #region ShowDatePickerDialog

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker at the current time; otherwise the field's text,
            // such as the yyyy-MM-dd form OnDateSet writes, is parsed for the starting date.
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            Option = local_option;

            dialog.Show(this.FragmentManager, null);
        }
        #endregion

        #region DISPLAY DATE.
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so one is added: choosing March passes 2 and gives
            // month 3.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            if (Option == 1)
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        #endregion

        #region Populate_ListView

        private void Populate_ListView()
        {
            LT_Report_BO _bo = new LT_Report_BO();

            // When the check returns false a message is shown and no request is sent.
            if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }
            // Both ends are re-formatted as yyyy-MM-dd, whatever text the login date held.
            _bo._from_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
            _bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
            // Department and location go as "0", and the user's own id fills both _sub_user_id and
            // _user_id.
            _bo._dept_code = "0";
            _bo._loc_code = "0";
            _bo._sub_user_id = _me._uid;
            _bo._user_id = _me._uid;
            _bo._cc = _me._cc;

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            prodialog.Show();
            // The web call here is not awaited, so it runs on a new thread to keep the UI thread
            // free; views are touched only inside RunOnUiThread.
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                try
                {
                    _list_all = new LT_WebService_Access().Get_Lt_User_Attendance_Info(_bo);

                    RunOnUiThread(() =>
                    {
                        adapter_listview = new LT_Adapter_Listview_Attendance(this, Resource.Layout.LT_Attendance_View_Row, _list_all, 1);
                        lv_attendance.Adapter = adapter_listview;
                        if (_list_all.Count == 0)
                        {
                            Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                        }
                    });
                }
                catch (Exception ex) { }
                // Placed after the catch so the dialog closes whether or not the fetch failed.
                prodialog.Dismiss();
            })).Start();
        }
        #endregion
    }
}
