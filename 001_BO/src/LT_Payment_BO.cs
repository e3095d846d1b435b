/*
 * Payment entry with a master reference and two more reference strings, a date, a description and
 * an amount, followed by list filters. Every property is a nullable string, so callers must parse
 * the amount and dates. Comparing the reference strings as text orders them by character, not by
 * number.
 */
namespace BO
{
    public class LT_Payment_BO
    {
        //Master Properties
        public string _cc { get; set; }
        /// <summary>
        /// Master Ref No
        /// </summary>
        public string _ref { get; set; }
        public string _ref_s { get; set; }
        public string _ref_e { get; set; }
        /// <summary>
        /// Date
        /// </summary>
        public string _bdt { get; set; }
       
        /// <summary>
        /// Description
        /// </summary>
        public string _desc { get; set; }
        /// <summary>
        /// Amount
        /// </summary>
        public string _amt { get; set; }

        public string _frd { get; set; }
        public string _tod { get; set; }
        public string _dept { get; set; }
        public string _loc { get; set; }
        public string _suid { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }
    }
}
