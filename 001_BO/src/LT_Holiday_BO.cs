/*
 * Holiday record with code, name, date and description as text, built on DB_Access_BO.
 */
namespace BO
{
    public class LT_Holiday_BO : DB_Access_BO
    {
        public string _code { get; set; }
        public string _name { get; set; }
        public string _date { get; set; }
        public string _desc { get; set; }
        public string _user_id { get; set; }
    }
}
