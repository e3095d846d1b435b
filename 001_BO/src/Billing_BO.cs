/*
 * Holds one billing or purchase record as public string fields, with a block of company fields
 * after the purchase fields. Every field has an initializer, so none starts null: code, name,
 * user, officer and option start at "0", and the rest start empty.
 */
namespace BO
{
    public class Billing_BO
    {
        public string _code = "0";
        public string _name = "0";
        public string _desc = "";
        public string _product_keyword = "";
        public string _user_id = "0";//Created By
        public string _no_officer = "0";//Officer balance
        public string _purchase_id = "";//Goole or Appstore Purchase Id
        public string _purchase_token = "";
        public string _purchase_state = "";
        public string _module_name = "";
        public string _option = "0";
        /// <summary>
        /// The amount is stored as text next to its type, so nothing here enforces a numeric range
        /// or rounding.
        /// </summary>
        public string _amount = "";
        public string _amount_type = "";

        //Company
        public string _c_code = "";
        public string _c_name = "";
        public string _Contact_Person = "";
        public string _Contact_Number = "";
        public string _Country_Name = "";
        public string _Email_Address = "";
        public string _Company_Address = "";
        public string _Package_Duration = "";
        public string _Purchase_gatway = "";
    }
}
