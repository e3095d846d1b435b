/*
 * Builds and submits one customer's yearly sales target. The officer picks a location, a territory
 * and a customer from chained spinners and fills a product cart kept in the local DataBase; that
 * cart is then sent to the web service. The cart is the shared state: the product picker, the row
 * plus, minus and keypad handlers, and Populate_Sales_Info all write quantities into it, and
 * Populate_ListView reads list_product back from it before totals are recomputed. A target is
 * loaded at start from option "2" extras or from the search button's result; _cid and _sub_loc_id
 * then let the spinner handlers reselect its territory and customer as their lists are rebuilt.
 * Send and delete both build their request through Get_SalesOrder_Object, and Clear_View resets
 * the cart and the buttons after a successful call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.IO;
using Newtonsoft.Json;
using Android.Content.PM;

namespace ERP
{
    [Activity(Label = "Sales Order", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class OR_SalesTarget_Entry_Officer_Activity : Activity
    {
        private Spinner spinner_location, spinner_territory, spinner_dealer;
        private Button button_add_product;
        private TextView tv_grand_total, tv_total_items, tv_ref_no;
        private LinearLayout lout_order;
        private ListView lv_product;
        private OR_Adapter_Listview_Product_Target _adapter_prd;
        private List<BO.OR_Product_BO> list_product;
        private List<BO.Master_BO> list_customer, list_location, list_territory;
        private Button btn_search, btn_undo, btn_delete, btn_send;
        private DatePickerFragment dialog;
        private int Option;
        /// <summary>
        /// Filled from the local user record in FindViews, before any request is built; supplies
        /// the company code, user id and employee id for every web call.
        /// </summary>
        private BO.LT_User_Access_BO _me = new BO.LT_User_Access_BO();
        private string _from_option = "";
        private string _sales_id = "0";
        /// <summary>
        /// Customer code of the loaded target; it stays empty until a target is loaded, and only a
        /// non-empty value makes Load_Customer reselect a customer.
        /// </summary>
        private string _cid = "";
        /// <summary>
        /// Territory code of the loaded target, matched by Load_Territory each time the territory
        /// list is rebuilt.
        /// </summary>
        private string _sub_loc_id = "";
        /// <summary>
        /// Financial year code sent with each request; it is set from the search screen's F_Code
        /// extra and reset to 0 by Clear_View.
        /// </summary>
        private int _f_code = 0;
        private BO.Sales_Target_Customer_BO _st_bo = new BO.Sales_Target_Customer_BO();

        /// <summary>
        /// The order matters: FindViews must bind the view fields before Initial_View, HandleEvents
        /// and Clear_View use them, and Clear_View empties any cart left from an earlier screen
        /// before a target is loaded into it.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ActionBar.Hide();
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.OR_SalesTarget_Entry_Officer_Layout);
            FindViews();
            Initial_View();
            HandleEvents();
            Clear_View();

            try
            {
                // Only "2", sent when the search screen opens this one directly, loads a target
                // here; any other value, or a missing extra (null), leaves a blank entry.
                _from_option = Intent.GetStringExtra("option");
                if (_from_option == "2")
                {
                    // The year arrives as a string extra and is converted to the integer that
                    // Sales_BO carries.
                    _f_code = new MyCommon_BLL().Convert_Integer_Value(Intent.GetStringExtra("F_Code"));
                    _st_bo = JsonConvert.DeserializeObject<BO.Sales_Target_Customer_BO>(Intent.GetStringExtra("Sales_Target_Customer_BO"));
                    Populate_Sales_Info(_st_bo);
                }
            }
            catch (Exception ex) { }
        }

        private void FindViews()
        {
            // Reading the user here means _me is set before any handler can build a request.
            _me = new DataBase().LT_User_Own_Info_Select();
            FindViewById<TextView>(Resource.Id.incl_tv_header).Text = "SALES TARGET";
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_location);
            spinner_territory = FindViewById<Spinner>(Resource.Id.spinner_territory);
            spinner_dealer = FindViewById<Spinner>(Resource.Id.spinner_dealer);
            lv_product = FindViewById<ListView>(Resource.Id.listview_product);
            tv_total_items = FindViewById<TextView>(Resource.Id.textview_total_items);
            tv_grand_total = FindViewById<TextView>(Resource.Id.textview_grand_total);
            tv_ref_no = FindViewById<TextView>(Resource.Id.tv_ref_no);
            button_add_product = FindViewById<Button>(Resource.Id.button_add_product);
            btn_search = FindViewById<Button>(Resource.Id.btn_search);
            btn_undo = FindViewById<Button>(Resource.Id.btn_undo);
            btn_delete = FindViewById<Button>(Resource.Id.btn_delete);
            btn_send = FindViewById<Button>(Resource.Id.btn_send);
            lout_order = FindViewById<LinearLayout>(Resource.Id.lout_order);
            FindViewById<RelativeLayout>(Resource.Id.rout_header_main).RequestFocus();

            try
            {
                DataBase bsdb = new DataBase();
                BO.Theme_BO the_bo = bsdb.Theme_BO_Select();
                if (the_bo != null)
                {
                    // The theme colour is applied only when a theme row exists with a non-empty
                    // app name; an unparsable colour string makes ParseColor throw, and the catch
                    // below ignores it.
                    if (the_bo._app_name != "")
                        FindViewById<LinearLayout>(Resource.Id.ll_bg).SetBackgroundColor(Android.Graphics.Color.ParseColor(the_bo._bottom_color));
                }
            }
            catch (Exception ex) { }
        }

        private void Initial_View()
        {
            try
            {
                // Locations come from the local temporary database. Android delivers the spinner's
                // first selection after layout, so after HandleEvents has attached its handler,
                // and that starts the Load_Territory and Load_Customer chain.
                list_location = new TempDatabase_Update().Get_Location_List();
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_location, list_location);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Puts the screen into new-entry state: empty cart, zero totals, no reference number, and
        /// only search and send visible, since undo and delete apply only to a loaded target.
        /// </summary>
        private void Clear_View()
        {
            try
            {
                new DataBase().Product_BO_Reset_For_New_Cart();
                btn_undo.Visibility = ViewStates.Gone;
                btn_delete.Visibility = ViewStates.Gone;
                btn_search.Visibility = ViewStates.Visible;
                btn_send.Visibility = ViewStates.Visible;
                spinner_location.Enabled = true;
                spinner_territory.Enabled = true;
                spinner_dealer.Enabled = true;
                lv_product.Enabled = true;
                button_add_product.Enabled = true;

                // An empty reference makes Get_SalesOrder_Object choose op 1 on the next send.
                tv_ref_no.Text = "";
                _f_code = 0;
                tv_grand_total.Text = "Amount : 0.0";
                tv_total_items.Text = "Total Items : 0";
                // Reloads the now-empty cart through the normal path, which also resets the totals
                // and shows the "No Record Found" toast.
                Populate_ListView(1);
            }
            catch (Exception ex) { }
        }

        private void HandleEvents()
        {
            button_add_product.Click += Button_add_product_Click;
            btn_send.Click += Btn_send_Click;
            btn_search.Click += Btn_search_Click;
            btn_undo.Click += Btn_undo_Click;
            btn_delete.Click += Btn_delete_Click;
            spinner_location.ItemSelected += spinner_location_ItemSelected;
            spinner_territory.ItemSelected += spinner_territory_ItemSelected;
        }

        /// <summary>
        /// Asks for confirmation first; only the yes button builds the request, validates it and
        /// calls the service.
        /// </summary>
        private void Btn_send_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder confirm_box = new AlertDialog.Builder(this);
            View view = LayoutInflater.Inflate(Resource.Layout.MyXmlMessageLayout, null);
            Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
            Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
            TextView tv_title = view.FindViewById<TextView>(Resource.Id.tv_title);
            TextView tv_message = view.FindViewById<TextView>(Resource.Id.tv_message);
            tv_title.Text = "Send Info";
            tv_message.Text = "Do you want to Send  ?";

            confirm_box.SetView(view);
            AlertDialog ad = confirm_box.Create();
            ad.Show();

            btn_yes.Click += (a, b) =>
            {
                ad.Dismiss();

                bool _flag = true;
                BO.Result_BO bro = new BO.Result_BO();
                BO.Sales_BO _so = Get_SalesOrder_Object();

                // A null XML means Get_SalesOrder_Object stopped before building it, because its
                // exceptions are swallowed.
                if (_so._xml_str == MyStatic_Class.Default_Xml_String || _so._xml_str == null)
                {
                    bro._Message = "No product found. please add product first.";
                    _flag = false;
                }
                // The checks run in order, so when both fail the customer message replaces the
                // product message and is the one shown.
                if (_so._cid == "0")
                {
                    bro._Message = "No customer found.";
                    _flag = false;
                }

                if (_flag)
                {
                    // On success the screen is cleared for a new entry; on failure the selection
                    // and cart are kept so the send can be repeated.
                    bro = new LT_WebService_Access().Set_Sales_Target_Customer_Yearly(_so);
                    if (bro._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, bro._Message);
                        Clear_View();
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, bro._Message);
                    }
                }
                else
                {
                    Toast.MakeText(this, bro._Message, ToastLength.Long).Show();
                }
            };

            btn_no.Click += (a, b) =>
            {
                ad.Dismiss();
            };
        }

        private void Btn_undo_Click(object sender, EventArgs e)
        {
            Clear_View();
        }

        /// <summary>
        /// Option "1" makes the search screen return the chosen target with Result.Ok instead of
        /// opening another entry screen; request code 1 is matched in OnActivityResult.
        /// </summary>
        private void Btn_search_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(OR_SalesTarget_Search_Officer_Activity));
            i.PutExtra("option", "1");
            StartActivityForResult(i, 1);
        }

        /// <summary>
        /// Same flow as send, but the request is sent as a delete of the target identified by the
        /// selected customer and _f_code.
        /// </summary>
        private void Btn_delete_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder confirm_box = new AlertDialog.Builder(this);
            View view = LayoutInflater.Inflate(Resource.Layout.MyXmlMessageLayout, null);
            Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
            Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
            TextView tv_title = view.FindViewById<TextView>(Resource.Id.tv_title);
            TextView tv_message = view.FindViewById<TextView>(Resource.Id.tv_message);
            tv_title.Text = "Delete Info";
            tv_message.Text = "Do you want to delete order ?";

            confirm_box.SetView(view);
            AlertDialog ad = confirm_box.Create();
            ad.Show();

            btn_yes.Click += (a, b) =>
            {
                ad.Dismiss();

                bool _flag = true;
                BO.Result_BO bro = new BO.Result_BO();
                BO.Sales_BO _so = Get_SalesOrder_Object();
                // Op 3 marks a delete of the customer's target for the loaded year.
                _so._op = 3;
                _so._op2 = 0;
                if (_so._xml_str == MyStatic_Class.Default_Xml_String)
                {
                    bro._Message = "No product found.";
                    _flag = false;
                }
                // As in send, a missing customer overrides the product message when both checks
                // fail.
                if (_so._cid == "0")
                {
                    bro._Message = "No customer found.";
                    _flag = false;
                }

                if (_flag)
                {
                    bro = new LT_WebService_Access().Set_Sales_Target_Customer_Yearly(_so);
                    if (bro._Result)
                    {
                        new MyMessageForm().Succesfull_Message(this, bro._Message);
                        Clear_View();
                    }
                    else
                    {
                        new MyMessageForm().Failure_Message(this, bro._Message);
                    }
                }
                else
                {
                    Toast.MakeText(this, bro._Message, ToastLength.Long).Show();
                }
            };

            btn_no.Click += (a, b) =>
            {
                ad.Dismiss();
            };
        }

        private void Button_cus_signature_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the product picker with request code 100. The picker writes its choices into the
        /// shared DataBase cart, so this screen only has to reload the list when it returns.
        /// </summary>
        private void Button_add_product_Click(object sender, EventArgs e)
        {
            try
            {
                int _mode = 1;
                Intent i = new Intent(this, typeof(OR_ProductInfo_Target_Activity));
                i.PutExtra("option", 1);
                i.PutExtra("mode", _mode);
                StartActivityForResult(i, 100);
            }
            catch (Exception ex) { }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The list is reloaded for any result code, including a back press, because the picker
            // may already have changed cart quantities.
            if (requestCode == 100)
            {
                Populate_ListView(1);
            }

            // Only an Ok result carries the target extras; on cancel, data may be null and is not
            // read.
            if (requestCode == 1 && resultCode == Result.Ok)
            {
                _st_bo = JsonConvert.DeserializeObject<BO.Sales_Target_Customer_BO>(data.GetStringExtra("Sales_Target_Customer_BO"));
                _f_code = new MyCommon_BLL().Convert_Integer_Value(data.GetStringExtra("F_Code"));
                Populate_Sales_Info(_st_bo);
            }
        }

        /// <summary>
        /// Fetches the full target from the service by customer and year, with op 2. The first
        /// result replaces the summary passed in; its location, territory and customer are then
        /// selected and its products are written into the cart.
        /// </summary>
        private void Populate_Sales_Info(BO.Sales_Target_Customer_BO _sbo)
        {
            BO.Sales_BO bo = new BO.Sales_BO();
            bo._c_code = _me._cc;
            bo._cid = _sbo._customer_id;
            bo._User_Id = _me._uid;
            // The financial year chosen on the search screen.
            bo._F_Code = _f_code;
            bo._op = 2;

            List<BO.Sales_Target_Customer_BO> _alist = new LT_WebService_Access().Get_Sales_Target_Customer_Yearly(bo);

            // With no result, the screen is left as it was and only an information message
            // appears.
            if (_alist.Count == 0)
            {
                new MyMessageForm().Information_Message(this, "No sales order found.");
                return;
            }

            _sbo = _alist[0];
            // Stored so Load_Territory and Load_Customer can reselect this territory and customer
            // when later spinner events rebuild their lists.
            _cid = _sbo._customer_id;
            _sub_loc_id = _sbo._sub_location_id;
            // The loaded target's reference is its customer, so a send updates it (op 2).
            tv_ref_no.Text = _sbo._customer_id;

            try
            {
                // Matches by location code; a code not in the list leaves the spinner unchanged,
                // and a null list is caught.
                for (int i = 0; i < list_location.Count; i++)
                {
                    if (_sbo._location_id.Equals(list_location[i]._Code))
                    {
                        spinner_location.SetSelection(i);
                        break;
                    }
                }
            }
            catch
            { }

            try
            {
                // list_territory comes from Load_Territory, which runs when the location spinner
                // fires ItemSelected. The Android event is posted, not immediate, so this may
                // still match against the previous location's territories; Load_Territory then
                // reselects it.
                for (int i = 0; i < list_territory.Count; i++)
                {
                    if (_sbo._sub_location_id.Equals(list_territory[i]._Code))
                    {
                        spinner_territory.SetSelection(i);
                        break;
                    }
                }
            }
            catch
            { }

            try
            {
                // Rebuilds list_customer for the currently selected territory before matching, so
                // the customer search runs against an up-to-date list.
                Load_Customer();
                for (int i = 0; i < list_customer.Count; i++)
                {
                    if (_sbo._customer_id.Equals(list_customer[i]._Code))
                    {
                        spinner_dealer.SetSelection(i);
                        break;
                    }
                }
            }
            catch
            { }

            // Undo and delete appear only once a target is loaded.
            btn_undo.Visibility = ViewStates.Visible;
            btn_delete.Visibility = ViewStates.Visible;
            list_product = new List<BO.OR_Product_BO>();
            // The cart is reset first so quantities from an earlier entry do not remain; then each
            // product quantity of the loaded target is written. For example, products P1 with 5
            // and P2 with 10 become cart quantities 5 and 10.
            new DataBase().Product_BO_Reset_For_New_Cart();
            for (int i1 = 0; i1 < _sbo._product_list.Count; i1++)
            {
                new DataBase().Product_BO_Update_Cart_Items(_sbo._product_list[i1]._pid, _sbo._product_list[i1]._qty.ToString());
            }
            Populate_ListView(1);
        }

        private void Clear_After_Send()
        {
            tv_ref_no.Text = "";
            if (new DataBase().Product_BO_Select_Cart_Items() != null)
                new DataBase().Product_BO_Select_Cart_Items().Clear();
            Populate_ListView(1);
        }

        /// <summary>
        /// Builds the request that send and delete use from the reference number, the user, the
        /// selected customer, the year and the cart. Any exception is swallowed, so fields after
        /// the failing step keep the Sales_BO defaults.
        /// </summary>
        private BO.Sales_BO Get_SalesOrder_Object()
        {
            BO.Sales_BO so = new BO.Sales_BO();
            try
            {
                // The reference is the text that Populate_Sales_Info set to the loaded customer
                // id, or empty for a new entry.
                so._s_id = tv_ref_no.Text.Trim();
                so._c_code = _me._cc;
                so._User_Id = _me._uid;
                so._empid = _me._empid;
                // Throws, and stops filling the object, when the customer list is null or the
                // spinner has no selection (position -1).
                so._cid = list_customer[spinner_dealer.SelectedItemPosition]._Code;
                so._F_Code = _f_code;
                so._product_list = new DataBase().Product_BO_Select_Cart_Items();
                so._xml_str = Get_XmlString_From_Object(so);
                // Op 1 when no target is loaded, op 2 when a reference is shown.
                so._op = tv_ref_no.Text.Trim() == "" ? 1 : 2;
            }
            catch (Exception ex) { }
            return so;
        }

        /// <summary>
        /// Flattens the cart into a two-column table, one row per product, and hands it to
        /// MyCommon_BLL to serialise; a null product list throws here, and Get_SalesOrder_Object
        /// catches it.
        /// </summary>
        private string Get_XmlString_From_Object(BO.Sales_BO bo)
        {
            System.Data.DataTable _mdt = new System.Data.DataTable();
            _mdt.Columns.Add(new System.Data.DataColumn("pro_id"));
            _mdt.Columns.Add(new System.Data.DataColumn("sale_qty"));
            int _k = 0;
            foreach (BO.OR_Product_BO _pbo in bo._product_list)
            {
                // Rows.Add(1) creates the row with 1 in its first column; both columns are then
                // overwritten by index, so with two products, rows 0 and 1 hold their ids and
                // quantities.
                _mdt.Rows.Add(1);
                _mdt.Rows[_k]["pro_id"] = _pbo._pid;
                _mdt.Rows[_k]["sale_qty"] = _pbo._qty;
                _k++;
            }

            return new MyCommon_BLL().Get_XmlString_From_DataTable(_mdt);
        }

        /// <summary>
        /// Option 1 reloads list_product from the cart and enables the list; any other option keeps
        /// the current list and disables it. Each call creates a new adapter and attaches fresh
        /// handlers to it, so handlers do not pile up on one adapter.
        /// </summary>
        private void Populate_ListView(int _option)
        {
            try
            {
                if (_option == 1)
                {
                    list_product = new List<BO.OR_Product_BO>();
                    lv_product.Enabled = true;
                    list_product = new DataBase().Product_BO_Select_Cart_Items();
                }
                else
                {
                    lv_product.Enabled = false;
                }
                _adapter_prd = new OR_Adapter_Listview_Product_Target(this, Resource.Layout.OR_Product_Listview_Row, list_product, _option, 1);
                lv_product.Adapter = _adapter_prd;
                // The button's Tag holds the product id; the matching row's quantity goes up by
                // one, is saved to the cart, and then the list and totals are refreshed.
                _adapter_prd._plus_button += (sender, ea) => {
                    Button _btn = sender as Button;
                    foreach (BO.OR_Product_BO bo in list_product)
                    {
                        if (bo._pid == _btn.Tag.ToString())
                        {
                            bo._qty = bo._qty + 1;
                            new DataBase().Product_BO_Update_Cart_Items(bo._pid, bo._qty.ToString());
                            break;
                        }
                    }
                    _adapter_prd.NotifyDataSetChanged();
                    Populate_Total(1);
                };

                _adapter_prd._minus_button += (sender, ea) => {
                    Button _btn = sender as Button;
                    foreach (BO.OR_Product_BO bo in list_product)
                    {
                        if (bo._pid == _btn.Tag.ToString())
                        {
                            // The quantity stops at zero, as in the product list, where minus
                            // is not offered at zero.
                            bo._qty = Math.Max(bo._qty - 1, 0);
                            new DataBase().Product_BO_Update_Cart_Items(bo._pid, bo._qty.ToString());
                            break;
                        }
                    }
                    _adapter_prd.NotifyDataSetChanged();
                    Populate_Total(1);
                };

                // Opens a keypad dialog seeded with the row's current quantity text; its plus and
                // minus step the value by one as a decimal, and only yes saves it.
                _adapter_prd._textview_click += (sender, ea) => {
                try
                {
                    TextView _tv = sender as TextView;
                    AlertDialog.Builder confirm_box = new AlertDialog.Builder(this);
                    View view = LayoutInflater.Inflate(Resource.Layout.TouchKeyboardLayout, null);
                    Button btn_yes = view.FindViewById<Button>(Resource.Id.btn_yes);
                    Button btn_no = view.FindViewById<Button>(Resource.Id.btn_no);
                    Button btn_Plus = view.FindViewById<Button>(Resource.Id.btn_Plus);
                    Button btn_Minus = view.FindViewById<Button>(Resource.Id.btn_Minus);
                    EditText et_input = view.FindViewById<EditText>(Resource.Id.et_input);
                    et_input.Text = _tv.Text;
                    confirm_box.SetView(view);
                    AlertDialog ad = confirm_box.Create();
                    ad.Show();

                    btn_Plus.Click += (a, b) =>
                    {
                        et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) + 1).ToString();
                    };

                    btn_Minus.Click += (a, b) =>
                    {
                        et_input.Text = (new MyCommon_BLL().Convert_Decimal_Value(et_input.Text) - 1).ToString();
                    };

                    btn_yes.Click += (a, b) =>
                    {
                        // The product id comes from the TextView's Tag. The edited value is
                        // written to the in-memory row, the visible text and the cart, so a later
                        // reload shows the same quantity.
                        string _sid = _tv.Tag.ToString();
                        list_product.Where(x => x._pid == _sid).FirstOrDefault()._qty = new MyCommon_BLL().Convert_Integer_Value(et_input.Text);
                            ad.Dismiss();
                            _tv.Text = et_input.Text;
                            new DataBase().Product_BO_Update_Cart_Items(_sid, et_input.Text);
                            _adapter_prd.NotifyDataSetChanged();
                            Populate_Total(1);
                        };

                        btn_no.Click += (a, b) =>
                        {
                            ad.Dismiss();
                        };
                    }
                    catch (Exception ex) { }
                };

                // Totals are computed after binding, whether or not the cart has rows.
                Populate_Total(1);
                if (list_product.Count == 0)
                {
                    Toast.MakeText(this, "No Record Found.", ToastLength.Long).Show();
                }

                // The list height is sized against the screen height in density-independent units;
                // for example, 1920 px at density 3 gives 640.
                new MyCommon_BLL().setListViewHeightBasedOnChildren(lv_product, (int)(this.Resources.DisplayMetrics.HeightPixels / this.Resources.DisplayMetrics.Density));
                lv_product.NestedScrollingEnabled = true;
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Sums rate × quantity per row, each product rounded to two decimals. For example, rates
        /// 10.50 × 3 and 2.25 × 2 give 31.50 + 4.50, shown as "Amount : 36.00".
        /// </summary>
        private void Populate_Total(int _mode)
        {
            try
            {
                decimal s_total = 0;
                // Reset first, so a null list, which makes the loop throw, still leaves the
                // counter at 0.
                tv_total_items.Text = "Total Items : 0";
                foreach (BO.OR_Product_BO bo in list_product)
                {
                    try
                    {
                        // Decimal overflow throws here; the inner catch skips only that row and
                        // keeps summing the rest.
                        s_total = s_total + Math.Round((bo._rate * bo._qty), 2);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // Counts cart lines, not units; quantities 3 and 2 show "Total Items : 2".
                tv_total_items.Text = "Total Items : " + list_product.Count.ToString();

                tv_grand_total.Text = "Amount : " + Math.Round(s_total, 2).ToString("N2");
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// A location change rebuilds territories and then customers.
        /// </summary>
        private void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Territory();
        }

        /// <summary>
        /// Setting the territory selection in Load_Territory also fires this handler, so the
        /// customer list can be rebuilt a second time for the same selection.
        /// </summary>
        private void spinner_territory_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Customer();
        }

        private void Load_Territory()
        {
            try
            {
                // Throws, and the catch keeps the previous lists, when there is no location list
                // or no selection.
                string _loc_code = list_location[spinner_location.SelectedItemPosition]._Code;
                list_territory = new MyCommon_BLL().Get_Territory_Under_Location(_loc_code);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_territory, list_territory);
                // The loaded target's territory is reselected, as its customer is in Load_Customer.
                int _t = list_territory.FindIndex(x => x._Code == _sub_loc_id);
                if (_t >= 0) spinner_territory.SetSelection(_t);

                // Called directly so the customer list matches the new territory list even if no
                // territory event follows.
                Load_Customer();
            }
            catch (Exception ex) { }
        }

        private void Load_Customer()
        {
            try
            {
                string _loc_code = list_location[spinner_location.SelectedItemPosition]._Code;
                // With an empty territory list this index throws, and the previous customer list
                // stays bound.
                string _ter_code = list_territory[spinner_territory.SelectedItemPosition]._Code;
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Territory_Active(_loc_code, _ter_code);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_dealer, list_customer);
                // The loaded target's customer is kept selected when present in the new list.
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
                    { }
                }
            }
            catch (Exception ex) { }
        }
    }
}
