// Stands in for the company's LORVARA.svc customer yearly sales-target endpoints and their reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BO;

namespace ErpService
{
    class Target_Handlers
    {
        readonly Store _db;

        public Target_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<Sales_BO, Result_BO>("Set_Sales_Target_Customer_Yearly", Set_Target);
            s.On<Sales_BO, List<Sales_Target_Customer_BO>>("Get_Sales_Target_Customer_Yearly", Get_Targets);
            s.On<Sales_Target_BO, Report_BO>("Report_Get_Sales_Target", Target_Report);
            s.On<Sales_Target_BO, Report_BO>("Report_Get_SalesTarget_VS_Sales", Target_VS_Sales_Report);
        }

        // Ops 1 and 2 save the customer's product lines for the year (one row per company, customer and year), op 3 deletes them.
        // The year is the sent _F_Code, or the current financial year when none is sent.
        Result_BO Set_Target(Sales_BO bo)
        {
            int year = bo._F_Code != 0 ? bo._F_Code : Current_Year(bo._c_code);
            Master_BO customer = Master(bo._c_code, "25", bo._cid);
            if (customer == null) return Helpers.Fail("No customer found.");
            Sales_Target_Customer_Row row = _db.Data.Sales_Targets.FirstOrDefault(t => t._c_code == bo._c_code && t._customer_id == customer._Code && t._F_Code == year);
            if (bo._op == 3)
            {
                if (row == null) return Helpers.Fail("No sales target found for " + customer._Name + " in " + Year_Name(bo._c_code, year) + ".");
                _db.Data.Sales_Targets.Remove(row);
                _db.Save();
                return Done("Sales target of " + customer._Name + " deleted.");
            }
            List<OR_Product_BO> lines = new List<OR_Product_BO>();
            XElement root = null;
            try { root = XElement.Parse(bo._xml_str ?? ""); } catch (Exception) { }
            foreach (XElement a in root?.Elements() ?? Enumerable.Empty<XElement>())
            {
                OR_Product_BO product = _db.Data.Products.FirstOrDefault(p => p._cc == bo._c_code && p._pid == (string)a.Element("pro_id"));
                int qty = (int)Helpers.Number((string)a.Element("sale_qty"));
                if (product != null && qty > 0) lines.Add(new OR_Product_BO { _pid = product._pid, _pnm = product._pnm, _qty = qty, _rate = product._rate });
            }
            if (lines.Count == 0) return Helpers.Fail("No product found. please add product first.");
            if (row != null) _db.Data.Sales_Targets.Remove(row);
            // An update (op 2) names the loaded target by its reference (_s_id, the customer it was loaded for): it is replaced too.
            if (bo._op == 2) _db.Data.Sales_Targets.RemoveAll(t => t._c_code == bo._c_code && t._customer_id == bo._s_id && t._F_Code == year);
            _db.Data.Sales_Targets.Add(new Sales_Target_Customer_Row
            {
                _c_code = bo._c_code, _F_Code = year, _entry_by = bo._User_Id ?? "", _customer_id = customer._Code, _product_list = lines,
            });
            _db.Save();
            return Done("Sales target of " + customer._Name + " for " + Year_Name(bo._c_code, year) + " saved.");
        }

        // Op 1: one row per customer with a target in the year; op 2: the one customer's row.
        List<Sales_Target_Customer_BO> Get_Targets(Sales_BO bo)
        {
            return _db.Data.Sales_Targets.Where(t => t._c_code == bo._c_code && t._F_Code == bo._F_Code && (bo._op != 2 || t._customer_id == bo._cid))
                .Select(t => View(t)).OrderBy(t => t._customer_nm).ToList();
        }

        Sales_Target_Customer_BO View(Sales_Target_Customer_Row t)
        {
            Master_BO customer = Master(t._c_code, "25", t._customer_id);
            return new Sales_Target_Customer_BO
            {
                _customer_id = t._customer_id, _customer_nm = customer?._Name ?? "", _location_id = customer?._Root_Code ?? "", _sub_location_id = customer?._Parent_Parent_Code ?? "",
                _location_nm = Name(t._c_code, "2", customer?._Root_Code), _sub_location_nm = Name(t._c_code, "28", customer?._Parent_Parent_Code),
                _total_amt = Helpers.Money(Total(t._product_list)),
                _product_list = t._product_list.Select(p => Helpers.No_Nulls(new OR_Product_BO { _pid = p._pid, _pnm = p._pnm, _qty = p._qty, _rate = p._rate })).ToList(),
            };
        }

        static decimal Total(List<OR_Product_BO> lines) { return lines.Sum(p => p._qty * p._rate); }

        // The year's targets per customer and product; officer filter (_entry_by) is the customer's officer.
        Report_BO Target_Report(Sales_Target_BO bo)
        {
            int year = (int)Helpers.Number(bo._year);
            List<string> lines = new List<string> { "Sales Target " + Year_Name(bo._c_code, year), "Customer\tProduct\tQuantity\tRate\tAmount" };
            decimal total = 0;
            foreach (Sales_Target_Customer_Row t in Targets(bo._c_code, bo._entry_by).Where(t => t._F_Code == year))
            {
                foreach (OR_Product_BO p in t._product_list)
                    lines.Add(string.Join("\t", Name(t._c_code, "25", t._customer_id), p._pnm, p._qty.ToString(CultureInfo.InvariantCulture), Helpers.Money(p._rate), Helpers.Money(p._qty * p._rate)));
                total += Total(t._product_list);
            }
            lines.Add("Total\t\t\t\t" + Helpers.Money(total));
            return Helpers.Report(lines, bo._rpt_format);
        }

