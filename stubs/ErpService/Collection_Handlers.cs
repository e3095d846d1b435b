// Stands in for the company's LORVARA.svc collection, collection target and customer account endpoints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BO;

namespace ErpService
{
    class Collection_Handlers
    {
        // Collection status (_cs_id): pending, verified, declined.
        const string Pending = "1", Verified = "2", Declined = "3";
        static readonly string[] Months = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
        readonly Store _db;

        public Collection_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<Collection_BO, Result_BO>("Set_Collection_Customer", Set_Collection);
            s.On<Collection_BO, List<Collection_View_BO>>("Get_Collection_Customer", Get_Collections);
            s.On<Collection_BO, Collection_BO>("Get_Collection_Customer_Single", Get_Collection_Single);
            s.On<Sales_Target_BO, Result_BO>("Set_Collection_Target_Customer", Set_Target);
            s.On<Sales_Target_BO, Sales_Target_BO>("Get_Collection_Target_Customer_Single", Get_Target_Single);
            s.On<Collection_BO, Report_BO>("Report_Get_Collection_Info_Customer", Collection_Report);
            s.On<Sales_Target_BO, Report_BO>("Report_Get_Collection_Target_Customer", Target_Report);
            s.On<Sales_Target_BO, Report_BO>("Report_Get_Collection_Target_VS_Collection_Customer", Target_VS_Collection_Report);
            s.On<Collection_BO, Report_BO>("Report_Get_Ledger_Customer", Ledger_Report);
            s.On<Collection_BO, Report_BO>("Report_Get_Aging_Customer", Aging_Report);
        }

        #region Collections

        // Ops: 1 new, 2 update, 3 delete (while not verified), 4 verify, 5 decline (both only while pending).
        Result_BO Set_Collection(Collection_BO bo)
        {
            Collection_BO row = null;
            if (bo._op != 1)
            {
                row = _db.Data.Collections.FirstOrDefault(c => c._c_code == bo._c_code && c._ref_no == bo._ref_no);
                if (row == null) return Helpers.Fail("Collection " + bo._ref_no + " was not found.");
                if (row._cs_id == Verified) return Helpers.Fail("Collection " + row._ref_no + " is verified and can no longer be changed.");
                if ((bo._op == 4 || bo._op == 5) && row._cs_id != Pending) return Helpers.Fail("Collection " + row._ref_no + " is not pending.");
            }
            if (bo._op == 3)
            {
                _db.Data.Collections.Remove(row);
                _db.Save();
                return Done(row._ref_no, "Collection " + row._ref_no + " deleted.");
            }
            if (bo._op == 4 || bo._op == 5)
            {
                row._cs_id = bo._op == 4 ? Verified : Declined;
                _db.Save();
                return Done(row._ref_no, "Collection " + row._ref_no + (bo._op == 4 ? " verified." : " declined."));
            }
            if (bo._op != 1 && bo._op != 2) return Helpers.Fail("Unknown operation.");
            Master_BO customer = Master(bo._c_code, "25", bo._cid);
            if (customer == null) return Helpers.Fail("Please select customer.");
            if (bo._amt <= 0) return Helpers.Fail("Please enter amount.");
            if (Master(bo._c_code, "23", bo._cm_id) == null) return Helpers.Fail("Please select collection mode.");
            if (row == null)
            {
                row = new Collection_BO { _c_code = bo._c_code, _ref_no = _db.Next_Ref(), _cs_id = Pending, _entry_by = bo._entry_by };
                _db.Data.Collections.Add(row);
            }
            row._date = Date(bo._date) ?? Store.Today;
            row._cid = customer._Code;
            row._l_id = customer._Root_Code;
            row._sub_lid = customer._Parent_Parent_Code;
            row._cm_id = bo._cm_id;
            row._amt = bo._amt;
            row._receipt = bo._receipt ?? "";
            row._rmk = bo._rmk ?? "";
            _db.Save();

            LT_Customer_BO contact = _db.Data.Customers.FirstOrDefault(c => c._cc == row._c_code && c._cid == row._cid);
            LT_Company_BO company = _db.Company(row._c_code);
            Result_BO result = Done(row._ref_no, "Collection saved. Ref. No. " + row._ref_no + ".");
            result._General_No = contact?._cmo ?? "";
            result._Message1 = "Dear " + customer._Name + ", we have received " + Helpers.Money(row._amt) + " by " + Name(row._c_code, "23", row._cm_id)
                + " on " + row._date + (row._receipt == "" ? "" : ", receipt " + row._receipt) + ", ref. " + row._ref_no + ". Thank you. " + (company?._c_name ?? "");
            return result;
        }

