using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace ERP
{
    /// <summary>
    /// Target of the repeating alarm set by UserLoging_Activity.Start_Location_Update. Each time it
    /// fires while tracking is on and the time is inside the user's tracking hours, it sends the
    /// current position; while the device's location service is off it keeps the off period in
    /// LT_GPS_Info_BO and sends it once the service is on again.
    /// </summary>
    [BroadcastReceiver(Enabled = true)]
    public class JobBroadCastReceiver : BroadcastReceiver
    {
        public override async void OnReceive(Context context, Intent intent)
        {
            try
            {
                DataBase db = new DataBase();

                // No row yet counts as on, as the ON/OFF switch of the login screen treats it.
                db.Location_Service_BO_CreateTable();
                List<BO.Location_Service_BO> _list = db.Location_Service_BO_Select();
                if (_list != null && _list.Count > 0 && !_list[0].IsON)
                {
                    return;
                }

                BO.LT_User_Access_BO _user_bo = db.LT_User_Own_Info_Select();
                if (!Is_Tracking_Time(_user_bo))
                {
                    return;
                }

                GoogleMap_Utility _gmap_utility = new GoogleMap_Utility();
                bool _is_gps_on = _gmap_utility.Is_Location_Service_ON(context);
                bool _is_internet = new MyCommon_BLL().isInternetAviable(context);

                await Location_Service_OFF_Update(db, _user_bo, _is_gps_on, _is_internet);

                if (!_is_gps_on || !_is_internet)
                {
                    return;
                }

                BO.LT_Location_BO _loc_bo = await _gmap_utility.Get_Current_Location();
                if (_loc_bo != null && !string.IsNullOrEmpty(_loc_bo._longitude) && _loc_bo._longitude != "0")
                {
                    _loc_bo._Proc_Option = 1; // Insert Mode
                    _loc_bo._user_id = _user_bo._uid;

                    List<BO.LT_Location_BO> _lib = new List<BO.LT_Location_BO>();
                    _lib.Add(_loc_bo);
                    BO.LT_Location_BO _obj = _gmap_utility.Get_Location_Object_For_WebService(_lib);
                    _obj._user_id = _user_bo._uid;
                    _obj._Proc_Option = 1; // Insert Mode
                    _obj._data_mode = "1"; //Struct Mode
                    await new LT_WebService_Access().Set_LT_Location_Tracking_Ins_Upd_Del(_obj);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// _st and _et of the stored user are the tracking hours; when either cannot be read as a
        /// time, every hour counts.
        /// </summary>
        bool Is_Tracking_Time(BO.LT_User_Access_BO _user_bo)
        {
            DateTime _st, _et;
            if (!DateTime.TryParse(_user_bo._st, CultureInfo.InvariantCulture, DateTimeStyles.None, out _st)
                || !DateTime.TryParse(_user_bo._et, CultureInfo.InvariantCulture, DateTimeStyles.None, out _et))
            {
                return true;
            }
            return new MyCommon_BLL().IsTimeBetween(DateTime.Now.TimeOfDay, _st.TimeOfDay, _et.TimeOfDay);
        }

        /// <summary>
        /// One off period at a time: it opens when the service is found off (_et empty), closes
        /// when it is found on again, and stays stored until the server has taken it.
        /// </summary>
        async Task Location_Service_OFF_Update(DataBase db, BO.LT_User_Access_BO _user_bo, bool _is_gps_on, bool _is_internet)
        {
            try
            {
                string _now = DateTime.Now.ToString(MyStatic_Class._DateTime_Format, CultureInfo.InvariantCulture);

                db.LT_GPS_Info_BO_CreateTable();
                List<BO.LT_GPS_Info_BO> _list = db.LT_GPS_Info_BO_Select();

                if (_list == null || _list.Count == 0)
                {
                    if (!_is_gps_on)
                    {
                        db.LT_GPS_Info_BO_Insert(new BO.LT_GPS_Info_BO { _uid = _user_bo._uid, _st = _now, _et = "", _dur = "", _op = "1" });
                    }
                    return;
                }

                BO.LT_GPS_Info_BO _gps = _list[0];
                if (!_is_gps_on)
                {
                    return;
                }
                if (string.IsNullOrEmpty(_gps._et))
                {
                    _gps._et = _now;
                    db.LT_GPS_Info_BO_Update(_gps);
                }
                if (!_is_internet)
                {
                    return;
                }

                TimeSpan _span = DateTime.ParseExact(_gps._et, MyStatic_Class._DateTime_Format, CultureInfo.InvariantCulture)
                    - DateTime.ParseExact(_gps._st, MyStatic_Class._DateTime_Format, CultureInfo.InvariantCulture);
                _gps._dur = string.Format("{0:00}:{1:00}:{2:00}", (int)_span.TotalHours, _span.Minutes, _span.Seconds);

                BO.Result_BO _rbo = await new LT_WebService_Access().Set_LT_Location_Service_OFF_Ins(_gps);
                if (_rbo != null && _rbo._Result)
                {
                    db.LT_GPS_Info_BO_Delete_All();
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
