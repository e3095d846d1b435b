using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BO;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// The ordering sub-menus: customer yearly sales targets, suppliers and approval permissions, each
    /// job opened with `start` behind the sales-ordering licence; then the rules the service keeps (target totals, supplier ledger).
    /// </summary>
    public class TargetSupplierPermissionTests : DeviceTest
    {
        public TargetSupplierPermissionTests(ServiceFixture fixture) : base(fixture) { }

        // The financial year (July to June) today falls in, as the year spinner names it.
        static string This_Year => DateTime.Now.Month >= 7 ? DateTime.Now.Year + "-" + (DateTime.Now.Year + 1) : (DateTime.Now.Year - 1) + "-" + DateTime.Now.Year;

        static string Today => DateTime.Now.ToString("yyyy-MM-dd");

        // Shows the report in the tab-separated format and returns the file the viewer was given.
        string Report(params string[] commands)
        {
            var screen = Run(commands);
            var path = Regex.Match(screen, @"data=content://[^/]+(/\S+\.Xls) type=application/vnd\.ms-excel").Groups[1].Value;
            return File.ReadAllText(path);
        }

        // A target for the customer with two of product 0 and one of product 1.
        string Enter_Target(string territory, string customer)
        {
            Run("start OR_SubMenu_SalesTarget_Activity", "tap cv_target_entry", "select spinner_location Head Office", "select spinner_territory " + territory, "tap button_add_product",
                "tap lv_product 0 btn_Plus", "tap lv_product 0 btn_Plus", "tap lv_product 1 btn_Plus", "tap cart", "select spinner_dealer " + customer);
            return Run("tap btn_send", "tap btn_yes");
        }

        [Fact]
        public void A_yearly_target_is_entered_found_in_the_years_list_loaded_back_and_deleted()
        {
            SignIn("admin", "admin123");

            Enter_Target("Gulshan", "Rahman Traders");
            var list = Run("tap btn_search", "select spinner_year " + This_Year, "tap btn_search");
            var row = Regex.Match(list, @"\[(\d+)\] LOrder_Ho_Txt_Location ""Location : Head Office"" \| LOrder_Ho_Txt_cust ""Customer : Rahman Traders"" \| LOrder_Ho_Txt_Amt ""Amount : 1,280.00""");
            Assert.True(row.Success, list);

            var loaded = Run("tap lv_sales_order " + row.Groups[1].Value);
            Assert.StartsWith("screen: OR_SalesTarget_Entry_Officer_Activity", loaded);
            Assert.Contains("etOrderQty \"2\"", loaded);
            Assert.Contains("textview_grand_total TextView \"Amount : 1,280.00\"", loaded);

            Run("tap btn_delete", "tap btn_yes");
            Assert.DoesNotContain(Service.Store.Data.Sales_Targets, t => t._customer_id == "C001");
        }

        [Fact]
        public void A_target_loaded_from_its_search_keeps_its_own_customer_and_delete_removes_that_target()
        {
            SignIn("admin", "admin123");
            Enter_Target("Mirpur", "Bay Motors");
            var loaded = Run("start OR_SalesTarget_Entry_Officer_Activity", "tap btn_search", "select spinner_year " + This_Year, "tap btn_search", "tap lv_sales_order 0");
            Assert.Contains("spinner_territory Spinner selected=1 \"Mirpur\"", loaded);
            Assert.Contains("spinner_dealer Spinner selected=0 \"Bay Motors\"", loaded);
            Run("tap btn_delete", "tap btn_yes");
            Assert.DoesNotContain(Service.Store.Data.Sales_Targets, t => t._customer_id == "C002");
        }

        [Fact]
        public void A_second_target_loaded_from_the_search_replaces_the_first_targets_lines()
        {
            SignIn("admin", "admin123");
            Enter_Target("Mirpur", "Bay Motors");
            new LT_WebService_Access().Set_Sales_Target_Customer_Yearly(new Sales_BO { _cid = "C003", _xml_str = Target_Lines(("P003", 3)) });
            string Search() => Run("tap btn_search", "select spinner_year " + This_Year, "tap btn_search");
            string Row(string list, string customer) => Regex.Match(list, @"\[(\d+)\] [^\n]*""Customer : " + customer + @"""").Groups[1].Value;
            Run("start OR_SalesTarget_Entry_Officer_Activity");
            Run("tap lv_sales_order " + Row(Search(), "Bay Motors"));
            var loaded = Run("tap lv_sales_order " + Row(Search(), "Port Agro Supply"));
            Assert.Contains("spinner_dealer Spinner selected=0 \"Port Agro Supply\"", loaded);
            Assert.Contains("textview_total_items TextView \"Total Items : 1\"", loaded);
            Assert.Contains("tv_prdid \"P003\"", loaded);
        }

        [Fact]
        public void The_target_report_holds_the_targets_and_the_target_vs_sales_report_the_delivered_sales_against_them()
        {
            SignIn("admin", "admin123");
            Enter_Target("Mirpur", "Bay Motors");
            Run("back", "back");

            var file = Report("tap cv_target_report", "select spinner_year " + This_Year, "select spinner_rpt_format Excel", "tap btn_show");

            Assert.Contains("Bay Motors\tEngine Oil 20W-50 1L\t2\t450.00\t900.00", file);
            Assert.Contains("Bay Motors\tGear Oil 90 1L\t1\t380.00\t380.00", file);

            // One engine oil for Bay Motors, paid cash (1% off), invoiced and delivered today.
            var saved = Run("back", "back", "start OR_SalesOrder_Activity option=new_order", "select spinner_location Head Office", "select spinner_territory Mirpur", "select spinner_pay_mode Cash",
                "tap button_add_product", "tap lv_prd 0 _add_to_cart", "tap cart_img", "tap Button_save", "tap Button_yes");
            string id = Regex.Match(saved, "Sales order (\\d+) saved").Groups[1].Value;
            Run("back", "back", "tap Button_yes", "start OR_SalesOrder_To_Invoice_Activity", "search sv_search_list " + id, "tap lv_sales_order 0", "select spinner_warehouse Chittagong Depot",
                "tap Button_approve", "tap Button_yes", "back", "start OR_SalesOrder_Inv_To_Delivery_Activity", "search sv_search_list " + id, "tap lv_sales_order 0",
                "tap textview_delivery_date", "date " + Today, "tap Button_deliver", "tap Button_yes", "back");
            Assert.Equal("3", Service.Store.Data.Sales_Orders.Single(o => o._s_id == id)._status_code);

            file = Report("start OR_SubMenu_SalesTarget_Activity", "tap cv_target_vs_sales", "select spinner_invr_report_format Excel", "tap btn_invr_show");
            Assert.Contains("Bay Motors\tEngine Oil 20W-50 1L\t2\t900.00\t1\t445.50\t49.50", file);
            Assert.Contains("Bay Motors\tGear Oil 90 1L\t1\t380.00\t0\t0.00\t0.00", file);
        }

        [Fact]
        public void A_supplier_is_added_its_mobile_changed_both_listed_and_one_without_a_name_refused()
        {
            SignIn("admin", "admin123");

            Run("start OR_SubMenu_Supplier_Activity", "tap cv_supp_entry", "type et_supp_name Padma Oils", "type et_supp_mobile 01811000001", "tap btn_save");
            var sid = Service.Store.Data.Suppliers.Single(s => s._snm == "Padma Oils")._sid;
            var changed = Run("back", "tap lv_supplier " + Service.Store.Data.Suppliers.OrderBy(s => s._snm).ToList().FindIndex(s => s._sid == sid), "type et_supp_mobile 01811000009", "tap btn_save", "back");
            Assert.Contains("tv_ref \"" + sid + "\"", changed);
            Assert.Contains("customer_number \"Contact Number : 01811000009\"", changed);
            Assert.Equal("01811000009", Service.Store.Data.Suppliers.Single(s => s._sid == sid)._mob);

            var refused = Run("tap btn_clear", "type et_supp_mobile 01811000002", "tap btn_save");
            Assert.Contains("Please enter supplier name.", refused);
        }

        [Fact]
        public void A_suppliers_opening_and_payment_are_in_the_opening_payment_and_ledger_reports_and_the_balance_is_their_difference()
        {
            SignIn("admin", "admin123");
            Run("start OR_SubMenu_Supplier_Activity", "tap cv_supp_entry", "type et_supp_name Meghna Lubes", "tap btn_save", "back", "back");
            var opening = Run("tap cv_opening", "select spinner_supplier Meghna Lubes", "type et_amount 5000", "tap btn_save");
            Assert.Contains("Opening balance of Meghna Lubes saved: 5000.00.", opening);
            var paid = Run("back", "back", "tap cv_payment_entry", "select spinner_supplier Meghna Lubes", "select spinner_mode Cash", "type et_amount 1200", "type et_remarks first part", "tap btn_save");
            string ref_no = Regex.Match(paid, @"Payment saved. Ref. No. (\d+)\.").Groups[1].Value;
            string sid = Service.Store.Data.Suppliers.Single(s => s._snm == "Meghna Lubes")._sid;
            Run("back", "back");

            Assert.Contains(sid + "\tMeghna Lubes\t5000.00", Report("tap cv_opening_report", "select spinner_rpt_format Excel", "tap btn_show"));
            Assert.Contains(ref_no + "\t" + Today + "\tMeghna Lubes\tCash\tfirst part\tDemo Admin\t1200.00",
                Report("back", "tap cv_supplier_payment", "select spinner_supplier Meghna Lubes", "select spinner_rpt_format Excel", "tap btn_show"));
            var ledger = Report("back", "tap cv_supplier_ledger", "select spinner_supplier Meghna Lubes", "select spinner_rpt_format Excel", "tap btn_show");
            Assert.Contains(Today + "\tOpening balance\t\t\t\t5000.00", ledger);
            Assert.Contains(Today + "\tPayment (Cash)\t" + ref_no + "\t1200.00\t\t3800.00", ledger);
            Assert.Contains(Today + "\tClosing balance\t\t\t\t3800.00", ledger);
        }

        [Fact]
        public void Invoice_permission_for_two_users_and_delivery_for_one_are_kept_as_saved()
        {
            SignIn("admin", "admin123");

            // The seed grants the admin only: untick the admin, tick the two officers.
            Run("start OR_SubMenu_Permission_Activity", "tap cv_invoice", "tap lt_lv_user 0 _checkbox1", "tap lt_lv_user 1 _checkbox1", "tap lt_lv_user 2 _checkbox1", "tap lt_btn_send", "back", "back");
            Run("tap cv_delivery", "tap lt_lv_user 2 _checkbox1", "tap lt_btn_send", "back", "back");
            var invoice = Run("tap cv_invoice");
            Assert.Contains("[0] _user_id \"admin\"", invoice);
            Assert.Matches(@"\[0\] [^\n]*unchecked", invoice);
            Assert.Matches(@"\[1\] [^\n]*\bchecked", invoice);

            Assert.Equal(new[] { "0", "1", "1" }, Service.Store.Data.Users.Where(u => u._cc == "1001").OrderBy(u => u._id).Take(3).Select(u => u._invoice_permission));
            var delivery = Run("back", "tap cv_delivery");
            Assert.Matches(@"\[2\] _user_id ""officer2""[^\n]*\bchecked", delivery);

            // Opened while the service is down, the list is empty: a save then would clear every grant.
            var granted = Service.Store.Data.Users.Where(u => u._cc == "1001").Select(u => u._invoice_permission).ToArray();
            Run("back");
            Run_Service_Down("tap cv_invoice");
            Assert.Contains("\"User list is not loaded. Information not saved.\"", Run("tap lt_btn_send"));
            Assert.Equal(granted, Service.Store.Data.Users.Where(u => u._cc == "1001").Select(u => u._invoice_permission));
        }

        static string Text(Report_BO report) => System.Text.Encoding.UTF8.GetString(report._File_Byte);

        static string Target_Lines(params (string pid, int qty)[] lines) =>
            "<NewDataSet>" + string.Concat(lines.Select(l => "<Table1><pro_id>" + l.pid + "</pro_id><sale_qty>" + l.qty + "</sale_qty></Table1>")) + "</NewDataSet>";

        static Sales_BO Delivered(string id, string status, string date, string pid, int qty, decimal amount) => new Sales_BO
        {
            _c_code = "1001", _s_id = id, _cid = "C004", _status_code = status, _d_date = date,
            _product_list = { new OR_Product_BO { _pid = pid, _qty = qty, _amt = amount } },
        };

        [Fact]
        public void A_target_totals_quantity_times_rate_a_resave_replaces_it_and_only_orders_delivered_in_the_range_count_as_sales()
        {
            SignIn("admin", "admin123");
            var ws = new LT_WebService_Access();
            Assert.True(ws.Set_Sales_Target_Customer_Yearly(new Sales_BO { _cid = "C004", _F_Code = 25, _xml_str = Target_Lines(("P001", 1)) })._Result);
            Assert.True(ws.Set_Sales_Target_Customer_Yearly(new Sales_BO { _cid = "C004", _F_Code = 25, _xml_str = Target_Lines(("P001", 3), ("P002", 2), ("P003", 0)) })._Result);
            Assert.Equal("No product found. please add product first.", ws.Set_Sales_Target_Customer_Yearly(new Sales_BO { _cid = "C004", _F_Code = 25, _xml_str = Target_Lines(("P003", 0)) })._Message);

            var row = ws.Get_Sales_Target_Customer_Yearly(new Sales_BO { _c_code = "1001", _op = 1, _F_Code = 25 }).Single(t => t._customer_id == "C004");
            Assert.Equal("2110.00", row._total_amt);
            Assert.Equal(new[] { "P001:3", "P002:2" }, row._product_list.Select(p => p._pid + ":" + p._qty));

            Service.Store.Data.Sales_Orders.Add(Delivered("SO-T1", "3", "2025-09-10", "P001", 2, 891.00m));
            Service.Store.Data.Sales_Orders.Add(Delivered("SO-T2", "2", "2025-09-11", "P002", 5, 1881.00m));
            Service.Store.Data.Sales_Orders.Add(Delivered("SO-T3", "3", "2025-10-05", "P002", 1, 376.20m));
            var bo = new Sales_Target_BO { _c_code = "1001", _fr_date = "2025-09-01", _to_date = "2025-09-30", _entry_by = "0", _rpt_format = "2" };
            var report = Text(ws.Report_Get_SalesTarget_VS_Sales(bo));
            Assert.Contains("Old Market Store\tEngine Oil 20W-50 1L\t3\t1350.00\t2\t891.00\t66.00", report);
            Assert.Contains("Old Market Store\tGear Oil 90 1L\t2\t760.00\t0\t0.00\t0.00", report);
            bo._entry_by = "officer1";
            Assert.DoesNotContain("Old Market Store", Text(ws.Report_Get_SalesTarget_VS_Sales(bo)));
        }

        [Fact]
        public void The_supplier_ledger_opens_with_the_opening_less_earlier_payments_and_runs_down_by_each_payment_in_the_range()
        {
            SignIn("admin", "admin123");
            var ws = new LT_WebService_Access();
            string sid = ws.Set_Supplier(new OR_Supplier_BO { _cc = "1001", _op = "1", _snm = "Jamuna Ledger Supply" }).Result._Ref_No;
            string other = ws.Set_Supplier(new OR_Supplier_BO { _cc = "1001", _op = "1", _snm = "Jamuna Other Supply" }).Result._Ref_No;
            Assert.True(ws.Set_Supplier_Opening(new OR_Supplier_BO { _cc = "1001", _op = "1", _sid = sid, _amt = "10000" }).Result._Result);
            Payment_BO Pay(string supplier, string date, string amount) => new Payment_BO { _cc = "1001", _op = 1, _sid = supplier, _mod_id = "2", _date = date, _amt = amount, _entry_by = "admin" };
            foreach (var (date, amount) in new[] { ("2024-01-10", "1000"), ("2024-02-05", "2500"), ("2024-02-20", "500"), ("2024-03-05", "700") })
                Assert.True(ws.Set_Supplier_Payment(Pay(sid, date, amount))._Result);
            ws.Set_Supplier_Payment(Pay(other, "2024-02-10", "9999"));
            Assert.Equal("Please enter amount.", ws.Set_Supplier_Payment(Pay(sid, "2024-02-06", "0"))._Message);

            var ledger = Text(ws.Report_Get_Ledger_Supplier(new Payment_BO { _cc = "1001", _sid = sid, _fr_date = "2024-02-01", _to_date = "2024-02-29", _rpt_format = "2" })).Split('\n');
            Assert.Equal(new[] { "Jamuna Ledger Supply (" + sid + ")", "2024-02-01\tOpening balance\t\t\t\t9000.00" }, ledger.Skip(2).Take(2));
            Assert.Matches(@"^2024-02-05\tPayment \(Cheque\)\t\d+\t2500.00\t\t6500.00$", ledger[4]);
            Assert.Matches(@"^2024-02-20\tPayment \(Cheque\)\t\d+\t500.00\t\t6000.00$", ledger[5]);
            Assert.Equal("2024-02-29\tClosing balance\t\t\t\t6000.00", ledger[6]);
        }

        [Fact]
        public void In_the_target_product_lists_a_product_added_after_a_search_counts_in_the_badge_and_minus_stops_at_zero()
        {
            SignIn("admin", "admin123");
            int Badge() => ((Android.App.Activity)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).FindViewById<RU.Nikartm.Support.ImageBadgeView>(Resource.Id.cart).BadgeValue;
            Run("start OR_SubMenu_SalesTarget_Activity", "tap cv_target_entry", "select spinner_location Head Office", "select spinner_territory Mirpur", "tap button_add_product",
                "tap lv_product 0 btn_Plus", "search sv_prd Gear Oil", "tap lv_product 0 btn_Plus");
            Assert.Equal(2, Badge());

            var list = Run("tap lv_product 0 btn_Minus", "tap lv_product 0 btn_Minus");
            Assert.Contains("tv_prdid \"P002\" | p_customer_name \"Name : Gear Oil 90 1L\" | Type \"Type : Lubricants\" | p_price \"Rate : 380.00\" | btn_Minus \"-\" | etOrderQty \"0\"", list);
            Assert.Equal(0, new DataBase().Product_BO_Select_Single("P002")._qty);

            var entry = Run("search sv_prd", "tap cart", "tap listview_product 0 btn_Minus", "tap listview_product 0 btn_Minus");
            Assert.Contains("etOrderQty \"0\"", entry);
            Assert.Contains("textview_grand_total TextView \"Amount : 0.00\"", entry);
            Assert.Equal(0, new DataBase().Product_BO_Select_Single("P001")._qty);
        }

        [Fact]
        public void A_loaded_target_changed_and_sent_updates_that_target_instead_of_adding_a_second()
        {
            SignIn("admin", "admin123");
            Enter_Target("Mirpur", "Bay Motors");
            var list = Run("tap btn_search", "select spinner_year " + This_Year, "tap btn_search");
            var loaded = Run("tap lv_sales_order " + Regex.Match(list, @"\[(\d+)\] [^\n]*""Customer : Bay Motors""").Groups[1].Value);
            Assert.Contains("tv_ref_no TextView \"C002\"", loaded);

            var sent = Run("select spinner_territory Gulshan", "tap listview_product 0 btn_Plus", "tap btn_send", "tap btn_yes");
            Assert.Contains("Sales target of Rahman Traders for " + This_Year + " saved.", sent);
            Assert.DoesNotContain(Service.Store.Data.Sales_Targets, t => t._customer_id == "C002");
            Assert.Equal(new[] { "P001:3", "P002:1" }, Service.Store.Data.Sales_Targets.Single(t => t._customer_id == "C001")._product_list.Select(p => p._pid + ":" + p._qty));
        }
    }
}