        // Op 3 lists the pending collections only; other ops list every status (the _cs_id filter applies).
        List<Collection_View_BO> Get_Collections(Collection_BO bo)
        {
            return Collections(bo, bo._op == 3 ? Pending : bo._cs_id).Select(c => new Collection_View_BO
            {
                _ref = c._ref_no, _dt = c._date, _loc = Name(c._c_code, "7", c._l_id), _nm = Name(c._c_code, "25", c._cid),
                _pnm = Name(c._c_code, "23", c._cm_id), _rpt = c._receipt, _unm = _db.User(c._entry_by)?._fn ?? c._entry_by,
                _amt = Helpers.Money(c._amt), _st = c._cs_id,
            }).ToList();
        }

        Collection_BO Get_Collection_Single(Collection_BO bo)
        {
            Collection_BO row = _db.Data.Collections.FirstOrDefault(c => c._c_code == bo._c_code && c._ref_no == bo._ref_no);
            return Helpers.No_Nulls(row == null ? new Collection_BO { _ref_no = "" } : new Collection_BO
            {
                _ref_no = row._ref_no, _date = row._date, _c_code = row._c_code, _cid = row._cid, _cnm = Name(row._c_code, "25", row._cid),
                _l_id = row._l_id, _sub_lid = row._sub_lid, _cm_id = row._cm_id, _amt = row._amt, _receipt = row._receipt, _rmk = row._rmk,
                _entry_by = row._entry_by, _cs_id = row._cs_id,
            });
        }

        // The company's collections in the date range matching the "0 = all" filters, by date.
        List<Collection_BO> Collections(Collection_BO bo, string status)
        {
            return _db.Data.Collections.Where(c => c._c_code == bo._c_code && In_Range(c._date, bo._fr_date, bo._to_date)
                && Helpers.Matches(bo._l_id, c._l_id) && Helpers.Matches(bo._sub_lid, c._sub_lid) && Helpers.Matches(bo._cid, c._cid)
                && Helpers.Matches(bo._entry_by, c._entry_by) && Helpers.Matches(bo._cm_id, c._cm_id) && Helpers.Matches(status, c._cs_id))
                .OrderBy(c => c._date).ThenBy(c => int.Parse(c._ref_no)).ToList();
        }

        #endregion

        #region Targets

        // Op 1 saves the officer's twelve monthly targets for the year (one row per company, officer and year); op 3 deletes them.
        Result_BO Set_Target(Sales_Target_BO bo)
        {
            if (string.IsNullOrEmpty(bo._user_id)) return Helpers.Fail("Please select officers.");
            Sales_Target_BO row = _db.Data.Collection_Targets.FirstOrDefault(t => t._c_code == bo._c_code && t._user_id == bo._user_id && t._year == bo._year);
            if (bo._op == 3)
            {
                if (row == null) return Helpers.Fail("No collection target found for " + bo._user_id + " in " + bo._year + ".");
                _db.Data.Collection_Targets.Remove(row);
                _db.Save();
                return Done(bo._user_id, "Collection target deleted.");
            }
            if (row != null) _db.Data.Collection_Targets.Remove(row);
            row = new Sales_Target_BO { _c_code = bo._c_code, _user_id = bo._user_id, _year = bo._year, _entry_by = bo._entry_by ?? "" };
            string[] amounts = Month_Values(bo).Select(Helpers.Number).Select(Helpers.Money).ToArray();
            row._january = amounts[0]; row._february = amounts[1]; row._march = amounts[2]; row._april = amounts[3];
            row._may = amounts[4]; row._june = amounts[5]; row._july = amounts[6]; row._august = amounts[7];
            row._september = amounts[8]; row._october = amounts[9]; row._november = amounts[10]; row._december = amounts[11];
            _db.Data.Collection_Targets.Add(row);
            _db.Save();
            return Done(bo._user_id, "Collection target saved.");
        }

        Sales_Target_BO Get_Target_Single(Sales_Target_BO bo)
        {
            Sales_Target_BO row = _db.Data.Collection_Targets.FirstOrDefault(t => t._c_code == bo._c_code && t._user_id == bo._user_id && t._year == bo._year);
            return Helpers.No_Nulls(row ?? new Sales_Target_BO());
        }

        static string[] Month_Values(Sales_Target_BO t)
        {
            return new[] { t._january, t._february, t._march, t._april, t._may, t._june, t._july, t._august, t._september, t._october, t._november, t._december };
        }

        #endregion

        #region Reports

