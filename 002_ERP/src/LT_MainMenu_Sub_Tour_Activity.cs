/*
 * Saves a tour plan for the signed-in user, made of one date, a place and a description. It also
 * lists that user's plans over a date range and opens the shared report screen set to the tour
 * report. One date picker serves all three date fields: ShowDatePickerDialog records the field in
 * tv_picked, and OnDateSet writes the picked date back there. FindViews must run first, because
 * _me supplies the company code, user id and starting dates that the requests use.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.CardView.Widget;
using Color = Android.Graphics.Color;
using BO;

namespace ERP
{
    /// <summary>
    /// The tour menu. No tour entry or list screen exists, so this screen holds the tour plan
    /// itself: a plan (date, place, description) is saved here, the user's plans of a date range
    /// are listed here, and the report card opens the tracking report screen.
    /// </summary>
    [Activity(Label = " ", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_MainMenu_Sub_Tour_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        LT_User_Access_BO _me = new LT_User_Access_BO();
        CardView cv_report;
        TextView tv_date, tv_fr_date, tv_to_date;
        EditText et_place, et_description;
        Button btn_send, btn_search;
        ListView lv_list;
        List<LT_Tour_BO> _list_all = new List<LT_Tour_BO>();
        DatePickerFragment dialog;
        /// <summary>
        /// Set each time the picker opens, so OnDateSet writes into the field last tapped.
        /// </summary>
        TextView tv_picked;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_LT_MainMenu_Sub_Tour);
            FindViews();
            HandleEvents();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_title));

            cv_report = FindViewById<CardView>(Resource.Id.cv_report);
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            et_place = FindViewById<EditText>(Resource.Id.et_place);
            et_description = FindViewById<EditText>(Resource.Id.et_description);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            lv_list = FindViewById<ListView>(Resource.Id.lv_list);

            // All three dates start at the sign-in date text, and the picker parses whatever text
            // a field holds when it opens.
            tv_date.Text = _me._login_date;
            tv_fr_date.Text = _me._login_date;
            tv_to_date.Text = _me._login_date;
            Customize_Theme_Apply();
        }

        private void HandleEvents()
        {
            tv_date.Click += delegate { ShowDatePickerDialog(tv_date); };
            tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date); };
            tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date); };
            btn_send.Click += Btn_send_Click;
            btn_search.Click += Btn_search_Click;
            cv_report.Click += Cv_report_Click;
        }

        private void ShowDatePickerDialog(TextView tv_control)
        {
            tv_picked = tv_control;
            dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            tv_picked.Text = new DateTime(year, monthOfYear + 1, dayOfMonth).ToString("yyyy-MM-dd");
        }

        private async void Btn_send_Click(object sender, EventArgs e)
        {
            // Place is the one required field. An empty description is sent as an empty string.
            if (et_place.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter the tour place.");
                return;
            }

            LT_Tour_BO _bo = new LT_Tour_BO();
            _bo._cc = _me._cc;
            // A new plan goes with an empty reference and option "1". The search below sends
            // reference "0" and option "2" instead.
            _bo._ref = "";
            _bo._tdt = tv_date.Text;
            _bo._tloc = et_place.Text.Trim();
            _bo._desc = et_description.Text.Trim();
            _bo._fed = "";
            _bo._uid = _me._uid;
            _bo._eby = _me._uid;
            _bo._op = "1";

            ProgressDialog pd = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
            pd.Show();
            Result_BO _result_bo = await new LT_WebService_Access().Set_LT_Tour_Ins_Upd_Del(_bo);
            pd.Dismiss();
            if (_result_bo._Result)
            {
                new MyMessageForm().Succesfull_Message(this, _result_bo._Message);
                // Only the text boxes clear after success. The plan date stays, so another plan
                // for the same day needs no new pick.
                et_place.Text = "";
                et_description.Text = "";
            }
            else
            {
                new MyMessageForm().Information_Message(this, _result_bo._Message);
            }
        }

        private async void Btn_search_Click(object sender, EventArgs e)
        {
            // A from date later than the to date is refused, because a gap of one whole day or
            // more gives Days above 0. Equal dates give 0 and pass.
            if (DateTime.Parse(tv_fr_date.Text).Subtract(DateTime.Parse(tv_to_date.Text)).Days > 0)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }

            LT_Tour_BO _bo = new LT_Tour_BO();
            _bo._cc = _me._cc;
            _bo._ref = "0";
            _bo._frd = tv_fr_date.Text;
            _bo._tod = tv_to_date.Text;
            _bo._dept = "0";
            _bo._loc = "0";
            _bo._suid = _me._uid;
            _bo._uid = _me._uid;
            _bo._op = "2";

            ProgressDialog pd = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            pd.Show();
            // Each search replaces _list_all, which the adapter then takes with option 1.
            _list_all = await new LT_WebService_Access().Get_Lt_Tour_Info(_bo);
            pd.Dismiss();
            // The adapter is rebuilt even for an empty result, so rows from a former search are
            // gone before the toast shows.
            lv_list.Adapter = new LT_Adapter_Listview_Tour(this, Resource.Layout.LT_Listview_Tour_Row, _list_all, 1);
            if (_list_all.Count == 0)
            {
                Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
            }
        }

        void Cv_report_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_Attendance_Report_Activity));
            // The enum member's name, as text, is what the report screen receives as "option".
            intent.PutExtra("option", MyEnum.LT_Activity_Options.tour_report.ToString());
            StartActivity(intent);
        }

        /// <summary>
        /// Recolors the bars only from a stored theme with a non-empty app name. Any exception
        /// leaves the layout's own colors.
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
