/*
 * Shows the bills of one user, passed in as the JSON extra "LT_User_BO", for a date range. The
 * "option" extra, default 1, decides what a tapped row does: with 3 the bill goes back to the
 * caller as the result and this screen closes, and with any other value bill entry opens with
 * option 10. Optional "fr_date" and "to_date" extras preset the range; otherwise both ends use the
 * login date. The list loads on open and each time the edit button is pressed. The request runs
 * off the UI thread and the adapter is bound through RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// The bills of one user for a date range. Opened by the bill entry (option 3) a row goes back
    /// to it for editing; opened from the bill menu a row opens the bill read-only (option 10).
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class LT_Bill_Search_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region Global Variable Declaration

        /// <summary>
        /// Replaced in FindViews by the stored sign-in row; supplies the requesting user id and the
        /// company code.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        private LT_Adapter_Listview_Bill adapter_listview;
        private ListView lv_list;
        private TextView tv_fr_date, tv_to_date;
        private Button btn_edit;
        /// <summary>
        /// Replaced by each search; row positions index into it, so it must be the same list the
        /// adapter shows.
        /// </summary>
        private List<LT_Bill_BO> _list_all = new List<LT_Bill_BO>();

        /// <summary>
        /// The user whose bills are listed; its _id goes out as _suid, while _me's id goes as _uid.
        /// </summary>
        LT_User_BO _user = new LT_User_BO();
        private DatePickerFragment dialog;
        /// <summary>
        /// Which date field opened the picker: 1 for from-date, anything else for to-date.
        /// </summary>
        private int Option;
        /// <summary>
        /// Screen mode from the "option" extra; only the value 3 changes behaviour, in
        /// lv_list_ItemClick.
        /// </summary>
        private int _option = 1;
        #endregion

        #region BEGIN POINT
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_Bill_Search);

            // Falls back to 1 when the caller sent no "option" extra.
            _option = Intent.GetIntExtra("option", 1);

            FindViews();

            // Must be set before Initial_View, whose first load reads _user._id.
            _user = JsonConvert.DeserializeObject<LT_User_BO>(Intent.GetStringExtra("LT_User_BO"));

            HandleEvents();
            Initial_View();
        }
        #endregion
        #region FindViews

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.tool_title).Text = "BILL INFO";

            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            btn_edit = FindViewById<Button>(Resource.Id.btn_edit);
            lv_list = FindViewById<ListView>(Resource.Id.lv_list);
            FindViewById<RelativeLayout>(Resource.Id.RelativeLayout01).RequestFocus();

            try
            {
                Theme_BO _cbo = new DataBase().Theme_BO_Select();
                if (_cbo != null && _cbo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.lin_header).SetBackgroundColor(Color.ParseColor(_cbo._bottom_color));
                }
            }
            catch (Exception e) { }
        }
        #endregion
        #region HandleEvents

        private void HandleEvents()
        {
            btn_edit.Click += Btn_edit_Click;
            lv_list.ItemClick += lv_list_ItemClick;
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
                // The fallback applies only when an extra is absent, not when it is empty; any
                // exception from the first load is swallowed here and leaves the list empty.
                tv_fr_date.Text = Intent.GetStringExtra("fr_date") ?? _me._login_date;
                tv_to_date.Text = Intent.GetStringExtra("to_date") ?? _me._login_date;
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

        #region lv_list_ItemClick

        private void lv_list_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                LT_Bill_BO bo = _list_all[e.Position];

                Intent intent = new Intent(this, typeof(LT_Bill_Entry_Activity));
                intent.PutExtra("LT_Bill_BO", JsonConvert.SerializeObject(bo));
                // In mode 3 the intent only carries the serialized bill back to the caller under
                // "LT_Bill_BO"; its target class is not started.
                if (_option == 3)
                {
                    SetResult(Result.Ok, intent);
                    Finish();
                }
                else
                {
                    // In other modes bill entry is started on top of this screen, which stays on
                    // the back stack.
                    intent.PutExtra("option", 10);
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Populate_ListView

        private void Populate_ListView()
        {
            LT_Bill_BO _bo = new LT_Bill_BO();

            // Trimmed before parsing and before being sent, so stray spaces around the date text
            // do not reach the server.
            _bo._frd = tv_fr_date.Text.Trim();
            _bo._tod = tv_to_date.Text.Trim();

            // Subtract gives from minus to; Days is positive only when the from-date is a whole
            // day or more later, so equal dates give 0 and pass, while from one day after to gives
            // 1 and shows the message.
            if (DateTime.Parse(_bo._frd).Subtract(DateTime.Parse(_bo._tod)).Days > 0)
            {
                new MyMessageForm().Information_Message(this, "To date cannot less than from date. Please enter valid date.");
                return;
            }

            _bo._dept = "0";
            _bo._loc = "0";
            _bo._suid = _user._id;
            _bo._uid = _me._uid;
            _bo._cc = _me._cc;
            // _ref "0" and _op "2" are fixed values sent with every search from this screen.
            _bo._ref = "0";
            _bo._op = "2";

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Loading...");
            try
            {
                prodialog.Show();
                // ThreadStart returns void, so this async lambda ends the new thread at its first
                // await and the rest resumes without the UI context, which is why views are
                // touched only through RunOnUiThread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    try
                    {
                        _list_all = await new LT_WebService_Access().Get_Lt_Bill_Info(_bo);

                        RunOnUiThread(() =>
                        {
                            try
                            {
                                adapter_listview = new LT_Adapter_Listview_Bill(this, Resource.Layout.LT_Listview_Bill_Row, _list_all, 1);
                                lv_list.Adapter = adapter_listview;
                                if (_list_all.Count == 0)
                                {
                                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                                }
                            }
                            catch (Exception r) { }
                        });
                    }
                    catch (Exception ex) { }
                    // Runs after the awaited call whether it succeeded or threw, so the dialog
                    // always closes once the fetch finishes.
                    prodialog.Dismiss();
                })).Start();
            }
            catch
            {
                // This catch covers only showing the dialog and starting the thread; errors inside
                // the worker are caught there.
                return;
            }
        }
        #endregion
    }
}
