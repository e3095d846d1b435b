/*
 * Describes a user's access as code, name and tag name for a module, menu and sub-menu, plus
 * profile codes and a user group. It extends the user fields of Common_BO.
 */
namespace BO
{
    public class User_Access_BO:BO.Common_BO
    {
        public string _Module_Name = "";
        public string _Module_Tag_Name = "";
        public string _Profile_Unique_Code = "";
        public string _Profile_Code = "";
        public string _Profile_Name = "";
        public string _Menu_Code = "";
        public string _Menu_Name = "";
        public string _Menu_Tag_Name = "";
        public string _Sub_Menu_Code = "";
        public string _Sub_Menu_Name = "";
        public string _Sub_Menu_Tag_Name = "";
        public string _Unique_ID = "";
        /// <summary>
        /// Both flags start false, so a user counts as invalid and without access until they are
        /// set.
        /// </summary>
        public bool _IsValid_User = false;
        public bool _HasAccess = false;
        public string _Loging_DateTime = "";
        public string _User_Group_Code = "";
    }
}
