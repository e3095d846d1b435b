/*
 * Product line used in lists and orders. Identifiers and names are nullable strings; rate,
 * discounts, bonus, VAT and amounts are decimals; quantity and option are ints. The numeric
 * members start at zero, so an unfilled line carries zeros rather than nulls.
 */
namespace BO
{
    public class OR_Product_BO
    {
        public string _cc { get; set; }
        public string _pid { get; set; }
        public string _pnm { get; set; }
        public string _gid { get; set; }
        public string _tid { get; set; }
        public string _tnm { get; set; }
        public string _cid { get; set; }
        public string _cnm { get; set; }
        public string _uid { get; set; }
        public string _unm { get; set; }
        public decimal _rate { get; set; }
        public decimal _dis_amt { get; set; }
        public decimal _dis_per { get; set; }
        public decimal _dis_credit { get; set; }
        public decimal _dis_cash { get; set; }
        public decimal _bns { get; set; }
        public decimal _vat { get; set; }
        /// <summary>
        /// _qty is an int, so it holds whole quantities only.
        /// </summary>
        public int _qty { get; set; } = 0;
        public decimal _amt { get; set; }
        public decimal _net_amt { get; set; }
        public string _rlb { get; set; }
        public string _st { get; set; }
        /// <summary>
        /// _xml starts as an empty string rather than null.
        /// </summary>
        public string _xml = "";
        public string _userid { get; set; }
        public int _op { get; set; } = 0;
    }
} 
