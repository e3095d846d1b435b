/*
 * One SMS entry. The reference, number and status fields start at "0", the option starts at "1",
 * and the text, user and XML fields start empty.
 */
namespace BO
{
    public class SMS_BO
    {
        public string _ref_no = "0";
        public string _sms_number = "0";
        public string _sms_text = "";
        public string _sms_status = "0";
        public string _sms_status_desc = "0";
        public string _option = "1";


        public string _uid = "";
        public string _xml = "";
    }
} 
