/*
 * Search screen that lists vehicle meter readings for a date range and hands the tapped one back
 * to its caller. OnCreate reads the option, the start/end flag, the user and the range from the
 * intent, then runs FindViews, HandleEvents and Initial_View in turn, and Initial_View fills the
 * dates and loads the list. Populate_ListView checks the range, builds an LT_Vehicle_BO query and
 * fetches the records on a background thread, binding them to the list on the UI thread. Tapping a
 * row returns that record as JSON with Result.Ok and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Keeps the instance across rotation and size changes. The date picker calls OnDateSet here.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Vehicle_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Global Variable Declaration

        /// <summary>
        /// FindViews replaces this with the local user record, whose id, company code and login
        /// date feed the query.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        private LT_Adapter_Listview_Vehicle_Single adapter_listview;
        private ListView lv_visit;
        private TextView tv_fr_date, tv_to_date;
        private Button btn_edit;
        /// <summary>
        /// After each load, _list_current refers to the same list as _list_all. Row taps index it
        /// by position, matching the adapter built on _list_all.
        /// </summary>
        private System.Collections.Generic.List<BO.LT_Vehicle_BO> _list_all = new System.Collections.Generic.List<BO.LT_Vehicle_BO>();
        private System.Collections.Generic.List<BO.LT_Vehicle_BO> _list_current = new System.Collections.Generic.List<BO.LT_Vehicle_BO>();

        string fr_date, to_date;

        LT_User_BO _user = new LT_User_BO();
        private DatePickerFragment dialog;
        /// <summary>
        /// 1 sends the picked date to the from field, 2 to the to field.
        /// </summary>
        private int Option;
        /// <summary>
        /// 1 searches for the user passed in LT_User_BO; any other value searches for the logged-in
        /// user.
        /// </summary>
        private int _option = 1;
        /// <summary>
        /// 2 means end readings, otherwise start readings. The value is sent as _type and given to
        /// the row adapter.
        /// </summary>
        private int _from_option = 1;
        #endregion

        #region BEGIN POINT
        /// <summary>
        /// Begin Point
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Vehicle_Search_Layout);

            // Both extras are read before FindViews, which titles the screen from _from_option.
            _option = Intent.GetIntExtra("option", 1);
            _from_option = Intent.GetIntExtra("_from_option", 1);

            FindViews();

            // The user and the two dates come from the caller's extras. Missing dates fall back to
            // the login date in Initial_View.
            _user = JsonConvert.DeserializeObject<LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));
            fr_date = Intent.GetStringExtra("fr_date");
            to_date = Intent.GetStringExtra("to_date");

            HandleEvents();
            Initial_View();

            // Initial_View has already loaded the list, so this click loads it a second time with
            // the same dates.
            btn_edit.PerformClick();
        }
        #endregion
        #region FindViews

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.txt_meter_reading).Text = "Start Meter Reading";
            if (_from_option == 2)
            {
                FindViewById<TextView>(Resource.Id.txt_meter_reading).Text = "End Meter Reading";
            }


            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_edit.Visibility = ViewStates.Visible;
            lv_visit = FindViewById<ListView>(Resource.Id.lv_visit);
            FindViewById<RelativeLayout>(Resource.Id.my_top_lyt).RequestFocus();

            try
            {
                DataBase db = new DataBase();
                Theme_BO _cbo = db.Theme_BO_Select();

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
            btn_edit.Click += Btn_edit_Click;
            lv_visit.ItemClick += lv_visit_ItemClick;
            tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
            tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };
        }
        #endregion
        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        #region Initial_View

        private void Initial_View()
        {
            try
            {
                // The passed range is used; without one both ends default to the login date, which
                // gives a one-day search.
                tv_fr_date.Text = fr_date ?? _me._login_date;
                tv_to_date.Text = to_date ?? _me._login_date;
                Populate_ListView();
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region ShowDatePickerDialog

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today, otherwise on the field text parsed by
            // Convert.ToDateTime.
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
        /// <summary>
        /// DISPLAY DATE.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="year"></param>
        /// <param name="monthOfYear"></param>
        /// <param name="dayOfMonth"></param>
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, hence the +1: month 11 becomes December.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(selectedDate);
        }
        #endregion

        #region UpdateDisplay
        /// <summary>
        /// UpdateDisplay
        /// </summary>
        /// <param name="selectedDate"></param>  
        private void UpdateDisplay(System.DateTime selectedDate)
        {
            // Any other value writes both fields, giving a one-day range.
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
        #endregion

        #region lv_visit_ItemClick

        private void lv_visit_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The position indexes _list_current, the list the adapter shows.
                LT_Vehicle_BO bo = _list_current[e.Position];

                Intent intent = new Intent(this, typeof(LT_Vehicle_Entry_Activity));
                intent.PutExtra("LT_Vehicle_BO", JsonConvert.SerializeObject(bo));
                // The entry screen, which started this with request code 3, reads the
                // LT_Vehicle_BO extra from this result.
                SetResult(Result.Ok, intent);
                Finish();
            }
            catch (Exception ex)
            {
            }

        }
        #endregion

        #region Populate_ListView

        private async void Populate_ListView()
        {
            LT_Vehicle_BO _bo = new LT_Vehicle_BO();

            // The field text is used as the format string, so the query dates are the trimmed
            // texts as shown.
            _bo._frd = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
            _bo._tod = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

            // A from date later than the to date gives a positive day count and stops the load. A
            // from date one day after the to date gives 1 and is rejected; equal dates give 0 and
            // pass.
            if (DateTime.Parse(_bo._frd).Subtract(DateTime.Parse(_bo._tod)).Days > 0)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }

            // Department, location and reference are sent as "0", and _op as "2", on every search.
            _bo._dept = "0";
            _bo._loc = "0";

            if (_option == 1)
            {
                _bo._suid = _user._id;
            }
            else
            {
                _bo._suid = _me._uid.ToString();
            }

            _bo._uid = _me._uid.ToString();
            _bo._cc = _me._cc.ToString();
            _bo._ref = "0";
            _bo._type = _from_option.ToString();
            _bo._op = "2";

            Android.App.ProgressDialog prodialog;

            prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    try
                    {
                        _list_all = await new LT_WebService_Access().Get_Lt_Vehicle_Info(_bo);
                        // Both fields now refer to the same list object.
                        _list_current = _list_all;

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // The adapter is replaced only when the service returns a list. An
                                // empty list still binds and also shows the No Record toast.
                                if (_list_all != null)
                                {
                                    adapter_listview = new LT_Adapter_Listview_Vehicle_Single(this, Resource.Layout.LT_Vehicle_Single_Row_Layout, _list_all, _from_option);

                                    lv_visit.Adapter = adapter_listview;
                                }
                                if (_list_all.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }
                                lv_visit.NestedScrollingEnabled = true;
                            }
                            catch(Exception r) { }
                        });
                    }
                    catch(Exception ex) { }
                    // Dismissed whether the load succeeded or threw.
                    prodialog.Dismiss();
                })).Start();
            }
            catch
            {
                return;
            }

        }


        #endregion


    }
}
