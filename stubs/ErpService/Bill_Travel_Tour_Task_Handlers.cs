// Stands in for the company's LORVARA.svc bill, travel claim, tour plan and task endpoints and their reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BO;

namespace ErpService
{
    class Bill_Travel_Tour_Task_Handlers
    {
        readonly Store _db;

        public Bill_Travel_Tour_Task_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<LT_Bill_BO, Result_BO>("Set_LT_Bill_Ins_Upd_Del", Bill_Set);
            s.On<LT_Bill_BO, List<LT_Bill_BO>>("Get_Lt_Bill_Info", Bill_List);
            s.On<LT_Report_BO, Report_BO>("Get_Lt_Bill_Report", Bill_Report);
            s.On<LT_Travelling_BO, Result_BO>("Set_LT_Travelling_Ins_Upd_Del", Travel_Set);
            s.On<LT_Report_BO, List<LT_Travelling_BO>>("Get_Lt_User_Travelling_Info", bo => Travels(bo).Select(Travel_Bo).ToList());
            s.On<LT_Report_BO, Report_BO>("Get_Lt_Travelling_Report", Travel_Report);
            s.On<LT_Tour_BO, Result_BO>("Set_LT_Tour_Ins_Upd_Del", Tour_Set);
            s.On<LT_Tour_BO, List<LT_Tour_BO>>("Get_Lt_Tour_Info", bo => Tours(bo._cc, bo._frd, bo._tod, bo._suid).Select(Tour_Bo).ToList());
            s.On<LT_Report_BO, Report_BO>("Get_Lt_Tour_Report", Tour_Report);
            s.On<LT_User_Location_BO, List<LT_User_Basic_BO>>("Get_LT_User_Info_List_BasedOnAccess", Officers);
            s.On<LT_Task_BO, Result_BO>("Set_LT_Task_Assign_Ins_Upd_Del", Task_Assign);
            s.On<LT_Report_BO, List<LT_Task_BO>>("Get_Lt_Task_Assigned_Info", Task_List);
            s.On<LT_Task_BO, Result_BO>("Set_LT_Task_Feedback_Ins_Upd_Del", Task_Feedback);
            s.On<LT_Report_BO, List<LT_Task_Feedback_BO>>("Get_Lt_Task_Feedback_Info", Task_Status);
            s.On<LT_Report_BO, Report_BO>("Get_Lt_Task_Report", Task_Report);
        }

        #region Bill

        // _op 1 sends a new bill, 2 changes the bill _ref names, 3 deletes it; only the bill's own user may.
        Result_BO Bill_Set(LT_Bill_BO bo)
        {
            User_Row user = _db.User(bo._uid);
            if (user == null || user._cc != bo._cc) return Helpers.Fail("Unknown user. The bill is not saved.");
            string op = (bo._op ?? "").Trim();
            Bill_Row row = null;
            if (op == "2" || op == "3")
            {
                row = _db.Data.Bills.FirstOrDefault(b => b._ref == bo._ref && b._uid == user._id);
                if (row == null) return Helpers.Fail("No bill found with reference " + bo._ref + ".");
            }
            if (op == "3")
            {
                _db.Data.Bills.Remove(row);
                _db.Save();
                return Done(row._ref, "Bill " + row._ref + " deleted.");
            }
            if (op != "1" && op != "2") return Helpers.Fail("Unknown operation.");

            decimal amount;
            if (!Amount(bo._bamt, out amount)) return Helpers.Fail("Please enter a bill amount above zero.");
            string date;
            if (!Date(bo._bdt, out date)) return Helpers.Fail("Please enter a valid date.");
            if (_db.Master_Name(user._cc, "6", bo._btpc) == "") return Helpers.Fail("Please choose a bill type.");

            if (row == null)
            {
                row = new Bill_Row { _ref = _db.Next_Ref(), _cc = user._cc, _uid = user._id };
                _db.Data.Bills.Add(row);
            }
            row._bdt = date;
            row._btpc = bo._btpc;
            row._bamt = amount.ToString(CultureInfo.InvariantCulture);
            row._bdesc = bo._bdesc ?? "";
            row._eby = user._id;
            row._server_time = Store.Now;
            if (bo._img_byte != null && bo._img_byte.Length > 0) _db.Save_Image("/roof/bill_image/" + row._ref + ".jpg", bo._img_byte);
            _db.Save();
            return Done(row._ref, "Bill " + row._ref + " saved: " + row._bamt + " on " + date + ".");
        }

