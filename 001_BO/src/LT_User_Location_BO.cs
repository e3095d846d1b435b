/*
 * Location record under a department, built on DB_Access_BO, with a bool _has_access that defaults
 * to false.
 */
namespace BO
{
    public class LT_User_Location_BO : DB_Access_BO
    {
        public string _dept_uni_code { get; set; }
        public string _dept_name { get; set; }
        public string _code { get; set; }
        public string _name { get; set; }
        public string _uni_id { get; set; }
        public string _status { get; set; }

        public bool _has_access { get; set; }
    }
}
