/*
 * Shows a supplier payment or ledger report for a date range, a chosen supplier entry and a file
 * format. OnCreate reads the option extra before FindViews, since the title depends on it.
 * Initial_View sets both dates to _me._login_date, loads the formats, then awaits the supplier
 * list and fills the supplier spinner. The date fields open a picker whose result lands in the
 * field recorded in Option. Btn_show_Click checks the range, builds a Payment_BO and fetches the
 * report on a worker thread, with the option choosing which web call runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using BO;

namespace ERP
{
    /// <summary>
    /// Supplier reports over a date range, told apart by the "option" extra: "1" the payments,
    /// "2" the ledger.
    /// </summary>
    [Activity(Label = "Supplier Ledger", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Supplier_Ledger_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        #region DECLARE VARIABLE
        private TextView tv_fr_date, tv_to_date;
        private Spinner spinner_supplier, spinner_rpt_format;
        private Button btn_show;
        private DatePickerFragment dialog;
        /// <summary>
        /// Which date field the open picker writes to: 1 for the from date, any other value for the
        /// to date; set just before the picker is shown.
        /// </summary>
        private int Option;
        /// <summary>
        /// Any value other than "2", including a missing extra, gives the payment report.
        /// </summary>
        private string _option = "1";
        private List<Master_BO> list_supplier = new List<Master_BO>();
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        #endregion

        #region INITIAL
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Supplier_Ledger);
            _option = Intent.GetStringExtra("option") ?? "1";
            FindViews();
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.txt_title).Text = _option == "2" ? "Supplier Ledger" : "Supplier Payment Report";
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_to_date);
            spinner_supplier = FindViewById<Spinner>(Resource.Id.spinner_supplier);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            btn_show = FindViewById<Button>(Resource.Id.btn_show);
        }

        private async void Initial_View()
        {
            try
            {
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
                OR_Supplier_BO bo = new OR_Supplier_BO();
                bo._cc = _me._cc;
                bo._uid = _me._uid;
                List<OR_Supplier_BO> suppliers = await new LT_WebService_Access().Get_Supplier(bo) ?? new List<OR_Supplier_BO>();
                // Each supplier's _sid becomes _Code and _snm becomes _Name. The result of
                // Master_Object_With_All is both the spinner source and the list indexed by
                // spinner position on show.
                list_supplier = new MyCommon_BLL().Master_Object_With_All(suppliers.Select(x => new Master_BO { _Code = x._sid, _Name = x._snm }).ToList());
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_supplier, list_supplier);
            }
            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
            tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
            tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };
            btn_show.Click += Btn_show_Click;
        }
        #endregion

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker at the current date; otherwise its text is parsed
            // back, and text Convert.ToDateTime cannot read throws here.
            dialog = new DatePickerFragment(this, tv_control.Text == "" ? DateTime.Now : Convert.ToDateTime(tv_control.Text), this);
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // DatePicker months count from 0, so monthOfYear 0 becomes month 1. The date is
            // written as yyyy-MM-dd, which ShowDatePickerDialog and Btn_show_Click parse back.
            string date = new DateTime(year, monthOfYear + 1, dayOfMonth).ToString("yyyy-MM-dd");
            if (Option == 1) tv_fr_date.Text = date;
            else tv_to_date.Text = date;
        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                // Date text DateTime.Parse cannot read throws and reaches the outer catch, which
                // shows a toast with the message.
                if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }
                Payment_BO bo = new Payment_BO();
                bo._cc = _me._cc;
                bo._uid = _me._uid;
                bo._fr_date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._to_date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                // While the supplier list is still empty, because the fetch has not finished or
                // has failed, "0" is sent instead of indexing the spinner.
                bo._sid = list_supplier.Count == 0 ? "0" : list_supplier[spinner_supplier.SelectedItemPosition]._Code;
                // The format code is read by spinner position from a freshly fetched format list,
                // which must keep the order the spinner was filled in.
                bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                bo._op = 1;

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                new Thread(() =>
                {
                    try
                    {
                        // The report call and Show_Report run on the worker thread; only toasts go
                        // back through RunOnUiThread.
                        Report_BO rbo = _option == "2" ? new LT_WebService_Access().Report_Get_Ledger_Supplier(bo) : new LT_WebService_Access().Report_Get_Supplier_Payment(bo);
                        Result_BO sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);
                        if (!sbo._Result)
                        {
                            RunOnUiThread(() => Toast.MakeText(this, sbo._Message, ToastLength.Long).Show());
                        }
                    }
                    catch (Exception ex) { RunOnUiThread(() => Toast.MakeText(this, ex.Message, ToastLength.Long).Show()); }
                    // Reached after a caught failure as well as after success, so the dialog
                    // closes either way.
                    prodialog.Dismiss();
                }).Start();
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
        }
    }
}
