/*
 * Describes one collection entry and its report filters, and inherits the request and result
 * fields from DB_Access_BO. The auto-properties start null, except _amt, which starts at zero.
 * _cs_id and _cs_nm start empty.
 */
namespace BO
{
    public class Collection_BO : DB_Access_BO
    {
        public string _ref_no { get; set; }
        public string _date { get; set; }
        public string _sub_lid { get; set; }
        public string _l_id { get; set; }
        public string _l_nm { get; set; }
        public string _cid { get; set; }
        public string _cnm { get; set; }
        public string _cm_id { get; set; }
        public string _cm_nm { get; set; }
        /// <summary>
        /// This is the only amount held as a decimal, so it defaults to 0 rather than null.
        /// </summary>
        public decimal _amt { get; set; }
        public string _receipt { get; set; }
        public string _rmk { get; set; }
        public string _uid { get; set; }
        public string _unm { get; set; }
        public string _fr_date { get; set; }
        public string _to_date { get; set; }
        public string _rpt_format;
        public string _rpt_file_name;
        public string _c_type;
        public string _cs_id = "";
        public string _cs_nm = "";

        /// <summary>
        /// _days is a plain int, so an unset value reads as 0.
        /// </summary>
        public int _days;
    }
}
