// Stands in for the company's server database: one list per record kind, kept in store.json in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using BO;

namespace ErpService
{
    /// <summary>A user as the server keeps it: _id is the user id (also the sign-in name _nm), _fn the full name.</summary>
    public class User_Row : LT_User_BO
    {
        public string _isadmin { get; set; }
        public string _is_sup_admin { get; set; }
        public string _coll_permission { get; set; }
        public string _invoice_permission { get; set; }
        public string _delivery_permission { get; set; }
        public string _token { get; set; }
        /// <summary>Tracking: the alarm's interval in minutes and the day's window (HH:mm:ss) the sign-in reply carries.</summary>
        public string _int { get; set; }
        public string _track_st { get; set; }
        public string _track_et { get; set; }
    }

    /// <summary>One tracked point: the posted fields plus the user's company, a server reference and the server time.</summary>
    public class Location_Row : LT_Location_BO
    {
        public string _ref { get; set; }
        public string _cc { get; set; }
        public string _server_time { get; set; }
    }

    /// <summary>One period with the location service off.</summary>
    public class Gps_Off_Row : LT_GPS_Info_BO
    {
        public string _ref { get; set; }
        public string _cc { get; set; }
        public string _server_time { get; set; }
    }

    /// <summary>One check-in (_Proc_Option 1) or check-out (2): the posted fields plus the user's company, a server
    /// reference, the punch date and time, and the address it is shown with.</summary>
    public class Attendance_Row : LT_Location_BO
    {
        public string _ref { get; set; }
        public string _cc { get; set; }
        public string _date { get; set; }
        public string _time { get; set; }
        public string _address { get; set; }
        public string _server_time { get; set; }
    }

    /// <summary>One meter reading: _type "2" is the end of the day, any other the start; the reading is in _bst.</summary>
    public class Vehicle_Reading_Row : LT_Vehicle_BO
    {
        public string _server_time { get; set; }
    }

    /// <summary>One bill; its photo is saved as bill_image/{_ref}.jpg, never kept in the row.</summary>
    public class Bill_Row : LT_Bill_BO
    {
        public string _server_time { get; set; }
    }

    /// <summary>One travel claim: _uni_id is its server reference, _cc the user's company.</summary>
    public class Travel_Row : LT_Travelling_BO
    {
        public string _cc { get; set; }
        public string _server_time { get; set; }
    }

    /// <summary>One tour plan of _uid.</summary>
    public class Tour_Row : LT_Tour_BO
    {
        public string _server_time { get; set; }
    }

    /// <summary>One task for one officer (_sid), assigned by _tb; the officers of one task share _rfn. The
    /// officer's feedback is in _fm and _fd.</summary>
    public class Task_Row : LT_Task_BO
    {
    }

    /// <summary>A customer's yearly sales target: the posted product lines (with the catalogue rate at saving) under
    /// company, financial-year code and the user who entered it.</summary>
    public class Sales_Target_Customer_Row : Sales_Target_Customer_BO
    {
        public string _c_code { get; set; }
        public int _F_Code { get; set; }
        public string _entry_by { get; set; }
    }

    /// <summary>All tables; the seed file and store.json have this shape. Masters carry their company in _c_code
    /// and their MyEnum.MasterType code in _Unique_ID.</summary>
    public class Store_Data
    {
        public int Last_Ref { get; set; }
        public List<LT_Company_BO> Companies { get; set; } = new List<LT_Company_BO>();
        public List<Company_Setup_BO> Company_Setups { get; set; } = new List<Company_Setup_BO>();
        public List<User_Row> Users { get; set; } = new List<User_Row>();
        public List<Master_BO> Masters { get; set; } = new List<Master_BO>();
        public List<OR_Product_BO> Products { get; set; } = new List<OR_Product_BO>();
        public List<Theme_BO> Themes { get; set; } = new List<Theme_BO>();
        public List<Master_BO> Countries { get; set; } = new List<Master_BO>();
        public List<App_Tutorial_BO> Tutorials { get; set; } = new List<App_Tutorial_BO>();
        public List<Location_Row> Locations { get; set; } = new List<Location_Row>();
        public List<Gps_Off_Row> Gps_Off { get; set; } = new List<Gps_Off_Row>();
        public List<Attendance_Row> Attendances { get; set; } = new List<Attendance_Row>();
        public List<Vehicle_Reading_Row> Vehicle_Readings { get; set; } = new List<Vehicle_Reading_Row>();
        public List<LT_Customer_BO> Customers { get; set; } = new List<LT_Customer_BO>();
        /// <summary>Collections by _ref_no; _cs_id "1" pending, "2" verified, "3" declined.</summary>
        public List<Collection_BO> Collections { get; set; } = new List<Collection_BO>();
        /// <summary>Monthly collection targets per company (_c_code), officer (_user_id) and calendar year (_year).</summary>
        public List<Sales_Target_BO> Collection_Targets { get; set; } = new List<Sales_Target_BO>();
        /// <summary>Sales orders; a delivered one (_status_code "3", _d_date) is a debit of its customer for _amount.</summary>
        public List<Sales_BO> Sales_Orders { get; set; } = new List<Sales_BO>();
        public List<LT_Visit_BO> Visits { get; set; } = new List<LT_Visit_BO>();
        public List<Bill_Row> Bills { get; set; } = new List<Bill_Row>();
        public List<Travel_Row> Travels { get; set; } = new List<Travel_Row>();
        public List<Tour_Row> Tours { get; set; } = new List<Tour_Row>();
        public List<Task_Row> Tasks { get; set; } = new List<Task_Row>();
        /// <summary>Data permissions by grantee (_user_id): departments (_dept_uni_code), locations (_uni_id, in
        /// _dept_uni_code) and colleagues (_uni_id, granted under location _code, "0" for all).</summary>
        public List<LT_User_Location_BO> Dept_Grants { get; set; } = new List<LT_User_Location_BO>();
        public List<LT_User_Location_BO> Location_Grants { get; set; } = new List<LT_User_Location_BO>();
        public List<LT_User_Location_BO> User_Grants { get; set; } = new List<LT_User_Location_BO>();
        public List<LT_Notification_BO> Notifications { get; set; } = new List<LT_Notification_BO>();
        public List<Sales_Target_Customer_Row> Sales_Targets { get; set; } = new List<Sales_Target_Customer_Row>();
        /// <summary>Suppliers by company (_cc) and server id (_sid); the opening balance is _amt.</summary>
        public List<OR_Supplier_BO> Suppliers { get; set; } = new List<OR_Supplier_BO>();
        public List<Payment_BO> Supplier_Payments { get; set; } = new List<Payment_BO>();
    }

