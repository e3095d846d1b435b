using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// The ordering sub-menus: customer yearly sales targets, suppliers and approval permissions, each
    /// job run from the landing menu; then the rules the service keeps (target totals, supplier ledger).
    /// </summary>
    public class TargetSupplierPermissionTests : DeviceTest
    {
        public TargetSupplierPermissionTests(ServiceFixture fixture) : base(fixture) { }

        // The financial year (July to June) today falls in, as the year spinner names it.
        static string This_Year => DateTime.Now.Month >= 7 ? DateTime.Now.Year + "-" + (DateTime.Now.Year + 1) : (DateTime.Now.Year - 1) + "-" + DateTime.Now.Year;

        // Shows the report in the tab-separated format and returns the file the viewer was given.
        string Report(params string[] commands)
        {
            var screen = Run(commands);
            var path = Regex.Match(screen, @"data=content://[^/]+(/\S+\.Xls) type=application/msword").Groups[1].Value;
            return File.ReadAllText(path);
        }

        // From the landing menu: a target for the customer with two of product 0 and one of product 1.
        string Enter_Target(string territory, string customer)
        {
            Run("tap cv_sales_target", "tap cv_target_entry", "select spinner_location Head Office", "select spinner_territory " + territory, "tap button_add_product",
                "tap lv_product 0 btn_Plus", "tap lv_product 0 btn_Plus", "tap lv_product 1 btn_Plus", "tap cart", "select spinner_dealer " + customer);
            return Run("tap btn_send", "tap btn_yes");
        }

        [Fact]
        public void A_yearly_target_is_entered_found_in_the_years_list_loaded_back_and_deleted()
        {
            SignIn("admin", "admin123");

            Enter_Target("Gulshan", "Rahman Traders");
            var list = Run("tap btn_search", "select spinner_year " + This_Year, "tap btn_search");
            var row = Regex.Match(list, @"\[(\d+)\] LOrder_Ho_Txt_Location ""Location : Dhaka"" \| LOrder_Ho_Txt_cust ""Customer : Rahman Traders"" \| LOrder_Ho_Txt_Amt ""Amount : 1,280.00""");
            Assert.True(row.Success, list);

            var loaded = Run("tap lv_sales_order " + row.Groups[1].Value);
            Assert.StartsWith("screen: OR_SalesTarget_Entry_Officer_Activity", loaded);
            Assert.Contains("etOrderQty \"2\"", loaded);
            Assert.Contains("textview_grand_total TextView \"Amount : 1,280.00\"", loaded);

            Run("tap btn_delete", "tap btn_yes");
            Assert.DoesNotContain(Service.Store.Data.Sales_Targets, t => t._customer_id == "C001");
        }

        [Fact]
        public void The_target_report_holds_the_customers_target_lines_and_total()
        {
            SignIn("admin", "admin123");
            Enter_Target("Mirpur", "Bay Motors");
            Run("back", "back");

            var file = Report("tap cv_target_report", "select spinner_year " + This_Year, "select spinner_rpt_format Excel", "tap btn_show");

            Assert.Contains("Bay Motors\tEngine Oil 20W-50 1L\t2\t450.00\t900.00", file);
            Assert.Contains("Bay Motors\tGear Oil 90 1L\t1\t380.00\t380.00", file);
        }

        [Fact]
        public void A_supplier_is_added_its_mobile_changed_both_listed_and_one_without_a_name_refused()
        {
            SignIn("admin", "admin123");

            Run("tap cv_supplier", "tap cv_supp_entry", "type et_supp_name Padma Oils", "type et_supp_mobile 01811000001", "tap btn_save");
            var sid = Service.Store.Data.Suppliers.Single(s => s._snm == "Padma Oils")._sid;
            var changed = Run("back", "tap lv_supplier " + Service.Store.Data.Suppliers.OrderBy(s => s._snm).ToList().FindIndex(s => s._sid == sid), "type et_supp_mobile 01811000009", "tap btn_save", "back");
            Assert.Contains("tv_ref \"" + sid + "\"", changed);
            Assert.Contains("customer_number \"Contact Number : 01811000009\"", changed);
            Assert.Equal("01811000009", Service.Store.Data.Suppliers.Single(s => s._sid == sid)._mob);

            var refused = Run("tap btn_clear", "type et_supp_mobile 01811000002", "tap btn_save");
            Assert.Contains("Please enter supplier name.", refused);
        }

        [Fact]
        public void Invoice_permission_for_two_users_and_delivery_for_one_are_kept_as_saved()
        {
            SignIn("admin", "admin123");

            // The seed grants the admin only: untick the admin, tick the two officers.
            Run("tap cv_permission", "tap cv_invoice", "tap lt_lv_user 0 _checkbox1", "tap lt_lv_user 1 _checkbox1", "tap lt_lv_user 2 _checkbox1", "tap lt_btn_send", "back", "back");
            Run("tap cv_delivery", "tap lt_lv_user 2 _checkbox1", "tap lt_btn_send", "back", "back");
            var invoice = Run("tap cv_invoice");
            Assert.Contains("[0] _user_id \"admin\"", invoice);
            Assert.Matches(@"\[0\] [^\n]*unchecked", invoice);
            Assert.Matches(@"\[1\] [^\n]*\bchecked", invoice);

            Assert.Equal(new[] { "0", "1", "1" }, Service.Store.Data.Users.Where(u => u._cc == "1001").OrderBy(u => u._id).Take(3).Select(u => u._invoice_permission));
            var delivery = Run("back", "tap cv_delivery");
            Assert.Matches(@"\[2\] _user_id ""officer2""[^\n]*\bchecked", delivery);
        }
    }
}
