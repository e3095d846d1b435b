/*
 * Records payments to suppliers and lists the payments for the date shown. Initial_View sets that
 * date from the user's stored login date, loads payment modes from the stored masters and
 * suppliers from the web service, then lists that date's payments. Choosing a date rewrites
 * tv_date and reloads the list. Saving sends a Payment_BO built from the date, the chosen supplier
 * and mode, and the typed amount and remarks, then clears the inputs and reloads. tv_date's text
 * is shared state: it is both the date saved and both ends of the listed range.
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
    /// Enters a payment to a supplier on a date; the list shows the payments of that date.
    /// </summary>
    [Activity(Label = "Supplier Payment", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Supplier_Payment_Entry_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region DECLARE VARIABLE
        private TextView tv_date;
        private Spinner spinner_supplier, spinner_mode;
        private EditText et_amount, et_remarks;
        private Button btn_save;
        private ListView lv_payment;
        private DatePickerFragment dialog;
        private List<OR_Supplier_BO> list_supplier = new List<OR_Supplier_BO>();
        /// <summary>
        /// Btn_save_Click indexes this list by spinner_mode's position, so the spinner must be
        /// filled in the same order as this list.
        /// </summary>
        private List<Master_BO> list_mode = new List<Master_BO>();
        private List<Payment_BO> list_payment = new List<Payment_BO>();
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        #endregion

        #region INITIAL
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Supplier_Payment_Entry);
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.txt_title).Text = "Supplier Payment";
            tv_date = FindViewById<TextView>(Resource.Id.tv_date);
            spinner_supplier = FindViewById<Spinner>(Resource.Id.spinner_supplier);
            spinner_mode = FindViewById<Spinner>(Resource.Id.spinner_mode);
            et_amount = FindViewById<EditText>(Resource.Id.et_amount);
            et_remarks = FindViewById<EditText>(Resource.Id.et_remarks);
            btn_save = FindViewById<Button>(Resource.Id.btn_save);
            lv_payment = FindViewById<ListView>(Resource.Id.lv_payment);
        }

        private async void Initial_View()
        {
            try
            {
                // ShowDatePickerDialog parses this text with Convert.ToDateTime, so the stored
                // login date must be in a form that parses.
                tv_date.Text = _me._login_date;
                list_mode = new TempDatabase_Update().Get_CollectionMode_List();
                new LT_Load_Spinner().LT_Load_Collection_Mode(this, spinner_mode);
                OR_Supplier_BO bo = new OR_Supplier_BO();
                bo._cc = _me._cc;
                bo._uid = _me._uid;
                list_supplier = await new LT_WebService_Access().Get_Supplier(bo) ?? new List<OR_Supplier_BO>();
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_supplier, list_supplier.Select(x => new Master_BO { _Code = x._sid, _Name = x._snm }).ToList());
                // Runs after tv_date is set above, because the list request takes its date range
                // from it.
                Populate_ListView();
            }
            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
            tv_date.Click += delegate { ShowDatePickerDialog(); };
            btn_save.Click += Btn_save_Click;
        }
        #endregion

        private void ShowDatePickerDialog()
        {
            // An empty date opens the picker on today; otherwise the picker opens on the date
            // shown.
            dialog = new DatePickerFragment(this, tv_date.Text == "" ? DateTime.Now : Convert.ToDateTime(tv_date.Text), this);
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so month index 2 becomes month 3, written as -03-
            // in the yyyy-MM-dd text.
            tv_date.Text = new DateTime(year, monthOfYear + 1, dayOfMonth).ToString("yyyy-MM-dd");
            Populate_ListView();
        }

        private void Btn_save_Click(object sender, EventArgs e)
        {
            if (list_supplier.Count == 0)
            {
                new MyMessageForm().Information_Message(this, "Please select supplier.");
                return;
            }
            Payment_BO bo = new Payment_BO();
            bo._cc = _me._cc;
            bo._date = tv_date.Text;
            bo._sid = list_supplier[spinner_supplier.SelectedItemPosition]._sid;
            // With no modes stored, the mode is sent as an empty string instead of indexing an
            // empty list.
            bo._mod_id = list_mode.Count == 0 ? "" : list_mode[spinner_mode.SelectedItemPosition]._Code;
            bo._amt = et_amount.Text.Trim();
            bo._rmk = et_remarks.Text.Trim();
            bo._uid = _me._uid;
            bo._entry_by = _me._uid;
            bo._op = 1;

            // Set_Supplier_Payment is synchronous, so it runs on a worker thread and the answer is
            // shown back on the UI thread.
            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, "Saving...");
            prodialog.Show();
            // The worker thread only uses bo, so every value is read from the views on the UI
            // thread before it starts.
            new System.Threading.Thread(() =>
            {
                Result_BO rbo = new LT_WebService_Access().Set_Supplier_Payment(bo);
                // Dismissing the dialog, showing messages, clearing the inputs and reloading all
                // touch views, so they run back on the UI thread.
                RunOnUiThread(() =>
                {
                    prodialog.Dismiss();
                    if (rbo != null && rbo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, rbo._Message);
                        et_amount.Text = "";
                        et_remarks.Text = "";
                        Populate_ListView();
                    }
                    else
                    {
                        // A null reply gives the failure message with empty text.
                        new MyMessageForm().Failure_Message(this, rbo == null ? "" : rbo._Message);
                    }
                });
            }).Start();
        }

        private async void Populate_ListView()
        {
            try
            {
                Payment_BO bo = new Payment_BO();
                bo._cc = _me._cc;
                bo._sid = "0";
                bo._fr_date = tv_date.Text;
                // Both ends are the shown date, so the list covers that single day.
                bo._to_date = tv_date.Text;
                bo._op = 1;
                // A null reply becomes an empty list, so the adapter shows no rows.
                list_payment = await new LT_WebService_Access().Get_Supplier_Payment(bo) ?? new List<Payment_BO>();
                lv_payment.Adapter = new OR_Adapter_Supplier_Payment(this, Resource.Layout.OR_Supplier_Payment_Listview_Row, list_payment, 1);
            }
            catch (Exception ex) { }
        }
    }
}