    /// <summary>Handlers run under lock(Store); the query methods here take the same lock.</summary>
    public class Store
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        readonly string _dir;
        public Store_Data Data { get; private set; }

        public Store(string dataDir)
        {
            _dir = dataDir;
            Directory.CreateDirectory(_dir);
            string file = Path.Combine(_dir, "store.json");
            if (!File.Exists(file)) file = Path.Combine(AppContext.BaseDirectory, "seed.json");
            Data = JsonSerializer.Deserialize<Store_Data>(File.ReadAllText(file), Json);
        }

        public void Save()
        {
            lock (this) File.WriteAllText(Path.Combine(_dir, "store.json"), JsonSerializer.Serialize(Data, Json));
        }

        public static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); } }
        public static string Now { get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); } }

        public string Next_Ref()
        {
            Data.Last_Ref++;
            return Data.Last_Ref.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The user by sign-in name or user id, case-insensitive; null when unknown.</summary>
        public User_Row User(string name)
        {
            lock (this) return Data.Users.FirstOrDefault(u => string.Equals(u._nm, name?.Trim(), StringComparison.OrdinalIgnoreCase) || string.Equals(u._id, name?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public LT_Company_BO Company(string c_code)
        {
            lock (this) return Data.Companies.FirstOrDefault(c => c._c_code == c_code);
        }

        /// <summary>The company's master row of a type (the lists the sign-in reply carries); null when there is none.</summary>
        public Master_BO Master(string c_code, string type, string code)
        {
            lock (this) return Data.Masters.FirstOrDefault(m => m._c_code == c_code && m._Unique_ID == type && m._Code == code);
        }

        public string Master_Name(string c_code, string type, string code) { return Master(c_code, type, code)?._Name ?? ""; }

        public List<Location_Row> Locations_Of(string user_id)
        {
            lock (this) return Data.Locations.Where(l => l._user_id == user_id).ToList();
        }

        public List<User_Row> Users_Of(string c_code)
        {
            lock (this) return Data.Users.Where(u => u._cc == c_code).ToList();
        }

        /// <summary>The users a viewer may see: an administrator all active users of the company, anyone else
        /// himself and the colleagues granted to him; a colleague granted under a location counts while that
        /// location and its department are granted too.</summary>
        public List<User_Row> Visible_Users(User_Row viewer)
        {
            lock (this)
            {
                if (viewer._isadmin == "1") return Data.Users.Where(u => u._cc == viewer._cc && u._st == "A").OrderBy(u => u._id).ToList();
                List<string> ids = Data.User_Grants.Where(g => g._c_code == viewer._cc && g._user_id == viewer._id && (g._code == "0"
                    || Data.Location_Grants.Any(l => l._c_code == viewer._cc && l._user_id == viewer._id && l._uni_id == g._code
                        && Data.Dept_Grants.Any(d => d._c_code == viewer._cc && d._user_id == viewer._id && d._dept_uni_code == l._dept_uni_code))))
                    .Select(g => g._uni_id).ToList();
                return Data.Users.Where(u => u._cc == viewer._cc && (u._id == viewer._id || ids.Contains(u._id) && u._st == "A")).OrderBy(u => u._id).ToList();
            }
        }

        /// <summary>Saves an image the app later downloads over http, e.g. "/app/user_image/admin.jpg".</summary>
        public void Save_Image(string path, byte[] bytes)
        {
            string file = Image_File(path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, bytes);
        }

        public byte[] Read_Image(string path)
        {
            string file = Image_File(path);
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        // Paths are matched without case (the app names "Roof/Product" and "roof/..."); ".." never leaves the folder.
        string Image_File(string path)
        {
            string[] parts = path.ToLowerInvariant().Split('/').Where(p => p != "" && p != "." && p != "..").ToArray();
            return Path.Combine(new[] { _dir, "images" }.Concat(parts).ToArray());
        }
    }
}
