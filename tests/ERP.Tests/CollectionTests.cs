using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BO;
using Xunit;

namespace ERP.Tests
{
    /// <summary>
    /// Collections and customer accounts: each job opened with `start` behind the
    /// sales-ordering licence, then the rules the
    /// service keeps (collection states, ledger and aging arithmetic).
    /// </summary>
    public class CollectionTests : DeviceTest
    {
        public CollectionTests(ServiceFixture fixture) : base(fixture) { }

        /// <summary>
        /// The year spinners are picked at index 1 and stored targets are looked up under this
        /// value, so index 1 must list the previous calendar year.
        /// </summary>
        static readonly string Last_Year = (DateTime.Now.Year - 1).ToString();

        // A new collection on the date, sent; back at the menu afterwards.
        string Collect(string date, string branch, string customer, string mode, string amount, string receipt)
        {
            // From and to date are the same day, so the verify and report screens can find the
            // collection by that one date.
            Run("start OR_CollectionEntry_Activity", "tap tr_fr_date", "date " + date, "select tr_branch_spinner " + branch,
                "select tr_dealer_spinner " + customer, "select tr_paymode_spinner " + mode, "type tr_amt_tv " + amount, "type tr_receipt_tv " + receipt);
            // The screen is captured right after the confirm, while the save message and the SMS
            // intent are still shown.
            var screen = Run("tap tr_send_btn", "tap qu_yes_btn");
            // Leaving the entry screen asks for a confirm; without it the next start would not
            // begin at the menu.
            Run("back", "back", "tap qu_yes_btn");
            return screen;
        }

        /// <summary>
        /// The store is shared by all tests, so each receipt used anywhere in this class must be
        /// unique or Single throws.
        /// </summary>
        Collection_BO Stored(string receipt) => Service.Store.Data.Collections.Single(c => c._receipt == receipt);

        // The verify list of the date, its first row verified or declined.
        string Review_First(string date, string button)
        {
            // Row 0 is the earliest collection entered on that date, as the tests below rely on.
            Run("start OR_Collection_Verify_Activity", "tap tv_fr_date", "date " + date, "tap tv_to_date", "date " + date, "tap btn_search", "tap lv_sales_order 0");
            return Run("tap " + button, "tap qu_yes_btn");
        }

        // Shows the report (tab-separated format) and returns the file the viewer was given.
        string Report(params string[] commands)
        {
            var screen = Run(commands);
            // The file path is the part after the content authority; the viewer gets an Excel
            // type, but the file holds tab-separated text.
            var path = Regex.Match(screen, @"data=content://[^/]+(/\S+\.Xls) type=application/vnd\.ms-excel").Groups[1].Value;
            return File.ReadAllText(path);
        }

        [Fact]
        public void A_collection_is_saved_and_the_receipt_SMS_goes_to_the_customers_number()
        {
            SignIn("officer1", "officer123");

            var screen = Collect("2025-03-03", "Dhaka", "Bay Motors", "Cheque", "2500", "CH-1001");

            Assert.Contains("\"Collection saved. Ref. No. " + Stored("CH-1001")._ref_no + ".\"", screen);
            Assert.Contains("intent: action=android.intent.action.SENDTO data=smsto:01711000002 sms_body=Dear Bay Motors, we have received 2500.00 by Cheque on 2025-03-03, receipt CH-1001", screen);
            // Cheque is stored as payment mode "2", and a new collection starts in state "1"
            // (pending).
            Assert.Equal(("C002", "2", 2500m, "1", "officer1"), (Stored("CH-1001")._cid, Stored("CH-1001")._cm_id, Stored("CH-1001")._amt, Stored("CH-1001")._cs_id, Stored("CH-1001")._entry_by));
        }

