/*
 * Support request with a user id and record strings. Every field starts empty rather than null.
 */
namespace BO
{
    public class LT_Support_BO
    {
        //User Info
        public string _uid = "";

        //Record Properties
        public string _rfn = "";
        public string _sd = "";
        public string _fd = "";
        public string _sm = "";
        public string _fm = "";
        public string _cc = "";
        public string _op = "";
    }

}
