// Stands in for the company's LORVARA.svc product endpoints: product setup, the product list and the master refresh.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BO;

namespace ErpService
{
    class Product_Handlers
    {
        // MyEnum.MasterType codes: product type, product unit, product.
        const string Type_Master = "20", Unit_Master = "22", Product_Master = "26";
        readonly Store _db;

        public Product_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<OR_Product_BO, Result_BO>("Set_Product", Set_Product);
            s.On<OR_Product_BO, List<OR_Product_BO>>("Get_Product", bo => _db.Data.Products.Where(p => p._cc == bo._cc).ToList());
            // The masters as the sign-in reply carries them for the user (_entry_by), so a refresh sees products added since.
            s.On<Master_BO, List<Master_BO>>("Get_Master_All", bo => _db.User(bo._entry_by) is User_Row me && me._cc == bo._c_code ? Login_Company_Handlers.Masters(_db, me) : new List<Master_BO>());
        }

        /// <summary>Ops: 1 new (the server makes the id), 2 edit. _uid is the unit, _userid the user.</summary>
        Result_BO Set_Product(OR_Product_BO bo)
        {
            User_Row user = _db.User(bo._userid);
            if (user == null || user._cc != bo._cc) return Helpers.Fail("Unknown user. The product is not saved.");
            if (bo._op != 1 && bo._op != 2) return Helpers.Fail("Unknown operation.");
            if (string.IsNullOrWhiteSpace(bo._pnm)) return Helpers.Fail("Please enter product name.");
            if (bo._rate <= 0) return Helpers.Fail("Please enter product rate.");
            Master_BO type = Master(bo._cc, Type_Master, bo._tid), unit = Master(bo._cc, Unit_Master, bo._uid);
            if (type == null || unit == null) return Helpers.Fail("Please choose the product type and unit.");

            OR_Product_BO row;
            if (bo._op == 1)
            {
                int last = _db.Data.Products.Where(p => p._cc == bo._cc && p._pid.StartsWith("P"))
                    .Select(p => int.TryParse(p._pid.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
                row = new OR_Product_BO { _cc = bo._cc, _pid = "P" + (last + 1).ToString("000", CultureInfo.InvariantCulture), _gid = "", _cid = "", _cnm = "" };
                _db.Data.Products.Add(row);
                _db.Data.Masters.Add(new Master_BO { _c_code = bo._cc, _Unique_ID = Product_Master, _Code = row._pid, _Parent_Code = "" });
            }
            else
            {
                row = _db.Data.Products.FirstOrDefault(p => p._cc == bo._cc && p._pid == bo._pid);
                if (row == null) return Helpers.Fail("Product " + bo._pid + " not found.");
            }
            row._pnm = bo._pnm.Trim();
            row._rate = bo._rate;
            row._dis_credit = bo._dis_credit;
            row._vat = bo._vat;
            row._rlb = bo._rlb ?? "";
            row._st = bo._st == "I" ? "I" : "A";
            row._tid = type._Code;
            row._tnm = type._Name;
            row._uid = unit._Code;
            row._unm = unit._Name;
            // The product master names the product under its category (_Parent_Code) and type.
            Master_BO master = Master(bo._cc, Product_Master, row._pid);
            if (master != null) { master._Name = row._pnm; master._Parent_Parent_Code = row._tid; }
            _db.Save();
            return new Result_BO { _Result = true, _Ref_No = row._pid, _General_No = "", _Message = "Product " + row._pid + " saved." };
        }

        Master_BO Master(string c_code, string kind, string code)
        {
            return _db.Data.Masters.FirstOrDefault(m => m._c_code == c_code && m._Unique_ID == kind && m._Code == code);
        }
    }
}
