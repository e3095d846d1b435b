// Stands in for the company's LORVARA.svc user and permission endpoints.
using BO;

namespace ErpService
{
    class User_Handlers
    {
        readonly Store _db;

        public User_Handlers(Store db) { _db = db; }

        public void Register(Server s)
        {
            s.On<LT_User_Access_BO, Result_BO>("Set_User_Password", Set_Password);
        }

        // The new password screen sends _uid = user name, _pwd = old password, _name = new password.
        Result_BO Set_Password(LT_User_Access_BO bo)
        {
            User_Row user = _db.User(bo._uid);
            if (user == null) return new Result_BO { _Message = "User not found." };
            if (user._pwd != bo._pwd) return new Result_BO { _Message = "Old password is not correct." };
            if (string.IsNullOrEmpty(bo._name)) return new Result_BO { _Message = "Please enter the new password." };
            user._pwd = bo._name;
            _db.Save();
            return new Result_BO { _Result = true, _Ref_No = user._id, _Message = "Password changed successfully." };
        }
    }
}
