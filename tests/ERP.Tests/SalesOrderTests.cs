/*
 * Drives the sales-order screens through Run command strings and checks two things: the text each
 * screen renders and the orders held in the service's store. New_Order builds an order through the
 * UI and reads its reference back from the save message. Order, Report_File and Row_Of read
 * results back from the store, from a report file and from a listed row. Request skips the UI and
 * sends an op code straight to LT_WebService_Access. As the assertions show, a saved order has
 * status 1, invoicing (op 4) sets 2, delivering (op 5) sets 3, and either cancel (op 6 or 7) sets
 * 4. Every test signs in first, because Run continues from whatever screen is showing.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BO;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// Sales orders: take, find, invoice, deliver, cancel, print and report, each job opened with
    /// `start` behind the sales-ordering licence, as the landing menu's card would; then the order rules the service keeps.
    /// </summary>
    public class SalesOrderTests : DeviceTest
    {
        public SalesOrderTests(ServiceFixture fixture) : base(fixture) { }

        /// <summary>
        /// Formatted the way the service stores _i_date and _d_date, because the assertions compare
        /// those dates as plain strings.
        /// </summary>
        static string Today => DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>Takes a new order as officer1 for a customer of Head Office (row of the product list, quantity)
        /// and returns its reference; the menu is showing again.</summary>
        string New_Order(string territory, string pay_mode, params (int row, int qty)[] lines)
        {
            // The location is chosen before the territory because a location with no territory
            // leaves no customer to pick (see the empty-cart test).
            Run("start OR_SalesOrder_Activity option=new_order", "select spinner_location Head Office", "select spinner_territory " + territory,
                "select spinner_pay_mode " + pay_mode, "tap button_add_product");
            foreach (var (row, qty) in lines)
            {
                // Adding to the cart sets quantity 1 and each plus tap adds one, so the loop
                // starts at 1. For example, qty 4 is one add and three plus taps. A qty of 0 or
                // less still adds one unit.
                Run("tap lv_prd " + row + " _add_to_cart");
                for (int i = 1; i < qty; i++) Run("tap lv_prd " + row + " _plus_button");
            }
            var screen = Run("tap cart_img", "tap Button_save", "tap Button_yes");
            // When the save message is missing, Groups[1].Value is "", so the assertion below
            // fails instead of returning an empty reference.
            string id = Regex.Match(screen, "Sales order (\\d+) saved").Groups[1].Value;
            Assert.NotEqual("", id);
            // The two backs and the confirmation bring the app back to the menu, so the caller's
            // next Run starts from a known screen.
            Run("back", "back", "tap Button_yes");
            return id;
        }

        /// <summary>
        /// Reads the service's store directly rather than the app. Single throws when no stored
        /// order, or more than one, has this id.
        /// </summary>
        Sales_BO Order(string id) => Service.Store.Data.Sales_Orders.Single(o => o._s_id == id);

        static string Report_File(string screen)
        {
            // The content URI's authority is skipped, and the captured path, which starts with
            // "/", is read as a file path.
            var path = Regex.Match(screen, "intent: action=android.intent.action.VIEW data=content://[^/]+(/\\S+)").Groups[1].Value;
            Assert.NotEqual("", path);
            return File.ReadAllText(path);
        }

        /// <summary>The row of the shown list that holds the order.</summary>
        static string Row_Of(string screen, string id)
        {
            // The list dump prints each row as "[n]" before its fields, and the captured n is
            // passed back into a "tap lv_sales_order n" command.
            var row = Regex.Match(screen, "\\[(\\d+)\\] _sales_id \"Sales ID : " + id + "\"").Groups[1].Value;
            Assert.NotEqual("", row);
            return row;
        }

        [Fact]
        public void New_order_gets_its_reference_and_shows_in_the_all_orders_list_with_its_amount()
        {
            SignIn("officer1", "officer123");
            Run("start OR_SalesOrder_Activity option=new_order", "select spinner_location Head Office", "select spinner_territory Mirpur",
                "select spinner_pay_mode Credit", "tap button_add_product",
                "tap lv_prd 0 _add_to_cart", "tap lv_prd 0 _plus_button", "tap lv_prd 1 _add_to_cart");
            var screen = Run("tap cart_img");
            Assert.Contains("spinner_dealer Spinner selected=0 \"Bay Motors\"", screen);
            // Credit takes the general 2 % off both lines: 450 becomes 441, twice is 882, and 380
            // becomes 372.40, totalling 1,254.40. The screen groups thousands with a comma, while
            // the store keeps "1254.40".
            Assert.Contains("textview_grand_total TextView \"Amount : 1,254.40\"", screen);

            screen = Run("tap Button_save", "tap Button_yes");
            string id = Regex.Match(screen, "Sales order (\\d+) saved").Groups[1].Value;
            Assert.Equal("1254.40", Order(id)._amount);
            Assert.Equal("1", Order(id)._status_code);

            // Searching by the reference narrows the all-orders list to that single row, so rows=1
            // is expected.
            screen = Run("back", "back", "tap Button_yes", "start OR_SalesOrderAll_Activity", "search sv_search_list " + id);
            Assert.Contains("lv_sales_order ListView rows=1", screen);
            Assert.Contains("_sales_id \"Sales ID : " + id + "\"", screen);
            Assert.Contains("_customer \"Customer : Bay Motors\" | _amount \"Amount : 1,254.40\"", screen);
        }

        [Fact]
        public void An_order_opened_from_the_list_takes_a_new_quantity_and_another_is_deleted()
        {
            SignIn("officer1", "officer123");
            string kept = New_Order("Gulshan", "Cash", (0, 1));
            string gone = New_Order("Gulshan", "Cash", (1, 1));

            // after a search the tapped row is the order shown in it
            var screen = Run("start OR_SalesOrderAll_Activity", "tap btn_search", "search sv_search_list " + kept, "tap lv_sales_order 0");
            Assert.Contains("textview_sales_ref_no TextView \"" + kept + "\"", screen);
            // Two plus taps take the line from 1 to 3. At the cash price of 445.50 (450 less 1 %),
            // the new amount is 1336.50.
            screen = Run("tap lsitview_product 0 _plus_button", "tap lsitview_product 0 _plus_button", "tap Button_save", "tap Button_yes");
            Assert.Contains("Sales order " + kept + " updated", screen);
            Assert.Equal(3, Order(kept)._product_list.Single()._qty);
            Assert.Equal("1336.50", Order(kept)._amount);

            // Back twice returns to the all-orders list, where a fresh search puts the second
            // order in row 0.
            screen = Run("back", "back", "tap btn_search", "search sv_search_list " + gone, "tap lv_sales_order 0", "tap Button_delete", "tap Button_yes");
            Assert.Contains("Sales order " + gone + " deleted.", screen);
            Assert.DoesNotContain(Service.Store.Data.Sales_Orders, o => o._s_id == gone);
        }

        [Fact]
        public void Order_status_no_longer_lists_an_order_deleted_from_it()
        {
            SignIn("officer1", "officer123");
            string id = New_Order("Gulshan", "Cash", (0, 1));
            var screen = Run("start OR_SalesOrderAll_Activity", "search sv_search_list " + id, "tap lv_sales_order 0", "tap Button_delete", "tap Button_yes", "back", "back");
            Assert.Contains("screen: OR_SalesOrderAll_Activity", screen);
            // The closing quote keeps an id that merely begins with this one from matching.
            Assert.DoesNotContain("Sales ID : " + id + "\"", screen);
        }

        [Fact]
        public void An_empty_cart_or_a_missing_customer_is_refused_with_the_screens_message()
        {
            SignIn("officer1", "officer123");
            int before = Service.Store.Data.Sales_Orders.Count;

            // the first location has no territory, so no customer to pick
            var screen = Run("start OR_SalesOrder_Activity option=new_order", "tap button_add_product", "tap lv_prd 0 _add_to_cart", "tap cart_img", "tap Button_save", "tap Button_yes");
            // selected=-1 means the customer spinner holds no item.
            Assert.Contains("spinner_dealer Spinner selected=-1", screen);
            Assert.Contains("toast: No customer found.", screen);

            // Minus on the only unit empties the cart, and selecting Head Office then supplies a
            // customer, so the only refusal left is the one about products.
            screen = Run("tap lsitview_product 0 _minus_button", "select spinner_location Head Office", "tap Button_save", "tap Button_yes");
            Assert.Contains("toast: No product found. please add product first.", screen);
            // Neither refused save may add a stored order.
            Assert.Equal(before, Service.Store.Data.Sales_Orders.Count);
        }

        [Fact]
        public void Search_finds_an_order_by_date_range_and_loads_it_into_the_order_screen()
        {
            SignIn("officer1", "officer123");
            // Row 2 is P003 at 1200, and cash takes 1 % off, so 1188 twice gives 2,376.00.
            string id = New_Order("Mirpur", "Cash", (2, 2));

            // The from-date is set three days back so that today's order falls inside the range.
            var screen = Run("start OR_SalesOrder_Activity option=new_order", "tap Button_search", "tap tv_fr_date", "date " + DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd"),
                "tap btn_search", "search sv_search_list " + id);
            Assert.Contains("_sales_id \"Sales ID : " + id + "\"", screen);

            screen = Run("tap lv_sales_order 0");
            Assert.Contains("screen: OR_SalesOrder_Activity", screen);
            Assert.Contains("textview_sales_ref_no TextView \"" + id + "\"", screen);
            Assert.Contains("spinner_dealer Spinner selected=0 \"Bay Motors\"", screen);
            Assert.Contains("_prd_id \"P003\"", screen);
            Assert.Contains("textview_grand_total TextView \"Amount : 2,376.00\"", screen);
        }

        [Fact]
        public void A_second_order_loaded_through_search_is_sent_with_its_own_lines_only()
        {
            SignIn("officer1", "officer123");
            New_Order("Gulshan", "Cash", (2, 5));
            string b = New_Order("Mirpur", "Cash", (0, 1));
            // the search lists the newest first: b, then the first order
            Run("start OR_SalesOrder_Activity option=new_order", "tap Button_search", "tap lv_sales_order 1", "tap Button_search", "tap lv_sales_order 0", "tap Button_save", "tap Button_yes");
            // b holds one P001 line at 445.50 (450 less the cash 1 %). Any of the first order's
            // P003 lines carried over would change both the product list and the amount.
            Assert.Equal(new[] { "P001" }, Order(b)._product_list.Select(p => p._pid));
            Assert.Equal("445.50", Order(b)._amount);
        }

        [Fact]
        public void Invoice_then_deliver_from_the_pending_lists_and_cancel_a_third_order()
        {
            SignIn("officer1", "officer123");
            // Row 0 with quantity 4, so the order is still pending invoice when the screen opens
            // it.
            string a = New_Order("Gulshan", "Cash", (0, 4));
            string b = New_Order("Gulshan", "Cash", (1, 1));

            var screen = Run("start OR_SalesOrder_To_Invoice_Activity", "search sv_search_list " + a, "tap lv_sales_order 0");
            Assert.Contains("Button_approve Button \"Invoice\"", screen);
            Assert.DoesNotContain("Button_deliver", screen);
            // The invoice is accepted only after a warehouse is picked. The order then leaves the
            // pending-invoice list, and its status, warehouse code and invoice date are stored.
            screen = Run("select spinner_warehouse Chittagong Depot", "tap Button_approve", "tap Button_yes");
            Assert.Contains("screen: OR_SalesOrder_To_Invoice_Activity", screen);
            Assert.DoesNotContain("Sales ID : " + a + "\"", screen);
            Assert.Equal(new[] { "2", "2", Today }, new[] { Order(a)._status_code, Order(a)._wh_id, Order(a)._i_date });

            screen = Run("back", "start OR_SalesOrder_Inv_To_Delivery_Activity", "search sv_search_list " + a, "tap lv_sales_order 0");
            Assert.Contains("Button_deliver Button \"Deliver\"", screen);
            // Delivering without a delivery date is refused with a toast, and the order stays on
            // screen.
            Assert.Contains("toast: No delivery date found.", Run("tap Button_deliver", "tap Button_yes"));
            screen = Run("tap textview_delivery_date", "date " + Today, "tap Button_deliver", "tap Button_yes");
            Assert.Contains("screen: OR_SalesOrder_Inv_To_Delivery_Activity", screen);
            Assert.DoesNotContain("Sales ID : " + a + "\"", screen);
            Assert.Equal(new[] { "3", Today }, new[] { Order(a)._status_code, Order(a)._d_date });

            // Cancelling from the invoice list sets status 4. The cancelled order must then appear
            // in neither pending list.
            screen = Run("back", "start OR_SalesOrder_To_Invoice_Activity", "search sv_search_list " + b, "tap lv_sales_order 0", "tap Button_cancel", "tap Button_yes");
            Assert.DoesNotContain("Sales ID : " + b + "\"", screen);
            Assert.Equal("4", Order(b)._status_code);
            Assert.DoesNotContain("Sales ID : " + b + "\"", Run("back", "start OR_SalesOrder_Inv_To_Delivery_Activity"));
        }

        [Fact]
        public void Printing_an_orders_invoice_opens_a_file_with_that_orders_lines()
        {
            SignIn("officer1", "officer123");
            string other = New_Order("Gulshan", "Cash", (2, 1));
            string id = New_Order("Mirpur", "Cash", (0, 1), (1, 3));

            var screen = Run("start OR_SalesOrder_Print_Activity", "tap btn_search", "search SearchView_prdSearch " + id, "tap lv_sales_order 0");
            // The print row opens a PDF whose text literals are parenthesised, which is why the
            // assertions wrap lines in "(...)".
            Assert.Contains("type=application/pdf", screen);
            var file = Report_File(screen);
            Assert.StartsWith("%PDF-", file);
            Assert.Contains("(Invoice / Challan " + id + ")", file);
            // 450.00 and 380.00 are the undiscounted rates of rows 0 and 1, printed beside
            // quantities 1 and 3.
            Assert.Contains("Engine Oil 20W-50 1L  |  1  |  450.00", file);
            Assert.Contains("Gear Oil 90 1L  |  3  |  380.00", file);
            Assert.DoesNotContain("Urea", file);
        }

        [Fact]
        public void Order_report_holds_the_orders_and_sales_report_only_the_delivered_ones()
        {
            SignIn("officer1", "officer123");
            // P002 is 380, less the cash 1 %, giving 376.20. Two units make 752.40 and five units
            // make 1881.00, as the report lines expect.
            string delivered = New_Order("Gulshan", "Cash", (1, 2));
            string open = New_Order("Gulshan", "Cash", (1, 5));
            var ws = new LT_WebService_Access();
            // Invoice (op 4) and then deliver (op 5) through the service move this order to
            // Delivered. The other order stays Ordered.
            foreach (int op in new[] { 4, 5 })
                Assert.True(ws.Set_Sales_Order_Customer(Request(delivered, op, "1", ("P002", 2)))._Result);

            var file = Report_File(Run("start OR_SalesOrder_Report_Activity", "tap btn_approve"));
            Assert.Contains("(" + delivered + "  |  " + Today + "  |  Rahman Traders  |  Head Office  |  Rahim Uddin  |  Delivered  |  752.40)", file);
            Assert.Contains("(" + open + "  |  " + Today + "  |  Rahman Traders  |  Head Office  |  Rahim Uddin  |  Ordered  |  1881.00)", file);

            // The Excel format writes tab-separated lines, one per delivered product line, so
            // splitting on newlines lets each whole row be matched.
            var lines = Report_File(Run("back", "start OR_Sales_Report_Activity", "select spinner_invr_report_format Excel", "tap btn_invr_show")).Split('\n');
            Assert.Contains(delivered + "\t" + Today + "\tRahman Traders\tCash\tGear Oil 90 1L\t2\t380.00\t752.40", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith(open + "\t"));
        }

        [Fact]
        public void Order_report_in_Excel_opens_the_tab_separated_file()
        {
            SignIn("officer1", "officer123");
            var screen = Run("start OR_SalesOrder_Report_Activity", "select spinner_rpt_format Excel", "tap btn_approve");
            Assert.Contains("/PG_Report.Xls type=application/vnd.ms-excel", screen);
        }

        /// <summary>The order screen's request for an op on an order, lines as (product, quantity).</summary>
        static Sales_BO Request(string id, int op, string pay_mode, params (string pid, int qty)[] lines)
        {
            // Fixed company 1001, customer C001 and warehouse "1", with both dates set to today.
            // An empty _s_id with op 1 asks for a new order.
            var bo = new Sales_BO { _c_code = "1001", _User_Id = "admin", _s_id = id, _op = op, _cid = "C001", _paymode_id = pay_mode, _wh_id = "1", _d_date = Today, _i_date = Today };
            var dt = new System.Data.DataTable();
            foreach (var c in new[] { "pro_id", "sale_qty", "vat", "rate", "discount", "bonus" }) dt.Columns.Add(c);
            foreach (var (pid, qty) in lines)
            {
                // The line values are taken from the local product table, so each row carries that
                // product's stored rate, VAT, credit discount and bonus.
                var p = new DataBase().Product_BO_Select_All().Single(x => x._pid == pid);
                dt.Rows.Add(pid, qty, p._vat, p._rate, p._dis_credit, p._bns);
            }
            // The lines travel to the service as the XML string built from this table.
            bo._xml_str = new MyCommon_BLL().Get_XmlString_From_DataTable(dt);
            return bo;
        }

        [Fact]
        public void The_order_state_machine_allows_each_op_only_from_its_status_and_the_lists_follow()
        {
            SignIn("admin", "admin123");
            var ws = new LT_WebService_Access();
            Result_BO Send(string id, int op, string pay = "2") => ws.Set_Sales_Order_Customer(Request(id, op, pay, ("P001", 1)));
            // Ops 12 and 13 ask for a list instead of changing an order. As the assertions show,
            // 12 lists orders awaiting invoice and 13 lists orders awaiting delivery.
            bool Listed(int op, string id) => ws.Get_Sales_Order_Customer(new Sales_BO { _c_code = "1001", _op = op }).Any(v => v._sid == id);

            // Three fresh orders, each read back through _Ref_No. a runs the full path, b is
            // cancelled while ordered and c is cancelled while invoiced.
            string a = Send("", 1)._Ref_No, b = Send("", 1)._Ref_No, c = Send("", 1)._Ref_No;
            Assert.True(Listed(12, a));
            Assert.False(Send(a, 5)._Result);                       // deliver before invoice
            Assert.False(Send(a, 7)._Result);                       // the delivery-pending cancel
            // A warehouse code of "0" is refused with its own message, before any status check.
            var noWarehouse = Request(a, 4, "2", ("P001", 1)); noWarehouse._wh_id = "0";
            Assert.Equal("No warehouse found.", ws.Set_Sales_Order_Customer(noWarehouse)._Message);
            Assert.True(Send(a, 4)._Result);
            Assert.False(Listed(12, a));
            Assert.True(Listed(13, a));
            // Once an order is invoiced, none of these ops is accepted.
            foreach (int op in new[] { 2, 3, 4, 6 }) Assert.False(Send(a, op)._Result);
            // Delivering with an empty date is refused, and the order stays in the delivery list.
            var noDate = Request(a, 5, "2", ("P001", 1)); noDate._d_date = "";
            Assert.False(ws.Set_Sales_Order_Customer(noDate)._Result);
            Assert.True(Send(a, 5)._Result);
            Assert.False(Listed(13, a));
            // A delivered order accepts no further op from 2 to 7.
            foreach (int op in new[] { 2, 3, 4, 5, 6, 7 }) Assert.False(Send(a, op)._Result);

            // Op 6 cancels an order still in status 1, after which invoicing it is refused.
            Assert.True(Send(b, 6)._Result);
            Assert.Equal("4", Order(b)._status_code);
            Assert.False(Send(b, 4)._Result);
            Assert.True(Send(c, 4)._Result);
            // Op 7 is the cancel allowed from the invoiced state, and it removes c from the
            // delivery list.
            Assert.True(Send(c, 7)._Result);
            Assert.False(Listed(13, c));
            Assert.Equal(new[] { "3", "4", "4" }, new[] { a, b, c }.Select(id => Order(id)._status_code));
            // An unknown reference is refused instead of creating an order.
            Assert.False(Send("no-such-order", 2)._Result);
        }

        [Fact]
        public void The_amount_comes_from_the_lines_with_the_pay_modes_discount_and_a_missing_order_has_no_id()
        {
            SignIn("admin", "admin123");
            var ws = new LT_WebService_Access();
            // P001 450 (cash 1 %, credit 0 so the general 2 %), P003 1200 (cash 1 %, general 0)
            string cash = ws.Set_Sales_Order_Customer(Request("", 1, "1", ("P001", 2), ("P003", 1)))._Ref_No;
            string credit = ws.Set_Sales_Order_Customer(Request("", 1, "2", ("P001", 2), ("P003", 1)))._Ref_No;
            Assert.Equal("2079.00", Order(cash)._amount);   // 445.50 * 2 + 1188
            Assert.Equal("2082.00", Order(credit)._amount); // 441 * 2 + 1200
            var empty = Request("", 1, "1");
            // A request with no lines is refused with the same text the order screen shows.
            Assert.Equal("No product found. please add product first.", ws.Set_Sales_Order_Customer(empty)._Message);

            var found = ws.Get_Sales_Order_Customer_Single(new Sales_BO { _c_code = "1001", _s_id = credit, _op = 1 });
            Assert.Equal(new[] { credit, "C001", "1", "1", "1" }, new[] { found._s_id, found._cid, found._loc_id, found._sub_loc_id, found._status_code });
            Assert.Equal(new[] { "P001", "P003" }, found._product_list.Select(p => p._pid));
            // A reference with no stored order returns an object whose _s_id is null.
            Assert.Null(ws.Get_Sales_Order_Customer_Single(new Sales_BO { _c_code = "1001", _s_id = "999999", _op = 1 })._s_id);
        }

        [Fact]
        public void A_row_tapped_in_a_searched_delivery_or_print_list_opens_that_order()
        {
            SignIn("officer1", "officer123");
            string a = New_Order("Gulshan", "Cash", (0, 1));
            string b = New_Order("Gulshan", "Cash", (1, 1));
            var ws = new LT_WebService_Access();
            Assert.True(ws.Set_Sales_Order_Customer(Request(a, 4, "1", ("P001", 1)))._Result);
            Assert.True(ws.Set_Sales_Order_Customer(Request(b, 4, "1", ("P002", 1)))._Result);

            // b is newer, so it comes before a in the full lists and the search leaves it out
            var screen = Run("start OR_SalesOrder_Inv_To_Delivery_Activity", "search sv_search_list " + a);
            // The tapped row index is read from the screen instead of assumed, because the list
            // layout decides where a sits.
            Assert.Contains("textview_sales_ref_no TextView \"" + a + "\"", Run("tap lv_sales_order " + Row_Of(screen, a)));

            screen = Run("back", "back", "start OR_SalesOrder_Print_Activity", "tap btn_search", "search SearchView_prdSearch " + a);
            Assert.Contains("(Invoice / Challan " + a + ")", Report_File(Run("tap lv_sales_order " + Row_Of(screen, a))));
        }

        [Fact]
        public void Undo_after_a_delivered_order_starts_a_new_order_that_takes_products()
        {
            SignIn("officer1", "officer123");
            string id = New_Order("Gulshan", "Cash", (0, 1));
            var ws = new LT_WebService_Access();
            foreach (int op in new[] { 4, 5 })
                Assert.True(ws.Set_Sales_Order_Customer(Request(id, op, "1", ("P001", 1)))._Result);

            // Ops 4 and 5 above have already delivered this order, so loading it from the search
            // shows no add-product button.
            var screen = Run("start OR_SalesOrder_Activity option=new_order", "tap Button_search", "search sv_search_list " + id);
            Assert.DoesNotContain("button_add_product", Run("tap lv_sales_order " + Row_Of(screen, id)));
            // Undo clears the loaded order, and adding products works again on the new one.
            screen = Run("tap Button_undo", "tap button_add_product", "tap lv_prd 1 _add_to_cart", "tap cart_img");
            Assert.Contains("_prd_id \"P002\"", screen);
            // P002's 380 less 1 % is 376.20, the same figure as a cash line.
            Assert.Contains("textview_grand_total TextView \"Amount : 376.20\"", screen);
        }
    }
}
