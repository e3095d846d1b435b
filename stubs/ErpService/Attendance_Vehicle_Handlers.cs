// Stands in for the company's LORVARA.svc attendance and vehicle meter endpoints and their reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BO;

namespace ErpService
{
    /// <summary>
    /// Serves attendance punches and vehicle meter readings from the Store: Register binds each
    /// operation name to a handler, the write handlers check the request, add, change or remove
    /// rows in _db.Data, save any photo and call _db.Save, and they return refusals through
    /// Helpers.Fail. The attendance list and report share Days, which keeps the users
    /// Helpers.Matches selects by sub-user, department and location, groups their punches by date
    /// and user, and pairs each day's earliest check-in with its latest check-out, while the meter
    /// list and vehicle report share Merged, which pairs each day's start and end reading with
    /// their difference. Date ranges compare yyyy-MM-dd strings ordinally, so both bounds are
    /// inclusive.
    /// </summary>
    class Attendance_Vehicle_Handlers
    {
        readonly Store _db;

        public Attendance_Vehicle_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<LT_Location_BO, Result_BO>("Set_LT_User_Attendance_Ins_Upd_Del", Attendance_Punch);
            s.On<LT_Report_BO, List<LT_User_Attendance_BO>>("Get_Lt_User_Attendance_Info", Attendance_Days);
            s.On<LT_Report_BO, Report_BO>("Report_Get_User_Attendance_Report", Attendance_Report);
            s.On<LT_Vehicle_BO, Result_BO>("Set_LT_Vehicle_Meter_Reading", Meter_Reading);
            s.On<LT_Vehicle_BO, List<LT_Vehicle_BO>>("Get_LT_Vehicle_Meter_Reading", Meter_Days);
            s.On<LT_Report_BO, Report_BO>("Get_Lt_Vehicle_Report", Vehicle_Report);
        }

        #region Attendance

