/*
 * Shows which departments an employee, passed in through intent extras, has access to, and lets
 * the user change and save that access. OnCreate runs FindViews, Initial_View and HandleEvents in
 * that order. Views and the logged-in record _me must exist before the header is filled and the
 * department list is requested, and list_department is only set later, when Populate_ListView's
 * web call returns. The editable state is the _has_access flag on each LT_User_Location_BO in
 * list_department: the adapter shows it, select-all writes it, and Get_User_Object and
 * Get_Xml_String read it back on save. Tapping a row opens the location screen for that
 * department.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using BO;
using System.Data;
using Android.Graphics;
using Android.Provider;
using Android.Graphics.Drawables;
using FFImageLoading.Views;
using Android.Content.Res;

namespace ERP
{
    /// <summary>
    /// Because the activity handles Orientation and ScreenSize itself, Android does not recreate it
    /// on rotation, so list_department and the user's ticks survive turning the device.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Permission_Department_Activity : Activity
    {
        ListView lv_dept;
        LT_Adapter_Dept_Permission adapter_listview;

        TextView tv_user_code;
        ImageViewAsync user_img;
        TextView tv_name, tv_desig, tv_dept, tv_loc;

        /// <summary>
        /// Null until Populate_ListView's request returns, and stays null if the server returns
        /// null; select-all and Save both test for that before touching it.
        /// </summary>
        List<LT_User_Location_BO> list_department;
        /// <summary>
        /// Replaced in FindViews by the locally stored record; its _cc and _uid go into every
        /// request this screen sends.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CheckBox chk_box_all;
        Button btn_send;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            // The layout must be set before FindViews, since every FindViewById there looks up ids
            // in it.
            SetContentView(Resource.Layout.LT_User_List_Dept_Wise);
            FindViews();
            // Initial_View reads the header views and starts the list request, so it must follow
            // FindViews; events are attached last.
            Initial_View();
            HandleEvents();
        }
        void FindViews()
        {
            try
            {
                // Loaded first so _me is ready for Initial_View and Populate_ListView; if this
                // throws, the outer catch also skips all the view lookups below.
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.global_toolbar_name_TV).Text = "DEPT. WISE PERMISSION";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.global_toolbar_userProfile_IV));
                tv_user_code = FindViewById<TextView>(Resource.Id.lt_user_id);
                user_img = FindViewById<ImageViewAsync>(Resource.Id.lt_user_img);
                tv_name = FindViewById<TextView>(Resource.Id.lt_name);
                tv_desig = FindViewById<TextView>(Resource.Id.lt_desig);
                tv_dept = FindViewById<TextView>(Resource.Id.lt_dept);
                tv_loc = FindViewById<TextView>(Resource.Id.lt_loc);
                chk_box_all = FindViewById<CheckBox>(Resource.Id.lt_chk_box_all);
                lv_dept = FindViewById<ListView>(Resource.Id.lt_lv_dept);
                btn_send = FindViewById<Button>(Resource.Id.lt_btn_send);
                RelativeLayout lnTool = FindViewById<RelativeLayout>(Resource.Id.linearLayoutSendButton);
                btn_send.Visibility = ViewStates.Visible;


                // Moves initial focus onto the send-button container when the screen opens.
                lnTool.RequestFocus();

                // Theme loading has its own try, so a missing theme row or a colour string that
                // Color.ParseColor rejects only leaves the toolbar in its default colour.
                try
                {
                    DataBase db = new DataBase();
                    Theme_BO themeBO = db.Theme_BO_Select();
                    if (themeBO != null)
                    {
                        // The toolbar is recoloured only when a theme exists and its _app_name is
                        // non-empty; the colour comes from _bottom_color.
                        if (themeBO._app_name != "")
                        {
                            LinearLayout toolbar = FindViewById<LinearLayout>(Resource.Id.global_toolbar);
                            toolbar.SetBackgroundColor(Color.ParseColor(themeBO._bottom_color));
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception ex)
            {
            }
        }
        void Initial_View()
        {
            try
            {
                // These extras carry the employee header from the calling screen; the id placed in
                // tv_user_code is what Populate_ListView and Get_User_Object send as _user_id.
                tv_user_code.Text = Intent.GetStringExtra("_id");
                tv_name.Text = Intent.GetStringExtra("_name");
                tv_desig.Text = Intent.GetStringExtra("_u_desig_n");
                tv_dept.Text = Intent.GetStringExtra("_u_dept_n");
                tv_loc.Text = Intent.GetStringExtra("_u_loc_n");

                // This call is not awaited, so OnCreate carries on and wires the events while the
                // request runs. list_department stays null until the request completes, which is why
                // the select-all handler checks for null.
                Populate_ListView();
            }
            catch (Exception ex)
            {
            }
        }
        void HandleEvents()
        {
            // ItemClick can only fire once an adapter with rows is set, which happens after
            // list_department is assigned, so indexing into the list in the click handler follows
            // a loaded list.
            lv_dept.ItemClick += listView_ItemClick;
            chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            btn_send.Click += Btn_send_Click;
        }
        /// <summary>
        /// Tapping a department opens its locations. The header extras are passed on so the next
        /// screen shows the same employee. e.Position indexes list_department because the adapter is
        /// built from that same list in the same order.
        /// </summary>
        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_Permission_Location_Activity));
                LT_User_Location_BO row = list_department[e.Position];
                intent.PutExtra("_id", tv_user_code.Text);
                intent.PutExtra("_name", tv_name.Text);
                intent.PutExtra("_u_desig_n", tv_desig.Text);
                intent.PutExtra("_u_dept_n", tv_dept.Text);
                intent.PutExtra("_u_loc_n", tv_loc.Text);
                // The department code travels on as _dept_uc; the location screen uses it as the
                // filter for its request and sends it back on save.
                intent.PutExtra("_dept_uc", row._dept_uni_code);
                intent.PutExtra("_dept_n", row._dept_name);
                this.StartActivity(intent);
            }
            catch (Exception ex)
            {
            }

        }
        /// <summary>
        /// Writes the select-all state into every department, then builds a new adapter over the
        /// same list. If the list is not loaded yet, ticking the box changes nothing.
        /// </summary>
        void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {

            try
            {
                if (list_department != null)
                {
                    foreach (LT_User_Location_BO _bo in list_department)
                    {
                        _bo._has_access = chk_box_all.Checked;
                    }
                    // A fresh adapter over the same list makes every visible row rebind with the
                    // new flags; the arguments match those used in Populate_ListView.
                    adapter_listview = new LT_Adapter_Dept_Permission(this, Resource.Layout.LT_User_Dept_Info_List_View, list_department, 3);
                    lv_dept.Adapter = adapter_listview;
                    lv_dept.NestedScrollingEnabled = true;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Builds a custom yes/no dialog from Generic_Message_Layout. Nothing is sent until Yes is
        /// tapped, and the connectivity and list checks run only at that moment.
        /// </summary>
        void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Generic_Message_Layout, null);
                Button btn_yes = view.FindViewById<Button>(Resource.Id.gen_mes_btn_yes);
                Button btn_no = view.FindViewById<Button>(Resource.Id.gen_mes_btn_no);
                TextView tv_title = view.FindViewById<TextView>(Resource.Id.gen_mes_title);
                TextView tv_mes = view.FindViewById<TextView>(Resource.Id.gen_mes_text);

                tv_title.Text = "Save Info";
                tv_mes.Text = "Do you want to save ?";

                builder.SetView(view);
                Android.App.AlertDialog ad = builder.Create();
                ad.Show();

                // Checks run in order: connectivity first, then a loaded, non-empty list. A list
                // that failed to load is therefore never turned into an empty selection and sent.
                btn_yes.Click += (se, ev) =>
                {
                    ad.Hide();
                    if (!new MyCommon_BLL().isInternetAviable(this))
                    {
                        new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                        return;
                    }
                    if (list_department == null || list_department.Count == 0)
                    {
                        new MyMessageForm().Failure_Message(this, "Department list is not loaded. Information not saved.");
                        return;
                    }

                    int check = 1;
                    Result_BO result_bo = new Result_BO();
                    LT_User_Location_BO _user_bo = Get_User_Object();
                    _user_bo._op = 1;
                    if (check != 0)
                    {
                        // The save call returns a Result_BO directly; only its _Result decides
                        // whether the success or the failure message is shown.
                        result_bo = new LT_WebService_Access().Set_Lt_User_Department_Permission(_user_bo);
                        if (result_bo._Result)
                            new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                        else
                            new MyMessageForm().Failure_Message(this, "Failure.");
                    }
                    else
                    {
                        Toast.MakeText(this, result_bo._Message, ToastLength.Long).Show();
                    }

                };
                btn_no.Click += (se, ev) =>
                {
                    ad.Hide();
                };
            }
            catch (Exception ex)
            {
            }

        }
        /// <summary>
        /// Packs _me._cc, the saving user's _uid as a string, the trimmed employee id and the XML
        /// of checked departments. If a step throws, the partly filled object is still returned and
        /// sent.
        /// </summary>
        LT_User_Location_BO Get_User_Object()
        {
            LT_User_Location_BO _user_bo = new LT_User_Location_BO();
            try
            {
                _user_bo._c_code = _me._cc;
                _user_bo._entry_by = _me._uid + "";
                _user_bo._user_id = tv_user_code.Text.Trim();
                _user_bo._op = 1;
                _user_bo._xml_str = Get_Xml_String();
            }
            catch (Exception ex)
            {
            }
            return _user_bo;
        }
        /// <summary>
        /// Collects the _dept_uni_code of each checked department into a one-column table named _c
        /// and converts it with Get_XmlString_From_DataTable. x counts the rows added so far, so
        /// each new row is Rows[x]. Example: with departments A, B and C where only B and C are
        /// checked, B goes into row 0 and C into row 1. With nothing checked, the table has the
        /// column and no rows.
        /// </summary>
        string Get_Xml_String()
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("_c"));

            int x = 0;
            foreach (LT_User_Location_BO _t_bo in list_department)
            {
                if (_t_bo._has_access)
                {
                    // The placeholder 1 fills the only column and is overwritten on the next line
                    // with the department code.
                    dataTable.Rows.Add(new Object[] { 1 });
                    dataTable.Rows[x]["_c"] = _t_bo._dept_uni_code;
                    x++;
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dataTable);
        }
        /// <summary>
        /// Requests this employee's departments with their access flags, keyed by user id, _me._cc
        /// and _op 1. On a null result no adapter is set, so the list stays empty and select-all
        /// and Save treat it as not loaded. Any exception, including a network failure, is
        /// swallowed here, and because the caller does not await the task nothing else learns of
        /// it.
        /// </summary>
        async Task Populate_ListView()
        {
            try
            {
                LT_User_Location_BO _user_bo = new LT_User_Location_BO();
                _user_bo._user_id = tv_user_code.Text;
                _user_bo._c_code = _me._cc;
                _user_bo._op = 1;
                list_department = await new LT_WebService_Access().Get_Lt_Department_Permission(_user_bo);
                if (list_department != null)
                {
                    adapter_listview = new LT_Adapter_Dept_Permission(this, Resource.Layout.LT_User_Dept_Info_List_View, list_department, 3);
                    lv_dept.Adapter = adapter_listview;
                }
                lv_dept.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