        Report_BO Collection_Report(Collection_BO bo)
        {
            List<string> lines = new List<string> { "Collection Report " + bo._fr_date + " to " + bo._to_date, "Ref. No.\tDate\tLocation\tCustomer\tMode\tReceipt\tCollected By\tAmount" };
            List<Collection_BO> rows = Collections(bo, bo._cs_id);
            lines.AddRange(rows.Select(c => string.Join("\t", c._ref_no, c._date, Name(c._c_code, "7", c._l_id), Name(c._c_code, "25", c._cid),
                Name(c._c_code, "23", c._cm_id), c._receipt, _db.User(c._entry_by)?._fn ?? c._entry_by, Helpers.Money(c._amt))));
            lines.Add("Total\t\t\t\t\t\t\t" + Helpers.Money(rows.Sum(c => c._amt)));
            return Helpers.Report(lines, bo._rpt_format);
        }

        Report_BO Target_Report(Sales_Target_BO bo)
        {
            List<string> lines = new List<string> { "Collection Forecast " + bo._year, "Officer\t" + string.Join("\t", Months) + "\tTotal" };
            foreach (Sales_Target_BO t in _db.Data.Collection_Targets.Where(t => t._c_code == bo._c_code && t._year == bo._year && Helpers.Matches(bo._entry_by, t._user_id)).OrderBy(t => t._user_id))
            {
                lines.Add(Officer(t._c_code, t._user_id) + "\t" + string.Join("\t", Month_Values(t)) + "\t" + Helpers.Money(Month_Values(t).Sum(Helpers.Number)));
            }
            return Helpers.Report(lines, bo._rpt_format);
        }

