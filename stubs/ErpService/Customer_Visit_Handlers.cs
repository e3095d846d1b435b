// Stands in for the company's LORVARA.svc customer and visit endpoints (tracker module).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BO;

namespace ErpService
{
    class Customer_Visit_Handlers
    {
        readonly Store _db;

        public Customer_Visit_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<LT_Customer_BO, Result_BO>("Set_LT_Customer_Ins_Upd_Del", Customer_Save);
            s.On<LT_Customer_BO, List<LT_Customer_BO>>("Get_Lt_Customer_Info_New", Customers);
            s.On<LT_Customer_BO, List<LT_Customer_View_BO>>("Get_Lt_Customer_Short_Info", Customers_Short);
            s.On<LT_Visit_BO, Result_BO>("Set_LT_Customer_Visit_Ins_Upd_Del", Visit_Save);
            s.On<LT_Visit_BO, List<LT_Visit_BO>>("Get_Lt_Customer_Visit_Info", Visits);
            s.On<LT_Report_BO, Report_BO>("Get_Lt_Customer_Visit_Report", Visit_Report);
        }

        // _op: 1 new, 2 update, 3 delete, 4 lock, 5 unlock (admins only). The posted _st is the active status
        // ("A"/"I"), kept in _st_a; the stored _st is the lock state, "LOCK" or "0".
        Result_BO Customer_Save(LT_Customer_BO bo)
        {
            User_Row user = _db.User(bo._uid);
            if (user == null || user._cc != bo._cc) return new Result_BO { _Message = "Unknown user. The customer is not saved." };
            string op = (bo._op ?? "").Trim();
            if (op == "1")
            {
                if (string.IsNullOrWhiteSpace(bo._cnm)) return new Result_BO { _Message = "Please enter customer name." };
                LT_Customer_BO row = new LT_Customer_BO { _cc = user._cc, _ref = _db.Next_Ref(), _eby = user._id, _st = "0" };
                row._cid = "CU" + row._ref;
                Fill(row, bo);
                _db.Data.Customers.Add(row);
                _db.Data.Masters.Add(new Master_BO { _c_code = row._cc, _Unique_ID = "25", _Code = row._cid });
                Master_Update(row);
                Save_Image("Customer_Image", row._ref, bo._img_byte);
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = row._ref, _General_No = row._cid, _Message = "Customer " + row._cnm + " is saved with code " + row._cid + "." };
            }
            LT_Customer_BO old = _db.Data.Customers.FirstOrDefault(c => c._cc == user._cc && c._cid == bo._cid);
            if (old == null) return new Result_BO { _Message = "Customer not found." };
            if (op == "4" || op == "5")
            {
                if (user._isadmin != "1") return new Result_BO { _Message = "Only an administrator can lock or unlock a customer." };
                old._st = op == "4" ? "LOCK" : "0";
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = old._ref, _Message = "Customer " + old._cnm + " is " + (op == "4" ? "locked." : "unlocked.") };
            }
            if (old._st == "LOCK") return new Result_BO { _Message = "Customer " + old._cnm + " is locked. Please unlock it first." };
            if (op == "2")
            {
                if (string.IsNullOrWhiteSpace(bo._cnm)) return new Result_BO { _Message = "Please enter customer name." };
                Fill(old, bo);
                Master_Update(old);
                Save_Image("Customer_Image", old._ref, bo._img_byte);
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = old._ref, _Message = "Customer " + old._cnm + " is updated." };
            }
            if (op == "3")
            {
                _db.Data.Customers.Remove(old);
                _db.Data.Masters.RemoveAll(m => m._c_code == old._cc && m._Unique_ID == "25" && m._Code == old._cid);
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = old._ref, _Message = "Customer " + old._cnm + " is deleted." };
            }
            return new Result_BO { _Message = "Unknown operation." };
        }

        void Fill(LT_Customer_BO row, LT_Customer_BO bo)
        {
            row._cnm = bo._cnm.Trim(); row._cad = bo._cad; row._cem = bo._cem; row._cmo = bo._cmo;
            row._pnm = bo._pnm; row._pdg = bo._pdg; row._pem = bo._pem; row._pmo = bo._pmo; row._rem = bo._rem;
            row._lat = bo._lat; row._lng = bo._lng; row._lid = bo._lid; row._oid = bo._oid; row._ctype = bo._ctype; row._st_a = bo._st;
            row._uid = bo._uid;
            row._lnm = Master_Name("7", row._cc, row._lid);
            row._onm = _db.User(row._oid)?._fn ?? "";
            row._ctype_nm = Master_Name("30", row._cc, row._ctype);
        }

        // The customer master row (type 25) the ordering screens pick from: officer in _Parent_Code, sales location in _Root_Code.
        void Master_Update(LT_Customer_BO row)
        {
            Master_BO m = _db.Data.Masters.First(x => x._c_code == row._cc && x._Unique_ID == "25" && x._Code == row._cid);
            m._Name = row._cnm; m._Parent_Code = row._oid; m._Root_Code = row._lid; m._Name_One = row._st_a == "A" ? "A" : "I";
        }

        string Master_Name(string type, string c_code, string code)
        {
            Master_BO m = _db.Data.Masters.FirstOrDefault(x => x._c_code == c_code && x._Unique_ID == type && x._Code == code);
            return m == null ? "" : m._Name;
        }

        void Save_Image(string folder, string reference, byte[] bytes)
        {
            if (bytes != null && bytes.Length > 0) _db.Save_Image("/roof/" + folder + "/" + reference + ".jpg", bytes);
        }

        // _cid "0" (or empty) means all customers of the company.
        List<LT_Customer_BO> Customers(LT_Customer_BO bo)
        {
            return Company_Customers(bo).Select(c => Helpers.No_Nulls(Copy(c, new LT_Customer_BO()))).ToList();
        }

        List<LT_Customer_View_BO> Customers_Short(LT_Customer_BO bo)
        {
            return Company_Customers(bo).Select(c => Helpers.No_Nulls(new LT_Customer_View_BO
            {
                _cid = c._cid, _cnm = c._cnm, _cad = c._cad, _lat = c._lat, _lng = c._lng, _lnm = c._lnm,
                _unq_id = c._ref, _ty_nm = c._ctype_nm, _off_nm = c._onm,
            })).ToList();
        }

        IEnumerable<LT_Customer_BO> Company_Customers(LT_Customer_BO bo)
        {
            string cid = string.IsNullOrEmpty(bo._cid) ? "0" : bo._cid;
            return _db.Data.Customers.Where(c => c._cc == bo._cc && (cid == "0" || c._cid == cid)).OrderBy(c => c._cnm);
        }

        // _op: 1 new (the service stamps _vdt), 2 update, 3 delete.
        Result_BO Visit_Save(LT_Visit_BO bo)
        {
            User_Row user = _db.User(bo._uid);
            if (user == null || user._cc != bo._cc) return new Result_BO { _Message = "Unknown user. The visit is not saved." };
            string op = (bo._op ?? "").Trim();
            if (op == "1")
            {
                if (_db.Data.Customers.All(c => !(c._cc == user._cc && c._cid == bo._cid))) return new Result_BO { _Message = "Customer not found." };
                if ((bo._desc ?? "").Trim().Length < 5) return new Result_BO { _Message = "Please enter visit purpose. Length minimum 5 character." };
                LT_Visit_BO row = new LT_Visit_BO { _cc = user._cc, _ref = _db.Next_Ref(), _uid = user._id, _cid = bo._cid, _vdt = Store.Now };
                Fill(row, bo);
                _db.Data.Visits.Add(row);
                Save_Image("Visit_Image", row._ref, bo._img_byte);
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = row._ref, _Message = "Visit is saved with reference " + row._ref + "." };
            }
            LT_Visit_BO old = _db.Data.Visits.FirstOrDefault(v => v._cc == user._cc && v._ref == bo._ref);
            if (old == null) return new Result_BO { _Message = "Visit not found." };
            if (op == "2")
            {
                if ((bo._desc ?? "").Trim().Length < 5) return new Result_BO { _Message = "Please enter visit purpose. Length minimum 5 character." };
                Fill(old, bo);
                Save_Image("Visit_Image", old._ref, bo._img_byte);
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = old._ref, _Message = "Visit " + old._ref + " is updated." };
            }
            if (op == "3")
            {
                _db.Data.Visits.Remove(old);
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = old._ref, _Message = "Visit " + old._ref + " is deleted." };
            }
            return new Result_BO { _Message = "Unknown operation." };
        }

        static void Fill(LT_Visit_BO row, LT_Visit_BO bo)
        {
            row._desc = bo._desc.Trim(); row._fed = bo._fed; row._fol = bo._fol; row._fdt = bo._fol == "1" ? bo._fdt : "";
            row._add = bo._add; row._lat = bo._lat; row._lng = bo._lng; row._dist = bo._dist; row._amt = bo._amt;
        }

        // By the visit date (_frd.._tod), the officer _suid and the officer's department and location ("0" = all),
        // joined with the customer's name, mobile and location.
        List<LT_Visit_BO> Visits(LT_Visit_BO bo)
        {
            List<LT_Visit_BO> list = new List<LT_Visit_BO>();
            foreach (LT_Visit_BO v in _db.Data.Visits.Where(v => v._cc == bo._cc).OrderBy(v => v._vdt))
            {
                string day = v._vdt.Substring(0, 10);
                if (string.CompareOrdinal(day, bo._frd ?? "") < 0 || string.CompareOrdinal(day, bo._tod ?? "") > 0) continue;
                if (!Helpers.Matches(bo._suid, v._uid)) continue;
                User_Row officer = _db.User(v._uid);
                if (!Helpers.Matches(bo._dept, officer?._dept)) continue;
                if (!Helpers.Matches(bo._loc, officer?._loc)) continue;
                LT_Visit_BO row = Copy(v, new LT_Visit_BO());
                LT_Customer_BO c = _db.Data.Customers.FirstOrDefault(x => x._cc == v._cc && x._cid == v._cid);
                if (c != null) { row._cnm = c._cnm; row._cmo = c._cmo; row._lnm = c._lnm; }
                list.Add(Helpers.No_Nulls(row));
            }
            return list;
        }

        Report_BO Visit_Report(LT_Report_BO bo)
        {
            List<string[]> lines = new List<string[]> { new[] { "Date", "Ref", "User", "Name", "Customer", "Purpose", "Feedback", "Address" } };
            foreach (LT_Visit_BO v in Visits(new LT_Visit_BO { _cc = bo._cc, _frd = bo._from_date, _tod = bo._to_date, _suid = bo._sub_user_id, _dept = bo._dept_code, _loc = bo._loc_code }))
                lines.Add(new[] { v._vdt, v._ref, v._uid, _db.User(v._uid)?._fn ?? "", v._cnm, v._desc, v._fed, v._add });
            return Helpers.Report("Visit Report " + bo._from_date + " to " + bo._to_date, lines, bo._report_format);
        }

        // The rows are copied member by member, so a reply never hands out a stored object.
        static T Copy<T>(object from, T to)
        {
            foreach (PropertyInfo p in from.GetType().GetProperties().Where(p => p.CanWrite && typeof(T).GetProperty(p.Name) != null)) p.SetValue(to, p.GetValue(from));
            foreach (FieldInfo f in from.GetType().GetFields().Where(f => typeof(T).GetField(f.Name) != null)) f.SetValue(to, f.GetValue(from));
            return to;
        }
    }
}
