/*
 * Builds a sales target report from the chosen year, officer, report type and file format, and
 * displays the file the web service returns. OnCreate finds the views, attaches the show handler,
 * then fills the spinners. The report-type list comes from Load_Report_Info, and the year and
 * officer lists come from Initial_List before their spinners are loaded with them. Btn_show_Click
 * turns spinner positions into codes from those same lists, fetches the report on a worker thread
 * and hands the bytes to Show_Report, showing a toast for any failure.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Content;
using Android.Graphics;
using BO;
using System.Collections.Generic;
using System.Threading;

namespace ERP
{
    [Activity(Label = "Sales Target Report", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_SalesTarget_Report_Activity : Activity
    {
        #region DECLARE VARIABLE
        private Button btn_show;

        private List<BO.Master_BO> list_year = new List<Master_BO>();
        private List<BO.Master_BO> list_officer = new List<Master_BO>();
        private List<BO.Master_BO> list_report_type = new List<Master_BO>();
        private List<BO.Master_BO> list_retailer = new List<Master_BO>();

        Spinner spinner_year, spinner_officer, spinner_rpt_format, spinner_rpt_type;

        /// <summary>
        /// Read from LT_User_Own_Info_Select in FindViews; only its _cc and _uid are sent with the
        /// report request.
        /// </summary>
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        #endregion

        #region INITIAL
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.or_collection_forecast_report);
            FindViews();
            HandleEvents();
            Initial_View();
        }
        public void Load_Report_Info()
        {
            // Code 5 selects the sales-target report set. The spinner is filled from this same list,
            // so a spinner position can be used as an index into it.
            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info((int)MyEnum.OrderReport.sales_target);
            LT_Load_Spinner O_LT_Load_Spinner = new LT_Load_Spinner();
            O_LT_Load_Spinner.Load_Report_Information(this, spinner_rpt_type, list_report_type);
        }
        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();
            #region VIEW
            TextView txt_title = FindViewById<TextView>(Resource.Id.txt_title);
            txt_title.Text = "Sales Target Report";

            spinner_year = FindViewById<Spinner>(Resource.Id.spinner_year);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_officer);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);

            btn_show = FindViewById<Button>(Resource.Id.btn_show);

            RelativeLayout RL_Root = FindViewById<RelativeLayout>(Resource.Id.RL_Root);
            RL_Root.RequestFocus();
            #endregion

            #region BACK BUTTON COLOR

            try
            {

                DataBase O_DB = new DataBase();
                BO.Theme_BO O_Theme_BO = O_DB.Theme_BO_Select();

                // The back bar is recoloured only when a theme row with a non-empty _app_name
                // exists; a colour ParseColor cannot read throws, and the empty catch leaves the
                // layout's default.
                if (O_Theme_BO != null)
                {
                    if (O_Theme_BO._app_name != "")
                    {
                        LinearLayout LL_Back_Button = FindViewById<LinearLayout>(Resource.Id.LL_Back_Button);
                        LL_Back_Button.SetBackgroundColor(Android.Graphics.Color.ParseColor(O_Theme_BO._bottom_color));
                    }
                }
            }
            catch (Exception)
            { }
            #endregion
        }
        // Initial View
        private void Initial_View()
        {
            try
            {
                Load_Report_Info();
                // Initial_List must run before the LT_Load_Common_Spinner and Load_User calls
                // below, since those receive list_year and list_officer. An exception here skips
                // every remaining spinner load.
                Initial_List();

                LT_Load_Spinner O_LT_Load_Spinner = new LT_Load_Spinner();
                O_LT_Load_Spinner.LT_Load_Common_Spinner(this, spinner_year, list_year);
                O_LT_Load_Spinner.Load_User(this, spinner_officer, list_officer);
                // This spinner is loaded without a list field; the click handler reads the format
                // list anew.
                O_LT_Load_Spinner.Load_Report_Format(this, spinner_rpt_format);

            }
            catch (System.Exception ex)
            { }
        }
        private void Initial_List()
        {
            TempDatabase_Update O_TempDatabase = new TempDatabase_Update();
            // Sales targets are kept by financial year.
            list_year = O_TempDatabase.Get_Financial_Year_List();
            list_officer = O_TempDatabase.Get_Officer_List_With_All();
        }
        #endregion

        private void HandleEvents()
        {
            try
            {
                btn_show.Click += Btn_show_Click;
            }
            catch (Exception ex)
            { }
        }
        private void Btn_show_Click(object sender, EventArgs e)
        {
            // Declared outside the thread so the lambda can assign the Show_Report result and read
            // its _Message for the toast.
            BO.Result_BO sbo = new BO.Result_BO();
            try
            {

                BO.Sales_Target_BO bo = new BO.Sales_Target_BO();

                try
                {
                    bo._c_code = _me._cc;
                    bo._user_id = _me._uid;
                    // Each value is the spinner position used as an index into its parallel list,
                    // so the list order must match the adapter order. If one lookup throws, the
                    // toast below shows it and no request is sent.
                    bo._year = list_year[spinner_year.SelectedItemPosition]._Code;
                    bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                    bo._rpt_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                    // The format list is fetched again at click time and indexed by the spinner
                    // position, so it must return entries in the same order used to fill
                    // spinner_rpt_format.
                    bo._rpt_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                    bo._op = 1;
                }
                catch (Exception ex)
                { throw; }

                // Show Progress Dialog
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();

                var thread = new Thread(async () =>
                {
                    try
                    {

                        // The network call and Show_Report both run off the UI thread; only the
                        // toasts are posted back with RunOnUiThread.
                        BO.Report_BO O_BO = new LT_WebService_Access().Report_Get_Sales_Target(bo);
                        // Show_Report gets the bytes, the shared report name and the chosen
                        // format; its failure is read from _Result and _Message.
                        sbo = new MyCommon_BLL().Show_Report(O_BO._File_Byte, MyStatic_Class._Report_Name, bo._rpt_format, this);
                        if (!(sbo._Result))
                        {
                            RunOnUiThread(() => Toast.MakeText(this, sbo._Message, ToastLength.Long).Show());
                        }

                    }
                    catch (Exception ex)
                    { RunOnUiThread(() => Toast.MakeText(this, ex.Message, ToastLength.Long).Show()); }
                    // This runs whether the fetch succeeded or threw, because the catch above
                    // does not rethrow, so the dialog is always closed.
                    prodialog.Dismiss();
                });
                thread.Start();
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }

        }

    }
}