        [Fact]
        public void A_collection_found_by_search_is_changed_another_deleted_and_zero_or_no_customer_refused()
        {
            SignIn("officer1", "officer123");
            Collect("2025-04-10", "Chittagong", "Port Agro Supply", "Cash", "300", "S-300");
            Collect("2025-04-10", "Chittagong", "Port Agro Supply", "Cash", "400", "S-400");

            Run("start OR_CollectionEntry_Activity", "tap tr_search_btn", "tap tv_fr_date", "date 2025-04-10", "tap tv_to_date", "date 2025-04-10");
            Assert.Contains("lv_sales_order ListView rows=2", Run("tap btn_search"));
            // Rows keep entry order, so row 0 is the first collection of the day.
            Assert.Contains("tr_ref_no TextView \"" + Stored("S-300")._ref_no + "\"", Run("tap lv_sales_order 0"));
            Run("type tr_amt_tv 350", "tap tr_send_btn", "tap qu_yes_btn", "back");
            Assert.Equal(350m, Stored("S-300")._amt);

            // The edit does not reorder the list: the second collection is still row 1.
            Run("tap tr_search_btn", "tap tv_fr_date", "date 2025-04-10", "tap tv_to_date", "date 2025-04-10", "tap btn_search", "tap lv_sales_order 1");
            Assert.Contains("\"Collection " + Stored("S-400")._ref_no + " deleted.\"", Run("tap tr_delete_btn", "tap qu_yes_btn"));
            Assert.DoesNotContain(Service.Store.Data.Collections, c => c._receipt == "S-400");

            // A zero amount is refused with the same message as an empty one.
            Assert.Contains("toast: Please enter amount.", Run("back", "type tr_amt_tv 0", "tap tr_send_btn", "tap qu_yes_btn"));
            // Switching to a branch leaves no customer picked, so the save is refused before the
            // amount is checked.
            Assert.Contains("toast: please select customer.", Run("select tr_branch_spinner Sylhet", "type tr_amt_tv 10", "tap tr_send_btn", "tap qu_yes_btn"));
        }

        [Fact]
        public void Verify_and_decline_from_the_list_and_a_verified_collection_can_no_longer_be_changed()
        {
            SignIn("officer1", "officer123");
            Collect("2025-05-20", "Dhaka", "Rahman Traders", "Cash", "610", "V-610");
            Collect("2025-05-20", "Dhaka", "Rahman Traders", "Cash", "620", "V-620");

            // Verifying takes the row off the list, which stays open with only the second
            // collection left.
            var screen = Review_First("2025-05-20", "tr_approve_btn");
            Assert.Contains("screen: OR_Collection_Verify_Activity", screen);
            Assert.Contains("lv_sales_order ListView rows=1", screen);
            Assert.Contains("\"Ref. No. : " + Stored("V-620")._ref_no + "\"", screen);
            Assert.Contains("lv_sales_order ListView rows=0", Run("tap lv_sales_order 0", "tap tr_cancel_btn", "tap qu_yes_btn"));
            // State "2" is verified and "3" is declined; both leave the pending list.
            Assert.Equal(("2", "3"), (Stored("V-610")._cs_id, Stored("V-620")._cs_id));

            screen = Run("back", "start OR_CollectionEntry_Activity", "tap tr_search_btn", "tap tv_fr_date", "date 2025-05-20", "tap tv_to_date", "date 2025-05-20", "tap btn_search", "tap lv_sales_order 0");
            Assert.Contains("tr_ref_no TextView \"" + Stored("V-610")._ref_no + "\"", screen);
            // A verified collection opens read-only: the send and delete buttons are not shown at
            // all.
            Assert.DoesNotContain("tr_send_btn", screen);
            Assert.DoesNotContain("tr_delete_btn", screen);
        }

        [Fact]
        public void A_collection_verified_after_a_search_stays_off_the_list_when_the_search_is_cleared()
        {
            SignIn("officer1", "officer123");
            Collect("2025-07-17", "Dhaka", "Bay Motors", "Cash", "700", "SV-700");
            // Clearing the search filter must rebuild the list without the row verified while the
            // filter was on.
            var screen = Run("start OR_Collection_Verify_Activity", "tap tv_fr_date", "date 2025-07-17", "tap tv_to_date", "date 2025-07-17", "tap btn_search",
                "search sv_search_list bay", "tap lv_sales_order 0", "tap tr_approve_btn", "tap qu_yes_btn", "search sv_search_list");
            Assert.Equal("2", Stored("SV-700")._cs_id);
            Assert.DoesNotContain("SV-700", screen);
        }

