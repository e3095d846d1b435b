/*
 * Yearly sales target with one text field per month, plus range, user, company, option, report and
 * result fields. The range properties start null, while the month and other fields start empty.
 * _op is an int that starts at 0, and _res_status starts false.
 */
namespace BO
{
    public class Sales_Target_BO
    {
        public string _fr_date { get; set; }
        public string _to_date { get; set; }
        public string _year ="";
        /// <summary>
        /// Each month holds its target as text, so totals across months need parsing.
        /// </summary>
        public string _january = "";
        public string _february = "";
        public string _march = "";
        public string _april = "";
        public string _may = "";
        public string _june = "";
        public string _july = "";
        public string _august = "";
        public string _september = "";
        public string _october = "";
        public string _november = "";
        public string _december = "";


        public string _user_id = "";
        public string _c_code = "";
        public string _option = "";
        public string _rpt_format = "";
        public string _rpt_file_name = "";

        public int _op = 0;
        public bool _res_status = false;
        public string _res_message = "";
        public string _entry_by = "";
    }
}
