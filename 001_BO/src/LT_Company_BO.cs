/*
 * Holds one company registration as nullable strings. It has identity, contact and login fields,
 * then device, date, officer-count, status and module fields, and an option selector. Dates and
 * counts are text, so comparing or ordering them needs parsing first.
 */
namespace BO
{
    public class LT_Company_BO
    {
        public string _c_code { get; set; }
        public string _c_name { get; set; }
        public string _adress { get; set; }
        public string _user_name { get; set; }
        public string _user_pwd { get; set; }
        public string _name { get; set; }
        public string _business { get; set; }
        public string _email { get; set; }
        public string _mobile { get; set; }
        public string _country_code { get; set; }
        public string _country_name { get; set; }

        public string _device_id { get; set; }
        public string _first_date { get; set; }
        public string _reg_date { get; set; }
        public string _expiry_date { get; set; }
        /// <summary>
        /// The officer numbers are strings, so an unset count is null rather than zero.
        /// </summary>
        public string _no_of_officer { get; set; }
        public string _default_officer { get; set; }
        public string _status { get; set; }
        public string _remark { get; set; }
        public string _module_id { get; set; }

        public string _option { get; set; }
    }
} 