        [Fact]
        public void The_collection_report_holds_the_verified_collections_only()
        {
            SignIn("officer1", "officer123");
            Collect("2025-06-15", "Dhaka", "Rahman Traders", "Cash", "900", "RV-900");
            Collect("2025-06-15", "Dhaka", "Rahman Traders", "Cash", "800", "RP-800");
            // Row 0 is the first collection entered, so this verifies the 900 and leaves the 800
            // pending.
            Review_First("2025-06-15", "tr_approve_btn");

            var file = Report("back", "start OR_Collection_Report_Activity", "tap tv_pop4_fr_date", "date 2025-06-15", "tap tv_pop4_to_date", "date 2025-06-15",
                "select spinner_pop4_rpt_format Excel", "tap btn_pop4_show_rpt");

            // Columns are date, branch, customer, mode, receipt, officer and amount.
            Assert.Contains("2025-06-15\tDhaka\tRahman Traders\tCash\tRV-900\tRahim Uddin\t900.00", file);
            Assert.DoesNotContain("RP-800", file);
            // The total sits in the eighth column after seven tabs, and it counts only the
            // verified 900.
            Assert.EndsWith("Total\t\t\t\t\t\t\t900.00\n", file);
        }

        [Fact]
        public void Monthly_targets_are_entered_loaded_back_and_deleted()
        {
            SignIn("admin", "admin123");
            Run("start OR_Collection_Forecast_Entry_Activity", "select ore_spinner_officer_list Karim Hossain", "select ore_spinner_year 1",
                "type ore_et_january 1000", "type ore_et_june 2000");
            Assert.Contains("\"Collection target saved.\"", Run("tap ore_btn_send", "tap mess_btn_ok"));

            var screen = Run("back", "back", "start OR_Collection_Forecast_Entry_Activity", "select ore_spinner_officer_list Karim Hossain", "select ore_spinner_year 1", "tap ore_btn_search");
            Assert.Contains("ore_et_january EditText \"1000.00\"", screen);
            Assert.Contains("ore_et_june EditText \"2000.00\"", screen);
            Assert.Contains("ore_btn_undo Button", screen);

            Assert.Contains("\"Collection target deleted.\"", Run("tap ore_btn_delete", "tap mess_btn_ok"));
            // The officer picked on the entry screen is stored under this user id; after delete no
            // target row is left for that year.
            Assert.DoesNotContain(Service.Store.Data.Collection_Targets, t => t._user_id == "officer2" && t._year == Last_Year);
        }

        [Fact]
        public void The_target_report_and_target_against_collection_hold_the_targets_and_the_verified_amounts()
        {
            SignIn("admin", "admin123");
            Run("start OR_Collection_Forecast_Entry_Activity", "select ore_spinner_officer_list Demo Admin", "select ore_spinner_year 1",
                "type ore_et_february 5000", "tap ore_btn_send", "tap mess_btn_ok", "back", "back");
            Collect(Last_Year + "-02-14", "Chittagong", "Port Agro Supply", "Cash", "1250", "T-1250");
            Collect(Last_Year + "-02-15", "Chittagong", "Port Agro Supply", "Cash", "999", "T-999");
            Review_First(Last_Year + "-02-14", "tr_approve_btn");

            var file = Report("back", "start OR_Collection_Forecast_Report_Activity", "select spinner_year 1", "select spinner_officer Demo Admin",
                "select spinner_rpt_format Excel", "tap btn_show");
            // Months without a target show 0.00: January 0, February 5000, March 0.
            Assert.Contains("Demo Admin\t0.00\t5000.00\t0.00", file);

            file = Report("back", "start OR_Collection_Forecast_VS_Collection_Report_Activity", "tap tv_pop4_fr_date", "date " + Last_Year + "-02-01", "tap tv_pop4_to_date", "date " + Last_Year + "-02-28",
                "select spinner_pop4_officer Demo Admin", "select spinner_pop4_rpt_format Excel", "tap btn_pop4_show_rpt");
            // Only the verified 1250 counts against the 5000 target: 1250 / 5000 = 25.00 percent.
            // With the pending 999 added it would be 44.98.
            Assert.Contains("Demo Admin\t" + Last_Year + "-02\t5000.00\t1250.00\t25.00", file);
        }

