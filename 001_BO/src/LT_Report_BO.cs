/*
 * Carries report parameters: user and company, organisation filters, output file and format, a
 * date range, options and a reference number. Most are null until set, but _desig_code and _op1
 * start at "0", and _option is an int that starts at 0.
 */
namespace BO
{
    public class LT_Report_BO
    {
        public string _user_id { get; set; }
        public string _cc { get; set; }
        public string _dept_code { get; set; }
        public string _desig_code = "0";
        public string _loc_code { get; set; }
        public string _sub_user_id { get; set; }
        public string _report_file_name { get; set; }
        public string _report_format { get; set; }

        public string _from_date { get; set; }
        public string _to_date { get; set; }

        public string _op1 = "0";

        public int _option { get; set; }
        public string _ref_no { get; set; }

        public string _op2 { get; set; }
    }
}
