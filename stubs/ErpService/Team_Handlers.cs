// Stands in for the company's LORVARA.svc team endpoints: officers, their own profile, the data permissions
// (departments, locations, colleagues) with the visible-user rule, the user report, notifications and the company record.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BO;

namespace ErpService
{
    class Team_Handlers
    {
        readonly Store _db;

        public Team_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<LT_User_BO, List<LT_User_BO>>("Get_Lt_User_Info", User_Info);
            s.On<LT_User_BO, Result_BO>("Set_Lt_User_Ins_Upd_Del", User_Set);
            s.On<LT_User_Location_BO, List<LT_User_Location_BO>>("Get_Lt_Department_Permission", Dept_Permission);
            s.On<LT_User_Location_BO, Result_BO>("Set_Lt_User_Department_Permission", Dept_Permission_Set);
            s.On<LT_User_Location_BO, List<LT_User_Location_BO>>("Get_Lt_UserLocation_Permission", Location_Permission);
            s.On<LT_User_Location_BO, Result_BO>("Set_Lt_UserLocation_Permission", Location_Permission_Set);
            s.On<LT_User_BO, List<LT_User_Basic_BO>>("Get_Lt_UserPermission_Info", User_Permission);
            s.On<LT_User_Location_BO, Result_BO>("Set_Lt_User_UserWise_Permission", User_Permission_Set);
            s.On<LT_Report_BO, Report_BO>("Report_Get_User_Access_Report", User_Report);
            s.On<LT_Notification_BO, List<LT_Notification_BO>>("Get_Lt_Notification_Info", bo => _db.Data.Notifications.Where(n => n._cc == bo._cc && n._uid == bo._uid).OrderByDescending(n => n._dt).ToList());
            s.On<LT_Company_BO, LT_Company_BO>("Get_LT_Company_Select", bo => _db.Company(bo._c_code) ?? new LT_Company_BO { _c_code = "", _c_name = "", _adress = "", _reg_date = "", _expiry_date = "", _no_of_officer = "" });
        }

        #region Users

        // _op 3: the company's users ("0" department or location means all); _op 5: the one user _id.
        List<LT_User_BO> User_Info(LT_User_BO bo)
        {
            IEnumerable<User_Row> users = _db.Data.Users.Where(u => u._cc == bo._cc);
            if (bo._op == 5) users = users.Where(u => u._id == bo._id);
            else users = users.Where(u => Helpers.Matches(bo._dept, u._dept) && Helpers.Matches(bo._loc, u._loc));
            return users.OrderBy(u => u._id).Select(u => new LT_User_BO
            {
                _id = u._id, _nm = u._nm, _fn = u._fn ?? "", _cc = u._cc, _em = u._em ?? "", _mob = u._mob ?? "", _doj = u._doj ?? "", _st = u._st ?? "",
                _dept = u._dept, _loc = u._loc, _des = u._des, _lc = u._mob ?? "", _pwd = "", _eby = "",
                _dtn = _db.Master_Name(u._cc, "1", u._dept), _ln = _db.Master_Name(u._cc, "2", u._loc), _dgn = _db.Master_Name(u._cc, "3", u._des),
            }).ToList();
        }

        // _op 5: a user changes his own name, e-mail and mobile, and the photo when one is sent.
        Result_BO User_Set(LT_User_BO bo)
        {
            User_Row user = _db.User(bo._id);
            if (user == null || user._cc != bo._cc) return Helpers.Fail("Unknown user. The information is not saved.");
            if (bo._op != 5) return Helpers.Fail("Unknown operation.");
            if (bo._eby != user._id) return Helpers.Fail("Only the user himself can change this information.");
            if (string.IsNullOrWhiteSpace(bo._fn)) return Helpers.Fail("Please enter full name.");
            if (string.IsNullOrWhiteSpace(bo._mob)) return Helpers.Fail("Please enter your mobile number.");
            user._fn = bo._fn.Trim();
            user._em = (bo._em ?? "").Trim();
            user._mob = bo._mob.Trim();
            if (bo._img_byte != null && bo._img_byte.Length > 0) _db.Save_Image("/app/user_image/" + user._id + ".jpg", bo._img_byte);
            _db.Save();
            return new Result_BO { _Result = true, _Ref_No = user._id, _General_No = "", _Message = "Information Saved Successfully." };
        }

