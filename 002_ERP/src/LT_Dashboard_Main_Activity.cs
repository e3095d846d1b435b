/*
 * Lets the user pick a department, location, officer and date range, then opens either one
 * officer's dashboard or the team dashboard. OnCreate runs FindViews, HandleEvents and
 * Initial_View in that order, so the handlers are attached before the spinners are first filled,
 * and IsInitial keeps them quiet during that fill. Each spinner is read back by
 * SelectedItemPosition into the list field kept beside it. Because of that, list_department,
 * list_location and list_user must always be the very lists the spinners were bound with. Both
 * date fields share one picker and one Option field, which tells OnDateSet which text view to
 * write.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// The dashboard launcher: department, location, officer and dates, opening one officer's
    /// dashboard or the team dashboard with the same extras the tracking menu passes.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Dashboard_Main_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Global Variable Declaration

        /// <summary>
        /// FindViews replaces this with the signed-in user's stored record. Its login date seeds
        /// both date fields, and its user id and company code go into the team request.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        Spinner spinner_department, spinner_location, spinner_user;
        List<Master_BO> list_department;
        List<Master_BO> list_location;
        List<Master_BO> list_user;
        TextView tv_fr_date, tv_to_date;
        Button btn_single, btn_team;
        private DatePickerFragment dialog;
        /// <summary>
        /// Set to 1 when the from-date field opens the picker and 2 for the to-date field. It is
        /// set just before the dialog is shown and read back in OnDateSet.
        /// </summary>
        private int Option;
        /// <summary>
        /// True while Initial_View fills the spinners, so the selection events of loading do not
        /// reload locations or users.
        /// </summary>
        bool IsInitial = true;

        #endregion

        #region BEGIN POINT
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Dashboard_Main);

            FindViews();
            HandleEvents();
            Initial_View();
        }
        #endregion

        #region FindViews

        private void FindViews()
        {
            // Loaded here, before Initial_View runs, because Initial_View reads _login_date from
            // it.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tool_title).Text = "DASHBOARD";
            spinner_department = FindViewById<Spinner>(Resource.Id.spinner_department);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_user = FindViewById<Spinner>(Resource.Id.spinner_user);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_single = FindViewById<Button>(Resource.Id.btn_single);
            btn_team = FindViewById<Button>(Resource.Id.btn_team);
        }

        private void HandleEvents()
        {
            spinner_department.ItemSelected += Spinner_Department_ItemSelected;
            spinner_location.ItemSelected += Spinner_Location_ItemSelected;
            tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
            tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };
            btn_single.Click += Btn_single_Click;
            btn_team.Click += Btn_team_Click;
        }
        #endregion

        #region Spinners

        private void Initial_View()
        {
            try
            {
                // The department list is read again here rather than taken from the spinner's
                // adapter. It matches the spinner's positions only because
                // LT_Load_Department_With_All reads the same Get_Department_List_With_All source.
                list_department = new TempDatabase_Update().Get_Department_List_With_All();
                new LT_Load_Spinner().LT_Load_Department_With_All(this, spinner_department);

                // The location list follows whichever department sits at the spinner's starting
                // position, so the first screen already shows that department's locations.
                string _dep_code = list_department[this.spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(_dep_code);
                // Master_Object_With_All runs on the list before it is both stored and bound, so
                // the stored list and the spinner's items match position for position.
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);

                // The first officer list is the stored list of all officers, not filtered by
                // department or location. Load_User replaces it once the user changes a spinner.
                list_user = new TempDatabase_Update().Get_Officer_List_With_All();
                new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);

                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
                // Cleared only after every step succeeds. If any step throws, the catch leaves
                // IsInitial true and both spinner handlers keep returning early.
                IsInitial = false;
            }
            catch (Exception ex)
            {
            }
        }

        private void Spinner_Department_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial)
                    return;

                // Changing department refetches its locations first and then the users. Load_User
                // reads the location spinner, which must already hold the new list.
                string _dep_code = list_department[this.spinner_department.SelectedItemPosition]._Code;
                list_location = new MyCommon_BLL().LT_Get_Location(_dep_code);
                list_location = new MyCommon_BLL().Master_Object_With_All(list_location);
                new LT_Load_Spinner().LT_Load_Location_With_All(this, spinner_location, list_location);
                Load_User();
            }
            catch { }
        }

        private void Spinner_Location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if (IsInitial)
                    return;

                Load_User();
            }
            catch { }
        }

        /// <summary>
        /// Reads the department and location codes at the current positions, then fetches that
        /// pair's users. It passes them through Master_Object_With_All and binds them, replacing
        /// list_user so later officer lookups stay in step with the spinner.
        /// </summary>
        private void Load_User()
        {
            string _dep_code = list_department[this.spinner_department.SelectedItemPosition]._Code;
            string _loc_code = list_location[this.spinner_location.SelectedItemPosition]._Code;

            list_user = new MyCommon_BLL().LT_Get_User(_dep_code, _loc_code);
            list_user = new MyCommon_BLL().Master_Object_With_All(list_user);
            new LT_Load_Spinner().LT_Load_User(this, spinner_user, list_user);
        }
        #endregion

        #region Dates

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // The picker opens on the date in the field. Convert.ToDateTime throws if that text is
            // not a date.
            dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so it is shifted by one. Choosing the third month
            // gives monthOfYear 2 and month 3, which the "yyyy-MM-dd" pattern writes as two
            // digits.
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

        private bool IsValid_Dates()
        {
            // Both fields are parsed back from their text. When the range check fails, the user is
            // told and the caller stops before any intent is built.
            if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                return false;
            }
            return true;
        }
        #endregion

        #region Open

        private void Btn_single_Click(object sender, EventArgs e)
        {
            if (!IsValid_Dates())
                return;
            Master_BO _officer = list_user[spinner_user.SelectedItemPosition];
            // An entry whose code is "0" is refused, since the single dashboard needs one
            // officer's id.
            if (_officer._Code == "0")
            {
                new MyMessageForm().Information_Message(this, "Please select an officer.");
                return;
            }
            BO.LT_User_BO _user = new BO.LT_User_BO();
            _user._id = _officer._Code;
            _user._nm = _officer._Name;

            // Every extra is a string, including option "1". LT_Dashboard_Single_Activity reads
            // each one with GetStringExtra under the same keys.
            Intent i = new Intent(this, typeof(LT_Dashboard_Single_Activity));
            i.PutExtra("LT_User_BO", JsonConvert.SerializeObject(_user));
            i.PutExtra("fr_date", tv_fr_date.Text);
            i.PutExtra("to_date", tv_to_date.Text);
            i.PutExtra("option", "1");
            StartActivity(i);
        }

        private void Btn_team_Click(object sender, EventArgs e)
        {
            if (!IsValid_Dates())
                return;
            // The team request carries every filter as a code taken from the current spinner
            // positions. Unlike the single dashboard, the officer code may be "0" here.
            BO.LT_Dashboard_Single_BO _user_bo = new BO.LT_Dashboard_Single_BO();
            _user_bo._frd = tv_fr_date.Text;
            _user_bo._tod = tv_to_date.Text;
            _user_bo._dept = list_department[spinner_department.SelectedItemPosition]._Code;
            _user_bo._loc = list_location[spinner_location.SelectedItemPosition]._Code;
            _user_bo._suid = list_user[spinner_user.SelectedItemPosition]._Code;
            // User id and company code are converted to strings for the request object.
            _user_bo._uid = _me._uid.ToString();
            _user_bo._cc = _me._cc.ToString();
            _user_bo._op = "1";
            Intent i = new Intent(this, typeof(LT_Dashboard_All_Activity));
            i.PutExtra("LT_Dashboard_Single_BO", JsonConvert.SerializeObject(_user_bo));
            StartActivity(i);
        }
        #endregion
    }
}