        List<Bill_Row> Bills(string cc, string fr, string to, string suid)
        {
            return _db.Data.Bills.Where(b => b._cc == cc && Helpers.Matches(suid, b._uid) && In(b._bdt, fr, to))
                .OrderBy(b => b._bdt).ThenBy(b => int.Parse(b._ref, CultureInfo.InvariantCulture)).ToList();
        }

        List<LT_Bill_BO> Bill_List(LT_Bill_BO bo)
        {
            return Bills(bo._cc, bo._frd, bo._tod, bo._suid).Select(b => new LT_Bill_BO
            {
                _cc = b._cc, _ref = b._ref, _bdt = b._bdt, _btpc = b._btpc, _btpn = _db.Master_Name(b._cc, "6", b._btpc), _bdesc = b._bdesc,
                _bamt = b._bamt, _fed = "", _frd = bo._frd ?? "", _tod = bo._tod ?? "", _dept = "0", _loc = "0", _suid = b._uid,
                _uid = b._uid, _eby = b._eby, _op = "", _img_byte = new byte[0],
            }).ToList();
        }

        Report_BO Bill_Report(LT_Report_BO bo)
        {
            List<Bill_Row> rows = Bills(bo._cc, bo._from_date, bo._to_date, bo._sub_user_id);
            List<string[]> lines = new List<string[]> { new[] { "Date", "Ref", "User", "Name", "Type", "Amount", "Description" } };
            foreach (Bill_Row b in rows) lines.Add(new[] { b._bdt, b._ref, b._uid, Name(b._uid), _db.Master_Name(b._cc, "6", b._btpc), b._bamt, b._bdesc });
            lines.Add(new[] { "Total", "", "", "", "", Sum(rows.Select(b => b._bamt)), "" });
            return Helpers.Report("Bill Report " + bo._from_date + " to " + bo._to_date, lines, bo._report_format);
        }

        #endregion

        #region Travel

        // The claim has no company field: the company is the user's. _uni_id names the claim to change or delete.
        Result_BO Travel_Set(LT_Travelling_BO bo)
        {
            User_Row user = _db.User(bo._uid);
            if (user == null) return Helpers.Fail("Unknown user. The travelling is not saved.");
            string op = (bo._op ?? "").Trim();
            Travel_Row row = null;
            if (op == "2" || op == "3")
            {
                row = _db.Data.Travels.FirstOrDefault(t => t._uni_id == bo._uni_id && t._uid == user._id);
                if (row == null) return Helpers.Fail("No travelling found with reference " + bo._uni_id + ".");
            }
            if (op == "3")
            {
                _db.Data.Travels.Remove(row);
                _db.Save();
                return Done(row._uni_id, "Travelling " + row._uni_id + " deleted.");
            }
            if (op != "1" && op != "2") return Helpers.Fail("Unknown operation.");

            decimal amount;
            if (!Amount(bo._amt, out amount)) return Helpers.Fail("Please enter a travelling amount above zero.");
            string date;
            if (!Date(bo._dt, out date)) return Helpers.Fail("Please enter a valid date.");

            if (row == null)
            {
                row = new Travel_Row { _uni_id = _db.Next_Ref(), _cc = user._cc, _uid = user._id };
                _db.Data.Travels.Add(row);
            }
            row._dt = date;
            row._add = bo._add ?? "";
            row._pur = bo._pur ?? "";
            row._tns = bo._tns ?? "";
            row._amt = amount.ToString(CultureInfo.InvariantCulture);
            row._mob = bo._mob ?? "";
            row._email = bo._email ?? "";
            row._eby = user._id;
            row._server_time = Store.Now;
            _db.Save();
            return Done(row._uni_id, "Travelling " + row._uni_id + " saved: " + row._amt + " on " + date + ".");
        }

        List<Travel_Row> Travels(LT_Report_BO bo)
        {
            return _db.Data.Travels.Where(t => t._cc == bo._cc && Helpers.Matches(bo._sub_user_id, t._uid) && In(t._dt, bo._from_date, bo._to_date))
                .OrderBy(t => t._dt).ThenBy(t => int.Parse(t._uni_id, CultureInfo.InvariantCulture)).ToList();
        }