        #endregion

        #region Permissions

        List<LT_User_Location_BO> Dept_Permission(LT_User_Location_BO bo)
        {
            return Masters(bo._c_code, "1").Select(d => new LT_User_Location_BO
            {
                _c_code = bo._c_code, _user_id = bo._user_id, _dept_uni_code = d._Code, _dept_name = d._Name, _code = d._Code, _name = d._Name, _uni_id = d._Code, _status = "",
                _has_access = _db.Data.Dept_Grants.Any(g => g._c_code == bo._c_code && g._user_id == bo._user_id && g._dept_uni_code == d._Code),
            }).ToList();
        }

        // A save replaces the grantee's departments with the ticked set (_xml_str column _c).
        Result_BO Dept_Permission_Set(LT_User_Location_BO bo)
        {
            string error = Check_Grant(bo);
            if (error != null) return Helpers.Fail(error);
            _db.Data.Dept_Grants.RemoveAll(g => g._c_code == bo._c_code && g._user_id == bo._user_id);
            foreach (string dept in Xml_Column(bo._xml_str, "_c").Where(c => Masters(bo._c_code, "1").Any(m => m._Code == c)))
                _db.Data.Dept_Grants.Add(new LT_User_Location_BO { _c_code = bo._c_code, _user_id = bo._user_id, _dept_uni_code = dept, _entry_by = bo._entry_by });
            _db.Save();
            return Done("Department permission saved.");
        }

        // The locations of one department, each flagged from the grantee's location grants.
        List<LT_User_Location_BO> Location_Permission(LT_User_Location_BO bo)
        {
            return Masters(bo._c_code, "2").Where(l => Helpers.Matches(bo._dept_uni_code, l._Parent_Code)).Select(l => new LT_User_Location_BO
            {
                _c_code = bo._c_code, _user_id = bo._user_id, _uni_id = l._Code, _code = l._Code, _name = l._Name, _status = "",
                _dept_uni_code = l._Parent_Code ?? "", _dept_name = _db.Master_Name(bo._c_code, "1", l._Parent_Code),
                _has_access = _db.Data.Location_Grants.Any(g => g._c_code == bo._c_code && g._user_id == bo._user_id && g._uni_id == l._Code),
            }).ToList();
        }

        // A save replaces the grantee's locations of that department (_dept_uni_code, "0" all) with the ticked set (column lc).
        Result_BO Location_Permission_Set(LT_User_Location_BO bo)
        {
            string error = Check_Grant(bo);
            if (error != null) return Helpers.Fail(error);
            List<Master_BO> locations = Masters(bo._c_code, "2").Where(l => Helpers.Matches(bo._dept_uni_code, l._Parent_Code)).ToList();
            _db.Data.Location_Grants.RemoveAll(g => g._c_code == bo._c_code && g._user_id == bo._user_id && locations.Any(l => l._Code == g._uni_id));
            foreach (Master_BO l in locations.Where(l => Xml_Column(bo._xml_str, "lc").Contains(l._Code)))
                _db.Data.Location_Grants.Add(new LT_User_Location_BO { _c_code = bo._c_code, _user_id = bo._user_id, _uni_id = l._Code, _dept_uni_code = l._Parent_Code, _entry_by = bo._entry_by });
            _db.Save();
            return Done("Location permission saved.");
        }

        // _op 1: the colleagues of location _loc; _op 2: every colleague; each flagged from the grantee's colleague grants.
        List<LT_User_Basic_BO> User_Permission(LT_User_BO bo)
        {
            string code = bo._op == 2 ? "0" : bo._loc ?? "";
            return _db.Data.Users.Where(u => u._cc == bo._cc && u._id != bo._id && u._st == "A" && Helpers.Matches(code, u._loc)).OrderBy(u => u._id).Select(u => new LT_User_Basic_BO
            {
                _id = u._id, _nm = u._fn ?? "", _lc = u._mob ?? "", _ln = _db.Master_Name(u._cc, "2", u._loc), _dtn = _db.Master_Name(u._cc, "1", u._dept), _dgn = _db.Master_Name(u._cc, "3", u._des),
                _ha = _db.Data.User_Grants.Any(g => g._c_code == bo._cc && g._user_id == bo._id && g._code == code && g._uni_id == u._id),
            }).ToList();
        }

