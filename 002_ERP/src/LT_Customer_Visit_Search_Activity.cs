/*
 * A date-range search screen for customer visits. It loads visits from a web service and hands the
 * one the user taps back to the calling activity. OnCreate reads the option, the user JSON and the
 * optional dates from the intent, wires the events and then runs the first load. Populate_ListView
 * builds a request from the date fields and user info, fetches on a background thread and rebinds
 * the list on the UI thread. The search box then filters _list_all into _list_current without a
 * new request. Taps index _list_current, so that list must always match what the adapter shows.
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
using static Android.Widget.SearchView;
using System.Threading;
using Android.Graphics;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Customer_Visit_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {

        private LT_Adapter_Listview_Customer_Visit adapter_listview;

        /// <summary>
        /// _list_all holds the last fetched result. _list_current is the list bound to the adapter:
        /// either the same reference as _list_all or a filtered copy.
        /// </summary>
        private List<LT_Visit_BO> _list_all = new List<LT_Visit_BO>();
        private List<LT_Visit_BO> _list_current = new List<LT_Visit_BO>();
        private LT_User_BO _user = new LT_User_BO();
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// Taken from the "option" intent extra, default 1. Value 1 queries the user passed in the
        /// intent, and value 7 switches the request op code to "7".
        /// </summary>
        private int _option = 1;


        private ListView lv_visit;
        private TextView tv_fr_date, tv_to_date, tv_total;
        private SearchView sv_customer;
        private Button btn_edit;

        private string fr_date, to_date;

        private DatePickerFragment dialog;
        /// <summary>
        /// Set by ShowDatePickerDialog just before the picker opens: 1 for the from field, 2 for
        /// the to field. UpdateDisplay reads it once the date is chosen. It is separate from
        /// _option.
        /// </summary>
        private int Option;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Customer_Visit_Search);

            FindViews();

            _option = Intent.GetIntExtra("option", 1);
            // _user is only used when _option is 1; other options query the logged-in user from
            // _me.
            _user = JsonConvert.DeserializeObject<LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));

            fr_date = Intent.GetStringExtra("fr_date");
            to_date = Intent.GetStringExtra("to_date");     

            HandleEvents();

            // Runs after HandleEvents, so both date fields start at the passed dates (the login
            // date when none is passed) and the first load happens without a tap.
            Initial_View();
        }

        private void FindViews()
        {
            // _me comes from the local database here, before Initial_View and Populate_ListView
            // read _login_date, _uid and _cc from it.
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tool_title).Text = "CUSTOMER VISIT INFO";

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            tv_total = FindViewById<TextView>(Resource.Id.tv_total);
            sv_customer = FindViewById<SearchView>(Resource.Id.SearchView01);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            btn_edit.Visibility = ViewStates.Visible;
            lv_visit = FindViewById<ListView>(Resource.Id.lv_list);

            // Gives focus to the root layout rather than to an input view such as the search box.
            FindViewById<RelativeLayout>(Resource.Id.RelativeLayout01).RequestFocus();

            try
            {
                DataBase db = new DataBase();
                Theme_BO theme_BO = db.Theme_BO_Select();

                if (theme_BO != null)
                {


                    // The header colour changes only when a theme row exists and its app name is
                    // non-empty. A colour string that Color.ParseColor rejects is swallowed by the
                    // catch, which leaves the layout's header colour.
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

            lv_visit.ItemClick += lv_visit_ItemClick;
            sv_customer.QueryTextChange += SearchView_QueryTextChange;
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
            // Reruns the query with the dates now in the fields. The new result replaces any
            // filter, though the search box keeps its text.
            Populate_ListView();
        }

        private void Initial_View()
        {
            try
            {
                tv_fr_date.Text = fr_date ?? _me._login_date;
                tv_to_date.Text = to_date ?? _me._login_date;
                Populate_ListView();
            }
            catch (Exception ex)
            {

            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker at today. Otherwise the field text is parsed, so the
            // picker opens on the date already shown.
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
            // DatePicker months are zero-based, hence the +1: monthOfYear 0 becomes January.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            try
            {
                // Writes yyyy-MM-dd, which Populate_ListView later parses with DateTime.Parse.
                // Changing a date does not reload the list; the edit button does that.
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
            catch (Exception ex)
            {

            }
        }


        private void lv_visit_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The click position indexes _list_current, which is the list the adapter was last
                // built from, filtered or not.
                LT_Visit_BO lT_Visit_BO = _list_current[e.Position];

                Intent intent = new Intent(this, typeof(LT_Customer_Visit_Activity));
                intent.PutExtra("LT_Visit_BO", JsonConvert.SerializeObject(lT_Visit_BO));
                // The chosen visit goes back as JSON under "LT_Visit_BO" in the result intent,
                // which the caller reads in its activity-result callback.
                SetResult(Result.Ok, intent);
                this.Finish();
            }
            catch (Exception ex)
            {

            }
        }

        private void SearchView_QueryTextChange(object sender, QueryTextChangeEventArgs e)
        {
            try
            {
                // The adapter is rebuilt on every change of the query text, and the total shows
                // the filtered count.
                _list_current = FindInsideList(e.NewText);

                if (_list_current != null)
                {
                    adapter_listview = new LT_Adapter_Listview_Customer_Visit(this, Resource.Layout.LT_Listview_Customer_Visit_Row, _list_current, 1);
                }

                lv_visit.Adapter = adapter_listview;
                tv_total.Text = "Total Visits : " + _list_current.Count.ToString();
                lv_visit.NestedScrollingEnabled = true;



            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Matches case-insensitively on the customer fields _cnm, _cmo and _ref. Null or empty
        /// text returns _list_all itself, so clearing the box restores the full list. Null entries
        /// are skipped, and any exception also falls back to the full list.
        /// </summary>
        private List<LT_Visit_BO> FindInsideList(string text)
        {
            List<LT_Visit_BO> lT_Visit_BOs = _list_all;

            try
            {
                List<LT_Visit_BO> list = new List<LT_Visit_BO>();
                if ((text != null) && (text.Length > 0))
                {
                    foreach (LT_Visit_BO a in lT_Visit_BOs)
                    {
                        if (a != null)
                        {
                            text = text.ToLower();
                            // The fields are joined with spaces, so a query can span two fields.
                            // For example, "abc 01" matches a visit whose _cnm ends in "abc" and
                            // whose _cmo starts with "01".
                            string s = (a._cnm + " " + a._cmo + " " + a._ref);
                            string search_string = s.ToLower();

                            if (search_string.Contains(text))
                            {
                                list.Add(a);
                            }
                        }
                    }
                    return list;
                }
            }
            catch
            {
            }
            return lT_Visit_BOs;
        }

        private async void Populate_ListView()
        {
            LT_Visit_BO lT_Visit_BO = new LT_Visit_BO();
            // string.Format uses the trimmed field text as its format string, so the value sent is
            // the field text as shown: the picker's yyyy-MM-dd or the login date.
            lT_Visit_BO._frd = string.Format(tv_fr_date.Text.Trim(), "yyyy-MM-dd");
            lT_Visit_BO._tod = string.Format(tv_to_date.Text.Trim(), "yyyy-MM-dd");

            // Rejects a range whose from date is after its to date. A from date one day later
            // gives Days 1 and shows the message. The same day gives 0 and passes.
            if (DateTime.Parse(lT_Visit_BO._frd).Subtract(DateTime.Parse(lT_Visit_BO._tod)).Days > 0)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }

            lT_Visit_BO._dept = "0";
            lT_Visit_BO._loc = "0";

            // Option 1 asks for the visits of the user passed in the intent. Any other option asks
            // for the logged-in user's own visits.
            if (_option == 1)
            {
                lT_Visit_BO._suid = _user._id;
            }
            else
            {
                lT_Visit_BO._suid = _me._uid.ToString();
            }

            lT_Visit_BO._uid = _me._uid.ToString();
            lT_Visit_BO._cc = _me._cc.ToString();
            lT_Visit_BO._ref = "0";
            // The op code defaults to "2" and becomes "7" only when _option is 7.
            lT_Visit_BO._op = "2";

            if (_option == 7)
            {
                lT_Visit_BO._op = "7";
            }

            ProgressDialog progress_dialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");

            try
            {
                progress_dialog.Show();

                // The fetch runs off the UI thread. Results are stored in the fields, and all view
                // updates are posted back through RunOnUiThread.
                new Thread(new ThreadStart(async delegate
                 {
                     try
                     {
                         LT_WebService_Access access = new LT_WebService_Access();
                         List<LT_Visit_BO> list = await access.Get_Lt_Customer_Visit_Info(lT_Visit_BO);

                         // A null result becomes an empty list so the count and toast below still
                         // work. _list_current is reset to the full list, which drops any earlier
                         // filter.
                         _list_all = list ?? new List<LT_Visit_BO>();
                         _list_current = _list_all;

                         RunOnUiThread(() =>
                         {
                             try
                             {
                                 if (_list_all != null)
                                 {
                                     adapter_listview = new LT_Adapter_Listview_Customer_Visit(this, Resource.Layout.LT_Listview_Customer_Visit_Row, _list_all, 1);

                                     lv_visit.Adapter = adapter_listview;
                                 }

                                 // An empty result shows a toast, and the total still updates to
                                 // 0.
                                 if (_list_all.Count == 0)
                                 {
                                     Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                 }

                                 tv_total.Text = "Total Visits : " + _list_all.Count.ToString();

                             }
                             catch (Exception e)
                             {
                             }
                         });
                     }
                     catch (Exception ex)
                     {
                     }

                     progress_dialog.Dismiss();
                 })).Start();



            }
            catch
            {

            }

        }
    }
}
