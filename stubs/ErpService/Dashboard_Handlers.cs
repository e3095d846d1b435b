// Stands in for the company's LORVARA.svc tracking dashboards: one officer's day and the team's counters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BO;

namespace ErpService
{
    class Dashboard_Handlers
    {
        readonly Store _db;

        public Dashboard_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<LT_Dashboard_Single_BO, List<LT_Dashboard_Single_BO>>("Get_Lt_Dashboard_Single_Info", Single);
            s.On<LT_Dashboard_Single_BO, List<LT_Dashboard_All_BO>>("Get_Lt_Dashboard_All_Info", All);
            s.On<LT_Dashboard_Single_BO, List<LT_Dashboard_Detail_BO>>("Get_Lt_Dashboard_All_Detail", Detail);
        }

        /// <summary>What one user did from _frd to _tod, counted from the stored rows.</summary>
        internal class Day
        {
            public User_Row _user;
            public List<Tracking_Handlers.Point> _points;
            public Attendance_Row _in, _out;
            public int _gps_off, _visits, _bills, _travels, _colls, _tours, _mytask_done, _mytask_pending, _asstask_done, _asstask_pending;
            public decimal _bill_amt, _tra_amt, _coll_amt;
        }

        internal Day Of(User_Row u, string fr, string to)
        {
            Func<string, bool> In = d => d != null && d.Length >= 10 && string.CompareOrdinal(d.Substring(0, 10), fr ?? "") >= 0 && string.CompareOrdinal(d.Substring(0, 10), to ?? "") <= 0;
            List<Attendance_Row> punches = _db.Data.Attendances.Where(a => a._user_id == u._id && In(a._date)).OrderBy(a => a._date).ThenBy(a => a._time).ToList();
            List<Bill_Row> bills = _db.Data.Bills.Where(b => b._cc == u._cc && b._uid == u._id && In(b._bdt)).ToList();
            List<Travel_Row> travels = _db.Data.Travels.Where(t => t._cc == u._cc && t._uid == u._id && In(t._dt)).ToList();
            List<Collection_BO> colls = _db.Data.Collections.Where(c => c._c_code == u._cc && c._entry_by == u._id && In(c._date)).ToList();
            List<Task_Row> mine = _db.Data.Tasks.Where(t => t._cc == u._cc && t._sid == u._id && In(t._td)).ToList();
            List<Task_Row> given = _db.Data.Tasks.Where(t => t._cc == u._cc && t._tb == u._id && In(t._td)).ToList();
            return new Day
            {
                _user = u,
                _points = Tracking_Handlers.Points(_db, u._id).Where(p => In(p._at.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))).ToList(),
                _in = punches.FirstOrDefault(a => a._Proc_Option == 1),
                _out = punches.LastOrDefault(a => a._Proc_Option == 2),
                _gps_off = Tracking_Handlers.Service_Off_Of(_db, u._cc, u._id, fr, to).Count,
                _visits = _db.Data.Visits.Count(v => v._cc == u._cc && v._uid == u._id && In(v._vdt)),
                _bills = bills.Count, _bill_amt = bills.Sum(b => Amount(b._bamt)),
                _travels = travels.Count, _tra_amt = travels.Sum(t => Amount(t._amt)),
                _colls = colls.Count, _coll_amt = colls.Sum(c => c._amt),
                _tours = _db.Data.Tours.Count(t => t._cc == u._cc && t._uid == u._id && In(t._tdt)),
                _mytask_done = mine.Count(Bill_Travel_Tour_Task_Handlers.Is_Done), _mytask_pending = mine.Count(t => !Bill_Travel_Tour_Task_Handlers.Is_Done(t)),
                _asstask_done = given.Count(Bill_Travel_Tour_Task_Handlers.Is_Done), _asstask_pending = given.Count(t => !Bill_Travel_Tour_Task_Handlers.Is_Done(t)),
            };
        }

        static decimal Amount(string text)
        {
            decimal amount;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) ? amount : 0;
        }

        static string Text(decimal n) { return n.ToString(CultureInfo.InvariantCulture); }

        // _suid is the officer, _frd.._tod the days; _uid the caller, of the same company.
        List<LT_Dashboard_Single_BO> Single(LT_Dashboard_Single_BO bo)
        {
            User_Row me = _db.User(bo._uid), u = _db.User(bo._suid);
            if (me == null || u == null || me._cc != bo._cc || u._cc != bo._cc) return new List<LT_Dashboard_Single_BO>();
            Day d = Of(u, bo._frd, bo._tod);
            Tracking_Handlers.Point last = d._points.LastOrDefault();
            return new List<LT_Dashboard_Single_BO> { new LT_Dashboard_Single_BO
            {
                _cc = u._cc, _frd = bo._frd ?? "", _tod = bo._tod ?? "", _dept = u._dept ?? "", _loc = u._loc ?? "", _suid = u._id, _uid = me._id, _eby = "", _op = bo._op ?? "", _op1 = "", _op2 = "",
                _title = u._fn ?? "",
                _last_add = last == null ? "" : last._add ?? "", _last_time = last == null ? "" : Tracking_Handlers.Time(last._at),
                _lat_loc = last == null ? "" : last._lat, _lng_loc = last == null ? "" : last._lng,
                _gps_off = d._gps_off.ToString(), _total_loc = d._points.Count.ToString(),
                _att_in_time = d._in == null ? "" : Helpers.Time(d._in._time), _att_in_add = d._in == null ? "" : d._in._address,
                _lat_in = d._in == null ? "" : d._in._latitude, _lng_in = d._in == null ? "" : d._in._longitude,
                _att_out_time = d._out == null ? "" : Helpers.Time(d._out._time), _att_out_add = d._out == null ? "" : d._out._address,
                _lat_out = d._out == null ? "" : d._out._latitude, _lng_out = d._out == null ? "" : d._out._longitude,
                _no_of_visit = d._visits.ToString(), _coll_amt = Text(d._coll_amt),
                _no_of_bill = d._bills.ToString(), _bill_amt = Text(d._bill_amt),
                _no_of_tra = d._travels.ToString(), _tra_amt = Text(d._tra_amt),
                _mytask_done = d._mytask_done.ToString(), _mytask_pending = d._mytask_pending.ToString(),
                _asstask_done = d._asstask_done.ToString(), _asstask_pending = d._asstask_pending.ToString(),
            } };
        }

        List<Day> Team(LT_Dashboard_Single_BO bo)
        {
            User_Row me = _db.User(bo._uid);
            if (me == null || me._cc != bo._cc) return new List<Day>();
            return Tracking_Handlers.Visible(_db, me, bo._dept, bo._loc, bo._suid).Select(u => Of(u, bo._frd, bo._tod)).ToList();
        }

        // The users behind each tile (MyEnum.Dashboard codes). No office start time is stored, so no check-in
        // counts as late (2, 3) and the task tiles are left to the single dashboard.
        static bool On_Tile(Day d, string code)
        {
            switch (code)
            {
                case "1": return true;
                case "4": return d._points.Count == 0;
                case "5": return d._in != null;
                case "6": return d._in == null;
                case "7": return d._out != null;
                case "8": return d._out == null;
                case "9": case "11": return d._visits > 0;
                case "10": return d._visits == 0;
                case "12": return d._colls > 0;
                case "13": return d._bills > 0;
                case "14": return d._travels > 0;
                case "18": return d._tours > 0;
                default: return false;
            }
        }

        List<LT_Dashboard_All_BO> All(LT_Dashboard_Single_BO bo)
        {
            List<Day> team = Team(bo);
            Func<string, string> n = code => team.Count(d => On_Tile(d, code)).ToString();
            return new List<LT_Dashboard_All_BO> { new LT_Dashboard_All_BO
            {
                _cc = bo._cc ?? "", _frd = bo._frd ?? "", _tod = bo._tod ?? "", _dept = bo._dept ?? "", _loc = bo._loc ?? "", _suid = bo._suid ?? "", _uid = bo._uid ?? "", _eby = "", _op = bo._op ?? "", _op1 = "", _op2 = "",
                _active = n("1"), _delay_below = "0", _delay_over = "0", _not_found_today = n("4"),
                _in_done = n("5"), _in_pending = n("6"), _out_done = n("7"), _out_pending = n("8"),
                _visit_done_emp = n("9"), _visit_not_done_emp = n("10"), _visit_number = team.Sum(d => d._visits).ToString(),
                _coll_num = team.Sum(d => d._colls).ToString(), _coll_amt = Text(team.Sum(d => d._coll_amt)),
                _no_of_bill = team.Sum(d => d._bills).ToString(), _bill_amt = Text(team.Sum(d => d._bill_amt)),
                _no_of_tra = team.Sum(d => d._travels).ToString(), _tra_amt = Text(team.Sum(d => d._tra_amt)),
                _tour = team.Sum(d => d._tours).ToString(),
                _mytask_done = team.Sum(d => d._mytask_done).ToString(), _mytask_pending = team.Sum(d => d._mytask_pending).ToString(),
                _asstask_done = team.Sum(d => d._asstask_done).ToString(), _asstask_pending = team.Sum(d => d._asstask_pending).ToString(),
            } };
        }

        // _op is the tile code; each officer with his last point of the range.
        List<LT_Dashboard_Detail_BO> Detail(LT_Dashboard_Single_BO bo)
        {
            return Team(bo).Where(d => On_Tile(d, bo._op)).Select(d =>
            {
                Tracking_Handlers.Point last = d._points.LastOrDefault();
                User_Row u = d._user;
                return new LT_Dashboard_Detail_BO
                {
                    _id = u._id, _nm = u._fn ?? "", _dp = _db.Master_Name(u._cc, "1", u._dept), _dg = _db.Master_Name(u._cc, "3", u._des), _lo = _db.Master_Name(u._cc, "2", u._loc),
                    _mo = u._mob ?? "", _ad = last == null ? "" : last._add ?? "", _tm = last == null ? "" : Tracking_Handlers.Time(last._at), _ha = false,
                };
            }).ToList();
        }
    }
}
