/*
 * Lets the signed-in user write one dated task and send it to a set of officers. Initial_View
 * fetches the officers this user may assign to into the shared static list
 * MyStatic_Class._lt_user_basic_all. The picker screen and Remove_Button_Click change the _ha flag
 * on those same objects, and Populate_ListView rebuilds the shown list from whichever are flagged.
 * Btn_send_Click sends the flagged officers' ids as XML, together with the date and message, and
 * reloads the officer list after a successful send.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using BO;

namespace ERP
{
    /// <summary>
    /// Assigns one task (date, message) to the officers picked in LT_User_Search_Assign_Activity.
    /// The officers the user may assign to are loaded into MyStatic_Class._lt_user_basic_all, which
    /// the picker reads and ticks (_ha); the ticked ones are listed here, each with a remove button.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_Task_Assign_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// The signed-in user's record from the local database; its _uid, _cc and _login_date feed
        /// every request and the default task date.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        TextView tv_date;
        EditText et_message;
        Button btn_add, btn_send;
        ListView lv_user;
        LT_Adapter_User_Task_Assign adapter_listview;
        /// <summary>
        /// The officers shown on screen and the ones sent. Every Populate_ListView call rebuilds it
        /// from the static list, so it is not edited directly.
        /// </summary>
        List<LT_User_Basic_BO> _list_assigned = new List<LT_User_Basic_BO>();
        DatePickerFragment dialog;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.LT_Task_Assign);
            // FindViews must run first, because it loads _me, which Initial_View reads for the
            // date and the request.
            FindViews();
            HandleEvents();
            Initial_View();
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_page_title).Text = "TASK ASSIGN";
            new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.iv_user));
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            et_message = FindViewById<EditText>(Resource.Id.et_message);
            btn_add = FindViewById<Button>(Resource.Id.btn_add);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            lv_user = FindViewById<ListView>(Resource.Id.lv_user);
            FindViewById<RelativeLayout>(Resource.Id.rl_main).RequestFocus();
            try
            {
                Theme_BO _tbo = new DataBase().Theme_BO_Select();
                // The bottom bar is recoloured only when a stored theme has a non-empty app name;
                // a colour string that fails to parse throws and is swallowed, leaving the default
                // colour.
                if (_tbo != null && _tbo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.ll_bottom).SetBackgroundColor(Color.ParseColor(_tbo._bottom_color));
                }
            }
            catch (Exception ex) { }
        }
        private void HandleEvents()
        {
            tv_date.Click += (a, b) =>
            {
                // The picker opens on the date currently shown, so the text must be parseable by
                // Convert.ToDateTime; OnDateSet writes the chosen date back.
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_date.Text), this);
                dialog.Show(FragmentManager, null);
            };
            btn_add.Click += Btn_add_Click;
            btn_send.Click += Btn_send_Click;
        }
        /// <summary>
        /// A fresh list of officers with nobody ticked, so the picker starts empty.
        /// </summary>
        private async void Initial_View()
        {
            // The task date starts at the user's login date and is reset to it whenever this runs
            // again after a send.
            tv_date.Text = _me._login_date;
            try
            {
                LT_User_Location_BO _bo = new LT_User_Location_BO();
                _bo._user_id = _me._uid;
                _bo._c_code = _me._cc;
                _bo._op = 1;
                // Populate_ListView runs only after the await completes; if the fetch throws, the
                // catch leaves both the previous static list and the shown list unchanged.
                MyStatic_Class._lt_user_basic_all = await new LT_WebService_Access().Get_LT_User_Info_List_BasedOnAccess(_bo);
                Populate_ListView();
            }
            catch (Exception ex) { }
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months are zero-based, so monthOfYear 0 becomes month 1. The date is
            // written as yyyy-MM-dd, the same form that is parsed back on the next tap.
            tv_date.Text = new DateTime(year, monthOfYear + 1, dayOfMonth).ToString("yyyy-MM-dd");
        }
        private void Btn_add_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(LT_User_Search_Assign_Activity));
            // Option "1" is passed as a string extra; request code 1 is what OnActivityResult
            // checks on return.
            intent.PutExtra("option", "1");
            StartActivityForResult(intent, 1);
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // No data is read from the result: the picker sets the _ha flags on the shared static
            // list in place, so rebuilding the list is enough. A cancelled pick leaves the list as
            // it was.
            if ((requestCode == 1) && (resultCode == Result.Ok))
            {
                Populate_ListView();
            }
        }
        private void Populate_ListView()
        {
            // Only ticked officers are shown. A new adapter is built each time, and the remove
            // handler is attached to that new adapter.
            _list_assigned = MyStatic_Class._lt_user_basic_all.Where(u => u._ha).ToList();
            adapter_listview = new LT_Adapter_User_Task_Assign(this, Resource.Layout.LT_Item_Adapter_User_Task_Assign, _list_assigned, 1);
            adapter_listview.ItemButtonClick += Remove_Button_Click;
            lv_user.Adapter = adapter_listview;
        }
        /// <summary>
        /// The row's button carries the officer id in its tag; the officer is unticked and leaves
        /// the list.
        /// </summary>
        private void Remove_Button_Click(object sender, EventArgs e)
        {
            string _id = ((Button)sender).Tag.ToString();
            // Every entry with the tagged id is unticked, so duplicates of one officer all leave
            // together.
            foreach (LT_User_Basic_BO _item in MyStatic_Class._lt_user_basic_all.Where(u => u._id == _id))
            {
                _item._ha = false;
            }
            Populate_ListView();
        }
        private void Btn_send_Click(object sender, EventArgs e)
        {
            // A whitespace-only message counts as empty; both checks return before any request is
            // built.
            if (et_message.Text.Trim() == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter the task.");
                return;
            }
            if (_list_assigned.Count == 0)
            {
                new MyMessageForm().Information_Message(this, "Please add at least one officer.");
                return;
            }

            // One column "uc" with one row per assigned officer id; it becomes the XML string that
            // carries the recipients in _bo._xml.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("uc"));
            foreach (LT_User_Basic_BO _item in _list_assigned)
            {
                dataTable.Rows.Add(new Object[] { _item._id });
            }

            LT_Task_BO _bo = new LT_Task_BO();
            // The assigner's id fills both _tb and _id, _rfn is left empty, and _op "1" is sent.
            _bo._tb = _me._uid;
            _bo._id = _me._uid;
            _bo._rfn = "";
            _bo._td = tv_date.Text;
            _bo._tm = et_message.Text.Trim();
            _bo._cc = _me._cc;
            _bo._xml = new MyCommon_BLL().Get_XmlString_From_DataTable(dataTable);
            _bo._op = "1";

            ProgressDialog pd = new MyCommon_BLL().Get_ProgressDialog(this, "Sending Please wait...");
            pd.Show();
            // The request runs on a worker thread so the progress dialog stays responsive; view
            // updates go back through RunOnUiThread.
            new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
            {
                try
                {
                    Result_BO _result_bo = await new LT_WebService_Access().Set_LT_Task_Assign_Ins_Upd_Del(_bo);
                    RunOnUiThread(() =>
                    {
                        if (_result_bo._Result)
                        {
                            new MyMessageForm().Succesfull_Message(this, _result_bo._Message);
                            et_message.Text = "";
                            // After a successful send, the message is cleared and Initial_View
                            // refetches the officers and resets the date, so the next task starts
                            // with no recipients.
                            Initial_View();
                        }
                        else
                        {
                            new MyMessageForm().Information_Message(this, _result_bo._Message);
                        }
                    });
                }
                catch (Exception ex) { }
                // Runs after success, failure or a swallowed exception alike.
                pd.Dismiss();
            })).Start();
        }
    }
}