        [Fact]
        public void Ledger_and_aging_show_the_delivered_order_less_the_verified_collection()
        {
            // Status "3" with a delivery date makes the order a debit in the ledger and the aging.
            Service.Store.Data.Sales_Orders.Add(new Sales_BO { _c_code = "1001", _s_id = "SO-L1", _cid = "C001", _status_code = "3", _d_date = "2024-07-01", _amount = "5000" });
            SignIn("officer1", "officer123");
            Collect("2024-07-05", "Dhaka", "Rahman Traders", "Cash", "1200", "L-1200");
            Review_First("2024-07-05", "tr_approve_btn");

            var file = Report("back", "start OR_Customer_Ledger_Activity", "tap tv_fr_date", "date 2024-07-01", "tap tv_to_date", "date 2024-07-31",
                "select spinner_customer Rahman Traders", "select spinner_rpt_format Excel", "tap btn_show");
            Assert.Contains("2024-07-01\tSales delivery\tSO-L1\t5000.00\t0.00\t5000.00", file);
            // The running balance is debit less credit: 5000 - 1200 = 3800.
            Assert.Contains("2024-07-05\tCollection\t" + Stored("L-1200")._ref_no + "\t0.00\t1200.00\t3800.00", file);
            Assert.Contains("2024-07-31\tClosing balance\t\t\t\t3800.00", file);

            file = Report("back", "start OR_Customer_Aging_Activity", "tap tv_lb_fr_date", "date 2024-07-01", "tap tv_to_date", "date 2024-07-31", "type et_days 30",
                "select spinner_customer Rahman Traders", "select spinner_slot 3 Slots", "select spinner_rpt_format Excel", "tap btn_make_order");
            // With 30-day slots up to the 31st, the delivery of the 1st is 30 days old and lands
            // in the second slot, not the first.
            Assert.Contains("Rahman Traders (C001)\t0.00\t3800.00\t0.00\t3800.00", file);
        }

        /// <summary>
        /// Op codes as used here: 1 new, 2 change, 3 delete, 4 verify, 5 decline.
        /// </summary>
        static Result_BO Set(int op, string ref_no, decimal amount = 100)
        {
            return new LT_WebService_Access().Set_Collection_Customer(new Collection_BO
            {
                _op = op, _ref_no = ref_no, _c_code = "1001", _entry_by = "officer2", _cid = "C003", _cm_id = "1", _amt = amount, _date = "2023-09-09", _receipt = "", _rmk = "",
            });
        }

        [Fact]
        public void Collection_states_only_pending_ones_are_verified_or_declined_and_verified_ones_stay_unchanged()
        {
            var verified = Set(1, "")._Ref_No;
            var declined = Set(1, "")._Ref_No;
            Assert.True(Set(4, verified)._Result);
            Assert.True(Set(5, declined)._Result);

            // A change to a verified collection is refused even with a new amount.
            Assert.Equal("Collection " + verified + " is verified and can no longer be changed.", Set(2, verified, 5)._Message);
            Assert.False(Set(3, verified)._Result);
            Assert.False(Set(5, verified)._Result);
            Assert.Equal("Collection " + declined + " is not pending.", Set(4, declined)._Message);
            Assert.Equal("Please enter amount.", Set(1, "", 0)._Message);
            // "0" in the id filters means all; op 3 lists pending collections only.
            var pending = new LT_WebService_Access().Get_Collection_Customer(new Collection_BO { _op = 3, _c_code = "1001", _fr_date = "2023-09-09", _to_date = "2023-09-09", _l_id = "0", _cid = "0", _entry_by = "0", _cs_id = "0", _cm_id = "0" });
            Assert.DoesNotContain(pending, v => v._ref == verified || v._ref == declined);
            // An unknown reference gives an empty record rather than null.
            Assert.Equal("", new LT_WebService_Access().Get_Collection_Customer_Single(new Collection_BO { _op = 1, _c_code = "1001", _ref_no = "none" })._ref_no);
        }

