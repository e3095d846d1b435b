/*
 * Offers cards for the current-location screens and the location report. It also has an officer
 * spinner and a date field that drive two in-place lists, both shown in lv_location: the officer's
 * location history and the times his location service was off. These two handlers run their web
 * calls on a new thread, then post the adapter change and any "No Record Found." toast back with
 * RunOnUiThread, because views may only be changed on the UI thread. Both read the officer from
 * list_officer by spinner position, and the day from tv_date's text, at click time.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.CardView.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// The location sub-menu: the current-location map and list, and for the officer and day chosen
    /// here his location history and the periods his location service was off (listed below the
    /// cards), and the location report.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Location_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Objects

        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CardView cv_current_location, cv_location_list, cv_history, cv_location_off, cv_report;
        Spinner spinner_officer;
        TextView tv_date;
        ListView lv_location;
        List<Master_BO> list_officer;
        private DatePickerFragment dialog;

        #endregion

        #region Events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_LT_MainMenu_Sub_Location);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        #endregion

        #region Functions

        private void FindViews()
        {
            // Read before Initial_View, which seeds the date from _login_date. It also supplies
            // the company code and user id for both requests.
            _me = new DataBase().LT_User_Own_Info_Select();
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_user));
            cv_current_location = FindViewById<CardView>(Resource.Id.cv_current_location);
            cv_location_list = FindViewById<CardView>(Resource.Id.cv_location_list);
            cv_history = FindViewById<CardView>(Resource.Id.cv_history);
            cv_location_off = FindViewById<CardView>(Resource.Id.cv_location_off);
            cv_report = FindViewById<CardView>(Resource.Id.cv_report);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            lv_location = FindViewById<ListView>(Resource.Id.lv_location);
            Customize_Theme_Apply();
        }

        private void HandleEvents()
        {
            cv_current_location.Click += Cv_current_location_Click;
            cv_location_list.Click += Cv_location_list_Click;
            cv_history.Click += Cv_history_Click;
            cv_location_off.Click += Cv_location_off_Click;
            cv_report.Click += Cv_report_Click;
            tv_date.Click += delegate { ShowDatePickerDialog(); };
        }

        private void Initial_View()
        {
            try
            {
                // The officer list is read by spinner position, so it is the list the spinner holds.
                list_officer = new TempDatabase_Update().Get_Officer_List();
                new LT_Load_Spinner().Load_User(this, spinner_officer, list_officer);
                // The date starts at the login date. OnDateSet later replaces it with the picked
                // day as "yyyy-MM-dd".
                tv_date.Text = _me._login_date;
            }
            catch (Exception ex)
            {
            }
        }

        private void ShowDatePickerDialog()
        {
            // Convert.ToDateTime throws if the field's text is not a date.
            dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_date.Text), this);
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, hence the +1.
            tv_date.Text = new DateTime(year, monthOfYear + 1, dayOfMonth).ToString("yyyy-MM-dd");
        }

        private void Cv_current_location_Click(object sender, EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Current_Location_Activity));
            StartActivity(intent);
        }

        private void Cv_location_list_Click(object sender, EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Current_Location_UI_Activity));
            StartActivity(intent);
        }

        /// <summary>
        /// The officer's points of the day, in time order, as rows of the location list; the row's
        /// designation line carries the kind of point.
        /// </summary>
        private void Cv_history_Click(object sender, EventArgs e)
        {
            // The officer and the request are built on the UI thread before the worker starts, so
            // the thread only reads captured values.
            Master_BO _officer = list_officer[spinner_officer.SelectedItemPosition];
            BO.LT_User_BO _bo = new BO.LT_User_BO();
            _bo._id = _officer._Code;
            _bo._cc = _me._cc;
            _bo._doj = tv_date.Text;
            _bo._eby = _me._uid;
            _bo._op = 1;

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            prodialog.Show();
            // The web call here returns its result directly rather than being awaited, so it runs
            // on its own thread to keep the screen responsive.
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                try
                {
                    List<LT_User_Location_Info_BO> _list = new List<LT_User_Location_Info_BO>();
                    foreach (LT_User_Location_Basic_BO p in new LT_WebService_Access().Get_Lt_User_Location_History_Single(_bo))
                    {
                        // Each point becomes a current-location row. The point's _dtype goes into
                        // _desig_name, and department and location are left empty.
                        _list.Add(new LT_User_Location_Info_BO { _user_id = _officer._Code, _full_name = _officer._Name, _desig_name = p._dtype, _dept_name = "", _loc_name = "", _add = p._add, _bat = p._bat, _spd = p._spd, _time = p._time, _lat = p._lat, _lng = p._lng });
                    }
                    RunOnUiThread(() =>
                    {
                        lv_location.Adapter = new LT_Adapter_Listview_CurrLoc(this, Resource.Layout.LT_Listview_CurrLoc_Row, _list, 1);
                        if (_list.Count == 0)
                        {
                            Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                        }
                    });
                }
                catch (Exception ex) { }
                // Dismissed after the try/catch, so a failed call still closes the dialog.
                prodialog.Dismiss();
            })).Start();
        }

        private void Cv_location_off_Click(object sender, EventArgs e)
        {
            BO.LT_Report_BO _bo = new BO.LT_Report_BO();
            _bo._from_date = tv_date.Text;
            // From and to are the same day, and department and location are "0", so the request
            // covers one officer on one day.
            _bo._to_date = tv_date.Text;
            _bo._dept_code = "0";
            _bo._loc_code = "0";
            _bo._sub_user_id = list_officer[spinner_officer.SelectedItemPosition]._Code;
            _bo._user_id = _me._uid;
            _bo._cc = _me._cc;
            _bo._option = 1;

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            prodialog.Show();
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                try
                {
                    List<LT_GPS_Info_BO> _list = new LT_WebService_Access().Get_Lt_Location_Service_OFF_Info(_bo);
                    RunOnUiThread(() =>
                    {
                        // Rebinding lv_location replaces whatever list was shown before, history
                        // or location-off.
                        lv_location.Adapter = new LT_Adapter_Listview_Location_OFF(this, Resource.Layout.LT_Listview_Location_OFF_Row, _list, 1);
                        if (_list.Count == 0)
                        {
                            Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                        }
                    });
                }
                catch (Exception ex) { }
                prodialog.Dismiss();
            })).Start();
        }

        private void Cv_report_Click(object sender, EventArgs e)
        {
            Android.Content.Intent intent;
            intent = new Android.Content.Intent(this, typeof(LT_Attendance_Report_Activity));
            // The enum value's name is passed as the "option" string to the shared report screen.
            intent.PutExtra("option", MyEnum.LT_Activity_Options.location_service_off.ToString());
            StartActivity(intent);
        }

        public void Customize_Theme_Apply()
        {
            try
            {
                DataBase db = new DataBase();
                BO.Theme_BO _app_info = db.Theme_BO_Select();
                // Colours are applied only when a theme row exists with a non-empty app name. A
                // colour string that cannot be parsed throws, and the catch ends the method.
                if (_app_info != null && _app_info._app_name != "")
                {
                    FindViewById<RelativeLayout>(Resource.Id.lout_below).SetBackgroundColor(Android.Graphics.Color.ParseColor(_app_info._bottom_color));
                    FindViewById<LinearLayout>(Resource.Id.lout_sub_1).SetBackgroundColor(Android.Graphics.Color.ParseColor(_app_info._menu_color));
                }
            }
            catch (System.Exception ex)
            {

            }
        }

        #endregion
    }
}
