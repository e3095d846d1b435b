/*
 * Keeps a supplier form and a supplier list in step with the web service. Populate_ListView
 * fetches suppliers into list_supplier and binds the list, and tapping a row copies that supplier
 * into the form, including its id in tv_sid. Btn_save_Click builds a supplier object from the form
 * and sends it with Set_Supplier. On success it clears the form and reloads the list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using BO;

namespace ERP
{
    /// <summary>
    /// Adds and changes suppliers. A tapped row of the list loads the supplier into the form, and
    /// the next save changes it (op "2"); a cleared form adds a new one (op "1").
    /// </summary>
    [Activity(Label = "Supplier Entry", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Supplier_Entry_Activity : Activity
    {
        #region DECLARE VARIABLE
        private TextView tv_sid;
        private EditText et_name, et_address, et_mobile, et_email, et_person;
        private Button btn_save, btn_clear;
        private ListView lv_supplier;
        /// <summary>
        /// Row positions from the list view index into this list; it is replaced only together with
        /// a new adapter, which keeps the two aligned.
        /// </summary>
        private List<OR_Supplier_BO> list_supplier = new List<OR_Supplier_BO>();
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        #endregion

        #region INITIAL
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Supplier_Entry);
            FindViews();
            HandleEvents();
            // Populate_ListView runs after FindViews because it reads _me and binds lv_supplier.
            Populate_ListView();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.txt_title).Text = "Supplier Entry";
            tv_sid = FindViewById<TextView>(Resource.Id.tv_sid);
            et_name = FindViewById<EditText>(Resource.Id.et_supp_name);
            et_address = FindViewById<EditText>(Resource.Id.et_supp_address);
            et_mobile = FindViewById<EditText>(Resource.Id.et_supp_mobile);
            et_email = FindViewById<EditText>(Resource.Id.et_supp_email);
            et_person = FindViewById<EditText>(Resource.Id.et_supp_person);
            btn_save = FindViewById<Button>(Resource.Id.btn_save);
            btn_clear = FindViewById<Button>(Resource.Id.btn_clear);
            lv_supplier = FindViewById<ListView>(Resource.Id.lv_supplier);
        }

        private void HandleEvents()
        {
            btn_save.Click += Btn_save_Click;
            btn_clear.Click += Btn_clear_Click;
            lv_supplier.ItemClick += Lv_supplier_ItemClick;
        }
        #endregion

        private async void Btn_save_Click(object sender, EventArgs e)
        {
            OR_Supplier_BO bo = new OR_Supplier_BO();
            bo._cc = _me._cc;
            bo._sid = tv_sid.Text.Trim();
            bo._snm = et_name.Text.Trim();
            bo._add = et_address.Text.Trim();
            bo._mob = et_mobile.Text.Trim();
            bo._email = et_email.Text.Trim();
            bo._pnm = et_person.Text.Trim();
            bo._st = "A";
            bo._uid = _me._uid;
            bo._eby = _me._uid;
            // A shown supplier id means a change of that supplier; none means a new one.
            bo._op = bo._sid == "" ? "1" : "2";
            // The name is the only field checked; the check runs before the dialog opens, so an
            // empty name sends nothing.
            if (bo._snm == "")
            {
                new MyMessageForm().Information_Message(this, "Please enter supplier name.");
                return;
            }

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Saving...");
            prodialog.Show();
            // Awaiting keeps the handler on the UI thread, so the dialog and messages below can
            // touch views directly.
            Result_BO rbo = await new LT_WebService_Access().Set_Supplier(bo);
            prodialog.Dismiss();
            if (rbo != null && rbo._Result)
            {
                new MyMessageForm().Succesfull_Message(this, rbo._Message);
                // Clearing empties tv_sid, so a save after a successful change adds a new supplier
                // unless a row is tapped again.
                Clear_View();
                Populate_ListView();
            }
            else
            {
                // A null result shows the failure message with empty text.
                new MyMessageForm().Failure_Message(this, rbo == null ? "" : rbo._Message);
            }
        }

        private void Btn_clear_Click(object sender, EventArgs e)
        {
            Clear_View();
        }

        private void Lv_supplier_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Every form field is overwritten, so unsaved edits in the form are replaced by the
            // tapped supplier.
            OR_Supplier_BO bo = list_supplier[e.Position];
            tv_sid.Text = bo._sid;
            et_name.Text = bo._snm;
            et_address.Text = bo._add;
            et_mobile.Text = bo._mob;
            et_email.Text = bo._email;
            et_person.Text = bo._pnm;
        }

        private void Clear_View()
        {
            tv_sid.Text = "";
            et_name.Text = "";
            et_address.Text = "";
            et_mobile.Text = "";
            et_email.Text = "";
            et_person.Text = "";
        }

        private async void Populate_ListView()
        {
            try
            {
                OR_Supplier_BO bo = new OR_Supplier_BO();
                bo._cc = _me._cc;
                bo._uid = _me._uid;
                // A null result becomes an empty list, so the Count check and later row taps see
                // no rows rather than null.
                list_supplier = await new LT_WebService_Access().Get_Supplier(bo) ?? new List<OR_Supplier_BO>();
                lv_supplier.Adapter = new LT_Adapter_Listview_Supplier(this, Resource.Layout.LT_Supplier_Listview_Row, list_supplier, 1);
                if (list_supplier.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
            }
            catch (Exception ex) { }
        }
    }
}