        static LT_Travelling_BO Travel_Bo(Travel_Row t)
        {
            return new LT_Travelling_BO { _uid = t._uid, _uni_id = t._uni_id, _dt = t._dt, _add = t._add, _pur = t._pur, _tns = t._tns, _amt = t._amt, _mob = t._mob, _email = t._email, _eby = t._eby, _op = "" };
        }

        Report_BO Travel_Report(LT_Report_BO bo)
        {
            List<Travel_Row> rows = Travels(bo);
            List<string[]> lines = new List<string[]> { new[] { "Date", "Ref", "User", "Name", "Address", "Purpose", "Transport", "Amount" } };
            foreach (Travel_Row t in rows) lines.Add(new[] { t._dt, t._uni_id, t._uid, Name(t._uid), t._add, t._pur, t._tns, t._amt });
            lines.Add(new[] { "Total", "", "", "", "", "", "", Sum(rows.Select(t => t._amt)) });
            return Helpers.Report("Travelling Report " + bo._from_date + " to " + bo._to_date, lines, bo._report_format);
        }

        #endregion

        #region Tour

        // _op 1 saves a new plan, 2 changes the plan _ref names, 3 deletes it.
        Result_BO Tour_Set(LT_Tour_BO bo)
        {
            User_Row user = _db.User(bo._uid);
            if (user == null || user._cc != bo._cc) return Helpers.Fail("Unknown user. The tour plan is not saved.");
            string op = (bo._op ?? "").Trim();
            Tour_Row row = null;
            if (op == "2" || op == "3")
            {
                row = _db.Data.Tours.FirstOrDefault(t => t._ref == bo._ref && t._uid == user._id);
                if (row == null) return Helpers.Fail("No tour plan found with reference " + bo._ref + ".");
            }
            if (op == "3")
            {
                _db.Data.Tours.Remove(row);
                _db.Save();
                return Done(row._ref, "Tour plan " + row._ref + " deleted.");
            }
            if (op != "1" && op != "2") return Helpers.Fail("Unknown operation.");

            string date;
            if (!Date(bo._tdt, out date)) return Helpers.Fail("Please enter a valid date.");
            if (string.IsNullOrWhiteSpace(bo._tloc)) return Helpers.Fail("Please enter the tour place.");

            if (row == null)
            {
                row = new Tour_Row { _ref = _db.Next_Ref(), _cc = user._cc, _uid = user._id };
                _db.Data.Tours.Add(row);
            }
            row._tdt = date;
            row._tloc = bo._tloc.Trim();
            row._desc = bo._desc ?? "";
            row._fed = bo._fed ?? "";
            row._eby = user._id;
            row._server_time = Store.Now;
            _db.Save();
            return Done(row._ref, "Tour plan " + row._ref + " saved for " + date + ".");
        }

        List<Tour_Row> Tours(string cc, string fr, string to, string suid)
        {
            return _db.Data.Tours.Where(t => t._cc == cc && Helpers.Matches(suid, t._uid) && In(t._tdt, fr, to))
                .OrderBy(t => t._tdt).ThenBy(t => int.Parse(t._ref, CultureInfo.InvariantCulture)).ToList();
        }

        static LT_Tour_BO Tour_Bo(Tour_Row t)
        {
            return new LT_Tour_BO { _cc = t._cc, _ref = t._ref, _tdt = t._tdt, _tloc = t._tloc, _desc = t._desc, _fed = t._fed, _frd = "", _tod = "", _dept = "0", _loc = "0", _suid = t._uid, _uid = t._uid, _eby = t._eby, _op = "" };
        }

        Report_BO Tour_Report(LT_Report_BO bo)
        {
            List<string[]> lines = new List<string[]> { new[] { "Date", "Ref", "User", "Name", "Place", "Description" } };
            foreach (Tour_Row t in Tours(bo._cc, bo._from_date, bo._to_date, bo._sub_user_id)) lines.Add(new[] { t._tdt, t._ref, t._uid, Name(t._uid), t._tloc, t._desc });
            return Helpers.Report("Tour Report " + bo._from_date + " to " + bo._to_date, lines, bo._report_format);
        }

