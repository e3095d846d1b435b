/*
 * A date-range search screen for travelling records that returns the tapped record to the calling
 * activity. With option 1 it shows the user passed in the intent in a header panel and queries
 * that user. Any other option hides the panel and queries the logged-in user. Populate_ListView
 * builds an LT_Report_BO from the date fields, awaits the web service and binds the result to the
 * list. Taps index _lists, so that list must be the one the adapter was built from. The two date
 * fields share one picker, and the Option field records which field is being set.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using BO;
using Android.Graphics;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Travelling_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        private LT_Adapter_Listview_Travelling adapter_listview;

        /// <summary>
        /// The last fetched result, bound directly to the adapter; it is not filtered.
        /// </summary>
        private List<LT_Travelling_BO> _lists = new List<LT_Travelling_BO>();
        private LT_User_BO _user = new LT_User_BO();
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// From the "option" intent extra, default 1. It decides whose records are loaded and
        /// whether the user panel shows.
        /// </summary>
        private int _option = 1;

        private ListView lv_info;
        private TextView tv_name, tv_desig, tv_dept, tv_loc, tv_fr_date, tv_to_date;
        private ImageView img_user;
        private LinearLayout lout_user;
        private Button btn_edit;

        private string fr_date, to_date;

        private DatePickerFragment dialog;
        /// <summary>
        /// Set by ShowDatePickerDialog to 1 (from) or 2 (to) before the picker opens, and read by
        /// UpdateDisplay.
        /// </summary>
        private int Option;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Travelling_Search);

            FindViews();

            _option = Intent.GetIntExtra("option", 1);

            // Only option 1 reads the user and dates from the intent. Otherwise fr_date and
            // to_date stay null, and Initial_View falls back to the login date.
            if (_option == 1)
            {
                _user = JsonConvert.DeserializeObject<LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));

                fr_date = Intent.GetStringExtra("fr_date");
                to_date = Intent.GetStringExtra("to_date");

                tv_name.Text = _user._nm;
                tv_desig.Text = _user._dgn;
                tv_dept.Text = _user._dtn;
                tv_loc.Text = _user._ln;

                lout_user.Visibility = ViewStates.Visible;
            }
            else
            {
                lout_user.Visibility = ViewStates.Gone;
            }

            HandleEvents();

            Initial_View();

            // PerformClick fires Btn_edit_Click, so every start runs a load. With option 1, that
            // is a second Populate_ListView call after the one in Initial_View.
            btn_edit.PerformClick();
        }

        private void FindViews()
        {      
            // _me is loaded here so Initial_View and Populate_ListView can use its login date,
            // _uid and _cc.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tool_title).Text = "TRAVELLING INFO";

            tv_name = FindViewById<TextView>(Resource.Id.tv_name);
            tv_desig = FindViewById<TextView>(Resource.Id.tv_desig);
            tv_dept = FindViewById<TextView>(Resource.Id.tv_dept);
            tv_loc = FindViewById<TextView>(Resource.Id.tv_loc);
            img_user = FindViewById<ImageView>(Resource.Id.img_pho);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            lout_user = FindViewById<LinearLayout>(Resource.Id.lout_user);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_edit.Visibility = ViewStates.Visible;
            lv_info = FindViewById<ListView>(Resource.Id.lv_list);

            FindViewById<RelativeLayout>(Resource.Id.RelativeLayout01).RequestFocus();

            try
            {
                DataBase db = new DataBase();
                Theme_BO theme_BO = db.Theme_BO_Select();

                if (theme_BO != null)
                {


                    // The header colour is applied only for a theme row with a non-empty app name.
                    // A parse failure is swallowed and leaves the default header.
                    if (theme_BO._app_name != "")
                    {
                        FindViewById<LinearLayout>(Resource.Id.lin_header).SetBackgroundColor(Color.ParseColor(theme_BO._bottom_color));
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;

            lv_info.ItemClick += Lv_info_ItemClick;
            
            tv_fr_date.Click += delegate
            {
                ShowDatePickerDialog(tv_fr_date, 1);
            };

            tv_to_date.Click += delegate
            {
                ShowDatePickerDialog(tv_to_date, 2);
            };
        }

        private void Btn_edit_Click(object sender, EventArgs e)
        {
            Populate_ListView();
        }

        private void Initial_View()
        {
            try
            {
                // A passed date wins; otherwise both fields show the login date, giving a one-day
                // range.
                tv_fr_date.Text = fr_date ?? _me._login_date;
                tv_to_date.Text = to_date ?? _me._login_date;

                if (_option == 1)
                {
                    Populate_ListView();
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // The picker opens at today for an empty field, or at the date currently shown.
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
            // DatePicker months start at 0, so 0 becomes January.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            // Writes yyyy-MM-dd without reloading; the edit button fetches with the new range.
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


        private void Lv_info_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The click position indexes _lists, the list behind the adapter.
                LT_Travelling_BO lT_Travelling = _lists[e.Position];

                Intent intent = new Intent(this, typeof(LT_Travelling_Activity));
                intent.PutExtra("LT_Travelling_BO", JsonConvert.SerializeObject(lT_Travelling));
                // The selection goes back as JSON together with option 1 in the result intent.
                intent.PutExtra("option", 1);
                SetResult(Result.Ok, intent);
                this.Finish();
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Called from UI events, so the await resumes on the UI thread and the adapter can be set
        /// directly. Any exception, from date parsing or the service, is swallowed and leaves the
        /// previous list on screen.
        /// </summary>
        private async void Populate_ListView()
        {
            try
            {
                LT_Report_BO lT_Report_BO = new LT_Report_BO();
                // string.Format treats the field text as the format string, so the value is the
                // trimmed text as displayed.
                lT_Report_BO._from_date = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
                lT_Report_BO._to_date = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

                // A from date later than the to date gives positive Days and stops with a message.
                // Equal dates give 0 and continue.
                if (DateTime.Parse(lT_Report_BO._from_date).Subtract(DateTime.Parse(lT_Report_BO._to_date)).Days > 0)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");

                    return;
                }

                lT_Report_BO._dept_code = "0";
                lT_Report_BO._loc_code = "0";

                if (_option == 1)
                {
                    // Option 1 queries the intent's user. Other options query the logged-in user.
                    lT_Report_BO._sub_user_id = _user._id;
                }
                else
                {
                    lT_Report_BO._sub_user_id = _me._uid.ToString();
                }

                lT_Report_BO._user_id = _me._uid.ToString();
                lT_Report_BO._cc = _me._cc.ToString();
                lT_Report_BO._option = 1;

                LT_WebService_Access access = new LT_WebService_Access();
                _lists = await access.Get_Lt_User_Travelling_Info(lT_Report_BO);

                // Null and empty results both show "No Record Found". Only a non-null result
                // replaces the adapter, so after a null result the old rows stay visible.
                if (_lists != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Travelling(this, Resource.Layout.LT_Listview_Travelling_Row, _lists, 2);

                    lv_info.Adapter = adapter_listview;

                    if (_lists.Count == 0)
                    {
                        Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                        return;
                    }
                }
                else
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
