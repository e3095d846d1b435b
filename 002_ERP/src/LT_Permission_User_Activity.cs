/*
 * Lists LT_User_Basic_BO entries for the employee shown in the header, lets the user tick entries
 * and saves the ticked set. The option extra selects the mode. In "1", set by the location screen,
 * the location and department labels are filled and the list is queried by that location. In "2",
 * the location panel is hidden and the query uses location "0" with _op 2, and the same option
 * sets _op on save. list_user holds the state: select-all writes each item's _ha flag and
 * Get_Xml_String reads it. Only select-all and Save are attached to events here.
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
    /// Handling Orientation and ScreenSize itself keeps the activity and list_user alive across
    /// rotation.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LT_Permission_User_Activity : Activity
    {
        ListView lv_user;
        LT_Adapter_User_Permission adapter_listview;

        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        TextView tv_user_code;
        ImageViewAsync user_img;
        TextView tv_name, tv_desig, tv_dept, tv_loc;
        TextView tv_loc_name;
        TextView tv_loc_unique_code;
        /// <summary>
        /// FindViews overwrites this from the intent; if the option extra is missing,
        /// GetStringExtra yields null and neither mode branch runs.
        /// </summary>
        string _option = "1";

        TextView tv_dept_name;
        TextView tv_dept_unique_code;


        List<LT_User_Basic_BO> list_user;
        CheckBox chk_box_all;
        Button btn_send;
        LinearLayout lout_location;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LT_User_List);
            FindViews();
            Initial_View();
            HandleEvents();
        }
        void FindViews()
        {
            try
            {

                _me = new DataBase().LT_User_Own_Info_Select();
                FindViewById<TextView>(Resource.Id.global_toolbar_name_TV).Text = "User Wise Permission";
                new MyCommon_BLL().Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.global_toolbar_userProfile_IV));
                tv_user_code = FindViewById<TextView>(Resource.Id.lt_user_id);
                user_img = FindViewById<ImageViewAsync>(Resource.Id.lt_user_img);
                tv_name = FindViewById<TextView>(Resource.Id.lt_name);
                tv_desig = FindViewById<TextView>(Resource.Id.lt_desig);
                tv_dept = FindViewById<TextView>(Resource.Id.lt_dept);
                tv_loc = FindViewById<TextView>(Resource.Id.lt_loc);
                tv_loc_name = FindViewById<TextView>(Resource.Id.lt_loc_name);
                tv_loc_unique_code = FindViewById<TextView>(Resource.Id.lt_loc_unique_code);
                tv_dept_name = FindViewById<TextView>(Resource.Id.lt_dept_name);
                tv_dept_unique_code = FindViewById<TextView>(Resource.Id.lt_dept_unique_code);

                lout_location = FindViewById<LinearLayout>(Resource.Id.lt_loc_info);


                chk_box_all = FindViewById<CheckBox>(Resource.Id.lt_chk_box_all);
                lv_user = FindViewById<ListView>(Resource.Id.lt_lv_user);
                btn_send = FindViewById<Button>(Resource.Id.lt_btn_send);
                
                btn_send.Visibility = ViewStates.Visible;

                _option = Intent.GetStringExtra("option");

                
                RelativeLayout lnTool = FindViewById<RelativeLayout>(Resource.Id.linearLayoutSendButton);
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

                // Both codes default to "0". Without option "1", the location sent as _code on
                // save is "0", and so is the location used in the query.
                tv_loc_unique_code.Text = "0";
                tv_dept_unique_code.Text = "0";

                if (_option == "1")
                {
                    tv_loc_unique_code.Text = Intent.GetStringExtra("_loc_uc");
                    tv_loc_name.Text = "Location : " + Intent.GetStringExtra("_loc_n");
                    tv_dept_unique_code.Text = Intent.GetStringExtra("_dept_uc");
                    tv_dept_name.Text = "Department : " + Intent.GetStringExtra("_dept_n");
                }

                // Option "2" hides the block that holds the location and department labels, which
                // are left unfilled in that mode.
                if (_option == "2")
                {
                    lout_location.Visibility = ViewStates.Gone;
                }

                MyCommon_BLL cmn_bll = new MyCommon_BLL();
                string url = cmn_bll.Get_User_Image_URL_UserId(tv_user_code.Text, _me._cc);
                new ImageHelper().Load_Image(url, user_img);

                // Not awaited, so list_user is null until the request completes.
                Populate_ListView();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Only select-all and Save are attached; listView_ItemClick is not subscribed to lv_user.
        /// </summary>
        void HandleEvents()
        {
            chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            btn_send.Click += Btn_send_Click;
        }
        /// <summary>
        /// Sets every item's _ha to the checkbox state and rebuilds the adapter so the rows redraw.
        /// If list_user is still null, the foreach throws into the catch and nothing changes.
        /// </summary>
        void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                bool check = chk_box_all.Checked ? true : false;

                foreach (LT_User_Basic_BO _bo in list_user)
                {
                    _bo._ha = check;
                }
                adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_User_Permission_List_View, list_user, 3);
                lv_user.Adapter = adapter_listview;

                return;
            }
            catch (Exception ex)
            {
            }

        }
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
                // This check runs as soon as the dialog is shown. When offline the dialog is closed
                // again, since it returns before the Yes and No handlers are attached.
                if (!new MyCommon_BLL().isInternetAviable(this))
                {
                    ad.Dismiss();
                    new MyMessageForm().Information_Message(this, MyMessage_String.no_internet_conn);
                    return;
                }
                // Yes checks that the list has loaded, then saves with _op 2 in mode "2" and _op 1
                // otherwise, matching the _op used when the list was loaded.
                btn_yes.Click += (se, ev) =>
                {
                    ad.Hide();
                    if (list_user == null || list_user.Count == 0)
                    {
                        new MyMessageForm().Failure_Message(this, "User list is not loaded. Information not saved.");
                        return;
                    }

                    LT_User_Location_BO _user_bo = Get_User_Object();
                    _user_bo._op = 1;
                    if (_option == "2")
                    {
                        _user_bo._op = 2;
                    }

                    Result_BO result_bo = new LT_WebService_Access().Set_Lt_User_UserWise_Permission(_user_bo);
                    if (result_bo._Result)
                        new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                    else
                        new MyMessageForm().Failure_Message(this, "Failure.");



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
        /// _code carries the location code, which is "0" outside mode "1"; this screen does not put
        /// the department code into the save request.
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

                _user_bo._code = tv_loc_unique_code.Text;
                _user_bo._xml_str = Get_Xml_String();
            }
            catch (Exception ex)
            {
            }
            return _user_bo;
        }
        /// <summary>
        /// Builds a one-column table uc holding the _id of each ticked entry, with x as the next
        /// row index. Ticked entries U2 and U4 out of U1 to U4 give row 0 = U2 and row 1 = U4.
        /// </summary>
        string Get_Xml_String()
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("uc"));

            int x = 0;
            foreach (LT_User_Basic_BO _t_bo in list_user)
            {
                if (_t_bo._ha)
                {
                    dataTable.Rows.Add(new Object[] { 1 });
                    dataTable.Rows[x]["uc"] = _t_bo._id;
                    x++;
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dataTable);
        }
        /// <summary>
        /// Loads with an LT_User_BO whose _cc is _me._cc turned into a string and whose _loc is the
        /// location code. Mode "2" overrides these with location "0" and _op 2; otherwise _op is 1
        /// and the location comes from the intent. A null result leaves lv_user without an adapter.
        /// </summary>
        async Task Populate_ListView()
        {
            try
            {
                LT_User_BO _user_bo = new LT_User_BO();
                _user_bo._id = tv_user_code.Text;
                _user_bo._cc = "" + _me._cc;
                _user_bo._loc = tv_loc_unique_code.Text;
                _user_bo._op = 1;
                if (_option == "2")
                {
                    _user_bo._loc = "0";
                    _user_bo._op = 2;
                }

                list_user = await new LT_WebService_Access().Get_Lt_UserPermission_Info(_user_bo);
                if (list_user != null)
                {
                    adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_User_Permission_List_View, list_user, 3);
                    lv_user.Adapter = adapter_listview;
                }
                lv_user.NestedScrollingEnabled = true;
            }
            catch (Exception ex)
            {
            }
        }
        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }
    }
}