        // A save replaces the grantee's colleagues under _code (a location, "0" for all) with the ticked set (column uc).
        Result_BO User_Permission_Set(LT_User_Location_BO bo)
        {
            string error = Check_Grant(bo);
            if (error != null) return Helpers.Fail(error);
            string code = bo._op == 2 || string.IsNullOrEmpty(bo._code) ? "0" : bo._code;
            _db.Data.User_Grants.RemoveAll(g => g._c_code == bo._c_code && g._user_id == bo._user_id && g._code == code);
            foreach (string id in Xml_Column(bo._xml_str, "uc").Distinct())
            {
                User_Row u = _db.User(id);
                if (u == null || u._cc != bo._c_code || u._id == bo._user_id || !Helpers.Matches(code, u._loc)) continue;
                _db.Data.User_Grants.Add(new LT_User_Location_BO { _c_code = bo._c_code, _user_id = bo._user_id, _code = code, _uni_id = u._id, _entry_by = bo._entry_by });
            }
            _db.Save();
            return Done("User permission saved.");
        }

        // Only the company's administrator grants, and only to a user of the company.
        string Check_Grant(LT_User_Location_BO bo)
        {
            User_Row by = _db.User(bo._entry_by), grantee = _db.User(bo._user_id);
            if (by == null || by._cc != bo._c_code || by._isadmin != "1") return "Only an administrator can change permissions.";
            if (grantee == null || grantee._cc != bo._c_code) return "Unknown user. The permission is not saved.";
            return null;
        }

        #endregion

        #region User report

        // _option 1: each officer's granted departments, locations and colleagues; 2: the officers.
        Report_BO User_Report(LT_Report_BO bo)
        {
            List<User_Row> users = _db.Data.Users.Where(u => u._cc == bo._cc).OrderBy(u => u._id).ToList();
            List<string[]> lines;
            string title;
            if (bo._option == 1)
            {
                title = "User Permission Report";
                lines = new List<string[]> { new[] { "User", "Name", "Permission", "Code", "Granted" } };
                foreach (User_Row u in users)
                {
                    foreach (LT_User_Location_BO g in _db.Data.Dept_Grants.Where(g => g._c_code == u._cc && g._user_id == u._id))
                        lines.Add(new[] { u._id, u._fn, "Department", g._dept_uni_code, _db.Master_Name(u._cc, "1", g._dept_uni_code) });
                    foreach (LT_User_Location_BO g in _db.Data.Location_Grants.Where(g => g._c_code == u._cc && g._user_id == u._id))
                        lines.Add(new[] { u._id, u._fn, "Location", g._uni_id, _db.Master_Name(u._cc, "2", g._uni_id) });
                    foreach (LT_User_Location_BO g in _db.Data.User_Grants.Where(g => g._c_code == u._cc && g._user_id == u._id))
                        lines.Add(new[] { u._id, u._fn, "User", g._uni_id, Name(g._uni_id) });
                }
            }
            else
            {
                title = "User Information Report";
                lines = new List<string[]> { new[] { "User", "Name", "Designation", "Department", "Location", "Mobile", "E-mail", "Status" } };
                foreach (User_Row u in users)
                    lines.Add(new[] { u._id, u._fn, _db.Master_Name(u._cc, "3", u._des), _db.Master_Name(u._cc, "1", u._dept), _db.Master_Name(u._cc, "2", u._loc), u._mob, u._em, u._st });
            }
            return Helpers.Report(title, lines, bo._report_format);
        }

        #endregion

        string Name(string id) { User_Row u = _db.User(id); return u == null ? "" : u._fn ?? ""; }

        List<Master_BO> Masters(string cc, string type) { return _db.Data.Masters.Where(m => m._c_code == cc && m._Unique_ID == type).ToList(); }

        // DataTable XML: <root><a><col>value</col></a>...</root>; an empty table is <root />.
        static List<string> Xml_Column(string xml, string column)
        {
            try { return XElement.Parse(xml ?? "").Elements().Select(a => ((string)a.Element(column) ?? "").Trim()).Where(v => v != "").ToList(); }
            catch (System.Exception) { return new List<string>(); }
        }

        static Result_BO Done(string message) { return new Result_BO { _Result = true, _Ref_No = "", _General_No = "", _Message = message }; }
    }
}