        #endregion

        #region Task

        // The officers the user may see (Store.Visible_Users), none ticked.
        List<LT_User_Basic_BO> Officers(LT_User_Location_BO bo)
        {
            User_Row viewer = _db.User(bo._user_id);
            if (viewer == null || viewer._cc != bo._c_code) return new List<LT_User_Basic_BO>();
            return _db.Visible_Users(viewer).Select(u => new LT_User_Basic_BO
            {
                _id = u._id, _nm = u._fn ?? "", _lc = u._mob ?? "", _ln = _db.Master_Name(u._cc, "2", u._loc), _dtn = _db.Master_Name(u._cc, "1", u._dept), _dgn = _db.Master_Name(u._cc, "3", u._des), _ha = false,
            }).ToList();
        }

        // _op 1 assigns the task to the officers in _xml (<root><a><uc>id</uc></a>...</root>), one row each under one
        // reference; _op 3 deletes the task _rfn names.
        Result_BO Task_Assign(LT_Task_BO bo)
        {
            User_Row user = _db.User(bo._tb);
            if (user == null || user._cc != bo._cc) return Helpers.Fail("Unknown user. The task is not saved.");
            string op = (bo._op ?? "").Trim();
            if (op == "3")
            {
                int n = _db.Data.Tasks.RemoveAll(t => t._rfn == bo._rfn && t._tb == user._id);
                if (n == 0) return Helpers.Fail("No task found with reference " + bo._rfn + ".");
                _db.Save();
                return Done(bo._rfn, "Task " + bo._rfn + " deleted.");
            }
            if (op != "1") return Helpers.Fail("Unknown operation.");
            string date;
            if (!Date(bo._td, out date)) return Helpers.Fail("Please enter a valid date.");
            if (string.IsNullOrWhiteSpace(bo._tm)) return Helpers.Fail("Please enter the task.");
            List<string> officers;
            try { officers = XElement.Parse(bo._xml ?? "").Elements("a").Select(a => ((string)a.Element("uc") ?? "").Trim()).Where(id => id != "").Distinct().ToList(); }
            catch (Exception) { officers = new List<string>(); }
            if (officers.Count == 0) return Helpers.Fail("Please add at least one officer.");
            List<User_Row> staff = officers.Select(id => _db.User(id)).ToList();
            if (staff.Any(u => u == null || u._cc != user._cc)) return Helpers.Fail("Unknown officer. The task is not saved.");

            string rfn = _db.Next_Ref();
            foreach (User_Row u in staff)
                _db.Data.Tasks.Add(new Task_Row { _rfn = rfn, _tb = user._id, _id = user._id, _sid = u._id, _td = date, _tm = bo._tm.Trim(), _fm = "", _fd = "", _cc = user._cc, _xml = "", _op = "" });
            _db.Save();
            return Done(rfn, "Task " + rfn + " assigned to " + staff.Count + " officer(s).");
        }

        /// <summary>A task is done for an officer once he gave feedback.</summary>
        internal static bool Is_Done(Task_Row t) { return !string.IsNullOrWhiteSpace(t._fm); }

        // _option 2: the tasks assigned to _sub_user_id, _xml "1" when he gave feedback, else "0".
        // _option 1: the tasks _user_id assigned, one row per task, _xml the number of officers.
        List<LT_Task_BO> Task_List(LT_Report_BO bo)
        {
            IEnumerable<Task_Row> rows = _db.Data.Tasks.Where(t => t._cc == bo._cc && In(t._td, bo._from_date, bo._to_date));
            if (bo._option == 2)
                return rows.Where(t => t._sid == bo._sub_user_id).OrderBy(t => t._td).ThenBy(t => int.Parse(t._rfn, CultureInfo.InvariantCulture))
                    .Select(t => Task_Bo(t, Is_Done(t) ? "1" : "0")).ToList();
            return rows.Where(t => t._tb == bo._user_id).GroupBy(t => t._rfn).OrderBy(g => g.First()._td).ThenBy(g => int.Parse(g.Key, CultureInfo.InvariantCulture))
                .Select(g => Task_Bo(g.First(), g.Count().ToString(CultureInfo.InvariantCulture))).ToList();
        }

