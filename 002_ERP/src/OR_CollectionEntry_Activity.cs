/*
 * Lets a user enter, look up, change, delete, verify or decline a customer collection (date,
 * branch, customer, pay mode, amount, receipt and remark). Each action goes to the web service
 * through Set_Collection_Customer, tagged with an _op code. OnCreate wires the views and fills the
 * branch, customer and pay-mode spinners. When opened with option "2", it loads the record named
 * by the "refno" extra in a read-only mode where only verify and decline show.
 * Get_Collection_Object turns the form into a Collection_BO; each confirmed button action calls
 * it, sets its own _op where needed, validates, and calls the service. The reference number text
 * is shared state: a filled one makes a send an update (_op 2) and an empty one a new entry (_op
 * 1). Populate_Collection_Info sets that text and Clear_View empties it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using System.IO;
using System.Net.NetworkInformation;
using Android.Content.Res;

namespace ERP
{
    /// <summary>
    /// Orientation and screen-size changes are handled by the activity itself, so rotating the
    /// device does not recreate it and does not rerun OnCreate or lose the loaded record.
    /// </summary>
    [Activity(Label = "Collection Entry", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_CollectionEntry_Activity : Activity,DatePickerDialog.IOnDateSetListener
    {
        #region "Variables"
        /// <summary>
        /// Replaced in FindViews by the stored own-user row; its _cc, _uid and _login_date feed
        /// every request object and the initial date.
        /// </summary>
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        /// <summary>
        /// _from_option "2" switches to the read-only verify mode; _sales_id holds the "refno"
        /// extra; _cid is a loaded record's customer code, used by Load_Customer to reselect that
        /// customer.
        /// </summary>
        string _from_option = ""; string _sales_id = "0"; string _cid = "";
        #endregion
     
        /// <summary>
        /// Remembers which field the open date picker belongs to, so UpdateDisplay knows where to
        /// write the chosen date.
        /// </summary>
        int Option;
       
        private TextView tv_ref_no, tv_fr_date;
        DateTime date;

        /// <summary>
        /// The date picker currently shown; this activity is passed as its date-set listener, so
        /// OnDateSet receives the result.
        /// </summary>
        private DatePickerFragment dialog;
        private Button btn_search, btn_undo, btn_delete, btn_send, btn_cancel, btn_approve;
        private Spinner spinner_branch, spinner_dealer, spinner_paymode;
        private SpinnerAdapterCommon adapter;
        private EditText et_amount, et_receipt, et_remark;
        private int option;
        private bool IsInitial = true;
        private DataBase db = new DataBase();
        private List<BO.Master_BO> list_branch;
        private List<BO.Master_BO> list_customer;
        private List<BO.Master_BO> list_collection_mode;

        /// <summary>
        /// The call order matters: FindViews binds the fields and loads _me, which HandleEvents and
        /// Initial_View then use. Clear_View runs after Initial_View to set the default button
        /// layout, and only then is a record loaded for option "2".
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.tr_collection_entry);
            _sales_id = Intent.GetStringExtra("refno");
            _from_option = Intent.GetStringExtra("option");
            FindViews();
            HandleEvents();
            Initial_View();
            Clear_View();

            if (_from_option == "2")
            {
                Populate_Collection_Info(_sales_id);
            }
        }
        #region "Standard"
        private void FindViews()
        {
            // Loaded first because Initial_View takes the default date from it and every request
            // object takes the company code and user id from it.
            _me = new DataBase().LT_User_Own_Info_Select();
            TextView tv_header = FindViewById<TextView>(Resource.Id.A_Master_H_TV);
            tv_header.Text = "Collection Entry";
            tv_fr_date = FindViewById<TextView>(Resource.Id.tr_fr_date);
            tv_ref_no = FindViewById<TextView>(Resource.Id.tr_ref_no);
            spinner_branch = FindViewById<Spinner>(Resource.Id.tr_branch_spinner);
            spinner_dealer = FindViewById<Spinner>(Resource.Id.tr_dealer_spinner);
            spinner_paymode = FindViewById<Spinner>(Resource.Id.tr_paymode_spinner);
            btn_search = FindViewById<Button>(Resource.Id.tr_search_btn);
            btn_undo = FindViewById<Button>(Resource.Id.tr_undo_btn);
            btn_delete = FindViewById<Button>(Resource.Id.tr_delete_btn);
            btn_send = FindViewById<Button>(Resource.Id.tr_send_btn);
            btn_cancel = FindViewById<Button>(Resource.Id.tr_cancel_btn);
            btn_approve = FindViewById<Button>(Resource.Id.tr_approve_btn);
            et_amount = FindViewById<EditText>(Resource.Id.tr_amt_tv);
            et_remark = FindViewById<EditText>(Resource.Id.tr_rmk_tv);
            et_receipt = FindViewById<EditText>(Resource.Id.tr_receipt_tv);
            var v = FindViewById<RelativeLayout>(Resource.Id.tr_main);
            v.RequestFocus();

            try
            {
                DataBase db = new DataBase();
                BO.Theme_BO _theme_bo = db.Theme_BO_Select();
                // The theme colour is applied only when a theme row exists with a non-empty app
                // name; any failure here, such as an unparsable colour string, is swallowed and
                // leaves the default background.
                if (_theme_bo != null && _theme_bo._app_name != "")
                {
                    FindViewById<LinearLayout>(Resource.Id.A_Company_BL).SetBackgroundColor(Color.ParseColor(_theme_bo._bottom_color));
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Fills the branch spinner and loads the customers of whichever branch it starts on. If
        /// the branch list is empty, indexing it throws, the catch ends the method, and the
        /// pay-mode spinner is never loaded.
        /// </summary>
        private void Initial_View()
        {
            try
            {
                Initial_List();
                tv_fr_date.Text = _me._login_date;
                LT_Load_Spinner load_branch = new LT_Load_Spinner();
                load_branch.LT_Load_Common_Spinner(this, spinner_branch, list_branch);
                Load_Customer(list_branch[spinner_branch.SelectedItemPosition]._Code);
                
                // Get_Collection_Object reads the chosen mode from list_collection_mode by this
                // spinner's position, so this loader must list modes in the same order as
                // Get_CollectionMode_List.
                load_branch.LT_Load_Collection_Mode(this, spinner_paymode);
            }
            catch (Exception ex)
            {
                
            }
           
        }

        /// <summary>
        /// Both lists are kept so spinner positions can be mapped back to codes in
        /// Get_Collection_Object, Populate_Collection_Info and the branch handler.
        /// </summary>
        private void Initial_List()
        {
            list_branch = new TempDatabase_Update().Get_SalesLocation_List();
            list_collection_mode= new TempDatabase_Update().Get_CollectionMode_List();
        }

        private void HandleEvents()
        {
            tv_fr_date.Click += (a, b) => { ShowDatePickerDialog(tv_fr_date, 1); };
            btn_send.Click += Btn_send_Click;
            btn_search.Click += Btn_search_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_delete.Click += Btn_delete_Click;
            btn_approve.Click += Btn_Collected_Click;
            btn_cancel.Click += Btn_Decline_Click;

            spinner_branch.ItemSelected += spinner_branch_ItemSelected;
            et_amount.TextChanged += Et_amount_TextChanged;
        }



        /// <summary>
        /// Keeps the amount shown as a whole number with group separators. For example, typing
        /// 12345 gives the value 12345, "N2" formats it as "12,345.00", and the split keeps
        /// "12,345". The caret is then moved to the end.
        /// </summary>
        private void Et_amount_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Setting Text below raises TextChanged again, so the handler detaches first to avoid
            // re-entering itself. It reattaches after the try, so it comes back even when the
            // conversion throws.
            et_amount.TextChanged -= Et_amount_TextChanged;
            try
            {
                int value = new MyCommon_BLL().Convert_Integer_Value(et_amount.Text);
                et_amount.Text = value.ToString("N2").Split('.')[0];
                et_amount.SetSelection(et_amount.Text.Length);
            }
            catch (Exception ex)
            {
                
            }
          
            et_amount.TextChanged += Et_amount_TextChanged;
        }

        #endregion
        #region "Option"
        /// <summary>
        /// An empty field opens the picker on today's date; otherwise the picker opens on the
        /// field's current text, which must parse as a date or Convert.ToDateTime throws.
        /// </summary>
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            }
            else
            {
                dialog = new DatePickerFragment(this, Convert.ToDateTime(tv_control.Text), this);
            }
            Option = local_option;
            dialog.Show(FragmentManager, null);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Android's date picker reports months from 0, so one is added; picking March arrives
            // as 2 and becomes month 3.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        /// <summary>
        /// Both branches write the same field in yyyy-MM-dd form, so every Option value ends up in
        /// tv_fr_date.
        /// </summary>
        private void UpdateDisplay(DateTime selectedDate)
        {
            if (Option == 1)
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }
        #endregion
        #region "Button"
        /// <summary>
        /// Shows a yes/no dialog; the handlers are attached to buttons inflated for this dialog
        /// only, so repeated clicks do not stack handlers on the same buttons.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            Android.App.AlertDialog.Builder mBuilder = new Android.App.AlertDialog.Builder(this);
            View mView = LayoutInflater.Inflate(Resource.Layout.a_question, null);
            Button btn_yes = mView.FindViewById<Button>(Resource.Id.qu_yes_btn);
            Button btn_no = mView.FindViewById<Button>(Resource.Id.qu_no_btn);
            TextView tvHeadMessage = mView.FindViewById<TextView>(Resource.Id.qu_head_tv);
            TextView tvMessage = mView.FindViewById<TextView>(Resource.Id.qu_tv);
            tvHeadMessage.Text = "Send Info";
            tvMessage.Text = "Do you want to send ?";
            mBuilder.SetView(mView);
            Android.App.AlertDialog dialog = mBuilder.Create();
            dialog.Show();

            btn_yes.Click += (a, b) =>
            {
                dialog.Hide();
                bool blSave = true;

                BO.Result_BO resBO = new BO.Result_BO();
                // _op is left as Get_Collection_Object set it: 1 when no reference number is
                // shown, 2 when a loaded record is being changed.
                BO.Collection_BO paoBO = Get_Collection_Object();

                // Each failed check overwrites _Message, so only the last failure is shown. With a
                // zero amount and no pay mode, for example, the toast reads "please select
                // collection mode."
                if (paoBO._amt == 0)
                {
                    resBO._Message = "Please enter amount.";
                    blSave = false;
                }

                // A customer code of "0" is rejected here as well as an empty one; the delete,
                // verify and decline actions check only for empty.
                if ( paoBO._cid == "" || paoBO._cid == "0")
                {
                    resBO._Message = "please select customer.";
                    blSave = false;
                }

                if (paoBO._cm_id == "" || paoBO._cm_id=="0")
                {
                    resBO._Message = "please select collection mode.";
                    blSave = false;
                }

                if (blSave)
                {
                    resBO = new LT_WebService_Access().Set_Collection_Customer(paoBO);
                    if (resBO._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, resBO._Message);
                        // Clearing empties the reference number, so the next send is a new entry;
                        // the amount, date and spinner choices are kept.
                        Clear_View();

                        try
                        {
                            // After a successful save, the SMS app is opened, addressed to the
                            // number the service returned and prefilled with its second message. A
                            // failure to start it is ignored, because the save has already
                            // succeeded.
                            Android.Net.Uri smsUri = Android.Net.Uri.Parse("smsto:" + resBO._General_No);
                            Intent sendIntent = new Intent(Intent.ActionSendto, smsUri);
                            sendIntent.PutExtra("sms_body", resBO._Message1);
                            StartActivity(sendIntent);
                            Toast.MakeText(Android.App.Application.Context, "Please send message.", ToastLength.Long).Show();
                        }
                        catch (Exception ex)
                        {
                            
                        }
                       
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, resBO._Message);
                        return;
                    }
                }
                else
                {
                    Toast.MakeText(this, resBO._Message, ToastLength.Long).Show();
                }
            };

            btn_no.Click += (a, b) =>
            {
                dialog.Hide();
            };
        }

        /// <summary>
        /// Opens the search screen with request code 3; OnActivityResult matches on that code to
        /// load the picked record.
        /// </summary>
        private void Btn_search_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_Collection_Search_Activity));
            StartActivityForResult(intent, 3);
        }

        /// <summary>
        /// Only hides the record buttons and blanks the reference, remark and receipt fields; it
        /// does not undo anything on the server.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            Clear_View();
        }

        private void Btn_delete_Click(object sender, EventArgs e)
        {
            Android.App.AlertDialog.Builder mBuilder = new Android.App.AlertDialog.Builder(this);
            View mView = LayoutInflater.Inflate(Resource.Layout.a_question, null);
            Button btn_yes = mView.FindViewById<Button>(Resource.Id.qu_yes_btn);
            Button btn_no = mView.FindViewById<Button>(Resource.Id.qu_no_btn);
            TextView tvHeadMessage = mView.FindViewById<TextView>(Resource.Id.qu_head_tv);
            TextView tvMessage = mView.FindViewById<TextView>(Resource.Id.qu_tv);
            tvHeadMessage.Text = "Delete Info";
            tvMessage.Text = "Do you want to delete ?";
            mBuilder.SetView(mView);
            Android.App.AlertDialog dialog = mBuilder.Create();
            dialog.Show();

            btn_yes.Click += (a, b) =>
            {
                dialog.Hide();
                bool blSave = true;

                BO.Result_BO resBO = new BO.Result_BO();
                BO.Collection_BO paoBO = Get_Collection_Object();
                // _op 3 replaces the 1 or 2 chosen by Get_Collection_Object. Only the amount and
                // an empty customer are checked, not the pay mode.
                paoBO._op = 3;
                
                if (paoBO._amt == 0)
                {
                    resBO._Message = "Please enter amount.";
                    blSave = false;
                }

                if (paoBO._cid == "")
                {
                    resBO._Message = "please select customer.";
                    blSave = false;
                }
                if (blSave)
                {
                    resBO = new LT_WebService_Access().Set_Collection_Customer(paoBO);
                    if (resBO._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, resBO._Message);
                        Clear_View();
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, resBO._Message);
                        return;
                    }
                }
                else
                {
                    Toast.MakeText(this, resBO._Message, ToastLength.Long).Show();
                }
            };

            btn_no.Click+= (a, b) =>
            {
                dialog.Hide();
            };
        }


        private void Btn_Collected_Click(object sender, EventArgs e)
        {
            Android.App.AlertDialog.Builder mBuilder = new Android.App.AlertDialog.Builder(this);
            View mView = LayoutInflater.Inflate(Resource.Layout.a_question, null);
            Button btn_yes = mView.FindViewById<Button>(Resource.Id.qu_yes_btn);
            Button btn_no = mView.FindViewById<Button>(Resource.Id.qu_no_btn);
            TextView tvHeadMessage = mView.FindViewById<TextView>(Resource.Id.qu_head_tv);
            TextView tvMessage = mView.FindViewById<TextView>(Resource.Id.qu_tv);
            tvHeadMessage.Text = "Info";
            tvMessage.Text = "Do you want to verify this collection ?";
            mBuilder.SetView(mView);
            Android.App.AlertDialog dialog = mBuilder.Create();
            dialog.Show();

            btn_yes.Click += (a, b) =>
            {
                dialog.Hide();
                bool blSave = true;

                BO.Result_BO resBO = new BO.Result_BO();
                BO.Collection_BO paoBO = Get_Collection_Object();
                // _op 4 is sent for the verify action, after the same two checks as delete.
                paoBO._op = 4;

                if (paoBO._amt == 0)
                {
                    resBO._Message = "Please enter amount.";
                    blSave = false;
                }

                if (paoBO._cid == "")
                {
                    resBO._Message = "please select customer.";
                    blSave = false;
                }
                if (blSave)
                {
                    resBO = new LT_WebService_Access().Set_Collection_Customer(paoBO);
                    if (resBO._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, resBO._Message);

                        try
                        {
                            // On success, Result.Ok is handed back to the activity that started
                            // this one for a result, and this screen closes. The intent carries no
                            // extras.
                            Intent intent = new Intent(this, typeof(OR_Collection_Verify_Activity));
                            SetResult(Result.Ok, intent);
                            Finish();
                        }
                        catch (Exception ex)
                        {
                            
                        }
                        
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, resBO._Message);
                        return;
                    }
                }
                else
                {
                    Toast.MakeText(this, resBO._Message, ToastLength.Long).Show();
                }
            };

            btn_no.Click += (a, b) =>
            {
                dialog.Hide();
            };
        }

        private void Btn_Decline_Click(object sender, EventArgs e)
        {
            Android.App.AlertDialog.Builder mBuilder = new Android.App.AlertDialog.Builder(this);
            View mView = LayoutInflater.Inflate(Resource.Layout.a_question, null);
            Button btn_yes = mView.FindViewById<Button>(Resource.Id.qu_yes_btn);
            Button btn_no = mView.FindViewById<Button>(Resource.Id.qu_no_btn);
            TextView tvHeadMessage = mView.FindViewById<TextView>(Resource.Id.qu_head_tv);
            TextView tvMessage = mView.FindViewById<TextView>(Resource.Id.qu_tv);
            tvHeadMessage.Text = "Info";
            tvMessage.Text = "Do you want to decline this collection ?";
            mBuilder.SetView(mView);
            Android.App.AlertDialog dialog = mBuilder.Create();
            dialog.Show();

            btn_yes.Click += (a, b) =>
            {
                dialog.Hide();
                bool blSave = true;

                BO.Result_BO resBO = new BO.Result_BO();
                BO.Collection_BO paoBO = Get_Collection_Object();
                // _op 5 is sent for the decline action; after a successful reply the screen
                // returns Result.Ok and closes, as verify does.
                paoBO._op = 5;

                if (paoBO._amt == 0)
                {
                    resBO._Message = "Please enter amount.";
                    blSave = false;
                }

                if (paoBO._cid == "")
                {
                    resBO._Message = "please select customer.";
                    blSave = false;
                }

                if (blSave)
                {
                    resBO = new LT_WebService_Access().Set_Collection_Customer(paoBO);
                    if (resBO._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, resBO._Message);

                        try
                        {
                            Intent intent = new Intent(this, typeof(OR_Collection_Verify_Activity));
                            SetResult(Result.Ok, intent);
                            Finish();
                        }
                        catch (Exception ex)
                        {
                            
                        }
                        
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, resBO._Message);
                        return;
                    }
                }
                else
                {
                    Toast.MakeText(this, resBO._Message, ToastLength.Long).Show();
                }
            };

            btn_no.Click += (a, b) =>
            {
                dialog.Hide();
            };
        }
        #endregion

        /// <summary>
        /// Handles only the search screen's reply (code 3) with Result.Ok; a cancelled search or
        /// any other code leaves the form as it is.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 3)
            {
                if (resultCode == Result.Ok)
                {
                    // The search screen returns the chosen record's reference number under
                    // "ref_no".
                    string ref_no = data.GetStringExtra("ref_no");
                    Populate_Collection_Info(ref_no);
                }
            }
        }

        #region "Activity"
        /// <summary>
        /// In normal entry mode, leaving asks for confirmation first. In the read-only mode opened
        /// with option "2", back leaves at once.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_from_option != "2")
            {
                Android.App.AlertDialog.Builder mBuilder = new Android.App.AlertDialog.Builder(this);
                View mView = LayoutInflater.Inflate(Resource.Layout.a_question, null);
                Button btn_yes = mView.FindViewById<Button>(Resource.Id.qu_yes_btn);
                Button btn_no = mView.FindViewById<Button>(Resource.Id.qu_no_btn);
                TextView tvHeadMessage = mView.FindViewById<TextView>(Resource.Id.qu_head_tv);
                TextView tvMessage = mView.FindViewById<TextView>(Resource.Id.qu_tv);
                tvHeadMessage.Text = "Back Info";
                tvMessage.Text = "Do you want to back?";
                mBuilder.SetView(mView);
                Android.App.AlertDialog dialog = mBuilder.Create();
                dialog.Show();

                btn_yes.Click += (a, b) =>
                {
                    dialog.Hide();
                    base.OnBackPressed();
                };

                btn_no.Click+= (a, b) =>
                {
                    dialog.Hide();
                };
            }
            else
            {
                base.OnBackPressed();
            }
        }
        #endregion
        #region "Data Access"
        /// <summary>
        /// Fetches one collection by reference number and fills the form with it. _op 1 is sent
        /// with the other filters left empty.
        /// </summary>
        private void Populate_Collection_Info(string ref_no)
        {
            BO.Collection_BO paoBO = new BO.Collection_BO();
            paoBO._c_code = _me._cc;
            paoBO._entry_by = _me._uid;
            paoBO._ref_no = ref_no;
            paoBO._fr_date = "";
            paoBO._to_date = "";
            paoBO._cid = "";
            paoBO._l_id = "";
            paoBO._cm_id = "";
            paoBO._c_type = "";
            paoBO._l_id = "";
            paoBO._op = 1;

            // The reference number is shown before the fetch; from then on, Get_Collection_Object
            // treats the form as an existing record and sends _op 2.
            tv_ref_no.Text = paoBO._ref_no;
            BO.Collection_BO _pao_bo = new LT_WebService_Access().Get_Collection_Customer_Single(paoBO);
            // An empty reference number in the reply means no record was found, and the form is
            // left as it was apart from the reference field.
            if (_pao_bo._ref_no == "")
            {
                new MyMessageForm().Information_Message(this, "No collection found.");
                return;
            }

            // Set before the branch is selected, so that Load_Customer, called for the matching
            // branch, can reselect this customer in the customer spinner.
            _cid = _pao_bo._cid;

            try
            {
                for (int i = 0; i < list_branch.Count; i++)
                {
                    // If no branch code matches, the spinner keeps its current branch, and the
                    // customer may then not be found in that branch's list. A branch already
                    // selected raises no event, so its customers are reloaded here as well.
                    if (_pao_bo._l_id.Equals(list_branch[i]._Code))
                    {
                        spinner_branch.SetSelection(i);
                        Load_Customer(list_branch[i]._Code);
                        break;
                    }
                }
            }
            catch
            {

            }

            try
            {
                // Pay-mode codes are matched against list_collection_mode; with no match, the
                // spinner keeps its current mode.
                for (int i = 0; i < list_collection_mode.Count; i++)
                {
                    if (_pao_bo._cm_id.Equals(list_collection_mode[i]._Code))
                    {
                        spinner_paymode.SetSelection(i);
                        break;
                    }
                }
            }
            catch
            {

            }


            et_remark.Text = _pao_bo._rmk;
            tv_fr_date.Text = _pao_bo._date;
            et_receipt.Text = _pao_bo._receipt;
            // Assigning the amount raises Et_amount_TextChanged, which reformats it as a whole
            // number with group separators.
            et_amount.Text = _pao_bo._amt.ToString();

            btn_undo.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;

            // A record whose _cs_id is "2" can no longer be sent again or deleted from this
            // screen; only undo and search stay available.
            if (_pao_bo._cs_id == "2")
            {
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
            }

            // In the option "2" mode, every input is locked and only the verify and decline
            // buttons remain, so the record can be judged but not edited.
            if (_from_option == "2")
            {
                btn_search.Visibility = ViewStates.Gone;
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_undo.Visibility = ViewStates.Gone;
                btn_cancel.Visibility = ViewStates.Visible;
                btn_approve.Visibility = ViewStates.Visible;
                tv_fr_date.Enabled = false;
                spinner_branch.Enabled = false;
                spinner_dealer.Enabled = false;
                spinner_paymode.Enabled = false;
                et_amount.Enabled = false;
                et_receipt.Enabled = false;
                et_remark.Enabled = false;

            }
        }

        #endregion



        /// <summary>
        /// Resets the buttons to new-entry mode and blanks the reference, remark and receipt. The
        /// amount, date, spinners and _cid are kept, so a later branch change can still reselect
        /// the last loaded customer.
        /// </summary>
        private void Clear_View()
        {
            try
            {
                btn_undo.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_search.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
                btn_cancel.Visibility = ViewStates.Gone;
                btn_approve.Visibility = ViewStates.Gone;
                tv_ref_no.Text = "";
                et_remark.Text = "";
                et_receipt.Text = "";


            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Reads the whole form into a request object. The date text is parsed and rewritten as
        /// yyyy-MM-dd, and an unparsable date throws. With no customer selected, the spinner
        /// position is negative and the customer code becomes "".
        /// </summary>
        private BO.Collection_BO Get_Collection_Object()
        {

            BO.Collection_BO paoBO = new BO.Collection_BO
            {
                _ref_no = tv_ref_no.Text,
                _date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd"),
                _c_code = _me._cc,
                _entry_by = _me._uid,
                _cid = spinner_dealer.SelectedItemPosition < 0 ? "" : list_customer[spinner_dealer.SelectedItemPosition]._Code,
                _cm_id = list_collection_mode[spinner_paymode.SelectedItemPosition]._Code,
                _amt = new MyCommon_BLL().Convert_Decimal_Value(et_amount.Text),
                _rmk = et_remark.Text.Trim(),
                _receipt = et_receipt.Text.Trim(),
            };

            // The shown reference number decides the default operation: none gives 1 (new entry)
            // and any value gives 2. The delete, verify and decline actions then override this.
            paoBO._op = tv_ref_no.Text == "" ? 1 : 2;
            return paoBO;
        }

        /// <summary>
        /// Each branch choice reloads the customer spinner with that branch's customers, so
        /// customer positions always refer to the current list_customer.
        /// </summary>
        private void spinner_branch_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Customer(list_branch[e.Position]._Code);
        }

        /// <summary>
        /// Replaces list_customer and rebinds the customer spinner. When _cid is set, the matching
        /// customer is selected; if none matches, the spinner stays on its first entry.
        /// </summary>
        private void Load_Customer(string branch_id)
        {
            try
            {
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Territory_Active(branch_id, "0");
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_dealer, list_customer);

                if(_cid != "")
                {
                    try
                    {
                        for (int i = 0; i < list_customer.Count; i++)
                        {
                            if (_cid.Equals(list_customer[i]._Code))
                            {
                                spinner_dealer.SetSelection(i);
                                break;
                            }
                        }
                    }
                    catch
                    {

                    }
                }
             
            }
            catch (Exception ex)
            {

            }
        }
    }
}
