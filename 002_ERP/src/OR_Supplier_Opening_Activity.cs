/*
 * Lets the user record an opening balance for a supplier and see the balances already saved.
 * OnCreate reads the user's row from the local database, then Populate_ListView fetches the
 * suppliers with their balances and fills both the spinner and the list from that one reply.
 * Saving sends an OR_Supplier_BO built from the chosen supplier and the typed amount through
 * Set_Supplier_Opening. On success it clears the amount and reloads. FindViews must run before
 * HandleEvents and Populate_ListView, because both use the views and the user row it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using BO;

namespace ERP
{
    /// <summary>
    /// Enters a supplier's opening balance; the list shows every supplier with the balance saved.
    /// </summary>
    [Activity(Label = "Supplier Opening", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Supplier_Opening_Activity : Activity
    {
        #region DECLARE VARIABLE
        private Spinner spinner_supplier;
        private EditText et_amount;
        private Button btn_save;
        private ListView lv_opening;
        /// <summary>
        /// Starts empty, so a save made before the first reply arrives hits the Count check rather
        /// than an index. It is replaced as a whole on each reload.
        /// </summary>
        private List<OR_Supplier_BO> list_supplier = new List<OR_Supplier_BO>();
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        #endregion

        #region INITIAL
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Supplier_Opening);
            FindViews();
            HandleEvents();
            Populate_ListView();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.txt_title).Text = "Supplier Opening";
            spinner_supplier = FindViewById<Spinner>(Resource.Id.spinner_supplier);
            et_amount = FindViewById<EditText>(Resource.Id.et_amount);
            btn_save = FindViewById<Button>(Resource.Id.btn_save);
            lv_opening = FindViewById<ListView>(Resource.Id.lv_opening);
        }

        private void HandleEvents()
        {
            btn_save.Click += Btn_save_Click;
        }
        #endregion

        private async void Btn_save_Click(object sender, EventArgs e)
        {
            // With no suppliers loaded, the spinner has no selection and indexing list_supplier by
            // its position would fail, so the save stops here.
            if (list_supplier.Count == 0)
            {
                new MyMessageForm().Information_Message(this, "Please select supplier.");
                return;
            }
            OR_Supplier_BO bo = new OR_Supplier_BO();
            bo._cc = _me._cc;
            bo._sid = list_supplier[spinner_supplier.SelectedItemPosition]._sid;
            // The amount is sent as trimmed text; this screen makes no numeric check.
            bo._amt = et_amount.Text.Trim();
            bo._uid = _me._uid;
            bo._eby = _me._uid;
            bo._op = "1";

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Saving...");
            prodialog.Show();
            // The await frees the UI thread while the call runs and resumes on it afterwards, so
            // the dialog and views below can be touched directly.
            Result_BO rbo = await new LT_WebService_Access().Set_Supplier_Opening(bo);
            prodialog.Dismiss();
            if (rbo != null && rbo._Result)
            {
                new MyMessageForm().Succesfull_Message(this, rbo._Message);
                et_amount.Text = "";
                Populate_ListView();
            }
            else
            {
                new MyMessageForm().Failure_Message(this, rbo == null ? "" : rbo._Message);
            }
        }

        /// <summary>
        /// The supplier spinner and the list are filled from the same reply, so a spinner position
        /// is an index into list_supplier.
        /// </summary>
        private async void Populate_ListView()
        {
            try
            {
                OR_Supplier_BO bo = new OR_Supplier_BO();
                bo._cc = _me._cc;
                bo._uid = _me._uid;
                // Read before the reload because a new adapter starts the spinner at its first
                // item. For example, position 3 is restored when 5 suppliers come back, but not
                // when only 2 do.
                int position = spinner_supplier.SelectedItemPosition;
                list_supplier = await new LT_WebService_Access().Get_Supplier_Opening(bo) ?? new List<OR_Supplier_BO>();
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_supplier, list_supplier.Select(x => new Master_BO { _Code = x._sid, _Name = x._snm }).ToList());
                if (position > 0 && position < list_supplier.Count) spinner_supplier.SetSelection(position);
                lv_opening.Adapter = new LT_Adapter_Listview_Supplier_Opening(this, Resource.Layout.LT_Supplier_Opening_Listview_Row, list_supplier, 1);
                if (list_supplier.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }
            }
            catch (Exception ex) { }
        }
    }
}
