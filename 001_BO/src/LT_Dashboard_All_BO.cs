/*
 * Adds team-wide dashboard counts to the LT_Basic_BO filters: attendance status, check-in and
 * check-out totals, visits, collections, bills, travel, tours and task tallies. Each figure is
 * text that starts empty, so it can be shown as is but must be parsed before any arithmetic.
 */
namespace BO
{
    public class LT_Dashboard_All_BO: LT_Basic_BO
    {
        public string _active = "";
        public string _delay_below = "";
        public string _delay_over = "";
        public string _not_found_today = "";
        public string _in_done = "";
        public string _in_pending = "";

        public string _out_done = "";
        public string _out_pending = "";
        public string _visit_done_emp = "";
        public string _visit_not_done_emp = "";

        public string _visit_number = "";

        /// <summary>
        /// Collections come as a count and an amount, the same pairing used for bills and travel
        /// below.
        /// </summary>
        public string _coll_num = "";
        public string _coll_amt = "";

        public string _no_of_bill = "";
        public string _bill_amt = "";

        public string _no_of_tra = "";
        public string _tra_amt = "";

        public string _tour = "";

        public string _mytask_done = "";
        public string _mytask_pending = "";
        public string _asstask_done = "";
        public string _asstask_pending = "";
    }
} 