        [Fact]
        public void Ledger_opening_balance_and_aging_slots_settle_the_oldest_deliveries_first()
        {
            // Delivered before the range: 1000, less the 400 collected before the range, opens the
            // ledger at 600.
            Service.Store.Data.Sales_Orders.Add(new Sales_BO { _c_code = "1001", _s_id = "SO-A1", _cid = "C002", _status_code = "3", _d_date = "2023-01-01", _amount = "1000" });
            // Delivered inside the range: 700, giving a closing balance of 600 + 700 = 1300.
            Service.Store.Data.Sales_Orders.Add(new Sales_BO { _c_code = "1001", _s_id = "SO-A2", _cid = "C002", _status_code = "3", _d_date = "2023-02-20", _amount = "700" });
            // Status "1" has no delivery date and must stay out of every total; counting it would
            // add 9999.
            Service.Store.Data.Sales_Orders.Add(new Sales_BO { _c_code = "1001", _s_id = "SO-A3", _cid = "C002", _status_code = "1", _d_date = "", _amount = "9999" });
            var paid = new LT_WebService_Access().Set_Collection_Customer(new Collection_BO { _op = 1, _c_code = "1001", _entry_by = "officer1", _cid = "C002", _cm_id = "1", _amt = 400, _date = "2023-02-01", _receipt = "", _rmk = "" });
            Set_Verify(paid._Ref_No);
            var bo = new Collection_BO { _c_code = "1001", _cid = "C002", _l_id = "0", _sub_lid = "0", _entry_by = "0", _fr_date = "2023-02-10", _to_date = "2023-03-01", _rpt_format = "2" };

            var ledger = Text(new LT_WebService_Access().Report_Get_Ledger_Customer(bo));
            Assert.Contains("2023-02-10\tOpening balance\t\t\t\t600.00", ledger);
            Assert.Contains("2023-03-01\tClosing balance\t\t\t\t1300.00", ledger);

            bo._op = 3; bo._days = 30;
            // At the 1st of March the 700 is 9 days old and fills the first slot. The 400
            // collection settles the older 1000 first, leaving 600 in the second slot.
            Assert.Contains("Bay Motors (C002)\t700.00\t600.00\t0.00\t1300.00", Text(new LT_WebService_Access().Report_Get_Aging_Customer(bo)));
            bo._rpt_format = "1";
            // Report format "1" gives a PDF; "2" gives the tab-separated text read above.
            Assert.StartsWith("%PDF-1.4", Text(new LT_WebService_Access().Report_Get_Aging_Customer(bo)));
        }

        static void Set_Verify(string ref_no) =>
            new LT_WebService_Access().Set_Collection_Customer(new Collection_BO { _op = 4, _c_code = "1001", _ref_no = ref_no });

        static string Text(Report_BO report) => System.Text.Encoding.UTF8.GetString(report._File_Byte);

        [Fact]
        public void A_collection_found_by_search_in_the_branch_already_shown_keeps_its_customer()
        {
            SignIn("officer1", "officer123");
            Collect("2025-08-09", "Dhaka", "Rahman Traders", "Cash", "990", "BR-990");

            // The branch is already the collection's own, so loading it must not reset the
            // customer spinner.
            var screen = Run("start OR_CollectionEntry_Activity", "select tr_branch_spinner Dhaka", "tap tr_search_btn", "tap tv_fr_date", "date 2025-08-09",
                "tap tv_to_date", "date 2025-08-09", "tap btn_search", "tap lv_sales_order 0");
            Assert.Matches("tr_dealer_spinner Spinner selected=\\d+ \"Rahman Traders\"", screen);
            Run("type tr_amt_tv 995", "tap tr_send_btn", "tap qu_yes_btn");
            // The change keeps the customer id and stores only the new amount.
            Assert.Equal(("C001", 995m), (Stored("BR-990")._cid, Stored("BR-990")._amt));
        }
    }
}
