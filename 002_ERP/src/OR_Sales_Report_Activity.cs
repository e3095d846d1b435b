/*
 * Builds the sales report screen, with filters for date range, location, territory, officer,
 * customer, pay mode, product type, category, product, report type and format, and fetches the
 * chosen report from the web service on a background thread. Two cascades keep the filters
 * consistent: a location change reloads territories, then officers, then customers, and a
 * product-type change reloads categories, then products. Each loader replaces both a list field
 * and its spinner, because Btn_show_Click turns every selection into a code by indexing the list
 * with the spinner position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BO;

namespace ERP
{
    /// <summary>
    /// Handling rotation and screen-size changes itself keeps the activity, and all loaded filter
    /// lists, alive across those changes.
    /// </summary>
    [Activity(Label = "Sales Order Status", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class OR_Sales_Report_Activity : Activity, DatePickerDialog.IOnDateSetListener
    {
        //create global variable        
        private LT_User_Access_BO _me = new LT_User_Access_BO();
        TextView tv_fr_date, tv_to_date;
        DateTime date;        
        DatePickerFragment dialog;
        int Option;

        Button btn_show;

        Spinner spinner_location,spinner_territory, spinner_officer,  spinner_customer, spinner_pay_mode,spinner_prd_type,spinner_product,spinner_prd_cat,spinner_rpt_format, spinner_rpt_type;        
        List<Master_BO> list_location;
        List<Master_BO> list_territory;
        List<Master_BO> list_officer;
        List<Master_BO> list_customer;
        List<Master_BO> list_pay_mode;
        List<Master_BO> list_prd_type;
        List<Master_BO> list_prd_product;
        List<Master_BO> list_prd_cat;
        /// <summary>
        /// list_report_type is filled by Load_Report_Info, and location, officer, pay mode and
        /// product type by Initial_List; territory, customer, category and product stay null until
        /// their Load_ method runs.
        /// </summary>
        List<Master_BO> list_report_type;        

        SpinnerAdapterCommon adapter;

        List<Sales_Order_View_BO> order_list = new List<Sales_Order_View_BO>();
        List<Sales_Order_View_BO> order_list_current = new List<Sales_Order_View_BO>();
        ListView lv_sales_order;
        SearchView sv_search_list;
        bool IsInitial = true;
        TextView tv_lb_pending_status;
        OR_Adapter_Sales_Order adapter_listview;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.ActionBar.Hide();
            SetContentView(Resource.Layout.OR_Sales_Report);
            FindViews();
            // Handlers are attached before the spinners are filled, so populating them can raise
            // ItemSelected and start both cascades.
            HandleEvents();
            Initial_View();
        }

        private void FindViews()
        {
            _me = new DataBase().LT_User_Own_Info_Select();

            FindViewById<TextView>(Resource.Id.iinv_headertext).Text = "Sales Report";

            //main page
            tv_lb_pending_status = FindViewById<TextView>(Resource.Id.tv_invoice_pending_status);
            tv_fr_date = FindViewById<TextView>(Resource.Id.tv_invr_fr_date);
            tv_to_date = FindViewById<TextView>(Resource.Id.tv_invr_to_date);
            spinner_location = FindViewById<Spinner>(Resource.Id.spinner_invroice_location);
            spinner_territory = FindViewById<Spinner>(Resource.Id.spinner_invr_territory);
            spinner_officer = FindViewById<Spinner>(Resource.Id.spinner_invr_officer);
            spinner_customer = FindViewById<Spinner>(Resource.Id.spinner_invr_customer);
            spinner_pay_mode = FindViewById<Spinner>(Resource.Id.spinner_invr_pay_mode);
            spinner_prd_type = FindViewById<Spinner>(Resource.Id.spinner_invr_prd_type);
            spinner_product = FindViewById<Spinner>(Resource.Id.spinner_invr_product);
            spinner_prd_cat = FindViewById<Spinner>(Resource.Id.spinner_invr_prd_cat);
            spinner_rpt_format = FindViewById<Spinner>(Resource.Id.spinner_invr_report_format);
            spinner_rpt_type = FindViewById<Spinner>(Resource.Id.spinner_invr_report_type);
            btn_show = FindViewById<Button>(Resource.Id.btn_invr_show);

            lv_sales_order = FindViewById<ListView>(Resource.Id.lv_invoice_status);
            sv_search_list = FindViewById<SearchView>(Resource.Id.sv_search_outlet_or);


            FindViewById<RelativeLayout>(Resource.Id.rlt_root_layout).RequestFocus();
            try
            {
                DataBase db = new DataBase();
                BO.Theme_BO boo = db.Theme_BO_Select();
                if (boo !=null && (boo._app_name != ""))
                {
                    FindViewById<LinearLayout>(Resource.Id.llt_bottom_main_menu).SetBackgroundColor(Color.ParseColor(boo._bottom_color));
                }
            }
            catch (Exception ex)
            {
            }

            
        }

        private void Initial_View()
        {
            try
            {
                tv_fr_date.Text = _me._login_date;
                tv_to_date.Text = _me._login_date;
                
                Load_Report_Info();

                Initial_List();
                // Pay mode and product type spinners come from their own loaders, so list_pay_mode
                // and list_prd_type from Initial_List must match those loaders' order; the
                // category and product spinners are refilled later by Load_Categroy and
                // Load_Product.
                new LT_Load_Spinner().LT_Load_Product_Category_With_All(this, spinner_prd_cat);

                new LT_Load_Spinner().LT_Load_PayMode_With_All(this, spinner_pay_mode);
                new LT_Load_Spinner().LT_Load_Product_Type_With_All(this, spinner_prd_type);
                new LT_Load_Spinner().LT_Load_Product_With_All(this, spinner_product);
                new LT_Load_Spinner().Load_Report_Format(this, spinner_rpt_format);

                try
                {
                    // Load_Customer runs here before any territory list exists, so its territory
                    // lookup throws, and its own catch leaves the customer spinner empty until the
                    // location cascade reaches it.
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_location, list_location);
                    new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, list_officer);
                    Load_Customer();

                }
                catch (Exception ex)
                {

                }
            }
            catch (Exception ex)
            {

            }
        }

        private void Initial_List()
        {
            list_location = new TempDatabase_Update().Get_Location_List_With_All();
            list_officer = new TempDatabase_Update().Get_Officer_List_With_All();
            list_pay_mode = new TempDatabase_Update().Get_PayMode_List_With_All();
            list_prd_type = new TempDatabase_Update().Get_ProductType_List_With_All();
        }
        private void HandleEvents()
        {
            try
            {
                // Location, territory and officer drive the customer cascade, and product type and
                // category drive the product cascade; customer, pay mode and product have no
                // handlers because no other list depends on them.
                spinner_location.ItemSelected += spinner_location_ItemSelected;
                spinner_territory.ItemSelected += spinner_territory_ItemSelected;
                spinner_officer.ItemSelected += spinner_officer_ItemSelected;
                spinner_prd_type.ItemSelected += spinner_prd_type_ItemSelected;
                spinner_prd_cat.ItemSelected += spinner_prd_cat_ItemSelected;
                btn_show.Click += Btn_show_Click;

                tv_fr_date.Click += delegate { ShowDatePickerDialog(tv_fr_date, 1); };
                tv_to_date.Click += delegate { ShowDatePickerDialog(tv_to_date, 2); };

            }
            catch (Exception ex)
            {
            }
        }

        private void ShowDatePickerDialog(TextView tv_control, int local_option)
        {
            if (tv_control.Text == "")
            {
                dialog = new DatePickerFragment(this, DateTime.Now, this);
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
            // DatePicker months are zero-based, so monthOfYear 0 becomes month 1.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            UpdateDisplay(selectedDate);
        }

        private void UpdateDisplay(DateTime selectedDate)
        {
            // Any Option other than 1 or 2 writes both fields; the stored yyyy-MM-dd text is
            // parsed back on Show.
            if (Option == 1)
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else if (Option == 2)
            {
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
            else
            {
                tv_fr_date.Text = selectedDate.ToString("yyyy-MM-dd");
                tv_to_date.Text = selectedDate.ToString("yyyy-MM-dd");
            }
        }

        private void Btn_show_Click(object sender, EventArgs e)
        {
            try
            {
                Result_BO sbo = new Result_BO();
                Report_BO rbo = new Report_BO();
                Sales_BO bo = new Sales_BO();

                bo._c_code = _me._cc;
                bo._User_Id = _me._uid;                
                // Text that cannot be parsed throws here, and the outer catch turns it into a
                // toast.
                bo._From_Date = DateTime.Parse(tv_fr_date.Text).ToString("yyyy-MM-dd");
                bo._To_Date = DateTime.Parse(tv_to_date.Text).ToString("yyyy-MM-dd");
                
                if (new MyCommon_BLL().IsValid_From_And_To_Date(DateTime.Parse(tv_fr_date.Text), DateTime.Parse(tv_to_date.Text)) == false)
                {
                    new MyMessageForm().Information_Message(this, "To date cannot less than from date.");
                    return;
                }

                // Each lookup below indexes a list by spinner position; a list whose loader has
                // not yet run is null, so the exception ends the click in the outer catch with a
                // toast.
                bo._cid = list_customer[spinner_customer.SelectedItemPosition]._Code;
                bo._entry_by = list_officer[spinner_officer.SelectedItemPosition]._Code;
                


                bo._loc_id = list_location[spinner_location.SelectedItemPosition]._Code;               
                bo._sub_loc_id = list_territory[spinner_territory.SelectedItemPosition]._Code;
                
                

                bo._paymode_id = list_pay_mode[spinner_pay_mode.SelectedItemPosition]._Code;
                bo._type_id = list_prd_type[spinner_prd_type.SelectedItemPosition]._Code;
                bo._prdid = list_prd_product[spinner_product.SelectedItemPosition]._Code;

                bo._Report_File_Name = list_report_type[spinner_rpt_type.SelectedItemPosition]._Name_One;
                // This relies on Get_Report_Format_List returning formats in the order
                // Load_Report_Format showed them.
                bo._Report_Format = new TempDatabase_Update().Get_Report_Format_List()[spinner_rpt_format.SelectedItemPosition]._Code;
                // Both values are fixed for every request from this screen.
                bo._status_code = "3";
                bo._op = 5;// Only Do For Load a Data

                
                ProgressDialog prodialog = new MyCommon_BLL().Get_ProgressDialog(this, MyMessage_String.loading_report);
                prodialog.Show();
                // Errors in the thread are shown through MyMessageForm on the UI thread, and the
                // progress dialog is dismissed after either path.
                new System.Threading.Thread(async () =>
                {
                    try
                    {
                        rbo = new LT_WebService_Access().Report_Get_Sales_Order_Info_Customer(bo);
                        sbo = new MyCommon_BLL().Show_Report(rbo._File_Byte, MyStatic_Class._Report_Name,bo._Report_Format, this);
                        if (sbo._Result==false)
                        {
                            this.RunOnUiThread(() => { new MyMessageForm().Information_Message(this, sbo._Message); });
                        }

                    }
                    catch (Exception ex)
                    {
                        this.RunOnUiThread(() => { new MyMessageForm().Information_Message(this, ex.Message); });
                    }
                    prodialog.Dismiss();
                }).Start();
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
        }

        public void Load_Report_Info()
        {

            list_report_type = new MyCommon_BLL().LT_Get_SalesOrder_Report_Info((int)MyEnum.OrderReport.sales_report);
            new LT_Load_Spinner().Load_Report_Information(this, spinner_rpt_type, list_report_type);

        }

        private void spinner_location_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Territory();
        }
        private void spinner_territory_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {

            Load_Officer();
        }

        private void spinner_officer_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Customer();   
        }
        private void Load_Territory()
        {
            try
            {

                // The location lookup, territory reload and Load_Officer call share one try, so a
                // failed lookup leaves territories and everything below them unchanged.
                string location_id = "0";
                location_id = list_location[spinner_location.SelectedItemPosition]._Code;
                list_territory = new MyCommon_BLL().Get_Territory_Under_Location(location_id);
                list_territory = new MyCommon_BLL().Master_Object_With_All(list_territory);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_territory, list_territory);
                // Called directly so officers and customers follow the new location; refilling the
                // territory spinner may also raise its ItemSelected, which runs Load_Officer
                // again.
                Load_Officer();

            }
            catch (Exception ex)
            {
            }
        }
        private void Load_Officer()
        {
            try
            {

                // These defaults are overwritten before use; if either lookup throws, the officer
                // list and spinner stay as they were and Load_Customer is not reached.
                string location_id = "0";
                string sub_loc_id = "0";
                location_id = list_location[spinner_location.SelectedItemPosition]._Code;
                sub_loc_id = list_territory[spinner_territory.SelectedItemPosition]._Code;
               
                list_officer = new MyCommon_BLL().Get_Officer_Under_Location_Territory(location_id, sub_loc_id);
                list_officer = new MyCommon_BLL().Master_Object_With_All(list_officer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_officer, list_officer);
                Load_Customer();

            }
            catch (Exception ex)
            {
            }
        }
        private void Load_Customer()
        {
            try
            {
                string location_id = "0";
                string sub_loc_id = "0";
                string officer_id = "0";
                location_id = list_location[spinner_location.SelectedItemPosition]._Code;
                sub_loc_id = list_territory[spinner_territory.SelectedItemPosition]._Code;
                officer_id = list_officer[spinner_officer.SelectedItemPosition]._Code;
                // Customers are requested for the selected location, territory and officer codes;
                // any failed lookup above stops the reload and keeps the previous customer list.
                list_customer = new MyCommon_BLL().Get_Customer_Under_Location_Territory_Officer_Active(location_id, sub_loc_id, officer_id);
                list_customer = new MyCommon_BLL().Master_Object_With_All(list_customer);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_customer, list_customer);
            }
            catch (Exception ex)
            {
            }
        }

        private void spinner_prd_type_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Categroy();
        }
        private void spinner_prd_cat_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Load_Product();
        }

        private void Load_Product()
        {
            try
            {
                string type_id="0";
                string cat_id = "0";
                // Each lookup is guarded on its own, so a missing list or selection falls back to
                // "0" and products still load, for example with category "0" before any category
                // list exists.
                try { type_id = list_prd_type[spinner_prd_type.SelectedItemPosition]._Code; }
                catch (Exception ex) {  }
                try { cat_id = list_prd_cat[spinner_prd_cat.SelectedItemPosition]._Code; }
                catch (Exception ex) {  }

                list_prd_product = new MyCommon_BLL().Get_Products(type_id, cat_id);
                list_prd_product = new MyCommon_BLL().Master_Object_With_All(list_prd_product);

                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_product, list_prd_product);
            }
            catch (Exception ex)
            {
            }
        }
        private void Load_Categroy()
        {

            string type_id = "0";
            // The type code falls back to "0" when it cannot be read.
            try { type_id = list_prd_type[spinner_prd_type.SelectedItemPosition]._Code; }
            catch (Exception ex) { }

            try
            {
                list_prd_cat = new MyCommon_BLL().Get_Product_Category(type_id);
                list_prd_cat = new MyCommon_BLL().Master_Object_With_All(list_prd_cat);
                new LT_Load_Spinner().LT_Load_Common_Spinner(this, spinner_prd_cat, list_prd_cat);
            }
            catch (Exception ex)
            {
            }
            // Kept in its own try so products are refreshed even if the category reload failed;
            // refilling the category spinner may also raise its ItemSelected and run Load_Product
            // a second time.
            try
            {
                Load_Product();
            }
            catch (Exception ex)
            {
            }
        }





    }
}
