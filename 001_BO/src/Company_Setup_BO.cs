/*
 * Pairs a user and a company with one value and an option; all four start empty.
 */
namespace BO
{
    public class Company_Setup_BO
    {
        public string _user_id = "";

        public string _c_code = "";

        public string _value = "";

        public string _option = "";
    }
}
