/*
 * Manages a per-company list of users who hold one approval grant and saves the ticked set.
 * OnCreate finds the views, wires the handlers and starts an asynchronous load through
 * Get_Permission; the load fills list_user, which both handlers share. The select-all box sets
 * every user's _ha flag and rebinds the list. Save turns the ticked _id values into an XML table
 * and sends it through Set_Permission. Subclasses override only Title, Set_Permission and
 * Get_Permission; the rest of the flow is shared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Who may approve invoice: every user of the company with a tick for the grant; save sends the
    /// ticked ids and the service keeps exactly that set. The delivery and collection screens are the
    /// same list with their own title and endpoints.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Permission_Invoice_Activity : Activity
    {
        ListView lv_user;
        LT_Adapter_User_Permission adapter_listview;
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        List<LT_User_Basic_BO> list_user;
        CheckBox chk_box_all;
        Button btn_send;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_Permission_User_List);
            FindViews();
            HandleEvents();
            // The returned Task is not awaited, so OnCreate finishes before the list arrives.
            // Until the load completes, list_user is null and Save shows the not-loaded message.
            Populate_ListView();
        }

        /// <summary>
        /// FindViews reads Title inside OnCreate. Virtual dispatch reaches a subclass override even
        /// from that base-class call.
        /// </summary>
        protected virtual string Title => "Invoice Permission";
        protected virtual Result_BO Set_Permission(LT_User_Location_BO bo) => new LT_WebService_Access().Set_Permission_Invoice(bo);
        /// <summary>
        /// Both endpoints take the signed-in user's id, the company code and op 1, as set up by the
        /// callers below.
        /// </summary>
        protected virtual Task<List<LT_User_Basic_BO>> Get_Permission(LT_User_BO bo) => new LT_WebService_Access().Get_Permission_Invoice(bo);

        void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.global_toolbar_name_TV).Text = Title;
            chk_box_all = FindViewById<CheckBox>(Resource.Id.lt_chk_box_all);
            lv_user = FindViewById<ListView>(Resource.Id.lt_lv_user);
            btn_send = FindViewById<Button>(Resource.Id.lt_btn_send);
        }

        void HandleEvents()
        {
            chk_box_all.CheckedChange += Chk_box_all_CheckedChange;
            btn_send.Click += Btn_send_Click;
        }

        /// <summary>
        /// Until the list loads, list_user is null and the loop throws. The catch swallows it, so
        /// ticking then changes nothing.
        /// </summary>
        void Chk_box_all_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                foreach (LT_User_Basic_BO _bo in list_user)
                {
                    _bo._ha = chk_box_all.Checked;
                }
                // Builds a new adapter over the same list, so every row redraws with its new _ha
                // value. It passes the same mode value, 3, as the first load.
                adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_User_Permission_List_View, list_user, 3);
                lv_user.Adapter = adapter_listview;
            }
            catch (Exception ex)
            {
            }
        }

        void Btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops the save when no list has loaded. Otherwise an empty set would be sent for
                // a list the user never saw.
                if (list_user == null || list_user.Count == 0)
                {
                    new MyMessageForm().Failure_Message(this, "User list is not loaded. Information not saved.");
                    return;
                }
                LT_User_Location_BO _user_bo = new LT_User_Location_BO();
                _user_bo._c_code = _me._cc;
                _user_bo._entry_by = _me._uid + "";
                _user_bo._op = 1;
                _user_bo._xml_str = Get_Xml_String();
                // Set_Permission returns its result directly, so the save runs synchronously on
                // the UI thread. If the call throws, the catch below hides it and no message
                // appears.
                Result_BO result_bo = Set_Permission(_user_bo);
                if (result_bo._Result)
                    new MyMessageForm().Succesfull_Message(this, "Information Saved Successfully.");
                else
                    new MyMessageForm().Failure_Message(this, "Failure.");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// One row per ticked user, with the _id in column "uc".
        /// </summary>
        string Get_Xml_String()
        {
            // When nothing is ticked, the table still has its "uc" column but no rows, and that
            // empty table is serialised and sent.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("uc"));
            foreach (LT_User_Basic_BO _t_bo in list_user)
            {
                if (_t_bo._ha)
                {
                    dataTable.Rows.Add(new Object[] { _t_bo._id });
                }
            }
            return new MyCommon_BLL().Get_XmlString_From_DataTable(dataTable);
        }

        async Task Populate_ListView()
        {
            try
            {
                LT_User_BO _user_bo = new LT_User_BO();
                _user_bo._id = _me._uid;
                _user_bo._cc = "" + _me._cc;
                _user_bo._op = 1;
                // If the service returns null, no adapter is set and list_user stays null. The
                // list then stays empty and Save refuses to send.
                list_user = await Get_Permission(_user_bo);
                if (list_user != null)
                {
                    adapter_listview = new LT_Adapter_User_Permission(this, Resource.Layout.LT_User_Permission_List_View, list_user, 3);
                    lv_user.Adapter = adapter_listview;
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
