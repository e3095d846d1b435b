/*
 * One customer's targets: a product list created empty with the object, customer and location ids
 * and names, and a total amount as text that starts empty.
 */
using System.Collections.Generic;

namespace BO
{
    public class Sales_Target_Customer_BO
    {
        public List<OR_Product_BO> _product_list = new List<OR_Product_BO>();

        public string _customer_id = "";
        public string _customer_nm = "";
        public string _location_nm = "";
        public string _sub_location_nm = "";
        public string _total_amt = "";

        public string _location_id = "";
        public string _sub_location_id = "";
    }
} 
