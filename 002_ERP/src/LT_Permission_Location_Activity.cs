/*
 * Shows, for one employee and one department chosen on the department screen, which locations the
 * employee may access, and saves changes to that set. OnCreate fills the views and _me.
 * Initial_View then copies the header extras and the department code from the intent, loads the
 * employee photo and starts the list request, and the handlers are attached last. Select-all and
 * saving both work on the _has_access flags of the LT_User_Location_BO items in list_location.
 * Tapping a location opens the user screen with option "1" and the codes of that location and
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
    /// Handling Orientation and ScreenSize itself keeps the activity from being recreated on
    /// rotation, so list_location and the ticks are kept.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Permission_Location_Activity : Activity
    {
        ListView lv_location;
        LT_Adapter_Loc_Permission adapter_listview;

        /// <summary>
        /// Holds the department code received as _dept_uc. It filters the location request and,
        /// trimmed, becomes the _dept_uni_code sent on save.
        /// </summary>
        TextView tv_dept_unique_code;
        TextView tv_user_code;
        ImageViewAsync user_img;
        TextView tv_name, tv_desig, tv_dept, tv_loc;

        /// <summary>
        /// Null until Populate_ListView's request returns; the select-all handler and the Yes
        /// handler check for that.
        /// </summary>
        List<LT_User_Location_BO> list_location;
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        CheckBox chk_box_all;
        Button btn_send;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_List_Loc_Wise);
            FindViews();
            Initial_View();
            HandleEvents();
        }
        void FindViews()
        {
            try
            {
                // Must run before Initial_View, which passes _me._cc into the photo URL and the
                // list request.
                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.global_toolbar_name_TV).Text = "Location Wise Permission";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.global_toolbar_userProfile_IV));
                tv_dept_unique_code = FindViewById<TextView>(Resource.Id.lt_unique_code);
                tv_user_code = FindViewById<TextView>(Resource.Id.lt_user_id);
                user_img = FindViewById<ImageViewAsync>(Resource.Id.lt_user_img);
                tv_name = FindViewById<TextView>(Resource.Id.lt_name);
                tv_desig = FindViewById<TextView>(Resource.Id.lt_desig);
                tv_dept = FindViewById<TextView>(Resource.Id.lt_dept);
                tv_loc = FindViewById<TextView>(Resource.Id.lt_loc);
                chk_box_all = FindViewById<CheckBox>(Resource.Id.lt_chk_box_all);
                lv_location = FindViewById<ListView>(Resource.Id.lt_lv_location);
                btn_send = FindViewById<Button>(Resource.Id.lt_btn_send);
                RelativeLayout lnTool = FindViewById<RelativeLayout>(Resource.Id.linearLayoutSendButton);
                btn_send.Visibility = ViewStates.Visible;


                lnTool.RequestFocus();

                try
                {
                    DataBase db = new DataBase();
                    Theme_BO themeBO = db.Theme_BO_Select();
                    if (themeBO != null)
                    {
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
                tv_user_code.Text = Intent.GetStringExtra("_id");
                tv_name.Text = Intent.GetStringExtra("_name");
                tv_desig.Text = Intent.GetStringExtra("_u_desig_n");
                tv_dept.Text = Intent.GetStringExtra("_u_dept_n");
                tv_loc.Text = Intent.GetStringExtra("_u_loc_n");
                // Comes from the department row's _dept_uni_code; an empty code is replaced by "0"
                // when saving.
                tv_dept_unique_code.Text = Intent.GetStringExtra("_dept_uc");

                MyCommon_BLL cmn_bll = new MyCommon_BLL();
                // The photo URL is built from the employee id and _me._cc, so this must come after
                // tv_user_code is filled.
                string url = cmn_bll.Get_User_Image_URL_UserId(tv_user_code.Text, _me._cc);
                new ImageHelper().Load_Image(url, user_img);

                // Not awaited, so list_location stays null until the request finishes; the
                // select-all null check and the Save check cover that gap.
                Populate_ListView();
            }
            catch (Exception ex)
            {
            }
        }
        void HandleEvents()
        {
            lv_location.ItemClick += listView_ItemClick;
            chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            btn_send.Click += Btn_send_Click;
        }
        /// <summary>
        /// Forwards the header extras plus option "1", which makes the user screen fill its
        /// location and department labels and query by location.
        /// </summary>
        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(LT_Permission_User_Activity));
                LT_User_Location_BO row = list_location[e.Position];
                intent.PutExtra("_id", tv_user_code.Text);
                intent.PutExtra("_name", tv_name.Text);
                intent.PutExtra("_u_desig_n", tv_desig.Text);
                intent.PutExtra("_u_dept_n", tv_dept.Text);
                intent.PutExtra("_u_loc_n", tv_loc.Text);

                intent.PutExtra("option", "1");//location wise

                // _uni_id is the location's code; the user screen reads it as _loc_uc, queries
                // with it as _loc and saves it as _code.
                intent.PutExtra("_loc_uc", row._uni_id);
                intent.PutExtra("_loc_n", row._name);
                intent.PutExtra("_dept_uc", row._dept_uni_code);
                intent.PutExtra("_dept_n", row._dept_name);
                this.StartActivity(intent);
            }
            catch (Exception ex)
            {
            }

        }
        /// <summary>
        /// Sets every location's _has_access to the checkbox state and rebuilds the adapter so all
        /// rows redraw; before the list loads it does nothing.
        /// </summary>
        void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (list_location != null)
                {
                    foreach (LT_User_Location_BO _bo in list_location)
                    {
                        _bo._has_access = chk_box_all.Checked;
                    }
                    adapter_listview = new LT_Adapter_Loc_Permission(this, Resource.Layout.LT_User_Info_List_View, list_location, 3);
                    lv_location.Adapter = adapter_listview;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// The confirmation dialog works as on the department screen, but Yes goes straight to the
        /// loaded-list check and the save call, with no connectivity check first.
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

                btn_yes.Click += (se, ev) =>
                {
                    ad.Hide();
                    if (list_location == null || list_location.Count == 0)
                    {
                        new MyMessageForm().Failure_Message(this, "Location list is not loaded. Information not saved.");
                        return;
                    }

                    int check = 1;
                    Result_BO result_bo = new Result_BO();
                    LT_User_Location_BO _user_bo = Get_User_Object();
                    _user_bo._op = 1;
                    if (check != 0)
                    {
                        result_bo = new LT_WebService_Access().Set_Lt_UserLocation_Permission(_user_bo);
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
        /// Sends the same fields as the department screen plus the department code, which is
        /// trimmed and replaced by "0" when empty. Example: " 12 " is sent as "12", and "" or "  "
        /// as "0".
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

                _user_bo._dept_uni_code = tv_dept_unique_code.Text.Trim() == "" ? "0" : tv_dept_unique_code.Text.Trim();
                _user_bo._xml_str = Get_Xml_String();
            }
            catch (Exception ex)
            {
            }
            return _user_bo;
        }
        /// <summary>
        /// Builds a one-column table lc holding the _uni_id of each checked location, in list
        /// order, with x tracking the next row index. Checked locations L1 and L3 out of L1 to L3
        /// give row 0 = L1 and row 1 = L3.
        /// </summary>
        string Get_Xml_String()
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("lc"));

            int x = 0;
            foreach (LT_User_Location_BO _t_bo in list_location)
            {
                if (_t_bo._has_access)
                {
                    dataTable.Rows.Add(new Object[] { 1 });
                    dataTable.Rows[x]["lc"] = _t_bo._uni_id;
                    x++;
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dataTable);
        }
        /// <summary>
        /// Requests the locations for this employee within the department held in
        /// tv_dept_unique_code, using _op 1. A null result leaves the list without an adapter, and
        /// any exception is swallowed here.
        /// </summary>
        async Task Populate_ListView()
        {
            try
            {
                LT_User_Location_BO _user_bo = new LT_User_Location_BO();
                _user_bo._user_id = tv_user_code.Text;
                _user_bo._c_code = _me._cc;
                _user_bo._dept_uni_code = tv_dept_unique_code.Text;
                _user_bo._op = 1;
                list_location = await new LT_WebService_Access().Get_Lt_UserLocation_Permission(_user_bo);
                if (list_location != null)
                {
                    adapter_listview = new LT_Adapter_Loc_Permission(this, Resource.Layout.LT_User_Info_List_View, list_location, 3);
                    lv_location.Adapter = adapter_listview;
                }
                lv_location.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
