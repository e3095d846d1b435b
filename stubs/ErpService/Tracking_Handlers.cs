// Stands in for the company's LORVARA.svc location tracking endpoints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BO;

namespace ErpService
{
    class Tracking_Handlers
    {
        readonly Store _db;

        public Tracking_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<LT_Location_BO, Result_BO>("Set_LT_Location_Tracking_Ins_Upd_Del", Location_Points);
            s.On<LT_Location_BO, Result_BO>("Set_LT_Location_Tracking_Ins_Upd_Del_Backend", Location_Points);
            s.On<LT_GPS_Info_BO, Result_BO>("Set_LT_Location_Service_OFF_Ins", Service_Off);
            s.On<LT_User_BO, List<LT_User_Location_Info_BO>>("Get_Lt_User_Location_Info_Current", Current);
            s.On<LT_User_BO, List<LT_User_Location_Basic_BO>>("Get_Lt_User_Location_History_Single", History);
            s.On<LT_Report_BO, List<LT_GPS_Info_BO>>("Get_Lt_Location_Service_OFF_Info", bo => Service_Off_List(bo).Select(Gps_Bo).ToList());
            s.On<LT_Report_BO, Report_BO>("Get_Lt_Location_Service_OFF_Report", Service_Off_Report);
        }

        // The points travel as DataTable XML in _full_address: <root><a><la/><ln/>...</a>...</root>;
        // a request without rows but with _latitude is one point.
        Result_BO Location_Points(LT_Location_BO bo)
        {
            User_Row user = _db.User(bo._user_id);
            if (user == null) return new Result_BO { _Message = "Unknown user. The location is not saved." };
            int count = 0;
            XElement root = null;
            try { root = XElement.Parse(bo._full_address ?? ""); } catch (Exception) { }
            if (root != null)
            {
                foreach (XElement a in root.Elements())
                {
                    Add(user, bo, new Location_Row
                    {
                        _latitude = Number((string)a.Element("la")), _longitude = Number((string)a.Element("ln")),
                        _country = (string)a.Element("cn"), _division = (string)a.Element("dv"), _district = (string)a.Element("ds"),
                        _thana = (string)a.Element("th"), _area = (string)a.Element("ar"), _sub_area = (string)a.Element("sar"),
                        _postal_code = (string)a.Element("pc"), _battery_per = (string)a.Element("bl"), _speed = (string)a.Element("sp"),
                        _loc_datetime = (string)a.Element("ld"), _remark = (string)a.Element("rm"),
                    });
                    count++;
                }
            }
            if (count == 0 && !string.IsNullOrEmpty(bo._latitude))
            {
                Add(user, bo, new Location_Row
                {
                    _latitude = Number(bo._latitude), _longitude = Number(bo._longitude), _country = bo._country, _division = bo._division,
                    _district = bo._district, _thana = bo._thana, _area = bo._area, _sub_area = bo._sub_area, _postal_code = bo._postal_code,
                    _premises = bo._premises, _throughfare = bo._throughfare, _sub_thoroughfare = bo._sub_thoroughfare,
                    _battery_per = bo._battery_per, _speed = bo._speed, _loc_datetime = bo._loc_datetime, _remark = bo._remark,
                });
                count = 1;
            }
            if (count == 0) return new Result_BO { _Message = "No location point was sent." };
            _db.Save();
            return new Result_BO { _Result = true, _General_No = count.ToString(), _Message = count + " location point(s) saved." };
        }

        void Add(User_Row user, LT_Location_BO bo, Location_Row row)
        {
            row._ref = _db.Next_Ref();
            row._user_id = user._id;
            row._cc = user._cc;
            row._server_time = Store.Now;
            row._Proc_Option = bo._Proc_Option;
            row._data_mode = bo._data_mode;
            _db.Data.Locations.Add(row);
        }

        // The device writes numbers in its own culture, so a decimal comma becomes a point.
        static string Number(string s) { return s == null ? null : s.Trim().Replace(',', '.'); }

        Result_BO Service_Off(LT_GPS_Info_BO bo)
        {
            User_Row user = _db.User(bo._uid);
            if (user == null) return new Result_BO { _Message = "Unknown user. The location service off time is not saved." };
            Gps_Off_Row row = new Gps_Off_Row { _ref = _db.Next_Ref(), _uid = user._id, _cc = user._cc, _st = bo._st, _et = bo._et, _dur = bo._dur, _op = bo._op, _server_time = Store.Now };
            _db.Data.Gps_Off.Add(row);
            _db.Save();
            return new Result_BO { _Result = true, _Ref_No = row._ref, _Message = "Location service off time saved." };
        }

        #region Points

        /// <summary>A point of a user's track: a location send or an attendance punch.</summary>
        internal class Point
        {
            public DateTime _at;
            public string _lat, _lng, _add, _bat, _spd, _type;
        }

