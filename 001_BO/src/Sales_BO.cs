/*
 * Carries one sales record: order, invoice and delivery dates, customer, employee, payment mode,
 * remarks and product lines, plus status, dealer, amount, location, warehouse and filter values.
 * It also inherits the user and report fields of Common_BO.
 */
using System.Collections.Generic;
namespace BO
{
    public class Sales_BO : BO.Common_BO
    {
        public string _o_date { get; set; }
        public string _i_date { get; set; }
        public string _d_date { get; set; }
        public string _cid { get; set; }
        public string _empid { get; set; }
        public string _s_id { get; set; } = "";
        public string _paymode_id { get; set; } = "0";
        public string _rmk_order = "";
        public string _rmk_invoice = "";
        /// <summary>
        /// The product list starts empty rather than null, so lines can be added or looped over at
        /// once.
        /// </summary>
        public List<OR_Product_BO> _product_list = new List<BO.OR_Product_BO>();
        public string _status_code = "";
        public string _status_name = "";
        public string _order_by_name = "";
        public string _order_by_user_id = "";
        public string _dealer_name = "";
        public string _dealer_type = "";
        public string _amount = "";
        public string _type_id = "0";
        public string _prdid = "0";
        public int _days = 0;
        public int _with_zero = 0;
        public string _loc_id = "0";
        /// <summary>
        /// The location, sub-location and warehouse names default to "0", like their ids.
        /// </summary>
        public string _loc_name = "0";
        public string _sub_loc_id = "0";
        public string _sub_loc_name = "0";
        public string _wh_id = "0";
        public string _wh_name = "0";
        public string _inv_type_id = "0";
        public string _inv_type_nm = "1";
    }
}
