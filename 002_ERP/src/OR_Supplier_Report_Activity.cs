/*
 * Produces a supplier report in the format picked from the spinner. OnCreate reads the option
 * extra before FindViews, because the title depends on it. The show button builds an LT_Report_BO,
 * fetches the report bytes on a worker thread and hands them to MyCommon_BLL.Show_Report with the
 * chosen format code. Failures come back as toasts on the UI thread.
 */
using System;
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
    /// One screen for two reports, told apart by the "option" extra: "1" the supplier list, "2"
    /// the opening balances.
    /// </summary>
    [Activity(Label = "Supplier Report", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_Supplier_Report_Activity : Activity
    {
        #region DECLARE VARIABLE
        private Button btn_show;
        private Spinner spinner_rpt_format;
        private string _option = "1";
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        #endregion

        #region INITIAL
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Supplier_Report);
            // A missing extra gives null, which falls back to option 1.
            _option = Intent.GetStringExtra("option") ?? "1";
            FindViews();
            HandleEvents();
            new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            // Any option other than "2" gets the plain title.
            FindViewById<TextView>(Resource.Id.txt_title).Text = _option == "2" ? "Supplier Opening Report" : "Supplier Report";
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            btn_show = FindViewById<Button>(Resource.Id.btn_show);
        }

        private void HandleEvents()
        {
            btn_show.Click += Btn_show_Click;
        }
        #endregion

        private void Btn_show_Click(object sender, EventArgs e)
        {
            LT_Report_BO bo = new LT_Report_BO();
            bo._cc = _me._cc;
            bo._user_id = _me._uid;
            bo._option = new MyCommon_BLL().Convert_Integer_Value(_option);
            // The format list is rebuilt here and indexed by the spinner position, so code "1"
            // means PDF and "2" means Excel only while the spinner lists them in that order.
            bo._report_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;

            ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
            prodialog.Show();
            new Thread(() =>
            {
                try
                {
                    // A null reply makes the next line throw; the catch then shows the exception
                    // message as a toast.
                    Report_BO rbo = new LT_WebService_Access().Report_Get_Supplier_Information(bo);
                    Result_BO sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);
                    if (!sbo._Result)
                    {
                        RunOnUiThread(() => Toast.MakeText(this, sbo._Message, ToastLength.Long).Show());
                    }
                }
                catch (Exception ex) { RunOnUiThread(() => Toast.MakeText(this, ex.Message, ToastLength.Long).Show()); }
                // Reached both after success and after a caught failure, so the dialog closes in
                // both cases.
                prodialog.Dismiss();
            }).Start();
        }
    }
}