        /// <summary>The user's points in time order: the location sends (at the device's time, else the server's)
        /// and the attendance punches.</summary>
        internal static List<Point> Points(Store db, string user_id)
        {
            List<Point> list = new List<Point>();
            foreach (Location_Row l in db.Locations_Of(user_id))
            {
                DateTime at;
                if (!DateTime.TryParseExact(l._loc_datetime ?? "", "yyyy-MM-dd hh:mm:ss tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out at))
                    at = DateTime.ParseExact(l._server_time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                list.Add(new Point { _at = at, _lat = l._latitude, _lng = l._longitude, _add = Attendance_Vehicle_Handlers.Address(l, l._latitude, l._longitude), _bat = l._battery_per, _spd = l._speed, _type = "Location" });
            }
            foreach (Attendance_Row a in db.Data.Attendances.Where(a => a._user_id == user_id))
                list.Add(new Point { _at = DateTime.ParseExact(a._date + " " + a._time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), _lat = a._latitude, _lng = a._longitude, _add = a._address, _bat = a._battery_per, _spd = a._speed, _type = a._Proc_Option == 1 ? "Check In" : "Check Out" });
            return list.OrderBy(p => p._at).ToList();
        }

        internal static string Time(DateTime at) { return at.ToString("yyyy-MM-dd hh:mm tt", CultureInfo.InvariantCulture); }

        /// <summary>The users the caller may see (Store.Visible_Users), active ones, in the department, location and officer filters ("0" all).</summary>
        internal static List<User_Row> Visible(Store db, User_Row me, string dept, string loc, string officer)
        {
            return db.Visible_Users(me).Where(u => u._st == "A" && Helpers.Matches(dept, u._dept)
                && Helpers.Matches(loc, u._loc) && Helpers.Matches(officer, u._id)).OrderBy(u => u._id).ToList();
        }

        // _id is the caller, _eby the officer ("0" all), _dept and _loc the filters. The latest point of each user who has one.
        List<LT_User_Location_Info_BO> Current(LT_User_BO bo)
        {
            User_Row me = _db.User(bo._id);
            if (me == null || me._cc != bo._cc) return new List<LT_User_Location_Info_BO>();
            List<LT_User_Location_Info_BO> list = new List<LT_User_Location_Info_BO>();
            foreach (User_Row u in Visible(_db, me, bo._dept, bo._loc, bo._eby))
            {
                Point p = Points(_db, u._id).LastOrDefault();
                if (p == null) continue;
                list.Add(new LT_User_Location_Info_BO
                {
                    _user_id = u._id, _full_name = u._fn ?? "", _dept_name = _db.Master_Name(u._cc, "1", u._dept), _loc_name = _db.Master_Name(u._cc, "2", u._loc),
                    _desig_name = _db.Master_Name(u._cc, "3", u._des), _lat = p._lat, _lng = p._lng,
                    _add = p._add ?? "", _bat = p._bat ?? "", _spd = p._spd ?? "", _time = Time(p._at), _dtype = p._type,
                });
            }
            return list;
        }

        // One user's (_id) points of the day _doj, in time order.
        List<LT_User_Location_Basic_BO> History(LT_User_BO bo)
        {
            User_Row user = _db.User(bo._id);
            if (user == null || user._cc != bo._cc) return new List<LT_User_Location_Basic_BO>();
            return Points(_db, user._id).Where(p => p._at.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) == bo._doj).Select(p => new LT_User_Location_Basic_BO
            {
                _lat = p._lat, _lng = p._lng, _add = p._add ?? "", _bat = p._bat ?? "", _spd = p._spd ?? "", _time = Time(p._at), _dtype = p._type,
            }).ToList();
        }

        #endregion

        #region Location service off

        /// <summary>The off periods that started in the range (_st is "yyyy-MM-dd hh:mm:ss tt"), of _sub_user_id ("0" all).</summary>
        internal static List<Gps_Off_Row> Service_Off_Of(Store db, string cc, string user_id, string fr, string to)
        {
            return db.Data.Gps_Off.Where(g => g._cc == cc && Helpers.Matches(user_id, g._uid) && (g._st ?? "").Length >= 10
                && string.CompareOrdinal(g._st.Substring(0, 10), fr ?? "") >= 0 && string.CompareOrdinal(g._st.Substring(0, 10), to ?? "") <= 0)
                .OrderBy(g => int.Parse(g._ref, CultureInfo.InvariantCulture)).ToList();
        }

        List<Gps_Off_Row> Service_Off_List(LT_Report_BO bo) { return Service_Off_Of(_db, bo._cc, bo._sub_user_id, bo._from_date, bo._to_date); }

        static LT_GPS_Info_BO Gps_Bo(Gps_Off_Row g) { return new LT_GPS_Info_BO { _uid = g._uid, _st = g._st ?? "", _et = g._et ?? "", _dur = g._dur ?? "", _op = g._op ?? "" }; }

        Report_BO Service_Off_Report(LT_Report_BO bo)
        {
            List<string[]> lines = new List<string[]> { new[] { "User", "Name", "From", "To", "Duration" } };
            foreach (Gps_Off_Row g in Service_Off_List(bo)) lines.Add(new[] { g._uid, _db.User(g._uid)?._fn ?? "", g._st, g._et, g._dur });
            return Helpers.Report("Location Service Off Report " + bo._from_date + " to " + bo._to_date, lines, bo._report_format);
        }

        #endregion
    }
}
