// Stands in for the company's LORVARA.svc invoice, delivery and collection approval permissions (the users' flags
// that the sign-in reply carries).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BO;

namespace ErpService
{
    class Permission_Handlers
    {
        readonly Store _db;

        public Permission_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            Kind(s, "Invoice", u => u._invoice_permission, (u, v) => u._invoice_permission = v);
            Kind(s, "Delivery", u => u._delivery_permission, (u, v) => u._delivery_permission = v);
            Kind(s, "Collection", u => u._coll_permission, (u, v) => u._coll_permission = v);
        }

        // Get lists the company's users, each flagged with the grant; Set replaces the set with the ticked user ids (column "uc").
        void Kind(Server s, string kind, Func<User_Row, string> get, Action<User_Row, string> set)
        {
            s.On<LT_User_BO, List<LT_User_Basic_BO>>("Get_Permission_" + kind, bo => _db.Users_Of(bo._cc).OrderBy(u => u._id).Select(u => new LT_User_Basic_BO
            {
                _id = u._id, _nm = u._fn ?? "", _lc = u._loc ?? "", _ln = "", _dgn = Name(u._cc, "3", u._des), _dtn = Name(u._cc, "1", u._dept), _ha = get(u) == "1",
            }).ToList());
            s.On<LT_User_Location_BO, Result_BO>("Set_Permission_" + kind, bo =>
            {
                XElement root = null;
                try { root = XElement.Parse(bo._xml_str ?? ""); } catch (Exception) { }
                if (root == null) return new Result_BO { _Ref_No = "", _General_No = "", _Message = "Failure." };
                HashSet<string> ticked = new HashSet<string>(root.Elements().Select(a => ((string)a.Element("uc") ?? "").Trim()));
                foreach (User_Row u in _db.Users_Of(bo._c_code)) set(u, ticked.Contains(u._id) ? "1" : "0");
                _db.Save();
                return new Result_BO { _Result = true, _Ref_No = "", _General_No = "", _Message = kind + " permission saved." };
            });
        }

        string Name(string c_code, string type, string code)
        {
            return _db.Data.Masters.FirstOrDefault(m => m._c_code == c_code && m._Unique_ID == type && m._Code == code)?._Name ?? "";
        }
    }
}
