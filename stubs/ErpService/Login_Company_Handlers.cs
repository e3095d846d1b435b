// Stands in for the company's LORVARA.svc login, company registration, country list and theme endpoints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BO;

namespace ErpService
{
    class Login_Company_Handlers
    {
        // Master types a new company gets copied from the demo company (MyEnum.MasterType codes).
        static readonly string[] Generic_Types = { "4", "27", "6", "22", "23", "24", "30", "31", "32" };
        readonly Store _db;

        public Login_Company_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<LT_User_Access_BO, LT_User_Access_BO>("Get_LT_Valid_User_Login", Valid_User);
            s.On<LT_User_Access_BO, LT_User_Access_BO>("Get_LT_Valid_User", Valid_User);
            s.On<LT_Company_BO, Result_BO>("Set_LT_Company_Assign_Ins_Upd_Del", Company_Register);
            s.On<DB_Access_BO, List<Master_BO>>("LT_Get_Country_List", bo => _db.Data.Countries.ToList());
            s.On<Theme_BO, List<Theme_BO>>("Get_Theme_Information", Theme);
        }

        LT_User_Access_BO Valid_User(LT_User_Access_BO bo)
        {
            User_Row user = _db.User(bo._uid);
            if (user == null || user._pwd != bo._pwd)
            {
                return new LT_User_Access_BO { _isvalid_user = "0", _message = "Invalid user name or password." };
            }
            LT_Company_BO company = _db.Company(user._cc);
            if (!string.IsNullOrEmpty(bo._token)) { user._token = bo._token; _db.Save(); }
            return new LT_User_Access_BO
            {
                _isvalid_user = "1",
                _message = "Login successful. Welcome " + user._fn + ".",
                _uid = user._id,
                _name = user._nm,
                _fn = user._fn,
                _pwd = bo._pwd,
                _cc = user._cc,
                _login_date = Store.Today,
                _isadmin = user._isadmin,
                _is_sup_admin = user._is_sup_admin ?? "0",
                _empid = user._id,
                _int = user._int,
                _st = user._track_st,
                _et = user._track_et,
                _attendance_image = Setup(user._cc, "3"),
                _customer_image = Setup(user._cc, "4"),
                _meter_image = Setup(user._cc, "5"),
                _coll_permission = user._coll_permission,
                _invoice_permission = user._invoice_permission,
                _delivery_permission = user._delivery_permission,
                // Licence check: the sales-ordering module is never granted; _som_date is the trial end.
                _has_access_mm = "0",
                _som_date = Trial_End(company),
                _list_master = Masters(_db, user),
                _list_product = _db.Data.Products.Where(p => p._cc == user._cc).ToList(),
            };
        }

        /// <summary>The company's master lists with the officer rows (type 5) made from the users the user may see
        /// (Tracking_Handlers.Visible): location in _Parent_Code, department in _Parent_Parent_Code, designation in _Root_Code.</summary>
        internal static List<Master_BO> Masters(Store db, User_Row user)
        {
            return db.Data.Masters.Where(m => m._c_code == user._cc && m._Unique_ID != "5").Concat(Tracking_Handlers.Visible(db, user, "0", "0", "0").Select(u => new Master_BO
            {
                _c_code = u._cc, _Unique_ID = "5", _Code = u._id, _Name = u._fn, _Parent_Code = u._loc, _Parent_Parent_Code = u._dept, _Root_Code = u._des,
            })).ToList();
        }

        static string Trial_End(LT_Company_BO company)
        {
            DateTime reg;
            if (company == null || !DateTime.TryParseExact(company._reg_date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out reg)) return "";
            return reg.AddDays(30).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        // Company setup option (MyEnum.CompanySetup): "0" no photo, "1" photo required, "2" photo optional (the default).
        string Setup(string c_code, string option)
        {
            Company_Setup_BO row = _db.Data.Company_Setups.FirstOrDefault(c => c._c_code == c_code && c._option == option);
            return row == null ? "2" : row._value;
        }

        Result_BO Company_Register(LT_Company_BO bo)
        {
            string c_name = (bo._c_name ?? "").Trim(), user_name = (bo._user_name ?? "").Trim();
            if (c_name == "") return new Result_BO { _Message = "Please enter the company name." };
            if (user_name == "") return new Result_BO { _Message = "Please enter the user name." };
            if (string.IsNullOrEmpty(bo._user_pwd)) return new Result_BO { _Message = "Please enter the password." };
            if (_db.User(user_name) != null) return new Result_BO { _Message = "The user name " + user_name + " already exists. Please choose another one." };

            string cc = (_db.Data.Companies.Select(c => int.TryParse(c._c_code, out int n) ? n : 0).DefaultIfEmpty(1000).Max() + 1).ToString(CultureInfo.InvariantCulture);
            string demo = _db.Data.Companies.First()._c_code;
            _db.Data.Companies.Add(new LT_Company_BO
            {
                _c_code = cc, _c_name = c_name, _adress = bo._adress, _user_name = user_name, _name = bo._name,
                _business = bo._business, _email = bo._email, _mobile = bo._mobile,
                _country_code = bo._country_code, _country_name = bo._country_name, _device_id = bo._device_id,
                _first_date = Store.Today, _reg_date = Store.Today,
                _expiry_date = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                _no_of_officer = "1", _default_officer = "1", _status = "A", _module_id = bo._module_id,
            });
            foreach (Master_BO m in _db.Data.Masters.Where(m => m._c_code == demo && Generic_Types.Contains(m._Unique_ID)).ToList())
            {
                _db.Data.Masters.Add(new Master_BO
                {
                    _c_code = cc, _Unique_ID = m._Unique_ID, _Code = m._Code, _Name = m._Name, _Name_One = m._Name_One, _Name_Two = m._Name_Two,
                    _Parent_Code = m._Parent_Code, _Parent_Parent_Code = m._Parent_Parent_Code, _Root_Code = m._Root_Code, _Status_Desc = m._Status_Desc,
                });
            }
            string full_name = string.IsNullOrWhiteSpace(bo._name) ? user_name : bo._name.Trim();
            _db.Data.Masters.Add(new Master_BO { _c_code = cc, _Unique_ID = "1", _Code = "1", _Name = "General" });
            _db.Data.Masters.Add(new Master_BO { _c_code = cc, _Unique_ID = "2", _Code = "1", _Name = "Head Office", _Parent_Code = "1" });
            _db.Data.Users.Add(new User_Row
            {
                _id = user_name, _nm = user_name, _pwd = bo._user_pwd, _fn = full_name, _cc = cc, _em = bo._email, _mob = bo._mobile,
                _doj = Store.Today, _dept = "1", _loc = "1", _st = "A", _isadmin = "1", _is_sup_admin = "0",
                _int = "5", _track_st = "00:00:00", _track_et = "23:59:59",
                _coll_permission = "1", _invoice_permission = "1", _delivery_permission = "1",
            });
            _db.Data.Themes.Add(new Theme_BO { _c_code = cc, _app_name = c_name, _top_color = "#2E7D32", _bottom_color = "#1B5E20", _menu_color = "#388E3C", _date = Store.Today });
            _db.Save();
            return new Result_BO { _Result = true, _Ref_No = cc, _Message = "Company " + c_name + " is registered with code " + cc + ". Sign in as " + user_name + "." };
        }

        List<Theme_BO> Theme(Theme_BO bo)
        {
            return _db.Data.Themes.Where(t => t._c_code == bo._c_code).ToList();
        }
    }
}
