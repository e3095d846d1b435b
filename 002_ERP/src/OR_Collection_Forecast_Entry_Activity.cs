/*
 * Lets a user load, enter, send or delete one officer's monthly collection forecast for a chosen
 * year. The officer and year spinners are filled from lists read at start. Their selected
 * positions index those lists when a request is built, so spinner order must match list order.
 * Search asks the web service for the stored record and fills the twelve month fields. Send and
 * Delete each confirm in a dialog, build the request from the form through Get_SalesTarget_Object
 * and call the same service method, told apart by op 1 or 3. Clear_View resets fields and buttons,
 * and is also the state the screen opens in.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace ERP
{
    /// <summary>
    /// Orientation and screen-size changes are handled by the activity itself, so a rotation does
    /// not recreate it and typed months and spinner choices stay without any saved-state code.
    /// </summary>
    [Activity(Label = "Collection Entry", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Collection_Forecast_Entry_Activity : Activity
    {
        /// <summary>
        /// Order matters: FindViews must bind every widget before HandleEvents attaches click
        /// handlers and before Initial_View and Clear_View touch the spinners and fields, or those
        /// calls would hit null fields.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Collection_Forecast_Entry);

            FindViews();
            HandleEvents();
            Initial_View();
            // Run last so the screen opens with undo and delete hidden and all month fields empty.
            Clear_View();
        }
        ///For User
        BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();

        /// <summary>
        /// Button visibility acts as the screen's mode: Clear_View shows only search and send, and
        /// a found record also shows undo and delete.
        /// </summary>
        Button btn_search;
        Button btn_undo;
        Button btn_delete;
        Button btn_send;
        Spinner spinner_year;
        Spinner spinner_officer;
        /// <summary>
        /// The twelve month fields are copied as trimmed text into each request and overwritten
        /// from a search reply; they are summed as numbers only for the send check.
        /// </summary>
        EditText et_january;
        EditText et_february;
        EditText et_march;
        EditText et_april;
        EditText et_may;
        EditText et_june;
        EditText et_july;
        EditText et_august;
        EditText et_september;
        EditText et_october;
        EditText et_november;
        EditText et_december;

        /// <summary>
        /// Filled once in Initial_List; each spinner's SelectedItemPosition is used as an index
        /// into these lists, and the item's _Code becomes the year or user id of a request.
        /// </summary>
        List<BO.Master_BO> list_year;
        List<BO.Master_BO> list_officer;
        /// <summary>
        /// Find Control Zone. Every Widget Connect with Code.
        /// </summary>
        private void FindViews()
        {
            // Replaces the field's default with the signed-in user's own record; its _cc and _uid
            // become the company code and entry-by value of every request built here.
            _me = new DataBase().LT_User_Own_Info_Select();
            this.FindViewById<TextView>(Resource.Id.textView_header).Text ="Collection Forecast Entry";
            spinner_year = this.FindViewById<Spinner>(Resource.Id.ore_spinner_year);
            spinner_officer = this.FindViewById<Spinner>(Resource.Id.ore_spinner_officer_list);
            btn_search = this.FindViewById<Button>(Resource.Id.ore_btn_search);
            btn_undo = this.FindViewById<Button>(Resource.Id.ore_btn_undo);
            btn_delete = this.FindViewById<Button>(Resource.Id.ore_btn_delete);
            btn_send = this.FindViewById<Button>(Resource.Id.ore_btn_send);

            et_january = this.FindViewById<EditText>(Resource.Id.ore_et_january);
            et_february = this.FindViewById<EditText>(Resource.Id.ore_et_february);
            et_march = this.FindViewById<EditText>(Resource.Id.ore_et_march);
            et_april = this.FindViewById<EditText>(Resource.Id.ore_et_april);
            et_may = this.FindViewById<EditText>(Resource.Id.ore_et_may);
            et_june = this.FindViewById<EditText>(Resource.Id.ore_et_june);
            et_july = this.FindViewById<EditText>(Resource.Id.ore_et_july);
            et_august = this.FindViewById<EditText>(Resource.Id.ore_et_august);
            et_september = this.FindViewById<EditText>(Resource.Id.ore_et_september);
            et_october = this.FindViewById<EditText>(Resource.Id.ore_et_october);
            et_november = this.FindViewById<EditText>(Resource.Id.ore_et_november);
            et_december = this.FindViewById<EditText>(Resource.Id.ore_et_december);

            RelativeLayout rl = this.FindViewById<RelativeLayout>(Resource.Id.ore_rl_mid);
            // Focus goes to the middle layout instead of staying on the first focusable field when
            // the screen opens.
            rl.RequestFocus();
            try
            {

                DataBase _db = new DataBase();
                BO.Theme_BO _obj = _db.Theme_BO_Select();
                // The header colour changes only when a theme row exists with a non-empty app
                // name; a colour string ParseColor cannot read makes it throw, the empty catch
                // swallows that, and the layout's own colour stays.
                if (_obj != null && _obj._app_name != "")
                {
                    LinearLayout ll_botline = this.FindViewById<LinearLayout>(Resource.Id.LL_headerColor);
                    ll_botline.SetBackgroundColor(Android.Graphics.Color.ParseColor(_obj._bottom_color));

                }
            }
            catch (Exception ex)
            {

            }

        }
        private void Initial_View()
        {
            Initial_List();
           
            // The officer spinner is given list_officer, while the year spinner is filled by
            // LT_Load_Year on its own; lookups still index list_year by that spinner's position,
            // so both must hold the years in the same order.
            new LT_Load_Spinner().LT_Load_Year(this, spinner_year);
            new LT_Load_Spinner().LT_Load_User(this, spinner_officer, list_officer);
        }
        private void Initial_List()
        {
            list_officer = new TempDatabase_Update().Get_Officer_List();
             list_year = new TempDatabase_Update().Get_Load_Year_List();
        }
        private void HandleEvents()
        {
            btn_send.Click += Btn_send_Click;
            btn_search.Click += Btn_search_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_delete.Click += Btn_delete_Click;
        }

        /// <summary>
        /// A new dialog and new handlers are made on each press, so handlers do not pile up across
        /// presses; the form is read only when OK is pressed, not when the dialog opens.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
          
            AlertDialog.Builder _alert_builder = new AlertDialog.Builder(this);
            View _alert_view = LayoutInflater.Inflate(Resource.Layout.layout_number_input, null);

            Button btn_ok = _alert_view.FindViewById<Button>(Resource.Id.mess_btn_ok);
            Button btn_cancel = _alert_view.FindViewById<Button>(Resource.Id.mess_btn_cancel);
            TextView tv_header = _alert_view.FindViewById<TextView>(Resource.Id.textView_header);
            TextView tv_desc = _alert_view.FindViewById<TextView>(Resource.Id.mess_tv_desc);


            tv_header.Text = "Send Info";
            tv_desc.Text = "Do you want to send ?";

            _alert_builder.SetView(_alert_view);
            AlertDialog _aD = _alert_builder.Create();
            _aD.Show();

            btn_ok.Click += delegate
            {
               
                _aD.Dismiss();

                // Both checks always run and each overwrites _result._Message, so when officer and
                // amounts both fail the toast shows only the sales-target message.
                bool _success = true;
                BO.Result_BO _result = new BO.Result_BO();
                MyCommon_BLL _common_bll = new MyCommon_BLL();

                // The request carries op 1 from Get_SalesTarget_Object; Delete uses the same
                // builder and switches it to 3.
                BO.Sales_Target_BO _obj = Get_SalesTarget_Object();

                if (_obj._user_id == "")
                {
                    _result._Message = "Please select officers.";
                    _success = false;
                }
                // The months are summed after Convert_Decimal_Value and a total of zero or less is
                // refused: twelve fields of 0, or 100 in January with -100 in March, fail, while
                // 500 in January with the rest 0 passes.
                if (_common_bll.Convert_Decimal_Value(_obj._january) + _common_bll.Convert_Decimal_Value(_obj._february) + _common_bll.Convert_Decimal_Value(_obj._march)
                    + _common_bll.Convert_Decimal_Value(_obj._april) + _common_bll.Convert_Decimal_Value(_obj._may) + _common_bll.Convert_Decimal_Value(_obj._june)
                    + _common_bll.Convert_Decimal_Value(_obj._july) + _common_bll.Convert_Decimal_Value(_obj._august) + _common_bll.Convert_Decimal_Value(_obj._september)
                    + _common_bll.Convert_Decimal_Value(_obj._october) + _common_bll.Convert_Decimal_Value(_obj._november) + _common_bll.Convert_Decimal_Value(_obj._december) <= 0)
                {
                    _result._Message = "Please enter sales target.";
                    _success = false;
                }


                if (_success)
                {
                    // Called synchronously inside the click handler, so the screen waits for the
                    // reply; _Result picks the success or failure form and _Message is shown in
                    // either.
                    _result = new LT_WebService_Access().Set_Collection_Target_Customer(_obj);

                    if (_result._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, _result._Message);
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, _result._Message);
                    }
                }
                else
                {
                    Android.Widget.Toast.MakeText(this, _result._Message, ToastLength.Short).Show();
                }
            };

            btn_cancel.Click += delegate
              {
                  _aD.Dismiss();
              };
        }

        private void Btn_search_Click(object sender, EventArgs e)
        {
            Populate_Collection_Info();
        }

        private void Btn_undo_Click(object sender, EventArgs e)
        {
            Clear_View();
        }
        private void Btn_delete_Click(object sender, EventArgs e)
        {
            // Same confirmation layout as Send, with its own header and question.
            AlertDialog.Builder _alert_builder = new AlertDialog.Builder(this);
            View _alert_view = LayoutInflater.Inflate(Resource.Layout.layout_number_input, null);

            Button btn_ok = _alert_view.FindViewById<Button>(Resource.Id.mess_btn_ok);
            Button btn_cancel = _alert_view.FindViewById<Button>(Resource.Id.mess_btn_cancel);
            TextView tv_header = _alert_view.FindViewById<TextView>(Resource.Id.textView_header);
            TextView tv_desc = _alert_view.FindViewById<TextView>(Resource.Id.mess_tv_desc);


            tv_header.Text = "Delete Info";
            tv_desc.Text = "Do you want to delete ?";

            _alert_builder.SetView(_alert_view);
            AlertDialog _aD = _alert_builder.Create();
            _aD.Show();

            btn_ok.Click += delegate
            {
                _aD.Dismiss();

                bool _success = true;
                BO.Result_BO _result = new BO.Result_BO();

                BO.Sales_Target_BO _obj = Get_SalesTarget_Object();

                // Only the officer is checked; the months are still read and sent but need not add
                // up to anything.
                if (_obj._user_id == "")
                {
                    _result._Message = "Please select officers.";
                    _success = false;
                }

                // Op 3 marks the request as a delete for the same Set_Collection_Target_Customer
                // call that Send makes with op 1; it is set even when validation failed, but then
                // no call is made.
                _obj._op = 3;

                if (_success)
                {
                    _result = new LT_WebService_Access().Set_Collection_Target_Customer(_obj);

                    if (_result._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, _result._Message);
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, _result._Message);
                    }
                }
                else
                {
                    Android.Widget.Toast.MakeText(this, _result._Message, ToastLength.Short).Show();
                }
            };

            btn_cancel.Click += delegate
              {
                  _aD.Dismiss();
              };
        }

        /// <summary>
        /// Builds a lookup with company, entry-by, officer, year and op 1 but no month values, and
        /// asks Get_Collection_Target_Customer_Single for the stored record.
        /// </summary>
        private void Populate_Collection_Info()
        {
            try
            {
                BO.Sales_Target_BO _obj = new BO.Sales_Target_BO();

                
                _obj._c_code = _me._cc;
                _obj._entry_by = _me._uid;
                // An empty spinner gives SelectedItemPosition -1, so the list index throws and the
                // outer catch ends the search silently, leaving the form as it was.
                _obj._user_id = list_officer[spinner_officer.SelectedItemPosition]._Code;
                _obj._year = list_year[spinner_year.SelectedItemPosition]._Code;
                _obj._op = 1;

                BO.Sales_Target_BO _result = new LT_WebService_Access().Get_Collection_Target_Customer_Single(_obj);
                // An empty user id in the reply is read as no record for that officer and year:
                // the form is cleared as on undo, so an earlier officer's months are not kept.
                if (_result._user_id == "")
                {
                    Clear_View();
                    btn_delete.Visibility =  ViewStates.Gone  ;
                    new MyMessageForm().Information_Message(this, "No record found.");
                }
                else
                {
                         // Delete and undo are shown; the month fields are overwritten with the
                         // found values.
                         btn_delete.Visibility = ViewStates.Visible;
                         btn_undo.Visibility = ViewStates.Visible;
                        et_january.Text = _result._january;
                        et_february.Text = _result._february;
                        et_march.Text = _result._march;
                        et_april.Text = _result._april;
                        et_may.Text = _result._may;
                        et_june.Text = _result._june;
                        et_july.Text = _result._july;
                        et_august.Text = _result._august;
                        et_september.Text = _result._september;
                        et_october.Text = _result._october;
                        et_november.Text = _result._november;
                        et_december.Text = _result._december;
                }

               
            }
            catch (Exception)
            {
              
            }
        }

        /// <summary>
        /// Resets the form for a new entry; it runs at start, on undo and when a search finds
        /// nothing.
        /// </summary>
        private void Clear_View()
        {
            try
            {
                // Undo hides itself as well as delete; a found record shows both again.
                btn_undo.Visibility =  ViewStates.Gone ;
                btn_delete.Visibility =  ViewStates.Gone ;
                btn_search.Visibility =  ViewStates.Visible ;
                btn_send.Visibility =  ViewStates.Visible ;

                et_january.Text = "";
                et_february.Text = "";
                et_march.Text = "";
                et_april.Text = "";
                et_may.Text = "";
                et_june.Text = "";
                et_july.Text = "";
                et_august.Text = "";
                et_september.Text = "";
                et_october.Text = "";
                et_november.Text = "";
                et_december.Text = "";
            }
            catch (Exception)
            {
              
            }
        }
        private BO.Sales_Target_BO Get_SalesTarget_Object()
        {
            BO.Sales_Target_BO _obj = new BO.Sales_Target_BO();
            try
            {

                _obj._c_code =  _me._cc;
                // If this index throws, the catch returns the object with only _c_code set; year,
                // months, _entry_by and _op keep the object's own defaults.
                _obj._user_id =   list_officer[spinner_officer.SelectedItemPosition]._Code;
                _obj._year =   list_year[spinner_year.SelectedItemPosition]._Code;
                _obj._january = et_january.Text.Trim();
                _obj._february = et_february.Text.Trim();
                _obj._march = et_march.Text.Trim();
                _obj._april = et_april.Text.Trim();
                _obj._may = et_may.Text.Trim();
                _obj._june = et_june.Text.Trim();
                _obj._july = et_july.Text.Trim();
                _obj._august = et_august.Text.Trim();
                _obj._september = et_september.Text.Trim();
                _obj._october = et_october.Text.Trim();
                _obj._november = et_november.Text.Trim();
                _obj._december = et_december.Text.Trim();
                _obj._entry_by = _me._uid;
                _obj._op =  1;
            }
            catch (Exception ex)
            {
               
            }
           
            return _obj;
        }
    }
}
