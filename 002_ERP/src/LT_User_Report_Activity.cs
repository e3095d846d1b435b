/*
 * A report screen where the logged-in user picks a report type and an output format from two
 * spinners, then downloads and opens the report. Initial_View fills both spinners from lists. The
 * button handler looks up the chosen entries by spinner position, so each list must keep the order
 * its spinner shows. The download runs on a new thread. Failures are shown as toasts posted
 * through RunOnUiThread, and the progress dialog closes whatever the outcome.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BO;
using static Android.Widget.CompoundButton;
using static Android.Widget.SearchView;
using AlertDialog = Android.App.AlertDialog;

namespace ERP
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class LT_User_Report_Activity : Activity
    {
        private Button btn_get_location, btn_attendance_report;

        private LT_User_Access_BO _me = new LT_User_Access_BO();

        private SpinnerAdapterCommon adapter;

        private Spinner spinner_rpt_format;
        private Spinner spinner_rpt_type;

        /// <summary>
        /// The report types are kept so the selected spinner position can be mapped back to a
        /// report file name.
        /// </summary>
        private List<Master_BO> list_report_type;
        private List<Master_BO> list_report_format;
        private TextView tv_rpt_type;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            ActionBar.Hide();

            SetContentView(Resource.Layout.LT_User_Report);

            FindViews();

            HandleEvents();

            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            MyCommon_BLL myCommon_BLL = new MyCommon_BLL();
            // Loads the logged-in user's picture into the header image.
            myCommon_BLL.Set_Login_User_Image(FindViewById<ImageView>(Resource.Id.img_pho));

            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_rpt_type);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_rpt_format);

            btn_get_location = FindViewById<Button>(Resource.Id.btn_get_location);
            btn_attendance_report = FindViewById<Button>(Resource.Id.btn_attendance_report);
            tv_rpt_type = FindViewById<TextView>(Resource.Id.tv_rpt_type);

            FindViewById<TextView>(Resource.Id.tool_title).Text = "OFFICER REPORT";

            FindViewById<RelativeLayout>(Resource.Id.RelativeLayout01).RequestFocus();

            try
            {
                DataBase db = new DataBase();
                Theme_BO theme_BO = db.Theme_BO_Select();

                if (theme_BO != null)
                {


                    if (theme_BO._app_name != "")
                    {
                        FindViewById<LinearLayout>(Resource.Id.lin_header).SetBackgroundColor(Color.ParseColor(theme_BO._bottom_color));
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void HandleEvents()
        {
            // Only the attendance report button has a handler.
            btn_attendance_report.Click += Btn_user_report_Click;
        }

        private void Initial_View()
        {
            try
            {


                LT_Load_Spinner spinner = new LT_Load_Spinner();
                spinner.Load_Report_Format(this, spinner_rpt_format);
                // The click handler reads the format list again and indexes it by spinner
                // position, so this list must come in the same order as the spinner's items.
                list_report_format = new TempDatabase_Update().Get_Report_Format_List();


                // The same list object fills the type spinner, so position i in the spinner is
                // entry i here.
                list_report_type = new MyCommon_BLL().LT_Get_Report_Info("7");
                spinner.Load_Report_Information(this, spinner_rpt_type, list_report_type);
            }
            catch (Exception ex)
            {

            }
        }

        private void Btn_user_report_Click (object sender, EventArgs e)
        {
            try
            {
                Report_BO rep_bo = new Report_BO();
                BO.LT_Report_BO bo = new BO.LT_Report_BO();                           

                Result_BO res_bo = new Result_BO();

                // The selected type's _Name_One becomes the report file name sent to the service.
                bo._report_file_name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                bo._report_format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;

                bo._user_id = _me._uid.ToString();
                bo._cc = _me._cc.ToString();

                bo._option = 1;
              
                
                // The comparison ignores case. The permission report is sent with option 1, and
                // every other report with option 2.
                if (bo._report_file_name.ToUpper() == "Lt_User_Permission_Info".ToUpper())
                {
                    bo._option = 1;
                }
                else
                {
                    bo._option = 2;
                }

                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();

                new Thread(new ThreadStart(async delegate
                {
                    try
                    {
                        
                            // A synchronous service call, which is acceptable here because this
                            // code runs off the UI thread.
                            rep_bo = new LT_WebService_Access().Report_Get_User_Access_Report(bo);

                            if (rep_bo._res_status)
                            {
                                // On success, the returned bytes are handed to Show_Report
                                // together with the stored report name and the chosen format.
                                res_bo = new MyCommon_BLL().Show_Report(rep_bo._File_Byte, MyStatic_Class._Report_Name, bo._report_format, this);

                                for (int i = 0; i < 1; i++)
                                {
                                    await Task.Delay(1);

                                }

                                // Only a failed display produces a message; a successful one shows
                                // nothing further here.
                                if (res_bo._Result)
                                {

                                }
                                else
                                {
                                    RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(this, res_bo._Message, ToastLength.Long).Show();
                                    });
                                }

                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    Toast.MakeText(this, rep_bo._res_message, ToastLength.Long).Show();
                                });
                            }
                        
                    }
                    catch (Exception ex)
                    {
                        // Any exception during the download or display is shown as a toast rather
                        // than ending the thread.
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                        });
                    }

                    // Reached after success, failure or a caught exception, so the dialog always
                    // closes.
                    prodialog.Dismiss();

                })).Start();
            }
            catch (Exception ex)
            {             
            }
        }

    }
}
