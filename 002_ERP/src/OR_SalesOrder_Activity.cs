/*
 * Runs a sales order screen that creates a new order from a local cart, or loads an existing order
 * to view, invoice, deliver, cancel or delete it. The "option" intent extra picks the mode, and
 * "sales_id" picks the order to fetch at start. Cart lines live in the local DataBase: Clear_View
 * resets the cart, the product screen (request 100) fills it, and Populate_ListView reads it back
 * with plus, minus and typed quantity edits that are written back to it, while Populate_Total
 * recomputes the amount. Choosing a location rebuilds the territories, which rebuilds the
 * customers, and _sub_loc_id and _cid reselect a loaded order's values. The send, invoice,
 * deliver, cancel and delete buttons each build a Sales_BO through Get_SalesOrder_Object, check
 * the required fields, set an operation code and pass it to Set_Sales_Order_Customer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BO;
using Android.Graphics;
using Newtonsoft.Json;

namespace ERP
{
    /// <summary>
    /// Because orientation and screen size changes are declared as handled, rotating the device
    /// does not recreate the activity, so the fields, spinner lists and shown cart are kept.
    /// </summary>
    [Activity(Label = "Sales Order", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OR_SalesOrder_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// The spinners' selected positions are used directly as indexes into the matching list_*
        /// fields, so each spinner and its list must keep the same order.
        /// </summary>
        Spinner spinner_location, spinner_territory, spinner_dealer, spinner_pay_mode, spinner_invtype, spinner_warehouse;
        Button button_add_product;
        TextView tv_grand_total, tv_total_items, tv_ref_no, tv_inv_date, tv_del_date;
        EditText et_ord_remark, et_inv_remark;
        LinearLayout lout_order, lout_invoice, lout_delivery;
        ListView lv_product;
        OR_Adapter_Listview_Product _adapter_prd;

        /// <summary>
        /// Holds what the product ListView shows: the cart rows for an editable order, or the
        /// server's rows for a read-only one. The quantity handlers change these objects in place.
        /// </summary>
        List<OR_Product_BO> list_product;
        List<Master_BO> list_customer, list_location, list_territory;
        List<Master_BO> list_invtype, list_warehouse, list_paymode;

        /// <summary>
        /// Filled in FindViews from the local database. Its _cc, _uid and _login_date supply the
        /// company code, the user id and the default dates.
        /// </summary>
        LT_User_Access_BO _me = new LT_User_Access_BO();
        /// <summary>
        /// _from_option holds the mode string and is compared with MyEnum.Order names. _cid and
        /// _sub_loc_id stay empty until an order is loaded, and Load_Customer and Load_Territory
        /// use them to reselect that order's customer and territory.
        /// </summary>
        string _from_option = "", _sales_id = "0", _cid = "", _sub_loc_id = "";
        Button btn_search, btn_undo, btn_delete, btn_send;
        Button btn_cancel, btn_deliver, btn_approve;

        /// <summary>
        /// The order of these steps matters. FindViews must bind the controls that the later steps
        /// use. Initial_View must fill list_paymode before Clear_View calls Populate_ListView,
        /// which indexes that list. A loaded order is applied only after Clear_View, so its values
        /// are not wiped.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.OR_SalesOrder_View_Layout);
            // GetStringExtra gives null when an extra is missing. A null option then matches no
            // mode below, and the screen stays an empty new order.
            _sales_id = Intent.GetStringExtra("sales_id");
            _from_option = Intent.GetStringExtra("option");

            FindViews();
            Initial_View();
            HandleEvents();
            Clear_View();

            // The three viewing modes open straight on the given order. A new order starts with
            // the empty cart left by Clear_View.
            if (_from_option == MyEnum.Order.all_order_view.ToString() || _from_option == MyEnum.Order.invoice_pending.ToString() || _from_option == MyEnum.Order.delivery_pending.ToString())
            {
                Populate_Sales_Info(_sales_id);
            }
        }

        private void FindViews()
        {
            // Loaded here, before Clear_View needs _login_date for the two date fields.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.tv_header).Text = "SALES ORDER";


            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_territory = FindViewById<Spinner>(Resource.Id.spinner_territory);
            spinner_dealer = FindViewById<Spinner>(Resource.Id.spinner_dealer);
            spinner_pay_mode = FindViewById<Spinner>(Resource.Id.spinner_pay_mode);
            spinner_invtype = FindViewById<Spinner>(Resource.Id.spinner_invtype);
            spinner_warehouse = FindViewById<Spinner>(Resource.Id.spinner_warehouse);

            lv_product = FindViewById<ListView>(Resource.Id.lsitview_product);
            tv_total_items = FindViewById<TextView>(Resource.Id.textview_total_item);
            tv_grand_total = FindViewById<TextView>(Resource.Id.textview_grand_total);
            tv_ref_no = FindViewById<TextView>(Resource.Id.textview_sales_ref_no);

            et_ord_remark = FindViewById<EditText>(Resource.Id.edittext_order_remark);
            et_inv_remark = FindViewById<EditText>(Resource.Id.edittext_inv_remark);

            tv_inv_date = FindViewById<TextView>(Resource.Id.textview_current_date);
            tv_del_date = FindViewById<TextView>(Resource.Id.textview_delivery_date);

            button_add_product = FindViewById<Button>(Resource.Id.button_add_product);

            btn_search = FindViewById<Button>(Resource.Id.Button_search);
            btn_undo = FindViewById<Button>(Resource.Id.Button_undo);
            btn_delete = FindViewById<Button>(Resource.Id.Button_delete);
            btn_send = FindViewById<Button>(Resource.Id.Button_save);

            btn_cancel = FindViewById<Button>(Resource.Id.Button_cancel);
            btn_approve = FindViewById<Button>(Resource.Id.Button_approve);
            btn_deliver = FindViewById<Button>(Resource.Id.Button_deliver);

            lout_order = FindViewById<LinearLayout>(Resource.Id.Lout_order);
            lout_invoice = FindViewById<LinearLayout>(Resource.Id.Lout_invoice);
            lout_delivery = FindViewById<LinearLayout>(Resource.Id.Lout_delivery);

            // Gives focus to the root layout, so neither remark field has focus when the screen
            // opens.
            FindViewById<RelativeLayout>(Resource.Id.Rouout_sales_order).RequestFocus();

            // Applies the stored bottom bar colour only when a theme row exists with a non-empty
            // app name. Color.ParseColor throws on a malformed colour string, and the empty catch
            // then leaves the default background.
            try
            {
                DataBase db = new DataBase();
                Theme_BO bo = db.Theme_BO_Select();
                if (bo != null) if (bo._app_name != "")
                    {
                        FindViewById<LinearLayout>(Resource.Id.Lout_Bottom).SetBackgroundColor(Color.ParseColor(bo._bottom_color));
                    }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Fetches the four master lists from the local temp database and fills the location, pay
        /// mode, invoice type and warehouse spinners. Only the location spinner is built from its
        /// list here. The others use dedicated loaders, yet later code indexes them with
        /// list_paymode, list_invtype and list_warehouse. If any call throws, the remaining lists
        /// stay null and later lookups fail inside their own try blocks.
        /// </summary>
        void Initial_View()
        {
            try
            {
                list_location = new TempDatabase_Update().Get_Location_List();
                list_invtype = new TempDatabase_Update().Get_InvoiceType_List();
                list_warehouse = new TempDatabase_Update().Get_Warehouse_List();
                list_paymode = new TempDatabase_Update().Get_PayMode_List();

                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_location, list_location);
                new LT_Load_Spinner().LT_Load_PayMode(this, spinner_pay_mode);
                new LT_Load_Spinner().LT_Load_Invoice_Type(this, spinner_invtype);
                new LT_Load_Spinner().LT_Load_Warehouse(this, spinner_warehouse);

                // Preselects the invoice type whose code is "1". If no entry has that code, the
                // spinner keeps its first item.
                for (int i = 0; i < list_invtype.Count; i++)
                    if (list_invtype[i]._Code == "1")// 1 = debit
                    {
                        spinner_invtype.SetSelection(i);
                        break;
                    }

            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Returns the screen to a blank new order. It resets the local cart, shows only search,
        /// send and add product, enables the order fields and hides the invoice and delivery
        /// panels. It clears the reference number, so the next send is op 1. It is called at start,
        /// by undo, and after a successful send or delete.
        /// </summary>
        void Clear_View()
        {
            try
            {
                new DataBase().Product_BO_Reset_For_New_Cart();

                btn_undo.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_cancel.Visibility = ViewStates.Gone;
                btn_approve.Visibility = ViewStates.Gone;
                btn_deliver.Visibility = ViewStates.Gone;
                btn_search.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;

                spinner_invtype.Enabled = true;
                spinner_location.Enabled = true;
                spinner_territory.Enabled = true;
                spinner_dealer.Enabled = true;
                spinner_pay_mode.Enabled = true;
                et_ord_remark.Enabled = true;

                lv_product.Enabled = true;
                button_add_product.Enabled = true;
                button_add_product.Visibility = ViewStates.Visible;

                lout_invoice.Visibility = ViewStates.Gone;
                lout_delivery.Visibility = ViewStates.Gone;

                tv_ref_no.Text = "";
                et_ord_remark.Text = "";

                tv_grand_total.Text = "Amount : 0.0";
                tv_total_items.Text = "Total Items : 0";
                // Appending "" turns a null login date into an empty string, and an empty date
                // field makes the picker open on today.
                tv_inv_date.Text = _me._login_date + "";
                tv_del_date.Text = _me._login_date + "";


                // Reloads from the cart that was just reset, so the list is empty, the totals read
                // zero and the pay mode spinner becomes enabled again.
                Populate_ListView(1);

            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Wires the buttons, the list and the location and territory cascade. The approve button
        /// runs the invoice flow.
        /// </summary>
        void HandleEvents()
        {
            button_add_product.Click += Button_add_product_Click;
            btn_send.Click += Btn_send_Click;
            btn_search.Click += Btn_search_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_delete.Click += Btn_delete_Click;
            btn_approve.Click += Btn_Invoice_Click;
            btn_deliver.Click += Btn_Deliver_Click;
            btn_cancel.Click += Btn_Cancel_Click;

            lv_product.ItemClick += Lv_product_ItemClick;

            // A location change, whether made by the user or by SetSelection, rebuilds the
            // territory list and then the customer list. A territory change rebuilds only the
            // customers.
            spinner_location.ItemSelected += spinner_location_ItemSelected; ;
            spinner_territory.ItemSelected += spinner_territory_ItemSelected;

            // The number passed here is stored in Option, and OnDateSet later uses it to pick
            // which field receives the chosen date.
            tv_inv_date.Click += (s, a) => { ShowDatePickerDialog(tv_inv_date, 1); };
            tv_del_date.Click += (s, a) => { ShowDatePickerDialog(tv_del_date, 2); };
        }


        /// <summary>
        /// Shared between ShowDatePickerDialog and the OnDateSet callback. Only the most recent
        /// request's target is remembered.
        /// </summary>
        DatePickerFragment dialog;
        int Option;
        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            // An empty field opens the picker on today. Otherwise the field's text is parsed,
            // whether it holds the login date, a yyyy-MM-dd value set by UpdateDisplay, or a date
            // from the server.
            if (tv_control.Text == "")
                dialog = new DatePickerFragment(this, System.DateTime.Now, this);
            else
                dialog = new DatePickerFragment(this, System.Convert.ToDateTime(tv_control.Text), this);
            Option = local_option;
            dialog.Show(this.FragmentManager, null);
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The Android picker gives a zero-based month, so monthOfYear 0 becomes DateTime month
            // 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }
        private void UpdateDisplay(DateTime selectedDate)
        {
            // Option 1 writes the invoice date. Any other value writes the delivery date. Both use
            // the yyyy-MM-dd format.
            if (Option == 1)
                tv_inv_date.Text = selectedDate.ToString("yyyy-MM-dd");
            else
                tv_del_date.Text = selectedDate.ToString("yyyy-MM-dd");

        }


        /// <summary>
        /// Asks for confirmation, then sends the current order as op 1 (new, no reference number)
        /// or op 2 (update), as chosen by Get_SalesOrder_Object. On success it sets Result.Ok for
        /// the caller and resets to a blank order without closing the screen.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            var mBuilder = new AlertDialog.Builder(this);
            var view = LayoutInflater.Inflate(Resource.Layout.Utility_MessageBox_Layout, null);
            Button _yes = view.FindViewById<Button>(Resource.Id.Button_yes), _no = view.FindViewById<Button>(Resource.Id.Button_no);
            TextView _header = view.FindViewById<TextView>(Resource.Id.textview_header), _description = view.FindViewById<TextView>(Resource.Id.textview_description);

            _header.Text = "Send Info";
            _description.Text = ("Do you want to Send Order ?");

            mBuilder.SetView(view);
            var mAlertDialog = mBuilder.Create();
            mAlertDialog.Show();

            // The handlers are attached to a freshly inflated dialog view on every click, so they
            // never pile up on one button.
            _yes.Click += (s, a) =>
            {
                mAlertDialog.Hide();
                bool _flag1 = true;
                Result_BO bo = new Result_BO();
                Sales_BO de = Get_SalesOrder_Object();

                // A null _xml_str means Get_SalesOrder_Object threw before serializing the cart.
                // Every failing check overwrites bo._Message, so only the last failure's text is
                // shown.
                if (de._xml_str == MyStatic_Class.Default_Xml_String || de._xml_str == null)
                {
                    bo._Message = "No product found. please add product first.";
                    _flag1 = false;
                }

                // "0" is what Get_SalesOrder_Object stores when the dealer spinner has no
                // selection.
                if (de._cid == "0")
                {
                    bo._Message = "No customer found.";
                    _flag1 = false;
                }
                if (de._paymode_id == "0")
                {
                    bo._Message = "No pay mode found.";
                    _flag1 = false;
                }

                // The service's Result_BO replaces bo, and its _Result and _Message decide the
                // success or failure message. On failure the screen keeps its data, so the user
                // can retry.
                if (_flag1)
                {
                    bo = new LT_WebService_Access().Set_Sales_Order_Customer(de);
                    if (bo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, bo._Message);
                        SetResult(Result.Ok);
                        Clear_View();
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, bo._Message);
                        return;
                    }
                }
                else
                {
                    Toast.MakeText(this, bo._Message, ToastLength.Long).Show();
                }

            };
            _no.Click += (s, a) => { mAlertDialog.Hide(); };
        }


        /// <summary>
        /// The invoice flow runs the same checks as send and also requires a warehouse. It then
        /// sends op 4. On success it returns Result.Ok and closes the screen, so the invoice
        /// pending list can refresh.
        /// </summary>
        private void Btn_Invoice_Click(object sender, EventArgs e)
        {
            var mBuilder = new AlertDialog.Builder(this);
            var view = LayoutInflater.Inflate(Resource.Layout.Utility_MessageBox_Layout, null);
            Button _yes = view.FindViewById<Button>(Resource.Id.Button_yes), _no = view.FindViewById<Button>(Resource.Id.Button_no);
            TextView _header = view.FindViewById<TextView>(Resource.Id.textview_header), _description = view.FindViewById<TextView>(Resource.Id.textview_description);

            _header.Text = "Invoice Info";
            _description.Text = ("Do you want to generate invoice ?");

            mBuilder.SetView(view);
            var mAlertDialog = mBuilder.Create();
            mAlertDialog.Show();

            _yes.Click += (s, a) =>
            {
                mAlertDialog.Hide();
                bool _flag1 = true;
                Result_BO bo = new Result_BO();
                Sales_BO de = Get_SalesOrder_Object();

                if (de._xml_str == MyStatic_Class.Default_Xml_String || de._xml_str == null)
                {
                    bo._Message = "No product found. please add product first.";
                    _flag1 = false;
                }
                if (de._cid == "0")
                {
                    bo._Message = "No customer found.";
                    _flag1 = false;
                }
                if (de._paymode_id == "0")
                {
                    bo._Message = "No pay mode found.";
                    _flag1 = false;
                }
                if (de._wh_id == "0")
                {
                    bo._Message = "No warehouse found.";
                    _flag1 = false;
                }

                // Overrides the 1 or 2 chosen by Get_SalesOrder_Object. This runs even when
                // validation failed, but nothing is sent then.
                de._op = 4;

                if (_flag1)
                {
                    bo = new LT_WebService_Access().Set_Sales_Order_Customer(de);
                    if (bo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, bo._Message);
                        try
                        {
                            // The intent only carries the result back to the caller, which reads
                            // the result code. Any exception while finishing is swallowed after
                            // the success message has already shown.
                            Intent resultIntent = new Intent(this, typeof(OR_SalesOrder_To_Invoice_Activity));
                            SetResult(Result.Ok, resultIntent);
                            this.Finish();
                        }
                        catch (Exception)
                        { }
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, bo._Message);
                        return;
                    }
                }
                else
                {
                    Toast.MakeText(this, bo._Message, ToastLength.Long).Show();
                }
            };
            _no.Click += (s, a) => { mAlertDialog.Hide(); };
        }


        /// <summary>
        /// The deliver flow checks what the invoice flow checks and also requires a delivery date.
        /// It sends op 5. On success it closes the screen with Result.Ok for the delivery pending
        /// list.
        /// </summary>
        private void Btn_Deliver_Click(object sender, EventArgs e)
        {
            var mBuilder = new AlertDialog.Builder(this);
            var view = LayoutInflater.Inflate(Resource.Layout.Utility_MessageBox_Layout, null);
            Button _yes = view.FindViewById<Button>(Resource.Id.Button_yes), _no = view.FindViewById<Button>(Resource.Id.Button_no);
            TextView _header = view.FindViewById<TextView>(Resource.Id.textview_header), _description = view.FindViewById<TextView>(Resource.Id.textview_description);

            _header.Text = "Invoice Info";
            _description.Text = ("Do you want to deliver invoice ?");

            mBuilder.SetView(view);
            var mAlertDialog = mBuilder.Create();
            mAlertDialog.Show();

            _yes.Click += (s, a) =>
            {
                mAlertDialog.Hide();
                bool _flag1 = true;
                Result_BO bo = new Result_BO();
                Sales_BO de = Get_SalesOrder_Object();

                if (de._xml_str == MyStatic_Class.Default_Xml_String || de._xml_str == null)
                {
                    bo._Message = "No product found. please add product first.";
                    _flag1 = false;
                }
                if (de._cid == "0")
                {
                    bo._Message = "No customer found.";
                    _flag1 = false;
                }
                if (de._paymode_id == "0")
                {
                    bo._Message = "No pay mode found.";
                    _flag1 = false;
                }
                if (de._wh_id == "0")
                {
                    bo._Message = "No warehouse found.";
                    _flag1 = false;
                }
                // The date field is empty only if it was cleared, for example by a loaded order
                // with no delivery date. Clear_View fills it with the login date.
                if (de._d_date == "")
                {
                    bo._Message = "No delivery date found.";
                    _flag1 = false;
                }

                de._op = 5;

                if (_flag1)
                {
                    bo = new LT_WebService_Access().Set_Sales_Order_Customer(de);
                    if (bo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, bo._Message);
                        try
                        {
                            Intent resultIntent = new Intent(this, typeof(OR_SalesOrder_Inv_To_Delivery_Activity));
                            SetResult(Result.Ok, resultIntent);
                            this.Finish();
                        }
                        catch (Exception)
                        { }

                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, bo._Message);
                        return;
                    }
                }
                else
                {
                    Toast.MakeText(this, bo._Message, ToastLength.Long).Show();
                }
            };
            _no.Click += (s, a) => { mAlertDialog.Hide(); };
        }

        /// <summary>
        /// The cancel flow checks the same fields as invoice. It sends op 6, or op 7 when the
        /// screen was opened from delivery pending. On success it finishes with a result intent
        /// that names the list matching that mode.
        /// </summary>
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            var mBuilder = new AlertDialog.Builder(this);
            var view = LayoutInflater.Inflate(Resource.Layout.Utility_MessageBox_Layout, null);
            Button _yes = view.FindViewById<Button>(Resource.Id.Button_yes), _no = view.FindViewById<Button>(Resource.Id.Button_no);
            TextView _header = view.FindViewById<TextView>(Resource.Id.textview_header), _description = view.FindViewById<TextView>(Resource.Id.textview_description);

            _header.Text = "Invoice Info";
            _description.Text = ("Do you want to cancel ?");

            mBuilder.SetView(view);
            var mAlertDialog = mBuilder.Create();
            mAlertDialog.Show();

            _yes.Click += (s, a) =>
            {
                mAlertDialog.Hide();
                bool _flag1 = true;
                Result_BO bo = new Result_BO();
                Sales_BO de = Get_SalesOrder_Object();

                if (de._xml_str == MyStatic_Class.Default_Xml_String || de._xml_str == null)
                {
                    bo._Message = "No product found. please add product first.";
                    _flag1 = false;
                }

                if (de._cid == "0")
                {
                    bo._Message = "No customer found.";
                    _flag1 = false;
                }
                if (de._paymode_id == "0")
                {
                    bo._Message = "No pay mode found.";
                    _flag1 = false;
                }
                if (de._wh_id == "0")
                {
                    bo._Message = "No warehouse found.";
                    _flag1 = false;
                }

                de._op = 6;

                if (_from_option == MyEnum.Order.delivery_pending.ToString())
                {
                    de._op = 7;
                }

                if (_flag1)
                {
                    bo = new LT_WebService_Access().Set_Sales_Order_Customer(de);
                    if (bo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, bo._Message);
                        try
                        {
                            // The same _from_option test that chose op 7 also picks which list's
                            // result intent is returned.
                            if (_from_option == MyEnum.Order.delivery_pending.ToString())
                            {
                                Intent resultIntent = new Intent(this, typeof(OR_SalesOrder_Inv_To_Delivery_Activity));
                                SetResult(Result.Ok, resultIntent);
                                this.Finish();
                            }
                            else
                            {
                                Intent resultIntent = new Intent(this, typeof(OR_SalesOrder_To_Invoice_Activity));
                                SetResult(Result.Ok, resultIntent);
                                this.Finish();
                            }
                        }
                        catch (Exception)
                        { }

                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, bo._Message);
                        return;
                    }
                }
                else
                {
                    Toast.MakeText(this, bo._Message, ToastLength.Long).Show();
                }
            };
            _no.Click += (s, a) => { mAlertDialog.Hide(); };
        }

        /// <summary>
        /// Throws away the loaded order and any cart edits by resetting to a blank new order.
        /// </summary>
        private void Btn_undo_Click(object sender, EventArgs e)
        {
            Clear_View();
        }

        /// <summary>
        /// Opens the search screen in the same mode with request code 1. A chosen order comes back
        /// through OnActivityResult.
        /// </summary>
        private void Btn_search_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OR_SalesOrder_Search_Activity));
            intent.PutExtra("option", _from_option);
            StartActivityForResult(intent, 1);
        }

        /// <summary>
        /// The delete flow sends op 3 with op2 0 for the current reference number. On success it
        /// sets Result.Ok and resets to a blank order without closing the screen.
        /// </summary>
        private void Btn_delete_Click(object sender, EventArgs e)
        {
            var mBuilder = new AlertDialog.Builder(this);
            var view = LayoutInflater.Inflate(Resource.Layout.Utility_MessageBox_Layout, null);
            Button _yes = view.FindViewById<Button>(Resource.Id.Button_yes), _no = view.FindViewById<Button>(Resource.Id.Button_no);
            TextView _header = view.FindViewById<TextView>(Resource.Id.textview_header), _description = view.FindViewById<TextView>(Resource.Id.textview_description);

            _header.Text = "Delete Info";
            _description.Text = ("Do you want to delete order ?");

            mBuilder.SetView(view);
            var mAlertDialog = mBuilder.Create();
            mAlertDialog.Show();

            _yes.Click += (s, a) =>
            {
                mAlertDialog.Hide();
                bool _flag = true;
                Result_BO bo = new Result_BO();
                Sales_BO de = Get_SalesOrder_Object();
                de._op = 3;
                de._op2 = 0;
                if (de._xml_str == MyStatic_Class.Default_Xml_String)
                {
                    bo._Message = "No product found.";
                    _flag = false;
                }

                if (de._cid == "0")
                {
                    bo._Message = "No customer found.";
                    _flag = false;
                }
                if (de._paymode_id == "0")
                {
                    bo._Message = "No pay mode found.";
                    _flag = false;
                }


                if (_flag)
                {
                    bo = new LT_WebService_Access().Set_Sales_Order_Customer(de);
                    if (bo._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, bo._Message);
                        SetResult(Result.Ok);
                        Clear_View();
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, bo._Message);
                        return;
                    }
                }
                else
                {
                    Toast.MakeText(this, bo._Message, ToastLength.Long).Show();
                }
            };
            _no.Click += (s, a) => { mAlertDialog.Hide(); };
        }
        private void Button_cus_signature_Click(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Opens the product picker in add mode, passing the selected pay mode's code as an
        /// integer. If there is no pay mode list or selection, the exception is swallowed and
        /// nothing opens.
        /// </summary>
        private void Button_add_product_Click(object sender, EventArgs e)
        {

            try
            {
                // The default 1 is always overwritten on the next line. It would only matter if
                // that conversion returned it.
                int _mode = 1;//cash
                _mode = new MyCommon_BLL().Convert_Integer_Value(list_paymode[spinner_pay_mode.SelectedItemPosition]._Code);

                Intent intent = new Intent(this, typeof(OR_ProductInfo_Activity));
                intent.PutExtra("option", 1);
                intent.PutExtra("mode", _mode);
                StartActivityForResult(intent, 100);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Request 100, the product picker, always reloads the list from the local cart, whatever
        /// the result code. Request 1, search, loads the chosen order only on Result.Ok, and locks
        /// the pay mode before doing so.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 100)
            {
                Populate_ListView(1);
            }
            else if (requestCode == 1)
            {
                if (resultCode == Result.Ok)
                {
                    spinner_pay_mode.Enabled = false;
                    string _salesid = data.GetStringExtra("salesid");
                    Populate_Sales_Info(_salesid);
                }
            }
        }


        private void Lv_product_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Only a new order asks for confirmation, so an unsent cart is not left by accident. The
        /// other modes go back at once.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_from_option == MyEnum.Order.new_order.ToString())
            {
                var mBuilder = new AlertDialog.Builder(this);
                var view = LayoutInflater.Inflate(Resource.Layout.Utility_MessageBox_Layout, null);
                Button _yes = view.FindViewById<Button>(Resource.Id.Button_yes), _no = view.FindViewById<Button>(Resource.Id.Button_no);
                TextView _header = view.FindViewById<TextView>(Resource.Id.textview_header), _description = view.FindViewById<TextView>(Resource.Id.textview_description);

                _header.Text = "Back Info";
                _description.Text = ("Do you want to back?");

                mBuilder.SetView(view);
                var mAlertDialog = mBuilder.Create();
                mAlertDialog.Show();

                _yes.Click += (s, a) =>
                {
                    mAlertDialog.Hide();
                    // base.OnBackPressed inside the lambda calls Activity's own back handling, not
                    // this override, so the dialog does not reopen.
                    base.OnBackPressed();
                };
                _no.Click += (s, a) => { mAlertDialog.Hide(); };
            }
            else
                base.OnBackPressed();
        }

        /// <summary>
        /// Fetches one order by id (op 1 with empty filters) and copies it onto the screen. Each
        /// spinner lookup has its own try, so one missing match does not stop the rest. The buttons
        /// then depend on the mode, the status code and the user who placed the order.
        /// </summary>
        void Populate_Sales_Info(string sales_id)
        {
            Sales_BO _obj = new Sales_BO();
            _obj._c_code = _me._cc;
            _obj._From_Date = "";
            _obj._To_Date = "";
            _obj._cid = "";
            _obj._loc_id = "";
            _obj._paymode_id = "";
            _obj._dealer_type = "";
            _obj._loc_id = "";
            _obj._prdid = "";
            _obj._status_code = "";

            _obj._s_id = sales_id;
            _obj._op = 1;

            // Filling the reference number here makes a later send through Get_SalesOrder_Object
            // use op 2, which updates this order.
            tv_ref_no.Text = _obj._s_id + "";

            Sales_BO _obj_sales_information = new LT_WebService_Access().Get_Sales_Order_Customer_Single(_obj);

            // A null _s_id in the reply means the order was not found. The screen keeps whatever
            // it already showed, apart from the reference number set above.
            if (_obj_sales_information._s_id == null)
            {
                new MyMessageForm().Information_Message(this, "No sales order found.");
                return;
            }
            // Stored so Load_Territory and Load_Customer can reselect this territory and customer
            // when later spinner events rebuild their lists.
            _cid = _obj_sales_information._cid;
            _sub_loc_id = _obj_sales_information._sub_loc_id;
            try
            {
                // Codes are matched with Equals. A null code from the server throws, and the empty
                // catch skips that field.
                for (int i = 0; i < list_location.Count; i++)
                {
                    if (_obj_sales_information._loc_id.Equals(list_location[i]._Code))
                    {
                        spinner_location.SetSelection(i);
                        break;
                    }
                }
            }
            catch
            {
            }
            try
            {
                // The territory list may still be from an earlier location here, since
                // SetSelection on location raises its event later; Load_Territory then reselects it.
                for (int i = 0; i < list_territory.Count; i++)
                {
                    if (_obj_sales_information._sub_loc_id.Equals(list_territory[i]._Code))
                    {
                        spinner_territory.SetSelection(i);
                        break;
                    }
                }
            }
            catch
            {
            }
            try
            {
                // Calling Load_Customer directly builds list_customer for the territory now
                // selected and reselects _cid, so the loop below has a list to search.
                Load_Customer();
                for (int i = 0; i < list_customer.Count; i++)
                {
                    if (_obj_sales_information._cid.Equals(list_customer[i]._Code))
                    {
                        spinner_dealer.SetSelection(i);
                        break;
                    }
                }
            }
            catch
            {
            }
            try
            {
                for (int i = 0; i < list_paymode.Count; i++)
                {
                    if (_obj_sales_information._paymode_id.Equals(list_paymode[i]._Code))
                    {
                        spinner_pay_mode.SetSelection(i);
                        break;
                    }
                }
            }
            catch
            {
            }

            try
            {
                for (int i = 0; i < list_warehouse.Count; i++)
                {
                    if (_obj_sales_information._wh_id.Equals(list_warehouse[i]._Code))
                    {
                        spinner_warehouse.SetSelection(i);
                        break;
                    }
                }
            }
            catch
            {
            }
            
            et_ord_remark.Text = _obj_sales_information._rmk_order;
            et_inv_remark.Text = _obj_sales_information._rmk_invoice;
            tv_inv_date.Text = _obj_sales_information._i_date;
            tv_del_date.Text = _obj_sales_information._d_date;

            // Undo and delete appear for every loaded order. Later steps may hide delete again.
            btn_undo.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;

            // The pending flows show their own actions: invoice and cancel with the invoice panel,
            // deliver and cancel with the delivery panel.
            if (_from_option == MyEnum.Order.invoice_pending.ToString())
            {
                btn_approve.Visibility = ViewStates.Visible;
                btn_cancel.Visibility = ViewStates.Visible;
                lout_invoice.Visibility = ViewStates.Visible;
            }
            else if (_from_option == MyEnum.Order.delivery_pending.ToString())
            {
                btn_deliver.Visibility = ViewStates.Visible;
                btn_cancel.Visibility = ViewStates.Visible;
                lout_delivery.Visibility = ViewStates.Visible;
            }

            list_product = new List<OR_Product_BO>();
            // Status code "3" shows the order read-only: send, delete and add product are hidden.
            // The server's own product list is displayed through Populate_ListView(2), which
            // leaves the local cart unused.
            if (_obj_sales_information._status_code == "3")
            {
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                button_add_product.Visibility = ViewStates.Gone;

                list_product = _obj_sales_information._product_list;
                Populate_ListView(2);
            }
            else
            {
                // An editable order is rebuilt in the local cart, so the usual cart display and
                // quantity edits work on it.
                new DataBase().Product_BO_Reset_For_New_Cart();
                foreach (OR_Product_BO ii in _obj_sales_information._product_list)
                {
                    // The cart was reset just above, so the loaded order's quantities are written
                    // over it item by item.
                    new DataBase().Product_BO_Update_Cart_Items(ii._pid, ii._qty.ToString());
                }
                Populate_ListView(1);
            }

            // In the all orders view, only the user who placed the order may send or delete it.
            // The numeric user id is compared as a string.
            if (_from_option == MyEnum.Order.all_order_view.ToString() && _me._uid + "" != _obj_sales_information._order_by_user_id)
            {
                btn_send.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Clears the remark and the reference number and clears the list returned by the cart
        /// query, then reloads the display from the cart.
        /// </summary>
        void Clear_After_Send()
        {
            et_ord_remark.Text = "";
            tv_ref_no.Text = "";
            if (new DataBase().Product_BO_Select_Cart_Items() != null)
                new DataBase().Product_BO_Select_Cart_Items().Clear();

            Populate_ListView(1);
        }

        /// <summary>
        /// Reads the screen into a Sales_BO. Any exception stops the filling at that point, so
        /// later fields keep their defaults; for example _xml_str stays null. Callers test for
        /// those gaps. The warehouse has its own try, so a missing warehouse still lets the cart
        /// and XML be filled.
        /// </summary>
        Sales_BO Get_SalesOrder_Object()
        {
            Sales_BO _obj = new Sales_BO();
            try
            {
                _obj._s_id = tv_ref_no.Text.Trim();
                _obj._i_date = tv_inv_date.Text.Trim();
                _obj._d_date = tv_del_date.Text.Trim();
                _obj._rmk_order = et_ord_remark.Text.Trim();
                _obj._rmk_invoice = et_inv_remark.Text.Trim();
                // No customer to pick (an empty list) counts as no selection, "0".
                _obj._cid = spinner_dealer.SelectedItemPosition < 0 ? "0" : list_customer[spinner_dealer.SelectedItemPosition]._Code;
                // Indexes list_paymode with the spinner's position, which relies on both sharing
                // the same order.
                _obj._paymode_id = list_paymode[spinner_pay_mode.SelectedItemPosition]._Code;
                _obj._inv_type_id = list_invtype[spinner_invtype.SelectedItemPosition]._Code;
                try
                {
                    _obj._wh_id = list_warehouse[spinner_warehouse.SelectedItemPosition]._Code;
                }
                catch (Exception) { }
                _obj._c_code = _me._cc;
                _obj._User_Id = _me._uid;

                // The products come from the local cart, not from list_product. A read-only order
                // shown from the server's list therefore serializes whatever the cart holds.
                _obj._product_list = new DataBase().Product_BO_Select_Cart_Items();
                _obj._xml_str = Get_XmlString_From_Object(_obj);

                _obj._op = tv_ref_no.Text.Trim() == "" ? 1 : 2;
            }
            catch (Exception) { }

            return _obj;
        }

        /// <summary>
        /// Serializes the products as a table with one row per item and six columns, turned into
        /// XML by MyCommon_BLL. The discount column always takes _dis_credit, whatever the pay
        /// mode.
        /// </summary>
        string Get_XmlString_From_Object(Sales_BO bo)
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            dt.Columns.Add(new System.Data.DataColumn("pro_id"));
            dt.Columns.Add(new System.Data.DataColumn("sale_qty"));
            dt.Columns.Add(new System.Data.DataColumn("vat"));
            dt.Columns.Add(new System.Data.DataColumn("rate"));
            dt.Columns.Add(new System.Data.DataColumn("discount"));
            dt.Columns.Add(new System.Data.DataColumn("bonus"));

            int no_of_rows = 0;
            foreach (var ii in bo._product_list)
            {
                // Rows.Add(1) appends a row whose first column is 1, and pro_id overwrites it at
                // once. no_of_rows is that row's index, so the third item fills row 2.
                dt.Rows.Add(1);
                dt.Rows[no_of_rows]["pro_id"] = ii._pid;
                dt.Rows[no_of_rows]["sale_qty"] = ii._qty;
                dt.Rows[no_of_rows]["vat"] = ii._vat;
                dt.Rows[no_of_rows]["rate"] = ii._rate;
                dt.Rows[no_of_rows]["discount"] = ii._dis_credit;
                dt.Rows[no_of_rows]["bonus"] = ii._bns;


                no_of_rows++;
            }

            return new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
        }

        /// <summary>
        /// Option 1 shows the editable cart read from the local database. Any other option shows
        /// list_product as already set, with the list disabled. The pay mode code picks the
        /// discount basis that is passed to the adapter and to Populate_Total.
        /// </summary>
        void Populate_ListView(int _option)
        {
            try
            {
                int _mode = 1;//cash
                _mode = new MyCommon_BLL().Convert_Integer_Value(list_paymode[spinner_pay_mode.SelectedItemPosition]._Code);

                if (_option == 1)
                {
                    list_product = new List<OR_Product_BO>();
                    lv_product.Enabled = true;

                    list_product = new DataBase().Product_BO_Select_Cart_Items();
                }
                else
                {
                    lv_product.Enabled = false;
                }

                // Locks the pay mode while any item is listed, so the discount basis in
                // Populate_Total cannot change under existing lines. An empty list unlocks it.
                if (list_product.Count > 0)
                    spinner_pay_mode.Enabled = false;
                else
                    spinner_pay_mode.Enabled = true;


                // A new adapter is built on every call, and the handlers below attach to that
                // instance only, so earlier adapters' handlers are not reached.
                _adapter_prd = new OR_Adapter_Listview_Product(this, Resource.Layout.OR_Adapter_Listview_Product_Cart_Layout, list_product, _option, _mode);
                lv_product.Adapter = _adapter_prd;
                // The button's Tag holds the product id. The first matching item gets one more
                // unit in memory and in the cart, then the row and the totals refresh.
                _adapter_prd._plus_button += (sender, ea) =>
                {
                    Button bb = sender as Button;
                    foreach (OR_Product_BO xx in list_product)
                    {
                        if (xx._pid == bb.Tag + "")
                        {
                            xx._qty++;
                            new DataBase().Product_BO_Update_Cart_Items(xx._pid, xx._qty + "");
                            break;
                        }
                    }

                    _adapter_prd.NotifyDataSetChanged();
                    Populate_Total(_mode);
                };
                // Same lookup as plus, taking one unit off the matching item in memory and in the
                // cart.
                _adapter_prd._minus_button += (sender, ea) =>
                {
                    Button bb = sender as Button;
                    foreach (OR_Product_BO xx in list_product)
                    {
                        if (xx._pid == bb.Tag + "")
                        {
                            xx._qty--;
                            new DataBase().Product_BO_Update_Cart_Items(xx._pid, xx._qty + "");
                            break;
                        }
                    }

                    _adapter_prd.NotifyDataSetChanged();
                    Populate_Total(_mode);
                };

                // Tapping a quantity opens an input dialog. Its plus and minus buttons change the
                // text by 1, parsed as a decimal. Yes stores the integer value on the item and
                // writes the typed text to the cart.
                _adapter_prd._textview_click += (sender, ea) =>
                {
                    try
                    {
                        TextView _qty = sender as TextView;

                        var mBuilder = new AlertDialog.Builder(this);
                        var view = LayoutInflater.Inflate(Resource.Layout.Input_TextView_Layout, null);
                        Button _yes = view.FindViewById<Button>(Resource.Id.Button_yes), _no = view.FindViewById<Button>(Resource.Id.Button_no);
                        Button _plus = view.FindViewById<Button>(Resource.Id.Button_plus), _minus = view.FindViewById<Button>(Resource.Id.Button_minus);

                        var et_input = view.FindViewById<EditText>(Resource.Id.edittext_input);

                        et_input.Text = _qty.Text;

                        mBuilder.SetView(view);
                        var mAlertDialog = mBuilder.Create();
                        mAlertDialog.Show();

                        _plus.Click += (a, c) => { et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) + 1) + ""; };
                        _minus.Click += (a, c) => { et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) - 1) + ""; };
                        _yes.Click += (a, c) =>
                        {
                            string _sid = _qty.Tag + "";
                            // The first item whose _pid equals the tapped view's Tag receives the
                            // new quantity.
                            list_product.Where(x => x._pid == _sid).FirstOrDefault()._qty = new MyCommon_BLL().Convert_Integer_Value(et_input.Text);

                            mAlertDialog.Hide();
                            _qty.Text = et_input.Text;
                            new DataBase().Product_BO_Update_Cart_Items(_sid, et_input.Text);
                            _adapter_prd.NotifyDataSetChanged();
                            Populate_Total(_mode);
                        };
                        _no.Click += (a, c) => { mAlertDialog.Hide(); };
                    }
                    catch (Exception)
                    { }
                };
                Populate_Total(_mode);

                if (list_product.Count == 0) Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();

                //do last....after all layout inflated
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_product, (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density));
                lv_product.NestedScrollingEnabled = true;

            }
            catch (Exception)
            {

            }

        }


        /// <summary>
        /// Sums the discounted line totals. The discount percent is _dis_cash for cash mode (1) or
        /// _dis_credit otherwise, each falling back to _dis_per when it is 0. For example, rate 200
        /// with cash discount 0 and _dis_per 5 gives a discount of 10, and at quantity 3 the line
        /// is (200 - 10) * 3 = 570.
        /// </summary>
        void Populate_Total(int _mode)
        {
            try
            {
                decimal _total = 0;

                // Set before the loop, so a failure such as a null list still shows zero items
                // while the amount keeps its old text.
                tv_total_items.Text = "Total Items : 0";
                foreach (var ii in list_product)
                {
                    decimal dis = 0;
                    // An item that throws is skipped, and the rest still count toward the total.
                    try
                    {
                        if (_mode == 1)// cash 
                            dis = Math.Round(ii._rate * (ii._dis_cash == 0 ? ii._dis_per : ii._dis_cash) / 100, 2);
                        else
                            dis = Math.Round(ii._rate * (ii._dis_credit == 0 ? ii._dis_per : ii._dis_credit) / 100, 2);

                        _total = _total + Math.Round((ii._rate - dis) * ii._qty, 2);
                    }
                    catch (Exception)
                    {
                    }
                }

                // This counts product lines, not units, so two lines with quantities 3 and 5 show
                // 2.
                tv_total_items.Text = "Total Items : " + list_product.Count;
                tv_grand_total.Text = "Amount : " + Math.Round(_total, 2).ToString("N2");
            }
            catch (Exception)
            {
            }

        }

        private void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Territory();
        }

        private void spinner_territory_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Customer();
        }

        /// <summary>
        /// Builds the territories for the selected location and reselects a loaded order's
        /// territory. It then rebuilds the customers directly. Because the SetSelection also raises
        /// the territory event, Load_Customer can run more than once for one change.
        /// </summary>
        private void Load_Territory()
        {
            try
            {
                string code = list_location[spinner_location.SelectedItemPosition]._Code;

                list_territory = new MyCommon_BLL().Get_Territory_Under_Location(code);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_territory, list_territory);
                // The loaded order's territory is reselected, as its customer is in Load_Customer.
                int _t = list_territory.FindIndex(x => x._Code == _sub_loc_id);
                if (_t >= 0) spinner_territory.SetSelection(_t);
                Load_Customer();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Loads the active customers for the selected location and territory into the dealer
        /// spinner. If a loaded order's customer is in the new list, it is selected again.
        /// </summary>
        private void Load_Customer()
        {
            try
            {
                string _loc = list_location[spinner_location.SelectedItemPosition]._Code;
                string _tloc = list_territory[spinner_territory.SelectedItemPosition]._Code;
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Territory_Active(_loc, _tloc);

                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_dealer, list_customer);

                // For a new order _cid is empty, so the spinner keeps its first customer.
                if (_cid != "")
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
            catch (Exception)
            {
            }
        }


    }
}