        // Per officer and month of the range: the month's target against the verified collections in the range.
        Report_BO Target_VS_Collection_Report(Sales_Target_BO bo)
        {
            List<string> lines = new List<string> { "Forecast VS Collection " + bo._fr_date + " to " + bo._to_date, "Officer\tMonth\tTarget\tCollection\tAchieved %" };
            DateTime from = DateTime.ParseExact(bo._fr_date, "yyyy-MM-dd", CultureInfo.InvariantCulture), to = DateTime.ParseExact(bo._to_date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            Collection_BO filter = new Collection_BO { _c_code = bo._c_code, _fr_date = bo._fr_date, _to_date = bo._to_date, _entry_by = bo._entry_by };
            List<Collection_BO> verified = Collections(filter, Verified);
            List<string> officers = _db.Data.Collection_Targets.Where(t => t._c_code == bo._c_code).Select(t => t._user_id)
                .Concat(verified.Select(c => c._entry_by)).Where(o => Helpers.Matches(bo._entry_by, o)).Distinct().OrderBy(o => o).ToList();
            foreach (string officer in officers)
            {
                for (DateTime m = new DateTime(from.Year, from.Month, 1); m <= to; m = m.AddMonths(1))
                {
                    Sales_Target_BO t = _db.Data.Collection_Targets.FirstOrDefault(x => x._c_code == bo._c_code && x._user_id == officer && x._year == m.Year.ToString(CultureInfo.InvariantCulture));
                    decimal target = t == null ? 0 : Helpers.Number(Month_Values(t)[m.Month - 1]);
                    decimal collected = verified.Where(c => c._entry_by == officer && c._date.StartsWith(m.ToString("yyyy-MM", CultureInfo.InvariantCulture))).Sum(c => c._amt);
                    if (target == 0 && collected == 0) continue;
                    lines.Add(string.Join("\t", Officer(bo._c_code, officer), m.ToString("yyyy-MM", CultureInfo.InvariantCulture), Helpers.Money(target), Helpers.Money(collected),
                        target == 0 ? "" : Helpers.Money(Math.Round(collected * 100 / target, 2))));
                }
            }
            return Helpers.Report(lines, bo._rpt_format);
        }

        // Per customer: the balance before the range, then delivered orders (debit) and verified collections (credit) by date, with the running balance.
        Report_BO Ledger_Report(Collection_BO bo)
        {
            List<string> lines = new List<string> { "Customer Ledger " + bo._fr_date + " to " + bo._to_date, "Date\tParticulars\tRef. No.\tDebit\tCredit\tBalance" };
            foreach (Master_BO customer in Customers(bo))
            {
                List<Entry> entries = Entries(bo._c_code, customer._Code, bo._to_date);
                decimal balance = entries.Where(e => string.CompareOrdinal(e.Date, bo._fr_date) < 0).Sum(e => e.Debit - e.Credit);
                lines.Add(customer._Name + " (" + customer._Code + ")");
                lines.Add(bo._fr_date + "\tOpening balance\t\t\t\t" + Helpers.Money(balance));
                foreach (Entry e in entries.Where(e => string.CompareOrdinal(e.Date, bo._fr_date) >= 0))
                {
                    balance += e.Debit - e.Credit;
                    lines.Add(string.Join("\t", e.Date, e.Debit > 0 ? "Sales delivery" : "Collection", e.Ref, Helpers.Money(e.Debit), Helpers.Money(e.Credit), Helpers.Money(balance)));
                }
                lines.Add(bo._to_date + "\tClosing balance\t\t\t\t" + Helpers.Money(balance));
            }
            return Helpers.Report(lines, bo._rpt_format);
        }

        // Outstanding per customer at the to-date: collections settle the oldest deliveries first; what is left of
        // each delivery is aged from its delivery date into _op slots of _days days (30 when none), the last slot open.
        Report_BO Aging_Report(Collection_BO bo)
        {
            int slots = Math.Max(bo._op, 1), days = bo._days > 0 ? bo._days : 30;
            DateTime to = DateTime.ParseExact(bo._to_date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            List<string> heads = Enumerable.Range(0, slots).Select(i => i == slots - 1 ? (i * days) + "+ days" : (i * days) + "-" + ((i + 1) * days - 1) + " days").ToList();
            List<string> lines = new List<string> { "Customer Aging as of " + bo._to_date, "Customer\t" + string.Join("\t", heads) + "\tTotal" };
            foreach (Master_BO customer in Customers(bo))
            {
                List<Entry> entries = Entries(bo._c_code, customer._Code, bo._to_date);
                decimal paid = entries.Sum(e => e.Credit);
                decimal[] buckets = new decimal[slots];
                foreach (Entry order in entries.Where(e => e.Debit > 0))
                {
                    decimal settled = Math.Min(paid, order.Debit);
                    paid -= settled;
                    int age = (int)(to - DateTime.ParseExact(order.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture)).TotalDays;
                    buckets[Math.Min(Math.Max(age, 0) / days, slots - 1)] += order.Debit - settled;
                }
                decimal total = buckets.Sum() - paid;
                if (total == 0 && entries.Count == 0) continue;
                lines.Add(customer._Name + " (" + customer._Code + ")\t" + string.Join("\t", buckets.Select(Helpers.Money)) + "\t" + Helpers.Money(total));
            }
            return Helpers.Report(lines, bo._rpt_format);
        }

        class Entry { public string Date, Ref; public decimal Debit, Credit; }

        // Delivered orders and verified collections of one customer up to the date, oldest first.
        List<Entry> Entries(string c_code, string cid, string to_date)
        {
            IEnumerable<Entry> debits = _db.Data.Sales_Orders.Where(o => o._c_code == c_code && o._cid == cid && o._status_code == "3" && !string.IsNullOrEmpty(o._d_date) && string.CompareOrdinal(o._d_date, to_date) <= 0)
                .Select(o => new Entry { Date = o._d_date, Ref = o._s_id, Debit = Helpers.Number(o._amount) });
            IEnumerable<Entry> credits = _db.Data.Collections.Where(c => c._c_code == c_code && c._cid == cid && c._cs_id == Verified && string.CompareOrdinal(c._date, to_date) <= 0)
                .Select(c => new Entry { Date = c._date, Ref = c._ref_no, Credit = c._amt });
            return debits.Concat(credits).OrderBy(e => e.Date).ToList();
        }

        // The company's customers under the location (_Root_Code), territory (_Parent_Parent_Code) and officer (_Parent_Code) filters.
        List<Master_BO> Customers(Collection_BO bo)
        {
            return _db.Data.Masters.Where(m => m._c_code == bo._c_code && m._Unique_ID == "25" && Helpers.Matches(bo._cid, m._Code)
                && Helpers.Matches(bo._l_id, m._Root_Code) && Helpers.Matches(bo._sub_lid, m._Parent_Parent_Code) && Helpers.Matches(bo._entry_by, m._Parent_Code))
                .OrderBy(m => m._Name).ToList();
        }


        #endregion

        #region Helpers

        Master_BO Master(string c_code, string type, string code)
        {
            return _db.Data.Masters.FirstOrDefault(m => m._c_code == c_code && m._Unique_ID == type && m._Code == code && !string.IsNullOrEmpty(code));
        }

        string Name(string c_code, string type, string code) { return Master(c_code, type, code)?._Name ?? ""; }

        string Officer(string c_code, string user_id) { User_Row u = _db.User(user_id); return u != null && u._cc == c_code ? u._fn : user_id; }

        static bool In_Range(string date, string from, string to)
        {
            return (string.IsNullOrEmpty(from) || string.CompareOrdinal(date, from) >= 0) && (string.IsNullOrEmpty(to) || string.CompareOrdinal(date, to) <= 0);
        }

        static string Date(string s)
        {
            DateTime d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : null;
        }

        static Result_BO Done(string reference, string message) { return new Result_BO { _Result = true, _Ref_No = reference, _General_No = "", _Message = message }; }


        #endregion
    }
}
