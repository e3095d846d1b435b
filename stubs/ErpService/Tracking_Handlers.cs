// Stands in for the company's LORVARA.svc location tracking endpoints.
using System;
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
    }
}
