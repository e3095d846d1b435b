// Stands in for the company's LORVARA.svc company setup endpoints (the photo rules the sign-in reply carries).
using System.Linq;
using BO;

namespace ErpService
{
    class Company_Setup_Handlers
    {
        readonly Store _db;

        public Company_Setup_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<Company_Setup_BO, Result_BO>("Set_Company_Setup", Set_Setup);
            s.On<Company_Setup_BO, Company_Setup_BO>("Get_Company_Setup", Get_Setup);
        }

        // _option is a MyEnum.CompanySetup code; the sign-in reply reads the same rows.
        Result_BO Set_Setup(Company_Setup_BO bo)
        {
            User_Row user = _db.User(bo._user_id);
            if (user == null || user._cc != bo._c_code) return Helpers.Fail("Unknown user. The setup is not saved.");
            if (user._isadmin != "1") return Helpers.Fail("Only an administrator can change the company setup.");
            if (string.IsNullOrEmpty(bo._option) || string.IsNullOrEmpty(bo._value)) return Helpers.Fail("Please choose a setup value.");
            Company_Setup_BO row = _db.Data.Company_Setups.FirstOrDefault(c => c._c_code == user._cc && c._option == bo._option);
            if (row == null) _db.Data.Company_Setups.Add(row = new Company_Setup_BO { _c_code = user._cc, _option = bo._option });
            row._value = bo._value;
            row._user_id = user._id;
            _db.Save();
            return new Result_BO { _Result = true, _General_No = "", _Ref_No = "", _Message = "Setup saved." };
        }

        // Without a stored row the value is "2", the sign-in reply's default (photo optional).
        Company_Setup_BO Get_Setup(Company_Setup_BO bo)
        {
            Company_Setup_BO row = _db.Data.Company_Setups.FirstOrDefault(c => c._c_code == bo._c_code && c._option == bo._option);
            return new Company_Setup_BO { _c_code = bo._c_code ?? "", _option = bo._option ?? "", _user_id = row == null ? "" : row._user_id, _value = row == null ? "2" : row._value };
        }
    }
}