        // _Proc_Option 1 is a check-in, 2 a check-out; the company is the user's. The punch time is the
        // device's (_loc_datetime, "yyyy-MM-dd hh:mm:ss tt"), else the server's.
        Result_BO Attendance_Punch(LT_Location_BO bo)
        {
            User_Row user = _db.User(bo._user_id);
            if (user == null) return Helpers.Fail("Unknown user. The attendance is not saved.");
            if (bo._Proc_Option != 1 && bo._Proc_Option != 2) return Helpers.Fail("Unknown attendance option. Please check in or check out.");
            if (string.IsNullOrEmpty(bo._latitude) || string.IsNullOrEmpty(bo._longitude)) return Helpers.Fail("No GPS location was sent. Please try again.");
            bool has_photo = bo._img_byte != null && bo._img_byte.Length > 0;
            if (!has_photo && Setup(user._cc, "3") == "1") return Helpers.Fail("A photo is required for attendance. Please take a photo and send again.");

            DateTime at;
            if (!DateTime.TryParseExact(bo._loc_datetime ?? "", "yyyy-MM-dd hh:mm:ss tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out at)) at = DateTime.Now;
            string lat = bo._latitude.Trim().Replace(',', '.'), lng = bo._longitude.Trim().Replace(',', '.');
            Attendance_Row row = new Attendance_Row
            {
                _ref = _db.Next_Ref(), _cc = user._cc, _user_id = user._id, _Proc_Option = bo._Proc_Option, _data_mode = bo._data_mode,
                _latitude = lat, _longitude = lng, _country = bo._country, _division = bo._division, _district = bo._district,
                _thana = bo._thana, _area = bo._area, _sub_area = bo._sub_area, _postal_code = bo._postal_code, _remark = bo._remark,
                _battery_per = bo._battery_per, _speed = bo._speed, _loc_datetime = bo._loc_datetime,
                _date = at.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), _time = at.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                _address = Address(bo, lat, lng), _server_time = Store.Now,
            };
            _db.Data.Attendances.Add(row);
            if (has_photo) _db.Save_Image("/roof/Attendance_Image/" + row._ref + ".jpg", bo._img_byte);
            _db.Save();
            string what = row._Proc_Option == 1 ? "Check in" : "Check out";
            return new Result_BO { _Result = true, _General_No = "", _Ref_No = row._ref, _Message = what + " saved at " + at.ToString("hh:mm tt", CultureInfo.InvariantCulture) + "." };
        }

        // The address the device found (_remark, or its parts); without one, the coordinates.
        internal static string Address(LT_Location_BO bo, string lat, string lng)
        {
            if (!string.IsNullOrWhiteSpace(bo._remark)) return bo._remark.Trim();
            string parts = string.Join(", ", new[] { bo._sub_area, bo._area, bo._thana, bo._district, bo._division, bo._country }.Where(p => !string.IsNullOrWhiteSpace(p)));
            return parts != "" ? parts : lat + ", " + lng;
        }

        List<LT_User_Attendance_BO> Attendance_Days(LT_Report_BO bo) { return Days(bo); }

        /// <summary>One row per user and day with a punch in the range: the first check-in and the last check-out,
        /// the time between them, their addresses and references ("" when that punch is missing).</summary>
        internal List<LT_User_Attendance_BO> Days(LT_Report_BO bo)
        {
            string fr = bo._from_date ?? "", to = bo._to_date ?? "";
            Dictionary<string, User_Row> users = _db.Data.Users.Where(u => u._cc == bo._cc && Helpers.Matches(bo._sub_user_id, u._id)
                && Helpers.Matches(bo._dept_code, u._dept) && Helpers.Matches(bo._loc_code, u._loc)).ToDictionary(u => u._id);
            List<LT_User_Attendance_BO> rows = new List<LT_User_Attendance_BO>();
            foreach (var day in _db.Data.Attendances.Where(a => a._cc == bo._cc && users.ContainsKey(a._user_id)
                && string.CompareOrdinal(a._date, fr) >= 0 && string.CompareOrdinal(a._date, to) <= 0)
                .GroupBy(a => new { a._date, a._user_id }).OrderBy(g => g.Key._date).ThenBy(g => g.Key._user_id))
            {
                Attendance_Row i = day.Where(a => a._Proc_Option == 1).OrderBy(a => a._time).FirstOrDefault();
                Attendance_Row o = day.Where(a => a._Proc_Option == 2).OrderBy(a => a._time).LastOrDefault();
                User_Row user = users[day.Key._user_id];
                DateTime date = DateTime.ParseExact(day.Key._date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                string dur = "";
                if (i != null && o != null)
                {
                    TimeSpan span = TimeSpan.Parse(o._time, CultureInfo.InvariantCulture) - TimeSpan.Parse(i._time, CultureInfo.InvariantCulture);
                    dur = span < TimeSpan.Zero ? "" : ((int)span.TotalHours).ToString(CultureInfo.InvariantCulture) + ":" + span.Minutes.ToString("00", CultureInfo.InvariantCulture) + " hrs";
                }
                rows.Add(new LT_User_Attendance_BO
                {
                    _dt = day.Key._date, _dnm = date.DayOfWeek.ToString(), _uid = user._id, _nm = user._fn ?? "",
                    _dg = _db.Master_Name(user._cc, "3", user._des), _dp = _db.Master_Name(user._cc, "1", user._dept), _ln = _db.Master_Name(user._cc, "2", user._loc),
                    _i = i == null ? "" : Helpers.Time(i._time), _o = o == null ? "" : Helpers.Time(o._time), _dur = dur,
                    _ia = i == null ? "" : i._address, _oa = o == null ? "" : o._address,
                    _ref_in = i == null ? "" : i._ref, _ref_out = o == null ? "" : o._ref,
                });
            }
            return rows;
        }

        Report_BO Attendance_Report(LT_Report_BO bo)
        {
            List<string[]> lines = new List<string[]> { new[] { "Date", "Day", "User", "Name", "In", "Out", "Duration", "In Address", "Out Address" } };
            foreach (LT_User_Attendance_BO r in Days(bo)) lines.Add(new[] { r._dt, r._dnm, r._uid, r._nm, r._i, r._o, r._dur, r._ia, r._oa });
            return Helpers.Report("Attendance Report " + bo._from_date + " to " + bo._to_date, lines, bo._report_format);
        }

        #endregion

        #region Vehicle

        // _op 1 sends a new reading, 2 changes the reading _ref names, 3 deletes it. _type "2" is the end reading.
        Result_BO Meter_Reading(LT_Vehicle_BO bo)
        {
            User_Row user = _db.User(bo._uid);
            if (user == null || user._cc != bo._cc) return Helpers.Fail("Unknown user. The meter reading is not saved.");
            string op = (bo._op ?? "").Trim();
            Vehicle_Reading_Row row = null;
            if (op == "2" || op == "3")
            {
                row = _db.Data.Vehicle_Readings.FirstOrDefault(v => v._ref == bo._ref && v._uid == user._id);
                if (row == null) return Helpers.Fail("No meter reading found with reference " + bo._ref + ".");
            }
            if (op == "3")
            {
                _db.Data.Vehicle_Readings.Remove(row);
                _db.Save();
                return new Result_BO { _Result = true, _General_No = "", _Ref_No = row._ref, _Message = "Meter reading deleted." };
            }
            if (op != "1" && op != "2") return Helpers.Fail("Unknown operation.");

            decimal reading;
            if (!decimal.TryParse((bo._bst ?? "").Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out reading) || reading <= 0)
                return Helpers.Fail("Please enter a meter reading above zero.");
            DateTime date;
            if (!DateTime.TryParseExact(bo._bdt ?? "", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return Helpers.Fail("Please enter a valid date.");
            string type = row != null ? row._type : (bo._type == "2" ? "2" : "1");
            string name = type == "2" ? "End" : "Start";
            string bdt = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (_db.Data.Vehicle_Readings.Any(v => v != row && v._uid == user._id && v._bdt == bdt && v._type == type))
                return Helpers.Fail(name + " meter reading for " + bdt + " is already sent. Use Edit to change it.");

            if (row == null)
            {
                row = new Vehicle_Reading_Row { _ref = _db.Next_Ref(), _cc = user._cc, _uid = user._id, _type = type };
                _db.Data.Vehicle_Readings.Add(row);
            }
            row._bdt = bdt;
            row._bst = reading.ToString(CultureInfo.InvariantCulture);
            row._server_time = Store.Now;
            if (bo._img_byte != null && bo._img_byte.Length > 0) _db.Save_Image("/roof/Vechicle_Image/" + row._ref + ".jpg", bo._img_byte);
            _db.Save();
            return new Result_BO { _Result = true, _General_No = "", _Ref_No = row._ref, _Message = name + " meter reading " + row._bst + " saved for " + bdt + "." };
        }

        // _type "1" lists the days with a start reading, "2" those with an end reading, "0" every day; _ref is the
        // reading of the asked type.
        List<LT_Vehicle_BO> Meter_Days(LT_Vehicle_BO bo)
        {
            List<LT_Vehicle_BO> rows = Merged(bo._cc, bo._frd, bo._tod, bo._suid, bo._dept, bo._loc);
            string type = bo._type ?? "0";
            if (type == "2") rows = rows.Where(r => r._ref_e != "").ToList();
            else if (type != "0") rows = rows.Where(r => r._ref_s != "").ToList();
            foreach (LT_Vehicle_BO r in rows) r._ref = type == "2" ? r._ref_e : r._ref_s;
            return rows;
        }

        /// <summary>The start and end reading of one user and day merged into one row, distance = end - start
        /// (empty while a reading is missing).</summary>
        internal List<LT_Vehicle_BO> Merged(string cc, string fr, string to, string suid, string dept, string loc)
        {
            fr = fr ?? ""; to = to ?? "";
            Dictionary<string, User_Row> users = _db.Data.Users.Where(u => u._cc == cc && Helpers.Matches(suid, u._id) && Helpers.Matches(dept, u._dept) && Helpers.Matches(loc, u._loc)).ToDictionary(u => u._id);
            List<LT_Vehicle_BO> rows = new List<LT_Vehicle_BO>();
            foreach (var day in _db.Data.Vehicle_Readings.Where(v => v._cc == cc && users.ContainsKey(v._uid)
                && string.CompareOrdinal(v._bdt, fr) >= 0 && string.CompareOrdinal(v._bdt, to) <= 0)
                .GroupBy(v => new { v._bdt, v._uid }).OrderBy(g => g.Key._bdt).ThenBy(g => g.Key._uid))
            {
                Vehicle_Reading_Row s = day.FirstOrDefault(v => v._type != "2"), e = day.FirstOrDefault(v => v._type == "2");
                User_Row user = users[day.Key._uid];
                rows.Add(new LT_Vehicle_BO
                {
                    _cc = cc, _bdt = day.Key._bdt, _img_byte = new byte[0], _uid = user._id, _suid = user._id, _eby = user._id, _ref = "", _type = "0", _op = "",
                    _frd = fr, _tod = to, _dept = user._dept ?? "", _loc = user._loc ?? "",
                    _ref_s = s == null ? "" : s._ref, _bst = s == null ? "" : s._bst,
                    _ref_e = e == null ? "" : e._ref, _bend = e == null ? "" : e._bst,
                    _dist = s == null || e == null ? "" : (decimal.Parse(e._bst, CultureInfo.InvariantCulture) - decimal.Parse(s._bst, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture),
                    _nm = user._fn ?? "", _dg = _db.Master_Name(cc, "3", user._des), _dp = _db.Master_Name(cc, "1", user._dept), _ln = _db.Master_Name(cc, "2", user._loc),
                });
            }
            return rows;
        }

        Report_BO Vehicle_Report(LT_Report_BO bo)
        {
            List<LT_Vehicle_BO> rows = Merged(bo._cc, bo._from_date, bo._to_date, bo._sub_user_id, bo._dept_code, bo._loc_code);
            List<string[]> lines = new List<string[]> { new[] { "Date", "User", "Name", "Start", "End", "Distance" } };
            foreach (LT_Vehicle_BO r in rows) lines.Add(new[] { r._bdt, r._uid, r._nm, r._bst, r._bend, r._dist });
            decimal total = rows.Where(r => r._dist != "").Sum(r => decimal.Parse(r._dist, CultureInfo.InvariantCulture));
            lines.Add(new[] { "Total", "", "", "", "", total.ToString(CultureInfo.InvariantCulture) });
            return Helpers.Report("Vehicle Report " + bo._from_date + " to " + bo._to_date, lines, bo._report_format);
        }

        #endregion

        #region Shared

        // Same rule and default as the sign-in reply: "0" no photo, "1" required, "2" optional.
        string Setup(string c_code, string option)
        {
            Company_Setup_BO row = _db.Data.Company_Setups.FirstOrDefault(c => c._c_code == c_code && c._option == option);
            return row == null ? "2" : row._value;
        }


        #endregion
    }
}