        LT_Task_BO Task_Bo(Task_Row t, string xml)
        {
            User_Row s = _db.User(t._sid);
            return new LT_Task_BO
            {
                _tb = t._tb, _id = t._tb, _sid = t._sid, _rfn = t._rfn, _td = t._td, _tm = t._tm, _fm = t._fm, _fd = t._fd, _cc = t._cc, _xml = xml, _op = "",
                _ha = Is_Done(t), _snm = s == null ? "" : s._fn ?? "", _sdg = s == null ? "" : _db.Master_Name(s._cc, "3", s._des),
                _sde = s == null ? "" : _db.Master_Name(s._cc, "1", s._dept), _slo = s == null ? "" : _db.Master_Name(s._cc, "2", s._loc),
            };
        }

        // The officer (_sid) answers the task _rfn; a later feedback replaces the earlier one.
        Result_BO Task_Feedback(LT_Task_BO bo)
        {
            Task_Row row = _db.Data.Tasks.FirstOrDefault(t => t._rfn == bo._rfn && t._sid == bo._sid && t._cc == bo._cc);
            if (row == null) return Helpers.Fail("No task " + bo._rfn + " is assigned to you.");
            if (string.IsNullOrWhiteSpace(bo._fm)) return Helpers.Fail("Please enter feedback.");
            row._fm = bo._fm.Trim();
            row._fd = Store.Now;
            _db.Save();
            return Done(row._rfn, "Feedback on task " + row._rfn + " saved.");
        }

        // Each officer of the task _ref_no with his feedback ("" while pending).
        List<LT_Task_Feedback_BO> Task_Status(LT_Report_BO bo)
        {
            return _db.Data.Tasks.Where(t => t._cc == bo._cc && t._rfn == bo._ref_no).OrderBy(t => t._sid).Select(t =>
            {
                User_Row s = _db.User(t._sid);
                return new LT_Task_Feedback_BO
                {
                    _sid = t._sid, _fm = t._fm, _fd = t._fd, _nm = s._fn ?? "", _ln = _db.Master_Name(s._cc, "2", s._loc),
                    _dtn = _db.Master_Name(s._cc, "1", s._dept), _dgn = _db.Master_Name(s._cc, "3", s._des), _mob = s._mob ?? "",
                };
            }).ToList();
        }

        Report_BO Task_Report(LT_Report_BO bo)
        {
            List<string[]> lines = new List<string[]> { new[] { "Date", "Ref", "Task", "Assigned By", "Officer", "Name", "Status", "Feedback", "Feedback Date" } };
            foreach (Task_Row t in _db.Data.Tasks.Where(t => t._cc == bo._cc && Helpers.Matches(bo._sub_user_id, t._sid) && In(t._td, bo._from_date, bo._to_date))
                .OrderBy(t => t._td).ThenBy(t => int.Parse(t._rfn, CultureInfo.InvariantCulture)).ThenBy(t => t._sid))
                lines.Add(new[] { t._td, t._rfn, t._tm, t._tb, t._sid, Name(t._sid), Is_Done(t) ? "Done" : "Pending", t._fm, t._fd });
            return Helpers.Report("Task Report " + bo._from_date + " to " + bo._to_date, lines, bo._report_format);
        }

        #endregion

        #region Shared

        static bool In(string date, string fr, string to)
        {
            return string.CompareOrdinal(date, fr ?? "") >= 0 && string.CompareOrdinal(date, to ?? "") <= 0;
        }

        static bool Amount(string text, out decimal amount)
        {
            return decimal.TryParse((text ?? "").Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out amount) && amount > 0;
        }

        static bool Date(string text, out string date)
        {
            DateTime d;
            bool ok = DateTime.TryParseExact((text ?? "").Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
            date = ok ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";
            return ok;
        }

        static string Sum(IEnumerable<string> amounts)
        {
            return amounts.Sum(a => decimal.Parse(a, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
        }

        string Name(string user_id)
        {
            User_Row u = _db.User(user_id);
            return u == null ? "" : u._fn ?? "";
        }

        static Result_BO Done(string reference, string message) { return new Result_BO { _Result = true, _General_No = "", _Ref_No = reference, _Message = message }; }

        #endregion
    }
}
