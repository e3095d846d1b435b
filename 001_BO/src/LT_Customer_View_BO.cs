/*
 * Flat display row for a customer listing, with coordinates and a distance kept as text. Every
 * field starts empty.
 */
namespace BO
{
    public class LT_Customer_View_BO
    {
        public string _cid = "";
        public string _cnm = "";
        public string _cad = "";
        public string _lat = "";
        public string _lng = "";
        public string _lnm = "";
        public string _unq_id = "";
        public string _ty_nm = "";
        public string _cdist = "";

        public string _off_nm= "";
        public string _ct_nm = "";


    }
} 
