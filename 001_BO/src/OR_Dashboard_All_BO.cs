/*
 * Adds order dashboard figures to the LT_Basic_BO filters: a block of sales, collection, order and
 * delivery values, a monthly target block and a title. All are text that starts empty, so
 * arithmetic requires parsing.
 */
namespace BO
{
    public class OR_Dashboard_All_BO : LT_Basic_BO
    {
        public string _od_sales = "";
        public string _od_coll = "";
        public string _od_order = "";
        public string _od_invoice = "";
        public string _od_deliver = "";
        public string _od_cancel = "";
        public string _od_coll_qty = "";
        public string _od_coll_verify_qty = "";
        public string _od_coll_decline = "";

        public string _mon_starget = "";
        public string _mon_sales = "";
        public string _mon_target_vs_sales = "";
        public string _mon_ctarget= "";
        public string _mon_coll = "";
        public string _mon_target_vs_coll = "";

        public string _title = "";
    }
} 
