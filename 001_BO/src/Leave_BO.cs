/*
 * Leave application with applicant, organisation, dates, status, reason, an XML string and
 * approval fields. Every field starts as an empty string, so an unset date or status reads as ""
 * rather than null. Dates are text and must be parsed before they are compared.
 */
namespace BO
{
    public class Leave_BO
    {
        public string _ref = "";
        public string _uid = "";
        public string _suid = "";
        public string _name = "";
        public string _loc = "";
        public string _dpt = "";
        public string _dsg = "";
        public string _date = "";
        public string _entry_date = "";
        public string _date_str = "";
        public string _day = "";
        public string _status = "";
        public string _fr_date = "";
        public string _to_date = "";
        public string _reason = "";
        public string _xml_str = "";
        public string _cc = "";
        public string _op = "";
        public string _mob = "";
        public string _app_by = "";
    }
}
