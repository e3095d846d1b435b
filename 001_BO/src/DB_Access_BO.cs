namespace BO
{
    /// <summary>
    /// Base for the data containers: the user, option and company fields of a request and the
    /// result fields of its answer, which start as failure with an empty message.
    /// </summary>
    public class DB_Access_BO
    {
        public string _user_id { get; set; }
        public int _op { get; set; }
        public int _op2 { get; set; }
        public string _entry_by { get; set; }
        public string _xml_str { get; set; }
        public bool _res_status = false;
        public string _res_message = "";
        /// <summary>
        /// Starts as "0", not empty.
        /// </summary>
        public string _c_code = "0";
    }
}
