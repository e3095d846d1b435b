// Stands in for the company's LORVARA.svc supplier, opening-balance and supplier-payment endpoints and their reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BO;

namespace ErpService
{
    class Supplier_Handlers
    {
        readonly Store _db;

        public Supplier_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<OR_Supplier_BO, Result_BO>("Set_Supplier", Set_Supplier);
            s.On<OR_Supplier_BO, List<OR_Supplier_BO>>("Get_Supplier", Get_Suppliers);
            s.On<OR_Supplier_BO, Result_BO>("Set_Supplier_Opening", Set_Opening);
            s.On<OR_Supplier_BO, List<OR_Supplier_BO>>("Get_Supplier_Opening", Get_Suppliers);
            s.On<Payment_BO, Result_BO>("Set_Supplier_Payment", Set_Payment);
            s.On<Payment_BO, List<Payment_BO>>("Get_Supplier_Payment", Get_Payments);
            s.On<LT_Report_BO, Report_BO>("Report_Get_Supplier_Information", Information_Report);
            s.On<Payment_BO, Report_BO>("Report_Get_Supplier_Payment", Payment_Report);
            s.On<Payment_BO, Report_BO>("Report_Get_Ledger_Supplier", Ledger_Report);
        }

        // Op "1" adds a supplier (server id), "2" changes the one with _sid; the name is required.
        Result_BO Set_Supplier(OR_Supplier_BO bo)
        {
            if (string.IsNullOrWhiteSpace(bo._snm)) return Helpers.Fail("Please enter supplier name.");
            OR_Supplier_BO row = null;
            if (bo._op == "2")
            {
                row = Supplier(bo._cc, bo._sid);
                if (row == null) return Helpers.Fail("Supplier " + bo._sid + " was not found.");
            }
            else
            {
                row = new OR_Supplier_BO { _cc = bo._cc, _sid = _db.Next_Ref(), _amt = "0.00", _xml = "" };
                _db.Data.Suppliers.Add(row);
            }
            row._snm = bo._snm.Trim(); row._add = bo._add ?? ""; row._mob = bo._mob ?? ""; row._email = bo._email ?? ""; row._pnm = bo._pnm ?? "";
            row._agdt = bo._agdt ?? ""; row._st = string.IsNullOrEmpty(bo._st) ? "A" : bo._st; row._st_a = row._st == "A" ? "Active" : "Inactive";
            row._uid = bo._uid ?? ""; row._eby = bo._eby ?? ""; row._op = "";
            _db.Save();
            return Done(row._sid, "Supplier " + row._snm + " saved. Id " + row._sid + ".");
        }

        List<OR_Supplier_BO> Get_Suppliers(OR_Supplier_BO bo)
        {
            return _db.Data.Suppliers.Where(s => s._cc == bo._cc).OrderBy(s => s._snm).Select(Helpers.No_Nulls).ToList();
        }

        // The opening balance of one supplier, replaced by each save.
        Result_BO Set_Opening(OR_Supplier_BO bo)
        {
            OR_Supplier_BO row = Supplier(bo._cc, bo._sid);
            if (row == null) return Helpers.Fail("Please select supplier.");
            row._amt = Helpers.Money(Helpers.Number(bo._amt));
            _db.Save();
            return Done(row._sid, "Opening balance of " + row._snm + " saved: " + row._amt + ".");
        }

        // Op 1 adds a payment (server reference), op 3 deletes the one with _ref_no.
        Result_BO Set_Payment(Payment_BO bo)
        {
            if (bo._op == 3)
            {
                Payment_BO old = _db.Data.Supplier_Payments.FirstOrDefault(p => p._cc == bo._cc && p._ref_no == bo._ref_no);
                if (old == null) return Helpers.Fail("Payment " + bo._ref_no + " was not found.");
                _db.Data.Supplier_Payments.Remove(old);
                _db.Save();
                return Done(old._ref_no, "Payment " + old._ref_no + " deleted.");
            }
            OR_Supplier_BO supplier = Supplier(bo._cc, bo._sid);
            if (supplier == null) return Helpers.Fail("Please select supplier.");
            decimal amount = Helpers.Number(bo._amt);
            if (amount <= 0) return Helpers.Fail("Please enter amount.");
            Master_BO mode = _db.Data.Masters.FirstOrDefault(m => m._c_code == bo._cc && m._Unique_ID == "23" && m._Code == bo._mod_id);
            if (mode == null) return Helpers.Fail("Please select payment mode.");
            Payment_BO row = new Payment_BO
            {
                _ref_no = _db.Next_Ref(), _cc = bo._cc, _date = Date(bo._date) ?? Store.Today, _sid = supplier._sid, _mod_id = mode._Code,
                _amt = Helpers.Money(amount), _rmk = bo._rmk ?? "", _uid = bo._uid ?? "", _entry_by = bo._entry_by ?? "",
            };
            _db.Data.Supplier_Payments.Add(row);
            _db.Save();
            return Done(row._ref_no, "Payment saved. Ref. No. " + row._ref_no + ".");
        }

        List<Payment_BO> Get_Payments(Payment_BO bo)
        {
            return Payments(bo).Select(View).ToList();
        }

