/*
 * Department record with a range, an interval and a status, built on DB_Access_BO's request and
 * result fields.
 */
namespace BO
{
    public class LT_Department_BO : DB_Access_BO
    {
        public string _code { get; set; }
        public string _name { get; set; }
        public string _uni_id { get; set; }
        public string _from { get; set; }
        public string _to { get; set; }

        public string _interval { get; set; }
        public string _status { get; set; }
        /// <summary>
        /// This _user_id hides the inherited one, so a value set through a DB_Access_BO reference
        /// is not seen here.
        /// </summary>
        public string _user_id { get; set; }
    }
}
