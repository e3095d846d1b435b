/*
 * Purchase entry with supplier, remark, a product list, amount, type, product and warehouse
 * selectors, and report fields. Every string starts filled, either empty or "0", and the product
 * list is created empty with the object, so no member is null on creation.
 */
using System.Collections.Generic;

namespace BO
{
    public class Purchase_BO
    {
        public string _ref = "";
        public string _date = "";
        public string _sid = "";
        public string _snm = "";
        public string _rmk = "";

        //Product List
        public List<OR_Product_BO> _product_list = new List<OR_Product_BO>();
        public string _amount = "";
        public string _type_id = "0";

        public string _prdid = "0";//If it is "0" then all

        public string _wh_id = "0";
        public string _wh_nm = "";

        public string _cc = "";
        public string _uid = "";
        public string _xml = "";
        public string _op = "";
        public string _fr_dt = "";
        public string _to_dt = "";
        public string _rpt_fmt = "";
        public string _rpt_fn = "";
    }
}