        Payment_BO View(Payment_BO p)
        {
            OR_Supplier_BO s = Supplier(p._cc, p._sid);
            return Helpers.No_Nulls(new Payment_BO
            {
                _ref_no = p._ref_no, _date = p._date, _sid = p._sid, _snm = s?._snm ?? "", _mod_id = p._mod_id, _mod_nm = Mode(p._cc, p._mod_id), _amt = p._amt,
                _rmk = p._rmk, _uid = p._uid, _unm = _db.User(p._entry_by)?._fn ?? p._entry_by, _cc = p._cc, _entry_by = _db.User(p._entry_by)?._fn ?? p._entry_by,
                _add = s?._add ?? "", _mob = s?._mob ?? "",
            });
        }

        // The company's payments in the date range for the supplier ("0" or blank: all), by date.
        List<Payment_BO> Payments(Payment_BO bo)
        {
            return _db.Data.Supplier_Payments.Where(p => p._cc == bo._cc && Helpers.Matches(bo._sid, p._sid)
                && (string.IsNullOrEmpty(bo._fr_date) || string.CompareOrdinal(p._date, bo._fr_date) >= 0) && (string.IsNullOrEmpty(bo._to_date) || string.CompareOrdinal(p._date, bo._to_date) <= 0))
                .OrderBy(p => p._date).ThenBy(p => int.Parse(p._ref_no)).ToList();
        }

        // Option 1: the supplier list; option 2: the opening balances.
        Report_BO Information_Report(LT_Report_BO bo)
        {
            List<OR_Supplier_BO> suppliers = _db.Data.Suppliers.Where(s => s._cc == bo._cc).OrderBy(s => s._snm).ToList();
            List<string> lines;
            if (bo._option == 2)
            {
                lines = new List<string> { "Supplier Opening Balance", "Id\tSupplier\tOpening Balance" };
                lines.AddRange(suppliers.Select(s => string.Join("\t", s._sid, s._snm, s._amt)));
                lines.Add("Total\t\t" + Helpers.Money(suppliers.Sum(s => Helpers.Number(s._amt))));
            }
            else
            {
                lines = new List<string> { "Supplier Information", "Id\tSupplier\tAddress\tMobile\tEmail\tContact Person\tStatus" };
                lines.AddRange(suppliers.Select(s => string.Join("\t", s._sid, s._snm, s._add, s._mob, s._email, s._pnm, s._st_a)));
            }
            return Helpers.Report(lines, bo._report_format);
        }

        Report_BO Payment_Report(Payment_BO bo)
        {
            List<Payment_BO> rows = Payments(bo).Select(View).ToList();
            List<string> lines = new List<string> { "Supplier Payment " + bo._fr_date + " to " + bo._to_date, "Ref. No.\tDate\tSupplier\tMode\tRemarks\tEntry By\tAmount" };
            lines.AddRange(rows.Select(p => string.Join("\t", p._ref_no, p._date, p._snm, p._mod_nm, p._rmk, p._entry_by, p._amt)));
            lines.Add("Total\t\t\t\t\t\t" + Helpers.Money(rows.Sum(p => Helpers.Number(p._amt))));
            return Helpers.Report(lines, bo._rpt_format);
        }

        // Per supplier: the opening balance (what the company owes) less the payments before the range, then each
        // payment in the range as a debit with the running balance.
        Report_BO Ledger_Report(Payment_BO bo)
        {
            List<string> lines = new List<string> { "Supplier Ledger " + bo._fr_date + " to " + bo._to_date, "Date\tParticulars\tRef. No.\tDebit\tCredit\tBalance" };
            foreach (OR_Supplier_BO s in _db.Data.Suppliers.Where(s => s._cc == bo._cc && Helpers.Matches(bo._sid, s._sid)).OrderBy(s => s._snm))
            {
                List<Payment_BO> paid = Payments(new Payment_BO { _cc = bo._cc, _sid = s._sid, _to_date = bo._to_date });
                decimal balance = Helpers.Number(s._amt) - paid.Where(p => string.CompareOrdinal(p._date, bo._fr_date) < 0).Sum(p => Helpers.Number(p._amt));
                lines.Add(s._snm + " (" + s._sid + ")");
                lines.Add(bo._fr_date + "\tOpening balance\t\t\t\t" + Helpers.Money(balance));
                foreach (Payment_BO p in paid.Where(p => string.CompareOrdinal(p._date, bo._fr_date) >= 0))
                {
                    balance -= Helpers.Number(p._amt);
                    lines.Add(string.Join("\t", p._date, "Payment (" + Mode(p._cc, p._mod_id) + ")", p._ref_no, p._amt, "", Helpers.Money(balance)));
                }
                lines.Add(bo._to_date + "\tClosing balance\t\t\t\t" + Helpers.Money(balance));
            }
            return Helpers.Report(lines, bo._rpt_format);
        }

        OR_Supplier_BO Supplier(string cc, string sid)
        {
            return _db.Data.Suppliers.FirstOrDefault(s => s._cc == cc && s._sid == sid && !string.IsNullOrEmpty(sid));
        }

        string Mode(string cc, string id) { return _db.Data.Masters.FirstOrDefault(m => m._c_code == cc && m._Unique_ID == "23" && m._Code == id)?._Name ?? ""; }

        static string Date(string s)
        {
            DateTime d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : null;
        }

        static Result_BO Done(string reference, string message) { return new Result_BO { _Result = true, _Ref_No = reference, _General_No = "", _Message = message }; }
    }
}
