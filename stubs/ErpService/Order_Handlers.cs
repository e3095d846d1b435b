// Stands in for the company's LORVARA.svc sales order endpoints: the order state machine, order lists and order reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BO;

namespace ErpService
{
    class Order_Handlers
    {
        // Status codes (OR_Adapter_Sales_Order): 1 ordered, 2 invoiced, 3 delivered, 4 cancelled.
        readonly Store _db;

        public Order_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<Sales_BO, Result_BO>("Set_Sales_Order_Customer", Set_Order);
            s.On<Sales_BO, List<Sales_Order_View_BO>>("Get_Sales_Order_Customer", Get_Orders);
            s.On<Sales_BO, Sales_BO>("Get_Sales_Order_Customer_Single", Get_Order);
            s.On<Sales_BO, Report_BO>("Report_Get_Sales_Order_Info_Customer", Report);
        }

        /// <summary>Ops: 1 create, 2 update, 3 delete (while ordered), 4 invoice, 5 deliver, 6 cancel an ordered one, 7 cancel an invoiced one.</summary>
        Result_BO Set_Order(Sales_BO bo)
        {
            if (bo._op < 1 || bo._op > 7) return new Result_BO { _Message = "Unknown operation." };
            Sales_BO order = null;
            if (bo._op != 1)
            {
                order = Find(bo._c_code, bo._s_id);
                if (order == null) return new Result_BO { _Message = "Sales order " + bo._s_id + " not found." };
            }
            // the status each op needs: update, delete, invoice and cancel (6) an ordered one; deliver and cancel (7) an invoiced one
            string[] need = { "", "", "1", "1", "1", "2", "1", "2" };
            if (order != null && order._status_code != need[bo._op])
                return new Result_BO { _Message = "Sales order " + order._s_id + " is " + Status_Name(order._status_code).ToLowerInvariant() + "; it cannot be " + new[] { "", "", "updated", "deleted", "invoiced", "delivered", "cancelled", "cancelled" }[bo._op] + "." };
            if (bo._op == 3)
            {
                _db.Data.Sales_Orders.Remove(order);
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = order._s_id, _Message = "Sales order " + order._s_id + " deleted." };
            }
            if (bo._op == 6 || bo._op == 7)
            {
                order._status_code = "4";
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = order._s_id, _Message = "Sales order " + order._s_id + " cancelled." };
            }
            if (bo._op == 5)
            {
                if (string.IsNullOrWhiteSpace(bo._d_date)) return new Result_BO { _Message = "No delivery date found." };
                order._d_date = Date(bo._d_date);
                order._status_code = "3";
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = order._s_id, _Message = "Sales order " + order._s_id + " delivered." };
            }

            // 1, 2 and 4 take the order's customer, pay mode and lines as sent
            Master_BO customer = _db.Master(bo._c_code, "25", bo._cid);
            if (customer == null) return new Result_BO { _Message = "No customer found." };
            List<OR_Product_BO> lines = Lines(bo);
            if (lines.Count == 0) return new Result_BO { _Message = "No product found. please add product first." };
            if (bo._op == 4 && (string.IsNullOrEmpty(bo._wh_id) || bo._wh_id == "0")) return new Result_BO { _Message = "No warehouse found." };
            if (order == null)
            {
                order = new Sales_BO { _s_id = _db.Next_Ref(), _c_code = bo._c_code, _o_date = Store.Today, _i_date = "", _d_date = "", _status_code = "1", _order_by_user_id = bo._User_Id ?? "",
                    _From_Date = "", _To_Date = "", _xml_str = "", _xmlStr1 = "", _xmlStr2 = "", _entry_by = "", _user_id = "", _empid = "" };
                User_Row user = _db.User(order._order_by_user_id);
                order._order_by_name = user == null ? order._order_by_user_id : user._fn;
                _db.Data.Sales_Orders.Add(order);
            }
            order._cid = customer._Code;
            order._dealer_name = customer._Name;
            order._loc_id = customer._Root_Code ?? "";
            order._sub_loc_id = customer._Parent_Parent_Code ?? "";
            order._loc_name = _db.Master(bo._c_code, "2", order._loc_id)?._Name ?? "";
            order._sub_loc_name = _db.Master(bo._c_code, "28", order._sub_loc_id)?._Name ?? "";
            order._paymode_id = bo._paymode_id ?? "0";
            order._inv_type_id = bo._inv_type_id ?? "0";
            order._rmk_order = bo._rmk_order ?? "";
            order._product_list = lines;
            order._amount = Amount(order).ToString("0.00", CultureInfo.InvariantCulture);
            if (bo._op == 4)
            {
                order._wh_id = bo._wh_id;
                order._wh_name = _db.Master(bo._c_code, "21", bo._wh_id)?._Name ?? "";
                order._rmk_invoice = bo._rmk_invoice ?? "";
                order._i_date = string.IsNullOrWhiteSpace(bo._i_date) ? Store.Today : Date(bo._i_date);
                order._status_code = "2";
            }
            _db.Save();
            string done = bo._op == 1 ? "saved" : bo._op == 2 ? "updated" : "invoiced";
            return new Result_BO { _Result = true, _Ref_No = order._s_id, _Message = "Sales order " + order._s_id + " " + done + ". Amount " + order._amount + "." };
        }

        /// <summary>The cart lines from _xml_str (pro_id, sale_qty, vat, rate, discount, bonus), named from the product table.</summary>
        List<OR_Product_BO> Lines(Sales_BO bo)
        {
            List<OR_Product_BO> lines = new List<OR_Product_BO>();
            XElement root = null;
            try { root = XElement.Parse(bo._xml_str ?? ""); } catch (Exception) { }
            if (root == null) return lines;
            foreach (XElement a in root.Elements())
            {
                int qty = (int)Helpers.Number((string)a.Element("sale_qty"));
                string pid = (string)a.Element("pro_id");
                if (qty <= 0 || string.IsNullOrEmpty(pid)) continue;
                OR_Product_BO p = _db.Data.Products.FirstOrDefault(x => x._cc == bo._c_code && x._pid == pid) ?? new OR_Product_BO { _pid = pid, _pnm = pid };
                lines.Add(new OR_Product_BO
                {
                    _cc = bo._c_code, _pid = pid, _pnm = p._pnm, _tid = p._tid, _tnm = p._tnm, _cid = p._cid, _cnm = p._cnm, _uid = p._uid, _unm = p._unm,
                    _qty = qty, _rate = Helpers.Number((string)a.Element("rate")), _vat = Helpers.Number((string)a.Element("vat")), _bns = Helpers.Number((string)a.Element("bonus")),
                    _dis_credit = Helpers.Number((string)a.Element("discount")), _dis_cash = p._dis_cash, _dis_per = p._dis_per, _st = p._st,
                });
            }
            return lines;
        }

        // As the order screen totals: pay mode 1 (cash) takes the cash discount, others the credit one, either falling back
        // to the general percentage when 0; each line rounded to 2 places.
        static decimal Amount(Sales_BO order)
        {
            decimal total = 0;
            foreach (OR_Product_BO p in order._product_list)
            {
                decimal pct = order._paymode_id == "1" ? (p._dis_cash == 0 ? p._dis_per : p._dis_cash) : (p._dis_credit == 0 ? p._dis_per : p._dis_credit);
                decimal dis = Math.Round(p._rate * pct / 100, 2);
                p._dis_amt = dis;
                p._net_amt = Math.Round(p._rate - dis, 2);
                p._amt = Math.Round((p._rate - dis) * p._qty, 2);
                total += p._amt;
            }
            return total;
        }

        /// <summary>Op 11 all orders with filters ("0" or blank = all); 12 invoice pending (ordered); 13 delivery pending (invoiced).</summary>
        List<Sales_Order_View_BO> Get_Orders(Sales_BO bo)
        {
            IEnumerable<Sales_BO> rows = _db.Data.Sales_Orders.Where(o => o._c_code == bo._c_code);
            if (bo._op == 12) rows = rows.Where(o => o._status_code == "1");
            else if (bo._op == 13) rows = rows.Where(o => o._status_code == "2");
            else if (bo._op == 11) rows = Filter(rows, bo).Where(o => Helpers.Matches(bo._status_code, o._status_code));
            else return new List<Sales_Order_View_BO>();
            return rows.OrderByDescending(o => o._o_date).ThenByDescending(o => Num(o._s_id)).Select(o => new Sales_Order_View_BO
            {
                _sid = o._s_id, _odt = o._o_date, _idt = o._i_date ?? "", _ddt = o._d_date ?? "", _st = o._status_code, _oby = o._order_by_name,
                _cnm = o._dealer_name, _amt = o._amount, _loc = o._loc_name, _wh = o._wh_name, _itp = o._inv_type_id,
            }).ToList();
        }

        /// <summary>Order date in the range, customer, officer, location and territory, each "0" or blank meaning all.</summary>
        static IEnumerable<Sales_BO> Filter(IEnumerable<Sales_BO> rows, Sales_BO bo)
        {
            return rows.Where(o => (string.IsNullOrEmpty(bo._From_Date) || string.CompareOrdinal(o._o_date, bo._From_Date) >= 0)
                && (string.IsNullOrEmpty(bo._To_Date) || string.CompareOrdinal(o._o_date, bo._To_Date) <= 0)
                && Helpers.Matches(bo._cid, o._cid) && Helpers.Matches(bo._entry_by, o._order_by_user_id)
                && Helpers.Matches(bo._loc_id, o._loc_id) && Helpers.Matches(bo._sub_loc_id, o._sub_loc_id));
        }

        /// <summary>One order with its lines; _s_id null when there is none.</summary>
        Sales_BO Get_Order(Sales_BO bo)
        {
            Sales_BO o = Find(bo._c_code, bo._s_id);
            if (o == null) return new Sales_BO { _s_id = null };
            o._status_name = Status_Name(o._status_code);
            return o;
        }

        /// <summary>Op 1 invoice/challan of one order; op 3 order report; op 5 sales report (delivered orders by line).</summary>
        Report_BO Report(Sales_BO bo)
        {
            List<string[]> rows = new List<string[]>();
            string title;
            if (bo._op == 1)
            {
                Sales_BO o = Find(bo._c_code, bo._s_id);
                if (o == null) return new Report_BO { _res_message = "Sales order " + bo._s_id + " not found.", _File_Byte = new byte[0] };
                title = "Invoice / Challan " + o._s_id;
                rows.Add(new[] { "Sales ID", o._s_id, "Customer", o._dealer_name, "Status", Status_Name(o._status_code) });
                rows.Add(new[] { "Order Date", o._o_date, "Invoice Date", o._i_date ?? "", "Delivery Date", o._d_date ?? "" });
                rows.Add(new[] { "Product ID", "Product", "Qty", "Rate", "Discount", "Amount" });
                foreach (OR_Product_BO p in o._product_list)
                    rows.Add(new[] { p._pid, p._pnm, p._qty.ToString(CultureInfo.InvariantCulture), Helpers.Money(p._rate), Helpers.Money(p._dis_amt), Helpers.Money(p._amt) });
                rows.Add(new[] { "Total", "", "", "", "", o._amount });
            }
            else if (bo._op == 3)
            {
                title = "Sales Order Report " + bo._From_Date + " to " + bo._To_Date;
                rows.Add(new[] { "Sales ID", "Order Date", "Customer", "Location", "Order By", "Status", "Amount" });
                decimal total = 0;
                foreach (Sales_BO o in Filter(_db.Data.Sales_Orders.Where(x => x._c_code == bo._c_code), bo).Where(x => Helpers.Matches(bo._status_code, x._status_code)).OrderBy(x => x._o_date).ThenBy(x => Num(x._s_id)))
                {
                    rows.Add(new[] { o._s_id, o._o_date, o._dealer_name, o._loc_name, o._order_by_name, Status_Name(o._status_code), o._amount });
                    total += Helpers.Number(o._amount);
                }
                rows.Add(new[] { "Total", "", "", "", "", "", Helpers.Money(total) });
            }
            else if (bo._op == 5)
            {
                // Sales are delivered orders, dated by delivery.
                title = "Sales Report " + bo._From_Date + " to " + bo._To_Date;
                rows.Add(new[] { "Sales ID", "Delivery Date", "Customer", "Pay Mode", "Product", "Qty", "Rate", "Amount" });
                decimal total = 0;
                IEnumerable<Sales_BO> orders = _db.Data.Sales_Orders.Where(x => x._c_code == bo._c_code && x._status_code == "3"
                    && (string.IsNullOrEmpty(bo._From_Date) || string.CompareOrdinal(x._d_date, bo._From_Date) >= 0)
                    && (string.IsNullOrEmpty(bo._To_Date) || string.CompareOrdinal(x._d_date, bo._To_Date) <= 0)
                    && Helpers.Matches(bo._cid, x._cid) && Helpers.Matches(bo._entry_by, x._order_by_user_id)
                    && Helpers.Matches(bo._loc_id, x._loc_id) && Helpers.Matches(bo._sub_loc_id, x._sub_loc_id)
                    && Helpers.Matches(bo._paymode_id, x._paymode_id));
                foreach (Sales_BO o in orders.OrderBy(x => x._d_date).ThenBy(x => Num(x._s_id)))
                    foreach (OR_Product_BO p in o._product_list.Where(p => Helpers.Matches(bo._type_id, p._tid) && Helpers.Matches(bo._prdid, p._pid)))
                    {
                        rows.Add(new[] { o._s_id, o._d_date, o._dealer_name, _db.Master(bo._c_code, "24", o._paymode_id)?._Name ?? o._paymode_id, p._pnm, p._qty.ToString(CultureInfo.InvariantCulture), Helpers.Money(p._rate), Helpers.Money(p._amt) });
                        total += p._amt;
                    }
                rows.Add(new[] { "Total", "", "", "", "", "", "", Helpers.Money(total) });
            }
            else return new Report_BO { _res_message = "Unknown report.", _File_Byte = new byte[0] };
            byte[] file = bo._Report_Format == "2" ? Helpers.Tsv(title, rows) : Helpers.Pdf(title, rows);
            return new Report_BO { _res_status = true, _res_message = title, _File_Byte = file };
        }

        Sales_BO Find(string c_code, string s_id)
        {
            return _db.Data.Sales_Orders.FirstOrDefault(o => o._c_code == c_code && o._s_id == (s_id ?? "").Trim());
        }

        static string Status_Name(string code)
        {
            return code == "1" ? "Ordered" : code == "2" ? "Invoiced" : code == "3" ? "Delivered" : code == "4" ? "Cancelled" : code;
        }

        static long Num(string s) { long n; return long.TryParse(s, out n) ? n : 0; }
        static string Date(string s) { DateTime d; return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : s.Trim(); }
    }
}
