/*
 * Adds the user id, full name and organisation names to a LT_User_Location_Basic_BO point.
 */
namespace BO
{
    public class LT_User_Location_Info_BO : LT_User_Location_Basic_BO
    {
        public string _user_id { get; set; }
        public string _full_name { get; set; }
        public string _dept_name { get; set; }
        public string _loc_name { get; set; }
        public string _desig_name { get; set; }
    }
}
