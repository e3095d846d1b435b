/*
 * Describes one customer record, with nullable core properties and extra fields that carry
 * defaults. Where an id is needed, the defaults pick the first entry: _oid, _lid and _ctype start
 * at "1", and _st and _dist start at "0". Names and coordinates start empty. LT_Visit_BO builds on
 * this class.
 */
namespace BO
{
    public class LT_Customer_BO
    {
        public string _cc { get; set; }
        public string _ref { get; set; }
        public string _cid { get; set; }
        public string _cnm { get; set; }
        public string _cad { get; set; }
        public string _cem { get; set; }
        public string _cmo { get; set; }
        public string _pnm { get; set; }
        public string _pdg { get; set; }
        public string _pem { get; set; }
        public string _pmo { get; set; }
        public string _rem { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }
        public string _st_a { get; set; }

        //Extra fields
        public string _lat = "";
        public string _lng = "";

        public string _oid = "1";
        public string _onm = "";

        public string _lid = "1";
        public string _lnm = "";
        public string _st = "0";
        /// <summary>
        /// There is no image by default, so code that reads _img_byte must handle null.
        /// </summary>
        public byte[] _img_byte = null;
        public string _ctype = "1";
        public string _ctype_nm = "";

        public string _dist = "0";
    }
}