        // Per customer and product: the targets of the financial years the range starts or ends in, against the
        // quantities and amounts (after discount, as the sales report) of orders delivered in the range.
        Report_BO Target_VS_Sales_Report(Sales_Target_BO bo)
        {
            List<string> lines = new List<string> { "Target VS Sales " + bo._fr_date + " to " + bo._to_date, "Customer\tProduct\tTarget Qty\tTarget Amount\tSales Qty\tSales Amount\tAchieved %" };
            HashSet<int> years = new HashSet<int> { Year_Of(bo._c_code, bo._fr_date), Year_Of(bo._c_code, bo._to_date) };
            List<Sales_BO> delivered = _db.Data.Sales_Orders.Where(o => o._c_code == bo._c_code && o._status_code == "3" && !string.IsNullOrEmpty(o._d_date)
                && string.CompareOrdinal(o._d_date, bo._fr_date) >= 0 && string.CompareOrdinal(o._d_date, bo._to_date) <= 0).ToList();
            List<Sales_Target_Customer_Row> targets = Targets(bo._c_code, bo._entry_by).Where(t => years.Contains(t._F_Code)).ToList();
            List<string> customers = targets.Select(t => t._customer_id).Concat(delivered.Select(o => o._cid)).Distinct()
                .Where(c => Officer_Of(bo._c_code, c, bo._entry_by)).OrderBy(c => Name(bo._c_code, "25", c)).ToList();
            foreach (string cid in customers)
            {
                List<OR_Product_BO> target_lines = targets.Where(t => t._customer_id == cid).SelectMany(t => t._product_list).ToList();
                List<OR_Product_BO> sold_lines = delivered.Where(o => o._cid == cid).SelectMany(o => o._product_list).ToList();
                foreach (string pid in target_lines.Select(p => p._pid).Concat(sold_lines.Select(p => p._pid)).Distinct())
                {
                    decimal t_qty = target_lines.Where(p => p._pid == pid).Sum(p => p._qty), t_amt = target_lines.Where(p => p._pid == pid).Sum(p => p._qty * p._rate);
                    decimal s_qty = sold_lines.Where(p => p._pid == pid).Sum(p => p._qty), s_amt = sold_lines.Where(p => p._pid == pid).Sum(p => p._amt);
                    lines.Add(string.Join("\t", Name(bo._c_code, "25", cid), _db.Data.Products.FirstOrDefault(p => p._cc == bo._c_code && p._pid == pid)?._pnm ?? pid,
                        t_qty.ToString(CultureInfo.InvariantCulture), Helpers.Money(t_amt), s_qty.ToString(CultureInfo.InvariantCulture), Helpers.Money(s_amt),
                        t_amt == 0 ? "" : Helpers.Money(Math.Round(s_amt * 100 / t_amt, 2))));
                }
            }
            return Helpers.Report(lines, bo._rpt_format);
        }

        IEnumerable<Sales_Target_Customer_Row> Targets(string c_code, string officer)
        {
            return _db.Data.Sales_Targets.Where(t => t._c_code == c_code && Officer_Of(c_code, t._customer_id, officer)).OrderBy(t => Name(c_code, "25", t._customer_id));
        }

        bool Officer_Of(string c_code, string cid, string officer)
        {
            return string.IsNullOrEmpty(officer) || officer == "0" || Master(c_code, "25", cid)?._Parent_Code == officer;
        }

        // Financial years (master 32) are named "2025-2026" and run from July to June.
        int Year_Of(string c_code, string date)
        {
            DateTime d;
            if (!DateTime.TryParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return 0;
            string name = (d.Month >= 7 ? d.Year : d.Year - 1) + "-" + (d.Month >= 7 ? d.Year + 1 : d.Year);
            Master_BO year = _db.Data.Masters.FirstOrDefault(m => m._c_code == c_code && m._Unique_ID == "32" && m._Name == name);
            return year == null ? 0 : (int)Helpers.Number(year._Code);
        }

        int Current_Year(string c_code) { return Year_Of(c_code, Store.Today); }

        string Year_Name(string c_code, int year) { return Name(c_code, "32", year.ToString(CultureInfo.InvariantCulture)); }

        Master_BO Master(string c_code, string type, string code)
        {
            return _db.Data.Masters.FirstOrDefault(m => m._c_code == c_code && m._Unique_ID == type && m._Code == code && !string.IsNullOrEmpty(code));
        }

        string Name(string c_code, string type, string code) { return Master(c_code, type, code)?._Name ?? ""; }

        static Result_BO Done(string message) { return new Result_BO { _Result = true, _Ref_No = "", _General_No = "", _Message = message }; }
    }
}
