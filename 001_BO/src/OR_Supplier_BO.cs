/*
 * Supplier record with contact and agreement text, user and option fields, then an amount that
 * starts at "0" and an _xml field that starts empty. The amount is text, so its "0" default is a
 * string, not a number.
 */
namespace BO
{
    public class OR_Supplier_BO
    {
        public string _cc { get; set; }
        public string _sid { get; set; }
        public string _snm { get; set; }
        public string _add { get; set; }
        public string _mob { get; set; }
        public string _email { get; set; }
        public string _pnm { get; set; }
        public string _agdt { get; set; }
        public string _uid { get; set; }
        public string _eby { get; set; }
        public string _op { get; set; }
        public string _st { get; set; }
        public string _st_a { get; set; }

        //Extra Properties
        public string _amt = "0";

        public string _xml = "";
    }
} 
