/*
 * Payment entry that declares its own request and result fields rather than inheriting them.
 * _res_status starts false with an empty message, _cc and _entry_by start at "0", _op starts at 0
 * and _op1 starts at "0".
 */
namespace BO
{
    public class Payment_BO
    {
        public string _ref_no { get; set; }
        public string _date { get; set; }
        public string _sid { get; set; }
        public string _snm { get; set; }
        public string _mod_id { get; set; }
        public string _mod_nm { get; set; }
        /// <summary>
        /// _amt is text that starts empty, so an unset amount is "" rather than null.
        /// </summary>
        public string _amt = "";
        public string _rmk { get; set; }
        public string _uid { get; set; }
        public string _unm { get; set; }
        public string _fr_date { get; set; }
        public string _to_date { get; set; }
        public int _op { get; set; } = 0;
        public string _op1 = "0";
        public bool _res_status = false;
        public string _res_message = "";
        public string _cc = "0";
        public string _entry_by = "0";
        public string _add = "";
        public string _mob = "";
        public string _rpt_format = "";
    }
} 
